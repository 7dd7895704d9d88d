using System;
using System.IO;
using System.Windows;
using TalviVelUtility;

namespace VelneBex.Component
{
    /// <summary>
    /// Picks a recorded video, its title and description, and uploads it through UploadtoFacebook,
    /// which reports its progress and result back into this window's controls.
    /// </summary>
    public partial class YouTubeUploadSetupForm : Window
    {
        private UploadtoFacebook uploader;

        public YouTubeUploadSetupForm()
        {
            InitializeComponent();
        }

        private void btBrowse1_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog ofd = new System.Windows.Forms.OpenFileDialog();
            ofd.InitialDirectory = InitWindow.MainPanel.VideoFolder;
            if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                txVideoPath1.Text = ofd.FileName;
            }
        }

        /// <summary>
        /// Starts an upload, or cancels the one running. The sign-in dialog is modal: when it ends
        /// without a sign-in, the window is idle again.
        /// </summary>
        private void btnStartUpload1_Click(object sender, RoutedEventArgs e)
        {
            if (txIsuploading.Text == "true")
            {
                uploader.btnCancelupload_Click(null, null);
                return;
            }
            if (!File.Exists(txVideoPath1.Text))
            {
                return;
            }
            txIsuploading.Text = "true";
            IsYoutube.IsEnabled = false;
            btnStartUpload1.Content = Utility.GetLanuageString("Cancel", "Cancel");
            uploader = new UploadtoFacebook();
            uploader.youform = this;
            uploader.RunDemoAsync(txVideoPath1.Text, txViedoTitle1.Text, txVideoDescription1.Text);
            if (!uploader.isLogin)
            {
                btnStartUpload1.Content = Utility.GetLanuageString("StartUploadVideo", "Start Upload");
                IsYoutube.IsEnabled = true;
                txIsuploading.Text = "false";
            }
        }
    }
}
