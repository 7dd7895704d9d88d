/*
 * Routes remote-control buttons for mute, teletext, program guide, the ten digits, Enter and Back
 * to whichever view currently holds focus in InitWindow.MainPanel. Every handler reads the shared
 * focus indices, where -1 means nothing is focused. It checks FocusDeviceID first and then the
 * per-tuner indices in a fixed else-if order, so if several are set, the first one that is not -1
 * wins. The digit, Enter and Back handlers wrap a Windows Forms key code in a KeyEventArgs and
 * pass it to that view's Key_Up. Most handlers return false only when no device is focused, and
 * return true otherwise, even if no tuner branch matched.
 */
using System.Windows.Forms;

namespace VelneBex
{
	partial class RCFunctionClass
	{
		// Mute
		private static bool RC_Mute()
		{
			// FocusDeviceID is used directly as an index into DeviceNow, so any value other than
			// -1 must be a valid slot there; the tuner index is then used the same way on the
			// matching form array.
			if (InitWindow.MainPanel.FocusDeviceID != -1) // = Connected device
			{
				// The tuner checks run in this priority order: FocusAtunerID, FocusCaptureID,
				// FocusFtunerID, FocusDtunerID, FocusTtunerID, FocusCtunerID, FocusStunerID. For
				// example, with FocusAtunerID = 0 and FocusDtunerID = 1 both set, only
				// ATVForm[0].Mute runs. With all seven at -1, nothing is muted.
				if (InitWindow.MainPanel.FocusAtunerID != -1)
				{
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].Mute(0);
				}
				else if (InitWindow.MainPanel.FocusCaptureID != -1)
				{
					// The capture view's Mute is the only one here called with a second argument,
					// true; every branch passes the same 0 as the first argument.
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].Mute(0, true);
				}
				else if (InitWindow.MainPanel.FocusFtunerID != -1)
				{
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].Mute(0);
				}				
				else if (InitWindow.MainPanel.FocusDtunerID != -1)
				{
					// Each branch pairs one focus index with one form array: FocusDtunerID with
					// DTVForm, FocusTtunerID with ATSCForm, and so on. Changing one side without
					// the other would index the wrong array.
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].Mute(0);
				}
				else if (InitWindow.MainPanel.FocusTtunerID != -1)
				{
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].Mute(0);
				}
				else if (InitWindow.MainPanel.FocusCtunerID != -1)
				{
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].Mute(0);
				}
				else if (InitWindow.MainPanel.FocusStunerID != -1)
				{
					// The S tuner is checked last, so it is muted only when all six earlier
					// indices are -1.
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].Mute(0);
				}
			}
			else if (InitWindow.MainPanel.FocusPtunerID != -1)
			{
				// This branch is reached only when no device is focused. FocusPtunerID picks an
				// entry in PbFile, and a null entry is skipped so an empty slot does nothing
				// instead of throwing.
				if (InitWindow.MainPanel.PbFile[InitWindow.MainPanel.FocusPtunerID] != null)
				{
					InitWindow.MainPanel.PbFile[InitWindow.MainPanel.FocusPtunerID].Mute(0);
				}
			}
			// RC_Mute returns true on every path, including when FocusDeviceID and FocusPtunerID
			// are both -1. Callers cannot tell from the result whether anything was muted, unlike
			// the other handlers, which report false when no device is focused.
			return true;
		}

		// Teletext
		private static bool RC_Teletext()
		{
			// With no focused device the method returns false; the playback index that RC_Mute
			// falls back to is not consulted here.
			if (InitWindow.MainPanel.FocusDeviceID != -1) // = Connected device
			{
				// Teletext is forwarded to only four views, in this order: ATVForm, DTVForm,
				// CTVForm, STVForm. A focused capture, F or T tuner gets no action. For example,
				// FocusCaptureID = 0 with FocusDtunerID = 2 reaches DTVForm[2] here, while RC_Mute
				// would pick the capture view.
				if (InitWindow.MainPanel.FocusAtunerID != -1)
				{
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].SetTeletext();
				}
				else if (InitWindow.MainPanel.FocusDtunerID != -1)
				{
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].SetTeletext();
				}
				else if (InitWindow.MainPanel.FocusCtunerID != -1)
				{
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].SetTeletext();
				}
				else if (InitWindow.MainPanel.FocusStunerID != -1)
				{
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].SetTeletext();
				}
			}
			else
				return false;
			// True means only that a device was focused, not that SetTeletext actually ran.
			return true;
		}

        // EPG
        private static bool RC_EPG()
        {
            // The guide needs a focused device; with FocusDeviceID = -1 the method returns false
            // before any tuner index is read.
            if (InitWindow.MainPanel.FocusDeviceID != -1) // = Connected device
            {
                // The guide never opens while FocusAtunerID is set, even if another tuner index is
                // also set; the method still returns true in that case.
                if (InitWindow.MainPanel.FocusAtunerID == -1)
                {
                    // All four branches make the same call, so the guide opens when any of
                    // FocusDtunerID, FocusTtunerID, FocusCtunerID or FocusStunerID is set. Capture
                    // or F tuner focus alone opens nothing.
                    if (InitWindow.MainPanel.FocusDtunerID != -1)
                    {
                        // ShowEPGForm receives the mouse pointer's current position from
                        // Cursor.Position, which is in screen coordinates, not coordinates
                        // relative to the tuner view. No tuner or device index is passed.
                        InitWindow.StartForm.wpfEPG.ShowEPGForm(System.Windows.Forms.Cursor.Position.X, System.Windows.Forms.Cursor.Position.Y);
                    }
                    else if (InitWindow.MainPanel.FocusTtunerID != -1)
                    {
                        InitWindow.StartForm.wpfEPG.ShowEPGForm(System.Windows.Forms.Cursor.Position.X, System.Windows.Forms.Cursor.Position.Y);
                    }
                    else if (InitWindow.MainPanel.FocusCtunerID != -1)
                    {
                        InitWindow.StartForm.wpfEPG.ShowEPGForm(System.Windows.Forms.Cursor.Position.X, System.Windows.Forms.Cursor.Position.Y);
                    }
                    else if (InitWindow.MainPanel.FocusStunerID != -1)
                    {
                        InitWindow.StartForm.wpfEPG.ShowEPGForm(System.Windows.Forms.Cursor.Position.X, System.Windows.Forms.Cursor.Position.Y);
                    }
                }
            }
            else
                return false;
            // True is returned for a focused device whether or not the guide was shown.
            return true;
        }

		// 1
		private static bool RC_KEY_1()
		{
			// Digit 1 is sent as Keys.NumPad1, not Keys.D1, so the receiving view's Key_Up must
			// recognise the numeric-keypad code for the digit to take effect. The same
			// KeyEventArgs instance is passed to whichever single view is chosen.
			KeyEventArgs ex = new KeyEventArgs(Keys.NumPad1);
			// With FocusDeviceID = -1 the method returns false and no tuner index is read.
			if (InitWindow.MainPanel.FocusDeviceID != -1) // = Connected device
			{
				// The routing order matches RC_Mute: A, capture, F, D, T, C, S. Only the first
				// index that is not -1 receives the key.
				if (InitWindow.MainPanel.FocusAtunerID != -1)
				{
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].Key_Up(ex);
				}
				else if (InitWindow.MainPanel.FocusCaptureID != -1)
				{
					// The capture and F views get digits here, although RC_Teletext and RC_EPG
					// leave them out.
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].Key_Up(ex);
				}
				else if (InitWindow.MainPanel.FocusFtunerID != -1)
				{
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].Key_Up(ex);
				}
				else if (InitWindow.MainPanel.FocusDtunerID != -1)
				{
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].Key_Up(ex);
				}
				else if (InitWindow.MainPanel.FocusTtunerID != -1)
				{
					// FocusTtunerID selects from ATSCForm, not from an array named after T; keep
					// the pair together when editing.
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].Key_Up(ex);
				}
				else if (InitWindow.MainPanel.FocusCtunerID != -1)
				{
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].Key_Up(ex);
				}
				else if (InitWindow.MainPanel.FocusStunerID != -1)
				{
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].Key_Up(ex);
				}
			}
			else
				return false;
			// True means a device was focused; it is returned even when every tuner index is -1
			// and the key went nowhere.
			return true;
		}

		// 2
		private static bool RC_KEY_2()
		{
			// Digit 2 becomes Keys.NumPad2 and follows the same device check and tuner order as
			// RC_KEY_1.
			KeyEventArgs ex = new KeyEventArgs(Keys.NumPad2);
			// Returns false for an unfocused device, as in the other digit handlers.
			if (InitWindow.MainPanel.FocusDeviceID != -1) // = Connected device
			{
				if (InitWindow.MainPanel.FocusAtunerID != -1)
				{
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].Key_Up(ex);
				}
				else if (InitWindow.MainPanel.FocusCaptureID != -1)
				{
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].Key_Up(ex);
				}
				else if (InitWindow.MainPanel.FocusFtunerID != -1)
				{
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].Key_Up(ex);
				}				
				else if (InitWindow.MainPanel.FocusDtunerID != -1)
				{
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].Key_Up(ex);
				}
				else if (InitWindow.MainPanel.FocusTtunerID != -1)
				{
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].Key_Up(ex);
				}
				else if (InitWindow.MainPanel.FocusCtunerID != -1)
				{
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].Key_Up(ex);
				}
				else if (InitWindow.MainPanel.FocusStunerID != -1)
				{
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].Key_Up(ex);
				}
			}
			else
				return false;
			// As with digit 1, true does not confirm that Key_Up was called.
			return true;
		}

		// 3
		private static bool RC_KEY_3()
		{
			// Digit 3 becomes Keys.NumPad3; only the key code differs from RC_KEY_1.
			KeyEventArgs ex = new KeyEventArgs(Keys.NumPad3);
			if (InitWindow.MainPanel.FocusDeviceID != -1) // = Connected device
			{
				if (InitWindow.MainPanel.FocusAtunerID != -1)
				{
					// The A tuner has priority, so if FocusAtunerID and FocusStunerID are both
					// set, only ATVForm sees the digit.
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].Key_Up(ex);
				}
				else if (InitWindow.MainPanel.FocusCaptureID != -1)
				{
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].Key_Up(ex);
				}
				else if (InitWindow.MainPanel.FocusFtunerID != -1)
				{
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].Key_Up(ex);
				}				
				else if (InitWindow.MainPanel.FocusDtunerID != -1)
				{
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].Key_Up(ex);
				}
				else if (InitWindow.MainPanel.FocusTtunerID != -1)
				{
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].Key_Up(ex);
				}
				else if (InitWindow.MainPanel.FocusCtunerID != -1)
				{
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].Key_Up(ex);
				}
				else if (InitWindow.MainPanel.FocusStunerID != -1)
				{
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].Key_Up(ex);
				}
			}
			else
				return false;
			// True here means a focused device, not a delivered key.
			return true;
		}

		// 4
		private static bool RC_KEY_4()
		{
			// Digit 4 becomes Keys.NumPad4, routed exactly like the other digits.
			KeyEventArgs ex = new KeyEventArgs(Keys.NumPad4);
			if (InitWindow.MainPanel.FocusDeviceID != -1) // = Connected device
			{
				if (InitWindow.MainPanel.FocusAtunerID != -1)
				{
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].Key_Up(ex);
				}
				else if (InitWindow.MainPanel.FocusCaptureID != -1)
				{
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].Key_Up(ex);
				}
				else if (InitWindow.MainPanel.FocusFtunerID != -1)
				{
					// The F tuner is checked before the D tuner, so an F focus hides a D focus for
					// this key.
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].Key_Up(ex);
				}				
				else if (InitWindow.MainPanel.FocusDtunerID != -1)
				{
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].Key_Up(ex);
				}
				else if (InitWindow.MainPanel.FocusTtunerID != -1)
				{
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].Key_Up(ex);
				}
				else if (InitWindow.MainPanel.FocusCtunerID != -1)
				{
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].Key_Up(ex);
				}
				else if (InitWindow.MainPanel.FocusStunerID != -1)
				{
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].Key_Up(ex);
				}
			}
			else
				return false;
			// True is returned once the device check passed.
			return true;
		}

		// 5
		private static bool RC_KEY_5()
		{
			// Digit 5 becomes Keys.NumPad5, routed through the same seven-way chain.
			KeyEventArgs ex = new KeyEventArgs(Keys.NumPad5);
			if (InitWindow.MainPanel.FocusDeviceID != -1) // = Connected device
			{
				if (InitWindow.MainPanel.FocusAtunerID != -1)
				{
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].Key_Up(ex);
				}
				else if (InitWindow.MainPanel.FocusCaptureID != -1)
				{
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].Key_Up(ex);
				}
				else if (InitWindow.MainPanel.FocusFtunerID != -1)
				{
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].Key_Up(ex);
				}				
				else if (InitWindow.MainPanel.FocusDtunerID != -1)
				{
					// DTVForm receives the digit through Key_Up directly; unlike Enter, there is
					// no channel-list check here.
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].Key_Up(ex);
				}
				else if (InitWindow.MainPanel.FocusTtunerID != -1)
				{
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].Key_Up(ex);
				}
				else if (InitWindow.MainPanel.FocusCtunerID != -1)
				{
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].Key_Up(ex);
				}
				else if (InitWindow.MainPanel.FocusStunerID != -1)
				{
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].Key_Up(ex);
				}
			}
			else
				return false;
			// True is returned once the device check passed.
			return true;
		}

		// 6
		private static bool RC_KEY_6()
		{
			// Digit 6 becomes Keys.NumPad6 with the same routing as the other digits.
			KeyEventArgs ex = new KeyEventArgs(Keys.NumPad6);
			if (InitWindow.MainPanel.FocusDeviceID != -1) // = Connected device
			{
				if (InitWindow.MainPanel.FocusAtunerID != -1)
				{
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].Key_Up(ex);
				}
				else if (InitWindow.MainPanel.FocusCaptureID != -1)
				{
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].Key_Up(ex);
				}
				else if (InitWindow.MainPanel.FocusFtunerID != -1)
				{
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].Key_Up(ex);
				}				
				else if (InitWindow.MainPanel.FocusDtunerID != -1)
				{
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].Key_Up(ex);
				}
				else if (InitWindow.MainPanel.FocusTtunerID != -1)
				{
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].Key_Up(ex);
				}
				else if (InitWindow.MainPanel.FocusCtunerID != -1)
				{
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].Key_Up(ex);
				}
				else if (InitWindow.MainPanel.FocusStunerID != -1)
				{
					// The S tuner is reached only when every earlier index is -1.
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].Key_Up(ex);
				}
			}
			else
				return false;
			// True is returned once the device check passed.
			return true;
		}

		// 7
		private static bool RC_KEY_7()
		{
			// Digit 7 becomes Keys.NumPad7; device and tuner selection match RC_KEY_1.
			KeyEventArgs ex = new KeyEventArgs(Keys.NumPad7);
			if (InitWindow.MainPanel.FocusDeviceID != -1) // = Connected device
			{
				if (InitWindow.MainPanel.FocusAtunerID != -1)
				{
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].Key_Up(ex);
				}
				else if (InitWindow.MainPanel.FocusCaptureID != -1)
				{
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].Key_Up(ex);
				}
				else if (InitWindow.MainPanel.FocusFtunerID != -1)
				{
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].Key_Up(ex);
				}				
				else if (InitWindow.MainPanel.FocusDtunerID != -1)
				{
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].Key_Up(ex);
				}
				else if (InitWindow.MainPanel.FocusTtunerID != -1)
				{
					// ATSCForm is chosen by FocusTtunerID, as in every other handler here.
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].Key_Up(ex);
				}
				else if (InitWindow.MainPanel.FocusCtunerID != -1)
				{
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].Key_Up(ex);
				}
				else if (InitWindow.MainPanel.FocusStunerID != -1)
				{
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].Key_Up(ex);
				}
			}
			else
				return false;
			// True is returned once the device check passed.
			return true;
		}

		// 8
		private static bool RC_KEY_8()
		{
			// Digit 8 becomes Keys.NumPad8, routed like the other digits.
			KeyEventArgs ex = new KeyEventArgs(Keys.NumPad8);
			if (InitWindow.MainPanel.FocusDeviceID != -1) // = Connected device
			{
				if (InitWindow.MainPanel.FocusAtunerID != -1)
				{
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].Key_Up(ex);
				}
				else if (InitWindow.MainPanel.FocusCaptureID != -1)
				{
					// The capture view comes second, right after the A tuner.
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].Key_Up(ex);
				}
				else if (InitWindow.MainPanel.FocusFtunerID != -1)
				{
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].Key_Up(ex);
				}
				else if (InitWindow.MainPanel.FocusDtunerID != -1)
				{
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].Key_Up(ex);
				}
				else if (InitWindow.MainPanel.FocusTtunerID != -1)
				{
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].Key_Up(ex);
				}
				else if (InitWindow.MainPanel.FocusCtunerID != -1)
				{
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].Key_Up(ex);
				}
				else if (InitWindow.MainPanel.FocusStunerID != -1)
				{
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].Key_Up(ex);
				}
			}
			else
				return false;
			// True is returned once the device check passed.
			return true;
		}

		// 9
		private static bool RC_KEY_9()
		{
			// Digit 9 becomes Keys.NumPad9, routed like the other digits.
			KeyEventArgs ex = new KeyEventArgs(Keys.NumPad9);
			if (InitWindow.MainPanel.FocusDeviceID != -1) // = Connected device
			{
				if (InitWindow.MainPanel.FocusAtunerID != -1)
				{
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].Key_Up(ex);
				}
				else if (InitWindow.MainPanel.FocusCaptureID != -1)
				{
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].Key_Up(ex);
				}
				else if (InitWindow.MainPanel.FocusFtunerID != -1)
				{
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].Key_Up(ex);
				}				
				else if (InitWindow.MainPanel.FocusDtunerID != -1)
				{
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].Key_Up(ex);
				}
				else if (InitWindow.MainPanel.FocusTtunerID != -1)
				{
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].Key_Up(ex);
				}
				else if (InitWindow.MainPanel.FocusCtunerID != -1)
				{
					// CTVForm is indexed by FocusCtunerID, which must be in range for that array
					// whenever it is not -1.
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].Key_Up(ex);
				}
				else if (InitWindow.MainPanel.FocusStunerID != -1)
				{
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].Key_Up(ex);
				}
			}
			else
				return false;
			// True is returned once the device check passed.
			return true;
		}

		// 0
		private static bool RC_KEY_0()
		{
			// Digit 0 becomes Keys.NumPad0. It goes through the same chain, so each view's Key_Up
			// decides what a zero means.
			KeyEventArgs ex = new KeyEventArgs(Keys.NumPad0);
			if (InitWindow.MainPanel.FocusDeviceID != -1) // = Connected device
			{
				if (InitWindow.MainPanel.FocusAtunerID != -1)
				{
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].Key_Up(ex);
				}
				else if (InitWindow.MainPanel.FocusCaptureID != -1)
				{
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].Key_Up(ex);
				}
				else if (InitWindow.MainPanel.FocusFtunerID != -1)
				{
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].Key_Up(ex);
				}				
				else if (InitWindow.MainPanel.FocusDtunerID != -1)
				{
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].Key_Up(ex);
				}
				else if (InitWindow.MainPanel.FocusTtunerID != -1)
				{
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].Key_Up(ex);
				}
				else if (InitWindow.MainPanel.FocusCtunerID != -1)
				{
					// The C tuner sits between the T and S tuners in the priority order.
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].Key_Up(ex);
				}
				else if (InitWindow.MainPanel.FocusStunerID != -1)
				{
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].Key_Up(ex);
				}
			}
			else
				return false;
			// True is returned once the device check passed.
			return true;
		}

		// ENTER / CH LIST
		private static bool RC_KEY_Enter()
		{
			// Keys.Return and Keys.Enter are the same value in Windows Forms, so a Key_Up that
			// tests either name matches this event.
			KeyEventArgs ex = new KeyEventArgs(Keys.Return);
			// With no focused device the method returns false and no channel list is checked.
			if (InitWindow.MainPanel.FocusDeviceID != -1) // = Connected device
			{
				if (InitWindow.MainPanel.FocusAtunerID != -1)
				{
					// The A, capture and F views always get Enter through Key_Up; only the D tuner
					// branch below can redirect it.
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].Key_Up(ex);
				}
				else if (InitWindow.MainPanel.FocusCaptureID != -1)
				{
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].Key_Up(ex);
				}
				else if (InitWindow.MainPanel.FocusFtunerID != -1)
				{
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].Key_Up(ex);
				}				
				else if (InitWindow.MainPanel.FocusDtunerID != -1)
				{
					// For the D tuner only, an open channel list takes Enter first. If
					// CHListForm.Visibility is the WPF value Visibility.Visible, RC_Key_Enter is
					// called on the list and DTVForm.Key_Up is skipped. Hidden or Collapsed sends
					// the key to DTVForm as usual.
					if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].CHListForm.Visibility == System.Windows.Visibility.Visible)
					{
						// Enter goes to the list instead of the form, so the form never sees this
						// press while the list is shown.
						InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].CHListForm.RC_Key_Enter();
					}
					else
					{
						// This is the same Key_Up call the other views get, used once the list is
						// not visible.
						InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].Key_Up(ex);
					}
				}
				else if (InitWindow.MainPanel.FocusTtunerID != -1)
				{
					// The T, C and S views have no channel-list check and always get Enter through
					// Key_Up.
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].Key_Up(ex);
				}
				else if (InitWindow.MainPanel.FocusCtunerID != -1)
				{
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].Key_Up(ex);
				}
				else if (InitWindow.MainPanel.FocusStunerID != -1)
				{
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].Key_Up(ex);
				}
			}
			else
				return false;
			// True is returned for a focused device, whichever of the list or the form handled
			// Enter.
			return true;
		}

		// BACK KEY
		private static bool RC_KEY_Backspace()
		{
			// Keys.Back is the Backspace key code; it goes through the same chain as the digits,
			// with no channel-list detour for the D tuner.
			KeyEventArgs ex = new KeyEventArgs(Keys.Back);
			// With FocusDeviceID = -1 the method returns false and no view gets the key.
			if (InitWindow.MainPanel.FocusDeviceID != -1) // = Connected device
			{
				if (InitWindow.MainPanel.FocusAtunerID != -1)
				{
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].Key_Up(ex);
				}
				else if (InitWindow.MainPanel.FocusCaptureID != -1)
				{
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].Key_Up(ex);
				}
				else if (InitWindow.MainPanel.FocusFtunerID != -1)
				{
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].Key_Up(ex);
				}					
				else if (InitWindow.MainPanel.FocusDtunerID != -1)
				{
					// Unlike Enter, Back reaches DTVForm.Key_Up even while its channel list is
					// visible.
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].Key_Up(ex);
				}
				else if (InitWindow.MainPanel.FocusTtunerID != -1)
				{
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].Key_Up(ex);
				}
				else if (InitWindow.MainPanel.FocusCtunerID != -1)
				{
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].Key_Up(ex);
				}
				else if (InitWindow.MainPanel.FocusStunerID != -1)
				{
					// The S tuner is the last fallback; if it is also -1, Back is dropped.
					InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].Key_Up(ex);
				}
			}
			else
				return false;
			// True is returned after a focused device, even if no tuner index was set.
			return true;
		}
	}
}
