/*
 * Runs the About window: it fills its labels from an Info.ini beside the executable each time the
 * window is activated, shows the background and close images from the UI folder once it has
 * loaded, and opens the e-mail or web entry through the shell when clicked. The window hides
 * rather than closes when it loses focus or its close image is clicked, so the same instance can
 * be shown again and repopulated. It can be dragged by any part of its surface.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Diagnostics;
using System.Windows.Media.Imaging;
using TalviVel;

namespace VelneBex
{
    /// <summary>
    /// AboutForm.xaml 的互動邏輯
    /// </summary>
    public partial class AboutForm : Window
    {
        /// <summary>
        /// Wires the window and control handlers, then sets fixed font sizes, which replace any
        /// sizes set in the XAML.
        /// </summary>
        public AboutForm()
        {

            InitializeComponent();            
            this.Activated += new EventHandler(AboutForm_Activated);
            this.Deactivated += new EventHandler(AboutForm_Deactivated);
            this.Loaded += new RoutedEventHandler(Source_Loaded);
            this.MouseDown += new System.Windows.Input.MouseButtonEventHandler(AboutForm_MouseDown);

            tbWeb.MouseDown += new System.Windows.Input.MouseButtonEventHandler(tbWeb_MouseDown);
            tbWeb.MouseEnter += new System.Windows.Input.MouseEventHandler(tbWeb_MouseEnter);
            tbWeb.MouseLeave += new System.Windows.Input.MouseEventHandler(tbWeb_MouseLeave);
            
            tbEmail.MouseDown += new System.Windows.Input.MouseButtonEventHandler(tbEmail_MouseDown);
            tbEmail.MouseEnter += new System.Windows.Input.MouseEventHandler(tbEmail_MouseEnter);
            tbEmail.MouseLeave += new System.Windows.Input.MouseEventHandler(tbEmail_MouseLeave);

            imClose.MouseLeftButtonDown += new MouseButtonEventHandler(imClose_MouseLeftButtonDown);

            ChangeFontSize();

        }
        
        /// <summary>
        /// Sizes are fixed here: the company line is larger than the other detail lines so it reads
        /// as the heading.
        /// </summary>
        private void ChangeFontSize()
        {
            lbCompany.FontSize = 36;
            lbProduct.FontSize = 20;
            lbTel.FontSize = 20;
            tbEmail.FontSize = 20;
            tbWeb.FontSize = 20;
            tbAddress.FontSize = 20;

        }

        /// <summary>
        /// Hides instead of closing, so a later show reuses this instance and Activated refills its
        /// fields.
        /// </summary>
        private void imClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.Hide();
        }

        /// <summary>
        /// Puts back the arrow that the matching MouseEnter handler may have switched to a hand.
        /// </summary>
        private void tbEmail_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            this.Cursor = System.Windows.Input.Cursors.Arrow;
        }

        /// <summary>
        /// The hand cursor appears only when there is an address to open, which matches the click
        /// handler below.
        /// </summary>
        private void tbEmail_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (tbEmail.Text != string.Empty)
            {
                this.Cursor = System.Windows.Input.Cursors.Hand;                
            }

        }

        /// <summary>
        /// Builds a "mailto:" URI from the text and hands it to the shell; any failure is reduced
        /// to one localized message, with English as the fallback when no translation is found.
        /// </summary>
        private void tbEmail_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (tbEmail.Text != string.Empty)
            {
                try
                {
                    System.Diagnostics.Process.Start("mailto" + ":" + tbEmail.Text.ToString());
                }
                catch
                {
                    MessageBox.Show(TalviVelUtility.Utility.GetLanuageString("NoDefaultAP", "No default application to launch"));
                }
            }
        }
       
        /// <summary>
        /// Resets the cursor, as for the e-mail entry.
        /// </summary>
        private void tbWeb_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            this.Cursor = System.Windows.Input.Cursors.Arrow;
        }

        private void tbWeb_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (tbWeb.Text != string.Empty)
            {
                this.Cursor = System.Windows.Input.Cursors.Hand;      
            }
        }

        /// <summary>
        /// Passes the text as it is to the shell, which picks the program from the scheme or
        /// association; errors show the same message as the e-mail handler.
        /// </summary>
        private void tbWeb_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (tbWeb.Text != string.Empty)
            {
                try
                {
                    System.Diagnostics.Process.Start(tbWeb.Text.ToString());
                }
                catch
                {
                    MessageBox.Show(TalviVelUtility.Utility.GetLanuageString("NoDefaultAP", "No default application to launch"));
                }
            }
        }
    
        /// <summary>
        /// WPF's DragMove throws unless the left button is down, so the check is required before
        /// calling it.
        /// </summary>
        private void AboutForm_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
                this.DragMove();
        }


        /// <summary>
        /// Images load before the file check, so they appear whether or not Position.ini exists;
        /// the fixed margins below are applied only when it does.
        /// </summary>
        private void Source_Loaded(object sender, RoutedEventArgs e)
        {
            LoadImage();
            if (!System.IO.File.Exists(InitWindow.UIFolder + "\\Position.ini"))
                return;

            GetIniFile UIPosition = new GetIniFile(InitWindow.UIFolder + "\\Position.ini");
            try
            {
                lbCompany.Margin = new Thickness(17, 70, 0, 0);
                lbProduct.Margin = new Thickness(17, 120, 0, 0);
                lbTel.Margin = new Thickness(17, 160, 0, 0);
                tbEmail.Margin = new Thickness(17, 200, 0, 0);			   
                tbWeb.Margin = new Thickness(17, 240, 0, 0);
                tbAddress.Margin = new Thickness(17, 280, 0, 0);				
            }
            catch
            {
            }
            UIPosition.Dispose();
        }

        /// <summary>
        /// Runs on every activation, so edits to Info.ini are picked up the next time the window is
        /// shown. Without the file the fields keep their current content. Each key has a fallback
        /// value.
        /// </summary>
        private void AboutForm_Activated(object sender, EventArgs e)
        {
            if (File.Exists(System.Windows.Forms.Application.StartupPath + "\\Info.ini"))
            {
                GetIniFile Info = new GetIniFile(System.Windows.Forms.Application.StartupPath + "\\Info.ini");
                lbCompany.Content = Info.GetStrValue("Information", "Company", "TalviVel");
                // Name and version are joined with no separator; if Version is missing, only the
                // name is shown.
                lbProduct.Content = Info.GetStrValue("Information", "Product", "TiVme") + Info.GetStrValue("Information", "Version", "");
                tbEmail.Text = Info.GetStrValue("Information", "Email", "support@tvvendor.example");
                lbTel.Content = Info.GetStrValue("Information", "Tel", "+1-555-0100");
                tbAddress.Text = Info.GetStrValue("Information", "Address", "1 Example Road, Example City");
                tbWeb.Text = Info.GetStrValue("Information", "Web", "www.tvvendor.example");
                Info.Dispose();
            }

        }

        /// <summary>
        /// Clicking anywhere outside the window dismisses it.
        /// </summary>
        private void AboutForm_Deactivated(object sender, EventArgs e)
        {
            this.Hide();
        }

        public void ResetLanguage()
        {
        }

        /// <summary>
        /// Both images are loaded from absolute file URIs under the UI folder. Any exception is
        /// logged through the main panel, and whatever image is not yet set stays empty.
        /// </summary>
        public void LoadImage()
        {
            try
            {
                Uri uriSource = new Uri(InitWindow.UIFolder + "\\about.png", UriKind.Absolute);
                System.Windows.Media.ImageSource imageSource = new BitmapImage(uriSource);
                imBack.Source = imageSource;

                uriSource = new Uri(InitWindow.UIFolder + "Buttons\\Exit.png", UriKind.Absolute);
                imageSource = new BitmapImage(uriSource);                
                imClose.Source = imageSource;
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("About Load image error: " + ex.Message);
            }
        }
    }
}
