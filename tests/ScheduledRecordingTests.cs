/*
 * Tests the schedule store: saving and reading back, choosing the next items, sorting by next
 * occurrence, dropping expired one-time items, deleting, logging and booking with overlap checks.
 * The TempAppData fixture points the per-user AppData value at a fresh temp folder for the whole
 * class and restores it afterwards. Each test empties that folder in the constructor, then drives
 * a Scheduled through its own files. Start times are built from Now, so every expectation is
 * relative to when the run starts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using NetworkLib;
using ScheduledRecording;
using Xunit;

namespace Tests
{
    // 003's namespace Scheduled would hide 007's class of that name.
    using Scheduled = ScheduledRecording.Scheduled;

    /// <summary>
    /// 007 keeps its files under the AppData folder named in HKCU\...\Shell Folders (under Mono the
    /// registry lives in ~/.mono/registry). The tests point that value at a temp folder and put the old
    /// value back afterwards.
    /// </summary>
    public class TempAppData : IDisposable
    {
        const string Key = @"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\Explorer\Shell Folders";
        /// <summary>
        /// Read when the fixture is built, before the constructor overwrites the value, so Dispose
        /// can put it back.
        /// </summary>
        readonly object old = Registry.GetValue(Key, "AppData", null);
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "ScheduledRecordingTests" + Guid.NewGuid().ToString("N"));

        public TempAppData()
        {
            Registry.SetValue(Key, "AppData", Dir);
        }

        public void Dispose()
        {
            // A null old value means the entry did not exist before, so it is deleted rather than
            // restored. Substring(18) strips "HKEY_CURRENT_USER\" (17 characters plus the
            // backslash) because OpenSubKey wants a path relative to CurrentUser. Passing false to
            // DeleteValue keeps a missing value from throwing.
            if (old != null)
                Registry.SetValue(Key, "AppData", old);
            else
                using (RegistryKey k = Registry.CurrentUser.OpenSubKey(Key.Substring(18), true))
                    k.DeleteValue("AppData", false);
            if (Directory.Exists(Dir)) Directory.Delete(Dir, true);
        }
    }

    public class ScheduledRecordingTests : IClassFixture<TempAppData>
    {
        /// <summary>
        /// Today's date plus the current time cut to whole seconds, so start times survive a round
        /// trip through the file and still compare equal. Being static, it is fixed once for every
        /// test in the class.
        /// </summary>
        static readonly DateTime Now = DateTime.Now.Date.Add(TimeSpan.FromSeconds((int)DateTime.Now.TimeOfDay.TotalSeconds));

        public ScheduledRecordingTests(TempAppData appData)
        {
            // xUnit builds a new instance of the class for each test but shares the fixture, so
            // this wipe gives each test an empty folder.
            if (Directory.Exists(appData.Dir)) Directory.Delete(appData.Dir, true);
            Directory.CreateDirectory(appData.Dir);
        }

        static RecordItem Item(string name, string device, DateTime start, int minutes, RecordRule rule)
        {
            // StopTime is always start plus minutes, matching Duration, so callers only choose the
            // start and the length.
            return new RecordItem
            {
                CaptureDeviceName = "Tuner", CaptureDevicePath = device, StartTime = start,
                Duration = TimeSpan.FromMinutes(minutes), StopTime = start.AddMinutes(minutes),
                ChannelName = name, RuleCode = rule, AudioFormat = "", Scan = "", Ratio = ""
            };
        }

        static RecordingItemInfo Schedule(params RecordItem[] items)
        {
            // ItemIndex is set to each item's position, e.g. the second item gets 1, which the
            // renumbering tests compare against.
            for (int i = 0; i < items.Length; i++) items[i].ItemIndex = i;
            return new RecordingItemInfo { ItemInfo = items.ToList(), CapturePathFileName = "" };
        }

        static RecordingItemInfo Read(Scheduled s)
        {
            var info = new RecordingItemInfo { ItemInfo = new List<RecordItem>() };
            // The reader fills the list passed by ref, so the list must exist before the call.
            s.GetItemInfoformFile(ref info);
            return info;
        }

        static IEnumerable<string> Names(IEnumerable<RecordItem> items)
        {
            // Null entries are skipped because the list from getNextItem can hold them.
            return items.Where(i => i != null).Select(i => i.ChannelName);
        }

        static RecordRule Every(DateTime day)
        {
            // One flag bit per weekday, with Sunday at bit 0. A Wednesday (DayOfWeek 3) gives 1 <<
            // 3 = 8.
            return (RecordRule)(1 << (int)day.DayOfWeek);
        }

        [Fact]
        public void SavedScheduleReadsBackWithEveryValue()
        {
            var s = new Scheduled();
            var a = Item("One", @"\\?\usb#vid_1234&pid_5678", Now.AddHours(1), 30, RecordRule.Sunday | RecordRule.Monday);
            a.TunerIndex = 1; a.CaptureSourceType = CaptureSource.Digital_TV; a.ChannelIndex = 7;
            a.RecordingFormatIndex = CaptureProfileFormat.DivX; a.DigitalFormatIndex = DigitalCaptureFormat.Replay;
            a.CaptureWidth = 720; a.CaptureHeight = 480; a.RecordingQualityIndex = CaptureQuality.SameAsInput;
            a.BitRate = 6000; a.FrameRateIndex = 2; a.AudioIndex = CaptureAudioOption.Stereo;
            a.SAPIndex = CaptureSAPOption.Secondary; a.IsSilentMode = true; a.AudioFormat = "AC3"; a.Scan = "i"; a.Ratio = "16:9";
            var b = Item("Two; News", "dev2", Now.AddHours(2), 60, RecordRule.Monday | RecordRule.Tuesday | RecordRule.Wednesday | RecordRule.Thursday);
            b.RecordingFormatIndex = CaptureProfileFormat.MPEG2_TS;
            var info = Schedule(a, b);
            info.UseDateTimeFormatFileName = false;
            info.CapturePathFileName = @"D:\Rec";
            info.RecordEndOption = RestartOptions.Shutdown;

            Assert.True(s.SaveItemInfoToFile(info, false));
            var back = Read(s);

            Assert.False(back.UseDateTimeFormatFileName);
            Assert.Equal(@"D:\Rec", back.CapturePathFileName);
            Assert.Equal(RestartOptions.ShutDown, back.RecordEndOption);
            Assert.Equal(2, back.ItemInfo.Count);
            // Reflection compares every public field of each item, so a newly added field is
            // covered without changing the test.
            for (int i = 0; i < 2; i++)
                foreach (var f in typeof(RecordItem).GetFields())
                    Assert.Equal(f.GetValue(info.ItemInfo[i]), f.GetValue(back.ItemInfo[i]));

            // A line that does not parse (a ';' in the device name) is left out; the next is read.
            b.CaptureDeviceName = "Tuner; 2";
            // The unreadable item goes first, so this shows that reading carries on after a bad
            // line.
            Assert.True(s.SaveItemInfoToFile(Schedule(b, a), false));
            Assert.Equal(new[] { "One" }, Names(Read(s).ItemInfo));
        }

        [Fact]
        public void NextItemsAreTheEarliestWithinThirtySecondsAndNothingStale()
        {
            var s = new Scheduled();
            // A is earliest. B is exactly 30 s after A and still counts. C is 31 s after A and
            // falls outside the window.
            s.SaveItemInfoToFile(Schedule(Item("C", "d3", Now.AddHours(1).AddSeconds(31), 30, RecordRule.Once),
                Item("A", "d1", Now.AddHours(1), 30, RecordRule.Once),
                Item("B", "d2", Now.AddHours(1).AddSeconds(30), 30, RecordRule.Once)), false);
            Assert.Equal(new[] { "A", "B" }, Names(s.getNextItem()));

            // The second save replaces the whole schedule, so nothing from the first set can be
            // returned.
            s.SaveItemInfoToFile(Schedule(Item("D", "d1", Now.AddHours(3), 30, RecordRule.Once)), false);
            Assert.Equal(new[] { "D" }, Names(s.getNextItem()));
        }

        [Fact]
        public void SortOrdersByTheNextTimeOfEachDayRule()
        {
            var s = new Scheduled();
            DateTime b = Now.AddDays(1).AddHours(1), c = Now.AddHours(1);
            // Next occurrences are B tomorrow, C in two days and A in three days, so the expected
            // order differs from the saved order.
            s.SaveItemInfoToFile(Schedule(Item("A", "d1", Now.AddDays(3), 30, RecordRule.Only_Once),
                Item("C", "d2", c, 30, Every(c.AddDays(2))),          // starts later today, walks on to its weekday
                Item("B", "d3", b.AddDays(-14), 30, Every(b))), false); // started two weeks ago, next comes tomorrow

            s.sortItem();

            var items = Read(s).ItemInfo;
            Assert.Equal(new[] { "B", "C", "A" }, Names(items));
            // Sorting also rewrites ItemIndex to the new positions.
            Assert.Equal(new[] { 0, 1, 2 }, items.Select(i => i.ItemIndex));
        }

        [Fact]
        public void ExpiredOneTimeItemsAreRemovedOnStart()
        {
            // E1 and E2 are one-time items already past. K repeats daily, so its old start does
            // not expire it. F is still ahead.
            new Scheduled().SaveItemInfoToFile(Schedule(Item("E1", "d1", Now.AddHours(-2), 30, RecordRule.Only_Once),
                Item("E2", "d2", Now.AddHours(-1), 30, RecordRule.Only_Once),
                Item("K", "d3", Now.AddDays(-3).AddMinutes(30), 30, RecordRule.Everyday),
                Item("F", "d4", Now.AddHours(2), 30, RecordRule.Only_Once)), false);

            // The removal happens when a new Scheduled is created, before anything is read.
            Assert.Equal(new[] { "K", "F" }, Names(Read(new Scheduled()).ItemInfo));
        }

        [Fact]
        public void DueItemsHandedOnInTheNextItemFileOutliveTheirExpiry()
        {
            // The agent keeps the next items beside the schedule; at the start time the panel reads
            // them from there, after the agent's new Scheduled() has removed the expired one-time item.
            var s = new Scheduled();
            // Two seconds ahead, cut to whole seconds. This is late enough for getNextItem to pick
            // N and soon enough for the wait below to stay short.
            DateTime start = DateTime.Now.Date.Add(TimeSpan.FromSeconds((int)DateTime.Now.TimeOfDay.TotalSeconds + 2));
            s.SaveItemInfoToFile(Schedule(Item("N", "d1", start, 30, RecordRule.Only_Once),
                Item("L", "d2", start.AddHours(2), 30, RecordRule.Only_Once)), false);
            var next = Read(s);
            next.ItemInfo = s.getNextItem().Where(i => i != null).ToList();
            // Passing true writes to the next-item file rather than the schedule.
            Assert.True(s.SaveItemInfoToFile(next, true));

            // Waits until N's start has passed, so N is an expired one-time item in the main
            // schedule.
            while (DateTime.Now < start.AddSeconds(1))
                System.Threading.Thread.Sleep(100);
            Assert.Equal(new[] { "L" }, Names(Read(new Scheduled()).ItemInfo));
            var panel = new Scheduled();
            // Pointing FileName at the next-item file makes the panel read what the agent handed
            // on.
            panel.FileName = panel.nItemFileName;
            Assert.Equal(new[] { "N" }, Names(Read(panel).ItemInfo));
        }

        [Fact]
        public void DeleteItemRemovesThatIndexAndRenumbers()
        {
            var s = new Scheduled();
            s.SaveItemInfoToFile(Schedule(Item("A", "d1", Now.AddHours(1), 30, RecordRule.Once),
                Item("B", "d2", Now.AddHours(2), 30, RecordRule.Once),
                Item("C", "d3", Now.AddHours(3), 30, RecordRule.Once)), false);

            // The argument is a position, so B is removed.
            s.DeleteItem(1);

            var items = Read(s).ItemInfo;
            Assert.Equal(new[] { "A", "C" }, Names(items));
            Assert.Equal(new[] { 0, 1 }, items.Select(i => i.ItemIndex));
        }

        [Fact]
        public void LogIsSavedShownAndCleared()
        {
            var s = new Scheduled();
            Assert.True(s.SaveLogFile("first"));
            Assert.True(s.SaveLogFile("second"));

            // Each saved entry is one line ending with " : " and the message.
            string[] lines = s.ShowLogFile().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal(2, lines.Length);
            Assert.EndsWith(" : first", lines[0]);
            Assert.EndsWith(" : second", lines[1]);

            s.ClearLogFile();
            Assert.Equal("", s.ShowLogFile());
        }

        [Fact]
        public void AddItemBooksTwoAndRefusesTheOverlappingOnes()
        {
            var s = new Scheduled();
            DateTime t = Now.AddDays(1);
            // The first booking sets the file-wide options: date-time file names, E:\Rec and
            // Reboot.
            s.AddItem(true, @"E:\Rec", RestartOptions.Reboot, Item("First", "dev", t, 60, RecordRule.Once));
            // Starts as the first stops: booked 30 s later.
            s.AddItem(true, @"E:\Rec", RestartOptions.Reboot, Item("Second", "dev", t.AddMinutes(60), 60, RecordRule.Once));
            // The file bytes are captured so the test can show that the refused bookings below
            // leave the file untouched.
            byte[] before = File.ReadAllBytes(s.FilePath + s.FileName);

            // Third starts 30 minutes into First, so it overlaps and is refused.
            s.AddItem(false, "", RestartOptions.NoAction, Item("Third", "dev", t.AddMinutes(30), 60, RecordRule.Once));
            // Starts before the first and stops as it stops.
            s.AddItem(false, "", RestartOptions.NoAction, Item("Fourth", "dev", t.AddMinutes(-30), 90, RecordRule.Once));

            // Byte-for-byte equality also shows that the false, "" and NoAction arguments of the
            // refused calls changed none of the stored settings.
            Assert.Equal(before, File.ReadAllBytes(s.FilePath + s.FileName));
            var info = Read(s);
            Assert.Equal(new[] { "First", "Second" }, Names(info.ItemInfo));
            // Second was asked for at First's stop time and was moved 30 s later.
            Assert.Equal(t.AddMinutes(60).AddSeconds(30), info.ItemInfo[1].StartTime);
            Assert.True(info.UseDateTimeFormatFileName);
            Assert.Equal(@"E:\Rec", info.CapturePathFileName);
            Assert.Equal(RestartOptions.Reboot, info.RecordEndOption);
        }
    }
}
