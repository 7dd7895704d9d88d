/*
 * Callers fetch the remote version file with getUpdateFile, compare versions with CheckUpdate and
 * read the file count with getUpdateData, all before StartDownload, because all three steps and
 * the downloader read the same fetched copy at VersionFile. The downloader runs one asynchronous
 * WebClient at a time and uses its client field as the running flag. The form's _IsPaused flag is
 * shared with it: StartDownload clears it, and the completion handler reads it to tell a pause
 * from a failure.
 */
namespace VelneBex
{
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.Net;
    using Microsoft.Win32;
    using TalviVelUtility;

    /// <summary>
    /// Program update: the version file named by "UpdateURL" (HKLM\SOFTWARE\Renmelio\TiVme) is
    /// fetched to the settings folder and compared with Version.ini beside the program; the patch
    /// it names is downloaded as Patch.exe and recorded as PatchName, which the next start runs.
    /// </summary>
    public partial class PanelForm
    {
        string VersionFile { get { return Path.Combine(InitWindow.SettingFolder, "VersionInfo.ini"); } }
        string PatchFile { get { return Path.Combine(InitWindow.SettingFolder, "Patch.exe"); } }

        public bool getAutoUpdateStatus()
        {
            RegistryKey key = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey);
            return key != null && Convert.ToBoolean(key.GetValue("AutoUpdate", false));
        }

        /// <summary>Fetches the version file; false when no update address is set or it cannot be read.</summary>
        public bool getUpdateFile()
        {
            RegistryKey key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Renmelio\\TiVme");
            string url = key == null ? string.Empty : Convert.ToString(key.GetValue("UpdateURL", string.Empty));
            // A missing key and a missing value both arrive here as the empty string, so either
            // case is logged and gives false.
            if (url == string.Empty)
            {
                WriteErrorMessage("Update: no UpdateURL");
                return false;
            }
            try
            {
                // DownloadFile cannot create the folder itself; CreateDirectory does nothing when
                // the folder already exists.
                Directory.CreateDirectory(InitWindow.SettingFolder);
                using (WebClient client = new WebClient())
                {
                    // Synchronous, so the caller waits until the whole file is written; any
                    // network or file error lands in the catch and gives false.
                    client.DownloadFile(url, VersionFile);
                }
                return true;
            }
            catch (Exception ex)
            {
                WriteErrorMessage("Update: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 0 an update is there, -2 no version file fetched, -3 already the latest, -4 the local
        /// version cannot be read, -5 the local version is too old to be patched, -6 Version.ini lost.
        /// </summary>
        public int CheckUpdate()
        {
            string local = Path.Combine(System.Windows.Forms.Application.StartupPath, "Version.ini");
            // Checked first, so a missing Version.ini gives -6 even when the version file is
            // missing too.
            if (!File.Exists(local))
            {
                return -6;
            }
            if (!File.Exists(VersionFile))
            {
                return -2;
            }
            Version mine, latest, minimum;
            using (TalviVel.GetIniFile ini = new TalviVel.GetIniFile(local))
            {
                // TryParse fails on an empty or malformed value, so a missing [Version] Version
                // key gives -4.
                if (!Version.TryParse(ini.GetStrValue("Version", "Version", string.Empty), out mine))
                {
                    return -4;
                }
            }
            using (TalviVel.GetIniFile ini = new TalviVel.GetIniFile(VersionFile))
            {
                if (!Version.TryParse(ini.GetStrValue("Version", "Version", string.Empty), out latest))
                {
                    // An unreadable remote version counts as no usable file, the same -2 as a
                    // missing one.
                    return -2;
                }
                // MinVersion is optional: when it is absent or unparsable the check is skipped.
                // Example: local 1.2.0 with MinVersion 1.3 gives -5.
                if (Version.TryParse(ini.GetStrValue("Version", "MinVersion", string.Empty), out minimum) && mine < minimum)
                {
                    return -5;
                }
            }
            // Only a strictly newer version is an update, so 1.4 against 1.4 gives -3. Version
            // compares numerically, so 1.10 is newer than 1.9, and an unset component counts lower
            // than zero, so 1.2.0 is newer than 1.2.
            return latest > mine ? 0 : -3;
        }

        /// <summary>UpdateCount: the number of files that the patch updates.</summary>
        public void getUpdateData()
        {
            using (TalviVel.GetIniFile ini = new TalviVel.GetIniFile(VersionFile))
            {
                UpdateCount = ini.GetIntValue("Files", "Count", 0);
            }
        }

        public void StartDownload()
        {
            // This is cleared before starting so that a failure of this run is reported as an
            // error rather than a pause. It is cleared even when a download already runs and
            // TryDownload returns at once.
            _IsPaused = false;
            downloader.TryDownload();
        }

        /// <summary>Downloads the patch named in the version file, reporting to the setup page.</summary>
        public class UpdateDownloader
        {
            readonly PanelForm panel;
            WebClient client;

            public UpdateDownloader(PanelForm owner)
            {
                panel = owner;
            }

            public bool IsRunning { get { return client != null; } }

            public void TryDownload()
            {
                // A second call while a transfer runs is ignored.
                if (client != null)
                {
                    return;
                }
                string url;
                using (TalviVel.GetIniFile ini = new TalviVel.GetIniFile(panel.VersionFile))
                {
                    url = ini.GetStrValue("Files", "Patch", string.Empty);
                }
                // With no Patch entry nothing starts and client stays null, so a later call can
                // try again.
                if (url == string.Empty)
                {
                    InitWindow.StartForm.wpfSetup.UpdateStatus(Utility.GetLanuageString("UpdateError", "Update Error"));
                    return;
                }
                client = new WebClient();
                // Integer division by 1024: 2,560,000 of 5,120,000 bytes shows as 2500 KB / 5000
                // KB. When the server sends no length, TotalBytesToReceive is -1 and shows as 0
                // KB.
                client.DownloadProgressChanged += (s, e) =>
                    InitWindow.StartForm.wpfSetup.UpdateMessage(e.BytesReceived / 1024 + " KB / " + e.TotalBytesToReceive / 1024 + " KB");
                client.DownloadFileCompleted += Completed;
                InitWindow.StartForm.wpfSetup.UpdateButtons(true);
                client.DownloadFileAsync(new Uri(url), panel.PatchFile);
            }

            public void AbortDownload()
            {
                if (client != null)
                {
                    // CancelAsync ends in Completed with Cancelled set, and the status and buttons
                    // are restored there.
                    client.CancelAsync();
                }
            }

            void Completed(object sender, AsyncCompletedEventArgs e)
            {
                // The client is released and cleared first, so IsRunning turns false and
                // TryDownload can start again whatever the outcome below.
                client.Dispose();
                client = null;
                InitWindow.StartForm.wpfSetup.UpdateButtons(false);
                if (e.Cancelled || e.Error != null)
                {
                    if (e.Error != null)
                    {
                        panel.WriteErrorMessage("Update download: " + e.Error.Message);
                    }
                    // A cancelled or failed transfer shows Pause while _IsPaused is set and Update
                    // Error otherwise; only a real error is logged.
                    InitWindow.StartForm.wpfSetup.UpdateStatus(panel._IsPaused
                        ? Utility.GetLanuageString("Pause", "Pause") : Utility.GetLanuageString("UpdateError", "Update Error"));
                    return;
                }
                // The key is opened writable. If the RegKey key is missing, no PatchName is
                // recorded but the restart message still shows.
                RegistryKey key = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                if (key != null)
                {
                    key.SetValue("PatchName", panel.PatchFile);
                    key.Close();
                }
                InitWindow.StartForm.wpfSetup.UpdateStatus(Utility.GetLanuageString("UpdateRestart", "The update is installed when TiVme starts again."));
            }
        }
    }
}
