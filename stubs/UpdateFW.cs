// Stand-in (not the vendor's code) for the standalone recorder box's firmware interface,
// TalviVel.GC.UpdateFW and its status codes DEVSTATUS. There is no box behind it: it keeps the
// parameters it is given, writes them to an NVRAM image held in memory for the run, and gives
// them back. 008_Standalone's PanelForm and 010's StandaloneSetup use it.
using System;
using System.Collections.Generic;

namespace TalviVel.GC
{
    public enum DEVSTATUS
    {
        GC_OK = 0,
    }

    public class UpdateFW
    {
        // The box's NVRAM image: one per process, as there is one box on the USB port.
        static readonly Dictionary<string, int> nvramImage = new Dictionary<string, int>();

        readonly Dictionary<string, int> parameters = new Dictionary<string, int>();
        readonly string name;
        bool opened;

        public UpdateFW(string name)
        {
            this.name = name;
        }

        public int init(IntPtr owner)
        {
            opened = true;
            return ReadNVRAMImage();
        }

        /// <summary>
        /// A parameter the box was never given leaves value as it is and returns -1.
        /// </summary>
        public int getParameterValue(string parameter, ref int value)
        {
            int stored;
            if (!parameters.TryGetValue(parameter, out stored))
                return -1;
            value = stored;
            return (int)DEVSTATUS.GC_OK;
        }

        public int setParameterValue(string parameter, int value)
        {
            parameters[parameter] = value;
            return (int)DEVSTATUS.GC_OK;
        }

        public int UpdateNVRAMImage()
        {
            lock (nvramImage)
            {
                foreach (KeyValuePair<string, int> p in parameters)
                    nvramImage[p.Key] = p.Value;
            }
            return (int)DEVSTATUS.GC_OK;
        }

        public int ReadNVRAMImage()
        {
            lock (nvramImage)
            {
                foreach (KeyValuePair<string, int> p in nvramImage)
                    parameters[p.Key] = p.Value;
            }
            return (int)DEVSTATUS.GC_OK;
        }

        public bool getDeviceState()
        {
            return opened;
        }
    }
}
