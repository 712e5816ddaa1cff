/*
 * Carries one request through the command queues: the event and command-type codes set at
 * construction, a caller-supplied object, a more-data flag and the command to send. Afterwards
 * only the command, the sync flag and the receive result change, through setters, and a public
 * CountdownEvent is left for callers to attach. The four-argument overloads differ only in whether
 * they take the user object or the more-data flag.
 */
using DriveWizard.Component.Memobus.Command.Base;
using System.Threading;

namespace DriveWizard.Component.Memobus
{
    public class MemobusCommandInfo
    {
        /// <summary>信号材料</summary>
        private int mEvent;
        /// <summary>信号类型</summary>
        private int mCommandType;
        /// <summary>任意情報登録用</summary>
        private object mAnything;

        /// <summary>値受信結果</summary>
        private int mReceiveResult;

        /// <summary>追加一时的持续数据标志</summary>
        private bool mIsMoreData;

        /// <summary>
        /// Set by every parameterized constructor and replaceable later through SetCommand.
        /// </summary>
        private NewMemobusCommand mCommand;

        /// <summary>同期API呼び出し</summary>
        private bool mSync;

        /// <summary>
        /// Public and assigned by no constructor, so it stays null until a caller stores a latch
        /// here.
        /// </summary>
        public CountdownEvent mCountDownLatch;

        /// <summary>空のデータを返す</summary>
        public MemobusCommandInfo()
        {
        }

        /// <summary>コンストラクタ</summary>
        /// <param name="event">信号requestEvent</param>
        /// <param name="useType">信号requestCommandType</param>
        /// <param name="anything">任意情報</param>
        /// <param name="command">コマンド</param>
        public MemobusCommandInfo(int @event, int useType, object anything, NewMemobusCommand command )
        {
            mEvent = @event;
            mCommandType = useType;
            mAnything = anything;
            mIsMoreData = false;
            mCommand = command;
            mSync = false;
        }

        /// <summary>コンストラクタ</summary>
        /// <param name="event">信号requestEvent</param>
        /// <param name="useType">信号requestCommandType</param>
        /// <param name="command">コマンド</param>
        public MemobusCommandInfo(int @event, int useType, NewMemobusCommand command )
        {
            mEvent = @event;
            mCommandType = useType;
            // Overloads without a user object store a boxed 0, so GetAnything returns the integer
            // 0, not null.
            mAnything = 0;
            mIsMoreData = false;
            mCommand = command;
            mSync = false;
        }

        /// <summary>コンストラクタ</summary>
        /// <param name="event">信号requestEvent</param>
        /// <param name="useType">信号requestCommandType</param>
        /// <param name="moreData">moreDataOnベクトル続きがあるかどうか true ある false ない</param>
        /// <param name="command">コマンド</param>
        public MemobusCommandInfo(int @event, int useType, bool moreData, NewMemobusCommand command)
        {
            mEvent = @event;
            mCommandType = useType;
            mAnything = 0;
            // Only the overloads taking moreData can set this flag to true.
            mIsMoreData = moreData;
            mCommand = command;
            mSync = false;
        }

        /// <summary>コンストラクタ</summary>
        /// <param name="event">信号requestEvent</param>
        /// <param name="useType">信号requestCommandType</param>
        /// <param name="userData">userData使用者用の情報 文字列</param>
        /// <param name="moreData">moreDataOnベクトル続きがあるかどうか true ある false ない</param>
        /// <param name="command">コマンド</param>
        public MemobusCommandInfo(int @event, int useType, object userData, bool moreData, NewMemobusCommand command)
        {
            mEvent = @event;
            mCommandType = useType;
            mAnything = userData;
            mIsMoreData = moreData;
            mCommand = command;
            // Every parameterized constructor starts unsynchronized; only SetSyncCommand turns the
            // flag on.
            mSync = false;
        }

        public virtual void SetCommand(NewMemobusCommand command)
        {
            mCommand = command;
        }

        /// <summary>
        /// Every getter and setter is virtual, so a subclass can override how these values are
        /// stored or read.
        /// </summary>
        public virtual void SetSyncCommand(bool value)
        {
            mSync = value;
        }

        public virtual int GetEvent()
        {
            return mEvent;
        }

        public virtual int GetCommandType()
        {
            return mCommandType;
        }

        public virtual object GetAnything()
        {
            return mAnything;
        }

        public virtual void SetReceiveResult(int result)
        {
            mReceiveResult = result;
        }

        public virtual NewMemobusCommand GetCommand()
        {
            return mCommand;
        }

        public virtual bool GetSyncCommand()
        {
            return mSync;
        }

        public virtual int GetReceiveResult()
        {
            // Holds 0 until SetReceiveResult is called, since no constructor sets it.
            return mReceiveResult;
        }
    }
}
