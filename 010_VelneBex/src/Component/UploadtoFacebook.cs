/*
 * Uploads a video file to Facebook from a small WinForms window and reports status, progress and
 * the resulting link on a separate YouTubeUploadSetupForm. RunDemoAsync stores the file path,
 * title and description, then shows a modal login dialog and passes its OAuth result to
 * TakeLoggedInAction. On a successful login, TakeLoggedInAction keeps the access token and starts
 * the upload through the start button's handler. The handler posts the file asynchronously, and
 * the client's progress and completion events go back to the UI thread through
 * progressBar1.BeginInvoke. Whether login is dismissed or fails, and whether the upload is
 * cancelled, fails or succeeds, youform's start button is reset, IsYoutube is re-enabled and
 * txIsuploading is set to "false".
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Facebook;


namespace VelneBex.Component
{
    public class UploadtoFacebook : Form
    {
        private const string AppId = "YOUR_FACEBOOK_APP_ID";
        private const string ExtendedPermissions = "user_about_me,publish_stream,offline_access";
        /// <summary>
        /// Set to true only after a successful OAuth result, and to false when login is dismissed
        /// or fails.
        /// </summary>
        public bool isLogin = false;
       /// <summary>
       /// Receives all status text, progress values and the link; this form's own progressBar1 only
       /// mirrors the progress.
       /// </summary>
       public YouTubeUploadSetupForm youform = new YouTubeUploadSetupForm();
        private string _accessToken;
        private string _filename;
        private string _title;
        private string _description;
        /// <summary>
        /// Holds the client of the latest upload so btnCancelupload_Click can reach it; it stays
        /// null until the first upload starts.
        /// </summary>
        private FacebookClient _fb;
        private IContainer components = null;
        private TextBox LinkinFacebook;
        private Label lbUpload;
        private Button btnStartUpload;
        private ProgressBar progressBar1;
        private Button btnCancelupload;
        public UploadtoFacebook()
        {
            InitializeComponent();
        }
        /// <summary>
        /// btnStartUpload_Click reads the three stored values, so they must be set here before any
        /// upload. ShowDialog blocks until the login window closes, so the result is read only
        /// after that.
        /// </summary>
        public void RunDemoAsync(string FilePath,string Filetitle,string  FileDescription)
        {     
            _filename = FilePath;
            _title = Filetitle;
            _description = FileDescription;
            var loginForm = new FacebookLoginDialog(AppId, ExtendedPermissions);
            loginForm.ShowDialog();
            TakeLoggedInAction(loginForm.FacebookOAuthResult);
        }

        private void TakeLoggedInAction(FacebookOAuthResult facebookOAuthResult)
        {
            // A null result means the dialog closed without an OAuth response, and the YouTube
            // form goes back to idle without a message.
            if (facebookOAuthResult == null)
            {
                youform.btnStartUpload1.Content = TalviVelUtility.Utility.GetLanuageString("StartUploadVideo", "Start Upload");
                youform. IsYoutube.IsEnabled = true;
                youform.txIsuploading.Text = "false";
                isLogin = false;
                return;
            }
            if (facebookOAuthResult.IsSuccess)
            {
                isLogin = true;
                _accessToken = facebookOAuthResult.AccessToken;
                // Starts the upload directly, with a null sender and null args, which the handler
                // does not read.
                btnStartUpload_Click(null,null);
                return;
            }
            else
            {
                System.Windows.Forms.MessageBox.Show(facebookOAuthResult.ErrorDescription);
                youform.btnStartUpload1.Content = TalviVelUtility.Utility.GetLanuageString("StartUploadVideo", "Start Upload");
                youform. IsYoutube.IsEnabled = true;
                youform.txIsuploading.Text = "false";
                isLogin = false;
                return;
            }
        }

        private void btnStartUpload_Click(object sender, EventArgs e)
        {
            // File.ReadAllBytes loads the whole file into memory, and a missing file throws here
            // before any request is made.
            var mediaObject = new FacebookMediaObject
            {
                ContentType = "video/quicktime",
                FileName =Path.GetFileName(_filename),
            }.SetValue(File.ReadAllBytes(_filename));

             FacebookClient _fb = new FacebookClient(_accessToken);

            _fb.UploadProgressChanged += fb_UploadProgressChanged;
            _fb.PostCompleted += fb_PostCompleted;
            this._fb = _fb;
            // PostAsync returns at once, and progress and completion arrive through the two
            // handlers attached above.
            _fb.PostAsync("/me/videos",
                new Dictionary<string, object>
                {
                    { "source", mediaObject },
                    {"title",_title},
                    {"description",_description},
                }
            );

            youform.lbUploadProgress1.Content =TalviVelUtility.Utility.GetLanuageString("UploadWait","Wait!!...");
        }

        public void fb_UploadProgressChanged(object sender,FacebookUploadProgressChangedEventArgs e)
        {
            // Both progress bars are updated inside BeginInvoke on progressBar1, so the update
            // runs on that control's UI thread.
            progressBar1.BeginInvoke(new MethodInvoker(() => { progressBar1.Value = e.ProgressPercentage;
            youform.barUploadProgress1.Value = e.ProgressPercentage; }));
        }


        public void fb_PostCompleted(object sender, FacebookApiEventArgs e)
        {
            // Cancelled is checked before Error, so a cancelled upload shows the cancel text and
            // closes the form.
            if (e.Cancelled)
            {
                progressBar1.BeginInvoke(new MethodInvoker(() =>
               {
                   youform.lbUploadProgress1.Content = TalviVelUtility.Utility.GetLanuageString("CancelUploadVideo", "Upload Cancel");
                   youform.btnStartUpload1.Content = TalviVelUtility.Utility.GetLanuageString("StartUploadVideo", "Start Upload");
                   progressBar1.Value = 0;
                   youform.barUploadProgress1.Value = 0;

                    youform. IsYoutube.IsEnabled = true;
                    youform.txIsuploading.Text = "false";

                    this.Close();
               }));
                return;
            }

            if (e.Error == null)
            {
                this.progressBar1.BeginInvoke(new MethodInvoker(() =>
               {
                   youform.lbUploadProgress1.Content = TalviVelUtility.Utility.GetLanuageString("UploadSuccess", "Upload Successful");
                   // Drops the first 7 and last 2 characters of the result's string form. A
                   // 20-character string gives Substring(7, 11), which is characters 7 through 17.
                   // A string shorter than 9 characters gives a negative length and throws.
                   youform.txYouTubeLink1.Text = "http://www.facebook.com/video/video.php?v=" + e.GetResultData().ToString().Substring(7, e.GetResultData().ToString().Length - 9);
                   
                   youform.btnStartUpload1.Content = TalviVelUtility.Utility.GetLanuageString("StartUploadVideo", "Start Upload");

                   youform. IsYoutube.IsEnabled = true;
                   youform.txIsuploading.Text = "false";
                   // Only the success path clears these inputs, so after an error or a cancel they
                   // keep their values.
                   youform.txVideoPath1.Text = "";
                   youform.txViedoTitle1.Text = "";
                   youform.txVideoDescription1.Text = "";
                   this.Close();
               }));
            }
            else
            {
                this.progressBar1.BeginInvoke(new MethodInvoker(() =>
               {
                    youform.lbUploadProgress1.Content = TalviVelUtility.Utility.GetLanuageString("UploadError", "Upload Error");
                    youform.btnStartUpload1.Content = TalviVelUtility.Utility.GetLanuageString("StartUploadVideo", "Start Upload");
                    youform. IsYoutube.IsEnabled = true;
                    youform.txIsuploading.Text = "false";
                    this.Close();
               }));
            }
        }

        public void btnCancelupload_Click(object sender, EventArgs e)
        {
            // Does nothing until an upload has stored its client in _fb.
            if (_fb != null)
                _fb.CancelAsync();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the fixed tool window. LinkinFacebook is hidden, and the two buttons are wired to
        /// the start and cancel handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.LinkinFacebook = new System.Windows.Forms.TextBox();
            this.lbUpload = new System.Windows.Forms.Label();
            this.btnStartUpload = new System.Windows.Forms.Button();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.btnCancelupload = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // LinkinFacebook
            // 
            this.LinkinFacebook.Location = new System.Drawing.Point(-1, 1);
            this.LinkinFacebook.Name = "LinkinFacebook";
            this.LinkinFacebook.Size = new System.Drawing.Size(290, 22);
            this.LinkinFacebook.TabIndex = 1;
            this.LinkinFacebook.Visible = false;
            // 
            // lbUpload
            // 
            this.lbUpload.AutoSize = true;
            this.lbUpload.Location = new System.Drawing.Point(5, 5);
            this.lbUpload.Name = "lbUpload";
            this.lbUpload.Size = new System.Drawing.Size(0, 12);
            this.lbUpload.TabIndex = 2;
            // 
            // btnStartUpload
            // 
            this.btnStartUpload.Location = new System.Drawing.Point(7, 29);
            this.btnStartUpload.Name = "btnStartUpload";
            this.btnStartUpload.Size = new System.Drawing.Size(75, 23);
            this.btnStartUpload.TabIndex = 3;
            this.btnStartUpload.Text = "Start Upload";
            this.btnStartUpload.UseVisualStyleBackColor = true;
            this.btnStartUpload.Click += new System.EventHandler(this.btnStartUpload_Click);
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(-1, 58);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(290, 20);
            this.progressBar1.TabIndex = 4;
            // 
            // btnCancelupload
            // 
            this.btnCancelupload.Location = new System.Drawing.Point(214, 29);
            this.btnCancelupload.Name = "btnCancelupload";
            this.btnCancelupload.Size = new System.Drawing.Size(75, 23);
            this.btnCancelupload.TabIndex = 5;
            this.btnCancelupload.Text = "Cancel";
            this.btnCancelupload.UseVisualStyleBackColor = true;
            this.btnCancelupload.Click += new System.EventHandler(this.btnCancelupload_Click);
            // 
            // UploadtoFacebook
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(291, 79);
            this.Controls.Add(this.btnCancelupload);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.btnStartUpload);
            this.Controls.Add(this.lbUpload);
            this.Controls.Add(this.LinkinFacebook);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "UploadtoFacebook";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Uploading";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
