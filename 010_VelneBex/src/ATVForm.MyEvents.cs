/*
 * Flips the form's always-on-top state each time the menu item is clicked.
 */
using System;
using System.Windows.Forms;
using TalviVel.GC;
using ChannelConfig;
using Microsoft.Win32;

namespace VelneBex
{
    partial class ATVForm
    {
        private void msiTopmost_Click(object sender, EventArgs e)
        {
            SetTopMost(!this.TopMost);
        }
    }
}
