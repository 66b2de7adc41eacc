/*
 * Supplies a fixed, in-code list of help entries, each with a title, description, image name and a
 * flag choosing between showing the image or the objective.
 */
using System.Collections.ObjectModel;

namespace FreshRelease.ViewModel
{
    public class HelpViewModel
    {
        public ObservableCollection<HelpItem> Items { get; private set; }

        public HelpViewModel()
        {
            // Three entries in display order; the first has an empty description and every entry
            // sets ShowImage to true.
            Items = new ObservableCollection<HelpItem>
            {

            new HelpItem { Description = "", ImageSource="home.png", ShowImage = true, Title="Welcome to Fresh Release!"},
            new HelpItem { Description = "The home page will consist of all the releases you have added. You can view how many days away as well as tap an item to edit.", ImageSource="list.png", Title="Fresh Release", ShowImage = true },
            new HelpItem { Description = "Click the green circle to add a new release. Then, select the type of release, fill in the details and select the date in which the release is happening.", ImageSource="popup.png", Title="Fresh Release", ShowImage = true },
            };
        }
    }

    public class HelpItem
    {
        public string Description { get; set; }
        public string ImageSource { get; set; }
        public string Title { get; set; }

        public bool ShowImage { get; set; }
        /// <summary>
        /// Derived, never stored: it is always the opposite of ShowImage, so here it is false for
        /// each entry.
        /// </summary>
        public bool ShowObjective { get => !ShowImage; }

        public HelpItem()
        {

        }
    }
}
