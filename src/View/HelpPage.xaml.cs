/*
 * Shows help slides in a popup carousel bound to a HelpViewModel, where one button steps forward
 * through the slides and closes the popup from the third.
 */
using FreshRelease.ViewModel;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms.Xaml;

namespace FreshRelease.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HelpPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        public HelpPage()
        {
            InitializeComponent();
            BindingContext = new HelpViewModel();
        }

        private void Button_Clicked(object sender, EventArgs e)
        {
            // Positions 0 and 1 advance, so a click at 1 shows position 2, and the next click
            // closes the popup.
            if (carouselView.Position <= 1)
            {
                carouselView.Position++;
            }
            else
            {
                PopupNavigation.Instance.PopAsync();
            }
        }
    }
}
