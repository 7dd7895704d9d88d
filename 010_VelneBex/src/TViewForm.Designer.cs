using System.Windows.Forms;

namespace VelneBex
{
    partial class TViewForm
    {
        /// <summary>
        /// Variable del diseźador requerida.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        
        #region Eventos
        private bool Active;

        private void borderEvents()
        {
            this.borderE.MouseDown += new System.Windows.Forms.MouseEventHandler(this.borderE_MouseDown);
            this.borderE.MouseMove += new System.Windows.Forms.MouseEventHandler(this.borderE_MouseMove);
            this.borderE.MouseUp += new System.Windows.Forms.MouseEventHandler(this.borderE_MouseUp);
            this.borderS.MouseDown += new System.Windows.Forms.MouseEventHandler(this.borderS_MouseDown);
            this.borderS.MouseMove += new System.Windows.Forms.MouseEventHandler(this.borderS_MouseMove);
            this.borderS.MouseUp += new System.Windows.Forms.MouseEventHandler(this.borderS_MouseUp);
            this.borderSE.MouseDown += new System.Windows.Forms.MouseEventHandler(this.borderSE_MouseDown);
            this.borderSE.MouseMove += new System.Windows.Forms.MouseEventHandler(this.borderSE_MouseMove);
            this.borderSE.MouseUp += new System.Windows.Forms.MouseEventHandler(this.borderSE_MouseUp);
            this.borderW.MouseDown += new System.Windows.Forms.MouseEventHandler(this.borderW_MouseDown);
            this.borderW.MouseMove += new System.Windows.Forms.MouseEventHandler(this.borderW_MouseMove);
            this.borderW.MouseUp += new System.Windows.Forms.MouseEventHandler(this.borderW_MouseUp);
            this.borderSW.MouseDown += new System.Windows.Forms.MouseEventHandler(this.borderSW_MouseDown);
            this.borderSW.MouseMove += new System.Windows.Forms.MouseEventHandler(this.borderSW_MouseMove);
            this.borderSW.MouseUp += new System.Windows.Forms.MouseEventHandler(this.borderSW_MouseUp);
            this.borderN.MouseDown += new System.Windows.Forms.MouseEventHandler(this.borderN_MouseDown);
            this.borderN.MouseMove += new System.Windows.Forms.MouseEventHandler(this.borderN_MouseMove);
            this.borderN.MouseUp += new System.Windows.Forms.MouseEventHandler(this.borderN_MouseUp);
            this.borderNE.MouseDown += new System.Windows.Forms.MouseEventHandler(this.borderNE_MouseDown);
            this.borderNE.MouseMove += new System.Windows.Forms.MouseEventHandler(this.borderNE_MouseMove);
            this.borderNE.MouseUp += new System.Windows.Forms.MouseEventHandler(this.borderNE_MouseUp);
            this.borderNW.MouseDown += new System.Windows.Forms.MouseEventHandler(this.borderNW_MouseDown);
            this.borderNW.MouseMove += new System.Windows.Forms.MouseEventHandler(this.borderNW_MouseMove);
            this.borderNW.MouseUp += new System.Windows.Forms.MouseEventHandler(this.borderNW_MouseUp);
        }

        private void borderE_MouseDown(object sender, MouseEventArgs e)
        {
            this.Active = true;
        }

        private void borderE_MouseMove(object sender, MouseEventArgs e)
        {
            if (this.Active)
            {
                this.Size = new System.Drawing.Size(this.Width + e.Location.X, this.Height);
                this.Refresh();
            }
        }

        private void borderE_MouseUp(object sender, MouseEventArgs e)
        {
            this.Active = false;
        }

        private void borderS_MouseDown(object sender, MouseEventArgs e)
        {
            this.Active = true;
        }

        private void borderS_MouseMove(object sender, MouseEventArgs e)
        {
            if (this.Active)
            {
                this.Size = new System.Drawing.Size(this.Width, this.Height + e.Y);
                this.Refresh();
            }
        }

        private void borderS_MouseUp(object sender, MouseEventArgs e)
        {
            this.Active = false;
        }

        private void borderSE_MouseDown(object sender, MouseEventArgs e)
        {
            this.Active = true;
        }

        private void borderSE_MouseMove(object sender, MouseEventArgs e)
        {
            if (this.Active)
            {
                this.Size = new System.Drawing.Size(this.Width + e.X, this.Height + e.Y);
                this.Refresh();
            }
        }

        private void borderSE_MouseUp(object sender, MouseEventArgs e)
        {
            this.Active = false;
        }

        private void borderW_MouseDown(object sender, MouseEventArgs e)
        {
            this.Active = true;
        }

        private void borderW_MouseMove(object sender, MouseEventArgs e)
        {
            if (this.Active)
            {
                this.Refresh();
                if (e.X < 0)
                {
                    this.Location = new System.Drawing.Point(this.Left + e.X, this.Top);
                    this.Size = new System.Drawing.Size(this.Width - e.X, this.Height);
                }
                else
                {
                    this.Size = new System.Drawing.Size(this.Width - e.X, this.Height);
                    this.Location = new System.Drawing.Point(this.Left + e.X, this.Top);
                }
                this.Refresh();
            }
        }

        private void borderW_MouseUp(object sender, MouseEventArgs e)
        {
            this.Active = false;
        }

        private void borderSW_MouseDown(object sender, MouseEventArgs e)
        {
            this.Active = true;
        }

        private void borderSW_MouseMove(object sender, MouseEventArgs e)
        {
            if (Active)
            {
                if (e.X < 0)
                {
                    this.Location = new System.Drawing.Point(this.Left + e.Location.X, this.Top);
                    this.Size = new System.Drawing.Size(this.Width - e.Location.X, this.Height + e.Location.Y);
                }
                else
                {
                    this.Size = new System.Drawing.Size(this.Width - e.Location.X, this.Height + e.Location.Y);
                    this.Location = new System.Drawing.Point(this.Left + e.Location.X, this.Top);
                }
                this.Refresh();
            }
        }

        private void borderSW_MouseUp(object sender, MouseEventArgs e)
        {
            this.Active = false;
        }

        private void borderN_MouseDown(object sender, MouseEventArgs e)
        {
            this.Active = true;
        }

        private void borderN_MouseMove(object sender, MouseEventArgs e)
        {
            if (Active)
            {
                if (e.Y > 0)
                {
                    this.Size = new System.Drawing.Size(this.Width, this.Height - e.Y);
                    this.Location = new System.Drawing.Point(this.Left, this.Top + e.Y);
                }
                else
                {
                    this.Location = new System.Drawing.Point(this.Left, this.Top + e.Y);
                    this.Size = new System.Drawing.Size(this.Width, this.Height - e.Y);
                }
                this.Refresh();
            }
        }

        private void borderN_MouseUp(object sender, MouseEventArgs e)
        {
            this.Active = false;
        }

        private void borderNE_MouseDown(object sender, MouseEventArgs e)
        {
            this.Active = true;
        }

        private void borderNE_MouseMove(object sender, MouseEventArgs e)
        {
            if (Active)
            {
                if (e.Y < 0)
                {
                    this.Location = new System.Drawing.Point(this.Left, this.Top + e.Y);
                    this.Size = new System.Drawing.Size(this.Width + e.X, this.Height - e.Y);
                }
                else
                {
                    this.Size = new System.Drawing.Size(this.Width + e.X, this.Height - e.Y);
                    this.Location = new System.Drawing.Point(this.Left, this.Top + e.Y);
                }
                this.Refresh();
            }
        }

        private void borderNE_MouseUp(object sender, MouseEventArgs e)
        {
            this.Active = false;
        }

        private void borderNW_MouseDown(object sender, MouseEventArgs e)
        {
            this.Active = true;
        }

        private void borderNW_MouseMove(object sender, MouseEventArgs e)
        {
            if (Active)
            {
                if (e.Y < 0 || e.X < 0)
                {
                    this.Location = new System.Drawing.Point(this.Left + e.X, this.Top + e.Y);
                    this.Size = new System.Drawing.Size(this.Width - e.X, this.Height - e.Y);
                }
                else
                {
                    this.Size = new System.Drawing.Size(this.Width - e.X, this.Height - e.Y);
                    this.Location = new System.Drawing.Point(this.Left + e.X, this.Top + e.Y);
                }
                this.Refresh();
            }
        }

        private void borderNW_MouseUp(object sender, MouseEventArgs e)
        {
            this.Active = false;
        }
        #endregion

        public int BorderWidth
        {
            get { return this.borderE.Width; }
            set
            {
                this.borderE.Width = value;
                this.borderW.Width = value;
                this.panelSouth.Height = value;
                this.panelNorth.Height = value;
            }
        }
        public System.Drawing.Color BorderColor
        {
            set
            {
                this.borderE.BackColor = value;
                this.borderW.BackColor = value;
                this.borderN.BackColor = value;
                this.borderNE.BackColor = value;
                this.borderS.BackColor = value;
                this.borderSE.BackColor = value;
                this.borderSW.BackColor = value;
                this.borderNW.BackColor = value;
            }
        }

        #region Borders
        /// <summary>
        /// Oculta todos los bordes del control
        /// </summary>
        public void HideBorders()
        {
            this.borderE.Visible = false;
            this.borderW.Visible = false;
            this.panelSouth.Visible = false;
            this.panelNorth.Visible = false;
            this.Movable = false;
        }
        /// <summary>
        /// Muestra todos los bordes del control
        /// </summary>
        public void ShowBorders()
        {
            this.borderE.Visible = true;
            this.borderW.Visible = true;
            this.panelSouth.Visible = true;
            this.panelNorth.Visible = true;
            this.Movable = true;
        }
        #endregion
        #region Components
        private System.Windows.Forms.PictureBox borderE;
        private System.Windows.Forms.Panel panelSouth;
        private System.Windows.Forms.PictureBox borderSE;
        private System.Windows.Forms.PictureBox borderW;
        private System.Windows.Forms.PictureBox borderS;
        private System.Windows.Forms.PictureBox borderSW;
        private System.Windows.Forms.Panel panelNorth;
        private System.Windows.Forms.PictureBox borderN;
        private System.Windows.Forms.PictureBox borderNW;
        private System.Windows.Forms.PictureBox borderNE;
        public System.Windows.Forms.Panel plTV;
        private TransPanel TopPanel;
        private System.Windows.Forms.ContextMenuStrip msMain;
        public System.Windows.Forms.Timer OSDtimer;
        private System.Windows.Forms.ToolStripMenuItem msiSize;
        private System.Windows.Forms.ToolStripMenuItem fullScreenToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sizableToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem windowToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem msiTop;
        private System.Windows.Forms.Timer tmCaptureTime;
        private System.Windows.Forms.ToolStripMenuItem snaToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem msiRatio;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem msiFree;
        private System.Windows.Forms.ToolStripMenuItem msi43;
        private System.Windows.Forms.ToolStripMenuItem msi169;
        public System.Windows.Forms.PictureBox pbTop;
        /// <summary>
        /// Limpiar los recursos que se estén utilizando.
        /// </summary>
        /// <param name="disposing">true si los recursos administrados se deben desechar; false en caso contrario.</param>
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
