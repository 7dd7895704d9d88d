/*
 * Positions and fills the on-screen overlays that sit over the video window: the program-info bar,
 * the scrolling marquee and the control bar in gadget mode. Overlay sizes are derived from the
 * form's pixel size and OSD settings, and converted between form pixels and overlay units through
 * the DPI factor. GetCurrentEPG finds the program airing now for the current channel and stores
 * its start, duration, title and text in the four-slot EPGProgram array, which ShowEPG can then
 * display. GadgetMode saves the window geometry when shrinking to a small tile and puts it back
 * when leaving.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using TalviVel.GC;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Media;
using System.IO;
using System.Resources;
using VelneBex.CTV;
using ChannelConfig;
using System.Security.Principal;
using System.Management;
using System.Xml.Serialization;
using ScheduledRecording;
using Color = System.Drawing.Color;


namespace VelneBex
{
    public partial class CTVForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Runs only while the form is visible, OSD is enabled and ShowMessage is set. content
        /// needs at least three entries, or four in transparent mode, since those indexes are read
        /// without a length check.
        /// </summary>
        private void ShowEPG(String[] content)
        {
            if (this.Visible && InitWindow.MainPanel.ShowOSD && ShowMessage)
            {
                EPGForm.tbOSD.Text = String.Empty;
                
                if( this.Height > 0 )
                {
                    // Font scales with the window height, e.g. Height 500 and OSDSize 10 give a
                    // font size of 500*10/250 = 20.
                    EPGForm.tbOSD.FontSize = (this.Height * InitWindow.MainPanel.OSDSize) / 250;
                }

                // The bar spans the inner width between the two borders; a window narrower than
                // both borders gives width 0 instead of a negative value.
                if (this.Width - BorderWidth * 2 > 0)
                {
                    EPGForm.Width = (this.Width - BorderWidth * 2) / InitWindow.MainPanel.DPI;
                }
                else
                {
                    EPGForm.Width = 0;
                }

                // Transparent mode has room for six font heights and adds the fourth field on a
                // second line. Otherwise the bar is two font heights tall with one line of three
                // fields.
                if (InitWindow.MainPanel.isTranspatent)
                {
                    EPGForm.Height = EPGForm.tbOSD.FontSize * 6;
                    EPGForm.tbOSD.Text = "  " + content[0] + "    " + content[1] + "    " + content[2] + Environment.NewLine + "  " + content[3];
                }
                else
                {
                    EPGForm.Height = EPGForm.tbOSD.FontSize * 2;
                    EPGForm.tbOSD.Text = "  " + content[0] + "    " + content[1] + "    " + content[2];
                }

                EPGForm.Left = (this.Left + BorderWidth) / InitWindow.MainPanel.DPI;
                // Anchors the bar's bottom edge just above the control bar, which sits against the
                // inner bottom edge of the form.
                EPGForm.Top = (this.Top + this.Height - BorderWidth) / InitWindow.MainPanel.DPI - ControlForm.Height - EPGForm.Height;
                // Arms the timer that hides the bar again.
                tmHideEPG.Enabled = true;
            }
        }

		public void ReregistryEPGCallback()
		{
			// Hands pEPG_Callback to CTV again, so the same handler keeps receiving EPG data.
			CTV.regEPGCallback(pEPG_Callback);
		}

        public void StartMarquee()
        {
            // The marquee uses the same font size as the OSD text so both overlays match.
            ScrollForm.tbScrollText.FontSize = OSDForm.tbOSD.FontSize;

            ScrollForm.Left = this.Left / InitWindow.MainPanel.DPI;
            ScrollForm.Top = (this.Top + BorderWidth) / InitWindow.MainPanel.DPI;
            // A left margin equal to the overlay's own width places the text just past the right
            // edge, so scrolling starts from off-screen.
            ScrollForm.tbScrollText.Margin = new Thickness(ScrollForm.ActualWidth, 0, 0, 0);
            ScrollForm.Height = ScrollForm.tbScrollText.FontSize * 1.3;

            double BottomPoint = ScrollForm.Height + ScrollForm.Top;
            if ((BottomPoint - this.Top - this.Height) > 0)
            {
                // If the 1.3-line-high strip would reach below the form's bottom, it is cut to end
                // at that edge.
                ScrollForm.Height = ((this.Top + this.Height) / InitWindow.MainPanel.DPI) - ScrollForm.Top;
            }

            // Both counters go back to zero before the timer starts, so scrolling restarts from
            // the first text line.
            InitWindow.MainPanel.CountNow = 0;
            TextCount = 0;
            ScrollForm.ScrollTimer.Start();
        }

        public void StopMarquee()
        {
            ScrollForm.ScrollTimer.Stop();
            // Parking the overlay at -1000,-1000 moves it out of view without closing it, so
            // StartMarquee can reposition it later.
            ScrollForm.Left = -1000;
            ScrollForm.Top = -1000;
        }

        /// <summary>
        /// The four colour-key methods are forwarded to CTV only in teletext mode and are ignored
        /// otherwise.
        /// </summary>
        public void setRedKey()
        {
            if (isTeletextMode)
            {
                CTV.selRedKey();
            }
        }

        public void setGreenKey()
        {
            if (isTeletextMode)
            {
                CTV.selGreenKey();
            }
        }

        public void setYellowKey()
        {
            if (isTeletextMode)
            {
                CTV.selYellowKey();
            }
        }

        public void setBlueKey()
        {
            if (isTeletextMode)
            {
                CTV.selBlueKey();
            }
        }

        public void GetCurrentEPG()
        {
            // All four slots are cleared first, so an early return or a search with no match
            // leaves empty program info.
            Array.Clear(EPGProgram, 0, 4);

            // The early returns come before isCEPGOn is touched, so the flag keeps its previous
            // value when there is no channel list, no current channel or no EPG data for the
            // service.
            if (cInfo.Length <= 0 || ChannelNow < 0)
            {
                return;
            }

            int serviceId = Convert.ToInt32(cInfo[ChannelNow].ServiceID);

            if (!EPGData.ContainsKey(serviceId))
            {
                return;
            }

            SortedDictionary<int, TalviVel.GC.DigitalType.EPG_DATA>.KeyCollection EPGkey = EPGData[serviceId].Keys;
            DateTime LocalTime = DateTime.Now;

            String cultureString = "en-US";
            System.Globalization.CultureInfo enCulture = new System.Globalization.CultureInfo(cultureString);

            InitWindow.isCEPGOn = false;

            foreach (int key in EPGkey)
            {
                DateTime eventDay;
                try
                {
                    // Date and time are parsed with the en-US culture, so the stored strings are
                    // read the same way whatever the system culture is. The TimeZoneOffset string
                    // is then added as a TimeSpan.
                    eventDay = Convert.ToDateTime(EPGData[serviceId][key].LocalDate + " " + EPGData[serviceId][key].LocalTime, enCulture);
                    eventDay = eventDay.Add(TimeSpan.Parse(InitWindow.TimeZoneOffset));
                    // An event matches if it falls on today, starts less than 30 s from now and
                    // ends more than 30 s from now. For example, at 20:00:00 an event from 19:30
                    // lasting 1:00:00 matches, because it ends at 20:30 > 20:00:30. Keys iterate
                    // in ascending order, so the first match wins.
                    if (eventDay.Date.Subtract(DateTime.Today).Days == 0 &&
                        eventDay.Subtract(LocalTime) < TimeSpan.Parse("0:0:30") &&
                        eventDay.Add(TimeSpan.Parse(EPGData[serviceId][key].DurTime)) > LocalTime.AddSeconds(30))
                    {

                        EPGProgram[0] = eventDay.ToString();
                        EPGProgram[1] = EPGData[serviceId][key].DurTime;
                        EPGProgram[2] = EPGData[serviceId][key].EventTitle;
                        EPGProgram[3] = EPGData[serviceId][key].EventText;
                        InitWindow.isCEPGOn = true;
                        return;
                    }
                }
                catch (Exception e)
                {
                    // A bad date, time or duration on one entry is logged and the loop moves on to
                    // the next event.
                    InitWindow.MainPanel.WriteErrorMessage("DVBC GetCurrentEPG error:" + e.Message);
                }
            }

            // The flag is also set true when the loop finishes without a match, with EPGProgram
            // still empty.
            InitWindow.isCEPGOn = true;
        }

        public void SetMarqueeText(String content)
        {
            // Type 0 shows the given string, type 1 treats it as a text-file path with one marquee
            // line per file line, and type 2 clears the text. Any other value changes nothing.
            switch (InitWindow.MainPanel.MarqueeType)
            {
                case 0:
                    MarqueeText.Clear();
                    MarqueeText.Add(content);
                    TextCount = 0;
                    break;
                case 1:
                    // If the file does not exist, the current lines stay as they are. TextCount is
                    // not reset in this branch.
                    if (File.Exists(content))
                    {
                        MarqueeText.Clear();
                        using (StreamReader reader = new StreamReader(content, Encoding.Default))
                        {
                            while (!reader.EndOfStream)
                            {
                                MarqueeText.Add(reader.ReadLine());
                            }
                        }
                    }
                    break;
                case 2:
                    MarqueeText.Clear();
                    TextCount = 0;
                    break;
            }
        }

        private void msiTopmost_Click(object sender, EventArgs e)
        {
            SetTopMost(!TopMost);
        }

        private void msiOpacity100_Click(object sender, EventArgs e)
        {
            // Each opacity item sets the form opacity and marks only its own menu entry red, so
            // the menu shows the active level.
            Opacity = 1f;
            msiOpacity100.ForeColor = Color.Red;
            msiOpacity80.ForeColor = Color.Black;
            msiOpacity60.ForeColor = Color.Black;
            msiOpacity40.ForeColor = Color.Black;
            msiOpacity20.ForeColor = Color.Black;
        }

        private void msiOpacity80_Click(object sender, EventArgs e)
        {
            Opacity = 0.8;
            msiOpacity100.ForeColor = Color.Black;
            msiOpacity80.ForeColor = Color.Red;
            msiOpacity60.ForeColor = Color.Black;
            msiOpacity40.ForeColor = Color.Black;
            msiOpacity20.ForeColor = Color.Black;
        }

        private void msiOpacity60_Click(object sender, EventArgs e)
        {
            Opacity = 0.6;
            msiOpacity100.ForeColor = Color.Black;
            msiOpacity80.ForeColor = Color.Black;
            msiOpacity60.ForeColor = Color.Red;
            msiOpacity40.ForeColor = Color.Black;
            msiOpacity20.ForeColor = Color.Black;
        }

        private void msiOpacity40_Click(object sender, EventArgs e)
        {
            Opacity = 0.4;
            msiOpacity100.ForeColor = Color.Black;
            msiOpacity80.ForeColor = Color.Black;
            msiOpacity60.ForeColor = Color.Black;
            msiOpacity40.ForeColor = Color.Red;
            msiOpacity20.ForeColor = Color.Black;
        }

        private void msiOpacity20_Click(object sender, EventArgs e)
        {
            Opacity = 0.2;
            msiOpacity100.ForeColor = Color.Black;
            msiOpacity80.ForeColor = Color.Black;
            msiOpacity60.ForeColor = Color.Black;
            msiOpacity40.ForeColor = Color.Black;
            msiOpacity20.ForeColor = Color.Red;
        }

        private void msiNormalMode_Click(object sender, EventArgs e)
        {
            InitWindow.MainPanel.SetGadgetMode(false);

        }

        private void msiGadgetMode_Click(object sender, EventArgs e)
        {
            InitWindow.MainPanel.SetGadgetMode(true);
        }

        /// <summary>
        /// count is the tile's slot. Each slot is 190 px lower (180 tall plus a 10 gap) under a 10
        /// px top margin, e.g. count 2 gives 10 + 190*2 = 390, scaled by DPI.
        /// </summary>
        public void GadgetMode(bool bMode, int count)
        {
            if (bMode)
            {                
                // A maximized window is first made normal, and its full-screen menu state reset,
                // so the size and position set below take effect.
                if (WindowState == FormWindowState.Maximized)
                {
                    WindowState = FormWindowState.Normal;                    
                    msiFullScreen.ForeColor = Color.Black;
                    msiSizableScreen.Visible = true;
                    msiWindowScreen.Visible = true;
                }

                iGadgetWidth = this.Width;
                iGadgetHeight = this.Height;
                // iGadgetLeft stores Top and GadgetTop stores Left. The restore branch reads them
                // the same way, so the original position comes back.
                iGadgetLeft = this.Top;
                GadgetTop = this.Left;

                this.Width = 240;
                this.Height = 180;

                int topCount = 10 + (10 + this.Height) * count;
                this.Top = Convert.ToInt32((topCount) * InitWindow.MainPanel.DPI);
                // The tile sits 10 px from the right edge of the primary screen.
                this.Left = Convert.ToInt32(SystemParameters.PrimaryScreenWidth * InitWindow.MainPanel.DPI - (this.Width + 10) * InitWindow.MainPanel.DPI);
                // The control bar gets an 8:1 shape, and the buttons below are hidden to fit the
                // small tile.
                ControlForm.Height = ControlForm.Width / 8;
                ControlForm.imTimeShifting.Visibility = System.Windows.Visibility.Hidden;
                ControlForm.imCapture.Visibility = System.Windows.Visibility.Hidden;
                ControlForm.imSnapshot.Visibility = System.Windows.Visibility.Hidden;
                ControlForm.imChannelPreview.Visibility = System.Windows.Visibility.Hidden;
                ControlForm.imSubtitle.Visibility = System.Windows.Visibility.Hidden;
                ControlForm.imTeletext.Visibility = System.Windows.Visibility.Hidden;
                ControlForm.imSap.Visibility = System.Windows.Visibility.Hidden;
                ControlForm.imRecall.Visibility = System.Windows.Visibility.Hidden;
                ControlForm.imEPG.Visibility = System.Windows.Visibility.Hidden;
                ControlForm.imRatio.Visibility = System.Windows.Visibility.Hidden;

                // Gadget mode marks 100% opacity as selected, and the Topmost entry shows the
                // current TopMost state.
                msiOpacity100.ForeColor = Color.Red;
                msiOpacity80.ForeColor = Color.Black;
                msiOpacity60.ForeColor = Color.Black;
                msiOpacity40.ForeColor = Color.Black;
                msiOpacity20.ForeColor = Color.Black;

                if (TopMost)
                {
                    msiTopmost.ForeColor = Color.Red;
                }
                else
                {
                    msiTopmost.ForeColor = Color.Black;
                }

                if (InitWindow.MainPanel.isXP)
                {
                    // On XP the opacity submenu is hidden.
                    msiOpacity.Visible = false;
                }

                HideBorders();
                // The gadget context menu replaces the main one while in gadget mode. The other
                // branch swaps it back.
                TopPanel.ContextMenuStrip = cmsGadget;
            }
            else
            {
                this.Width = iGadgetWidth;
                this.Height = iGadgetHeight;
                this.Top = iGadgetLeft;
                this.Left = GadgetTop;
                // Leaving gadget mode always resets opacity to full, whatever level was chosen in
                // the gadget menu.
                Opacity = 1f;
                ControlForm.imTimeShifting.Visibility = System.Windows.Visibility.Visible;
                ControlForm.imCapture.Visibility = System.Windows.Visibility.Visible;
                ControlForm.imSnapshot.Visibility = System.Windows.Visibility.Visible;
                ControlForm.imChannelPreview.Visibility = System.Windows.Visibility.Visible;
                ControlForm.imSubtitle.Visibility = System.Windows.Visibility.Visible;
                ControlForm.imTeletext.Visibility = System.Windows.Visibility.Visible;
                ControlForm.imSap.Visibility = System.Windows.Visibility.Visible;
                ControlForm.imRecall.Visibility = System.Windows.Visibility.Visible;
                ControlForm.imEPG.Visibility = System.Windows.Visibility.Visible;
                ControlForm.imRatio.Visibility = System.Windows.Visibility.Visible;

                ShowBorders();
                TopPanel.ContextMenuStrip = cmsMain;
            }
        }
    }
}
