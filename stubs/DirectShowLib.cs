// Stand-in (not the library's code) for DirectShowLib, the managed DirectShow filter-graph interop,
// with only the types and members the project uses. There is no DirectShow here: the devices it
// lists are the ones named in DirectShowDevices.txt beside the program, one a line,
//     Category|Friendly name|Device path|Input pin,Input pin
// where Category is a FilterCategory field name (AudioInputDevice, AMKSTVTuner ...) and '#' starts a
// comment. With no file there are no devices. A filter "added" to a graph has the input pins its line
// names; nothing is rendered.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace DirectShowLib
{
    public static class FilterCategory
    {
        public static readonly Guid AudioInputDevice = new Guid("33d9a762-90c8-11d0-bd43-00a0c911ce86");
        public static readonly Guid AudioRendererCategory = new Guid("e0f158e1-cb04-11d0-bd4e-00a0c911ce86");
        public static readonly Guid VideoInputDevice = new Guid("860bb310-5d01-11d0-bd3b-00a0c911ce86");
        public static readonly Guid AMKSTVTuner = new Guid("a799a800-a46d-11d0-a18c-00a02401dcd4");
        public static readonly Guid AMKSCrossbar = new Guid("a799a801-a46d-11d0-a18c-00a02401dcd4");
        public static readonly Guid AMKSTVAudio = new Guid("a799a802-a46d-11d0-a18c-00a02401dcd4");
        public static readonly Guid BDASourceFiltersCategory = new Guid("71985f48-1ca1-11d3-9cc8-00c04f7971e0");
        public static readonly Guid BDAReceiverComponentsCategory = new Guid("fd0a5af4-b41d-11d2-9c95-00c04f7971e0");
    }

    public class DsDevice
    {
        public string Name { get; private set; }
        public string DevicePath { get; private set; }
        internal string[] InputPins;

        public static DsDevice[] GetDevicesOfCat(Guid category)
        {
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DirectShowDevices.txt");
            var field = typeof(FilterCategory).GetFields().FirstOrDefault(f => (Guid)f.GetValue(null) == category);
            if (field == null || !File.Exists(file))
                return new DsDevice[0];
            var devices = new List<DsDevice>();
            foreach (string line in File.ReadAllLines(file))
            {
                string[] part = line.Split('|');
                if (line.TrimStart().StartsWith("#") || part.Length < 2 || part[0].Trim() != field.Name)
                    continue;
                devices.Add(new DsDevice
                {
                    Name = part[1].Trim(),
                    DevicePath = part.Length > 2 ? part[2].Trim() : string.Empty,
                    InputPins = part.Length > 3 ? part[3].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(p => p.Trim()).ToArray() : new string[0],
                });
            }
            return devices.ToArray();
        }
    }

    public enum PinDirection
    {
        Input,
        Output,
    }

    public struct PinInfo
    {
        public string name;
    }

    public interface IPin
    {
        int QueryPinInfo(out PinInfo pInfo);
        int QueryDirection(out PinDirection pPinDir);
    }

    public interface IEnumPins
    {
        int Next(int cPins, IPin[] ppPins, IntPtr pcFetched);
    }

    public interface IBaseFilter
    {
        int EnumPins(out IEnumPins ppEnum);
    }

    public interface IFilterGraph2
    {
        int AddFilter(IBaseFilter pFilter, string pName);
    }

    /// <summary>A graph that only holds the filters added to it.</summary>
    public class FilterGraph : IFilterGraph2
    {
        readonly Dictionary<string, IBaseFilter> filters = new Dictionary<string, IBaseFilter>();

        public int AddFilter(IBaseFilter pFilter, string pName)
        {
            filters[pName] = pFilter;
            return 0;
        }
    }

    /// <summary>A listed device put into a graph: its pins are the input pins its line names.</summary>
    internal class DeviceFilter : IBaseFilter, IEnumPins
    {
        readonly DsDevice device;
        int next;

        public DeviceFilter(DsDevice device)
        {
            this.device = device;
        }

        public int EnumPins(out IEnumPins ppEnum)
        {
            ppEnum = new DeviceFilter(device);
            return 0;
        }

        /// <summary>Returns 0 (S_OK) while it hands out a pin, 1 (S_FALSE) after the last.</summary>
        public int Next(int cPins, IPin[] ppPins, IntPtr pcFetched)
        {
            if (next >= device.InputPins.Length || cPins < 1)
                return 1;
            ppPins[0] = new Pin(device.InputPins[next++]);
            return 0;
        }

        class Pin : IPin
        {
            readonly string name;

            public Pin(string name)
            {
                this.name = name;
            }

            public int QueryPinInfo(out PinInfo pInfo)
            {
                pInfo = new PinInfo { name = name };
                return 0;
            }

            public int QueryDirection(out PinDirection pPinDir)
            {
                pPinDir = PinDirection.Input;
                return 0;
            }
        }
    }

    public static class DsError
    {
        public static void ThrowExceptionForHR(int hr)
        {
            if (hr < 0)
                Marshal.ThrowExceptionForHR(hr);
        }
    }

    /// <summary>The analog video standards (the numbers of AnalogType.VideoStandard).</summary>
    public enum AnalogVideoStandard
    {
        NTSC_M = 0x00000001,
        NTSC_M_J = 0x00000002,
        PAL_B = 0x00000010,
        PAL_D = 0x00000020,
        PAL_I = 0x00000100,
        PAL_M = 0x00000200,
        PAL_N = 0x00000400,
        PAL_60 = 0x00000800,
        SECAM_B = 0x00001000,
        SECAM_D = 0x00002000,
        SECAM_G = 0x00004000,
        SECAM_K = 0x00010000,
        SECAM_L = 0x00040000,
    }
}

namespace DirectShowLib.Utils
{
    public static class FilterGraphTools
    {
        /// <summary>
        /// Adds the listed device of the category with this friendly name to the graph; null when
        /// no such device is listed.
        /// </summary>
        public static IBaseFilter AddFilterByName(IFilterGraph2 graphBuilder, Guid deviceCategory, string friendlyName)
        {
            DsDevice device = DsDevice.GetDevicesOfCat(deviceCategory).FirstOrDefault(d => d.Name == friendlyName);
            if (device == null)
                return null;
            IBaseFilter filter = new DeviceFilter(device);
            int hr = graphBuilder.AddFilter(filter, friendlyName);
            DsError.ThrowExceptionForHR(hr);
            return filter;
        }
    }
}
