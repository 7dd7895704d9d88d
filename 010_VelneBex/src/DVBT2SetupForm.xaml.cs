/*
 * Lets the user edit, per frequency entry, the list of PLP IDs kept in Frequency.ini, using the
 * registry's DigitalType value as the section name. All of this happens only when the shared
 * multi-PLP flag is set. changeFreq is the central reload. It parses each "D<n>" entry into
 * iCHfreqtable and iDfreqtable, refills the frequency combo and a hosted WinForms grid of
 * frequency/bandwidth/PLP rows, and regenerates OnlyScanFrequency.ini from the entries that carry
 * PLP IDs. The add and delete handlers each rewrite Frequency.ini keys and then call changeFreq,
 * so the grid always reflects the file. The OnlyScan checkbox keeps the registry value and the
 * shared isOnlyScan flag in step.
 */
using TalviVelUtility;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Forms.Integration;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Drawing.Imaging;


namespace VelneBex
{
    /// <summary>
    /// DVBT2SetupForm.xaml 的互動邏輯
    /// </summary>
    public partial class DVBT2SetupForm : Window
    {
        /// <summary>
        /// The host wraps dgvChannel. It is placed in grChannelConfig only in multi-PLP mode.
        /// </summary>
        WindowsFormsHost host = new System.Windows.Forms.Integration.WindowsFormsHost();
        System.Windows.Forms.DataGridView dgvChannel = new System.Windows.Forms.DataGridView();

        private System.Windows.Forms.DataGridViewTextBoxColumn FreqCol;
        private System.Windows.Forms.DataGridViewTextBoxColumn BandwidthCol;
        private System.Windows.Forms.DataGridViewTextBoxColumn ServiceIDCol;

        /// <summary>
        /// One array per entry; index i belongs to key "D(i+1)". Element 0 is shown as the
        /// frequency in Hz, element 1 as the bandwidth, and elements 2 onward are PLP IDs.
        /// </summary>
        public int[][] iDfreqtable;
        /// <summary>
        /// The first comma field of each entry, kept as text and written back unchanged on delete.
        /// </summary>
        public string[] iCHfreqtable;
        public string DigitalType;

        System.Windows.Forms.NumericUpDown nudFreq = new System.Windows.Forms.NumericUpDown();
        System.Windows.Forms.NumericUpDown nudNum = new System.Windows.Forms.NumericUpDown();
        System.Windows.Forms.NumericUpDown nudBand = new System.Windows.Forms.NumericUpDown();

        public DVBT2SetupForm()
        {
            InitializeComponent();
            // Outside multi-PLP mode nothing is built or wired and FreqCol stays null, which
            // ResetLanguage checks.
            if (VelneBex.InitWindow.MainPanel.isMultiPLP == true)
            {
                this.FreqCol = new System.Windows.Forms.DataGridViewTextBoxColumn();
                this.BandwidthCol = new System.Windows.Forms.DataGridViewTextBoxColumn();
                this.ServiceIDCol = new System.Windows.Forms.DataGridViewTextBoxColumn();


                // FreqCol
                this.FreqCol.HeaderText = Utility.GetLanuageString("Frequency", "Frequency") + "(Hz)";
                this.FreqCol.Name = "FreqCol";
                this.FreqCol.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
                this.FreqCol.Width = 240;
                // BandwidthCol
                this.BandwidthCol.HeaderText = Utility.GetLanuageString("Bandwidth", "Bandwidth");
                this.BandwidthCol.Name = "BandwidthCol";
                this.BandwidthCol.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
                this.BandwidthCol.Width = 110;
                // ServiceIDCol
                this.ServiceIDCol.HeaderText = Utility.GetLanuageString("PLPID", "PLP ID");
                this.ServiceIDCol.Name = "ServiceIDCol";
                this.ServiceIDCol.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;

                this.dgvChannel.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
                this.dgvChannel.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
                    this.FreqCol,
                    this.BandwidthCol,
                    this.ServiceIDCol});
                this.dgvChannel.Dock = System.Windows.Forms.DockStyle.None;
                this.dgvChannel.MultiSelect = false;
                this.dgvChannel.Name = "Channel Config";
                this.dgvChannel.ShowCellErrors = false;
                this.dgvChannel.ShowRowErrors = false;
                this.dgvChannel.TabIndex = 3;
                this.dgvChannel.AlternatingRowsDefaultCellStyle.BackColor = System.Drawing.Color.LightGoldenrodYellow;
                // Rows come only from changeFreq, never from direct user entry.
                this.dgvChannel.AllowUserToAddRows = false;
                this.dgvChannel.RowHeadersVisible = true;

                host.Child = dgvChannel;
                grChannelConfig.Children.Add(host);

                // Handlers are attached in code, so the buttons and checkbox respond only in
                // multi-PLP mode.
                btnAddFreq.Click += new RoutedEventHandler(btnAddFreq_Click);
                btnDelFreq.Click += new RoutedEventHandler(btnDelFreq_Click);
                cbOnlyScan.Checked += new RoutedEventHandler(cbOnlyScan_Checked);
                cbOnlyScan.Unchecked += new RoutedEventHandler(cbOnlyScan_Unchecked);
                lbFreq.Content = Utility.GetLanuageString("Frequency", "Frequency") + "(Hz)";
                lbPlpID.Content = Utility.GetLanuageString("PLPID", "PLP ID");
                btnAddFreq.Content = Utility.GetLanuageString("Add", "Add");
                btnDelFreq.Content = Utility.GetLanuageString("Delete", "Delete");

                Microsoft.Win32.RegistryKey regUser = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                if (regUser != null)
                {
                    // Setting IsChecked to true after the handler is attached raises
                    // cbOnlyScan_Checked, which writes the same true back to the registry.
                    cbOnlyScan.IsChecked = Convert.ToBoolean(regUser.GetValue("OnlyScan", false));
                    InitWindow.MainPanel.isOnlyScan = Convert.ToBoolean(regUser.GetValue("OnlyScan", false));
                }
                cbPLP.Items.Clear();
                // Offers PLP IDs 0 through 255, with 0 selected.
                for (int i = 0; i < 256; i++)
                {
                    cbPLP.Items.Add(i.ToString());
                }
                cbPLP.SelectedIndex = 0;
                // 沒有 channel config file, 拿出root裡的file copy一份過去
                if (System.IO.File.Exists(InitWindow.SettingFolder + "Frequency.ini") == false)
                {
                    // A template Frequency.ini from the startup folder is copied only when the
                    // settings copy is missing, so an edited file is never overwritten.
                    if (System.IO.File.Exists(System.Windows.Forms.Application.StartupPath + "\\Frequency.ini") == true)
                    {
                        System.IO.File.Copy(System.Windows.Forms.Application.StartupPath + "\\Frequency.ini", InitWindow.SettingFolder + "Frequency.ini");
                    }
                }
                ResetLanguage();
                changeFreq();
                // At construction the combo had no selection for changeFreq to restore, so the
                // first entry is selected here.
                cbFrequency.SelectedIndex = 0;
            }
        }

        private void cbOnlyScan_Unchecked(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.RegistryKey regUser = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (regUser != null)
            {
                regUser.SetValue("OnlyScan", false);
            }
            InitWindow.MainPanel.isOnlyScan = false;
        }

        private void cbOnlyScan_Checked(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.RegistryKey regUser = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (regUser != null)
            {
                regUser.SetValue("OnlyScan", true);
            }
            InitWindow.MainPanel.isOnlyScan = true;
        }
        public void ResetLanguage()
        {
            lbFreq.Content = Utility.GetLanuageString("Frequency", "Frequency") + "(Hz)";
            lbPlpID.Content = Utility.GetLanuageString("PLPID", "PLP ID");
            btnAddFreq.Content = Utility.GetLanuageString("Add", "Add");
            btnDelFreq.Content = Utility.GetLanuageString("Delete", "Delete");
            if (FreqCol != null)
            {
                FreqCol.HeaderText = Utility.GetLanuageString("Frequency", "Frequency") + "(Hz)";
                BandwidthCol.HeaderText = Utility.GetLanuageString("Bandwidth", "Bandwidth");
                ServiceIDCol.HeaderText = Utility.GetLanuageString("PLPID", "PLP ID");
            }
        }

        public void changeFreq()
        {
            Microsoft.Win32.RegistryKey regUser = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            // Saved before Items.Clear, which drops the selection, so it can be restored at the
            // end.
            int selected = cbFrequency.SelectedIndex;
            dgvChannel.Rows.Clear();
            cbFrequency.Items.Clear();
            if (regUser != null)
            {
                // Defaults to the "DVBT_8M" section when the registry has no DigitalType.
                DigitalType = Convert.ToString(regUser.GetValue("DigitalType", "DVBT_8M"));
                TalviVel.GetIniFile getIniFrequency = new TalviVel.GetIniFile(InitWindow.SettingFolder + "Frequency.ini");
                TalviVel.SetInifile setOnlyScanIni = new TalviVel.SetInifile(InitWindow.SettingFolder + "OnlyScanFrequency.ini");
                // A missing DCount gives 0, leaving both tables, the combo and the grid empty.
                Int32 iCount = getIniFrequency.GetIntValue(DigitalType, "DCount", 0);
                iDfreqtable = new Int32[iCount][];
                iCHfreqtable = new String[iCount];
                int index = 0;
                for (int i = 1; i <= iCount; i++)
                {
                    // Example: "CH1,474000000,8,0,1" gives iCHfreqtable[0]="CH1",
                    // iDfreqtable[0]={474000000,8,0,1} and combo text "474000000Hz , 8M". Each
                    // entry must hold at least a frequency and a bandwidth after its first field.
                    string s = getIniFrequency.GetStrValue(DigitalType, "D" + i.ToString(), "0");
                    string[] s2 = s.Split(',');
                    iCHfreqtable[i - 1] = s2[0];
                    iDfreqtable[i - 1] = new Int32[s2.Length - 1];
                    for (int j = 1; j <= s2.Length - 1; j++)
                        iDfreqtable[i - 1][j - 1] = Convert.ToInt32(s2[j]);
                    string sBand;
                    sBand = iDfreqtable[i - 1][0].ToString() + "Hz , " + iDfreqtable[i - 1][1].ToString() + "M";
                    cbFrequency.Items.Add(sBand);
                    // 處理 only scan file
                    if (s2.Length > 3)
                    {
                        index++;
                        // Only-scan keys are renumbered consecutively over the entries that have
                        // PLP IDs, and their first field becomes "CH<index>", not the original
                        // first field.
                        string lpKeyName = "D" + index.ToString();
                        string lpString = "CH" + index.ToString() + "," + s2[1].ToString() + "," + s2[2].ToString();
                        for (int j = 3; j < s2.Length; j++)
                        {
                            // Inserting at row 0 puts each new row on top, so the grid lists rows
                            // in reverse file order; "0,1" shows PLP 1 above PLP 0.
                            dgvChannel.Rows.Insert(0,
                               s2[1].ToString(),
                               s2[2].ToString(),
                               s2[j].ToString()
                            );
                            lpString = lpString + "," + s2[j];
                        }
                        setOnlyScanIni.SetStrValue(DigitalType, lpKeyName, lpString);
                    }
                }
                // DCount is written only when some entry had PLP IDs; otherwise any existing
                // only-scan file is deleted.
                if (index > 0)
                {
                    setOnlyScanIni.SetStrValue(DigitalType, "DCount", index.ToString());
                }
                else if (System.IO.File.Exists(InitWindow.SettingFolder + "OnlyScanFrequency.ini") == true)
                {
                    System.IO.File.Delete(InitWindow.SettingFolder + "OnlyScanFrequency.ini");
                }
                setOnlyScanIni.UpdateFile();
                setOnlyScanIni.Dispose();
                getIniFrequency.Dispose();
                // The old selection is restored only if that index still exists after the reload.
                if (selected >= 0 && selected < cbFrequency.Items.Count)
                {
                    cbFrequency.SelectedIndex = selected;
                }
            }
        }
        private void btnAddFreq_Click(object sender, RoutedEventArgs e)
        {
            TalviVel.GetIniFile getFrequency = new TalviVel.GetIniFile(InitWindow.SettingFolder + "Frequency.ini");
            TalviVel.SetInifile setIniFrequency = new TalviVel.SetInifile(InitWindow.SettingFolder + "Frequency.ini");
            // Key "D(SelectedIndex+1)" relies on combo order matching D1..Dn. A missing key reads
            // as "0", which becomes "0,<plp>".
            string str = getFrequency.GetStrValue(DigitalType, "D" + (cbFrequency.SelectedIndex + 1).ToString(), "0");
            // The selected PLP is appended without looking at existing IDs, so adding an ID that
            // is already listed stores it twice.
            str = str + "," + cbPLP.SelectedItem.ToString();
            string keyName = "D" + (cbFrequency.SelectedIndex + 1).ToString();
            setIniFrequency.SetStrValue(DigitalType, keyName, str);
            setIniFrequency.UpdateFile();
            setIniFrequency.Dispose();
            getFrequency.Dispose();
            changeFreq();
        }

        private void btnDelFreq_Click(object sender, RoutedEventArgs e)
        {
            if (dgvChannel.CurrentRow == null)
            {
                return;
            }
            // Every entry whose frequency equals the current row's frequency cell is rewritten,
            // not only the first match.
            for (int i = 0; i < iDfreqtable.Length; i++)
            {
                if (iDfreqtable[i][0] == Convert.ToInt32(dgvChannel.Rows[dgvChannel.CurrentRow.Index].Cells[0].Value))
                {
                    TalviVel.SetInifile setIniFrequency = new TalviVel.SetInifile(InitWindow.SettingFolder + "Frequency.ini");
                    // The first field, frequency and bandwidth are always kept. Comparison starts
                    // at element 2, so only PLP IDs can be dropped.
                    string str = iCHfreqtable[i] + "," + iDfreqtable[i][0].ToString() + "," + iDfreqtable[i][1];
                    for (int j = 2; j < iDfreqtable[i].Length; j++)
                    {
                        // Every occurrence of the row's PLP ID is removed. Example:
                        // {474000000,8,0,1,1}, deleting PLP 1, gives "CH1,474000000,8,0".
                        if (iDfreqtable[i][j] != Convert.ToInt32(dgvChannel.Rows[dgvChannel.CurrentRow.Index].Cells[2].Value))
                        {
                            str = str + "," + iDfreqtable[i][j].ToString();
                        }
                    }
                    string keyName = "D" + (i + 1).ToString();
                    setIniFrequency.SetStrValue(DigitalType, keyName, str);
                    setIniFrequency.UpdateFile();
                    setIniFrequency.Dispose();
                }
            }
            // Reloads so the grid, the tables and the only-scan file reflect the rewritten
            // entries.
            changeFreq();
        }
    }
}
