/*
 * Acts as a hidden, short-lived form: once loaded, it sends a custom window message to the
 * top-level window titled "Scheduled Record" and then closes. It also offers a static helper that
 * looks up a localized string. The language name comes from a per-user registry value, or else
 * from the system default language ID mapped through Lang.ini, with English as the fallback.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Runtime.InteropServices;

namespace Scheduled
{
    public partial class Scheduled : Form
    {
        public const Int32 USER = 3000;
        /// <summary>
        /// T is the message number sent in Form2_Load to the window titled "Scheduled Record".
        /// </summary>
        public const Int32 T = 12300;

        [DllImport("User32.dll")]
        static extern int FindWindow(string lpClassName, string lpWindowName);	//提取相应的API方法
        [DllImport("User32.dll")]
        static extern int SendMessage(int hWnd, int Msg, int wParam, int lParam);	//提取相应的API方法

        public Scheduled()
        {
            InitializeComponent();
        }

        private void Form2_Load(object sender, EventArgs e)
        {
            this.ShowInTaskbar = false;
            this.Hide();
            // With a null class name, FindWindow matches on title alone and returns 0 when no such
            // window exists, in which case no message is sent.
            int iHandle = FindWindow(null, "Scheduled Record");//得到目标窗口的句柄。
            if (iHandle != 0)
            {
                SendMessage(iHandle, T, 0, 0);
            }

            // Closing right after sending keeps the form from ever staying open; it serves only as
            // a trigger.
            this.Close();
        }

        public static string GetLanuageString(string index, string Defaultstring)
        {
            string language = "English";
            
            
            try
            {
                language = Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\Software\\TalviVel Multimedia\\TiVme", "Language",
                    string.Empty).ToString();
                string LanguageID = "0409";
                // An empty per-user value means no language was chosen, so the machine default
                // language ID (e.g. "0409") is used as a key in the Language section of Lang.ini.
                if (language == string.Empty)
                {
                    //為了更改語系
                    try
                    {
                        LanguageID = Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\SYSTEM\\CurrentControlSet\\Control\\Nls\\Language", "Default", "0409").ToString();
                        TalviVel.GetIniFile iniLan = new TalviVel.GetIniFile(Application.StartupPath + @"\Language\Lang.ini");
                        language = iniLan.GetStrValue("Language", LanguageID, "English");

                    }
                    catch
                    {
                        language = "English";
                    }
                }
            }
            catch
            {
                language = "English";
            }

            // If that language's file is missing, or the key is absent or empty in it,
            // Defaultstring is returned instead.
            if (System.IO.File.Exists(Application.StartupPath + @"\Language\" + language + ".ini"))
            {
                TalviVel.GetIniFile iniLan = new TalviVel.GetIniFile(Application.StartupPath + @"\Language\" + language + ".ini");
                string Language = System.Convert.ToString(iniLan.GetStrValue("Language", index, ""));

                if (Language != "")
                {
                    return Language;
                }
                else
                {
                    return Defaultstring;
                }
            }
            else
            {
                return Defaultstring;
            }

        }
    }
}
