/*
 * A minimize button built from a single image, imBack. Mouse events swap its picture between
 * normal, hover and pressed PNGs read from InitWindow.UIFolder, and a left-button press minimizes
 * the main panel. LoadImage sets the starting picture, and ResetLanguage sets the tooltip text.
 */
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace VelneBex
{
    public partial class Min : UserControl
    {
        /// <summary>
        /// The handlers are attached after InitializeComponent, because imBack exists only once the
        /// XAML has loaded.
        /// </summary>
        public Min()
        {
            InitializeComponent();

            imBack.MouseUp += new MouseButtonEventHandler(imBack_MouseUp);
            imBack.MouseEnter += new MouseEventHandler(imBack_MouseEnter);
            imBack.MouseLeave += new MouseEventHandler(imBack_MouseLeave);
            imBack.MouseLeftButtonDown += new MouseButtonEventHandler(imBack_MouseLeftButtonDown);
        }

        /// <summary>
        /// Shows the pressed image, then minimizes. Each swap builds a new BitmapImage from an
        /// absolute file URI.
        /// </summary>
        void imBack_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // UI
            BitmapImage MyBitmapImage = new BitmapImage((new System.Uri(InitWindow.UIFolder + "\\buttons\\Min_P.png", System.UriKind.Absolute)));
            System.Windows.Media.ImageSource myImageSource = MyBitmapImage;
            imBack.Source = myImageSource;

            // Minimize form
            InitWindow.MainPanel.MinWindow();
        }

        /// <summary>
        /// Leaving the control restores the normal image.
        /// </summary>
        void imBack_MouseLeave(object sender, MouseEventArgs e)
        {
            // UI
            BitmapImage MyBitmapImage = new BitmapImage((new System.Uri(InitWindow.UIFolder + "\\buttons\\Min.png", System.UriKind.Absolute)));
            System.Windows.Media.ImageSource myImageSource = MyBitmapImage;
            imBack.Source = myImageSource;
        }

        void imBack_MouseEnter(object sender, MouseEventArgs e)
        {
            // UI
            BitmapImage MyBitmapImage = new BitmapImage((new System.Uri(InitWindow.UIFolder + "\\buttons\\Min_O.png", System.UriKind.Absolute)));
            System.Windows.Media.ImageSource myImageSource = MyBitmapImage;
            imBack.Source = myImageSource;
        }

        /// <summary>
        /// Releasing the button shows the hover image again, because the pointer is still over the
        /// control.
        /// </summary>
        void imBack_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // UI
            BitmapImage MyBitmapImage = new BitmapImage((new System.Uri(InitWindow.UIFolder + "\\buttons\\Min_O.png", System.UriKind.Absolute)));
            System.Windows.Media.ImageSource myImageSource = MyBitmapImage;
            imBack.Source = myImageSource;
        }

        /// <summary>
        /// Gets the localized tooltip from the language table.
        /// </summary>
        public void ResetLanguage()
        {
            imBack.ToolTip = TalviVelUtility.Utility.GetLanuageString(@"Min", @"Min");
        }

        /// <summary>
        /// Sets the normal image. This is called separately from the constructor, so the image can
        /// be reloaded when UIFolder changes.
        /// </summary>
        public void LoadImage()
        {
            try
            {
                BitmapImage MyBitmapImage = new BitmapImage((new System.Uri(InitWindow.UIFolder + "\\buttons\\Min.png", System.UriKind.Absolute)));
                System.Windows.Media.ImageSource myImageSource = MyBitmapImage;
                imBack.Source = myImageSource;
            }
            catch (System.Exception ex)
            {
                // A missing or unreadable image file is logged, and the control is left without a
                // picture.
                InitWindow.MainPanel.WriteErrorMessage("Min image error: " + ex.Message);
            }
        }
    }
}
