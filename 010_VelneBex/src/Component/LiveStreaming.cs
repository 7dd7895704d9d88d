using System;
using System.Collections.Generic;

namespace VelneBex.Component
{
    /// <summary>
    /// The live-streaming channels that the viewers' Live menu lists (ATVForm/DTVForm
    /// msiLiveControl_MouseEnter). They are read from LiveStreaming.ini in the setting folder:
    /// one section per channel with the keys Website, UserName, Password, ChannelName, URL,
    /// StreamKey and BW (kbit/s), and a [Website] section that names the website numbers
    /// ("3=niconico"; website 3 logs in with UserName and Password instead of URL and StreamKey).
    /// </summary>
    public class LiveStreaming
    {
        public struct ChannelInfo
        {
            public int Website;
            public string UserName;
            public string Password;
            public string ChannelName;
            public string URL;
            public string StreamKey;
            public int BW;
        }

        public int channelCounts = 0;
        public ChannelInfo[] LiveChannelInfo = new ChannelInfo[0];
        public string[] WebsiteString = new string[0];

        public LiveStreaming()
        {
            TalviVel.GetIniFile ini = new TalviVel.GetIniFile(InitWindow.SettingFolder + "\\LiveStreaming.ini");
            List<ChannelInfo> channels = new List<ChannelInfo>();
            int websiteCount = 4;
            foreach (string section in ini.GetAllSection())
            {
                if (string.Equals(section, "Website", StringComparison.OrdinalIgnoreCase))
                    continue;
                ChannelInfo info = new ChannelInfo();
                info.Website = ini.GetIntValue(section, "Website", 0);
                info.UserName = ini.GetStrValue(section, "UserName", string.Empty);
                info.Password = ini.GetStrValue(section, "Password", string.Empty);
                info.ChannelName = ini.GetStrValue(section, "ChannelName", section);
                info.URL = ini.GetStrValue(section, "URL", string.Empty);
                info.StreamKey = ini.GetStrValue(section, "StreamKey", string.Empty);
                info.BW = ini.GetIntValue(section, "BW", 800);
                websiteCount = Math.Max(websiteCount, info.Website + 1);
                channels.Add(info);
            }

            WebsiteString = new string[websiteCount];
            for (int i = 0; i < websiteCount; i++)
            {
                WebsiteString[i] = ini.GetStrValue("Website", i.ToString(), i == 3 ? "niconico" : i.ToString());
            }
            ini.Dispose();

            LiveChannelInfo = channels.ToArray();
            channelCounts = LiveChannelInfo.Length;
        }
    }
}
