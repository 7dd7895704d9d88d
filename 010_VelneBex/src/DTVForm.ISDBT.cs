/*
 * Keeps the ISDB-T channel table of this tuner form in step with what the stream carries, and
 * holds the ISDB-T menu actions. The audio item steps the tuner's left/right mode, the segment
 * items pick whether the list shows 1-seg or full-segment entries, the subtitle item shows the
 * overlay, and the PID filter method writes a filter mask to the demodulator. StartCheck runs
 * CheckInfoThread on a worker thread. It compares the entries on the watched frequency with the
 * parsed services, then rewrites, deletes or adds entries in dInfo and in Digital.ini. The shared
 * state is dInfo, ChannelNow, bCLFullSegment and the oneseq/fullseq index maps, and changes to the
 * form go through Invoke.
 */
using KW.TVSDK.DigitalTV;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Threading;
using System.Drawing.Imaging;
using TalviVel.GC;
using System.Management;
using Microsoft.Win32;
using ChannelConfig;
using System.Windows.Interop;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows;
using System.Runtime.InteropServices.ComTypes;
using TalviVelUtility;
using Color = System.Drawing.Color;
using SetInifile = TalviVel.SetInifile;

namespace VelneBex
{
    public partial class DTVForm : Form
    {
        /// <summary>
        /// Steps the left/right audio mode one place on from what the tuner reports, then shows the
        /// result in the menu colours and in the status label. It acts on the digitalTV and dInfo
        /// of the form found at DeviceNow[DeviceID].DTVForm[DtunerID], but it sets this form's menu
        /// items and its tmpLRmode and LRModeText fields.
        /// </summary>
        public bool SetLRSAP()
        {
            // When DtunerID is -1 nothing is read or changed, and the method still returns true.
            if (this.DtunerID != -1)
            {
                int ChNow = InitWindow.MainPanel.DeviceNow[(int)this.DeviceID].DTVForm[(int)this.DtunerID].ChannelNow;
                // Needs a digitalTV object and at least one entry in the channel table. Otherwise
                // the mode is left alone and the label is not touched.
                if (InitWindow.MainPanel.DeviceNow[(int)this.DeviceID].DTVForm[(int)this.DtunerID].digitalTV != null && InitWindow.MainPanel.DeviceNow[(int)this.DeviceID].DTVForm[(int)this.DtunerID].dInfo.Length > 0)
                {
                    // The current mode is read into tmpLRmode and then raised by one. A read of 0
                    // becomes 1 (the 主 label, L item red). A read of 1 becomes 2 (the 副 label, R
                    // item red). A read of 2 becomes 3, which the wrap below turns into 0 (主 + 副,
                    // LR item red).
                    InitWindow.MainPanel.DeviceNow[(int)this.DeviceID].DTVForm[(int)this.DtunerID].digitalTV.getLRmode(ref tmpLRmode);
                    tmpLRmode++;
                    if (tmpLRmode == 1)
                    {
                        LRModeText = "   主";
                        msiLRSound.ForeColor = Color.Black;
                        msiLSound.ForeColor = Color.Red;
                        msiRSound.ForeColor = Color.Black;
                    }
                    else if (tmpLRmode == 2)
                    {
                        LRModeText = "   副";
                        msiLRSound.ForeColor = Color.Black;
                        msiLSound.ForeColor = Color.Black;
                        msiRSound.ForeColor = Color.Red;
                    }
                    // Any value past 2 wraps to mode 0, so repeated calls go round the three modes
                    // in the order 1, 2, 0.
                    if (tmpLRmode > 2)
                    {
                        tmpLRmode = 0;
                        LRModeText = "   主 + 副";
                        msiLRSound.ForeColor = Color.Red;
                        msiLSound.ForeColor = Color.Black;
                        msiRSound.ForeColor = Color.Black;
                    }
                    // The stepped value is written back to the tuner, so the next call starts from
                    // whatever the tuner now reports rather than from a count kept here.
                    InitWindow.MainPanel.DeviceNow[(int)this.DeviceID].DTVForm[(int)this.DtunerID].digitalTV.setLRmode(tmpLRmode);
                    // The mode text is added to StatusMessage, so it replaces any earlier mode
                    // text instead of piling up after it.
                    InitWindow.StartForm.lbStatus.Content = StatusMessage + LRModeText;
                }
            }
            // The result is true on every path, including when nothing was changed.
            return true;
        }
        /// <summary>
        /// Starts the channel check on a worker thread, unless InitWindow.isStopCheckISDBTPARSER
        /// says checking is stopped.
        /// </summary>
        public void StartCheck()
        {
            if (!InitWindow.isStopCheckISDBTPARSER)
            {
                if (CheckInfo != null)
                {
                    // A check that is still running is left to finish and no second thread is
                    // started, so two checks never edit dInfo and Digital.ini at the same time
                    // from here.
                    if (!CheckInfo.IsAlive)
                    {
                        CheckInfo = new Thread(CheckInfoThread);
                        CheckInfo.Start();
                    }

                }
                else
                {
                    CheckInfo = new Thread(CheckInfoThread);
                    CheckInfo.Start();
                }
            }
            else
            {
                // With checking stopped, the two check flags are cleared at once, just as they
                // would be after a finished run.
                isCheckChannelInfo = false;
                isRightChannelInfo = false;
            }
        }

        /// <summary>
        /// Pairs the stored entries on the watched frequency with the parsed services, in order. It
        /// rewrites entries whose PIDs or name differ and deletes stored entries that have no
        /// service left. After that it either reloads the table from Digital.ini (after a deletion)
        /// or builds a table one entry longer (when a service has no entry yet). Only the half
        /// chosen by bCLFullSegment runs. Every change to the form goes through Invoke, because
        /// this method runs off the UI thread.
        /// </summary>
        private void CheckInfoThread()
        {
            try
            {
                // The counters one and full hold how many stored entries have been paired with
                // oneSeqInfo and FullSeqInfo. The flags oneseg and FullSeg note that at least one
                // matching entry was seen.
                int one = 0;
                int full = 0;
                bool oneseg = false;
                bool FullSeg = false;
                isChangeChannnelInfo = false;
                // deletenum records the index of the watched entry if that entry is deleted, and
                // stays -1 otherwise. lastDeleted holds the index of the last deleted entry.
                int deletenum = -1;
                int lastDeleted = -1;
                bool isDeleteChannel = false;
                // NowChannel is a working copy of the watched index. It moves as entries before it
                // are removed or added, and it is copied back to ChannelNow only on the deletion
                // path.
                int NowChannel = ChannelNow;
                Thread.Sleep(1000);
                Utility.OutputDebugMessage("Start CheckInfoThread");
                // The frequency test reads dInfo[ChannelNow] on every pass, so the watched entry
                // decides which frequency is being checked.
                for (int i = 0; i < dInfo.Length; i++)
                {
                    #region 單頻添加
                    // In 1-seg mode only entries marked "1-seg" are checked. The full-segment
                    // block below handles "full" entries the same way.
                    if (!bCLFullSegment)
                    {
                        // Pairing is by order only. The k-th "1-seg" entry on the watched
                        // frequency is compared with oneSeqInfo[k], whatever its service ID.
                        if (dInfo[i].Frequency == dInfo[ChannelNow].Frequency && dInfo[i].CHDescript == "1-seg")
                        {
                            oneseg = true;
                            // A parsed service exists for this position. If there is none, the
                            // stored entry is one too many and the deletion branch runs.
                            if (totalOneSeqCount >= one + 1)
                            {
                                // A different video PID, subtitle PID or name overwrites every
                                // field of the entry from the parsed service. The audio slots are
                                // overwritten up to the 10 each entry has.
                                if (oneSeqInfo[one].Video.PID != dInfo[i].VideoPID || oneSeqInfo[one].SubtitlePID != dInfo[i].SubtitlePID || oneSeqInfo[one].CHName != dInfo[i].CHName)
                                {
                                    Utility.OutputDebugMessage("Different OneSeq Video");
                                    dInfo[i].CHName = oneSeqInfo[one].CHName;
                                    dInfo[i].ProviderName = oneSeqInfo[one].ProviderName;
                                    dInfo[i].ServiceID = oneSeqInfo[one].ServiceID;
                                    dInfo[i].PMTPID = oneSeqInfo[one].PMTPID;
                                    dInfo[i].VideoPID = oneSeqInfo[one].Video.PID;
                                    dInfo[i].VideoType = oneSeqInfo[one].Video.Type;
                                    dInfo[i].TeletextPID = oneSeqInfo[one].TeletextPID;
                                    dInfo[i].SubtitlePID = oneSeqInfo[one].SubtitlePID;
                                    // Audio streams beyond the 10 slots each entry's audio arrays
                                    // are given are not stored.
                                    for (int k = 0; k < oneSeqInfo[one].Audio.Count && k < dInfo[i].AudioPID.Length; k++)
                                    {
                                        dInfo[i].AudioPID[k] = oneSeqInfo[one].Audio[k].PID;
                                        dInfo[i].AudioType[k] = oneSeqInfo[one].Audio[k].Type;
                                        dInfo[i].AudioDescript[k] = oneSeqInfo[one].Audio[k].Descript;
                                    }
                                    dInfo[i].TotalAudioCount = Math.Min(oneSeqInfo[one].Audio.Count, dInfo[i].AudioPID.Length);
                                    // The copy in memory is updated even when checking has been
                                    // stopped meanwhile, but it is only written to file and
                                    // flagged as changed while checking is on.
                                    if (!InitWindow.isStopCheckISDBTPARSER)
                                    {
                                        SaveNewInfoToFile(i);
                                        isChangeChannnelInfo = true;
                                    }
                                }
                                else
                                {
                                    // When video, subtitle and name agree, the audio PIDs are
                                    // compared slot by slot. Each slot that differs starts a full
                                    // recopy and save, so an entry with three changed slots is
                                    // saved three times.
                                    for (int k = 0; k < oneSeqInfo[one].Audio.Count && k < dInfo[i].AudioPID.Length; k++)
                                    {
                                        if (oneSeqInfo[one].Audio[k].PID != dInfo[i].AudioPID[k])
                                        {
                                            Utility.OutputDebugMessage("Different OneSeq Audio");
                                            dInfo[i].CHName = oneSeqInfo[one].CHName;
                                            dInfo[i].ProviderName = oneSeqInfo[one].ProviderName;
                                            dInfo[i].ServiceID = oneSeqInfo[one].ServiceID;
                                            dInfo[i].PMTPID = oneSeqInfo[one].PMTPID;
                                            dInfo[i].VideoPID = oneSeqInfo[one].Video.PID;
                                            dInfo[i].VideoType = oneSeqInfo[one].Video.Type;
                                            dInfo[i].TeletextPID = oneSeqInfo[one].TeletextPID;
                                            dInfo[i].SubtitlePID = oneSeqInfo[one].SubtitlePID;
                                            for (int j = 0; j < oneSeqInfo[one].Audio.Count && j < dInfo[i].AudioPID.Length; j++)
                                            {
                                                dInfo[i].AudioPID[j] = oneSeqInfo[one].Audio[j].PID;
                                                dInfo[i].AudioType[j] = oneSeqInfo[one].Audio[j].Type;
                                                dInfo[i].AudioDescript[j] = oneSeqInfo[one].Audio[j].Descript;
                                            }
                                            dInfo[i].TotalAudioCount = Math.Min(oneSeqInfo[one].Audio.Count, dInfo[i].AudioPID.Length);
                                            if (!InitWindow.isStopCheckISDBTPARSER)
                                            {
                                                SaveNewInfoToFile(i);
                                                isChangeChannnelInfo = true;
                                            }
                                        }
                                    }
                                }
                                // The counter one rises only for paired entries. When the deletion
                                // branch runs, one is therefore at least totalOneSeqCount, which
                                // is at least 1, so one - 1 always names the last paired service.
                                one++;
                            }
                            else if (totalOneSeqCount > 0)
                            {
                                // The stored entry has no parsed service. If totalOneSeqCount is 0
                                // (nothing parsed), nothing is deleted.
                                Utility.OutputDebugMessage("Delete OneSeq Channel");
                                #region 資料擦洗
                                if (File.Exists(InitWindow.SettingFolder + "\\ChannelTable\\Digital.ini"))
                                {
                                    SetInifile tmpInifile = new SetInifile(InitWindow.SettingFolder + "\\ChannelTable\\Digital.ini");
                                    // The entry at index 0 is never deleted here, because the step
                                    // below edits the entry before it.
                                    if (i > 0 && (!InitWindow.isStopCheckISDBTPARSER))
                                    {
                                        // A CHNum with more digits than its LCN carries a
                                        // sub-channel digit. That digit is stepped back by one,
                                        // and dropped if it would become 0. With LCN 16: CHNum 162
                                        // becomes 161, and CHNum 161 becomes 16.
                                        string strCH = dInfo[i - 1].CHNum.ToString();
                                        if (strCH.Length > dInfo[i - 1].LCN.ToString().Length)
                                        {
                                            int CH0 = Convert.ToInt32(strCH.Substring(strCH.Length - 1, 1)) - 1;
                                            if (CH0 == 0)
                                            {
                                                dInfo[i - 1].CHNum = Convert.ToInt32(strCH.Substring(0, (strCH.Length - 1)));
                                            }
                                            else
                                            {
                                                dInfo[i - 1].CHNum = Convert.ToInt32(strCH.Substring(0, (strCH.Length - 1)) + CH0);
                                            }
                                            // The sub-channel number of the last paired service
                                            // follows the renumbered entry.
                                            oneseqSubChannel[one - 1] = dInfo[i - 1].CHNum;
                                            // The section of Digital.ini named by index i is
                                            // removed and the file is written at once. dInfo
                                            // itself keeps the entry until the table is reloaded
                                            // after the loop.
                                            tmpInifile.DelSection(i.ToString());
                                            tmpInifile.UpdateFile();
                                            // A neighbour deleted on the step before stays deleted.
                                            if (lastDeleted != i - 1)
                                                SaveNewInfoToFile(i - 1);
                                            lastDeleted = i;
                                            // When the watched entry goes, NowChannel moves to the
                                            // entry before it, and deletenum makes the code after
                                            // the loop switch by channel-up instead of retuning.
                                            if (i == ChannelNow)
                                            {
                                                deletenum = i;
                                                NowChannel--;
                                            }
                                            // A deleted entry that comes before the watched one
                                            // moves the watched index down by one. With ChannelNow
                                            // 5 and entry 3 deleted, NowChannel becomes 4.
                                            if (NowChannel>i)
                                            {
                                                NowChannel--;
                                            }
                                            // Recording a deletion makes the code after the loop
                                            // reload the table from file, instead of keeping the
                                            // changed array.
                                            isDeleteChannel = true;
                                            isChangeChannnelInfo = true;
                                        }
                                    }
                                    // The ini object is disposed whether or not anything was
                                    // deleted from it.
                                    tmpInifile.Dispose();
                                }
                                #endregion 資料擦洗

                            }
                        }
                    #endregion 單頻添加
                    }
                    #region 全頻添加
                    // The same checks as the 1-seg block, for entries marked "full" paired with
                    // FullSeqInfo and counted by full.
                    if (bCLFullSegment)
                    {
                        // Pairing is by order again: the k-th "full" entry on the watched
                        // frequency is compared with FullSeqInfo[k].
                        if (dInfo[i].Frequency == dInfo[ChannelNow].Frequency && dInfo[i].CHDescript == "full")
                        {
                            FullSeg = true;
                            if (totalFullSeqCount >= full + 1)
                            {
                                // A different video PID, subtitle PID or name overwrites the whole
                                // entry from the parsed full-segment service.
                                if (FullSeqInfo[full].Video.PID != dInfo[i].VideoPID || FullSeqInfo[full].SubtitlePID != dInfo[i].SubtitlePID || FullSeqInfo[full].CHName != dInfo[i].CHName)
                                {
                                    Utility.OutputDebugMessage("Different FullSeq Video");
                                    dInfo[i].CHName = FullSeqInfo[full].CHName;
                                    dInfo[i].ProviderName = FullSeqInfo[full].ProviderName;
                                    dInfo[i].ServiceID = FullSeqInfo[full].ServiceID;
                                    dInfo[i].PMTPID = FullSeqInfo[full].PMTPID;
                                    dInfo[i].VideoPID = FullSeqInfo[full].Video.PID;
                                    dInfo[i].VideoType = FullSeqInfo[full].Video.Type;
                                    dInfo[i].TeletextPID = FullSeqInfo[full].TeletextPID;
                                    dInfo[i].SubtitlePID = FullSeqInfo[full].SubtitlePID;
                                    for (int k = 0; k < FullSeqInfo[full].Audio.Count && k < dInfo[i].AudioPID.Length; k++)
                                    {
                                        dInfo[i].AudioPID[k] = FullSeqInfo[full].Audio[k].PID;
                                        dInfo[i].AudioType[k] = FullSeqInfo[full].Audio[k].Type;
                                        dInfo[i].AudioDescript[k] = FullSeqInfo[full].Audio[k].Descript;
                                    }
                                    dInfo[i].TotalAudioCount = Math.Min(FullSeqInfo[full].Audio.Count, dInfo[i].AudioPID.Length);
                                    if (!InitWindow.isStopCheckISDBTPARSER)
                                    {
                                        SaveNewInfoToFile(i);
                                        isChangeChannnelInfo = true;
                                    }
                                }
                                else
                                {
                                    // With video, subtitle and name equal, each differing audio
                                    // slot leads to its own recopy and save of the entry.
                                    for (int k = 0; k < FullSeqInfo[full].Audio.Count && k < dInfo[i].AudioPID.Length; k++)
                                    {
                                        if (FullSeqInfo[full].Audio[k].PID != dInfo[i].AudioPID[k])
                                        {
                                            Utility.OutputDebugMessage("Different FullSeq Audio");
                                            dInfo[i].CHName = FullSeqInfo[full].CHName;
                                            dInfo[i].ProviderName = FullSeqInfo[full].ProviderName;
                                            dInfo[i].ServiceID = FullSeqInfo[full].ServiceID;
                                            dInfo[i].PMTPID = FullSeqInfo[full].PMTPID;
                                            dInfo[i].VideoPID = FullSeqInfo[full].Video.PID;
                                            dInfo[i].VideoType = FullSeqInfo[full].Video.Type;
                                            dInfo[i].TeletextPID = FullSeqInfo[full].TeletextPID;
                                            dInfo[i].SubtitlePID = FullSeqInfo[full].SubtitlePID;
                                            for (int j = 0; j < FullSeqInfo[full].Audio.Count && j < dInfo[i].AudioPID.Length; j++)
                                            {
                                                dInfo[i].AudioPID[j] = FullSeqInfo[full].Audio[j].PID;
                                                dInfo[i].AudioType[j] = FullSeqInfo[full].Audio[j].Type;
                                                dInfo[i].AudioDescript[j] = FullSeqInfo[full].Audio[j].Descript;
                                            }
                                            dInfo[i].TotalAudioCount = Math.Min(FullSeqInfo[full].Audio.Count, dInfo[i].AudioPID.Length);
                                            if (!InitWindow.isStopCheckISDBTPARSER)
                                            {
                                                SaveNewInfoToFile(i);
                                                isChangeChannnelInfo = true;
                                            }
                                        }
                                    }
                                }
                                // The counter full rises only for paired entries, so in the
                                // deletion branch full - 1 is at least 0 and names the last paired
                                // service.
                                full++;
                            }
                            else if (totalFullSeqCount > 0)
                            {
                                // The stored full-segment entry has no parsed service, so it is
                                // removed from Digital.ini. The entry before it has its
                                // sub-channel digit stepped back as in the 1-seg block.
                                Utility.OutputDebugMessage("Delete FullSeq Channel");
                                #region 資料擦洗
                                if (File.Exists(InitWindow.SettingFolder + "\\ChannelTable\\Digital.ini"))
                                {
                                    SetInifile tmpInifile = new SetInifile(InitWindow.SettingFolder + "\\ChannelTable\\Digital.ini");
                                    // Index 0 is skipped because the entry before it is read and
                                    // renumbered.
                                    if (i > 0 && (!InitWindow.isStopCheckISDBTPARSER))
                                    {
                                        string strCH = dInfo[i - 1].CHNum.ToString();
                                        if (strCH.Length > dInfo[i - 1].LCN.ToString().Length)
                                        {
                                            int CH0 = Convert.ToInt32(strCH.Substring(strCH.Length - 1, 1)) - 1;
                                            if (CH0 == 0)
                                            {
                                                dInfo[i - 1].CHNum = Convert.ToInt32(strCH.Substring(0, (strCH.Length - 1)));
                                            }
                                            else
                                            {
                                                dInfo[i - 1].CHNum = Convert.ToInt32(strCH.Substring(0, (strCH.Length - 1)) + CH0);
                                            }
                                            // The sub-channel number of the last paired
                                            // full-segment service follows the renumbered entry.
                                            fullseqSubChannel[full - 1] = dInfo[i - 1].CHNum;
                                            tmpInifile.DelSection(i.ToString());
                                            tmpInifile.UpdateFile();
                                            // A neighbour deleted on the step before stays deleted.
                                            if (lastDeleted != i - 1)
                                                SaveNewInfoToFile(i - 1);
                                            lastDeleted = i;
                                            // The watched index is moved the same way as in the
                                            // 1-seg deletion, so after a reload it still points at
                                            // the same entry or at the one before a deleted
                                            // watched entry.
                                            if (i == ChannelNow)
                                            {
                                                deletenum = i;
                                                NowChannel--;
                                            }
                                            if (NowChannel>i)
                                            {
                                                NowChannel--;
                                            }
                                            isDeleteChannel = true;
                                            isChangeChannnelInfo = true;
                                        }
                                    }
                                    tmpInifile.Dispose();
                                }
                                #endregion 資料擦洗

                            }
                        }
                    }
                    #endregion 全頻添加
                }
                // The follow-up runs only when the loop changed something and checking is still
                // on. The retune, the reload and the list rebuild all happen from here.
                if (isChangeChannnelInfo && (!InitWindow.isStopCheckISDBTPARSER))
                {
                    // This code runs on the worker thread, so the retune goes through Invoke. If
                    // the watched channel was deleted, the move to the next channel waits for the
                    // reloaded table below; otherwise retune the same index to pick up the new PIDs.
                    if (deletenum != ChannelNow)
                        this.Invoke(new Action(delegate
                        {
                            SwitchChannel(ChannelNow);
                        }
                        ));

                    // After a deletion the table is rebuilt from Digital.ini, which now lacks the
                    // deleted sections, instead of being patched in memory.
                    if (isDeleteChannel)
                    {
                        this.Invoke(new Action(delegate
                        {
                            // The signal timer is stopped on the UI thread before dInfo is
                            // replaced.
                            Signaltimer.Enabled = false;
                        }
                        ));
                        #region Set Channel List
                        // The new size comes from the entries left in Digital.ini, so the new
                        // array matches what getRecordbyFilename will load.
                        int chDCountnew = ChannelConfig.getTotalChannelCount(InitWindow.SettingFolder, "\\ChannelTable\\Digital.ini");
                        // ChannelNow takes the index that was moved during the deletions, so it
                        // points into the reloaded table.
                        ChannelNow = NowChannel;
                        dInfo = null;
                        fullseq = null;
                        oneseq = null;
                        oneseqSubChannel = null;
                        fullseqSubChannel = null;
                        // All the tables are allocated again at the new size, and each entry gets
                        // 10 audio slots before the load fills them.
                        dInfo = new DVBTCHInfo[chDCountnew];
                        fullseq = new int[chDCountnew];
                        oneseq = new int[chDCountnew];
                        oneseqSubChannel = new int[chDCountnew];
                        fullseqSubChannel = new int[chDCountnew];
                        for (int i = 0; i < chDCountnew; i++)
                        {
                            dInfo[i].AudioPID = new long[10];
                            dInfo[i].AudioDescript = new string[10];
                            dInfo[i].AudioType = new int[10];
                        }
                        this.Invoke(new Action(delegate
                   {
                       // This reloads the table from Digital.ini on the UI thread into the
                       // new dInfo.
                       ChannelConfig.getRecordbyFilename(InitWindow.SettingFolder, "\\ChannelTable\\Digital.ini", ref dInfo);
                   }
                   ));
                        // The segment index maps and the list are rebuilt for the new table, as
                        // after an added channel.
                        int on = 0;
                        int full0 = 0;
                        // Each map lists table indices of one kind in table order. For a table
                        // [full, 1-seg, full], fullseq starts 0, 2 and oneseq starts 1, and the
                        // SubChannel arrays hold the matching CHNum values.
                        for (int i = 0; i < chDCountnew; i++)
                        {
                            if (dInfo[i].CHDescript == "1-seg")
                            {
                                oneseq[on] = i;
                                oneseqSubChannel[on] = dInfo[i].CHNum;
                                on++;
                            }
                            else if (dInfo[i].CHDescript == "full")
                            {
                                fullseq[full0] = i;
                                fullseqSubChannel[full0] = dInfo[i].CHNum;
                                full0++;
                            }
                        }
                        // The visible channel list is built again from the reloaded table on the
                        // UI thread.
                        this.Invoke(new Action(SetChannelList));
                        // NowChannel is on the entry before the deleted watched one, so channel
                        // up from it lands on the entry after it in the new table.
                        if (deletenum != -1)
                            this.Invoke(new Action(ChannelUp));
                        #endregion Set Channel List
                    }
                }
                // Adding a full-segment entry. Only one new entry is made per run, from
                // FullSeqInfo[full], the first parsed service that had no stored entry.
                if (bCLFullSegment)
                {
                    // An entry is added only if at least one "full" entry was found on the watched
                    // frequency, and the parser reports more services than were paired. The extra
                    // service's video PID must also differ from that of the first service. With 2
                    // stored entries paired (full = 2) and 3 parsed, FullSeqInfo[2] is added if
                    // its video PID is not FullSeqInfo[0]'s.
                    if (FullSeg && (!InitWindow.isStopCheckISDBTPARSER) && totalFullSeqCount >= full + 1 && FullSeqInfo[0].Video.PID != FullSeqInfo[full].Video.PID)
                    {
                        Utility.OutputDebugMessage("Add FullSeq Channel");
                        #region 添加全頻
                        // Without an existing Digital.ini, nothing is added.
                        if (File.Exists(InitWindow.SettingFolder + "\\ChannelTable\\Digital.ini"))
                        {
                            DVBTCHInfo tmpscanInfo = new DVBTCHInfo();
                            // The new table is one entry longer than dInfo, and the index maps are
                            // set to that size before they are rebuilt.
                            int totalscancCHD = dInfo.Length + 1;
                            int total = 0;
                            fullseq = null;
                            oneseq = null;
                            oneseqSubChannel = null;
                            fullseqSubChannel = null;
                            DVBTCHInfo[] tmpchDCountInfonew = new DVBTCHInfo[totalscancCHD];
                            fullseq = new int[totalscancCHD];
                            oneseq = new int[totalscancCHD];
                            oneseqSubChannel = new int[totalscancCHD];
                            fullseqSubChannel = new int[totalscancCHD];
                            for (int i = 0; i < totalscancCHD; i++)
                            {
                                tmpchDCountInfonew[i].AudioPID = new long[10];
                                tmpchDCountInfonew[i].AudioDescript = new string[10];
                                tmpchDCountInfonew[i].AudioType = new int[10];
                            }
                            tmpscanInfo.AudioPID = new long[10];
                            tmpscanInfo.AudioDescript = new string[10];
                            tmpscanInfo.AudioType = new int[10];
                            for (int i = 0; i < dInfo.Length; i++)
                            {
                                // Entries on other frequencies, and 1-seg entries, are copied
                                // across unchanged except for IndexNum, which is set again to the
                                // entry's new position.
                                if (dInfo[i].Frequency != dInfo[ChannelNow].Frequency || dInfo[i].CHDescript == "1-seg")
                                {
                                    tmpchDCountInfonew[total] = dInfo[i];
                                    tmpchDCountInfonew[total].IndexNum = total;
                                    total++;
                                }
                                else
                                {
                                    // A full entry on the watched frequency is copied, and the new
                                    // entry is put straight after the last one in that run of
                                    // entries.
                                    tmpchDCountInfonew[total] = dInfo[i];
                                    tmpchDCountInfonew[total].IndexNum = total;
                                    total++;
                                    // When the full entry is last in the table, the new entry goes
                                    // at the very end.
                                    if (dInfo.Length == i + 1)//目前頻道-is last one
                                    {
                                        tmpchDCountInfonew[total].IndexNum = total;
                                        // A watched entry that lies just past the insertion point
                                        // moves one place later, so NowChannel is raised to follow
                                        // it.
                                        if (ChannelNow == i + 1)
                                        {
                                            NowChannel++;
                                        }
                                        // The two entries are told apart by a suffix digit. The
                                        // existing one gets 1 and the new one gets 2, so CHNum 16
                                        // becomes 161 and the new entry is 162.
                                        string ch = tmpchDCountInfonew[total - 1].CHNum.ToString();
                                        tmpchDCountInfonew[total - 1].CHNum = System.Convert.ToInt32(ch + "1");
                                        tmpchDCountInfonew[total].CHNum = System.Convert.ToInt32(ch + "2");
                                        // The new entry takes the bandwidth and frequency of its
                                        // neighbour. Everything else, up to 10 audio streams,
                                        // comes from the parsed service.
                                        tmpchDCountInfonew[total].Bandwidth = tmpchDCountInfonew[total - 1].Bandwidth;
                                        tmpchDCountInfonew[total].Frequency = tmpchDCountInfonew[total - 1].Frequency;
                                        tmpchDCountInfonew[total].CHDescript = "full";
                                        tmpchDCountInfonew[total].CHName = FullSeqInfo[full].CHName;
                                        tmpchDCountInfonew[total].ProviderName = FullSeqInfo[full].ProviderName;
                                        tmpchDCountInfonew[total].ServiceID = FullSeqInfo[full].ServiceID;
                                        tmpchDCountInfonew[total].PMTPID = FullSeqInfo[full].PMTPID;
                                        tmpchDCountInfonew[total].VideoPID = FullSeqInfo[full].Video.PID;
                                        tmpchDCountInfonew[total].VideoType = FullSeqInfo[full].Video.Type;
                                        tmpchDCountInfonew[total].TeletextPID = FullSeqInfo[full].TeletextPID;
                                        tmpchDCountInfonew[total].SubtitlePID = FullSeqInfo[full].SubtitlePID;
                                        for (int j = 0; j < FullSeqInfo[full].Audio.Count && j < tmpchDCountInfonew[total].AudioPID.Length; j++)
                                        {
                                            tmpchDCountInfonew[total].AudioPID[j] = FullSeqInfo[full].Audio[j].PID;
                                            tmpchDCountInfonew[total].AudioType[j] = FullSeqInfo[full].Audio[j].Type;
                                            tmpchDCountInfonew[total].AudioDescript[j] = FullSeqInfo[full].Audio[j].Descript;
                                        }
                                        tmpchDCountInfonew[total].TotalAudioCount = Math.Min(FullSeqInfo[full].Audio.Count, tmpchDCountInfonew[total].AudioPID.Length);
                                        total++;
                                    }
                                    else if (dInfo[i + 1].Frequency != dInfo[ChannelNow].Frequency || dInfo[i + 1].CHDescript == "1-seg")
                                    {
                                        // This entry ends the run of full entries on the watched
                                        // frequency, because the next entry is on another
                                        // frequency or is 1-seg, so the new entry goes here.
                                        tmpchDCountInfonew[total].IndexNum = total;
                                        if (ChannelNow == i + 1)
                                        {
                                            NowChannel++;
                                        }
                                        // The new number is built from the neighbour's CHNum
                                        // before the neighbour gets its suffix. In the other
                                        // order, 16 would give 161 and then 1612.
                                        tmpchDCountInfonew[total].CHNum = System.Convert.ToInt32(tmpchDCountInfonew[total - 1].CHNum.ToString() + "2");
                                        tmpchDCountInfonew[total - 1].CHNum = System.Convert.ToInt32(tmpchDCountInfonew[total - 1].CHNum.ToString() + "1");
                                        tmpchDCountInfonew[total].Bandwidth = tmpchDCountInfonew[total - 1].Bandwidth;
                                        tmpchDCountInfonew[total].Frequency = tmpchDCountInfonew[total - 1].Frequency;
                                        tmpchDCountInfonew[total].CHDescript = "full";
                                        tmpchDCountInfonew[total].CHName = FullSeqInfo[full].CHName;
                                        tmpchDCountInfonew[total].ProviderName = FullSeqInfo[full].ProviderName;
                                        tmpchDCountInfonew[total].ServiceID = FullSeqInfo[full].ServiceID;
                                        tmpchDCountInfonew[total].PMTPID = FullSeqInfo[full].PMTPID;
                                        tmpchDCountInfonew[total].VideoPID = FullSeqInfo[full].Video.PID;
                                        tmpchDCountInfonew[total].VideoType = FullSeqInfo[full].Video.Type;
                                        tmpchDCountInfonew[total].TeletextPID = FullSeqInfo[full].TeletextPID;
                                        tmpchDCountInfonew[total].SubtitlePID = FullSeqInfo[full].SubtitlePID;
                                        for (int j = 0; j < FullSeqInfo[full].Audio.Count && j < tmpchDCountInfonew[total].AudioPID.Length; j++)
                                        {
                                            tmpchDCountInfonew[total].AudioPID[j] = FullSeqInfo[full].Audio[j].PID;
                                            tmpchDCountInfonew[total].AudioType[j] = FullSeqInfo[full].Audio[j].Type;
                                            tmpchDCountInfonew[total].AudioDescript[j] = FullSeqInfo[full].Audio[j].Descript;
                                        }
                                        tmpchDCountInfonew[total].TotalAudioCount = Math.Min(FullSeqInfo[full].Audio.Count, tmpchDCountInfonew[total].AudioPID.Length);
                                        total++;
                                    }

                                }
                            }
                            // The new table replaces the old one only while checking is still on.
                            if (!InitWindow.isStopCheckISDBTPARSER)
                            {
                                this.Invoke(new Action(delegate
                                {
                                    Signaltimer.Enabled = false;
                                }
                                ));
                                // The loop below leaves dInfo referring to tmpchDCountInfonew, so
                                // the freshly allocated array is replaced by the built table.
                                dInfo = null;
                                dInfo = new DVBTCHInfo[totalscancCHD];
                                for (int i = 0; i < totalscancCHD; i++)
                                {
                                    dInfo[i].AudioPID = new long[10];
                                    dInfo[i].AudioDescript = new string[10];
                                    dInfo[i].AudioType = new int[10];
                                }
                                for (int i = 0; i < totalscancCHD; i++)
                                {
                                    dInfo = tmpchDCountInfonew;
                                }

                                // The maps are rebuilt from the new table the same way as after a
                                // deletion.
                                int on = 0;
                                int full0 = 0;
                                for (int i = 0; i < totalscancCHD; i++)
                                {
                                    if (dInfo[i].CHDescript == "1-seg")
                                    {
                                        oneseq[on] = i;
                                        oneseqSubChannel[on] = dInfo[i].CHNum;
                                        on++;
                                    }
                                    else if (dInfo[i].CHDescript == "full")
                                    {
                                        fullseq[full0] = i;
                                        fullseqSubChannel[full0] = dInfo[i].CHNum;
                                        full0++;
                                    }
                                }
                                // Digital.ini is deleted before SaveAllSettingToFile is called, so
                                // whatever that method writes starts without the old file.
                                File.Delete(InitWindow.SettingFolder + "\\ChannelTable\\Digital.ini");
                                SaveAllSettingToFile();
                                isChangeChannnelInfo = true;
                                // The channel list is built again on the UI thread so that it
                                // shows the added entry.
                                this.Invoke(new Action(SetChannelList));
                            }
                            tmpchDCountInfonew = null;
                        }
                        #endregion 添加全頻

                    }
                }
                // Adding a 1-seg entry, which mirrors the full-segment case with oneSeqInfo[one]
                // and the "1-seg" mark.
                if (!bCLFullSegment)
                {
                    // An entry is added only if a 1-seg entry was seen on the watched frequency,
                    // and more 1-seg services were parsed than paired. The extra service's video
                    // PID must also differ from that of oneSeqInfo[0].
                    if (oneseg && (!InitWindow.isStopCheckISDBTPARSER) && totalOneSeqCount >= one + 1 && oneSeqInfo[0].Video.PID != oneSeqInfo[one].Video.PID)
                    {
                        Utility.OutputDebugMessage("Add OneSeq Channel");
                        #region 添加單頻
                        if (File.Exists(InitWindow.SettingFolder + "\\ChannelTable\\Digital.ini"))
                        {
                            DVBTCHInfo tmpscanInfo = new DVBTCHInfo();
                            int totalscancCHD = dInfo.Length + 1;
                            int total = 0;
                            fullseq = null;
                            oneseq = null;
                            oneseqSubChannel = null;
                            fullseqSubChannel = null;
                            DVBTCHInfo[] tmpchDCountInfonew = new DVBTCHInfo[totalscancCHD];
                            fullseq = new int[totalscancCHD];
                            oneseq = new int[totalscancCHD];
                            oneseqSubChannel = new int[totalscancCHD];
                            fullseqSubChannel = new int[totalscancCHD];
                            for (int i = 0; i < totalscancCHD; i++)
                            {
                                tmpchDCountInfonew[i].AudioPID = new long[10];
                                tmpchDCountInfonew[i].AudioDescript = new string[10];
                                tmpchDCountInfonew[i].AudioType = new int[10];
                            }
                            tmpscanInfo.AudioPID = new long[10];
                            tmpscanInfo.AudioDescript = new string[10];
                            tmpscanInfo.AudioType = new int[10];
                            for (int i = 0; i < dInfo.Length; i++)
                            {
                                // Entries on other frequencies, and full entries, are copied
                                // unchanged apart from IndexNum.
                                if (dInfo[i].Frequency != dInfo[ChannelNow].Frequency || dInfo[i].CHDescript == "full")
                                {
                                    tmpchDCountInfonew[total] = dInfo[i];
                                    tmpchDCountInfonew[total].IndexNum = total;
                                    total++;
                                }
                                else
                                {
                                    tmpchDCountInfonew[total] = dInfo[i];
                                    tmpchDCountInfonew[total].IndexNum = total;
                                    total++;
                                    // At the end of the table the new 1-seg entry is added last,
                                    // with suffix digits 1 and 2 as in the full-segment case.
                                    if (dInfo.Length == i + 1)//目前頻道-is last one
                                    {
                                        tmpchDCountInfonew[total].IndexNum = total;
                                        if (ChannelNow == i + 1)
                                        {
                                            NowChannel++;
                                        }
                                        string ch = tmpchDCountInfonew[total - 1].CHNum.ToString();
                                        tmpchDCountInfonew[total - 1].CHNum = System.Convert.ToInt32(ch + "1");
                                        tmpchDCountInfonew[total].CHNum = System.Convert.ToInt32(ch + "2");
                                        tmpchDCountInfonew[total].Bandwidth = tmpchDCountInfonew[total - 1].Bandwidth;
                                        tmpchDCountInfonew[total].Frequency = tmpchDCountInfonew[total - 1].Frequency;
                                        tmpchDCountInfonew[total].CHDescript = "1-seg";
                                        tmpchDCountInfonew[total].CHName = oneSeqInfo[one].CHName;
                                        tmpchDCountInfonew[total].ProviderName = oneSeqInfo[one].ProviderName;
                                        tmpchDCountInfonew[total].ServiceID = oneSeqInfo[one].ServiceID;
                                        tmpchDCountInfonew[total].PMTPID = oneSeqInfo[one].PMTPID;
                                        tmpchDCountInfonew[total].VideoPID = oneSeqInfo[one].Video.PID;
                                        tmpchDCountInfonew[total].VideoType = oneSeqInfo[one].Video.Type;
                                        tmpchDCountInfonew[total].TeletextPID = oneSeqInfo[one].TeletextPID;
                                        tmpchDCountInfonew[total].SubtitlePID = oneSeqInfo[one].SubtitlePID;
                                        for (int j = 0; j < oneSeqInfo[one].Audio.Count && j < tmpchDCountInfonew[total].AudioPID.Length; j++)
                                        {
                                            tmpchDCountInfonew[total].AudioPID[j] = oneSeqInfo[one].Audio[j].PID;
                                            tmpchDCountInfonew[total].AudioType[j] = oneSeqInfo[one].Audio[j].Type;
                                            tmpchDCountInfonew[total].AudioDescript[j] = oneSeqInfo[one].Audio[j].Descript;
                                        }
                                        tmpchDCountInfonew[total].TotalAudioCount = Math.Min(oneSeqInfo[one].Audio.Count, tmpchDCountInfonew[total].AudioPID.Length);
                                        total++;
                                    }
                                    else if (dInfo[i + 1].Frequency != dInfo[ChannelNow].Frequency)
                                    {
                                        // Here only a change of frequency ends the run, whereas
                                        // the full-segment case also ends it at a 1-seg entry. A
                                        // full entry that follows on the same frequency therefore
                                        // does not get the new entry put before it.
                                        tmpchDCountInfonew[total].IndexNum = total;
                                        if (ChannelNow == i + 1)
                                        {
                                            NowChannel++;
                                        }
                                        // As above, the new number is built from the unsuffixed
                                        // neighbour before the neighbour gets its 1.
                                        tmpchDCountInfonew[total].CHNum = System.Convert.ToInt32(tmpchDCountInfonew[total - 1].CHNum.ToString() + "2");
                                        tmpchDCountInfonew[total - 1].CHNum = System.Convert.ToInt32(tmpchDCountInfonew[total - 1].CHNum.ToString() + "1");
                                        tmpchDCountInfonew[total].Bandwidth = tmpchDCountInfonew[total - 1].Bandwidth;
                                        tmpchDCountInfonew[total].Frequency = tmpchDCountInfonew[total - 1].Frequency;
                                        tmpchDCountInfonew[total].CHDescript = "1-seg";
                                        tmpchDCountInfonew[total].CHName = oneSeqInfo[one].CHName;
                                        tmpchDCountInfonew[total].ProviderName = oneSeqInfo[one].ProviderName;
                                        tmpchDCountInfonew[total].ServiceID = oneSeqInfo[one].ServiceID;
                                        tmpchDCountInfonew[total].PMTPID = oneSeqInfo[one].PMTPID;
                                        tmpchDCountInfonew[total].VideoPID = oneSeqInfo[one].Video.PID;
                                        tmpchDCountInfonew[total].VideoType = oneSeqInfo[one].Video.Type;
                                        tmpchDCountInfonew[total].TeletextPID = oneSeqInfo[one].TeletextPID;
                                        tmpchDCountInfonew[total].SubtitlePID = oneSeqInfo[one].SubtitlePID;
                                        for (int j = 0; j < oneSeqInfo[one].Audio.Count && j < tmpchDCountInfonew[total].AudioPID.Length; j++)
                                        {
                                            tmpchDCountInfonew[total].AudioPID[j] = oneSeqInfo[one].Audio[j].PID;
                                            tmpchDCountInfonew[total].AudioType[j] = oneSeqInfo[one].Audio[j].Type;
                                            tmpchDCountInfonew[total].AudioDescript[j] = oneSeqInfo[one].Audio[j].Descript;
                                        }
                                        tmpchDCountInfonew[total].TotalAudioCount = Math.Min(oneSeqInfo[one].Audio.Count, tmpchDCountInfonew[total].AudioPID.Length);
                                        total++;
                                    }

                                }
                            }
                            if (!InitWindow.isStopCheckISDBTPARSER)
                            {
                                this.Invoke(new Action(delegate
                                {
                                    Signaltimer.Enabled = false;
                                }
                                ));
                                dInfo = null;
                                dInfo = new DVBTCHInfo[totalscancCHD];
                                for (int i = 0; i < totalscancCHD; i++)
                                {
                                    dInfo[i].AudioPID = new long[10];
                                    dInfo[i].AudioDescript = new string[10];
                                    dInfo[i].AudioType = new int[10];
                                }
                                for (int i = 0; i < totalscancCHD; i++)
                                {
                                    dInfo = tmpchDCountInfonew;
                                }

                                int on = 0;
                                int full0 = 0;
                                for (int i = 0; i < totalscancCHD; i++)
                                {
                                    if (dInfo[i].CHDescript == "1-seg")
                                    {
                                        oneseq[on] = i;
                                        oneseqSubChannel[on] = dInfo[i].CHNum;
                                        on++;
                                    }
                                    else if (dInfo[i].CHDescript == "full")
                                    {
                                        fullseq[full0] = i;
                                        fullseqSubChannel[full0] = dInfo[i].CHNum;
                                        full0++;
                                    }
                                }
                                // As in the full-segment case, the file is removed before
                                // SaveAllSettingToFile.
                                File.Delete(InitWindow.SettingFolder + "\\ChannelTable\\Digital.ini");
                                SaveAllSettingToFile();
                                isChangeChannnelInfo = true;

                                this.Invoke(new Action(SetChannelList));
                            }
                            tmpchDCountInfonew = null;
                        }
                        #endregion 添加單頻

                    }
                }
                // A normal end clears all three flags, so a later StartCheck can begin a fresh
                // run.
                Utility.OutputDebugMessage("End CheckInfoThread");
                isCheckChannelInfo = false;
                isRightChannelInfo = false;
                isChangeChannnelInfo = false;
            }
            catch
            {
                // Any exception thrown during the run, including from Invoke, ends it quietly with
                // the same three flags cleared. Changes already written to Digital.ini stay.
                isCheckChannelInfo = false;
                isRightChannelInfo = false;
                isChangeChannnelInfo = false;
            }
        }




        /// <summary>
        /// Switches the channel list between full-segment and 1-seg entries. It marks the chosen
        /// menu item red, stores the choice, and builds the list again.
        /// </summary>
        public void Segmantchange(bool fullseg)
        {
            if (fullseg)
            {
                msiFullSegment.ForeColor = Color.Red;
                msiOneSegment.ForeColor = Color.Black;
                bCLFullSegment = true;
                // The key under HKEY_CURRENT_USER is opened for writing and is not created if it
                // is missing, so in that case the choice holds only for this session. SetValue
                // with a bool stores its text, True or False, as a string value.
                RegistryKey rk = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                if (rk != null)
                {
                    rk.SetValue("FullSegment", true);
                }
                // The list is built after bCLFullSegment is set, because that flag decides which
                // entries the list shows and which half of the next check runs.
                SetChannelList();
            }
            else
            {
                msiFullSegment.ForeColor = Color.Black;
                msiOneSegment.ForeColor = Color.Red;
                bCLFullSegment = false;
                RegistryKey rk = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                if (rk != null)
                {
                    rk.SetValue("FullSegment", false);
                }
                SetChannelList();
            }
        }

        /// <summary>
        /// Shows the subtitle overlay: it clears the EPG form's back image, and sets a black
        /// background unless the main panel is transparent.
        /// </summary>
        public void ShowISDBT_SUBTITLE()
        {
            // Disabling tmShowText before enabling it again at the end restarts its interval, so
            // every call gives a full period from now.
            tmShowText.Enabled = false;
            TalviVelUtility.Utility.OutputDebugMessage("Show SUBTITLE");
            EPGForm.imBack.Source = null;
            if (!InitWindow.MainPanel.isTranspatent)
            {
                EPGForm.Background = System.Windows.Media.Brushes.Black;
            }
            // tmHideEPG is stopped, so it does not hide the form while the subtitles are shown.
            tmHideEPG.Enabled = false;
            tmShowText.Enabled = true;
        }
        /// <summary>
        /// Writes 0x80 to demodulator register 0x0061, then writes to the four registers after it a
        /// bit mask with the lowest PidNum bits set. Sensible values of PidNum run from 0 to 32.
        /// </summary>
        public int SetPidFilterControlValue(int PidNum)
        {
            byte DeviceMode = 0;
            ushort RegAddr = 0x0061;//PID Filter control  接著  byte pidFilterValue[4];
            int Len = 1;
            byte[] pid = new byte[4];
            Len = 1;
            // The single control byte is sent first with Len 1, and the same buffer is then reused
            // for the mask.
            pid[0] = 0x80;
            Utility.RTK_Demod_Byte_Write(DeviceMode, RegAddr, Len, pid);

            Len = PidNum;
            // Whole bytes below PidNum / 8 are set to 0xff and the rest are cleared.
            for (int i = 0; i < 4; i++)
            {
                if (i < Len / 8)
                {
                    pid[i] = 0xff;
                }
                else
                {
                    pid[i] = 0x00;
                }
            }
            // The partial byte keeps the lowest PidNum % 8 bits. With PidNum 10, pid[0] is 0xff
            // and pid[1] is 0xff >> 6 = 0x03, giving ff 03 00 00. With PidNum 16, pid[2] is 0xff
            // >> 8 = 0. PidNum 32 skips this step, which also keeps pid[4] from being indexed.
            if (Len < 32)
            {
                int yy = 0xff;
                pid[Len / 8] = System.Convert.ToByte(yy = yy >> (8 - (Len % 8)));
            }
            Len = 4;
            // The four mask bytes start at the register after 0x0061.
            Utility.RTK_Demod_Byte_Write(DeviceMode, (ushort)(System.Convert.ToInt16(RegAddr) + 1), Len, pid);
            // The result is 1 on every path, whatever the writes did.
            return 1;
        }
    }
}
