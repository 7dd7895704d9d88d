/*
 * Round-trips each kind of channel record (DVB-T, analog, FM, ATSC, DVB-S) through chConfig.
 * setRecord writes an array or a single record to a named file. getTotalChannelCount sizes the
 * array, and getRecordbyFilename fills it by ref. AssertSameFields then compares every public
 * field by reflection, comparing arrays element by element. xUnit builds a new instance for each
 * test, so each test gets its own folder and chConfig, and Dispose removes the folder. Further
 * tests cover a hand-written [Group] section, the standard and audio-mode text conversions, and a
 * file that does not exist.
 */
using System;
using System.IO;
using System.Reflection;
using ChannelConfig;
using Xunit;

namespace Tests
{
    /// <summary>Channel-list files through chConfig, in a temp folder (run with MONO_IOMAP=all).</summary>
    public class ChannelConfigTests : IDisposable
    {
        /// <summary>
        /// The N format writes the GUID as 32 hex digits, giving a folder name that no other test
        /// instance shares.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "chconfig-" + Guid.NewGuid().ToString("N"));
        private readonly chConfig cfg;

        public ChannelConfigTests()
        {
            cfg = new chConfig(dir);
        }

        public void Dispose()
        {
            // The check is needed because a test that only reads, such as
            // MissingFileGivesNoChannels, may end without the folder ever being made.
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
        }

        /// <summary>
        /// Equals(object, object) handles nulls and boxed ints, strings and enums, but two distinct
        /// arrays never compare equal that way. Array fields therefore fall back to the structural
        /// comparer, so an AudioPID of {257, 258} matches a read-back {257, 258} element by
        /// element. The failure message names the field and both values.
        /// </summary>
        private static void AssertSameFields(object expected, object actual)
        {
            foreach (FieldInfo f in expected.GetType().GetFields())
            {
                Assert.True(Equals(f.GetValue(expected), f.GetValue(actual)) ||
                    (f.FieldType.IsArray && ((System.Collections.IStructuralEquatable)f.GetValue(expected)).Equals(f.GetValue(actual), System.Collections.StructuralComparisons.StructuralEqualityComparer)),
                    f.Name + ": " + f.GetValue(expected) + " <> " + f.GetValue(actual));
            }
        }

        /// <summary>
        /// Fills every field, offsetting some by index so that list entries differ: Dvbt(1, ...)
        /// gives CHNum 21, LCN 6 and Frequency 474001. CHGroup combines two flags, so a multi-flag
        /// value must survive the file.
        /// </summary>
        private static DVBTCHInfo Dvbt(int index, string name)
        {
            DVBTCHInfo c = new DVBTCHInfo(0);
            c.IndexNum = index; c.CHNum = 20 + index; c.LCN = 5 + index; c.CHName = name; c.ProviderName = "Prov";
            c.Frequency = 474000 + index; c.Bandwidth = 8; c.VideoType = 2; c.VideoPID = 256;
            c.TotalAudioCount = 2; c.CurrentAudioIndex = 1;
            c.AudioType[0] = 1; c.AudioType[1] = 3; c.AudioPID[0] = 257; c.AudioPID[1] = 258;
            c.AudioDescript[0] = "eng"; c.AudioDescript[1] = "deu";
            c.PMTPID = 100; c.ServiceType = 25; c.ServiceID = 1001; c.TeletextPID = 300; c.SubtitlePID = 301; c.PlpID = 3;
            c.CHDescript = "desc"; c.IsRadio = false; c.IsScrambled = true; c.IsTeletextAvalible = true; c.IsSubtitleAvalible = false;
            c.BeSelected = true; c.BeFavorite = true; c.BeParentalLocked = false;
            c.CHGroup = group.One | group.Three; c.volume = 60; c.KeepRatioType = (int)RatioType.Sixteen; c.AudioBalance = -5; c.bMute = true;
            c.VideoBrightness = 1; c.VideoHueCb = 2; c.VideoHueCr = 3; c.VideoContrast = 4; c.VideoSaturation = 5;
            c.UVideoBrightness = 6; c.UVideoHueCb = 7; c.UVideoHueCr = 8; c.UVideoContrast = 9; c.UVideoSaturation = 10;
            return c;
        }

        /// <summary>
        /// The array is sized from getTotalChannelCount, and each slot is built with DVBTCHInfo(0)
        /// before getRecordbyFilename fills it by ref. The read must succeed, so callers only
        /// compare fields.
        /// </summary>
        private DVBTCHInfo[] ReadDvbt(string file)
        {
            DVBTCHInfo[] read = new DVBTCHInfo[cfg.getTotalChannelCount(dir, file)];
            for (int i = 0; i < read.Length; i++) read[i] = new DVBTCHInfo(0);
            Assert.True(cfg.getRecordbyFilename(dir, file, ref read));
            return read;
        }

        [Fact]
        public void DvbtListSavedAsArrayReadsBackTheSame()
        {
            DVBTCHInfo[] list = { Dvbt(0, "Das Erste"), Dvbt(1, "ZDF") };
            // The folder argument is empty here while the read passes dir, so the test expects an
            // empty folder to mean the one chConfig was built with.
            cfg.setRecord("", "Digital.ini", false, list);

            DVBTCHInfo[] read = ReadDvbt("Digital.ini");
            Assert.Equal(2, read.Length);
            AssertSameFields(list[0], read[0]);
            AssertSameFields(list[1], read[1]);
        }

        [Fact]
        public void SingleChannelIsMergedIntoTheList()
        {
            cfg.setRecord(dir, "Digital.ini", false, new[] { Dvbt(0, "A"), Dvbt(1, "B") });
            DVBTCHInfo changed = Dvbt(1, "B2");
            changed.volume = 10;
            // The changed record has the same IndexNum, CHNum and frequency as B, so saving it
            // alone must replace B rather than add to the list. Dvbt(7) matches no entry and is
            // added, which gives 3 channels in the order 0, 1, 7.
            cfg.setRecord(dir, "Digital.ini", false, changed);
            cfg.setRecord(dir, "Digital.ini", false, Dvbt(7, "C"));

            Assert.Equal(3, cfg.getTotalChannelCount(dir, "Digital.ini"));
            DVBTCHInfo[] read = ReadDvbt("Digital.ini");
            AssertSameFields(Dvbt(0, "A"), read[0]);
            AssertSameFields(changed, read[1]);
            AssertSameFields(Dvbt(7, "C"), read[2]);
        }

        [Fact]
        public void AnalogListRoundTrips()
        {
            AnalogCHInfo c = new AnalogCHInfo(0);
            c.IndexNum = 3; c.CHNum = 12; c.CHName = "Kanal 12"; c.IsLock = true; c.Standard = (int)TVStandard.SECAM_L;
            c.Frequency = 203250000; c.AudioMode = 2; c.BeFavorite = true; c.CHGroup = group.Two | group.Ten; c.volume = 40;
            c.AudioBalance = 3; c.UseDenoise = true; c.DenosieLevel = 2; c.KeepRatioType = (int)RatioType.FourThree; c.bMute = true;
            c.VideoBrightness = 11; c.VideoContrast = 12; c.VideoHue = 13; c.VideoSaturation = 14; c.VideoSharpness = 15;
            c.VMPLeft = 1; c.VMPTop = 2; c.VMPWidth = 3; c.VMPHeight = 4;
            cfg.setRecord(dir, "Analog.ini", false, new[] { c });

            // Unlike in ReadDvbt, the slots keep the array's defaults until the read fills them.
            AnalogCHInfo[] read = new AnalogCHInfo[cfg.getTotalChannelCount(dir, "Analog.ini")];
            Assert.True(cfg.getRecordbyFilename(dir, "Analog.ini", ref read));
            AssertSameFields(c, Assert.Single(read));
        }

        [Fact]
        public void GroupSectionIsNoChannelAndOutlivesASave()
        {
            AnalogCHInfo c = new AnalogCHInfo(0);
            c.IndexNum = 0; c.CHNum = 5; c.CHName = "Five"; c.Frequency = 175250000;
            cfg.setRecord(dir, "Analog.ini", false, new[] { c });
            cfg.setRecord(dir, "Digital.ini", false, new[] { Dvbt(0, "A") });
            // A [Group] section naming groups 0 and 1 is appended by hand after each save.
            foreach (string file in new[] { "Analog.ini", "Digital.ini" })
                File.AppendAllText(Path.Combine(dir, file), "[Group]\r\n0=News\r\n1=Sport\r\n");

            // The count stays 1, so the [Group] section is not taken for a channel record.
            Assert.Equal(1, cfg.getTotalChannelCount(dir, "Analog.ini"));
            AnalogCHInfo[] read = new AnalogCHInfo[1];
            Assert.True(cfg.getRecordbyFilename(dir, "Analog.ini", ref read));
            AssertSameFields(c, read[0]);
            AssertSameFields(Dvbt(0, "A"), Assert.Single(ReadDvbt("Digital.ini")));

            // Saving again, the analog file with what was read and the digital file with a
            // different list, must keep the hand-written section.
            cfg.setRecord(dir, "Analog.ini", false, read);
            cfg.setRecord(dir, "Digital.ini", false, new[] { Dvbt(0, "B") });
            foreach (string file in new[] { "Analog.ini", "Digital.ini" })
            {
                string[] names = new string[10];
                cfg.getGroupName(dir, file, ref names);
                // Only groups 0 and 1 are in the file. Slot 2 starts null in the new array and
                // must come back as an empty string.
                Assert.Equal(new[] { "News", "Sport", "" }, new[] { names[0], names[1], names[2] });
            }
        }

        [Fact]
        public void FmListRoundTrips()
        {
            FMInfo c = new FMInfo(0);
            c.IndexNum = 1; c.CHNum = 2; c.CHName = "Radio"; c.IsLock = true; c.Frequency = 99500000; c.BeSelected = true;
            c.CHGroup = group.Five; c.volume = 30; c.AudioBalance = -1; c.bMute = true;
            cfg.setRecord(dir, "FM.ini", false, new[] { c });

            FMInfo[] read = new FMInfo[cfg.getTotalChannelCount(dir, "FM.ini")];
            Assert.True(cfg.getRecordbyFilename(dir, "FM.ini", ref read));
            AssertSameFields(c, Assert.Single(read));
        }

        [Fact]
        public void AtscListRoundTrips()
        {
            ATSCCHInfo c = new ATSCCHInfo(0);
            c.IndexNum = 4; c.CHNum = 7; c.CHName = "WXYZ"; c.ChannelMajorNum = 7; c.ChannelMinorNum = 2; c.ModulationMode = 8;
            c.TStreamID = 11; c.SourceID = 12; c.PMTPID = 13; c.Frequency = 177000; c.Bandwidth = 6; c.VideoType = 1; c.VideoPID = 49;
            c.TotalAudioCount = 1; c.AudioType[0] = 2; c.AudioPID[0] = 52; c.AudioDescript[0] = "spa"; c.CHDescript = "d";
            c.IsRadio = true; c.IsHidden = true; c.BeParentalLocked = true; c.CHGroup = group.ATSC_QAM; c.volume = 50;
            c.KeepRatioType = (int)RatioType.Keep; c.AudioBalance = 2; c.VideoContrast = 5; c.UVideoSaturation = 6;
            cfg.setRecord(dir, "ATSC.ini", false, new[] { c });

            // The read array is a one-slot literal rather than being sized from the count, so the
            // test relies on the file holding exactly one record.
            ATSCCHInfo[] read = { new ATSCCHInfo(0) };
            Assert.True(cfg.getRecordbyFilename(dir, "ATSC.ini", ref read));
            AssertSameFields(c, read[0]);
        }

        [Fact]
        public void DvbsListRoundTripsWithItsTuningKeys()
        {
            DVBSCHInfo c = new DVBSCHInfo(0);
            c.IndexNum = 2; c.CHNum = 9; c.LCN = 3; c.CHName = "Sat"; c.ProviderName = "P"; c.Frequency = 11494000;
            c.VideoType = 2; c.VideoPID = 511; c.TotalAudioCount = 1; c.AudioType[0] = 4; c.AudioPID[0] = 512; c.AudioDescript[0] = "fra";
            c.PMTPID = 97; c.ServiceType = 1; c.ServiceID = 28006; c.CHDescript = "x"; c.IsSubtitleAvalible = true;
            c.CHGroup = group.Nine; c.volume = 20; c.KeepRatioType = (int)RatioType.Free; c.bMute = true;
            // Symbolrate, DiseqcIndex, Polarisation, FecRate, ModulationType, RollOff and Pilot
            // are the fields this round trip adds beyond the DVB-T set.
            c.Symbolrate = 22000; c.DiseqcIndex = 2; c.Polarisation = Polarisation.BDA_POLARISATION_LINEAR_V;
            c.FecRate = BinaryConvolutionCodeRate.BDA_BCC_RATE_1_2; c.ModulationType = ModulationType.BDA_MOD_NOT_SET;
            c.RollOff = RollOff.BDA_ROLL_OFF_35; c.Pilot = Pilot.BDA_PILOT_ON;
            cfg.setRecord(dir, "DVBS.ini", false, new[] { c });

            DVBSCHInfo[] read = { new DVBSCHInfo(0) };
            Assert.True(cfg.getRecordbyFilename(dir, "DVBS.ini", ref read));
            AssertSameFields(c, read[0]);
        }

        [Fact]
        public void StandardAndAudioModeTextConvertBothWays()
        {
            // Each listed standard goes to text and back and must give its own code. The code
            // starts at -1, so a call that leaves it untouched fails.
            foreach (TVStandard s in new[] { TVStandard.NTSC_M, TVStandard.NTSC_M_J, TVStandard.PAL_BG, TVStandard.PAL_DK, TVStandard.PAL_I,
                TVStandard.PAL_M, TVStandard.PAL_N, TVStandard.PAL_60, TVStandard.SECAM_BG, TVStandard.SECAM_DK, TVStandard.SECAM_G,
                TVStandard.SECAM_K, TVStandard.SECAM_L })
            {
                string text = "";
                int code = -1;
                cfg.getStandardtoString((int)s, ref text);
                cfg.getStringtoStandard(text, ref code);
                Assert.Equal((int)s, code);
            }
            string t = "";
            cfg.getStandardtoString((int)TVStandard.PAL_DK, ref t);
            Assert.Equal("PAL_DK", t);
            // t still holds "PAL_DK" at this point, so the assertion also shows that the call
            // overwrites it with "VIDEO_NONE" for 0x7777.
            cfg.getStandardtoString(0x7777, ref t);
            Assert.Equal("VIDEO_NONE", t);

            // Unlike the standards, every TVAudioMode member is checked, taken from
            // Enum.GetValues.
            foreach (TVAudioMode m in Enum.GetValues(typeof(TVAudioMode)))
            {
                string text = "";
                int code = -1;
                cfg.getAudioModetoString((int)m, ref text);
                cfg.getStringtoAudioMode(text, ref code);
                Assert.Equal((int)m, code);
            }
            int mode = 0;
            // Text that matches no mode, here "Stereo?", must give Mono.
            cfg.getStringtoAudioMode("Stereo?", ref mode);
            Assert.Equal((int)TVAudioMode.Mono, mode);
        }

        [Fact]
        public void MissingFileGivesNoChannels()
        {
            // Nothing has been written, so the count is 0, and the read returns false and leaves
            // the empty array as it is.
            Assert.Equal(0, cfg.getTotalChannelCount(dir, "Digital.ini"));
            DVBTCHInfo[] read = new DVBTCHInfo[0];
            Assert.False(cfg.getRecordbyFilename(dir, "Digital.ini", ref read));
            Assert.Empty(read);
        }
    }
}
