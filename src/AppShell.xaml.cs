/*
 * Defines the Shell navigation root and registers two page routes by name.
 */
using FreshRelease.View;
using Xamarin.Forms;

namespace FreshRelease
{
    [Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class AppShell : Xamarin.Forms.Shell
    {
        public static FreshRelease.ViewModel.ItemsPageViewModel viewModel;

        public AppShell()
        {
            InitializeComponent();

            // Routes must exist before any navigation uses these names, and AppShell is built at
            // app start.
            Routing.RegisterRoute("UnreleasedPage", typeof(UnreleasedPage));
            Routing.RegisterRoute("DiscoverPage", typeof(DiscoverPage));
        }
    }
}
