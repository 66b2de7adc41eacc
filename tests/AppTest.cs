using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FreshRelease;
using FreshRelease.Model;
using FreshRelease.View;
using Plugin.LocalNotifications;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using TextPlatform;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FreshRelease.Tests
{
    /// <summary>
    /// Starts Fresh Release as the example does, on storage of the test's own, and works its
    /// pages through their controls.
    /// </summary>
    public abstract class AppTest : IDisposable
    {
        protected readonly StringWriter Output = new StringWriter();
        readonly TextWriter _console = Console.Out;

        protected AppTest()
        {
            Preferences.Folder = Path.Combine(Path.GetTempPath(), "FreshReleaseTests", Guid.NewGuid().ToString("N"));
            Console.SetOut(TextWriter.Synchronized(Output));
            foreach (var id in Scheduled.Keys.ToList())
                CrossLocalNotifications.Current.Cancel(id);
            Platform.Alerts.Clear();
        }

        public void Dispose()
        {
            Console.SetOut(_console);
            if (Directory.Exists(Preferences.Folder))
                Directory.Delete(Preferences.Folder, true);
        }

        protected static IReadOnlyDictionary<int, ScheduledNotification> Scheduled => CrossLocalNotifications.Current.Scheduled;

        protected static PopupPage Popup => PopupNavigation.Instance.PopupStack.LastOrDefault();

        /// <summary>
        /// A start of the app with the storage and the scheduled notifications left by the last
        /// one, as after a restart.
        /// </summary>
        protected App Start()
        {
            while (PopupNavigation.Instance.PopupStack.Count > 0)
                PopupNavigation.Instance.PopAsync();
            // The last app is gone with its process on a phone, so its view model takes no more messages.
            if (App.viewModel != null)
            {
                MessagingCenter.Unsubscribe<AddNewItem, ReleaseModel>(App.viewModel, "AddItem");
                MessagingCenter.Unsubscribe<AddNewItem, ReleaseModel>(App.viewModel, "UpdateItem");
                MessagingCenter.Unsubscribe<DiscoverPage, ReleaseModel>(App.viewModel, "AddItem");
            }

            Platform.Init();
            var app = new App();
            Platform.LoadApplication(app);
            return app;
        }

        /// <summary>A start, with the help popup of a first start closed, on the Home tab.</summary>
        protected UnreleasedPage StartHome()
        {
            var app = Start();
            if (Popup is HelpPage)
                PopupNavigation.Instance.PopAsync();
            return (UnreleasedPage)Platform.TabPage((Shell)app.MainPage, 0);
        }

        protected static T Find<T>(Element root, Func<T, bool> match = null) where T : Element
        {
            return All<T>(root).First(e => match == null || match(e));
        }

        protected static IEnumerable<T> All<T>(Element root) where T : Element
        {
            var children = ((IElementController)root).LogicalChildren.SelectMany(All<T>);
            return root is T self ? new[] { self }.Concat(children) : children;
        }

        protected static void Click(Element root, string text)
        {
            Find<Button>(root, b => b.Text == text).SendClicked();
        }

        /// <summary>The Home list (0) or the released list (1) of the Home page.</summary>
        protected static CollectionView List(UnreleasedPage home, int index) => All<CollectionView>(home).ElementAt(index);

        protected static Xamarin.Forms.View Row(CollectionView list, Func<ReleaseModel, bool> match)
        {
            return Platform.ItemViews(list).First(v => match((ReleaseModel)v.BindingContext));
        }

        /// <summary>Invokes the row's swipe item "Delete", as a swipe and a tap on it do.</summary>
        protected static void SwipeDelete(Xamarin.Forms.View row)
        {
            Find<SwipeView>(row).RightItems.Cast<SwipeItem>().Single(s => s.Text == "Delete").OnInvoked();
        }

        /// <summary>Fills the open Add popup and saves it.</summary>
        protected static void Fill(int type, string name, DateTime date, string artist = null, string album = null)
        {
            var popup = Popup;
            if (type >= 0)
                popup.FindByName<Picker>("picker").SelectedIndex = type;
            popup.FindByName<Entry>("txtName").Text = name;
            popup.FindByName<Entry>("txtArtistName").Text = artist;
            popup.FindByName<Entry>("txtAlbumSongName").Text = album;
            popup.FindByName<DatePicker>("txtDate").Date = date;
            Click(popup, "Save");
        }

        /// <summary>Adds a release through Home's "+" and the Add popup.</summary>
        protected static void Add(UnreleasedPage home, int type, string name, DateTime date, string artist = null, string album = null)
        {
            Click(home, "+");
            Fill(type, name, date, artist, album);
        }

        protected static string Stored => Preferences.Get("ItemsList", "");
    }
}
