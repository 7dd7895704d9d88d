/*
 * Wraps a native player struct kept on the unmanaged heap and exposes its controls to managed
 * callers. The constructor copies the file name into unmanaged UTF-16 memory, allocates the struct
 * and builds it with that name and a function pointer to a MessageCallbacker delegate, so native
 * messages reach the caller's MessageCall as int codes. Each control method forwards to the struct
 * while it exists and otherwise returns -1. ReleasePlayback or the finalizer frees the struct and
 * the name and drops the callbacker, after which every method returns -1 without touching native
 * code.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using TalviVel.GC.Playback;
using TalviVel.GC.PlaybackType;

namespace TalviVel.GC
{
    #region  streaming

    //
    // 播放器类
    //
    public partial class FilePlayback
    {
        /// <summary>
        /// Points at the native struct in AllocHGlobal memory; it is set to null on release, and
        /// every method tests it before dereferencing.
        /// </summary>
        unsafe private TalviVel.FilePlayback* mpFilePlayback;
         /// <summary>
         /// Keeps the callbacker, and through it the delegate, reachable for the player's lifetime,
         /// because native code holds only a raw function pointer to that delegate and the GC
         /// cannot see it.
         /// </summary>
         private MessageCallbacker mpMessageCallbacker;
        /// <summary>
        /// Unmanaged copy of the file name handed to the native constructor; it is freed together
        /// with the struct.
        /// </summary>
        private IntPtr mpFileName;

        //
        // 创建播放器: the native player of one file; its messages go to pMessageCallback
        //
        public unsafe FilePlayback(string fileName, MessageCall pMessageCallback)
        {
            // Must be created before GetFunctionPointerForDelegate below, so the pointer refers to
            // a delegate rooted by mpMessageCallbacker.
            mpMessageCallbacker = new MessageCallbacker(pMessageCallback);
            mpFileName = Marshal.StringToHGlobalUni(fileName);
            // AllocHGlobal returns uninitialised memory, so the next statement builds the struct
            // in place by assigning a newly constructed value to it.
            mpFilePlayback = (TalviVel.FilePlayback*)Marshal.AllocHGlobal(sizeof(TalviVel.FilePlayback));
            *mpFilePlayback = new TalviVel.FilePlayback(mpFileName,
                Marshal.GetFunctionPointerForDelegate(mpMessageCallbacker.mpWrapper.pMCDelegate));
        }

        /// <summary>
        /// Runs only when ReleasePlayback was never called, because ReleasePlayback suppresses
        /// finalisation.
        /// </summary>
        ~FilePlayback()
        {
            FinalizeInstance();
        }

        //
        // 释放播放器
        //
        protected unsafe void FinalizeInstance()
        {
            // The null check makes repeat calls harmless: after the first call the pointer is null
            // and this block is skipped.
            if (mpFilePlayback != null)
            {
                // Frees the block holding the struct; the name buffer is freed right after, since
                // the two are allocated together in the constructor.
                Marshal.FreeHGlobal((IntPtr)mpFilePlayback);
                mpFilePlayback = null;
                Marshal.FreeHGlobal(mpFileName);
                mpFileName = IntPtr.Zero;
            }
            // Clears the user callback and wrapper held by the callbacker, so later messages are
            // not forwarded.
            if (mpMessageCallbacker != null)
            {
                mpMessageCallbacker.ReleaseCallbacker();
                mpMessageCallbacker = null;
            }
        }

        //
        // 取得播放位置与总长度 (秒)
        //
        public unsafe int getPlaybackInfo(out int curPosition, out int duration)
        {
            // Out parameters are zeroed first, so a released player yields 0 and 0 along with the
            // -1 result.
            curPosition = 0;
            duration = 0;
            if (mpFilePlayback != null)
            {
                return mpFilePlayback->getPlaybackInfo(out curPosition, out duration);
            }
            return -1;
        }

        #region 初始化，设置声音
        //
        // 播放器初始化
        //
        public unsafe int init(System.IntPtr handle)
        {
            if (mpFilePlayback != null)
            {
                // The native init takes the window handle as an int, so the handle's pointer value
                // is cast down before the call.
                int ptr = (int)handle.ToPointer();
                return mpFilePlayback->init(ptr);
            }
            return -1;
        }

        //
        // 设置静音
        //
        public unsafe int setMute([MarshalAs(UnmanagedType.U1)]bool isMute)
        {
            if (mpFilePlayback != null)
            {
                return mpFilePlayback->setMute(isMute);
            }
            return -1;
        }
        //
        // 设置音量
        //
        public unsafe int setVolume(int volume)
        {
            if (mpFilePlayback != null)
            {
                // ConstDef names GC_VOLUME_MIN -10000 and GC_VOLUME_MAX 0 for volume; the value is
                // passed through without range checks.
                return mpFilePlayback->setVolume(volume);
            }
            return -1;
        }
        //
        // 设置左右声道
        //
        public unsafe int setBalance(int balance)
        {
            if (mpFilePlayback != null)
            {
                // ConstDef names GC_VOLUME_RIGHTMAX -10000, GC_VOLUME_BALANCE 0 and
                // GC_VOLUME_LEFTMAX 10000; the value is passed through without range checks.
                return mpFilePlayback->setBalance(balance);
            }
            return -1;
        }
        #endregion

        #region 播放控制
        //
        // 设置播放倍率
        //
        public unsafe int setPlayRate(double rate)
        {
            if (mpFilePlayback != null)
            {
                // The rate is forwarded unchanged; no range is enforced on this side.
                return mpFilePlayback->setPlayRate(rate);
            }
            return -1;
        }
        //
        // 开始播放
        //
        public unsafe int play()
        {
            if (mpFilePlayback != null)
            {
                return mpFilePlayback->play();
            }
            return -1;
        }
        //
        // 暂停播放
        //
        public unsafe int pause()
        {
            if (mpFilePlayback != null)
            {
                return mpFilePlayback->pause();
            }
            return -1;
        }
        //
        // 停止播放
        //
        public unsafe int stop()
        {
            if (mpFilePlayback != null)
            {
                return mpFilePlayback->stop();
            }
            return -1;
        }
        //
        // 跳转到指定位置
        //
        public unsafe int setPosition(int position)
        {
            if (mpFilePlayback != null)
            {
                // The position is forwarded unchanged; getPlaybackInfo is the way to read the
                // current position and duration back.
                return mpFilePlayback->setPosition(position);
            }
            return -1;
        }
        #endregion

        #region 视频设置
        //
        // 设置是否保持比例
        //
        public unsafe int setKeepRatio([MarshalAs(UnmanagedType.U1)]bool keepRatio)
        {
            if (mpFilePlayback != null)
            {
                return mpFilePlayback->setKeepRatio(keepRatio);
            }
            return -1;
        }
        //
        // 刷新视频窗口
        //
        public unsafe int refleshVideoWindow()
        {
            if (mpFilePlayback != null)
            {
                return mpFilePlayback->refleshVideoWindow();
            }
            return -1;
        }
        //
        // 设置TS通道
        //
        public unsafe int setTSChannel(int Index)
        {
            if (mpFilePlayback != null)
            {
                return mpFilePlayback->setTSChannel(Index);
            }
            return -1;
        }
        #endregion

        #region 字幕
        //
        // 设置字幕开关
        //
        public unsafe int setSubtitleStatus([MarshalAs(UnmanagedType.U1)]bool status)
        {
            if (mpFilePlayback != null)
            {
                return mpFilePlayback->setSubtitleStatus(status);
            }
            return -1;
        }
        //
        // 设置字幕序号
        //
        public unsafe int setSubtitleIndex(int rIndex)
        {
            if (mpFilePlayback != null)
            {
                return mpFilePlayback->setSubtitleIndex(rIndex);
            }
            return -1;
        }
        #endregion

        #region 音频
        //
        // 设置声道、音频序号
        //
        public unsafe int setAudio(int CHIndex, int AIndex)
        {
            if (mpFilePlayback != null)
            {
                return mpFilePlayback->setAudio(CHIndex, AIndex);
            }
            return -1;
        }
        #endregion

        #region 自定义
        //
        // 自定义控制
        //

        //
        // 运行闭合字幕
        //
        public unsafe int startClosedCaption()
        {
            if (mpFilePlayback != null)
            {
                return mpFilePlayback->startClosedCaption();
            }
            return -1;
        }
        //
        // 停止闭合字幕
        //
        public unsafe int stopClosedCaption()
        {
            if (mpFilePlayback != null)
            {
                return mpFilePlayback->stopClosedCaption();
            }
            return -1;
        }
        //
        // 切换到Mpeg2译码器
        //
        public unsafe int ChangeMPEG2Decoder()
        {
            if (mpFilePlayback != null)
            {
                return mpFilePlayback->ChangeMPEG2Decoder();
            }
            return -1;
        }
        //
        // 切换到H264译码器
        //
        public unsafe int ChangeH264Decoder()
        {
            if (mpFilePlayback != null)
            {
                return mpFilePlayback->ChangeH264Decoder();
            }
            return -1;
        }
        //
        // 重新开启客户端
        //
        public unsafe int reLoadClient()
        {
            if (mpFilePlayback != null)
            {
                return mpFilePlayback->reLoadClient();
            }
            return -1;
        }
        //
        // 开启译码器左右模式
        //
        public unsafe int setLRmode(int curLR)
        {
            if (mpFilePlayback != null)
            {
                return mpFilePlayback->setLRmode(curLR);
            }
            return -1;
        }

        /// <summary>
        /// This method and the four after it discard the native call's result and return -1 on both
        /// paths, so the return value cannot tell whether the player existed.
        /// </summary>
        public unsafe int sendTSCommandtoServer(int cmd)
        {
            if (0 != (int)mpFilePlayback)
            {
                mpFilePlayback->sendTSCommandtoServer(cmd);
                return -1;
            }
            return -1;
        }

        public unsafe int sendWMVCommandtoServer(int cmd)
        {
            if (0 != (int)mpFilePlayback)
            {
                mpFilePlayback->sendWMVCommandtoServer(cmd);
                return -1;
            }
            return -1;
        }

        public unsafe int SetCaptureSourceType(int iType)
        {
            if (0 != (int)mpFilePlayback)
            {
                mpFilePlayback->SetCaptureSourceType(iType);
                return -1;
            }
            return -1;
        }

        public unsafe int StartCaptureSourceForPS([MarshalAs(UnmanagedType.U1)]bool bCapture)
        {
            if (0 != (int)mpFilePlayback)
            {
                mpFilePlayback->StartCaptureSourceForPS(bCapture);
                return -1;
            }
            return -1;
        }
        public unsafe int StartCaptureSourceForTS([MarshalAs(UnmanagedType.U1)] bool bCapture)
        {
            if (0 != (int)mpFilePlayback)
            {
                mpFilePlayback->StartCaptureSourceForTS(bCapture);
                return -1;
            }
            return -1;
        }
        #endregion
        #region 释放
        /// <summary>
        /// SuppressFinalize comes first so that the finalizer does not run FinalizeInstance a
        /// second time after this explicit release.
        /// </summary>
        public void ReleasePlayback()
        {
            System.GC.SuppressFinalize(this);
            FinalizeInstance();
        }
        #endregion
    };
    #endregion

    public partial class MessageCallbacker
    {
        /// <summary>
        /// Signature of the callback that native code invokes through the function pointer: one int
        /// message code, no result.
        /// </summary>
        public delegate void MCDelegate(int cmd);

        /// <summary>
        /// Sequential layout with a FunctionPtr field lets the wrapper describe a native callback
        /// slot; FilePlayback reads pMCDelegate from it to obtain the pointer.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class Delegate_Wrapper
        {
            [MarshalAs(UnmanagedType.FunctionPtr)]
            public MCDelegate pMCDelegate;
            public Delegate_Wrapper()
            {
            }
        };

        /// <summary>
        /// Public so FilePlayback can reach the delegate; set to null by FinalizeInstance.
        /// </summary>
        public Delegate_Wrapper mpWrapper = null;
        protected TalviVel.GC.PlaybackType.MessageCall mpMessageCallback = null;

        protected MessageCallbacker()
        {
        }
        /// <summary>
        /// The delegate is bound to this instance's MessageCall, so every native message passes
        /// through its null check before reaching the user callback.
        /// </summary>
        public MessageCallbacker(TalviVel.GC.PlaybackType.MessageCall pMessageCallback)
        {
            mpWrapper = new Delegate_Wrapper();
            mpMessageCallback = pMessageCallback;
            mpWrapper.pMCDelegate = new MCDelegate(MessageCall);
        }
        /// <summary>
        /// Only clears the user callback; the wrapper and its delegate stay, so native calls still
        /// land in MessageCall and are dropped there.
        /// </summary>
        public void Dispose()
        {
            mpMessageCallback = null;
        }

        public void MessageCall(int cmd)
        {
            
            // After Dispose or FinalizeInstance the callback is null, and incoming codes are
            // silently ignored.
            if (null != mpMessageCallback)
            {
                mpMessageCallback(cmd);
            }
        }

        /// <summary>
        /// SuppressFinalize before FinalizeInstance prevents the finalizer from repeating the same
        /// work later.
        /// </summary>
        public void ReleaseCallbacker()
        {
            System.GC.SuppressFinalize(this);
            FinalizeInstance();
        }

        ~MessageCallbacker()
        {
            FinalizeInstance();
        }

        /// <summary>
        /// Clearing both fields is idempotent, so running it from ReleaseCallbacker and from the
        /// finalizer is harmless.
        /// </summary>
        protected void FinalizeInstance()
        {
            mpMessageCallback = null;
            mpWrapper = null;
        }
    };

    
}
