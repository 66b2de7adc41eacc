/*
 * Backs the discover page by keeping an observable list of releases that LoadItemsCommand refills
 * from LocalDataStore. IsBusy brackets each load and raises PropertyChanged through SetProperty,
 * so bound views can show progress. SelectedItem and ItemTapped both route to OnItemSelected, and
 * OnAppearing resets the selection each time the page shows.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;

using Xamarin.Forms;

using FreshRelease.Services;
using FreshRelease.Model;
using FreshRelease.Resources;

namespace FreshRelease.ViewModel
{
    public class DiscoverPageViewModel : INotifyPropertyChanged
    {
        ReleaseModel _selectedItem;
        LocalDataStore _localDataStore;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Only the first item with a matching DisplayTitle is removed; with no match, null is
        /// passed to Remove.
        /// </summary>
        internal void RemoveItem(string displayTitle)
        {
            var item = Items.Where(x => x.DisplayTitle == displayTitle).FirstOrDefault();
            Items.Remove(item);
        }

        /// <summary>
        /// Copying the delegate first means a handler unsubscribing between the check and the call
        /// cannot cause a null invocation.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            var changed = PropertyChanged;
            if (changed == null)
                return;
            changed.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public ObservableCollection<ReleaseModel> Items { get; }
        public Command LoadItemsCommand { get; }
        public Command AddItemCommand { get; }
        public Command<ReleaseModel> ItemTapped { get; }

        public DiscoverPageViewModel()
        {
            Items = new ObservableCollection<ReleaseModel>();
            // The async lambda lets the command start a load; ExecuteLoadItemsCommand handles its
            // own exceptions.
            LoadItemsCommand = new Command(async () => await ExecuteLoadItemsCommand());

            ItemTapped = new Command<ReleaseModel>(OnItemSelected);

            AddItemCommand = new Command(OnAddItem);

            _localDataStore = new LocalDataStore();
        }

        /// <summary>
        /// Clears Items, then adds each returned release in order, so after a load holding three
        /// releases the list has exactly three entries. The finally block sets IsBusy back to false
        /// whether the load succeeds or throws.
        /// </summary>
        async Task ExecuteLoadItemsCommand()
        {
            IsBusy = true;

            try
            {
                Items.Clear();
                var releases = await GetDiscoverItems();
                foreach (var release in releases)
                {
                    Items.Add(release);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                IsBusy = false;
            }
        }

        async Task<List<ReleaseModel>> GetDiscoverItems()
        {
            return await _localDataStore.GetDiscoverItems();
        }

        public void OnAppearing()
        {
            // Raising IsBusy here notifies bindings; clearing SelectedItem means a later pick of
            // the same item is a change again.
            IsBusy = true;
            SelectedItem = null;
        }

        public ReleaseModel SelectedItem
        {
            get => _selectedItem;
            set
            {
                // OnItemSelected runs on every set, even when SetProperty reports no change.
                SetProperty(ref _selectedItem, value);
                OnItemSelected(value);
            }
        }

        /// <summary>
        /// Returns false and raises nothing when the value is equal, so setting IsBusy from true to
        /// true fires no event. Otherwise it stores the value, runs onChanged, then notifies, in
        /// that order.
        /// </summary>
        protected bool SetProperty<T>(ref T backingStore, T value,
            [CallerMemberName] string propertyName = "",
            Action onChanged = null)
        {
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            backingStore = value;
            onChanged?.Invoke();
            OnPropertyChanged(propertyName);
            return true;
        }

        bool _isBusy;
        /// <summary>
        /// Private setter: only this class changes IsBusy, always through SetProperty.
        /// </summary>
        public bool IsBusy { get => _isBusy; private set => SetProperty(ref _isBusy, value); }

        async void OnAddItem(object obj)
        {

        }

        async void OnItemSelected(ReleaseModel item)
        {
            if (item == null)
                return;

        }
    }
}
