using System;
using System.Drawing;
using System.Windows.Forms;
using Facebook;

namespace VelneBex.Component
{
    /// <summary>
    /// The Facebook sign-in page in a browser: the address the page returns to is read as the
    /// sign-in result, which UploadtoFacebook takes from FacebookOAuthResult (null when the dialog
    /// was closed first).
    /// </summary>
    public class FacebookLoginDialog : Form
    {
        private readonly Uri loginUrl;
        private WebBrowser webBrowser;

        public FacebookOAuthResult FacebookOAuthResult { get; private set; }

        public FacebookLoginDialog(string appId, string extendedPermissions)
        {
            loginUrl = new Uri("https://www.facebook.com/dialog/oauth?client_id=" + appId +
                "&redirect_uri=https://www.facebook.com/connect/login_success.html&response_type=token&display=popup" +
                (string.IsNullOrEmpty(extendedPermissions) ? string.Empty : "&scope=" + extendedPermissions));

            webBrowser = new WebBrowser();
            webBrowser.Dock = DockStyle.Fill;
            webBrowser.Navigated += new WebBrowserNavigatedEventHandler(webBrowser_Navigated);
            Controls.Add(webBrowser);
            ClientSize = new Size(640, 480);
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Facebook";
            Load += (s, e) => webBrowser.Navigate(loginUrl);
        }

        private void webBrowser_Navigated(object sender, WebBrowserNavigatedEventArgs e)
        {
            FacebookOAuthResult result;
            if (new FacebookClient().TryParseOAuthCallbackUrl(e.Url, out result))
            {
                FacebookOAuthResult = result;
                DialogResult = DialogResult.OK;
            }
        }
    }
}
