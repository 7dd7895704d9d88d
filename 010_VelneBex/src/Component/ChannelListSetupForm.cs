/*
 * Shows and edits the quick channel list filters for the tuner that currently has focus in
 * InitWindow.MainPanel. When grBase becomes visible, the filter flags of the focused tuner form
 * are read into three-entry combo boxes and four DiSEqC check boxes, and only the groups that
 * apply to that kind of tuner are shown. A user change, or a combo box change made from code while
 * bLoading is clear, runs ApplySetting. ApplySetting writes pairs of boolean flags back onto the
 * same tuner form and calls its SetChannelList. Both directions choose the tuner by testing the
 * focus IDs in the same order (A, F, D, T, C, S), so they address the same form. The shared
 * bLoading flag keeps the loading step from writing back.
 */
using System.Collections.Generic;
using TalviVelUtility;

namespace VelneBex.Component
{
    /// <summary>
    /// ChannelListSetupForm.xaml 的相互關係
    /// </summary>
    public partial class ChannelListSetupForm : System.Windows.Window
    {
        // Set while the controls are filled from code, so ApplySetting leaves the tuner untouched.
        private bool bLoading = false;

        /// <summary>
        /// Creates the window, attaches the change handlers, then fills the combo boxes. Handlers
        /// are attached before ResetLanguage runs, but bLoading is set around it, so the
        /// SelectedIndex assignments made there leave the focused tuner untouched.
        /// </summary>
        public ChannelListSetupForm()
        {
            InitializeComponent();

            // Only when isOEM is set is the background replaced with MainPanel.BackgroundColor;
            // otherwise the background defined for the window is kept.
            if (InitWindow.MainPanel.isOEM)
            {
                this.Background = InitWindow.MainPanel.BackgroundColor;
            }
            // IsVisibleChanged is the only place where the controls are refilled from tuner state.
            // Showing grBase again therefore reloads the values for whichever tuner has focus at
            // that moment, not for the tuner that had focus when the window was built.
            this.grBase.IsVisibleChanged += new System.Windows.DependencyPropertyChangedEventHandler(grBase_IsVisibleChanged);

            // Check boxes use Click, not Checked or Unchecked. WPF raises Click for user
            // interaction but not when IsChecked is assigned from code, so the IsChecked
            // assignments in grBase_IsVisibleChanged, btDefault_Click and btSelectAll_Click do not
            // call ApplySetting through these handlers.
            this.cbDiseqc1.Click += new System.Windows.RoutedEventHandler(cbDiseqc1_Click);
            this.cbDiseqc2.Click += new System.Windows.RoutedEventHandler(cbDiseqc2_Click);
            this.cbDiseqc3.Click += new System.Windows.RoutedEventHandler(cbDiseqc3_Click);
            this.cbDiseqc4.Click += new System.Windows.RoutedEventHandler(cbDiseqc4_Click);
            // Combo boxes use SelectionChanged, which also fires on assignments from code. Every
            // SelectedIndex assignment made while relabelling, or by the Select All and Default
            // buttons therefore ends in ApplySetting; those made while loading are skipped there.
            this.cbScramble.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(cbScramble_SelectionChanged);
            this.cbTV.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(cbTV_SelectionChanged);
            this.cbFavorite.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(cbFavorite_SelectionChanged);
            this.cbAntenna.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(cbAntenna_SelectionChanged);
            this.btSelectAll.Click += new System.Windows.RoutedEventHandler(btSelectAll_Click);
            this.btDefault.Click += new System.Windows.RoutedEventHandler(btDefault_Click);
            bLoading = true;
            ResetLanguage();
            bLoading = false;
            // Font sizes are fixed values and do not depend on the texts set by ResetLanguage, so
            // the order of these two calls has no effect on the result.
            ChangeFontSize();
            LoadImage();
        }



        /// <summary>
        /// The -1 guard drops the SelectionChanged event that ResetLanguage raises when Items.Clear
        /// empties the selection. The later restore of the index raises the event again with a real
        /// index. ApplySetting writes the antenna flags only when the focused tuner is reached
        /// through FocusTtunerID.
        /// </summary>
        void cbAntenna_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (cbAntenna.SelectedIndex != -1)
            {
                ApplySetting();
            }
        }

        /// <summary>
        /// Same guard as the antenna handler. The favourite pair is the one filter that
        /// ApplySetting writes for every tuner kind, including the A and F tuners.
        /// </summary>
        void cbFavorite_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (cbFavorite.SelectedIndex != -1)
            {
                ApplySetting();
            }
        }

        /// <summary>
        /// Same guard as the antenna handler. The TV and radio pair is written only for the D, T, C
        /// and S tuner branches in ApplySetting.
        /// </summary>
        void cbTV_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (cbTV.SelectedIndex != -1)
            {
                ApplySetting();
            }
        }

        /// <summary>
        /// Same guard as the antenna handler. The scramble pair is written only for the D, T, C and
        /// S tuner branches.
        /// </summary>
        void cbScramble_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (cbScramble.SelectedIndex != -1)
            {
                ApplySetting();
            }
        }

        /// <summary>
        /// The four check box handlers are identical. ApplySetting reads all four boxes at once, so
        /// the box that was clicked does not matter. The box values reach a tuner only in the
        /// FocusStunerID branch.
        /// </summary>
        void cbDiseqc4_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            ApplySetting();
        }

        void cbDiseqc3_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            ApplySetting();
        }

        void cbDiseqc2_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            ApplySetting();
        }

        void cbDiseqc1_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            ApplySetting();
        }

        /// <summary>
        /// Refills the controls from the focused tuner form. The test uses grBase.Visibility rather
        /// than the event's new value, so any IsVisible change while the property is Visible
        /// triggers a reload. Each filter is stored as two flags and shown as one index: 0 means
        /// only the first flag, 1 means only the second, and 2 means both. The reverse mapping
        /// differs between filters when both flags are false, as traced in the branches below.
        /// </summary>
        void grBase_IsVisibleChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            // When FocusDeviceID is -1 nothing is read, and the controls keep the selections and
            // group visibility from the last load.
            if (grBase.Visibility == System.Windows.Visibility.Visible && InitWindow.MainPanel.FocusDeviceID != -1)
            {
                bLoading = true;
                // Precedence order is A, then F, D, T, C and S. Only the first focus ID that is
                // not -1 is used, even if several are set, and ApplySetting follows the same order
                // so that it writes back to the form read here.
                if (InitWindow.MainPanel.FocusAtunerID != -1)
                {
                    // Favourite mapping: (true, false) gives 0 and (true, true) gives 2. When
                    // bCLFavorite is false the result is 1 whatever bCLNotFavorite holds, so
                    // (false, false) also shows as 1.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].bCLFavorite == true)
                    {
                        if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].bCLNotFavorite == true)
                        {
                            // Each assignment here raises SelectionChanged, but ApplySetting skips
                            // it while bLoading is set, so the flags stay as loaded.
                            cbFavorite.SelectedIndex = 2;
                        }
                        else
                        {
                            cbFavorite.SelectedIndex = 0;
                        }
                    }
                    else
                    {
                        cbFavorite.SelectedIndex = 1;
                    }

                    // A tuners show only the favourite group. Hidden keeps the layout space of the
                    // other groups, so the favourite group stays in its place.
                    grScramble.Visibility = System.Windows.Visibility.Hidden;
                    grTV.Visibility = System.Windows.Visibility.Hidden;
                    grFavorite.Visibility = System.Windows.Visibility.Visible;
                    grATSC.Visibility = System.Windows.Visibility.Hidden;
                    grDiseqc.Visibility = System.Windows.Visibility.Hidden;
                }
                else if (InitWindow.MainPanel.FocusFtunerID != -1)
                {
                    // The FM form is handled like the A tuner: only the favourite pair is read,
                    // with the same mapping, and only the favourite group is shown.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].bCLFavorite == true)
                    {
                        if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].bCLNotFavorite == true)
                        {
                            cbFavorite.SelectedIndex = 2;
                        }
                        else
                        {
                            cbFavorite.SelectedIndex = 0;
                        }
                    }
                    else
                    {
                        cbFavorite.SelectedIndex = 1;
                    }

                    grScramble.Visibility = System.Windows.Visibility.Hidden;
                    grTV.Visibility = System.Windows.Visibility.Hidden;
                    grFavorite.Visibility = System.Windows.Visibility.Visible;
                    grATSC.Visibility = System.Windows.Visibility.Hidden;
                    grDiseqc.Visibility = System.Windows.Visibility.Hidden;
                                    

                }
                else if (InitWindow.MainPanel.FocusDtunerID != -1)
                {
                    // Scramble mapping follows the favourite rule: (true, false) gives 0 and
                    // (true, true) gives 2, and bCLScramble false gives 1 whatever bCLNotScramble
                    // holds.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].bCLScramble == true)
                    {
                        if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].bCLNotScramble == true)
                        {
                            cbScramble.SelectedIndex = 2;
                        }
                        else
                        {
                            cbScramble.SelectedIndex = 0;
                        }
                    }
                    else
                    {
                        cbScramble.SelectedIndex = 1;
                    }

                    // TV mapping differs for both flags false. (true, true) gives 2, (true, false)
                    // gives 0 and (false, true) gives 1, but (false, false) also gives 2. Once
                    // ApplySetting runs with index 2, the flags become (true, true).
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].bCLTV == true)
                    {
                        if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].bCLRadio == true)
                        {
                            cbTV.SelectedIndex = 2;
                        }
                        else
                        {
                            cbTV.SelectedIndex = 0;
                        }
                    }
                    else
                    {
                        if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].bCLRadio == true)
                        {
                            cbTV.SelectedIndex = 1;
                        }
                        else
                        {
                            cbTV.SelectedIndex = 2;
                        }
                    }

                    // Same favourite mapping as for the A tuner.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].bCLFavorite == true)
                    {
                        if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].bCLNotFavorite == true)
                        {
                            cbFavorite.SelectedIndex = 2;
                        }
                        else
                        {
                            cbFavorite.SelectedIndex = 0;
                        }
                    }
                    else
                    {
                        cbFavorite.SelectedIndex = 1;
                    }

                    // D tuners show the scramble, TV and favourite groups and hide the antenna and
                    // DiSEqC groups.
                    grScramble.Visibility = System.Windows.Visibility.Visible;
                    grTV.Visibility = System.Windows.Visibility.Visible;
                    grFavorite.Visibility = System.Windows.Visibility.Visible;
                    grATSC.Visibility = System.Windows.Visibility.Hidden;
                    grDiseqc.Visibility = System.Windows.Visibility.Hidden;
                    
                    
                }
                else if (InitWindow.MainPanel.FocusTtunerID != -1)
                {
                    // The ATSC form is read with the same scramble, TV and favourite rules as the
                    // D tuner. It additionally has the antenna and cable pair below.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].bCLScramble == true)
                    {
                        if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].bCLNotScramble == true)
                        {
                            cbScramble.SelectedIndex = 2;
                        }
                        else
                        {
                            cbScramble.SelectedIndex = 0;
                        }
                    }
                    else
                    {
                        cbScramble.SelectedIndex = 1;
                    }

                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].bCLTV == true)
                    {
                        if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].bCLRadio == true)
                        {
                            cbTV.SelectedIndex = 2;
                        }
                        else
                        {
                            cbTV.SelectedIndex = 0;
                        }
                    }
                    else
                    {
                        if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].bCLRadio == true)
                        {
                            cbTV.SelectedIndex = 1;
                        }
                        else
                        {
                            cbTV.SelectedIndex = 2;
                        }
                    }

                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].bCLFavorite == true)
                    {
                        if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].bCLNotFavorite == true)
                        {
                            cbFavorite.SelectedIndex = 2;
                        }
                        else
                        {
                            cbFavorite.SelectedIndex = 0;
                        }
                    }
                    else
                    {
                        cbFavorite.SelectedIndex = 1;
                    }

                    // Antenna mapping follows the TV rule. (true, false) gives 0, (false, true)
                    // gives 1, and both true or both false give 2.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].bCLAntenna == true)
                    {
                        if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].bCLCable == true)
                        {
                            cbAntenna.SelectedIndex = 2;
                        }
                        else
                        {
                            cbAntenna.SelectedIndex = 0;
                        }
                    }
                    else
                    {
                        if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].bCLCable == true)
                        {
                            cbAntenna.SelectedIndex = 1;
                        }
                        else
                        {
                            cbAntenna.SelectedIndex = 2;
                        }
                    }
                    

                    // This is the only branch that shows grATSC. The antenna combo box therefore
                    // appears only for tuners reached through FocusTtunerID.
                    grDiseqc.Visibility = System.Windows.Visibility.Hidden;
                    grScramble.Visibility = System.Windows.Visibility.Visible;
                    grTV.Visibility = System.Windows.Visibility.Visible;
                    grFavorite.Visibility = System.Windows.Visibility.Visible;
                    grATSC.Visibility = System.Windows.Visibility.Visible;
                    
                    
                }
				else if (InitWindow.MainPanel.FocusCtunerID != -1)
				{
					
					// The CTV form uses the same three filters and mappings as the D tuner. It has
					// no antenna pair and no DiSEqC boxes.
					if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].bCLScramble == true)
					{
						if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].bCLNotScramble == true)
						{
							cbScramble.SelectedIndex = 2;
						}
						else
						{
							cbScramble.SelectedIndex = 0;
						}
					}
					else
					{
						cbScramble.SelectedIndex = 1;
					}
					
					if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].bCLTV == true)
					{
						if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].bCLRadio == true)
						{
							cbTV.SelectedIndex = 2;
						}
						else
						{
							cbTV.SelectedIndex = 0;
						}
					}
					else
					{
						if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].bCLRadio == true)
						{
							cbTV.SelectedIndex = 1;
						}
						else
						{
							cbTV.SelectedIndex = 2;
						}
					}
					
					if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].bCLFavorite == true)
					{
						if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].bCLNotFavorite == true)
						{
							cbFavorite.SelectedIndex = 2;
						}
						else
						{
							cbFavorite.SelectedIndex = 0;
						}
					}
					else
					{
						cbFavorite.SelectedIndex = 1;
					}
					
					// Same visible groups as the D tuner.
					grScramble.Visibility = System.Windows.Visibility.Visible;
					grTV.Visibility = System.Windows.Visibility.Visible;
					grFavorite.Visibility = System.Windows.Visibility.Visible;
					grATSC.Visibility = System.Windows.Visibility.Hidden;
					grDiseqc.Visibility = System.Windows.Visibility.Hidden;
					
					
				}
                else if (InitWindow.MainPanel.FocusStunerID != -1)
                {
                    // The STV form uses the same scramble, TV and favourite mappings. It also has
                    // the four DiSEqC booleans read below.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].bCLScramble == true)
                    {
                        if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].bCLNotScramble == true)
                        {
                            cbScramble.SelectedIndex = 2;
                        }
                        else
                        {
                            cbScramble.SelectedIndex = 0;
                        }
                    }
                    else
                    {
                        cbScramble.SelectedIndex = 1;
                    }

                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].bCLTV == true)
                    {
                        if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].bCLRadio == true)
                        {
                            cbTV.SelectedIndex = 2;
                        }
                        else
                        {
                            cbTV.SelectedIndex = 0;
                        }
                    }
                    else
                    {
                        if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].bCLRadio == true)
                        {
                            cbTV.SelectedIndex = 1;
                        }
                        else
                        {
                            cbTV.SelectedIndex = 2;
                        }
                    }

                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].bCLFavorite == true)
                    {
                        if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].bCLNotFavorite == true)
                        {
                            cbFavorite.SelectedIndex = 2;
                        }
                        else
                        {
                            cbFavorite.SelectedIndex = 0;
                        }
                    }
                    else
                    {
                        cbFavorite.SelectedIndex = 1;
                    }

                    // Assigning a bool to the nullable IsChecked leaves every box checked or
                    // unchecked, never indeterminate. Because these assignments do not raise
                    // Click, they call no handler even apart from bLoading.
                    cbDiseqc1.IsChecked = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].bDiseqc1;
                    cbDiseqc2.IsChecked = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].bDiseqc2;
                    cbDiseqc3.IsChecked = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].bDiseqc3;
                    cbDiseqc4.IsChecked = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].bDiseqc4;

                    // Only S tuners show grDiseqc. No other branch changes the IsChecked values,
                    // which keep whatever was last set.
                    grScramble.Visibility = System.Windows.Visibility.Visible;
                    grTV.Visibility = System.Windows.Visibility.Visible;
                    grFavorite.Visibility = System.Windows.Visibility.Visible;
                    grATSC.Visibility = System.Windows.Visibility.Hidden;
                    grDiseqc.Visibility = System.Windows.Visibility.Visible;
                    
                    
                }
                // Cleared after whichever branch ran, or after none ran when every tuner focus ID
                // is -1. From here on, any selection change writes back to the tuner.
                bLoading = false;
            }
        }

        /// <summary>
        /// Writes the current control values to the focused tuner form and then calls that form's
        /// SetChannelList. Each combo box index becomes a flag pair: 0 gives (true, false), 1 gives
        /// (false, true) and 2 gives (true, true). Only the filters that belong to the tuner kind
        /// are written. For example, an A tuner with favourite index 1 ends with bCLFavorite false
        /// and bCLNotFavorite true. The method is public and has no -1 guard of its own.
        /// </summary>
        public void ApplySetting()
        {
            // Suppresses every write while the controls are being filled from code, whether that
            // happens in the constructor or in grBase_IsVisibleChanged.
            if (bLoading)
            {
                return;
            }
            // With no focused device, nothing is written and no channel list is rebuilt.
            if (InitWindow.MainPanel.FocusDeviceID != -1)
            {
                // Same precedence as the loader, so the flags go back to the form that the
                // controls were read from, provided the focus IDs did not change in the meantime.
                if (InitWindow.MainPanel.FocusAtunerID != -1)
                {
                    // A SelectedIndex of -1 matches no case and leaves both flags unchanged.
                    // SetChannelList below is still called in that case.
                    switch (cbFavorite.SelectedIndex)
                    {
                        case 0:
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].bCLFavorite = true;
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].bCLNotFavorite = false;
                            break;
                        case 1:
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].bCLFavorite = false;
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].bCLNotFavorite = true;
                            break;
                        case 2:
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].bCLFavorite = true;
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].bCLNotFavorite = true;
                            break;
                    }
                    // Called after the flags are set, so the rebuilt list already sees the new
                    // favourite filter.
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].SetChannelList();
                }
                else if (InitWindow.MainPanel.FocusFtunerID != -1)
                {
                    // The FM branch mirrors the A tuner branch: only the favourite pair is written
                    // before SetChannelList.
                    switch (cbFavorite.SelectedIndex)
                    {
                        case 0:
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].bCLFavorite = true;
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].bCLNotFavorite = false;
                            break;
                        case 1:
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].bCLFavorite = false;
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].bCLNotFavorite = true;
                            break;
                        case 2:
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].bCLFavorite = true;
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].bCLNotFavorite = true;
                            break;
                    }
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].SetChannelList();
                }
                else if (InitWindow.MainPanel.FocusDtunerID != -1)
                {
                    // Scramble index 2 sets both flags true. The loader maps (true, true) back to
                    // 2, so a write followed by a reload shows the same index.
                    switch (cbScramble.SelectedIndex)
                    {
                        case 0:
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].bCLScramble = true;
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].bCLNotScramble = false;
                            break;
                        case 1:
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].bCLScramble = false;
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].bCLNotScramble = true;
                            break;
                        case 2:
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].bCLScramble = true;
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].bCLNotScramble = true;
                            break;
                    }

                    // TV index 2 writes (true, true), which the loader maps back to 2. The
                    // loader's other route to 2, both flags false, is never written from here.
                    switch (cbTV.SelectedIndex)
                    {
                        case 0:
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].bCLTV = true;
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].bCLRadio = false;
                            break;
                        case 1:
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].bCLTV = false;
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].bCLRadio = true;
                            break;
                        case 2:
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].bCLTV = true;
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].bCLRadio = true;
                            break;
                    }

                    // Favourite is written last for this tuner. The three switches are
                    // independent, so their order does not affect the stored flags.
                    switch (cbFavorite.SelectedIndex)
                    {
                        case 0:
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].bCLFavorite = true;
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].bCLNotFavorite = false;
                            break;
                        case 1:
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].bCLFavorite = false;
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].bCLNotFavorite = true;
                            break;
                        case 2:
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].bCLFavorite = true;
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].bCLNotFavorite = true;
                            break;
                    }
                    

                    // All three pairs are set before this call, so the rebuilt list uses the
                    // complete new filter at once.
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].SetChannelList();
                    
                }
                else if (InitWindow.MainPanel.FocusTtunerID != -1)
                {
                    // The ATSC form receives the same three pairs as the D tuner and then the
                    // antenna pair.
                    switch (cbScramble.SelectedIndex)
                    {
                        case 0:
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].bCLScramble = true;
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].bCLNotScramble = false;
                            break;
                        case 1:
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].bCLScramble = false;
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].bCLNotScramble = true;
                            break;
                        case 2:
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].bCLScramble = true;
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].bCLNotScramble = true;
                            break;
                    }

                    switch (cbTV.SelectedIndex)
                    {
                        case 0:
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].bCLTV = true;
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].bCLRadio = false;
                            break;
                        case 1:
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].bCLTV = false;
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].bCLRadio = true;
                            break;
                        case 2:
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].bCLTV = true;
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].bCLRadio = true;
                            break;
                    }

                    switch (cbFavorite.SelectedIndex)
                    {
                        case 0:
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].bCLFavorite = true;
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].bCLNotFavorite = false;
                            break;
                        case 1:
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].bCLFavorite = false;
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].bCLNotFavorite = true;
                            break;
                        case 2:
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].bCLFavorite = true;
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].bCLNotFavorite = true;
                            break;
                    }

                    // Only this branch reads cbAntenna. For other tuner kinds, the antenna
                    // selection stays in the control and is never stored.
                    switch (cbAntenna.SelectedIndex)
                    {
                        case 0:
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].bCLAntenna = true;
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].bCLCable = false;
                            break;
                        case 1:
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].bCLAntenna = false;
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].bCLCable = true;
                            break;
                        case 2:
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].bCLAntenna = true;
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].bCLCable = true;
                            break;
                    }
                    // Runs after all four pairs are written.
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].SetChannelList();
                }
				else if (InitWindow.MainPanel.FocusCtunerID != -1)
				{
					// The CTV form receives the scramble, TV and favourite pairs only. cbAntenna
					// and the DiSEqC boxes are ignored for it.
					switch (cbScramble.SelectedIndex)
					{
						case 0:
							InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].bCLScramble = true;
							InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].bCLNotScramble = false;
							break;
						case 1:
							InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].bCLScramble = false;
							InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].bCLNotScramble = true;
							break;
						case 2:
							InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].bCLScramble = true;
							InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].bCLNotScramble = true;
							break;
					}
					
					switch (cbTV.SelectedIndex)
					{
						case 0:
							InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].bCLTV = true;
							InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].bCLRadio = false;
							break;
						case 1:
							InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].bCLTV = false;
							InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].bCLRadio = true;
							break;
						case 2:
							InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].bCLTV = true;
							InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].bCLRadio = true;
							break;
					}
					
					switch (cbFavorite.SelectedIndex)
					{
						case 0:
							InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].bCLFavorite = true;
							InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].bCLNotFavorite = false;
							break;
						case 1:
							InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].bCLFavorite = false;
							InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].bCLNotFavorite = true;
							break;
						case 2:
							InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].bCLFavorite = true;
							InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].bCLNotFavorite = true;
							break;
					}
					
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].SetChannelList();
				}
                else if (InitWindow.MainPanel.FocusStunerID != -1)
                {
                    // The STV form receives the three shared pairs and then the four DiSEqC
                    // booleans.
                    switch (cbScramble.SelectedIndex)
                    {
                        case 0:
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].bCLScramble = true;
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].bCLNotScramble = false;
                            break;
                        case 1:
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].bCLScramble = false;
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].bCLNotScramble = true;
                            break;
                        case 2:
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].bCLScramble = true;
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].bCLNotScramble = true;
                            break;
                    }

                    switch (cbTV.SelectedIndex)
                    {
                        case 0:
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].bCLTV = true;
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].bCLRadio = false;
                            break;
                        case 1:
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].bCLTV = false;
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].bCLRadio = true;
                            break;
                        case 2:
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].bCLTV = true;
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].bCLRadio = true;
                            break;
                    }

                    switch (cbFavorite.SelectedIndex)
                    {
                        case 0:
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].bCLFavorite = true;
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].bCLNotFavorite = false;
                            break;
                        case 1:
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].bCLFavorite = false;
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].bCLNotFavorite = true;
                            break;
                        case 2:
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].bCLFavorite = true;
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].bCLNotFavorite = true;
                            break;
                    }
                    // IsChecked is a nullable bool. Value requires a non-null state, which holds
                    // while the boxes are two-state and are filled only with bool values as in the
                    // loader and the buttons.
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].bDiseqc1 = cbDiseqc1.IsChecked.Value;
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].bDiseqc2 = cbDiseqc2.IsChecked.Value;
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].bDiseqc3 = cbDiseqc3.IsChecked.Value;
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].bDiseqc4 = cbDiseqc4.IsChecked.Value;

                    // Called after the DiSEqC booleans are stored, so the rebuilt list reflects
                    // both the filter pairs and the box states.
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].SetChannelList();
                }
            }
        }

        /// <summary>
        /// Default values are scramble 1, meaning not scrambled only, and index 2 for TV, favourite
        /// and antenna, with all four DiSEqC boxes checked. SelectionChanged is raised only for
        /// combo boxes whose index actually changes, so ApplySetting runs between zero and four
        /// times here.
        /// </summary>
        void btDefault_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            cbScramble.SelectedIndex = 1;
            cbTV.SelectedIndex = 2;
            cbFavorite.SelectedIndex = 2;
            cbAntenna.SelectedIndex = 2;
            cbDiseqc1.IsChecked = true;
            cbDiseqc2.IsChecked = true;
            cbDiseqc3.IsChecked = true;
            cbDiseqc4.IsChecked = true;
        }

        /// <summary>
        /// Sets every combo box to index 2 and checks every DiSEqC box. This differs from
        /// btDefault_Click only in the scramble index, 2 instead of 1. As there, ApplySetting runs
        /// once for each combo box whose index changes.
        /// </summary>
        void btSelectAll_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            cbScramble.SelectedIndex = 2;
            cbTV.SelectedIndex = 2;
            cbFavorite.SelectedIndex = 2;
            cbAntenna.SelectedIndex = 2;
            cbDiseqc1.IsChecked = true;
            cbDiseqc2.IsChecked = true;
            cbDiseqc3.IsChecked = true;
            cbDiseqc4.IsChecked = true;
        }

        /// <summary>
        /// Fixed sizes: 16 for the filter heading, 14 for most labels, combo boxes and check boxes,
        /// and 12 for the three buttons and lbAntenna.
        /// </summary>
        private void ChangeFontSize()
        {
            lbFilter.FontSize = 16;
            lbScramble.FontSize = 14;
            cbScramble.FontSize = 14;
            lbTV.FontSize = 14;
            cbTV.FontSize = 14;
            lbFavorite.FontSize = 14;
            cbFavorite.FontSize = 14;
            cbDiseqc1.FontSize = 14;
            cbDiseqc2.FontSize = 14;
            cbDiseqc3.FontSize = 14;
            cbDiseqc4.FontSize = 14;
            btSelectAll.FontSize = 12;
            btDefault.FontSize = 12;
            btApply.FontSize = 12;
            lbAntenna.FontSize = 12;
            cbAntenna.FontSize = 14;
        }

        /// <summary>
        /// Refills each combo box with three entries taken from Utility.GetLanuageString, then
        /// restores the previous index, and relabels the other controls. Items.Clear always leaves
        /// the index at -1, so restoring it always raises SelectionChanged. Outside the
        /// constructor, where bLoading is clear, each call therefore runs ApplySetting four times,
        /// once per combo box, for the focused tuner.
        /// </summary>
        public void ResetLanguage()
        {
            // Saved before Items.Clear because clearing drops the selection. When nothing was
            // selected, the default is used instead: 1 here, 2 for TV and favourite, and 0 for
            // antenna.
            int index = cbScramble.SelectedIndex;
            if (index == -1)
            {
                index = 1;
            }
            // Clearing raises SelectionChanged with index -1, which the handler's guard ignores.
            // The index restored below is always 0 to 2, so it is valid for the three items added
            // back.
            cbScramble.Items.Clear();
            cbScramble.Items.Add(Utility.GetLanuageString("ScrambleChannel", "Scramble Channel"));
            cbScramble.Items.Add(Utility.GetLanuageString("NotScrambleChannel", "Not Scramble Channel"));
            cbScramble.Items.Add(Utility.GetLanuageString("ShowAllChannel", "Show All Channel"));
            // This assignment raises SelectionChanged and so calls ApplySetting for the focused
            // tuner, unless bLoading is set.
            cbScramble.SelectedIndex = index;

            // Defaults to 2 when nothing is selected. Each call to Utility.GetLanuageString passes
            // a key and an English text.
            index = cbTV.SelectedIndex;
            if (index == -1)
            {
                index = 2;
            }
            cbTV.Items.Clear();
            cbTV.Items.Add(Utility.GetLanuageString("TVChannel", "TV Channel"));
            cbTV.Items.Add(Utility.GetLanuageString("RadioChannel", "Radio Channel"));
            cbTV.Items.Add(Utility.GetLanuageString("ShowAllChannel", "Show All Channel"));
            cbTV.SelectedIndex = index;

            // Defaults to 2 when nothing is selected. The entry order matches the ApplySetting
            // cases: favourite, not favourite, then all.
            index = cbFavorite.SelectedIndex;
            if (index == -1)
            {
                index = 2;
            }
            cbFavorite.Items.Clear();
            cbFavorite.Items.Add(Utility.GetLanuageString("FavoriteChannel", "Favorite Channel"));
            cbFavorite.Items.Add(Utility.GetLanuageString("NotFavoriteChannel", "Not Favorite Channel"));
            cbFavorite.Items.Add(Utility.GetLanuageString("ShowAllChannel", "Show All Channel"));
            cbFavorite.SelectedIndex = index;
            
            // Defaults to 0, antenna only, when nothing is selected. btDefault_Click uses 2 for
            // the same box.
            index = cbAntenna.SelectedIndex;
            if (index == -1)
            {
                index = 0;
            }
            cbAntenna.Items.Clear();
            cbAntenna.Items.Add(Utility.GetLanuageString("AntennaChannel", "Antenna Channel"));
            cbAntenna.Items.Add(Utility.GetLanuageString("CableChannel", "Cable Channel"));
            cbAntenna.Items.Add(Utility.GetLanuageString("ShowAllChannel", "Show All Channel"));
            cbAntenna.SelectedIndex = index;


            // The labels are plain text with no selection state, so reassigning them raises none
            // of the handlers attached in the constructor.
            lbFilter.Content = Utility.GetLanuageString("FilterOption", "Quick Channel List Option");
            lbScramble.Content = Utility.GetLanuageString("ScrambleorNot", "Show scramble channel or not scramble channel");
            lbTV.Content = Utility.GetLanuageString("TVorRadio", "Show tv Channel or radio channel");
            lbFavorite.Content = Utility.GetLanuageString("FavoriteorNot", "Show favorite channel or not favorite channel");
            // All four box labels come from one key, and each has its number appended with a
            // space, such as " 1".
            cbDiseqc1.Content = Utility.GetLanuageString("Diseqc", "Diseqc") + " 1";
            cbDiseqc2.Content = Utility.GetLanuageString("Diseqc", "Diseqc") + " 2";
            cbDiseqc3.Content = Utility.GetLanuageString("Diseqc", "Diseqc") + " 3";
            cbDiseqc4.Content = Utility.GetLanuageString("Diseqc", "Diseqc") + " 4";
            btSelectAll.Content = Utility.GetLanuageString("SelectAll", "Select All");
            btDefault.Content = Utility.GetLanuageString("RestoreToDefaultValue", "Restore Default");
            btApply.Content = Utility.GetLanuageString("Confirm", "Confirm");
            lbAntenna.Content = Utility.GetLanuageString("Antenna", "Antenna");
        }

        public void LoadImage()
        {
            
        }

    }
}
