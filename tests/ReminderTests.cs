/*
 * Checks the ids and times of the reminders a release schedules. ItemReminderIds leaves out ids 1
 * and 2, which the start schedules for itself, and sorts the rest, so id lists compare as they
 * stand.
 */
using System;
using System.Linq;
using Xunit;

namespace FreshRelease.Tests
{
    public class ReminderTests : AppTest
    {
        static int[] ItemReminderIds => Scheduled.Keys.Where(id => id != 1 && id != 2).OrderBy(id => id).ToArray();

        [Fact]
        public void TwoReleasesMonthsAwayKeepSixReminders_EditReplacesItsThree()
        {
            var home = StartHome();
            var first = DateTime.Today.AddDays(60);
            var second = DateTime.Today.AddDays(90);
            Add(home, 2, "Dune", first);
            Add(home, 4, "Zelda", second);

            var ids = ItemReminderIds;
            Assert.Equal(6, ids.Length);
            var times = ids.Select(id => Scheduled[id].NotifyTime).OrderBy(t => t);
            // Each of two releases 60 and 90 days out gets three reminders, a month before, a week
            // before and on the day, each at 7:00; sorted by time they interleave, as the first's
            // release day falls after the second's month reminder.
            Assert.Equal(new[] { first.AddMonths(-1), first.AddDays(-7), second.AddMonths(-1), first, second.AddDays(-7), second }
                .Select(d => d.AddHours(7)).OrderBy(t => t), times);

            List(home, 0).SelectedItem = App.viewModel.Items.First(i => i.ReleaseTitle == "Dune");
            Fill(2, "Dune Two", first);

            // The edit keeps the same three ids and replaces their texts.
            Assert.Equal(ids, ItemReminderIds);
            Assert.Equal(3, Scheduled.Values.Count(n => n.Body.Contains("'Dune Two'")));
            Assert.DoesNotContain(Scheduled.Values, n => n.Body.Contains("'Dune'"));

            List(home, 0).SelectedItem = App.viewModel.Items.First(i => i.ReleaseTitle == "Dune Two");
            // Moved to five days out, the release keeps a single reminder.
            Fill(2, "Dune Two", DateTime.Today.AddDays(5));
            Assert.Single(Scheduled.Values, n => n.Body.Contains("'Dune Two'"));
        }

        [Fact]
        public void AfterRestartNewIdsTakeNoneInUse()
        {
            var home = StartHome();
            Add(home, 1, "Fair", DateTime.Today.AddDays(60));
            var ids = ItemReminderIds;

            Add(StartHome(), 1, "Gala", DateTime.Today.AddDays(60));

            Assert.Equal(6, ItemReminderIds.Length);
            // The second start must give Gala's three reminders ids not held by Fair's.
            Assert.Empty(ids.Intersect(App.viewModel.Items.Where(i => i.ReleaseTitle == "Gala")
                .SelectMany(i => new[] { i.NotificationId, i.MonthlyNotificationId, i.WeeklyNotificationId })));
        }
    }
}
