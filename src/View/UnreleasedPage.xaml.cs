/*
 * Code-behind for a page showing release items from the shared App.viewModel, which it sets as
 * binding context. Selecting, tapping or adding opens an AddNewItem popup with a mode string and
 * the item, null for a new one. Swiping removes an item through the view model, and a button swaps
 * which of two lists is visible, tracked by isViewingReleased.
 */
using FreshRelease.ViewModel;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Linq;
using FreshRelease.Model;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FreshRelease.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UnreleasedPage : ContentPage
    {
        bool isViewingReleased = false;

        public UnreleasedPage()
        {

            InitializeComponent();
            BindingContext = App.viewModel;
        }

        private void listView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var item = e.CurrentSelection.FirstOrDefault() as ReleaseModel;
            // Clearing SelectedItem below raises this handler again with no selection, so this
            // return ends that second call; the clearing lets the same item be picked again.
            if (item == null)
                return;

            Navigation.PushPopupAsync(new AddNewItem("UnreleaseEdit", item));
            ((SelectableItemsView)sender).SelectedItem = null;
        }

        private void SwipeItem_Clicked(object sender, EventArgs e)
        {
            // Any exception from the cast or the removal is caught and dropped, so the list stays
            // as it was.
            try
            {
                ReleaseModel item = (ReleaseModel)((SwipeItem)sender).BindingContext;

                App.viewModel.RemoveItem(item);
            }
            catch(Exception)
            {

            }
        }

        private void btnAdd_Clicked(object sender, EventArgs e)
        {
            Navigation.PushPopupAsync(new AddNewItem("UnreleaseNew", null));
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            ReleaseModel item = (ReleaseModel)((Frame)sender).BindingContext;

            Navigation.PushPopupAsync(new AddNewItem("UnreleaseEdit", item));
        }

        private void ReleasedButton_Clicked(object sender, EventArgs e)
        {
            // Each click flips the flag and shows exactly one of the two lists.
            if (isViewingReleased)
            {
                isViewingReleased = false;
                listView.IsVisible = true;
                ReleasedList.IsVisible = false;
            }
            else
            {
                isViewingReleased = true;
                listView.IsVisible = false;
                ReleasedList.IsVisible = true;
            }
        }

        private void ImageButton_Clicked(object sender, EventArgs e)
        {
            Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new HelpPage());
        }
    }
}
