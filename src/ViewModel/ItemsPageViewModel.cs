/*
 * Keeps a user's list of upcoming and past releases in step with device storage and with scheduled
 * local notifications. The constructor loads the stored JSON list from Preferences into AllItems
 * and splits it by date into Items (future) and Items2 (past). It then finds the highest
 * notification id in use, schedules two inactivity reminders, and subscribes to add and update
 * messages from other pages. Each added or edited item gets a release-day notification, plus month
 * and week reminders when the date is far enough ahead. SaveItems re-sorts Items and writes
 * AllItems back to Preferences after each change.
 */
using FreshRelease.Extensions;
using FreshRelease.Model;
using FreshRelease.View;
using Newtonsoft.Json;
using Plugin.LocalNotifications;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace FreshRelease.ViewModel
{
    public class ItemsPageViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Highest notification id handed out so far; ids 1 and 2 are kept for the inactivity
        /// reminders, so item ids start at 3.
        /// </summary>
        int _maxNotificationId;
        /// <summary>
        /// Items is filled from AllItems with releases after now, Items2 with releases before now,
        /// and AllItems is the full list that gets persisted.
        /// </summary>
        private ObservableCollection<ReleaseModel> _items = new ObservableCollection<ReleaseModel>();
        private ObservableCollection<ReleaseModel> _items2 = new ObservableCollection<ReleaseModel>();
        private ObservableCollection<ReleaseModel> _allItems = new ObservableCollection<ReleaseModel>();

        public ItemsPageViewModel()
        {
            Items = new ObservableCollection<ReleaseModel>();
            AllItems = new ObservableCollection<ReleaseModel>();
            // Each LoadItems call rebuilds AllItems from storage, so the second call leaves
            // AllItems as its own copy. Loading must come before SetMaxPushNotificationId, which
            // scans AllItems.
            LoadItems();
            LoadItems(true);
            SetMaxPushNotificationId();

            // Not awaited; the method contains no await, so it runs to completion before the
            // constructor goes on.
            SetReminderPushNotifications();

            // Each new item takes three consecutive ids. Example: with MaxNotificationId at 5, the
            // item gets 6 for release day, 7 for the month reminder and 8 for the week reminder,
            // and MaxNotificationId ends at 8.
            MessagingCenter.Subscribe<AddNewItem, ReleaseModel>(this, "AddItem", (sender, item) =>
            {
                MaxNotificationId++;
                if (MaxNotificationId == 1 || MaxNotificationId == 2)
                {
                    MaxNotificationId = 3;
                }
                item.NotificationId = MaxNotificationId;
                item.MonthlyNotificationId = ++MaxNotificationId;
                item.WeeklyNotificationId = ++MaxNotificationId;

                Items.Add(item);
                AllItems.Add(item);
                SaveItems();

                SetPushNotification(item);
            });

            // Same id allocation and save steps as the handler above, for items sent from
            // DiscoverPage under the same message name.
            MessagingCenter.Subscribe<DiscoverPage, ReleaseModel>(this, "AddItem", (sender, item) =>
            {
                MaxNotificationId++;
                if (MaxNotificationId == 1 || MaxNotificationId == 2)
                {
                    MaxNotificationId = 3;
                }
                item.NotificationId = MaxNotificationId;
                item.MonthlyNotificationId = ++MaxNotificationId;
                item.WeeklyNotificationId = ++MaxNotificationId;

                Items.Add(item);
                AllItems.Add(item);
                SaveItems();

                SetPushNotification(item);
            });

            MessagingCenter.Subscribe<AddNewItem, ReleaseModel>(this, "UpdateItem", (sender, item) =>
            {
                // Items are matched by ID, not by reference, because the edited item arrives as a
                // separate object.
                var upcomingItem = Items.Where(x => x.ID == item.ID).FirstOrDefault();
                var upcomingIndex = Items.IndexOf(upcomingItem);
                // An index of -1 means the item is not in that list: a past release is absent
                // from Items, an upcoming one from Items2. That list is then left unchanged.
                if (upcomingIndex != -1)
                {
                    Items[upcomingIndex] = item;
                }

                var releasedItem = Items2.Where(x => x.ID == item.ID).FirstOrDefault();
                var releasedIndex = Items2.IndexOf(releasedItem);
                if (releasedIndex != -1)
                {
                    Items2[releasedIndex] = item;
                }

                var storedItem = AllItems.Where(x => x.ID == item.ID).FirstOrDefault();
                var storedIndex = AllItems.IndexOf(storedItem);
                if (storedIndex != -1)
                {
                    AllItems[storedIndex] = item;
                }

                // This reuses the item's existing ids, so the new schedule takes the place of the
                // old one; the month and week reminders are cancelled first, as the new date may
                // be too close for them.
                CrossLocalNotifications.Current.Cancel(item.MonthlyNotificationId);
                CrossLocalNotifications.Current.Cancel(item.WeeklyNotificationId);
                SetPushNotification(item);
                // SaveItems re-sorts Items, so an edited date moves the item to its new place;
                // Items2 keeps its order, and the item is not moved between the two lists here.
                SaveItems();
            });

            // Not awaited, so the constructor can return before the help popup appears.
            IsFirstLoad();
        }

        public async Task IsFirstLoad()
        {
            try
            {
                var firstLoad = Preferences.Get("FirstUse", false);
                if (!firstLoad)
                {
                    // The flag is set before the popup is pushed, so the help page is offered only
                    // once even if the push throws.
                    Preferences.Set("FirstUse", true);
                    await PopupNavigation.Instance.PushAsync(new HelpPage());
                }
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
            }
        }

        public async Task SetReminderPushNotifications()
        {
            // Both reminders are cancelled and rescheduled on every construction, so they keep
            // moving forward. Example: built today, they fire at 19:00 fourteen days from today
            // and again ten days after that.
            CrossLocalNotifications.Current.Cancel(1);
            CrossLocalNotifications.Current.Cancel(2);

            string dynamicMessage = "Hi there!";
            string dynamicMessage2 = "It's been a while since you've added any fresh releases!";

            DateTime dynamicDateTime;                                       // Create a DateTime object
            dynamicDateTime = DateTime.Today.AddDays(14).AddHours(19);      // Set the DateTime object to 14 days from today at 7 pm

            CrossLocalNotifications.Current.Show(dynamicMessage, dynamicMessage2, 1, dynamicDateTime);      // Schedule your first notification
            CrossLocalNotifications.Current.Show(dynamicMessage, dynamicMessage2, 2, dynamicDateTime.AddDays(10));     // Schedule your second notification
        }

        internal void RemoveItem(ReleaseModel item)
        {
            // Single throws unless exactly one stored item has this ID. Items and Items2 are
            // matched by reference, so a missing entry there is ignored. Its reminders go with it.
            _allItems.Remove(_allItems.Where(i => i.ID == item.ID).Single());
            // All three ids are cancelled, even when the month or week reminder was never
            // scheduled.
            CrossLocalNotifications.Current.Cancel(item.NotificationId);
            CrossLocalNotifications.Current.Cancel(item.MonthlyNotificationId);
            CrossLocalNotifications.Current.Cancel(item.WeeklyNotificationId);
            Items.Remove(item);
            Items2.Remove(item);
            SaveItems();
        }

        public int MaxNotificationId
        {
            get { return _maxNotificationId; }
            set
            {
                _maxNotificationId = value;
                OnPropertyChanged(nameof(MaxNotificationId));
            }
        }

        /// <summary>
        /// Max throws on an empty list. The catch then leaves the id at 0, so the next added item
        /// gets 3. All stored items are scanned, with all three of their ids, so that no new id
        /// takes the place of a reminder still scheduled.
        /// </summary>
        private void SetMaxPushNotificationId()
        {
            if (AllItems != null)
            {
                try
                {
                    // The highest of all three ids per item counts. Example: items holding (3,4,5)
                    // and (6,7,8) give 8.
                    MaxNotificationId = AllItems.Max(x => Math.Max(x.NotificationId, Math.Max(x.MonthlyNotificationId, x.WeeklyNotificationId)));
                }
                catch (Exception)
                {
                }
            }
        }

        public void SetPushNotification(ReleaseModel item)
        {
            string dynamicMessage;
            // ReleaseType is compared in lower case, so the sample "Event" item matches. A null
            // ReleaseType throws here. Music and book messages use ArtistName and AlbumSongName,
            // the other types use ReleaseTitle, and any other type shows only the title.
            if (item.ReleaseType.ToLower() == "event")
            {
                dynamicMessage = "Your event '" + item.ReleaseTitle + "' is today!";
            }
            else if (item.ReleaseType.ToLower() == "music")
            {
                dynamicMessage = item.ArtistName + "'s new album/song '" + item.AlbumSongName + "' releases today!";
            }
            else if (item.ReleaseType.ToLower() == "movie")
            {
                dynamicMessage = "The movie '" + item.ReleaseTitle + "' releases today!";
            }
            else if (item.ReleaseType.ToLower() == "book")
            {
                dynamicMessage = item.ArtistName + "'s new book '" + item.AlbumSongName + "' releases today!";
            }
            else if (item.ReleaseType.ToLower() == "game")
            {
                dynamicMessage = "The game '" + item.ReleaseTitle + "' releases today!";
            }
            else
            {
                dynamicMessage = item.ReleaseTitle;
            }

            DateTime dynamicDateTime;                                               // Create a DateTime object
            // The release-day notification is always scheduled, at 7 am on the release date.
            dynamicDateTime = item.ReleaseDate.Date.AddHours(7);                    // Set the DateTime object to the release date and 7 am
            CrossLocalNotifications.Current.Show("Fresh Release", dynamicMessage, item.NotificationId, dynamicDateTime);

            // Only dates are compared, so the time of day does not count, and Days gives whole
            // days.
            var diffDays = item.ReleaseDate.Date - DateTime.Now.Date;

            // Strictly more than 31 days. Example: a release 40 days away gets a month reminder at
            // 7 am one calendar month before it; one 31 days away gets none. AddMonths clamps the
            // day, so a release on 31 March is reminded on the last day of February.
            if (diffDays.Days > 31)
            {
                if (item.ReleaseType.ToLower() == "event")
                {
                    dynamicMessage = "Your event '" + item.ReleaseTitle + "' is one month away!";
                }
                else if (item.ReleaseType.ToLower() == "music")
                {
                    dynamicMessage = item.ArtistName + "'s new album/song '" + item.AlbumSongName + "' releases in one month!";
                }
                else if (item.ReleaseType.ToLower() == "movie")
                {
                    dynamicMessage = "The movie '" + item.ReleaseTitle + "' releases in one month!";
                }
                else if (item.ReleaseType.ToLower() == "book")
                {
                    dynamicMessage = item.ArtistName + "'s new book '" + item.AlbumSongName + "' releases in one month!";
                }
                else if (item.ReleaseType.ToLower() == "game")
                {
                    dynamicMessage = "The game '" + item.ReleaseTitle + "' releases in one month!";
                }
                else
                {
                    dynamicMessage = item.ReleaseTitle;
                }

                dynamicDateTime = item.ReleaseDate.Date.AddMonths(-1).AddHours(7);                    // Set the DateTime object to one month before the release date and 7 am
                CrossLocalNotifications.Current.Show("Fresh Release", dynamicMessage, item.MonthlyNotificationId, dynamicDateTime);
            }

            // Checked on its own, so far-off releases get both reminders. Example: a release 8
            // days away gets a week reminder at 7 am tomorrow; 7 days or fewer gets none.
            if (diffDays.Days > 7)
            {
                if (item.ReleaseType.ToLower() == "event")
                {
                    dynamicMessage = "Your event '" + item.ReleaseTitle + "' is one week away!";
                }
                else if (item.ReleaseType.ToLower() == "music")
                {
                    dynamicMessage = item.ArtistName + "'s new album/song '" + item.AlbumSongName + "' releases in one week!";
                }
                else if (item.ReleaseType.ToLower() == "movie")
                {
                    dynamicMessage = "The movie '" + item.ReleaseTitle + "' releases in one week!";
                }
                else if (item.ReleaseType.ToLower() == "book")
                {
                    dynamicMessage = item.ArtistName + "'s new book '" + item.AlbumSongName + "' releases in one week!";
                }
                else if (item.ReleaseType.ToLower() == "game")
                {
                    dynamicMessage = "The game '" + item.ReleaseTitle + "' releases in one week!";
                }
                else
                {
                    dynamicMessage = item.ReleaseTitle;
                }

                dynamicDateTime = item.ReleaseDate.Date.AddDays(-7).AddHours(7);                    // Set the DateTime object to one week before the release date and 7 am
                CrossLocalNotifications.Current.Show("Fresh Release", dynamicMessage, item.WeeklyNotificationId, dynamicDateTime);
            }
        }

        /// <summary>
        /// Replacing the collection raises a change so bound views pick up the new instance;
        /// SaveItems instead refills the same instance.
        /// </summary>
        public ObservableCollection<ReleaseModel> Items
        {
            get { return _items; }
            set
            {
                _items = value;
                OnPropertyChanged(nameof(Items));
            }
        }

        public ObservableCollection<ReleaseModel> Items2
        {
            get { return _items2; }
            set
            {
                _items2 = value;
                OnPropertyChanged(nameof(Items2));
            }
        }

        public ObservableCollection<ReleaseModel> AllItems
        {
            get { return _allItems; }
            set
            {
                _allItems = value;
                OnPropertyChanged(nameof(AllItems));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Callers pass the name explicitly with nameof, so CallerMemberName's default is not used
        /// here.
        /// </summary>
        void OnPropertyChanged([CallerMemberName] string name = "") =>
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));

        public void SaveItems()
        {
            // Sorted into a copy first, then Items is cleared and refilled, so views bound to this
            // instance see the new order.
            ObservableCollection<ReleaseModel> sortedItems = Items.OrderBy(x => x.ReleaseDate).ToObservableCollection<ReleaseModel>();
            Items.Clear();
            foreach (var sortedItem in sortedItems)
            {
                Items.Add(sortedItem);
            }
            // AllItems, not Items, is what gets stored, as JSON under "ItemsList"; Items2 is
            // neither sorted nor stored on its own.
            var json = JsonConvert.SerializeObject(AllItems);
            Preferences.Remove("ItemsList");
            Preferences.Set("ItemsList", json);
        }

        public void LoadItems(bool isReleased = false)
        {
            // Starting from an empty list means missing or empty stored data leads to the sample
            // item below.
            AllItems = new ObservableCollection<ReleaseModel>();

            if (!string.IsNullOrEmpty(Preferences.Get("ItemsList", "")))
            {
                var json = Preferences.Get("ItemsList", "");
                var storedItems = JsonConvert.DeserializeObject<ObservableCollection<ReleaseModel>>(json);
                // Stored items are sorted by release date, so both filtered lists start in date
                // order.
                AllItems = storedItems.OrderBy(x => x.ReleaseDate).ToObservableCollection<ReleaseModel>();
            }

            // When nothing is stored, one sample event is added in memory; it is only written to
            // storage by a later SaveItems, and its notification ids stay at their defaults.
            if (AllItems.Count == 0)
            {
                AllItems.Add(new ReleaseModel()
                {
                    Image = "\uF073",
                    ReleaseTitle = "Christmas Day",
                    ReleaseDate = new DateTime(2021, 12, 25),
                    ReleaseType = "Event"
                });
            }

            // Both comparisons are strict, so an item dated exactly now lands in neither list.
            // Dates without a time sit at midnight: a release dated today, loaded at 09:00, goes
            // into Items2.
            if (isReleased)
            {
                Items2 = AllItems.Where(x => x.ReleaseDate < DateTime.Now).ToObservableCollection<ReleaseModel>();
            }
            else
            {
                Items = AllItems.Where(x => x.ReleaseDate > DateTime.Now).ToObservableCollection<ReleaseModel>();
            }
        }
    }
}
