/*
 * Declares the callback type that receives player message codes as ints.
 */
using System;
using System.Windows.Forms;
using TalviVel.GC.Playback;



namespace TalviVel.GC.PlaybackType
{
    public delegate void MessageCall(int cmd);
};
