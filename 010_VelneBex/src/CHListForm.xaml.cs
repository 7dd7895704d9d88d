/*
 * Drives a pop-up window of eleven channel labels that lets the user pick a channel for whichever
 * tuner form currently has focus, by mouse or by remote-control calls. Each label's slot maps to a
 * channel value in lbIndex. Hovering, wheel scrolling or the Up and Down keys move a red highlight
 * and update SelectedChannel. A left click or RC_Key_Enter hands SelectedChannel to the focused
 * form's SwitchChannel, then hides the window by moving it off screen. The focused form is found
 * through the Focus*ID fields on InitWindow.MainPanel, and its setCHList, ShowCHList and
 * CHListTimer are driven from here.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Drawing;
namespace VelneBex
{
    /// <summary>
    /// CHListForm.xaml 的互動邏輯
    /// </summary>
    public partial class CHListForm : Window
    {
        /// <summary>
        /// Channel value under the highlight, copied from lbIndex; -1 means nothing is chosen, and
        /// the click handler does nothing while it is -1. Each hide step in this class resets it to
        /// -1.
        /// </summary>
        public int SelectedChannel = -1;
        /// <summary>
        /// One entry per label, in the same order as CHListLabel, holding the channel value shown
        /// in that slot; -1 marks a slot with no value. The remote-control methods search it for
        /// SelectedChannel to find which label is highlighted.
        /// </summary>
        public int[] lbIndex = new int[] { -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1 };
        /// <summary>
        /// Labels in slot order, so a position here is also a position in lbIndex; the handlers
        /// find the sender's slot by scanning this list.
        /// </summary>
        public List<Label> CHListLabel = new List<Label>();
        /// <summary>
        /// When false, wheel events are ignored, and Up or Down at the edge of the list only moves
        /// the highlight instead of asking the tuner form to shift the list with setCHList.
        /// </summary>
        public bool canWheel;
        public CHListForm()
        {
            // The lbChannel labels are created by InitializeComponent, so they can only be
            // collected and wired after this call.
            InitializeComponent();
            this.Background = System.Windows.Media.Brushes.LightSkyBlue;
            // Added in display order; every handler relies on list position matching both label
            // position and lbIndex slot.
            CHListLabel.Add(lbChannel1);
            CHListLabel.Add(lbChannel2);
            CHListLabel.Add(lbChannel3);
            CHListLabel.Add(lbChannel4);
            CHListLabel.Add(lbChannel5);
            CHListLabel.Add(lbChannel6);
            CHListLabel.Add(lbChannel7);
            CHListLabel.Add(lbChannel8);
            CHListLabel.Add(lbChannel9);
            CHListLabel.Add(lbChannel10);
            CHListLabel.Add(lbChannel11);
            // All eleven labels share one set of handlers, which tell the labels apart by
            // comparing sender against CHListLabel.
            lbChannel1.MouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(lbChannel_MouseLeftButtonUp);
            lbChannel2.MouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(lbChannel_MouseLeftButtonUp);
            lbChannel3.MouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(lbChannel_MouseLeftButtonUp);
            lbChannel4.MouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(lbChannel_MouseLeftButtonUp);
            lbChannel5.MouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(lbChannel_MouseLeftButtonUp);
            lbChannel6.MouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(lbChannel_MouseLeftButtonUp);
            lbChannel7.MouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(lbChannel_MouseLeftButtonUp);
            lbChannel8.MouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(lbChannel_MouseLeftButtonUp);
            lbChannel9.MouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(lbChannel_MouseLeftButtonUp);
            lbChannel10.MouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(lbChannel_MouseLeftButtonUp);
            lbChannel11.MouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(lbChannel_MouseLeftButtonUp);
            lbChannel1.MouseEnter += new System.Windows.Input.MouseEventHandler(lbChannel_MouseEnter);
            lbChannel2.MouseEnter += new System.Windows.Input.MouseEventHandler(lbChannel_MouseEnter);
            lbChannel3.MouseEnter += new System.Windows.Input.MouseEventHandler(lbChannel_MouseEnter);
            lbChannel4.MouseEnter += new System.Windows.Input.MouseEventHandler(lbChannel_MouseEnter);
            lbChannel5.MouseEnter += new System.Windows.Input.MouseEventHandler(lbChannel_MouseEnter);
            lbChannel6.MouseEnter += new System.Windows.Input.MouseEventHandler(lbChannel_MouseEnter);
            lbChannel7.MouseEnter += new System.Windows.Input.MouseEventHandler(lbChannel_MouseEnter);
            lbChannel8.MouseEnter += new System.Windows.Input.MouseEventHandler(lbChannel_MouseEnter);
            lbChannel9.MouseEnter += new System.Windows.Input.MouseEventHandler(lbChannel_MouseEnter);
            lbChannel10.MouseEnter += new System.Windows.Input.MouseEventHandler(lbChannel_MouseEnter);
            lbChannel11.MouseEnter += new System.Windows.Input.MouseEventHandler(lbChannel_MouseEnter);
            lbChannel1.MouseLeave += new System.Windows.Input.MouseEventHandler(lbChannel_MouseLeave);
            lbChannel2.MouseLeave += new System.Windows.Input.MouseEventHandler(lbChannel_MouseLeave);
            lbChannel3.MouseLeave += new System.Windows.Input.MouseEventHandler(lbChannel_MouseLeave);
            lbChannel4.MouseLeave += new System.Windows.Input.MouseEventHandler(lbChannel_MouseLeave);
            lbChannel5.MouseLeave += new System.Windows.Input.MouseEventHandler(lbChannel_MouseLeave);
            lbChannel6.MouseLeave += new System.Windows.Input.MouseEventHandler(lbChannel_MouseLeave);
            lbChannel7.MouseLeave += new System.Windows.Input.MouseEventHandler(lbChannel_MouseLeave);
            lbChannel8.MouseLeave += new System.Windows.Input.MouseEventHandler(lbChannel_MouseLeave);
            lbChannel9.MouseLeave += new System.Windows.Input.MouseEventHandler(lbChannel_MouseLeave);
            lbChannel10.MouseLeave += new System.Windows.Input.MouseEventHandler(lbChannel_MouseLeave);
            lbChannel11.MouseLeave += new System.Windows.Input.MouseEventHandler(lbChannel_MouseLeave);
            lbChannel1.MouseWheel += new MouseWheelEventHandler(lbChannel_MouseWheel);
            lbChannel2.MouseWheel += new MouseWheelEventHandler(lbChannel_MouseWheel);
            lbChannel3.MouseWheel += new MouseWheelEventHandler(lbChannel_MouseWheel);
            lbChannel4.MouseWheel += new MouseWheelEventHandler(lbChannel_MouseWheel);
            lbChannel5.MouseWheel += new MouseWheelEventHandler(lbChannel_MouseWheel);
            lbChannel6.MouseWheel += new MouseWheelEventHandler(lbChannel_MouseWheel);
            lbChannel7.MouseWheel += new MouseWheelEventHandler(lbChannel_MouseWheel);
            lbChannel8.MouseWheel += new MouseWheelEventHandler(lbChannel_MouseWheel);
            lbChannel9.MouseWheel += new MouseWheelEventHandler(lbChannel_MouseWheel);
            lbChannel10.MouseWheel += new MouseWheelEventHandler(lbChannel_MouseWheel);
            lbChannel11.MouseWheel += new MouseWheelEventHandler(lbChannel_MouseWheel);
        }
        #region 滑鼠事件
        /// <summary>
        /// Moves the choice one entry through the focused form's full info array rather than
        /// through the visible slots, wrapping at both ends, then asks that form to redraw around
        /// the new entry with setCHList. SelectedChannel is used here as a position in that array.
        /// Example: with 5 entries and SelectedChannel 4, a downward turn gives 5, which wraps to
        /// 0; an upward turn from 0 gives -1, which wraps to 4.
        /// </summary>
        private void lbChannel_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (canWheel == true)
                {
                    int index = 0;
                    // Finds the slot of the label under the pointer, so that label can be turned
                    // red after the form call.
                    foreach (Label temp in CHListLabel)
                    {
                        if (sender.Equals(temp) == true)
                        {
                            break;
                        }
                        index++;
                    }
                    int tmpSelect = -1, tmpC = -1;
                    try
                    {
                        // A negative Delta means the wheel was turned toward the user, which steps
                        // forward to the next entry.
                        if (e.Delta < 0)
                        {
                            tmpSelect = SelectedChannel + 1;
                        }
                        else
                        {
                            tmpSelect = SelectedChannel - 1;
                        }
                        // Only one form is served, the first whose focus ID is not -1, tried in
                        // the order ATVForm, FMForm, DTVForm, ATSCForm, CTVForm, then STVForm.
                        if (InitWindow.MainPanel.FocusDeviceID != -1)
                        {
                            if (InitWindow.MainPanel.FocusAtunerID != -1)
                            {
                                // tmpC is the number of entries in the focused form's aInfo; the
                                // wrap keeps tmpSelect within 0 to tmpC - 1.
                                tmpC = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[
                                    InitWindow.MainPanel.FocusAtunerID].aInfo.Length;
                                if (tmpSelect >= tmpC)
                                    tmpSelect = 0;
                                else if (tmpSelect < 0)
                                    tmpSelect = tmpC - 1;

                                // If the entry reached has IsLock false, the loop keeps stepping
                                // in the same direction, wrapping as before, until it lands on an
                                // entry with IsLock true. Example: with 4 entries, moving forward
                                // to 2 where entries 2 and 3 have IsLock false and entry 0 has
                                // IsLock true, the loop visits 3, then 0, and stops at 0.
                                if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[
                                    InitWindow.MainPanel.FocusAtunerID].aInfo[
                                    tmpSelect].IsLock == false)
                                {
                                    // tries caps the loop at tmpC steps, so it ends even when no
                                    // entry has IsLock true.
                                    int tries = 0;
                                    do
                                    {
                                        if (e.Delta < 0)
                                        {
                                            tmpSelect++;
                                            if (tmpSelect >= tmpC)
                                                tmpSelect = 0;
                                        }
                                        else
                                        {
                                            tmpSelect--;
                                            if (tmpSelect < 0)
                                                tmpSelect = tmpC - 1;
                                        }
                                    }
                                    while (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[
                                    InitWindow.MainPanel.FocusAtunerID].aInfo[
                                    tmpSelect].IsLock == false && ++tries < tmpC);
                                }
                                // setCHList always receives the wrapped position, never the raw
                                // value from before wrapping.
                                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[
                                InitWindow.MainPanel.FocusAtunerID].setCHList(tmpSelect);
                            }
                            else if (InitWindow.MainPanel.FocusFtunerID != -1)
                            {
                                // For FMForm the position is wrapped but no setCHList call
                                // follows, so only the sender label's colour changes below.
                                tmpC = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[
                                    InitWindow.MainPanel.FocusFtunerID].fInfo.Length;
                                if (tmpSelect >= tmpC)
                                    tmpSelect = 0;
                                else if (tmpSelect < 0)
                                    tmpSelect = tmpC - 1;
                            }
                            else if (InitWindow.MainPanel.FocusDtunerID != -1)
                            {
                                tmpC = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[
                                    InitWindow.MainPanel.FocusDtunerID].dInfo.Length;
                                if (tmpSelect >= tmpC)
                                    tmpSelect = 0;
                                else if (tmpSelect < 0)
                                    tmpSelect = tmpC - 1;
                                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[
                                InitWindow.MainPanel.FocusDtunerID].setCHList(tmpSelect);
                            }
                            else if (InitWindow.MainPanel.FocusTtunerID != -1)
                            {
                                tmpC = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[
                                    InitWindow.MainPanel.FocusTtunerID].tInfo.Length;
                                if (tmpSelect >= tmpC)
                                    tmpSelect = 0;
                                else if (tmpSelect < 0)
                                    tmpSelect = tmpC - 1;
                                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[
                                InitWindow.MainPanel.FocusTtunerID].setCHList(tmpSelect);
                            }
                            else if (InitWindow.MainPanel.FocusCtunerID != -1)
                            {
                                tmpC = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[
                                    InitWindow.MainPanel.FocusCtunerID].cInfo.Length;
                                if (tmpSelect >= tmpC)
                                    tmpSelect = 0;
                                else if (tmpSelect < 0)
                                    tmpSelect = tmpC - 1;
                                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[
                                InitWindow.MainPanel.FocusCtunerID].setCHList(tmpSelect);
                            }
                            else if (InitWindow.MainPanel.FocusStunerID != -1)
                            {
                                tmpC = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[
                                    InitWindow.MainPanel.FocusStunerID].sInfo.Length;
                                if (tmpSelect >= tmpC)
                                    tmpSelect = 0;
                                else if (tmpSelect < 0)
                                    tmpSelect = tmpC - 1;
                                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[
                                InitWindow.MainPanel.FocusStunerID].setCHList(tmpSelect);
                            }
                            // Runs after whichever branch was taken, as long as a device is
                            // focused, marking the label under the pointer red.
                            CHListLabel[index].Foreground = System.Windows.Media.Brushes.Red;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception from the lookups or the form calls, such as an index
                        // outside an array, is logged through MainPanel, and the wheel event has
                        // no further effect.
                        InitWindow.MainPanel.WriteErrorMessage("Channel List MouseWheel error: " + ex.Message);
                    }
            }
        }
        /// <summary>
        /// Returns the label the pointer left to black and re-enables the focused form's
        /// CHListTimer, undoing the pause made in lbChannel_MouseEnter. FMForm gets no timer call,
        /// matching its empty branch on enter.
        /// </summary>
        private void lbChannel_MouseLeave(object sender, MouseEventArgs e)
        {
            foreach (Label temp in CHListLabel)
            {
                if (sender.Equals(temp) == true)
                {
                    temp.Foreground = System.Windows.Media.Brushes.Black;
                    break;//使用 break 或 return 語句離開 foreach 區塊
                }
            }
            // Uses the same first-match focus order as the other handlers, except that CTVForm is
            // tried before ATSCForm here.
            if (InitWindow.MainPanel.FocusDeviceID != -1)
            {
                if (InitWindow.MainPanel.FocusAtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[
                    InitWindow.MainPanel.FocusAtunerID].CHListTimer.Enabled = true;
                }
                else if (InitWindow.MainPanel.FocusFtunerID != -1)
                {
                }
                else if (InitWindow.MainPanel.FocusDtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[
                    InitWindow.MainPanel.FocusDtunerID].CHListTimer.Enabled = true;
                }
                else if (InitWindow.MainPanel.FocusCtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[
                    InitWindow.MainPanel.FocusCtunerID].CHListTimer.Enabled = true;
                }
                else if (InitWindow.MainPanel.FocusTtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[
                    InitWindow.MainPanel.FocusTtunerID].CHListTimer.Enabled = true;
                }
                else if (InitWindow.MainPanel.FocusStunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[
                    InitWindow.MainPanel.FocusStunerID].CHListTimer.Enabled = true;
                }
            }
        }
        /// <summary>
        /// Hovering is what selects: the label under the pointer becomes the only red label and
        /// SelectedChannel takes its lbIndex value, so a later click or RC_Key_Enter uses that
        /// value.
        /// </summary>
        private void lbChannel_MouseEnter(object sender, MouseEventArgs e)
        {
            this.Focus();
            int index = 0;
            foreach (Label temp in CHListLabel)
            {
                if (sender.Equals(temp) == true)
                {
                    break;
                }
                index++;
            }
            Label tmpL = null;
            // Every other label is reset to black, so at most one red label remains even if the
            // keys or the wheel left another one red.
            for (int i = 0; i < CHListLabel.Count; i++)
            {
                tmpL = CHListLabel[i];
                if (index == i)
                {
                    tmpL.Foreground = System.Windows.Media.Brushes.Red;
                }
                else
                {
                    tmpL.Foreground = System.Windows.Media.Brushes.Black;
                }
            }
            // A slot holding -1 sets SelectedChannel to -1, which makes a click on that label do
            // nothing.
            SelectedChannel = lbIndex[index];

            // Pauses the focused form's CHListTimer while the pointer is over a label;
            // lbChannel_MouseLeave turns it back on.
            if (InitWindow.MainPanel.FocusDeviceID != -1)
            {
                if (InitWindow.MainPanel.FocusAtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[
                    InitWindow.MainPanel.FocusAtunerID].CHListTimer.Enabled = false;
                }
                else if (InitWindow.MainPanel.FocusFtunerID != -1)
                {
                }
                else if (InitWindow.MainPanel.FocusDtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[
                    InitWindow.MainPanel.FocusDtunerID].CHListTimer.Enabled = false;
                }
                else if (InitWindow.MainPanel.FocusTtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[
                    InitWindow.MainPanel.FocusTtunerID].CHListTimer.Enabled = false;
                }
                else if (InitWindow.MainPanel.FocusCtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[
                    InitWindow.MainPanel.FocusCtunerID].CHListTimer.Enabled = false;
                }
                else if (InitWindow.MainPanel.FocusStunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[
                    InitWindow.MainPanel.FocusStunerID].CHListTimer.Enabled = false;
                }
            }
        }
        /// <summary>
        /// Sends SelectedChannel to the focused form's SwitchChannel, passing true as a second
        /// argument only to ATVForm, then hides the window. It reads only SelectedChannel and the
        /// focus IDs, never sender or e, which is why RC_Key_Enter can call it with nulls.
        /// </summary>
        private void lbChannel_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try 
            {
                // With no device focused or no channel chosen, nothing happens and the window
                // stays open.
                if (InitWindow.MainPanel.FocusDeviceID != -1 && SelectedChannel != -1)
                {
                    if (InitWindow.MainPanel.FocusAtunerID != -1)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[
                        InitWindow.MainPanel.FocusAtunerID].SwitchChannel(SelectedChannel,true);
                    }
                    else if (InitWindow.MainPanel.FocusFtunerID != -1)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[
                        InitWindow.MainPanel.FocusFtunerID].SwitchChannel(SelectedChannel);
                    }
                    else if (InitWindow.MainPanel.FocusDtunerID != -1)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[
                        InitWindow.MainPanel.FocusDtunerID].SwitchChannel(SelectedChannel);
                    }
                    else if (InitWindow.MainPanel.FocusTtunerID != -1)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[
                        InitWindow.MainPanel.FocusTtunerID].SwitchChannel(SelectedChannel);
                    }
                    else if (InitWindow.MainPanel.FocusCtunerID != -1)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[
                        InitWindow.MainPanel.FocusCtunerID].SwitchChannel(SelectedChannel);
                    }
                    else if (InitWindow.MainPanel.FocusStunerID != -1)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[
                        InitWindow.MainPanel.FocusStunerID].SwitchChannel(SelectedChannel);
                    }
                    // The window is hidden and also parked at Top -1000. SelectedChannel is
                    // cleared so the next opening starts with no choice.
                    this.Visibility = Visibility.Hidden;
                    this.Top = -1000;
                    SelectedChannel = -1;
                }
            }
            catch (Exception ex)
            {
                // Errors from SwitchChannel are logged, and the window then stays visible, because
                // the hide steps come after that call.
                InitWindow.MainPanel.WriteErrorMessage("CHList DbClick error: " + ex.Message);
            }
        }
        #endregion
        #region 遙控器
        /// <summary>
        /// Toggles the list. When it is hidden, the focused form's ShowCHList is called and the
        /// label whose lbIndex value equals SelectedChannel is marked red. When it is visible, it
        /// is hidden with the same steps a click uses. Nothing in this method sets Visibility to
        /// Visible itself.
        /// </summary>
        public void RC_CHList_Show()
        {
            if (this.Visibility == Visibility.Hidden)
            {
                // With no device focused the method does nothing, and the window stays hidden.
                if (InitWindow.MainPanel.FocusDeviceID != -1)
                {
                    if (InitWindow.MainPanel.FocusAtunerID != -1)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[
                            InitWindow.MainPanel.FocusAtunerID].ShowCHList();
                    }
                    else if (InitWindow.MainPanel.FocusFtunerID != -1)
                    {

                    }
                    else if (InitWindow.MainPanel.FocusDtunerID != -1)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[
                            InitWindow.MainPanel.FocusDtunerID].ShowCHList();
                    }
                    else if (InitWindow.MainPanel.FocusTtunerID != -1)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[
                            InitWindow.MainPanel.FocusTtunerID].ShowCHList();
                    }
                    else if (InitWindow.MainPanel.FocusCtunerID != -1)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[
                            InitWindow.MainPanel.FocusCtunerID].ShowCHList();
                    }
                    else if (InitWindow.MainPanel.FocusStunerID != -1)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[
                            InitWindow.MainPanel.FocusStunerID].ShowCHList();
                    }
                    //選取目前的頻道
                    int index = 0;
                    // Linear search for the slot holding SelectedChannel. If none matches, index
                    // ends at 11 and is clamped below to the last slot, 10. Example: with lbIndex
                    // starting 3, 4, 5 and SelectedChannel 5, index is 2 and the third label turns
                    // red.
                    foreach (int temp in lbIndex)
                    {
                        if (SelectedChannel == temp)
                        {
                            break;
                        }
                        index++;
                    }
                    if (index > 10)
                        index = 10;
                    // Only this label is changed; the others keep whatever colour they had.
                    CHListLabel[index].Foreground = System.Windows.Media.Brushes.Red;
                }
            }
            else
            {
                // Same hide steps as the click handler, but without switching channel.
                this.Visibility = Visibility.Hidden;
                this.Top = -1000;
                SelectedChannel = -1;
            }
        }
        /// <summary>
        /// Moves the highlight one slot up. When the top label is already red, the focused form is
        /// asked to shift the list instead: with canWheel set, its setCHList gets the value in slot
        /// 5 (lbIndex[4]), and the top slot is then selected again.
        /// </summary>
        public void RC_Key_Up()
        {
            // The red foreground is the record of which label is highlighted. This tests whether
            // the top label currently carries Brushes.Red.
            if (CHListLabel[0].Foreground != System.Windows.Media.Brushes.Red)
            {
                int index = 0;
                // Finds the slot of SelectedChannel, clamped to 10 if absent. Example:
                // SelectedChannel found in slot 3 moves the red highlight to slot 2 and takes
                // lbIndex[2].
                foreach (int temp in lbIndex)
                {
                    if (SelectedChannel == temp)
                    {
                        break;
                    }
                    index++;
                }
                if (index > 10)
                    index = 10;
                // Slot 0 is left unchanged here, since nothing lies above it.
                if (index != 0)
                {
                    CHListLabel[index].Foreground = System.Windows.Media.Brushes.Black;
                    CHListLabel[index - 1].Foreground = System.Windows.Media.Brushes.Red;
                    SelectedChannel = lbIndex[index - 1];
                }
            }
            else
            {
                if (InitWindow.MainPanel.FocusDeviceID != -1)
                {
                    // Without canWheel no form call is made, and only the reselection of slot 0
                    // below runs.
                    if (canWheel == true)
                    {
                        if (InitWindow.MainPanel.FocusAtunerID != -1)
                        {
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[
                            InitWindow.MainPanel.FocusAtunerID].setCHList(lbIndex[4]);
                        }
                        else if (InitWindow.MainPanel.FocusFtunerID != -1)
                        {
                        }
                        else if (InitWindow.MainPanel.FocusDtunerID != -1)
                        {
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[
                            InitWindow.MainPanel.FocusDtunerID].setCHList(lbIndex[4]);
                        }
                        else if (InitWindow.MainPanel.FocusTtunerID != -1)
                        {
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[
                            InitWindow.MainPanel.FocusTtunerID].setCHList(lbIndex[4]);
                        }
                        else if (InitWindow.MainPanel.FocusCtunerID != -1)
                        {
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[
                            InitWindow.MainPanel.FocusCtunerID].setCHList(lbIndex[4]);
                        }
                        else if (InitWindow.MainPanel.FocusStunerID != -1)
                        {
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[
                            InitWindow.MainPanel.FocusStunerID].setCHList(lbIndex[4]);
                        }
                    }
                    // Read after setCHList returns, so it takes whatever value slot 0 holds at
                    // that moment. It runs whether or not canWheel is set, but only while a device
                    // is focused.
                    SelectedChannel = lbIndex[0];
                    lbChannel1.Foreground = System.Windows.Media.Brushes.Red;
                }
            }
        }
        /// <summary>
        /// Moves the highlight one slot down within the labels that fit in the window. That count
        /// is Height / 25 rounded to a whole number: a height of 275 gives 11 slots, 150 gives 6.
        /// At the last visible slot the list is shifted through setCHList(lbIndex[6]) when canWheel
        /// is set; otherwise the last visible slot is simply reselected.
        /// </summary>
        public void RC_Key_Down()
        {
            // Convert.ToInt16 rounds to nearest, with halves going to the even number, so a height
            // of 262.5 gives 10.5, which becomes 10.
            int windowIndex = Convert.ToInt16(this.Height / 25);
            // windowIndex - 1 is the last slot shown; windowIndex must lie between 1 and 11 for
            // this to stay inside CHListLabel.
            if (CHListLabel[windowIndex - 1].Foreground != System.Windows.Media.Brushes.Red)
            {
                int index = 0;
                foreach (int temp in lbIndex)
                {
                    if (SelectedChannel == temp)
                    {
                        break;
                    }
                    index++;
                }
                if (index >= windowIndex)
                    index = windowIndex - 1;//最後一個CH不判斷，因為已有最後一個if判斷過了
                // The last visible slot is excluded here, since it has no slot below it.
                if (index < windowIndex - 1)
                {
                    CHListLabel[index].Foreground = System.Windows.Media.Brushes.Black;
                    CHListLabel[index + 1].Foreground = System.Windows.Media.Brushes.Red;
                    // Example: with windowIndex 11 and SelectedChannel in slot 4, the red
                    // highlight moves to slot 5 and SelectedChannel takes lbIndex[5].
                    SelectedChannel = lbIndex[index + 1];
                }
            }
            else
            {
                if (InitWindow.MainPanel.FocusDeviceID != -1)
                {
                    // Only with canWheel set does reaching the bottom ask the form to shift the
                    // list.
                    if (canWheel == true)
                    {
                        if (InitWindow.MainPanel.FocusAtunerID != -1)
                        {
                            // Passes the value in slot 7 (lbIndex[6]), mirroring the Up key's use
                            // of lbIndex[4].
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[
                            InitWindow.MainPanel.FocusAtunerID].setCHList(lbIndex[6]);
                        }
                        else if (InitWindow.MainPanel.FocusFtunerID != -1)
                        {
                        }
                        else if (InitWindow.MainPanel.FocusDtunerID != -1)
                        {
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[
                            InitWindow.MainPanel.FocusDtunerID].setCHList(lbIndex[6]);
                        }
                        else if (InitWindow.MainPanel.FocusTtunerID != -1)
                        {
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[
                            InitWindow.MainPanel.FocusTtunerID].setCHList(lbIndex[6]);
                        }
                        else if (InitWindow.MainPanel.FocusCtunerID != -1)
                        {
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[
                            InitWindow.MainPanel.FocusCtunerID].setCHList(lbIndex[6]);
                        }
                        else if (InitWindow.MainPanel.FocusStunerID != -1)
                        {
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[
                            InitWindow.MainPanel.FocusStunerID].setCHList(lbIndex[6]);
                        }
                        // After the shift the last label, slot 10, is selected whatever
                        // windowIndex is. lbIndex is read after setCHList returns.
                        SelectedChannel = lbIndex[10];
                        lbChannel11.Foreground = System.Windows.Media.Brushes.Red;
                    }
                    else
                    {
                        // Without canWheel the last visible slot stays selected and red, so
                        // repeated Down presses at the bottom change nothing.
                        SelectedChannel = lbIndex[windowIndex - 1];
                        CHListLabel[windowIndex - 1].Foreground = System.Windows.Media.Brushes.Red;
                    }
                }
            }
        }
        /// <summary>
        /// Remote-control Enter behaves exactly like a left click on a label, using the current
        /// SelectedChannel.
        /// </summary>
        public void RC_Key_Enter()
        {
            lbChannel_MouseLeftButtonUp(null, null);
        }
        #endregion
    }
}
