#define FORMOPEN
#if (TW != TRUE && NEW_HOME == FALSE)
#define LICENSE
#endif
using System.Resources;
using System.Windows.Forms;
using TalviVel.GC.ATSCType;

namespace VelneBex
{
	public partial class ZALRIMEXForm
	{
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
