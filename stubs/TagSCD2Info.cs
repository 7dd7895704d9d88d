// Stand-in (not the vendor's code) for TalviVel.GC.TagSCD2Info, the standalone recorder box's
// parameter description: only its Quality values, which StandaloneSetup reads back from the box's
// "quality" parameter (it writes the quality combo's index there).
namespace TalviVel.GC
{
    public class TagSCD2Info
    {
        public enum Quality
        {
            LOW = 0,
            MIDDLE = 1,
            HIGH = 2,
        }
    }
}
