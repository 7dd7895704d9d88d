/*
 * Declares the form's shared analog-TV state: the tuner object, the per-channel info array, the
 * channel configuration and one flag for each video input mode. It also turns a capture format
 * picked on PanelForm into the capture format enum of the analog TV library. That translation is
 * one switch statement. Several panel items land on the same library format, so the difference
 * between them is gone from the result. The mode flags declared here are the ones the position
 * methods test to choose between per-channel data and registry values.
 */
using System;
using System.Windows.Forms;
using TalviVel.GC;
using AnalogType = TalviVel.GC.AnalogType;
using ChannelConfig;
using Microsoft.Win32;

namespace VelneBex
{
    public partial class ATVForm : Form
    {
        public const Int32 VOLUME_INTERVAL = 100;
        /// <summary>
        /// The position methods call adjustVideoPos on this object for every nudge and every reset,
        /// whatever the active input mode.
        /// </summary>
        public AnalogTV analogTV;
        /// <summary>
        /// Per-channel entries, indexed by ChannelNow. In antenna and cable mode the VMP offsets
        /// held here are the video position, and they are changed in memory instead of being read
        /// from the registry.
        /// </summary>
        public AnalogCHInfo[] aInfo;
        /// <summary>
        /// Built when the form is constructed, from the settings folder with a ChannelTable
        /// subfolder appended. The trailing backslash is part of the path passed to chConfig.
        /// </summary>
        public chConfig ChannelConfig = new chConfig(InitWindow.SettingFolder + "\\ChannelTable\\");
        /// <summary>
        /// The input mode flags. The position methods test them in a fixed order: antenna or cable,
        /// then composite, S-Video, YPbPr, serial digital. Only the first true flag is acted on,
        /// and when none is true those methods do nothing at all.
        /// </summary>
        public bool isAntennaMode = false;
        public bool isCableMode = false;
        public bool isCompositeMode = false;
        public bool isSVideoMode = false;
        public bool isYPbPrMode = false;
        public bool isSerialDigitalMode = false;
        #region CaptureFormatItemToCaptureFormatList
        /// <summary>
        /// Maps a panel capture-format item to the library's capture format. Any item without a
        /// case falls to cfpMPEG2, which is also the value itemRet starts with. So a panel item
        /// added later becomes MPEG-2 until a case is written for it.
        /// </summary>
        private AnalogType.CaptureFormatType CaptureFormatItemToCaptureFormatList(PanelForm.CaptureFormatList item)
        {
            AnalogType.CaptureFormatType itemRet = AnalogType.CaptureFormatType.cfpMPEG2;
            switch (item)
            {
                case PanelForm.CaptureFormatList.MPEG1:
                    itemRet = AnalogType.CaptureFormatType.cfpMPEG1;
                    break;
                case PanelForm.CaptureFormatList.VCD:
                    itemRet = AnalogType.CaptureFormatType.cfpVCD;
                    break;
                case PanelForm.CaptureFormatList.MPEG2:
                    itemRet = AnalogType.CaptureFormatType.cfpMPEG2;
                    break;
                case PanelForm.CaptureFormatList.DVD:
                    itemRet = AnalogType.CaptureFormatType.cfpDVD;
                    break;
                case PanelForm.CaptureFormatList.AVI:
                    itemRet = AnalogType.CaptureFormatType.cfpAVI;
                    break;
                case PanelForm.CaptureFormatList.DivX:
                    itemRet = AnalogType.CaptureFormatType.cfpDivX;
                    break;
                case PanelForm.CaptureFormatList.Xvid:
                    itemRet = AnalogType.CaptureFormatType.cfpXvid;
                    break;
                case PanelForm.CaptureFormatList.MPEG4:
                    itemRet = AnalogType.CaptureFormatType.cfpMPEG4;
                    break;
                // MPEG4_PSP and MPEG4_iPod map to the H.264 device formats, not to cfpMPEG4.
                case PanelForm.CaptureFormatList.MPEG4_PSP:
                    itemRet = AnalogType.CaptureFormatType.cfpH264_PSP;
                    break;
                case PanelForm.CaptureFormatList.MPEG4_iPod:
                    itemRet = AnalogType.CaptureFormatType.cfpH264_iPod;
                    break;
                case PanelForm.CaptureFormatList.H264:
                    itemRet = AnalogType.CaptureFormatType.cfpH264;
                    break;
                // Every PSP variant, low or high and with or without 16:9, maps to cfpH264_PSP,
                // and the variant is not carried in the return value. For example,
                // H264_PSP_HIGH_169 returns cfpH264_PSP, the same as H264_PSP_LOW.
                case PanelForm.CaptureFormatList.H264_PSP_LOW:
                    itemRet = AnalogType.CaptureFormatType.cfpH264_PSP;
                    break;
                case PanelForm.CaptureFormatList.H264_PSP_LOW_169:
                    itemRet = AnalogType.CaptureFormatType.cfpH264_PSP;
                    break;
                case PanelForm.CaptureFormatList.H264_iPod_LOW:
                    itemRet = AnalogType.CaptureFormatType.cfpH264_iPod;
                    break;
                case PanelForm.CaptureFormatList.H264_iPod_LOW_169:
                    itemRet = AnalogType.CaptureFormatType.cfpH264_iPod;
                    break;
                case PanelForm.CaptureFormatList.H264_PSP_HIGH:
                    itemRet = AnalogType.CaptureFormatType.cfpH264_PSP;
                    break;
                case PanelForm.CaptureFormatList.H264_PSP_HIGH_169:
                    itemRet = AnalogType.CaptureFormatType.cfpH264_PSP;
                    break;
                case PanelForm.CaptureFormatList.H264_iPod_HIGH:
                    itemRet = AnalogType.CaptureFormatType.cfpH264_iPod;
                    break;
                case PanelForm.CaptureFormatList.H264_iPod_HIGH_169:
                    itemRet = AnalogType.CaptureFormatType.cfpH264_iPod;
                    break;
                // The iPhone and iPad items, like the iPod ones, all map to cfpH264_iPod. For
                // example, H264_iPad_LOW_169 returns cfpH264_iPod, so any caller that needs the
                // device, quality or aspect must keep the original panel item.
                case PanelForm.CaptureFormatList.H264_iPhone_LOW:
                    itemRet = AnalogType.CaptureFormatType.cfpH264_iPod;
                    break;
                case PanelForm.CaptureFormatList.H264_iPhone_LOW_169:
                    itemRet = AnalogType.CaptureFormatType.cfpH264_iPod;
                    break;
                case PanelForm.CaptureFormatList.H264_iPhone_HIGH:
                    itemRet = AnalogType.CaptureFormatType.cfpH264_iPod;
                    break;
                case PanelForm.CaptureFormatList.H264_iPhone_HIGH_169:
                    itemRet = AnalogType.CaptureFormatType.cfpH264_iPod;
                    break;
                case PanelForm.CaptureFormatList.H264_iPad_LOW:
                    itemRet = AnalogType.CaptureFormatType.cfpH264_iPod;
                    break;
                case PanelForm.CaptureFormatList.H264_iPad_LOW_169:
                    itemRet = AnalogType.CaptureFormatType.cfpH264_iPod;
                    break;
                case PanelForm.CaptureFormatList.H264_iPad_HIGH:
                    itemRet = AnalogType.CaptureFormatType.cfpH264_iPod;
                    break;
                case PanelForm.CaptureFormatList.H264_iPad_HIGH_169:
                    itemRet = AnalogType.CaptureFormatType.cfpH264_iPod;
                    break;
                case PanelForm.CaptureFormatList.WMV:
                    itemRet = AnalogType.CaptureFormatType.cfpWMV;
                    break;
                case PanelForm.CaptureFormatList.WAVE:
                    itemRet = AnalogType.CaptureFormatType.cfpWAVE;
                    break;
                case PanelForm.CaptureFormatList.WMA:
                    itemRet = AnalogType.CaptureFormatType.cfpWMA;
                    break;
                case PanelForm.CaptureFormatList.AAC:
                    itemRet = AnalogType.CaptureFormatType.cfpAAC;
                    break;
                case PanelForm.CaptureFormatList.M101:
                    itemRet = AnalogType.CaptureFormatType.cfpM101;
                    break;
                case PanelForm.CaptureFormatList.M102:
                    itemRet = AnalogType.CaptureFormatType.cfpM102;
                    break;
                case PanelForm.CaptureFormatList.WMVStream:
                    itemRet = AnalogType.CaptureFormatType.cfpWMVStream;
                    break;
                default:
                    itemRet = AnalogType.CaptureFormatType.cfpMPEG2;
                    break;
            }
            return itemRet;
        }
        #endregion
    }
}
