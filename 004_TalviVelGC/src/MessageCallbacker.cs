using System;
using System.Runtime.InteropServices;

using TalviVel.GC.AnalogType;

namespace TalviVel.GC
{
    // class for message reflection from MFC messages to .NET events
    public class MessageCallbacker
    {
        // structure containing the callback delegate
        [StructLayout(LayoutKind.Sequential)]
        public class Delegate_Wrapper
        {
            /// <summary>
            /// Marshals the delegate as a native function pointer; the delegate must stay
            /// referenced through mpWrapper for as long as native code may call it.
            /// </summary>
            [MarshalAs(UnmanagedType.FunctionPtr)]
            public MCDelegate pMCDelegate;
        }

        // declaration of MFC callback function
        public delegate void MCDelegate(int nIndex, UInt32 cmd);

        // the instance of the callback structure
        public Delegate_Wrapper mpWrapper;

        // the callback function calling the sink
        protected AnalogType.MessageCall mpMessageCallback;

        protected MessageCallbacker()
        {
        }

        // ctor of managed class, initializing the callback to the unmanaged function
        // forwarding the function call to the registered event sink
        public MessageCallbacker(AnalogType.MessageCall pMessageCallback)
        {
            // Any earlier wrapper is dropped here before a fresh one is built.
            mpWrapper = null;
            mpMessageCallback = pMessageCallback;

            // create the instance of the callback structure
            mpWrapper = new Delegate_Wrapper();

            // set the C/C++ callback to our managed callback function
            mpWrapper.pMCDelegate = new MCDelegate(MessageCall);
        }

        public void Dispose()
        {
            // Only the sink is cleared; the wrapper and its delegate stay alive, so a late native
            // call still lands in MessageCall and is dropped.
            mpMessageCallback = null;
        }

        public void MessageCall(int nIndex, UInt32 cmd)
        {
            // The sink is read into a local once, so a Dispose on another thread between the null
            // check and the call cannot cause a null call.
            AnalogType.MessageCall MessageCallback1 = mpMessageCallback;

            // if have a sink, forward callback to sink
            if (null != MessageCallback1)
            {
                MessageCallback1(nIndex, cmd);
            }
        }

        // suppress clean up by gc
        public void tm()
        {
            System.GC.SuppressFinalize(this);
        }
    }
}
