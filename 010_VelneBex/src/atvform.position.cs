/*
 * Nudges the on-screen video rectangle one unit at a time, or resets it, for whichever input mode
 * is active. In antenna or cable mode the Top, Height, Left and Width offsets live in the aInfo
 * entry for ChannelNow and change in memory only. For composite, S-Video, YPbPr and serial digital
 * input they are read from HKEY_CURRENT_USER under InitWindow.RegKey and written back there. Each
 * registry value name is built from DeviceID, AtunerID and a mode prefix. Every change goes to the
 * tuner through analogTV.adjustVideoPos, whose arguments come in the order Top, Height, Left,
 * Width. Serial digital input reads and writes the YPbPr-prefixed values, so those two modes share
 * one stored position.
 */
using System;
using System.Windows.Forms;
using TalviVel.GC;
using ChannelConfig;
using Microsoft.Win32;

namespace VelneBex
{
    partial class      
        ATVForm
    {
        /// <summary>
        /// Index into aInfo for the antenna and cable branches. An index outside the array raises
        /// an exception, which those branches catch and log.
        /// </summary>
        public int ChannelNow = 0;
        /// <summary>
        /// DeviceID and AtunerID are turned into decimal strings and joined in front of each
        /// registry value name. For example, DeviceID 1 and AtunerID 0 give "10CompositeLeft".
        /// </summary>
        public int DeviceID = 0;
        public int AtunerID = 0;
        #region setTVPosition
        /// <summary>
        /// Moves the left offset by one: incerase true adds 1 and false subtracts 1. Only Left
        /// changes, and Top, Height and Width are passed to adjustVideoPos as they were. Nothing
        /// clamps the value, so repeated calls can drive it below zero or keep raising it.
        /// </summary>
        public void SetTVLeft(bool incerase)
        {
            if (isAntennaMode == true || isCableMode == true)
            {
                // Only the antenna/cable branch has a try. A null aInfo, a ChannelNow past the end
                // of the array, or a throw from adjustVideoPos is logged through the main panel
                // and does not reach the caller. The registry branches below have no such handler,
                // so their exceptions do reach the caller.
                try
                {
                    if (incerase == true)
                    {
                        // The entry is changed before adjustVideoPos is called, and the change
                        // stays in place if that call throws.
                        aInfo[ChannelNow].VMPLeft++;
                        analogTV.adjustVideoPos(aInfo[ChannelNow].VMPTop, aInfo[ChannelNow].VMPHeight, aInfo[ChannelNow].VMPLeft, aInfo[ChannelNow].VMPWidth);
                    }
                    else
                    {
                        aInfo[ChannelNow].VMPLeft--;
                        analogTV.adjustVideoPos(aInfo[ChannelNow].VMPTop, aInfo[ChannelNow].VMPHeight, aInfo[ChannelNow].VMPLeft, aInfo[ChannelNow].VMPWidth);
                    }
                }
                catch (Exception e)
                {
                    InitWindow.MainPanel.WriteErrorMessage("setTVPosition error: " + e.Message);
                }
            }
            else if (isCompositeMode == true)
            {
                // The key is opened writable because the new value is saved back into it. If the
                // key does not exist, OpenSubKey returns null and the nudge is skipped entirely,
                // with no message and no change to the video.
                RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                if (regKey != null)
                {
                    // All four values are read so that adjustVideoPos receives the whole
                    // rectangle. A missing value reads as the default 0, so the first nudge on an
                    // empty key gives Left 1 or -1.
                    int Top = Convert.ToInt32(regKey.GetValue(DeviceID.ToString() + AtunerID.ToString() + "CompositeTop", 0));
                    int Height = Convert.ToInt32(regKey.GetValue(DeviceID.ToString() + AtunerID.ToString() + "CompositeHeight", 0));
                    int Left = Convert.ToInt32(regKey.GetValue(DeviceID.ToString() + AtunerID.ToString() + "CompositeLeft", 0));
                    int Width = Convert.ToInt32(regKey.GetValue(DeviceID.ToString() + AtunerID.ToString() + "CompositeWidth", 0));
                    if (incerase == true)
                    {
                        // Worked example: with CompositeLeft stored as 3, an increase sends Left 4
                        // to adjustVideoPos and then stores 4.
                        Left++;
                        analogTV.adjustVideoPos(Top, Height, Left, Width);
                    }
                    else
                    {
                        Left--;
                        analogTV.adjustVideoPos(Top, Height, Left, Width);
                    }
                    // Only the edited value is written back; the other three stay as they were
                    // read. The write comes after adjustVideoPos, so if that call throws the
                    // stored number is left unchanged.
                    regKey.SetValue(DeviceID.ToString() + AtunerID.ToString() + "CompositeLeft", Left);
                }
            }
            else if (isSVideoMode == true)
            {
                // The S-Video branch runs the same read, adjust, apply and store steps as
                // composite, on SVideo-prefixed values.
                RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                if (regKey != null)
                {
                    int Top = Convert.ToInt32(regKey.GetValue(DeviceID.ToString() + AtunerID.ToString() + "SVideoTop", 0));
                    int Height = Convert.ToInt32(regKey.GetValue(DeviceID.ToString() + AtunerID.ToString() + "SVideoHeight", 0));
                    int Left = Convert.ToInt32(regKey.GetValue(DeviceID.ToString() + AtunerID.ToString() + "SVideoLeft", 0));
                    int Width = Convert.ToInt32(regKey.GetValue(DeviceID.ToString() + AtunerID.ToString() + "SVideoWidth", 0));
                    if (incerase == true)
                    {
                        Left++;
                        analogTV.adjustVideoPos(Top, Height, Left, Width);
                    }
                    else
                    {
                        Left--;
                        analogTV.adjustVideoPos(Top, Height, Left, Width);
                    }
                    regKey.SetValue(DeviceID.ToString() + AtunerID.ToString() + "SVideoLeft", Left);
                }
            }
            else if (isYPbPrMode == true)
            {
                // The YPbPr branch works the same way, on YPbPr-prefixed values.
                RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                if (regKey != null)
                {
                    int Top = Convert.ToInt32(regKey.GetValue(DeviceID.ToString() + AtunerID.ToString() + "YPbPrTop", 0));
                    int Height = Convert.ToInt32(regKey.GetValue(DeviceID.ToString() + AtunerID.ToString() + "YPbPrHeight", 0));
                    int Left = Convert.ToInt32(regKey.GetValue(DeviceID.ToString() + AtunerID.ToString() + "YPbPrLeft", 0));
                    int Width = Convert.ToInt32(regKey.GetValue(DeviceID.ToString() + AtunerID.ToString() + "YPbPrWidth", 0));
                    if (incerase == true)
                    {
                        Left++;
                        analogTV.adjustVideoPos(Top, Height, Left, Width);
                    }
                    else
                    {
                        Left--;
                        analogTV.adjustVideoPos(Top, Height, Left, Width);
                    }
                    regKey.SetValue(DeviceID.ToString() + AtunerID.ToString() + "YPbPrLeft", Left);
                }
            }
            else if (isSerialDigitalMode == true)
            {
                // Serial digital input uses the YPbPr-prefixed values. Moving the picture here
                // therefore also moves the stored YPbPr position, and the reverse holds too.
                RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                if (regKey != null)
                {
                    int Top = Convert.ToInt32(regKey.GetValue(DeviceID.ToString() + AtunerID.ToString() + "YPbPrTop", 0));
                    int Height = Convert.ToInt32(regKey.GetValue(DeviceID.ToString() + AtunerID.ToString() + "YPbPrHeight", 0));
                    int Left = Convert.ToInt32(regKey.GetValue(DeviceID.ToString() + AtunerID.ToString() + "YPbPrLeft", 0));
                    int Width = Convert.ToInt32(regKey.GetValue(DeviceID.ToString() + AtunerID.ToString() + "YPbPrWidth", 0));
                    if (incerase == true)
                    {
                        Left++;
                        analogTV.adjustVideoPos(Top, Height, Left, Width);
                    }
                    else
                    {
                        Left--;
                        analogTV.adjustVideoPos(Top, Height, Left, Width);
                    }
                    regKey.SetValue(DeviceID.ToString() + AtunerID.ToString() + "YPbPrLeft", Left);
                }
            }
        }
        /// <summary>
        /// Changes the width, not a right-edge coordinate: incerase true adds 1 to Width and false
        /// subtracts 1. Top, Height and Left are passed on unchanged.
        /// </summary>
        public void SetTVRight(bool incerase)
        {
            if (isAntennaMode == true || isCableMode == true)
            {
                try
                {
                    if (incerase == true)
                    {
                        // Only the Width of the current channel's entry changes; every other
                        // channel keeps its own offsets.
                        aInfo[ChannelNow].VMPWidth++;
                        analogTV.adjustVideoPos(aInfo[ChannelNow].VMPTop, aInfo[ChannelNow].VMPHeight, aInfo[ChannelNow].VMPLeft, aInfo[ChannelNow].VMPWidth);
                    }
                    else
                    {
                        aInfo[ChannelNow].VMPWidth--;
                        analogTV.adjustVideoPos(aInfo[ChannelNow].VMPTop, aInfo[ChannelNow].VMPHeight, aInfo[ChannelNow].VMPLeft, aInfo[ChannelNow].VMPWidth);
                    }
                }
                catch (Exception e)
                {
                    InitWindow.MainPanel.WriteErrorMessage("setTVPosition error: " + e.Message);
                }
            }
            else if (isCompositeMode == true)
            {
                // Same steps as in SetTVLeft: a missing key skips the change, missing values read
                // as 0, and only Width is written back.
                RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                if (regKey != null)
                {
                    int Top = Convert.ToInt32(regKey.GetValue(DeviceID.ToString() + AtunerID.ToString() + "CompositeTop", 0));
                    int Height = Convert.ToInt32(regKey.GetValue(DeviceID.ToString() + AtunerID.ToString() + "CompositeHeight", 0));
                    int Left = Convert.ToInt32(regKey.GetValue(DeviceID.ToString() + AtunerID.ToString() + "CompositeLeft", 0));
                    int Width = Convert.ToInt32(regKey.GetValue(DeviceID.ToString() + AtunerID.ToString() + "CompositeWidth", 0));
                    if (incerase == true)
                    {
                        Width++;
                        analogTV.adjustVideoPos(Top, Height, Left, Width);
                    }
                    else
                    {
                        Width--;
                        analogTV.adjustVideoPos(Top, Height, Left, Width);
                    }
                    // Worked example: with CompositeWidth absent or 0, a decrease sends Width -1
                    // to adjustVideoPos and then saves -1.
                    regKey.SetValue(DeviceID.ToString() + AtunerID.ToString() + "CompositeWidth", Width);
                }
            }
            else if (isSVideoMode == true)
            {
                RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                if (regKey != null)
                {
                    int Top = Convert.ToInt32(regKey.GetValue(DeviceID.ToString() + AtunerID.ToString() + "SVideoTop", 0));
                    int Height = Convert.ToInt32(regKey.GetValue(DeviceID.ToString() + AtunerID.ToString() + "SVideoHeight", 0));
                    int Left = Convert.ToInt32(regKey.GetValue(DeviceID.ToString() + AtunerID.ToString() + "SVideoLeft", 0));
                    int Width = Convert.ToInt32(regKey.GetValue(DeviceID.ToString() + AtunerID.ToString() + "SVideoWidth", 0));
                    if (incerase == true)
                    {
                        Width++;
                        analogTV.adjustVideoPos(Top, Height, Left, Width);
                    }
                    else
                    {
                        Width--;
                        analogTV.adjustVideoPos(Top, Height, Left, Width);
                    }
                    regKey.SetValue(DeviceID.ToString() + AtunerID.ToString() + "SVideoWidth", Width);
                }
            }
            else if (isYPbPrMode == true)
            {
                RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                if (regKey != null)
                {
                    int Top = Convert.ToInt32(regKey.GetValue(DeviceID.ToString() + AtunerID.ToString() + "YPbPrTop", 0));
                    int Height = Convert.ToInt32(regKey.GetValue(DeviceID.ToString() + AtunerID.ToString() + "YPbPrHeight", 0));
                    int Left = Convert.ToInt32(regKey.GetValue(DeviceID.ToString() + AtunerID.ToString() + "YPbPrLeft", 0));
                    int Width = Convert.ToInt32(regKey.GetValue(DeviceID.ToString() + AtunerID.ToString() + "YPbPrWidth", 0));
                    if (incerase == true)
                    {
                        Width++;
                        analogTV.adjustVideoPos(Top, Height, Left, Width);
                    }
                    else
                    {
                        Width--;
                        analogTV.adjustVideoPos(Top, Height, Left, Width);
                    }
                    regKey.SetValue(DeviceID.ToString() + AtunerID.ToString() + "YPbPrWidth", Width);
                }
            }
            else if (isSerialDigitalMode == true)
            {
                // Serial digital shares YPbPrWidth with YPbPr input, so a width set in either mode
                // shows up in the other.
                RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                if (regKey != null)
                {
                    int Top = Convert.ToInt32(regKey.GetValue(DeviceID.ToString() + AtunerID.ToString() + "YPbPrTop", 0));
                    int Height = Convert.ToInt32(regKey.GetValue(DeviceID.ToString() + AtunerID.ToString() + "YPbPrHeight", 0));
                    int Left = Convert.ToInt32(regKey.GetValue(DeviceID.ToString() + AtunerID.ToString() + "YPbPrLeft", 0));
                    int Width = Convert.ToInt32(regKey.GetValue(DeviceID.ToString() + AtunerID.ToString() + "YPbPrWidth", 0));
                    if (incerase == true)
                    {
                        Width++;
                        analogTV.adjustVideoPos(Top, Height, Left, Width);
                    }
                    else
                    {
                        Width--;
                        analogTV.adjustVideoPos(Top, Height, Left, Width);
                    }
                    regKey.SetValue(DeviceID.ToString() + AtunerID.ToString() + "YPbPrWidth", Width);
                }
            }
        }
        /// <summary>
        /// Here incerase true subtracts 1 from Top and false adds 1, the reverse of the other three
        /// nudge methods. Height, Left and Width are passed through unchanged.
        /// </summary>
        public void SetTVTop(bool incerase)
        {
            if (isAntennaMode == true || isCableMode == true)
            {
                try
                {
                    if (incerase == true)
                    {
                        // Worked example: VMPTop 5 with incerase true becomes 4 and is sent at
                        // once; false would give 6.
                        aInfo[ChannelNow].VMPTop--;
                        analogTV.adjustVideoPos(aInfo[ChannelNow].VMPTop, aInfo[ChannelNow].VMPHeight, aInfo[ChannelNow].VMPLeft, aInfo[ChannelNow].VMPWidth);
                    }
                    else
                    {
                        aInfo[ChannelNow].VMPTop++;
                        analogTV.adjustVideoPos(aInfo[ChannelNow].VMPTop, aInfo[ChannelNow].VMPHeight, aInfo[ChannelNow].VMPLeft, aInfo[ChannelNow].VMPWidth);
                    }
                }
                catch (Exception e)
                {
                    InitWindow.MainPanel.WriteErrorMessage("setTVPosition error: " + e.Message);
                }
            }
            else if (isCompositeMode == true)
            {
                RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                if (regKey != null)
                {
                    int Top = Convert.ToInt32(regKey.GetValue(DeviceID.ToString() + AtunerID.ToString() + "CompositeTop", 0));
                    int Height = Convert.ToInt32(regKey.GetValue(DeviceID.ToString() + AtunerID.ToString() + "CompositeHeight", 0));
                    int Left = Convert.ToInt32(regKey.GetValue(DeviceID.ToString() + AtunerID.ToString() + "CompositeLeft", 0));
                    int Width = Convert.ToInt32(regKey.GetValue(DeviceID.ToString() + AtunerID.ToString() + "CompositeWidth", 0));
                    if (incerase == true)
                    {
                        // The same reversed direction applies to the registry modes. An increase
                        // on an empty key sends Top -1 and stores -1.
                        Top--;
                        analogTV.adjustVideoPos(Top, Height, Left, Width);
                    }
                    else
                    {
                        Top++;
                        analogTV.adjustVideoPos(Top, Height, Left, Width);
                    }
                    // Stored only after adjustVideoPos returns, like the other nudges.
                    regKey.SetValue(DeviceID.ToString() + AtunerID.ToString() + "CompositeTop", Top);
                }
            }
            else if (isSVideoMode == true)
            {
                RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                if (regKey != null)
                {
                    int Top = Convert.ToInt32(regKey.GetValue(DeviceID.ToString() + AtunerID.ToString() + "SVideoTop", 0));
                    int Height = Convert.ToInt32(regKey.GetValue(DeviceID.ToString() + AtunerID.ToString() + "SVideoHeight", 0));
                    int Left = Convert.ToInt32(regKey.GetValue(DeviceID.ToString() + AtunerID.ToString() + "SVideoLeft", 0));
                    int Width = Convert.ToInt32(regKey.GetValue(DeviceID.ToString() + AtunerID.ToString() + "SVideoWidth", 0));
                    if (incerase == true)
                    {
                        Top--;
                        analogTV.adjustVideoPos(Top, Height, Left, Width);
                    }
                    else
                    {
                        Top++;
                        analogTV.adjustVideoPos(Top, Height, Left, Width);
                    }
                    regKey.SetValue(DeviceID.ToString() + AtunerID.ToString() + "SVideoTop", Top);
                }
            }
            else if (isYPbPrMode == true)
            {
                RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                if (regKey != null)
                {
                    int Top = Convert.ToInt32(regKey.GetValue(DeviceID.ToString() + AtunerID.ToString() + "YPbPrTop", 0));
                    int Height = Convert.ToInt32(regKey.GetValue(DeviceID.ToString() + AtunerID.ToString() + "YPbPrHeight", 0));
                    int Left = Convert.ToInt32(regKey.GetValue(DeviceID.ToString() + AtunerID.ToString() + "YPbPrLeft", 0));
                    int Width = Convert.ToInt32(regKey.GetValue(DeviceID.ToString() + AtunerID.ToString() + "YPbPrWidth", 0));
                    if (incerase == true)
                    {
                        Top--;
                        analogTV.adjustVideoPos(Top, Height, Left, Width);
                    }
                    else
                    {
                        Top++;
                        analogTV.adjustVideoPos(Top, Height, Left, Width);
                    }
                    regKey.SetValue(DeviceID.ToString() + AtunerID.ToString() + "YPbPrTop", Top);
                }
            }
            else if (isSerialDigitalMode == true)
            {
                // Serial digital again reads and writes YPbPrTop, the same value that YPbPr mode
                // uses.
                RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                if (regKey != null)
                {
                    int Top = Convert.ToInt32(regKey.GetValue(DeviceID.ToString() + AtunerID.ToString() + "YPbPrTop", 0));
                    int Height = Convert.ToInt32(regKey.GetValue(DeviceID.ToString() + AtunerID.ToString() + "YPbPrHeight", 0));
                    int Left = Convert.ToInt32(regKey.GetValue(DeviceID.ToString() + AtunerID.ToString() + "YPbPrLeft", 0));
                    int Width = Convert.ToInt32(regKey.GetValue(DeviceID.ToString() + AtunerID.ToString() + "YPbPrWidth", 0));
                    if (incerase == true)
                    {
                        Top--;
                        analogTV.adjustVideoPos(Top, Height, Left, Width);
                    }
                    else
                    {
                        Top++;
                        analogTV.adjustVideoPos(Top, Height, Left, Width);
                    }
                    regKey.SetValue(DeviceID.ToString() + AtunerID.ToString() + "YPbPrTop", Top);
                }
            }
        }
        /// <summary>
        /// Changes Height rather than a bottom coordinate: incerase true adds 1 and false subtracts
        /// 1. Top, Left and Width are left as they are.
        /// </summary>
        public void SetTVBottom(bool incerase)
        {
            if (isAntennaMode == true || isCableMode == true)
            {
                try
                {
                    if (incerase == true)
                    {
                        // Only the current channel's VMPHeight moves; the change is in memory and
                        // is not written to the registry here.
                        aInfo[ChannelNow].VMPHeight++;
                        analogTV.adjustVideoPos(aInfo[ChannelNow].VMPTop, aInfo[ChannelNow].VMPHeight, aInfo[ChannelNow].VMPLeft, aInfo[ChannelNow].VMPWidth);
                    }
                    else
                    {
                        aInfo[ChannelNow].VMPHeight--;
                        analogTV.adjustVideoPos(aInfo[ChannelNow].VMPTop, aInfo[ChannelNow].VMPHeight, aInfo[ChannelNow].VMPLeft, aInfo[ChannelNow].VMPWidth);
                    }
                }
                catch (Exception e)
                {
                    InitWindow.MainPanel.WriteErrorMessage("setTVPosition error: " + e.Message);
                }
            }
            else if (isCompositeMode == true)
            {
                RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                if (regKey != null)
                {
                    int Top = Convert.ToInt32(regKey.GetValue(DeviceID.ToString() + AtunerID.ToString() + "CompositeTop", 0));
                    int Height = Convert.ToInt32(regKey.GetValue(DeviceID.ToString() + AtunerID.ToString() + "CompositeHeight", 0));
                    int Left = Convert.ToInt32(regKey.GetValue(DeviceID.ToString() + AtunerID.ToString() + "CompositeLeft", 0));
                    int Width = Convert.ToInt32(regKey.GetValue(DeviceID.ToString() + AtunerID.ToString() + "CompositeWidth", 0));
                    if (incerase == true)
                    {
                        // Worked example: a stored Height of 2 and an increase sends 3 to
                        // adjustVideoPos and saves 3; a decrease would save 1.
                        Height++;
                        analogTV.adjustVideoPos(Top, Height, Left, Width);
                    }
                    else
                    {
                        Height--;
                        analogTV.adjustVideoPos(Top, Height, Left, Width);
                    }
                    regKey.SetValue(DeviceID.ToString() + AtunerID.ToString() + "CompositeHeight", Height);
                }
            }
            else if (isSVideoMode == true)
            {
                RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                if (regKey != null)
                {
                    int Top = Convert.ToInt32(regKey.GetValue(DeviceID.ToString() + AtunerID.ToString() + "SVideoTop", 0));
                    int Height = Convert.ToInt32(regKey.GetValue(DeviceID.ToString() + AtunerID.ToString() + "SVideoHeight", 0));
                    int Left = Convert.ToInt32(regKey.GetValue(DeviceID.ToString() + AtunerID.ToString() + "SVideoLeft", 0));
                    int Width = Convert.ToInt32(regKey.GetValue(DeviceID.ToString() + AtunerID.ToString() + "SVideoWidth", 0));
                    if (incerase == true)
                    {
                        Height++;
                        analogTV.adjustVideoPos(Top, Height, Left, Width);
                    }
                    else
                    {
                        Height--;
                        analogTV.adjustVideoPos(Top, Height, Left, Width);
                    }
                    regKey.SetValue(DeviceID.ToString() + AtunerID.ToString() + "SVideoHeight", Height);
                }
            }
            else if (isYPbPrMode == true)
            {
                RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                if (regKey != null)
                {
                    int Top = Convert.ToInt32(regKey.GetValue(DeviceID.ToString() + AtunerID.ToString() + "YPbPrTop", 0));
                    int Height = Convert.ToInt32(regKey.GetValue(DeviceID.ToString() + AtunerID.ToString() + "YPbPrHeight", 0));
                    int Left = Convert.ToInt32(regKey.GetValue(DeviceID.ToString() + AtunerID.ToString() + "YPbPrLeft", 0));
                    int Width = Convert.ToInt32(regKey.GetValue(DeviceID.ToString() + AtunerID.ToString() + "YPbPrWidth", 0));
                    if (incerase == true)
                    {
                        Height++;
                        analogTV.adjustVideoPos(Top, Height, Left, Width);
                    }
                    else
                    {
                        Height--;
                        analogTV.adjustVideoPos(Top, Height, Left, Width);
                    }
                    regKey.SetValue(DeviceID.ToString() + AtunerID.ToString() + "YPbPrHeight", Height);
                }
            }
            else if (isSerialDigitalMode == true)
            {
                // Serial digital shares YPbPrHeight with YPbPr input.
                RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                if (regKey != null)
                {
                    int Top = Convert.ToInt32(regKey.GetValue(DeviceID.ToString() + AtunerID.ToString() + "YPbPrTop", 0));
                    int Height = Convert.ToInt32(regKey.GetValue(DeviceID.ToString() + AtunerID.ToString() + "YPbPrHeight", 0));
                    int Left = Convert.ToInt32(regKey.GetValue(DeviceID.ToString() + AtunerID.ToString() + "YPbPrLeft", 0));
                    int Width = Convert.ToInt32(regKey.GetValue(DeviceID.ToString() + AtunerID.ToString() + "YPbPrWidth", 0));
                    if (incerase == true)
                    {
                        Height++;
                        analogTV.adjustVideoPos(Top, Height, Left, Width);
                    }
                    else
                    {
                        Height--;
                        analogTV.adjustVideoPos(Top, Height, Left, Width);
                    }
                    regKey.SetValue(DeviceID.ToString() + AtunerID.ToString() + "YPbPrHeight", Height);
                }
            }
        }
        /// <summary>
        /// Sets all four offsets to 0 for the active mode and applies them right away. For the
        /// registry modes this gives the same values as a key with nothing saved, because the nudge
        /// methods read missing values as 0.
        /// </summary>
        public void ResetTVPosition()
        {
            if (isAntennaMode == true || isCableMode == true)
            {
                try
                {
                    // Only the ChannelNow entry is zeroed, in memory, and other channels keep
                    // their offsets. The try logs a bad index or a null aInfo in the same way as
                    // the nudge methods.
                    aInfo[ChannelNow].VMPLeft = 0;
                    aInfo[ChannelNow].VMPWidth = 0;
                    aInfo[ChannelNow].VMPTop = 0;
                    aInfo[ChannelNow].VMPHeight = 0;
                    analogTV.adjustVideoPos(aInfo[ChannelNow].VMPTop, aInfo[ChannelNow].VMPHeight, aInfo[ChannelNow].VMPLeft, aInfo[ChannelNow].VMPWidth);
                }
                catch (Exception e)
                {
                    InitWindow.MainPanel.WriteErrorMessage("ResetTVPosition error: " + e.Message);
                }
            }
            else if (isCompositeMode == true)
            {
                // If the key is missing, nothing is written and adjustVideoPos is not called, so
                // the picture stays where it is.
                RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                if (regKey != null)
                {
                    // Left, Top, Width and Height are cleared under the same names that the nudge
                    // methods read.
                    regKey.SetValue(DeviceID.ToString() + AtunerID.ToString() + "CompositeLeft", 0);
                    regKey.SetValue(DeviceID.ToString() + AtunerID.ToString() + "CompositeTop", 0);
                    regKey.SetValue(DeviceID.ToString() + AtunerID.ToString() + "CompositeWidth", 0);
                    regKey.SetValue(DeviceID.ToString() + AtunerID.ToString() + "CompositeHeight", 0);
                    // All four values are written before the tuner is updated, so a throw from
                    // adjustVideoPos still leaves the registry reset.
                    analogTV.adjustVideoPos(0, 0, 0, 0);
                }
            }
            else if (isSVideoMode == true)
            {
                RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                if (regKey != null)
                {
                    regKey.SetValue(DeviceID.ToString() + AtunerID.ToString() + "SVideoLeft", 0);
                    regKey.SetValue(DeviceID.ToString() + AtunerID.ToString() + "SVideoTop", 0);
                    regKey.SetValue(DeviceID.ToString() + AtunerID.ToString() + "SVideoWidth", 0);
                    regKey.SetValue(DeviceID.ToString() + AtunerID.ToString() + "SVideoHeight", 0);
                    analogTV.adjustVideoPos(0, 0, 0, 0);
                }
            }            
            else if (isYPbPrMode == true)
            {
                RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                if (regKey != null)
                {
                    regKey.SetValue(DeviceID.ToString() + AtunerID.ToString() + "YPbPrLeft", 0);
                    regKey.SetValue(DeviceID.ToString() + AtunerID.ToString() + "YPbPrTop", 0);
                    regKey.SetValue(DeviceID.ToString() + AtunerID.ToString() + "YPbPrWidth", 0);
                    regKey.SetValue(DeviceID.ToString() + AtunerID.ToString() + "YPbPrHeight", 0);
                    analogTV.adjustVideoPos(0, 0, 0, 0);
                }
            }
            else if (isSerialDigitalMode == true)
            {
                // Resetting in serial digital mode clears the YPbPr values it shares with YPbPr
                // input, so the YPbPr position is reset too.
                RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                if (regKey != null)
                {
                    regKey.SetValue(DeviceID.ToString() + AtunerID.ToString() + "YPbPrLeft", 0);
                    regKey.SetValue(DeviceID.ToString() + AtunerID.ToString() + "YPbPrTop", 0);
                    regKey.SetValue(DeviceID.ToString() + AtunerID.ToString() + "YPbPrWidth", 0);
                    regKey.SetValue(DeviceID.ToString() + AtunerID.ToString() + "YPbPrHeight", 0);
                    analogTV.adjustVideoPos(0, 0, 0, 0);
                }
            }
        }
        #endregion
    }
}
