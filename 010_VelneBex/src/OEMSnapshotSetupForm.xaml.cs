/*
 * Shows the image files of the main panel's picture folder as a paged list of thumbnails, ten per
 * page, in a window owned by the main panel. Each time the window becomes visible it goes back to
 * page 1, rebuilds the list and reloads its button texts. Next and Previous change the page number
 * and rebuild the list again. Refresh clears the list and has AddPhotosInFolder walk the .jpg,
 * .bmp, .png and .tiff files in that order with one running counter. That scan keeps only the
 * files whose position falls on the current page, and its final count sets the page count that the
 * buttons are checked against.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace VelneBex
{
    /// <summary>
    /// Interaction logic for OEMSnapshotSetupForm.xaml
    /// </summary>
    public partial class OEMSnapshotSetupForm : Window
    {
        /// <summary>
        /// Context menu holding the single Paste entry built in the constructor.
        /// </summary>
        private ContextMenu mainMenu = new ContextMenu();
        /// <summary>
        /// One ScaleTransform instance shared by every list item's transform group, so each
        /// 24-pixel icon is laid out three times as large, about 72 pixels, and changing this
        /// object would rescale all items at once.
        /// </summary>
        ScaleTransform st = new ScaleTransform(3, 3);
        /// <summary>
        /// Current page number, counted from 1; page n shows the files whose running position is
        /// from (n-1)*10 up to n*10-1.
        /// </summary>
        private int itemIndex = 1;
        /// <summary>
        /// Number of pages, recomputed at the end of every folder scan that completes; it starts at
        /// 1 before the first scan.
        /// </summary>
        private int Maxitem = 1;
        /// <summary>
        /// Running count of image files seen during a scan across all four extensions, including
        /// files that fail to decode.
        /// </summary>
        private int Totalitem;

        public OEMSnapshotSetupForm()
        {
            this.InitializeComponent();

            // Making the main panel this window's owner keeps the window in front of that panel
            // and ties its minimizing and closing to the panel.
            System.Windows.Interop.WindowInteropHelper parent = new System.Windows.Interop.WindowInteropHelper(this);
            parent.Owner = InitWindow.MainPanel.Handle;

            this.pictureBox.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(pictureBox_SelectionChanged);
            this.MouseDown += new System.Windows.Input.MouseButtonEventHandler(SnapshotSetupForm_MouseDown);
            this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(OEMSnapshotSetupForm_IsVisibleChanged);
            this.btExit.Click += new RoutedEventHandler(btExit_Click);
            this.btPrevious.Click += new RoutedEventHandler(btPrevious_Click);
            this.btNext.Click += new RoutedEventHandler(btNext_Click);

            this.Background = InitWindow.MainPanel.BackgroundColor;

            // The Paste entry acts on the file path that the selection handler stores in
            // pictureBox.Tag.
            MenuItem item1 = new MenuItem();
            item1.Header = "Paste";
            item1.Foreground = System.Windows.Media.Brushes.Black;
            item1.Background = System.Windows.Media.Brushes.Transparent;

            item1.Click += new RoutedEventHandler(item1_Click);
            this.mainMenu.Items.Add(item1);

            ChangeFontSize();
        }
        private void ChangeFontSize()
        {

            this.btExit.FontSize = 12;
            this.btNext.FontSize = 12;
            this.btPrevious.FontSize = 12;
        }
        /// <summary>
        /// Moves one page forward and clamps at Maxitem, disabling Next on the last page; with 23
        /// files Maxitem is 3, so a click from page 2 lands on page 3 and turns Next off. Previous
        /// is turned back on once past page 1, and Refresh rebuilds the list for the new page,
        /// which also recomputes Maxitem.
        /// </summary>
        void btNext_Click(object sender, RoutedEventArgs e)
        {
            itemIndex++;
            if (itemIndex >= Maxitem)
            {
                itemIndex = Maxitem;
                this.btNext.IsEnabled = false;
            }
            if (itemIndex > 1)
            {
                btPrevious.IsEnabled = true;
            }

            Refresh();
        }
        /// <summary>
        /// Mirror of btNext_Click: steps back, stops at page 1 and disables Previous there,
        /// re-enables Next whenever the page is below Maxitem, then rebuilds the list.
        /// </summary>
        void btPrevious_Click(object sender, RoutedEventArgs e)
        {
            itemIndex--;
            if (itemIndex < 2)
            {
                itemIndex = 1;
                btPrevious.IsEnabled = false;
            }
            if (itemIndex < Maxitem)
            {
                btNext.IsEnabled = true;
            }
            Refresh();
        }

        /// <summary>
        /// Fires on both show and hide; only the show case does any work.
        /// </summary>
        void OEMSnapshotSetupForm_IsVisibleChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            if (this.Visibility == Visibility.Visible)
            {
                // Refresh has to run before the Next check below because it sets Maxitem from the
                // folder's current contents; with 10 files Maxitem becomes 1 and Next stays off,
                // while with 11 it becomes 2 and Next is enabled.
                itemIndex = 1;
                Refresh();
                ResetLanguage();
                this.btPrevious.IsEnabled = false;
                if (this.Maxitem == 1)
                {
                    this.btNext.IsEnabled = false;
                }
                else
                {
                    this.btNext.IsEnabled = true;

                }
            }
        }
        /// <summary>
        /// Copies the selected item's file path into the list's own Tag, which the Paste entry
        /// reads later; clearing the selection leaves the last stored path in place.
        /// </summary>
        private void pictureBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (this.pictureBox.SelectedItem != null)
                this.pictureBox.Tag = (this.pictureBox.SelectedItem as ListBoxItem).Tag;


        }
        void item1_Click(object sender, RoutedEventArgs e)
        {
            // pictureBox.Tag is set only by the selection handler, so an item must have been
            // selected before this runs; while the file at that path still exists, the list's
            // first item is removed.
            string filename = this.pictureBox.Tag.ToString();

            if (File.Exists(filename))
            {
                this.pictureBox.Items.RemoveAt(0);
            }
        }
        void btExit_Click(object sender, RoutedEventArgs e)
        {
            // Hiding instead of closing keeps the window object for reuse; showing it again
            // triggers the visibility handler, which returns to page 1 and rescans.
            this.Hide();
        }
        private void SnapshotSetupForm_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // DragMove lets the window be moved by dragging any part of it, and it throws unless
            // the left button is down, hence the check.
            if (e.LeftButton == MouseButtonState.Pressed)
                this.DragMove();
        }
        /// <summary>
        /// Called on each show, so the texts from TalviVelUtility.Utility.GetLanuageString are read
        /// again every time the window appears.
        /// </summary>
        public void ResetLanguage()
        {
            this.btExit.Content = TalviVelUtility.Utility.GetLanuageString("Exit", "Exit");
            this.btPrevious.ToolTip = TalviVelUtility.Utility.GetLanuageString("Previous", "Previous");
            this.btNext.ToolTip = TalviVelUtility.Utility.GetLanuageString("Next", "Next");
        }
        private void Refresh()
        {
            try
            {
                // The wait cursor is restored in finally, so an exception from the scan cannot
                // leave it showing.
                Cursor = System.Windows.Input.Cursors.Wait;
                // Clearing first leaves only the current page's items; if the folder does not
                // exist the list stays empty and Maxitem keeps its earlier value.
                this.pictureBox.Items.Clear();
                if (Directory.Exists(InitWindow.MainPanel.PictureFolder))
                {
                    AddPhotosInFolder(InitWindow.MainPanel.PictureFolder);
                }
            }
            finally
            {
                Cursor = System.Windows.Input.Cursors.Arrow;
            }
        }
        private void ShowPhoto()
        {
            // The path comes from the selected item's Tag; any exception from Process.Start is
            // passed to the main panel's error output instead of propagating.
            string filename = (pictureBox.SelectedItem as ListBoxItem).Tag as string;

            try
            {
                System.Diagnostics.Process.Start(filename);
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage(ex.Message ?? "");
            }

        }
        /// <summary>
        /// Builds one page of the list in a single pass over the folder. Totalitem carries on
        /// across the four extension lists, so positions run through all .jpg files, then the .bmp,
        /// .png and .tiff files, and one page can mix types. Each file advances Totalitem by one
        /// whether or not it is shown.
        /// </summary>
        private void AddPhotosInFolder(string folder)
        {
            try
            {
                Totalitem = 0;

                string[] files = Directory.GetFiles(folder, "*.jpg");

                foreach (string file in files)
                {
                    // Page filter: on page 3, (3-1)*10 = 20 and 3*10 = 30, so the files at
                    // positions 20 through 29 are added.
                    if (Totalitem >= (itemIndex - 1) * 10 && Totalitem < itemIndex * 10)
                    {
                        ListBoxItem item = new ListBoxItem();
                        item.Padding = new System.Windows.Thickness(3, 8, 3, 8);

                        // Every item opens the selected file on double-click.
                        item.MouseDoubleClick += delegate { ShowPhoto(); };


                        // Each item gets its own group, but the scale inside it is the shared st
                        // field; the RotateTransform starts at angle 0 and leaves the layout
                        // unchanged.
                        TransformGroup myTransformGroup = new TransformGroup();
                        myTransformGroup.Children.Add(st);
                        myTransformGroup.Children.Add(new RotateTransform());

                        item.LayoutTransform = myTransformGroup;

                        item.Tag = file;
                        Image icon = new Image();
                        icon.Height = 24.0;
                        Uri uri = new Uri(file);
                        BitmapDecoder srcDecoder;
                        try
                        {
                            // DelayCreation defers decoding until frame data is used, so reading
                            // only the embedded thumbnail avoids decoding the full image; files
                            // without a thumbnail fall back to a BitmapImage of the whole file.
                            srcDecoder = BitmapDecoder.Create(uri, BitmapCreateOptions.DelayCreation, BitmapCacheOption.Default);

                            if (srcDecoder.Frames[0].Thumbnail != null)
                            {
                                icon.Source = srcDecoder.Frames[0].Thumbnail;
                            }
                            else
                            {
                                icon.Source = new BitmapImage(uri);
                            }
                        }
                        catch (Exception ex) when (ex is NotSupportedException || ex is FormatException)
                        {
                            // A file that does not decode is left out of the list but still counted,
                            // so the pages keep their places.
                            Totalitem++;
                            continue;
                        }

                        Image icon2 = new Image();
                        // The tooltip shows the embedded thumbnail above the file name; when the
                        // file has no thumbnail this Source is null and only the name is visible.
                        icon2.Source = srcDecoder.Frames[0].Thumbnail;
                        TextBlock text = new TextBlock();
                        text.Text = Path.GetFileName(file);

                        StackPanel temp = new StackPanel();
                        temp.Children.Add(icon2);
                        temp.Children.Add(text);

                        item.Tag = file;
                        item.ToolTip = temp;
                        item.Content = icon;
                        this.pictureBox.Items.Add(item);
                        icon = null;
                    }
                    // Counted whether or not the file fell on this page, so page boundaries depend
                    // only on file order.
                    Totalitem = Totalitem + 1;
                }
                // The .bmp, .png and .tiff passes repeat the .jpg pass with the same page test and
                // the same running counter.
                string[] files1 = Directory.GetFiles(folder, "*.bmp");

                foreach (string file in files1)
                {

                    if (Totalitem >= (itemIndex - 1) * 10 && Totalitem < itemIndex * 10)
                    {
                        ListBoxItem item = new ListBoxItem();
                        item.Padding = new System.Windows.Thickness(3, 8, 3, 8);

                        item.MouseDoubleClick += delegate { ShowPhoto(); };

                        TransformGroup myTransformGroup = new TransformGroup();
                        myTransformGroup.Children.Add(st);
                        myTransformGroup.Children.Add(new RotateTransform());

                        item.LayoutTransform = myTransformGroup;

                        item.Tag = file;
                        Image icon = new Image();
                        icon.Height = 24.0;

                        Uri uri = new Uri(file);
                        BitmapDecoder srcDecoder;
                        try
                        {
                            srcDecoder = BitmapDecoder.Create(uri, BitmapCreateOptions.DelayCreation, BitmapCacheOption.Default);

                            if (srcDecoder.Frames[0].Thumbnail != null)
                            {
                                icon.Source = srcDecoder.Frames[0].Thumbnail;
                            }
                            else
                            {
                                icon.Source = new BitmapImage(uri);
                            }
                        }
                        catch (Exception ex) when (ex is NotSupportedException || ex is FormatException)
                        {
                            // A file that does not decode is left out of the list but still counted,
                            // so the pages keep their places.
                            Totalitem++;
                            continue;
                        }

                        Image icon2 = new Image();
                        icon2.Source = srcDecoder.Frames[0].Thumbnail;
                        TextBlock text = new TextBlock();
                        text.Text = Path.GetFileName(file);

                        StackPanel temp = new StackPanel();
                        temp.Children.Add(icon2);
                        temp.Children.Add(text);

                        item.ToolTip = temp;
                        item.Content = icon;
                        this.pictureBox.Items.Add(item);
                        icon2 = null;
                        icon = null;
                    }
                    Totalitem = Totalitem + 1;

                }
                // Positions continue from where the .bmp files ended.
                string[] files2 = Directory.GetFiles(folder, "*.png");

                foreach (string file in files2)
                {

                    if (Totalitem >= (itemIndex - 1) * 10 && Totalitem < itemIndex * 10)
                    {
                        ListBoxItem item = new ListBoxItem();
                        item.Padding = new System.Windows.Thickness(3, 8, 3, 8);

                        item.MouseDoubleClick += delegate { ShowPhoto(); };

                        TransformGroup myTransformGroup = new TransformGroup();
                        myTransformGroup.Children.Add(st);
                        myTransformGroup.Children.Add(new RotateTransform());

                        item.LayoutTransform = myTransformGroup;

                        item.Tag = file;
                        Image icon = new Image();
                        icon.Height = 24.0;

                        Uri uri = new Uri(file);
                        BitmapDecoder srcDecoder;
                        try
                        {
                            srcDecoder = BitmapDecoder.Create(uri, BitmapCreateOptions.DelayCreation, BitmapCacheOption.Default);

                            if (srcDecoder.Frames[0].Thumbnail != null)
                            {
                                icon.Source = srcDecoder.Frames[0].Thumbnail;
                            }
                            else
                            {
                                icon.Source = new BitmapImage(uri);
                            }
                        }
                        catch (Exception ex) when (ex is NotSupportedException || ex is FormatException)
                        {
                            // A file that does not decode is left out of the list but still counted,
                            // so the pages keep their places.
                            Totalitem++;
                            continue;
                        }
                        Image icon2 = new Image();
                        icon2.Source = srcDecoder.Frames[0].Thumbnail;
                        TextBlock text = new TextBlock();
                        text.Text = Path.GetFileName(file);

                        StackPanel temp = new StackPanel();
                        temp.Children.Add(icon2);
                        temp.Children.Add(text);

                        item.ToolTip = temp;
                        item.Content = icon;
                        this.pictureBox.Items.Add(item);
                        icon = null;
                    }
                    Totalitem = Totalitem + 1;
                }
                // Last extension; the positions counted here complete the total used for the page
                // count.
                string[] files3 = Directory.GetFiles(folder, "*.tiff");

                foreach (string file in files3)
                {

                    if (Totalitem >= (itemIndex - 1) * 10 && Totalitem < itemIndex * 10)
                    {
                        ListBoxItem item = new ListBoxItem();
                        item.Padding = new System.Windows.Thickness(3, 8, 3, 8);

                        item.MouseDoubleClick += delegate { ShowPhoto(); };

                        TransformGroup myTransformGroup = new TransformGroup();
                        myTransformGroup.Children.Add(st);
                        myTransformGroup.Children.Add(new RotateTransform());

                        item.LayoutTransform = myTransformGroup;

                        item.Tag = file;

                        Image icon = new Image();
                        icon.Height = 24.0;

                        Uri uri = new Uri(file);
                        BitmapDecoder srcDecoder;
                        try
                        {
                            srcDecoder = BitmapDecoder.Create(uri, BitmapCreateOptions.DelayCreation, BitmapCacheOption.Default);

                            if (srcDecoder.Frames[0].Thumbnail != null)
                            {
                                icon.Source = srcDecoder.Frames[0].Thumbnail;
                            }
                            else
                            {
                                icon.Source = new BitmapImage(uri);
                            }
                        }
                        catch (Exception ex) when (ex is NotSupportedException || ex is FormatException)
                        {
                            // A file that does not decode is left out of the list but still counted,
                            // so the pages keep their places.
                            Totalitem++;
                            continue;
                        }

                        Image icon2 = new Image();
                        icon2.Source = srcDecoder.Frames[0].Thumbnail;
                        TextBlock text = new TextBlock();
                        text.Text = Path.GetFileName(file);

                        StackPanel temp = new StackPanel();
                        temp.Children.Add(icon2);
                        temp.Children.Add(text);

                        item.ToolTip = temp;
                        item.Content = icon;
                        this.pictureBox.Items.Add(item);
                        icon = null;

                    }
                    Totalitem = Totalitem + 1;

                }

                // Page count is Totalitem / 10 rounded up: 23 files give 2 plus 1 for the
                // remainder, so 3 pages, 20 files give exactly 2, and an empty folder gives 0.
                Maxitem = Totalitem / 10;
                if (Totalitem % 10 != 0)
                {
                    Maxitem = Maxitem + 1;
                }
            }
            catch (UnauthorizedAccessException ex)
            {
                // If listing the folder fails, the items already added stay in the list, and
                // Maxitem keeps its earlier value because the page calculation is skipped.
                ex.Source = null;
            }
            catch (IOException ie)
            {
                // Other I/O errors while listing the folder end the scan in the same way.
                ie.Source = null;
            }
        }
    }
}
