/*
 * Keeps an inverter's current status (connection type, run states, direction, modes, selections
 * and readiness) in a private InverterStatusInfo, along with a second snapshot of it. Each setter
 * writes one field of the current info and then calls Compare. Compare clones the current info
 * into the snapshot whenever a compared field differs, and the getters always read the current
 * info. The copy constructor and Init start both objects from equal values.
 */
using static DriveWizard.Application.InverterEnum;

namespace DriveWizard.Component.Memobus.Data
{
    public class InverterStatusData
    {
        /// <summary>
        /// Class name, used as a tag.
        /// </summary>
        public static readonly string Tag = typeof(InverterStatusData).Name;

        /// <summary>
        /// Mutable set of status fields; one instance is the live state and a second, cloned from
        /// it, is the last snapshot.
        /// </summary>
        internal class InverterStatusInfo
        {
            internal InverterConnectType connectionType;

            internal RunState runState;

            internal RotateDirection direction;

            internal ActionMode actionMode;

            internal OperationCommand operationCommand;

            internal OperationType operationType;

            internal RunState mbusRunState;

            /// <summary>
            /// Starts at -1 in both constructors, as does selectRunOperation.
            /// </summary>
            internal int selectFrequencyOperation;

            internal int selectRunOperation;

            internal bool runReady;

            /// <summary>
            /// These defaults are repeated in the fallback branch of the copying constructor, so a
            /// change here must be made there too.
            /// </summary>
            internal InverterStatusInfo()
            {
                connectionType = InverterConnectType.Default;
                runState = RunState.Stop;
                direction = RotateDirection.None;
                actionMode = ActionMode.DriveMode;
                operationCommand = OperationCommand.Remote;
                operationType = OperationType.FwdStopRevStop;
                selectFrequencyOperation = -1;
                selectRunOperation = -1;
                runReady = false;
                mbusRunState = RunState.Stop;
            }

            /// <summary>
            /// Copies org's current info through its getters, not its snapshot. A null org, or one
            /// whose inner info is null, falls back to the same defaults as the parameterless
            /// constructor.
            /// </summary>
            internal InverterStatusInfo(InverterStatusData org)
            {

                if (org == null || org.inverterStatusInfo == null)
                {
                    connectionType = InverterConnectType.Default;
                    runState = RunState.Stop;
                    direction = RotateDirection.None;
                    actionMode = ActionMode.DriveMode;
                    operationCommand = OperationCommand.Remote;
                    operationType = OperationType.FwdStopRevStop;
                    selectFrequencyOperation = -1;
                    selectRunOperation = -1;
                    runReady = false;
                    mbusRunState = RunState.Stop;
                    return;
                }

                connectionType = org.GetInverterConnectionType();
                runState = org.GetRunState();
                direction = org.GetRotateDirection();
                actionMode = org.GetActionMode();
                operationCommand = org.GetOperationCommand();
                operationType = org.GetOperationType();
                selectFrequencyOperation = org.GetSelFrequencyOperation();
                selectRunOperation = org.GetSelRunOperation();
                runReady = org.GetRunReady();
                mbusRunState = org.GetMbusRunState();
            }

            /// <summary>
            /// MemberwiseClone makes a shallow copy, so later field writes on one instance don't
            /// change the other.
            /// </summary>
            public virtual InverterStatusData.InverterStatusInfo Clone()
            {
                object clone = this.MemberwiseClone();
                return (InverterStatusData.InverterStatusInfo)clone;
            }
        }

        /// <summary>
        /// Live state, read by every getter and written by every setter.
        /// </summary>
        private InverterStatusInfo inverterStatusInfo;

        /// <summary>
        /// Snapshot, replaced only by Init or by Compare when a difference is found; no public
        /// member reads it.
        /// </summary>
        private InverterStatusInfo lastInverterStatusInfo;

        public InverterStatusData()
        {
            this.inverterStatusInfo = new InverterStatusData.InverterStatusInfo();
            this.lastInverterStatusInfo = new InverterStatusData.InverterStatusInfo();
        }

        /// <summary>
        /// Both objects are built separately from orgData, so they are distinct instances that
        /// start with equal values.
        /// </summary>
        public InverterStatusData(InverterStatusData orgData)
        {
            this.inverterStatusInfo = new InverterStatusData.InverterStatusInfo(orgData);
            this.lastInverterStatusInfo = new InverterStatusData.InverterStatusInfo(orgData);
        }

        /// <summary>
        /// Resets both the live state and the snapshot to defaults.
        /// </summary>
        public virtual void Init()
        {
            this.inverterStatusInfo = new InverterStatusData.InverterStatusInfo();
            this.lastInverterStatusInfo = new InverterStatusData.InverterStatusInfo();
        }

        public virtual ActionMode GetActionMode()
        {
            return this.inverterStatusInfo.actionMode;
        }

        public virtual InverterConnectType GetInverterConnectionType()
        {
            return this.inverterStatusInfo.connectionType;
        }

        public virtual RunState GetRunState()
        {
            return this.inverterStatusInfo.runState;
        }

        public virtual RunState GetMbusRunState()
        {
            return this.inverterStatusInfo.mbusRunState;
        }

        public virtual RotateDirection GetRotateDirection()
        {
            return this.inverterStatusInfo.direction;
        }

        public virtual OperationCommand GetOperationCommand()
        {
            return this.inverterStatusInfo.operationCommand;
        }

        public virtual OperationType GetOperationType()
        {
            return this.inverterStatusInfo.operationType;
        }

        public virtual int GetSelRunOperation()
        {
            return this.inverterStatusInfo.selectRunOperation;
        }

        public virtual int GetSelFrequencyOperation()
        {
            return this.inverterStatusInfo.selectFrequencyOperation;
        }

        public virtual bool GetRunReady()
        {
            return this.inverterStatusInfo.runReady;
        }

        /// <summary>
        /// Returns true and refreshes the snapshot when a compared field differs, and returns false
        /// without touching it when all match. For example, with runState Stop in both, SetRunState
        /// with another state makes them differ, so the snapshot is cloned and true returned.
        /// Repeating the same call finds them equal and returns false. The setters ignore this
        /// return value.
        /// </summary>
        private bool Compare()
        {
            if (!this.inverterStatusInfo.connectionType.Equals(this.lastInverterStatusInfo.connectionType) ||
               !this.inverterStatusInfo.runState.Equals(this.lastInverterStatusInfo.runState) ||
               !this.inverterStatusInfo.direction.Equals(this.lastInverterStatusInfo.direction) ||
               !this.inverterStatusInfo.actionMode.Equals(this.lastInverterStatusInfo.actionMode) ||
               !this.inverterStatusInfo.actionMode.Equals(this.lastInverterStatusInfo.actionMode) ||
               !this.inverterStatusInfo.operationCommand.Equals(this.lastInverterStatusInfo.operationCommand) ||
               !this.inverterStatusInfo.mbusRunState.Equals(this.lastInverterStatusInfo.mbusRunState) ||
               this.inverterStatusInfo.selectRunOperation != this.lastInverterStatusInfo.selectRunOperation ||
               this.inverterStatusInfo.runReady != this.lastInverterStatusInfo.runReady ||
               this.inverterStatusInfo.selectFrequencyOperation != this.lastInverterStatusInfo.selectFrequencyOperation)
            {
                // Cloning rather than sharing the reference keeps later setter writes out of the
                // snapshot.
                lastInverterStatusInfo = inverterStatusInfo.Clone();
                return true;
            }
            else
            {
                return false;
            }
        }

        public virtual void SetInverterConnectionType(InverterConnectType type)
        {
            this.inverterStatusInfo.connectionType = type;
            Compare();
        }

        public virtual void SetRunState(RunState runState)
        {
            this.inverterStatusInfo.runState = runState;
            Compare();
        }

        public virtual void SetRotateDirection(RotateDirection direction)
        {
            this.inverterStatusInfo.direction = direction;
            Compare();
        }

        public virtual void SetOperationType(OperationType operationType)
        {
            this.inverterStatusInfo.operationType = operationType;
            Compare();
        }

        public virtual void SetActionMode(ActionMode actionMode)
        {
            this.inverterStatusInfo.actionMode = actionMode;
            Compare();
        }

        public virtual void SetSelFrequencyOperation(int param)
        {
            this.inverterStatusInfo.selectFrequencyOperation = param;
            Compare();
        }

        public virtual void SetSelRunOperation(int param)
        {
            this.inverterStatusInfo.selectRunOperation = param;
            Compare();
        }

        public virtual void SetRunReady(bool param)
        {
            this.inverterStatusInfo.runReady = param;
            Compare();
        }

        public virtual void SetMbusRunState(RunState mbusRunState)
        {
            this.inverterStatusInfo.mbusRunState = mbusRunState;
            Compare();
        }

        /// <summary>
        /// Overloads object.Equals rather than overriding it, so it runs only when the argument's
        /// static type is InverterStatusData. It compares only run state, direction and the two
        /// selections, and expects a non-null o.
        /// </summary>
        public virtual bool Equals(InverterStatusData o)
        {
            var isEqual = true;
            if (!GetRunState().Equals(o.GetRunState()))
            {
                isEqual = false;
            }
            if (!GetRotateDirection().Equals(o.GetRotateDirection()))
            {
                isEqual = false;
            }
            if (GetSelFrequencyOperation() != o.GetSelFrequencyOperation())
            {
                isEqual = false;
            }
            if (GetSelRunOperation() != o.GetSelRunOperation())
            {
                isEqual = false;
            }

            return isEqual;
        }

        public virtual void SetNotifyAll()
        {
        }
    }
}
