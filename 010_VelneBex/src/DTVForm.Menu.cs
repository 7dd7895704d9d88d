/*
 * Handles the TV form's menu clicks. Each handler first recolors its group of menu items so the
 * chosen one is red. It then sets shared state and applies the change through SetChannelList,
 * TVForm_SizeChanged or the tuner's setLRmode. The list-filter handlers set ChannelListType and
 * the bCL flags, and CheckChannelType reads them when SwitchChannelList rebuilds the channel
 * submenu from dInfo. The segment choice is also written under the current user's registry key,
 * and a favorite toggle is saved to file before the list is rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TalviVel.GC;
using ChannelConfig;
using Microsoft.Win32;

namespace VelneBex
{
    public partial class DTVForm : Form
    {
        /// <summary>
        /// Public filter flag for scrambled channels; both list-type handlers below clear it.
        /// </summary>
        public bool bCLScramble;

        private void msiNotScramble_Click(object sender, EventArgs e)
        {
            msiNormal.ForeColor = System.Drawing.Color.Black;
            msiMyFavorite.ForeColor = System.Drawing.Color.Black;
            msiVideo.ForeColor = System.Drawing.Color.Black;
            msiRadio.ForeColor = System.Drawing.Color.Black;
            msiNotScramble.ForeColor = System.Drawing.Color.Red;
            msiNotScrambleVideo.ForeColor = System.Drawing.Color.Black;
            
            // List type 3 turns on every filter flag except bCLScramble, so TV, radio, favorite
            // and non-favorite channels all pass.
            ChannelListType = 3;
            bCLScramble = false;
            bCLNotScramble = true;
            bCLTV = true;
            bCLRadio = true;
            bCLFavorite = true;
            bCLNotFavorite = true;
     
            // The flags must be set before this call, because the rebuilt list is filtered by the
            // values they hold at that moment.
            SetChannelList();
        }

        private void msiNotScrambleVideo_Click(object sender, EventArgs e)
        {
            msiNormal.ForeColor = System.Drawing.Color.Black;
            msiMyFavorite.ForeColor = System.Drawing.Color.Black;
            msiVideo.ForeColor = System.Drawing.Color.Black;
            msiRadio.ForeColor = System.Drawing.Color.Black;

            msiNotScramble.ForeColor = System.Drawing.Color.Beige;
            msiNotScrambleVideo.ForeColor = System.Drawing.Color.Red;

            // List type 4 matches type 3 except that bCLRadio is false, so radio entries drop out
            // of the list.
            ChannelListType = 4;
            bCLScramble = false;
            bCLNotScramble = true;
            bCLTV = true;
            bCLRadio = false;
            bCLFavorite = true;
            bCLNotFavorite = true;


            SetChannelList();
        }

        private void msiAddtomyfavorite_Click(object sender, EventArgs e)
        {
            try
            {
                // Toggles the favorite mark on the current channel. If ChannelNow is not a valid
                // index into dInfo, the indexer throws, the catch below logs it, and nothing is
                // saved or rebuilt.
                dInfo[ChannelNow].BeFavorite = !dInfo[ChannelNow].BeFavorite;

                if (dInfo[ChannelNow].BeFavorite)
                {
                    ShowOSD(TalviVelUtility.Utility.GetLanuageString("AddToFavorite", "Add To Favorite"));
                }
                else
                {
                    ShowOSD(TalviVelUtility.Utility.GetLanuageString("RemoveFromFavorite", "Remove From Favorite"));
                }

                // Saving comes before the rebuild, so the file already holds the new favorite
                // state when the list is redrawn.
                SaveSettingToFile();
                SetChannelList();
            }
            catch (System.Exception fe)
            {
                InitWindow.MainPanel.WriteErrorMessage("DTV msiAddtomyfavorite_Click error: " + fe.Message);
            }
            
        }

        private void msiOriginalZoom_Click(object sender, EventArgs e)
        {
            // iZoom takes the values 1 to 4 across these four handlers. The size-changed handler
            // is called directly with null arguments, so the new factor is laid out at once rather
            // than at the next real resize.
            iZoom = 1;
            TVForm_SizeChanged(null, null);
        }

        private void msi2Zoom_Click(object sender, EventArgs e)
        {
            iZoom = 2;
            TVForm_SizeChanged(null, null);
        }

        private void msi3Zoom_Click(object sender, EventArgs e)
        {
            iZoom = 3;
            TVForm_SizeChanged(null, null);
        }

        private void msi4Zoom_Click(object sender, EventArgs e)
        {
            iZoom = 4;
            TVForm_SizeChanged(null, null);
        }

        private void msiOneSegment_Click(object sender, EventArgs e)
        {
            msiFullSegment.ForeColor = System.Drawing.Color.Black;
            msiOneSegment.ForeColor = System.Drawing.Color.Red;

            bCLFullSegment = false;

            // Opens the key writable. If the key does not exist, reg is null and the choice lives
            // only in bCLFullSegment for this run.
            RegistryKey reg = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);

            if (reg != null)
            {
                reg.SetValue("FullSegment", false);
            }

            // Rebuilds the list so the segment filter in bCLFullSegment takes effect at once.
            SetChannelList();
        }

        private void msiFullSegment_Click(object sender, EventArgs e)
        {
            msiFullSegment.ForeColor = System.Drawing.Color.Red;
            msiOneSegment.ForeColor = System.Drawing.Color.Black;

            bCLFullSegment = true;

            RegistryKey reg = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);

            if (reg != null)
            {
                reg.SetValue("FullSegment", true);
            }
            
            SetChannelList();
        }

        private void msiLRSound_Click(object sender, EventArgs e)
        {
            msiRSound.ForeColor = System.Drawing.Color.Black;
            msiLSound.ForeColor = System.Drawing.Color.Black;
            msiLRSound.ForeColor = System.Drawing.Color.Red;

            // The guard needs a tuner index other than -1, a non-null digitalTV on that tuner's
            // form and at least one channel. The form is reached through MainPanel's device and
            // tuner arrays rather than through this instance.
            if (DtunerID != -1 && InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].digitalTV != null && InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].dInfo.Length > 0)
            {
                LRModeText = "   ¥D + °Æ";
                // The setLRmode values pair with the menu items: 0 for the LR item, 1 for L and 2
                // for R. The matching label text is kept in LRModeText and appended to
                // StatusMessage on the status label.
                InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].digitalTV.setLRmode(0);

                InitWindow.StartForm.lbStatus.Content = StatusMessage + LRModeText;
            }
        }

        private void msiLSound_Click(object sender, EventArgs e)
        {
            msiRSound.ForeColor = System.Drawing.Color.Black;
            msiLSound.ForeColor = System.Drawing.Color.Red;
            msiLRSound.ForeColor = System.Drawing.Color.Black;

            if (DtunerID != -1 && InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].digitalTV != null && InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].dInfo.Length > 0)
            {
                LRModeText = "   ¥D";
                InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].digitalTV.setLRmode(1);

                InitWindow.StartForm.lbStatus.Content = StatusMessage + LRModeText;
            }
        }

        private void msiRSound_Click(object sender, EventArgs e)
        {

            msiRSound.ForeColor = System.Drawing.Color.Red;
            msiLSound.ForeColor = System.Drawing.Color.Black;
            msiLRSound.ForeColor = System.Drawing.Color.Black;

            if (DtunerID != -1 && InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].digitalTV != null && InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].dInfo.Length > 0)
            {
                LRModeText = "   °Æ";
                InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].digitalTV.setLRmode(2);

                InitWindow.StartForm.lbStatus.Content = StatusMessage + LRModeText;
            }
        }

        /// <summary>
        /// Rebuilds the channel drop-down from dInfo, adding only the channels that
        /// CheckChannelType accepts, and hides the menu when there are no channels at all.
        /// </summary>
        private void SwitchChannelList()
        {
            if (dInfo.Length > 0)
            {
                msiChannelList.Visible = true;
                // A new array is made on every call, so each slot starts null and the null check
                // below always creates a fresh item with the click handler attached.
                this.msiChannel = new System.Windows.Forms.ToolStripMenuItem[dInfo.Length];
                this.msiChannelList.DropDownItems.Clear();

                int index = 0;

                for (int i = 0; i < dInfo.Length; i++)
                {
                    if (CheckChannelType(i))
                    {
                        if (this.msiChannel[index] == null)
                        {
                            this.msiChannel[index] = new System.Windows.Forms.ToolStripMenuItem();
                            this.msiChannel[index].Click += new System.EventHandler(this.TVForm_Click);
                        }

                        // In the Japan setting, a channel whose CHNum differs from its LCN has its
                        // last digit shown after a dot. For example, CHNum 123 becomes "12.3"
                        // followed by the name, and a single-digit CHNum 5 becomes ".5".
                        if (InitWindow.MainPanel.CountryCode == (int)TalviVelUtility.TImportDLL.LANGUAGE_CODE.JP)
                        {
                            if (dInfo[i].CHNum == dInfo[i].LCN)
                            {
                                this.msiChannel[index].Text = dInfo[i].CHNum.ToString() + " " + dInfo[i].CHName;
                            }
                            else
                            {
                                string str = dInfo[i].CHNum.ToString();
                                this.msiChannel[index].Text = str.Substring(0, str.Length - 1) + "." + str.Substring(str.Length - 1, 1) + " " + dInfo[i].CHName;
                            }
                        }
                        else
                        {
                            this.msiChannel[index].Text = dInfo[i].CHNum.ToString() + " " + dInfo[i].CHName;
                        }

                        // Tag holds the dInfo index, not the menu position, because filtered-out
                        // channels are skipped. For example, if channel 0 is filtered out, menu
                        // item 0 carries Tag 1.
                        this.msiChannel[index].Tag = i;

                        if (InitWindow.MainPanel.isOEM)
                        {
                            this.msiChannel[index].BackColor = InitWindow.MainPanel.PopupMenuBackColor;
                            this.msiChannel[index].ForeColor = System.Drawing.Color.Black;
                        }

                        // The guard skips the frequency comparison when no channel is current.
                        // Among listed channels that share the current channel's frequency, only
                        // the current one turns red, and any match shows msiStartMV outside
                        // multi-view mode; this method never hides msiStartMV.
                        if (ChannelNow >= 0)
                        {
                            if (dInfo[i].Frequency == dInfo[ChannelNow].Frequency)
                            {
                                if (i == ChannelNow)
                                    this.msiChannel[index].ForeColor = System.Drawing.Color.Red;

                                if (!isMultiViewMode)
                                {
                                    this.msiStartMV.Visible = true;
                                }
                            }
                        }

                        index++;
                    }
                }
                // Fills the unused tail of the array with hidden items, so the whole array, sized
                // to dInfo.Length, can be added without null entries.
                for (int i = index; i < dInfo.Length; i++)
                {
                    if (this.msiChannel[i] == null)
                    {
                        this.msiChannel[i] = new System.Windows.Forms.ToolStripMenuItem();
                        this.msiChannel[i].Visible = false;
                    }
                }
                this.msiChannelList.DropDownItems.AddRange(this.msiChannel);
            }
            else
            {
                // With no channels the submenu is only hidden; its previous drop-down items are
                // not cleared.
                msiChannelList.Visible = false;
            }
        }
    }
}
