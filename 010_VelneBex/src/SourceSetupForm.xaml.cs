/*
 * Builds a small source-picker window with one button per input found on the devices held by
 * InitWindow.MainPanel, and opens the chosen input through MainPanel when a button is clicked.
 * GetDeviceList walks every device, first its analog inputs and then its digital tuners. For each
 * usable input it calls one of the Create*Button helpers with a running row index; the helper
 * places the button, colours it by whether the matching view is open, and stores "device,tuner" in
 * its Tag. Each click handler reads that Tag back, calls the matching MainPanel.Open_* method and
 * hides the window. The window is hidden rather than closed, and when it loses focus it
 * reactivates the capture view of the last device and tuner it built a button for.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using VelneBex;
using ChannelConfig;
using KW.TVSDK.DigitalTV;


namespace VelneBex
{
	public partial class SourceSetupForm
	{
		/// <summary>
		/// Start at -1, meaning no button has been built yet; SourceSetupForm_Deactivated checks
		/// for values of 0 or more before using them. Every Create*Button call overwrites both
		/// fields, so after GetDeviceList they hold the ids of the last button created.
		/// </summary>
		public int DeviceID = -1;
		public int TunerID = -1;
		/// <summary>
		/// Running row count. It is each new button's Index and vertical slot, and at the end of
		/// GetDeviceList it sets the window height.
		/// </summary>
		public int SourceCount;
		/// <summary>
		/// Holds the created buttons in row order. Each Create*Button helper appends its button and
		/// then adds the element at ba[Index] to grBase.
		/// </summary>
		private ArrayList ba = new ArrayList();
		#region Constructors
		/// <summary>
		/// The window is reused rather than closed: every click handler, the Deactivated handler and the close box
		/// only hide it.
		/// </summary>
		public SourceSetupForm()
		{
			this.InitializeComponent();
			this.Deactivated+=new EventHandler(SourceSetupForm_Deactivated);
			this.Closing += (s, e) => { e.Cancel = true; Hide(); };
			this.MouseDown+=new MouseButtonEventHandler(SourceSetupForm_MouseDown);
			// In OEM mode the window takes the main panel's background brush.
			if (InitWindow.MainPanel.isOEM == true)
			{
                this.Background = InitWindow.MainPanel.BackgroundColor;
			}
		}
		
		/// <summary>
		/// Lays out the source buttons and sizes the window to fit them. Rows are numbered by
		/// SourceCount, which restarts at 0 here. Within each analog input the fixed order is:
		/// antenna and cable (only when a TV tuner filter is present), FM, composite, S-Video,
		/// YPbPr, serial digital, then the HDMI capture card rows. After that comes one row per
		/// digital tuner whose source filter is set.
		/// </summary>
		public void GetDeviceList()
		{
            
			SourceCount = 0;
			for(int j=0 ; j < InitWindow.MainPanel.DevInfo.TotalDeviceCount ; j++)
			{
				string DevNumber = string.Empty;
				// The " #n" device suffix appears only when more than one device exists. For
				// example, the second of two devices gets " #2", and a single device gets no
				// suffix.
				if (InitWindow.MainPanel.DevInfo.TotalDeviceCount > 1)
				{
					DevNumber = " #" + (j+1).ToString();
				}
				
				for(int i=0;i<InitWindow.MainPanel.DevInformation[j].AnalogInfo.Count;i++)
				{
					string sTunerTag = string.Empty;
					// In game mode, inputs that have a TV tuner filter are skipped entirely. They
					// get no row and SourceCount does not advance.
					if (InitWindow.MainPanel.isGameMode && InitWindow.MainPanel.DevInformation[j].AnalogInfo[i].TVTunerFilter != string.Empty) { continue; }
                    // Same rule as the device suffix, applied per analog input: with three analog
                    // inputs, the third is tagged " #3".
                    if (InitWindow.MainPanel.DevInformation[j].AnalogInfo.Count > 1)
                    {
                        sTunerTag = " #" + (i + 1).ToString();
                    }
                    

                    // Game mode overwrites the shared device name. Later labels and other users of
                    // DevInformation[j].DevName see "Capture Device".
                    if (InitWindow.MainPanel.isGameMode)
					{
						InitWindow.MainPanel.DevInformation[j].DevName = "Capture Device";
					}
					
					// When isSourceinputName is false, labels are just the localized input name
					// plus the input suffix. The else branch builds the same rows but prefixes
					// each label with the device name, device suffix and " - ".
					if(!InitWindow.MainPanel.isSourceinputName)
					{

						// Antenna and cable rows exist only for inputs with a TV tuner filter.
						// Both rows point at the same device and input, and differ only in which
						// Open_* method their click calls.
						if(InitWindow.MainPanel.DevInformation[j].AnalogInfo[i].TVTunerFilter != string.Empty)
						{
							// Antenna
							CreateAntennaButton ( TalviVelUtility.Utility.GetLanuageString("Antenna","Antenna")+sTunerTag , SourceCount , j , i );
							SourceCount++;
							
							// Cable
							CreateCabelButton( TalviVelUtility.Utility.GetLanuageString("Cable","Cable")+sTunerTag , SourceCount , j , i);
							SourceCount++;
						}
						
						// FM
						if(InitWindow.MainPanel.isOEM == false)
						{
                            if (InitWindow.MainPanel.DevInformation[j].AnalogInfo[i].FM == true)
                            {
                                CreateFMButton(TalviVelUtility.Utility.GetLanuageString("FM", "FM") + sTunerTag, SourceCount, j, i);
                                SourceCount++;
                            }
						}
						//Composite
						if(InitWindow.MainPanel.DevInformation[j].AnalogInfo[i].Composite == true)
						{
							CreateCompositeButton( TalviVelUtility.Utility.GetLanuageString("Composite","Composite")+sTunerTag , SourceCount , j , i );
							SourceCount++;
						}
						//SVideo
						if(InitWindow.MainPanel.DevInformation[j].AnalogInfo[i].SVideo == true)
						{
							CreateSVideoButton( TalviVelUtility.Utility.GetLanuageString("SVideo","S-Video")+sTunerTag , SourceCount , j , i);
							SourceCount++;
						}
						//YPbPr
						if(InitWindow.MainPanel.DevInformation[j].AnalogInfo[i].Ypbpr == true)
						{
							CreateYPBPRButton( TalviVelUtility.Utility.GetLanuageString("YPBPR","YPbPr")+sTunerTag , SourceCount , j , i);
							SourceCount++;
						}

						//Serial Digital
						if(InitWindow.MainPanel.DevInformation[j].AnalogInfo[i].SerialDigital == true)
						{
                            // The serial digital row's label depends on the device. UTH5x and HS
                            // USB-mode devices show it as "HDMI", while the button type and its
                            // click target, Open_SerialDigital, stay the same.
                            if (InitWindow.MainPanel.DeviceIs[j].isUTH5x == true)
                            {
                                CreateSerialDigitalButton(TalviVelUtility.Utility.GetLanuageString("HDMI", "HDMI") + sTunerTag, SourceCount, j, i);
                            }
                            else if (InitWindow.MainPanel.DeviceIs[j].isHSUsbmode == true)
                            {
                                CreateSerialDigitalButton(TalviVelUtility.Utility.GetLanuageString("HDMI", "HDMI") + sTunerTag, SourceCount, j, i);
                            }
                            else
                            {
                                CreateSerialDigitalButton(TalviVelUtility.Utility.GetLanuageString("SerialDigital", "Serial Digital") + sTunerTag, SourceCount, j, i);
                            }
							SourceCount++;
						}
						// 581/582 HDMI
						if(InitWindow.MainPanel.DeviceIs[j].HDMICaptureCard)
						{
							InitWindow.MainPanel.DevInformation[j].Model = 1;
							if (i == 0)
							{
								CreateYPBPRButton( TalviVelUtility.Utility.GetLanuageString("YPBPR","YPbPr")+sTunerTag , SourceCount , j , i);
								SourceCount++;
							}
							else if (i == 1)
							{
								CreateYPBPRButton( TalviVelUtility.Utility.GetLanuageString("HDMI","HDMI")+sTunerTag , SourceCount , j , i);
								SourceCount++;
							}
						}
					}
					else
					{
						// Mirror of the branch above. Only the label gains the DevName, DevNumber
						// and " - " prefix; the row order, conditions and Model write are the
						// same.
						if(InitWindow.MainPanel.DevInformation[j].AnalogInfo[i].TVTunerFilter != string.Empty)
						{
                            // Antenna
                            CreateAntennaButton(InitWindow.MainPanel.DevInformation[j].DevName + DevNumber + " - " + TalviVelUtility.Utility.GetLanuageString("Antenna", "Antenna") + sTunerTag, SourceCount, j, i);
                            SourceCount++;

                            // Cable
                            CreateCabelButton(InitWindow.MainPanel.DevInformation[j].DevName + DevNumber + " - " + TalviVelUtility.Utility.GetLanuageString("Cable", "Cable") + sTunerTag, SourceCount, j, i);
                            SourceCount++;
						}
						
						// FM
						if(InitWindow.MainPanel.isOEM == false)
						{
							if (InitWindow.MainPanel.DevInformation[j].AnalogInfo[i].FM == true)
							{
								CreateFMButton( InitWindow.MainPanel.DevInformation[j].DevName+DevNumber+" - "+TalviVelUtility.Utility.GetLanuageString("FM","FM")+sTunerTag , SourceCount , j ,i);
								SourceCount++;
							}
						}
						//Composite
						if(InitWindow.MainPanel.DevInformation[j].AnalogInfo[i].Composite == true)
						{
							CreateCompositeButton( InitWindow.MainPanel.DevInformation[j].DevName+DevNumber+" - "+TalviVelUtility.Utility.GetLanuageString("Composite","Composite")+sTunerTag , SourceCount , j , i);
							SourceCount++;
						}
						//SVideo
						if(InitWindow.MainPanel.DevInformation[j].AnalogInfo[i].SVideo == true)
						{
							CreateSVideoButton( InitWindow.MainPanel.DevInformation[j].DevName+DevNumber+" - "+TalviVelUtility.Utility.GetLanuageString("SVideo","S-Video")+sTunerTag , SourceCount , j , i);
							SourceCount++;
						}
						//YPbPr
						if(InitWindow.MainPanel.DevInformation[j].AnalogInfo[i].Ypbpr == true)
						{
							CreateYPBPRButton( InitWindow.MainPanel.DevInformation[j].DevName+DevNumber+" - "+TalviVelUtility.Utility.GetLanuageString("YPBPR","YPbPr")+sTunerTag , SourceCount , j , i);
							SourceCount++;
						}	
						//Serial Digital
						if(InitWindow.MainPanel.DevInformation[j].AnalogInfo[i].SerialDigital == true)
						{
                            if (InitWindow.MainPanel.DeviceIs[j].isUTH5x == true)
                            {
                                CreateSerialDigitalButton(InitWindow.MainPanel.DevInformation[j].DevName + DevNumber + " - " + TalviVelUtility.Utility.GetLanuageString("HDMI", "HDMI") + sTunerTag, SourceCount, j, i);
                            }
                            else if (InitWindow.MainPanel.DeviceIs[j].isHSUsbmode == true)
                            {
                                CreateSerialDigitalButton(InitWindow.MainPanel.DevInformation[j].DevName + DevNumber + " - " + TalviVelUtility.Utility.GetLanuageString("HDMI", "HDMI") + sTunerTag, SourceCount, j, i);
                            }
                            else
                            {
                                CreateSerialDigitalButton(InitWindow.MainPanel.DevInformation[j].DevName + DevNumber + " - " + TalviVelUtility.Utility.GetLanuageString("SerialDigital", "Serial Digital") + sTunerTag, SourceCount, j, i);
                            }
							SourceCount++;
						}
						// 581/582 HDMI
						if(InitWindow.MainPanel.DeviceIs[j].HDMICaptureCard)
						{
							InitWindow.MainPanel.DevInformation[j].Model = 1;
							if (i == 0)
							{
								CreateYPBPRButton( InitWindow.MainPanel.DevInformation[j].DevName+DevNumber+" - "+TalviVelUtility.Utility.GetLanuageString("YPBPR","YPbPr")+sTunerTag , SourceCount , j , i);
								SourceCount++;
							}
							else if (i == 1)
							{
								CreateYPBPRButton( InitWindow.MainPanel.DevInformation[j].DevName+DevNumber+" - "+TalviVelUtility.Utility.GetLanuageString("HDMI","HDMI")+sTunerTag , SourceCount , j , i);
								SourceCount++;
							}
						}
					}
				}
				// Digital tuners are listed after all of the device's analog inputs. Their labels
				// always carry the device name prefix, whatever isSourceinputName says. The " #n"
				// tuner suffix is added only when the device has more than one digital tuner.
				for(int i=0;i<InitWindow.MainPanel.DevInformation[j].DigitalInfo.Count;i++)
				{
					string TunerNumber = string.Empty;
					if (InitWindow.MainPanel.DevInformation[j].DigitalInfo.Count > 1)
					{
						TunerNumber = " #" + (i+1).ToString();
					}
					
					// A tuner with an empty source filter gets no row. A source type outside the
					// five handled here also gets no row, and SourceCount stays unchanged.
					if(InitWindow.MainPanel.DevInformation[j].DigitalInfo[i].SourceFilter != string.Empty)
					{
						//Digital
						if(InitWindow.MainPanel.DevInformation[j].DigitalInfo[i].SourceType == (int)eDTV_SourceType.SRC_DVBT)
						{
							CreateDigitalButton( InitWindow.MainPanel.DevInformation[j].DevName+DevNumber+" - "+TalviVelUtility.Utility.GetLanuageString("Digital","Digital")+TunerNumber , SourceCount , j , i );
							SourceCount++;
						}
						//DVBS
						else if(InitWindow.MainPanel.DevInformation[j].DigitalInfo[i].SourceType == (int)eDTV_SourceType.SRC_DVBS)
						{
							CreateDVBSButton( InitWindow.MainPanel.DevInformation[j].DevName+DevNumber+" - "+TalviVelUtility.Utility.GetLanuageString("DVBS","DVB-S")+TunerNumber , SourceCount , j , i);
							SourceCount++;
						}
						//ATSC
						else if(InitWindow.MainPanel.DevInformation[j].DigitalInfo[i].SourceType == (int)eDTV_SourceType.SRC_ATSC)
						{
							CreateATSCButton( InitWindow.MainPanel.DevInformation[j].DevName+DevNumber+" - "+TalviVelUtility.Utility.GetLanuageString("ATSC","ATSC")+TunerNumber , SourceCount , j , i);
							SourceCount++;
						}
						//DVBC
						else if(InitWindow.MainPanel.DevInformation[j].DigitalInfo[i].SourceType == (int)eDTV_SourceType.SRC_DVBC)
						{
							CreateDVBCButton( InitWindow.MainPanel.DevInformation[j].DevName+DevNumber+" - "+TalviVelUtility.Utility.GetLanuageString("DVBC","DVB-C")+TunerNumber , SourceCount , j , i);
							SourceCount++;
						}
						//ISDBT
						else if(InitWindow.MainPanel.DevInformation[j].DigitalInfo[i].SourceType == (int)eDTV_SourceType.SRC_ISDBT)
						{
							// ISDB-T tuners are rewritten in the shared device info as DVB-T and
							// the device is flagged is1Seq. From then on they are treated as a
							// DVB-T source and get a plain "Digital" button that opens through
							// Open_Digital.
							InitWindow.MainPanel.DevInformation[j].DigitalInfo[i].SourceType = (int)eDTV_SourceType.SRC_DVBT ;
							InitWindow.MainPanel.DeviceIs[j].is1Seq = true;
							CreateDigitalButton( InitWindow.MainPanel.DevInformation[j].DevName+DevNumber+" - "+TalviVelUtility.Utility.GetLanuageString("Digital","Digital")+TunerNumber , SourceCount , j , i );
							SourceCount++;
						}
					}
				}
			}
			//MB86H51
			if(InitWindow.MainPanel.isMB86H5x)
			{
				SourceCount ++;
			}
			
			// Each row takes 30 pixels plus a 10 pixel top offset. For example, 4 rows give
			// 4*30+10 = 130. The last button starts at 10+3*30 = 100 and ends at 124, which leaves
			// a small bottom margin. MinHeight is pinned to the same value so the window cannot be
			// shrunk below its buttons.
			this.Height = ( SourceCount * 30 ) + 10;
			this.MinHeight = this.Height;
			this.Topmost = true;
		}

		//Antenna
		private void CreateAntennaButton ( string sContent , int Index , int DeviceID , int TunerID)
		{
			// These assignments write the form's public fields, not locals. Each helper call
			// therefore moves the ids that SourceSetupForm_Deactivated later uses to the input
			// just added.
			this.DeviceID = DeviceID;
			this.TunerID = TunerID;
			Button AnT = new Button();
			AnT.FontSize = 12;
			AnT.Width = 230;
			AnT.Height = 24;
			AnT.Content = sContent;
			AnT.VerticalAlignment = VerticalAlignment.Top;
			AnT.HorizontalAlignment = HorizontalAlignment.Left;
			AnT.Margin = new Thickness(20,(10+(Index*30)),00,0);
			AnT.Click += new RoutedEventHandler(Antenna_Click);
			// The Tag is the only link between the button and its input. The click handlers parse
			// it back by character position. For example, device 1, tuner 0 gives "1,0".
			AnT.Tag = DeviceID.ToString() + "," + TunerID.ToString();
			AnT.ToolTip = TalviVelUtility.Utility.GetLanuageString("AntennaHint","Antenna");

			
			// LightSkyBlue is the idle colour for analog buttons, whether no view exists yet or
			// the view is in another mode.
			if(InitWindow.MainPanel.DeviceNow[DeviceID].ATVForm[TunerID] == null)
			{
				AnT.Background = Brushes.LightSkyBlue;
			}
			else
			{
				if(InitWindow.MainPanel.DeviceNow[DeviceID].ATVForm[TunerID].isAntennaMode == true)
				{
					AnT.Background = Brushes.LightGreen;
				}
				else
				{
					AnT.Background = Brushes.LightSkyBlue;
				}
			}
			ba.Add(AnT);
			grBase.Children.Add((Button)ba[Index]);
		}
		/// <summary>
		/// Reads the characters at positions 0 and 2 of the "device,tuner" tag, so each id is taken
		/// as a single digit. For example, tag "0,1" opens antenna on device 0, tuner 1. The window
		/// is then hidden, not closed.
		/// </summary>
		private void Antenna_Click(object sender, RoutedEventArgs e)
		{
			InitWindow.MainPanel.Open_Antenna ( Convert.ToInt32( (sender as Button).Tag.ToString()[0].ToString() ) , Convert.ToInt32( (sender as Button).Tag.ToString()[2].ToString() ) );
			this.Hide();
		}


		//Cable
		private void CreateCabelButton ( string Content , int Index , int DeviceID , int TunerID)
		{
			this.DeviceID = DeviceID;
			this.TunerID = TunerID;
			Button Cab = new Button();
			Cab.FontSize = 12;
			Cab.Width = 230;
			Cab.Height = 24;
			Cab.Content = Content;
			Cab.VerticalAlignment = VerticalAlignment.Top;
			Cab.HorizontalAlignment = HorizontalAlignment.Left;
			Cab.Margin = new Thickness(20,(10+(Index*30)),00,0);
			Cab.Click += new RoutedEventHandler(Cable_Click);
			Cab.Tag = DeviceID.ToString() + "," + TunerID.ToString();
			Cab.ToolTip = TalviVelUtility.Utility.GetLanuageString("CableHint","Cable");

			if(InitWindow.MainPanel.DeviceNow[DeviceID].ATVForm[TunerID] == null )
			{
				Cab.Background = Brushes.LightSkyBlue;
			}
			else
			{
				if(InitWindow.MainPanel.DeviceNow[DeviceID].ATVForm[TunerID].isCableMode == true)
				{
					Cab.Background = Brushes.LightGreen;
				}
				else
				{
					Cab.Background = Brushes.LightSkyBlue;
				}
			}
			ba.Add(Cab);
			grBase.Children.Add((Button)ba[Index]);
		}
		/// <summary>
		/// Decodes the "device,tuner" tag by character position, as Antenna_Click does, and opens
		/// the cable source.
		/// </summary>
		private void Cable_Click(object sender, RoutedEventArgs e)
		{
			InitWindow.MainPanel.Open_Cable ( Convert.ToInt32( (sender as Button).Tag.ToString()[0].ToString() ) , Convert.ToInt32( (sender as Button).Tag.ToString()[2].ToString() ) );
			this.Hide();
		}


		//FM
		private void CreateFMButton ( string Content , int Index , int DeviceID , int TunerID)
		{
			this.DeviceID = DeviceID;
			this.TunerID = TunerID;
			Button FMT = new Button();
			FMT.FontSize = 12;
			FMT.Width = 230;
			FMT.Height = 24;
			FMT.Content = Content;
			FMT.VerticalAlignment = VerticalAlignment.Top;
			FMT.HorizontalAlignment = HorizontalAlignment.Left;
			FMT.Margin = new Thickness(20,(10+(Index*30)),00,0);
			FMT.Click += new RoutedEventHandler(FM_Click);
			FMT.Tag = DeviceID.ToString() + "," + TunerID.ToString();
			FMT.ToolTip = TalviVelUtility.Utility.GetLanuageString("FMHint","FM");

			if(InitWindow.MainPanel.DeviceNow[DeviceID].FMForm[TunerID] == null )
			{
				FMT.Background = Brushes.LightSkyBlue;
			}
			else
			{
				FMT.Background = Brushes.LightGreen;
			}
			ba.Add(FMT);
			grBase.Children.Add((Button)ba[Index]);
		}
		/// <summary>
		/// Same tag decoding; opens FM for that device and tuner.
		/// </summary>
		private void FM_Click(object sender, RoutedEventArgs e)
		{
			InitWindow.MainPanel.Open_FM ( Convert.ToInt32( (sender as Button).Tag.ToString()[0].ToString() ) , Convert.ToInt32( (sender as Button).Tag.ToString()[2].ToString() ) );
			this.Hide();
		}


		//Composite
		private void CreateCompositeButton ( string Content , int Index , int DeviceID , int TunerID)
		{
			this.DeviceID = DeviceID;
			this.TunerID = TunerID;
			Button Com = new Button();
			Com.FontSize = 12;
			Com.Width = 230;
			Com.Height = 24;
			Com.Content = Content;
			Com.VerticalAlignment = VerticalAlignment.Top;
			Com.HorizontalAlignment = HorizontalAlignment.Left;
			Com.Margin = new Thickness(20,(10+(Index*30)),00,0);
			Com.Click += new RoutedEventHandler(Composite_Click);
			Com.Tag = DeviceID.ToString() + "," + TunerID.ToString();
			Com.ToolTip = TalviVelUtility.Utility.GetLanuageString("CompositeHint","Composite");

			if(InitWindow.MainPanel.DevInformation[DeviceID].AnalogInfo[TunerID].TVTunerFilter != string.Empty)
			{
				if(InitWindow.MainPanel.DeviceNow[DeviceID].ATVForm[TunerID] == null)
				{
					Com.Background = Brushes.LightSkyBlue;
				}
				else
				{
					if(InitWindow.MainPanel.DeviceNow[DeviceID].ATVForm[TunerID].isCompositeMode == true)
					{
						Com.Background = Brushes.LightGreen;
					}
					else
					{
						Com.Background = Brushes.LightSkyBlue;
					}
				}
			}
			else
			{
				if(InitWindow.MainPanel.DeviceNow[DeviceID].CaptureTVForm[TunerID] == null)
				{
					Com.Background = Brushes.LightSkyBlue;
				}
				else
				{
					if(InitWindow.MainPanel.DeviceNow[DeviceID].CaptureTVForm[TunerID].isCompositeMode == true)
					{
						Com.Background = Brushes.LightGreen;
					}
					else
					{
						Com.Background = Brushes.LightSkyBlue;
					}
				}
			}
			ba.Add(Com);
			grBase.Children.Add((Button)ba[Index]);
		}
		/// <summary>
		/// Same tag decoding; opens the composite input.
		/// </summary>
		private void Composite_Click(object sender, RoutedEventArgs e)
		{
			InitWindow.MainPanel.Open_Composite ( Convert.ToInt32( (sender as Button).Tag.ToString()[0].ToString() ) , Convert.ToInt32( (sender as Button).Tag.ToString()[2].ToString() ) );
			this.Hide();
		}


		//SVideo
		private void CreateSVideoButton ( string Content , int Index , int DeviceID , int TunerID)
		{
			this.DeviceID = DeviceID;
			this.TunerID = TunerID;
			Button SVT = new Button();
			SVT.FontSize = 12;
			SVT.Width = 230;
			SVT.Height = 24;
			SVT.Content = Content;
			SVT.VerticalAlignment = VerticalAlignment.Top;
			SVT.HorizontalAlignment = HorizontalAlignment.Left;
			SVT.Margin = new Thickness(20,(10+(Index*30)),00,0);
			SVT.Click += new RoutedEventHandler(SVideo_Click);
			SVT.Tag = DeviceID.ToString() + "," + TunerID.ToString();
			SVT.ToolTip = TalviVelUtility.Utility.GetLanuageString("SVideoHint","S-Video");
			
			if(InitWindow.MainPanel.DevInformation[DeviceID].AnalogInfo[TunerID].TVTunerFilter != string.Empty)
			{
				if(InitWindow.MainPanel.DeviceNow[DeviceID].ATVForm[TunerID] == null)
				{
					SVT.Background = Brushes.LightSkyBlue;
				}
				else
				{
					if(InitWindow.MainPanel.DeviceNow[DeviceID].ATVForm[TunerID].isSVideoMode == true)
					{
						SVT.Background = Brushes.LightGreen;
					}
					else
					{
						SVT.Background = Brushes.LightSkyBlue;
					}
				}
			}
			else
			{
				if(InitWindow.MainPanel.DeviceNow[DeviceID].CaptureTVForm[TunerID] == null)
				{
					SVT.Background = Brushes.LightSkyBlue;
				}
				else
				{
					if(InitWindow.MainPanel.DeviceNow[DeviceID].CaptureTVForm[TunerID].isSVideoMode == true)
					{
						SVT.Background = Brushes.LightGreen;
					}
					else
					{
						SVT.Background = Brushes.LightSkyBlue;
					}
				}
			}
			ba.Add(SVT);
			grBase.Children.Add((Button)ba[Index]);
		}
		/// <summary>
		/// Same tag decoding; opens the S-Video input.
		/// </summary>
		private void SVideo_Click(object sender, RoutedEventArgs e)
		{
			InitWindow.MainPanel.Open_SVideo ( Convert.ToInt32( (sender as Button).Tag.ToString()[0].ToString() ) , Convert.ToInt32( (sender as Button).Tag.ToString()[2].ToString() ) );
			this.Hide();
		}


		//YPbPr
		private void CreateYPBPRButton ( string Content , int Index , int DeviceID , int TunerID)
		{
			this.DeviceID = DeviceID;
			this.TunerID = TunerID;
			Button YPT = new Button();
			YPT.FontSize = 12;
			YPT.Width = 230;
			YPT.Height = 24;
			YPT.Content = Content;
			YPT.VerticalAlignment = VerticalAlignment.Top;
			YPT.HorizontalAlignment = HorizontalAlignment.Left;
			YPT.Margin = new Thickness(20,(10+(Index*30)),00,0);
			YPT.Click += new RoutedEventHandler(YPBPR_Click);
			YPT.Tag = DeviceID.ToString() + "," + TunerID.ToString();
            // A UTH5x device gets the second YPbPr hint. Other devices get the plain YPbPr hint
            // unless they are in HS USB mode.
            if (InitWindow.MainPanel.DeviceIs[DeviceID].isUTH5x == true)
			{
				YPT.ToolTip = TalviVelUtility.Utility.GetLanuageString("YPBPR2Hint","YPbPr");
			}
            else if (InitWindow.MainPanel.DeviceIs[DeviceID].isHSUsbmode == false)
            {
                YPT.ToolTip = TalviVelUtility.Utility.GetLanuageString("YPBPRHint", "YPbPr");
            }
            // Runs after the checks above, so on HDMI capture cards its tooltip replaces any set
            // there. Tuner 0 gets the serial digital hint and every other tuner gets the HDMI
            // hint.
            if (InitWindow.MainPanel.DeviceIs[DeviceID].HDMICaptureCard)
            {
                if (TunerID == 0)
                {
                    YPT.ToolTip = TalviVelUtility.Utility.GetLanuageString("SerialDigitalHint", "Serial Digital");
                }
                else
                {
                    YPT.ToolTip = TalviVelUtility.Utility.GetLanuageString("HDMIHint", "HDMI");
                }
            }

			if(InitWindow.MainPanel.DevInformation[DeviceID].AnalogInfo[TunerID].TVTunerFilter != string.Empty)
			{
				if(InitWindow.MainPanel.DeviceNow[DeviceID].ATVForm[TunerID] == null)
				{
					YPT.Background = Brushes.LightSkyBlue;
				}
				else
				{
					if(InitWindow.MainPanel.DeviceNow[DeviceID].ATVForm[TunerID].isYPbPrMode == true)
					{
						YPT.Background = Brushes.LightGreen;
					}
					else
					{
						YPT.Background = Brushes.LightSkyBlue;
					}
				}
			}
			else
			{
				if(InitWindow.MainPanel.DeviceNow[DeviceID].CaptureTVForm[TunerID] == null)
				{
					YPT.Background = Brushes.LightSkyBlue;
				}
				else
				{
					if(InitWindow.MainPanel.DeviceNow[DeviceID].CaptureTVForm[TunerID].isYPbPrMode == true)
					{
						YPT.Background = Brushes.LightGreen;
					}
					else if (InitWindow.MainPanel.DeviceNow[DeviceID].CaptureTVForm[TunerID].isHDMIMode == true)
					{
						YPT.Background = Brushes.LightGreen;
					}
					else
					{
						YPT.Background = Brushes.LightSkyBlue;
					}
				}
			}
			ba.Add(YPT);
			grBase.Children.Add((Button)ba[Index]);
		}
		//Sources
		private void YPBPR_Click(object sender, RoutedEventArgs e)
		{
			// Same tag decoding; opens YPbPr. On HDMI capture cards this handler serves the HDMI
			// row too.
			InitWindow.MainPanel.Open_YPbPr ( Convert.ToInt32( (sender as Button).Tag.ToString()[0].ToString() ) , Convert.ToInt32( (sender as Button).Tag.ToString()[2].ToString() ) );
			this.Hide();
		}


		//Serial Digital
		private void CreateSerialDigitalButton ( string Content , int Index , int DeviceID , int TunerID)
		{
			this.DeviceID = DeviceID;
			this.TunerID = TunerID;
			Button YPT = new Button();
			YPT.FontSize = 12;
			YPT.Width = 230;
			YPT.Height = 24;
			YPT.Content = Content;
			YPT.VerticalAlignment = VerticalAlignment.Top;
			YPT.HorizontalAlignment = HorizontalAlignment.Left;
			YPT.Margin = new Thickness(20,(10+(Index*30)),00,0);
			YPT.Click += new RoutedEventHandler(SerialDigital_Click);
			YPT.Tag = DeviceID.ToString() + "," + TunerID.ToString();

            if (InitWindow.MainPanel.DeviceIs[DeviceID].isUTH5x == true)
			{
				YPT.ToolTip = TalviVelUtility.Utility.GetLanuageString("HDMIHint","HDMI");
			}
            else if (InitWindow.MainPanel.DeviceIs[DeviceID].isHSUsbmode == false)
            {
                YPT.ToolTip = TalviVelUtility.Utility.GetLanuageString("SerialDigitalHint", "Serial Digital");
            }

			// As with composite, the tuner filter picks which view's isSerialDigitalMode flag
			// decides the colour.
			if (InitWindow.MainPanel.DevInformation[DeviceID].AnalogInfo[TunerID].TVTunerFilter != string.Empty)
			{
				if(InitWindow.MainPanel.DeviceNow[DeviceID].ATVForm[TunerID] == null)
				{
					YPT.Background = Brushes.LightSkyBlue;
				}
				else
				{
					if(InitWindow.MainPanel.DeviceNow[DeviceID].ATVForm[TunerID].isSerialDigitalMode == true)
					{
						YPT.Background = Brushes.LightGreen;
					}
					else
					{
						YPT.Background = Brushes.LightSkyBlue;
					}
				}
			}
			else
			{
				if(InitWindow.MainPanel.DeviceNow[DeviceID].CaptureTVForm[TunerID] == null)
				{
					YPT.Background = Brushes.LightSkyBlue;
				}
				else
				{
					if (InitWindow.MainPanel.DeviceNow[DeviceID].CaptureTVForm[TunerID].isSerialDigitalMode == true)
					{
						YPT.Background = Brushes.LightGreen;
					}
					else
					{
						YPT.Background = Brushes.LightSkyBlue;
					}
				}
			}
			ba.Add(YPT);
			grBase.Children.Add((Button)ba[Index]);
		}
		//Sources
		private void SerialDigital_Click(object sender, RoutedEventArgs e)
		{
			// Same tag decoding; opens the serial digital input, which the label may show as HDMI.
			InitWindow.MainPanel.Open_SerialDigital(Convert.ToInt32( (sender as Button).Tag.ToString()[0].ToString() ) , Convert.ToInt32( (sender as Button).Tag.ToString()[2].ToString() ) );
			this.Hide();
		}


		//Digital
		private void CreateDigitalButton ( string Content , int Index , int DeviceID , int TunerID)
		{
			this.DeviceID = DeviceID;
			this.TunerID = TunerID;
			Button DIG = new Button();
			DIG.FontSize = 12;
			DIG.Width = 230;
			DIG.Height = 24;
			DIG.Content = Content;
			DIG.VerticalAlignment = VerticalAlignment.Top;
			DIG.HorizontalAlignment = HorizontalAlignment.Left;
			DIG.Margin = new Thickness(20,(10+(Index*30)),00,0);
			DIG.Click += new RoutedEventHandler(Digital_Click);
			DIG.Tag = DeviceID.ToString() + "," + TunerID.ToString();
			DIG.ToolTip = TalviVelUtility.Utility.GetLanuageString("DigitalHint","Digital");

			if(InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[TunerID] == null)
			{
				DIG.Background = Brushes.LightSteelBlue;
			}
			else
			{
				DIG.Background = Brushes.LightGreen;
			}
			// When MainPanel.CheckAnotherPanel returns true, tuner 1 is shown as active whether or
			// not its DTVForm exists. This check runs after the check above, so it overrides it.
			if (InitWindow.MainPanel.CheckAnotherPanel())
			{
				if (TunerID == 1) { DIG.Background = Brushes.LightGreen; }
			}
			ba.Add(DIG);
			grBase.Children.Add((Button)ba[Index]);
		}
		//Sources
		public void Digital_Click(object sender, RoutedEventArgs e)
		{
			// Same tag decoding; opens the DVB-T view. ISDB-T tuners rewritten in GetDeviceList
			// also land here.
			InitWindow.MainPanel.Open_Digital ( Convert.ToInt32( (sender as Button).Tag.ToString()[0].ToString() ) , Convert.ToInt32( (sender as Button).Tag.ToString()[2].ToString() ) );
			this.Hide();
		}


		//ATSC
		private void CreateATSCButton ( string Content , int Index , int DeviceID , int TunerID)
		{
			this.DeviceID = DeviceID;
			this.TunerID = TunerID;
			Button ATT = new Button();
			ATT.FontSize = 12;
			ATT.Width = 230;
			ATT.Height = 24;
			ATT.Content = Content;
			ATT.VerticalAlignment = VerticalAlignment.Top;
			ATT.HorizontalAlignment = HorizontalAlignment.Left;
			ATT.Margin = new Thickness(20,(10+(Index*30)),00,0);
			ATT.Click += new RoutedEventHandler(ATSC_Click);
			ATT.Tag = DeviceID.ToString() + "," + TunerID.ToString();
			ATT.ToolTip = TalviVelUtility.Utility.GetLanuageString("ATSCHint","ATSC");

			if(InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TunerID] == null)
			{
				ATT.Background = Brushes.LightSteelBlue;
			}
			else
			{
				ATT.Background = Brushes.LightGreen;
			}
			ba.Add(ATT);
			grBase.Children.Add((Button)ba[Index]);
		}
		//Sources
		public void ATSC_Click(object sender, RoutedEventArgs e)
		{
			// Same tag decoding; opens ATSC.
			InitWindow.MainPanel.Open_ATSC ( Convert.ToInt32( (sender as Button).Tag.ToString()[0].ToString() ) , Convert.ToInt32( (sender as Button).Tag.ToString()[2].ToString() ) );
			this.Hide();
		}


		//DVBC
		private void CreateDVBCButton ( string Content , int Index , int DeviceID , int TunerID)
		{
			this.DeviceID = DeviceID;
			this.TunerID = TunerID;
			Button DVBCT = new Button();
			DVBCT.FontSize = 12;
			DVBCT.Width = 230;
			DVBCT.Height = 24;
			DVBCT.Content = Content;
			DVBCT.VerticalAlignment = VerticalAlignment.Top;
			DVBCT.HorizontalAlignment = HorizontalAlignment.Left;
			DVBCT.Margin = new Thickness(20,(10+(Index*30)),00,0);
			DVBCT.Click += new RoutedEventHandler(DVBC_Click);
			DVBCT.Tag = DeviceID.ToString() + "," + TunerID.ToString();
			DVBCT.ToolTip = TalviVelUtility.Utility.GetLanuageString("DVBCHint","DVB-C");

			if(InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[TunerID] == null)
			{
				DVBCT.Background = Brushes.LightSteelBlue;
			}
			else
			{
				DVBCT.Background = Brushes.LightGreen;
			}
			ba.Add(DVBCT);
			grBase.Children.Add((Button)ba[Index]);
		}
		//Sources
		public void DVBC_Click(object sender, RoutedEventArgs e)
		{
			// Same tag decoding; opens DVB-C.
			InitWindow.MainPanel.Open_DVBC ( Convert.ToInt32( (sender as Button).Tag.ToString()[0].ToString() ) , Convert.ToInt32( (sender as Button).Tag.ToString()[2].ToString() ) );
			this.Hide();
		}


		//DVBS
		private void CreateDVBSButton ( string Content , int Index , int DeviceID , int TunerID)
		{
			this.DeviceID = DeviceID;
			this.TunerID = TunerID;
			Button DVBST = new Button();
			DVBST.FontSize = 12;
			DVBST.Width = 230;
			DVBST.Height = 24;
			DVBST.Content = Content;
			DVBST.VerticalAlignment = VerticalAlignment.Top;
			DVBST.HorizontalAlignment = HorizontalAlignment.Left;
			DVBST.Margin = new Thickness(20,(10+(Index*30)),00,0);
			DVBST.Click += new RoutedEventHandler(DVBS_Click);
			DVBST.Tag = DeviceID.ToString() + "," + TunerID.ToString();
			DVBST.ToolTip = TalviVelUtility.Utility.GetLanuageString("DVBSHint","DVB-S");

			if(InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[TunerID] == null)
			{
				DVBST.Background = Brushes.LightSteelBlue;
			}
			else
			{
				DVBST.Background = Brushes.LightGreen;
			}
			ba.Add(DVBST);
			grBase.Children.Add((Button)ba[Index]);
		}
		//Sources
		public void DVBS_Click(object sender, RoutedEventArgs e)
		{
			// Same tag decoding; opens DVB-S.
			InitWindow.MainPanel.Open_DVBS ( Convert.ToInt32( (sender as Button).Tag.ToString()[0].ToString() ) , Convert.ToInt32( (sender as Button).Tag.ToString()[2].ToString() ) );
			this.Hide();
		}
		#endregion Constructors
		
		#region Methods

		/// <summary>
		/// DragMove is called only while the left button is pressed, so a left-button press on any
		/// part of the window that passes the event up lets the user drag it.
		/// </summary>
		private void SourceSetupForm_MouseDown(object sender, MouseButtonEventArgs e)
		{
			if(e.LeftButton == MouseButtonState.Pressed)
			{
				this.DragMove();
			}
		}
		#endregion Methods
		/// <summary>
		/// Losing focus hides the picker. Focus then returns to the capture view of the ids stored
		/// by the last Create*Button call. The check for values of 0 or more skips this before any
		/// button has been built. Activation happens only when a CaptureTVForm exists for that
		/// device and tuner; analog TV and digital views are not activated here.
		/// </summary>
		private void SourceSetupForm_Deactivated(object sender, EventArgs e)
		{
			this.Hide();
			if (this.DeviceID >= 0 && this.TunerID >= 0 && InitWindow.MainPanel.DeviceNow[this.DeviceID].CaptureTVForm[this.TunerID] != null)
			{
				InitWindow.MainPanel.DeviceNow[this.DeviceID].CaptureTVForm[this.TunerID].Activate();
			}
		}
	}
}
