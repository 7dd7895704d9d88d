// Stand-in (not the vendor's code) for TalviVel.GC.AnalogRadio, the FM radio tuner driver layer that
// FMForm drives. It keeps what it is told (frequency, volume, mute, balance, RDS switch, recording and
// time-shift state) and gives it back, reports success and a locked signal, and has no sound and no
// RDS on air: only the members the project calls.
using TalviVel.GC.AnalogType;

namespace TalviVel.GC
{
    public class AnalogRadio : AnalogDevice
    {
        bool rds;

        public AnalogRadio(FilterInfo info, string lineInFilterName, int lineInInput)
            : base(info, lineInFilterName, lineInInput)
        {
        }

        public int init(GraphState graphState) { state = graphState; return Status.OK; }
        public void Dispose() { previewing = false; }

        public int setFrequency(int frequency) { state.frequency = frequency; return Status.OK; }
        public int getIsLocked(ref bool locked) { locked = true; return Status.OK; }

        public int setRDSState(bool on) { rds = on; return Status.OK; }
        public int getRDSState(ref bool on) { on = rds; return Status.OK; }
        public int resetRDSData() => Status.OK;

        /// <summary>No station sends RDS to the stand-in.</summary>
        public int getRDSData(ref RDSData data)
        {
            data.RDSOnAir = false;
            return Status.OK;
        }

        public int startTSPreview() => ts.Play();
    }
}
