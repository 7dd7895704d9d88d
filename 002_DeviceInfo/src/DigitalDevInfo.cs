/*
 * Holds public fields for a digital device: source and receiver filter names with their paths, a
 * source type and two flags, all cleared by the constructor.
 */
namespace DeviceInfo
{
	/// <summary>
	/// Digital device
	/// </summary>
	public class DigitalDevInfo
	{
		public string	SourceFilter, SourcePath;
		public string	ReceiverFilter, ReceiverPath;

		public int	SourceType;
		public bool DFM, DAB;
		
		public DigitalDevInfo()
		{
			SourceFilter = "";
			ReceiverFilter = "";
			SourcePath = "";
			ReceiverPath = "";
			SourceType = 0;
			DFM = false;
			DAB = false;
		}
		
		~DigitalDevInfo()
		{
		}
	}
}
