using System;
using System.Drawing;
using System.Windows.Forms;

namespace VelneBex.DTV
{
    /// <summary>
    /// The teletext window of the countries whose pages the program draws itself (DTVForm.SetTeletext,
    /// country codes 30 and 98). The owner's tuner decodes the teletext service set with SetTeletext;
    /// the current page comes from it as 25 rows of 40 character codes and is drawn with a glyph
    /// sheet of 16 x 8 cells, one cell per 7-bit code (codes below 0x20 are attributes and show as
    /// spaces). The page is redrawn every second while the window is shown, as new pages arrive.
    /// </summary>
    public class DTeletextForm : Form
    {
        private const int Rows = 25;
        private const int Columns = 40;
        private Bitmap glyphs;
        private PictureBox pbPage;
        private Timer tmRefresh;
        private int frequency;
        private int pid;
        private int page = 100;
        private int subPage = 0;
        private string title = "Teletext";

        public DTeletextForm()
        {
            pbPage = new PictureBox();
            pbPage.Dock = DockStyle.Fill;
            pbPage.BackColor = Color.Black;
            pbPage.SizeMode = PictureBoxSizeMode.StretchImage;
            Controls.Add(pbPage);

            tmRefresh = new Timer();
            tmRefresh.Interval = 1000;
            tmRefresh.Tick += new EventHandler(tmRefresh_Tick);

            ResetLanguage();
            ClientSize = new Size(480, 500);
            ShowInTaskbar = false;
        }

        /// <summary>
        /// Loads the glyph sheet; fileName is relative to the program folder ("\\ascii.bmp").
        /// </summary>
        public void LoadAsciiBMPfile(string fileName)
        {
            if (glyphs != null)
                glyphs.Dispose();
            glyphs = new Bitmap(Application.StartupPath + fileName);
        }

        /// <summary>
        /// Draws the current page of the teletext service on Frequency / PID.
        /// </summary>
        public void Draw(int Frequency, int PID)
        {
            frequency = Frequency;
            pid = PID;
            tmRefresh.Enabled = true;

            DTVForm owner = Owner as DTVForm;
            if (glyphs == null || owner == null || owner.digitalTV == null)
                return;

            byte[] data = new byte[Rows * Columns];
            for (int i = 0; i < data.Length; i++)
                data[i] = 0x20;
            owner.digitalTV.getTeletextPage(page, subPage, data);

            int cellWidth = glyphs.Width / 16;
            int cellHeight = glyphs.Height / 8;
            Bitmap bmp = new Bitmap(Columns * cellWidth, Rows * cellHeight);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.Black);
                for (int row = 0; row < Rows; row++)
                {
                    for (int col = 0; col < Columns; col++)
                    {
                        int code = data[row * Columns + col] & 0x7f;
                        if (code < 0x20)
                            code = 0x20;
                        Rectangle src = new Rectangle((code % 16) * cellWidth, (code / 16) * cellHeight, cellWidth, cellHeight);
                        g.DrawImage(glyphs, new Rectangle(col * cellWidth, row * cellHeight, cellWidth, cellHeight), src, GraphicsUnit.Pixel);
                    }
                }
            }
            Image old = pbPage.Image;
            pbPage.Image = bmp;
            if (old != null)
                old.Dispose();
            Text = title + " " + page.ToString() + "/" + subPage.ToString();
        }

        public void ResetLanguage()
        {
            title = TalviVelUtility.Utility.GetLanuageString("Teletext", "Teletext");
            Text = title;
        }

        public void GoToPage(int Page)
        {
            page = Page;
            subPage = 0;
            Draw(frequency, pid);
        }

        public void GoToSubPage(int SubPage)
        {
            subPage = SubPage;
            Draw(frequency, pid);
        }

        private void tmRefresh_Tick(object sender, EventArgs e)
        {
            if (Visible)
                Draw(frequency, pid);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                tmRefresh.Dispose();
                if (glyphs != null)
                    glyphs.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
