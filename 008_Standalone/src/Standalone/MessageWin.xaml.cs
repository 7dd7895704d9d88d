/*
 * Modal message box with a skinned background and a single OK image button, used to report device
 * and settings results. The constructor only stores the text and parent; Window_Loaded applies the
 * skin, positions the window and builds the button. The button's click sets DialogResult, which
 * closes the dialog and becomes the return value of ShowWindow.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Runtime.InteropServices;

namespace Standalone
{
    /// <summary>
    /// MessageWin.xaml 的交互逻辑
    /// </summary>
    public partial class MessageWin : Window
    {
        private MessageBoxButton mbbButtons;
        private string sInfo;
        private Window ParentWin;

        /// <summary>
        /// Returns the handle of a top-level window matching the class and title as an int, or 0
        /// when none exists.
        /// </summary>
        [DllImport("User32.dll",
         EntryPoint = "FindWindow")]
        public static extern int FindWindow(string lpClassName,
        string lpWindowName);


        /// <summary>Skin folder for the message UI</summary>
        private String sSkinPath = InitWindow.UIFolder;


        /// <summary>The constructor</summary>
        /// <param name="ParentWin_handle">the parent windows</param>
        /// <param name="sInformation">Message Information</param>
        /// <param name="mbbButton">MessageBoxButton</param>
        public MessageWin(System.Windows.Window ParentWin_handle, string sInformation, MessageBoxButton mbbButton)
        {
            InitializeComponent();
            System.Windows.Input.Mouse.OverrideCursor = null; //可以滑鼠點

            ParentWin = ParentWin_handle;
            
            if (ParentWin != null) //父視窗存在，相對於父視窗定位
            {
                // With an owner, placement follows the owner relationship; without one, both the
                // startup location below and the manual centring in Window_Loaded apply.
                Owner = ParentWin;
            }
            else //如果父視窗不存在，相對於螢幕定位
            {
                WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }

            mbbButtons = mbbButton;
            sInfo = sInformation;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            //setting MessageWinBg background image
            MessageWinBg.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(sSkinPath + @"MessageWin\Background.png"));

            if ((Owner == null)) //如果父視窗不存在，相對於螢幕定位
            {
                // Centres on the work area using the rendered size, for example a 1040-high work
                // area and a 200-high window give Top = 520 - 100 = 420.
                Top = System.Windows.SystemParameters.WorkArea.Height / 2 - this.ActualHeight / 2;
                Left = System.Windows.SystemParameters.WorkArea.Width / 2 - this.ActualWidth / 2;
            }


            //longer message format
            InfoTbk.Text = sInfo;
            // Messages longer than 60 characters drop to font size 16.
            if ((sInfo.Length > 60))
            {
                InfoTbk.FontSize = 16;
            }

            #region gen ImageButton

            Btn1.Type = 1;
            Btn1.ImageUp = new System.Windows.Media.Imaging.BitmapImage(new Uri(sSkinPath + @"MessageWin\MsgboxBtn-on.png"));
            Btn1.ImageLoad = new System.Windows.Media.Imaging.BitmapImage(new Uri(sSkinPath + @"MessageWin\MsgboxBtn-up.png"));
            Btn1.ImageHover = new System.Windows.Media.Imaging.BitmapImage(new Uri(sSkinPath + @"MessageWin\MsgboxBtn-on.png"));
            Btn1.ImageDown = new System.Windows.Media.Imaging.BitmapImage(new Uri(sSkinPath + @"MessageWin\MsgboxBtn-dw.png"));
            Btn1.ImageDisable = new System.Windows.Media.Imaging.BitmapImage(new Uri(sSkinPath + @"MessageWin\MsgboxBtn-ds.png"));

            // Add an event handler to the button
            Btn1.click += new RoutedEventHandler(ImgBtnClick);
            // ImgBtnClick dispatches on Name, so this must stay one of the accepted names or the
            // click shows an error instead of closing.
            Btn1.Name = "OK";
            Btn1.Text = "OK";
            #endregion gen ImageButton
        }


        //for MessageWin's button response
        public void ImgBtnClick(object sender, EventArgs e)
        {
            // imageButton raises click with itself as sender, so a null sender has nothing to
            // dispatch on.
            if (sender == null)
                return;

            ControlTemplateExamples.imageButton button = (ControlTemplateExamples.imageButton)sender;
            switch (button.Name)
            {
                case "No":
                case "Cancel":
                    // Setting DialogResult on a window opened with ShowDialog closes it and hands
                    // the value back to the caller.
                    DialogResult = false;
                    break;
                case "Yes":
                case "OK":
                    DialogResult = true;
                    break;
                default:
                    MessageBox.Show("Error: invalid clicked...");
                    break;
            }
        }


        public System.Nullable<bool> ShowWindow()
        {
            int t;
            // While any top-level window with this exact title exists, this message is closed
            // unshown and false is returned.
            t = FindWindow(null, "Message - SDCard Mode");

            if (t != 0)
            {
                Close();
                return false;
            }
            
            // Blocks until the OK button sets DialogResult, then returns that value.
            return  ShowDialog();
            
        }


        private void Window_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // Holding the left button anywhere on the window drags it.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }     
    }
}
