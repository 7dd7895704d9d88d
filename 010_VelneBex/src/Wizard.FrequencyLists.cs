/*
 * Builds the wizard's channel-scan tables from Country.ini and Frequency.ini, with one builder
 * each for analog, digital terrestrial, FM, ATSC, cable digital and satellite. The selected
 * country's display text names a Country.ini section, and its Item, DItem or CItem key names the
 * Frequency.ini section. The entries in that section are comma-separated lines parsed with
 * Convert.ToInt32. Each builder is a static method that takes the wizard's controls as parameters,
 * while a private instance wrapper stores its result in the matching Wizard field, or for
 * satellite fills the Wizard's list and arrays in place. Some builders also change shared state:
 * the analog one sets video standards on InitWindow.MainPanel and in the registry, and the ATSC
 * and satellite ones call MainPanel.SaveCodepage.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

using KW.TVSDK.DigitalTV.Utility;


namespace VelneBex
{
    /// <summary>
    /// Wizard.xaml 的互動邏輯
    /// </summary>
    public partial class Wizard : Window
    {
        /// <summary>
        /// Stores in iAfreqtable the table built for the wizard's current country; Type is passed
        /// through unchanged and decides whether antenna or cable entries are read.
        /// </summary>
        private void getAnalogFreqList(string Type)
        {
            iAfreqtable = AnalogFreqList(cbCountry, Type);
        }

        /// <summary>The table of getAnalogFreqList for the country chosen in cbCountry (also used by OEMSetupForm).</summary>
        internal static int[] AnalogFreqList(ComboBox cbCountry, string Type)
        {
            // Starts empty, so a failure in Frequency.ini before the table is allocated makes the
            // method return a zero-length array.
            int[] iAfreqtable = new int[0];
            string CountryItem = "";
            // Country.ini is always opened from the application's startup folder, here and in the
            // other builders that read it.
            TalviVel.GetIniFile objCountryIni = new TalviVel.GetIniFile(System.Windows.Forms.Application.StartupPath + "\\Country.ini");

            // The selected item's text is the Country.ini section name, and its Item key names the
            // Frequency.ini section, falling back to Analog_00. The combo box must have a
            // selection, because Items[-1] throws.
            CountryItem = objCountryIni.GetStrValue(cbCountry.Items[cbCountry.SelectedIndex].ToString(), "Item", "Analog_00");

            // The registry key is opened writable; when it does not exist, the video standards on
            // MainPanel and in the registry are left as they were and only the frequency table is
            // built.
            Microsoft.Win32.RegistryKey MyReg = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (MyReg != null)
            {
                string AnalogStandardName = objCountryIni.GetStrValue(cbCountry.Items[cbCountry.SelectedIndex].ToString(), "Standard", "NTSC_M");
                objCountryIni.Dispose();
                // The Standard name read from Country.ini selects MainPanel.VideoStandard. Both
                // NTSC names and any unrecognised name set the S-Video, composite and YPbPr
                // standards to 0, while every PAL and SECAM name sets them to 1. Example: "PAL_I"
                // gives vsPAL_I with 1, 1, 1, and "XYZ" falls to the final branch exactly like
                // NTSC_M.
                if (AnalogStandardName == "NTSC_M")
                {
                    InitWindow.MainPanel.VideoStandard = (int)TalviVel.GC.AnalogType.VideoStandard.vsNTSC_M;
                    InitWindow.MainPanel.SVideoStandard = 0;
                    InitWindow.MainPanel.CompositeStandard = 0;
                    InitWindow.MainPanel.YpbprStandard = 0;
                }
                else if (AnalogStandardName == "NTSC_M_J")
                {
                    InitWindow.MainPanel.VideoStandard = (int)TalviVel.GC.AnalogType.VideoStandard.vsNTSC_M_J;
                    InitWindow.MainPanel.SVideoStandard = 0;
                    InitWindow.MainPanel.CompositeStandard = 0;
                    InitWindow.MainPanel.YpbprStandard = 0;
                }
                else if (AnalogStandardName == "PAL_BG")
                {
                    InitWindow.MainPanel.VideoStandard = (int)TalviVel.GC.AnalogType.VideoStandard.vsPAL_BG;

                    InitWindow.MainPanel.SVideoStandard = 1;
                    InitWindow.MainPanel.CompositeStandard = 1;
                    InitWindow.MainPanel.YpbprStandard = 1;
                }
                else if (AnalogStandardName == "PAL_DK")
                {
                    InitWindow.MainPanel.VideoStandard = (int)TalviVel.GC.AnalogType.VideoStandard.vsPAL_DK;

                    InitWindow.MainPanel.SVideoStandard = 1;
                    InitWindow.MainPanel.CompositeStandard = 1;
                    InitWindow.MainPanel.YpbprStandard = 1;
                }
                else if (AnalogStandardName == "PAL_I")
                {
                    InitWindow.MainPanel.VideoStandard = (int)TalviVel.GC.AnalogType.VideoStandard.vsPAL_I;

                    InitWindow.MainPanel.SVideoStandard = 1;
                    InitWindow.MainPanel.CompositeStandard = 1;
                    InitWindow.MainPanel.YpbprStandard = 1;
                }
                else if (AnalogStandardName == "PAL_M")
                {
                    InitWindow.MainPanel.VideoStandard = (int)TalviVel.GC.AnalogType.VideoStandard.vsPAL_M;
                    InitWindow.MainPanel.SVideoStandard = 1;
                    InitWindow.MainPanel.CompositeStandard = 1;
                    InitWindow.MainPanel.YpbprStandard = 1;
                }
                else if (AnalogStandardName == "PAL_N")
                {
                    InitWindow.MainPanel.VideoStandard = (int)TalviVel.GC.AnalogType.VideoStandard.vsPAL_N;
                    InitWindow.MainPanel.SVideoStandard = 1;
                    InitWindow.MainPanel.CompositeStandard = 1;
                    InitWindow.MainPanel.YpbprStandard = 1;
                }
                else if (AnalogStandardName == "PAL_60")
                {
                    InitWindow.MainPanel.VideoStandard = (int)TalviVel.GC.AnalogType.VideoStandard.vsPAL_60;
                    InitWindow.MainPanel.SVideoStandard = 1;
                    InitWindow.MainPanel.CompositeStandard = 1;
                    InitWindow.MainPanel.YpbprStandard = 1;
                }
                else if (AnalogStandardName == "SECAM_BG")
                {
                    // SECAM_BG and SECAM_B both set vsSECAM_B, just as SECAM_DK and SECAM_D below
                    // both set vsSECAM_D.
                    InitWindow.MainPanel.VideoStandard = (int)TalviVel.GC.AnalogType.VideoStandard.vsSECAM_B;
                    InitWindow.MainPanel.SVideoStandard = 1;
                    InitWindow.MainPanel.CompositeStandard = 1;
                    InitWindow.MainPanel.YpbprStandard = 1;
                }
                else if (AnalogStandardName == "SECAM_B")
                {
                    InitWindow.MainPanel.VideoStandard = (int)TalviVel.GC.AnalogType.VideoStandard.vsSECAM_B;
                    InitWindow.MainPanel.SVideoStandard = 1;
                    InitWindow.MainPanel.CompositeStandard = 1;
                    InitWindow.MainPanel.YpbprStandard = 1;
                }
                else if (AnalogStandardName == "SECAM_DK")
                {
                    InitWindow.MainPanel.VideoStandard = (int)TalviVel.GC.AnalogType.VideoStandard.vsSECAM_D;
                    InitWindow.MainPanel.SVideoStandard = 1;
                    InitWindow.MainPanel.CompositeStandard = 1;
                    InitWindow.MainPanel.YpbprStandard = 1;
                }
                else if (AnalogStandardName == "SECAM_D")
                {
                    InitWindow.MainPanel.VideoStandard = (int)TalviVel.GC.AnalogType.VideoStandard.vsSECAM_D;
                    InitWindow.MainPanel.SVideoStandard = 1;
                    InitWindow.MainPanel.CompositeStandard = 1;
                    InitWindow.MainPanel.YpbprStandard = 1;
                }
                else if (AnalogStandardName == "SECAM_G")
                {
                    InitWindow.MainPanel.VideoStandard = (int)TalviVel.GC.AnalogType.VideoStandard.vsSECAM_G;
                    InitWindow.MainPanel.SVideoStandard = 1;
                    InitWindow.MainPanel.CompositeStandard = 1;
                    InitWindow.MainPanel.YpbprStandard = 1;
                }
                else if (AnalogStandardName == "SECAM_K")
                {
                    InitWindow.MainPanel.VideoStandard = (int)TalviVel.GC.AnalogType.VideoStandard.vsSECAM_K;
                    InitWindow.MainPanel.SVideoStandard = 1;
                    InitWindow.MainPanel.CompositeStandard = 1;
                    InitWindow.MainPanel.YpbprStandard = 1;
                }
                else if (AnalogStandardName == "SECAM_L")
                {
                    InitWindow.MainPanel.VideoStandard = (int)TalviVel.GC.AnalogType.VideoStandard.vsSECAM_L;
                    InitWindow.MainPanel.SVideoStandard = 1;
                    InitWindow.MainPanel.CompositeStandard = 1;
                    InitWindow.MainPanel.YpbprStandard = 1;
                }
                else
                {
                    InitWindow.MainPanel.VideoStandard = (int)TalviVel.GC.AnalogType.VideoStandard.vsNTSC_M;
                    InitWindow.MainPanel.SVideoStandard = 0;
                    InitWindow.MainPanel.CompositeStandard = 0;
                    InitWindow.MainPanel.YpbprStandard = 0;
                }
                // Writes the four values chosen above under the application's registry key; each
                // int is stored as a DWORD value.
                MyReg.SetValue("VideoStandard", InitWindow.MainPanel.VideoStandard);
                MyReg.SetValue("SVideoStandard", InitWindow.MainPanel.SVideoStandard);
                MyReg.SetValue("CompositeStandard", InitWindow.MainPanel.CompositeStandard);
                MyReg.SetValue("YpbprStandard", InitWindow.MainPanel.YpbprStandard);
            }

            // Unlike DigitalFreqList, this always reads Frequency.ini from the startup folder,
            // whatever isMultiPLP says.
            TalviVel.GetIniFile objFreqIni = new TalviVel.GetIniFile(System.Windows.Forms.Application.StartupPath + "\\Frequency.ini");
            try
            {
                // The count key is the Type string itself. When Type is neither "AntennaCount" nor
                // "CableCount" but exists as a key, the array is still allocated at that length
                // and every entry stays 0. A missing key gives 0 and an empty array.
                int FreqCount = objFreqIni.GetIntValue(CountryItem, Type, 0);
                iAfreqtable = new int[FreqCount];
                if (Type == "AntennaCount")
                {
                    // Antenna entries are keys A1..An, and only the second comma-separated field
                    // is kept. Example: "A2=4,55250" sets iAfreqtable[1] = 55250. A missing key
                    // defaults to "0", which has no second field, so the indexing throws and lands
                    // in the catch below.
                    for (int i = 1; i <= FreqCount; i++)
                    {
                        string temp = objFreqIni.GetStrValue(CountryItem, "A" + i.ToString(), "0");
                        string[] AntennaParameter = temp.Split(',');
                        iAfreqtable[i - 1] = Convert.ToInt32(AntennaParameter[1]);
                    }
                }
                else if (Type == "CableCount")
                {
                    // Cable entries follow the same pattern with keys C1..Cn.
                    for (int i = 1; i <= FreqCount; i++)
                    {
                        string temp = objFreqIni.GetStrValue(CountryItem, "C" + i.ToString(), "0");
                        string[] CableParameter = temp.Split(',');
                        iAfreqtable[i - 1] = Convert.ToInt32(CableParameter[1]);
                    }
                }
                objFreqIni.Dispose();
            }
            catch (Exception ex)
            {
                // Parse and index failures are logged through MainPanel.WriteErrorMessage instead
                // of propagating. The array already allocated is returned, and entries from the
                // failing one onward remain 0.
                InitWindow.MainPanel.WriteErrorMessage("LoadChannelFileFail error: " + ex.Message);
            }
            return iAfreqtable;
        }

        /// <summary>
        /// Stores the digital terrestrial table in iDfreqtable, the same field getDVBCFreqList
        /// writes, so whichever of the two runs last determines its contents.
        /// </summary>
        private void getDigitalFreqList()
        {
            iDfreqtable = DigitalFreqList(cbCountry);
        }

        internal static int[][] DigitalFreqList(ComboBox cbCountry)
        {
            TalviVel.GetIniFile objCountryIni = new TalviVel.GetIniFile(System.Windows.Forms.Application.StartupPath + "\\Country.ini");
            // DItem names the Frequency.ini section and falls back to DVBT_8M when absent.
            string CountryItem = objCountryIni.GetStrValue(cbCountry.Items[cbCountry.SelectedIndex].ToString(), "DItem", "DVBT_8M");
            objCountryIni.Dispose();

            TalviVel.GetIniFile objFreqIni;
            // In multi-PLP mode Frequency.ini is read from SettingFolder. It is copied there from
            // the startup folder only when SettingFolder lacks it and the startup copy exists, so
            // an existing copy in SettingFolder is never overwritten. SettingFolder is joined
            // directly to the file name without adding a separator.
            if (InitWindow.MainPanel.isMultiPLP)
            {
                if (!System.IO.File.Exists(InitWindow.SettingFolder + "Frequency.ini") && System.IO.File.Exists(System.Windows.Forms.Application.StartupPath + "\\Frequency.ini"))
                {
                    System.IO.File.Copy(System.Windows.Forms.Application.StartupPath + "\\Frequency.ini", InitWindow.SettingFolder + "Frequency.ini");
                }
                objFreqIni = new TalviVel.GetIniFile(InitWindow.SettingFolder + "Frequency.ini");
            }
            else
            {
                objFreqIni = new TalviVel.GetIniFile(System.Windows.Forms.Application.StartupPath + "\\Frequency.ini");
            }

            // DCount gives the number of D1..Dn entries; a missing key or 0 yields an empty jagged
            // array.
            int Antenna_Count = objFreqIni.GetIntValue(CountryItem, "DCount", 0);
            int[][] iDfreqtable = new int[Antenna_Count][];
            for (int i = 1; i <= Antenna_Count; i++)
            {
                // A missing Dn key defaults to "0", which has no field 1, so the conversions below
                // throw; this method has no catch.
                string temp = objFreqIni.GetStrValue(CountryItem, "D" + i.ToString(), "0");
                string[] DigitalParameter = temp.Split(',');
                // Multi-PLP rows keep every field after the first, so a row's length follows its
                // entry; otherwise each row is exactly fields 1 and 2. Example:
                // "D1=1,474000,8000,0,1" gives {474000, 8000, 0, 1} in multi-PLP mode and {474000,
                // 8000} otherwise.
                if (InitWindow.MainPanel.isMultiPLP)
                {
                    iDfreqtable[i - 1] = new int[DigitalParameter.Length - 1];
                    for (int j = 1; j < DigitalParameter.Length; j++)
                    {
                        iDfreqtable[i - 1][j - 1] = Convert.ToInt32(DigitalParameter[j]);
                    }
                }
                else
                {
                    iDfreqtable[i - 1] = new int[2] { Convert.ToInt32(DigitalParameter[1]), Convert.ToInt32(DigitalParameter[2]) };
                }
            }
            objFreqIni.Dispose();
            return iDfreqtable;
        }

        /// <summary>
        /// Stores in iFfreqtable the table built from the selected country and the spacing combo
        /// box.
        /// </summary>
        private void getFMFreqList()
        {
            iFfreqtable = FMFreqList(cbCountry, cbSpacing);
        }

        internal static int[] FMFreqList(ComboBox cbCountry, ComboBox cbSpacing)
        {
            // Stays empty with FMCount at 0 when cbSpacing's index is not 0, 1 or 2 (for example
            // -1 with no selection), so the fill loop adds nothing.
            int[] iFfreqtable = new int[0];
            int FMCount = 0;
            int Start = 87500000;
            int End = 108000000;
            int FMFrequecySpacing = 0;

            // Japan is matched by the item's exact text and uses 76000000 to 90000000; every other
            // country uses 87500000 to 108000000. Both ranges offer the same three spacings.
            if (cbCountry.Items[cbCountry.SelectedIndex].ToString() == "Japan")
            {
                Start = 76000000;
                End = 90000000;

                int CBSpacingindex = cbSpacing.SelectedIndex;
                switch (CBSpacingindex)
                {
                    case 0:
                        FMFrequecySpacing = 50 * 1000;
                        // Integer division means End itself is never listed. For Japan, index 0
                        // gives (90000000 - 76000000) / 50000 = 280 entries, index 1 gives 140 and
                        // index 2 gives 70.
                        FMCount = (End - Start) / FMFrequecySpacing;
                        iFfreqtable = new int[FMCount];
                        break;
                    case 1:
                        FMFrequecySpacing = 100 * 1000;
                        FMCount = (End - Start) / FMFrequecySpacing;
                        iFfreqtable = new int[FMCount];
                        break;
                    case 2:
                        FMFrequecySpacing = 200 * 1000;
                        FMCount = (End - Start) / FMFrequecySpacing;
                        iFfreqtable = new int[FMCount];
                        break;
                }

            }
            else
            {
                Start = 87500000;
                End = 108000000;

                switch (cbSpacing.SelectedIndex)
                {
                    case 0:
                        FMFrequecySpacing = 50 * 1000;
                        FMCount = (End - Start) / FMFrequecySpacing;
                        iFfreqtable = new int[FMCount];
                        break;
                    case 1:
                        FMFrequecySpacing = 100 * 1000;
                        FMCount = (End - Start) / FMFrequecySpacing;
                        iFfreqtable = new int[FMCount];
                        break;
                    case 2:
                        FMFrequecySpacing = 200 * 1000;
                        // Example with index 2: 20500000 / 200000 = 102.5, truncated to 102
                        // entries, the last being 87500000 + 200000 * 101 = 107700000. Index 0
                        // gives 410 entries and index 1 gives 205.
                        FMCount = (End - Start) / FMFrequecySpacing;
                        iFfreqtable = new int[FMCount];
                        break;
                }
            }

            // Each entry is Start plus whole spacing steps; with spacing 100000 outside Japan the
            // entries run 87500000, 87600000 and on up to 107900000.
            for (int index = 0; index < FMCount; index++)
            {
                iFfreqtable[index] = Start + FMFrequecySpacing * index;
            }
            return iFfreqtable;
        }

        /// <summary>
        /// Stores in iTfreqtable the ATSC table selected by cbInputType and, for the combined type,
        /// by the five checkboxes.
        /// </summary>
        private void getATSCFreqList()
        {
            iTfreqtable = ATSCFreqList(cbInputType, cbAntenna, cb8VSB, cbQAMSTD, cbQAMHRC, cbQAMIRC);
        }

        internal static int[][] ATSCFreqList(ComboBox cbInputType, CheckBox cbAntenna, CheckBox cb8VSB, CheckBox cbQAMSTD, CheckBox cbQAMHRC, CheckBox cbQAMIRC)
        {
            // Returned unchanged when cbInputType's index is none of 0 to 3, although SaveCodepage
            // still runs at the end.
            int[][] iTfreqtable = new int[0][];
            TalviVel.GetIniFile objFreqIni = new TalviVel.GetIniFile(System.Windows.Forms.Application.StartupPath + "\\Frequency.ini");
            if (cbInputType.SelectedIndex == 0)
            {
                // The Antenna section's count defaults to 69 when absent.
                int Antenna_Count = objFreqIni.GetIntValue("Antenna", "Count", 69);
                iTfreqtable = new int[Antenna_Count][];
                for (int i = 1; i <= Antenna_Count; i++)
                {
                    string temp = objFreqIni.GetStrValue("Antenna", "T" + i.ToString(), "0");
                    string[] TPPar = temp.Split(',');
                    // Each antenna row is {field 1, field 3, 0} taken from key Tn, so every entry
                    // needs at least four comma-separated fields. Example: "T2=2,57000,0,6000"
                    // gives {57000, 6000, 0}.
                    iTfreqtable[i - 1] = new int[3] { Convert.ToInt32(TPPar[1]), Convert.ToInt32(TPPar[3]), 0 };
                }
            }
            else if (cbInputType.SelectedIndex == 1)
            {
                int Cable8VSB_Count = objFreqIni.GetIntValue("CableSTD 64QAM", "Count", 158);
                Cable8VSB_Count = 0;
                int CableQAM_Count = Cable8VSB_Count + objFreqIni.GetIntValue("CableSTD 256QAM", "Count", 158);
                iTfreqtable = new int[CableQAM_Count][];
                for (int i = 1; i <= Cable8VSB_Count; i++)
                {
                    string temp = objFreqIni.GetStrValue("CableSTD 64QAM", "T" + i.ToString(), "0");
                    string[] TPPar = temp.Split(',');
                    iTfreqtable[i - 1] = new int[3] { Convert.ToInt32(TPPar[1]), Convert.ToInt32(TPPar[3]), 1 };
                }
                for (int i = 1; i <= CableQAM_Count - Cable8VSB_Count; i++)
                {
                    // Cable rows come from the CableSTD 256QAM section (count default 158), keys
                    // T1..Tn, each as {field 1, field 3, 1}.
                    string temp = objFreqIni.GetStrValue("CableSTD 256QAM", "T" + i.ToString(), "0");
                    string[] TPPar = temp.Split(',');
                    iTfreqtable[i - 1 + Cable8VSB_Count] = new int[3] { Convert.ToInt32(TPPar[1]), Convert.ToInt32(TPPar[3]), 1 };
                }
            }
            else if (cbInputType.SelectedIndex == 2)
            {
                // The South Korea section's count defaults to 32. Unlike the other input types,
                // its rows have only two elements, fields 1 and 3, with no third value.
                int Antenna_Count = objFreqIni.GetIntValue("South Korea", "Count", 32);
                iTfreqtable = new int[Antenna_Count][];
                for (int i = 1; i <= Antenna_Count; i++)
                {
                    string temp = objFreqIni.GetStrValue("South Korea", "T" + i.ToString(), "0");
                    string[] TPPar = temp.Split(',');
                    iTfreqtable[i - 1] = new int[2] { Convert.ToInt32(TPPar[1]), Convert.ToInt32(TPPar[3])};
                }
            }
            else if (cbInputType.SelectedIndex == 3)
            {
                // For the combined type each checked box contributes one section's entries, and an
                // unchecked box leaves its count at 0, so its block takes no space. Rows are
                // packed in the order antenna, 8VSB, STD 256QAM, HRC, IRC, with each block
                // starting at the sum of the counts placed before it.
                int Antennacount = 0;
                int Cable8VSBcount = 0;
                int CableQAMSTDcount = 0;
                int CableSTDcount = 0;
                int CableQAMHRCcount = 0;
                int CableHRCcount = 0;
                int CableQAMIRCcount = 0;
                int CableIRCcount = 0;

                if(cbAntenna.IsChecked == true)
                    Antennacount = objFreqIni.GetIntValue("Antenna", "Count", 69);

                if (cb8VSB.IsChecked == true)
                    Cable8VSBcount = objFreqIni.GetIntValue("CableSTD 8VSB", "Count", 158);

                if (cbQAMSTD.IsChecked == true)
                    CableQAMSTDcount = objFreqIni.GetIntValue("CableSTD 256QAM", "Count", 158);

                if (cbQAMHRC.IsChecked == true)
                    CableHRCcount = objFreqIni.GetIntValue("CableHRC 256QAM", "Count", 125);

                if (cbQAMIRC.IsChecked == true)
                    CableIRCcount = objFreqIni.GetIntValue("CableIRC 256QAM", "Count", 125);

                // Example: with only Antenna and 8VSB checked and default counts, the table has 69
                // + 158 = 227 rows, antenna at 0 to 68 and 8VSB at 69 to 226.
                int Count = Antennacount + Cable8VSBcount + CableQAMSTDcount + CableSTDcount + CableQAMHRCcount + CableHRCcount + +CableQAMIRCcount + CableIRCcount;
                iTfreqtable = new int[Count][];

                if (cbAntenna.IsChecked == true)
                {
                    for (int i = 1; i <= Antennacount; i++)
                    {
                        string temp = objFreqIni.GetStrValue("Antenna", "T" + i.ToString(), "0");
                        string[] TPPar = temp.Split(',');
                        iTfreqtable[i - 1] = new int[3] { Convert.ToInt32(TPPar[1]), Convert.ToInt32(TPPar[3]), 0 };
                    }
                }

                if (cb8VSB.IsChecked == true)
                {
                    for (int i = 1; i <= Cable8VSBcount; i++)
                    {
                        string temp = objFreqIni.GetStrValue("CableSTD 8VSB", "T" + i.ToString(), "0");
                        string[] TPPar = temp.Split(',');
                        // 8VSB rows carry a third value of 0 like antenna rows, while the QAM
                        // blocks below carry 1.
                        iTfreqtable[i - 1 + Antennacount] = new int[3] { Convert.ToInt32(TPPar[1]), Convert.ToInt32(TPPar[3]), 0 };
                    }
                }

                if (cbQAMSTD.IsChecked == true)
                {
                    for (int i = 1; i <= CableSTDcount; i++)
                    {
                        string temp = objFreqIni.GetStrValue("CableSTD 64QAM", "T" + i.ToString(), "0");
                        string[] TPPar = temp.Split(',');
                        iTfreqtable[i - 1 + Antennacount + Cable8VSBcount] = new int[3] { Convert.ToInt32(TPPar[1]), Convert.ToInt32(TPPar[3]), 1 };
                    }

                    for (int i = 1; i <= CableQAMSTDcount; i++)
                    {
                        string temp = objFreqIni.GetStrValue("CableSTD 256QAM", "T" + i.ToString(), "0");
                        string[] TPPar = temp.Split(',');
                        // The STD 256QAM block starts right after the antenna and 8VSB blocks, at
                        // index 227 in the example above when both are checked.
                        iTfreqtable[i - 1 + Antennacount + Cable8VSBcount + CableSTDcount] = new int[3] { Convert.ToInt32(TPPar[1]), Convert.ToInt32(TPPar[3]), 1 };
                    }
                }

                if (cbQAMHRC.IsChecked == true)
                {
                    for (int i = 1; i <= CableQAMHRCcount; i++)
                    {
                        string temp = objFreqIni.GetStrValue("CableHRC 64QAM", "T" + i.ToString(), "0");
                        string[] TPPar = temp.Split(',');
                        iTfreqtable[i - 1 + Antennacount + Cable8VSBcount + CableSTDcount + CableQAMSTDcount] = new int[3] { Convert.ToInt32(TPPar[1]), Convert.ToInt32(TPPar[3]), 1 };
                    }

                    for (int i = 1; i <= CableHRCcount; i++)
                    {
                        string temp = objFreqIni.GetStrValue("CableHRC 256QAM", "T" + i.ToString(), "0");
                        string[] TPPar = temp.Split(',');
                        // The HRC 256QAM block starts after the antenna, 8VSB and STD blocks; its
                        // size comes from the CableHRC 256QAM count, default 125.
                        iTfreqtable[i - 1 + Antennacount + Cable8VSBcount + CableSTDcount + CableQAMSTDcount + CableQAMHRCcount] = new int[3] { Convert.ToInt32(TPPar[1]), Convert.ToInt32(TPPar[3]), 1 };
                    }
                }

                if (cbQAMIRC.IsChecked == true)
                {
                    for (int i = 1; i <= CableQAMIRCcount; i++)
                    {
                        string temp = objFreqIni.GetStrValue("CableIRC 64QAM", "T" + i.ToString(), "0");
                        string[] TPPar = temp.Split(',');
                        iTfreqtable[i - 1 + Antennacount + Cable8VSBcount + CableSTDcount + CableQAMSTDcount + CableHRCcount + CableQAMHRCcount] = new int[3] { Convert.ToInt32(TPPar[1]), Convert.ToInt32(TPPar[3]), 1 };
                    }

                    for (int i = 1; i <= CableIRCcount; i++)
                    {
                        string temp = objFreqIni.GetStrValue("CableIRC 256QAM", "T" + i.ToString(), "0");
                        string[] TPPar = temp.Split(',');
                        // The IRC 256QAM block is placed last, after every earlier block, with its
                        // size taken from the CableIRC 256QAM count, default 125.
                        iTfreqtable[i - 1 + Antennacount + Cable8VSBcount + CableSTDcount + CableQAMSTDcount + CableHRCcount + CableQAMHRCcount + CableQAMIRCcount] = new int[3] { Convert.ToInt32(TPPar[1]), Convert.ToInt32(TPPar[3]), 1 };
                    }
                }
            }
            // SaveCodepage on MainPanel runs for every input type, just before Frequency.ini is
            // released.
            InitWindow.MainPanel.SaveCodepage();
            objFreqIni.Dispose();
            return iTfreqtable;
        }

        /// <summary>
        /// Stores the cable digital table in iDfreqtable, the field getDigitalFreqList also fills.
        /// </summary>
        private void getDVBCFreqList()
        {
            iDfreqtable = DVBCFreqList(cbCountry);
        }

        internal static int[][] DVBCFreqList(ComboBox cbCountry)
        {
            int[][] iDfreqtable;
            TalviVel.GetIniFile objCountryIni = new TalviVel.GetIniFile(System.Windows.Forms.Application.StartupPath + "\\Country.ini");
            // An absent or empty CItem value selects the fallback branch, which reads the analog
            // Item section's cable entries instead.
            string CountryItem = objCountryIni.GetStrValue(cbCountry.Items[cbCountry.SelectedIndex].ToString(), "CItem", "");

            if (CountryItem == string.Empty)
            {
                // The fallback section name defaults to Analog_08, and its CableCount and Cn keys
                // are the same ones the analog cable list uses.
                CountryItem = objCountryIni.GetStrValue(cbCountry.Items[cbCountry.SelectedIndex].ToString(), "Item", "Analog_08");
                objCountryIni.Dispose();

                TalviVel.GetIniFile objFreqIni = new TalviVel.GetIniFile(System.Windows.Forms.Application.StartupPath + "\\Frequency.ini");
                int Cable_Count = objFreqIni.GetIntValue(CountryItem, "CableCount", 0);
                iDfreqtable = new int[Cable_Count][];
                for (int i = 1; i <= Cable_Count; i++)
                {
                    string temp = objFreqIni.GetStrValue(CountryItem, "C" + i.ToString(), "0");
                    string[] DigitalParameter = temp.Split(',');
                    // Each fallback row is field 1 divided by 1000 (integer division) plus 2750,
                    // paired with the fixed value 6900000. Example: "C5=5,474000000" gives
                    // 474000000 / 1000 + 2750 = 476750, so the row is {476750, 6900000}.
                    iDfreqtable[i - 1] = new int[2] { Convert.ToInt32(DigitalParameter[1]) / 1000 + 2750, 6900000 };
                }
                objFreqIni.Dispose();
            }
            else
            {
                TalviVel.GetIniFile objFreqIni = new TalviVel.GetIniFile(System.Windows.Forms.Application.StartupPath + "\\Frequency.ini");
                // With CItem set, CCount and keys C1..Cn give rows holding fields 1 and 2 exactly
                // as stored.
                int Cable_Count = objFreqIni.GetIntValue(CountryItem, "CCount", 0);
                iDfreqtable = new int[Cable_Count][];
                for (int i = 1; i <= Cable_Count; i++)
                {
                    string temp = objFreqIni.GetStrValue(CountryItem, "C" + i.ToString(), "0");
                    string[] DigitalParameter = temp.Split(',');
                    iDfreqtable[i - 1] = new int[2] { Convert.ToInt32(DigitalParameter[1]), Convert.ToInt32(DigitalParameter[2]) };
                }
                objFreqIni.Dispose();
            }
            return iDfreqtable;
        }

        /// <summary>
        /// Passes the wizard's own list and arrays, so they are filled in place, and returns
        /// whether any satellite entry was found.
        /// </summary>
        private bool getSatelliteFreqList()
        {
            return SatelliteFreqList(cbFirstSatellite, cbSecondSatellite, cbThirdSatellite, cbFourthSatellite, SelectedDeviceIndex, SelectedTunerIndex, LowOscillator, HighOscillator, LNBSwitch, iSfreqtable);
        }

        internal static bool SatelliteFreqList(CheckBox cbFirstSatellite, CheckBox cbSecondSatellite, CheckBox cbThirdSatellite, CheckBox cbFourthSatellite,
            int SelectedDeviceIndex, int SelectedTunerIndex, int[] LowOscillator, int[] HighOscillator, int[] LNBSwitch, List<int[]> iSfreqtable)
        {
            // File.Delete does nothing when the temporary DVBS file is absent. The list is cleared
            // so rows from an earlier call never mix with this one.
            System.IO.File.Delete(InitWindow.SettingFolder + "\\ChannelTable\\DVBS_temp.ini");
            iSfreqtable.Clear();

            // A slot counts only when its checkbox is both checked and visible, so a checked but
            // hidden slot is skipped. Slots are handled from 1 to 4, and their rows are appended
            // in that order.
            if (cbFirstSatellite.IsChecked == true && cbFirstSatellite.IsVisible)
            {
                Microsoft.Win32.RegistryKey MyReg = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                if (MyReg != null)
                {
                    // Registry value names join the device index, tuner index, setting name and
                    // slot number; device 0, tuner 1, slot 1 gives "01LowOscillator1". A missing
                    // value converts to 0. Slot n writes element n-1, so the three arrays need
                    // four elements for the fourth slot.
                    LowOscillator[0] = Convert.ToInt32(MyReg.GetValue("" + (SelectedDeviceIndex).ToString() + (SelectedTunerIndex).ToString() + "LowOscillator" + "1"));
                    HighOscillator[0] = Convert.ToInt32(MyReg.GetValue("" + (SelectedDeviceIndex).ToString() + (SelectedTunerIndex).ToString() + "HighOscillator" + "1"));
                    LNBSwitch[0] = Convert.ToInt32(MyReg.GetValue("" + (SelectedDeviceIndex).ToString() + (SelectedTunerIndex).ToString() + "LNBSwitch" + "1"));
                }
                // Still called when the registry key is missing, but in that case it returns
                // without adding rows.
                SaveSatelliteFreqList(1, SelectedDeviceIndex, SelectedTunerIndex, iSfreqtable);
            }
            if (cbSecondSatellite.IsChecked == true && cbSecondSatellite.IsVisible)
            {
                Microsoft.Win32.RegistryKey MyReg = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                if (MyReg != null)
                {
                    LowOscillator[1] = Convert.ToInt32(MyReg.GetValue("" + (SelectedDeviceIndex).ToString() + (SelectedTunerIndex).ToString() + "LowOscillator" + "2"));
                    HighOscillator[1] = Convert.ToInt32(MyReg.GetValue("" + (SelectedDeviceIndex).ToString() + (SelectedTunerIndex).ToString() + "HighOscillator" + "2"));
                    LNBSwitch[1] = Convert.ToInt32(MyReg.GetValue("" + (SelectedDeviceIndex).ToString() + (SelectedTunerIndex).ToString() + "LNBSwitch" + "2"));
                }
                SaveSatelliteFreqList(2, SelectedDeviceIndex, SelectedTunerIndex, iSfreqtable);
            }
            if (cbThirdSatellite.IsChecked == true && cbThirdSatellite.IsVisible)
            {
                Microsoft.Win32.RegistryKey MyReg = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                if (MyReg != null)
                {
                    LowOscillator[2] = Convert.ToInt32(MyReg.GetValue("" + (SelectedDeviceIndex).ToString() + (SelectedTunerIndex).ToString() + "LowOscillator" + "3"));
                    HighOscillator[2] = Convert.ToInt32(MyReg.GetValue("" + (SelectedDeviceIndex).ToString() + (SelectedTunerIndex).ToString() + "HighOscillator" + "3"));
                    LNBSwitch[2] = Convert.ToInt32(MyReg.GetValue("" + (SelectedDeviceIndex).ToString() + (SelectedTunerIndex).ToString() + "LNBSwitch" + "3"));
                }
                SaveSatelliteFreqList(3, SelectedDeviceIndex, SelectedTunerIndex, iSfreqtable);
            }
            if (cbFourthSatellite.IsChecked == true && cbFourthSatellite.IsVisible)
            {
                Microsoft.Win32.RegistryKey MyReg = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                if (MyReg != null)
                {
                    LowOscillator[3] = Convert.ToInt32(MyReg.GetValue("" + (SelectedDeviceIndex).ToString() + (SelectedTunerIndex).ToString() + "LowOscillator" + "4"));
                    HighOscillator[3] = Convert.ToInt32(MyReg.GetValue("" + (SelectedDeviceIndex).ToString() + (SelectedTunerIndex).ToString() + "HighOscillator" + "4"));
                    LNBSwitch[3] = Convert.ToInt32(MyReg.GetValue("" + (SelectedDeviceIndex).ToString() + (SelectedTunerIndex).ToString() + "LNBSwitch" + "4"));
                }
                SaveSatelliteFreqList(4, SelectedDeviceIndex, SelectedTunerIndex, iSfreqtable);
            }
            // SaveCodepage runs only when at least one row was added; false means no selected slot
            // yielded any entry.
            if (iSfreqtable.Count > 0)
            {
                InitWindow.MainPanel.SaveCodepage();
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Appends one eight-int row per entry of the satellite that the registry names for this
        /// slot. The row layout is [0] slot number, [1] first field, [2] polarity, [3] third field,
        /// [4] FEC, [5] modulation, [6] p: setting and [7] r: setting, and any part that is absent
        /// or unrecognised stays -1.
        /// </summary>
        private static void SaveSatelliteFreqList(int index, int SelectedDeviceIndex, int SelectedTunerIndex, List<int[]> iSfreqtable)
        {
            TalviVel.GetIniFile objFreqIni = new TalviVel.GetIniFile(System.Windows.Forms.Application.StartupPath + "\\Frequency.ini");

            int iSatelliteCount;

            Microsoft.Win32.RegistryKey MyReg = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (MyReg == null)
            {
                objFreqIni.Dispose();
                return;
            }
            // The value "<device><tuner>SatelliteName<slot>" names the Frequency.ini section,
            // whose SCount key gives how many entries keyed "1".."n" follow.
            string SatelliteName = Convert.ToString(MyReg.GetValue("" + (SelectedDeviceIndex).ToString() + (SelectedTunerIndex).ToString() + "SatelliteName" + index.ToString()));

            iSatelliteCount = objFreqIni.GetIntValue(SatelliteName, "SCount", 0);
            for (int i = 1; i <= iSatelliteCount; i++)
            {
                string temp = objFreqIni.GetStrValue(SatelliteName, i.ToString(), "0");
                string[] DVBSParameter = temp.Split(',');
                // Each row is added exactly once, at the deepest level the entry reaches. Example:
                // slot 2 with "100,h,200" gives {2, 100, HORIZONTAL, 200, -1, -1, -1, -1}, because
                // polarity is upper-cased before matching. The first three fields are required,
                // since fewer makes the indexing throw.
                int[] SatelliteDataInfo = { -1, -1, -1, -1, -1, -1, -1, -1 };
                SatelliteDataInfo[0] = index;
                SatelliteDataInfo[1] = Convert.ToInt32(DVBSParameter[0]);
                //Polar
                if (DVBSParameter[1].ToUpper() == "H")
                    SatelliteDataInfo[2] = (int)KWPolarType.HORIZONTAL;
                else if (DVBSParameter[1].ToUpper() == "V")
                    SatelliteDataInfo[2] = (int)KWPolarType.VERTICAL;
                else if (DVBSParameter[1].ToUpper() == "L")
                    SatelliteDataInfo[2] = (int)KWPolarType.LEFT_CIRCULAR;
                else if (DVBSParameter[1].ToUpper() == "R")
                    SatelliteDataInfo[2] = (int)KWPolarType.RIGHT_CIRCULAR;
                else
                    SatelliteDataInfo[2] = -1;
                SatelliteDataInfo[3] = Convert.ToInt32(DVBSParameter[2]);
                // With four or more fields, field 3 is matched exactly as fraction digits: "34"
                // gives FEC_3_4, "511" gives FEC_5_11 and "910" gives FEC_9_10, while anything
                // else gives -1.
                if (DVBSParameter.Length < 4)
                {
                    iSfreqtable.Add(SatelliteDataInfo);
                }
                else
                {
                    //FECRate
                    if (DVBSParameter[3] == "12")
                        SatelliteDataInfo[4] = (int)TvFecRate.FEC_1_2;
                    else if (DVBSParameter[3] == "23")
                        SatelliteDataInfo[4] = (int)TvFecRate.FEC_2_3;
                    else if (DVBSParameter[3] == "34")
                        SatelliteDataInfo[4] = (int)TvFecRate.FEC_3_4;
                    else if (DVBSParameter[3] == "35")
                        SatelliteDataInfo[4] = (int)TvFecRate.FEC_3_5;
                    else if (DVBSParameter[3] == "45")
                        SatelliteDataInfo[4] = (int)TvFecRate.FEC_4_5;
                    else if (DVBSParameter[3] == "56")
                        SatelliteDataInfo[4] = (int)TvFecRate.FEC_5_6;
                    else if (DVBSParameter[3] == "511")
                        SatelliteDataInfo[4] = (int)TvFecRate.FEC_5_11;
                    else if (DVBSParameter[3] == "78")
                        SatelliteDataInfo[4] = (int)TvFecRate.FEC_7_8;
                    else if (DVBSParameter[3] == "14")
                        SatelliteDataInfo[4] = (int)TvFecRate.FEC_1_4;
                    else if (DVBSParameter[3] == "13")
                        SatelliteDataInfo[4] = (int)TvFecRate.FEC_1_3;
                    else if (DVBSParameter[3] == "25")
                        SatelliteDataInfo[4] = (int)TvFecRate.FEC_2_5;
                    else if (DVBSParameter[3] == "67")
                        SatelliteDataInfo[4] = (int)TvFecRate.FEC_6_7;
                    else if (DVBSParameter[3] == "89")
                        SatelliteDataInfo[4] = (int)TvFecRate.FEC_8_9;
                    else if (DVBSParameter[3] == "910")
                        SatelliteDataInfo[4] = (int)TvFecRate.FEC_9_10;
                    else
                        SatelliteDataInfo[4] = -1;

                    // Field 4 is upper-cased before matching, so "nbc_8psk" maps to DC_8PSK; any
                    // other name gives -1.
                    if (DVBSParameter.Length < 5)
                    {
                        iSfreqtable.Add(SatelliteDataInfo);
                    }
                    else
                    {
                        //Modulation
                        if (DVBSParameter[4].ToUpper() == "NBC_16APSK")
                            SatelliteDataInfo[5] = (int)TvModulation.DC_16APSK;
                        else if (DVBSParameter[4].ToUpper() == "NBC_QPSK")
                            SatelliteDataInfo[5] = (int)TvModulation.DC_QPSK;
                        else if (DVBSParameter[4].ToUpper() == "NBC_8PSK")
                            SatelliteDataInfo[5] = (int)TvModulation.DC_8PSK;
                        else
                            SatelliteDataInfo[5] = -1;

                        if (DVBSParameter.Length < 6)
                        {
                            iSfreqtable.Add(SatelliteDataInfo);
                        }
                        else
                        {
                            // Only the exact lowercase strings "p:off" and "p:on" map to the PLP
                            // values.
                            if (DVBSParameter[5] == "p:off")
                                SatelliteDataInfo[6] = (int)KWBoardcastType.TvPLPType_Off;
                            else if (DVBSParameter[5] == "p:on")
                                SatelliteDataInfo[6] = (int)KWBoardcastType.TvPLPType_OneOn;
                            else
                                SatelliteDataInfo[6] = -1;

                            if (DVBSParameter.Length < 7)
                            {
                                iSfreqtable.Add(SatelliteDataInfo);
                            }
                            else
                            {
                                // "r:20", "r:25" and "r:35" map to the matching roll-off values,
                                // and "r:x" maps to Auto; fields after the seventh are ignored.
                                if (DVBSParameter[6] == "r:20")
                                    SatelliteDataInfo[7] = (int)KWBoardcastType.TvRollOffType_20;
                                else if (DVBSParameter[6] == "r:25")
                                    SatelliteDataInfo[7] = (int)KWBoardcastType.TvRollOffType_25;
                                else if (DVBSParameter[6] == "r:35")
                                    SatelliteDataInfo[7] = (int)KWBoardcastType.TvRollOffType_35;
                                else if (DVBSParameter[6] == "r:x")
                                    SatelliteDataInfo[7] = (int)KWBoardcastType.TvRollOffType_Auto;
                                else
                                    SatelliteDataInfo[7] = -1;

                                iSfreqtable.Add(SatelliteDataInfo);
                            }
                        }
                    }
                }
            }

            objFreqIni.Dispose();
        }

        /// <summary>
        /// Returns true only when the code equals MainPanel.CountryCode.
        /// </summary>
        internal static bool CheckCountryCode(int Countrycode)
        {
            if (Countrycode == InitWindow.MainPanel.CountryCode)
            {
                return true;
            }
            return false;
        }

    }
}
