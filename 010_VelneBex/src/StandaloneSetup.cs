/*
 * Provides a settings window for the isHS600 capture device. It reads encoder and colour
 * parameters from the device into integer fields and shows them in combo boxes and sliders. On OK
 * it rebuilds the fields from the controls and writes them back to the device's NVRAM image. The
 * fields are the single copy that LoadValue shows and SetValue overwrites. Cancel therefore
 * restores the controls to the values last read or last saved, not necessarily the device's
 * current values.
 */
namespace VelneBex
{
   using System;
   using System.Windows;
   using System.Windows.Controls;
   using System.Windows.Forms;
   using System.Windows.Media;
   using TalviVelUtility;
   using TalviVel.GC;
   /// <summary>
   /// Interaction logic for StandaloneSetup.xaml
   /// </summary>
   public partial class StandaloneSetup : Window
   {
     /// <summary>
     /// The numeric source codes stored in the device's "audio" parameter; the audio combo offers
     /// only HDMI and YPbPr.
     /// </summary>
     public enum SRC{
        SRC_CVBS = 0,
        SRC_SVideo = 1, 
        SRC_YPbPr = 2, 
        SRC_HDMI = 3
      }
     /// <summary>
     /// Device parameter values, zero until read. Zero width and height stand for the default
     /// resolution.
     /// </summary>
     private int tHeight, tWidth, tQuality, tBitrate, tAudio;
		private int tBrightness, tContrast, tHue, tSaturation;
     UpdateFW tStandalone;
     public StandaloneSetup()
     {
       InitializeComponent();
       // On devices other than isHS600, tStandalone stays null and every field stays zero, so
       // pressing OK writes nothing.
       if (InitWindow.MainPanel.isHS600)
       {
         tStandalone =  new UpdateFW("UpdateFirmware");
         tStandalone.init(System.IntPtr.Zero);
         tStandalone.getParameterValue("width", ref tWidth);
         tStandalone.getParameterValue("height", ref tHeight);
         tStandalone.getParameterValue("avg-bitrate", ref tBitrate);
         tStandalone.getParameterValue("audio", ref tAudio);
         tStandalone.getParameterValue("quality", ref tQuality);
		     tStandalone.getParameterValue("brightness", ref tBrightness);
		     tStandalone.getParameterValue("contrast", ref tContrast);
		     tStandalone.getParameterValue("hue", ref tHue);
		     tStandalone.getParameterValue("saturation", ref tSaturation);
         // Runs before the slider handlers are attached, so LoadValue sets each value label itself
         // instead of relying on ValueChanged.
         LoadValue();
       }

       slBitrate.ValueChanged += new RoutedPropertyChangedEventHandler<double>(slBitrate_ValueChanged);
       slBrightness.ValueChanged += new RoutedPropertyChangedEventHandler<double>(slBrightness_ValueChanged);
       slContrast.ValueChanged += new RoutedPropertyChangedEventHandler<double>(slContrast_ValueChanged);
       slHue.ValueChanged += new RoutedPropertyChangedEventHandler<double>(slHue_ValueChanged);
       slSaturation.ValueChanged += new RoutedPropertyChangedEventHandler<double>(slSaturation_ValueChanged);
       btnOK.Click += new RoutedEventHandler(btnOK_Click);
       btnCancel.Click += new RoutedEventHandler(btnCancel_Click);
       ResetLanguage();
     }

     void btnCancel_Click(object sender, RoutedEventArgs e)
     {
       // Reloads the controls from the fields. After an OK those fields hold what SetValue wrote.
       LoadValue();
     }
     void btnOK_Click(object sender, RoutedEventArgs e)
     {
       if (tStandalone != null)
         SetValue();
     }

     void slSaturation_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
     {
       // Shows the slider position rounded to an integer. SetValue later parses this label, not
       // the slider, so the saved value is always a whole number.
       lbSaturationValue.Content = Convert.ToInt32(slSaturation.Value).ToString();
     }

     void slHue_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
     {
       lbHueValue.Content = Convert.ToInt32(slHue.Value).ToString();
     }

     void slContrast_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
     {
       lbContrastValue.Content = Convert.ToInt32(slContrast.Value).ToString();
     }

     void slBrightness_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
     {
       lbBrightnessValue.Content = Convert.ToInt32(slBrightness.Value).ToString();
     }

     void slBitrate_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
     {
       lbBitrateValue.Content = Convert.ToInt32(slBitrate.Value).ToString();
     }

     private void SetValue()
     {
       //Output resolution setting
       int tIndex = cbResolution.SelectedIndex;
       // Mirrors the resolution table in LoadValue, which maps each width and height back to the
       // same index. Index 0, or any index outside 1 to 14 such as -1 with nothing selected,
       // writes 0x0.
       switch (tIndex)
       {
         case 0:
         default:
           tWidth = 0;//default
           tHeight = 0;
           break;
         case 1:
           //320x240 
           tWidth = 320;
           tHeight = 240;
           break;
         case 2:
           //640x480 
           tWidth = 640;
           tHeight = 480;
           break;
         case 3:
           //720x480 
           tWidth = 720;
           tHeight = 480;
           break;
         case 4:
           //720x576 
           tWidth = 720;
           tHeight = 576;
           break;
         case 5:
           //800x600 
           tWidth = 800;
           tHeight = 600;
           break;
         case 6:
           //1024x768 
           tWidth = 1024;
           tHeight = 768;
           break;
         case 7:
           //1280x720 
           tWidth = 1280;
           tHeight = 720;
           break;
         case 8:
           //1280x768 
           tWidth = 1280;
           tHeight = 768;
           break;
         case 9:
           //1280x800 
           tWidth = 1280;
           tHeight = 800;
           break;
         case 10:
           //1280x1024 
           tWidth = 1280;
           tHeight = 1024;
           break;
         case 11:
           //1360x768 
           tWidth = 1360;
           tHeight = 768;
           break;
         case 12:
           //1440x900 
           tWidth = 1440;
           tHeight = 900;
           break;
         case 13:
           //1680x1050 
           tWidth = 1680;
           tHeight = 1050;
           break;
         case 14:
           //1920x1080 
           tWidth = 1920;
           tHeight = 1080;
           break;
       }
       // Writes the combo index itself. LoadValue maps through TagSCD2Info.Quality, so a round
       // trip relies on LOW, MIDDLE and HIGH matching indexes 0, 1 and 2.
       tQuality = cbQuality.SelectedIndex;

       // Index 0 is HDMI (3) and index 1 is YPbPr (2). Any other index leaves tAudio as last read.
       switch(cbAudioSource.SelectedIndex)
       {
         case 0:
           tAudio = (int)SRC.SRC_HDMI;
           break;
         case 1:
           tAudio = (int)SRC.SRC_YPbPr;
           break;          
       }
       tBitrate = Convert.ToInt32(lbBitrateValue.Content);
		   tBrightness = Convert.ToInt32(lbBrightnessValue.Content);
		   tContrast = Convert.ToInt32(lbContrastValue.Content);
		   tHue = Convert.ToInt32(lbHueValue.Content);
		   tSaturation = Convert.ToInt32(lbSaturationValue.Content);

       tStandalone.setParameterValue("width", tWidth);
       tStandalone.setParameterValue("height", tHeight);
       // The bitrate range is built around the chosen average. For example, 3000 gives a minimum
       // of 2700 and a maximum of 3600.
       tStandalone.setParameterValue("min-bitrate", Convert.ToInt32(tBitrate * 0.9));
       tStandalone.setParameterValue("avg-bitrate", tBitrate);
       tStandalone.setParameterValue("max-bitrate", Convert.ToInt32(tBitrate * 1.2));
       tStandalone.setParameterValue("audio", tAudio);
       tStandalone.setParameterValue("quality", tQuality);
       tStandalone.setParameterValue("brightness", tBrightness);
       tStandalone.setParameterValue("contrast", tContrast);
       tStandalone.setParameterValue("hue", tHue);
       tStandalone.setParameterValue("saturation",tSaturation);
       
       // Each setParameterValue call is followed by a single NVRAM image update, and the image is
       // then read again.
       tStandalone.UpdateNVRAMImage();        
		   tStandalone.ReadNVRAMImage();
     }
     public void ResetLanguage()
     {
       // Each call passes a resource key with the English text that goes with it.
       lbOutputSize.Content = Utility.GetLanuageString("OutputSize", "Output Size");
       lbQuality.Content = Utility.GetLanuageString("Quality", "Quality");
       lbAudioSource.Content = Utility.GetLanuageString("AudioSourceInput", "Audio Input");
       lbBitrate.Content = Utility.GetLanuageString("CaptureBitrate", "Capture Bitrate");
		  
       gbColor.Header = Utility.GetLanuageString("Color", "Color");
       lbBrightness.Content = Utility.GetLanuageString("AColor1", "Brightness");
       lbContrast.Content = Utility.GetLanuageString("AColor2", "Contrast");
       lbHue.Content = Utility.GetLanuageString("AColor3", "Hue");
       lbSaturation.Content = Utility.GetLanuageString("AColor4", "Saturation");
       btnOK.Content = Utility.GetLanuageString("OK", "OK");
       btnCancel.Content = Utility.GetLanuageString("Cancel", "Cancel");
     }
     private void LoadValue()
     {
       //Bitrate
       if (tBitrate == 0)
       {
         slBitrate.Value = 3000;
         lbBitrateValue.Content = Convert.ToInt32(slBitrate.Value).ToString();
       }
       else
       {
         slBitrate.Value = Convert.ToDouble(tBitrate);
         lbBitrateValue.Content = tBitrate.ToString();
       }
       //Quality
       switch (tQuality)
       {
          case (int)TagSCD2Info.Quality.LOW:
             cbQuality.SelectedIndex = 0;
             break;
          case (int)TagSCD2Info.Quality.MIDDLE:
          default:
              cbQuality.SelectedIndex = 1;
              break;
          case (int)TagSCD2Info.Quality.HIGH:
             cbQuality.SelectedIndex = 2;
            break;
       }
       //Audio source
       switch (tAudio)
       {
         case (int)SRC.SRC_YPbPr:
              cbAudioSource.SelectedIndex = 1;
            break;
         case (int)SRC.SRC_HDMI: 
         default:
            cbAudioSource.SelectedIndex = 0;
            break;
       }
       //Resolution
       if (tHeight == 0 && tWidth == 0)
       {
         cbResolution.SelectedIndex = 0;//default
       }
       else if (tWidth == 320 && tHeight == 240)
       {
         cbResolution.SelectedIndex = 1;
       }
       else if (tWidth == 640 && tHeight == 480)
       {
         cbResolution.SelectedIndex = 2;
       }
       else if (tWidth == 720 && tHeight == 480)
       {
         cbResolution.SelectedIndex = 3;
       }
       else if (tWidth == 720 && tHeight == 576)
       {
         cbResolution.SelectedIndex = 4;
       }
       else if (tWidth == 800 && tHeight == 600)
       {
         cbResolution.SelectedIndex = 5;
       }
       else if (tWidth == 1024 && tHeight == 768)
       {
         cbResolution.SelectedIndex = 6;
       }
       else if (tWidth == 1280 && tHeight == 720)
       {
         cbResolution.SelectedIndex = 7;
       }
       else if (tWidth == 1280 && tHeight == 768)
       {
         cbResolution.SelectedIndex = 8;
       }
       else if (tWidth == 1280 && tHeight == 800)
       {
         cbResolution.SelectedIndex = 9;
       }
       else if (tWidth == 1280 && tHeight == 1024)
       {
         cbResolution.SelectedIndex = 10;
       }
       else if (tWidth == 1360 && tHeight == 768)
       {
         cbResolution.SelectedIndex = 11;
       }
       else if (tWidth == 1440 && tHeight == 900)
       {
         cbResolution.SelectedIndex = 12;
       }
       else if (tWidth == 1680 && tHeight == 1050)
       {
         cbResolution.SelectedIndex = 13;
       }
       else if (tWidth == 1920 && tHeight == 1080)
       {
         cbResolution.SelectedIndex = 14;
       }

       // Each label takes the raw field value before the slider is set. A value outside a slider's
       // range can therefore show in the label while the slider is held at its limit.
       lbBrightnessValue.Content = tBrightness.ToString();
       slBrightness.Value = Convert.ToDouble(tBrightness);
       lbContrastValue.Content = tContrast.ToString();
       slContrast.Value = Convert.ToDouble(tContrast);
       lbHueValue.Content = tHue.ToString();
       slHue.Value = Convert.ToDouble(tHue);
       lbSaturationValue.Content = tSaturation.ToString();
       slSaturation.Value = Convert.ToDouble(tSaturation);
     }
   }
}
