/*
 * Lets the setup window start, stop and retext the scrolling marquee on every open TV and playback
 * view. Both methods reach those views through InitWindow.MainPanel. For each device they walk its
 * analog and digital form slots, then walk the PbFile array, and skip any slot that is null. The
 * start/stop button's own label records whether marquees are running, so the handler reads that
 * label to choose the action and then rewrites it. CallTVRtoSetMarquee sends new text to the same
 * set of views.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Forms;

using TalviVelUtility;
using KW.TVSDK.AnalogTV;

using Rectangle = System.Drawing.Rectangle;
using MessageBox = System.Windows.MessageBox;

using DialogResult = System.Windows.Forms.DialogResult;
using DeviceInfo;

namespace VelneBex
{
    /// <summary>
    /// Interaction logic for SetupSetupForm.xaml
    /// </summary>
    public partial class SetupSetupForm : Window
    {
        /// <summary>
        /// Acts as a toggle: one click runs either the start branch or the stop branch, never both,
        /// and swaps the button label so the next click runs the other branch.
        /// </summary>
        private void btStartMarquee_Click(object sender, RoutedEventArgs e)
        {
            // Convert.ToString turns a null Content into an empty string, so a button with no
            // content falls through to the stop branch.
            string tmpContent = Convert.ToString(btStartMarquee.Content);

            // The label is compared with the localized "Start" text. Any other content, including
            // the "Stop" text or an untranslated value, leads to stopping.
            if (tmpContent == Utility.GetLanuageString("Start", "Start"))
            {
                // Changing the label before the loops run is what makes the following click take
                // the stop path.
                btStartMarquee.Content = Utility.GetLanuageString("Stop", "Stop");
                // Device indexes run from 0 up to TotalDeviceCount, which assumes that
                // DevInformation and DeviceNow each hold at least that many entries.
                for (int i = 0; i < InitWindow.MainPanel.DevInfo.TotalDeviceCount; i++)
                {
                    // The analog count sizes both ATVForm and CaptureTVForm for the device. For
                    // example, a device with 2 analog entries visits ATVForm[0], ATVForm[1],
                    // CaptureTVForm[0] and CaptureTVForm[1].
                    for (int j = 0; j < InitWindow.MainPanel.DevInformation[i].AnalogInfo.Count; j++)
                    {
                        // A null slot means no form is open there, so it is skipped instead of
                        // throwing.
                        if (InitWindow.MainPanel.DeviceNow[i].ATVForm[j] != null)
                        {
                            InitWindow.MainPanel.DeviceNow[i].ATVForm[j].StartMarquee();
                        }

                        if (InitWindow.MainPanel.DeviceNow[i].CaptureTVForm[j] != null)
                        {
                            InitWindow.MainPanel.DeviceNow[i].CaptureTVForm[j].StartMarquee();
                        }
                    }

                    // The digital count is shared by the four digital form arrays. A device with 1
                    // digital entry visits index 0 of DTVForm, ATSCForm, CTVForm and STVForm, and
                    // each array must have at least that many slots.
                    for (int j = 0; j < InitWindow.MainPanel.DevInformation[i].DigitalInfo.Count; j++)
                    {
                        if (InitWindow.MainPanel.DeviceNow[i].DTVForm[j] != null)
                        {
                            InitWindow.MainPanel.DeviceNow[i].DTVForm[j].StartMarquee();
                        }

                        if (InitWindow.MainPanel.DeviceNow[i].ATSCForm[j] != null)
                        {
                            InitWindow.MainPanel.DeviceNow[i].ATSCForm[j].StartMarquee();
                        }

                        if (InitWindow.MainPanel.DeviceNow[i].CTVForm[j] != null)
                        {
                            InitWindow.MainPanel.DeviceNow[i].CTVForm[j].StartMarquee();
                        }

                        if (InitWindow.MainPanel.DeviceNow[i].STVForm[j] != null)
                        {
                            InitWindow.MainPanel.DeviceNow[i].STVForm[j].StartMarquee();
                        }
                    }
                }

                // Playback views do not belong to any device, so they are handled after the device
                // loop and walked over the full length of PbFile.
                for (int i = 0; i < InitWindow.MainPanel.PbFile.Length; i++)
                {
                    if (InitWindow.MainPanel.PbFile[i] != null)
                    {
                        InitWindow.MainPanel.PbFile[i].StartMarquee();
                    }
                }
            }
            else
            {
                // Restoring the "Start" label lets the next click restart the marquees.
                btStartMarquee.Content = Utility.GetLanuageString("Start", "Start");
                // Stopping walks exactly the same devices and slots as starting, so every form
                // that was started also gets StopMarquee.
                for (int i = 0; i < InitWindow.MainPanel.DevInfo.TotalDeviceCount; i++)
                {
                    for (int j = 0; j < InitWindow.MainPanel.DevInformation[i].AnalogInfo.Count; j++)
                    {
                        if (InitWindow.MainPanel.DeviceNow[i].ATVForm[j] != null)
                        {
                            InitWindow.MainPanel.DeviceNow[i].ATVForm[j].StopMarquee();
                        }

                        if (InitWindow.MainPanel.DeviceNow[i].CaptureTVForm[j] != null)
                        {
                            InitWindow.MainPanel.DeviceNow[i].CaptureTVForm[j].StopMarquee();
                        }
                    }

                    for (int j = 0; j < InitWindow.MainPanel.DevInformation[i].DigitalInfo.Count; j++)
                    {
                        if (InitWindow.MainPanel.DeviceNow[i].DTVForm[j] != null)
                        {
                            InitWindow.MainPanel.DeviceNow[i].DTVForm[j].StopMarquee();
                        }

                        if (InitWindow.MainPanel.DeviceNow[i].ATSCForm[j] != null)
                        {
                            InitWindow.MainPanel.DeviceNow[i].ATSCForm[j].StopMarquee();
                        }

                        if (InitWindow.MainPanel.DeviceNow[i].CTVForm[j] != null)
                        {
                            InitWindow.MainPanel.DeviceNow[i].CTVForm[j].StopMarquee();
                        }

                        if (InitWindow.MainPanel.DeviceNow[i].STVForm[j] != null)
                        {
                            InitWindow.MainPanel.DeviceNow[i].STVForm[j].StopMarquee();
                        }
                    }
                }

                for (int i = 0; i < InitWindow.MainPanel.PbFile.Length; i++)
                {
                    if (InitWindow.MainPanel.PbFile[i] != null)
                    {
                        InitWindow.MainPanel.PbFile[i].StopMarquee();
                    }
                }
            }
        }

        /// <summary>
        /// Sends the same text to every marquee the toggle handler controls, using the same device,
        /// slot and PbFile walk, and skipping null slots the same way.
        /// </summary>
        private void CallTVRtoSetMarquee(string content, bool isFile)
        {

            for (int i = 0; i < InitWindow.MainPanel.DevInfo.TotalDeviceCount; i++)
            {
                for (int j = 0; j < InitWindow.MainPanel.DevInformation[i].AnalogInfo.Count; j++)
                {
                    if (InitWindow.MainPanel.DeviceNow[i].ATVForm[j] != null)
                    {
                        InitWindow.MainPanel.DeviceNow[i].ATVForm[j].SetMarqueeText(content);
                    }

                    if (InitWindow.MainPanel.DeviceNow[i].CaptureTVForm[j] != null)
                    {
                        InitWindow.MainPanel.DeviceNow[i].CaptureTVForm[j].SetMarqueeText(content);
                    }
                }

                // The digital form arrays are indexed only up to DigitalInfo.Count for this
                // device, the same bound the toggle handler uses.
                for (int j = 0; j < InitWindow.MainPanel.DevInformation[i].DigitalInfo.Count; j++)
                {
                    if (InitWindow.MainPanel.DeviceNow[i].DTVForm[j] != null)
                    {
                        InitWindow.MainPanel.DeviceNow[i].DTVForm[j].SetMarqueeText(content);
                    }

                    if (InitWindow.MainPanel.DeviceNow[i].ATSCForm[j] != null)
                    {
                        InitWindow.MainPanel.DeviceNow[i].ATSCForm[j].SetMarqueeText(content);
                    }

                    if (InitWindow.MainPanel.DeviceNow[i].CTVForm[j] != null)
                    {
                        InitWindow.MainPanel.DeviceNow[i].CTVForm[j].SetMarqueeText(content);
                    }

                    if (InitWindow.MainPanel.DeviceNow[i].STVForm[j] != null)
                    {
                        InitWindow.MainPanel.DeviceNow[i].STVForm[j].SetMarqueeText(content);
                    }
                }
            }

            // Playback views get the text last, after every device form has been updated.
            for (int i = 0; i < InitWindow.MainPanel.PbFile.Length; i++)
            {
                if (InitWindow.MainPanel.PbFile[i] != null)
                {
                    InitWindow.MainPanel.PbFile[i].SetMarqueeText(content);
                }
            }
        }
    }
}
