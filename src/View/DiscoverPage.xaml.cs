/*
 * Code-behind for a page listing releases to discover. The constructor binds one view model and
 * starts loading, and page appearance is forwarded to it. The button handler removes the tapped
 * release and broadcasts a copy with a fresh ID.
 */
using System;
using FreshRelease.Model;
using FreshRelease.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FreshRelease.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DiscoverPage : ContentPage
    {
        DiscoverPageViewModel _viewModel;

        public DiscoverPage()
        {
            InitializeComponent();
            // The field and the binding context share one instance, so later calls reach the bound
            // view model.
            this.BindingContext = _viewModel = new DiscoverPageViewModel();
            _viewModel.LoadItemsCommand.Execute(null);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            _viewModel.OnAppearing();
        }

        void Button_Clicked(object sender, EventArgs e)
        {
            ReleaseModel discoverItem = (ReleaseModel)((Button)sender).BindingContext;
            _viewModel.RemoveItem(discoverItem.DisplayTitle);
            // Every field is copied except ID, which gets a new GUID so the broadcast item has its
            // own identity.
            ReleaseModel item = new ReleaseModel { ReleaseTitle = discoverItem.ReleaseTitle, 
                DisplayTitle = discoverItem.DisplayTitle, 
                ReleaseDate = discoverItem.ReleaseDate, 
                ReleaseType = discoverItem.ReleaseType, 
                Image = discoverItem.Image, 
                AlbumSongName = discoverItem.AlbumSongName, 
                ArtistName = discoverItem.ArtistName, 
                ID = Guid.NewGuid().ToString()};
            // Only subscribers registered for sender type DiscoverPage and the "AddItem" message
            // receive this.
            MessagingCenter.Send(this, "AddItem", item);
        }
    }
}
