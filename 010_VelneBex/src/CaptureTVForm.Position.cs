/*
 * Moves, resizes and restyles the TV capture window for this form. The video offset and size are
 * stored per device, capture and input mode as values under the current user's registry key named
 * by InitWindow.RegKey. SetTVBottom nudges the stored height by one, and ResetTVPosition zeroes
 * the stored values; both then push the result to capTV.adjustVideoPos. The gadget-mode methods
 * shrink the form into a small borderless tile and later restore it, and the opacity and topmost
 * menu handlers keep their highlighted item in step with the form. A helper maps menu text to a
 * capture resolution.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Xml.Serialization;
using System.Linq;
using TalviVel.GC;
using static VelneBex.PanelForm;


namespace VelneBex
{
    public partial class CaptureTVForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Changes the stored video height by one pixel-step (up when incerase is true, down
        /// otherwise) for whichever input mode is active, applies it, and saves it. The mode flags
        /// are tested in order composite, S-Video, YPbPr, serial digital, so the first true flag
        /// wins and nothing happens if none is set. Value names are DeviceID and CaptureID
        /// concatenated with a mode-specific suffix, so each device/capture pair keeps its own
        /// geometry.
        /// </summary>
        public void SetTVBottom(bool incerase)
        {
            if (this.isCompositeMode)
            {
                // Opened writable because the new height is written back below; if the key does
                // not exist the whole adjustment is skipped, including the call to adjustVideoPos.
                RegistryKey rk = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                if (rk != null)
                {
                    // A value that was never written reads as 0 through the default argument, so a
                    // fresh install starts from top 0, height 0, left 0, width 0.
                    int iTop = Convert.ToInt32(rk.GetValue(this.DeviceID.ToString() + this.CaptureID.ToString() + "CompositeTop", 0));
                    int iHeight = Convert.ToInt32(rk.GetValue(this.DeviceID.ToString() + this.CaptureID.ToString() + "CompositeHeight", 0));
                    int iLeft = Convert.ToInt32(rk.GetValue(this.DeviceID.ToString() + this.CaptureID.ToString() + "CompositeLeft", 0));
                    int iWidth = Convert.ToInt32(rk.GetValue(this.DeviceID.ToString() + this.CaptureID.ToString() + "CompositeWidth", 0));
                    if (incerase)
                    {
                        // Worked example: stored height 5 becomes 6, adjustVideoPos(top, 6, left,
                        // width) is called, and 6 is saved. There is no lower bound, so decreasing
                        // from 0 stores -1.
                        iHeight++;
                        capTV.adjustVideoPos(iTop, iHeight, iLeft, iWidth);
                    }
                    else
                    {
                        iHeight--;
                        capTV.adjustVideoPos(iTop, iHeight, iLeft, iWidth);
                    }
                    // Saving after applying means the next call starts from the adjusted value,
                    // which lets repeated calls accumulate one step at a time.
                    rk.SetValue(this.DeviceID.ToString() + this.CaptureID.ToString() + "CompositeHeight", iHeight);
                }
            }
            else if (this.isSVideoMode)
            {
                RegistryKey rk = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                if (rk != null)
                {
                    int iTop = Convert.ToInt32(rk.GetValue(this.DeviceID.ToString() + this.CaptureID.ToString() + "SVideoTop", 0));
                    int iHeight = Convert.ToInt32(rk.GetValue(this.DeviceID.ToString() + this.CaptureID.ToString() + "SVideoHeight", 0));
                    int iLeft = Convert.ToInt32(rk.GetValue(this.DeviceID.ToString() + this.CaptureID.ToString() + "SVideoLeft", 0));
                    int iWidth = Convert.ToInt32(rk.GetValue(this.DeviceID.ToString() + this.CaptureID.ToString() + "SVideoWidth", 0));
                    if (incerase)
                    {
                        iHeight++;
                        capTV.adjustVideoPos(iTop, iHeight, iLeft, iWidth);
                    }
                    else
                    {
                        iHeight--;
                        capTV.adjustVideoPos(iTop, iHeight, iLeft, iWidth);
                    }
                    rk.SetValue(this.DeviceID.ToString() + this.CaptureID.ToString() + "SVideoHeight", iHeight);
                }
            }
            else if (this.isYPbPrMode)
            {
                RegistryKey rk = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                if (rk != null)
                {
                    int iTop = Convert.ToInt32(rk.GetValue(this.DeviceID.ToString() + this.CaptureID.ToString() + "YPbPrTop", 0));
                    int iHeight = Convert.ToInt32(rk.GetValue(this.DeviceID.ToString() + this.CaptureID.ToString() + "YPbPrHeight", 0));
                    int iLeft = Convert.ToInt32(rk.GetValue(this.DeviceID.ToString() + this.CaptureID.ToString() + "YPbPrLeft", 0));
                    int iWidth = Convert.ToInt32(rk.GetValue(this.DeviceID.ToString() + this.CaptureID.ToString() + "YPbPrWidth", 0));
                    if (incerase)
                    {
                        iHeight++;
                        capTV.adjustVideoPos(iTop, iHeight, iLeft, iWidth);
                    }
                    else
                    {
                        iHeight--;
                        capTV.adjustVideoPos(iTop, iHeight, iLeft, iWidth);
                    }
                    rk.SetValue(this.DeviceID.ToString() + this.CaptureID.ToString() + "YPbPrHeight", iHeight);
                }
            }
            else if (this.isSerialDigitalMode)
            {
                // Serial digital mode reads and writes the same YPbPr-suffixed values as YPbPr
                // mode, so height changes made in either mode are visible to the other.
                RegistryKey rk = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                if (rk != null)
                {
                    int iTop = Convert.ToInt32(rk.GetValue(this.DeviceID.ToString() + this.CaptureID.ToString() + "YPbPrTop", 0));
                    int iHeight = Convert.ToInt32(rk.GetValue(this.DeviceID.ToString() + this.CaptureID.ToString() + "YPbPrHeight", 0));
                    int iLeft = Convert.ToInt32(rk.GetValue(this.DeviceID.ToString() + this.CaptureID.ToString() + "YPbPrLeft", 0));
                    int iWidth = Convert.ToInt32(rk.GetValue(this.DeviceID.ToString() + this.CaptureID.ToString() + "YPbPrWidth", 0));
                    if (incerase)
                    {
                        iHeight++;
                        capTV.adjustVideoPos(iTop, iHeight, iLeft, iWidth);
                    }
                    else
                    {
                        iHeight--;
                        capTV.adjustVideoPos(iTop, iHeight, iLeft, iWidth);
                    }
                    rk.SetValue(this.DeviceID.ToString() + this.CaptureID.ToString() + "YPbPrHeight", iHeight);
                }
            }
        }

        /// <summary>
        /// Clears the stored geometry for the active input mode and sends an all-zero position to
        /// the capture object. Mode precedence and the skip-when-key-missing behaviour match
        /// SetTVBottom.
        /// </summary>
        public void ResetTVPosition()
        {
            if (isCompositeMode)
            {
                RegistryKey multi_mediaKey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                if (multi_mediaKey != null)
                {
                    multi_mediaKey.SetValue(this.DeviceID.ToString() + this.CaptureID.ToString() + "CompositeLeft", 0);
                    multi_mediaKey.SetValue(this.DeviceID.ToString() + this.CaptureID.ToString() + "CompositeTop", 0);
                    // Right and Bottom are zeroed as well even though SetTVBottom reads only Top,
                    // Height, Left and Width.
                    multi_mediaKey.SetValue(this.DeviceID.ToString() + this.CaptureID.ToString() + "CompositeRight", 0);
                    multi_mediaKey.SetValue(this.DeviceID.ToString() + this.CaptureID.ToString() + "CompositeBottom", 0);
                    multi_mediaKey.SetValue(this.DeviceID.ToString() + this.CaptureID.ToString() + "CompositeHeight", 0);
                    multi_mediaKey.SetValue(this.DeviceID.ToString() + this.CaptureID.ToString() + "CompositeWidth", 0);
                    capTV.adjustVideoPos(0, 0, 0, 0);
                }
            }
            else if (isSVideoMode)
            {
                RegistryKey multi_mediaKey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                if (multi_mediaKey != null)
                {
                    multi_mediaKey.SetValue(this.DeviceID.ToString() + this.CaptureID.ToString() + "SVideoLeft", 0);
                    multi_mediaKey.SetValue(this.DeviceID.ToString() + this.CaptureID.ToString() + "SVideoTop", 0);
                    multi_mediaKey.SetValue(this.DeviceID.ToString() + this.CaptureID.ToString() + "SVideoRight", 0);
                    multi_mediaKey.SetValue(this.DeviceID.ToString() + this.CaptureID.ToString() + "SVideoBottom", 0);
                    multi_mediaKey.SetValue(this.DeviceID.ToString() + this.CaptureID.ToString() + "SVideoHeight", 0);
                    multi_mediaKey.SetValue(this.DeviceID.ToString() + this.CaptureID.ToString() + "SVideoWidth", 0);
                    capTV.adjustVideoPos(0, 0, 0, 0);
                }
            }
            else if (isYPbPrMode)
            {
                RegistryKey multi_mediaKey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                if (multi_mediaKey != null)
                {
                    multi_mediaKey.SetValue(this.DeviceID.ToString() + this.CaptureID.ToString() + "YPbPrLeft", 0);
                    multi_mediaKey.SetValue(this.DeviceID.ToString() + this.CaptureID.ToString() + "YPbPrTop", 0);
                    multi_mediaKey.SetValue(this.DeviceID.ToString() + this.CaptureID.ToString() + "YPbPrRight", 0);
                    multi_mediaKey.SetValue(this.DeviceID.ToString() + this.CaptureID.ToString() + "YPbPrBottom", 0);
                    multi_mediaKey.SetValue(this.DeviceID.ToString() + this.CaptureID.ToString() + "YPbPrHeight", 0);
                    multi_mediaKey.SetValue(this.DeviceID.ToString() + this.CaptureID.ToString() + "YPbPrWidth", 0);
                    capTV.adjustVideoPos(0, 0, 0, 0);
                }
            }
            else if (isSerialDigitalMode)
            {
                // As in SetTVBottom, serial digital mode resets the YPbPr-suffixed values, which
                // also resets YPbPr mode's geometry.
                RegistryKey multi_mediaKey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                if (multi_mediaKey != null)
                {
                    multi_mediaKey.SetValue(this.DeviceID.ToString() + this.CaptureID.ToString() + "YPbPrHeight", 0);
                    multi_mediaKey.SetValue(this.DeviceID.ToString() + this.CaptureID.ToString() + "YPbPrWidth", 0);
                    multi_mediaKey.SetValue(this.DeviceID.ToString() + this.CaptureID.ToString() + "YPbPrLeft", 0);
                    multi_mediaKey.SetValue(this.DeviceID.ToString() + this.CaptureID.ToString() + "YPbPrTop", 0);
                    multi_mediaKey.SetValue(this.DeviceID.ToString() + this.CaptureID.ToString() + "YPbPrRight", 0);
                    multi_mediaKey.SetValue(this.DeviceID.ToString() + this.CaptureID.ToString() + "YPbPrBottom", 0);
                    capTV.adjustVideoPos(0, 0, 0, 0);
                }
            }
        }

        /// <summary>
        /// Toggles always-on-top by passing the opposite of the form's current TopMost state to
        /// SetTopMost.
        /// </summary>
        private void msiTopmost_Click(object sender, EventArgs e)
        {
            SetTopMost(!this.TopMost);
        }

        /// <summary>
        /// The five opacity handlers each set Opacity and colour their own menu item red and the
        /// other four black, so the red item always shows the opacity last chosen from this menu.
        /// </summary>
        private void msiOpacity100_Click(object sender, EventArgs e)
        {
            this.Opacity = 1;
            this.msiOpacity100.ForeColor = Color.Red;
            this.msiOpacity80.ForeColor = Color.Black;
            this.msiOpacity60.ForeColor = Color.Black;
            this.msiOpacity40.ForeColor = Color.Black;
            msiOpacity20.ForeColor = Color.Black;
        }

        private void msiOpacity80_Click(object sender, EventArgs e)
        {
            this.Opacity = 0.8;
            this.msiOpacity100.ForeColor = Color.Black;
            this.msiOpacity80.ForeColor = Color.Red;
            this.msiOpacity60.ForeColor = Color.Black;
            this.msiOpacity40.ForeColor = Color.Black;
            msiOpacity20.ForeColor = Color.Black;
        }

        private void msiOpacity60_Click(object sender, EventArgs e)
        {
            this.Opacity = 0.6;
            this.msiOpacity100.ForeColor = Color.Black;
            this.msiOpacity80.ForeColor = Color.Black;
            this.msiOpacity60.ForeColor = Color.Red;
            this.msiOpacity40.ForeColor = Color.Black;
            msiOpacity20.ForeColor = Color.Black;
        }

        private void msiOpacity40_Click(object sender, EventArgs e)
        {
            this.Opacity = 0.4;
            this.msiOpacity100.ForeColor = Color.Black;
            this.msiOpacity80.ForeColor = Color.Black;
            this.msiOpacity60.ForeColor = Color.Black;
            this.msiOpacity40.ForeColor = Color.Red;
            msiOpacity20.ForeColor = Color.Black;
        }

        private void msiOpacity20_Click(object sender, EventArgs e)
        {
            this.Opacity = 0.2;
            this.msiOpacity100.ForeColor = Color.Black;
            this.msiOpacity80.ForeColor = Color.Black;
            this.msiOpacity60.ForeColor = Color.Black;
            this.msiOpacity40.ForeColor = Color.Black;
            msiOpacity20.ForeColor = Color.Red;
        }

        /// <summary>
        /// Both mode menu items go through InitWindow.MainPanel.SetGadgetMode rather than changing
        /// this form directly, so the switch is decided at the main panel level.
        /// </summary>
        private void msiNormalMode_Click(object sender, EventArgs e)
        {
            InitWindow.MainPanel.SetGadgetMode(false);
        }

        private void msiGadgetMode_Click(object sender, EventArgs e)
        {
            InitWindow.MainPanel.SetGadgetMode(true);
        }

        /// <summary>
        /// Switches this form into or out of gadget mode. Entering saves the current size and
        /// position, then docks a 240x180 borderless tile along the right edge of the primary
        /// screen, using count as its slot from the top. Leaving restores the saved size and
        /// position. Entering must come before leaving, because leaving only reads back the saved
        /// fields.
        /// </summary>
        public void GadgetMode(bool bMode, int count)
        {
            if (bMode)
            {
                // A maximized form is first returned to normal so that its size and position can
                // be saved and changed. The full-screen menu item is un-highlighted and the
                // sizable and window items are shown again.
                if (this.WindowState == FormWindowState.Maximized)
                {
                    this.WindowState = FormWindowState.Normal;
                    this.msiFullScreen.ForeColor = Color.Black;
                    this.msiSizableScreen.Visible = true;
                    this.msiWindowScreen.Visible = true;
                }
                iGadgetWidth = this.Width;
                iGadgetHeight = this.Height;
                // Top is stored in iGadgetLeft and Left in GadgetTop; the restore branch reads
                // them back crosswise in the same way, so the original position round-trips
                // correctly.
                iGadgetLeft = this.Top;
                GadgetTop = this.Left;
                this.Width = 240;
                this.Height = 180;
                // Tiles are stacked vertically with a 10-unit margin, scaled by
                // InitWindow.MainPanel.DPI. With DPI 1 and Height 180, count 0 gives Top 10 and
                // count 2 gives 10 + 190 * 2 = 390.
                this.Top = Convert.ToInt32((10 + (10 + this.Height) * count) * InitWindow.MainPanel.DPI);
                // PrimaryScreenWidth is a WPF value in device-independent units, so it is scaled
                // by the same DPI factor. With a width of 1920 and DPI 1, Left is 1920 - 250 =
                // 1670, leaving a 10-unit gap at the right edge.
                this.Left = Convert.ToInt32(System.Windows.SystemParameters.PrimaryScreenWidth * InitWindow.MainPanel.DPI - (10 + this.Width) * InitWindow.MainPanel.DPI);
                // The control strip is sized to an 8:1 aspect ratio. The timeshift, capture,
                // snapshot and ratio buttons are hidden because they do not fit the small tile.
                this.ControlForm.Height = ControlForm.Width / 8;
                this.ControlForm.imTimeShifting.Visibility = System.Windows.Visibility.Hidden;
                this.ControlForm.imCapture.Visibility = System.Windows.Visibility.Hidden;
                this.ControlForm.imSnapshot.Visibility = System.Windows.Visibility.Hidden;
                this.ControlForm.imRatio.Visibility = System.Windows.Visibility.Hidden;
                // The 100% opacity item is marked as the selected one when the gadget menu is set
                // up.
                msiOpacity100.ForeColor = Color.Red;
                msiOpacity80.ForeColor = Color.Black;
                msiOpacity60.ForeColor = Color.Black;
                msiOpacity40.ForeColor = Color.Black;
                msiOpacity20.ForeColor = Color.Black;
                // The topmost item's colour mirrors the form's current TopMost value, because that
                // value is not changed here.
                if (this.TopMost)
                {
                    msiTopmost.ForeColor = Color.Red;
                }
                else
                {
                    msiTopmost.ForeColor = Color.Black;
                }
                // When MainPanel.isXP is set, the opacity submenu is hidden.
                if (InitWindow.MainPanel.isXP)
                {
                    msiOpacity.Visible = false;
                }
                this.HideBorders();
                // The gadget context menu replaces the main one on the top panel; the restore
                // branch swaps it back.
                TopPanel.ContextMenuStrip = cmsGadget;
            }
            else
            {
                this.Width = iGadgetWidth;
                this.Height = iGadgetHeight;
                this.Top = iGadgetLeft;
                this.Left = GadgetTop;
                // Opacity is reset to fully opaque on leaving gadget mode, since the opacity menu
                // is only reachable through the gadget context menu.
                this.Opacity = 1;
                this.ControlForm.imTimeShifting.Visibility = System.Windows.Visibility.Visible;
                this.ControlForm.imCapture.Visibility = System.Windows.Visibility.Visible;
                this.ControlForm.imSnapshot.Visibility = System.Windows.Visibility.Visible;
                this.ControlForm.imRatio.Visibility = System.Windows.Visibility.Visible;

                this.ShowBorders();
                TopPanel.ContextMenuStrip = cmsMain;
            }
        }


        #region Private Methods
        /// 
        /// Dynamically set the capture resolution based on the user's menu choice
        /// 
        ///  should match the options in the contextual menu 
        private eResolution CaptureResolutionItemToType(string item)
        {
            eResolution result = eResolution.Resolution_640x480;

            // Matching is by substring, tested in the order listed, so the first size found in the
            // text wins. Text containing none of them falls back to 640x480; for example "720x576
            // PAL" yields Resolution_720x576, and "Auto" yields Resolution_640x480. A null item
            // throws when Contains is called.
            if (item.Contains("720x576"))
                result = eResolution.Resolution_720x576;
            else if (item.Contains("720x480"))
                result = eResolution.Resolution_720x480;
            else if (item.Contains("640x480"))
                result = eResolution.Resolution_640x480;
            else if (item.Contains("352x288"))
                result = eResolution.Resolution_352x288;
            else if (item.Contains("352x240"))
                result = eResolution.Resolution_352x240;
            else if (item.Contains("320x240"))
                result = eResolution.Resolution_320x240;
            else if (item.Contains("480x272"))
                result = eResolution.Resolution_480x272;
            else if (item.Contains("720x416"))
                result = eResolution.Resolution_720x416;
            else if (item.Contains("320x180"))
                result = eResolution.Resolution_320x180; // 16:9 Aspect-Ratio
            else if (item.Contains("480x368"))
                result = eResolution.Resolution_480x368;
            else if (item.Contains("640x368"))
                result = eResolution.Resolution_640x368;
            else if (item.Contains("864x480"))
                result = eResolution.Resolution_864x480;
            else if (item.Contains("1024x576"))
                result = eResolution.Resolution_1024x576; // 16:9 Aspect-Ratio

            return result;
        }

        /// 
        /// Clean up any resources being used.
        /// 
        protected override void Dispose(bool disposing)
        {
            // The components container is disposed only on an explicit Dispose call (disposing
            // true). The base class is always called, so the form's own handle and resources are
            // released in both paths.
            if (disposing && components != null) components.Dispose();

            base.Dispose(disposing);
        }

        #endregion
    }

}
