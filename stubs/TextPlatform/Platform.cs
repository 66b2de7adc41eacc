// Stand-in for the phone platform that hosts Xamarin.Forms: what Xamarin.Forms needs to run off a
// phone, alerts written as lines, and in place of a renderer a plain text view of a page.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TextPlatform
{
    public static class Platform
    {
        static readonly object AlertSubscriber = new object();

        /// <summary>The messages of the alerts shown so far.</summary>
        public static List<string> Alerts { get; } = new List<string>();

        public static void Init()
        {
            Device.PlatformServices = new PlatformServices();
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            Registrar.Registered.Register(typeof(EmbeddedFont), typeof(EmbeddedFontLoader));
            Registrar.RegisterAll(new[] { typeof(ExportFontAttribute) });
            MessagingCenter.Unsubscribe<Page, AlertArguments>(AlertSubscriber, Page.AlertSignalName);
            MessagingCenter.Subscribe<Page, AlertArguments>(AlertSubscriber, Page.AlertSignalName, (page, alert) =>
            {
                Alerts.Add(alert.Message);
                Console.WriteLine($"Alert: {alert.Title} {alert.Message} [{alert.Cancel}]");
                // Each alert is answered at once with false, as a press of its cancel button, so
                // an awaited DisplayAlert returns without waiting, where a phone waits for the
                // user's choice.
                alert.SetResult(false);
            });
        }

        /// <summary>Shows the app's main page and sends Start, as a phone does on launch.</summary>
        public static void LoadApplication(Application application)
        {
            application.MainPage.IsPlatformEnabled = true;
            application.MainPage.SendAppearing();
            application.SendStart();
        }

        /// <summary>The page of a Shell's tab, made as the Shell's renderer makes it.</summary>
        public static Page TabPage(Shell shell, int index)
        {
            var page = ((IShellContentController)shell.CurrentItem.Items[index].CurrentItem).GetOrCreateContent();
            page.IsPlatformEnabled = true;
            return page;
        }

        /// <summary>The views of an ItemsView's items, each made from its ItemTemplate.</summary>
        public static IEnumerable<View> ItemViews(ItemsView itemsView)
        {
            var items = (itemsView.ItemsSource ?? new object[0]).Cast<object>().ToList();
            if (itemsView is CarouselView carousel)
            {
                items = items.Skip(carousel.Position).Take(1).ToList();
            }
            return items.Select(item =>
            {
                var view = (View)itemsView.ItemTemplate.CreateContent();
                view.BindingContext = item;
                return view;
            }).ToList();
        }

        /// <summary>What the screen would show of an element: its visible texts, one a line.</summary>
        public static string Text(Element element)
        {
            return string.Join(Environment.NewLine, Lines(element));
        }

        static IEnumerable<string> Lines(Element element)
        {
            if (element is VisualElement visual && !visual.IsVisible)
            {
                return Enumerable.Empty<string>();
            }
            switch (element)
            {
                case Shell shell:
                    var tabs = shell.CurrentItem.Items.Select(tab => tab == shell.CurrentItem.CurrentItem ? $"[{tab.Title}]" : tab.Title);
                    var index = shell.CurrentItem.Items.IndexOf(shell.CurrentItem.CurrentItem);
                    return new[] { "Tabs: " + string.Join(" ", tabs) }.Concat(Lines(TabPage(shell, index)));
                case Label label:
                    return string.IsNullOrEmpty(label.Text) ? Enumerable.Empty<string>() : new[] { label.Text };
                case Button button:
                    return new[] { $"[{button.Text}]" };
                case ImageButton imageButton:
                    var glyph = (imageButton.Source as FontImageSource)?.Glyph ?? "";
                    return new[] { $"[icon {string.Join("", glyph.Select(c => ((int)c).ToString("x")))}]" };
                case Entry entry:
                    return new[] { $"[{entry.Placeholder}: {entry.Text}]" };
                case Picker picker:
                    return new[] { $"[{picker.Title}: {picker.SelectedItem}]" };
                case DatePicker datePicker:
                    return new[] { $"[{datePicker.Date.ToString(datePicker.Format)}]" };
                case ItemsView itemsView:
                    var views = ItemViews(itemsView).ToList();
                    if (views.Count == 0)
                    {
                        return itemsView.EmptyView is Element empty ? Lines(empty) : new[] { itemsView.EmptyView?.ToString() ?? "" };
                    }
                    return views.Select(view => "- " + string.Join(" | ", Lines(view)));
                default:
                    return ((IElementController)element).LogicalChildren.SelectMany(Lines).ToList();
            }
        }
    }

    class SystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    /// <summary>Writes an exported font out to a file, where a renderer would load it from.</summary>
    class EmbeddedFontLoader : IEmbeddedFontLoader
    {
        public (bool, string) LoadFont(EmbeddedFont font)
        {
            var path = Path.Combine(Path.GetTempPath(), font.FontName);
            using (var file = File.Create(path))
            {
                font.ResourceStream.CopyTo(file);
            }
            return (true, path);
        }
    }

    class PlatformServices : IPlatformServices
    {
        public bool IsInvokeRequired => false;

        /// <summary>
        /// Always the light theme, whatever the system is set to.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public string RuntimePlatform => "Text";

        /// <summary>
        /// The action runs at once on the calling thread, inside the caller's call, where a phone
        /// queues it for the main thread.
        /// </summary>
        public void BeginInvokeOnMainThread(Action action) => action();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        /// <summary>
        /// The same sizes for any element type: targetElementType and useOldSizes are ignored.
        /// </summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: case NamedSize.Caption: return 12;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Title: return 28;
                case NamedSize.Subtitle: return 20;
                default: return 14;
            }
        }

        /// <summary>
        /// Every named colour gives Color.Default.
        /// </summary>
        public Color GetNamedColor(string name) => Color.Default;

        /// <summary>
        /// Every view measures as an empty size request, as nothing is drawn.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest();

        /// <summary>
        /// This member and each one below throw NotSupportedException, so a ticker, a hash, a
        /// stream from a URI, storage, opening a URI, a timer or quitting fails here where a phone
        /// would do it.
        /// </summary>
        public Ticker CreateTicker() => throw new NotSupportedException();

        public string GetHash(string input) => throw new NotSupportedException();

        public string GetMD5Hash(string input) => throw new NotSupportedException();

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();

        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

        public void OpenUriAction(Uri uri) => throw new NotSupportedException();

        public void StartTimer(TimeSpan interval, Func<bool> callback) => throw new NotSupportedException();

        public void QuitApplication() => throw new NotSupportedException();
    }
}
