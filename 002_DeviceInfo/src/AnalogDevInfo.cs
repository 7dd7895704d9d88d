/*
 * Holds plain public fields for an analog device: six filter names, six matching paths and eight
 * capability flags, all set by the constructor to empty strings and false.
 */
namespace DeviceInfo
{
	public class AnalogDevInfo
	{
		
		public string TVAudioFilter, CrossbarFilter, TVTunerFilter;
		public string CaptureFilter, AudioCapture, CompressorFilter;
		
		public string TVAudioPath, CrossbarPath, TVTunerPath;
		public string CapturePath, AudioCapturePath, CompressorPath;
		
		public bool	FM,MultiLanguage, Composite, SPDIF, SVideo, Ypbpr, SerialDigital, MIC;
		
		/// <summary>
		/// Every string starts as an empty string rather than null, so an unset name or path reads
		/// as empty.
		/// </summary>
		public AnalogDevInfo()
		{
			TVAudioFilter = "";
			CrossbarFilter = "";
			TVTunerFilter = "";
			CaptureFilter = "";
			AudioCapture = "";
			CompressorFilter = "";
			
			TVAudioPath = "";
			CrossbarPath = "";
			TVTunerPath = "";
			CapturePath = "";
			AudioCapturePath = "";
			CompressorPath = "";
			
			FM = false;
			MultiLanguage = false;
			Composite = false;
			SPDIF = false;
			SVideo = false;
			Ypbpr = false;
			SerialDigital = false;
			MIC = false;
		}
		
		~AnalogDevInfo()
		{
		}
	}
}
