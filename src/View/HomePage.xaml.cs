/*
 * Tabbed home page, built from compiled XAML, whose tabs cannot be swiped between on Android.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FreshRelease.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : TabbedPage
    {
        public HomePage()
        {
            InitializeComponent();
            // Android users then switch tabs by tapping rather than swiping.
            Xamarin.Forms.PlatformConfiguration.AndroidSpecific.TabbedPage.SetIsSwipePagingEnabled(this, false);
        }
    }
}
