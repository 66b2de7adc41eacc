/*
 * Shows a popup form for creating or editing a release entry and passes the result to listeners
 * through MessagingCenter instead of returning it. The constructor copies any given item into Item
 * and preloads the date and type picker, and the picker's change handler switches which name
 * fields are visible. On save, Button_Clicked checks the fields and then, by mode, sends a new
 * item on "AddItem" or the edited copy on "UpdateItem" before closing. Closing also sends
 * "Updated" from OnDisappearing.
 */
using System;

using Xamarin.Forms;
using FreshRelease.Model;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Extensions;
using Microsoft.AppCenter.Analytics;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace FreshRelease.View
{

    public partial class AddNewItem :PopupPage
    {
       
        public ReleaseModel Item { get; set; }
        /// <summary>
        /// Chooses what saving does: "UnreleaseNew" adds, "UnreleaseEdit" updates, and any other
        /// value only closes the popup.
        /// </summary>
        public string mode = "";
        public AddNewItem(string mode,ReleaseModel item)
        {
            InitializeComponent();

           
           
            this.mode = mode;
            if (item != null)
            {

                // Works on a copy, so the caller's object is untouched until a receiver handles
                // "UpdateItem"; Item stays null when no item is given, so edit mode needs a
                // non-null item.
                Item = new ReleaseModel()
                {
                    ReleaseDate = item.ReleaseDate,
                    ID = item.ID,
                    Image = item.Image,
                    ReleaseTitle = item.ReleaseTitle,
                        ReleaseType = item.ReleaseType,
                        NotificationId=item.NotificationId,
                        MonthlyNotificationId=item.MonthlyNotificationId,
                        WeeklyNotificationId=item.WeeklyNotificationId,
                        AlbumSongName=item.AlbumSongName,
                        ArtistName=item.ArtistName
                   
                };
                txtDate.Date = item.ReleaseDate.Date;
                picker.SelectedItem = item.ReleaseType; 

                // These indices must match the order of the picker's items; matching ignores case,
                // so "MUSIC" selects index 0, while an unknown type keeps the selection set just
                // above.
                if (!string.IsNullOrEmpty(item.ReleaseType))
                {

                    if (item.ReleaseType.ToLower() == "music")
                    {
                        picker.SelectedIndex = 0;
                    }
                    else if (item.ReleaseType.ToLower() == "event")
                    {
                        picker.SelectedIndex = 1;
                    }
                    else if (item.ReleaseType.ToLower() == "movie")
                    {
                        picker.SelectedIndex = 2;
                    }
                    else if (item.ReleaseType.ToLower() == "book")
                    {
                        picker.SelectedIndex = 3;
                    }
                    else if (item.ReleaseType.ToLower() == "game")
                    {
                        picker.SelectedIndex = 4;
                    }
                }

            }
            // Binds the page to itself so the XAML can bind to Item and mode.
            this.BindingContext = this;

        }

        
        protected override void OnDisappearing()
        {



            // Sent on every close, whether after saving or cancelling, so listeners can refresh.
            MessagingCenter.Send<AddNewItem>(this, "Updated");



            base.OnDisappearing();



        }

        private void CancelClicked(object sender, EventArgs e)
        {

            MessagingCenter.Send<AddNewItem>(this, "Updated");


            Navigation.PopPopupAsync();
        }
        private void Button_Clicked(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty((string)picker.SelectedItem))
            {

                DisplayAlert("", "Select a type","Ok");
                return;
            }
            // Passes if any one of the three fields has text, because the music and book layouts
            // hide txtName and use the other two fields.
            if (string.IsNullOrEmpty(txtName.Text) && string.IsNullOrEmpty(txtAlbumSongName.Text) && string.IsNullOrEmpty(txtArtistName.Text))
            {
                DisplayAlert("", "Please enter a name", "Ok");
                return;
            }
           

            if (mode == "UnreleaseNew")
            {
                var type = (string)picker.SelectedItem;
                // Each added item gets a fresh GUID string as its ID.
                ReleaseModel item = new ReleaseModel
                {
                    ReleaseDate =   txtDate.Date,
                    ReleaseTitle = txtName.Text,
                    ReleaseType =type,
                    ID = System.Guid.NewGuid().ToString(),
                   
                    Image = GetImage(type),
                    ArtistName=txtArtistName.Text,
                    AlbumSongName=txtAlbumSongName.Text
                };
              
                        MessagingCenter.Send<AddNewItem, ReleaseModel>(this, "AddItem", item);

                        // Tracks the event on a separate task so the tap handler does not wait for
                        // analytics.
                        Task task = new Task(() =>
                        {
                            Analytics.TrackEvent("ITEM ADDED", new Dictionary<string, string>
                {
                    { "Item Type", type },
                });
                        });

                        task.Start();


               
            }

            else if (mode == "UnreleaseEdit")
            {
                var type = (string)picker.SelectedItem;

                // Edits the copy made in the constructor, then sends that copy.
                Item.ReleaseDate = txtDate.Date;
                Item.ReleaseType = type;
                Item.Image = GetImage(type);
                Item.AlbumSongName = txtAlbumSongName.Text;
                Item.ArtistName = txtArtistName.Text;
                Item.ReleaseTitle = txtName.Text;
                MessagingCenter.Send<AddNewItem, ReleaseModel>(this, "UpdateItem", Item);
            }
            Navigation.PopPopupAsync();
        }
        /// <summary>
        /// Maps a type, ignoring case, to a fixed glyph string stored as the item's Image; for
        /// example "Movie" and "movie" give the same glyph, and an unknown type gives an empty
        /// string.
        /// </summary>
        string GetImage(string type)
        {
            if (type.ToLower() == "music")
            {
                return "\uf001";
               
            }
            else if(type.ToLower() == "movie")
            {
                return "\uf008";

            }
            else if (type.ToLower() == "book")
            {
                return "\uF02D";

            }
            else if (type.ToLower() == "game")
            {
                return "\uf11b";

            }
            else if (type.ToLower() == "event")
            {
                return "\uf073";

            }
            return "";
        }
       
       
        void picker_SelectedIndexChanged(object sender, EventArgs e)
        {
            var selectedType = (sender as Picker).SelectedItem;

            // This comparison is case-sensitive, unlike GetImage, so "Event", "Movie", "Game" and
            // any other value fall to the last branch.
            if (selectedType.ToString() == "Music")
            {
                ShowMusicStack();
            }
            else if (selectedType.ToString() == "Book")
            {
                ShowBookStack();
            }
            else
            {
                HideMusicStack();
            }
        }

        void ShowMusicStack()
        {
            txtName.IsVisible = false;
            musicStack.IsVisible = true;
            txtArtistName.Placeholder = "Artist Name";

        }

        /// <summary>
        /// Books reuse the music fields, with the second field relabelled for the author.
        /// </summary>
        void ShowBookStack()
        {
            txtName.IsVisible = false;
            musicStack.IsVisible = true;
            txtArtistName.Placeholder = "Author's Name";

        }
        /// <summary>
        /// Restores the single title field; the placeholder is left as it was because the show
        /// methods set it each time.
        /// </summary>
        void HideMusicStack()
        {
            txtName.IsVisible = true;
            musicStack.IsVisible = false;
        }
    }

}
