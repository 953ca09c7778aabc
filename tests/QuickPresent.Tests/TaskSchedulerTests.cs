/*
 * Checks that AppTaskScheduler creates a daily task and reads its trigger back under a fixed task
 * name, and that reading or deleting a nonexistent task fails.
 */
using System;
using System.Globalization;
using System.Threading;
using QuickPresent.Models;
using Xunit;

namespace QuickPresent.Tests
{
    public class TaskSchedulerTests
    {
        [Fact]
        public void DailyTaskIsReadBackAndUnknownTasksAreNot()
        {
            AppTaskScheduler scheduler = new AppTaskScheduler();
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // A Buddhist-calendar culture must still give an ISO 8601 start boundary.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("th-TH");
            // The culture is restored in finally so a failed assertion cannot leave th-TH set for
            // later tests.
            try { Assert.True(scheduler.ScheduleDailyTask("Upd", new DateTime(2026, 12, 14, 8, 30, 0))); }
            finally { Thread.CurrentThread.CurrentCulture = culture; }
            SchTriggerData data = scheduler.ReadSchedule("QuickPresent_autoupdate");
            Assert.Equal("Upd", data.TriggerID);
            // The Gregorian year appears here despite the Thai culture at creation, confirming a
            // culture-independent format.
            Assert.Equal("2026-12-14T08:30:00", data.TriggerDateTime);
            Assert.Equal("1", data.TriggerType);

            Assert.Null(scheduler.ReadSchedule("NoSuchTask"));
            Assert.False(scheduler.DeleteTask("NoSuchTask"));
            Assert.True(scheduler.DeleteTask("QuickPresent_autoupdate"));
        }
    }
}
