/*
 * Boots the application by creating one shared ItemsPageViewModel, installing AppShell as the root
 * page and, on start, launching App Center analytics and crash reporting.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using FreshRelease.Services;
using FreshRelease.View;
using FreshRelease.Model;
using FreshRelease.ViewModel;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;

namespace FreshRelease
{
    [Xamarin.Forms.Xaml.XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
        /// <summary>
        /// Static so other code can reach one shared instance; it stays null until the App
        /// constructor runs.
        /// </summary>
        public static ItemsPageViewModel viewModel;


        public App()
        {
            InitializeComponent();

            viewModel = new ItemsPageViewModel();

            MainPage = new AppShell();

        }

        protected override void OnStart()
        {
            // A single string holds one secret per platform, separated by semicolons; only the
            // Analytics and Crashes services are started.
            AppCenter.Start("ios={Your iOS App secret here};" +
                  "uwp={Your UWP App secret here};" +
                  "android={Your Android App secret here};",
                  typeof(Analytics), typeof(Crashes));
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }

    }
}
