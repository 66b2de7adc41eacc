/*
 * Holds one release or event for display. The shown title, short date and day countdown are worked
 * out from the stored fields on every read, never cached. Whether the artist-and-song form or the
 * plain title is shown depends on ReleaseType.
 */
using System;
namespace FreshRelease.Model
{
    public class ReleaseModel
    {
        public string ID { get; set; }
        public string ReleaseTitle { get; set; }

        /// <summary>
        /// Setting this stores into ReleaseTitle, but for music and book items the getter ignores
        /// ReleaseTitle and returns "Artist - Song" (for a book, "Author - Title").
        /// </summary>
        public string DisplayTitle { 
            get
            {
                // ReleaseType must be set before this is read, since ToLower on null throws.
                // Lowercasing makes "Music", "MUSIC" and "music" all match.
                if(ReleaseType.ToLower() == "music" || ReleaseType.ToLower() == "book")
                {
                    return ArtistName + " - " + AlbumSongName;
                }

                return ReleaseTitle;
            }
            
            set
            {
                ReleaseTitle = value;
            }
        }

        public string ArtistName { get; set; }

        public string AlbumSongName { get; set; }

        public DateTimeOffset ReleaseDate { get; set; }

        public string Image { get; set; }

        public string ReleaseType { get; set; }

        public string DisplayDate { get { return ReleaseDate.Date.ToShortDateString(); } }

        public int NotificationId { get; set; }

        public int MonthlyNotificationId { get; set; }

        public int YearlyNotificationId { get; set; }

        public int WeeklyNotificationId { get; set; }

        /// <summary>
        /// The local DateTime.Today converts to a DateTimeOffset before subtracting, and Days drops
        /// any part day. For example, a release at midnight four days ahead gives "4 day(s) away",
        /// and past dates give negative counts.
        /// </summary>
        public string DaysAway { get { return ((ReleaseDate - DateTime.Today).Days).ToString() + " day(s) away"; } }

    }
}
