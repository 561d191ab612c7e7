/*
 * Checks that Calendar.Run carries out due schedule entries. It also checks that the saved
 * schedule drops one-off entries that have already run or are past. A second test checks that
 * triggers.tick logs a temperature alert once when a reading leaves its range, and again only
 * after it has come back.
 */
using System;
using System.Linq;
using System.Threading;
using ComDevLib;
using Xunit;

namespace WebComDev.Tests
{
    public class ScheduleTests
    {
        /// <summary>
        /// Appends one value to each of the four parallel lists, so an entry sits at the same index
        /// in each. Times use the yyyy-MM-dd HH:mm:ss text form.
        /// </summary>
        static void Add(string mode, DateTime time, string action, string obj)
        {
            Sched.getSchedule.mode.Add(mode);
            Sched.getSchedule.time.Add(time.ToString("yyyy-MM-dd HH:mm:ss"));
            Sched.getSchedule.action.Add(action);
            Sched.getSchedule.obj.Add(obj);
        }

        [Fact]
        public void DueEntryRunsAndPastOneOffIsRemoved()
        {
            TestEnv.Reset();
            // A one-off due in the same second as the daily entry is removed first; the next one still runs.
            DateTime due = DateTime.Now.AddSeconds(2);
            Add("Однократно", due, "Сказать", "один раз");
            // Dated three days back at the same time of day; the daily entry is still expected to
            // run.
            Add("Ежедневно", due.AddDays(-3), "Выполнить", "время");
            Add("Однократно", DateTime.Now.AddHours(-1), "Сказать", "давно прошло");

            Calendar.Run();
            Thread.Sleep(3500);

            Assert.True(TestEnv.Logged("Сказать: один раз"));
            Assert.True(TestEnv.Logged("Выполнить: время"));
            Assert.True(TestEnv.Logged("Время: "));
            Assert.False(TestEnv.Logged("давно прошло"));
            // Reloading the saved file shows both one-offs were removed on disk too.
            Assert.Equal(new[] { "Ежедневно" }, new Sched().Load(Program.fileSchedulers).mode.ToArray());
        }

        [Fact]
        public void AlertFiresOnceUntilBackInRange()
        {
            TestEnv.Reset();
            Alrt.getAlerts = new Alrt { sensor = new[] { 0, 2 }, min = new[] { 10f, 10f }, max = new[] { 30f, 30f }, text = new[] { "Тревога %n %t", "Без имени %t" } };
            Func<int> fired = () => logs.getLines().Count(line => line.Contains("Тревога Улица"));

            usb.temp_value[0] = 35f;
            usb.temp_value[2] = 50f;
            triggers.tick();
            triggers.tick();
            Assert.Equal(1, fired());
            Assert.True(TestEnv.Logged("Тревога Улица " + 35f));

            usb.temp_value[0] = 20f;
            triggers.tick();
            // Coming back into range re-arms the alert, and a NaN reading in between gives no new
            // alert. The drop to 5, below min 10, fires it again.
            usb.temp_value[0] = float.NaN;
            triggers.tick();
            Assert.Equal(1, fired());

            usb.temp_value[0] = 5f;
            triggers.tick();
            Assert.Equal(2, fired());
            Assert.False(TestEnv.Logged("Без имени"));
        }
    }
}
