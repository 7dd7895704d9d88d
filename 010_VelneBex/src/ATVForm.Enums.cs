using System.IO;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace VelneBex
{
    /**
     * @brief Class that represent an analog tv device.
     */
    public partial class ATVForm : Form
    {
        /// <summary>
        /// Values count up from zero in declaration order, so inserting a member renumbers every
        /// member after it.
        /// </summary>
        public enum eATVStatus : int
        {
            Live = 0,
            Capture,
            ChannelPreview,
            TimeShifting,
            Snapshot,
            Teletext,
            CloseCaption,
            EPG,
            Denoise,
            Stream
        }
        /**
         * @brief Macro that store all antenna configuration values.
         */
        public enum eSource : int
        {
            /// <summary>
            /// Numbered from zero in order. Adding or moving a member changes the value of each
            /// later source.
            /// </summary>
            Antenna = 0,
            Cable,
            Composite,
            S_Video,
            YPBPR,
            SerialDigital
        };
    }
}
