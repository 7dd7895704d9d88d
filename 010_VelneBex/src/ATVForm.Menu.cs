/*
 * Builds and handles the analog TV window's context menu. When the menu opens, `cmsMain_Opened`
 * rebuilds the channel submenu, then queries the device and redraws each item that shows state:
 * icons, the panel label and which input source is marked red. The source handlers switch the
 * device input and then correct the decoder's video standard so it matches the configured NTSC or
 * PAL choice. The favorite handlers write the `ChannelListType`, `bCLFavorite` and
 * `bCLNotFavorite` fields before calling `SetChannelList`, and the `SwitchChannelList` submenu
 * keys its items by index into `aInfo`. The PIP handler shrinks every other open viewer window
 * into a three-column grid of owned tiles over this form.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace VelneBex
{
    public partial class ATVForm : System.Windows.Forms.Form
    {
        #region Event Handler

        /// <summary>
        /// Runs each time the menu opens, so every item reflects the current state rather than the
        /// state when the menu was first built. Each icon is loaded again from its file under
        /// `InitWindow.UIFolder` on every opening.
        /// </summary>
        private void cmsMain_Opened(object sender, EventArgs e)
        {
            // The channel submenu is rebuilt first, so the favorite filter and the current-channel
            // marking are current before the menu is shown.
            SwitchChannelList();
            
            // The teletext, top-most and denoise items each pick one of two icon files from their
            // current flag, so the icon shows whether the mode is now on.
            if (this.isTeletextMode)
                msiTeletext.Image = System.Drawing.Image.FromFile(InitWindow.UIFolder + "\\TVR\\Teletext_ON.png");
            else
                msiTeletext.Image = System.Drawing.Image.FromFile(InitWindow.UIFolder + "\\TVR\\Teletext.png");

            if (this.TopMost)
                msiTop.Image = System.Drawing.Image.FromFile(InitWindow.UIFolder + "\\TVR\\Top.png");
            else
                msiTop.Image = System.Drawing.Image.FromFile(InitWindow.UIFolder + "\\TVR\\Down.png");            

            if (this.isDenoiseMode)
                msiDenoise.Image = System.Drawing.Image.FromFile(InitWindow.UIFolder + "\\TVR\\Denoise_On.png");
            else
                msiDenoise.Image = System.Drawing.Image.FromFile(InitWindow.UIFolder + "\\TVR\\Denoise.png");

            // The label names the action a click will take: "Hide Panel" while the start panel is
            // visible and "Show Panel" while it is not. `GetLanuageString` takes a key plus
            // fallback text.
            if (InitWindow.StartForm.IsVisible)
                msiHidePanel.Text = TalviVelUtility.Utility.GetLanuageString("HidePanel","Hide Panel");
            else
                msiHidePanel.Text = TalviVelUtility.Utility.GetLanuageString("ShowPanel", "Show Panel");

            // These defaults are what the switches see if the query leaves them unchanged. With
            // `vidSrcNone`, no case matches and the item colors stay as they were.
            TalviVel.GC.AnalogType.VideoSource curVidSource = TalviVel.GC.AnalogType.VideoSource.vidSrcNone;
            TalviVel.GC.AnalogType.AnalogInputType curAnalogInput = TalviVel.GC.AnalogType.AnalogInputType.aitAntenna;
            TalviVel.GC.AnalogType.YPbPrAudioSource curYPbPrADSource = TalviVel.GC.AnalogType.YPbPrAudioSource.yasNone;

            // The source is read through the form registered in `MainPanel.DeviceNow` for this
            // `DeviceID` and `AtunerID`, not through the local `analogTV` field. Colors change
            // only when the call returns 0. On any other code, the highlight from the previous
            // opening stays.
            int hr = InitWindow.MainPanel.DeviceNow[this.DeviceID].ATVForm[this.AtunerID].analogTV.getVideoSource(ref curVidSource, ref curYPbPrADSource);
            if (hr == 0)
            {
                // Both branches mark the same item red for the same source. The OEM branch also
                // resets the back color of all six source items first.
                if (InitWindow.MainPanel.isOEM == false)
                {
                    // Each matched case sets exactly one of the six source items red and the other
                    // five black. A source with no case here changes no colors.
                    switch (curVidSource)
                    {
                        case TalviVel.GC.AnalogType.VideoSource.vidSrcComposite:
                            {
                                msiAntenna.ForeColor = System.Drawing.Color.Black;
                                msiCable.ForeColor = System.Drawing.Color.Black;
                                msiComposite.ForeColor = System.Drawing.Color.Red;
                                msiSVideo.ForeColor = System.Drawing.Color.Black;
                                msiYPbPr.ForeColor = System.Drawing.Color.Black;
                                msiSerialDigital.ForeColor = System.Drawing.Color.Black;
                            }
                            break;

                        case TalviVel.GC.AnalogType.VideoSource.vidSrcSVideo:
                            {
                                msiAntenna.ForeColor = System.Drawing.Color.Black;
                                msiCable.ForeColor = System.Drawing.Color.Black;
                                msiComposite.ForeColor = System.Drawing.Color.Black;
                                msiSVideo.ForeColor = System.Drawing.Color.Red;
                                msiYPbPr.ForeColor = System.Drawing.Color.Black;
                                msiSerialDigital.ForeColor = System.Drawing.Color.Black;
                            }
                            break;

                        case TalviVel.GC.AnalogType.VideoSource.vidSrcTVTuner:
                            {
                                // Tuner input is split into antenna or cable by asking `analogTV`
                                // for its tuner type; the return code is not checked. If the type
                                // is neither `aitAntenna` nor `aitCable`, the colors stay
                                // unchanged.
                                analogTV.getTunerType(ref curAnalogInput);
                                switch (curAnalogInput)
                                {
                                    case TalviVel.GC.AnalogType.AnalogInputType.aitAntenna:
                                        {
                                            msiAntenna.ForeColor = System.Drawing.Color.Red;
                                            msiCable.ForeColor = System.Drawing.Color.Black;
                                            msiComposite.ForeColor = System.Drawing.Color.Black;
                                            msiSVideo.ForeColor = System.Drawing.Color.Black;
                                            msiYPbPr.ForeColor = System.Drawing.Color.Black;
                                            msiSerialDigital.ForeColor = System.Drawing.Color.Black;
                                        }
                                        break;

                                    case TalviVel.GC.AnalogType.AnalogInputType.aitCable:
                                        {
                                            msiAntenna.ForeColor = System.Drawing.Color.Black;
                                            msiCable.ForeColor = System.Drawing.Color.Red;
                                            msiComposite.ForeColor = System.Drawing.Color.Black;
                                            msiSVideo.ForeColor = System.Drawing.Color.Black;
                                            msiYPbPr.ForeColor = System.Drawing.Color.Black;
                                            msiSerialDigital.ForeColor = System.Drawing.Color.Black;
                                        }
                                        break;
                                }
                            }
                            break;

                        case TalviVel.GC.AnalogType.VideoSource.vidSrcYPbPr:
                            {
                                // Every audio-source case, including `default`, marks `msiYPbPr`
                                // red. So the `yasSPDIF` source that `msiSerialDigital_Click`
                                // selects also lights `msiYPbPr`, and `msiSerialDigital` is black
                                // in every branch of this handler.
                                switch (curYPbPrADSource)
                                {
                                    case TalviVel.GC.AnalogType.YPbPrAudioSource.yasNone:
                                        {
                                            msiAntenna.ForeColor = System.Drawing.Color.Black;
                                            msiCable.ForeColor = System.Drawing.Color.Black;
                                            msiComposite.ForeColor = System.Drawing.Color.Black;
                                            msiSVideo.ForeColor = System.Drawing.Color.Black;
                                            msiYPbPr.ForeColor = System.Drawing.Color.Red;
                                            msiSerialDigital.ForeColor = System.Drawing.Color.Black;
                                        }
                                        break;

                                    case TalviVel.GC.AnalogType.YPbPrAudioSource.yasLineIn:
                                        {
                                            msiAntenna.ForeColor = System.Drawing.Color.Black;
                                            msiCable.ForeColor = System.Drawing.Color.Black;
                                            msiComposite.ForeColor = System.Drawing.Color.Black;
                                            msiSVideo.ForeColor = System.Drawing.Color.Black;
                                            msiYPbPr.ForeColor = System.Drawing.Color.Red;
                                            msiSerialDigital.ForeColor = System.Drawing.Color.Black;
                                        }
                                        break;

                                    case TalviVel.GC.AnalogType.YPbPrAudioSource.yasSPDIF:
                                        {
                                            msiAntenna.ForeColor = System.Drawing.Color.Black;
                                            msiCable.ForeColor = System.Drawing.Color.Black;
                                            msiComposite.ForeColor = System.Drawing.Color.Black;
                                            msiSVideo.ForeColor = System.Drawing.Color.Black;
                                            msiYPbPr.ForeColor = System.Drawing.Color.Red;
                                            msiSerialDigital.ForeColor = System.Drawing.Color.Black;
                                        }
                                        break;

                                    default:
                                        {
                                            msiAntenna.ForeColor = System.Drawing.Color.Black;
                                            msiCable.ForeColor = System.Drawing.Color.Black;
                                            msiComposite.ForeColor = System.Drawing.Color.Black;
                                            msiSVideo.ForeColor = System.Drawing.Color.Black;
                                            msiYPbPr.ForeColor = System.Drawing.Color.Red;
                                            msiSerialDigital.ForeColor = System.Drawing.Color.Black;
                                        }
                                        break;
                                }
                            }
                            break;
                    }
                }
                else
                {
                    // The OEM build paints each source item with the panel's popup back color
                    // before setting the fore colors below.
                    msiAntenna.BackColor = InitWindow.MainPanel.PopupMenuBackColor;
                    msiCable.BackColor = InitWindow.MainPanel.PopupMenuBackColor;
                    msiComposite.BackColor = InitWindow.MainPanel.PopupMenuBackColor;
                    msiSVideo.BackColor = InitWindow.MainPanel.PopupMenuBackColor;
                    msiYPbPr.BackColor = InitWindow.MainPanel.PopupMenuBackColor;
                    msiSerialDigital.BackColor = InitWindow.MainPanel.PopupMenuBackColor;

                    // Same source-to-item mapping as the non-OEM branch above.
                    switch (curVidSource)
                    {
                        case TalviVel.GC.AnalogType.VideoSource.vidSrcComposite:
                            {
                                msiAntenna.ForeColor = System.Drawing.Color.Black;
                                msiCable.ForeColor = System.Drawing.Color.Black;
                                msiComposite.ForeColor = System.Drawing.Color.Red;
                                msiSVideo.ForeColor = System.Drawing.Color.Black;
                                msiYPbPr.ForeColor = System.Drawing.Color.Black;
                                msiSerialDigital.ForeColor = System.Drawing.Color.Black;
                            }
                            break;

                        case TalviVel.GC.AnalogType.VideoSource.vidSrcSVideo:
                            {
                                msiAntenna.ForeColor = System.Drawing.Color.Black;
                                msiCable.ForeColor = System.Drawing.Color.Black;
                                msiComposite.ForeColor = System.Drawing.Color.Black;
                                msiSVideo.ForeColor = System.Drawing.Color.Red;
                                msiYPbPr.ForeColor = System.Drawing.Color.Black;
                                msiSerialDigital.ForeColor = System.Drawing.Color.Black;
                            }
                            break;

                        case TalviVel.GC.AnalogType.VideoSource.vidSrcTVTuner:
                            {
                                // The tuner type is read from the local `analogTV`, as in the
                                // non-OEM branch.
                                analogTV.getTunerType(ref curAnalogInput);
                                switch (curAnalogInput)
                                {
                                    case TalviVel.GC.AnalogType.AnalogInputType.aitAntenna:
                                        {
                                            msiAntenna.ForeColor = System.Drawing.Color.Red;
                                            msiCable.ForeColor = System.Drawing.Color.Black;
                                            msiComposite.ForeColor = System.Drawing.Color.Black;
                                            msiSVideo.ForeColor = System.Drawing.Color.Black;
                                            msiYPbPr.ForeColor = System.Drawing.Color.Black;
                                            msiSerialDigital.ForeColor = System.Drawing.Color.Black;
                                        }
                                        break;

                                    case TalviVel.GC.AnalogType.AnalogInputType.aitCable:
                                        {
                                            msiAntenna.ForeColor = System.Drawing.Color.Black;
                                            msiCable.ForeColor = System.Drawing.Color.Red;
                                            msiComposite.ForeColor = System.Drawing.Color.Black;
                                            msiSVideo.ForeColor = System.Drawing.Color.Black;
                                            msiYPbPr.ForeColor = System.Drawing.Color.Black;
                                            msiSerialDigital.ForeColor = System.Drawing.Color.Black;
                                        }
                                        break;
                                }
                            }
                            break;

                        case TalviVel.GC.AnalogType.VideoSource.vidSrcYPbPr:
                            {
                                // As above, every YPbPr audio source, SPDIF and `default`
                                // included, highlights `msiYPbPr`.
                                switch (curYPbPrADSource)
                                {
                                    case TalviVel.GC.AnalogType.YPbPrAudioSource.yasNone:
                                        {
                                            msiAntenna.ForeColor = System.Drawing.Color.Black;
                                            msiCable.ForeColor = System.Drawing.Color.Black;
                                            msiComposite.ForeColor = System.Drawing.Color.Black;
                                            msiSVideo.ForeColor = System.Drawing.Color.Black;
                                            msiYPbPr.ForeColor = System.Drawing.Color.Red;
                                            msiSerialDigital.ForeColor = System.Drawing.Color.Black;
                                        }
                                        break;

                                    case TalviVel.GC.AnalogType.YPbPrAudioSource.yasLineIn:
                                        {
                                            msiAntenna.ForeColor = System.Drawing.Color.Black;
                                            msiCable.ForeColor = System.Drawing.Color.Black;
                                            msiComposite.ForeColor = System.Drawing.Color.Black;
                                            msiSVideo.ForeColor = System.Drawing.Color.Black;
                                            msiYPbPr.ForeColor = System.Drawing.Color.Red;
                                            msiSerialDigital.ForeColor = System.Drawing.Color.Black;
                                        }
                                        break;

                                    case TalviVel.GC.AnalogType.YPbPrAudioSource.yasSPDIF:
                                        {
                                            msiAntenna.ForeColor = System.Drawing.Color.Black;
                                            msiCable.ForeColor = System.Drawing.Color.Black;
                                            msiComposite.ForeColor = System.Drawing.Color.Black;
                                            msiSVideo.ForeColor = System.Drawing.Color.Black;
                                            msiYPbPr.ForeColor = System.Drawing.Color.Red;
                                            msiSerialDigital.ForeColor = System.Drawing.Color.Black;
                                        }
                                        break;

                                    default:
                                        {
                                            msiAntenna.ForeColor = System.Drawing.Color.Black;
                                            msiCable.ForeColor = System.Drawing.Color.Black;
                                            msiComposite.ForeColor = System.Drawing.Color.Black;
                                            msiSVideo.ForeColor = System.Drawing.Color.Black;
                                            msiYPbPr.ForeColor = System.Drawing.Color.Red;
                                            msiSerialDigital.ForeColor = System.Drawing.Color.Black;
                                        }
                                        break;
                                }
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Shared click handler for every channel item that `SwitchChannelList` creates. `Tag`
        /// holds the item's index into `aInfo`, not the channel number shown in its text, and that
        /// index is what `SwitchChannel` receives.
        /// </summary>
        private void ATVForm_Click(object sender, EventArgs e)
        {
            int Channel = Convert.ToInt32((sender as ToolStripMenuItem).Tag);
            SwitchChannel(Channel, false);
        }
        /// <summary>
        /// Toggles the start panel's WPF `Visibility`. While the panel is hidden this item turns
        /// red; when the panel is shown again it goes back to black. On the next opening,
        /// `cmsMain_Opened` relabels it from `IsVisible`.
        /// </summary>
        private void msiHidePanel_Click(object sender, EventArgs e)
        {
            if (InitWindow.StartForm.Visibility == System.Windows.Visibility.Visible)
            {
                InitWindow.StartForm.Visibility = System.Windows.Visibility.Hidden;
                msiHidePanel.ForeColor = System.Drawing.Color.Red;
            }
            else
            {
                InitWindow.StartForm.Visibility = System.Windows.Visibility.Visible;
                msiHidePanel.ForeColor = System.Drawing.Color.Black;
            }

        }
        /// <summary>
        /// These toggles hold no logic of their own; each forwards to the form's matching `Set`
        /// method. Denoise passes 0, as that method requires.
        /// </summary>
        private void msiTeletext_Click(object sender, EventArgs e)
        {
            SetTeletext();
        }
        private void msiCloseCaption_Click(object sender, EventArgs e)
        {
            SetCloseCaption();
        }
        private void msiDenoise_Click(object sender, EventArgs e)
        {
            SetDenoise(0);
        }
        private void msiSap_Click(object sender, EventArgs e)
        {
            SetSap();
        }
        /// <summary>
        /// `LastChannel` equal to -1 means there is no previous channel to recall, and the click
        /// does nothing. Otherwise it is passed to `SwitchChannel` as an index, in the same way as
        /// the channel list items.
        /// </summary>
        private void msiChannelRecall_Click(object sender, EventArgs e)
        {
            if (LastChannel != -1)
            {
                SwitchChannel(LastChannel, false);
            }
        }
        #endregion

        #region Source
        /// <summary>
        /// Order matters here: the video source is set to the tuner before the tuner type. Then the
        /// antenna channel table is loaded and the status is updated to match.
        /// </summary>
        private void msiAntenna_Click(object sender, EventArgs e)
        {
            analogTV.setVideoSource(TalviVel.GC.AnalogType.VideoSource.vidSrcTVTuner);
            analogTV.setTunerType(TalviVel.GC.AnalogType.AnalogInputType.aitAntenna);
            LoadChannelTable(TalviVel.GC.AnalogType.AnalogInputType.aitAntenna);
            UpdateSourceStatus(eSource.Antenna);
        }
        /// <summary>
        /// Same sequence as antenna, but with the cable tuner type and the cable channel table.
        /// </summary>
        private void msiCable_Click(object sender, EventArgs e)
        {
            analogTV.setVideoSource(TalviVel.GC.AnalogType.VideoSource.vidSrcTVTuner);
            analogTV.setTunerType(TalviVel.GC.AnalogType.AnalogInputType.aitCable);
            LoadChannelTable(TalviVel.GC.AnalogType.AnalogInputType.aitCable);
            UpdateSourceStatus(eSource.Cable);
        }
        /// <summary>
        /// After switching to composite, the decoder's current standard is read and changed only if
        /// its family differs from the configured `CompositeStandard`. For example, a setting of 0
        /// with `vsPAL_BG` reported sets `vsNTSC_M`. A nonzero setting with `vsNTSC_M_J` reported
        /// sets `vsPAL_BG`. A nonzero setting with any non-NTSC value, `vsNone` included, is left
        /// alone.
        /// </summary>
        private void msiComposite_Click(object sender, EventArgs e)
        {
            analogTV.setVideoSource(TalviVel.GC.AnalogType.VideoSource.vidSrcComposite);
            TalviVel.GC.AnalogType.VideoStandard curDecoderFormat = TalviVel.GC.AnalogType.VideoStandard.vsNone;
            analogTV.getVideoStandard(ref curDecoderFormat);
            // Any nonzero value selects the PAL branch. With a setting of 0, both NTSC variants
            // count as already correct, so `vsNTSC_M_J` is not forced to `vsNTSC_M`.
            if (InitWindow.MainPanel.CompositeStandard == 0)	// NTSC
            {
                if (curDecoderFormat != TalviVel.GC.AnalogType.VideoStandard.vsNTSC_M && curDecoderFormat != TalviVel.GC.AnalogType.VideoStandard.vsNTSC_M_J)
                    analogTV.setVideoStandard(TalviVel.GC.AnalogType.VideoStandard.vsNTSC_M);
            }
            else
            {
                if (curDecoderFormat == TalviVel.GC.AnalogType.VideoStandard.vsNTSC_M || curDecoderFormat == TalviVel.GC.AnalogType.VideoStandard.vsNTSC_M_J)
                   analogTV.setVideoStandard(TalviVel.GC.AnalogType.VideoStandard.vsPAL_BG);
            }
            UpdateSourceStatus(eSource.Composite);
        }
        /// <summary>
        /// Same standard correction as composite, driven by the separate `SVideoStandard` setting.
        /// </summary>
        private void msiSVideo_Click(object sender, EventArgs e)
        {
            analogTV.setVideoSource(TalviVel.GC.AnalogType.VideoSource.vidSrcSVideo);
            TalviVel.GC.AnalogType.VideoStandard curDecoderFormat = TalviVel.GC.AnalogType.VideoStandard.vsNone;
            analogTV.getVideoStandard(ref curDecoderFormat);
            if (InitWindow.MainPanel.SVideoStandard == 0)	// NTSC
            {
                if (curDecoderFormat != TalviVel.GC.AnalogType.VideoStandard.vsNTSC_M && curDecoderFormat != TalviVel.GC.AnalogType.VideoStandard.vsNTSC_M_J)
                    analogTV.setVideoStandard(TalviVel.GC.AnalogType.VideoStandard.vsNTSC_M);
            }
            else
            {
                if (curDecoderFormat == TalviVel.GC.AnalogType.VideoStandard.vsNTSC_M || curDecoderFormat == TalviVel.GC.AnalogType.VideoStandard.vsNTSC_M_J)
                    analogTV.setVideoStandard(TalviVel.GC.AnalogType.VideoStandard.vsPAL_BG);
            }
            UpdateSourceStatus(eSource.S_Video);
        }
        /// <summary>
        /// Selects YPbPr video with line-in audio, then applies the standard correction from
        /// `YpbprStandard`.
        /// </summary>
        private void msiYPbPr_Click(object sender, EventArgs e)
        {
            analogTV.setVideoSource(TalviVel.GC.AnalogType.VideoSource.vidSrcYPbPr, TalviVel.GC.AnalogType.YPbPrAudioSource.yasLineIn);
            TalviVel.GC.AnalogType.VideoStandard curDecoderFormat = TalviVel.GC.AnalogType.VideoStandard.vsNone;
            analogTV.getVideoStandard(ref curDecoderFormat);
            if (InitWindow.MainPanel.YpbprStandard == 0)	// NTSC
            {
                if (curDecoderFormat != TalviVel.GC.AnalogType.VideoStandard.vsNTSC_M && curDecoderFormat != TalviVel.GC.AnalogType.VideoStandard.vsNTSC_M_J)
                    analogTV.setVideoStandard(TalviVel.GC.AnalogType.VideoStandard.vsNTSC_M);
            }
            else
            {
                if (curDecoderFormat == TalviVel.GC.AnalogType.VideoStandard.vsNTSC_M || curDecoderFormat == TalviVel.GC.AnalogType.VideoStandard.vsNTSC_M_J)
                    analogTV.setVideoStandard(TalviVel.GC.AnalogType.VideoStandard.vsPAL_BG);
            }
            UpdateSourceStatus(eSource.YPBPR);
        }

        /// <summary>
        /// Uses the same YPbPr video source as `msiYPbPr_Click` but with SPDIF audio. It shares the
        /// `YpbprStandard` setting, so both entries always correct the standard toward the same
        /// family.
        /// </summary>
        private void msiSerialDigital_Click(object sender, EventArgs e)
        {
            analogTV.setVideoSource(TalviVel.GC.AnalogType.VideoSource.vidSrcYPbPr, TalviVel.GC.AnalogType.YPbPrAudioSource.yasSPDIF);
            TalviVel.GC.AnalogType.VideoStandard curDecoderFormat = TalviVel.GC.AnalogType.VideoStandard.vsNone;
            analogTV.getVideoStandard(ref curDecoderFormat);
            if (InitWindow.MainPanel.YpbprStandard == 0)	// NTSC
            {
                if (curDecoderFormat != TalviVel.GC.AnalogType.VideoStandard.vsNTSC_M && curDecoderFormat != TalviVel.GC.AnalogType.VideoStandard.vsNTSC_M_J)
                    analogTV.setVideoStandard(TalviVel.GC.AnalogType.VideoStandard.vsNTSC_M);
            }
            else
            {
                if (curDecoderFormat == TalviVel.GC.AnalogType.VideoStandard.vsNTSC_M || curDecoderFormat == TalviVel.GC.AnalogType.VideoStandard.vsNTSC_M_J)
                    analogTV.setVideoStandard(TalviVel.GC.AnalogType.VideoStandard.vsPAL_BG);
            }
            UpdateSourceStatus(eSource.SerialDigital);
        }

        #endregion

        /// <summary>
        /// Closing goes through the main panel with this form's `DeviceID` and `AtunerID`, not
        /// through `Close` on the form itself.
        /// </summary>
        private void msiExit_Click(object sender, EventArgs e)
        {
            InitWindow.MainPanel.Close_ATV(this.DeviceID, this.AtunerID);
        }
        private void msiChannelUp_Click(object sender, EventArgs e)
        {
            this.ChannelUp();
        }
        private void msiChannelDown_Click(object sender, EventArgs e)
        {
            this.ChannelDown();
        }

        #region Favorite

        /// <summary>
        /// Shows all channels: the highlight moves to this item, then `ChannelListType` is set to
        /// -1 and both favorite flags to true. Both flags are written before `SetChannelList` runs.
        /// </summary>
        private void msiNormal_Click(object sender, EventArgs e)
        {
            msiNormal.ForeColor = System.Drawing.Color.Red;
            msiMyFavorite.ForeColor = System.Drawing.Color.Black;
            ChannelListType = -1;
            bCLFavorite = true;
            bCLNotFavorite = true;
            SetChannelList();
        }
        /// <summary>
        /// Shows favorites only: `ChannelListType` is 0, `bCLFavorite` is true and `bCLNotFavorite`
        /// is false, again set before `SetChannelList` runs.
        /// </summary>
        private void msiMyFavorite_Click(object sender, EventArgs e)
        {
            msiNormal.ForeColor = System.Drawing.Color.Black;
            msiMyFavorite.ForeColor = System.Drawing.Color.Red;
            ChannelListType = 0;
            bCLFavorite = true;
            bCLNotFavorite = false;
            SetChannelList();
        }

        /// <summary>
        /// Flips the favorite flag of the entry at `ChannelNow`, shows the new state on the OSD,
        /// saves the settings file and refreshes the list. If `ChannelNow` is out of range (for
        /// example -1), or the save fails, the exception is caught and written to the main panel's
        /// error log instead of escaping the click.
        /// </summary>
        private void msiAddtomyfavorite_Click(object sender, EventArgs e)
        {
            try
            {
                aInfo[ChannelNow].BeFavorite = !aInfo[ChannelNow].BeFavorite;
                if (aInfo[ChannelNow].BeFavorite)
                    ShowOSD(TalviVelUtility.Utility.GetLanuageString("AddToFavorite", "Add To Favorite"));
                else
                    ShowOSD(TalviVelUtility.Utility.GetLanuageString("RemoveFromFavorite", "Remove From Favorite"));

                SaveSettingToFile();
                SetChannelList();
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("ATV msiAddtomyfavorite error: " + ex.Message);
            }

        }

        // Show user defined channel list
        private void SwitchChannelList()
        {
            // The channel submenu exists only in antenna or cable mode; any other input hides it.
            // If `aInfo` is empty, neither the visibility nor the dropdown is touched, so both
            // keep their previous state.
            if (isAntennaMode || isCableMode)
            {
                if (aInfo.Length > 0)
                {
                    msiChannelList.Visible = true;
                    // A new array sized to `aInfo.Length` is made on each call, so every slot
                    // starts null. The old dropdown entries are cleared before the new set is
                    // added.
                    msiChannel = new ToolStripMenuItem[aInfo.Length];
                    this.msiChannelList.DropDownItems.Clear();
                    int CL_Index = 0;

                    for (int i = 0; i < aInfo.Length; ++i)
                    {
                        // Only entries that pass `CheckChannelType` and have `IsLock` set are
                        // listed, packed to the front through `CL_Index`. For example, with 5
                        // entries where only indices 1 and 3 pass, slot 0 gets `Tag` 1, slot 1
                        // gets `Tag` 3, and slots 2 to 4 become hidden fillers.
                        if (CheckChannelType(i) && aInfo[i].IsLock)
                        {
                            if (msiChannel[CL_Index] == null)
                            {
                                msiChannel[CL_Index] = new ToolStripMenuItem();
                                msiChannel[CL_Index].Click += new EventHandler(ATVForm_Click);
                            }

                            // The text shows `CHNum` and `CHName`, while `Tag` keeps the `aInfo`
                            // index that `ATVForm_Click` converts back into a channel to switch
                            // to.
                            msiChannel[CL_Index].Text = aInfo[i].CHNum.ToString() + " " + aInfo[i].CHName;
                            msiChannel[CL_Index].Tag = i;

                            if (InitWindow.MainPanel.isOEM)
                            {
                                msiChannel[CL_Index].BackColor = InitWindow.MainPanel.PopupMenuBackColor;
                                msiChannel[CL_Index].ForeColor = System.Drawing.Color.Black;
                            }


                            // The `ChannelNow >= 0` test comes first so `aInfo[ChannelNow]` is
                            // never read with -1. The entry whose index equals `ChannelNow` turns
                            // red, overriding the OEM black set just above.
                            if (ChannelNow >= 0 && aInfo[i].Frequency == aInfo[ChannelNow].Frequency && i == ChannelNow)
                            {
                                msiChannel[CL_Index].ForeColor = System.Drawing.Color.Red;
                            }
                            CL_Index++;
                        }
                    }

                    // Slots left after the listed channels are filled with invisible items, so
                    // every slot of the array holds an item before the whole array is added to the
                    // dropdown.
                    for (int i = CL_Index; i < aInfo.Length; i++)
                    {
                        if (msiChannel[i] == null)
                        {
                            msiChannel[i] = new ToolStripMenuItem();
                            msiChannel[i].Visible = false;
                        }
                    }

                    // The full array is added, hidden fillers included, so the dropdown's item
                    // count always equals `aInfo.Length` when this branch runs.
                    msiChannelList.DropDownItems.AddRange(msiChannel);
                }
            }
            else
            {
                msiChannelList.Visible = false;
            }
        }



        #endregion

        #region Zoom

        /// <summary>
        /// Each zoom choice only stores the factor in `iZoom`, then calls the size-change handler
        /// with null arguments to recompute the video layout at that factor.
        /// </summary>
        private void msiOriginalZoom_Click(object sender, EventArgs e)
        {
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
        #endregion

        #region PIP

        /// <summary>
        /// Walks the analog and digital slots of every device, then the playback files, giving each
        /// open window other than this one a running `PIP_Index`. Each such window is made owned by
        /// this form, loses its borders and is set to a quarter of this form's width and height.
        /// Owned forms stay above their owner and minimize with it.
        /// </summary>
        private void msiPIP_Click(object sender, EventArgs e)
        {
            int PIP_Index = 0;
            for (int device = 0; device < InitWindow.MainPanel.DevInfo.TotalDeviceCount; device++)
            {
                for (int a = 0; a < InitWindow.MainPanel.DevInformation[device].AnalogInfo.Count; a++)
                {
                    // In each analog slot, the ATV form is checked first and the FM form only if
                    // no ATV form exists there. Only this form itself is skipped, through the
                    // `DeviceID` and `AtunerID` check. A skipped slot does not advance
                    // `PIP_Index`.
                    if (InitWindow.MainPanel.DeviceNow[device].ATVForm[a] != null)
                    {
                        if (!(this.DeviceID == device && this.AtunerID == a))
                        {
                            InitWindow.MainPanel.DeviceNow[device].ATVForm[a].Owner = this;
                            InitWindow.MainPanel.DeviceNow[device].ATVForm[a].HideBorders();
                            // Column is `PIP_Index % 3`, row is `PIP_Index / 3`, and each tile is
                            // offset by 1/24 of this form's size, all with integer division. For a
                            // 960x540 form at (100,50), index 4 lands in column 1, row 1 at left
                            // 460 and top 252, with size 240x135. From index 9 on, the rows start
                            // at or past this form's bottom edge.
                            InitWindow.MainPanel.DeviceNow[device].ATVForm[a].Left = this.Left + this.Width / 3 * (PIP_Index % 3) + this.Width / 24;
                            InitWindow.MainPanel.DeviceNow[device].ATVForm[a].Top = this.Top + this.Height / 3 * (PIP_Index / 3) + this.Height / 24;
                            InitWindow.MainPanel.DeviceNow[device].ATVForm[a].Width = this.Width / 4;
                            InitWindow.MainPanel.DeviceNow[device].ATVForm[a].Height = this.Height / 4;
                            PIP_Index++;
                        }

                    }
                    else if (InitWindow.MainPanel.DeviceNow[device].FMForm[a] != null)
                    {

                        InitWindow.MainPanel.DeviceNow[device].FMForm[a].Owner = this;
                        InitWindow.MainPanel.DeviceNow[device].FMForm[a].HideBorders();
                        InitWindow.MainPanel.DeviceNow[device].FMForm[a].Left = this.Left + this.Width / 3 * (PIP_Index % 3) + this.Width / 24;
                        InitWindow.MainPanel.DeviceNow[device].FMForm[a].Top = this.Top + this.Height / 3 * (PIP_Index / 3) + this.Height / 24;
                        InitWindow.MainPanel.DeviceNow[device].FMForm[a].Width = this.Width / 4;
                        InitWindow.MainPanel.DeviceNow[device].FMForm[a].Height = this.Height / 4;
                        PIP_Index++;
                    }
                }

                // Digital slots follow the same rule: the DTV form takes precedence and the ATSC
                // form is used only when that slot has no DTV form.
                for (int d = 0; d < InitWindow.MainPanel.DevInformation[device].DigitalInfo.Count; d++)
                {
                    if (InitWindow.MainPanel.DeviceNow[device].DTVForm[d] != null)
                    {
                        InitWindow.MainPanel.DeviceNow[device].DTVForm[d].Owner = this;
                        InitWindow.MainPanel.DeviceNow[device].DTVForm[d].HideBorders();
                        InitWindow.MainPanel.DeviceNow[device].DTVForm[d].Left = this.Left + this.Width / 3 * (PIP_Index % 3) + this.Width / 24;
                        InitWindow.MainPanel.DeviceNow[device].DTVForm[d].Top = this.Top + this.Height / 3 * (PIP_Index / 3) + this.Height / 24;
                        InitWindow.MainPanel.DeviceNow[device].DTVForm[d].Width = this.Width / 4;
                        InitWindow.MainPanel.DeviceNow[device].DTVForm[d].Height = this.Height / 4;
                        PIP_Index++;
                    }
                    else if (InitWindow.MainPanel.DeviceNow[device].ATSCForm[d] != null)
                    {

                        InitWindow.MainPanel.DeviceNow[device].ATSCForm[d].Owner = this;
                        InitWindow.MainPanel.DeviceNow[device].ATSCForm[d].HideBorders();
                        InitWindow.MainPanel.DeviceNow[device].ATSCForm[d].Left = this.Left + this.Width / 3 * (PIP_Index % 3) + this.Width / 24;
                        InitWindow.MainPanel.DeviceNow[device].ATSCForm[d].Top = this.Top + this.Height / 3 * (PIP_Index / 3) + this.Height / 24;
                        InitWindow.MainPanel.DeviceNow[device].ATSCForm[d].Width = this.Width / 4;
                        InitWindow.MainPanel.DeviceNow[device].ATSCForm[d].Height = this.Height / 4;
                        PIP_Index++;
                    }
                }
            }

            // Open playback windows are placed after all device windows, continuing the same
            // `PIP_Index` grid. Null entries in `PbFile` are skipped without using a grid
            // position.
            for (int pf = 0; pf < InitWindow.MainPanel.PbFile.Length; pf++)
            {

                if (InitWindow.MainPanel.PbFile[pf] != null)
                {
                    InitWindow.MainPanel.PbFile[pf].Owner = this;
                    InitWindow.MainPanel.PbFile[pf].HideBorders();
                    InitWindow.MainPanel.PbFile[pf].Left = this.Left + this.Width / 3 * (PIP_Index % 3) + this.Width / 24;
                    InitWindow.MainPanel.PbFile[pf].Top = this.Top + this.Height / 3 * (PIP_Index / 3) + this.Height / 24;
                    InitWindow.MainPanel.PbFile[pf].Width = this.Width / 4;
                    InitWindow.MainPanel.PbFile[pf].Height = this.Height / 4;
                    PIP_Index++;
                }
            }
        }

        #endregion
    }
}
