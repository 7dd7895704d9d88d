/*
 * Runs a WPF control with three image buttons that set stereo balance and mute for whichever tuner
 * or capture view has focus in InitWindow.MainPanel. A left click on the left or right image reads
 * the focused player's balance through getBalance. It then either centres the balance with
 * setBalance(0) or pushes it fully to one side with 10000 or -10000. The NoLeft and NoRight flags
 * record which side was silenced, so the hover and press handlers can pick the matching picture. A
 * click on imBack first undoes any one-sided balance, and only calls the focused form's Mute when
 * the balance is already centred, storing the result in isMute. Each click handler reads the focus
 * IDs again on every click, so the control keeps no player reference between events.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using VelneBex;

namespace VelneBex
{
    /// <summary>
    /// Audio.xaml 的互動邏輯
    /// </summary>
    public partial class Audio : UserControl
    {
        /// <summary>
        /// Only imBack_MouseUp sets this, from the bool that the focused form's Mute returns. The
        /// imBack enter and leave handlers read it to choose between the Mute and Audio pictures.
        /// Because it is public, other code can read or change it, and the picture follows on the
        /// next hover.
        /// </summary>
        public bool isMute;
        /// <summary>
        /// NoRight becomes true when the left button pushes the balance to -10000; NoLeft becomes
        /// true when the right button pushes it to 10000. In every assignment in this class at most
        /// one of them is true, and both are cleared whenever a click centres the balance. They
        /// only steer which picture is shown; the real balance lives in the player and is read
        /// again on each click.
        /// </summary>
        private bool NoRight, NoLeft;

        public Audio()
        {
            // InitializeComponent has to run before the handlers below are attached, because it
            // creates imBack, imLeftAudio and imRightAudio.
            InitializeComponent();

            // imBack is wired to MouseUp rather than MouseLeftButtonUp, so releasing any mouse
            // button over it runs the balance-reset or mute logic.
            imBack.MouseUp += new MouseButtonEventHandler(imBack_MouseUp);

            imBack.MouseEnter += new MouseEventHandler(imBack_MouseEnter);

            imBack.MouseLeave += new MouseEventHandler(imBack_MouseLeave);

            imBack.MouseLeftButtonDown += new MouseButtonEventHandler(imBack_MouseLeftButtonDown);

            // The side images act on left-button release. Their enter, leave and press handlers
            // only swap pictures and never touch the player.
            imRightAudio.MouseLeftButtonUp += new MouseButtonEventHandler(imRightAudio_MouseLeftButtonUp);

            imLeftAudio.MouseLeftButtonUp += new MouseButtonEventHandler(imLeftAudio_MouseLeftButtonUp);

            imLeftAudio.MouseEnter += new MouseEventHandler(imLeftAudio_MouseEnter);

            imLeftAudio.MouseLeave += new MouseEventHandler(imLeftAudio_MouseLeave);

            imLeftAudio.MouseLeftButtonDown += new MouseButtonEventHandler(imLeftAudio_MouseLeftButtonDown);

            imRightAudio.MouseEnter += new MouseEventHandler(imRightAudio_MouseEnter);

            imRightAudio.MouseLeave += new MouseEventHandler(imRightAudio_MouseLeave);

            imRightAudio.MouseLeftButtonDown += new MouseButtonEventHandler(imRightAudio_MouseLeftButtonDown);

            // Source_Loaded disables the whole control. In WPF a disabled element gets no mouse
            // input, so none of these handlers fire until IsEnabled is set back to true.
            this.Loaded += new RoutedEventHandler(Source_Loaded);
        }

        /// <summary>
        /// This press handler redraws the right picture from NoRight, replacing the hover picture
        /// while the button is held down. It reads no balance and changes no state; the switch
        /// itself happens on release in imRightAudio_MouseLeftButtonUp.
        /// </summary>
        private void imRightAudio_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // NoRight is true only after the left button set the balance to -10000, so the right
            // side shows the NoAudio picture.
            if (NoRight)
            {
                // Each path is InitWindow.UIFolder plus \buttons\ and a file name. With
                // UriKind.Absolute, the Uri constructor throws UriFormatException if UIFolder does
                // not give an absolute path, and nothing in this handler catches it.
                Uri uri = new Uri(InitWindow.UIFolder + "\\buttons\\NoAudio.png", UriKind.Absolute);
                ImageSource img = new BitmapImage(uri);
                this.imRightAudio.Source = img;
            }
            else
            {
                Uri uri = new Uri(InitWindow.UIFolder + "\\buttons\\RightAudio.png", UriKind.Absolute);
                ImageSource img = new BitmapImage(uri);
                this.imRightAudio.Source = img;
            }
        }

        /// <summary>
        /// Leaving restores the picture that matches NoRight, undoing the RightAudio picture that
        /// the enter handler always shows.
        /// </summary>
        private void imRightAudio_MouseLeave(object sender, MouseEventArgs e)
        {
            if (NoRight)
            {
                Uri uri = new Uri(InitWindow.UIFolder + "\\buttons\\NoAudio.png", UriKind.Absolute);
                ImageSource img = new BitmapImage(uri);
                this.imRightAudio.Source = img;
            }
            else
            {
                Uri uri = new Uri(InitWindow.UIFolder + "\\buttons\\RightAudio.png", UriKind.Absolute);
                ImageSource img = new BitmapImage(uri);
                this.imRightAudio.Source = img;
            }
        }

        /// <summary>
        /// Hovering always shows the active RightAudio picture, even when the right side is
        /// silenced. This matches the result of a click: from any balance, a right click leaves the
        /// right side audible, either by centring it or by setting 10000.
        /// </summary>
        private void imRightAudio_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\buttons\\RightAudio.png", UriKind.Absolute);
            ImageSource img = new BitmapImage(uri);
            this.imRightAudio.Source = img;
        }

        /// <summary>
        /// Toggles the focused source between centred balance and right-only output. A balance
        /// above zero is centred with setBalance(0). Zero or below becomes 10000, with the left
        /// image switched to NoAudio and NoLeft set. Example: 0 goes to 10000 (left silenced), and
        /// a second click goes back to 0. From the left-only state of -10000, one click goes
        /// straight to 10000.
        /// </summary>
        private void imRightAudio_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // getBalance receives this by ref, and the value it holds afterwards picks the branch.
            // It stays 0 when no branch reaches a player.
            int Balance = 0;

            // -1 marks "no focus", so with no focused device nothing is read or changed. The inner
            // IDs are tested in a fixed order: FocusAtunerID, FocusCaptureID, FocusFtunerID,
            // FocusDtunerID, FocusTtunerID, FocusCtunerID, FocusStunerID. Only the first one that
            // is not -1 is used. The IDs are used directly as indexes, so they have to be within
            // range of DeviceNow and of the form arrays.
            if (InitWindow.MainPanel.FocusDeviceID != -1)
            {
                if (InitWindow.MainPanel.FocusAtunerID != -1)
                {
                    // If the player object in this slot is null, the click does nothing: pictures,
                    // flags and balance stay as they were.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].analogTV != null)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].analogTV.getBalance(ref Balance);

                        // A positive balance is the right-only state that the else branch sets.
                        // Centring it only needs the left picture restored, because the right
                        // picture already shows RightAudio in that state.
                        if (Balance > 0)
                        {
                            Uri uri = new Uri(InitWindow.UIFolder + "\\buttons\\LeftAudio.png", UriKind.Absolute);
                            ImageSource img = new BitmapImage(uri);
                            this.imLeftAudio.Source = img;
                            NoLeft = false;
                            NoRight = false;

                            // 0 is the centred value. Every handler in this class compares against
                            // it and resets to it.
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].analogTV.setBalance(0);
                        }
                        else
                        {
                            // A balance of zero or below is centred or left-only. The right
                            // picture is set explicitly as well, because a left-only state leaves
                            // it on NoAudio.
                            Uri uri = new Uri(InitWindow.UIFolder + "\\buttons\\NoAudio.png", UriKind.Absolute);
                            ImageSource img = new BitmapImage(uri);
                            this.imLeftAudio.Source = img;

                            uri = new Uri(InitWindow.UIFolder + "\\buttons\\RightAudio.png", UriKind.Absolute);
                            img = new BitmapImage(uri);
                            this.imRightAudio.Source = img;

                            // Clearing NoRight together with setting NoLeft keeps at most one side
                            // flagged as silenced.
                            NoLeft = true;
                            NoRight = false;

                            // 10000 is the one-sided value for this side. The left release handler
                            // uses -10000 for the other side, and the comparisons above depend on
                            // that sign.
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].analogTV.setBalance(10000);
                        }
                    }
                }
                else if (InitWindow.MainPanel.FocusCaptureID != -1)
                {
                    // This capture branch runs the same toggle as the analog branch, on the capTV
                    // object of the focused CaptureTVForm. It is reached only when FocusAtunerID
                    // is -1.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].capTV != null)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].capTV.getBalance(ref Balance);

                        // Above zero means the right-only state, the same test as the analog
                        // branch.
                        if (Balance > 0)
                        {
                            Uri uri = new Uri(InitWindow.UIFolder + "\\buttons\\LeftAudio.png", UriKind.Absolute);
                            ImageSource img = new BitmapImage(uri);
                            this.imLeftAudio.Source = img;

                            NoLeft = false;
                            NoRight = false;

                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].capTV.setBalance(0);
                        }
                        else
                        {
                            Uri uri = new Uri(InitWindow.UIFolder + "\\buttons\\NoAudio.png", UriKind.Absolute);
                            ImageSource img = new BitmapImage(uri);
                            this.imLeftAudio.Source = img;

                            uri = new Uri(InitWindow.UIFolder + "\\buttons\\RightAudio.png", UriKind.Absolute);
                            img = new BitmapImage(uri);
                            this.imRightAudio.Source = img;

                            NoLeft = true;
                            NoRight = false;

                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].capTV.setBalance(10000);
                        }
                    }
                }
                else if (InitWindow.MainPanel.FocusFtunerID != -1)
                {
                    // This FM branch runs the same toggle on the Radio object of the focused
                    // FMForm, after the analog and capture IDs were both -1.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].Radio != null)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].Radio.getBalance(ref Balance);

                        // A positive Radio balance is centred; otherwise it is pushed to 10000
                        // below.
                        if (Balance > 0)
                        {
                            Uri uri = new Uri(InitWindow.UIFolder + "\\buttons\\LeftAudio.png", UriKind.Absolute);
                            ImageSource img = new BitmapImage(uri);
                            this.imLeftAudio.Source = img;

                            NoLeft = false;
                            NoRight = false;

                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].Radio.setBalance(0);
                        }
                        else
                        {
                            Uri uri = new Uri(InitWindow.UIFolder + "\\buttons\\NoAudio.png", UriKind.Absolute);
                            ImageSource img = new BitmapImage(uri);
                            this.imLeftAudio.Source = img;

                            uri = new Uri(InitWindow.UIFolder + "\\buttons\\RightAudio.png", UriKind.Absolute);
                            img = new BitmapImage(uri);
                            this.imRightAudio.Source = img;

                            NoLeft = true;
                            NoRight = false;

                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].Radio.setBalance(10000);
                        }
                    }
                }
                else if (InitWindow.MainPanel.FocusDtunerID != -1)
                {
                    // This digital branch runs the same toggle on the digitalTV object of the
                    // focused DTVForm.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].digitalTV != null)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].digitalTV.getBalance(ref Balance);

                        if (Balance > 0)
                        {
                            Uri uri = new Uri(InitWindow.UIFolder + "\\buttons\\LeftAudio.png", UriKind.Absolute);
                            ImageSource img = new BitmapImage(uri);
                            this.imLeftAudio.Source = img;

                            NoLeft = false;
                            NoRight = false;

                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].digitalTV.setBalance(0);
                        }
                        else
                        {
                            Uri uri = new Uri(InitWindow.UIFolder + "\\buttons\\NoAudio.png", UriKind.Absolute);
                            ImageSource img = new BitmapImage(uri);
                            this.imLeftAudio.Source = img;

                            uri = new Uri(InitWindow.UIFolder + "\\buttons\\RightAudio.png", UriKind.Absolute);
                            img = new BitmapImage(uri);
                            this.imRightAudio.Source = img;

                            NoLeft = true;
                            NoRight = false;

                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].digitalTV.setBalance(10000);
                        }
                    }
                }

                else if (InitWindow.MainPanel.FocusTtunerID != -1)
                {
                    // This branch runs the same toggle on the atsctv object of the focused
                    // ATSCForm, reached when every earlier focus ID is -1.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].atsctv != null)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].atsctv.getBalance(ref Balance);

                        if (Balance > 0)
                        {
                            Uri uri = new Uri(InitWindow.UIFolder + "\\buttons\\LeftAudio.png", UriKind.Absolute);
                            ImageSource img = new BitmapImage(uri);
                            this.imLeftAudio.Source = img;

                            NoLeft = false;
                            NoRight = false;

                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].atsctv.setBalance(0);
                        }
                        else
                        {
                            Uri uri = new Uri(InitWindow.UIFolder + "\\buttons\\NoAudio.png", UriKind.Absolute);
                            ImageSource img = new BitmapImage(uri);
                            this.imLeftAudio.Source = img;

                            uri = new Uri(InitWindow.UIFolder + "\\buttons\\RightAudio.png", UriKind.Absolute);
                            img = new BitmapImage(uri);
                            this.imRightAudio.Source = img;

                            NoLeft = true;
                            NoRight = false;

                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].atsctv.setBalance(10000);
                        }
                    }
                }
                else if (InitWindow.MainPanel.FocusCtunerID != -1)
                {
                    // This branch runs the same toggle on the CTV object of the focused CTVForm.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].CTV != null)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].CTV.getBalance (ref Balance);

                        if (Balance > 0)
                        {
                            Uri uri = new Uri(InitWindow.UIFolder + "\\buttons\\LeftAudio.png", UriKind.Absolute);
                            ImageSource img = new BitmapImage(uri);
                            this.imLeftAudio.Source = img;

                            NoLeft = false;
                            NoRight = false;

                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].CTV.setBalance(0);
                        }
                        else
                        {
                            Uri uri = new Uri(InitWindow.UIFolder + "\\buttons\\NoAudio.png", UriKind.Absolute);
                            ImageSource img = new BitmapImage(uri);
                            this.imLeftAudio.Source = img;

                            uri = new Uri(InitWindow.UIFolder + "\\buttons\\RightAudio.png", UriKind.Absolute);
                            img = new BitmapImage(uri);
                            this.imRightAudio.Source = img;

                            NoLeft = true;
                            NoRight = false;

                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].CTV.setBalance(10000);
                        }
                    }
                }
                else if (InitWindow.MainPanel.FocusStunerID != -1)
                {
                    // The satellite branch comes last, so the satelliteTV object of STVForm is
                    // used only when every other tuner and capture focus ID is -1.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].satelliteTV != null)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].satelliteTV.getBalance(ref Balance);

                        if (Balance > 0)
                        {
                            Uri uri = new Uri(InitWindow.UIFolder + "\\buttons\\LeftAudio.png", UriKind.Absolute);
                            ImageSource img = new BitmapImage(uri);
                            this.imLeftAudio.Source = img;

                            NoLeft = false;
                            NoRight = false;

                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].satelliteTV.setBalance(0);
                        }
                        else
                        {
                            Uri uri = new Uri(InitWindow.UIFolder + "\\buttons\\NoAudio.png", UriKind.Absolute);
                            ImageSource img = new BitmapImage(uri);
                            this.imLeftAudio.Source = img;

                            uri = new Uri(InitWindow.UIFolder + "\\buttons\\RightAudio.png", UriKind.Absolute);
                            img = new BitmapImage(uri);
                            this.imRightAudio.Source = img;

                            NoLeft = true;
                            NoRight = false;

                            // The same 10000 as every other branch, so switching focus to another
                            // source keeps the same meaning for the sign.
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].satelliteTV.setBalance(10000);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of the right press handler: it redraws the left picture from NoLeft while the
        /// button is held, without reading or changing any balance.
        /// </summary>
        private void imLeftAudio_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // NoLeft is true only after the right button set the balance to 10000.
            if (NoLeft)
            {
                Uri uri = new Uri(InitWindow.UIFolder + "\\buttons\\NoAudio.png", UriKind.Absolute);
                ImageSource img = new BitmapImage(uri);
                this.imLeftAudio.Source = img;
            }
            else
            {
                Uri uri = new Uri(InitWindow.UIFolder + "\\buttons\\LeftAudio.png", UriKind.Absolute);
                ImageSource img = new BitmapImage(uri);
                this.imLeftAudio.Source = img;
            }
        }

        /// <summary>
        /// Leaving restores the picture that matches NoLeft, replacing the hover picture.
        /// </summary>
        private void imLeftAudio_MouseLeave(object sender, MouseEventArgs e)
        {
            if (NoLeft)
            {
                Uri uri = new Uri(InitWindow.UIFolder + "\\buttons\\NoAudio.png", UriKind.Absolute);
                ImageSource img = new BitmapImage(uri);
                this.imLeftAudio.Source = img;
            }
            else
            {
                Uri uri = new Uri(InitWindow.UIFolder + "\\buttons\\LeftAudio.png", UriKind.Absolute);
                ImageSource img = new BitmapImage(uri);
                this.imLeftAudio.Source = img;
            }
        }

        /// <summary>
        /// The active LeftAudio picture is always shown on hover. From any balance, a left click
        /// leaves the left side audible, either by centring it or by setting -10000.
        /// </summary>
        private void imLeftAudio_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\buttons\\LeftAudio.png", UriKind.Absolute);
            ImageSource img = new BitmapImage(uri);
            this.imLeftAudio.Source = img;
        }

        /// <summary>
        /// Mirror of the right release handler with the sign flipped. A negative balance is
        /// centred; zero or above becomes -10000, with the right image switched to NoAudio and
        /// NoRight set. Example: 0 goes to -10000. From the right-only value 10000, one click goes
        /// to -10000 and the left picture returns from NoAudio to LeftAudio.
        /// </summary>
        private void imLeftAudio_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Filled by getBalance through ref. The sign of the result chooses between centring
            // and going left-only.
            int Balance = 0;

            // Same focus test and branch order as the right handler, so both buttons always act on
            // the same source.
            if (InitWindow.MainPanel.FocusDeviceID != -1)
            {
                if (InitWindow.MainPanel.FocusAtunerID != -1)
                {
                    // A null player skips the click, leaving flags and pictures unchanged.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].analogTV != null)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].analogTV.getBalance(ref Balance);

                        // Below zero is the left-only state. Centring it reactivates the right
                        // picture; the left one already shows LeftAudio.
                        if (Balance < 0)
                        {
                            Uri uri = new Uri(InitWindow.UIFolder + "\\buttons\\RightAudio.png", UriKind.Absolute);
                            ImageSource img = new BitmapImage(uri);
                            this.imRightAudio.Source = img;

                            NoRight = false;
                            NoLeft = false;

                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].analogTV.setBalance(0);
                        }
                        else
                        {
                            // Zero or above is centred or right-only. The left picture is restored
                            // too, since the right-only state left it on NoAudio.
                            Uri uri = new Uri(InitWindow.UIFolder + "\\buttons\\NoAudio.png", UriKind.Absolute);
                            ImageSource img = new BitmapImage(uri);
                            this.imRightAudio.Source = img;

                            uri = new Uri(InitWindow.UIFolder + "\\buttons\\LeftAudio.png", UriKind.Absolute);
                            img = new BitmapImage(uri);
                            this.imLeftAudio.Source = img;

                            // Setting NoRight and clearing NoLeft keeps at most one flag true.
                            NoRight = true;
                            NoLeft = false;

                            // -10000 is the left-only value, the negative of the 10000 that the
                            // right handler uses.
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].analogTV.setBalance(-10000);
                        }
                    }
                }
                else if (InitWindow.MainPanel.FocusCaptureID != -1)
                {
                    // The capture branch flips the same way, using capTV of the focused
                    // CaptureTVForm.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].capTV != null)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].capTV.getBalance(ref Balance);

                        if (Balance < 0)
                        {
                            Uri uri = new Uri(InitWindow.UIFolder + "\\buttons\\RightAudio.png", UriKind.Absolute);
                            ImageSource img = new BitmapImage(uri);
                            this.imRightAudio.Source = img;

                            NoRight = false;
                            NoLeft = false;

                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].capTV.setBalance(0);
                        }
                        else
                        {
                            Uri uri = new Uri(InitWindow.UIFolder + "\\buttons\\NoAudio.png", UriKind.Absolute);
                            ImageSource img = new BitmapImage(uri);
                            this.imRightAudio.Source = img;

                            uri = new Uri(InitWindow.UIFolder + "\\buttons\\LeftAudio.png", UriKind.Absolute);
                            img = new BitmapImage(uri);
                            this.imLeftAudio.Source = img;

                            NoRight = true;
                            NoLeft = false;

                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].capTV.setBalance(-10000);
                        }
                    }
                }
                else if (InitWindow.MainPanel.FocusFtunerID != -1)
                {
                    // The FM branch flips the same way, using Radio of the focused FMForm.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].Radio != null)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].Radio.getBalance(ref Balance);

                        if (Balance < 0)
                        {
                            Uri uri = new Uri(InitWindow.UIFolder + "\\buttons\\RightAudio.png", UriKind.Absolute);
                            ImageSource img = new BitmapImage(uri);
                            this.imRightAudio.Source = img;

                            NoRight = false;
                            NoLeft = false;

                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].Radio.setBalance(0);
                        }
                        else
                        {
                            Uri uri = new Uri(InitWindow.UIFolder + "\\buttons\\NoAudio.png", UriKind.Absolute);
                            ImageSource img = new BitmapImage(uri);
                            this.imRightAudio.Source = img;

                            uri = new Uri(InitWindow.UIFolder + "\\buttons\\LeftAudio.png", UriKind.Absolute);
                            img = new BitmapImage(uri);
                            this.imLeftAudio.Source = img;

                            NoRight = true;
                            NoLeft = false;

                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].Radio.setBalance(-10000);
                        }
                    }
                }
                else if (InitWindow.MainPanel.FocusDtunerID != -1)
                {
                    // The digital branch flips the same way, using digitalTV of the focused
                    // DTVForm.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].digitalTV != null)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].digitalTV.getBalance(ref Balance);

                        if (Balance < 0)
                        {
                            Uri uri = new Uri(InitWindow.UIFolder + "\\buttons\\RightAudio.png", UriKind.Absolute);
                            ImageSource img = new BitmapImage(uri);
                            this.imRightAudio.Source = img;

                            NoRight = false;
                            NoLeft = false;

                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].digitalTV.setBalance(0);
                        }
                        else
                        {
                            Uri uri = new Uri(InitWindow.UIFolder + "\\buttons\\NoAudio.png", UriKind.Absolute);
                            ImageSource img = new BitmapImage(uri);
                            this.imRightAudio.Source = img;

                            uri = new Uri(InitWindow.UIFolder + "\\buttons\\LeftAudio.png", UriKind.Absolute);
                            img = new BitmapImage(uri);
                            this.imLeftAudio.Source = img;

                            NoRight = true;
                            NoLeft = false;

                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].digitalTV.setBalance(-10000);
                        }
                    }
                }
                else if (InitWindow.MainPanel.FocusTtunerID != -1)
                {
                    // The ATSCForm branch flips the same way, using its atsctv object.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].atsctv != null)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].atsctv.getBalance(ref Balance);

                        if (Balance < 0)
                        {
                            Uri uri = new Uri(InitWindow.UIFolder + "\\buttons\\RightAudio.png", UriKind.Absolute);
                            ImageSource img = new BitmapImage(uri);
                            this.imRightAudio.Source = img;

                            NoRight = false;
                            NoLeft = false;

                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].atsctv.setBalance(0);
                        }
                        else
                        {
                            Uri uri = new Uri(InitWindow.UIFolder + "\\buttons\\NoAudio.png", UriKind.Absolute);
                            ImageSource img = new BitmapImage(uri);
                            this.imRightAudio.Source = img;

                            uri = new Uri(InitWindow.UIFolder + "\\buttons\\LeftAudio.png", UriKind.Absolute);
                            img = new BitmapImage(uri);
                            this.imLeftAudio.Source = img;

                            NoRight = true;
                            NoLeft = false;

                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].atsctv.setBalance(-10000);
                        }
                    }
                }
                else if (InitWindow.MainPanel.FocusCtunerID != -1)
                {
                    // The CTVForm branch flips the same way, using its CTV object.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].CTV != null)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].CTV.getBalance(ref Balance);

                        if (Balance < 0)
                        {
                            Uri uri = new Uri(InitWindow.UIFolder + "\\buttons\\RightAudio.png", UriKind.Absolute);
                            ImageSource img = new BitmapImage(uri);
                            this.imRightAudio.Source = img;

                            NoRight = false;
                            NoLeft = false;

                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].CTV.setBalance(0);
                        }
                        else
                        {
                            Uri uri = new Uri(InitWindow.UIFolder + "\\buttons\\NoAudio.png", UriKind.Absolute);
                            ImageSource img = new BitmapImage(uri);
                            this.imRightAudio.Source = img;

                            uri = new Uri(InitWindow.UIFolder + "\\buttons\\LeftAudio.png", UriKind.Absolute);
                            img = new BitmapImage(uri);
                            this.imLeftAudio.Source = img;

                            NoRight = true;
                            NoLeft = false;

                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].CTV.setBalance(-10000);
                        }
                    }
                }
                else if (InitWindow.MainPanel.FocusStunerID != -1)
                {
                    // The satellite branch is last in the order and flips the same way, using
                    // satelliteTV of STVForm.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].satelliteTV != null)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].satelliteTV.getBalance(ref Balance);

                        if (Balance < 0)
                        {
                            Uri uri = new Uri(InitWindow.UIFolder + "\\buttons\\RightAudio.png", UriKind.Absolute);
                            ImageSource img = new BitmapImage(uri);
                            this.imRightAudio.Source = img;

                            NoRight = false;
                            NoLeft = false;

                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].satelliteTV.setBalance(0);
                        }
                        else
                        {
                            Uri uri = new Uri(InitWindow.UIFolder + "\\buttons\\NoAudio.png", UriKind.Absolute);
                            ImageSource img = new BitmapImage(uri);
                            this.imRightAudio.Source = img;

                            uri = new Uri(InitWindow.UIFolder + "\\buttons\\LeftAudio.png", UriKind.Absolute);
                            img = new BitmapImage(uri);
                            this.imLeftAudio.Source = img;

                            NoRight = true;
                            NoLeft = false;

                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].satelliteTV.setBalance(-10000);
                        }
                    }
                }
            }
        }

        private void imBack_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Chooses Mute.png or Audio.png from isMute alone. The current balance is not looked at.
        /// </summary>
        private void imBack_MouseLeave(object sender, MouseEventArgs e)
        {
            if (isMute)
            {
                Uri uri = new Uri(InitWindow.UIFolder + "\\buttons\\Mute.png", UriKind.Absolute);
                ImageSource img = new BitmapImage(uri);
                this.imBack.Source = img;
            }
            else
            {
                Uri uri = new Uri(InitWindow.UIFolder + "\\buttons\\Audio.png", UriKind.Absolute);
                ImageSource img = new BitmapImage(uri);
                this.imBack.Source = img;
            }
        }

        /// <summary>
        /// The _O pictures are the hover versions of the same two states, again chosen only by
        /// isMute.
        /// </summary>
        private void imBack_MouseEnter(object sender, MouseEventArgs e)
        {
            if (isMute)
            {
                Uri uri = new Uri(InitWindow.UIFolder + "\\buttons\\Mute_O.png", UriKind.Absolute);
                ImageSource img = new BitmapImage(uri);
                this.imBack.Source = img;
            }
            else
            {
                Uri uri = new Uri(InitWindow.UIFolder + "\\buttons\\Audio_O.png", UriKind.Absolute);
                ImageSource img = new BitmapImage(uri);
                this.imBack.Source = img;
            }
        }

        /// <summary>
        /// If the focused player's balance is off-centre, this click only centres it and makes both
        /// side pictures and flags active again; mute is not touched. Only when the balance is
        /// already 0 does it call Mute on the focused form and store the bool result in isMute.
        /// Example: after a right click (10000), the first imBack click gives 0, and the second
        /// calls Mute. The imBack picture is not changed here; the enter and leave handlers redraw
        /// it from isMute.
        /// </summary>
        private void imBack_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Passed by ref to getBalance. A zero result is what allows the mute call.
            int balance = 0;

            if (InitWindow.MainPanel.FocusDeviceID != -1)
            {
                if (InitWindow.MainPanel.FocusAtunerID != -1)
                {
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].analogTV != null)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].analogTV.getBalance(ref balance);

                        // Any non-zero balance, left or right, is handled the same way, so one
                        // click undoes either one-sided state.
                        if (balance != 0)
                        {
                            Uri uri = new Uri(InitWindow.UIFolder + "\\buttons\\RightAudio.png", UriKind.Absolute);
                            ImageSource img = new BitmapImage(uri);
                            this.imRightAudio.Source = img;

                            uri = new Uri(InitWindow.UIFolder + "\\buttons\\LeftAudio.png", UriKind.Absolute);
                            img = new BitmapImage(uri);
                            this.imLeftAudio.Source = img;

                            // Both flags are cleared together because the balance is about to be
                            // centred, so neither side is silenced.
                            NoRight = false;
                            NoLeft = false;

                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].analogTV.setBalance(0);
                        }
                        else
                        {
                            // Mute is called on the ATVForm itself, not on the analogTV player
                            // whose balance was read. isMute copies its return value instead of
                            // toggling locally, so the two stay in step even if the form's mute
                            // was changed elsewhere.
                            if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].Mute(0))
                            {
                                isMute = true;
                            }
                            else
                            {
                                isMute = false;
                            }
                        }
                    }
                }
                else if (InitWindow.MainPanel.FocusCaptureID != -1)
                {
                    // The capture branch follows the same centre-first-then-mute order using
                    // capTV.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].capTV != null)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].capTV.getBalance(ref balance);

                        if (balance != 0)
                        {
                            Uri uri = new Uri(InitWindow.UIFolder + "\\buttons\\RightAudio.png", UriKind.Absolute);
                            ImageSource img = new BitmapImage(uri);
                            this.imRightAudio.Source = img;

                            uri = new Uri(InitWindow.UIFolder + "\\buttons\\LeftAudio.png", UriKind.Absolute);
                            img = new BitmapImage(uri);
                            this.imLeftAudio.Source = img;

                            NoRight = false;
                            NoLeft = false;

                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].capTV.setBalance(0);
                        }
                        else
                        {
                            // Only the capture form's Mute is called with a second argument, true.
                            // Every other branch passes just 0.
                            if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].Mute(0, true))
                            {
                                isMute = true;
                            }
                            else
                            {
                                isMute = false;
                            }
                        }
                    }
                }
                else if (InitWindow.MainPanel.FocusFtunerID != -1)
                {
                    // The FM branch centres Radio's balance first and mutes FMForm only when the
                    // balance is already 0.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].Radio != null)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].Radio.getBalance(ref balance);

                        if (balance != 0)
                        {
                            Uri uri = new Uri(InitWindow.UIFolder + "\\buttons\\RightAudio.png", UriKind.Absolute);
                            ImageSource img = new BitmapImage(uri);
                            this.imRightAudio.Source = img;

                            uri = new Uri(InitWindow.UIFolder + "\\buttons\\LeftAudio.png", UriKind.Absolute);
                            img = new BitmapImage(uri);
                            this.imLeftAudio.Source = img;

                            NoRight = false;
                            NoLeft = false;

                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].Radio.setBalance(0);
                        }
                        else
                        {
                            // isMute takes FMForm's Mute result as it is.
                            if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].Mute(0))
                            {
                                isMute = true;
                            }
                            else
                            {
                                isMute = false;
                            }
                        }
                    }
                }
                else if (InitWindow.MainPanel.FocusDtunerID != -1)
                {
                    // The digital branch centres digitalTV's balance first and mutes DTVForm only
                    // when centred.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].digitalTV != null)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].digitalTV.getBalance(ref balance);

                        if (balance != 0)
                        {
                            Uri uri = new Uri(InitWindow.UIFolder + "\\buttons\\RightAudio.png", UriKind.Absolute);
                            ImageSource img = new BitmapImage(uri);
                            this.imRightAudio.Source = img;

                            uri = new Uri(InitWindow.UIFolder + "\\buttons\\LeftAudio.png", UriKind.Absolute);
                            img = new BitmapImage(uri);
                            this.imLeftAudio.Source = img;

                            NoRight = false;
                            NoLeft = false;

                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].digitalTV.setBalance(0);
                        }
                        else
                        {
                            if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].Mute(0))
                            {
                                isMute = true;
                            }
                            else
                            {
                                isMute = false;
                            }
                        }
                    }
                }
                else if (InitWindow.MainPanel.FocusTtunerID != -1)
                {
                    // The ATSCForm branch centres atsctv first and mutes the form only when
                    // centred.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].atsctv != null)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].atsctv.getBalance(ref balance);

                        if (balance != 0)
                        {
                            Uri uri = new Uri(InitWindow.UIFolder + "\\buttons\\RightAudio.png", UriKind.Absolute);
                            ImageSource img = new BitmapImage(uri);
                            this.imRightAudio.Source = img;

                            uri = new Uri(InitWindow.UIFolder + "\\buttons\\LeftAudio.png", UriKind.Absolute);
                            img = new BitmapImage(uri);
                            this.imLeftAudio.Source = img;

                            NoRight = false;
                            NoLeft = false;

                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].atsctv.setBalance(0);
                        }
                        else
                        {
                            if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].Mute(0))
                            {
                                isMute = true;
                            }
                            else
                            {
                                isMute = false;
                            }
                        }
                    }
                }
                else if (InitWindow.MainPanel.FocusCtunerID != -1)
                {
                    // The CTVForm branch centres CTV first and mutes the form only when centred.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].CTV != null)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].CTV.getBalance(ref balance);

                        if (balance != 0)
                        {
                            Uri uri = new Uri(InitWindow.UIFolder + "\\buttons\\RightAudio.png", UriKind.Absolute);
                            ImageSource img = new BitmapImage(uri);
                            this.imRightAudio.Source = img;

                            uri = new Uri(InitWindow.UIFolder + "\\buttons\\LeftAudio.png", UriKind.Absolute);
                            img = new BitmapImage(uri);
                            this.imLeftAudio.Source = img;

                            NoRight = false;
                            NoLeft = false;

                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].CTV.setBalance(0);
                        }
                        else
                        {
                            if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].Mute(0))
                            {
                                isMute = true;
                            }
                            else
                            {
                                isMute = false;
                            }
                        }
                    }
                }
                else if (InitWindow.MainPanel.FocusStunerID != -1)
                {
                    // The satellite branch is last in the focus order: it centres satelliteTV
                    // first and mutes STVForm only when centred.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].satelliteTV != null)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].satelliteTV.getBalance(ref balance);

                        if (balance != 0)
                        {
                            Uri uri = new Uri(InitWindow.UIFolder + "\\buttons\\RightAudio.png", UriKind.Absolute);
                            ImageSource img = new BitmapImage(uri);
                            this.imRightAudio.Source = img;

                            uri = new Uri(InitWindow.UIFolder + "\\buttons\\LeftAudio.png", UriKind.Absolute);
                            img = new BitmapImage(uri);
                            this.imLeftAudio.Source = img;

                            NoRight = false;
                            NoLeft = false;

                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].satelliteTV.setBalance(0);
                        }
                        else
                        {
                            if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].Mute(0))
                            {
                                isMute = true;
                            }
                            else
                            {
                                isMute = false;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loaded can fire again each time the control enters the visual tree, and every time it
        /// disables the control again. Whatever enables it has to run after loading.
        /// </summary>
        private void Source_Loaded(object sender, RoutedEventArgs e)
        {
            this.IsEnabled = false;
        }

        /// <summary>
        /// Sets the three tooltips through GetLanuageString, passing a lookup key and an English
        /// text for each. Nothing in this class calls it, so the owner has to call it again after a
        /// language change.
        /// </summary>
        public void ResetLanguage()
        {
            this.imBack.ToolTip = TalviVelUtility.Utility.GetLanuageString("Mute", "Mute");
            this.imLeftAudio.ToolTip = TalviVelUtility.Utility.GetLanuageString("LeftAudio", "Left Audio");
            this.imRightAudio.ToolTip = TalviVelUtility.Utility.GetLanuageString("RightAudio", "Right Audio");
        }

        /// <summary>
        /// Sets the base pictures. imBack gets Audio.png when the control is enabled and
        /// Audio_D.png when it is disabled, read at the moment of the call. Both side images get
        /// their active pictures whatever NoLeft and NoRight hold, and isMute is not consulted.
        /// After a call the pictures can therefore disagree with the flags until the next hover or
        /// press.
        /// </summary>
        public void LoadImage()
        {
            // An exception from building a URI or loading a bitmap stops the remaining
            // assignments. Images already set keep their new picture, later ones keep their old
            // one, and the error is logged instead of reaching the caller.
            try
            {
                if (this.IsEnabled)
                {
                    Uri uri = new Uri(InitWindow.UIFolder + "\\buttons\\Audio.png", UriKind.Absolute);
                    ImageSource img = new BitmapImage(uri);
                    this.imBack.Source = img;
                }
                else
                {
                    Uri uri = new Uri(InitWindow.UIFolder + "\\buttons\\Audio_D.png", UriKind.Absolute);
                    ImageSource img = new BitmapImage(uri);
                    this.imBack.Source = img;
                }

                Uri uri2 = new Uri(InitWindow.UIFolder + "\\buttons\\LeftAudio.png", UriKind.Absolute);
                ImageSource img2 = new BitmapImage(uri2);
                this.imLeftAudio.Source = img2;

                Uri uri3 = new Uri(InitWindow.UIFolder + "\\buttons\\RightAudio.png", UriKind.Absolute);
                ImageSource img3 = new BitmapImage(uri3);
                this.imRightAudio.Source = img3;
            }
            catch (Exception ex)
            {
                // The message is the fixed prefix followed by the exception's Message, passed to
                // MainPanel's WriteErrorMessage.
                InitWindow.MainPanel.WriteErrorMessage("Audio image error: " + ex.Message);
            }
        }
    }
}
