/*
 * Starts the app and checks its first-run state: two tabs and their page types, one sample item,
 * two scheduled notifications, analytics output, the help popup and icon fonts; a second start
 * must show no popup.
 */
using System;
using System.Linq;
using FreshRelease.View;
using TextPlatform;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

namespace FreshRelease.Tests
{
    public class StartTests : AppTest
    {
        [Fact]
        public void FirstStartShowsSampleTabsNudgesAndHelp_SecondStartNoHelp()
        {
            var app = Start();

            var shell = (Shell)app.MainPage;
            Assert.Equal(new[] { "Home", "Discover" }, shell.CurrentItem.Items.Select(tab => tab.Title));
            Assert.IsType<UnreleasedPage>(Platform.TabPage(shell, 0));
            Assert.IsType<DiscoverPage>(Platform.TabPage(shell, 1));
            Assert.Empty(App.viewModel.Items);
            Assert.Equal("Christmas Day", Assert.Single(App.viewModel.Items2).ReleaseTitle);
            // Both checked notifications fall at 19:00, 14 and 24 days after today; a start on the
            // 1st gives the 15th and 25th.
            Assert.Equal(DateTime.Today.AddDays(14).AddHours(19), Scheduled[1].NotifyTime);
            Assert.Equal(DateTime.Today.AddDays(24).AddHours(19), Scheduled[2].NotifyTime);
            Assert.Contains("AppCenter started: Analytics, Crashes", Output.ToString());
            Assert.IsType<HelpPage>(Popup);
            Assert.True(FontRegistrar.HasFont("fa-solid").Item1);
            Assert.True(FontRegistrar.HasFont("fa-regular").Item1);

            Start();
            Assert.Null(Popup);
        }
    }
}
