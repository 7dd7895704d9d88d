// Stand-in (not the library's code) for the Facebook C# SDK (namespace Facebook) that
// Component/UploadtoFacebook and its login dialog use: a sign-in and upload service that cannot be
// reached here. It never reports a successful sign-in, and an upload ends with an error.
using System;
using System.Collections.Generic;

namespace Facebook
{
    /// <summary>The outcome of a sign-in: never a success.</summary>
    public class FacebookOAuthResult
    {
        public bool IsSuccess => false;
        public string AccessToken => null;
        public string ErrorDescription { get; }

        internal FacebookOAuthResult(string errorDescription)
        {
            ErrorDescription = errorDescription;
        }
    }

    public class FacebookMediaObject
    {
        byte[] value;

        public string ContentType { get; set; }
        public string FileName { get; set; }

        public FacebookMediaObject SetValue(byte[] value)
        {
            this.value = value;
            return this;
        }
    }

    public class FacebookApiEventArgs : EventArgs
    {
        readonly object result;

        public FacebookApiEventArgs(Exception error, bool cancelled, object result)
        {
            Error = error;
            Cancelled = cancelled;
            this.result = result;
        }

        public Exception Error { get; }
        public bool Cancelled { get; }
        public object GetResultData() => result;
    }

    public class FacebookUploadProgressChangedEventArgs : EventArgs
    {
        public FacebookUploadProgressChangedEventArgs(int progressPercentage)
        {
            ProgressPercentage = progressPercentage;
        }

        public int ProgressPercentage { get; }
    }

    public class FacebookClient
    {
        const string Unreachable = "The Facebook service cannot be reached from this program.";
        readonly string accessToken;

        public FacebookClient()
        {
        }

        public FacebookClient(string accessToken)
        {
            this.accessToken = accessToken;
        }

        public event EventHandler<FacebookApiEventArgs> PostCompleted;
        public event EventHandler<FacebookUploadProgressChangedEventArgs> UploadProgressChanged;

        /// <summary>Reads a sign-in answer from the login page's address: it is never a success.</summary>
        public bool TryParseOAuthCallbackUrl(Uri url, out FacebookOAuthResult facebookOAuthResult)
        {
            facebookOAuthResult = new FacebookOAuthResult(Unreachable);
            return true;
        }

        /// <summary>Nothing is sent: the post ends at once with an error.</summary>
        public void PostAsync(string path, IDictionary<string, object> parameters)
        {
            UploadProgressChanged?.Invoke(this, new FacebookUploadProgressChangedEventArgs(0));
            PostCompleted?.Invoke(this, new FacebookApiEventArgs(new InvalidOperationException(Unreachable), false, null));
        }

        public void CancelAsync()
        {
        }
    }
}
