using Xamarin.Forms;

// Font Awesome 5 Free (npm package @fortawesome/fontawesome-free 5.15.4, webfonts/), embedded in
// this assembly; the XAML names them by these aliases.
[assembly: ExportFont("fa-solid-900.ttf", Alias = "fa-solid")]
[assembly: ExportFont("fa-regular-400.ttf", Alias = "fa-regular")]

namespace FreshRelease.Resources
{
}
