/*
 * Saves and loads channel lists for five tuner modes (analog TV, FM, DVB-T, ATSC and DVB-S) as INI
 * files through the GetIniFile and SetInifile wrappers. Each channel is one section named by its
 * IndexNum, and most of its settings are packed into '#'-separated "Label:value" strings such as
 * Basic, Advance and VColor. The readers split these strings and parse the fields by position,
 * ignoring the labels, so each writer's field order must match its reader. A Group section holds
 * ten names under keys 0 to 9: the analog and digital readers copy them into groupName, and full
 * saves of those four modes read them before deleting the file and write them back. setRecord is
 * the write entry point: it rewrites the whole file for an array, merges one section for a single
 * record, and writes nothing when BeDefault is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace ChannelConfig
{
    /// <summary>
    /// Each call opens its own INI reader or writer on a path built from a folder and a file name,
    /// and disposes it before returning normally, so an instance keeps no file open; the only state
    /// carried between calls is DefaultDir and groupName.
    /// </summary>
    public class chConfig
    {
        //用于调试观察
        [DllImport("KERNEL32.DLL", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern void OutputDebugString(char[] Text);

        public static void OutputString(string errorMsg)
        {
        }

        /// <summary>
        /// Upper limit on the flags setCHState reads from its list; longer lists are cut to four,
        /// which is the DVB-T layout of Radio, Scrambled, TeletextAvalible and SubtitleAvalible.
        /// </summary>
        public const int CHStateCount = 4;
        /// <summary>
        /// Number of flags in a UserState value (Selected, Favorite, PLocked); setStateValue reads
        /// at most this many and pads with False, so every UserState string it builds has exactly
        /// three fields.
        /// </summary>
        public const int UserStateCount = 3;
        /// <summary>
        /// Number of VC fields in a VColor or UVColor value, matching the five colour properties
        /// each reader parses; setVMP also compares its list length against this value.
        /// </summary>
        public const int VideoColorCount = 5;

        /// <summary>
        /// Slot i holds key i of the Group section. The analog, DVB-T, ATSC and DVB-S readers
        /// refill all ten slots on each call, and a key missing from the file leaves an empty
        /// string in its slot.
        /// </summary>
        public string[] groupName = new string[10] { "", "", "", "", "", "", "", "", "", "" };

        /// <summary>
        /// Folder used by checkDefaultExist and getDefChannelCount, and the fallback folder
        /// setTotalRecord uses when it is handed an empty DirPath.
        /// </summary>
        public string DefaultDir;

        /// <summary>
        /// Only records the folder; nothing is checked or created here, and a missing folder is
        /// first created by setTotalRecord when a save runs.
        /// </summary>
        public chConfig(string Dir)
        {
            DefaultDir = Dir;
        }
        ~chConfig()
        {
        }

        /// <summary>
        /// True when fileName exists inside DefaultDir; the path is the two joined with a
        /// backslash, so fileName is taken as relative to that folder.
        /// </summary>
        public bool checkDefaultExist(string fileName)
        {
            string path = DefaultDir + "\\" + fileName;
            if (System.IO.File.Exists(path))
            {
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Fills chInfo in section order. There is no bound check here, so chInfo must have at
        /// least as many elements as the file has channel sections. The Group section is skipped;
        /// any other section name that is not an integer makes int.Parse throw.
        /// </summary>
        public bool getRecordbyFilename(string DirPath, string fileName, ref AnalogCHInfo[] chInfo)
        {
            // A missing file returns false before chInfo or groupName is changed, so the caller's
            // previous list stays as it was.
            string path = DirPath + "\\" + fileName;
            if (!System.IO.File.Exists(path)) return false;

            string temp;
            string[] basic, userstate, advance, vcolor, vmp;
            int tempint;
            // vstandard, mGroup and ratiotype are reused for every section; getStringtoStandard,
            // getStringtoGroup and getStringtoRatioType assign their ref output on every call, so
            // no value from one channel leaks into the next.
            int vstandard = 0;
            group mGroup = group.None;
            int ratiotype = 0;

            // index counts channel sections in the order GetAllSection returns them, so chInfo[0]
            // gets the first channel section of the file, whatever its number; the number itself
            // goes to IndexNum.
            int index = 0;
            // This reader serves the channel sections only; the group names are read through a
            // second reader that getGroupName opens and disposes on its own.
            TalviVel.GetIniFile ini = new TalviVel.GetIniFile(path);

            string[] secname = ini.GetAllSection();

            // Refills groupName from the Group section of the same file before the channels are
            // read; the result is not checked because existence was just confirmed.
            getGroupName(DirPath, fileName, ref groupName);
            foreach (string str in secname)
            {
                if (str == "Group") continue;
                // A section named 12 gives IndexNum 12; the same number names the section again
                // when setTotalRecord writes this channel back.
                tempint = int.Parse(str);
                chInfo[index].IndexNum = tempint;
                chInfo[index].CHName = ini.GetStrValue(str, "CHName", "");

                // Basic is required: an empty value splits into one empty field, and int.Parse("")
                // throws on the first field. For
                // "Num:3#IsLock:False#VStandard:PAL_DK#Freq:55250#MTS:1" the split gives five
                // fields, and getStringValue keeps the text after each colon, giving 3, False,
                // PAL_DK, 55250 and 1.
                temp = ini.GetStrValue(str, "Basic", "");
                temp = temp.Trim();
                basic = temp.Split('#');
                chInfo[index].CHNum = int.Parse(getStringValue(basic[0]));
                chInfo[index].IsLock = bool.Parse(getStringValue(basic[1]));
                // The standard is stored by name; a name getStringtoStandard does not list,
                // including VIDEO_NONE, reads back as 0.
                getStringtoStandard(getStringValue(basic[2]), ref vstandard);
                chInfo[index].Standard = vstandard;
                chInfo[index].Frequency = long.Parse(getStringValue(basic[3]));
                // AudioMode is stored as its raw number ("MTS:1"), not through
                // getAudioModetoString, so no name mapping applies here.
                chInfo[index].AudioMode = int.Parse(getStringValue(basic[4]));


                // UserState is optional for analog channels: without it all three flags are
                // cleared rather than left from an earlier read.
                temp = ini.GetStrValue(str, "UserState", "");
                if (temp != "")
                {
                    temp = temp.Trim();
                    userstate = temp.Split('#');
                    chInfo[index].BeSelected = getboolValue(userstate[0]);
                    chInfo[index].BeFavorite = getboolValue(userstate[1]);
                    chInfo[index].BeParentalLocked = getboolValue(userstate[2]);
                }
                else
                {
                    chInfo[index].BeSelected = false;
                    chInfo[index].BeFavorite = false;
                    chInfo[index].BeParentalLocked = false;
                }

                // Analog Advance has eight fields in the order written by
                // setAdvanceValue(AnalogCHInfo): Group, Vol, ABalance, Denoise, DLevel,
                // AdvDenoise, RatioType, Mute. If the key is absent these eight properties keep
                // whatever the chInfo entry already held.
                temp = ini.GetStrValue(str, "Advance", "");
                if (temp != "")
                {
                    temp = temp.Trim();
                    advance = temp.Split('#');
                    // A stored group such as "OneThree" becomes group.One | group.Three; an empty
                    // group text gives group.None.
                    getStringtoGroup(getStringValue(advance[0]), ref mGroup);
                    chInfo[index].CHGroup = mGroup;
                    chInfo[index].volume = int.Parse(getStringValue(advance[1]));
                    chInfo[index].AudioBalance = long.Parse(getStringValue(advance[2]));
                    chInfo[index].UseDenoise = bool.Parse(getStringValue(advance[3]));
                    chInfo[index].DenosieLevel = int.Parse(getStringValue(advance[4]));
                    chInfo[index].UseAdvDenoise = bool.Parse(getStringValue(advance[5]));
                    // "4/3" becomes RatioType.FourThree; any text not listed, an empty field
                    // included, becomes RatioType.Free.
                    getStringtoRatioType(getStringValue(advance[6]), ref ratiotype);
                    chInfo[index].KeepRatioType = ratiotype;
                    chInfo[index].bMute = bool.Parse(getStringValue(advance[7]));
                }
              
                // Analog colours are, by position, brightness, contrast, hue, saturation and
                // sharpness, the order setTotalRecord lists them in; if VColor is absent the five
                // properties keep their earlier values.
                temp = ini.GetStrValue(str, "VColor", "");
                if (temp != "")
                {
                    temp = temp.Trim();
                    vcolor = temp.Split('#');
                    chInfo[index].VideoBrightness = int.Parse(getStringValue(vcolor[0]));
                    chInfo[index].VideoContrast = int.Parse(getStringValue(vcolor[1]));
                    chInfo[index].VideoHue = int.Parse(getStringValue(vcolor[2]));
                    chInfo[index].VideoSaturation = int.Parse(getStringValue(vcolor[3]));
                    chInfo[index].VideoSharpness = int.Parse(getStringValue(vcolor[4]));
                }

                temp = ini.GetStrValue(str, "UVColor", "");//U盘导出的载体参数
                if (temp != "")
                {
                    temp = temp.Trim();
                    vcolor = temp.Split('#');
                    chInfo[index].UVideoBrightness = int.Parse(getStringValue(vcolor[0]));
                    chInfo[index].UVideoContrast = int.Parse(getStringValue(vcolor[1]));
                    chInfo[index].UVideoHue = int.Parse(getStringValue(vcolor[2]));
                    chInfo[index].UVideoSaturation = int.Parse(getStringValue(vcolor[3]));
                    chInfo[index].UVideoSharpness = int.Parse(getStringValue(vcolor[4]));
                }
                else
                {
                    // When UVColor is absent the five U values copy the colours just handled, so a
                    // file without UVColor yields equal sets; if VColor was also absent, the copy
                    // takes whatever the entry held before this call.
                    chInfo[index].UVideoBrightness = chInfo[index].VideoBrightness;
                    chInfo[index].UVideoContrast = chInfo[index].VideoContrast;
                    chInfo[index].UVideoHue = chInfo[index].VideoHue;
                    chInfo[index].UVideoSaturation = chInfo[index].VideoSaturation;
                    chInfo[index].UVideoSharpness = chInfo[index].VideoSharpness;
                }

                // VMP holds four numbers, left, top, width and height, from "L:..#T:..#W:..#H:..";
                // when the key is absent the entry keeps its earlier values.
                temp = ini.GetStrValue(str, "VMP", "");
                if (temp != "")
                {
                    temp = temp.Trim();
                    vmp = temp.Split('#');
                    chInfo[index].VMPLeft = int.Parse(getStringValue(vmp[0]));
                    chInfo[index].VMPTop = int.Parse(getStringValue(vmp[1]));
                    chInfo[index].VMPWidth = int.Parse(getStringValue(vmp[2]));
                    chInfo[index].VMPHeight = int.Parse(getStringValue(vmp[3]));
                }

                // Only channel sections reach here, so index equals the number of entries filled
                // so far.
                index++;
            }

            // Any Parse call that throws leaves this method with the exception, so a true result
            // means every channel section was parsed.
            ini.Dispose();
            return true;
        }

        /// <summary>
        /// Reads an FM list like the analog reader, but with no Group skip and no check against
        /// chInfo.Length: every section name must parse as an integer, and chInfo needs a slot for
        /// each section. setTotalRecord for FM arrays writes no Group section, so files it saves
        /// meet the first rule.
        /// </summary>
        public bool getRecordbyFilename(string DirPath, string fileName, ref FMInfo[] chInfo)
        {
            string path = DirPath + "\\" + fileName;
            if (!System.IO.File.Exists(path)) return false;

            string temp;
            string[] basic, userstate, advance;
            int tempint;
            int index = 0;

            group mGroup = group.None;

            TalviVel.GetIniFile ini = new TalviVel.GetIniFile(path);
            string[] secname = ini.GetAllSection();
            foreach (string str in secname)
            {
                tempint = int.Parse(str);
                chInfo[index].IndexNum = tempint;
                chInfo[index].CHName = ini.GetStrValue(str, "CHName", "");

                // FM Basic has three fields, Num, IsLock and Freq; "Num:2#IsLock:True#Freq:8800"
                // gives CHNum 2, IsLock true and Frequency 8800. Basic is required, because an
                // empty value fails in int.Parse.
                temp = ini.GetStrValue(str, "Basic", "");
                temp = temp.Trim();
                basic = temp.Split('#');
                chInfo[index].CHNum = int.Parse(getStringValue(basic[0]));

                chInfo[index].IsLock = bool.Parse(getStringValue(basic[1]));
                chInfo[index].Frequency = long.Parse(getStringValue(basic[2]));

                // As for analog channels, a missing UserState clears all three flags.
                temp = ini.GetStrValue(str, "UserState", "");
                if (temp != "")
                {
                    temp = temp.Trim();
                    userstate = temp.Split('#');
                    chInfo[index].BeSelected = getboolValue(userstate[0]);
                    chInfo[index].BeFavorite = getboolValue(userstate[1]);
                    chInfo[index].BeParentalLocked = getboolValue(userstate[2]);
                }
                else
                {
                    chInfo[index].BeSelected = false;
                    chInfo[index].BeFavorite = false;
                    chInfo[index].BeParentalLocked = false;
                }

                // FM Advance has four fields, Group, Vol, ABalance and Mute, written by
                // setAdvanceValue(FMInfo).
                temp = ini.GetStrValue(str, "Advance", "");
                if (temp != "")
                {
                    temp = temp.Trim();
                    advance = temp.Split('#');

                    getStringtoGroup(getStringValue(advance[0]), ref mGroup);
                    chInfo[index].CHGroup = mGroup;
                    chInfo[index].volume = int.Parse(getStringValue(advance[1]));
                    chInfo[index].AudioBalance = long.Parse(getStringValue(advance[2]));
                    chInfo[index].bMute = bool.Parse(getStringValue(advance[3]));
                }
                else
                {
                    // Without Advance the channel gets fixed values: no group, volume 70, balance
                    // 0 and not muted. The analog reader instead leaves these properties as they
                    // were.
                    chInfo[index].CHGroup = group.None;
                    chInfo[index].volume = 70;
                    chInfo[index].AudioBalance = 0;
                    chInfo[index].bMute = false;
                }

                index++;
            }

            ini.Dispose();
            return true;
        }

        /// <summary>
        /// Reads a DVB-T list. It skips Group, stops once chInfo is full and still returns true, so
        /// extra sections are dropped without notice. Every entry's AudioType, AudioPID and
        /// AudioDescript arrays must already exist with at least TotalAudioCount slots, since the
        /// audio loop assigns into them.
        /// </summary>
        public bool getRecordbyFilename(string DirPath, string fileName, ref DVBTCHInfo[] chInfo)
        {
            string path = DirPath + "\\" + fileName;
            if (!System.IO.File.Exists(path)) return false;

            string temp, temp1, temp2, temp3, temp4;
            string[] basic, chstate, userstate, advance, vcolor, audioarray;
            int vRatioType = 0;
            int tempint;
            int index = 0;

            group mGroup = group.None;

            TalviVel.GetIniFile ini = new TalviVel.GetIniFile(path);
            string[] secname = ini.GetAllSection();

            getGroupName(DirPath, fileName, ref groupName);
            foreach (string str in secname)
            {
                if (str == "Group") continue;
                // The check comes after the Group skip, so the Group section never uses a slot;
                // with a zero-length chInfo no channel is read, though groupName is still
                // refilled.
                if (index >= chInfo.Length) break;

                OutputString("m = " + index.ToString());
                OutputString("index = " + str);

                tempint = int.Parse(str);
                chInfo[index].IndexNum = tempint;
                OutputString("IndexNum = " + tempint.ToString());

                chInfo[index].CHName = ini.GetStrValue(str, "CHName", "");
                OutputString("CHName = " + chInfo[index].CHName);

                // Provider is a plain key, not a packed value; a missing one gives an empty
                // ProviderName.
                chInfo[index].ProviderName = ini.GetStrValue(str, "Provider", "");
                OutputString("ProviderName = " + chInfo[index].ProviderName);

                // DVB-T Basic has eight fields in the order of setBasicValue(DVBTCHInfo): Num,
                // LCN, Freq, Bandwidth, VideoType, VideoPID, TAC, CAI. VideoType is the raw
                // number, not the text from getVideoTypetoString, and the seventh field sets how
                // many audio tracks follow.
                temp = ini.GetStrValue(str, "Basic", "");
                temp = temp.Trim();
                basic = temp.Split('#');
                chInfo[index].CHNum = int.Parse(getStringValue(basic[0]));
                chInfo[index].LCN = int.Parse(getStringValue(basic[1]));
                chInfo[index].Frequency = long.Parse(getStringValue(basic[2]));
                chInfo[index].Bandwidth = int.Parse(getStringValue(basic[3]));
                chInfo[index].VideoType = int.Parse(getStringValue(basic[4]));
                chInfo[index].VideoPID = long.Parse(getStringValue(basic[5]));
                chInfo[index].TotalAudioCount = int.Parse(getStringValue(basic[6]));
                chInfo[index].CurrentAudioIndex = int.Parse(getStringValue(basic[7]));

                // TotalAudioCount, read from Basic just above, decides how many numbered keys are
                // read: with TAC:2 the loop reads AudioType0, AudioPID0 and AudioDescript0, then
                // the same keys with suffix 1. A missing numbered key gives 0 or an empty string,
                // and TAC:0 reads none.
                for (int j = 0; j < chInfo[index].TotalAudioCount; j++)
                {
                    temp1 = j.ToString();
                    chInfo[index].AudioType[j] = ini.GetIntValue(str, "AudioType" + temp1, 0);
                    chInfo[index].AudioPID[j] = ini.GetIntValue(str, "AudioPID" + temp1, 0);
                    chInfo[index].AudioDescript[j] = ini.GetStrValue(str, "AudioDescript" + temp1, "");
                }

                // Others has five fields: PMTPID, ServiceType, ServiceID, TeletextPID,
                // SubtitlePID. ServiceType goes through byte.Parse, so it must lie between 0 and
                // 255; Others is required, because an empty value fails in long.Parse.
                temp2 = ini.GetStrValue(str, "Others", "");
                temp2 = temp2.Trim();
                audioarray = temp2.Split('#');
                chInfo[index].PMTPID = long.Parse(getStringValue(audioarray[0]));
                chInfo[index].ServiceType = byte.Parse(getStringValue(audioarray[1]));
                chInfo[index].ServiceID = long.Parse(getStringValue(audioarray[2]));
                chInfo[index].TeletextPID = long.Parse(getStringValue(audioarray[3]));
                chInfo[index].SubtitlePID = long.Parse(getStringValue(audioarray[4]));

                // CHDescript is a plain key; when absent the description is an empty string.
                chInfo[index].CHDescript = ini.GetStrValue(str, "CHDescript", "");

                // PlpID is a bare number under its own key, not a Label:value field; an absent key
                // yields an empty string that long.Parse rejects, so each DVB-T section must carry
                // it.
                chInfo[index].PlpID = long.Parse(ini.GetStrValue(str, "PlpID", ""));

                // CHState holds four flags, Radio, Scrambled, TeletextAvalible and
                // SubtitleAvalible, as written by setCHState with "DVBT". It is required: an empty
                // value splits into one empty field, and bool.Parse throws.
                temp2 = ini.GetStrValue(str, "CHState", "");
                temp2 = temp2.Trim();
                chstate = temp2.Split('#');
                chInfo[index].IsRadio = getboolValue(chstate[0]);
                chInfo[index].IsScrambled = getboolValue(chstate[1]);
                chInfo[index].IsTeletextAvalible = getboolValue(chstate[2]);
                chInfo[index].IsSubtitleAvalible = getboolValue(chstate[3]);

                // Unlike the analog and FM readers, this one has no fallback for UserState, so an
                // empty value throws in bool.Parse.
                temp3 = ini.GetStrValue(str, "UserState", "");
                temp3 = temp3.Trim();
                userstate = temp3.Split('#');
                chInfo[index].BeSelected = getboolValue(userstate[0]);
                chInfo[index].BeFavorite = getboolValue(userstate[1]);
                chInfo[index].BeParentalLocked = getboolValue(userstate[2]);

                // Digital Advance has five fields: Group, Vol, RatioType, ABalance, Mute.
                // RatioType comes before ABalance here, the reverse of the analog layout, so each
                // reader keeps its own positions. An absent key leaves these properties unchanged.
                temp4 = ini.GetStrValue(str, "Advance", "");
                if (temp4 != "")
                {
                    temp4 = temp4.Trim();
                    advance = temp4.Split('#');
                    getStringtoGroup(getStringValue(advance[0]), ref mGroup);
                    chInfo[index].CHGroup = mGroup;
                    chInfo[index].volume = int.Parse(getStringValue(advance[1]));
                    getStringtoRatioType(getStringValue(advance[2]), ref vRatioType);
                    chInfo[index].KeepRatioType = vRatioType;
                    chInfo[index].AudioBalance = long.Parse(getStringValue(advance[3]));
                    chInfo[index].bMute = bool.Parse(getStringValue(advance[4]));
                }
        
                // Digital colours are, by position, brightness, HueCb, HueCr, contrast and
                // saturation; there is no sharpness field.
                temp4 = ini.GetStrValue(str, "VColor", "");
                if (temp4 != "")
                {
                    temp4 = temp4.Trim();
                    vcolor = temp4.Split('#');
                    chInfo[index].VideoBrightness = int.Parse(getStringValue(vcolor[0]));
                    chInfo[index].VideoHueCb = int.Parse(getStringValue(vcolor[1]));
                    chInfo[index].VideoHueCr = int.Parse(getStringValue(vcolor[2]));
                    chInfo[index].VideoContrast = int.Parse(getStringValue(vcolor[3]));
                    chInfo[index].VideoSaturation = int.Parse(getStringValue(vcolor[4]));
                }

                temp4 = ini.GetStrValue(str, "UVColor", "");//U盘导出的载体参数
                if (temp4 != "")
                {
                    temp4 = temp4.Trim();
                    vcolor = temp4.Split('#');
                    chInfo[index].UVideoBrightness = int.Parse(getStringValue(vcolor[0]));
                    chInfo[index].UVideoHueCb = int.Parse(getStringValue(vcolor[1]));
                    chInfo[index].UVideoHueCr = int.Parse(getStringValue(vcolor[2]));
                    chInfo[index].UVideoContrast = int.Parse(getStringValue(vcolor[3]));
                    chInfo[index].UVideoSaturation = int.Parse(getStringValue(vcolor[4]));
                }
                else
                {
                    // When UVColor is absent the U values copy the five colours above; these are
                    // earlier values if VColor was also absent.
                    chInfo[index].UVideoBrightness = chInfo[index].VideoBrightness;
                    chInfo[index].UVideoHueCb = chInfo[index].VideoHueCb;
                    chInfo[index].UVideoHueCr = chInfo[index].VideoHueCr;
                    chInfo[index].UVideoContrast = chInfo[index].VideoContrast;
                    chInfo[index].UVideoSaturation = chInfo[index].VideoSaturation;
                }
                
                index++;
            }

            ini.Dispose();
            return true;
        }

        /// <summary>
        /// Reads an ATSC list with the DVB-T flow: Group skip, stop when chInfo is full, and the
        /// same preconditions on the audio arrays. It has no Provider or PlpID key, Basic carries
        /// ten fields and CHState three.
        /// </summary>
        public bool getRecordbyFilename(string DirPath, string fileName, ref ATSCCHInfo[] chInfo)
        {
            string path = DirPath + "\\" + fileName;
            if (!System.IO.File.Exists(path)) return false;

            string temp, temp1, temp2, temp3, temp4;
            string[] basic, chstate, userstate, advance, vcolor, audioarray;
            int vRatioType = 0;
            int tempint;
            int index = 0;

            group mGroup = group.None;

            TalviVel.GetIniFile ini = new TalviVel.GetIniFile(path);
            string[] secname = ini.GetAllSection();

            getGroupName(DirPath, fileName, ref groupName);
            foreach (string str in secname)
            {
                if (str == "Group") continue;
                if (index >= chInfo.Length) break;

                OutputString("m = " + index.ToString());
                OutputString("index = " + str);

                tempint = int.Parse(str);
                chInfo[index].IndexNum = tempint;
                OutputString("IndexNum = " + tempint.ToString());
                chInfo[index].CHName = ini.GetStrValue(str, "CHName", "");
                OutputString("CHName = " + chInfo[index].CHName);

                // ATSC Basic order is Num, MajorNum, MinorNum, Modulation, Frequency, Bandwidth,
                // VideoType, VideoPID, TAC, CAI; for "Num:1#MajorNum:7#MinorNum:2#..." the major
                // and minor numbers are 7 and 2. TAC, the ninth field, drives the audio loop.
                temp = ini.GetStrValue(str, "Basic", "");
                temp = temp.Trim();
                basic = temp.Split('#');
                chInfo[index].CHNum = int.Parse(getStringValue(basic[0]));
                chInfo[index].ChannelMajorNum = int.Parse(getStringValue(basic[1]));
                chInfo[index].ChannelMinorNum = int.Parse(getStringValue(basic[2]));
                chInfo[index].ModulationMode = int.Parse(getStringValue(basic[3]));
                chInfo[index].Frequency = long.Parse(getStringValue(basic[4]));
                chInfo[index].Bandwidth = int.Parse(getStringValue(basic[5]));
                chInfo[index].VideoType = int.Parse(getStringValue(basic[6]));
                chInfo[index].VideoPID = long.Parse(getStringValue(basic[7]));
                chInfo[index].TotalAudioCount = int.Parse(getStringValue(basic[8]));
                chInfo[index].CurrentAudioIndex = int.Parse(getStringValue(basic[9]));

                // Same numbered audio keys as DVB-T: indices 0 up to TotalAudioCount minus one,
                // with 0 or an empty string for a missing key.
                for (int j = 0; j < chInfo[index].TotalAudioCount; j++)
                {
                    temp1 = j.ToString();
                    chInfo[index].AudioType[j] = ini.GetIntValue(str, "AudioType" + temp1, 0);
                    chInfo[index].AudioPID[j] = ini.GetIntValue(str, "AudioPID" + temp1, 0);
                    chInfo[index].AudioDescript[j] = ini.GetStrValue(str, "AudioDescript" + temp1, "");
                }

                // ATSC Others has three fields, TStreamID, SourceID and PMTPID, and is required
                // like the DVB-T one.
                temp2 = ini.GetStrValue(str, "Others", "");
                temp2 = temp2.Trim();
                audioarray = temp2.Split('#');
                chInfo[index].TStreamID = long.Parse(getStringValue(audioarray[0]));
                chInfo[index].SourceID = long.Parse(getStringValue(audioarray[1]));
                chInfo[index].PMTPID = long.Parse(getStringValue(audioarray[2]));

                chInfo[index].CHDescript = ini.GetStrValue(str, "CHDescript", "");

                // ATSC CHState is Radio, Scrambled and Hidden, written by setCHState with "ATSC";
                // like the other digital flag lists it must be present.
                temp2 = ini.GetStrValue(str, "CHState", "");
                temp2 = temp2.Trim();
                chstate = temp2.Split('#');
                chInfo[index].IsRadio = getboolValue(chstate[0]);
                chInfo[index].IsScrambled = getboolValue(chstate[1]);
                chInfo[index].IsHidden = getboolValue(chstate[2]);

                temp3 = ini.GetStrValue(str, "UserState", "");
                temp3 = temp3.Trim();
                userstate = temp3.Split('#');
                chInfo[index].BeSelected = getboolValue(userstate[0]);
                chInfo[index].BeFavorite = getboolValue(userstate[1]);
                chInfo[index].BeParentalLocked = getboolValue(userstate[2]);

                // Same five-field digital Advance layout as DVB-T, parsed only when present.
                temp4 = ini.GetStrValue(str, "Advance", "");
                if (temp4 != "")
                {
                    temp4 = temp4.Trim();
                    advance = temp4.Split('#');
                    getStringtoGroup(getStringValue(advance[0]), ref mGroup);
                    chInfo[index].CHGroup = mGroup;
                    chInfo[index].volume = int.Parse(getStringValue(advance[1]));
                    getStringtoRatioType(getStringValue(advance[2]), ref vRatioType);
                    chInfo[index].KeepRatioType = vRatioType;
                    chInfo[index].AudioBalance = long.Parse(getStringValue(advance[3]));
                    chInfo[index].bMute = bool.Parse(getStringValue(advance[4]));
                }
        
                temp4 = ini.GetStrValue(str, "VColor", "");
                if (temp4 != "")
                {
                    temp4 = temp4.Trim();
                    vcolor = temp4.Split('#');
                    chInfo[index].VideoBrightness = int.Parse(getStringValue(vcolor[0]));
                    chInfo[index].VideoHueCb = int.Parse(getStringValue(vcolor[1]));
                    chInfo[index].VideoHueCr = int.Parse(getStringValue(vcolor[2]));
                    chInfo[index].VideoContrast = int.Parse(getStringValue(vcolor[3]));
                    chInfo[index].VideoSaturation = int.Parse(getStringValue(vcolor[4]));
                }

                temp4 = ini.GetStrValue(str, "UVColor", "");//U盘导出的载体参数
                if (temp4 != "")
                {
                    temp4 = temp4.Trim();
                    vcolor = temp4.Split('#');
                    chInfo[index].UVideoBrightness = int.Parse(getStringValue(vcolor[0]));
                    chInfo[index].UVideoHueCb = int.Parse(getStringValue(vcolor[1]));
                    chInfo[index].UVideoHueCr = int.Parse(getStringValue(vcolor[2]));
                    chInfo[index].UVideoContrast = int.Parse(getStringValue(vcolor[3]));
                    chInfo[index].UVideoSaturation = int.Parse(getStringValue(vcolor[4]));
                }
                else
                {
                    // As in the other readers, a missing UVColor copies the colour values, so both
                    // sets start equal.
                    chInfo[index].UVideoBrightness = chInfo[index].VideoBrightness;
                    chInfo[index].UVideoHueCb = chInfo[index].VideoHueCb;
                    chInfo[index].UVideoHueCr = chInfo[index].VideoHueCr;
                    chInfo[index].UVideoContrast = chInfo[index].VideoContrast;
                    chInfo[index].UVideoSaturation = chInfo[index].VideoSaturation;
                }
                
                index++;
            }

            ini.Dispose();
            return true;
        }

        /// <summary>
        /// Reads a DVB-S list with the DVB-T flow and the same audio preconditions. Basic carries a
        /// symbol rate where DVB-T has a bandwidth, there is no PlpID, and the tuning settings
        /// follow as separate integer keys.
        /// </summary>
        public bool getRecordbyFilename(string DirPath, string fileName, ref DVBSCHInfo[] chInfo)
        {
            string path = DirPath + "\\" + fileName;
            if (!System.IO.File.Exists(path)) return false;

            string temp, temp1, temp2, temp3, temp4;
            string[] basic, chstate, userstate, advance, vcolor, audioarray;
            int vRatioType = 0;
            int tempint;
            int index = 0;

            group mGroup = group.None;

            TalviVel.GetIniFile ini = new TalviVel.GetIniFile(path);
            string[] secname = ini.GetAllSection();

            getGroupName(DirPath, fileName, ref groupName);
            foreach (string str in secname)
            {
                if (str == "Group") continue;
                if (index >= chInfo.Length) break;

                OutputString("m = " + index.ToString());
                OutputString("index = " + str);

                tempint = int.Parse(str);
                chInfo[index].IndexNum = tempint;
                OutputString("IndexNum = " + tempint.ToString());
                chInfo[index].CHName = ini.GetStrValue(str, "CHName", "");
                OutputString("CHName = " + chInfo[index].CHName);

                chInfo[index].ProviderName = ini.GetStrValue(str, "Provider", "");
                OutputString("ProviderName = " + chInfo[index].ProviderName);

                temp = ini.GetStrValue(str, "Basic", "");
                temp = temp.Trim();
                basic = temp.Split('#');
                chInfo[index].CHNum = int.Parse(getStringValue(basic[0]));
                chInfo[index].LCN = int.Parse(getStringValue(basic[1]));
                chInfo[index].Frequency = long.Parse(getStringValue(basic[2]));
                // The fourth Basic field is the symbol rate; the separate Symbolrate key read
                // further down replaces it.
                chInfo[index].Symbolrate = int.Parse(getStringValue(basic[3]));
                chInfo[index].VideoType = int.Parse(getStringValue(basic[4]));
                chInfo[index].VideoPID = long.Parse(getStringValue(basic[5]));
                chInfo[index].TotalAudioCount = int.Parse(getStringValue(basic[6]));
                chInfo[index].CurrentAudioIndex = int.Parse(getStringValue(basic[7]));

                for (int j = 0; j < chInfo[index].TotalAudioCount; j++)
                {
                    temp1 = j.ToString();
                    chInfo[index].AudioType[j] = ini.GetIntValue(str, "AudioType" + temp1, 0);
                    chInfo[index].AudioPID[j] = ini.GetIntValue(str, "AudioPID" + temp1, 0);
                    chInfo[index].AudioDescript[j] = ini.GetStrValue(str, "AudioDescript" + temp1, "");
                }

                temp2 = ini.GetStrValue(str, "Others", "");
                temp2 = temp2.Trim();
                audioarray = temp2.Split('#');
                chInfo[index].PMTPID = long.Parse(getStringValue(audioarray[0]));
                chInfo[index].ServiceType = byte.Parse(getStringValue(audioarray[1]));
                chInfo[index].ServiceID = long.Parse(getStringValue(audioarray[2]));
                chInfo[index].TeletextPID = long.Parse(getStringValue(audioarray[3]));
                chInfo[index].SubtitlePID = long.Parse(getStringValue(audioarray[4]));

                chInfo[index].CHDescript = ini.GetStrValue(str, "CHDescript", "");

                // DVB-S channels use the four-flag DVB-T CHState layout.
                temp2 = ini.GetStrValue(str, "CHState", "");
                temp2 = temp2.Trim();
                chstate = temp2.Split('#');
                chInfo[index].IsRadio = getboolValue(chstate[0]);
                chInfo[index].IsScrambled = getboolValue(chstate[1]);
                chInfo[index].IsTeletextAvalible = getboolValue(chstate[2]);
                chInfo[index].IsSubtitleAvalible = getboolValue(chstate[3]);

                temp3 = ini.GetStrValue(str, "UserState", "");
                temp3 = temp3.Trim();
                userstate = temp3.Split('#');
                chInfo[index].BeSelected = getboolValue(userstate[0]);
                chInfo[index].BeFavorite = getboolValue(userstate[1]);
                chInfo[index].BeParentalLocked = getboolValue(userstate[2]);

                temp4 = ini.GetStrValue(str, "Advance", "");
                if (temp4 != "")
                {
                    temp4 = temp4.Trim();
                    advance = temp4.Split('#');
                    getStringtoGroup(getStringValue(advance[0]), ref mGroup);
                    chInfo[index].CHGroup = mGroup;
                    chInfo[index].volume = int.Parse(getStringValue(advance[1]));
                    getStringtoRatioType(getStringValue(advance[2]), ref vRatioType);
                    chInfo[index].KeepRatioType = vRatioType;
                    chInfo[index].AudioBalance = long.Parse(getStringValue(advance[3]));
                    chInfo[index].bMute = bool.Parse(getStringValue(advance[4]));
                }
        
                temp4 = ini.GetStrValue(str, "VColor", "");
                if (temp4 != "")
                {
                    temp4 = temp4.Trim();
                    vcolor = temp4.Split('#');
                    chInfo[index].VideoBrightness = int.Parse(getStringValue(vcolor[0]));
                    chInfo[index].VideoHueCb = int.Parse(getStringValue(vcolor[1]));
                    chInfo[index].VideoHueCr = int.Parse(getStringValue(vcolor[2]));
                    chInfo[index].VideoContrast = int.Parse(getStringValue(vcolor[3]));
                    chInfo[index].VideoSaturation = int.Parse(getStringValue(vcolor[4]));
                }

                temp4 = ini.GetStrValue(str, "UVColor", "");//U盘导出的载体参数
                if (temp4 != "")
                {
                    temp4 = temp4.Trim();
                    vcolor = temp4.Split('#');
                    chInfo[index].UVideoBrightness = int.Parse(getStringValue(vcolor[0]));
                    chInfo[index].UVideoHueCb = int.Parse(getStringValue(vcolor[1]));
                    chInfo[index].UVideoHueCr = int.Parse(getStringValue(vcolor[2]));
                    chInfo[index].UVideoContrast = int.Parse(getStringValue(vcolor[3]));
                    chInfo[index].UVideoSaturation = int.Parse(getStringValue(vcolor[4]));
                }
                else
                {
                    chInfo[index].UVideoBrightness = chInfo[index].VideoBrightness;
                    chInfo[index].UVideoHueCb = chInfo[index].VideoHueCb;
                    chInfo[index].UVideoHueCr = chInfo[index].VideoHueCr;
                    chInfo[index].UVideoContrast = chInfo[index].VideoContrast;
                    chInfo[index].UVideoSaturation = chInfo[index].VideoSaturation;
                }

                // The separate Symbolrate key is read last, so its value, or 0 when the key is
                // absent, replaces the one taken from Basic.
                chInfo[index].Symbolrate = ini.GetIntValue(str, "Symbolrate", 0);
                chInfo[index].DiseqcIndex = ini.GetIntValue(str, "DiseqcIndex", 0);
                // Each tuning key is cast straight to its enum; a missing key gives -1, and C#
                // keeps such a value in the enum field even if no member is declared for it.
                chInfo[index].Polarisation = (Polarisation)ini.GetIntValue(str, "Polarisation", -1);
                chInfo[index].FecRate = (BinaryConvolutionCodeRate)ini.GetIntValue(str, "FecRate", -1);
                chInfo[index].ModulationType = (ModulationType)ini.GetIntValue(str, "ModulationType", -1);
                chInfo[index].RollOff = (RollOff)ini.GetIntValue(str, "RollOff", -1);
                chInfo[index].Pilot = (Pilot)ini.GetIntValue(str, "Pilot", -1);
                
                index++;
            }

            ini.Dispose();
            return true;
        }

        /// <summary>
        /// Fills GName[0] to GName[9] from keys 0 to 9 of the Group section, so GName needs at
        /// least ten slots. A missing key gives an empty string, and a missing file returns false
        /// with GName untouched.
        /// </summary>
        public bool getGroupName(string DirPath, string fileName, ref string[] GName)
        {
            string path = DirPath + "\\" + fileName;
            if (!System.IO.File.Exists(path)) return false;

            TalviVel.GetIniFile ini = new TalviVel.GetIniFile(path);
            for (int i = 0; i < 10; i++)
            {
                GName[i] = ini.GetStrValue("Group", i.ToString(), "");
            }

            ini.Dispose();
            return true;
        }

        /// <summary>
        /// Works on an existing file only: without one it returns false and writes nothing. GName
        /// goes to writeGroupName, which needs ten entries and adds nothing for null.
        /// </summary>
        public bool setGroupName(string DirPath, string fileName, string[] GName)
        {
            string path = DirPath + "\\" + fileName;
            if (!System.IO.File.Exists(path)) return false;

            TalviVel.SetInifile ini = new TalviVel.SetInifile(path);
            writeGroupName(ini, GName);

            ini.Dispose();
            return true;
        }

        /// <summary>
        /// The group names of an existing channel file, or null when it has no Group section. A
        /// full save deletes the file and writes them back through writeGroupName.
        /// </summary>
        private string[] getGroupNameToKeep(string DirPath, string fileName)
        {
            string path = DirPath + "\\" + fileName;
            if (!System.IO.File.Exists(path)) return null;

            TalviVel.GetIniFile ini = new TalviVel.GetIniFile(path);
            bool hasGroup = ini.GetAllSection().Contains("Group");
            ini.Dispose();
            if (!hasGroup) return null;

            string[] GName = new string[10];
            getGroupName(DirPath, fileName, ref GName);
            return GName;
        }

        /// <summary>
        /// Adds keys "0" through "9" of section "Group" to the changes of ini. Null adds nothing.
        /// </summary>
        private void writeGroupName(TalviVel.SetInifile ini, string[] GName)
        {
            if (GName == null) return;
            for (int i = 0; i < 10; i++)
            {
                ini.SetStrValue("Group", i.ToString(), GName[i]);
            }
        }

        /// <summary>
        /// Whole-list save of analog channels: with BeDefault true nothing is written; otherwise
        /// setTotalRecord deletes the file and writes every named entry, keeping the group names.
        /// </summary>
        public void setRecord(string DirPath, string fileName, bool BeDefault, AnalogCHInfo[] chInfo)
        {
            if (BeDefault)
            {
                return;
            }
            else
            {
                //更新ini总信息
                setTotalRecord(DirPath, fileName, chInfo);
            }
        }
        /// <summary>
        /// Single analog channel: setTotalRecord writes this one section into the file in place, so
        /// other channels and the Group section remain.
        /// </summary>
        public void setRecord(string DirPath, string fileName, bool BeDefault, AnalogCHInfo chInfo)
        {
            if (BeDefault)
            {
                return;
            }
            else
            {
                //更新ini总信息
                setTotalRecord(DirPath, fileName, chInfo);
            }
        }

        /// <summary>
        /// Whole-list FM save; the FM setTotalRecord does not read group names before deleting, so
        /// a Group section already in the file is not carried over.
        /// </summary>
        public void setRecord(string DirPath, string fileName, bool BeDefault, FMInfo[] chInfo)
        {
            if (BeDefault)
            {
                return;
            }
            else
            {
                //更新ini总信息
                setTotalRecord(DirPath, fileName, chInfo);
            }
        }
        /// <summary>
        /// Single FM channel written in place, leaving the rest of the file as it is.
        /// </summary>
        public void setRecord(string DirPath, string fileName, bool BeDefault, FMInfo chInfo)
        {
            if (BeDefault)
            {
                return;
            }
            else
            {
                //更新ini总信息
                setTotalRecord(DirPath, fileName, chInfo);
            }
        }

        /// <summary>
        /// Whole-list DVB-T save; group names survive through getGroupNameToKeep and
        /// writeGroupName.
        /// </summary>
        public void setRecord(string DirPath, string fileName, bool BeDefault, DVBTCHInfo[] chInfo)
        {
            if (BeDefault)
            {
                return;
            }
            else
            {
                //更新ini总信息
                setTotalRecord(DirPath, fileName, chInfo);
            }
        }
        /// <summary>
        /// Single DVB-T channel written in place; the numbered audio keys written follow this
        /// record's TotalAudioCount.
        /// </summary>
        public void setRecord(string DirPath, string fileName, bool BeDefault, DVBTCHInfo chInfo)
        {
            if (BeDefault)
            {
                return;
            }
            else
            {
                //更新ini总信息
                setTotalRecord(DirPath, fileName, chInfo);
            }
        }

        /// <summary>
        /// Whole-list ATSC save, with group names carried over as for DVB-T.
        /// </summary>
        public void setRecord(string DirPath, string fileName, bool BeDefault, ATSCCHInfo[] chInfo)
        {
            if (BeDefault)
            {
                return;
            }
            else
            {
                //更新ini总信息
                setTotalRecord(DirPath, fileName, chInfo);
            }
        }
        /// <summary>
        /// Single ATSC channel written in place, without touching the Group section.
        /// </summary>
        public void setRecord(string DirPath, string fileName, bool BeDefault, ATSCCHInfo chInfo)
        {
            if (BeDefault)
            {
                return;
            }
            else
            {
                //更新ini总信息
                setTotalRecord(DirPath, fileName, chInfo);
            }
        }

        /// <summary>
        /// Whole-list DVB-S save, with group names carried over.
        /// </summary>
        public void setRecord(string DirPath, string fileName, bool BeDefault, DVBSCHInfo[] chInfo)
        {
            if (BeDefault)
            {
                return;
            }
            else
            {
                //更新ini总信息
                setTotalRecord(DirPath, fileName, chInfo);
            }
        }
        /// <summary>
        /// Single DVB-S channel written in place, including its separate tuning keys.
        /// </summary>
        public void setRecord(string DirPath, string fileName, bool BeDefault, DVBSCHInfo chInfo)
        {
            if (BeDefault)
            {
                return;
            }
            else
            {
                //更新ini总信息
                setTotalRecord(DirPath, fileName, chInfo);
            }
        }


        #region 公共部分

        /// <summary>
        /// Converts a standard number to the name stored in Basic. Any number not listed gives
        /// "VIDEO_NONE", which getStringtoStandard reads back as 0, so an unlisted standard does
        /// not survive a save and reload.
        /// </summary>
        public void getStandardtoString(int standard, ref string VStandard)
        {
            switch (standard)
            {
                case (int)TVStandard.NTSC_M:
                    VStandard = "NTSC_M";
                    break;
                case (int)TVStandard.NTSC_M_J:
                    VStandard = "NTSC_M_J";
                    break;
                case (int)TVStandard.PAL_BG:
                    VStandard = "PAL_BG";
                    break;
                case (int)TVStandard.PAL_DK:
                    VStandard = "PAL_DK";
                    break;
                case (int)TVStandard.PAL_I:
                    VStandard = "PAL_I";
                    break;
                case (int)TVStandard.PAL_M:
                    VStandard = "PAL_M";
                    break;
                case (int)TVStandard.PAL_N:
                    VStandard = "PAL_N";
                    break;
                case (int)TVStandard.PAL_60:
                    VStandard = "PAL_60";
                    break;
                case (int)TVStandard.SECAM_BG:
                    VStandard = "SECAM_BG";
                    break;
                case (int)TVStandard.SECAM_DK:
                    VStandard = "SECAM_DK";
                    break;
                case (int)TVStandard.SECAM_G:
                    VStandard = "SECAM_G";
                    break;
                case (int)TVStandard.SECAM_K:
                    VStandard = "SECAM_K";
                    break;
                case (int)TVStandard.SECAM_L:
                    VStandard = "SECAM_L";
                    break;
                default:
                    VStandard = "VIDEO_NONE";
                    break;
            }
        }

        /// <summary>
        /// Exact, case-sensitive match against the names getStandardtoString writes; "pal_dk", an
        /// empty field and "VIDEO_NONE" all give 0.
        /// </summary>
        public void getStringtoStandard(string VStandard, ref int standard)
        {
            switch (VStandard)
            {
                case "NTSC_M":
                    standard = (int)TVStandard.NTSC_M;
                    break;
                case "NTSC_M_J":
                    standard = (int)TVStandard.NTSC_M_J;
                    break;
                case "PAL_BG":
                    standard = (int)TVStandard.PAL_BG;
                    break;
                case "PAL_DK":
                    standard = (int)TVStandard.PAL_DK;
                    break;
                case "PAL_I":
                    standard = (int)TVStandard.PAL_I;
                    break;
                case "PAL_M":
                    standard = (int)TVStandard.PAL_M;
                    break;
                case "PAL_N":
                    standard = (int)TVStandard.PAL_N;
                    break;
                case "PAL_60":
                    standard = (int)TVStandard.PAL_60;
                    break;
                case "SECAM_BG":
                    standard = (int)TVStandard.SECAM_BG;
                    break;
                case "SECAM_DK":
                    standard = (int)TVStandard.SECAM_DK;
                    break;
                case "SECAM_G":
                    standard = (int)TVStandard.SECAM_G;
                    break;
                case "SECAM_K":
                    standard = (int)TVStandard.SECAM_K;
                    break;
                case "SECAM_L":
                    standard = (int)TVStandard.SECAM_L;
                    break;
                default:
                    standard = 0;
                    break;
            }
        }


        /// <summary>
        /// Only H264 keeps its own name; every other number, unknown ones included, is named
        /// "MPEG2".
        /// </summary>
        public void getVideoTypetoString(int videoType, ref string VType)
        {
            if (videoType == (int)DigitalVideoType.H264)
            {
                VType = "H264";
            }
            else
            { VType = "MPEG2"; }
        }

        /// <summary>
        /// Only the exact text "H264" maps to H264; anything else, empty text included, maps to
        /// MPEG2, so the pair round-trips these two types.
        /// </summary>
        public void getStringtoVideoTypet(string VType, ref int videoType)
        {
            if (VType == "H264")
            {
             videoType = (int)DigitalVideoType.H264;
            }
            else
            {
                videoType = (int)DigitalVideoType.MPEG2;
            }
        }

        /// <summary>
        /// Numbers other than AAC, AC3 and LATM are named "MPEG2", so an unknown audio type comes
        /// back as MPEG2 through getStringtoAudioType.
        /// </summary>
        public void getAudioTypetoString(int audioType, ref string AType)
        {
            switch ((int)audioType)
            {
                case (int)DigitalAudioType.AAC:
                    AType = "AAC";
                    break;
                case (int)DigitalAudioType.AC3:
                    AType = "AC3";
                    break;
                case (int)DigitalAudioType.LATM:
                    AType = "LATM";
                    break;
                default:
                    AType = "MPEG2";
                    break;
            }
        }

        /// <summary>
        /// Inverse of getAudioTypetoString: exact matches for AAC, AC3 and LATM, and MPEG2 for
        /// everything else.
        /// </summary>
        public void getStringtoAudioType(string AType, ref int audioType)
        {
            switch (AType)
            {
                case "AAC":
                    audioType = (int)DigitalAudioType.AAC;
                    break;
                case "AC3":
                    audioType = (int)DigitalAudioType.AC3;
                    break;
                case "LATM":
                    audioType = (int)DigitalAudioType.LATM;
                    break;
                default:
                    audioType = (int)DigitalAudioType.MPEG2;
                    break;
            }
        }

        /// <summary>
        /// Any unlisted ratio is written as "Free", which reads back as RatioType.Free.
        /// </summary>
        public void getRatioTypetoString(int ratioType, ref string RType)
        {
            switch (ratioType)
            {
                case (int)RatioType.Keep:
                    RType = "Keep";
                    break;
                case (int)RatioType.FourThree:
                    RType = "4/3";
                    break;
                case (int)RatioType.Sixteen:
                    RType = "16/9";
                    break;
                default:
                    RType = "Free";
                    break;
            }
        }

        /// <summary>
        /// Inverse of getRatioTypetoString. "4/3" and "16/9" contain neither ':' nor '#', so they
        /// pass through the packed Advance value intact; any other text yields RatioType.Free.
        /// </summary>
        public void getStringtoRatioType(string RType, ref int ratioType)
        {
            switch (RType)
            {
                case "Keep":
                    ratioType = (int)RatioType.Keep;
                    break;
                case "4/3":
                    ratioType = (int)RatioType.FourThree;
                    break;
                case "16/9":
                    ratioType = (int)RatioType.Sixteen;
                    break;
                default:
                    ratioType = (int)RatioType.Free;
                    break;
            }
        }

        /// <summary>
        /// Every unlisted mode is stored as "Mono".
        /// </summary>
        public void getAudioModetoString(int audiomode, ref string AMode)
        {
            switch (audiomode)
            {
                case (int)TVAudioMode.AudioStereo:
                    AMode = "AudioStereo";
                    break;
                case (int)TVAudioMode.DualA:
                    AMode = "DualA";
                    break;
                case (int)TVAudioMode.DualB:
                    AMode = "DualB";
                    break;
                case (int)TVAudioMode.DualC:
                    AMode = "DualC";
                    break;
                default:
                    AMode = "Mono";
                    break;
            }
        }

        /// <summary>
        /// Inverse of getAudioModetoString; unmatched text, empty included, gives Mono.
        /// </summary>
        public void getStringtoAudioMode(string AMode, ref int audiomode)
        {
            switch (AMode)
            {
                case "AudioStereo":
                    audiomode = (int)TVAudioMode.AudioStereo;
                    break;
                case "DualA":
                    audiomode = (int)TVAudioMode.DualA;
                    break;
                case "DualB":
                    audiomode = (int)TVAudioMode.DualB;
                    break;
                case "DualC":
                    audiomode = (int)TVAudioMode.DualC;
                    break;
                default:
                    audiomode = (int)TVAudioMode.Mono;
                    break;
            }
        }

        /// <summary>
        /// Builds the flags by substring search, so the order of the names and any text between
        /// them do not matter: "OneThree" and "Three One" both give One | Three, and text with none
        /// of the names gives group.None.
        /// </summary>
        public void getStringtoGroup(string sgroup, ref group chgroup)
        {
            // Starting from None means a value the caller left in chgroup never carries over into
            // the result.
            chgroup = group.None;
            if (sgroup.Contains("One"))
            {
                chgroup |= group.One;
            }
            if (sgroup.Contains("Two"))
            {
                chgroup |= group.Two;
            }
            if (sgroup.Contains("Three"))
            {
                chgroup |= group.Three;
            }
            if (sgroup.Contains("Four"))
            {
                chgroup |= group.Four;
            }
            if (sgroup.Contains("Five"))
            {
                chgroup |= group.Five;
            }
            if (sgroup.Contains("Six"))
            {
                chgroup |= group.Six;
            }
            if (sgroup.Contains("Seven"))
            {
                chgroup |= group.Seven;
            }
            if (sgroup.Contains("Eight"))
            {
                chgroup |= group.Eight;
            }
            if (sgroup.Contains("Nine"))
            {
                chgroup |= group.Nine;
            }
            if (sgroup.Contains("Ten"))
            {
                chgroup |= group.Ten;
            }
            if (sgroup.Contains("ATSC_VSB"))
            {
                chgroup |= group.ATSC_VSB;
            }
            if (sgroup.Contains("ATSC_QAM"))
            {
                chgroup |= group.ATSC_QAM;
            }
        }

        /// <summary>
        /// Counts every section of fileName inside DefaultDir, the Group section included when
        /// present; returns 0 when the file is missing.
        /// </summary>
        public int getDefChannelCount(string fileName)
        {
            int recordCount = 0;

            string path = DefaultDir + "\\" + fileName;
            if (!checkDefaultExist(fileName))
            {
                return 0;
            }

            TalviVel.GetIniFile ini = new TalviVel.GetIniFile(path);
            string[] secname = ini.GetAllSection();
            foreach (string str in secname)
            {
                recordCount++;
            }

            ini.Dispose();

            return recordCount;
        }

        /// <summary>
        /// Counts every channel section in the file; the Group section is no channel. Returns 0 if
        /// the file is missing.
        /// </summary>
        public int getTotalChannelCount(string DirPath, string fileName)
        {
            int recordCount = 0;

            string path = DirPath + "\\" + fileName;
            if (!System.IO.File.Exists(path))
            {
                return 0;
            }

            TalviVel.GetIniFile ini = new TalviVel.GetIniFile(path);
            string[] secname = ini.GetAllSection();
            foreach (string str in secname)
            {
                if (str == "Group") continue;
                recordCount++;
            }
            ini.Dispose();

            return recordCount;
        }

        #endregion

        #region 更新整合文件

        /// <summary>
        /// Full analog save. An empty DirPath falls back to DefaultDir, a missing folder is
        /// created, group names are captured, the old file is deleted, and every entry with a
        /// CHName is written as a new section.
        /// </summary>
        private void setTotalRecord(string DirPath, string fileName, AnalogCHInfo[] chInfo)
        {
            if (DirPath == "")
            {
                DirPath = DefaultDir;
            }
            // Directory.CreateDirectory also creates any missing parent folders of DirPath.
            if (!System.IO.Directory.Exists(DirPath))
            {
                System.IO.Directory.CreateDirectory(DirPath);
            }

            string path = DirPath + "\\" + fileName;
            // Must run before the delete below; read afterwards, it would find no file, and the
            // Group section would be missing from the rewritten list.
            string[] keepGroup = getGroupNameToKeep(DirPath, fileName);
            if (System.IO.File.Exists(path))
            {
                // Deleting first means channels no longer in the array leave no section behind;
                // only what this call sets reaches the new file.
                System.IO.File.Delete(path);
            }

            string cinfo;
            TalviVel.SetInifile ini = new TalviVel.SetInifile(path);

            for (int index = 0; index < chInfo.Length; index++)
            {
                // A null CHName marks an unused slot and writes nothing, while an empty name is
                // still saved; an array of 100 entries with 12 names yields 12 sections.
                if (chInfo[index].CHName != null)
                {
                    // The section is named by IndexNum, so two entries with the same number write
                    // into the same section.
                    cinfo = chInfo[index].IndexNum.ToString();
                    ini.SetStrValue(cinfo, "CHName", chInfo[index].CHName);

                    ini.SetStrValue(cinfo, "Basic", setBasicValue(chInfo[index]));

                    // The flags are listed in the order the reader expects: Selected, Favorite,
                    // PLocked.
                    List<bool> state = new List<bool>();
                    state.Add(chInfo[index].BeSelected);
                    state.Add(chInfo[index].BeFavorite);
                    state.Add(chInfo[index].BeParentalLocked);
                    ini.SetStrValue(cinfo, "UserState", setStateValue(state));
                    state.Clear();

                    ini.SetStrValue(cinfo, "Advance", setAdvanceValue(chInfo[index]));

                    // This order fixes the VC positions the analog reader maps back: brightness,
                    // contrast, hue, saturation, sharpness.
                    List<int> VideoColor = new List<int>();
                    VideoColor.Add(chInfo[index].VideoBrightness);
                    VideoColor.Add(chInfo[index].VideoContrast);
                    VideoColor.Add(chInfo[index].VideoHue);
                    VideoColor.Add(chInfo[index].VideoSaturation);
                    VideoColor.Add(chInfo[index].VideoSharpness);
                    ini.SetStrValue(cinfo, "VColor", setVideoColor(VideoColor));
                    VideoColor.Clear();

                    List<int> UVideoColor = new List<int>();//U盘导出的载体参数
                    // UVColor is always written here, so files from this save never need the
                    // reader's copy-from-VColor fallback.
                    UVideoColor.Add(chInfo[index].UVideoBrightness);
                    UVideoColor.Add(chInfo[index].UVideoContrast);
                    UVideoColor.Add(chInfo[index].UVideoHue);
                    UVideoColor.Add(chInfo[index].UVideoSaturation);
                    UVideoColor.Add(chInfo[index].UVideoSharpness);
                    ini.SetStrValue(cinfo, "UVColor", setVideoColor(UVideoColor));
                    UVideoColor.Clear();

                    // The order left, top, width, height fills the L, T, W and H fields the reader
                    // takes by position.
                    List<int> vmpinfo = new List<int>();
                    vmpinfo.Add(chInfo[index].VMPLeft);
                    vmpinfo.Add(chInfo[index].VMPTop);
                    vmpinfo.Add(chInfo[index].VMPWidth);
                    vmpinfo.Add(chInfo[index].VMPHeight);
                    ini.SetStrValue(cinfo, "VMP", setVMP(vmpinfo));
                    vmpinfo.Clear();
                }
            }
            // Group keys are added once all channels are set; null from getGroupNameToKeep (no
            // earlier file, or no Group section in it) adds nothing.
            writeGroupName(ini, keepGroup);
            ini.UpdateFile();
            ini.Dispose();

            return;
        }
        
        /// <summary>
        /// Single analog save. Nothing is deleted, so the section for IndexNum is written into the
        /// existing file, or into a new one, and other sections, Group included, are left as they
        /// are. A null CHName writes no keys.
        /// </summary>
        private void setTotalRecord(string DirPath, string fileName, AnalogCHInfo chInfo)
        {
            if (DirPath == "")
            {
                DirPath = DefaultDir;
            }
            if (!System.IO.Directory.Exists(DirPath))
            {
                System.IO.Directory.CreateDirectory(DirPath);
            }


            string path = DirPath + "\\" + fileName;

            string cinfo;
            TalviVel.SetInifile ini = new TalviVel.SetInifile(path);
            if (chInfo.CHName != null)
            {
                cinfo = chInfo.IndexNum.ToString();
                ini.SetStrValue(cinfo, "CHName", chInfo.CHName);

                ini.SetStrValue(cinfo, "Basic", setBasicValue(chInfo));

                List<bool> state = new List<bool>();
                state.Add(chInfo.BeSelected);
                state.Add(chInfo.BeFavorite);
                state.Add(chInfo.BeParentalLocked);
                ini.SetStrValue(cinfo, "UserState", setStateValue(state));
                state.Clear();

                ini.SetStrValue(cinfo, "Advance", setAdvanceValue(chInfo));

                List<int> VideoColor = new List<int>();
                VideoColor.Add(chInfo.VideoBrightness);
                VideoColor.Add(chInfo.VideoContrast);
                VideoColor.Add(chInfo.VideoHue);
                VideoColor.Add(chInfo.VideoSaturation);
                VideoColor.Add(chInfo.VideoSharpness);
                ini.SetStrValue(cinfo, "VColor", setVideoColor(VideoColor));
                VideoColor.Clear();

                List<int> UVideoColor = new List<int>();//U盘导出的载体参数
                UVideoColor.Add(chInfo.UVideoBrightness);
                UVideoColor.Add(chInfo.UVideoContrast);
                UVideoColor.Add(chInfo.UVideoHue);
                UVideoColor.Add(chInfo.UVideoSaturation);
                UVideoColor.Add(chInfo.UVideoSharpness);
                ini.SetStrValue(cinfo, "UVColor", setVideoColor(UVideoColor));
                UVideoColor.Clear();

                List<int> vmpinfo = new List<int>();
                vmpinfo.Add(chInfo.VMPLeft);
                vmpinfo.Add(chInfo.VMPTop);
                vmpinfo.Add(chInfo.VMPWidth);
                vmpinfo.Add(chInfo.VMPHeight);
                ini.SetStrValue(cinfo, "VMP", setVMP(vmpinfo));
                vmpinfo.Clear();
            }
            ini.UpdateFile();
            ini.Dispose();

            return;
        }

        /// <summary>
        /// Full FM save with the same fallback folder, creation and delete steps as the analog one,
        /// but without capturing group names, so the new file has only channel sections holding
        /// CHName, Basic, UserState and Advance.
        /// </summary>
        private void setTotalRecord(string DirPath, string fileName, FMInfo[] chInfo)
        {
            if (DirPath == "")
            {
                DirPath = DefaultDir;
            }
            if (!System.IO.Directory.Exists(DirPath))
            {
                System.IO.Directory.CreateDirectory(DirPath);
            }

            string path = DirPath + "\\" + fileName;
            if (System.IO.File.Exists(path))
            {
                System.IO.File.Delete(path);
            }

            string cinfo;
            TalviVel.SetInifile ini = new TalviVel.SetInifile(path);

            for (int index = 0; index < chInfo.Length; index++)
            {
                if (chInfo[index].CHName != null)
                {
                    cinfo = chInfo[index].IndexNum.ToString();
                    ini.SetStrValue(cinfo, "CHName", chInfo[index].CHName);

                    ini.SetStrValue(cinfo, "Basic", setBasicValue(chInfo[index]));

                    List<bool> state = new List<bool>();
                    state.Add(chInfo[index].BeSelected);
                    state.Add(chInfo[index].BeFavorite);
                    state.Add(chInfo[index].BeParentalLocked);
                    ini.SetStrValue(cinfo, "UserState", setStateValue(state));
                    state.Clear();

                    ini.SetStrValue(cinfo, "Advance", setAdvanceValue(chInfo[index]));
                }
            }
            ini.UpdateFile();
            ini.Dispose();

            return;
        }

        /// <summary>
        /// Single FM save in place; only CHName, Basic, UserState and Advance are set for the
        /// section.
        /// </summary>
        private void setTotalRecord(string DirPath, string fileName, FMInfo chInfo)
        {
            if (DirPath == "")
            {
                DirPath = DefaultDir;
            }
            if (!System.IO.Directory.Exists(DirPath))
            {
                System.IO.Directory.CreateDirectory(DirPath);
            }


            string path = DirPath + "\\" + fileName;

            string cinfo;
            TalviVel.SetInifile ini = new TalviVel.SetInifile(path);
            if (chInfo.CHName != null)
            {
                cinfo = chInfo.IndexNum.ToString();
                ini.SetStrValue(cinfo, "CHName", chInfo.CHName);

                ini.SetStrValue(cinfo, "Basic", setBasicValue(chInfo));

                List<bool> state = new List<bool>();
                state.Add(chInfo.BeSelected);
                state.Add(chInfo.BeFavorite);
                state.Add(chInfo.BeParentalLocked);
                ini.SetStrValue(cinfo, "UserState", setStateValue(state));
                state.Clear();

                ini.SetStrValue(cinfo, "Advance", setAdvanceValue(chInfo));
            }
            ini.UpdateFile();
            ini.Dispose();

            return;
        }

        /// <summary>
        /// Full DVB-T save: the analog steps, plus Provider, numbered audio keys, Others,
        /// CHDescript, CHState, both colour sets and PlpID for each channel, with the group names
        /// written back at the end.
        /// </summary>
        private void setTotalRecord(string DirPath, string fileName, DVBTCHInfo[] chInfo)
        {
            if (DirPath == "")
            {
                DirPath = DefaultDir;
            }
            if (!System.IO.Directory.Exists(DirPath))
            {
                System.IO.Directory.CreateDirectory(DirPath);
            }

            string path = DirPath + "\\" + fileName;
            string[] keepGroup = getGroupNameToKeep(DirPath, fileName);
            if (System.IO.File.Exists(path))
            {
                System.IO.File.Delete(path);
            }

            string cinfo;
            TalviVel.SetInifile ini = new TalviVel.SetInifile(path);
            for (int index = 0; index < chInfo.Length; index++)
            {
                if (chInfo[index].CHName != null)
                {
                    cinfo = chInfo[index].IndexNum.ToString();
                    ini.SetStrValue(cinfo, "CHName", chInfo[index].CHName);
                    ini.SetStrValue(cinfo, "Provider", chInfo[index].ProviderName);

                    ini.SetStrValue(cinfo, "Basic", setBasicValue(chInfo[index]));

                    // One set of numbered keys per track up to TotalAudioCount; slots beyond an
                    // array's length are written as "0" or an empty string. With TotalAudioCount 3
                    // and an AudioType array of 2, AudioType2 is saved as "0".
                    for (int j = 0; j < chInfo[index].TotalAudioCount; j++)
                    {
                        string tempstr = j.ToString();
                        if (j >= chInfo[index].AudioType.Length)
                        {
                            ini.SetStrValue(cinfo, "AudioType" + tempstr, "0");
                        }
                        else
                        {
                            ini.SetStrValue(cinfo, "AudioType" + tempstr, chInfo[index].AudioType[j].ToString());
                        }
                        
                        if (j >= chInfo[index].AudioPID.Length)
                        {
                            ini.SetStrValue(cinfo, "AudioPID" + tempstr, "0");
                        }
                        else
                        {
                            ini.SetStrValue(cinfo, "AudioPID" + tempstr, chInfo[index].AudioPID[j].ToString());
                        }
                        

                        if (j >= chInfo[index].AudioDescript.Length)
                        {
                            ini.SetStrValue(cinfo, "AudioDescript" + tempstr, "");
                        }
                        else ini.SetStrValue(cinfo, "AudioDescript" + tempstr, chInfo[index].AudioDescript[j]);
                    }
                    ini.SetStrValue(cinfo, "Others", setOthersValue(chInfo[index]));
                    ini.SetStrValue(cinfo, "CHDescript", chInfo[index].CHDescript);

                    List<bool> chstate = new List<bool>();
                    chstate.Add(chInfo[index].IsRadio);
                    chstate.Add(chInfo[index].IsScrambled);
                    chstate.Add(chInfo[index].IsTeletextAvalible);
                    chstate.Add(chInfo[index].IsSubtitleAvalible);
                    // "DVBT" selects the four-flag layout; the list order must stay Radio,
                    // Scrambled, TeletextAvalible, SubtitleAvalible for the reader.
                    ini.SetStrValue(cinfo, "CHState", setCHState(chstate, "DVBT"));
                    chstate.Clear();

                    List<bool> state = new List<bool>();
                    state.Add(chInfo[index].BeSelected);
                    state.Add(chInfo[index].BeFavorite);
                    state.Add(chInfo[index].BeParentalLocked);
                    ini.SetStrValue(cinfo, "UserState", setStateValue(state));

                    ini.SetStrValue(cinfo, "Advance", setAdvanceValue(chInfo[index]));

                    // Digital colour order: brightness, HueCb, HueCr, contrast, saturation.
                    List<int> VideoColor = new List<int>();
                    VideoColor.Add(chInfo[index].VideoBrightness);
                    VideoColor.Add(chInfo[index].VideoHueCb);
                    VideoColor.Add(chInfo[index].VideoHueCr);
                    VideoColor.Add(chInfo[index].VideoContrast);
                    VideoColor.Add(chInfo[index].VideoSaturation);
                    ini.SetStrValue(cinfo, "VColor", setVideoColor(VideoColor));
                    VideoColor.Clear();

                    List<int> UVideoColor = new List<int>();//U盘导出的载体参数
                    UVideoColor.Add(chInfo[index].UVideoBrightness);
                    UVideoColor.Add(chInfo[index].UVideoHueCb);
                    UVideoColor.Add(chInfo[index].UVideoHueCr);
                    UVideoColor.Add(chInfo[index].UVideoContrast);
                    UVideoColor.Add(chInfo[index].UVideoSaturation);
                    ini.SetStrValue(cinfo, "UVColor", setVideoColor(UVideoColor));
                    UVideoColor.Clear();

                    // Written as a bare number, so the reader's long.Parse on the PlpID key
                    // succeeds.
                    ini.SetStrValue(cinfo, "PlpID", chInfo[index].PlpID.ToString());
                }
            }
            // Restores the group names captured before the delete.
            writeGroupName(ini, keepGroup);
            ini.UpdateFile();
            ini.Dispose();

            return;
        }
        /// <summary>
        /// Single DVB-T save in place, setting for one channel the same keys as the full save; the
        /// Group section is neither read nor written.
        /// </summary>
        private void setTotalRecord(string DirPath, string fileName, DVBTCHInfo chInfo)
        {
            if (DirPath == "")
            {
                DirPath = DefaultDir;
            }
            if (!System.IO.Directory.Exists(DirPath))
            {
                System.IO.Directory.CreateDirectory(DirPath);
            }

            string path = DirPath + "\\" + fileName;

            string cinfo;
            TalviVel.SetInifile ini = new TalviVel.SetInifile(path);

            if (chInfo.CHName != null)
            {
                cinfo = chInfo.IndexNum.ToString();
                ini.SetStrValue(cinfo, "CHName", chInfo.CHName);
                ini.SetStrValue(cinfo, "Provider", chInfo.ProviderName);

                ini.SetStrValue(cinfo, "Basic", setBasicValue(chInfo));

                for (int j = 0; j < chInfo.TotalAudioCount; j++)
                {
                    string tempstr = j.ToString();
                    if (j >= chInfo.AudioType.Length)
                    {
                        ini.SetStrValue(cinfo, "AudioType" + tempstr, "0");
                    }
                    else
                    {
                        ini.SetStrValue(cinfo, "AudioType" + tempstr, chInfo.AudioType[j].ToString());
                    }

                    if (j >= chInfo.AudioPID.Length)
                    {
                        ini.SetStrValue(cinfo, "AudioPID" + tempstr, "0");
                    }
                    else
                    {
                        ini.SetStrValue(cinfo, "AudioPID" + tempstr, chInfo.AudioPID[j].ToString());
                    }


                    if (j >= chInfo.AudioDescript.Length)
                    {
                        ini.SetStrValue(cinfo, "AudioDescript" + tempstr, "");
                    }
                    else ini.SetStrValue(cinfo, "AudioDescript" + tempstr, chInfo.AudioDescript[j]);
                }
                ini.SetStrValue(cinfo, "Others", setOthersValue(chInfo));
                ini.SetStrValue(cinfo, "CHDescript", chInfo.CHDescript);

                List<bool> chstate = new List<bool>();
                chstate.Add(chInfo.IsRadio);
                chstate.Add(chInfo.IsScrambled);
                chstate.Add(chInfo.IsTeletextAvalible);
                chstate.Add(chInfo.IsSubtitleAvalible);
                ini.SetStrValue(cinfo, "CHState", setCHState(chstate, "DVBT"));
                chstate.Clear();

                List<bool> state = new List<bool>();
                state.Add(chInfo.BeSelected);
                state.Add(chInfo.BeFavorite);
                state.Add(chInfo.BeParentalLocked);
                ini.SetStrValue(cinfo, "UserState", setStateValue(state));

                ini.SetStrValue(cinfo, "Advance", setAdvanceValue(chInfo));

                List<int> VideoColor = new List<int>();
                VideoColor.Add(chInfo.VideoBrightness);
                VideoColor.Add(chInfo.VideoHueCb);
                VideoColor.Add(chInfo.VideoHueCr);
                VideoColor.Add(chInfo.VideoContrast);
                VideoColor.Add(chInfo.VideoSaturation);
                ini.SetStrValue(cinfo, "VColor", setVideoColor(VideoColor));
                VideoColor.Clear();

                List<int> UVideoColor = new List<int>();//U盘导出的载体参数
                UVideoColor.Add(chInfo.UVideoBrightness);
                UVideoColor.Add(chInfo.UVideoHueCb);
                UVideoColor.Add(chInfo.UVideoHueCr);
                UVideoColor.Add(chInfo.UVideoContrast);
                UVideoColor.Add(chInfo.UVideoSaturation);
                ini.SetStrValue(cinfo, "UVColor", setVideoColor(UVideoColor));
                UVideoColor.Clear();

                ini.SetStrValue(cinfo, "PlpID", chInfo.PlpID.ToString());
            }
            ini.UpdateFile();
            ini.Dispose();

            return;
        }

        /// <summary>
        /// Full ATSC save: like DVB-T but without Provider and PlpID. CHState uses the three-flag
        /// "ATSC" layout, and the group names are written back.
        /// </summary>
        private void setTotalRecord(string DirPath, string fileName, ATSCCHInfo[] chInfo)
        {
            if (DirPath == "")
            {
                DirPath = DefaultDir;
            }
            if (!System.IO.Directory.Exists(DirPath))
            {
                System.IO.Directory.CreateDirectory(DirPath);
            }

            string path = DirPath + "\\" + fileName;
            string[] keepGroup = getGroupNameToKeep(DirPath, fileName);
            if (System.IO.File.Exists(path))
            {
                System.IO.File.Delete(path);
            }

            string cinfo;
            TalviVel.SetInifile ini = new TalviVel.SetInifile(path);
            for (int index = 0; index < chInfo.Length; index++)
            {
                if (chInfo[index].CHName != null)
                {
                    cinfo = chInfo[index].IndexNum.ToString();
                    ini.SetStrValue(cinfo, "CHName", chInfo[index].CHName);

                    ini.SetStrValue(cinfo, "Basic", setBasicValue(chInfo[index]));

                    for (int j = 0; j < chInfo[index].TotalAudioCount; j++)
                    {
                        string tempstr = j.ToString();
                        if (j >= chInfo[index].AudioType.Length)
                        {
                            ini.SetStrValue(cinfo, "AudioType" + tempstr, "0");
                        }
                        else
                        {
                            ini.SetStrValue(cinfo, "AudioType" + tempstr, chInfo[index].AudioType[j].ToString());
                        }

                        if (j >= chInfo[index].AudioPID.Length)
                        {
                            ini.SetStrValue(cinfo, "AudioPID" + tempstr, "0");
                        }
                        else
                        {
                            ini.SetStrValue(cinfo, "AudioPID" + tempstr, chInfo[index].AudioPID[j].ToString());
                        }


                        if (j >= chInfo[index].AudioDescript.Length)
                        {
                            ini.SetStrValue(cinfo, "AudioDescript" + tempstr, "");
                        }
                        else ini.SetStrValue(cinfo, "AudioDescript" + tempstr, chInfo[index].AudioDescript[j]);
                    }
                    ini.SetStrValue(cinfo, "Others", setOthersValue(chInfo[index]));
                    ini.SetStrValue(cinfo, "CHDescript", chInfo[index].CHDescript);

                    List<bool> chstate = new List<bool>();
                    chstate.Add(chInfo[index].IsRadio);
                    chstate.Add(chInfo[index].IsScrambled);
                    chstate.Add(chInfo[index].IsHidden);
                    // The "ATSC" layout takes three flags, so the list holds Radio, Scrambled and
                    // Hidden in that order.
                    ini.SetStrValue(cinfo, "CHState", setCHState(chstate, "ATSC"));
                    chstate.Clear();

                    List<bool> state = new List<bool>();
                    state.Add(chInfo[index].BeSelected);
                    state.Add(chInfo[index].BeFavorite);
                    state.Add(chInfo[index].BeParentalLocked);
                    ini.SetStrValue(cinfo, "UserState", setStateValue(state));

                    ini.SetStrValue(cinfo, "Advance", setAdvanceValue(chInfo[index]));

                    List<int> VideoColor = new List<int>();
                    VideoColor.Add(chInfo[index].VideoBrightness);
                    VideoColor.Add(chInfo[index].VideoHueCb);
                    VideoColor.Add(chInfo[index].VideoHueCr);
                    VideoColor.Add(chInfo[index].VideoContrast);
                    VideoColor.Add(chInfo[index].VideoSaturation);
                    ini.SetStrValue(cinfo, "VColor", setVideoColor(VideoColor));
                    VideoColor.Clear();

                    List<int> UVideoColor = new List<int>();//U盘导出的载体参数
                    UVideoColor.Add(chInfo[index].UVideoBrightness);
                    UVideoColor.Add(chInfo[index].UVideoHueCb);
                    UVideoColor.Add(chInfo[index].UVideoHueCr);
                    UVideoColor.Add(chInfo[index].UVideoContrast);
                    UVideoColor.Add(chInfo[index].UVideoSaturation);
                    ini.SetStrValue(cinfo, "UVColor", setVideoColor(UVideoColor));
                    UVideoColor.Clear();
                }
            }
            writeGroupName(ini, keepGroup);
            ini.UpdateFile();
            ini.Dispose();

            return;
        }
        /// <summary>
        /// Single ATSC save in place, without touching the Group section.
        /// </summary>
        private void setTotalRecord(string DirPath, string fileName, ATSCCHInfo chInfo)
        {
            if (DirPath == "")
            {
                DirPath = DefaultDir;
            }
            if (!System.IO.Directory.Exists(DirPath))
            {
                System.IO.Directory.CreateDirectory(DirPath);
            }

            string path = DirPath + "\\" + fileName;

            string cinfo;
            TalviVel.SetInifile ini = new TalviVel.SetInifile(path);

            if (chInfo.CHName != null)
            {
                cinfo = chInfo.IndexNum.ToString();
                ini.SetStrValue(cinfo, "CHName", chInfo.CHName);

                ini.SetStrValue(cinfo, "Basic", setBasicValue(chInfo));

                for (int j = 0; j < chInfo.TotalAudioCount; j++)
                {
                    string tempstr = j.ToString();
                    if (j >= chInfo.AudioType.Length)
                    {
                        ini.SetStrValue(cinfo, "AudioType" + tempstr, "0");
                    }
                    else
                    {
                        ini.SetStrValue(cinfo, "AudioType" + tempstr, chInfo.AudioType[j].ToString());
                    }

                    if (j >= chInfo.AudioPID.Length)
                    {
                        ini.SetStrValue(cinfo, "AudioPID" + tempstr, "0");
                    }
                    else
                    {
                        ini.SetStrValue(cinfo, "AudioPID" + tempstr, chInfo.AudioPID[j].ToString());
                    }


                    if (j >= chInfo.AudioDescript.Length)
                    {
                        ini.SetStrValue(cinfo, "AudioDescript" + tempstr, "");
                    }
                    else ini.SetStrValue(cinfo, "AudioDescript" + tempstr, chInfo.AudioDescript[j]);
                }
                ini.SetStrValue(cinfo, "Others", setOthersValue(chInfo));
                ini.SetStrValue(cinfo, "CHDescript", chInfo.CHDescript);

                List<bool> chstate = new List<bool>();
                chstate.Add(chInfo.IsRadio);
                chstate.Add(chInfo.IsScrambled);
                chstate.Add(chInfo.IsHidden);
                ini.SetStrValue(cinfo, "CHState", setCHState(chstate, "ATSC"));
                chstate.Clear();

                List<bool> state = new List<bool>();
                state.Add(chInfo.BeSelected);
                state.Add(chInfo.BeFavorite);
                state.Add(chInfo.BeParentalLocked);
                ini.SetStrValue(cinfo, "UserState", setStateValue(state));

                ini.SetStrValue(cinfo, "Advance", setAdvanceValue(chInfo));

                List<int> VideoColor = new List<int>();
                VideoColor.Add(chInfo.VideoBrightness);
                VideoColor.Add(chInfo.VideoHueCb);
                VideoColor.Add(chInfo.VideoHueCr);
                VideoColor.Add(chInfo.VideoContrast);
                VideoColor.Add(chInfo.VideoSaturation);
                ini.SetStrValue(cinfo, "VColor", setVideoColor(VideoColor));
                VideoColor.Clear();

                List<int> UVideoColor = new List<int>();//U盘导出的载体参数
                UVideoColor.Add(chInfo.UVideoBrightness);
                UVideoColor.Add(chInfo.UVideoHueCb);
                UVideoColor.Add(chInfo.UVideoHueCr);
                UVideoColor.Add(chInfo.UVideoContrast);
                UVideoColor.Add(chInfo.UVideoSaturation);
                ini.SetStrValue(cinfo, "UVColor", setVideoColor(UVideoColor));
                UVideoColor.Clear();
            }
            ini.UpdateFile();
            ini.Dispose();

            return;
        }

        /// <summary>
        /// Full DVB-S save: the DVB-T keys except PlpID, plus symbol rate, DiSEqC index and the
        /// tuning enums as separate integer keys; the group names are written back.
        /// </summary>
        private void setTotalRecord(string DirPath, string fileName, DVBSCHInfo[] chInfo)
        {
            if (DirPath == "")
            {
                DirPath = DefaultDir;
            }
            if (!System.IO.Directory.Exists(DirPath))
            {
                System.IO.Directory.CreateDirectory(DirPath);
            }

            string path = DirPath + "\\" + fileName;
            string[] keepGroup = getGroupNameToKeep(DirPath, fileName);
            if (System.IO.File.Exists(path))
            {
                System.IO.File.Delete(path);
            }

            string cinfo;
            TalviVel.SetInifile ini = new TalviVel.SetInifile(path);
            for (int index = 0; index < chInfo.Length; index++)
            {
                if (chInfo[index].CHName != null)
                {
                    cinfo = chInfo[index].IndexNum.ToString();
                    ini.SetStrValue(cinfo, "CHName", chInfo[index].CHName);
                    ini.SetStrValue(cinfo, "Provider", chInfo[index].ProviderName);

                    ini.SetStrValue(cinfo, "Basic", setBasicValue(chInfo[index]));

                    for (int j = 0; j < chInfo[index].TotalAudioCount; j++)
                    {
                        string tempstr = j.ToString();
                        if (j >= chInfo[index].AudioType.Length)
                        {
                            ini.SetStrValue(cinfo, "AudioType" + tempstr, "0");
                        }
                        else
                        {
                            ini.SetStrValue(cinfo, "AudioType" + tempstr, chInfo[index].AudioType[j].ToString());
                        }

                        if (j >= chInfo[index].AudioPID.Length)
                        {
                            ini.SetStrValue(cinfo, "AudioPID" + tempstr, "0");
                        }
                        else
                        {
                            ini.SetStrValue(cinfo, "AudioPID" + tempstr, chInfo[index].AudioPID[j].ToString());
                        }


                        if (j >= chInfo[index].AudioDescript.Length)
                        {
                            ini.SetStrValue(cinfo, "AudioDescript" + tempstr, "");
                        }
                        else ini.SetStrValue(cinfo, "AudioDescript" + tempstr, chInfo[index].AudioDescript[j]);
                    }
                    ini.SetStrValue(cinfo, "Others", setOthersValue(chInfo[index]));
                    ini.SetStrValue(cinfo, "CHDescript", chInfo[index].CHDescript);

                    List<bool> chstate = new List<bool>();
                    chstate.Add(chInfo[index].IsRadio);
                    chstate.Add(chInfo[index].IsScrambled);
                    chstate.Add(chInfo[index].IsTeletextAvalible);
                    chstate.Add(chInfo[index].IsSubtitleAvalible);
                    // DVB-S has the same four flags as DVB-T, so it shares the "DVBT" layout.
                    ini.SetStrValue(cinfo, "CHState", setCHState(chstate, "DVBT"));
                    chstate.Clear();

                    List<bool> state = new List<bool>();
                    state.Add(chInfo[index].BeSelected);
                    state.Add(chInfo[index].BeFavorite);
                    state.Add(chInfo[index].BeParentalLocked);
                    ini.SetStrValue(cinfo, "UserState", setStateValue(state));

                    ini.SetStrValue(cinfo, "Advance", setAdvanceValue(chInfo[index]));

                    List<int> VideoColor = new List<int>();
                    VideoColor.Add(chInfo[index].VideoBrightness);
                    VideoColor.Add(chInfo[index].VideoHueCb);
                    VideoColor.Add(chInfo[index].VideoHueCr);
                    VideoColor.Add(chInfo[index].VideoContrast);
                    VideoColor.Add(chInfo[index].VideoSaturation);
                    ini.SetStrValue(cinfo, "VColor", setVideoColor(VideoColor));
                    VideoColor.Clear();

                    List<int> UVideoColor = new List<int>();//U盘导出的载体参数
                    UVideoColor.Add(chInfo[index].UVideoBrightness);
                    UVideoColor.Add(chInfo[index].UVideoHueCb);
                    UVideoColor.Add(chInfo[index].UVideoHueCr);
                    UVideoColor.Add(chInfo[index].UVideoContrast);
                    UVideoColor.Add(chInfo[index].UVideoSaturation);
                    ini.SetStrValue(cinfo, "UVColor", setVideoColor(UVideoColor));
                    UVideoColor.Clear();


                    // Symbolrate is stored both inside Basic and as this key; the reader keeps
                    // this one.
                    ini.SetStrValue(cinfo, "Symbolrate", chInfo[index].Symbolrate.ToString());
                    ini.SetStrValue(cinfo, "DiseqcIndex", chInfo[index].DiseqcIndex.ToString());
                    // Convert.ToInt32 gives each enum's numeric value, which the reader casts back
                    // to the enum.
                    ini.SetStrValue(cinfo, "Polarisation", Convert.ToInt32(chInfo[index].Polarisation).ToString());
                    ini.SetStrValue(cinfo, "FecRate", Convert.ToInt32(chInfo[index].FecRate).ToString());
                    ini.SetStrValue(cinfo, "ModulationType", Convert.ToInt32(chInfo[index].ModulationType).ToString());
                    ini.SetStrValue(cinfo, "Rolloff", Convert.ToInt32(chInfo[index].RollOff).ToString());
                    ini.SetStrValue(cinfo, "Pilot", Convert.ToInt32(chInfo[index].Pilot).ToString());
                }
            }
            writeGroupName(ini, keepGroup);
            ini.UpdateFile();
            ini.Dispose();

            return;
        }
        /// <summary>
        /// Single DVB-S save in place, including the separate tuning keys.
        /// </summary>
        private void setTotalRecord(string DirPath, string fileName, DVBSCHInfo chInfo)
        {
            if (DirPath == "")
            {
                DirPath = DefaultDir;
            }
            if (!System.IO.Directory.Exists(DirPath))
            {
                System.IO.Directory.CreateDirectory(DirPath);
            }

            string path = DirPath + "\\" + fileName;

            string cinfo;
            TalviVel.SetInifile ini = new TalviVel.SetInifile(path);

            if (chInfo.CHName != null)
            {
                cinfo = chInfo.IndexNum.ToString();
                ini.SetStrValue(cinfo, "CHName", chInfo.CHName);
                ini.SetStrValue(cinfo, "Provider", chInfo.ProviderName);

                ini.SetStrValue(cinfo, "Basic", setBasicValue(chInfo));

                for (int j = 0; j < chInfo.TotalAudioCount; j++)
                {
                    string tempstr = j.ToString();
                    if (j >= chInfo.AudioType.Length)
                    {
                        ini.SetStrValue(cinfo, "AudioType" + tempstr, "0");
                    }
                    else
                    {
                        ini.SetStrValue(cinfo, "AudioType" + tempstr, chInfo.AudioType[j].ToString());
                    }

                    if (j >= chInfo.AudioPID.Length)
                    {
                        ini.SetStrValue(cinfo, "AudioPID" + tempstr, "0");
                    }
                    else
                    {
                        ini.SetStrValue(cinfo, "AudioPID" + tempstr, chInfo.AudioPID[j].ToString());
                    }


                    if (j >= chInfo.AudioDescript.Length)
                    {
                        ini.SetStrValue(cinfo, "AudioDescript" + tempstr, "");
                    }
                    else ini.SetStrValue(cinfo, "AudioDescript" + tempstr, chInfo.AudioDescript[j]);
                }
                ini.SetStrValue(cinfo, "Others", setOthersValue(chInfo));
                ini.SetStrValue(cinfo, "CHDescript", chInfo.CHDescript);

                List<bool> chstate = new List<bool>();
                chstate.Add(chInfo.IsRadio);
                chstate.Add(chInfo.IsScrambled);
                chstate.Add(chInfo.IsTeletextAvalible);
                chstate.Add(chInfo.IsSubtitleAvalible);
                ini.SetStrValue(cinfo, "CHState", setCHState(chstate, "DVBT"));
                chstate.Clear();

                List<bool> state = new List<bool>();
                state.Add(chInfo.BeSelected);
                state.Add(chInfo.BeFavorite);
                state.Add(chInfo.BeParentalLocked);
                ini.SetStrValue(cinfo, "UserState", setStateValue(state));

                ini.SetStrValue(cinfo, "Advance", setAdvanceValue(chInfo));

                List<int> VideoColor = new List<int>();
                VideoColor.Add(chInfo.VideoBrightness);
                VideoColor.Add(chInfo.VideoHueCb);
                VideoColor.Add(chInfo.VideoHueCr);
                VideoColor.Add(chInfo.VideoContrast);
                VideoColor.Add(chInfo.VideoSaturation);
                ini.SetStrValue(cinfo, "VColor", setVideoColor(VideoColor));
                VideoColor.Clear();

                List<int> UVideoColor = new List<int>();//U盘导出的载体参数
                UVideoColor.Add(chInfo.UVideoBrightness);
                UVideoColor.Add(chInfo.UVideoHueCb);
                UVideoColor.Add(chInfo.UVideoHueCr);
                UVideoColor.Add(chInfo.UVideoContrast);
                UVideoColor.Add(chInfo.UVideoSaturation);
                ini.SetStrValue(cinfo, "UVColor", setVideoColor(UVideoColor));
                UVideoColor.Clear();

                ini.SetStrValue(cinfo, "Symbolrate", chInfo.Symbolrate.ToString());
                ini.SetStrValue(cinfo, "DiseqcIndex", chInfo.DiseqcIndex.ToString());
                ini.SetStrValue(cinfo, "Polarisation", Convert.ToInt32(chInfo.Polarisation).ToString());
                ini.SetStrValue(cinfo, "FecRate", Convert.ToInt32(chInfo.FecRate).ToString());
                ini.SetStrValue(cinfo, "ModulationType", Convert.ToInt32(chInfo.ModulationType).ToString());
                ini.SetStrValue(cinfo, "Rolloff", Convert.ToInt32(chInfo.RollOff).ToString());
                ini.SetStrValue(cinfo, "Pilot", Convert.ToInt32(chInfo.Pilot).ToString());
            }
            ini.UpdateFile();
            ini.Dispose();

            return;
        }
        #endregion

        #region Basic 值

        /// <summary>
        /// Builds "Num:3#IsLock:False#VStandard:PAL_DK#Freq:55250#MTS:1". There is no trailing '#',
        /// so Split yields exactly five fields, the count and order the analog reader indexes.
        /// </summary>
        private string setBasicValue(AnalogCHInfo Info)
        {
            string temp;
            string info = "";

            temp = "Num:" + Info.CHNum.ToString() + "#";
            info += temp;
            temp = "";
            temp = "IsLock:" + Info.IsLock.ToString() + "#";
            info += temp;
            temp = "";
            string Version = "";
            // The standard is stored by name; an unlisted number becomes VIDEO_NONE.
            getStandardtoString(Info.Standard, ref Version);
            temp = "VStandard:" + Version + "#";
            info += temp;
            temp = "";
            temp = "Freq:" + Info.Frequency.ToString() + "#";
            info += temp;
            temp = "";
            temp = "MTS:" + Info.AudioMode.ToString();
            info += temp;

            return info;
        }

        /// <summary>
        /// Three fields, "Num:..#IsLock:..#Freq:..", matching the FM reader's positions 0 to 2.
        /// </summary>
        private string setBasicValue(FMInfo Info)
        {
            string temp;
            string info = "";

            temp = "Num:" + Info.CHNum.ToString() + "#";
            info += temp;
            temp = "";
            temp = "IsLock:" + Info.IsLock.ToString() + "#";
            info += temp;
            temp = "";
            temp = "Freq:" + Info.Frequency.ToString();
            info += temp;

            return info;
        }

        /// <summary>
        /// Eight fields ending in TAC and CAI; the DVB-T reader takes TotalAudioCount from the
        /// seventh, so a field inserted here would shift every later position.
        /// </summary>
        private string setBasicValue(DVBTCHInfo Info)
        {
            string temp;
            string info = "";

            temp = "Num:" + Info.CHNum.ToString() + "#";
            info += temp;
            temp = "";
            temp = "LCN:" + Info.LCN.ToString() + "#";
            info += temp;
            temp = "";
            temp = "Freq:" + Info.Frequency.ToString() + "#";
            info += temp;
            temp = "";
            temp = "Bandwidth:" + Info.Bandwidth.ToString() + "#";
            info += temp;
            temp = "";
            temp = "VideoType:" + Info.VideoType.ToString() + "#";
            info += temp;
            temp = "";
            temp = "VideoPID:" + Info.VideoPID.ToString() + "#";
            info += temp;
            temp = "";
            temp = "TAC:" + Info.TotalAudioCount.ToString() + "#";
            info += temp;
            temp = "";
            temp = "CAI:" + Info.CurrentAudioIndex.ToString();
            info += temp;

            return info;
        }

        /// <summary>
        /// Ten fields. The label "Frequency" differs from the "Freq" used by other modes, which has
        /// no effect because the readers ignore labels and go by position.
        /// </summary>
        private string setBasicValue(ATSCCHInfo Info)
        {
            string temp;
            string info = "";

            temp = "Num:" + Info.CHNum.ToString() + "#";
            info += temp;
            temp = "";
            temp = "MajorNum:" + Info.ChannelMajorNum.ToString() + "#";
            info += temp;
            temp = "";
            temp = "MinorNum:" + Info.ChannelMinorNum.ToString() + "#";
            info += temp;
            temp = "";
            temp = "Modulation:" + Info.ModulationMode.ToString() + "#";
            info += temp;
            temp = "";
            temp = "Frequency:" + Info.Frequency.ToString() + "#";
            info += temp;
            temp = "";
            temp = "Bandwidth:" + Info.Bandwidth.ToString() + "#";
            info += temp;
            temp = "";
            temp = "VideoType:" + Info.VideoType.ToString() + "#";
            info += temp;
            temp = "";
            temp = "VideoPID:" + Info.VideoPID.ToString() + "#";
            info += temp;
            temp = "";
            temp = "TAC:" + Info.TotalAudioCount.ToString() + "#";
            info += temp;
            temp = "";
            temp = "CAI:" + Info.CurrentAudioIndex.ToString();
            info += temp;

            return info;
        }

        /// <summary>
        /// Same eight-field shape as DVB-T, with SymbolRate in the fourth position.
        /// </summary>
        private string setBasicValue(DVBSCHInfo Info)
        {
            string temp;
            string info = "";

            temp = "Num:" + Info.CHNum.ToString() + "#";
            info += temp;
            temp = "";
            temp = "LCN:" + Info.LCN.ToString() + "#";
            info += temp;
            temp = "";
            temp = "Freq:" + Info.Frequency.ToString() + "#";
            info += temp;
            temp = "";
            temp = "SymbolRate:" + Info.Symbolrate.ToString() + "#";
            info += temp;
            temp = "";
            temp = "VideoType:" + Info.VideoType.ToString() + "#";
            info += temp;
            temp = "";
            temp = "VideoPID:" + Info.VideoPID.ToString() + "#";
            info += temp;
            temp = "";
            temp = "TAC:" + Info.TotalAudioCount.ToString() + "#";
            info += temp;
            temp = "";
            temp = "CAI:" + Info.CurrentAudioIndex.ToString();
            info += temp;

            return info;
        }

        #endregion

        #region Others 值

        /// <summary>
        /// Five fields read back by position: PMTPID, ServiceType, ServiceID, TeletextPID,
        /// SubtitlePID.
        /// </summary>
        private string setOthersValue(DVBTCHInfo Info)
        {
            string temp;
            string info = "";

            temp = "PMTPID:" + Info.PMTPID.ToString() + "#";
            info += temp;
            temp = "";
            temp = "ServiceType:" + Info.ServiceType.ToString() + "#";
            info += temp;
            temp = "";
            temp = "ServiceID:" + Info.ServiceID.ToString() + "#";
            info += temp;
            temp = "";
            temp = "TeletextPID:" + Info.TeletextPID.ToString() + "#";
            info += temp;
            temp = "";
            temp = "SubtitlePID:" + Info.SubtitlePID.ToString();
            info += temp;

            return info;
        }

        /// <summary>
        /// Three fields that the ATSC reader takes back by position.
        /// </summary>
        private string setOthersValue(ATSCCHInfo Info)
        {
            string temp;
            string info = "";

            temp = "TStreamID:" + Info.TStreamID.ToString() + "#";
            info += temp;
            temp = "";
            temp = "SourceID:" + Info.SourceID.ToString() + "#";
            info += temp;
            temp = "";
            temp = "PMTPID:" + Info.PMTPID.ToString();
            info += temp;

            return info;
        }

        /// <summary>
        /// Same five-field layout as DVB-T.
        /// </summary>
        private string setOthersValue(DVBSCHInfo Info)
        {
            string temp;
            string info = "";

            temp = "PMTPID:" + Info.PMTPID.ToString() + "#";
            info += temp;
            temp = "";
            temp = "ServiceType:" + Info.ServiceType.ToString() + "#";
            info += temp;
            temp = "";
            temp = "ServiceID:" + Info.ServiceID.ToString() + "#";
            info += temp;
            temp = "";
            temp = "TeletextPID:" + Info.TeletextPID.ToString() + "#";
            info += temp;
            temp = "";
            temp = "SubtitlePID:" + Info.SubtitlePID.ToString();
            info += temp;

            return info;
        }

        #endregion

        #region 用户设定值

        /// <summary>
        /// Always writes three fields, using False for flags missing from the list: [true] gives
        /// "Selected:True#Favorite:False#PLocked:False", and an empty list gives all three False.
        /// Entries past the third are ignored.
        /// </summary>
        private string setStateValue(List<bool> state)
        {
            int num;
            string temp;
            string info = "";

            if (state.Count > UserStateCount)
                num = UserStateCount;
            else num = state.Count;

            switch (num)
            {
                case UserStateCount:
                    temp = "Selected:" + state[0].ToString() + "#";
                    info += temp;
                    temp = "";
                    temp = "Favorite:" + state[1].ToString() + "#";
                    info += temp;
                    temp = "";
                    temp = "PLocked:" + state[2].ToString();
                    info += temp;
                    break;
                case 2:
                    temp = "Selected:" + state[0].ToString() + "#";
                    info += temp;
                    temp = "";
                    temp = "Favorite:" + state[1].ToString() + "#";
                    info += temp;
                    temp = "";
                    temp = "PLocked:" + false.ToString();
                    info += temp;
                    break;
                case 1:
                    temp = "Selected:" + state[0].ToString() + "#";
                    info += temp;
                    temp = "";
                    temp = "Favorite:" + false.ToString() + "#";
                    info += temp;
                    temp = "";
                    temp = "PLocked:" + false.ToString();
                    info += temp;
                    break;
                default:
                    temp = "Selected:" + false.ToString() + "#";
                    info += temp;
                    temp = "";
                    temp = "Favorite:" + false.ToString() + "#";
                    info += temp;
                    temp = "";
                    temp = "PLocked:" + false.ToString();
                    info += temp;
                    break;
            }

            return info;
        }

        #endregion

        #region CHState 值

        /// <summary>
        /// SourceType picks the layout: "DVBT" writes four flags and "ATSC" three, padding missing
        /// ones with False, and any other SourceType returns an empty string. For "DVBT" with
        /// [true, false] the result is
        /// "Radio:True#Scrambled:False#TeletextAvalible:False#SubtitleAvalible:False".
        /// </summary>
        private string setCHState(List<bool> state, string SourceType)
        {
            int num;
            string temp;
            string info = "";

            if (state.Count > CHStateCount)
                num = CHStateCount;
            else num = state.Count;

            if ("DVBT" == SourceType)
            {
                switch (num)
                {
                    case CHStateCount:
                        temp = "Radio:" + state[0].ToString() + "#";
                        info += temp;
                        temp = "";
                        temp = "Scrambled:" + state[1].ToString() + "#";
                        info += temp;
                        temp = "";
                        temp = "TeletextAvalible:" + state[2].ToString() + "#";
                        info += temp;
                        temp = "";
                        temp = "SubtitleAvalible:" + state[3].ToString();
                        info += temp;
                        break;
                    case 3:
                        temp = "Radio:" + state[0].ToString() + "#";
                        info += temp;
                        temp = "";
                        temp = "Scrambled:" + state[1].ToString() + "#";
                        info += temp;
                        temp = "";
                        temp = "TeletextAvalible:" + state[2].ToString() + "#";
                        info += temp;
                        temp = "";
                        temp = "SubtitleAvalible:" + false.ToString();
                        info += temp;
                        break;
                    case 2:
                        temp = "Radio:" + state[0].ToString() + "#";
                        info += temp;
                        temp = "";
                        temp = "Scrambled:" + state[1].ToString() + "#";
                        info += temp;
                        temp = "";
                        temp = "TeletextAvalible:" + false.ToString() + "#";
                        info += temp;
                        temp = "";
                        temp = "SubtitleAvalible:" + false.ToString();
                        info += temp;
                        break;
                    case 1:
                        temp = "Radio:" + state[0].ToString() + "#";
                        info += temp;
                        temp = "";
                        temp = "Scrambled:" + false.ToString() + "#";
                        info += temp;
                        temp = "";
                        temp = "TeletextAvalible:" + false.ToString() + "#";
                        info += temp;
                        temp = "";
                        temp = "SubtitleAvalible:" + false.ToString();
                        info += temp;
                        break;
                    default:
                        temp = "Radio:" + false.ToString() + "#";
                        info += temp;
                        temp = "";
                        temp = "Scrambled:" + false.ToString() + "#";
                        info += temp;
                        temp = "";
                        temp = "TeletextAvalible:" + false.ToString() + "#";
                        info += temp;
                        temp = "";
                        temp = "SubtitleAvalible:" + false.ToString();
                        info += temp;
                        break;
                }
            }

            if ("ATSC" == SourceType)
            {
                switch (num)
                {
                    case 3:
                        temp = "Radio:" + state[0].ToString() + "#";
                        info += temp;
                        temp = "";
                        temp = "Scrambled:" + state[1].ToString() + "#";
                        info += temp;
                        temp = "";
                        temp = "Hidden:" + state[2].ToString();
                        info += temp;
                        break;
                    case 2:
                        temp = "Radio:" + state[0].ToString() + "#";
                        info += temp;
                        temp = "";
                        temp = "Scrambled:" + state[1].ToString() + "#";
                        info += temp;
                        temp = "";
                        temp = "Hidden:" + false.ToString();
                        info += temp;
                        break;
                    case 1:
                        temp = "Radio:" + state[0].ToString() + "#";
                        info += temp;
                        temp = "";
                        temp = "Scrambled:" + false.ToString() + "#";
                        info += temp;
                        temp = "";
                        temp = "Hidden:" + false.ToString();
                        info += temp;
                        break;
                    default:
                        temp = "Radio:" + false.ToString() + "#";
                        info += temp;
                        temp = "";
                        temp = "Scrambled:" + false.ToString() + "#";
                        info += temp;
                        temp = "";
                        temp = "Hidden:" + false.ToString();
                        info += temp;
                        break;
                }
            }

            return info;
        }

        #endregion

        #region Video Color

        /// <summary>
        /// Every branch writes five fields, VC1 to VC5; a list shorter than five gets -300 for the
        /// missing trailing values, so [10, 20, 30] gives "VC1:10#VC2:20#VC3:30#VC4:-300#VC5:-300".
        /// The savers in this class always pass five values.
        /// </summary>
        private string setVideoColor(List<int> vColor)
        {
            int num;
            string temp;
            string info = "";

            if (vColor.Count > VideoColorCount)
                num = 3;
            else num = vColor.Count;

            switch (num)
            {
                case VideoColorCount:
                    temp = "";
                    temp = "VC1:" + vColor[0].ToString() + "#";
                    info += temp;
                    temp = "";
                    temp = "VC2:" + vColor[1].ToString() + "#";
                    info += temp;
                    temp = "";
                    temp = "VC3:" + vColor[2].ToString() + "#";
                    info += temp;
                    temp = "";
                    temp = "VC4:" + vColor[3].ToString() + "#";
                    info += temp;
                    temp = "";
                    temp = "VC5:" + vColor[4].ToString();
                    info += temp;
                    break;
                case 4:
                    temp = "";
                    temp = "VC1:" + vColor[0].ToString() + "#";
                    info += temp;
                    temp = "";
                    temp = "VC2:" + vColor[1].ToString() + "#";
                    info += temp;
                    temp = "";
                    temp = "VC3:" + vColor[2].ToString() + "#";
                    info += temp;
                    temp = "";
                    temp = "VC4:" + vColor[3].ToString() + "#";
                    info += temp;
                    temp = "";
                    temp = "VC5:-300";
                    info += temp;
                    break;
                case 3:
                    temp = "";
                    temp = "VC1:" + vColor[0].ToString() + "#";
                    info += temp;
                    temp = "";
                    temp = "VC2:" + vColor[1].ToString() + "#";
                    info += temp;
                    temp = "";
                    temp = "VC3:" + vColor[2].ToString() + "#";
                    info += temp;
                    temp = "";
                    temp = "VC4:-300#";
                    info += temp;
                    temp = "";
                    temp = "VC5:-300";
                    info += temp;
                    break;
                case 2:
                    temp = "";
                    temp = "VC1:" + vColor[0].ToString() + "#";
                    info += temp;
                    temp = "";
                    temp = "VC2:" + vColor[1].ToString() + "#";
                    info += temp;
                    temp = "";
                    temp = "VC3:-300#";
                    info += temp;
                    temp = "";
                    temp = "VC4:-300#";
                    info += temp;
                    temp = "";
                    temp = "VC5:-300";
                    info += temp;
                    break;
                case 1:
                    temp = "";
                    temp = "VC1:" + vColor[0].ToString() + "#";
                    info += temp;
                    temp = "";
                    temp = "VC2:-300#";
                    info += temp;
                    temp = "";
                    temp = "VC3:-300#";
                    info += temp;
                    temp = "";
                    temp = "VC4:-300#";
                    info += temp;
                    temp = "";
                    temp = "VC5:-300";
                    info += temp;
                    break;
                default:
                    temp = "";
                    temp = "VC1:-300#";
                    info += temp;
                    temp = "";
                    temp = "VC2:-300#";
                    info += temp;
                    temp = "";
                    temp = "VC3:-300#";
                    info += temp;
                    temp = "";
                    temp = "VC4:-300#";
                    info += temp;
                    temp = "";
                    temp = "VC5:-300";
                    info += temp;
                    break;
            }

            return info;
        }

        #endregion

        #region VMP

        /// <summary>
        /// Writes four fields, L, T, W and H, and fills missing trailing values with 0: [5, 6]
        /// gives "L:5#T:6#W:0#H:0". The analog savers pass four values.
        /// </summary>
        private string setVMP(List<int> vmp)
        {
            int num;
            string temp;
            string info = "";

            if (vmp.Count > VideoColorCount)
                num = 3;
            else num = vmp.Count;

            switch (num)
            {
                case 4:
                    temp = "";
                    temp = "L:" + vmp[0].ToString() + "#";
                    info += temp;
                    temp = "";
                    temp = "T:" + vmp[1].ToString() + "#";
                    info += temp;
                    temp = "";
                    temp = "W:" + vmp[2].ToString() + "#";
                    info += temp;
                    temp = "";
                    temp = "H:" + vmp[3].ToString();
                    info += temp;
                    break;
                case 3:
                    temp = "";
                    temp = "L:" + vmp[0].ToString() + "#";
                    info += temp;
                    temp = "";
                    temp = "T:" + vmp[1].ToString() + "#";
                    info += temp;
                    temp = "";
                    temp = "W:" + vmp[2].ToString() + "#";
                    info += temp;
                    temp = "";
                    temp = "H:0";
                    info += temp;
                    break;
                case 2:
                    temp = "";
                    temp = "L:" + vmp[0].ToString() + "#";
                    info += temp;
                    temp = "";
                    temp = "T:" + vmp[1].ToString() + "#";
                    info += temp;
                    temp = "";
                    temp = "W:0#";
                    info += temp;
                    temp = "";
                    temp = "H:0";
                    info += temp;
                    break;
                case 1:
                    temp = "";
                    temp = "L:" + vmp[0].ToString() + "#";
                    info += temp;
                    temp = "";
                    temp = "T:0#";
                    info += temp;
                    temp = "";
                    temp = "W:0#";
                    info += temp;
                    temp = "";
                    temp = "H:0";
                    info += temp;
                    break;
                default:
                    temp = "";
                    temp = "L:0#";
                    info += temp;
                    temp = "";
                    temp = "T:0#";
                    info += temp;
                    temp = "";
                    temp = "W:0#";
                    info += temp;
                    temp = "";
                    temp = "H:0";
                    info += temp;
                    break;
            }

            return info;
        }

        #endregion

        #region Advance 值

        /// <summary>
        /// Eight fields in the analog order, for example
        /// "Group:One#Vol:50#ABalance:0#Denoise:True#DLevel:2#AdvDenoise:False#RatioType:Keep#Mute:False",
        /// read back by position by the analog reader.
        /// </summary>
        private string setAdvanceValue(AnalogCHInfo Info)
        {
            string temp;
            string info = "";

            // The group is stored as concatenated flag names with no separator, which
            // getStringtoGroup splits again by substring search.
            temp = "Group:" + getGroupToString(Info.CHGroup) + "#";
            info += temp;
            temp = "";
            temp = "Vol:" + Info.volume.ToString() + "#";
            info += temp;
            temp = "";
            temp = "ABalance:" + Info.AudioBalance.ToString() + "#";
            info += temp;
            temp = "";
            temp = "Denoise:" + Info.UseDenoise.ToString() + "#";
            info += temp;
            temp = "";
            temp = "DLevel:" + Info.DenosieLevel.ToString() + "#";
            info += temp;

            temp = "";
            temp = "AdvDenoise:" + Info.UseAdvDenoise.ToString() + "#";
            info += temp;

            temp = "";
            string Version = "";
            getRatioTypetoString(Info.KeepRatioType, ref Version);
            temp = "RatioType:" + Version + "#";
            info += temp;
            temp = "";
            temp = "Mute:" + Info.bMute.ToString();
            info += temp;

            return info;
        }

        /// <summary>
        /// Four fields, Group, Vol, ABalance and Mute, matching the FM reader's positions.
        /// </summary>
        private string setAdvanceValue(FMInfo Info)
        {
            string temp;
            string info = "";

            temp = "Group:" + getGroupToString(Info.CHGroup) + "#";
            info += temp;
            temp = "";
            temp = "Vol:" + Info.volume.ToString() + "#";
            info += temp;
            temp = "";
            temp = "ABalance:" + Info.AudioBalance.ToString() + "#";
            info += temp;
            temp = "";
            temp = "Mute:" + Info.bMute.ToString();
            info += temp;

            return info;
        }

        /// <summary>
        /// Digital layout of five fields: Group, Vol, RatioType, ABalance, Mute. RatioType sits
        /// before ABalance here, unlike the analog layout, and the digital readers take it at
        /// position 2.
        /// </summary>
        private string setAdvanceValue(DVBTCHInfo Info)
        {
            string temp;
            string info = "";

            temp = "Group:" + getGroupToString(Info.CHGroup) + "#";
            info += temp;
            temp = "";
            temp = "Vol:" + Info.volume.ToString() + "#";
            info += temp;
            temp = "";
            string Version = "";
            getRatioTypetoString(Info.KeepRatioType, ref Version);
            temp = "RatioType:" + Version + "#";
            info += temp;
            temp = "";
            temp = "ABalance:" + Info.AudioBalance.ToString() + "#";
            info += temp;
            temp = "";
            temp = "Mute:" + Info.bMute.ToString();
            info += temp;

            return info;
        }

        /// <summary>
        /// ATSC uses the same five-field digital layout.
        /// </summary>
        private string setAdvanceValue(ATSCCHInfo Info)
        {
            string temp;
            string info = "";

            temp = "Group:" + getGroupToString(Info.CHGroup) + "#";
            info += temp;
            temp = "";
            temp = "Vol:" + Info.volume.ToString() + "#";
            info += temp;
            temp = "";
            string Version = "";
            getRatioTypetoString(Info.KeepRatioType, ref Version);
            temp = "RatioType:" + Version + "#";
            info += temp;
            temp = "";
            temp = "ABalance:" + Info.AudioBalance.ToString() + "#";
            info += temp;
            temp = "";
            temp = "Mute:" + Info.bMute.ToString();
            info += temp;

            return info;
        }

        /// <summary>
        /// DVB-S uses the same five-field digital layout.
        /// </summary>
        private string setAdvanceValue(DVBSCHInfo Info)
        {
            string temp;
            string info = "";

            temp = "Group:" + getGroupToString(Info.CHGroup) + "#";
            info += temp;
            temp = "";
            temp = "Vol:" + Info.volume.ToString() + "#";
            info += temp;
            temp = "";
            string Version = "";
            getRatioTypetoString(Info.KeepRatioType, ref Version);
            temp = "RatioType:" + Version + "#";
            info += temp;
            temp = "";
            temp = "ABalance:" + Info.AudioBalance.ToString() + "#";
            info += temp;
            temp = "";
            temp = "Mute:" + Info.bMute.ToString();
            info += temp;

            return info;
        }

        #endregion

        #region 字符获取

        /// <summary>
        /// Returns the text after the last ':' of a field, or the whole field if it has no colon:
        /// "Freq:55250" gives "55250", and "55250" stays "55250". A field such as "X:a:b" gives
        /// "b", so a packed value must contain no ':' of its own, and no '#', which the readers
        /// split on.
        /// </summary>
        private string getStringValue(string temp)
        {
            string value = "";
            int pos = 0;

            pos = temp.LastIndexOf(':');
            value = temp.Substring(pos + 1);

            return value;
        }

        /// <summary>
        /// Like getStringValue but parsed with bool.Parse, which accepts "True" or "False" in any
        /// letter case and throws on anything else, an empty field included.
        /// </summary>
        private bool getboolValue(string temp)
        {
            bool value = false;
            int pos = 0;

            pos = temp.LastIndexOf(':');
            value = bool.Parse(temp.Substring(pos + 1));

            return value;
        }

        #endregion
        /// <summary>
        /// Appends the enum name of each flag found in chGroup, in a fixed order and with no
        /// separator, so a value holding One and Three gives "OneThree"; getStringtoGroup recovers
        /// the flags from this text by substring search.
        /// </summary>
        private string getGroupToString(group chGroup)
        {
            string Gname = "";
            if (group.One == (chGroup & group.One))
            {
                Gname += group.One.ToString();
            }
            if (group.Two == (chGroup & group.Two))
            {
                Gname += group.Two.ToString();
            }
            if (group.Three == (chGroup & group.Three))
            {
                Gname += group.Three.ToString();
            }
            if (group.Four == (chGroup & group.Four))
            {
                Gname += group.Four.ToString();
            }
            if (group.Five == (chGroup & group.Five))
            {
                Gname += group.Five.ToString();
            }
            if (group.Six == (chGroup & group.Six))
            {
                Gname += group.Six.ToString();
            }
            if (group.Seven == (chGroup & group.Seven))
            {
                Gname += group.Seven.ToString();
            }
            if (group.Eight == (chGroup & group.Eight))
            {
                Gname += group.Eight.ToString();
            }
            if (group.Nine == (chGroup & group.Nine))
            {
                Gname += group.Nine.ToString();
            }
            if (group.Ten == (chGroup & group.Ten))
            {
                Gname += group.Ten.ToString();
            }
            if (group.ATSC_VSB == (chGroup & group.ATSC_VSB))
            {
                Gname += group.ATSC_VSB.ToString();
            }
            if (group.ATSC_QAM == (chGroup & group.ATSC_QAM))
            {
                Gname += group.ATSC_QAM.ToString();
            }

            return Gname;
        }
    }
}
