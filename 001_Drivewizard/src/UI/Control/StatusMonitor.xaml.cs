/*
 * Shows an inverter's status as a row of icons: connection type, run-ready, operation source, run
 * state and rotation direction, each a bindable property whose setter picks an image name for its
 * image view. RunOperation and FrequencyOperation share a single icon, so each setter reads the
 * other value to choose it. RunStatus and RotateStatus jointly decide whether a spinning animation
 * runs. The animation starts only while the state is Run and the direction is Forward or Reverse.
 * StartRotation, RotationTask and StopRotation share the task and cancellation-source fields to
 * keep at most one spin loop driven by a live token.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;
using System.Threading;
using DriveWizard.Utils;

using DriveWizard.Application;

namespace DriveWizard.UI.Control
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StatusMonitor : ContentView
    {
        /// <summary>
        /// Each property's change callback calls the CLR setter, so values set through XAML
        /// bindings also update the icons. The setter's SetValue then stores an equal value, so
        /// Xamarin.Forms does not raise the callback again and the two do not loop.
        /// </summary>
        public static readonly BindableProperty ConnectionTypeProperty =
            BindableProperty.Create(nameof(ConnectionType),
                               typeof(InverterEnum.InverterConnectType),
                               typeof(StatusMonitor),
                               InverterEnum.InverterConnectType.Default,
                               propertyChanged: (bindable, oldValue, newValue) =>
                               {
                                   (bindable as StatusMonitor).ConnectionType = (InverterEnum.InverterConnectType)newValue;
                               });
        public static readonly BindableProperty RunReadyProperty =
            BindableProperty.Create(nameof(RunReady),
                               typeof(bool),
                               typeof(StatusMonitor),
                               false,
                               propertyChanged: (bindable, oldValue, newValue) =>
                               {
                                   (bindable as StatusMonitor).RunReady = (bool)newValue;
                               });
        public static readonly BindableProperty RunOperationProperty =
            BindableProperty.Create(nameof(RunOperation),
                               typeof(InverterEnum.SelectOperation),
                               typeof(StatusMonitor),
                               InverterEnum.SelectOperation.Operator,
                               propertyChanged: (bindable, oldValue, newValue) =>
                               {
                                   (bindable as StatusMonitor).RunOperation = (InverterEnum.SelectOperation)newValue;
                               });
        public static readonly BindableProperty FrequencyOperationProperty =
            BindableProperty.Create(nameof(FrequencyOperation),
                               typeof(InverterEnum.SelectOperation),
                               typeof(StatusMonitor),
                               InverterEnum.SelectOperation.Operator,
                               propertyChanged: (bindable, oldValue, newValue) =>
                               {
                                   (bindable as StatusMonitor).FrequencyOperation = (InverterEnum.SelectOperation)newValue;
                               });
        public static readonly BindableProperty RunStatusProperty =
            BindableProperty.Create(nameof(RunStatus),
                               typeof(InverterEnum.RunState),
                               typeof(StatusMonitor),
                               InverterEnum.RunState.None,
                               propertyChanged: (bindable, oldValue, newValue) =>
                               {
                                   (bindable as StatusMonitor).RunStatus = (InverterEnum.RunState)newValue;
                               });
        public static readonly BindableProperty RotateStatusProperty =
            BindableProperty.Create(nameof(RotateStatus),
                               typeof(InverterEnum.RotateDirection),
                               typeof(StatusMonitor),
                               InverterEnum.RotateDirection.None,
                               propertyChanged: (bindable, oldValue, newValue) =>
                               {
                                   (bindable as StatusMonitor).RotateStatus = (InverterEnum.RotateDirection)newValue;
                               });

        /// <summary>
        /// Non-null while a spin loop is considered active; StartRotation checks it so a second
        /// loop is not started on top of the first.
        /// </summary>
        private Task mRotationTask;
        /// <summary>
        /// Replaced with a new source on each start; StopRotation cancels the current one.
        /// </summary>
        private CancellationTokenSource mRotationCancelToken = null;
        /// <summary>
        /// Target angle for one turn of the rotation icon: -360 for Forward and 360 for Reverse,
        /// set by RotateStatus. It starts at -360, so the first turn defaults to the Forward sign.
        /// </summary>
        private double mRotation = -360;

        public InverterEnum.InverterConnectType ConnectionType
        {
            get { return (InverterEnum.InverterConnectType)GetValue(ConnectionTypeProperty); }
            set
            {
                SetValue(ConnectionTypeProperty, value);
                // Any value without a case below, including Default, falls back to the empty icon.
                string str = "status_icon_none";
                switch (value)
                {
                    case InverterEnum.InverterConnectType.Usb: str = "status_icon_usb"; break;
                    case InverterEnum.InverterConnectType.WiFi: str = "status_icon_wifi"; break;
                    // Classic Bluetooth and Bluetooth LE share the same icon.
                    case InverterEnum.InverterConnectType.Bluetooth:
                    case InverterEnum.InverterConnectType.BluetoothLE: str = "status_icon_bluetooth"; break;
                }
                ConnectionTypeImage.Source = str;
            }
        }
        public bool RunReady
        {
            get { return (bool)GetValue(RunReadyProperty); }
            set
            {
                SetValue(RunReadyProperty, value);
                // false shows the empty icon rather than a separate not-ready image.
                string str = value ? "status_icon_ready" : "status_icon_none";
                RunReadyImage.Source = str;
            }
        }
        public InverterEnum.SelectOperation RunOperation
        {
            get { return (InverterEnum.SelectOperation)GetValue(RunOperationProperty); }
            set
            {
                SetValue(RunOperationProperty, value);
                // Both setters build the same four-way choice. Example: RunOperation MemobusComm
                // with FrequencyOperation Operator gives "status_icon_unten". If both are
                // MemobusComm it gives "status_icon_unten_sign", and if neither is,
                // "status_icon_none".
                bool isRun = (value == InverterEnum.SelectOperation.MemobusComm);
                bool isHz = (FrequencyOperation == InverterEnum.SelectOperation.MemobusComm);
                string str = "status_icon_none";
                if (isRun && isHz) { str = "status_icon_unten_sign"; }
                else if (isRun) { str = "status_icon_unten"; }
                else if (isHz) { str = "status_icon_sign"; }
                OperationImage.Source = str;
            }
        }
        public InverterEnum.SelectOperation FrequencyOperation
        {
            get { return (InverterEnum.SelectOperation)GetValue(FrequencyOperationProperty); }
            set
            {
                SetValue(FrequencyOperationProperty, value);
                // Reads the stored RunOperation so this icon stays consistent with the value the
                // other setter last set.
                bool isRun = (RunOperation == InverterEnum.SelectOperation.MemobusComm);
                bool isHz = (value == InverterEnum.SelectOperation.MemobusComm);
                string str = "status_icon_none";
                if (isRun && isHz) { str = "status_icon_unten_sign"; }
                else if (isRun) { str = "status_icon_unten"; }
                else if (isHz) { str = "status_icon_sign"; }
                OperationImage.Source = str;
            }
        }
        public InverterEnum.RunState RunStatus
        {
            get { return (InverterEnum.RunState)GetValue(RunStatusProperty); }
            set
            {
                SetValue(RunStatusProperty, value);
                string str = "status_icon_none";
                switch (value)
                {
                    // Only these four states have icons; None and any other state show the empty
                    // icon.
                    case InverterEnum.RunState.Run: str = "status_icon_run"; break;
                    case InverterEnum.RunState.SpeedDown1: str = "status_icon_run_zero"; break;
                    case InverterEnum.RunState.SpeedDown2: str = "status_icon_run_emer"; break;
                    case InverterEnum.RunState.Stop: str = "status_icon_stop"; break;
                }
                RunStatusImage.Source = str;
                // Both conditions must hold, whichever of RunStatus or RotateStatus changes last.
                // Example: RotateStatus Forward arrives first and calls StopRotation. RunStatus
                // Run then arrives and starts the spin here.
                if ((value == InverterEnum.RunState.Run) &&
                    ((RotateStatus == InverterEnum.RotateDirection.Forward) ||
                     (RotateStatus == InverterEnum.RotateDirection.Reverse)))
                {
                    StartRotation();
                }
                else
                {
                    StopRotation();
                }
            }
        }
        public InverterEnum.RotateDirection RotateStatus
        {
            get { return (InverterEnum.RotateDirection)GetValue(RotateStatusProperty); }
            set
            {
                SetValue(RotateStatusProperty, value);
                string str = "status_icon_none";
                switch (value)
                {
                    // The sign of the target angle sets the spin direction. A loop that is already
                    // running reads mRotation again on each turn, so a direction change takes
                    // effect from the next turn.
                    case InverterEnum.RotateDirection.Forward: str = "anime_status_icon_fwd"; mRotation = -360; break;
                    case InverterEnum.RotateDirection.Reverse: str = "anime_status_icon_rev"; mRotation = 360; break;
                    // None and any other direction clear the icon and, through the check below,
                    // stop the spin.
                    default: str = "status_icon_none"; break;
                }
                RotateStatusImage.Source = str;
                // Mirrors the RunStatus setter: the spin needs Run together with a Forward or
                // Reverse direction.
                if ((RunStatus == InverterEnum.RunState.Run) &&
                    ((value == InverterEnum.RotateDirection.Forward) ||
                     (value == InverterEnum.RotateDirection.Reverse)))
                {
                    StartRotation();
                }
                else
                {
                    StopRotation();
                }
            }
        }

        public StatusMonitor()
        {
            InitializeComponent();
        }

        private void StartRotation()
        {
            // A loop is already marked active, so a repeated start, such as a second Run value,
            // does nothing.
            if (mRotationTask == null)
            {
                mRotationCancelToken = null;
                mRotationCancelToken = new CancellationTokenSource();
                // The loop runs on the calling UI thread and ends only through its own
                // IsCancellationRequested check.
                mRotationTask = RotationTask();
            }
        }

        private async Task RotationTask()
        {
            try
            {
                // Each full turn of 360 degrees takes 800 ms at constant speed.
                uint time = 800;
                // The loop keeps the source it started with, so a later StartRotation that
                // replaces the field does not keep this loop running.
                CancellationTokenSource token = mRotationCancelToken;
                // Cancellation is checked only between turns, so after StopRotation the current
                // turn still finishes before the loop exits.
                while (!token.IsCancellationRequested)
                {
                    // Animates from the current angle to ±360 with linear easing, so consecutive
                    // turns join without speeding up or slowing down.
                    await RotateStatusImage.RotateTo(mRotation, time, Easing.Linear);
                    // Resetting to 0 makes the next RotateTo start from 0 again; without it the
                    // image would already sit at the target angle and the next turn would not
                    // move.
                    RotateStatusImage.Rotation = 0;
                    // A one-millisecond yield between turns, after the angle has been reset.
                    await Task.Delay(1);
                }
            }
            catch (Exception exp) { LogUtil.e("StatusMonitor", exp.Message, exp); }
        }

        private void StopRotation()
        {
            // Nothing has been started yet when the source is still null, so there is nothing to
            // cancel.
            if (mRotationCancelToken != null)
            {
                // Signals the loop, which exits at its next check.
                mRotationCancelToken.Cancel();
                // Clearing the task lets the next StartRotation create a fresh source and loop.
                // The old loop keeps its own cancelled source and ends on its own.
                mRotationTask = null;
            }
        }
    }
}
