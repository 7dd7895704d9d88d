using System;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
#if FACEBOOK
#endif
using TalviVel.GC.ATSCType;

namespace VelneBex
{
	public partial class ZALRIMEXForm : System.Windows.Forms.Form
	{
		private void msiTopmost_Click(object sender, EventArgs e)
		{
			SetTopMost(!TopMost);
		}

		#region Gadget mode Events
		private void msiOpacity100_Click(object sender, EventArgs e)
		{
			Opacity = 1;
			msiOpacity100.ForeColor = Color.Red;
			msiOpacity80.ForeColor = Color.Black;
			msiOpacity60.ForeColor = Color.Black;
			msiOpacity40.ForeColor = Color.Black;
			msiOpacity20.ForeColor = Color.Black;
		}

		private void msiOpacity80_Click(object sender, EventArgs e)
		{
			Opacity = 0.8;
			msiOpacity100.ForeColor = Color.Black;
			msiOpacity80.ForeColor = Color.Red;
			msiOpacity60.ForeColor = Color.Black;
			msiOpacity40.ForeColor = Color.Black;
			msiOpacity20.ForeColor = Color.Black;
		}

		private void msiOpacity60_Click(object sender, EventArgs e)
		{
			Opacity = 0.6;
			msiOpacity100.ForeColor = Color.Black;
			msiOpacity80.ForeColor = Color.Black;
			msiOpacity60.ForeColor = Color.Red;
			msiOpacity40.ForeColor = Color.Black;
			msiOpacity20.ForeColor = Color.Black;
		}

		private void msiOpacity40_Click(object sender, EventArgs e)
		{
			Opacity = 0.4;
			msiOpacity100.ForeColor = Color.Black;
			msiOpacity80.ForeColor = Color.Black;
			msiOpacity60.ForeColor = Color.Black;
			msiOpacity40.ForeColor = Color.Red;
			msiOpacity20.ForeColor = Color.Black;
		}

		private void msiOpacity20_Click(object sender, EventArgs e)
		{
			Opacity = 0.2;
			msiOpacity100.ForeColor = Color.Black;
			msiOpacity80.ForeColor = Color.Black;
			msiOpacity60.ForeColor = Color.Black;
			msiOpacity40.ForeColor = Color.Black;
			msiOpacity20.ForeColor = Color.Red;
		}

		private void msiNormalMode_Click(object sender, EventArgs e)
		{
			InitWindow.MainPanel.SetGadgetMode(false);
		}

		private void msiGadgetMode_Click(object sender, EventArgs e)
		{
			InitWindow.MainPanel.SetGadgetMode(true);
		}

		public void GadgetMode(bool bMode, int count)
		{
			if (bMode)
			{
				if (WindowState == System.Windows.Forms.FormWindowState.Maximized)
				{
					WindowState = System.Windows.Forms.FormWindowState.Normal;
					msiFullScreen.ForeColor = Color.Black;
					msiSizableScreen.Visible = true;
					msiWindowScreen.Visible = true;
				}
				iGadgetWidth = Width;
				iGadgetHeight = Height;
				iGadgetLeft = Top;
				GadgetTop = Left;

				Width = 240;
				Height = 180;
				Top = 10 + (10 + Height) * count;
				Left = Convert.ToInt32(SystemParameters.PrimaryScreenWidth * InitWindow.MainPanel.DPI - (Width + 10) * InitWindow.MainPanel.DPI);
				ControlForm.Height = ControlForm.Width / 8;
				ControlForm.imTimeShifting.Visibility = Visibility.Collapsed;
				ControlForm.imCapture.Visibility = Visibility.Collapsed;
				ControlForm.imSnapshot.Visibility = Visibility.Collapsed;
				ControlForm.imChannelPreview.Visibility = Visibility.Collapsed;
				ControlForm.imSap.Visibility = Visibility.Collapsed;
				ControlForm.imRecall.Visibility = Visibility.Collapsed;
				ControlForm.imEPG.Visibility = Visibility.Collapsed;
				ControlForm.imRatio.Visibility = Visibility.Collapsed;
				ControlForm.imCloseCaption.Visibility = Visibility.Collapsed;
				msiOpacity100.ForeColor = Color.Red;
				msiOpacity80.ForeColor = Color.Black;
				msiOpacity60.ForeColor = Color.Black;
				msiOpacity40.ForeColor = Color.Black;
				msiOpacity20.ForeColor = Color.Black;
				if (TopMost)
					msiTopmost.ForeColor = Color.Red;
				else
					msiTopmost.ForeColor = Color.Black;
				if (InitWindow.MainPanel.isXP)
					msiOpacity.Visible = false;
				HideBorders();

				TopPanel.ContextMenuStrip = cmsGadget;
			}
			else
			{
				Width = iGadgetWidth;
				Height = iGadgetHeight;
				Top = iGadgetLeft;
				Left = GadgetTop;
				Opacity = 1;
				ControlForm.imTimeShifting.Visibility = Visibility.Visible;
				ControlForm.imCapture.Visibility = Visibility.Visible;
				ControlForm.imSnapshot.Visibility = Visibility.Visible;
				ControlForm.imChannelPreview.Visibility = Visibility.Visible;
				ControlForm.imSap.Visibility = Visibility.Visible;
				ControlForm.imRecall.Visibility = Visibility.Visible;
				ControlForm.imEPG.Visibility = Visibility.Visible;
				ControlForm.imRatio.Visibility = Visibility.Visible;
				ControlForm.imCloseCaption.Visibility = Visibility.Visible;
				ShowBorders();
				TopPanel.ContextMenuStrip = cmsMain;
			}
		}
		#endregion
	}
}
