/*
 * Builds the channel frequency tables the setup window uses, reading Country.ini and Frequency.ini
 * from the application's startup folder and filling the form's table fields for analog, DVB-T, FM,
 * ATSC, DVB-C and satellite sources. The country selected in cbCountry picks a section name in
 * Country.ini, and that name is then the section read in Frequency.ini. The ATSC reader instead
 * picks sections from the input-type combo and checkboxes, and the satellite reader takes section
 * names from per-device registry values. The analog reader also derives video standards from the
 * country and writes them both to MainPanel and to the registry key named by InitWindow.RegKey.
 * The remaining handlers drag the window, update the slider label, hide the window from its
 * buttons and switch between settings panels.
 */
namespace VelneBex
{
    using System;
    using System.Windows;
    using System.Windows.Input;

    using System.IO;
    using TalviVel;
    using System.Management;
    using Microsoft.Win32;
    using System.Windows.Controls;
    using DirectShowLib;

    public partial class SetupSetupForm : System.Windows.Window
    {
        /// <summary>
        /// Fills iAfreqtable for the selected country, where Type names the count key to read:
        /// "AntennaCount" selects A-prefixed entries and "CableCount" C-prefixed ones. Before
        /// loading, it maps the country's video standard to DirectShow values and stores them.
        /// cbCountry must have a selected item, because SelectedIndex is used directly as an index
        /// into Items.
        /// </summary>
        private void getAnalogFreqList(string Type)
        {
            GetIniFile countryFile = new GetIniFile(System.Windows.Forms.Application.StartupPath + "\\Country.ini");
            string BS;
            // The country's "Item" value names the Frequency.ini section used below; a country
            // without that key falls back to the "Analog_00" section.
            BS = countryFile.GetStrValue(cbCountry.Items[cbCountry.SelectedIndex].ToString(), "Item", "Analog_00");

            // Opened writable because the chosen standards are stored under it; when the key is
            // missing, the standard mapping and registry writes are skipped but the frequency
            // table is still loaded.
            RegistryKey key = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);

            if (key != null)
            {
                var VidoStd = countryFile.GetStrValue(cbCountry.Items[cbCountry.SelectedIndex].ToString(), "Standard", "NTSC_M");
                countryFile.Dispose();
                // NTSC standards set the three extra input standards to 0, every PAL and SECAM
                // branch sets them to 1, and any unrecognized name falls back to NTSC_M with 0.
                // Grouped names collapse onto one enum member: PAL_BG becomes PAL_B, PAL_DK
                // becomes PAL_D, SECAM_BG and SECAM_B both become SECAM_B, and SECAM_DK and
                // SECAM_D both become SECAM_D.
                if (VidoStd == "NTSC_M")
                {
                    InitWindow.MainPanel.VideoStandard = (int)(AnalogVideoStandard.NTSC_M);
                    InitWindow.MainPanel.SVideoStandard = 0;
                    InitWindow.MainPanel.CompositeStandard = 0;
                    InitWindow.MainPanel.YpbprStandard = 0;
                }
                else if (VidoStd == "NTSC_M_J")
                {
                    InitWindow.MainPanel.VideoStandard = (int)(AnalogVideoStandard.NTSC_M_J);
                    InitWindow.MainPanel.SVideoStandard = 0;
                    InitWindow.MainPanel.CompositeStandard = 0;
                    InitWindow.MainPanel.YpbprStandard = 0;
                }
                else if (VidoStd == "PAL_BG")
                {
                    InitWindow.MainPanel.VideoStandard = (int)(AnalogVideoStandard.PAL_B);
                    InitWindow.MainPanel.SVideoStandard = 1;
                    InitWindow.MainPanel.CompositeStandard = 1;
                    InitWindow.MainPanel.YpbprStandard = 1;
                }
                else if (VidoStd == "PAL_DK")
                {
                    InitWindow.MainPanel.VideoStandard = (int)(AnalogVideoStandard.PAL_D);
                    InitWindow.MainPanel.SVideoStandard = 1;
                    InitWindow.MainPanel.CompositeStandard = 1;
                    InitWindow.MainPanel.YpbprStandard = 1;
                }
                else if (VidoStd == "PAL_I")
                {
                    InitWindow.MainPanel.VideoStandard = (int)(AnalogVideoStandard.PAL_I);
                    InitWindow.MainPanel.SVideoStandard = 1;
                    InitWindow.MainPanel.CompositeStandard = 1;
                    InitWindow.MainPanel.YpbprStandard = 1;
                }
                else if (VidoStd == "PAL_M")
                {
                    InitWindow.MainPanel.VideoStandard = (int)(AnalogVideoStandard.PAL_M);
                    InitWindow.MainPanel.SVideoStandard = 1;
                    InitWindow.MainPanel.CompositeStandard = 1;
                    InitWindow.MainPanel.YpbprStandard = 1;
                }
                else if (VidoStd == "PAL_N")
                {
                    InitWindow.MainPanel.VideoStandard = (int)(AnalogVideoStandard.PAL_N);
                    InitWindow.MainPanel.SVideoStandard = 1;
                    InitWindow.MainPanel.CompositeStandard = 1;
                    InitWindow.MainPanel.YpbprStandard = 1;
                }
                else if (VidoStd == "PAL_60")
                {
                    InitWindow.MainPanel.VideoStandard = (int)(AnalogVideoStandard.PAL_60);
                    InitWindow.MainPanel.SVideoStandard = 1;
                    InitWindow.MainPanel.CompositeStandard = 1;
                    InitWindow.MainPanel.YpbprStandard = 1;
                }
                else if (VidoStd == "SECAM_BG")
                {
                    InitWindow.MainPanel.VideoStandard = (int)(AnalogVideoStandard.SECAM_B);
                    InitWindow.MainPanel.SVideoStandard = 1;
                    InitWindow.MainPanel.CompositeStandard = 1;
                    InitWindow.MainPanel.YpbprStandard = 1;
                }
                else if (VidoStd == "SECAM_B")
                {
                    InitWindow.MainPanel.VideoStandard = (int)(AnalogVideoStandard.SECAM_B);
                    InitWindow.MainPanel.SVideoStandard = 1;
                    InitWindow.MainPanel.CompositeStandard = 1;
                    InitWindow.MainPanel.YpbprStandard = 1;
                }
                else if (VidoStd == "SECAM_DK")
                {
                    InitWindow.MainPanel.VideoStandard = (int)(AnalogVideoStandard.SECAM_D);
                    InitWindow.MainPanel.SVideoStandard = 1;
                    InitWindow.MainPanel.CompositeStandard = 1;
                    InitWindow.MainPanel.YpbprStandard = 1;
                }
                else if (VidoStd == "SECAM_D")
                {
                    InitWindow.MainPanel.VideoStandard = (int)(AnalogVideoStandard.SECAM_D);
                    InitWindow.MainPanel.SVideoStandard = 1;
                    InitWindow.MainPanel.CompositeStandard = 1;
                    InitWindow.MainPanel.YpbprStandard = 1;
                }
                else if (VidoStd == "SECAM_G")
                {
                    InitWindow.MainPanel.VideoStandard = (int)(AnalogVideoStandard.SECAM_G);
                    InitWindow.MainPanel.SVideoStandard = 1;
                    InitWindow.MainPanel.CompositeStandard = 1;
                    InitWindow.MainPanel.YpbprStandard = 1;
                }
                else if (VidoStd == "SECAM_K")
                {
                    InitWindow.MainPanel.VideoStandard = (int)(AnalogVideoStandard.SECAM_K);
                    InitWindow.MainPanel.SVideoStandard = 1;
                    InitWindow.MainPanel.CompositeStandard = 1;
                    InitWindow.MainPanel.YpbprStandard = 1;
                }
                else if (VidoStd == "SECAM_L")
                {
                    InitWindow.MainPanel.VideoStandard = (int)(AnalogVideoStandard.SECAM_L);
                    InitWindow.MainPanel.SVideoStandard = 1;
                    InitWindow.MainPanel.CompositeStandard = 1;
                    InitWindow.MainPanel.YpbprStandard = 1;
                }
                else
                {
                    InitWindow.MainPanel.VideoStandard = (int)(AnalogVideoStandard.NTSC_M);
                    InitWindow.MainPanel.SVideoStandard = 0;
                    InitWindow.MainPanel.CompositeStandard = 0;
                    InitWindow.MainPanel.YpbprStandard = 0;
                }
                // MainPanel is updated first and the same four values are then written under the
                // opened key.
                key.SetValue("VideoStandard", InitWindow.MainPanel.VideoStandard);
                key.SetValue("SVideoStandard", InitWindow.MainPanel.SVideoStandard);
                key.SetValue("CompositeStandard", InitWindow.MainPanel.CompositeStandard);
                key.SetValue("YpbprStandard", InitWindow.MainPanel.YpbprStandard);
            }
            GetIniFile freqFile = new GetIniFile(System.Windows.Forms.Application.StartupPath + "\\Frequency.ini");
            try
            {
                // Count comes from the key named by Type in section BS, defaulting to 0, which
                // yields an empty table. A Type other than the two handled below still allocates
                // Count slots but leaves them all 0.
                int Count = freqFile.GetIntValue(BS, Type, 0);
                iAfreqtable = new int[Count];
                if (Type == "AntennaCount")
                {
                    for (int i = 1; i <= Count; ++i)
                    {
                        // Entries are keyed A1..ACount, and only the second comma-separated field
                        // is parsed; e.g. a line "x,55250" stores 55250. An entry missing its
                        // comma, including the "0" default for an absent key, makes a[1] throw,
                        // which the catch below logs, leaving later slots at 0.
                        string freqString = freqFile.GetStrValue(BS, "A" + i.ToString(), "0");
                        string[] a = freqString.Split(',');
                        iAfreqtable[i - 1] = Convert.ToInt32(a[1]);
                    }
                }
                else if (Type == "CableCount")
                {
                    for (int i = 1; i <= Count; ++i)
                    {
                        string freqString = freqFile.GetStrValue(BS, "C" + i.ToString(), "0");
                        string[] a = freqString.Split(',');
                        iAfreqtable[i - 1] = Convert.ToInt32(a[1]);
                    }
                }
                freqFile.Dispose();
            }
            catch (Exception ex)
            {
                // Parse and index errors are logged rather than rethrown, so the caller continues
                // with whatever part of iAfreqtable was filled before the failure.
                InitWindow.MainPanel.WriteErrorMessage("LoadChannelFileFail error: " + ex.Message);
            }
        }

        /// <summary>
        /// Fills iDfreqtable with DVB-T rows from the section named by the country's "DItem" value,
        /// defaulting to "DVBT_8M". Each row holds two integers taken from the second and third
        /// comma fields of entries D1..DCount. There is no exception handling here, so a malformed
        /// entry propagates to the caller.
        /// </summary>
        private void getDigitalFreqList()
        {
            GetIniFile countryFile = new GetIniFile(System.Windows.Forms.Application.StartupPath + "\\Country.ini");
            string BS;
            BS = countryFile.GetStrValue(cbCountry.Items[cbCountry.SelectedIndex].ToString(), "DItem", "DVBT_8M");
            countryFile.Dispose();

            GetIniFile freqFile = new GetIniFile(System.Windows.Forms.Application.StartupPath + "\\Frequency.ini");
            int Count = freqFile.GetIntValue(BS, "DCount", 0);
            iDfreqtable = new int[Count][];
            for (int i = 1; i <= Count; ++i)
            {
                string freqString = freqFile.GetStrValue(BS, "D" + i.ToString(), "0");
                string[] a = freqString.Split(',');
                // The row shape [a[1], a[2]] matches what the explicit-section branch of
                // getDVBCFreqList produces, since both write into iDfreqtable.
                iDfreqtable[i - 1] = new int[] { Convert.ToInt32(a[1]), Convert.ToInt32(a[2]) };
            }
            freqFile.Dispose();
        }

        /// <summary>
        /// Generates iFfreqtable arithmetically instead of reading a file: a band from fmin up to
        /// but excluding fmax, stepped by the spacing chosen in cbSpacing, where index 0, 1 and 2
        /// give 50000, 100000 and 200000. Japan uses 76000000 to 90000000, every other country
        /// 87500000 to 108000000.
        /// </summary>
        private void getFMFreqList()
        {
            int Count = 0;
            int fmin = 87500000, fmax = 108000000, cstep = 0;
            if (cbCountry.Items[cbCountry.SelectedIndex].ToString() == "Japan")
            {
                fmin = 76000000;
                fmax = 90000000;
                switch (cbSpacing.SelectedIndex)
                {
                    case 0:
                        cstep = 50000;
                        // Example for Japan at 50000 spacing: (90000000 - 76000000) / 50000 = 280
                        // entries, the last being 76000000 + 279 * 50000 = 89950000, so fmax
                        // itself is never listed.
                        Count = (fmax - fmin) / cstep;
                        iFfreqtable = new int[Count];
                        break;
                    case 1:
                        cstep = 100000;
                        Count = (fmax - fmin) / cstep;
                        iFfreqtable = new int[Count];
                        break;
                    case 2:
                        cstep = 200000;
                        Count = (fmax - fmin) / cstep;
                        iFfreqtable = new int[Count];
                        break;
                }
            }
            else
            {
                fmin = 87500000;
                fmax = 108000000;
                switch (cbSpacing.SelectedIndex)
                {
                    case 0:
                        cstep = 50000;
                        // Outside Japan at 100000 spacing this gives (108000000 - 87500000) /
                        // 100000 = 205 entries. If cbSpacing has no index 0-2 selected, Count
                        // stays 0, iFfreqtable keeps its previous array and the fill loop below
                        // does nothing.
                        Count = (fmax - fmin) / cstep;
                        iFfreqtable = new int[Count];
                        break;
                    case 1:
                        cstep = 100000;
                        Count = (fmax - fmin) / cstep;
                        iFfreqtable = new int[Count];
                        break;
                    case 2:
                        cstep = 200000;
                        Count = (fmax - fmin) / cstep;
                        iFfreqtable = new int[Count];
                        break;
                }
            }
            
            // Entry i is fmin + cstep * i; every value stays below fmax, so the arithmetic stays
            // well inside int range.
            for (int i = 0; i < Count; ++i)
            {
                iFfreqtable[i] = fmin + cstep * i;
            }
        }

        /// <summary>
        /// Fills iTfreqtable with ATSC rows chosen by cbInputType: 0 antenna, 1 standard cable
        /// 256QAM, 2 the "South Korea" section, 3 a combination chosen by checkboxes. Each row
        /// takes the second and fourth comma fields of entries T1..Tn, and most rows add a third
        /// element, 0 for antenna and 8VSB sources and 1 for QAM sources. Any other input-type
        /// index leaves iTfreqtable as it was, though SaveCodepage is still called.
        /// </summary>
        private void getATSCFreqList()
        {
            GetIniFile freqFile = new GetIniFile(System.Windows.Forms.Application.StartupPath + "\\Frequency.ini");
            if (cbInputType.SelectedIndex == 0)
            {
                // Defaults (69 here, 158 and 125 for cable sections, 32 for South Korea) apply
                // only when the section has no Count key; the T entries still have to exist, or
                // parsing the "0" default fails at a[1].
                int Count = freqFile.GetIntValue("Antenna", "Count", 69);
                iTfreqtable = new int[Count][];
                for (int i = 1; i <= Count; ++i)
                {
                    string freqString = freqFile.GetStrValue("Antenna", "T" + i.ToString(), "0");
                    string[] a = freqString.Split(new char[] { ',' });
                    iTfreqtable[i - 1] = new int[] { Convert.ToInt32(a[1]), Convert.ToInt32(a[3]), 0 };
                }
            }
            else if (cbInputType.SelectedIndex == 1)
            {
                int Count64QAM = freqFile.GetIntValue("CableSTD 64QAM", "Count", 158);
                // Count64QAM is set to 0 after reading, so the 64QAM loop below runs no iterations
                // and the table holds only the 256QAM section, starting at index 0.
                Count64QAM = 0;
                int Count256QAM = Count64QAM + freqFile.GetIntValue("CableSTD 256QAM", "Count", 158);
                iTfreqtable = new int[Count256QAM][];
                for (int i = 1; i <= Count64QAM; ++i)
                {
                    string freqString = freqFile.GetStrValue("CableSTD 64QAM", "T" + i.ToString(), "0");
                    string[] a = freqString.Split(',');
                    iTfreqtable[i - 1] = new int[] { Convert.ToInt32(a[1]), Convert.ToInt32(a[3]), 1 };
                }
                for (int i = 1; i <= Count256QAM - Count64QAM; ++i)
                {
                    string freqString = freqFile.GetStrValue("CableSTD 256QAM", "T" + i.ToString(), "0");
                    string[] a = freqString.Split(',');
                    iTfreqtable[i - 1 + Count64QAM] = new int[] { Convert.ToInt32(a[1]), Convert.ToInt32(a[3]), 1 };
                }
            }
            else if (cbInputType.SelectedIndex == 2)
            {
                int Count = freqFile.GetIntValue("South Korea", "Count", 32);
                iTfreqtable = new int[Count][];
                for (int i = 1; i <= Count; ++i)
                {
                    string freqString = freqFile.GetStrValue("South Korea", "T" + i.ToString(), "0");
                    string[] a = freqString.Split(',');
                    // Rows here have only two elements, unlike the other input types, so code
                    // reading element 2 cannot assume it exists for this input type.
                    iTfreqtable[i - 1] = new int[] { Convert.ToInt32(a[1]), Convert.ToInt32(a[3]) };
                }
            }
            else if (cbInputType.SelectedIndex == 3)
            {
                // Counts for unchecked sources stay 0, and Count64QAM, HrcCount and Count64QAMIRC
                // are never assigned here, so they add 0 to the total and to every offset.
                int ACount = 0, V8Count = 0, STDCount = 0, Count64QAM = 0, HrcCount = 0, HrcCount64QAM =0, Count64QAMIRC = 0, Countirc256QAM = 0;
                if (cbAntenna.IsChecked == true)
                {
                    ACount = freqFile.GetIntValue("Antenna", "Count", 69);
                }
                if (cb8VSB.IsChecked == true)
                {
                    V8Count = freqFile.GetIntValue("CableSTD 8VSB", "Count", 158);
                }
                if (cbQAMSTD.IsChecked == true)
                {
                    STDCount = freqFile.GetIntValue("CableSTD 256QAM", "Count", 158);
                }
                if (cbQAMHRC.IsChecked == true)
                {
                    HrcCount64QAM = freqFile.GetIntValue("CableHRC 256QAM", "Count", 125);
                }
                if (cbQAMIRC.IsChecked == true)
                {
                    Countirc256QAM = freqFile.GetIntValue("CableIRC 256QAM", "Count", 125);
                }
                // The table is sized once to the sum of all enabled sections and then filled
                // section by section in a fixed order: antenna, 8VSB, standard 256QAM, HRC 256QAM,
                // IRC 256QAM.
                int Count = ACount + V8Count + Count64QAM + STDCount + HrcCount + HrcCount64QAM + Count64QAMIRC + Countirc256QAM;
                iTfreqtable = new int[Count][];
                if (cbAntenna.IsChecked == true)
                {
                    for (int i = 1; i <= ACount; ++i)
                    {
                        string freqString = freqFile.GetStrValue("Antenna", "T" + i.ToString(), "0");
                        string[] a = freqString.Split(new char[] { ',' });
                        iTfreqtable[i - 1] = new int[] { Convert.ToInt32(a[1]), Convert.ToInt32(a[3]), 0 };
                    }
                }
                if (cb8VSB.IsChecked == true)
                {
                    for (int i = 1; i <= V8Count; ++i)
                    {
                        string freqString = freqFile.GetStrValue("CableSTD 8VSB", "T" + i.ToString(), "0");
                        string[] a = freqString.Split(new char[] { ',' });
                        // Each section's offset is the sum of the counts placed before it.
                        // Example: with antenna (69) and 8VSB (158) checked, 8VSB entry T1 lands
                        // at index 69 and T158 at 226, and a checked standard-QAM section would
                        // start at 227.
                        iTfreqtable[i - 1 + ACount] = new int[] { Convert.ToInt32(a[1]), Convert.ToInt32(a[3]), 0 };
                    }
                }
                if (cbQAMSTD.IsChecked == true)
                {
                    for (int i = 1; i <= STDCount; ++i)
                    {
                        string freqString = freqFile.GetStrValue("CableSTD 256QAM", "T" + i.ToString(), "0");
                        string[] a = freqString.Split(new char[] { ',' });
                        iTfreqtable[i - 1 + ACount + V8Count + Count64QAM] = new int[] { Convert.ToInt32(a[1]), Convert.ToInt32(a[3]), 1 };
                    }
                }
                if (cbQAMHRC.IsChecked == true)
                {
                    for (int i = 1; i <= HrcCount64QAM; ++i)
                    {
                        string freqString = freqFile.GetStrValue("CableHRC 256QAM", "T" + i.ToString(), "0");
                        string[] a = freqString.Split(new char[] { ',' });
                        // HRC rows are counted in HrcCount64QAM, while the HrcCount term in this
                        // offset is always 0, so the HRC block starts right after the antenna,
                        // 8VSB and standard-QAM blocks.
                        iTfreqtable[i - 1 + ACount + V8Count + Count64QAM + STDCount + HrcCount] = new int[] { Convert.ToInt32(a[1]), Convert.ToInt32(a[3]), 1 };
                    }
                }
                if (cbQAMIRC.IsChecked == true)
                {
                    for (int i = 1; i <= Countirc256QAM; ++i)
                    {
                        string freqString = freqFile.GetStrValue("CableIRC 256QAM", "T" + i.ToString(), "0");
                        string[] a = freqString.Split(new char[] { ',' });
                        // IRC rows come after every earlier block, including HrcCount64QAM, so
                        // they are the last rows in the table.
                        iTfreqtable[i - 1 + ACount + V8Count + Count64QAM + STDCount + HrcCount + HrcCount64QAM + Count64QAMIRC] = new int[] { Convert.ToInt32(a[1]), Convert.ToInt32(a[3]), 1 };
                    }
                }
            }
            // The codepage is saved after every ATSC load, whatever number of rows was read.
            InitWindow.MainPanel.SaveCodepage();
            freqFile.Dispose();
        }

        /// <summary>
        /// Fills iDfreqtable with DVB-C rows. A country with a non-empty "CItem" value reads
        /// explicit rows from that section; otherwise rows are derived from the country's analog
        /// cable list. Neither branch handles exceptions, so a malformed entry propagates to the
        /// caller.
        /// </summary>
        private void getDVBCFreqList()
        {
            GetIniFile countryFile = new GetIniFile(System.Windows.Forms.Application.StartupPath + "\\Country.ini");
            string BS;
            BS = countryFile.GetStrValue(cbCountry.Items[cbCountry.SelectedIndex].ToString(), "CItem", "");

            // An absent "CItem" key returns the empty default, which selects the derived path
            // below; the derived path's fallback section is "Analog_08".
            if (BS == String.Empty)
            {
                BS = countryFile.GetStrValue(cbCountry.Items[cbCountry.SelectedIndex].ToString(), "Item", "Analog_08");
                countryFile.Dispose();
                GetIniFile freqFile = new GetIniFile(System.Windows.Forms.Application.StartupPath + "\\Frequency.ini");
                int Count = freqFile.GetIntValue(BS, "CableCount", 0);
                iDfreqtable = new int[Count][];
                for (int i = 1; i <= Count; ++i)
                {
                    string freqString = freqFile.GetStrValue(BS, "C" + i.ToString(), "0");
                    string[] a = freqString.Split(',');
                    // Each analog cable entry's second field is divided by 1000 with integer
                    // truncation and 2750 is added, and the second element is fixed at 6900000.
                    // Example: a field of 474000 gives 474000 / 1000 + 2750 = 3224.
                    iDfreqtable[i - 1] = new int[] { Convert.ToInt32(a[1]) / 1000 + 2750, 6900000 };
                }
                freqFile.Dispose();
            }
            else
            {
                GetIniFile freqFile = new GetIniFile(System.Windows.Forms.Application.StartupPath + "\\Frequency.ini");
                int Count = freqFile.GetIntValue(BS, "CCount", 0);
                iDfreqtable = new int[Count][];
                for (int i = 1; i <= Count; ++i)
                {
                    string freqString = freqFile.GetStrValue(BS, "C" + i.ToString(), "0");
                    string[] a = freqString.Split(',');
                    // Explicit sections use CCount and entries C1..CCount, taking the second and
                    // third fields as the pair, the same shape as the rows from
                    // getDigitalFreqList.
                    iDfreqtable[i - 1] = new int[] { Convert.ToInt32(a[1]), Convert.ToInt32(a[2]) };
                }
                freqFile.Dispose();
            }
        }

        /// <summary>
        /// Rebuilds iSfreqtable from up to four satellites. Each satellite whose checkbox is both
        /// checked and visible loads its oscillator and LNB switch settings from the registry into
        /// slot n-1 of the shared arrays, then appends its transponder rows through
        /// SaveSatelliteFreqList(n). Returns true, after saving the codepage, only when at least
        /// one row was collected, so the caller can tell an empty result apart.
        /// </summary>
        private bool getSatelliteFreqList()
        {
            // The temporary DVB-S channel file under the settings folder is removed before a new
            // list is built.
            System.IO.File.Delete(InitWindow.SettingFolder + "\\ChannelTable\\DVBS_temp.ini");
            // Cleared first because SaveSatelliteFreqList only appends, so rows from an earlier
            // call would otherwise remain.
            iSfreqtable.Clear();
            if (cbFirstSatellite.IsChecked == true && cbFirstSatellite.IsVisible)
            {
                RegistryKey key = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                if (key != null)
                {
                    // Registry value names join the device index, the tuner index and a suffix;
                    // e.g. device 1 with tuner 0 reads "10LowOscillator1". A missing value comes
                    // back null, and Convert.ToInt32 turns null into 0.
                    LowOscillator[0] = Convert.ToInt32(key.GetValue(SelectedDeviceIndex.ToString() + SelectedTunerIndex.ToString() + "LowOscillator1"));
                    HighOscillator[0] = Convert.ToInt32(key.GetValue(SelectedDeviceIndex.ToString() + SelectedTunerIndex.ToString() + "HighOscillator1"));
                    LNBSwitch[0] = Convert.ToInt32(key.GetValue(SelectedDeviceIndex.ToString() + SelectedTunerIndex.ToString() + "LNBSwitch1"));
                }
                SaveSatelliteFreqList(1);
            }
            if (cbSecondSatellite.IsChecked == true && cbSecondSatellite.IsVisible)
            {
                RegistryKey key = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                if (key != null)
                {
                    // The same lookup repeats for satellites 2 to 4, writing to array slots 1 to
                    // 3, and only when the registry key opens.
                    LowOscillator[1] = Convert.ToInt32(key.GetValue(SelectedDeviceIndex.ToString() + SelectedTunerIndex.ToString() + "LowOscillator2"));
                    HighOscillator[1] = Convert.ToInt32(key.GetValue(SelectedDeviceIndex.ToString() + SelectedTunerIndex.ToString() + "HighOscillator2"));
                    LNBSwitch[1] = Convert.ToInt32(key.GetValue(SelectedDeviceIndex.ToString() + SelectedTunerIndex.ToString() + "LNBSwitch2"));
                }
                SaveSatelliteFreqList(2);
            }
            if (cbThirdSatellite.IsChecked == true && cbThirdSatellite.IsVisible)
            {
                RegistryKey key = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                if (key != null)
                {
                    LowOscillator[2] = Convert.ToInt32(key.GetValue(SelectedDeviceIndex.ToString() + SelectedTunerIndex.ToString() + "LowOscillator3"));
                    HighOscillator[2] = Convert.ToInt32(key.GetValue(SelectedDeviceIndex.ToString() + SelectedTunerIndex.ToString() + "HighOscillator3"));
                    LNBSwitch[2] = Convert.ToInt32(key.GetValue(SelectedDeviceIndex.ToString() + SelectedTunerIndex.ToString() + "LNBSwitch3"));
                }
                SaveSatelliteFreqList(3);
            }
            if (cbFourthSatellite.IsChecked == true && cbFourthSatellite.IsVisible)
            {
                RegistryKey key = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                if (key != null)
                {
                    LowOscillator[3] = Convert.ToInt32(key.GetValue(SelectedDeviceIndex.ToString() + SelectedTunerIndex.ToString() + "LowOscillator4"));
                    HighOscillator[3] = Convert.ToInt32(key.GetValue(SelectedDeviceIndex.ToString() + SelectedTunerIndex.ToString() + "HighOscillator4"));
                    LNBSwitch[3] = Convert.ToInt32(key.GetValue(SelectedDeviceIndex.ToString() + SelectedTunerIndex.ToString() + "LNBSwitch4"));
                }
                SaveSatelliteFreqList(4);
            }
            if (iSfreqtable.Count > 0)
            {
                InitWindow.MainPanel.SaveCodepage();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Appends one row per transponder of satellite number index to iSfreqtable. The section
        /// name comes from the registry value
        /// "&lt;device&gt;&lt;tuner&gt;SatelliteName&lt;index&gt;", entries are keyed by their bare
        /// number 1..SCount, and each row is an eight-element array of satellite number, frequency,
        /// polarization, symbol rate, FEC, modulation, pilot and roll-off codes.
        /// </summary>
        private void SaveSatelliteFreqList(int index)
        {
            GetIniFile fFreqFile = new GetIniFile(System.Windows.Forms.Application.StartupPath + "\\Frequency.ini");
            int Count = 0;
            string BS;
            RegistryKey key = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            BS = Convert.ToString(key.GetValue(SelectedDeviceIndex.ToString() + SelectedTunerIndex.ToString() + "SatelliteName" + index.ToString()));

            Count = fFreqFile.GetIntValue(BS.ToString(), "SCount", 0);
            for (int i = 1; i <= Count; ++i)
            {
                string freqString = fFreqFile.GetStrValue(BS.ToString(), i.ToString(), "0");
                string[] FreqList = freqString.Split(new char[] { ',' });
                // Pre-filling with -1 means a row cut short by the length checks below still has a
                // defined code in every position it does not reach.
                int[] SatelliteFreqList = new int[] { -1, -1, -1, -1, -1, -1, -1, -1 };
                SatelliteFreqList[0] = index;  //satellite number
                // The first three fields are required: frequency, polarization and symbol rate are
                // read unconditionally, so an entry with fewer than three fields throws.
                SatelliteFreqList[1] = Convert.ToInt32(FreqList[0]);  //frequency
                // Polarization letters are compared after upper-casing, so h, v, l and r also map
                // to 1 to 4.
                if (FreqList[1].ToUpper() == "H")
                {
                    SatelliteFreqList[2] = 1;  //polarization
                }
                else if (FreqList[1].ToUpper() == "V")
                {
                    SatelliteFreqList[2] = 2;
                }
                else if (FreqList[1].ToUpper() == "L")
                {
                    SatelliteFreqList[2] = 3;
                }
                else if (FreqList[1].ToUpper() == "R")
                {
                    SatelliteFreqList[2] = 4;
                }
                else
                {
                    SatelliteFreqList[2] = -1;  //for unsupported or unknown types
                }
                SatelliteFreqList[3] = Convert.ToInt32(FreqList[2]);  //symbol rate

                // Fields from the fourth on are optional; each length check appends the row as
                // built so far and moves on to the next entry.
                if (FreqList.Length < 4)
                {
                    iSfreqtable.Add(SatelliteFreqList);
                    continue;
                }
                // FEC text is matched exactly against ratio digits, e.g. "34" gives code 3 and
                // "910" gives 14; anything else stays -1.
                if (FreqList[3] == "12")
                {
                    SatelliteFreqList[4] = 1;  //fec
                }
                else if (FreqList[3] == "23")
                {
                    SatelliteFreqList[4] = 2;
                }
                else if (FreqList[3] == "34")
                {
                    SatelliteFreqList[4] = 3;
                }
                else if (FreqList[3] == "35")
                {
                    SatelliteFreqList[4] = 4;
                }
                else if (FreqList[3] == "45")
                {
                    SatelliteFreqList[4] = 5;
                }
                else if (FreqList[3] == "56")
                {
                    SatelliteFreqList[4] = 6;
                }
                else if (FreqList[3] == "511")
                {
                    SatelliteFreqList[4] = 7;
                }
                else if (FreqList[3] == "78")
                {
                    SatelliteFreqList[4] = 8;
                }
                else if (FreqList[3] == "14")
                {
                    SatelliteFreqList[4] = 9;
                }
                else if (FreqList[3] == "13")
                {
                    SatelliteFreqList[4] = 10;
                }
                else if (FreqList[3] == "25")
                {
                    SatelliteFreqList[4] = 11;
                }
                else if (FreqList[3] == "67")
                {
                    SatelliteFreqList[4] = 12;
                }
                else if (FreqList[3] == "89")
                {
                    SatelliteFreqList[4] = 13;
                }
                else if (FreqList[3] == "910")
                {
                    SatelliteFreqList[4] = 14;
                }
                else
                {
                    SatelliteFreqList[4] = -1;  //for unsupported or unknown types
                }

                if (FreqList.Length < 5)
                {
                    iSfreqtable.Add(SatelliteFreqList);
                    continue;
                }
                // Modulation names are upper-cased before matching, so "nbc_8psk" also gives 32.
                if (FreqList[4].ToUpper() == "NBC_16APSK")
                {
                    SatelliteFreqList[5] = 29;  //modulation
                }
                else if (FreqList[4].ToUpper() == "NBC_QPSK")
                {
                    SatelliteFreqList[5] = 31;
                }
                else if (FreqList[4].ToUpper() == "NBC_8PSK")
                {
                    SatelliteFreqList[5] = 32;
                }
                else
                {
                    SatelliteFreqList[5] = -1;  //for unsupported or unknown types
                }

                if (FreqList.Length < 6)
                {
                    iSfreqtable.Add(SatelliteFreqList);
                    continue;
                }
                // Pilot and roll-off tokens are matched exactly, including the lower-case "p:" and
                // "r:" prefixes, so "P:ON" gives -1.
                if (FreqList[5] == "p:off")
                {
                    SatelliteFreqList[6] = 1;  //pilot
                }
                else if (FreqList[5] == "p:on")
                {
                    SatelliteFreqList[6] = 2;
                }
                else
                {
                    SatelliteFreqList[6] = -1;  //for unsupported or unknown types
                }

                if (FreqList.Length < 7)
                {
                    iSfreqtable.Add(SatelliteFreqList);
                    continue;
                }
                if (FreqList[6] == "r:20")
                {
                    SatelliteFreqList[7] = 1;  //roll_off
                }
                else if (FreqList[6] == "r:25")
                {
                    SatelliteFreqList[7] = 2;
                }
                else if (FreqList[6] == "r:35")
                {
                    SatelliteFreqList[7] = 3;
                }
                else if (FreqList[6] == "r:x")
                {
                    SatelliteFreqList[7] = 4;
                }
                else
                {
                    SatelliteFreqList[7] = -1;  //for unsupported or unknown types
                }

                iSfreqtable.Add(SatelliteFreqList);
            }
            fFreqFile.Dispose();
        }

        /// <summary>
        /// True only when the given code equals MainPanel.CountryCode.
        /// </summary>
        private bool CheckCountryCode(int Countrycode)
        {
            if (Countrycode == InitWindow.MainPanel.CountryCode)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Lets the window be dragged by its background; DragMove is called only while the left
        /// button is down because WPF rejects it otherwise.
        /// </summary>
        private void SetupPage_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }

        private void sliTime_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The label shows the slider value truncated toward zero, so 12.9 appears as "12".
            lbTime.Content = Convert.ToString((int)sliTime.Value);
        }

        /// <summary>
        /// The window is hidden rather than closed, so the same instance can be shown again, and
        /// the start form is re-enabled so it accepts input again; btApply_Click has the same body.
        /// </summary>
        private void btOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                InitWindow.StartForm.IsEnabled = true;
                this.Visibility = System.Windows.Visibility.Hidden;
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("btOK_Click error: " + ex.Message);
            }
        }

        /// <summary>
        /// Same effect as btOK_Click without the error logging, with the two steps in the opposite
        /// order.
        /// </summary>
        private void btCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Visibility = System.Windows.Visibility.Hidden;
            InitWindow.StartForm.IsEnabled = true;
        }

        private void btApply_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                InitWindow.StartForm.IsEnabled = true;
                this.Visibility = System.Windows.Visibility.Hidden;
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("btApply_Click error: " + ex.Message);
            }
        }

        /// <summary>
        /// Acts as a tab switch: of the nine panels only OtherPanel is made visible, and its button
        /// is raised to 80 while every other tab button returns to 35, which marks the active tab.
        /// </summary>
        private void btOther_Click(object sender, RoutedEventArgs e)
        {
            SleepPanel.Visibility = System.Windows.Visibility.Hidden;
            ATVPanel.Visibility = System.Windows.Visibility.Hidden;
            MarqueePanel.Visibility = System.Windows.Visibility.Hidden;
            OtherPanel.Visibility = System.Windows.Visibility.Visible;
            UpdatePanel.Visibility = System.Windows.Visibility.Hidden;
            SnapshotPanel.Visibility = System.Windows.Visibility.Hidden;
            ScanPanel.Visibility = System.Windows.Visibility.Hidden;
            UIPanel.Visibility = System.Windows.Visibility.Hidden;
            MultiViewPanel.Visibility = System.Windows.Visibility.Hidden;

            btSleep.Height = 35;
            btAnalogSetting.Height = 35;
            btMarquee.Height = 35;
            btOther.Height = 80;
            btUpdate.Height = 35;
            btSnapshot.Height = 35;
            btScan.Height = 35;
            btUI.Height = 35;
            btMultiView.Height = 35;
        }

        /// <summary>
        /// Same pattern as btOther_Click for the analog TV panel; adding a panel means updating the
        /// visibility and height lists in every such handler.
        /// </summary>
        private void btAnalogSetting_Click(object sender, RoutedEventArgs e)
        {
            SleepPanel.Visibility = System.Windows.Visibility.Hidden;
            ATVPanel.Visibility = System.Windows.Visibility.Visible;
            MarqueePanel.Visibility = System.Windows.Visibility.Hidden;
            OtherPanel.Visibility = System.Windows.Visibility.Hidden;
            UpdatePanel.Visibility = System.Windows.Visibility.Hidden;
            SnapshotPanel.Visibility = System.Windows.Visibility.Hidden;
            ScanPanel.Visibility = System.Windows.Visibility.Hidden;
            UIPanel.Visibility = System.Windows.Visibility.Hidden;
            MultiViewPanel.Visibility = System.Windows.Visibility.Hidden;

            btSleep.Height = 35;
            btAnalogSetting.Height = 80;
            btMarquee.Height = 35;
            btOther.Height = 35;
            btUpdate.Height = 35;
            btSnapshot.Height = 35;
            btScan.Height = 35;
            btUI.Height = 35;
            btMultiView.Height = 35;
        }
    }
}
