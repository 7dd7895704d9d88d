// Stand-in (not the vendor's code) for the Realtek demodulator calls (RTK_BDAFilterInit,
// RTK_Demod_Byte_Write, RTK_BDAFilterRelease) that DTVForm reaches through TalviVelUtility.Utility to
// set the hardware PID filter. There is no demodulator: it keeps the register bytes written while the
// filter is open, per path and register.
using System.Collections.Generic;

namespace Realtek
{
    public static class RTKDemod
    {
        static readonly HashSet<int> open = new HashSet<int>();
        static readonly Dictionary<(int, ushort), byte[]> registers = new Dictionary<(int, ushort), byte[]>();

        public static bool RTK_BDAFilterInit(int path) => open.Add(path);

        public static bool RTK_BDAFilterRelease(int path) => open.Remove(path);

        /// <summary>Writes len bytes of data from register regAddr on; only while the path is open.</summary>
        public static bool RTK_Demod_Byte_Write(byte path, ushort regAddr, int len, byte[] data)
        {
            if (!open.Contains(path))
                return false;
            byte[] bytes = new byte[len];
            System.Array.Copy(data, bytes, len);
            registers[(path, regAddr)] = bytes;
            return true;
        }
    }
}
