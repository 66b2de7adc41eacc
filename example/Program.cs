// Does the host's part: starts Fresh Release on the text platform stand-in and writes what the
// screen shows: the Home tab, and the popup on top, if any.
using System;
using System.Linq;
using Rg.Plugins.Popup.Services;
using TextPlatform;

Platform.Init();
var app = new FreshRelease.App();
Platform.LoadApplication(app);

Console.WriteLine();
Console.WriteLine(Platform.Text(app.MainPage));
var popup = PopupNavigation.Instance.PopupStack.LastOrDefault();
if (popup != null)
{
    Console.WriteLine();
    Console.WriteLine("Popup:");
    Console.WriteLine(Platform.Text(popup));
}
