/*
 * Drives whole user jobs through the controls of a started app: adding through the Add popup,
 * deleting by swipe, switching Home to the released list, paging the help popup, refreshing
 * Discover and taking its items, and keeping changes over a restart. Each test gets fresh storage
 * from AppTest, acts with clicks, selections and field values, then checks the view model, the
 * JSON stored under "ItemsList", the scheduled notifications and the text Platform.Text renders.
 * The tests expect a start to schedule two notifications of its own, ids 1 and 2.
 */
using System;
using System.Linq;
using System.Threading;
using FreshRelease.Model;
using FreshRelease.View;
using FreshRelease.ViewModel;
using TextPlatform;
using Xamarin.Forms;
using Xunit;

namespace FreshRelease.Tests
{
    public class JobTests : AppTest
    {
        [Fact]
        public void AddShowsTheFieldsOfItsTypeAndSavesAndTracks_XAddsNothing()
        {
            var home = StartHome();
            Click(home, "+");
            var popup = Assert.IsType<AddNewItem>(Popup);
            var picker = popup.FindByName<Picker>("picker");
            // Index 3 is the book type, whose artist field is labelled for an author;
            // Platform.Text writes an Entry as its placeholder and then its text, here empty.
            picker.SelectedIndex = 3;
            Assert.Contains("[Author's Name: ]", Platform.Text(popup));
            picker.SelectedIndex = 0;
            Assert.Contains("[Artist Name: ]", Platform.Text(popup));
            Assert.DoesNotContain("[Enter Name: ]", Platform.Text(popup));
            // Index 1, an event, shows the plain name field and hides the artist one; index 0,
            // music, did the reverse.
            picker.SelectedIndex = 1;
            Assert.Contains("[Enter Name: ]", Platform.Text(popup));
            Assert.DoesNotContain("[Artist Name: ]", Platform.Text(popup));
            // X closes the popup and adds nothing.
            Click(popup, "X");
            Assert.Null(Popup);
            Assert.Empty(App.viewModel.Items);

            Add(home, 1, "Fair", DateTime.Today.AddDays(5));

            Assert.Null(Popup);
            var item = Assert.Single(App.viewModel.Items);
            Assert.True(Guid.TryParse(item.ID, out _));
            // Expected: the event's glyph, and notification id 3, the first after the start's 1
            // and 2. Five days away gives only the release-day reminder, so Scheduled[3] holds its
            // text.
            Assert.Equal("\uf073", item.Image);
            Assert.Equal(3, item.NotificationId);
            Assert.Equal("Your event 'Fair' is today!", Scheduled[3].Body);
            Assert.Contains(item.ID, Stored);
            // A row reads title, date and days away, the labels joined by Platform.Text's " | ".
            Assert.Contains("- Fair | " + item.DisplayDate + " | 5 day(s) away", Platform.Text(home));
            // A book with no plain name is titled by author and book name.
            Add(home, 3, null, DateTime.Today.AddDays(6), "Frank Herbert", "Dune");
            Assert.Contains("- Frank Herbert - Dune | ", Platform.Text(home));
            // Polled for up to five seconds rather than checked once, so a line written later,
            // from another thread, still counts.
            Assert.True(SpinWait.SpinUntil(() => Output.ToString().Contains("Analytics event: ITEM ADDED Item Type=Event"), 5000));
        }

        [Fact]
        public void SwipeDeleteTakesTheRowOffItsListAndOutOfStorage()
        {
            var home = StartHome();
            Add(home, 2, "Dune", DateTime.Today.AddDays(5));

            // List 0 is the Home list; the row is found by the item it is bound to.
            var row = Row(List(home, 0), item => item.ReleaseTitle == "Dune");
            SwipeDelete(row);

            Assert.Empty(App.viewModel.Items);
            Assert.DoesNotContain("Dune", Stored);
            // Only the start's two notifications are left, so the delete also cancelled the item's
            // reminder.
            Assert.Equal(new[] { 1, 2 }, Scheduled.Keys.OrderBy(id => id));
        }

        [Fact]
        public void ArchiveButtonSwitchesBetweenUpcomingAndReleased()
        {
            // The first start stores a book three days past; the second start loads it, so it
            // lands on the released list, not Home.
            Add(StartHome(), 3, null, DateTime.Today.AddDays(-3), "Frank Herbert", "Dune");
            var home = StartHome();
            // The last ImageButton on Home is taken as the archive toggle.
            var archive = All<ImageButton>(home).Last();

            archive.SendClicked();
            // After one click the released list shows under its heading, with Christmas Day as its
            // first row.
            Assert.Contains("Released Items" + Environment.NewLine + "- Christmas Day", Platform.Text(home));
            Assert.Contains("- Frank Herbert - Dune", Platform.Text(home));
            Assert.False(List(home, 0).IsVisible);

            archive.SendClicked();
            Assert.DoesNotContain("Released Items", Platform.Text(home));
            Assert.True(List(home, 0).IsVisible);
        }

        [Fact]
        public void HelpHasThreeSlidesAndGetStartedClosesOnTheLast()
        {
            // On a start with empty storage the help popup is open.
            var app = Start();
            var help = Assert.IsType<HelpPage>(Popup);
            Assert.Contains("Welcome to Fresh Release!", Platform.Text(help));
            // "Get Started" moves to the next of three slides and, on the third, closes the popup.
            Click(help, "Get Started");
            Assert.Contains("The home page will consist", Platform.Text(help));
            Click(help, "Get Started");
            Assert.Contains("Click the green circle", Platform.Text(help));
            Click(help, "Get Started");
            Assert.Null(Popup);

            // The first ImageButton on Home opens help again.
            All<ImageButton>(Platform.TabPage((Shell)app.MainPage, 0)).First().SendClicked();
            Assert.IsType<HelpPage>(Popup);
        }

        [Fact]
        public void DiscoverListsNoBuiltInReleaseToday_PullToRefreshReloads()
        {
            var discover = Platform.TabPage((Shell)Start().MainPage, 1);
            var viewModel = (DiscoverPageViewModel)discover.BindingContext;
            Assert.Empty(viewModel.Items);
            viewModel.Items.Add(new ReleaseModel { DisplayTitle = "Avatar 3", ReleaseType = "Movie", ReleaseDate = DateTime.Today.AddDays(40) });

            var refresh = Find<RefreshView>(discover);
            // Setting IsRefreshing as a pull would makes the RefreshView run its refresh command.
            refresh.SetValueFromRenderer(RefreshView.IsRefreshingProperty, true);

            // The reload drops the hand-added item and turns refreshing off.
            Assert.Empty(viewModel.Items);
            Assert.False(refresh.IsRefreshing);
        }

        [Fact]
        public void AddToMyListMovesACopyFromDiscoverToHome()
        {
            var discover = Platform.TabPage((Shell)Start().MainPage, 1);
            var viewModel = (DiscoverPageViewModel)discover.BindingContext;
            var discoverItem = new ReleaseModel { ID = "built-in", DisplayTitle = "Avatar 3", ReleaseType = "Movie", ReleaseDate = DateTime.Today.AddDays(40), Image = "\uf008" };
            viewModel.Items.Add(discoverItem);

            Click(Platform.ItemViews(Find<CollectionView>(discover)).Single(), "+ ADD TO MY LIST");

            // The item leaves Discover, and Home gets a copy under a new id, stored, with a
            // release-day reminder.
            Assert.Empty(viewModel.Items);
            var item = Assert.Single(App.viewModel.Items);
            Assert.Equal("Avatar 3", item.DisplayTitle);
            Assert.NotEqual(discoverItem.ID, item.ID);
            Assert.Contains(item.ID, Stored);
            Assert.Equal("The movie 'Avatar 3' releases today!", Scheduled[item.NotificationId].Body);
            // Five: the start's two plus three for a release 40 days away.
            Assert.Equal(5, Scheduled.Count);
        }

        [Fact]
        public void AddsEditsAndDeletesAreThereAfterARestart()
        {
            var home = StartHome();
            Add(home, 1, "Fair", DateTime.Today.AddDays(10));
            Add(home, 2, "Dune", DateTime.Today.AddDays(20));
            Add(home, 4, "Zelda", DateTime.Today.AddDays(-3));
            // Selecting a Home row opens the Add popup on that item; Fill saves Fair as Gala,
            // twelve days out.
            List(home, 0).SelectedItem = App.viewModel.Items.Single(i => i.ReleaseTitle == "Fair");
            Fill(1, "Gala", DateTime.Today.AddDays(12));
            SwipeDelete(Row(List(home, 0), i => i.ReleaseTitle == "Dune"));

            // The restart builds the lists only from storage.
            StartHome();

            Assert.Equal(new[] { "Gala" }, App.viewModel.Items.Select(i => i.ReleaseTitle));
            Assert.Equal(DateTime.Today.AddDays(12), App.viewModel.Items[0].ReleaseDate);
            // Zelda, dated in the past, goes to the released list after Christmas Day.
            Assert.Equal(new[] { "Christmas Day", "Zelda" }, App.viewModel.Items2.Select(i => i.ReleaseTitle));
        }
    }
}
