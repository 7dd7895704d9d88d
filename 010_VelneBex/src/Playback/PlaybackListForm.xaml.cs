/*
 * The popup keeps the list in memory in PlayList and shows each entry's file name in lbPlayList.
 * Every add, delete or clear changes both and then rewrites the whole file through SavePlayList.
 * ReadPlayList is static, so the player can count and read the same file without the popup. The
 * continuous-play checkbox is stored straight to the registry as ContinuousPlay.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using Microsoft.Win32;
using TalviVel;
using TalviVelUtility;

namespace VelneBex
{
    /// <summary>
    /// The playlist popup of the playback button. The list is kept in playlist.lst in the setting
    /// folder: section [list] holds the file names by order ("1", "2", ...), and section [n] holds
    /// entry n's path under "fullname", which is what the player reads.
    /// </summary>
    public partial class PlaybackListForm : Window
    {
        /// <summary>
        /// Holds full paths, index-aligned with lbPlayList's items: index i is file entry i + 1,
        /// and the delete button relies on this.
        /// </summary>
        private List<string> PlayList;

        public PlaybackListForm()
        {
            InitializeComponent();
            // The list is read only once, here. The popup is hidden rather than closed, so later
            // edits work on this copy, and the file is only written from it.
            PlayList = ReadPlayList();
            foreach (string file in PlayList)
            {
                lbPlayList.Items.Add(Path.GetFileName(file));
            }
            RegistryKey key = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey);
            if (key != null)
            {
                cbContinuous.IsChecked = Convert.ToBoolean(key.GetValue("ContinuousPlay", false));
            }
            // The popup is reused by the button: closing it only hides it.
            Closing += (s, e) => { e.Cancel = true; Hide(); };
        }

        /// <summary>The paths of the list entries, in play order; reading stops at the first missing entry.</summary>
        public static List<string> ReadPlayList()
        {
            List<string> list = new List<string>();
            GetIniFile ini = new GetIniFile(InitWindow.SettingFolder + "playlist.lst");
            string file;
            // Keys are tried as 1, 2, 3 and so on. With sections 1, 2 and 4, only two paths come
            // back, and an empty fullname also ends the list.
            while ((file = ini.GetStrValue((list.Count + 1).ToString(), "fullname", string.Empty)) != string.Empty)
            {
                list.Add(file);
            }
            ini.Dispose();
            return list;
        }

        public int getPlayListCount()
        {
            return PlayList.Count;
        }

        public void ResetLanguage()
        {
            Title = Utility.GetLanuageString("PlaybackList", "Playback List");
            btAdd.Content = Utility.GetLanuageString("Add", "Add");
            btDelete.Content = Utility.GetLanuageString("Delete", "Delete");
            btClear.Content = Utility.GetLanuageString("Clear", "Clear");
            cbContinuous.Content = Utility.GetLanuageString("ContinuousPlay", "Continuous Play");
        }

        /// <summary>
        /// Writes the list back to playlist.lst, the old entries' sections removed. A changed list
        /// starts again at its first entry (registry PlayOrder, PLPosition).
        /// </summary>
        private void SavePlayList(int oldCount)
        {
            try
            {
                SetInifile ini = new SetInifile(InitWindow.SettingFolder + "playlist.lst");
                ini.DelSection("list");
                // oldCount clears the sections past the new length. Deleting one of 5 entries
                // writes 1..4; if section 5 were not removed, ReadPlayList would still find it as
                // a fifth entry.
                for (int i = 1; i <= oldCount; i++)
                {
                    ini.DelSection(i.ToString());
                }
                for (int i = 0; i < PlayList.Count; i++)
                {
                    ini.SetStrValue("list", (i + 1).ToString(), Path.GetFileName(PlayList[i]));
                    ini.SetStrValue((i + 1).ToString(), "fullname", PlayList[i]);
                }
                ini.UpdateFile();
                ini.Dispose();
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("Playlist save error: " + ex.Message);
            }
            // This runs even when writing the file failed. PlayOrder is set to 1 because entries
            // count from 1.
            RegistryKey key = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (key != null)
            {
                key.SetValue("PlayOrder", 1);
                key.SetValue("PLPosition", 0);
            }
        }

        private void btAdd_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog ofd = new System.Windows.Forms.OpenFileDialog();
            ofd.InitialDirectory = InitWindow.MainPanel.VideoFolder;
            ofd.Multiselect = true;
            ofd.Filter = "All Media files (*.*)|*.mpg;*.mpeg;*.ts;*.m2ts;*.rts;*.rmpg;*.mp4;*.avi;*.wma;*.wave;*.wav";
            if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Taken before appending, so the new entries follow the old ones, numbered from
                // oldCount + 1.
                int oldCount = PlayList.Count;
                foreach (string file in ofd.FileNames)
                {
                    PlayList.Add(file);
                    lbPlayList.Items.Add(Path.GetFileName(file));
                }
                SavePlayList(oldCount);
            }
        }

        private void btDelete_Click(object sender, RoutedEventArgs e)
        {
            // -1 when nothing is selected. Otherwise the same index is valid in PlayList, because
            // the two lists are kept aligned.
            int index = lbPlayList.SelectedIndex;
            if (index != -1)
            {
                int oldCount = PlayList.Count;
                PlayList.RemoveAt(index);
                lbPlayList.Items.RemoveAt(index);
                SavePlayList(oldCount);
            }
        }

        private void btClear_Click(object sender, RoutedEventArgs e)
        {
            int oldCount = PlayList.Count;
            PlayList.Clear();
            lbPlayList.Items.Clear();
            // With an empty list all old sections are removed, and ReadPlayList then returns no
            // entries.
            SavePlayList(oldCount);
        }

        private void cbContinuous_Changed(object sender, RoutedEventArgs e)
        {
            RegistryKey key = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (key != null)
            {
                // IsChecked is a nullable bool, so an indeterminate state is stored as false.
                key.SetValue("ContinuousPlay", cbContinuous.IsChecked == true);
            }
        }
    }
}
