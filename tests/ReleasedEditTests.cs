/*
 * Checks that editing the released list's Christmas Day through the Add popup changes its row and
 * the JSON stored.
 */
using System;
using System.Linq;
using FreshRelease.View;
using TextPlatform;
using Xamarin.Forms;
using Xunit;

namespace FreshRelease.Tests
{
    public class ReleasedEditTests : AppTest
    {
        [Fact]
        public void EditSavedFromReleasedListShowsThereAndIsStored()
        {
            var home = StartHome();
            All<ImageButton>(home).Last().SendClicked();
            var released = List(home, 1);

            released.SelectedItem = App.viewModel.Items2.Single();
            Assert.IsType<AddNewItem>(Popup);
            Assert.Equal("Christmas Day", Popup.FindByName<Entry>("txtName").Text);
            Fill(1, "Boxing Day", new DateTime(2021, 12, 26));

            // A released row shows just the name and the short date, one a line.
            Assert.Equal("Boxing Day" + Environment.NewLine + new DateTime(2021, 12, 26).ToShortDateString(), Platform.Text(Assert.Single(Platform.ItemViews(released))));
            Assert.Contains("Boxing Day", Stored);
            Assert.DoesNotContain("Christmas Day", Stored);
        }
    }
}
