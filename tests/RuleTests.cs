/*
 * Checks the app's rules one at a time: what the Add popup needs before it saves, how many
 * reminders a release gets by its distance and how they read per type, how stored items split into
 * the upcoming and released lists and in what order, how an edit opens, and how ReleaseModel forms
 * its display title and day count. Tests that seed storage write the JSON under "ItemsList" before
 * the start that loads it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FreshRelease.Model;
using FreshRelease.View;
using Newtonsoft.Json;
using TextPlatform;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace FreshRelease.Tests
{
    public class RuleTests : AppTest
    {
        [Fact]
        public void SaveWithoutTypeOrNameAlertsAndAddsNothing()
        {
            var home = StartHome();
            // Type -1 leaves the picker unset, so Save alerts "Select a type" and the popup stays
            // open; the next Fill gives a type but no name.
            Add(home, -1, "Fair", DateTime.Today.AddDays(5));
            Fill(1, null, DateTime.Today.AddDays(5));

            Assert.Equal(new[] { "Select a type", "Please enter a name" }, Platform.Alerts);
            Assert.IsType<AddNewItem>(Popup);
            Assert.Empty(App.viewModel.Items);
            Assert.Equal("", Stored);
        }

        [Theory]
        [InlineData("txtName")]
        [InlineData("txtArtistName")]
        [InlineData("txtAlbumSongName")]
        public void AnyOneNameIsEnoughToSave(string field)
        {
            var home = StartHome();
            Click(home, "+");
            // Type 2, a movie, with only the one field of the case filled.
            Popup.FindByName<Picker>("picker").SelectedIndex = 2;
            Popup.FindByName<Entry>(field).Text = "Dune";
            Click(Popup, "Save");

            Assert.Single(App.viewModel.Items);
            Assert.Empty(Platform.Alerts);
        }

        [Theory]
        [InlineData(32, 3)]
        [InlineData(31, 2)]
        [InlineData(8, 2)]
        [InlineData(7, 1)]
        public void RemindersDependOnHowFarAwayTheReleaseIs(int days, int reminders)
        {
            Add(StartHome(), 2, "Dune", DateTime.Today.AddDays(days));

            // The start's two are subtracted. By the cases, a third reminder first appears between
            // 31 and 32 days out and a second between 7 and 8.
            Assert.Equal(reminders, Scheduled.Count - 2);
        }

        [Theory]
        [InlineData(0, "Queen's new album/song 'Opera' releases today!", "Queen's new album/song 'Opera' releases in one month!", "Queen's new album/song 'Opera' releases in one week!")]
        [InlineData(1, "Your event 'Opera' is today!", "Your event 'Opera' is one month away!", "Your event 'Opera' is one week away!")]
        [InlineData(2, "The movie 'Opera' releases today!", "The movie 'Opera' releases in one month!", "The movie 'Opera' releases in one week!")]
        [InlineData(3, "Queen's new book 'Opera' releases today!", "Queen's new book 'Opera' releases in one month!", "Queen's new book 'Opera' releases in one week!")]
        [InlineData(4, "The game 'Opera' releases today!", "The game 'Opera' releases in one month!", "The game 'Opera' releases in one week!")]
        public void RemindersAreWordedByType(int type, string day, string month, string week)
        {
            var date = DateTime.Today.AddDays(60);
            // Types 0 and 3 word the text with the artist, Queen; the others use the name.
            Add(StartHome(), type, "Opera", date, "Queen", "Opera");

            // Only notifications titled "Fresh Release" are taken, which the exact match below
            // shows leaves out the start's own two.
            var bodies = Scheduled.Values.Where(n => n.Title == "Fresh Release").ToDictionary(n => n.NotifyTime, n => n.Body);
            Assert.Equal(new Dictionary<DateTime, string>
            {
                [date.AddHours(7)] = day,
                [date.AddMonths(-1).AddHours(7)] = month,
                [date.AddDays(-7).AddHours(7)] = week,
            }, bodies);
        }

        [Fact]
        public void StoredItemsAreSplitIntoUpcomingAndReleasedAtLoad()
        {
            // Stored out of date order: Later, Past, Soon.
            Preferences.Set("ItemsList", JsonConvert.SerializeObject(new[]
            {
                new ReleaseModel { ID = "a", ReleaseTitle = "Later", ReleaseType = "Game", ReleaseDate = DateTime.Today.AddDays(9) },
                new ReleaseModel { ID = "b", ReleaseTitle = "Past", ReleaseType = "Game", ReleaseDate = DateTime.Today.AddDays(-1) },
                new ReleaseModel { ID = "c", ReleaseTitle = "Soon", ReleaseType = "Game", ReleaseDate = DateTime.Today.AddDays(2) },
            }));

            StartHome();

            Assert.Equal(new[] { "Soon", "Later" }, App.viewModel.Items.Select(i => i.ReleaseTitle));
            // Past is expected alone, without the Christmas Day that a start on empty storage
            // gives.
            Assert.Equal(new[] { "Past" }, App.viewModel.Items2.Select(i => i.ReleaseTitle));
        }

        [Fact]
        public void HomeListIsInDateOrderAfterAnAdd()
        {
            var home = StartHome();
            Add(home, 2, "Later", DateTime.Today.AddDays(20));
            Add(home, 2, "Sooner", DateTime.Today.AddDays(10));

            // Sooner was added second but is expected first.
            Assert.Equal(new[] { "Sooner", "Later" }, Platform.ItemViews(List(home, 0)).Select(v => ((ReleaseModel)v.BindingContext).ReleaseTitle));
        }

        [Fact]
        public void EditOpensOnACopyWithTheTypePickedCaseInsensitively()
        {
            Preferences.Set("ItemsList", JsonConvert.SerializeObject(new[]
            {
                new ReleaseModel { ID = "a", ReleaseTitle = "Zelda", ReleaseType = "game", ReleaseDate = DateTime.Today.AddDays(9) },
            }));
            var home = StartHome();

            List(home, 0).SelectedItem = App.viewModel.Items.Single();
            var popup = Assert.IsType<AddNewItem>(Popup);
            // The stored type is lower-case "game", yet the picker opens on 4, the game entry.
            Assert.Equal(4, popup.FindByName<Picker>("picker").SelectedIndex);
            Assert.Equal(DateTime.Today.AddDays(9), popup.FindByName<DatePicker>("txtDate").Date);
            popup.FindByName<Entry>("txtName").Text = "Metroid";
            Click(popup, "X");

            // X after a name change leaves the item as it was, so the popup edited a copy.
            Assert.Equal("Zelda", App.viewModel.Items.Single().ReleaseTitle);
        }

        [Fact]
        public void DisplayTitleJoinsArtistAndSongForMusicAndBooks_DaysAwayCountsWholeDays()
        {
            var date = DateTime.Today.AddDays(4);
            var music = new ReleaseModel { ReleaseType = "Music", ReleaseTitle = "x", ArtistName = "Queen", AlbumSongName = "Opera", ReleaseDate = date };
            var book = new ReleaseModel { ReleaseType = "Book", ReleaseTitle = "Dune", ArtistName = "Herbert", AlbumSongName = "Dune", ReleaseDate = DateTime.Today.AddDays(-2) };

            // For music and books the title is artist and name joined by " - ", and ReleaseTitle
            // is not used.
            Assert.Equal("Queen - Opera", music.DisplayTitle);
            Assert.Equal("Herbert - Dune", book.DisplayTitle);
            Assert.Equal("4 day(s) away", music.DaysAway);
            // Days away is signed: a release two days past gives -2.
            Assert.Equal("-2 day(s) away", book.DaysAway);
        }
    }
}
