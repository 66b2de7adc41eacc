/*
 * Supplies a fixed, in-memory list of discover items (holidays, movies and songs) as ReleaseModel
 * objects. GetDiscoverItems rebuilds the list on every call, sorts it by release date and returns
 * only entries dated after today. Each caller therefore gets its own list to change freely.
 */
using FreshRelease.Extensions;
using FreshRelease.Model;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;

namespace FreshRelease.Services
{
    public class LocalDataStore
    {

        public LocalDataStore()
        {
        }

        #region  ** Discover List Items **

        /// <summary>
        /// Awaits only an already completed task, so the body runs synchronously despite being
        /// async.
        /// </summary>
        internal async Task<List<ReleaseModel>> GetDiscoverItems()
        {
            // Events and movies set DisplayTitle, which lands in ReleaseTitle. Music items set
            // ArtistName and AlbumSongName instead, and DisplayTitle later joins them as "Artist -
            // Song" because ReleaseType lowercases to "music". Each Image holds a single character
            // built from a code point.
            var discoverItems = new List<ReleaseModel>
            {
                new ReleaseModel { DisplayTitle = "Valentines Day", ReleaseType = "Event", ReleaseDate = new DateTime(2022,2,14), Image = char.ConvertFromUtf32(0xF073) },
                new ReleaseModel { DisplayTitle = "Independence Day", ReleaseType = "Event", ReleaseDate = new DateTime(2022,7,4), Image = char.ConvertFromUtf32(0xF073)  },
                new ReleaseModel { DisplayTitle = "Memorial Day", ReleaseType = "Event", ReleaseDate = new DateTime(2022,5,30), Image = char.ConvertFromUtf32(0xF073)  },
                new ReleaseModel { DisplayTitle = "Thanksgiving", ReleaseType = "Event", ReleaseDate = new DateTime(2021,11,24), Image = char.ConvertFromUtf32(0xF073)  },
                new ReleaseModel { DisplayTitle = "Christmas", ReleaseType = "Event", ReleaseDate = new DateTime(2021,12,25), Image = char.ConvertFromUtf32(0xF073)  },
                new ReleaseModel { DisplayTitle = "Halloween", ReleaseType = "Event", ReleaseDate = new DateTime(2021,10,31), Image = char.ConvertFromUtf32(0xF073)  },
                new ReleaseModel { DisplayTitle = "New Years", ReleaseType = "Event", ReleaseDate = new DateTime(2022,1,1), Image = char.ConvertFromUtf32(0xF073)  },

                //Movies
                new ReleaseModel { DisplayTitle = "Mission: Impossible 7", ReleaseType = "Movie", ReleaseDate = new DateTime(2022,9,30), Image = char.ConvertFromUtf32(0xF008) },
                new ReleaseModel { DisplayTitle = "Avatar 2", ReleaseType = "Movie", ReleaseDate = new DateTime(2022,12,16), Image = char.ConvertFromUtf32(0xF008) },
                new ReleaseModel { DisplayTitle = "Transformers: Rise of the Beasts", ReleaseType = "Movie", ReleaseDate = new DateTime(2022,6,24), Image = char.ConvertFromUtf32(0xF008) },


                //Music
                new ReleaseModel { ArtistName = "The Lumineers", AlbumSongName = "Brightside", ReleaseType = "Music", ReleaseDate = new DateTime(2022,1,14), Image = char.ConvertFromUtf32(0xF001) },
                new ReleaseModel { ArtistName = "Guns N' Roses", AlbumSongName = "Hard Skool", ReleaseType = "Music", ReleaseDate = new DateTime(2022,1,14), Image = char.ConvertFromUtf32(0xF001) },
                new ReleaseModel { ArtistName = "Jason Aldean", AlbumSongName = "Macon, Georgia", ReleaseType = "Music", ReleaseDate = new DateTime(2022,4,22), Image = char.ConvertFromUtf32(0xF001) },

            }.OrderBy(x => x.ReleaseDate).ToList();

            // The filter is strict, so an item dated today is dropped. Where keeps the sort order,
            // so results run earliest first. Because every date is fixed, the list shrinks over
            // time and is empty once today reaches the latest entry's date.
            return await Task.FromResult(discoverItems.Where(x => x.ReleaseDate > DateTime.Today).ToList()).ConfigureAwait(true);

        }
        #endregion

    }

}
