/*
 * Shows a quick channel list beside one tuner's playback form, and lets the user resize it, toggle
 * a lock icon and switch channel by double-clicking. The creator sets DeviceID, TunerID and
 * SourceType and can call SetMode to narrow the columns for that source. Each handler then uses
 * SourceType to pick one of the owner's form collections (ATV→ATVForm, FM→FMForm, DVBT→DTVForm,
 * ATSC→ATSCForm, DVBC→CTVForm, DVBS→STVForm) and TunerID to pick the form inside it.
 * Double-clicking a row asks that form to switch channel, and mouse movement restarts its
 * CHListTimer. The size buttons rescale the whole grid and re-place the window against the form's
 * left edge.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Threading;
using System.Windows.Threading;
namespace VelneBex
{
    /// <summary>
    /// ChannelListWindow.xaml 的互動邏輯
    /// </summary>  
    public partial class ChannelListWindow : Window
    {
        /// <summary>
        /// Index into InitWindow.MainPanel.DeviceNow; together with TunerID it must be set before
        /// any mouse or button event reaches the window, because every handler indexes the owner's
        /// collections with these values and the -1 defaults are not valid indexes.
        /// </summary>
        public int DeviceID = -1;
        public int TunerID = -1;
        /// <summary>
        /// Selects the owning form collection in every handler; values other than the six handled
        /// strings make those handlers do nothing.
        /// </summary>
        public string SourceType = "";
        /// <summary>
        /// Flipped only by btLock_Click, which swaps the lock icon and tooltip; nothing in this
        /// class reads it.
        /// </summary>
        public bool isLock = false;
        /// <summary>
        /// Current scale factor for the grid and the window size, kept between 1.0 and about 2.0 by
        /// the enable and disable logic of the two size buttons.
        /// </summary>
        private double SizeValue = 1.0;
        /// <summary>
        /// Unscaled width and minimum height; the scaled size is these times SizeValue, so at 1.2
        /// the window becomes 288 wide with a minimum height of 432.
        /// </summary>
        private double OriWidth = 240.0;
        private double OriMinHeight = 360.0;
        public ChannelListWindow()
        {          
            // Must run first so the named controls exist before handlers are attached to them and
            // before the text and image setup below.
            InitializeComponent();
            if (InitWindow.MainPanel.isOEM)
            {
                // OEM builds take the background brush from the main panel, so the list matches
                // the rest of the themed UI.
                this.Background = InitWindow.MainPanel.BackgroundColor;
            }
            this.MouseMove += new System.Windows.Input.MouseEventHandler(ChannelListWindow_MouseMove);
            this.lvChannel.MouseDoubleClick += new System.Windows.Input.MouseButtonEventHandler(lvChannel_MouseDoubleClick);
            this.MouseLeave += new System.Windows.Input.MouseEventHandler(ChannelListWindow_MouseLeave);
            this.MouseEnter += new System.Windows.Input.MouseEventHandler(ChannelListWindow_MouseEnter);
            this.btDecreaseFont.Click += new RoutedEventHandler(btDecreaseFont_Click);
            this.btIncreaseFont.Click += new RoutedEventHandler(btIncreaseFont_Click);
            this.btLock.Click += new RoutedEventHandler(btLock_Click);
            // Sets the localized headers, tooltips and title, then fixed font sizes, then the
            // initial unlocked icon.
            ResetLanguage();
            ChangeFontSize();
            LoadImage();
        }

        /// <summary>
        /// Collapses columns that carry no data for the current source by giving them zero width;
        /// it must be called after SourceType is set. DVBS, and any unlisted source, keeps the
        /// layout from the XAML.
        /// </summary>
        public void SetMode()
        {
            if (SourceType == "ATV")
            {
                this.gcScramble.Width = 0;
                this.gcTV.Width = 0;
                this.gcDiseqc.Width = 0;
            }
            else if (SourceType == "FM")
            {
                this.gcScramble.Width = 0;
                this.gcTV.Width = 0;
                this.gcDiseqc.Width = 0;
                // FM has no scramble, TV or DiSEqC columns, so the name and frequency columns get
                // fixed widths that share the freed space.
                this.gcName.Width = 90;
                this.gcFreq.Width = 70;
               
            }
            else if (SourceType == "DVBT")
            {
                this.gcDiseqc.Width = 0;
            }
            else if (SourceType == "ATSC")
            {
                this.gcDiseqc.Width = 0;
            }
            else if (SourceType == "DVBC")
            {
                this.gcDiseqc.Width = 0;
            }
        }

        private void btLock_Click(object sender, RoutedEventArgs e)
        {
            // Toggles the state and then shows the dock icon when locked and the undock icon when
            // unlocked, with a matching localized tooltip.
            isLock = !isLock;
            if (isLock)
            {
                // The icon is loaded as an absolute file URI from the UI folder at each click, so
                // the PNG must exist there while the program runs.
                Uri myUri = new Uri(InitWindow.UIFolder + "\\TVR\\dock.png", UriKind.Absolute);
                ImageSource MyBitmapIm = new BitmapImage(myUri);
                imLock.Source = MyBitmapIm;
                btLock.ToolTip = TalviVelUtility.Utility.GetLanuageString("LockWindow", "Lock Cahnnel List");
            }
            else
            {
                Uri myUri = new Uri(InitWindow.UIFolder + "\\TVR\\undock.png", UriKind.Absolute);
                ImageSource MyBitmapIm = new BitmapImage(myUri);
                imLock.Source = MyBitmapIm;
                btLock.ToolTip = TalviVelUtility.Utility.GetLanuageString("UnLockWindow", "Un-Lock Channel List");
            }
        }

        /// <summary>
        /// Grows the scale by 0.1 per click and re-enables the shrink button. Starting from 1.0,
        /// ten clicks reach 2.0 and disable this button.
        /// </summary>
        private void btIncreaseFont_Click(object sender, RoutedEventArgs e)
        {
            this.btDecreaseFont.IsEnabled = true;
            SizeValue += 0.1;
            // Window size and grid scale are changed together: the LayoutTransform scales the
            // content, and Width and MinHeight follow the same factor so the scaled grid still
            // fits.
            this.Width = OriWidth * SizeValue;
            this.MinHeight = OriMinHeight * SizeValue;
            ScaleTransform st = new ScaleTransform();
            st.ScaleY = SizeValue;
            st.ScaleX = SizeValue;
            TransformGroup tg = new TransformGroup();
            tg.Children.Add(st);
            this.grBase.LayoutTransform = tg;

            if(SizeValue >= 2.0)
            {
                this.btIncreaseFont.IsEnabled = false;
            }
            // Docks the list to the left of its owner form: the new Left is the form's Left minus
            // the list's new width, and the height copies the form's height.
            if (SourceType == "ATV")
            {
                int NewLeft = InitWindow.MainPanel.DeviceNow[DeviceID].ATVForm[TunerID].Left - Convert.ToInt32(this.Width);
                // If the list would start off the left edge of the screen, it is placed at the
                // form's own Left instead, overlapping it. Example: form Left 300, width 264 gives
                // 36; form Left 100 gives -164, so 100 is used.
                if (NewLeft < 0)
                {
                    NewLeft = InitWindow.MainPanel.DeviceNow[DeviceID].ATVForm[TunerID].Left;
                }
                this.Left = NewLeft;
                this.Height = InitWindow.MainPanel.DeviceNow[DeviceID].ATVForm[TunerID].Height;
            }
            else if (SourceType == "FM")
            {
                int NewLeft = InitWindow.MainPanel.DeviceNow[DeviceID].FMForm[TunerID].Left - Convert.ToInt32(this.Width);
                if (NewLeft < 0)
                {
                    NewLeft = InitWindow.MainPanel.DeviceNow[DeviceID].FMForm[TunerID].Left;
                }
                this.Left = NewLeft;
                this.Height = InitWindow.MainPanel.DeviceNow[DeviceID].FMForm[TunerID].Height;

            }
            else if (SourceType == "DVBT")
            {
                int NewLeft = InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[TunerID].Left - Convert.ToInt32(this.Width);
                if (NewLeft < 0)
                {
                    NewLeft = InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[TunerID].Left;
                }
                this.Left = NewLeft;
                this.Height = InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[TunerID].Height;
            }
            else if (SourceType == "ATSC")
            {
                int NewLeft = InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TunerID].Left - Convert.ToInt32(this.Width);
                if (NewLeft < 0)
                {
                    NewLeft = InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TunerID].Left;
                }
                this.Left = NewLeft;
                this.Height = InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TunerID].Height;
            }
            else if (SourceType == "DVBC")
            {
                int NewLeft = InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[TunerID].Left - Convert.ToInt32(this.Width);
                if (NewLeft < 0)
                {
                    NewLeft = InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[TunerID].Left;
                }
                this.Left = NewLeft;
                this.Height = InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[TunerID].Height;
            }
            else if (SourceType == "DVBS")
            {
                int NewLeft = InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[TunerID].Left - Convert.ToInt32(this.Width);
                if (NewLeft < 0)
                {
                    NewLeft = InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[TunerID].Left;
                }
                this.Left = NewLeft;
                this.Height = InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[TunerID].Height;
            }
        }

        /// <summary>
        /// Mirror of btIncreaseFont_Click, shrinking the scale by 0.1 per click and disabling this
        /// button once SizeValue has come back down to 1.0 or below.
        /// </summary>
        private void btDecreaseFont_Click(object sender, RoutedEventArgs e)
        {
            this.btIncreaseFont.IsEnabled = true;
            SizeValue -= 0.1;
            this.Width = OriWidth * SizeValue;
            this.MinHeight = OriMinHeight * SizeValue;
            ScaleTransform st = new ScaleTransform();
            st.ScaleY = SizeValue;
            st.ScaleX = SizeValue;
            TransformGroup tg = new TransformGroup();
            tg.Children.Add(st);
            this.grBase.LayoutTransform = tg;
            if (SizeValue <= 1.0)
            {
                this.btDecreaseFont.IsEnabled = false;
            }
            // Same re-docking as after an increase; a narrower list moves right so its right edge
            // stays at the owner form's left edge.
            if (SourceType == "ATV")
            {
                int NewLeft = InitWindow.MainPanel.DeviceNow[DeviceID].ATVForm[TunerID].Left - Convert.ToInt32(this.Width);
                if (NewLeft < 0)
                {
                    NewLeft = InitWindow.MainPanel.DeviceNow[DeviceID].ATVForm[TunerID].Left;
                }
                this.Left = NewLeft;
                this.Height = InitWindow.MainPanel.DeviceNow[DeviceID].ATVForm[TunerID].Height;
            }
            else if (SourceType == "FM")
            {
                int NewLeft = InitWindow.MainPanel.DeviceNow[DeviceID].FMForm[TunerID].Left - Convert.ToInt32(this.Width);
                if (NewLeft < 0)
                {
                    NewLeft = InitWindow.MainPanel.DeviceNow[DeviceID].FMForm[TunerID].Left;
                }
                this.Left = NewLeft;
                this.Height = InitWindow.MainPanel.DeviceNow[DeviceID].FMForm[TunerID].Height;

            }
            else if (SourceType == "DVBT")
            {
                int NewLeft = InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[TunerID].Left - Convert.ToInt32(this.Width);
                if (NewLeft < 0)
                {
                    NewLeft = InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[TunerID].Left;
                }
                this.Left = NewLeft;
                this.Height = InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[TunerID].Height;
            }
            else if (SourceType == "ATSC")
            {
                int NewLeft = InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TunerID].Left - Convert.ToInt32(this.Width);
                if (NewLeft < 0)
                {
                    NewLeft = InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TunerID].Left;
                }
                this.Left = NewLeft;
                this.Height = InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TunerID].Height;
            }
            else if (SourceType == "DVBC")
            {
                int NewLeft = InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[TunerID].Left - Convert.ToInt32(this.Width);
                if (NewLeft < 0)
                {
                    NewLeft = InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[TunerID].Left;
                }
                this.Left = NewLeft;
                this.Height = InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[TunerID].Height;
            }
            else if (SourceType == "DVBS")
            {
                int NewLeft = InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[TunerID].Left - Convert.ToInt32(this.Width);
                if (NewLeft < 0)
                {
                    NewLeft = InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[TunerID].Left;
                }
                this.Left = NewLeft;
                this.Height = InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[TunerID].Height;
            }
        }

        private void ChannelListWindow_MouseEnter(object sender, MouseEventArgs e)
        {
            
        }



        private void ChannelListWindow_MouseLeave(object sender, MouseEventArgs e)
        {
            
        }

       

        /// <summary>
        /// Switches the owner form to the double-clicked channel. A double-click with no selected
        /// row, such as one on empty space, does nothing.
        /// </summary>
        private void lvChannel_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (lvChannel.SelectedIndex == -1)
            {
                return;
            }
            // Rows are PanelForm.ChannelListData items whose IndexNum is 1-based; subtracting one
            // gives the 0-based position SwitchChannel takes, so row number 5 selects position 4.
            int Assignment = ((PanelForm.ChannelListData)lvChannel.Items[lvChannel.SelectedIndex]).IndexNum - 1;
            if (SourceType == "ATV")
            {
                // The analog form's SwitchChannel takes an extra flag, passed as false here; the
                // other forms take only the position.
                InitWindow.MainPanel.DeviceNow[DeviceID].ATVForm[TunerID].SwitchChannel(Assignment, false);
            }
            else if (SourceType == "FM")
            {
                InitWindow.MainPanel.DeviceNow[DeviceID].FMForm[TunerID].SwitchChannel(Assignment);
            }
            else if (SourceType == "DVBT")
            {
                InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[TunerID].SwitchChannel(Assignment);
            }
            else if (SourceType == "ATSC")
            {
                InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TunerID].SwitchChannel(Assignment);
            }
            else if (SourceType == "DVBC")
            {
                InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[TunerID].SwitchChannel(Assignment);
            }
            else if (SourceType == "DVBS")
            {
                InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[TunerID].SwitchChannel(Assignment);
            }
            
        }

        /// <summary>
        /// Any mouse movement over the list turns the owner's CHListTimer off and on again, which
        /// restarts its interval from this moment, so the timer only elapses after the pointer has
        /// been idle for a full interval.
        /// </summary>
        private void ChannelListWindow_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (SourceType == "ATV")
            {
                InitWindow.MainPanel.DeviceNow[DeviceID].ATVForm[TunerID].CHListTimer.Enabled = false;
                InitWindow.MainPanel.DeviceNow[DeviceID].ATVForm[TunerID].CHListTimer.Enabled = true;
            }
            else if (SourceType == "FM")
            {
                InitWindow.MainPanel.DeviceNow[DeviceID].FMForm[TunerID].CHListTimer.Enabled = false;
                InitWindow.MainPanel.DeviceNow[DeviceID].FMForm[TunerID].CHListTimer.Enabled = true;
            }
            else if (SourceType == "DVBT")
            {
                InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[TunerID].CHListTimer.Enabled = false;
                InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[TunerID].CHListTimer.Enabled = true;
            }
            else if (SourceType == "ATSC")
            {
                InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TunerID].CHListTimer.Enabled = false;
                InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TunerID].CHListTimer.Enabled = true;
            }
            else if (SourceType == "DVBC")
            {
                InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[TunerID].CHListTimer.Enabled = false;
                InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[TunerID].CHListTimer.Enabled = true;
            }
            else if (SourceType == "DVBS")
            {
                InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[TunerID].CHListTimer.Enabled = false;
                InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[TunerID].CHListTimer.Enabled = true;
            }
            
        }

        /// <summary>
        /// Base font sizes are fixed in code; the size buttons scale the whole grid instead of
        /// changing these values, so they stay constant.
        /// </summary>
        private void ChangeFontSize()
        {
            this.lvChannel.FontSize = 12.0;
            this.btIncreaseFont.FontSize = 12.0;
            this.btDecreaseFont.FontSize = 12.0;
            this.tbTitle.FontSize = 14.0;
           
        }

        /// <summary>
        /// Each text is looked up by key with an English fallback. The lock button is always given
        /// the un-lock tooltip here, so calling this while isLock is true leaves the tooltip out of
        /// step with the icon until the next toggle.
        /// </summary>
        public void ResetLanguage()
        {
            
            this.gcName.Header = TalviVelUtility.Utility.GetLanuageString("ChannelName", "Channel Name");
            this.gcFreq.Header = TalviVelUtility.Utility.GetLanuageString("Frequency", "Frequency");
            this.btDecreaseFont.ToolTip = TalviVelUtility.Utility.GetLanuageString("DecreaseFont", "Decrease Font");
            this.btIncreaseFont.ToolTip = TalviVelUtility.Utility.GetLanuageString("IncreaseFont", "Increase Font");
            this.btLock.ToolTip = TalviVelUtility.Utility.GetLanuageString("UnLockWindow", "Un-Lock Channel List");
            this.tbTitle.Text = TalviVelUtility.Utility.GetLanuageString("QuickChannelList", "Quick Channel List");
        }

        /// <summary>
        /// Sets the initial unlocked icon to match isLock's false default. Any failure to build the
        /// URI or load the image is swallowed, leaving the button without an icon rather than
        /// stopping the window from opening.
        /// </summary>
        public void LoadImage()
        {
            try
            {
                Uri myUri = new Uri(InitWindow.UIFolder + "\\TVR\\undock.png", UriKind.Absolute);
                ImageSource MyBitmapIm = new BitmapImage(myUri);
                imLock.Source = MyBitmapIm;
            }
            catch
            {
            }
        }
    }
}
