/*
 * Lets the user set up snapshots in a draggable window that hides itself when it loses focus or is
 * closed, unless the folder dialog is open, so one instance is shown again and again. The
 * constructor reads format, count, interval and picture folder from the current user's registry
 * key, and the handlers write them back as the controls change. Format and folder are also passed
 * to InitWindow.MainPanel. The lower list shows images from the picture folder ten at a time:
 * Refresh clears the list, and AddPhotosInFolder rebuilds the current page while recounting every
 * file, which sets how far btNext can page. Showing the window returns to the first page, and
 * double-clicking an item opens its file.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Microsoft.Win32;

namespace VelneBex
{
    /// <summary>
    /// Interaction logic for SnapshotSetupForm.xaml
    /// </summary>
    public partial class SnapshotSetupForm : Window
    {
        /// <summary>
        /// One scale shared by every list item's LayoutTransform: a 24-high image becomes 72 units
        /// tall, and the item's 3,8 padding becomes 9,24. Changing this single instance would
        /// rescale all items at once.
        /// </summary>
        ScaleTransform st = new ScaleTransform(3, 3);
        PhotoGallery.Photos photos = new PhotoGallery.Photos();
        /// <summary>
        /// True only while the folder dialog is open. The modal dialog takes focus away, and
        /// without this flag the Deactivated handler would hide the form behind it.
        /// </summary>
        private bool ShowWindow = false;

        /// <summary>
        /// 1-based page number, ten pictures per page; page 2 covers files counted 10 through 19.
        /// </summary>
        private int itemIndex = 1;
        /// <summary>
        /// Page count from the last scan, rounded up: 23 files give 3 and no files give 0. The Next
        /// button is disabled on reaching this page.
        /// </summary>
        private int Maxitem = 1;
        /// <summary>
        /// Running file counter during a scan, and the total once the scan ends. Files skipped for
        /// decoding errors are counted too.
        /// </summary>
        private int Totalitem = 0;

        public SnapshotSetupForm()
        {
            InitializeComponent();

            //  Load the saved snapshot format setting from Regestry.
            RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            // The key is opened writable. If it does not exist, OpenSubKey gives null and every
            // control keeps the value set in InitializeComponent.
            if (regKey != null)
            {
                // The value handlers are subscribed only further down, so these assignments don't
                // run them and the labels are filled by hand instead. The interval label shows the
                // stored value as it is, not rounded to hundreds.
                sliSnapshotInterval.Value = Convert.ToDouble(regKey.GetValue("SnapShotInterval", 1000));
                lbSnapshotIntervalCount.Content = sliSnapshotInterval.Value.ToString();

                sliSnapshotCount.Value = Convert.ToDouble(regKey.GetValue("SnapShotCount", 1));
                lbSnapshotCountCount.Content = sliSnapshotCount.Value.ToString();

                // The stored index is cast straight to PanelForm.ImageFormat, so the order of the
                // combo items has to match that enum's order.
                cbSnapshotFormat.SelectedIndex = Convert.ToInt32(regKey.GetValue("SnapShotFormat", 0));
                InitWindow.MainPanel.SnapshotFormat = (PanelForm.ImageFormat)cbSnapshotFormat.SelectedIndex;

                // Falls back to the user's Pictures folder. The TextChanged subscription below is
                // not in place yet, so this neither rewrites the registry, sets
                // MainPanel.PictureFolder nor refreshes the list.
                tbPicturePath.Text = regKey.GetValue("PicturePath", Environment.GetFolderPath(Environment.SpecialFolder.MyPictures)).ToString();

                // With a count of 1 the interval controls are greyed out, matching what the count
                // handlers do later.
                if (sliSnapshotCount.Value == 1)
                {
                    sliSnapshotInterval.IsEnabled = false;
                    lbSnapshotInterval.IsEnabled = false;
                    lbSnapshotIntervalCount.IsEnabled = false;
                    lbMS.IsEnabled = false;
                }
            }

            Deactivated += new EventHandler(SnapshotSetupForm_Deactivated);
            // The Setup window reuses this one form: its close box only hides it.
            Closing += (s, e) => { e.Cancel = true; Hide(); };
            this.MouseDown += new System.Windows.Input.MouseButtonEventHandler(SnapshotSetupForm_MouseDown);
            // Each time the window becomes visible, paging restarts at page 1.
            this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(SnapshotSetupForm_IsVisibleChanged);
            btPrevious.Click += new RoutedEventHandler(btPrevious_Click);
            btNext.Click += new RoutedEventHandler(btNext_Click);
            

            // Count and interval are saved to the registry only when a slider releases the mouse.
            // ValueChanged only updates the labels and which controls are enabled.
            sliSnapshotCount.LostMouseCapture += new MouseEventHandler(sliSnapshotCount_LostMouseCapture);
            sliSnapshotInterval.LostMouseCapture += new MouseEventHandler(sliSnapshotInterval_LostMouseCapture);
            sliSnapshotCount.ValueChanged += new RoutedPropertyChangedEventHandler<double>(sliSnapshotCount_ValueChanged);
            sliSnapshotInterval.ValueChanged += new RoutedPropertyChangedEventHandler<double>(sliSnapshotInterval_ValueChanged);
            tbPicturePath.TextChanged += new TextChangedEventHandler(tbPicturePath_TextChanged);
            btPicturePath.Click += new RoutedEventHandler(btPicturePath_Click);
            cbSnapshotFormat.SelectionChanged += new SelectionChangedEventHandler(cbSnapshotFormat_SelectionChanged);

            // When MainPanel reports isOEM the picture list is hidden, though Refresh still fills
            // it.
            if (InitWindow.MainPanel.isOEM)
            {
                pictureBox.Visibility = Visibility.Hidden;
            }

            ChangeFontSize();
        }

        /// <summary>
        /// Fixed sizes: 14 for labels and 12 for the combo box, text box and buttons.
        /// </summary>
        void ChangeFontSize()
        {
            lbSnapshotFormat.FontSize = 14;
            cbSnapshotFormat.FontSize = 12;
            lbSnapshotCount.FontSize = 14;
            lbSnapshotInterval.FontSize = 14;

            lbSnapshotIntervalCount.FontSize = 14;
            lbSnapshotCountCount.FontSize = 14;
            lbMS.FontSize = 14;

            tbPicturePath.FontSize = 12;
            lbPicturePath.FontSize = 14;
            btPicturePath.FontSize = 12;

            btNext.FontSize = 12;
            btPrevious.FontSize = 12;
        }




        /// <summary>
        /// Moves one page forward, stopping at Maxitem and disabling btNext there. The clamp uses
        /// Maxitem from the previous scan; Refresh then rebuilds the list and recounts the files.
        /// Example: with Maxitem 3 and itemIndex 2, one click gives 3, disables btNext and enables
        /// btPrevious.
        /// </summary>
        void btNext_Click(object sender, RoutedEventArgs e)
        {
            itemIndex++;
            if (itemIndex >= Maxitem)
            {
                itemIndex = Maxitem;
                btNext.IsEnabled = false;
            }
            if (itemIndex > 1)
            {
                btPrevious.IsEnabled = true;
            }

            Refresh();
        }

        /// <summary>
        /// Moves one page back, never below 1. Going back from page 2 lands on 1 and disables
        /// btPrevious, and btNext is turned back on whenever the new page is before Maxitem.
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
        /// IsVisibleChanged also fires on hiding, so only the Visible case acts. Refresh runs
        /// before the buttons are set because it recomputes Maxitem, which decides btNext: 7 files
        /// give Maxitem 1, and btNext stays off.
        /// </summary>
        void SnapshotSetupForm_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.Visibility == System.Windows.Visibility.Visible)
            {
                itemIndex = 1;
                Refresh();

                btPrevious.IsEnabled = false;
                if (Maxitem <= 1)
                {
                    btNext.IsEnabled = false;
                }
                else
                {
                    btNext.IsEnabled = true;
                }
            }
        }

        /// <summary>
        /// Every keystroke in the path box saves the text, passes it to MainPanel and rescans the
        /// folder; the page number is not reset. When the registry key is missing nothing happens,
        /// so MainPanel.PictureFolder is not updated either.
        /// </summary>
        void tbPicturePath_TextChanged(object sender, TextChangedEventArgs e)
        {
            RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (regKey != null)
            {
                regKey.SetValue("PicturePath", tbPicturePath.Text);
                InitWindow.MainPanel.PictureFolder = tbPicturePath.Text;
                Refresh();
            }
        }

        /// <summary>
        /// The chosen path goes into tbPicturePath.Text, so the TextChanged handler does the saving
        /// and the refresh. A cancelled dialog changes nothing.
        /// </summary>
        void btPicturePath_Click(object sender, RoutedEventArgs e)
        {
            ShowWindow = true;
            System.Windows.Forms.FolderBrowserDialog dlg = new System.Windows.Forms.FolderBrowserDialog();
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                tbPicturePath.Text = dlg.SelectedPath;
            }
            ShowWindow = false;
        }

        /// <summary>
        /// Saves the combo index and sets MainPanel.SnapshotFormat. The MainPanel update runs even
        /// when the registry key is missing.
        /// </summary>
        void cbSnapshotFormat_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            //  Save the snapshot format setting into Regestry.
            RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (regKey != null)
            {
                regKey.SetValue("SnapShotFormat", cbSnapshotFormat.SelectedIndex);
            }

            InitWindow.MainPanel.SnapshotFormat = (PanelForm.ImageFormat)cbSnapshotFormat.SelectedIndex;
        }

        void sliSnapshotInterval_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The null check keeps this handler from touching the label before it exists.
            if (lbSnapshotIntervalCount != null)
            {
                // Rounds to the nearest whole millisecond, then integer division drops the value
                // to a multiple of 100: 1370.6 becomes 1371, then 1300. The same rounding is used
                // when saving.
                int value = Convert.ToInt32(sliSnapshotInterval.Value) / 100 * 100;
                lbSnapshotIntervalCount.Content = value.ToString();
            }
        }


        void sliSnapshotCount_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (lbSnapshotCountCount != null)
            {
                // Shows the count rounded to the nearest whole number.
                lbSnapshotCountCount.Content = Convert.ToInt32(sliSnapshotCount.Value).ToString();
            }

            // This is an exact double comparison with 1. The same enabling logic is repeated in
            // sliSnapshotCount_LostMouseCapture.
            if (sliSnapshotCount.Value == 1)
            {
                sliSnapshotInterval.IsEnabled = false;
                lbSnapshotInterval.IsEnabled = false;
                lbSnapshotIntervalCount.IsEnabled = false;
                lbMS.IsEnabled = false;
            }
            else
            {
                sliSnapshotInterval.IsEnabled = true;
                lbSnapshotInterval.IsEnabled = true;
                lbSnapshotIntervalCount.IsEnabled = true;
                lbMS.IsEnabled = true;
            }
        }

        /// <summary>
        /// Runs when the slider releases the mouse after a drag or click. It stores the interval
        /// rounded down to hundreds, as the label shows it.
        /// </summary>
        void sliSnapshotInterval_LostMouseCapture(object sender, MouseEventArgs e)
        {
            //  Save the snapshot interval setting into Regestry.
            RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (regKey != null)
            {
                regKey.SetValue("SnapShotInterval", Convert.ToInt32(sliSnapshotInterval.Value) / 100 * 100);
            }
        }

        /// <summary>
        /// Saves the rounded count, then sets again whether the interval controls are enabled.
        /// </summary>
        void sliSnapshotCount_LostMouseCapture(object sender, MouseEventArgs e)
        {
            //  Save the snapshot count setting into Regestry.
            RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (regKey != null)
            {
                regKey.SetValue("SnapShotCount", Convert.ToInt32(sliSnapshotCount.Value));
            }

            if (sliSnapshotCount.Value == 1)
            {
                sliSnapshotInterval.IsEnabled = false;
                lbSnapshotInterval.IsEnabled = false;
                lbSnapshotIntervalCount.IsEnabled = false;
                lbMS.IsEnabled = false;
            }
            else
            {
                sliSnapshotInterval.IsEnabled = true;
                lbSnapshotInterval.IsEnabled = true;
                lbSnapshotIntervalCount.IsEnabled = true;
                lbMS.IsEnabled = true;
            }
        }

        private void SnapshotSetupForm_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }

        /// <summary>
        /// Hides instead of closing, so the same instance and its settings stay in place for the
        /// next showing.
        /// </summary>
        void SnapshotSetupForm_Deactivated(object sender, EventArgs e)
        {
            if (ShowWindow == false)
            {
                this.Hide();
            }
        }

        /// <summary>
        /// Each call passes a lookup key and an English text for one label. The buttons and the
        /// format combo are not relabelled here.
        /// </summary>
        public void ResetLanguage()
        {
            lbSnapshotFormat.Content = TalviVelUtility.Utility.GetLanuageString("SnapshotFormat", "Snapshot Format");
            lbSnapshotCount.Content = TalviVelUtility.Utility.GetLanuageString("SnapshotCount", "Snapshot Count");
            lbSnapshotInterval.Content = TalviVelUtility.Utility.GetLanuageString("SnapshotInterval", "Snapshot Interval");
            lbPicturePath.Content = TalviVelUtility.Utility.GetLanuageString("PicturePath", "Picture Path");
            lbMS.Content = TalviVelUtility.Utility.GetLanuageString("ms", "ms");
        }

        /// <summary>
        /// The finally block puts the arrow cursor back even if the scan throws. If the folder does
        /// not exist, the list is left empty and Totalitem and Maxitem keep their values from the
        /// last scan.
        /// </summary>
        void Refresh()
        {
            try
            {
                this.Cursor = System.Windows.Input.Cursors.Wait;
                pictureBox.Items.Clear();

                if (Directory.Exists(InitWindow.MainPanel.PictureFolder))
                {
                    AddPhotosInFolder(InitWindow.MainPanel.PictureFolder);
                }
            }
            finally
            {
                this.Cursor = System.Windows.Input.Cursors.Arrow;
            }
        }
        //双击触发打开图片文件
        void ShowPhoto()
        {
            // The path is read from the selected item's Tag, where AddPhotosInFolder stores the
            // full file name.
            string path = (pictureBox.SelectedItem as ListBoxItem).Tag as string; 
            try
            {
                // Any exception from Process.Start is sent to MainPanel.WriteErrorMessage instead
                // of being thrown onward.
                System.Diagnostics.Process.Start(path);
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage(ex.Message ?? "");
            }
        }


        /// <summary>
        /// Builds only the current page but counts every image, so Totalitem ends as the folder's
        /// total. Files share one running index across four patterns taken in order: jpg, bmp, png,
        /// tiff. For example, with 8 jpg and 5 bmp files, page 2 covers indices 10 to 19 and shows
        /// the third to fifth bmp files.
        /// </summary>
        private void AddPhotosInFolder(string folder)
        {
            // Reset before counting. If access is denied or any other I/O error occurs, including
            // one from a decoder, the outer catches end the scan quietly. The list keeps whatever
            // was already added, and Maxitem keeps its old value.
            Totalitem = 0;
            try
            {
                // Directory.GetFiles does not guarantee any order, so which files land on which
                // page depends on the order the file system returns.
                foreach (string file in Directory.GetFiles(folder, "*.jpg"))  //获取文件类型(这里是*.jpg)
                {
                    // Keeps only files whose running index is in [(itemIndex-1)*10, itemIndex*10).
                    // Every other file is still counted below.
                    if (Totalitem >= ((itemIndex - 1) * 10) && Totalitem < (itemIndex * 10))
                    {
                        ListBoxItem item = new ListBoxItem();    //声明一个ListBoxItem
                        item.Padding = new Thickness(3, 8, 3, 8);  //设置Item之间的间距
                        // The handler ignores which item raised it and opens whatever item is
                        // selected.
                        item.MouseDoubleClick += (param0, param1) => ShowPhoto();
                        var group = new TransformGroup();         //声明一个对象
                        // Every item shares the one ScaleTransform st. The RotateTransform keeps
                        // its default angle of 0, so as set here it turns nothing.
                        group.Children.Add(st);
                        group.Children.Add(new RotateTransform());
                        item.LayoutTransform = group;
                        item.Tag = file;
                        Image image = new Image();         //加载图片
                        image.Height = 24;
                        Uri uri = new Uri(file);
                        BitmapDecoder decoder;
                        try
                        {
                            // DelayCreation defers decoding. If the first frame carries an
                            // embedded thumbnail, that smaller image is used; otherwise the whole
                            // file is loaded as a BitmapImage.
                            decoder = BitmapDecoder.Create(uri, BitmapCreateOptions.DelayCreation, BitmapCacheOption.Default);
                            if (decoder.Frames[0].Thumbnail != null)
                            {
                                image.Source = decoder.Frames[0].Thumbnail;  //存在则加载
                            }
                            else
                            {
                                image.Source = new BitmapImage(uri);
                            }
                        }
                        catch (Exception ex) when (ex is NotSupportedException || ex is FormatException)
                        {
                            // A file that does not decode is left out of the list but still counted,
                            // so the pages keep their places.
                            Totalitem++;
                            continue;
                        }
                        Image toolTipImage = new Image();
                        // Without an embedded thumbnail this source is null, and the tooltip shows
                        // only the file name.
                        toolTipImage.Source = decoder.Frames[0].Thumbnail;
                        TextBlock toolTipText = new TextBlock();   //加载文本框
                        toolTipText.Text = System.IO.Path.GetFileName(file);
                        var toolTipPanel = new StackPanel();   //初始化显示图片和文本框
                        toolTipPanel.Children.Add(toolTipImage);  //最上面图片的显示
                        toolTipPanel.Children.Add(toolTipText);   //最下面文本框的显示

                        item.Tag = file;
                        item.ToolTip = toolTipPanel;

                        item.Content = image;
                        pictureBox.Items.Add(item);   //listBox加载图片列表显示
                        image = null;
                    }
                    Totalitem++;
                }

                // Same steps as the jpg loop, continuing the same running index.
                foreach (string file in Directory.GetFiles(folder, "*.bmp"))  //获取文件类型(这里是*.bmp)
                {
                    if (Totalitem >= ((itemIndex - 1) * 10) && Totalitem < (itemIndex * 10))
                    {
                        ListBoxItem item = new ListBoxItem();    //声明一个ListBoxItem
                        item.Padding = new Thickness(3, 8, 3, 8);  //设置Item之间的间距
                        item.MouseDoubleClick += (param0, param1) => ShowPhoto();
                        var group = new TransformGroup();         //声明一个对象
                        group.Children.Add(st);
                        group.Children.Add(new RotateTransform());
                        item.LayoutTransform = group;
                        item.Tag = file;
                        Image image = new Image();         //加载图片
                        image.Height = 24;
                        Uri uri = new Uri(file);
                        BitmapDecoder decoder;
                        try
                        {
                            decoder = BitmapDecoder.Create(uri, BitmapCreateOptions.DelayCreation, BitmapCacheOption.Default);
                            if (decoder.Frames[0].Thumbnail != null)
                            {
                                image.Source = decoder.Frames[0].Thumbnail;  //存在则加载
                            }
                            else
                            {
                                image.Source = new BitmapImage(uri);
                            }
                        }
                        catch (Exception ex) when (ex is NotSupportedException || ex is FormatException)
                        {
                            // A file that does not decode is left out of the list but still counted,
                            // so the pages keep their places.
                            Totalitem++;
                            continue;
                        }
                        Image toolTipImage = new Image();
                        toolTipImage.Source = decoder.Frames[0].Thumbnail;
                        TextBlock toolTipText = new TextBlock();   //加载文本框
                        toolTipText.Text = System.IO.Path.GetFileName(file);
                        var toolTipPanel = new StackPanel();   //初始化显示图片和文本框
                        toolTipPanel.Children.Add(toolTipImage);  //最上面图片的显示
                        toolTipPanel.Children.Add(toolTipText);   //最下面文本框的显示
                        item.ToolTip = toolTipPanel;
                        item.Content = image;
                        pictureBox.Items.Add(item);   //listBox加载图片列表显示
                        toolTipImage = null;
                        image = null;
                    }
                    Totalitem++;
                }
                // Same steps again for png files, still on the shared index.
                foreach (string file in Directory.GetFiles(folder, "*.png"))  //获取文件类型(这里是*.png)
                {
                    if (Totalitem >= ((itemIndex - 1) * 10) && Totalitem < (itemIndex * 10))
                    {
                        ListBoxItem item = new ListBoxItem();    //声明一个ListBoxItem
                        item.Padding = new Thickness(3, 8, 3, 8);  //设置Item之间的间距
                        item.MouseDoubleClick += (param0, param1) => ShowPhoto();
                        var group = new TransformGroup();         //声明一个对象
                        group.Children.Add(st);
                        group.Children.Add(new RotateTransform());
                        item.LayoutTransform = group;
                        item.Tag = file;
                        Image image = new Image();         //加载图片
                        image.Height = 24;
                        Uri uri = new Uri(file);
                        BitmapDecoder decoder;
                        try
                        {
                            decoder = BitmapDecoder.Create(uri, BitmapCreateOptions.DelayCreation, BitmapCacheOption.Default);
                            if (decoder.Frames[0].Thumbnail != null)
                            {
                                image.Source = decoder.Frames[0].Thumbnail;  //存在则加载
                            }
                            else
                            {
                                image.Source = new BitmapImage(uri);
                            }
                        }
                        catch (Exception ex) when (ex is NotSupportedException || ex is FormatException)
                        {
                            // A file that does not decode is left out of the list but still counted,
                            // so the pages keep their places.
                            Totalitem++;
                            continue;
                        }
                        Image toolTipImage = new Image();
                        toolTipImage.Source = decoder.Frames[0].Thumbnail;
                        TextBlock toolTipText = new TextBlock();   //加载文本框
                        toolTipText.Text = System.IO.Path.GetFileName(file);
                        var toolTipPanel = new StackPanel();   //初始化显示图片和文本框
                        toolTipPanel.Children.Add(toolTipImage);  //最上面图片的显示
                        toolTipPanel.Children.Add(toolTipText);   //最下面文本框的显示

                        item.ToolTip = toolTipPanel;

                        item.Content = image;
                        pictureBox.Items.Add(item);   //listBox加载图片列表显示
                        image = null;
                    }
                    Totalitem++;
                }
                // The pattern is *.tiff, so files ending in .tif are neither listed nor counted.
                foreach (string file in Directory.GetFiles(folder, "*.tiff"))  //获取文件类型(这里是*.tiff)
                {
                    if (Totalitem >= ((itemIndex - 1) * 10) && Totalitem < (itemIndex * 10))
                    {
                        ListBoxItem item = new ListBoxItem();   //声明一个ListBoxItem，
                        item.Padding = new Thickness(3, 8, 3, 8);
                        item.MouseDoubleClick += (param0, param1) => ShowPhoto();

                        var group = new TransformGroup();         //声明一个对象
                        group.Children.Add(st);
                        group.Children.Add(new RotateTransform());

                        item.LayoutTransform = group;
                        item.Tag = file;
                        Image image = new Image();           //加载图片
                        image.Height = 24;
                        Uri uri = new Uri(file);
                        BitmapDecoder decoder;
                        try
                        {
                            decoder = BitmapDecoder.Create(uri, BitmapCreateOptions.DelayCreation, BitmapCacheOption.Default);
                            if (decoder.Frames[0].Thumbnail != null)    //判断缩略图是否为空
                            {
                                image.Source = decoder.Frames[0].Thumbnail;   //不为空则加载
                            }
                            else
                            {
                                image.Source = new BitmapImage(uri);
                            }
                        }
                        catch (Exception ex) when (ex is NotSupportedException || ex is FormatException)
                        {
                            // A file that does not decode is left out of the list but still counted,
                            // so the pages keep their places.
                            Totalitem++;
                            continue;
                        }
                        Image toolTipImage = new Image();
                        toolTipImage.Source = decoder.Frames[0].Thumbnail;
                        TextBlock toolTipText = new TextBlock();   //加载文本框
                        toolTipText.Text = System.IO.Path.GetFileName(file);
                        var toolTipPanel = new StackPanel();  //初始化显示图片和文本框
                        toolTipPanel.Children.Add(toolTipImage);   //最上面图片的显示
                        toolTipPanel.Children.Add(toolTipText);   //最下面文本框的显示

                        item.ToolTip = toolTipPanel;

                        item.Content = image;
                        pictureBox.Items.Add(item);    //listBox加载图片列表显示
                        image = null;
                    }
                    Totalitem++;
                }
                // Page count is Totalitem divided by ten, rounded up: 20 files give 2 and 21 files
                // give 3.
                Maxitem = Totalitem / 10;
                if (Totalitem % 10 != 0)
                {
                    Maxitem++;
                }
            }
            catch (UnauthorizedAccessException)
            {
            }
            catch (IOException)
            {
            }
        }


        }
    }
