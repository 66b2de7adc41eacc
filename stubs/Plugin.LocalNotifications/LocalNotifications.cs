// Stand-in for the Xam.Plugins.Notifier package (Plugin.LocalNotifications): in place of the
// device, it keeps the scheduled notifications by id and writes a line for each call.
using System;
using System.Collections.Generic;

namespace Plugin.LocalNotifications
{
    public static class CrossLocalNotifications
    {
        public static LocalNotifications Current { get; } = new LocalNotifications();
    }

    public class ScheduledNotification
    {
        public string Title { get; set; }
        public string Body { get; set; }
        public DateTime NotifyTime { get; set; }
    }

    public class LocalNotifications
    {
        readonly Dictionary<int, ScheduledNotification> _scheduled = new Dictionary<int, ScheduledNotification>();

        /// <summary>The notifications waiting to be shown, by id.</summary>
        public IReadOnlyDictionary<int, ScheduledNotification> Scheduled => _scheduled;

        /// <summary>Schedules a notification; one already under this id is replaced.</summary>
        public void Show(string title, string body, int id, DateTime notifyTime)
        {
            _scheduled[id] = new ScheduledNotification { Title = title, Body = body, NotifyTime = notifyTime };
            Console.WriteLine($"Notification {id} at {notifyTime:yyyy-MM-dd HH:mm}: {title}: {body}");
        }

        public void Cancel(int id)
        {
            _scheduled.Remove(id);
            Console.WriteLine($"Notification {id} cancelled");
        }
    }
}
