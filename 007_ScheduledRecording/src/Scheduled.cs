/*
 * Keeps a list of scheduled recordings in a UTF-16 text file under the user's AppData folder and
 * works out which recordings start next. Each schedule operation rereads the file through
 * GetItemInfoformFile, changes a fresh RecordingItemInfo and writes it back through
 * SaveItemInfoToFile, which holds a backup during the write and then refreshes NextItem through
 * getNextItem; the item list itself is not kept in memory between calls. AddItem refuses an item
 * that clashes with a stored one on device, weekly rule and time, and both AddItem and DeleteItem
 * renumber and reorder the file through sortItem, which orders items by the next occurrence that
 * checkNextTime and getNextTime compute. Outcomes and I/O failures are reported by posting message
 * ids to a top-level window titled "Scheduled Record" when one is found, and the class also keeps
 * an append-only log and passes a restart option to NetworkLib.WindowsController.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.IO;
using Microsoft.Win32;

namespace ScheduledRecording
{
    
    /// <summary>
    /// Scheduled 類別，將被預約的排程
    /// </summary>
    public class Scheduled
    {   
        /// <summary>
        /// Called with a null class name, so only the window title "Scheduled Record" is matched; a
        /// zero result means no such window exists, and every caller then skips posting.
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "FindWindow")]
        private extern static int FindWindow(string lpClassName, string lpWindowName);

        /// <summary>
        /// PostMessage queues the message and returns at once; every call in this class passes 0
        /// for wParam and lParam, so the message id alone carries the meaning.
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "PostMessage")]
        private extern static int PostMessage(int hWnd, int Msg, int wParam, int lParam);

        [DllImport("KERNEL32.DLL", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern void OutputDebugString(char[] Text);

        /// <summary>
        /// Show a msg at The debug window
        /// </summary>
        /// <param name="errorMsg">The message will be print.</param>
        public static void OutputString(string errorMsg)
        {
        }

        #region Const Parameters Definition

        /// <summary>
        /// 預約排程視窗訊息宣告
        /// </summary>
        public const int WM_USER = 0x0BB8;

        /// <summary>
        /// 預約排程列表變更時發出訊息用
        /// </summary>
        public const int WM_NOTIFY_SCHEDULELISTCHANGE = WM_USER + 9321;
        /// <summary>
        /// 當 IO 發生錯誤時發出通知
        /// </summary>
        public const int WM_IOException = WM_USER + 9322;
        /// <summary>
        /// 設備不存在
        /// </summary>
        public const int WM_DEVICE_NOT_EXIST = WM_USER + 9323;
        /// <summary>
        /// 準備進行錄製
        /// </summary>
        public const int WM_READY_TO_RECORD = WM_USER + 9324;
        /// <summary>
        /// Start to record the next items (ScheduleAgent to the TV program)
        /// </summary>
        public const int WM_START_SRECORD = 9501;
        /// <summary>
        /// 設定與輸入衝突
        /// </summary>
        public const int WM_SUPPORT_CONFLICT = WM_USER + 9325;

        /// <summary>
        /// 存放 ScheduledInfo.txt 的檔案路徑     
        /// </summary>
        public string FilePath;
        /// <summary>
        /// 預設存放排程檔案名稱。
        /// </summary>
        public string FileName = "ScheduledInfo.txt";
        /// <summary>
        /// 當排程列表報錯時的備份檔名
        /// </summary>
        public string BackFile = "ScheduledInfo.bak";

        /// <summary>
        /// Used in place of FileName only when SaveItemInfoToFile is called with bNext set to true;
        /// the file is written in the same layout as the main schedule file.
        /// </summary>
        public string nItemFileName = "nItemInfo.txt";

        /// <summary>
        /// Backup name used with nItemFileName, under the same move, write, then delete steps as
        /// BackFile.
        /// </summary>
        public string nItemBackFile = "nItemInfo.bak";
        /// <summary>
        /// 日誌檔名
        /// </summary>
        public string LogName = "ScheduledLog.txt";
        /// <summary>
        /// 預定的下一個錄影項目。
        /// </summary>
        public RecordItem[] NextItem = new RecordItem[10];

        #endregion

        #region Constructor And Destructor

        /// <summary>
        /// Default constructor.
        /// </summary>
        public Scheduled()
        {
            // FilePath must end with a backslash because every file name is appended to it
            // directly. If getDefaultPath returns "", the path becomes "\Renmelio\DorsaTor\",
            // which is resolved from the root of the current drive.
            FilePath = getDefaultPath("AppData") + "\\Renmelio\\DorsaTor\\";

            // Removes one-time items whose start has already passed. If nothing is removed, no
            // save takes place, and NextItem stays as its initial array of ten nulls until a save
            // or a getNextItem call.
            UpdateItem();
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~Scheduled()
        {
            
        }

        #endregion

        #region Methods

        
        /// <summary>
        /// 加入預約錄影項目
        /// </summary>
        /// <param name="NewItem">要加入的預約項目</param>
        public void AddItem(bool check, string path, NetworkLib.RestartOptions Option, RecordItem NewItem)
        {   
            // 提供給 AddItem 判斷的衝突旗標
            bool HasConflict = false;

            // A new RecordingItemInfo is filled by GetItemInfoformFile, which only sets fields on
            // it.
            RecordingItemInfo ItemInfo = new RecordingItemInfo();
            // The list must exist before the file is read, because each entry line is added to it;
            // with a null list every entry would be skipped.
            ItemInfo.ItemInfo = new List<RecordItem>();

            // 由檔案中取得目前的設定記錄
            GetItemInfoformFile(ref ItemInfo);

            // 由檔案中取得目前已有的設定記錄
            foreach (RecordItem info in ItemInfo.ItemInfo)
            {
                // 判斷裝置是否衝突
                if (IsDeviceConflict(NewItem, info))
                {
                    // 判斷日期規則是否衝突
                    if (IsDateRuleConflict(NewItem, info))
                    {
                        // Besides returning true on a clash, IsTimeConflict can move NewItem's
                        // start or stop by 30 seconds. NewItem is the same object that is added
                        // below, so the shifted times are the ones saved, and any later entries in
                        // this loop are compared against the shifted times.
                        if (IsTimeConflict(ref NewItem, info))
                        {
                            // 如果時間重疊的話則無法加入新排程，同時告知使用者。
                            HasConflict = true;
                            // The first clash decides the outcome, so the remaining entries are
                            // not examined and NewItem is not shifted any further.
                            break;
                        }
                    }
                }  
            }

            // 找到預約排程視窗位置。
            IntPtr hWnd = (IntPtr)FindWindow(null, "Scheduled Record");

            // 若沒有衝突則加入排程，同時發出訊息讓預約列表視窗從新取得設定（如果 hWnd 不為 NULL）
            if (HasConflict == false)
            {
                // 修改設定檔以加入新的設定
                NewItem.ItemIndex = ItemInfo.ItemInfo.Count;
                // The new index equals the count before the add, which is one past the last index.
                // This holds only because DeleteItem and sortItem keep the indexes at 0..n-1 with
                // no gaps.
                ItemInfo.ItemInfo.Add(NewItem);

                // The three header values apply to the whole file, and every add replaces them
                // with the caller's values.
                ItemInfo.UseDateTimeFormatFileName = check;
                ItemInfo.CapturePathFileName = path;
                ItemInfo.RecordEndOption = Option;
                // The save must come before sortItem, because sortItem rereads the file from disk
                // rather than using this in-memory list.
                SaveItemInfoToFile(ItemInfo, false);

                // A single item is already in order, so sortItem and its second write are skipped.
                if (1 < ItemInfo.ItemInfo.Count)
                {
                    sortItem();
                }

                // The list window is notified only after the save and the sort, so when it rereads
                // it sees the final order.
                if (hWnd.ToInt32() != 0)
                {
                    PostMessage((int)hWnd, WM_NOTIFY_SCHEDULELISTCHANGE, 0, 0);    
                }
                
            }
            else
            {
                if (hWnd.ToInt32() != 0)
                {
                    // On a clash nothing is written, and the window, if present, is told about the
                    // conflict instead.
                    PostMessage((int)hWnd, WM_SUPPORT_CONFLICT, 0, 0);   
                }
            }
        }

        /// <summary>
        /// 刪除指定設定值
        /// </summary>
        /// <param name="RecordIndex">被刪除的索引值</param>
        public void DeleteItem(int RecordIndex)
        {
            // Starts empty and is filled from the file, the same way AddItem does it.
            RecordingItemInfo ItemInfo = new RecordingItemInfo();
            ItemInfo.ItemInfo = new List<RecordItem>();
			
			// 由檔案中取得目前的設定記錄
            GetItemInfoformFile(ref ItemInfo);

            // 由檔案中取得目前已有的設定記錄
            foreach (RecordItem info in ItemInfo.ItemInfo)
            {
                // 如果項目添引值符合就刪除掉排程設定
                if (info.ItemIndex == RecordIndex)
                {
                    // Removing from the list inside foreach works only because break follows at
                    // once; the enumerator would throw on its next step after the list changed.
                    // Only the first item with a matching index is removed.
                    ItemInfo.ItemInfo.Remove(info);
                    break;
                }
            }

            // Renumbering closes the gap left by the removal. For example, indexes 0,1,2 with 1
            // deleted become 0,2; without this step the next AddItem would assign index 2 (the
            // count) again.
            int i = 0;
            foreach (RecordItem info in ItemInfo.ItemInfo) 
            {
                info.ItemIndex = i;
                i++;
            }

            // 修改設定檔以加入新的設定
            SaveItemInfoToFile(ItemInfo,false);
            // Runs even when no index matched, so the file is still rewritten and reordered.
            if (1 < ItemInfo.ItemInfo.Count)
            {
                sortItem();
            }
        }

        /// <summary>
        /// 換取預約錄影下一個項目
        /// </summary>
        /// <returns></returns>
        public RecordItem[] getNextItem()
        {
            OutputString("getNextItem");
            RecordingItemInfo ItemInfo = new RecordingItemInfo();
			ItemInfo.ItemInfo = new List<RecordItem>();
            // A fresh array is created on every call, so slots that are not filled this time are
            // null and callers never see items from an earlier call.
            NextItem = new RecordItem[10];
            
            // 由檔案中取得目前的設定記錄

            GetItemInfoformFile(ref ItemInfo);
            // With an empty or missing schedule file, all ten slots stay null.
            if (ItemInfo.ItemInfo.Count > 0)
            {
                // checkNextTime returns the stored StartTime of the item that is due soonest, not
                // the computed occurrence, so the window below is compared against stored
                // StartTime values.
                DateTime startTime = checkNextTime(ItemInfo.ItemInfo);
                int count = 0;
                foreach(RecordItem item in ItemInfo.ItemInfo)
                {
                    // Collects every item whose stored start lies within 30 seconds after the
                    // chosen time. For a chosen time of 20:00:00, items at 20:00:00 and 20:00:30
                    // are taken (such as one moved forward by IsTimeConflict), but an item at
                    // 20:00:31 is not.
                    if ((startTime <= item.StartTime) && (startTime.AddSeconds(30) >= item.StartTime))
                    {
                        NextItem[count] = item;
                        count++;
                    }
                }
            }
            OutputString("getNextItem End");
            // The returned array is the same object that is stored in NextItem.
            return NextItem;
        }

        /// <summary>
        /// 將設定以文字格式儲存到檔案
        /// </summary>
        /// <returns></returns>
        public bool SaveItemInfoToFile(RecordingItemInfo iInfo,bool bNext)
        {
            // 如果資料夾不存在就建立資料夾
            if (!Directory.Exists(FilePath)) 
            { 
                // Creates any missing parent folders as well.
                Directory.CreateDirectory(FilePath);
                OutputString(FilePath);
            }

            string path = "";
            string BackFilePath = "";

            // bNext selects only the file pair; the content layout is the same for both.
            if (bNext)
            {
                path = FilePath + nItemFileName;
                BackFilePath = FilePath + nItemBackFile;
            }
            else
            {
                path = FilePath + FileName;
                BackFilePath = FilePath + BackFile;
            }

            string str;

            
            // Any failure between the backup move and the final delete ends up in the catch below,
            // which tries to put the backup back in place.
            try
            {
                // 如果原有檔案存在的話，就先備份原檔。
                if (File.Exists(path))
                {
                    // 在此備份原有檔案，如果備份成功則刪除原檔
                    // 重新設定設定檔名稱。
                    File.Move(path, BackFilePath);
                }

                // 寫入新設定
                using (FileStream fileStream = new FileStream(path, FileMode.Create))
                {
                    // The reader in GetItemInfoformFile uses Encoding.Unicode too; the two
                    // encodings must stay the same, or the header keys will not be found.
                    using (StreamWriter streamWriter = new StreamWriter(fileStream, Encoding.Unicode))
                    {
                        // The three header lines are always written first and in this order, each
                        // as "Key:value". The boolean is stored as "T" or "F".
                        str = "UseDateTime:";
                        if (iInfo.UseDateTimeFormatFileName) str += "T" + Environment.NewLine;
                        else str += "F" + Environment.NewLine;

                        streamWriter.Write(str);

                        str = "CapturePath:";
                        str += iInfo.CapturePathFileName + Environment.NewLine;

                        streamWriter.Write(str);

                        str = "RestartOptions:";
                        // The enum name is written here and read back by getStringtoEndOption.
                        str += iInfo.RecordEndOption.ToString() + Environment.NewLine;

                        streamWriter.Write(str);

                        // Each item takes one line of 24 ';'-separated fields, built by
                        // getItemToString.
                        for (int i = 0; i < iInfo.ItemInfo.Count; i++)
                        {
                            // 進行資料編碼轉換。
                            str = "";
                            str = this.getItemToString(iInfo.ItemInfo[i]);
                            streamWriter.Write(str);
                        }

                        streamWriter.Flush();
                        streamWriter.Close();
                    }
                    fileStream.Close();
                }

                // The backup is deleted only after the new file has been written in full, so a
                // failed write always still has the backup to restore.
                if (File.Exists(BackFilePath))
                {
                    File.Delete(BackFilePath);
                }

                // Refreshes NextItem from the main schedule file, even when this call wrote the
                // bNext pair.
                getNextItem();

                return true;
            }

            // 如果捕捉到 IO Eception，則認定為檔案被佔用刪除正在新寫的檔案及回復原設定檔
            catch
            {
                // 如果設定檔或備份檔有任一存在的話
                // 那麼就刪除資料夾下的檔案及目錄。
                if (File.Exists(path) && File.Exists(BackFilePath))
                {
                    // Reached only when both the new file and the backup exist: the partly written
                    // file is dropped and the backup is renamed back. File.Move also throws if a
                    // backup with that name is left over, and in that case this restores the
                    // leftover backup.
                    File.Delete(path);
                    File.Move(BackFilePath, path);
                }
				
                // 找到預約排程視窗位置 
                IntPtr hWnd = (IntPtr)FindWindow(null, "Scheduled Record");
                // The return value is false whether or not a window was found to tell.
                if ( hWnd.ToInt32() == 0 )
                {
                    return false;
                }
                else
                {
                    // 發出檔案 IO 錯誤訊息。
                    PostMessage((int)hWnd, WM_IOException, 0, 0);
                    return false;
                }
            }
        }

        /// <summary>
        /// 解析設定檔後取出設定內容。
        /// </summary>
        public void GetItemInfoformFile(ref RecordingItemInfo iInfo)
        {
            // The outer catch swallows any read or decode failure, leaving iInfo with whatever was
            // parsed before the failure.
            try
            {
                // Always reads the main schedule file; the bNext file pair is never read here.
                string path = FilePath + FileName;

                if (File.Exists(path))
                {
                    // Must match the Encoding.Unicode used by SaveItemInfoToFile.
                    using (StreamReader reader = new StreamReader(path,Encoding.Unicode))
                    {
                        string item = "";

                        // 依據解析的 item 項目型態進行排程項目的設定

                        while(!reader.EndOfStream)
                        {
                            // An entry line that fails to parse is skipped, and the lines after it
                            // are still read.
                            item = reader.ReadLine();

                            // This is the first colon on the line. The header keys contain none,
                            // so for a header line it is the separator, and any colons inside the
                            // value, such as those in a drive path, are kept.
                            int position = item.IndexOf(":");
                            // The header tests use Contains, so a line counts as a header if the
                            // key word appears anywhere in it, and the tests are checked in this
                            // order.
                            if(item.Contains("UseDateTime"))
                            {
                                // Only the exact value "T" counts as true; any other text,
                                // including an empty value, gives false.
                                if (item.Substring(position + 1) == "T") { iInfo.UseDateTimeFormatFileName = true; }
                                else { iInfo.UseDateTimeFormatFileName = false; }
                            }
                            else if (item.Contains("CapturePath"))
                            {
                                // Needs at least two characters after the colon.
                                // "CapturePath:D:\Rec" has its colon at 11 and length 18, so 13 <
                                // 18 and "D:\Rec" is kept; a value of zero or one character gives
                                // "".
                                if (position + 2 < item.Length)
                                {
                                    iInfo.CapturePathFileName = item.Substring(position + 1);
                                }
                                else
                                {
                                    iInfo.CapturePathFileName = "";
                                }

                            }
                            else if (item.Contains("RestartOptions"))
                            {
                                // Names that are not recognised fall back to NoAction.
                                iInfo.RecordEndOption = getStringtoEndOption(item.Substring(position + 1));
                            }
                            else
                            {
                                // The line must have the 24-field layout written by
                                // getItemToString. A short line throws IndexOutOfRangeException
                                // and only that line is left out.
                                try { iInfo.ItemInfo.Add(getStringToItem(item)); }
                                catch { }
                            }

                        }
                    }
                }
                else
                {
                    // Defaults when no schedule file exists: date-time file names on, empty
                    // capture path, and no action after recording. The item list is left as the
                    // caller supplied it.
                    iInfo.UseDateTimeFormatFileName = true;

                    iInfo.CapturePathFileName = "";

                    iInfo.RecordEndOption = NetworkLib.RestartOptions.NoAction;

                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 依據設定時間對已經預約的排程進行排序，時間較長的放在前面。
        /// </summary>
        public void sortItem()
        {
            OutputString("sortItem");
            RecordingItemInfo ItemInfo = new RecordingItemInfo();
            ItemInfo.ItemInfo = new List<RecordItem>();

            // 暫存原始 ItemInfo 內容
            List<RecordItem> OldList = new List<RecordItem>();

            // 暫存終極 ItemInfo 內容
            List<RecordItem> NewList = new List<RecordItem>();

            RecordingItemInfo NewItemInfo = new RecordingItemInfo();
            NewItemInfo.ItemInfo = new List<RecordItem>();

            // -1 is replaced by the file's item count before it is used.
            int ItemCount = -1;
            GetItemInfoformFile(ref ItemInfo);
            ItemCount = ItemInfo.ItemInfo.Count;

            // The header values are copied so that the rewrite below keeps them; otherwise they
            // would be saved with RecordingItemInfo's own initial values.
            NewItemInfo.RecordEndOption = ItemInfo.RecordEndOption;
            NewItemInfo.CapturePathFileName = ItemInfo.CapturePathFileName;
            NewItemInfo.UseDateTimeFormatFileName = ItemInfo.UseDateTimeFormatFileName;

            // With no items nothing is rewritten, so an empty file keeps its header exactly as it
            // is.
            if(ItemCount>0)
            {
                foreach (RecordItem info in ItemInfo.ItemInfo)
                {
                    OldList.Add(info);
                }
                DateTime temp;
                // A selection sort by next occurrence. Each pass asks checkNextTime for the
                // soonest item's StartTime among the ones left, moves every remaining item with
                // exactly that StartTime into the result, and keeps the rest. For example, a daily
                // 18:00 item comes ahead of a weekly item that is due in three days. Every pass
                // moves at least one item, because the time returned is one item's own StartTime.
                while (ItemCount >= NewItemInfo.ItemInfo.Count )
                {
                    // When OldList holds a single item, its StartTime is returned directly, which
                    // lets the last pass finish.
                    temp = checkNextTime(OldList);
                    foreach (RecordItem info in OldList)
                    {
                        NewList.Add(info);
                    }
                    OldList.Clear();

                    // Items are moved through NewList so that OldList can be rebuilt with only the
                    // unplaced items, in their earlier relative order.
                    foreach (RecordItem info in NewList)
                    {
                        if (temp == info.StartTime)
                        {
                            NewItemInfo.ItemInfo.Add(info);
                        }
                        else
                        {
                            OldList.Add(info);
                        }
                    }
                    NewList.Clear();
                    // Leaves the loop once every item read from the file has been placed.
                    if (ItemCount == NewItemInfo.ItemInfo.Count) break;
                }

                // After sorting, positions are rewritten as indexes 0..n-1, so ItemIndex always
                // matches an item's place in the file.
                int index = 0;
                foreach (RecordItem info in NewItemInfo.ItemInfo)
                {
                    info.ItemIndex = index;
                    index++;
                }

                // 修改設定檔以加入新的設定
                SaveItemInfoToFile(NewItemInfo,false);
            }
            OutputString("sortItem End");
        }

        /// <summary>
        /// 儲存記錄
        /// </summary>
        /// <param name="LogMessage">記錄訊息</param>
        /// <returns></returns>
        public bool SaveLogFile(string LogMessage)
        {
            // 如果資料夾不存在就建立資料夾
            if (!Directory.Exists(FilePath))
            {
                // Also creates the folder, since the log may be written before any schedule has
                // been saved.
                Directory.CreateDirectory(FilePath);
                OutputString(FilePath);
            }

            string path = FilePath + LogName;
            string OutputText = "";

            try
            {
                // 寫入新設定
                using (FileStream fileStream = new FileStream(path, FileMode.Append))
                {
                    using (StreamWriter streamWriter = new StreamWriter(fileStream, Encoding.Unicode))
                    {
                        // Each entry is "<local time> : <message>" on its own line, with the time
                        // written in the current culture's default format.
                        OutputText = DateTime.Now.ToString() + " : ";
                        OutputText += LogMessage + Environment.NewLine;

                        streamWriter.Write(OutputText);

                        streamWriter.Flush();
                        streamWriter.Close();
                    }
                    fileStream.Close();
                }
                // true means the line was written; on failure the catch returns false after trying
                // to notify the window.
                return true;
            }
            catch
            {
                // 找到預約排程視窗位置 
                IntPtr hWnd = (IntPtr)FindWindow(null, "Scheduled Record");
                if (hWnd.ToInt32() == 0)
                {
                    return false;
                }
                else
                {
                    // 發出檔案 IO 錯誤訊息。
                    PostMessage((int)hWnd, WM_IOException, 0, 0);
                    return false;
                }
            }
        }

        /// <summary>
        /// 顯示記錄檔
        /// </summary>
        /// <returns></returns>
        public string ShowLogFile()
        {
            // Stays "" when the log does not exist.
            string result = "";
            string path = FilePath + LogName;
            try
            {
                if (File.Exists(path))
                {
                    using (StreamReader reader = new StreamReader(path, Encoding.Unicode))
                    {
                        while (!reader.EndOfStream)
                        {
                            // Lines are joined again with Environment.NewLine, so a non-empty
                            // result always ends with a newline, whatever line endings the file
                            // used.
                            result += reader.ReadLine() + Environment.NewLine;
                        }

                        reader.Close();
                    }
                }   
            }
            catch
            {
                // 找到預約排程視窗位置 
                IntPtr hWnd = (IntPtr)FindWindow(null, "Scheduled Record");
                if (hWnd.ToInt32() != 0)
                {
                    // 發出檔案 IO 錯誤訊息。
                    PostMessage((int)hWnd, WM_IOException, 0, 0);
                    
                }
            }
            // After a read failure, the lines already read before the exception are still
            // returned.
            return result;
        }

        /// <summary>
        /// 清除記錄檔
        /// </summary>
        public void ClearLogFile()
        {
            
            string path = FilePath + LogName;
            try
            {
                // A missing log is left missing rather than created empty.
                if (File.Exists(path))
                {
                    // FileMode.Create truncates the existing log to zero length, and the using
                    // block then closes it.
                    using (FileStream fileStream = new FileStream(path, FileMode.Create))
                    {
                        fileStream.Close();
                    }
                }
                
                
            }
            catch
            {
                // 找到預約排程視窗位置 
                IntPtr hWnd = (IntPtr)FindWindow(null, "Scheduled Record");
                if (hWnd.ToInt32() != 0)
                {
                    // 發出檔案 IO 錯誤訊息。
                    PostMessage((int)hWnd, WM_IOException, 0, 0);

                }
            }
        }

        /// <summary>
        /// 取得錄影選項設定
        /// </summary>
        /// <param name="bUse">UseDateTimeForFileName</param>
        /// <param name="path">CapturePath</param>
        /// <param name="option">RecordEndOption</param>
        public void getRecordOption(ref bool bUse,ref string path, ref NetworkLib.RestartOptions option)
        {
            // ItemInfo.ItemInfo is left null here. Every entry line's Add throws and
            // GetItemInfoformFile skips that line, so the three header values are still filled.
            RecordingItemInfo ItemInfo = new RecordingItemInfo();
            GetItemInfoformFile(ref ItemInfo);

            bUse = ItemInfo.UseDateTimeFormatFileName;
            path = ItemInfo.CapturePathFileName;
            option = ItemInfo.RecordEndOption;

        }

        /// <summary>
        /// Returns only the RestartOptions header, or NoAction when the schedule file does not
        /// exist.
        /// </summary>
        public NetworkLib.RestartOptions getEndOption()
        {
            RecordingItemInfo ItemInfo = new RecordingItemInfo();
            ItemInfo.ItemInfo = new List<RecordItem>();
            GetItemInfoformFile(ref ItemInfo);

            return ItemInfo.RecordEndOption;
        }

        /// <summary>
        /// The option name is logged before ExitWindows is called, so the request is recorded
        /// before Windows is asked to act. Any exception is logged with its message and not passed
        /// on.
        /// </summary>
        public void SystemAction(NetworkLib.RestartOptions option)
        {
            try
            {
                SaveLogFile(option.ToString());
                NetworkLib.WindowsController.ExitWindows(option, false);
                
            }
            catch (Exception e)
            {
                SaveLogFile("Exception = " + e.Message);
            }
        }
        #endregion

        #region Private Functions

        /// <summary>
        /// 更新 items 
        /// </summary>
        private void UpdateItem()
        {
            // Reads a fresh copy of the schedule, because a call made during the recursion below
            // sees the file after earlier deletions.
            RecordingItemInfo ItemInfo = new RecordingItemInfo();
            ItemInfo.ItemInfo = new List<RecordItem>();

            // 由檔案中取得目前的設定記錄
            GetItemInfoformFile(ref ItemInfo);

            
            // 判斷是否需要基於目前時間判斷有沒有過期

            if (ItemInfo.ItemInfo.Count > 0)
            {
                foreach (RecordItem info in ItemInfo.ItemInfo)
                {
                    // Only one-time items are removed by age; recurring items stay even when their
                    // stored StartTime is long past, because getNextTime moves them forward.
                    if ((info.RuleCode == RecordRule.Only_Once) && (info.StartTime < DateTime.Now))
                    {
                        // DeleteItem renumbers the file, so the rest is looked up again in it.
                        DeleteItem(info.ItemIndex);
                        // Each call removes at most one expired item, so the recursion depth
                        // equals the number of expired one-time items.
                        UpdateItem();
                        // The list in this frame is now out of date, and the recursive call has
                        // already dealt with the rest.
                        break;
                    }
                } 
            }
            
            OutputString("UpdateItem End");
        }

        /// <summary>
        /// 判斷新加入的排程設定週循環方式是否與其他的設定值重疊
        /// </summary>
        /// <param name="New">新加入的設定值</param>
        /// <param name="original">要判斷對象</param>
        /// <returns>bool 布林值，如有重疊回應 true</returns>
        private bool IsDateRuleConflict(RecordItem New,RecordItem original)
        {
            // Only the weekly rules are compared here; the actual dates are left to
            // IsTimeConflict, which compares full DateTime values. Two one-time items on different
            // days therefore pass this test.
            bool r = false;

            // 如果兩者皆為 Once，或是循環規則有相同的日子，就回應重疊。
            if (New.RuleCode == RecordRule.Only_Once & original.RuleCode == RecordRule.Only_Once)
            {
                r = true;
            }
            else if ((New.RuleCode & original.RuleCode) != 0)
            {
                // RuleCode is treated as a set of day bits, so any day the two rules share counts
                // as an overlap.
                r = true;
            }

            return r;
        }
        
        /// <summary>
        /// 判斷目標裝置是否有衝突。
        /// </summary>
        /// <param name="New"></param>
        /// <param name="original"></param>
        /// <returns></returns>
        private bool IsDeviceConflict(RecordItem New,RecordItem original)
        {
            // Stays true once set, because nothing later in this method resets it to false.
            bool r = false;

            // The same device path always counts as the same device.
            if (New.CaptureDevicePath == original.CaptureDevicePath)
            {
                r = true;
            }

            // Devices with matching IDs from getFilterID are checked further. Two paths that
            // contain neither "pci" nor "usb" both give "", which also counts as a match.
            if (getFilterID(New.CaptureDevicePath) == getFilterID(original.CaptureDevicePath))
            {
                string szBuf = "";
                string pathName = "";
                try
                {
                    // 讀取 AppData 路徑
                    szBuf = Microsoft.Win32.Registry.GetValue(
                        "HKEY_CURRENT_USER\\" + "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Shell Folders",
                        "AppData", "").ToString();

                    // Device.res is read from the Renmelio folder under AppData, which is the
                    // parent of FilePath's DorsaTor folder.
                    pathName = szBuf + "\\Renmelio";

                    szBuf = pathName + "\\Device.res";
                    TalviVel.GetIniFile ini = new TalviVel.GetIniFile(szBuf);

                    // 依據傳入值判斷要如何取得裝置資訊
                    int r1 = ini.GetIntValue(getFilterID(New.CaptureDevicePath).ToUpper(), "Model", -1);
                    // The section is the upper-cased filter ID and the key is "Model"; -1 comes
                    // back when either is absent, and then no further conflict is set.
                    ini.Dispose();

                    // Only Model 1 devices go through this tuner test. Any exception, whether from
                    // the registry or the file, leaves r as it was.
                    if ( 1 == r1 )
                    {
                        string devicePath = getFilterID(New.CaptureDevicePath);
                        // For these listed ID pairs, two schedules clash only when they use the
                        // same TunerIndex, so they can run at once on different tuners.
                        if (
                        ((devicePath.ToLower().Contains("17de") && devicePath.ToLower().Contains("7550")) ||
                        (devicePath.ToLower().Contains("17de") && devicePath.ToLower().Contains("7551")) ||
                        (devicePath.ToLower().Contains("17de") && devicePath.ToLower().Contains("7552")) ||
                        (devicePath.ToLower().Contains("17de") && devicePath.ToLower().Contains("7188")) ||
                        (devicePath.ToLower().Contains("3421") && devicePath.ToLower().Contains("6202"))))
                        {
                            if (New.TunerIndex == original.TunerIndex )
                                r = true;
                        }
                        else
                        {
                            // Any other Model 1 device clashes on an ID match, whatever the tuner.
                            r = true;
                        }
                    }
                }
                catch { }
            }

            return r;
        }

        /// <summary>
        /// The tests run in order and the first match decides. With the original at 20:00–21:00: a
        /// new 20:00 start clashes; a new 21:00 start is moved to 21:00:30 and accepted; a 20:30
        /// start clashes; a 19:00–20:00 item has its stop moved to 19:59:30 and is accepted;
        /// 19:00–22:00 clashes; and a start in (21:00, 21:00:30] is moved to 21:00:30. Duration is
        /// never changed.
        /// </summary>
        private bool IsTimeConflict(ref RecordItem New, RecordItem original)
        {
            bool r = false;
            
            // Equal starts clash whatever the two stop times are.
            if (New.StartTime == original.StartTime )
            {
                r = true;
            }
            // 30秒容錯
            else if (New.StartTime == original.StopTime)
            {   
                // A start exactly at the original's stop is pushed 30 seconds later, so the two
                // recordings do not meet at the same instant.
                New.StartTime = New.StartTime.AddSeconds(30);  
                r = false;
            }
            else if (New.StartTime > original.StartTime && New.StartTime < original.StopTime)
            {
                // A start strictly inside the original clashes.
                r = true;
            }
            else if (New.StopTime == original.StartTime)
            {
                // A stop exactly at the original's start is pulled 30 seconds earlier, and the
                // item is accepted.
                New.StopTime = New.StopTime.AddSeconds(-30);
                r = false;
            }
            else if (New.StopTime > original.StartTime && New.StopTime <= original.StopTime)
            {
                // New 19:30–20:30 or 19:00–21:00 ends inside the original, so it clashes.
                r = true;
                
            }
            else if (New.StartTime < original.StartTime && New.StopTime > original.StopTime)
            {
                // The new item fully covers the original, so it clashes.
                r = true;
            }
            // 30秒容錯
            else if (New.StartTime <= original.StopTime.AddSeconds(30) && New.StartTime >= original.StopTime)
            {
                // A start within 30 seconds after the original's stop is moved to exactly 30
                // seconds after it. The exact-stop case was handled earlier.
                New.StartTime = original.StopTime.AddSeconds(30);
                r = false;
            }


            return r;
        }

        /// <summary>
        /// 由 RecordItem 轉換成 string。
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private string getItemToString(RecordItem item)
        {
            // Builds one line of 24 fields, indexes 0 to 23, in the order that getStringToItem
            // reads them; the two methods must be changed together.
            string str = "";

            // ItemIndex comes first, and DeleteItem and UpdateItem match items by this value.
            str += item.ItemIndex.ToString() + ";";
            str += item.CaptureDeviceName + ";";
            str += item.CaptureDevicePath + ";";
            str += item.TunerIndex + ";";
            // DateTime.ToString uses the current culture, and Convert.ToDateTime parses with it
            // too, so the file can only be read back under the same culture settings.
            str += item.StartTime.ToString() + ";";
            // TimeSpan.ToString gives the invariant "c" form, such as "01:30:00", which
            // TimeSpan.Parse accepts.
            str += item.Duration.ToString() + ";";
            str += item.StopTime.ToString() + ";";
            // Enum fields are written by their names through string concatenation, and the
            // getStringTo… converters below read them back.
            str += item.CaptureSourceType + ";";
            str += item.ChannelIndex + ";";
            // A ';' in the channel name is written as the full-width U+FF1B so that it does not
            // split the line; getStringToItem turns it back.
            str += item.ChannelName.Replace(';', '\uFF1B') + ";";
            str += item.RecordingFormatIndex + ";";
            str += item.DigitalFormatIndex + ";";
            str += item.CaptureWidth + ";";
            str += item.CaptureHeight + ";";
            str += item.RecordingQualityIndex + ";";
            str += item.BitRate.ToString() + ";";
            str += item.FrameRateIndex.ToString() + ";";
            str += item.AudioIndex + ";";
            str += item.SAPIndex + ";";
            str += item.RuleCode + ";";
            str += item.AudioFormat + ";";
            str += item.Scan + ";";
            str += item.Ratio + ";";

            // The last field has no trailing ';' and ends the line, so each item takes exactly one
            // line.
            if (item.IsSilentMode == true)
                str += "T" + Environment.NewLine;
            else
                str += "F" + Environment.NewLine;


            return str;
        }

        /// <summary>
        /// 把字串轉換成 RecordItem
        /// </summary>
        /// <param name="temp"></param>
        /// <returns></returns>
        private RecordItem getStringToItem(string temp)
        {
            // A default RecordItem is filled field by field; any parse failure throws to
            // GetItemInfoformFile, which drops the line.
            RecordItem item = new RecordItem();

            // Splitting relies on no field containing ';'. A device name with ';' shifts every
            // later field; the channel name's ';' is written as U+FF1B.
            string[] str = temp.Split(';');


            // int.Parse throws on empty or non-numeric text, which rejects the whole line.
            item.ItemIndex = int.Parse(str[0]);

            item.CaptureDeviceName = str[1];
            item.CaptureDevicePath = str[2];
            item.TunerIndex = int.Parse(str[3]);
            // Parsed with the current culture, matching the culture used by getItemToString.
            item.StartTime = System.Convert.ToDateTime(str[4]);
            item.Duration = System.TimeSpan.Parse(str[5]);
            item.StopTime = System.Convert.ToDateTime(str[6]);
            
            // Unknown source names fall back to TVAntenna instead of throwing.
            item.CaptureSourceType = getStringToCaptureSource(str[7]);
            item.ChannelIndex = int.Parse(str[8]);
            item.ChannelName = str[9].Replace('\uFF1B', ';');
            item.RecordingFormatIndex = getStringToRecordFormat(str[10]);
            item.DigitalFormatIndex = getStringToDigitalFormat(str[11]);
            item.CaptureWidth = int.Parse(str[12]);
            item.CaptureHeight = int.Parse(str[13]);
            item.RecordingQualityIndex = getStringToRecordQuality(str[14]);
            item.BitRate = int.Parse(str[15]);
            item.FrameRateIndex = int.Parse(str[16]);
            item.AudioIndex = getStringToAudioOption(str[17]);
            item.SAPIndex = getStringToSAPOption(str[18]);
            item.RuleCode = getStringToRecordRule(str[19]);
            item.AudioFormat = str[20];

            item.Scan = str[21];

            item.Ratio = str[22];
            
            // Only "T" gives true; any other text, such as a trailing "\r", gives false.
            if (str[23] == "T")
                item.IsSilentMode = true;
            else
                item.IsSilentMode = false;

            return item;
        }

        // 將字串轉換為錄影結束後的選項格式。
        private NetworkLib.RestartOptions getStringtoEndOption(string option)
        {
            #region getStringToEndOption
            // Handles the names written by RestartOptions.ToString; matching is exact and
            // case-sensitive.
            switch (option)
            {
                case "LogOff"  :            return NetworkLib.RestartOptions.LogOff;
                case "Hibernate" :          return NetworkLib.RestartOptions.Hibernate;
                case "PowerOff"  :          return NetworkLib.RestartOptions.PowerOff;
                case "Reboot"     :         return NetworkLib.RestartOptions.Reboot;
                case "ShutDown"    :        return NetworkLib.RestartOptions.ShutDown;
                case "Suspend":             return NetworkLib.RestartOptions.Suspend;
                // The fallback also accepts other member names or numeric text, and otherwise
                // gives NoAction.
                default:                    return getStringToEnum(option, NetworkLib.RestartOptions.NoAction);
            }
	        #endregion
        }

        // An enum is written by ToString, which may give any of the names that share one value (or
        // several flags): names that the switches below do not list are read here.
        private static T getStringToEnum<T>(string name, T fallback) where T : struct
        {
            T value;
            // Enum.TryParse with no ignoreCase flag is case-sensitive. It also accepts a number or
            // a comma-separated list of names, so "3" or "A, B" parse as well, and an empty string
            // gives the fallback.
            return Enum.TryParse(name, out value) ? value : fallback;
        }

        private CaptureSource getStringToCaptureSource(string type)
        {
            #region StringToCaptureSource

            // Exact-match switch; anything else goes through getStringToEnum with TVAntenna as the
            // default.
            switch (type)
            {
                case "TVAntenna"     :      return CaptureSource.TVAntenna   ;
                case "TVCable"       :      return CaptureSource.TVCable; 
                case "Composite"      :     return CaptureSource.Composite;
                case "SVideo"          :    return CaptureSource.SVideo   ;
                case "FM"               :   return CaptureSource.FM      ;
                case "ATSC"              :  return CaptureSource.ATSC  ;
                case "DVBT"               : return CaptureSource.DVBT ;
                case "DVBC"                :return CaptureSource.DVBC;
                case "DVBS"                : return CaptureSource.DVBS;
                case "YPbPr"                : return CaptureSource.YPbPr;
                case "SerialDigital"         : return CaptureSource.SerialDigital;
                case "HDMI"                   : return CaptureSource.HDMI       ;
                case "HDMI_A"                  : return CaptureSource.HDMI_A    ;
                case "HDMI_B"                   : return CaptureSource.HDMI_B   ;
                case "HDMI_C"                    : return CaptureSource.HDMI_C  ;
                case "HDMI_D"                     : return CaptureSource.HDMI_D ;
                case "VGA"                         : return CaptureSource.VGA    ;
                default:                           return getStringToEnum(type, CaptureSource.TVAntenna);
            }

            #endregion
        }

        private CaptureProfileFormat getStringToRecordFormat(string format)
        {  
            #region StringToRecordFormat
            // The listed names are matched exactly; anything else goes through getStringToEnum,
            // with MPEG2 as the default.
            switch (format)
            {
                case "MPEG1":                   return CaptureProfileFormat.MPEG1;
                case "MPEG2":                   return CaptureProfileFormat.MPEG2;
                case "AVI":                     return CaptureProfileFormat.AVI;		
                case "VCD":                     return CaptureProfileFormat.VCD;
                case "DVD":                     return CaptureProfileFormat.DVD;
                case "DivX":                    return CaptureProfileFormat.DivX;
                case "Xvid":                    return CaptureProfileFormat.Xvid;
                case "MPEG4":                   return CaptureProfileFormat.MPEG4;
                case "MPEG4_PSP":               return CaptureProfileFormat.MPEG4_PSP;
                case "MPEG4_iPod":              return CaptureProfileFormat.MPEG4_iPod;
                case "H264":                    return CaptureProfileFormat.H264;
                case "H264_PSP_LOW":            return CaptureProfileFormat.H264_PSP_LOW;
                case "H264_PSP_LOW_169":        return CaptureProfileFormat.H264_PSP_LOW_169;
                case "H264_PSP_HIGH":           return CaptureProfileFormat.H264_PSP_HIGH;
                case "H264_PSP_HIGH_169":       return CaptureProfileFormat.H264_PSP_HIGH_169;
                case "H264_iPod_LOW":           return CaptureProfileFormat.H264_iPod_LOW;
                case "H264_iPod_LOW_169":       return CaptureProfileFormat.H264_iPod_LOW_169;
                case "H264_iPod_HIGH":          return CaptureProfileFormat.H264_iPod_HIGH;
                case "H264_iPod_HIGH_169":      return CaptureProfileFormat.H264_iPod_HIGH_169;
                case "H264_iPhone_LOW":         return CaptureProfileFormat.H264_iPhone_LOW;
                case "H264_iPhone_LOW_169":     return CaptureProfileFormat.H264_iPhone_LOW_169;
                case "H264_iPhone_HIGH":        return CaptureProfileFormat.H264_iPhone_HIGH;
                case "H264_iPhone_HIGH_169":    return CaptureProfileFormat.H264_iPhone_HIGH_169;
                case "H264_iPad_LOW":           return CaptureProfileFormat.H264_iPad_LOW;
                case "H264_iPad_LOW_169":       return CaptureProfileFormat.H264_iPad_LOW_169;
                case "H264_iPad_HIGH":          return CaptureProfileFormat.H264_iPad_HIGH;
                case "H264_iPad_HIGH_169":      return CaptureProfileFormat.H264_iPad_HIGH_169;
                case "WAVE":                    return CaptureProfileFormat.WAVE;
                case "WMA":                     return CaptureProfileFormat.WMA;
                case "AAC":                     return CaptureProfileFormat.AAC;
                case "WMV":                     return CaptureProfileFormat.WMV;
                case "NONE":                    return CaptureProfileFormat.NONE;
                case "TS":                      return CaptureProfileFormat.TS;
                default:                        return getStringToEnum(format, CaptureProfileFormat.MPEG2);
            }
            #endregion
        }

        private DigitalCaptureFormat getStringToDigitalFormat(string format)
        {
            // Only PS and TS are listed; other text goes through getStringToEnum with NONE as the
            // default.
            if (format == "PS") return DigitalCaptureFormat.PS;
            else if (format == "TS") return DigitalCaptureFormat.TS;
            else return getStringToEnum(format, DigitalCaptureFormat.NONE);

        }

        private CaptureQuality getStringToRecordQuality(string Quality)
        {
            #region RecordQuality
            // The names written by CaptureQuality.ToString are matched exactly; anything unknown
            // goes through getStringToEnum with Normal as the default.
            switch (Quality)
            {
                // 使用最快方式進行錄製    
                case "Fastest": return CaptureQuality.Fastest;
                // 使用較快方式進行錄製    
                case "Faster": return CaptureQuality.Faster;
                // 使用一般偏快速錄製    
                case "Fast": return CaptureQuality.Fast ;
                // 一般壓縮方式錄製
                case "Normal": return CaptureQuality.Normal ;
                // 使用一般較高品質來進行錄製。
                case "High": return CaptureQuality.High ;
                // 使用較好方式進行錄製
                case "Higher": return CaptureQuality.Higher;
                // 使用最好方式進行錄製，不壓縮
                case "Highest": return CaptureQuality.Highest;
                default : return getStringToEnum(Quality, CaptureQuality.Normal);
            }
            #endregion
        }

        private CaptureAudioOption getStringToAudioOption(string option)
        {
            #region PlayAudioOption
            // Unknown text goes through getStringToEnum with AudioNormal as the default.
            switch (option)
            { 
                //音訊節目錄製模式
                //音訊正常錄製。   
                case "AudioNormal" : return CaptureAudioOption.AudioNormal;
                //僅錄製音訊(類似收音機模式)，不會秀出視訊影像
                case "AudioOnly" : return CaptureAudioOption.AudioOnly;
                //影像節目錄製模式
                //沒有聲音的正常錄製
                case "NoAudio" : return CaptureAudioOption.NoAudio;

                default: return getStringToEnum(option, CaptureAudioOption.AudioNormal);
            }
            #endregion
        }

        private CaptureSAPOption getStringToSAPOption(string sapOption)
        {
            #region PlaySAPOption
            // Any value other than "SAP" goes through getStringToEnum with Mono as the default.
            if (sapOption == "SAP") return CaptureSAPOption.SAP;
            else return getStringToEnum(sapOption, CaptureSAPOption.Mono);
            #endregion
        }

        private RecordRule getStringToRecordRule(string rule)
        {
            #region RecordRule

            // Combined day rules written as comma lists are not among these cases; they go through
            // getStringToEnum, and text it cannot parse becomes Only_Once.
            switch (rule)
            {
               case "Only_Once":                    return RecordRule.Only_Once;
               case "Every_Sunday":                 return RecordRule.Every_Sunday;
               case "Every_Monday":                 return RecordRule.Every_Monday;
               case "Every_Tuesday":                return RecordRule.Every_Tuesday;
               case "Every_Wednesday":              return RecordRule.Every_Wednesday;
               case "Every_Thursday":               return RecordRule.Every_Thursday;
               case "Every_Friday":                 return RecordRule.Every_Friday;
               case "Every_Saturday":               return RecordRule.Every_Saturday;
               case "Every_Monday_to_Thursday":     return RecordRule.Every_Monday_to_Thursday;
               case "Every_Monday_to_Friday":       return RecordRule.Every_Monday_to_Friday;
               case "Every_Monday_to_Saturday":     return RecordRule.Every_Monday_to_Saturday;
               case "Every_Saturday_and_Suday":     return RecordRule.Every_Saturday_and_Suday;
               case "Everyday":                     return RecordRule.Everyday;
               default:                             return getStringToEnum(rule, RecordRule.Only_Once);
            };

            #endregion
        }

        /// <summary>
        /// 取得系統預設路徑
        /// </summary>
        /// <param name="Item">所取得的路徑類型</param>
        /// <returns>依據 Item 取得的路徑字串</returns>
        private string getDefaultPath(string Item)
        {
            // 取得程式使用者目錄與共享資料目錄的傳統寫法

            string result = "";
            // Reads a value under the current user's Shell Folders key. Registry.GetValue returns
            // null when the key is missing, so ToString throws and the catch leaves "". A missing
            // value returns the supplied default of "".
            try
            {
                // 讀取 AppData 路徑
                result = Microsoft.Win32.Registry.GetValue(
                            "HKEY_CURRENT_USER\\" + "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Shell Folders",
                            Item, "").ToString();
            }
            catch
            {
            }
            return result;
        }


        /// <summary>
        /// 判斷接下來的排程時間
        /// </summary>
        /// <param name="Items">待判斷之預約排程 List</param>
        /// <returns>傳回距離目前時間的最近時間。</returns>
        private DateTime checkNextTime(List<RecordItem> Items )
        {
            OutputString("checkNextTime");
            // Parsing a time-only string gives today's date at 00:00. This value is both the
            // empty-list result and the "nothing chosen yet" marker used in the loop below.
            DateTime NextTime = System.Convert.ToDateTime("0:0:0");
            
            // With an empty list, today's midnight is returned.
            if (0 >= Items.Count) 
            {
                OutputString("checkNextTime End (0 >= Items.Count)");
                return NextTime;
            }

            // A single item is returned without calling getNextTime, so its stored StartTime is
            // returned even if it is in the past.
            if (1 == Items.Count) 
            {
                OutputString("checkNextTime End (1 == Items.Count)");
                return Items[0].StartTime;
            }

            RecordRule rule = RecordRule.Only_Once ;

            foreach (RecordItem item in Items)
            {
                // 用來判斷第一次使用的流程或是 Items 當中最近的時間。
                if (NextTime == System.Convert.ToDateTime("0:0:0")) 
                {
                    NextTime = item.StartTime;
                    rule = item.RuleCode;
                }
                else
                {
                    // Both occurrences are recomputed on each step from the item's StartTime and
                    // rule, measured from the current time.
                    DateTime temp1 = getNextTime(NextTime,rule);
                    DateTime temp2 = getNextTime(item.StartTime,item.RuleCode);
                    // A strict greater-than keeps the earlier item in the list when two items are
                    // due at the same moment. For example, weekly Monday 20:00 against daily 18:00
                    // on a Thursday at 10:00 gives Monday against Thursday 18:00, so the daily
                    // item is chosen.
                    if (temp1 > temp2)
                    {
                        // The stored StartTime is kept, not temp2; callers compare this value with
                        // stored StartTime values.
                        NextTime = item.StartTime;
                        rule = item.RuleCode;
                    }
                }
            }
            OutputString("checkNextTime End");
            return NextTime;
        }


        /// <summary>
        /// 取得下一次排程時間，透過 StartTime 與 RecordRule 取得。
        /// </summary>
        /// <param name="StartTime">開始時間</param>
        /// <param name="rule">規則</param>
        /// <returns></returns>
        private DateTime getNextTime(DateTime StartTime, RecordRule rule)
        {
            OutputString("getNextTime");
            DateTime NextTime = StartTime;
            TimeSpan temp = System.TimeSpan.Parse("0:0:0");
            // A negative value means StartTime is already in the past; the rules below then step
            // forward in whole days, which keeps the time of day.
            temp = StartTime.Subtract( System.DateTime.Now );
            double MilliSeconds = 0f;

            switch (rule)
            {
                // Example: with the time now at 10:00, a StartTime of yesterday 20:00 gives index
                // 1, which is today 20:00 and in the future, so that occurrence is returned.
                case RecordRule.Everyday:
                    // 如果設定時間已過了
                    if (temp.TotalMilliseconds < 0)
                    {
                        MilliSeconds = temp.TotalMilliseconds;

                        int index = 1;

                        while (MilliSeconds < 0)
                        {
                            NextTime = StartTime.AddDays(index);
                            temp = NextTime.Subtract(DateTime.Now);
                            MilliSeconds = temp.TotalMilliseconds;
                            index++;
                        }
                    }
                    else 
                    {
                        NextTime = StartTime;
                    }

                    break;
                // Example: on a Thursday at 10:00, a StartTime of Tuesday 20:00 is stepped one day
                // at a time (Wednesday 20:00 is past, Thursday 20:00 is the wrong day, and so on)
                // until it reaches Monday 20:00, with index 6.
                case RecordRule.Every_Monday:
                    // 如果設定時間已過了
                    if (temp.TotalMilliseconds < 0)
                    {
                        MilliSeconds = temp.TotalMilliseconds;

                        int index = 1;

                        while (MilliSeconds < 0 || NextTime.DayOfWeek != DayOfWeek.Monday )
                        {
                            NextTime = StartTime.AddDays(index);
                            temp = NextTime.Subtract(DateTime.Now);
                            MilliSeconds = temp.TotalMilliseconds;
                            index++;
                        }
                    }
                    // 或是必須往後推算直到星期一到來
                    while (NextTime.DayOfWeek != DayOfWeek.Monday )
                    {
                        // This also covers a future StartTime on the wrong weekday. For example, a
                        // start next Wednesday becomes that week's following Monday, five days
                        // later.
                        NextTime = NextTime.AddDays(1);
                    }
                    break;
                case RecordRule.Every_Tuesday:
                    // 如果設定時間已過了
                    if (temp.TotalMilliseconds < 0)
                    {
                        MilliSeconds = temp.TotalMilliseconds;
                        
                        int index = 1;
                        
                        while (MilliSeconds < 0 || NextTime.DayOfWeek != DayOfWeek.Tuesday)
                        {
                            NextTime = StartTime.AddDays(index);
                            temp = NextTime.Subtract(DateTime.Now);
                            MilliSeconds = temp.TotalMilliseconds;
                            index++;
                        }
                    }
                    // 或是必須往後推算直到星期二到來
                    while (NextTime.DayOfWeek != DayOfWeek.Tuesday )
                    {
                        NextTime = NextTime.AddDays(1);
                    }
                    break;
                case RecordRule.Every_Wednesday:
                    // 如果設定時間已過了
                    if (temp.TotalMilliseconds < 0)
                    {
                        MilliSeconds = temp.TotalMilliseconds;

                        int index = 1;

                        while (MilliSeconds < 0 || NextTime.DayOfWeek != DayOfWeek.Wednesday)
                        {
                            NextTime = StartTime.AddDays(index);
                            temp = NextTime.Subtract(DateTime.Now);
                            MilliSeconds = temp.TotalMilliseconds;
                            index++;
                            
                        }
                    }
                    // 或是必須往後推算直到星期三到來
                    while (NextTime.DayOfWeek != DayOfWeek.Wednesday)
                    {
                        NextTime = NextTime.AddDays(1);
                    }
                    break;
                case RecordRule.Every_Thursday:
                    // 如果設定時間已過了
                    if (temp.TotalMilliseconds < 0)
                    {
                        MilliSeconds = temp.TotalMilliseconds;

                        int index = 1;

                        while (MilliSeconds < 0 || NextTime.DayOfWeek != DayOfWeek.Thursday)
                        {
                            NextTime = StartTime.AddDays(index);
                            temp = NextTime.Subtract(DateTime.Now);
                            MilliSeconds = temp.TotalMilliseconds;
                            index++;
                        }
                    }
                    // 或是必須往後推算直到星期四到來
                    while (NextTime.DayOfWeek != DayOfWeek.Thursday)
                    {
                        NextTime = NextTime.AddDays(1);
                    }
                    break;
                case RecordRule.Every_Friday:
                    // 如果設定時間已過了
                    if (temp.TotalMilliseconds < 0)
                    {
                        MilliSeconds = temp.TotalMilliseconds;

                        int index = 1;

                        while (MilliSeconds < 0 || NextTime.DayOfWeek != DayOfWeek.Friday)
                        {
                            NextTime = StartTime.AddDays(index);
                            temp = NextTime.Subtract(DateTime.Now);
                            MilliSeconds = temp.TotalMilliseconds;
                            index++;
                        }
                    }
                    // 或是必須往後推算直到星期五到來
                    while (NextTime.DayOfWeek != DayOfWeek.Friday)
                    {
                        NextTime = NextTime.AddDays(1);
                    }
                    break;
                case RecordRule.Every_Saturday:
                    // 如果設定時間已過了
                    if (temp.TotalMilliseconds < 0)
                    {
                        MilliSeconds = temp.TotalMilliseconds;

                        int index = 1;

                        while (MilliSeconds < 0 || NextTime.DayOfWeek != DayOfWeek.Saturday)
                        {
                            NextTime = StartTime.AddDays(index);
                            temp = NextTime.Subtract(DateTime.Now);
                            MilliSeconds = temp.TotalMilliseconds;
                            index++;
                        }
                    }
                    // 或是必須往後推算直到星期六到來
                    while (NextTime.DayOfWeek != DayOfWeek.Saturday)
                    {
                        NextTime = NextTime.AddDays(1);
                    }
                    break;
                case RecordRule.Every_Monday_to_Thursday:
                    // 如果設定時間已過了
                    if (temp.TotalMilliseconds < 0)
                    {
                        MilliSeconds = temp.TotalMilliseconds;

                        int index = 1;

                        // A day passes only when it is neither past nor a Friday, Saturday or
                        // Sunday.
                        while (MilliSeconds < 0 || NextTime.DayOfWeek == DayOfWeek.Saturday || NextTime.DayOfWeek == DayOfWeek.Sunday || NextTime.DayOfWeek == DayOfWeek.Friday)
                        {
                            NextTime = StartTime.AddDays(index);
                            temp = NextTime.Subtract(DateTime.Now);
                            MilliSeconds = temp.TotalMilliseconds;
                            index++;
                        }
                    }
                    // 或是必須往後推算直到星期一次到星期四間到來
                    while (NextTime.DayOfWeek == DayOfWeek.Saturday || NextTime.DayOfWeek == DayOfWeek.Sunday || NextTime.DayOfWeek == DayOfWeek.Friday)
                    {
                        NextTime = NextTime.AddDays(1);
                    }
                    break;
                case RecordRule.Every_Monday_to_Friday:
                    // 如果設定時間已過了
                    if (temp.TotalMilliseconds < 0)
                    {
                        MilliSeconds = temp.TotalMilliseconds;

                        int index = 1;

                        while (MilliSeconds < 0 || NextTime.DayOfWeek == DayOfWeek.Saturday || NextTime.DayOfWeek == DayOfWeek.Sunday)
                        {
                            NextTime = StartTime.AddDays(index);
                            temp = NextTime.Subtract(DateTime.Now);
                            MilliSeconds = temp.TotalMilliseconds;
                            index++;
                        }
                    }
                    // 或是必須往後推算直到星期一次到星期五間到來
                    while (NextTime.DayOfWeek == DayOfWeek.Saturday || NextTime.DayOfWeek == DayOfWeek.Sunday)
                    {
                        NextTime = NextTime.AddDays(1);
                    }
                    break;
                case RecordRule.Every_Monday_to_Saturday:
                    // 如果設定時間已過了
                    if (temp.TotalMilliseconds < 0)
                    {
                        MilliSeconds = temp.TotalMilliseconds;

                        int index = 1;

                        // Only Sunday is skipped, so Monday through Saturday all qualify.
                        while (MilliSeconds < 0 || NextTime.DayOfWeek == DayOfWeek.Sunday)
                        {
                            NextTime = StartTime.AddDays(index);
                            temp = NextTime.Subtract(DateTime.Now);
                            MilliSeconds = temp.TotalMilliseconds;
                            index++;
                        }
                    }
                    // 或是必須往後推算直到星期一次到星期六間到來
                    while (NextTime.DayOfWeek == DayOfWeek.Sunday)
                    {
                        NextTime = NextTime.AddDays(1);
                    }
                    break;
                case RecordRule.Every_Saturday_and_Suday:
                    // 如果設定時間已過了
                    if (temp.TotalMilliseconds < 0)
                    {
                        MilliSeconds = temp.TotalMilliseconds;

                        int index = 1;

                        // Either weekend day is accepted; the second loop below moves forward
                        // until it reaches a Saturday, or stops early on a Sunday.
                        while (MilliSeconds < 0 || (NextTime.DayOfWeek != DayOfWeek.Saturday && NextTime.DayOfWeek != DayOfWeek.Sunday))
                        {
                            NextTime = StartTime.AddDays(index);
                            temp = NextTime.Subtract(DateTime.Now);
                            MilliSeconds = temp.TotalMilliseconds;
                            index++;
                        }
                    }
                    // 或是必須往後推算直到星期六或星期日到來
                    while (NextTime.DayOfWeek != DayOfWeek.Saturday  )
                    {
                        // Without this break the loop would move past Sunday on to the next
                        // Saturday.
                        if (NextTime.DayOfWeek == DayOfWeek.Sunday) break;
                        NextTime = NextTime.AddDays(1);
                    }
                    break;

                case RecordRule.Every_Sunday:
                    // 如果設定時間已過了
                    if (temp.TotalMilliseconds < 0)
                    {
                        MilliSeconds = temp.TotalMilliseconds;

                        int index = 1;

                        while (MilliSeconds < 0 || NextTime.DayOfWeek != DayOfWeek.Sunday )
                        {
                            NextTime = StartTime.AddDays(index);
                            temp = NextTime.Subtract(DateTime.Now);
                            MilliSeconds = temp.TotalMilliseconds;
                            index++;
                        }
                    }
                    // 或是必須往後推算直到星期日到來
                    while (NextTime.DayOfWeek != DayOfWeek.Sunday)
                    {
                        NextTime = NextTime.AddDays(1);
                    }
                    break;
                // These combined rules, Only_Once and any other value all use the default branch:
                // the start is moved forward by whole days until it is in the future, with no
                // weekday filter. A past one-time item is therefore ranked by the next day on
                // which its time comes round.
                case RecordRule.Every_Sunday | RecordRule.Every_Monday:
                case RecordRule.Every_Sunday | RecordRule.Every_Monday | RecordRule.Every_Tuesday | RecordRule.Every_Wednesday | RecordRule.Every_Thursday:
                case RecordRule.Every_Sunday | RecordRule.Every_Monday | RecordRule.Every_Tuesday | RecordRule.Every_Wednesday | RecordRule.Every_Thursday | RecordRule.Every_Friday:
                default:
                    // 如果設定時間已過了
                    if (temp.TotalMilliseconds < 0)
                    {
                        MilliSeconds = temp.TotalMilliseconds;

                        // Index 0 repeats StartTime itself, which is known to be past, so the
                        // first real step forward is one day, as in the other branches.
                        int index = 0;

                        while (MilliSeconds < 0)
                        {
                            NextTime = StartTime.AddDays(index);
                            temp = NextTime.Subtract(DateTime.Now);
                            MilliSeconds = temp.TotalMilliseconds;
                            index++;
                        }
                    }
                    else
                    {
                        NextTime = StartTime;
                    }
                    break;
            }
            OutputString("getNextTime End");
            return NextTime;
        }

        /// <summary>
        /// 透過 DevicePath 判斷出裝置的 VendorID 與 DeviceID 資訊。
        /// </summary>
        /// <param name="DevicePath"></param>
        /// <returns></returns>
        private string getFilterID(string DevicePath)
        {
            // Returns "" when the path contains neither "pci" nor "usb"; both checks are
            // case-sensitive.
            string r = string.Empty;
            
            int index;

            // Example: a path containing "pci#ven_aaaa&dev_bbbb&subsys_cccccccc" gives
            // "aaaa,bbbb,cccccccc". The fields are taken by fixed length right after each marker:
            // 4, 4 and 8 characters.
            if (DevicePath.Contains("pci"))
            {
                index = DevicePath.IndexOf("ven_");
                r = DevicePath.Substring(index + 4, 4);
                index = DevicePath.IndexOf("dev_");
                r += "," + DevicePath.Substring(index + 4, 4);
                index = DevicePath.IndexOf("sys_");
                // "sys_" is found inside "subsys_", so the eight characters after it are taken.
                r += "," + DevicePath.Substring(index + 4, 8);
            }
            else if (DevicePath.Contains("usb"))
            {
                // Example: "usb#vid_aaaa&pid_bbbb" gives "aaaa,bbbb", with no third field.
                index = DevicePath.IndexOf("vid_");
                r = DevicePath.Substring(index + 4, 4);
                index = DevicePath.IndexOf("pid_");
                r += "," + DevicePath.Substring(index + 4, 4);
            }

            // The result is in the case used by the path; IsDeviceConflict upper-cases it only for
            // the INI section name.
            return r;
        }
        #endregion
    }
}
