/*
 * Provides a WPF window for editing a tuner's saved channel table and its channel-preview and
 * video-standard settings. The table is a hosted WinForms grid. The UI reads which tuner has focus
 * from InitWindow.MainPanel. It loads that tuner's channel file into a typed array, fills the grid
 * from it, and writes the edited grid back to both the file and the tuner's in-memory list.
 * Numeric cells are edited through NumericUpDown overlays placed over the cell. Reordering swaps
 * two entries by reloading the file. Preview, video-standard and list-display choices are stored
 * under the registry key InitWindow.RegKey, and standard changes are pushed straight to the active
 * input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.IO;
using System.Windows.Controls.Primitives;
using Microsoft.Win32;
using System.Text.RegularExpressions;

using WForm = System.Windows.Forms;
using DataGridViewAutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode;
using WFormsHost = System.Windows.Forms.Integration.WindowsFormsHost;
using WFormsKeys = System.Windows.Forms.Keys;
using DGVEvent = System.Windows.Forms.DataGridView;
using DGViewCheckBoxCol = System.Windows.Forms.DataGridViewCheckBoxColumn;
using DGViewComboBoxCol = System.Windows.Forms.DataGridViewComboBoxColumn;
using DGViewImgCol = System.Windows.Forms.DataGridViewImageColumn;
using DGViewTextBoxCol = System.Windows.Forms.DataGridViewTextBoxColumn;

namespace VelneBex
{
    /// <summary>
    /// ChannelPreviewSetupForm.xaml 的互動邏輯
    /// </summary>
   
    public partial class ChannelPreviewSetupForm : Window
    {
        /// <summary>
        /// Grid columns, built in LoadlChannelUI. Their order in the AddRange call fixes their
        /// indices, so IndexCol is column 0, FreqCol is column 6 and BandwidthCol is column 9.
        /// CellBeginEdit depends on those three indices. The load and save code looks columns up by
        /// their Name strings instead.
        /// </summary>
        private DGViewTextBoxCol IndexCol;
        private DGViewCheckBoxCol LockCol;
        private DGViewCheckBoxCol ScrambleColCol;
        private DGViewCheckBoxCol FavoCol;
        private DGViewCheckBoxCol ParentCol;
        private DGViewTextBoxCol ChNameCol;
        private DGViewTextBoxCol FreqCol;
        private DGViewTextBoxCol PIDCol;
        private DGViewTextBoxCol VIDCol;
        private DGViewTextBoxCol BandwidthCol;
        private DGViewTextBoxCol ProviderCol;
        /// <summary>
        /// Combo-box columns whose choices come from the hidden comboBox2 and comboBox3 lists.
        /// Analog loads store strings from getStandardtoString and getAudioModetoString in these
        /// cells. Analog saves turn them back into numeric IDs.
        /// </summary>
        private DGViewComboBoxCol StandCol;
        private DGViewComboBoxCol AudioCol;
        private DGViewTextBoxCol AIDCol;
        private DGViewTextBoxCol ServiceIDCol;
        /// <summary>
        /// Wraps the WinForms grid so it can sit inside the WPF grChannelConfig panel. The other
        /// three hosts do the same for the numeric editors.
        /// </summary>
        private WFormsHost host = new WFormsHost();
        private DGVEvent dgvChannel = new DGVEvent();
        /// <summary>
        /// Overlay editors for the number, frequency and bandwidth cells. Each is shown over the
        /// cell being edited and hidden again on Enter, Escape or loss of focus.
        /// </summary>
        private WForm.NumericUpDown nudFreq = new WForm.NumericUpDown();
        private WForm.NumericUpDown nudNum = new WForm.NumericUpDown();
        private WForm.NumericUpDown nudBand = new WForm.NumericUpDown();
        private WFormsHost hostFreq = new WFormsHost();
        private WFormsHost hostNum = new WFormsHost();
        private WFormsHost hostBand = new WFormsHost();
        /// <summary>
        /// Hidden combo boxes that are never shown. Their Items collections act as the DataSource
        /// lists for the standard and audio columns.
        /// </summary>
        private WForm.ComboBox comboBox2;
        private WForm.ComboBox comboBox3;
        /// <summary>
        /// Grid coordinates of the cell that the visible overlay editor will write back to. They
        /// stay at -1 until the first overlay edit begins.
        /// </summary>
        private int ColumnIndex = -1, RowIndex = -1;
        /// <summary>
        /// Set by any cell edit, New or Delete, and cleared by a save. The exit button checks it to
        /// decide whether to offer saving.
        /// </summary>
        private bool isEdit;
        /// <summary>
        /// When true, the next Load call swaps the entries at oldChannelIndex and newChannelIndex
        /// before filling the grid. Reorder sets it before the load and clears it after.
        /// </summary>
        private bool isReorder;
        /// <summary>
        /// Zero-based positions to swap, derived from the one-based channel numbers given to
        /// Reorder.
        /// </summary>
        private int oldChannelIndex;
        private int newChannelIndex;
        /// <summary>
        /// Working copies of the channel table, one array per kind of tuner. The DVB-T and DVB-C
        /// code paths both use dchannelinfo. Each array is rebuilt by its Load method and resized
        /// by its Save method when the grid's row count differs.
        /// </summary>
        private ChannelConfig.DVBTCHInfo[] dchannelinfo;
        private ChannelConfig.AnalogCHInfo[] achannelinfo;
        private ChannelConfig.FMInfo[] fchannelinfo;
        private ChannelConfig.ATSCCHInfo[] tchannelinfo;
        private ChannelConfig.DVBSCHInfo[] schannelinfo;
        /// <summary>
        /// Reader and writer for channel files. Every Load that finds its file replaces it. A Save
        /// replaces it with one built from an empty string when the target file does not exist yet.
        /// </summary>
        private ChannelConfig.chConfig ChannelConfig;

        /// <summary>
        /// The constructor builds the grid before it reads the registry. It calls ResetLanguage
        /// while the columns are still null, so only the WPF labels are translated at this point.
        /// The column headers get the text set in LoadlChannelUI.
        /// </summary>
        public ChannelPreviewSetupForm()
        {
            this.InitializeComponent();
            ResetLanguage();
            // Setting the owner through the interop helper ties this WPF window to the main
            // panel's native handle, so the window follows that owner.
            System.Windows.Interop.WindowInteropHelper helper = new System.Windows.Interop.WindowInteropHelper(this); // the code is instead of this.Owner
            helper.Owner = InitWindow.MainPanel.Handle;
            this.MouseDown += new System.Windows.Input.MouseButtonEventHandler(ChannelPreviewSetupForm_MouseDown);
            this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(ChannelPreviewSetupForm_IsVisibleChanged);

            // These handlers are attached before the registry values are applied below. When the
            // constructor sets a SelectedIndex and the value changes, the matching handler fires.
            // It writes the value back to the registry and, where it applies, pushes the standard
            // to the active input.
            cbBlockType.SelectionChanged += new SelectionChangedEventHandler(cbBlockType_SelectionChanged);
            cbCPInterval.SelectionChanged += new SelectionChangedEventHandler(cbCPInterval_SelectionChanged);
            this.btImport.Click += new RoutedEventHandler(btImport_Click);
            this.btExport.Click += new RoutedEventHandler(btExport_Click);
            this.btSaveChange.Click += new RoutedEventHandler(btSaveChange_Click);
            this.btExit.Click += new RoutedEventHandler(btExit_Click);
            this.dgvChannel.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(dgvChannel_CellBeginEdit);
            this.dgvChannel.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(dgvChannel_CellEndEdit);
            cbChannelGroup.SelectionChanged += new SelectionChangedEventHandler(cbChannelGroup_SelectionChanged);
            grBase.IsVisibleChanged += new DependencyPropertyChangedEventHandler(grBase_IsVisibleChanged);
            cbSVideoStandard.SelectionChanged += new SelectionChangedEventHandler(cbSVideoStandard_SelectionChanged);
            cbCompositeStandard.SelectionChanged += new SelectionChangedEventHandler(cbCompositeStandard_SelectionChanged);
            cbYpbprStandard.SelectionChanged += new SelectionChangedEventHandler(cbYpbprStandard_SelectionChanged);
            cbxShowChList.Click += new RoutedEventHandler(cbxShowChList_Click);

            // The empty path is not used by LoadlChannelUI. The call only builds the columns and
            // overlay editors and hosts them in the window.
            LoadlChannelUI(string.Empty);

            // The key is opened writable. If it does not exist, OpenSubKey returns null and the
            // combo boxes keep their current selections.
            RegistryKey myKey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (myKey != null)
            {
                // Registry values are stored as selection indices, with 0 as the default when a
                // value is missing. The same three standards are also copied into MainPanel so the
                // playback side uses them.
                cbCPInterval.SelectedIndex = Convert.ToInt32(myKey.GetValue("ChannelPreview Interval", 0));
                cbSVideoStandard.SelectedIndex = Convert.ToInt32(myKey.GetValue("SVideoStandard", 0));
                InitWindow.MainPanel.SVideoStandard = cbSVideoStandard.SelectedIndex;
                cbCompositeStandard.SelectedIndex = Convert.ToInt32(myKey.GetValue("CompositeStandard", 0));
                InitWindow.MainPanel.CompositeStandard = cbCompositeStandard.SelectedIndex;
                cbYpbprStandard.SelectedIndex = Convert.ToInt32(myKey.GetValue("YpbprStandard", 0));
                InitWindow.MainPanel.YpbprStandard = cbYpbprStandard.SelectedIndex;
                cbxShowChList.IsChecked = Convert.ToBoolean(myKey.GetValue("ShowChList", false));
            }

            // In OEM mode, the exit button, the show-list checkbox, the three standard pickers and
            // the preview format and interval controls are hidden. The channel group row and the
            // grid are then moved up into the freed space.
            if (InitWindow.MainPanel.isOEM)
            {
                btExit.Visibility = Visibility.Hidden;
                cbxShowChList.Visibility = Visibility.Hidden;
                lbCompositeStandard.Visibility = Visibility.Hidden;
                cbCompositeStandard.Visibility = Visibility.Hidden;
                lbYpbprStandard.Visibility = Visibility.Hidden;
                cbYpbprStandard.Visibility = Visibility.Hidden;
                lbSVideoStandard.Visibility = Visibility.Hidden;
                cbSVideoStandard.Visibility = Visibility.Hidden;

                lbCPFormat.Visibility = Visibility.Hidden;
                cbBlockType.Visibility = Visibility.Hidden;
                cbCPInterval.Visibility = Visibility.Hidden;
                lbCPInterval.Visibility = Visibility.Hidden;
                lbSec.Visibility = Visibility.Hidden;
                // Moves the group label up by 100. The combo box is placed 150 to the right and 5
                // above the label's new top. For example, a label top of 200 puts both at about
                // 100, with the combo box at 95.
                lbChannelGroup.Margin = new Thickness(lbChannelGroup.Margin.Left, lbChannelGroup.Margin.Top - 100, lbChannelGroup.Margin.Right, lbChannelGroup.Margin.Bottom);
                cbChannelGroup.Margin = new Thickness(cbChannelGroup.Margin.Left + 150, lbChannelGroup.Margin.Top - 5, cbChannelGroup.Margin.Right, cbChannelGroup.Margin.Bottom);
                grChannelConfig.Margin = new Thickness(grChannelConfig.Margin.Left, grChannelConfig.Margin.Top - 150, grChannelConfig.Margin.Right, grChannelConfig.Margin.Bottom);
                // The grid panel is moved up by 150 and given a fixed height of 355 for the OEM
                // layout.
                grChannelConfig.Height = 355;
            }

            ChangeFontSize();
        }

        /// <summary>
        /// Applies fixed font sizes to this window's controls: 14 for the labels and the checkbox,
        /// 12 for the buttons and combo boxes.
        /// </summary>
        private void ChangeFontSize()
        {
            lbCPFormat.FontSize = 14;
            cbBlockType.FontSize = 12;
            lbCPInterval.FontSize = 14;
            lbSec.FontSize = 12;
            btSaveChange.FontSize = 12;
            btImport.FontSize = 12;
            btExport.FontSize = 12;
            btExit.FontSize = 12;
            lbSVideoStandard.FontSize = 14;
            cbSVideoStandard.FontSize = 12;
            lbCompositeStandard.FontSize = 14;
            cbCompositeStandard.FontSize = 12;
            lbYpbprStandard.FontSize = 14;
            cbYpbprStandard.FontSize = 12;
            btDelete.FontSize = 12;
            lbChannelGroup.FontSize = 14;
            cbChannelGroup.FontSize = 12;
            btNew.FontSize = 12;
            cbxShowChList.FontSize = 14;
        }

        /// <summary>
        /// Stores the checkbox state as a boolean in the registry and copies it to
        /// MainPanel.ShowChList. When the key is missing, neither happens.
        /// </summary>
        private void cbxShowChList_Click(object sender, RoutedEventArgs e)
        {
            RegistryKey myKey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (myKey != null)
            {
                // IsChecked is a nullable bool, so only an explicit true counts. An unset state is
                // stored as false.
                Boolean b = false;
                if (cbxShowChList.IsChecked == true)
                {
                    b = true;
                }
                myKey.SetValue("ShowChList", b);
                InitWindow.MainPanel.ShowChList = b; 
            }
        }

        /// <summary>
        /// Runs each time the base panel is shown. It resets the grid state, reloads the saved
        /// settings, and loads the channel table of the tuner that has focus. Only the first tuner
        /// kind whose focus id is not -1 is used, checked in this order: analog, FM, DVB-T, ATSC,
        /// DVB-C, DVB-S, capture. For that kind, it shows or hides the controls and selects the row
        /// of the channel that is playing.
        /// </summary>
        private void grBase_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (grBase.IsVisible)
            {
                // Choosing index 0 fires cbChannelGroup_SelectionChanged. That makes every current
                // row visible and stores 0 as the channel group, so the panel always opens on the
                // full list.
                cbChannelGroup.SelectedIndex = 0;
                btDelete.IsEnabled = true;
                btNew.IsEnabled = true;
                // A freshly shown panel counts as unedited until the user changes something.
                isEdit = false;
                RegistryKey myKey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                if (myKey != null)
                {
                    cbCPInterval.SelectedIndex = Convert.ToInt32(myKey.GetValue("ChannelPreview Interval", 0));
                    cbSVideoStandard.SelectedIndex = Convert.ToInt32(myKey.GetValue("SVideoStandard",0));
                    InitWindow.MainPanel.SVideoStandard = cbSVideoStandard.SelectedIndex;
                    cbCompositeStandard.SelectedIndex = Convert.ToInt32(myKey.GetValue("CompositeStandard", 0));
                    InitWindow.MainPanel.CompositeStandard = cbCompositeStandard.SelectedIndex;
                    cbYpbprStandard.SelectedIndex = Convert.ToInt32(myKey.GetValue("YpbprStandard", 0));
                    InitWindow.MainPanel.YpbprStandard = cbYpbprStandard.SelectedIndex;
                    cbxShowChList.IsChecked = Convert.ToBoolean(myKey.GetValue("ShowChList", false));
                }
                // Everything below needs a focused device, because each branch indexes DeviceNow
                // and DevInformation by FocusDeviceID.
                if (InitWindow.MainPanel.FocusDeviceID != -1)
                {
                    if (InitWindow.MainPanel.FocusAtunerID != -1)
                    {
                        // For analog tuners the controls are only shown when the channel file
                        // exists. LoadAnalogChannel returns false otherwise, and the method then
                        // ends with the controls left as they were.
                        if (LoadAnalogChannel(string.Empty, string.Empty))
                        {
                            if (!InitWindow.MainPanel.isOEM)
                            {
                                lbCPFormat.Visibility = Visibility.Visible;
                                cbBlockType.Visibility = Visibility.Visible;
                                lbCPInterval.Visibility = Visibility.Visible;
                                cbCPInterval.Visibility = Visibility.Visible;
                            }
                            lbChannelGroup.Visibility = Visibility.Visible;
                            cbChannelGroup.Visibility = Visibility.Visible;
                            grChannelConfig.Visibility = Visibility.Visible; //enable dgvChannel
                            btDelete.Visibility = Visibility.Visible;
                            btNew.Visibility = Visibility.Visible;
                            btImport.Visibility = Visibility.Visible;
                            btExport.Visibility = Visibility.Visible;
                            btSaveChange.Visibility = Visibility.Visible;
                            // Each video-standard picker is shown only when the focused analog
                            // tuner reports that input (Composite, SVideo or Ypbpr) in
                            // DevInformation.
                            if (!InitWindow.MainPanel.isOEM)
                            {
                                if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].AnalogInfo[InitWindow.MainPanel.FocusAtunerID].Composite)
                                {
                                    lbCompositeStandard.Visibility = Visibility.Visible;
                                    cbCompositeStandard.Visibility = Visibility.Visible;

                                }
                                else
                                {
                                    lbCompositeStandard.Visibility = Visibility.Hidden;
                                    cbCompositeStandard.Visibility = Visibility.Hidden;
                                }
                                if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].AnalogInfo[InitWindow.MainPanel.FocusAtunerID].SVideo)
                                {
                                    lbSVideoStandard.Visibility = Visibility.Visible;
                                    cbSVideoStandard.Visibility = Visibility.Visible;

                                }
                                else
                                {
                                    lbSVideoStandard.Visibility = Visibility.Hidden;
                                    cbSVideoStandard.Visibility = Visibility.Hidden;
                                }
                                if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].AnalogInfo[InitWindow.MainPanel.FocusAtunerID].Ypbpr)
                                {
                                    lbYpbprStandard.Visibility = Visibility.Visible;
                                    cbYpbprStandard.Visibility = Visibility.Visible;

                                }
                                else
                                {
                                    lbYpbprStandard.Visibility = Visibility.Hidden;
                                    cbYpbprStandard.Visibility = Visibility.Hidden;
                                }
                            }
                            // maxcount is the number of channels the tuner holds in memory, and
                            // channelnow is the zero-based index of the channel playing. When no
                            // channel is playing, channelnow is -1 and the selection is skipped.
                            int maxcount = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].aInfo.Length;
                            int channelnow = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].ChannelNow;
                            if (maxcount > 0 && channelnow != -1)
                            {
                                // Caps the number editor at the channel count, so renumbering only
                                // accepts 1 to count. For example, a list of 12 allows numbers 1
                                // to 12.
                                nudNum.Maximum = maxcount;   // Set Max Value     
                                // Scrolls the grid so the playing channel's row is the first one
                                // shown, then highlights it.
                                dgvChannel.FirstDisplayedScrollingRowIndex = channelnow;
                                dgvChannel.Rows[channelnow].Selected = true; // Highlight selected row                 
                            }
                            // The analog branch returns here, after a successful load. The other
                            // tuner kinds fall through to the end of the method.
                            return;
                        }
                    }
                    else if (InitWindow.MainPanel.FocusFtunerID != -1)
                    {
                        // FM tables have no preview format, interval or video standards, so those
                        // controls are hidden. The grid and the editing buttons are shown.
                        LoadFMChannel(string.Empty, string.Empty);
                        lbCPFormat.Visibility = Visibility.Hidden;
                        cbBlockType.Visibility = Visibility.Hidden;
                        lbCPInterval.Visibility = Visibility.Hidden;
                        cbCPInterval.Visibility = Visibility.Hidden;
                        lbSec.Visibility = Visibility.Hidden;
                        lbChannelGroup.Visibility = Visibility.Visible;
                        cbChannelGroup.Visibility = Visibility.Visible;
                        grChannelConfig.Visibility = Visibility.Visible; //enable dgvChannel
                        btDelete.Visibility = Visibility.Visible;
                        btNew.Visibility = Visibility.Visible;
                        btImport.Visibility = Visibility.Visible;
                        btExport.Visibility = Visibility.Visible;
                        btSaveChange.Visibility = Visibility.Visible;
                        lbSVideoStandard.Visibility = Visibility.Hidden;
                        cbSVideoStandard.Visibility = Visibility.Hidden;
                        lbCompositeStandard.Visibility = Visibility.Hidden;
                        cbCompositeStandard.Visibility = Visibility.Hidden;
                        lbYpbprStandard.Visibility = Visibility.Hidden;
                        cbYpbprStandard.Visibility = Visibility.Hidden;
                        int maxcount = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].fInfo.Length;
                        int channelnow = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].ChannelNow;
                        if (maxcount > 0 && channelnow != -1)
                        {
                            nudNum.Maximum = maxcount;   // Set Max Value     
                            dgvChannel.FirstDisplayedScrollingRowIndex = channelnow;
                            dgvChannel.Rows[channelnow].Selected = true; // Highlight selected row                 
                        }
                    }
                    else if (InitWindow.MainPanel.FocusDtunerID != -1)
                    {
                        // DVB-T shows the preview format and interval outside OEM mode. The analog
                        // video-standard pickers are always hidden for it.
                        LoadDigitalChannel(string.Empty, string.Empty);
                        if (!InitWindow.MainPanel.isOEM)
                        {
                            lbCPFormat.Visibility = Visibility.Visible;
                            cbBlockType.Visibility = Visibility.Visible;
                            lbCPInterval.Visibility = Visibility.Visible;
                            cbCPInterval.Visibility = Visibility.Visible;
                            lbSec.Visibility = Visibility.Visible;
                        }
                        lbChannelGroup.Visibility = Visibility.Visible;
                        cbChannelGroup.Visibility = Visibility.Visible;
                        grChannelConfig.Visibility = Visibility.Visible; //enable dgvChannel
                        btDelete.Visibility = Visibility.Visible;
                        btNew.Visibility = Visibility.Visible;
                        btImport.Visibility = Visibility.Visible;
                        btExport.Visibility = Visibility.Visible;
                        btSaveChange.Visibility = Visibility.Visible;
                        lbSVideoStandard.Visibility = Visibility.Hidden;
                        cbSVideoStandard.Visibility = Visibility.Hidden;
                        lbCompositeStandard.Visibility = Visibility.Hidden;
                        cbCompositeStandard.Visibility = Visibility.Hidden;
                        lbYpbprStandard.Visibility = Visibility.Hidden;
                        cbYpbprStandard.Visibility = Visibility.Hidden;
                        int maxcount = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].dInfo.Length;
                        int channelnow = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].ChannelNow;
                        if (maxcount > 0 && channelnow != -1)
                        {
                            nudNum.Maximum = (decimal)maxcount;   // Set Max Value     
                            dgvChannel.FirstDisplayedScrollingRowIndex = channelnow;
                            dgvChannel.Rows[channelnow].Selected = true; // Highlight selected row                 
                        }
                    }
                    else if (InitWindow.MainPanel.FocusTtunerID != -1)
                    {
                        // The ATSC branch uses the same layout as the DVB-T branch, but reads its
                        // count and playing channel from ATSCForm.
                        LoadATSCChannel(string.Empty, string.Empty);
                        if (!InitWindow.MainPanel.isOEM)
                        {
                            lbCPFormat.Visibility = Visibility.Visible;
                            cbBlockType.Visibility = Visibility.Visible;
                            lbCPInterval.Visibility = Visibility.Visible;
                            cbCPInterval.Visibility = Visibility.Visible;
                            lbSec.Visibility = Visibility.Visible;
                        }
                        lbChannelGroup.Visibility = Visibility.Visible;
                        cbChannelGroup.Visibility = Visibility.Visible;
                        grChannelConfig.Visibility = Visibility.Visible; //enable dgvChannel
                        btDelete.Visibility = Visibility.Visible;
                        btNew.Visibility = Visibility.Visible;
                        btImport.Visibility = Visibility.Visible;
                        btExport.Visibility = Visibility.Visible;
                        btSaveChange.Visibility = Visibility.Visible;
                        lbSVideoStandard.Visibility = Visibility.Hidden;
                        cbSVideoStandard.Visibility = Visibility.Hidden;
                        lbCompositeStandard.Visibility = Visibility.Hidden;
                        cbCompositeStandard.Visibility = Visibility.Hidden;
                        lbYpbprStandard.Visibility = Visibility.Hidden;
                        cbYpbprStandard.Visibility = Visibility.Hidden;
                        int maxcount = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].tInfo.Length;
                        int channelnow = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].ChannelNow;
                        if (maxcount > 0 && channelnow != -1)
                        {
                            nudNum.Maximum = maxcount;   // Set Max Value     
                            dgvChannel.FirstDisplayedScrollingRowIndex = channelnow;
                            dgvChannel.Rows[channelnow].Selected = true; // Highlight selected row                 
                        }
                    }
                    else if (InitWindow.MainPanel.FocusCtunerID != -1)
                    {
                        // The DVB-C branch uses the same layout, but reads from CTVForm and loads
                        // the DVB-C table.
                        LoadDVBCChannel(string.Empty, string.Empty);
                        if (!InitWindow.MainPanel.isOEM)
                        {
                            lbCPFormat.Visibility = Visibility.Visible;
                            cbBlockType.Visibility = Visibility.Visible;
                            lbCPInterval.Visibility = Visibility.Visible;
                            cbCPInterval.Visibility = Visibility.Visible;
                            lbSec.Visibility = Visibility.Visible;
                        }
                        lbChannelGroup.Visibility = Visibility.Visible;
                        cbChannelGroup.Visibility = Visibility.Visible;
                        grChannelConfig.Visibility = Visibility.Visible; //enable dgvChannel
                        btDelete.Visibility = Visibility.Visible;
                        btNew.Visibility = Visibility.Visible;
                        btImport.Visibility = Visibility.Visible;
                        btExport.Visibility = Visibility.Visible;
                        btSaveChange.Visibility = Visibility.Visible;
                        lbSVideoStandard.Visibility = Visibility.Hidden;
                        cbSVideoStandard.Visibility = Visibility.Hidden;
                        lbCompositeStandard.Visibility = Visibility.Hidden;
                        cbCompositeStandard.Visibility = Visibility.Hidden;
                        lbYpbprStandard.Visibility = Visibility.Hidden;
                        cbYpbprStandard.Visibility = Visibility.Hidden;
                        int maxcount = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].cInfo.Length;
                        int channelnow = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].ChannelNow;
                        if (maxcount > 0 && channelnow != -1)
                        {
                            nudNum.Maximum = maxcount;   // Set Max Value     
                            dgvChannel.FirstDisplayedScrollingRowIndex = channelnow;
                            dgvChannel.Rows[channelnow].Selected = true; // Highlight selected row                 
                        }
                    }
                    else if (InitWindow.MainPanel.FocusStunerID != -1)
                    {
                        // The DVB-S branch uses the same layout, but reads from STVForm and loads
                        // the DVB-S table.
                        LoadDVBSChannel(string.Empty, string.Empty);
                        if (!InitWindow.MainPanel.isOEM)
                        {
                            lbCPFormat.Visibility = Visibility.Visible;
                            cbBlockType.Visibility = Visibility.Visible;
                            lbCPInterval.Visibility = Visibility.Visible;
                            cbCPInterval.Visibility = Visibility.Visible;
                            lbSec.Visibility = Visibility.Visible;
                        }
                        lbChannelGroup.Visibility = Visibility.Visible;
                        cbChannelGroup.Visibility = Visibility.Visible;
                        grChannelConfig.Visibility = Visibility.Visible; //enable dgvChannel
                        btDelete.Visibility = Visibility.Visible;
                        btNew.Visibility = Visibility.Visible;
                        btImport.Visibility = Visibility.Visible;
                        btExport.Visibility = Visibility.Visible;
                        btSaveChange.Visibility = Visibility.Visible;
                        lbSVideoStandard.Visibility = Visibility.Hidden;
                        cbSVideoStandard.Visibility = Visibility.Hidden;
                        lbCompositeStandard.Visibility = Visibility.Hidden;
                        cbCompositeStandard.Visibility = Visibility.Hidden;
                        lbYpbprStandard.Visibility = Visibility.Hidden;
                        cbYpbprStandard.Visibility = Visibility.Hidden;
                        int maxcount = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].sInfo.Length;
                        int channelnow = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].ChannelNow;
                        if (maxcount > 0 && channelnow != -1)
                        {
                            nudNum.Maximum = maxcount;   // Set Max Value     
                            dgvChannel.FirstDisplayedScrollingRowIndex = channelnow;
                            dgvChannel.Rows[channelnow].Selected = true; // Highlight selected row                 
                        }
                    }
                    else if (InitWindow.MainPanel.FocusCaptureID != -1)
                    {
                        // Capture inputs have no channel table. The grid, the group selector and
                        // every editing and file button are hidden, and only the video-standard
                        // pickers can appear.
                        lbCPFormat.Visibility = Visibility.Hidden;
                        cbBlockType.Visibility = Visibility.Hidden;
                        lbCPInterval.Visibility = Visibility.Hidden;
                        cbCPInterval.Visibility = Visibility.Hidden;
                        lbSec.Visibility = Visibility.Hidden;
                        lbChannelGroup.Visibility = Visibility.Hidden;
                        cbChannelGroup.Visibility = Visibility.Hidden;
                        grChannelConfig.Visibility = Visibility.Hidden; //disable dgvChannel
                        btDelete.Visibility = Visibility.Hidden;
                        btNew.Visibility = Visibility.Hidden;
                        btImport.Visibility = Visibility.Hidden;
                        btExport.Visibility = Visibility.Hidden;
                        btSaveChange.Visibility = Visibility.Hidden;
                        if (!InitWindow.MainPanel.isOEM)
                        {
                            // The capture id indexes the same AnalogInfo array that analog tuners
                            // use, so each picker follows that input's capabilities.
                            if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].AnalogInfo[InitWindow.MainPanel.FocusCaptureID].Composite)
                            {
                                lbCompositeStandard.Visibility = Visibility.Visible;
                                cbCompositeStandard.Visibility = Visibility.Visible;
                            }
                            else
                            {
                                lbCompositeStandard.Visibility = Visibility.Hidden;
                                cbCompositeStandard.Visibility = Visibility.Hidden;
                            }
                            if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].AnalogInfo[InitWindow.MainPanel.FocusCaptureID].SVideo)
                            {
                                lbSVideoStandard.Visibility = Visibility.Visible;
                                cbSVideoStandard.Visibility = Visibility.Visible;
                            }
                            else
                            {
                                lbSVideoStandard.Visibility = Visibility.Hidden;
                                cbSVideoStandard.Visibility = Visibility.Hidden;
                            }
                            if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].AnalogInfo[InitWindow.MainPanel.FocusCaptureID].Ypbpr)
                            {
                                lbYpbprStandard.Visibility = Visibility.Visible;
                                cbYpbprStandard.Visibility = Visibility.Visible;
                            }
                            else
                            {
                                lbYpbprStandard.Visibility = Visibility.Hidden;
                                cbYpbprStandard.Visibility = Visibility.Hidden;

                                // Without Ypbpr support, the Ypbpr picker is still shown for
                                // capture input 0 on a device flagged as an HDMI capture card.
                                if (InitWindow.MainPanel.DeviceIs[InitWindow.MainPanel.FocusDeviceID].HDMICaptureCard && InitWindow.MainPanel.FocusCaptureID == 0)
                                {
                                    lbYpbprStandard.Visibility = Visibility.Visible;
                                    cbYpbprStandard.Visibility = Visibility.Visible;
                                }
                                else
                                {
                                    lbYpbprStandard.Visibility = Visibility.Hidden;
                                    cbYpbprStandard.Visibility = Visibility.Hidden;
                                }
                            }
                        }
                    }
                }
            }
        }//grBase_IsVisibleChanged

        /// <summary>
        /// Lets the user drag the borderless window by pressing the left button anywhere on it.
        /// DragMove is only valid while the left button is down, which is why that is checked
        /// first.
        /// </summary>
        private void ChannelPreviewSetupForm_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }           
        }

        /// <summary>
        /// Whenever the window becomes visible, the saved preview interval, video standards and
        /// show-list flag are reapplied. This keeps the window in step with changes made elsewhere
        /// while it was hidden.
        /// </summary>
        private void ChannelPreviewSetupForm_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.Visibility == Visibility.Visible)
            {
                RegistryKey myKey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                if (myKey != null)
                {
                    cbCPInterval.SelectedIndex = Convert.ToInt32(myKey.GetValue("ChannelPreview Interval", 0));
                    cbSVideoStandard.SelectedIndex = Convert.ToInt32(myKey.GetValue("SVideoStandard",0));
                    InitWindow.MainPanel.SVideoStandard = cbSVideoStandard.SelectedIndex;
                    cbCompositeStandard.SelectedIndex = Convert.ToInt32(myKey.GetValue("CompositeStandard", 0));
                    InitWindow.MainPanel.CompositeStandard = cbCompositeStandard.SelectedIndex;
                    cbYpbprStandard.SelectedIndex = Convert.ToInt32(myKey.GetValue("YpbprStandard", 0));
                    InitWindow.MainPanel.YpbprStandard = cbYpbprStandard.SelectedIndex;
                    cbxShowChList.IsChecked = Convert.ToBoolean(myKey.GetValue("ShowChList", false));
                }
            }
        }


        /// <summary>
        /// Rebuilds the translated texts. GetLanuageString is given a key and the English fallback
        /// text. It can be called again after a language change, and it then also renames the grid
        /// column headers.
        /// </summary>
        public void ResetLanguage()
        {
            int index = cbBlockType.SelectedIndex;
            // Clearing the items sets the selection to -1, which fires
            // cbBlockType_SelectionChanged if it is attached. That handler ignores -1, so the
            // stored preview type is not overwritten.
            cbBlockType.Items.Clear();
            cbBlockType.Items.Add(TalviVelUtility.Utility.GetLanuageString("CircleType", "Circle Type"));
            cbBlockType.Items.Add(TalviVelUtility.Utility.GetLanuageString("LType", "L Type"));
            cbBlockType.Items.Add("3x3");
            cbBlockType.Items.Add("4x4");
            cbBlockType.Items.Add("5x5");
            // The previous index is restored first and then replaced by the registry value when
            // the key exists. So a saved "ChannelPreview Type" always wins over the in-memory
            // selection.
            cbBlockType.SelectedIndex = index;

            RegistryKey myKey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (myKey != null)
            {
                cbBlockType.SelectedIndex = Convert.ToInt32(myKey.GetValue("ChannelPreview Type", 0));
            }

            // Clearing the group list drops its selection to -1. The group handler then stores -1
            // and changes no row visibility until a group is chosen again.
            cbChannelGroup.Items.Clear();
            ComboBoxItem item = new ComboBoxItem();
            item.Content = TalviVelUtility.Utility.GetLanuageString("Normal", "Normal");
            cbChannelGroup.Items.Add(item);
            item = new ComboBoxItem();
            item.Content = TalviVelUtility.Utility.GetLanuageString("MyFavorite", "My Favorite");
            cbChannelGroup.Items.Add(item);

            lbCPFormat.Content = TalviVelUtility.Utility.GetLanuageString("ChannelPreviewFormat", "Channel preview format");
            lbCPInterval.Content = TalviVelUtility.Utility.GetLanuageString("ChannelPreviewInterval", "Channel Preview Interval");
            lbSec.Content = TalviVelUtility.Utility.GetLanuageString("Sec", "Sec(s)");
            tbExport.Text = TalviVelUtility.Utility.GetLanuageString("Export", "Export");
            tbImport.Text = TalviVelUtility.Utility.GetLanuageString("Import", "Import");
            tbSaveChange.Text = TalviVelUtility.Utility.GetLanuageString("SaveChange", "Save Change");
            tbExit.Text = TalviVelUtility.Utility.GetLanuageString("Exit", "Exit");
            lbSVideoStandard.Content = TalviVelUtility.Utility.GetLanuageString("SVideoStandard", "S-Video Video Standard");
            lbCompositeStandard.Content = TalviVelUtility.Utility.GetLanuageString("CompositeStandard", "Composite Video Standard");
            lbYpbprStandard.Content = TalviVelUtility.Utility.GetLanuageString("YpbprStandard", "Ypbpr Video Standard");
            tbDelete.Text = TalviVelUtility.Utility.GetLanuageString("Delete", "Delete");
            tbNew.Text = TalviVelUtility.Utility.GetLanuageString("New", "New");
            lbChannelGroup.Content = TalviVelUtility.Utility.GetLanuageString("SelectChannelGroup", "Select Channel Group");
            cbxShowChList.Content = TalviVelUtility.Utility.GetLanuageString("ShowChList", "Show Channel List at TVR window");

            // IndexCol is null only before LoadlChannelUI has run, as during the constructor call.
            // After that, all fifteen columns exist together.
            if (IndexCol != null)
            {
                IndexCol.HeaderText = TalviVelUtility.Utility.GetLanuageString("Number", "Number");
                LockCol.HeaderText = TalviVelUtility.Utility.GetLanuageString("Lock", "Lock");
                ScrambleColCol.HeaderText = TalviVelUtility.Utility.GetLanuageString("Scramble", "Scramble");
                FavoCol.HeaderText = TalviVelUtility.Utility.GetLanuageString("Favorite", "Favorite");
                ParentCol.HeaderText = TalviVelUtility.Utility.GetLanuageString("ParentLock", "Parent Lock");
                ChNameCol.HeaderText = TalviVelUtility.Utility.GetLanuageString("ChannelName", "Channel Name");
                // Only this path adds the "(Hz)" suffix. The header set in LoadlChannelUI has no
                // unit.
                FreqCol.HeaderText = TalviVelUtility.Utility.GetLanuageString("Frequency", "Frequency") + "(Hz)";
                PIDCol.HeaderText = TalviVelUtility.Utility.GetLanuageString("PID", "PID");
                VIDCol.HeaderText = TalviVelUtility.Utility.GetLanuageString("VID", "VID");
                BandwidthCol.HeaderText = TalviVelUtility.Utility.GetLanuageString("Bandwidth", "Bandwidth");
                ProviderCol.HeaderText = TalviVelUtility.Utility.GetLanuageString("ProviderName", "Provider Name");
                StandCol.HeaderText = TalviVelUtility.Utility.GetLanuageString("VideoStandard", "Video Standard");
                AudioCol.HeaderText = TalviVelUtility.Utility.GetLanuageString("Audio", "Audio");
                AIDCol.HeaderText = TalviVelUtility.Utility.GetLanuageString("AudioID","Audio ID");
                ServiceIDCol.HeaderText = TalviVelUtility.Utility.GetLanuageString("ServiceID", "Service ID");
            }
        }//ResetLanguage

        /// <summary>
        /// Saves the Composite standard index and applies it. If the focused analog tuner or
        /// capture input is in Composite mode now, the source is executed again so the new standard
        /// takes effect at once. With no focused device and an MB86H5x device, the index is sent to
        /// a window titled "HD-Capture" instead.
        /// </summary>
        private void cbCompositeStandard_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            RegistryKey myKey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (myKey != null)
            {
                myKey.SetValue("CompositeStandard", cbCompositeStandard.SelectedIndex);                
                InitWindow.MainPanel.CompositeStandard = cbCompositeStandard.SelectedIndex;
                if (InitWindow.MainPanel.FocusDeviceID != -1)
                {
                    if (InitWindow.MainPanel.FocusAtunerID != -1)
                    {
                        // Tuners take precedence over capture inputs. The capture branch only runs
                        // when no analog tuner has focus.
                        if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].isCompositeMode)
                        {
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].ExecuteATV(TalviVel.GC.AnalogType.VideoSource.vidSrcComposite, 0);
                        }
                    }
                    else if (InitWindow.MainPanel.FocusCaptureID != -1)
                    {
                        if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].isCompositeMode)
                        {
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].ExecuteCaptureTV(TalviVel.GC.AnalogType.VideoSource.vidSrcComposite, 0);
                        }
                    }
                }
                else if(InitWindow.MainPanel.isMB86H5x)
                {
                    // FindWindow looks the window up by title alone. The standard index is passed
                    // as the message's first parameter.
                    int hd = TalviVelUtility.Utility.FindWindow(null, "HD-Capture");
                    TalviVelUtility.Utility.SendMessage(hd, 2186, (int)InitWindow.MainPanel.CompositeStandard, 0);
                }
            }
        }

        /// <summary>
        /// Same flow as the Composite handler, for the S-Video input. It uses message 2187 instead
        /// of 2186 in the HD-Capture branch.
        /// </summary>
        private void cbSVideoStandard_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            RegistryKey myKey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (myKey != null)
            {
                myKey.SetValue("SVideoStandard", cbSVideoStandard.SelectedIndex);
                InitWindow.MainPanel.SVideoStandard = cbSVideoStandard.SelectedIndex;
                if (InitWindow.MainPanel.FocusDeviceID != -1)
                {
                    if (InitWindow.MainPanel.FocusAtunerID != -1)
                    {
                        if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].isSVideoMode)
                        {
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].ExecuteATV(TalviVel.GC.AnalogType.VideoSource.vidSrcSVideo, 0);
                        }
                    }
                    else if (InitWindow.MainPanel.FocusCaptureID != -1)
                    {
                        if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].isSVideoMode)
                        {
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].ExecuteCaptureTV(TalviVel.GC.AnalogType.VideoSource.vidSrcSVideo, 0);
                        }
                    }
                }
                else if (InitWindow.MainPanel.isMB86H5x)
                {
                    int hd = TalviVelUtility.Utility.FindWindow(null, "HD-Capture");
                    TalviVelUtility.Utility.SendMessage(hd, 2187, (int)InitWindow.MainPanel.SVideoStandard, 0);
                }
            }
        }

        /// <summary>
        /// Saves and applies the Ypbpr standard. It executes the source again when the focused
        /// analog tuner or capture input is in YPbPr mode. This handler has no HD-Capture window
        /// branch.
        /// </summary>
        private void cbYpbprStandard_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            RegistryKey myKey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (myKey != null)
            {
                myKey.SetValue("YpbprStandard", cbYpbprStandard.SelectedIndex);
                InitWindow.MainPanel.YpbprStandard = cbYpbprStandard.SelectedIndex;
                if (InitWindow.MainPanel.FocusDeviceID != -1)
                {
                    if (InitWindow.MainPanel.FocusAtunerID != -1)
                    {
                        if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].isYPbPrMode)
                        {
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].ExecuteATV(TalviVel.GC.AnalogType.VideoSource.vidSrcYPbPr, 0);
                        }
                    }
                    else if (InitWindow.MainPanel.FocusCaptureID != -1)
                    {
                        if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].isYPbPrMode)
                        {
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].ExecuteCaptureTV(TalviVel.GC.AnalogType.VideoSource.vidSrcYPbPr, 0);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stores the interval as the selected index, not as a number of seconds.
        /// </summary>
        private void cbCPInterval_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            RegistryKey myKey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (myKey != null)
            {
                myKey.SetValue("ChannelPreview Interval", cbCPInterval.SelectedIndex);
            }
        }

        /// <summary>
        /// The -1 check skips the empty selection that ResetLanguage causes while it rebuilds the
        /// list. Without it, that rebuild would overwrite the saved preview type with -1.
        /// </summary>
        private void cbBlockType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            RegistryKey myKey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (myKey != null)
            {
                if (cbBlockType.SelectedIndex != -1)
                {
                    myKey.SetValue("ChannelPreview Type", cbBlockType.SelectedIndex);
                }
            }
        }

        /// <summary>
        /// Creates the fifteen grid columns, the two hidden lists behind the combo columns, and the
        /// three numeric overlay editors. It then puts them all into the WPF panels. It must run
        /// once, before any Load method, because those methods set column visibility and look cells
        /// up by column name.
        /// </summary>
        private void LoadlChannelUI(string Path)
        {
            IndexCol = new DGViewTextBoxCol();
            LockCol = new DGViewCheckBoxCol();
            ScrambleColCol = new DGViewCheckBoxCol();
            FavoCol = new DGViewCheckBoxCol();
            ParentCol = new DGViewCheckBoxCol();
            ChNameCol = new DGViewTextBoxCol();
            FreqCol = new DGViewTextBoxCol();
            PIDCol = new DGViewTextBoxCol();
            VIDCol = new DGViewTextBoxCol();
            BandwidthCol = new DGViewTextBoxCol();
            ProviderCol = new DGViewTextBoxCol();
            StandCol = new DGViewComboBoxCol();
            AudioCol = new DGViewComboBoxCol();
            AIDCol = new DGViewTextBoxCol();
            ServiceIDCol = new DGViewTextBoxCol();
            comboBox2 = new System.Windows.Forms.ComboBox();
            comboBox3 = new System.Windows.Forms.ComboBox();
            //
            // IndexCol
            //
            IndexCol.HeaderText = TalviVelUtility.Utility.GetLanuageString("Number", "Number");
            IndexCol.Name = "IndexCol";
            IndexCol.Width = 40;
            // Programmatic sort mode means a header click does not reorder rows. The channel
            // number column only changes through the overlay editor and Reorder.
            IndexCol.SortMode = WForm.DataGridViewColumnSortMode.Programmatic;
            //
            // LockCol
            //
            LockCol.HeaderText = TalviVelUtility.Utility.GetLanuageString("Lock", "Lock");
            LockCol.Name = "LockCol";
            LockCol.Width = 40;
            //
            // ScrambleColCol
            //
            ScrambleColCol.HeaderText = TalviVelUtility.Utility.GetLanuageString("Scramble", "Scramble");
            // The column's Name is "ScrambleCol", not the field's name. The load and save code
            // looks it up by that string.
            ScrambleColCol.Name = "ScrambleCol";
            ScrambleColCol.Width = 40;
            //
            // FavoCol
            //
            FavoCol.HeaderText = TalviVelUtility.Utility.GetLanuageString("Favorite", "Favorite");
            FavoCol.Name = "FavoCol";
            FavoCol.Width = 40;
            //
            // ParentCol
            //
            ParentCol.HeaderText = TalviVelUtility.Utility.GetLanuageString("ParentLock", "Parent Lock");
            ParentCol.Name = "ParentCol";
            ParentCol.Width = 40;
            // Parent Lock starts hidden. LoadAnalogChannel is the only method that makes it
            // visible, and no other load hides it again.
            ParentCol.Visible = false;
            //
            // ChNameCol
            //
            ChNameCol.HeaderText = TalviVelUtility.Utility.GetLanuageString("ChannelName", "Channel Name"); ;
            ChNameCol.Name = "ChNameCol";
            ChNameCol.SortMode = WForm.DataGridViewColumnSortMode.NotSortable;
            //
            // FreqCol
            //
            FreqCol.HeaderText = TalviVelUtility.Utility.GetLanuageString("Frequency", "Frequency");
            FreqCol.Name = "FreqCol";
            FreqCol.SortMode = WForm.DataGridViewColumnSortMode.NotSortable;
            FreqCol.Width = 70;
            //
            // PIDCol
            //
            PIDCol.HeaderText = TalviVelUtility.Utility.GetLanuageString("PID", "PID");
            PIDCol.Name = "PIDCol";
            PIDCol.SortMode = WForm.DataGridViewColumnSortMode.NotSortable;
            PIDCol.Width = 50;
            //
            // VIDCol
            //
            VIDCol.HeaderText = TalviVelUtility.Utility.GetLanuageString("VID", "VID");
            VIDCol.Name = "VIDCol";
            VIDCol.SortMode = WForm.DataGridViewColumnSortMode.NotSortable;
            VIDCol.Width = 50;
            //
            // BandwidthCol
            //
            BandwidthCol.HeaderText = TalviVelUtility.Utility.GetLanuageString("Bandwidth", "Bandwidth");
            BandwidthCol.Name = "BandwidthCol";
            BandwidthCol.SortMode = WForm.DataGridViewColumnSortMode.NotSortable;
            BandwidthCol.Width = 50;
            //
            // ProviderCol
            //
            ProviderCol.HeaderText = TalviVelUtility.Utility.GetLanuageString("ProviderName", "Provider Name");
            ProviderCol.Name = "ProviderCol";
            ProviderCol.SortMode = WForm.DataGridViewColumnSortMode.NotSortable;
            ProviderCol.Width = 75;
            //
            // StandCol
            //
            StandCol.HeaderText = TalviVelUtility.Utility.GetLanuageString("VideoStandard", "Video Standard");
            StandCol.Name = "StandCol";
            StandCol.Width = 100;
            //
            // AudioCol
            //
            AudioCol.HeaderText = TalviVelUtility.Utility.GetLanuageString("Audio", "Audio");
            AudioCol.Name = "AudioCol";
            AudioCol.Width = 100;
            //
            // AIDCol
            //
            AIDCol.HeaderText = TalviVelUtility.Utility.GetLanuageString("AudioID", "Audio ID");
            AIDCol.Name = "AIDCol";
            AIDCol.SortMode = WForm.DataGridViewColumnSortMode.NotSortable;
            //
            // ServiceIDCol
            //
            ServiceIDCol.HeaderText = TalviVelUtility.Utility.GetLanuageString("ServiceID", "Service ID");
            ServiceIDCol.Name = "ServiceIDCol";
            ServiceIDCol.SortMode = WForm.DataGridViewColumnSortMode.NotSortable;
            //
            // comboBox2
            //
            comboBox2.FormattingEnabled = true;
            // The standard names as listed here are the only values the StandCol cells can take.
            // Analog loads fill those cells with text from getStandardtoString.
            comboBox2.Items.AddRange(new object[] {
            "VIDEO_NONE",
            "NTSC_M",
            "NTSC_M_J",
            "PAL_BG",
            "PAL_DK",
            "PAL_I",
            "PAL_M",
            "PAL_N",
            "PAL_60",
            "SECAM_BG",
            "SECAM_DK",
            "SECAM_G",
            "SECAM_K",
            "SECAM_L"});
            comboBox2.Location = new System.Drawing.Point(524, 12);
            comboBox2.Name = "comboBox2";
            comboBox2.Size = new System.Drawing.Size(121, 21);
            comboBox2.TabIndex = 5;
            comboBox2.Visible = false;
            //
            // comboBox3
            //
            comboBox3.FormattingEnabled = true;
            // Audio mode names that back AudioCol. getAudioModetoString and getStringtoAudioMode
            // convert between these strings and the stored IDs.
            comboBox3.Items.AddRange(new object[] {
            "Mono",
            "AudioStereo",
            "DualA",
            "DualB",
            "DualC",});
            comboBox3.Location = new System.Drawing.Point(524, 48);
            comboBox3.Name = "comboBox3";
            comboBox3.Size = new System.Drawing.Size(121, 21);
            comboBox3.TabIndex = 6;
            comboBox3.Visible = false;
            //
            // StandCol
            //
            StandCol.DataSource = comboBox2.Items;

            //
            // AudioCol
            //
            AudioCol.DataSource = comboBox3.Items;
            //
            // dgvChannel
            //
            dgvChannel.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            // This order sets the column indices: Number at 0, Frequency at 6 and Bandwidth at 9.
            // CellBeginEdit relies on those indices.
            dgvChannel.Columns.AddRange(new WForm.DataGridViewColumn[] {
            IndexCol,
            LockCol,
            ScrambleColCol,
            FavoCol,
            ParentCol,
            ChNameCol,
            FreqCol,
            PIDCol,
            VIDCol,
            BandwidthCol,
            ProviderCol,
            StandCol,
            AudioCol,
            AIDCol,
            ServiceIDCol});
            dgvChannel.Dock = System.Windows.Forms.DockStyle.None;
            dgvChannel.MultiSelect = false;
            dgvChannel.Name = "Channel Config";
            // Cell and row error glyphs are turned off, so invalid values stay in the cells
            // without a visible marker.
            dgvChannel.ShowCellErrors = false;
            dgvChannel.ShowRowErrors = false;
            dgvChannel.TabIndex = 3;
            // 
            // nudFreq
            // 
            nudFreq.Maximum = new decimal(new int[] { 1000000000, 0, 0, 0 });
            nudFreq.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
            nudFreq.Increment = new decimal(500);
            // 
            // nudNum
            // 
            nudNum.Maximum = new decimal(new int[] { 160, 0, 0, 0 });
            nudNum.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            nudNum.Increment = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // nudBand
            // 
            nudBand.Maximum = new decimal(new int[] { 8, 0, 0, 0 });
            nudBand.Minimum = new decimal(new int[] { 6, 0, 0, 0 });
            nudBand.Increment = new decimal(new int[] { 1, 0, 0, 0 });

            //
            // nudFreq
            //
            nudFreq.KeyUp += new System.Windows.Forms.KeyEventHandler(nudFreq_KeyUp);
            nudNum.KeyUp += new System.Windows.Forms.KeyEventHandler(nudNum_KeyUp);
            nudBand.KeyUp += new System.Windows.Forms.KeyEventHandler(nudBand_KeyUp);
            nudNum.LostFocus += new EventHandler(nudNum_LostFocus);
            nudBand.LostFocus += new EventHandler(nudBand_LostFocus);
            nudFreq.LostFocus += new EventHandler(nudFreq_LostFocus);

            dgvChannel.AlternatingRowsDefaultCellStyle.BackColor = System.Drawing.Color.LightGoldenrodYellow;
            // Rows are added only through New, so the grid never shows an empty new-row line that
            // the save loops would also count.
            dgvChannel.AllowUserToAddRows = false;
            dgvChannel.RowHeadersVisible = false; // 隱藏最左方的空白行

            // The numeric editors live in their own panels (grFreq, grNum, grBand) and start
            // hidden. CellBeginEdit resizes and places these panels over the cell being edited.
            host.Child = dgvChannel;
            grChannelConfig.Children.Add(host);
            hostFreq.Child = nudFreq;
            grFreq.Children.Add(hostFreq);
            hostFreq.Visibility = Visibility.Hidden;
            hostNum.Child = nudNum;
            grNum.Children.Add(hostNum);
            hostNum.Visibility = Visibility.Hidden;
            hostBand.Child = nudBand;
            grBand.Children.Add(hostBand);
            hostBand.Visibility = Visibility.Hidden;
            btNew.Click += new RoutedEventHandler(btNew_Click);
            btDelete.Click += new RoutedEventHandler(btDelete_Click);
        }
        /// <summary>
        /// Removes the current row and marks the table as edited. The remaining rows keep their
        /// numbers, so deleting number 3 from 1 to 5 leaves 1, 2, 4, 5. A later load numbers the
        /// rows again from their positions.
        /// </summary>
        private void btDelete_Click(object sender, RoutedEventArgs e)
        {

            if (dgvChannel.CurrentRow != null)
            {
                DeleteRow(dgvChannel.CurrentRow.Index);
            }
            isEdit = true;


        }//btDelete_Click

        /// <summary>
        /// With a current row, the row is copied just below it and all rows are renumbered. With no
        /// row selected, an empty row is added at the end and every row is renumbered 1 to count.
        /// </summary>
        private void btNew_Click(object sender, RoutedEventArgs e)
        {
            if (dgvChannel.CurrentRow != null)
            {
                AddRow(dgvChannel.CurrentRow.Index);
            }
            else
            {
                dgvChannel.Rows.Add();
                for (int i = 0; i < dgvChannel.RowCount; i++)
                {
                    dgvChannel[0, i].Value = (i + 1);
                }
            }
            
            isEdit = true;
        }

        /// <summary>
        /// Leaving the frequency editor without Enter or Escape discards the value. The grid is
        /// enabled again and the overlay is hidden. The ContainsFocus check ignores focus moving
        /// inside the control.
        /// </summary>
        private void nudFreq_LostFocus(object sender, EventArgs e)
        {
            if (!nudFreq.ContainsFocus)
            {
                dgvChannel.Enabled = true;
                hostFreq.Visibility = Visibility.Hidden;
            }
        }

        private void nudBand_LostFocus(object sender, EventArgs e)
        {
            if (!nudBand.ContainsFocus)
            {
                dgvChannel.Enabled = true;
                hostBand.Visibility = Visibility.Hidden;
            }
        }

        private void nudNum_LostFocus(object sender, EventArgs e)
        {
            if (!nudNum.ContainsFocus)
            {
                dgvChannel.Enabled = true;
                hostNum.Visibility = Visibility.Hidden;
            }
        }
        /// <summary>
        /// Editing ends in the grid itself, so New and Delete can be used again.
        /// </summary>
        private void dgvChannel_CellEndEdit(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            btDelete.IsEnabled = true;
            btNew.IsEnabled = true; 
        }

        /// <summary>
        /// New and Delete are disabled for the duration of an edit. Columns 0 (number), 6
        /// (frequency) and 9 (bandwidth) are edited through a NumericUpDown over the cell rather
        /// than in the cell. For those columns the grid is disabled until the overlay commits,
        /// cancels or loses focus.
        /// </summary>
        private void dgvChannel_CellBeginEdit(object sender, System.Windows.Forms.DataGridViewCellCancelEventArgs e)
        {            
            btNew.IsEnabled = false;
            btDelete.IsEnabled = false; 
            isEdit = true;
            if (e.ColumnIndex == 6)
            {
                dgvChannel.Enabled = false;
                ColumnIndex = e.ColumnIndex;
                RowIndex = e.RowIndex;
                // An empty cell leaves the editor showing its last value. A value outside the
                // editor's range makes the Value setter throw, and the error is logged. For
                // example, a stored frequency above 1,000,000,000 cannot be loaded and the old
                // value stays.
                if (dgvChannel[e.ColumnIndex, e.RowIndex].Value != null)
                {
                    try
                    {
                        nudFreq.Value = System.Convert.ToInt32(dgvChannel[e.ColumnIndex, e.RowIndex].Value);
                    }
                    catch (Exception err)
                    {
                        InitWindow.MainPanel.WriteErrorMessage("dgvChannel_CellBeginEdit 6 error: " + err.Message);
                    }
                }
                // The cell's display rectangle is in grid coordinates. grChannelConfig's top
                // margin is added to its top to place the overlay. For example, a cell at left
                // 110, top 44, 70 wide and 22 high, with a top margin of 60, puts the panel at
                // 110,104, sized 70 by 22.
                System.Drawing.Rectangle rectangle = new System.Drawing.Rectangle();
                rectangle = dgvChannel.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, false);
                grFreq.Margin = new Thickness(rectangle.Left, rectangle.Top + grChannelConfig.Margin.Top, 0, 0);
                grFreq.Width = rectangle.Right - rectangle.Left;
                grFreq.Height = rectangle.Bottom - rectangle.Top;
                hostFreq.Visibility = Visibility.Visible;
                // Focus goes to the host first and then to the WinForms control inside it, so
                // typing reaches the NumericUpDown.
                hostFreq.Focus();
                nudFreq.Focus();
            }//Column 6
            else if (e.ColumnIndex == 9)
            {
                // Column 9 is the bandwidth cell. For DVB-S tables, the same column holds the
                // symbol rate. The overlay is still nudBand, limited to 6 to 8.
                dgvChannel.Enabled = false;
                ColumnIndex = e.ColumnIndex;
                RowIndex = e.RowIndex;
                if (dgvChannel[e.ColumnIndex, e.RowIndex].Value != null)
                {
                    try
                    {
                        nudBand.Value = System.Convert.ToInt32(dgvChannel[e.ColumnIndex, e.RowIndex].Value);
                    }
                    catch (Exception err)
                    {
                        InitWindow.MainPanel.WriteErrorMessage("dgvChannel_CellBeginEdit 9 error: " + err.Message);
                    }
                }
                System.Drawing.Rectangle rectangle = new System.Drawing.Rectangle();
                rectangle = dgvChannel.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, false);
                grBand.Margin = new Thickness(rectangle.Left, rectangle.Top + grChannelConfig.Margin.Top, 0, 0);
                grBand.Width = rectangle.Right - rectangle.Left;
                grBand.Height = rectangle.Bottom - rectangle.Top;
                hostBand.Visibility = Visibility.Visible;
                hostBand.Focus();
                nudBand.Focus();
            }//Column 9
            else if (e.ColumnIndex == 0)
            {
                // Column 0 is the channel number. Committing a new number here reorders the table
                // through Reorder.
                dgvChannel.Enabled = false;
                ColumnIndex = e.ColumnIndex;
                RowIndex = e.RowIndex;
                if (dgvChannel[e.ColumnIndex, e.RowIndex].Value != null)
                {
                    try
                    {
                        nudNum.Value = System.Convert.ToInt32(dgvChannel[e.ColumnIndex, e.RowIndex].Value);
                    }
                    catch (Exception err)
                    {
                        InitWindow.MainPanel.WriteErrorMessage("dgvChannel_CellBeginEdit 0 error: " + err.Message);
                    }
                }
                System.Drawing.Rectangle rectangle = new System.Drawing.Rectangle();
                rectangle = dgvChannel.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, false);
                grNum.Margin = new Thickness(rectangle.Left, rectangle.Top + grChannelConfig.Margin.Top, 0, 0);
                grNum.Width = rectangle.Right - rectangle.Left;
                grNum.Height = rectangle.Bottom - rectangle.Top;
                hostNum.Visibility = Visibility.Visible;
                hostNum.Focus();
                nudNum.Focus();
            }//Column 0
        }//dgvChannel_CellBeginEdit

        /// <summary>
        /// Any key release in the bandwidth editor enables New and Delete again. Enter writes the
        /// editor's value into the remembered cell and commits it. Escape only closes the overlay.
        /// </summary>
        private void nudBand_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            btDelete.IsEnabled = true;
            btNew.IsEnabled = true; 
            if (e.KeyCode == WFormsKeys.Return)
            {
                dgvChannel.Enabled = true;
                dgvChannel[ColumnIndex, RowIndex].Value = nudBand.Value;
                dgvChannel.CommitEdit(System.Windows.Forms.DataGridViewDataErrorContexts.Commit);
                hostBand.Visibility = Visibility.Hidden;
            }
            else if (e.KeyCode == WFormsKeys.Escape)
            {
                dgvChannel.Enabled = true;
                hostBand.Visibility = Visibility.Hidden;
            }

        }

        /// <summary>
        /// On Enter, the cell's current number is read before it is overwritten, because Reorder
        /// needs both the old and the new position.
        /// </summary>
        private void nudNum_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            btDelete.IsEnabled = true;
            btNew.IsEnabled = true; 
            if (e.KeyCode == WFormsKeys.Return)
            {
                int oldnum = System.Convert.ToInt32(dgvChannel[ColumnIndex, RowIndex].Value);
                dgvChannel.Enabled = true;
                dgvChannel[ColumnIndex, RowIndex].Value = nudNum.Value;
                dgvChannel.CommitEdit(System.Windows.Forms.DataGridViewDataErrorContexts.Commit);
                hostNum.Visibility = Visibility.Hidden;
                // Reorder reloads the table from the saved file. Unsaved grid changes are replaced
                // by the file's contents, with the two entries swapped.
                Reorder(oldnum, System.Convert.ToInt32(nudNum.Value));
            }
            else if (e.KeyCode == WFormsKeys.Escape)
            {
                dgvChannel.Enabled = true;
                hostNum.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// On Enter, the frequency is committed. For an FM tuner, it is first checked against the
        /// band: 76,000,000–90,000,000 Hz when the country is Japan, otherwise
        /// 87,500,000–108,000,000 Hz.
        /// </summary>
        private void nudFreq_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            btDelete.IsEnabled = true;
            btNew.IsEnabled = true; 
            if (e.KeyCode == WFormsKeys.Return)
            {
                dgvChannel.Enabled = true;
                if (InitWindow.MainPanel.FocusDeviceID != -1)
                {
                    dgvChannel.CommitEdit(System.Windows.Forms.DataGridViewDataErrorContexts.Commit);
                    if (InitWindow.MainPanel.FocusFtunerID != -1)
                    {
                        if (InitWindow.MainPanel.CountryCode == (int)TalviVelUtility.TImportDLL.LANGUAGE_CODE.JP)// Japan
                        {
                            if (nudFreq.Value > (decimal)90000000 || nudFreq.Value < (decimal)76000000)
                            {
                                // An out-of-band value is replaced by the cell's current
                                // frequency, so the write below leaves the cell unchanged. For
                                // example, entering 120,000,000 outside Japan on a cell holding
                                // 98,100,000 writes 98,100,000 back.
                                nudFreq.Value = System.Convert.ToInt32(dgvChannel[ColumnIndex, RowIndex].Value);
                            }
                        }
                        else
                        {
                            if (nudFreq.Value > (decimal)108000000 || nudFreq.Value < (decimal)87500000)
                            {
                                nudFreq.Value = System.Convert.ToInt32(dgvChannel[ColumnIndex, RowIndex].Value);
                            }
                        }
                    }
                }
                // The cell receives the editor's decimal value. The save methods convert it with
                // Convert.ToInt32.
                dgvChannel[ColumnIndex, RowIndex].Value = nudFreq.Value;
                dgvChannel.CommitEdit(System.Windows.Forms.DataGridViewDataErrorContexts.Commit);
                hostFreq.Visibility = Visibility.Hidden;
            }
            else if (e.KeyCode == WFormsKeys.Escape)
            {
                dgvChannel.Enabled = true;
                hostFreq.Visibility = Visibility.Hidden;
            }
        }

        #region Digital

        /// <summary>
        /// Writes the DVB-T grid into dchannelinfo, copies it into the focused tuner's dInfo list,
        /// and writes it to a file. Empty path or file arguments mean the default
        /// ChannelTable\Digital.ini. Path must end with a separator, because it is joined directly
        /// to the file name.
        /// </summary>
        private void SaveDigitalChannel(string Path, string file)
        {
            if (Path == string.Empty || file == string.Empty)
            {
                Path = InitWindow.SettingFolder + "\\ChannelTable\\";
                file = "Digital.ini";
            }

            // If old file does not exist, create default channel list
            if (!File.Exists(Path + file))
            {
                ChannelConfig = new ChannelConfig.chConfig(string.Empty);
            }
            // The array is rebuilt only when it is missing or its length differs from the row
            // count, meaning rows were added or deleted since the last load or save.
            if (dchannelinfo == null || dgvChannel.RowCount != dchannelinfo.Length)
            {
                int maxCH = dchannelinfo == null ? 0 : dchannelinfo.Length;
                ChannelConfig.DVBTCHInfo[] temp = new ChannelConfig.DVBTCHInfo[maxCH];
                for (int i = 0; i < maxCH; i++)
                {
                    temp[i].AudioPID = new long[10];
                    temp[i].AudioDescript = new string[10];
                    temp[i].AudioType = new int[10];
                }
                // temp now refers to the previous array, so each row's Tag is looked up among the
                // old entries.
                temp = dchannelinfo;
                dchannelinfo = new ChannelConfig.DVBTCHInfo[dgvChannel.RowCount];
                for (int i = 0; i < dgvChannel.RowCount; i++)
                {
                    dchannelinfo[i].AudioPID = new long[10];
                    dchannelinfo[i].AudioDescript = new string[10];
                    dchannelinfo[i].AudioType = new int[10];
                }

                // Each row carries over the old entry named by its row Tag, which the load and
                // save set to the entry's index. Rows added with New or AddRow have no Tag and
                // start from default fields with fresh arrays. When dchannelinfo was null, nothing
                // is copied.
                try
                {
                    for (int i = 0; i < dgvChannel.RowCount; i++)
                    {
                        if (dgvChannel.Rows[i].Tag != null)
                        {
                            dchannelinfo[i] = temp[(int)dgvChannel.Rows[i].Tag];
                        }
                    }
                }
                catch (Exception err)
                {
                    InitWindow.MainPanel.WriteErrorMessage("error: "+err.Message);
                }
            }
            // Every row gets its current position as its Tag, so after this save the Tags match
            // dchannelinfo again for the next resize.
            for (int i = 0; i < dgvChannel.RowCount; i++)
            {
                dgvChannel.Rows[i].Tag = i;
                try
                {
                    // Rows whose number cell is empty convert to 0 and are skipped. Their entry
                    // keeps whatever it already held, whether carried over or default. Any
                    // conversion error is logged for that row and the loop goes on to the next
                    // one.
                    if (System.Convert.ToInt32(dgvChannel[0, i].Value) > 0)
                    {
                        // IndexNum is the row's position, while CHNum comes from the number cell.
                        // After a delete these can differ. For example, the row at position 3 can
                        // still show number 5.
                        dchannelinfo[i].IndexNum = i;
                        dchannelinfo[i].CHNum = System.Convert.ToInt32(dgvChannel[0, i].Value);
                        if (dgvChannel["ScrambleCol", i].Value != null)
                        {
                            dchannelinfo[i].IsScrambled = System.Convert.ToBoolean(dgvChannel["ScrambleCol", i].Value);
                            // Scrambled channels are also saved as muted. An empty scramble cell
                            // leaves both flags as they were.
                            if (System.Convert.ToBoolean(dgvChannel["ScrambleCol", i].Value))
                            {
                                dchannelinfo[i].bMute = true;
                            }
                            else
                            {
                                dchannelinfo[i].bMute = false;
                            }
                        }
                        if (dgvChannel["FavoCol", i].Value != null)
                        {
                            dchannelinfo[i].BeFavorite = System.Convert.ToBoolean(dgvChannel["FavoCol", i].Value);
                        }
                        if (dgvChannel["ParentCol", i].Value != null)
                        {
                            dchannelinfo[i].BeParentalLocked = System.Convert.ToBoolean(dgvChannel["ParentCol", i].Value);
                        }
                        if (dgvChannel["ChNameCol", i].Value != null)
                        {
                            dchannelinfo[i].CHName = dgvChannel["ChNameCol", i].Value.ToString();
                        }
                        else
                        {
                            dchannelinfo[i].CHName = string.Empty;
                        }
                        dchannelinfo[i].Frequency = System.Convert.ToInt32(dgvChannel["FreqCol", i].Value);
                        dchannelinfo[i].PMTPID = System.Convert.ToInt32(dgvChannel["PIDCol", i].Value);
                        dchannelinfo[i].VideoPID = System.Convert.ToInt32(dgvChannel["VIDCol", i].Value);

                        // The video type has no column of its own. The load puts it in the Tag of
                        // the VID cell, and the save reads it back from there.
                        dchannelinfo[i].VideoType = System.Convert.ToInt32(dgvChannel["VIDCol", i].Tag);
                        dchannelinfo[i].Bandwidth = System.Convert.ToInt32(dgvChannel["BandwidthCol", i].Value);
                        dchannelinfo[i].ProviderName = System.Convert.ToString(dgvChannel["ProviderCol", i].Value);

                        dchannelinfo[i].AudioPID[0] = System.Convert.ToInt32(dgvChannel["AIDCol", i].Value);
                        dchannelinfo[i].ServiceID = System.Convert.ToInt32(dgvChannel["ServiceIDCol", i].Value);
                        
                        // Only the first audio PID is edited in the grid. A channel with no audio
                        // count is recorded as having one stream.
                        if (dchannelinfo[i].TotalAudioCount == 0)
                        {
                            dchannelinfo[i].TotalAudioCount = 1;
                        }
                    }
                }
                catch (Exception err)
                {
                    InitWindow.MainPanel.WriteErrorMessage("SaveDigitalChannel error: " + err.Message);
                }
            }
            // The tuner's list is replaced with a new array only when its length differs. The new
            // entries get 10-slot audio arrays, the same size used elsewhere in this file.
            if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].dInfo.Length != dgvChannel.RowCount)
            {
                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].dInfo = new ChannelConfig.DVBTCHInfo[dgvChannel.RowCount];
                for (int i = 0; i < dgvChannel.RowCount; i++)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].dInfo[i].AudioPID = new long[10];
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].dInfo[i].AudioDescript = new string[10];
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].dInfo[i].AudioType = new int[10];
                }
            }
            // Every entry of the working array is stored into the tuner's list, so the player sees
            // the edited table.
            for (int i = 0; i < dgvChannel.RowCount; i++)
            {
                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].dInfo[i] = dchannelinfo[i];
            }

            try
            {
                // After the record is written, SetChannelList makes the tuner rebuild its channel
                // list. A failure in either call is logged and does not stop isEdit from being
                // cleared.
                ChannelConfig.setRecord(Path, file, false, dchannelinfo);
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].SetChannelList();
                }
            }
            catch (Exception err)
            {
                InitWindow.MainPanel.WriteErrorMessage("SaveDigitalChannel error:" + err.Message);
            }
            isEdit = false;
        }

        /// <summary>
        /// Fills the grid from a DVB-T file. Empty arguments mean the default
        /// ChannelTable\Digital.ini. Unlike the save, the path is joined with an extra separator,
        /// so callers pass Path without a trailing one. If the file is missing, the grid is
        /// emptied. If it exists but holds no channels, the grid is left as it was.
        /// </summary>
        private void LoadDigitalChannel(string Path, string file)
        {
            if (Path == string.Empty || file == string.Empty)
            {
                Path = InitWindow.SettingFolder + "\\ChannelTable\\";
                file = "Digital.ini";
            }
            // DVB-T shows PID, VID, bandwidth, provider, scramble, audio ID and service ID, and
            // hides the analog lock, standard and audio mode columns.
            PIDCol.Visible = true;
            VIDCol.Visible = true;
            BandwidthCol.Visible = true;
            ProviderCol.Visible = true;
            ScrambleColCol.Visible = true;
            LockCol.Visible = false;
            StandCol.Visible = false;
            AudioCol.Visible = false;
            AIDCol.Visible = true;
            ServiceIDCol.Visible = true;
            if (File.Exists(Path + "\\" + file))
            {
                ChannelConfig = new ChannelConfig.chConfig(System.Windows.Forms.Application.StartupPath);
                int total;
                total = ChannelConfig.getTotalChannelCount(Path, file);
                if (total > 0)
                {
                    // Each entry gets its 10-slot audio arrays before getRecordbyFilename fills
                    // the array in place through ref.
                    dchannelinfo = new ChannelConfig.DVBTCHInfo[total];
                    for (int i = 0; i < total; i++)
                    {
                        dchannelinfo[i].AudioPID = new long[10];
                        dchannelinfo[i].AudioDescript = new string[10];
                        dchannelinfo[i].AudioType = new int[10];
                    }
                    ChannelConfig.getRecordbyFilename(Path, file, ref dchannelinfo);
                    dgvChannel.Rows.Clear();
                    dgvChannel.Rows.Add(dchannelinfo.Length);
                    // Applies a pending Reorder by swapping the two entries and their IndexNum
                    // values. For example, renumbering row 3 to 1 gives old index 2 and new index
                    // 0. The entry at 2 moves to position 0, the one at 0 moves to 2, and the grid
                    // then shows them as numbers 1 and 3.
                    if (isReorder)
                    {
                        ChannelConfig.DVBTCHInfo temp = new ChannelConfig.DVBTCHInfo();
                        temp.AudioPID = new long[10];
                        temp.AudioDescript = new string[10];
                        temp.AudioType = new int[10];
                        int index = dchannelinfo[oldChannelIndex].IndexNum;
                        dchannelinfo[oldChannelIndex].IndexNum = dchannelinfo[newChannelIndex].IndexNum;
                        dchannelinfo[newChannelIndex].IndexNum = index;
                        temp = dchannelinfo[oldChannelIndex];
                        dchannelinfo[oldChannelIndex] = dchannelinfo[newChannelIndex];
                        dchannelinfo[newChannelIndex] = temp;
                    }
                    for (int i = 0; i < dchannelinfo.Length; i++)
                    {
                        // Each row's Tag records which array entry it came from. The save uses it
                        // to carry entries over when rows are added or removed.
                        dgvChannel.Rows[i].Tag = i;
                        // Entries with a negative IndexNum still get a row, but its cells stay
                        // empty. Because the number cell is empty, the save loop skips that row.
                        if (dchannelinfo[i].IndexNum >= 0)
                        {
                            // Numbers are always the row position plus one, so gaps left by
                            // deletes close after a load.
                            dgvChannel[0, i].Value = (i + 1);
                            dgvChannel["ScrambleCol", i].Value = dchannelinfo[i].IsScrambled;
                            dgvChannel["FavoCol", i].Value = dchannelinfo[i].BeFavorite;
                            dgvChannel["ParentCol", i].Value = dchannelinfo[i].BeParentalLocked;
                            dgvChannel["ChNameCol", i].Value = dchannelinfo[i].CHName;
                            dgvChannel["FreqCol", i].Value = dchannelinfo[i].Frequency;
                            dgvChannel["PIDCol", i].Value = dchannelinfo[i].PMTPID;
                            dgvChannel["VIDCol", i].Value = dchannelinfo[i].VideoPID;
                            dgvChannel["VIDCol", i].Tag = System.Convert.ToInt32(dchannelinfo[i].VideoType);
                            dgvChannel["BandwidthCol", i].Value = dchannelinfo[i].Bandwidth;
                            dgvChannel["ProviderCol", i].Value = dchannelinfo[i].ProviderName;
                            dgvChannel["AIDCol", i].Value = dchannelinfo[i].AudioPID[0];
                            dgvChannel["ServiceIDCol", i].Value = dchannelinfo[i].ServiceID;
                        }//IndexNum>=0
                    }//for
                }//total>0
            }
            else
            {
                dgvChannel.Rows.Clear();
            }

            
        }//LoadDigitalChannel

        #endregion

        #region ATSC

        /// <summary>
        /// Writes the ATSC grid into tchannelinfo, copies it into the focused tuner's tInfo list,
        /// and writes it to the default ChannelTable\ATSC.ini or a given file. It follows the DVB-T
        /// save, except that provider and service ID are not read from the grid.
        /// </summary>
        private void SaveATSCChannel(string Path, string file)
        {
            if (Path == string.Empty || file == string.Empty)
            {
                Path = InitWindow.SettingFolder + "\\ChannelTable\\";
                file = "ATSC.ini";
            }

            // If old file does not exist, create default channel list
            if (!File.Exists(Path + file))
            {
                ChannelConfig = new ChannelConfig.chConfig(string.Empty);
            }
            // As in the other digital saves, each row with a Tag takes the entry at that old
            // index. In this method the mapping loop has no try block, so an exception here leaves
            // the method.
            if (tchannelinfo == null || dgvChannel.RowCount != tchannelinfo.Length)
            {
                int maxCH = tchannelinfo == null ? 0 : tchannelinfo.Length;
                ChannelConfig.ATSCCHInfo[] temp = new ChannelConfig.ATSCCHInfo[maxCH];
                temp = tchannelinfo;
                tchannelinfo = new ChannelConfig.ATSCCHInfo[dgvChannel.RowCount];
                for (int i = 0; i < dgvChannel.RowCount; i++)
                {
                    tchannelinfo[i].AudioPID = new long[10];
                    tchannelinfo[i].AudioDescript = new string[10];
                    tchannelinfo[i].AudioType = new int[10];
                }

                for (int i = 0; i < dgvChannel.RowCount; i++)
                {
                    if (dgvChannel.Rows[i].Tag != null)
                    {
                        tchannelinfo[i] = temp[(int)dgvChannel.Rows[i].Tag];
                    }
                }
            }
            // Numbering, the scramble-to-mute rule and the single-audio default work as in the
            // DVB-T save.
            for (int i = 0; i < dgvChannel.RowCount; i++)
            {
                dgvChannel.Rows[i].Tag = i;
                try
                {
                    if (System.Convert.ToInt32(dgvChannel[0, i].Value) > 0)
                    {
                        tchannelinfo[i].IndexNum = i;
                        tchannelinfo[i].CHNum = System.Convert.ToInt32(dgvChannel[0, i].Value);
                        if (dgvChannel["ScrambleCol", i].Value != null)
                        {
                            tchannelinfo[i].IsScrambled = System.Convert.ToBoolean(dgvChannel["ScrambleCol", i].Value);
                            if (System.Convert.ToBoolean(dgvChannel["ScrambleCol", i].Value))
                            {
                                tchannelinfo[i].bMute = true;
                            }
                            else
                            {
                                tchannelinfo[i].bMute = false;
                            }
                        }
                        if (dgvChannel["FavoCol", i].Value != null)
                        {
                            tchannelinfo[i].BeFavorite = System.Convert.ToBoolean(dgvChannel["FavoCol", i].Value);
                        }
                        if (dgvChannel["ParentCol", i].Value != null)
                        {
                            tchannelinfo[i].BeParentalLocked = System.Convert.ToBoolean(dgvChannel["ParentCol", i].Value);
                        }
                        if (dgvChannel["ChNameCol", i].Value != null)
                        {
                            tchannelinfo[i].CHName = dgvChannel["ChNameCol", i].Value.ToString();
                        }
                        else
                        {
                            tchannelinfo[i].CHName = string.Empty;
                        }
                        tchannelinfo[i].Frequency = System.Convert.ToInt32(dgvChannel["FreqCol", i].Value);
                        tchannelinfo[i].PMTPID = System.Convert.ToInt32(dgvChannel["PIDCol", i].Value);
                        tchannelinfo[i].VideoPID = System.Convert.ToInt32(dgvChannel["VIDCol", i].Value);
                        tchannelinfo[i].VideoType = System.Convert.ToInt32(dgvChannel["VIDCol", i].Tag);
                        tchannelinfo[i].Bandwidth = System.Convert.ToInt32(dgvChannel["BandwidthCol", i].Value);
                        tchannelinfo[i].AudioPID[0] = System.Convert.ToInt32(dgvChannel["AIDCol", i].Value);

                        if (tchannelinfo[i].TotalAudioCount == 0)
                        {
                            tchannelinfo[i].TotalAudioCount = 1;
                        }
                    }

                }
                catch (Exception err)
                {
                    InitWindow.MainPanel.WriteErrorMessage("SaveDigitalChannel error: " + err.Message);
                }
            }
            // The tuner's list is resized when the lengths differ and then filled from the working
            // array.
            if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].tInfo.Length != dgvChannel.RowCount)
            {
                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].tInfo = new ChannelConfig.ATSCCHInfo[dgvChannel.RowCount];
                for (int i = 0; i < dgvChannel.RowCount; i++)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].tInfo[i].AudioPID = new long[10];
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].tInfo[i].AudioDescript = new string[10];
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].tInfo[i].AudioType = new int[10];
                }
            }

            for (int i = 0; i < dgvChannel.RowCount; i++)
            {
                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].tInfo[i] = tchannelinfo[i];
            }

            try
            {
                ChannelConfig.setRecord(Path, file, false, tchannelinfo);
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].SetChannelList();
                }
            }
            catch (Exception err)
            {
                InitWindow.MainPanel.WriteErrorMessage("SaveATSCChannel error:" + err.Message);
            }
            isEdit = false;
        }

        /// <summary>
        /// Fills the grid from an ATSC file, with the same path rules and reorder swap as the DVB-T
        /// load. ServiceIDCol's visibility is not set here, so it stays as the previous load left
        /// it. Provider and service ID cells are not filled.
        /// </summary>
        private void LoadATSCChannel(string Path, string file)
        {
            if (Path == string.Empty || file == string.Empty)
            {
                Path = InitWindow.SettingFolder + "\\ChannelTable\\";
                file = "ATSC.ini";
            }
            PIDCol.Visible = true;
            VIDCol.Visible = true;
            BandwidthCol.Visible = true;
            ProviderCol.Visible = true;
            ScrambleColCol.Visible = true;
            LockCol.Visible = false;
            StandCol.Visible = false;
            AudioCol.Visible = false;
            AIDCol.Visible = true;
            // The extra separator here means callers pass a path without a trailing separator, as
            // Import does.
            if (File.Exists(Path + "\\" + file))
            {
                ChannelConfig = new ChannelConfig.chConfig(System.Windows.Forms.Application.StartupPath);
                int total;
                total = ChannelConfig.getTotalChannelCount(Path, file);

                if (total > 0)
                {
                    tchannelinfo = new ChannelConfig.ATSCCHInfo[total];
                    for (int i = 0; i < total; i++)
                    {
                        tchannelinfo[i].AudioPID = new long[10];
                        tchannelinfo[i].AudioDescript = new string[10];
                        tchannelinfo[i].AudioType = new int[10];
                    }
                    ChannelConfig.getRecordbyFilename(Path, file, ref tchannelinfo);
                    dgvChannel.Rows.Clear();
                    dgvChannel.Rows.Add(tchannelinfo.Length);
                    if (isReorder)
                    {
                        ChannelConfig.ATSCCHInfo temp = new ChannelConfig.ATSCCHInfo();
                        temp.AudioPID = new long[10];
                        temp.AudioDescript = new string[10];
                        temp.AudioType = new int[10];
                        int index = tchannelinfo[oldChannelIndex].IndexNum;
                        tchannelinfo[oldChannelIndex].IndexNum = tchannelinfo[newChannelIndex].IndexNum;
                        tchannelinfo[newChannelIndex].IndexNum = index;
                        temp = tchannelinfo[oldChannelIndex];
                        tchannelinfo[oldChannelIndex] = tchannelinfo[newChannelIndex];
                        tchannelinfo[newChannelIndex] = temp;
                    }
                    for (int i = 0; i < tchannelinfo.Length; i++)
                    {
                        dgvChannel.Rows[i].Tag = i;
                        if (tchannelinfo[i].IndexNum >= 0)
                        {
                            dgvChannel[0, i].Value = (i + 1);
                            dgvChannel["ScrambleCol", i].Value = tchannelinfo[i].IsScrambled;
                            dgvChannel["FavoCol", i].Value = tchannelinfo[i].BeFavorite;
                            dgvChannel["ParentCol", i].Value = tchannelinfo[i].BeParentalLocked;
                            dgvChannel["ChNameCol", i].Value = tchannelinfo[i].CHName;
                            dgvChannel["FreqCol", i].Value = tchannelinfo[i].Frequency;
                            dgvChannel["PIDCol", i].Value = tchannelinfo[i].PMTPID;
                            dgvChannel["VIDCol", i].Value = tchannelinfo[i].VideoPID;
                            dgvChannel["VIDCol", i].Tag = System.Convert.ToInt32(tchannelinfo[i].VideoType);
                            dgvChannel["BandwidthCol", i].Value = tchannelinfo[i].Bandwidth;
                            dgvChannel["AIDCol", i].Value = tchannelinfo[i].AudioPID[0];

                        }//IndexNum>=0
                    }//for
                }//total>0
            }
            else
            {
                dgvChannel.Rows.Clear();
            }

            
        }//LoadATSCChannel

        #endregion

        #region DVBC

        /// <summary>
        /// Saves the DVB-C grid in the same way as the DVB-T save, to ChannelTable\DVBC.ini by
        /// default. It fills the focused tuner's cInfo list.
        /// </summary>
        private void SaveDVBCChannel(string Path, string file)
        {
            if (Path == string.Empty || file == string.Empty)
            {
                Path = InitWindow.SettingFolder + "\\ChannelTable\\";
                file = "DVBC.ini";
            }

            // If old file does not exist, create default channel list
            if (!File.Exists(Path + file))
            {
                ChannelConfig = new ChannelConfig.chConfig(string.Empty);
            }
            // DVB-C uses dchannelinfo, the same working array as DVB-T. Its contents are whatever
            // the last DVB-T or DVB-C load or save left there.
            if (dchannelinfo == null || dgvChannel.RowCount != dchannelinfo.Length)
            {
                int maxCH = dchannelinfo == null ? 0 : dchannelinfo.Length;
                ChannelConfig.DVBTCHInfo[] temp = new ChannelConfig.DVBTCHInfo[maxCH];
                for (int i = 0; i < maxCH; i++)
                {
                    temp[i].AudioPID = new long[10];
                    temp[i].AudioDescript = new string[10];
                    temp[i].AudioType = new int[10];
                }
                temp = dchannelinfo;
                dchannelinfo = new ChannelConfig.DVBTCHInfo[dgvChannel.RowCount];
                for (int i = 0; i < dgvChannel.RowCount; i++)
                {
                    dchannelinfo[i].AudioPID = new long[10];
                    dchannelinfo[i].AudioDescript = new string[10];
                    dchannelinfo[i].AudioType = new int[10];
                }

                try
                {
                    for (int i = 0; i < dgvChannel.RowCount; i++)
                    {
                        if (dgvChannel.Rows[i].Tag != null)
                        {
                            dchannelinfo[i] = temp[(int)dgvChannel.Rows[i].Tag];
                        }
                    }
                }
                catch (Exception err)
                {
                    InitWindow.MainPanel.WriteErrorMessage("error: "+err.Message);
                }
            }
            for (int i = 0; i < dgvChannel.RowCount; i++)
            {
                dgvChannel.Rows[i].Tag = i;
                try
                {
                    if (System.Convert.ToInt32(dgvChannel[0, i].Value) > 0)
                    {
                        dchannelinfo[i].IndexNum = i;
                        dchannelinfo[i].CHNum = System.Convert.ToInt32(dgvChannel[0, i].Value);
                        if (dgvChannel["ScrambleCol", i].Value != null)
                        {
                            dchannelinfo[i].IsScrambled = System.Convert.ToBoolean(dgvChannel["ScrambleCol", i].Value);
                            if (System.Convert.ToBoolean(dgvChannel["ScrambleCol", i].Value))
                            {
                                dchannelinfo[i].bMute = true;
                            }
                            else
                            {
                                dchannelinfo[i].bMute = false;
                            }
                        }
                        if (dgvChannel["FavoCol", i].Value != null)
                        {
                            dchannelinfo[i].BeFavorite = System.Convert.ToBoolean(dgvChannel["FavoCol", i].Value);
                        }
                        if (dgvChannel["ParentCol", i].Value != null)
                        {
                            dchannelinfo[i].BeParentalLocked = System.Convert.ToBoolean(dgvChannel["ParentCol", i].Value);
                        }
                        if (dgvChannel["ChNameCol", i].Value != null)
                        {
                            dchannelinfo[i].CHName = dgvChannel["ChNameCol", i].Value.ToString();
                        }
                        else
                        {
                            dchannelinfo[i].CHName = string.Empty;
                        }
                        dchannelinfo[i].Frequency = System.Convert.ToInt32(dgvChannel["FreqCol", i].Value);
                        dchannelinfo[i].PMTPID = System.Convert.ToInt32(dgvChannel["PIDCol", i].Value);
                        dchannelinfo[i].VideoPID = System.Convert.ToInt32(dgvChannel["VIDCol", i].Value);

                        dchannelinfo[i].VideoType = System.Convert.ToInt32(dgvChannel["VIDCol", i].Tag);
                        dchannelinfo[i].Bandwidth = System.Convert.ToInt32(dgvChannel["BandwidthCol", i].Value);
                        dchannelinfo[i].ProviderName = System.Convert.ToString(dgvChannel["ProviderCol", i].Value);

                        dchannelinfo[i].AudioPID[0] = System.Convert.ToInt32(dgvChannel["AIDCol", i].Value);
                        dchannelinfo[i].ServiceID = System.Convert.ToInt32(dgvChannel["ServiceIDCol", i].Value);

                        if (dchannelinfo[i].TotalAudioCount == 0)
                        {
                            dchannelinfo[i].TotalAudioCount = 1;
                        }
                    }
                }
                catch (Exception err)
                {
                    InitWindow.MainPanel.WriteErrorMessage("SaveDVBCChannel error: " + err.Message);
                }
            }
            // cInfo holds the same entry type as DVB-T, so the working array is copied across
            // entry by entry.
            if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].cInfo.Length != dgvChannel.RowCount)
            {
                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].cInfo = new ChannelConfig.DVBTCHInfo[dgvChannel.RowCount];
                for (int i = 0; i < dgvChannel.RowCount; i++)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].cInfo[i].AudioPID = new long[10];
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].cInfo[i].AudioDescript = new string[10];
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].cInfo[i].AudioType = new int[10];
                }
            }
            for (int i = 0; i < dgvChannel.RowCount; i++)
            {
                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].cInfo[i] = dchannelinfo[i];
            }

            try
            {
                ChannelConfig.setRecord(Path, file, false, dchannelinfo);
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].SetChannelList();
                }
            }
            catch (Exception err)
            {
                InitWindow.MainPanel.WriteErrorMessage("SaveDVBCChannel error:" + err.Message);
            }
            isEdit = false;
        }

        /// <summary>
        /// Loads a DVB-C file into the grid with the same columns, path rules and reorder swap as
        /// the DVB-T load. The default file is ChannelTable\DVBC.ini.
        /// </summary>
        private void LoadDVBCChannel(string Path, string file)
        {
            if (Path == string.Empty || file == string.Empty)
            {
                Path = InitWindow.SettingFolder + "\\ChannelTable\\";
                file = "DVBC.ini";
            }
            PIDCol.Visible = true;
            VIDCol.Visible = true;
            BandwidthCol.Visible = true;
            ProviderCol.Visible = true;
            ScrambleColCol.Visible = true;
            LockCol.Visible = false;
            StandCol.Visible = false;
            AudioCol.Visible = false;
            AIDCol.Visible = true;
            ServiceIDCol.Visible = true;
            if (File.Exists(Path + "\\" + file))
            {
                ChannelConfig = new ChannelConfig.chConfig(System.Windows.Forms.Application.StartupPath);
                int total;
                total = ChannelConfig.getTotalChannelCount(Path, file);
                if (total > 0)
                {
                    dchannelinfo = new ChannelConfig.DVBTCHInfo[total];
                    for (int i = 0; i < total; i++)
                    {
                        dchannelinfo[i].AudioPID = new long[10];
                        dchannelinfo[i].AudioDescript = new string[10];
                        dchannelinfo[i].AudioType = new int[10];
                    }
                    ChannelConfig.getRecordbyFilename(Path, file, ref dchannelinfo);
                    dgvChannel.Rows.Clear();
                    dgvChannel.Rows.Add(dchannelinfo.Length);
                    if (isReorder)
                    {
                        ChannelConfig.DVBTCHInfo temp = new ChannelConfig.DVBTCHInfo();
                        temp.AudioPID = new long[10];
                        temp.AudioDescript = new string[10];
                        temp.AudioType = new int[10];
                        int index = dchannelinfo[oldChannelIndex].IndexNum;
                        dchannelinfo[oldChannelIndex].IndexNum = dchannelinfo[newChannelIndex].IndexNum;
                        dchannelinfo[newChannelIndex].IndexNum = index;
                        temp = dchannelinfo[oldChannelIndex];
                        dchannelinfo[oldChannelIndex] = dchannelinfo[newChannelIndex];
                        dchannelinfo[newChannelIndex] = temp;
                    }
                    for (int i = 0; i < dchannelinfo.Length; i++)
                    {
                        dgvChannel.Rows[i].Tag = i;
                        if (dchannelinfo[i].IndexNum >= 0)
                        {
                            dgvChannel[0, i].Value = (i + 1);
                            dgvChannel["ScrambleCol", i].Value = dchannelinfo[i].IsScrambled;
                            dgvChannel["FavoCol", i].Value = dchannelinfo[i].BeFavorite;
                            dgvChannel["ParentCol", i].Value = dchannelinfo[i].BeParentalLocked;
                            dgvChannel["ChNameCol", i].Value = dchannelinfo[i].CHName;
                            dgvChannel["FreqCol", i].Value = dchannelinfo[i].Frequency;
                            dgvChannel["PIDCol", i].Value = dchannelinfo[i].PMTPID;
                            dgvChannel["VIDCol", i].Value = dchannelinfo[i].VideoPID;
                            dgvChannel["VIDCol", i].Tag = System.Convert.ToInt32(dchannelinfo[i].VideoType);
                            dgvChannel["BandwidthCol", i].Value = dchannelinfo[i].Bandwidth;
                            dgvChannel["ProviderCol", i].Value = dchannelinfo[i].ProviderName;
                            dgvChannel["AIDCol", i].Value = dchannelinfo[i].AudioPID[0];
                            dgvChannel["ServiceIDCol", i].Value = dchannelinfo[i].ServiceID;
                        }//IndexNum>=0
                    }//for

                }//total>0
            }
            else
            {
                dgvChannel.Rows.Clear();
            }
        }//LoadDVBCChannel

        #endregion

        #region DVBS

        /// <summary>
        /// Saves the DVB-S grid to ChannelTable\DVBS.ini by default and fills the focused tuner's
        /// sInfo list. It follows the DVB-T save, but the bandwidth column is stored as Symbolrate.
        /// </summary>
        private void SaveDVBSChannel(string Path, string file)
        {
            if (Path == string.Empty || file == string.Empty)
            {
                Path = InitWindow.SettingFolder + "\\ChannelTable\\";
                file = "DVBS.ini";
            }

            // If old file does not exist, create default channel list
            if (!File.Exists(Path + file))
            {
                ChannelConfig = new ChannelConfig.chConfig(string.Empty);
            }
            if (schannelinfo == null || dgvChannel.RowCount != schannelinfo.Length)
            {
                int maxCH = schannelinfo == null ? 0 : schannelinfo.Length;
                ChannelConfig.DVBSCHInfo[] temp = new ChannelConfig.DVBSCHInfo[maxCH];
                for (int i = 0; i < maxCH; i++)
                {
                    temp[i].AudioPID = new long[10];
                    temp[i].AudioDescript = new string[10];
                    temp[i].AudioType = new int[10];
                }
                temp = schannelinfo;
                schannelinfo = new ChannelConfig.DVBSCHInfo[dgvChannel.RowCount];
                for (int i = 0; i < dgvChannel.RowCount; i++)
                {
                    schannelinfo[i].AudioPID = new long[10];
                    schannelinfo[i].AudioDescript = new string[10];
                    schannelinfo[i].AudioType = new int[10];
                }

                try
                {
                    for (int i = 0; i < dgvChannel.RowCount; i++)
                    {
                        if (dgvChannel.Rows[i].Tag != null)
                        {
                            schannelinfo[i] = temp[(int)dgvChannel.Rows[i].Tag];
                        }
                    }
                }
                catch (Exception err)
                {
                    InitWindow.MainPanel.WriteErrorMessage("error: "+err.Message);
                }
            }
            for (int i = 0; i < dgvChannel.RowCount; i++)
            {
                dgvChannel.Rows[i].Tag = i;
                try
                {
                    if (System.Convert.ToInt32(dgvChannel[0, i].Value) > 0)
                    {
                        schannelinfo[i].IndexNum = i;
                        schannelinfo[i].CHNum = System.Convert.ToInt32(dgvChannel[0, i].Value);
                        if (dgvChannel["ScrambleCol", i].Value != null)
                        {
                            schannelinfo[i].IsScrambled = System.Convert.ToBoolean(dgvChannel["ScrambleCol", i].Value);
                            if (System.Convert.ToBoolean(dgvChannel["ScrambleCol", i].Value))
                            {
                                schannelinfo[i].bMute = true;
                            }
                            else
                            {
                                schannelinfo[i].bMute = false;
                            }
                        }
                        if (dgvChannel["FavoCol", i].Value != null)
                        {
                            schannelinfo[i].BeFavorite = System.Convert.ToBoolean(dgvChannel["FavoCol", i].Value);
                        }
                        if (dgvChannel["ParentCol", i].Value != null)
                        {
                            schannelinfo[i].BeParentalLocked = System.Convert.ToBoolean(dgvChannel["ParentCol", i].Value);
                        }
                        if (dgvChannel["ChNameCol", i].Value != null)
                        {
                            schannelinfo[i].CHName = dgvChannel["ChNameCol", i].Value.ToString();
                        }
                        else
                        {
                            schannelinfo[i].CHName = string.Empty;
                        }
                        schannelinfo[i].Frequency = System.Convert.ToInt32(dgvChannel["FreqCol", i].Value);
                        schannelinfo[i].PMTPID = System.Convert.ToInt32(dgvChannel["PIDCol", i].Value);
                        schannelinfo[i].VideoPID = System.Convert.ToInt32(dgvChannel["VIDCol", i].Value);

                        schannelinfo[i].VideoType = System.Convert.ToInt32(dgvChannel["VIDCol", i].Tag);
                        // For satellite tables the bandwidth column holds the symbol rate, both
                        // when loading and when saving.
                        schannelinfo[i].Symbolrate = System.Convert.ToInt32(dgvChannel["BandwidthCol", i].Value);
                        schannelinfo[i].ProviderName = System.Convert.ToString(dgvChannel["ProviderCol", i].Value);

                        schannelinfo[i].AudioPID[0] = System.Convert.ToInt32(dgvChannel["AIDCol", i].Value);
                        schannelinfo[i].ServiceID = System.Convert.ToInt32(dgvChannel["ServiceIDCol", i].Value);
                        
                        if (schannelinfo[i].TotalAudioCount == 0)
                        {
                            schannelinfo[i].TotalAudioCount = 1;
                        }
                    }
                }
                catch (Exception err)
                {
                    InitWindow.MainPanel.WriteErrorMessage("SaveDVBSChannel error: " + err.Message);
                }
            }
            // When the row count changes, the tuner's current channel is reset to -1 before its
            // list is replaced. That way the old position is not used as an index into the resized
            // list.
            if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].sInfo.Length != dgvChannel.RowCount)
            {
                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].ChannelNow = -1;
                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].sInfo = new ChannelConfig.DVBSCHInfo[dgvChannel.RowCount];
                for (int i = 0; i < dgvChannel.RowCount; i++)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].sInfo[i].AudioPID = new long[10];
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].sInfo[i].AudioDescript = new string[10];
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].sInfo[i].AudioType = new int[10];
                }
            }
            for (int i = 0; i < dgvChannel.RowCount; i++)
            {
                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].sInfo[i] = schannelinfo[i];
            }

            try
            {
                ChannelConfig.setRecord(Path, file, false, schannelinfo);
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].SetChannelList();
                }
            }
            catch (Exception err)
            {
                InitWindow.MainPanel.WriteErrorMessage("SaveDVBSChannel error:" + err.Message);
            }            
            // This SetChannelList call runs after the try block, so the tuner rebuilds its list
            // even when writing the file failed.
            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].SetChannelList();
            isEdit = false;
        }

        /// <summary>
        /// Loads a DVB-S file into the grid with the same columns, path rules and reorder swap as
        /// the DVB-T load. The BandwidthCol cells are filled with symbol rates.
        /// </summary>
        private void LoadDVBSChannel(string Path, string file)
        {
            if (Path == string.Empty || file == string.Empty)
            {
                Path = InitWindow.SettingFolder + "\\ChannelTable\\";
                file = "DVBS.ini";
            }
            PIDCol.Visible = true;
            VIDCol.Visible = true;
            BandwidthCol.Visible = true;
            ProviderCol.Visible = true;
            ScrambleColCol.Visible = true;
            LockCol.Visible = false;
            StandCol.Visible = false;
            AudioCol.Visible = false;
            AIDCol.Visible = true;
            ServiceIDCol.Visible = true;
            if (File.Exists(Path + "\\" + file))
            {
                ChannelConfig = new ChannelConfig.chConfig(System.Windows.Forms.Application.StartupPath);
                int total;
                total = ChannelConfig.getTotalChannelCount(Path, file);

                if (total > 0)
                {
                    schannelinfo = new ChannelConfig.DVBSCHInfo[total];
                    for (int i = 0; i < total; i++)
                    {
                        schannelinfo[i].AudioPID = new long[10];
                        schannelinfo[i].AudioDescript = new string[10];
                        schannelinfo[i].AudioType = new int[10];
                    }
                    ChannelConfig.getRecordbyFilename(Path, file, ref schannelinfo);
                    dgvChannel.Rows.Clear();
                    dgvChannel.Rows.Add(schannelinfo.Length);
                    if (isReorder)
                    {
                        ChannelConfig.DVBSCHInfo temp = new ChannelConfig.DVBSCHInfo();
                        temp.AudioPID = new long[10];
                        temp.AudioDescript = new string[10];
                        temp.AudioType = new int[10];
                        int index = schannelinfo[oldChannelIndex].IndexNum;
                        schannelinfo[oldChannelIndex].IndexNum = schannelinfo[newChannelIndex].IndexNum;
                        schannelinfo[newChannelIndex].IndexNum = index;
                        temp = schannelinfo[oldChannelIndex];
                        schannelinfo[oldChannelIndex] = schannelinfo[newChannelIndex];
                        schannelinfo[newChannelIndex] = temp;
                    }
                    for (int i = 0; i < schannelinfo.Length; i++)
                    {
                        dgvChannel.Rows[i].Tag = i;
                        if (schannelinfo[i].IndexNum >= 0)
                        {
                            dgvChannel[0, i].Value = (i + 1);
                            dgvChannel["ScrambleCol", i].Value = schannelinfo[i].IsScrambled;
                            dgvChannel["FavoCol", i].Value = schannelinfo[i].BeFavorite;
                            dgvChannel["ParentCol", i].Value = schannelinfo[i].BeParentalLocked;
                            dgvChannel["ChNameCol", i].Value = schannelinfo[i].CHName;
                            dgvChannel["FreqCol", i].Value = schannelinfo[i].Frequency;
                            dgvChannel["PIDCol", i].Value = schannelinfo[i].PMTPID;
                            dgvChannel["VIDCol", i].Value = schannelinfo[i].VideoPID;
                            dgvChannel["VIDCol", i].Tag = System.Convert.ToInt32(schannelinfo[i].VideoType);
                            dgvChannel["BandwidthCol", i].Value = schannelinfo[i].Symbolrate;
                            dgvChannel["ProviderCol", i].Value = schannelinfo[i].ProviderName;
                            dgvChannel["AIDCol", i].Value = schannelinfo[i].AudioPID[0];
                            dgvChannel["ServiceIDCol", i].Value = schannelinfo[i].ServiceID;
                        }//IndexNum>=0
                    }//for

                }//total>0
            }
            else
            {
                dgvChannel.Rows.Clear();
            }
        }//LoadDVBSChannel

        #endregion

        #region Analog

        /// <summary>
        /// Writes the analog grid into achannelinfo, copies it to the focused tuner's aInfo list,
        /// and writes the file. It then switches to the current channel again so edits apply at
        /// once. The default file depends on the tuner's input: Antenna.ini in antenna mode,
        /// Cable.ini in cable mode.
        /// </summary>
        private void SaveAnalogChannel(string Path, string file)
        {
            if (Path == string.Empty || file == string.Empty)
            {
                Path = InitWindow.SettingFolder + "\\ChannelTable\\";
                try
                {
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].isAntennaMode)
                    {
                        file = "Antenna.ini";
                    }
                    else if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].isCableMode)
                    {
                        file = "Cable.ini";
                    }
                }
                catch (Exception err)
                {
                    InitWindow.MainPanel.WriteErrorMessage("SaveAnalogChannel error: " + err.Message);
                    // If reading the tuner's mode throws, the error is logged and Cable.ini is
                    // used.
                    file = "Cable.ini";
                }
            }

            // If old file does not exist, create default channel list
            if (!File.Exists(Path + file))
            {
                ChannelConfig = new ChannelConfig.chConfig(string.Empty);
            }
            // Analog entries are not matched by row Tag. A new array is allocated when the length
            // differs, and rows map to entries by position.
            if (achannelinfo == null || dgvChannel.RowCount != achannelinfo.Length)
            {
                achannelinfo = new ChannelConfig.AnalogCHInfo[dgvChannel.RowCount];
            }


            for (int i = 0; i < dgvChannel.RowCount; i++)
            {
                try
                {
                    // Rows with an empty number are skipped. The scramble and mute fields do not
                    // exist for analog; lock, favorite, parental lock, name, frequency, standard
                    // and audio mode are saved.
                    if (System.Convert.ToInt32(dgvChannel[0, i].Value) > 0)
                    {
                        achannelinfo[i].IndexNum = i;
                        achannelinfo[i].CHNum = System.Convert.ToInt32(dgvChannel[0, i].Value);
                        if (dgvChannel["LockCol", i].Value != null)
                        {
                            achannelinfo[i].IsLock = System.Convert.ToBoolean(dgvChannel["LockCol", i].Value);
                        }
                        if (dgvChannel["FavoCol", i].Value != null)
                        {
                            achannelinfo[i].BeFavorite = System.Convert.ToBoolean(dgvChannel["FavoCol", i].Value);
                        }
                        if (dgvChannel["ParentCol", i].Value != null)
                        {
                            achannelinfo[i].BeParentalLocked = System.Convert.ToBoolean(dgvChannel["ParentCol", i].Value);
                        }
                        if (dgvChannel["ChNameCol", i].Value != null)
                        {
                            achannelinfo[i].CHName = dgvChannel["ChNameCol", i].Value.ToString();
                        }
                        achannelinfo[i].Frequency = System.Convert.ToInt32(dgvChannel["FreqCol", i].Value);
                        if (dgvChannel["StandCol", i].Value != null)
                        {
                            int StandardID = 0;
                            // The standard and audio mode cells hold display strings.
                            // ChannelConfig turns them back into numeric IDs. Each ID starts at 0
                            // before the lookup, so 0 is stored if the lookup leaves it unchanged.
                            ChannelConfig.getStringtoStandard(dgvChannel["StandCol", i].Value.ToString(), ref StandardID);
                            achannelinfo[i].Standard = StandardID;
                        }
                        if (dgvChannel["AudioCol", i].Value != null)
                        {
                            int AudioModeID = 0;
                            ChannelConfig.getStringtoAudioMode(dgvChannel["AudioCol", i].Value.ToString(), ref AudioModeID);
                            achannelinfo[i].AudioMode = AudioModeID;
                        }
                    }
                }
                catch (Exception err)
                {
                    InitWindow.MainPanel.WriteErrorMessage("SaveAnalogChannel error: " + err.Message);
                }
            }
            {
                // The tuner's list is reallocated when the lengths differ and then overwritten
                // entry by entry.
                if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].aInfo.Length != achannelinfo.Length)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].aInfo = new ChannelConfig.AnalogCHInfo[achannelinfo.Length];
                }
                for (int i = 0; i < achannelinfo.Length; i++)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].aInfo[i] = achannelinfo[i];
                }
            }
            try
            {

                ChannelConfig.setRecord(Path, file, false, achannelinfo);
                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].SetChannelList();
                // After the list is rebuilt, the tuner switches to its current channel again so a
                // changed frequency or standard takes effect.
                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].SwitchChannel(InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].ChannelNow,false);
            }
            catch (Exception err)
            {
                InitWindow.MainPanel.WriteErrorMessage("SaveAnalogChannel error:" + err.Message);
            }           
            isEdit = false;
        }

        /// <summary>
        /// Fills the grid from the analog file that matches the tuner's input mode and returns
        /// whether that file exists. When it exists but holds no channels, the grid is left as it
        /// was and the result is still true. grBase_IsVisibleChanged shows the analog controls only
        /// when this returns true.
        /// </summary>
        private bool LoadAnalogChannel(string Path, string file)
        {
            if (Path == string.Empty || file == string.Empty)
            {
                Path = InitWindow.SettingFolder + "\\ChannelTable\\";
                try
                {
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].isAntennaMode)
                    {
                        file = "Antenna.ini";
                    }
                    else if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].isCableMode)
                    {
                        file = "Cable.ini";
                    }
                }
                catch (Exception err)
                {
                    InitWindow.MainPanel.WriteErrorMessage("LoadAnalogChannel error: " + err.Message);
                    file = "Cable.ini";
                }
            }
            PIDCol.Visible = false;
            VIDCol.Visible = false;
            BandwidthCol.Visible = false;
            ProviderCol.Visible = false;
            ScrambleColCol.Visible = false;
            LockCol.Visible = true;
            StandCol.Visible = true;
            AudioCol.Visible = true;
            // Parent Lock is made visible here, and it stays visible for every table loaded
            // afterwards, because the other loads never hide it again.
            ParentCol.Visible = true;
            AIDCol.Visible = false;
            ServiceIDCol.Visible = false;
            if (File.Exists(Path + "\\" + file))
            {
                ChannelConfig = new ChannelConfig.chConfig(System.Windows.Forms.Application.StartupPath);
                int total;
                total = ChannelConfig.getTotalChannelCount(Path, file);
                if (total > 0)
                {
                    // Analog entries are filled without first setting up audio arrays, unlike the
                    // digital entries.
                    achannelinfo = new ChannelConfig.AnalogCHInfo[total];
                    ChannelConfig.getRecordbyFilename(Path, file, ref achannelinfo);
                    dgvChannel.Rows.Clear();
                    dgvChannel.Rows.Add(achannelinfo.Length);
                    // The same swap of two entries and their IndexNum values as in the digital
                    // loads, driven by Reorder.
                    if (isReorder)
                    {
                        ChannelConfig.AnalogCHInfo temp;
                        int index = achannelinfo[oldChannelIndex].IndexNum;
                        achannelinfo[oldChannelIndex].IndexNum = achannelinfo[newChannelIndex].IndexNum;
                        achannelinfo[newChannelIndex].IndexNum = index;
                        temp = achannelinfo[oldChannelIndex];
                        achannelinfo[oldChannelIndex] = achannelinfo[newChannelIndex];
                        achannelinfo[newChannelIndex] = temp;
                    }
                    // The analog load does not set row Tags. Its save maps rows to entries by
                    // position.
                    for (int i = 0; i < achannelinfo.Length; i++)
                    {
                        if (achannelinfo[i].IndexNum >= 0)
                        {
                            dgvChannel[0, i].Value = (i + 1);
                            dgvChannel["LockCol", i].Value = achannelinfo[i].IsLock;
                            dgvChannel["FavoCol", i].Value = achannelinfo[i].BeFavorite;
                            dgvChannel["ParentCol", i].Value = achannelinfo[i].BeParentalLocked;
                            dgvChannel["ChNameCol", i].Value = achannelinfo[i].CHName;
                            dgvChannel["FreqCol", i].Value = achannelinfo[i].Frequency;
                            string tempString = string.Empty;
                            // Numeric standard and audio mode IDs are shown as names from the
                            // hidden lists, so the combo cells can display them.
                            ChannelConfig.getStandardtoString(achannelinfo[i].Standard, ref tempString);
                            dgvChannel["StandCol", i].Value = tempString;
                            string tempAudioMode = string.Empty;
                            ChannelConfig.getAudioModetoString(achannelinfo[i].AudioMode, ref tempAudioMode);
                            dgvChannel["AudioCol", i].Value = tempAudioMode;
                        }
                    }
                }
                return true;
            }
            dgvChannel.Rows.Clear();
            return false;
        }//LoadAnalogChannel

        #endregion

        #region FM

        /// <summary>
        /// Saves the FM grid to ChannelTable\FM.ini by default. Only number, favorite, name and
        /// frequency are stored. The array is reallocated by length with no Tag mapping, and the
        /// focused tuner's fInfo list is replaced with the result.
        /// </summary>
        private void SaveFMChannel(string Path, string file)
        {
            if (Path == string.Empty || file == string.Empty)
            {
                Path = InitWindow.SettingFolder + "\\ChannelTable\\";
                file = "FM.ini";
            }

            // If old file does not exist, create default channel list
            if (!File.Exists(Path + file))
            {
                ChannelConfig = new ChannelConfig.chConfig(string.Empty);
            }
            if (fchannelinfo == null || dgvChannel.RowCount != fchannelinfo.Length)
            {
                fchannelinfo = new ChannelConfig.FMInfo[dgvChannel.RowCount];
            }
            // Rows with an empty number are skipped. An empty name is saved as an empty string.
            for (int i = 0; i < dgvChannel.RowCount; i++)
            {
                try
                {
                    if (System.Convert.ToInt32(dgvChannel[0, i].Value) > 0)
                    {
                        fchannelinfo[i].IndexNum = i;
                        fchannelinfo[i].CHNum = System.Convert.ToInt32(dgvChannel[0, i].Value);                        
                        if (dgvChannel["FavoCol", i].Value != null)
                        {
                            fchannelinfo[i].BeFavorite = System.Convert.ToBoolean(dgvChannel["FavoCol", i].Value);
                        }
                        if (dgvChannel["ChNameCol", i].Value != null)
                        {
                            fchannelinfo[i].CHName = dgvChannel["ChNameCol", i].Value.ToString();
                        }
                        else
                        {
                            fchannelinfo[i].CHName = string.Empty;
                        }
                        fchannelinfo[i].Frequency = System.Convert.ToInt32(dgvChannel["FreqCol", i].Value);
                    }
                }
                catch (Exception err)
                {
                    InitWindow.MainPanel.WriteErrorMessage("SaveFMChannel error: " + err.Message);
                }
            }
            {
                if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].fInfo.Length != fchannelinfo.Length)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].fInfo = new ChannelConfig.FMInfo[fchannelinfo.Length];
                }
                for (int i = 0; i < fchannelinfo.Length; i++)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].fInfo[i] = fchannelinfo[i];
                }
            }
            try
            {
                ChannelConfig.setRecord(Path, file, false, fchannelinfo);
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].SetChannelList();
                }
            }
            catch (Exception err)
            {
                InitWindow.MainPanel.WriteErrorMessage("SaveFMChannel error:" + err.Message);
            }            
            isEdit = false;
        }

        /// <summary>
        /// Loads an FM file and shows only the number, favorite, name and frequency columns. It has
        /// no reorder branch, so a renumber on an FM table just reloads the file in its stored
        /// order.
        /// </summary>
        private void LoadFMChannel(string Path, string file)
        {
            if (Path == string.Empty || file == string.Empty)
            {
                Path = InitWindow.SettingFolder + "\\ChannelTable\\";
                file = "FM.ini";
            }
            PIDCol.Visible = false;
            VIDCol.Visible = false;
            BandwidthCol.Visible = false;
            ProviderCol.Visible = false;
            ScrambleColCol.Visible = false;
            LockCol.Visible = false;
            StandCol.Visible = false;
            AudioCol.Visible = false;
            AIDCol.Visible = false;
            ServiceIDCol.Visible = false;
            if (File.Exists(Path + "\\" + file))
            {
                ChannelConfig = new ChannelConfig.chConfig(System.Windows.Forms.Application.StartupPath);
                int total;
                total = ChannelConfig.getTotalChannelCount(Path, file);
                if (total > 0)
                {
                    fchannelinfo = new ChannelConfig.FMInfo[total];
                    ChannelConfig.getRecordbyFilename(Path, file, ref fchannelinfo);
                    dgvChannel.Rows.Clear();
                    dgvChannel.Rows.Add(fchannelinfo.Length);
                    for (int i = 0; i < fchannelinfo.Length; i++)
                    {
                        if (fchannelinfo[i].IndexNum >= 0)
                        {
                            dgvChannel[0, i].Value = (i + 1);
                            dgvChannel["FavoCol", i].Value = fchannelinfo[i].BeFavorite;
                            dgvChannel["ChNameCol", i].Value = fchannelinfo[i].CHName;
                            dgvChannel["FreqCol", i].Value = fchannelinfo[i].Frequency;                            
                        }
                    }
                }
            }
            else
            {
                dgvChannel.Rows.Clear();
            }            
        }//LoadFMChannel

        #endregion

        /// <summary>
        /// Commits any cell edit in progress, then saves the table of the first focused tuner kind
        /// to its default file. The order is analog, FM, DVB-T, ATSC, DVB-C, DVB-S. It does nothing
        /// when no device has focus.
        /// </summary>
        private void btSaveChange_Click(object sender, RoutedEventArgs e)
        {
            if (InitWindow.MainPanel.FocusDeviceID != -1)
            {
                dgvChannel.CommitEdit(System.Windows.Forms.DataGridViewDataErrorContexts.Commit);
                if (InitWindow.MainPanel.FocusAtunerID != -1)
                {
                    SaveAnalogChannel(string.Empty, string.Empty);
                }
                else if (InitWindow.MainPanel.FocusFtunerID != -1)
                {
                    SaveFMChannel(string.Empty, string.Empty);
                }
                else if (InitWindow.MainPanel.FocusDtunerID != -1)
                {
                    SaveDigitalChannel(string.Empty, string.Empty);
                }
                else if (InitWindow.MainPanel.FocusTtunerID != -1)
                {
                    SaveATSCChannel(string.Empty, string.Empty);
                }
                else if (InitWindow.MainPanel.FocusCtunerID != -1)
                {
                    SaveDVBCChannel(string.Empty, string.Empty);
                }
                else if (InitWindow.MainPanel.FocusStunerID != -1)
                {
                    SaveDVBSChannel(string.Empty, string.Empty);
                }
            }
        }

        /// <summary>
        /// Writes the grid to a file the user picks, using the save method for the focused tuner
        /// kind. The start folder is the settings folder, or the user's documents folder in OEM
        /// mode.
        /// </summary>
        private void btExport_Click(object sender, RoutedEventArgs e)
        {
            if (InitWindow.MainPanel.FocusDeviceID != -1)
            {
                dgvChannel.CommitEdit(System.Windows.Forms.DataGridViewDataErrorContexts.Commit);
                if (InitWindow.MainPanel.FocusAtunerID != -1)
                {
                    System.Windows.Forms.SaveFileDialog fd = new System.Windows.Forms.SaveFileDialog();
                    fd.Filter = "ini files (*.ini)|*.ini";
                    fd.AddExtension = true;
                    if (!InitWindow.MainPanel.isOEM)
                    {
                        fd.InitialDirectory = InitWindow.SettingFolder;
                    }
                    else
                    {
                        fd.InitialDirectory = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\";
                    }
                    if (fd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        // A separator is added to the folder because the save methods join Path
                        // and file directly.
                        string tempPath = Path.GetDirectoryName(fd.FileName) + "\\";
                        string tempFile = Path.GetFileName(fd.FileName);
                        SaveAnalogChannel(tempPath, tempFile);
                        
                    }
                }
                else if (InitWindow.MainPanel.FocusFtunerID != -1)
                {
                    System.Windows.Forms.SaveFileDialog fd = new System.Windows.Forms.SaveFileDialog();
                    fd.Filter = "ini files (*.ini)|*.ini";
                    fd.AddExtension = true;
                    if (!InitWindow.MainPanel.isOEM)
                    {
                        fd.InitialDirectory = InitWindow.SettingFolder;
                    }
                    else
                    {
                        fd.InitialDirectory = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\";
                    }
                    if (fd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        string tempPath = Path.GetDirectoryName(fd.FileName) + "\\";
                        string tempFile = Path.GetFileName(fd.FileName);
                        SaveFMChannel(tempPath, tempFile);
                        
                    }
                }
                else if (InitWindow.MainPanel.FocusDtunerID != -1)
                {
                    System.Windows.Forms.SaveFileDialog fd = new System.Windows.Forms.SaveFileDialog();
                    fd.Filter = "ini files (*.ini)|*.ini";
                    fd.AddExtension = true;
                    if (!InitWindow.MainPanel.isOEM)
                    {
                        fd.InitialDirectory = InitWindow.SettingFolder;
                    }
                    else
                    {
                        fd.InitialDirectory = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\";
                    }
                    if (fd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        string tempPath = Path.GetDirectoryName(fd.FileName) + "\\";
                        string tempFile = Path.GetFileName(fd.FileName);
                        SaveDigitalChannel(tempPath, tempFile);
                        
                    }
                }
                else if (InitWindow.MainPanel.FocusTtunerID != -1)
                {
                    System.Windows.Forms.SaveFileDialog fd = new System.Windows.Forms.SaveFileDialog();
                    fd.Filter = "ini files (*.ini)|*.ini";
                    fd.AddExtension = true;
                    if (!InitWindow.MainPanel.isOEM)
                    {
                        fd.InitialDirectory = InitWindow.SettingFolder;
                    }
                    else
                    {
                        fd.InitialDirectory = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\";
                    }
                    if (fd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        string tempPath = Path.GetDirectoryName(fd.FileName) + "\\";
                        string tempFile = Path.GetFileName(fd.FileName);
                        SaveATSCChannel(tempPath, tempFile);
                        
                    }
                }
                else if (InitWindow.MainPanel.FocusCtunerID != -1)
                {
                    System.Windows.Forms.SaveFileDialog fd = new System.Windows.Forms.SaveFileDialog();
                    fd.Filter = "ini files (*.ini)|*.ini";
                    fd.AddExtension = true;
                    if (!InitWindow.MainPanel.isOEM)
                    {
                        fd.InitialDirectory = InitWindow.SettingFolder;
                    }
                    else
                    {
                        fd.InitialDirectory = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\";
                    }
                    if (fd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        string tempPath = Path.GetDirectoryName(fd.FileName) + "\\";
                        string tempFile = Path.GetFileName(fd.FileName);
                        SaveDVBCChannel(tempPath, tempFile);
                        
                    }
                }
                else if (InitWindow.MainPanel.FocusStunerID != -1)
                {
                    System.Windows.Forms.SaveFileDialog fd = new System.Windows.Forms.SaveFileDialog();
                    fd.Filter = "ini files (*.ini)|*.ini";
                    fd.AddExtension = true;
                    if (!InitWindow.MainPanel.isOEM)
                    {
                        fd.InitialDirectory = InitWindow.SettingFolder;
                    }
                    else
                    {
                        fd.InitialDirectory = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\";
                    }
                    if (fd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        string tempPath = Path.GetDirectoryName(fd.FileName) + "\\";
                        string tempFile = Path.GetFileName(fd.FileName);
                        SaveDVBSChannel(tempPath, tempFile);
                        
                    }
                }
            }
        }

        /// <summary>
        /// Loads a file the user picks into the grid, then saves it over the default table. The
        /// imported channels thus replace the tuner's own list and its default file.
        /// </summary>
        private void btImport_Click(object sender, RoutedEventArgs e)
        {
            if (InitWindow.MainPanel.FocusDeviceID != -1)
            {
                if (InitWindow.MainPanel.FocusAtunerID != -1)
                {
                    System.Windows.Forms.OpenFileDialog fd = new System.Windows.Forms.OpenFileDialog();
                    fd.Filter = "ini files (*.ini)|*.ini";
                    if (!InitWindow.MainPanel.isOEM)
                    {
                        fd.InitialDirectory = InitWindow.SettingFolder;
                    }
                    else
                    {
                        fd.InitialDirectory = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\";
                    }
                    if (fd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        // No trailing separator is added here, because the load methods insert one
                        // between folder and file.
                        string tempPath = Path.GetDirectoryName(fd.FileName);
                        string tempFile = Path.GetFileName(fd.FileName);
                        LoadAnalogChannel(tempPath, tempFile);
                        SaveAnalogChannel(string.Empty, string.Empty);
                    }
                }
                else if (InitWindow.MainPanel.FocusFtunerID != -1)
                {
                    System.Windows.Forms.OpenFileDialog fd = new System.Windows.Forms.OpenFileDialog();
                    fd.Filter = "ini files (*.ini)|*.ini";
                    if (!InitWindow.MainPanel.isOEM)
                    {
                        fd.InitialDirectory = InitWindow.SettingFolder;
                    }
                    else
                    {
                        fd.InitialDirectory = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\";
                    }
                    if (fd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        string tempPath = Path.GetDirectoryName(fd.FileName);
                        string tempFile = Path.GetFileName(fd.FileName);
                        LoadFMChannel(tempPath, tempFile);
                        SaveFMChannel(string.Empty, string.Empty);
                    }
                }
                else if (InitWindow.MainPanel.FocusDtunerID != -1)
                {
                    System.Windows.Forms.OpenFileDialog fd = new System.Windows.Forms.OpenFileDialog();
                    fd.Filter = "ini files (*.ini)|*.ini";
                    if (!InitWindow.MainPanel.isOEM)
                    {
                        fd.InitialDirectory = InitWindow.SettingFolder;
                    }
                    else
                    {
                        fd.InitialDirectory = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\";
                    }
                    if (fd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        string tempPath = Path.GetDirectoryName(fd.FileName);
                        string tempFile = Path.GetFileName(fd.FileName);
                        LoadDigitalChannel(tempPath, tempFile);
                        SaveDigitalChannel(string.Empty, string.Empty);
                    }
                }
                else if (InitWindow.MainPanel.FocusTtunerID != -1)
                {
                    System.Windows.Forms.OpenFileDialog fd = new System.Windows.Forms.OpenFileDialog();
                    fd.Filter = "ini files (*.ini)|*.ini";
                    if (!InitWindow.MainPanel.isOEM)
                    {
                        fd.InitialDirectory = InitWindow.SettingFolder;
                    }
                    else
                    {
                        fd.InitialDirectory = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\";
                    }
                    if (fd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        string tempPath = Path.GetDirectoryName(fd.FileName);
                        string tempFile = Path.GetFileName(fd.FileName);
                        LoadATSCChannel(tempPath, tempFile);
                        SaveATSCChannel(string.Empty, string.Empty);
                    }
                }
                else if (InitWindow.MainPanel.FocusCtunerID != -1)
                {
                    System.Windows.Forms.OpenFileDialog fd = new System.Windows.Forms.OpenFileDialog();
                    fd.Filter = "ini files (*.ini)|*.ini";
                    if (!InitWindow.MainPanel.isOEM)
                    {
                        fd.InitialDirectory = InitWindow.SettingFolder;
                    }
                    else
                    {
                        fd.InitialDirectory = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\";
                    }
                    if (fd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        string tempPath = Path.GetDirectoryName(fd.FileName);
                        string tempFile = Path.GetFileName(fd.FileName);
                        LoadDVBCChannel(tempPath, tempFile);
                        SaveDVBCChannel(string.Empty, string.Empty);
                    }
                }
                else if (InitWindow.MainPanel.FocusStunerID != -1)
                {
                    System.Windows.Forms.OpenFileDialog fd = new System.Windows.Forms.OpenFileDialog();
                    fd.Filter = "ini files (*.ini)|*.ini";
                    if (!InitWindow.MainPanel.isOEM)
                    {
                        fd.InitialDirectory = InitWindow.SettingFolder;
                    }
                    else
                    {
                        fd.InitialDirectory = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\";
                    }
                    if (fd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        string tempPath = Path.GetDirectoryName(fd.FileName);
                        string tempFile = Path.GetFileName(fd.FileName);
                        LoadDVBSChannel(tempPath, tempFile);
                        SaveDVBSChannel(string.Empty, string.Empty);
                    }
                }
            }
        }//btImport_Click

        /// <summary>
        /// Commits any edit in progress. If the table changed since the last save, the user is
        /// asked whether to save. The window is then hidden, not closed, so the same instance is
        /// shown again later and reloads its settings when it becomes visible.
        /// </summary>
        private void btExit_Click(object sender, RoutedEventArgs e)
        {
            dgvChannel.CommitEdit(System.Windows.Forms.DataGridViewDataErrorContexts.Commit);
            if ((isEdit) && ((MessageBox.Show(TalviVelUtility.Utility.GetLanuageString("ConfirmSaveChange", "Your channel config have been modified.Do you want to save channel config?"), " ", MessageBoxButton.YesNo)) == MessageBoxResult.Yes))
            {
                btSaveChange_Click(null, null);
            }
            Hide();
        }

        /// <summary>
        /// Group 0 shows every row and allows New and Delete. Group 1 shows only rows whose
        /// favorite cell is true and turns New and Delete off. The chosen group is stored in the
        /// registry.
        /// </summary>
        private void cbChannelGroup_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cbChannelGroup.SelectedIndex == 0)
            {
                btDelete.IsEnabled = true;
                btNew.IsEnabled = true; 
                for (int i = 0; i < dgvChannel.RowCount; i++)
                {
                    try
                    {
                        // A row that cannot be changed, such as the current row when it would be
                        // hidden, is logged and the loop goes on with the next row.
                        dgvChannel.Rows[i].Visible = true;
                    }
                    catch (Exception err)
                    {
                        InitWindow.MainPanel.WriteErrorMessage("cbChannelGroup_SelectionChanged 0 error: " + err.Message);
                    }
                }
            }
            else if (cbChannelGroup.SelectedIndex == 1)
            {
                btDelete.IsEnabled = false;
                btNew.IsEnabled = false; 
                for (int i = 0; i < dgvChannel.RowCount; i++)
                {
                    try
                    {
                        if (System.Convert.ToBoolean(dgvChannel["FavoCol", i].Value))
                        {
                            dgvChannel.Rows[i].Visible = true;
                        }
                        else
                        {
                            dgvChannel.Rows[i].Visible = false;
                        }
                    }
                    catch (Exception err)
                    {
                        InitWindow.MainPanel.WriteErrorMessage("cbChannelGroup_SelectionChanged 1 error: " + err.Message);
                    }
                }
            }

            RegistryKey myKey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (myKey != null)
            {
                myKey.SetValue("ChannelGroup", cbChannelGroup.SelectedIndex);
            }
        }//cbChannelGroup_SelectionChanged
        
        /// <summary>
        /// Inserts one row just below the given row index and copies every cell of that row into
        /// it. All rows are then renumbered 1 to count. For example, with five rows and index 2,
        /// the copy lands at index 3 and the numbers become 1 to 6. The copy has no row Tag, so the
        /// digital saves start it from a default entry.
        /// </summary>
        private void AddRow(int newnum)
        {
            dgvChannel.Rows.Insert(newnum + 1, 1);
            for (int i = 0; i < dgvChannel.ColumnCount; i++)
            {
                dgvChannel[i, newnum + 1].Value = dgvChannel[i, newnum].Value;
            }
            for (int i = 0; i < dgvChannel.RowCount; i++)
            {
                dgvChannel[0, i].Value = (i + 1);
            }
            
        }

        /// <summary>
        /// Removes the row at the given index and leaves the other numbers unchanged. The next save
        /// stores each remaining row's position as its IndexNum.
        /// </summary>
        private void DeleteRow(int index)
        {
            dgvChannel.Rows.RemoveAt(index);
        }

        private void ModifyRow()
        { 
        }

        /// <summary>
        /// Turns two one-based channel numbers into zero-based indices and reloads the focused
        /// tuner's table with isReorder set. The load then swaps those two entries. For example,
        /// Reorder(5, 2) swaps positions 4 and 1. The swap only affects the grid and working array
        /// until the table is saved.
        /// </summary>
        private void Reorder(int oldnum, int newnum)
        {
            if (InitWindow.MainPanel.FocusDeviceID != -1)
            {
                if (InitWindow.MainPanel.FocusAtunerID != -1)
                {
                    isReorder = true;
                    oldChannelIndex = oldnum - 1;
                    newChannelIndex = newnum - 1;
                    LoadAnalogChannel(string.Empty, string.Empty);

                }
                else if (InitWindow.MainPanel.FocusFtunerID != -1)
                {
                    isReorder = true;
                    oldChannelIndex = oldnum - 1;
                    newChannelIndex = newnum - 1;
                    LoadFMChannel(string.Empty, string.Empty);
                }
                else if (InitWindow.MainPanel.FocusDtunerID != -1)
                {
                    isReorder = true;
                    oldChannelIndex = oldnum - 1;
                    newChannelIndex = newnum - 1;
                    LoadDigitalChannel(string.Empty, string.Empty);
                }
                else if (InitWindow.MainPanel.FocusTtunerID != -1)
                {
                    isReorder = true;
                    oldChannelIndex = oldnum - 1;
                    newChannelIndex = newnum - 1;
                    LoadATSCChannel(string.Empty, string.Empty);
                }
                else if (InitWindow.MainPanel.FocusCtunerID != -1)
                {
                    isReorder = true;
                    oldChannelIndex = oldnum - 1;
                    newChannelIndex = newnum - 1;
                    LoadDVBCChannel(string.Empty, string.Empty);
                }
                else if (InitWindow.MainPanel.FocusStunerID != -1)
                {
                    isReorder = true;
                    oldChannelIndex = oldnum - 1;
                    newChannelIndex = newnum - 1;
                    LoadDVBSChannel(string.Empty, string.Empty);
                }
            }
            // Cleared here rather than inside the loads, so the flag affects only this reload and
            // never a later load.
            isReorder = false;
        }
    }//class ChannelPreviewSetupForm
}//namespace TiVme
