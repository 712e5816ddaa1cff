/*
 * Provides a reusable Xamarin.Forms view whose single inner button starts or stops a trace,
 * depending on a bindable status. The owning page binds a start command, a stop command and the
 * status. Setting the status, from code or through a binding, relabels the button. Pressing the
 * button runs whichever command matches the current status.
 */
using System;
using System.Windows.Input;
using DriveWizard.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static DriveWizard.Application.ResourceDefine;
using static DriveWizard.Application.TracebackEnum;

namespace DriveWizard.UI.Control
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TracebackOperationButton : ContentView
    {
        public static readonly BindableProperty TraceStartCommandProperty =
            BindableProperty.Create(
                propertyName: "TraceStartCommand",
                returnType: typeof(ICommand),
                declaringType: typeof(TracebackOperationButton),
                defaultValue: null,
                defaultBindingMode: BindingMode.OneWay
            );

        public static readonly BindableProperty TraceStopCommandProperty =
            BindableProperty.Create(
                propertyName: "TraceStopCommand",
                returnType: typeof(ICommand),
                declaringType: typeof(TracebackOperationButton),
                defaultValue: null,
                defaultBindingMode: BindingMode.OneWay
            );

        /// <summary>
        /// Two-way, so the control can report status back to its source. Bindings write through
        /// SetValue and skip the CLR setter, so the callback routes each new value through that
        /// setter to keep the button label in step.
        /// </summary>
        public static readonly BindableProperty TraceOperationStatusProperty =
            BindableProperty.Create(
                propertyName: "TraceOperationStatus",
                returnType: typeof(TraceOperationStatus),
                declaringType: typeof(TracebackOperationButton),
                defaultValue: TraceOperationStatus.None,
                defaultBindingMode: BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => {
                    ((TracebackOperationButton)bindable).TraceOperationStatus = (TraceOperationStatus)newValue;
                }
            );

        public ICommand TraceStartCommand
        {
            get { return (ICommand)GetValue(TraceStartCommandProperty); }
            set { SetValue(TraceStartCommandProperty, value); }
        }

        public ICommand TraceStopCommand
        {
            get { return (ICommand)GetValue(TraceStopCommandProperty); }
            set { SetValue(TraceStopCommandProperty, value); }
        }

        public TraceOperationStatus TraceOperationStatus
        {
            get { return (TraceOperationStatus)GetValue(TraceOperationStatusProperty); }
            // Only Start shows the stop text; Stop and None both show the run text, so the label
            // offers the action a press would take.
            set {
                SetValue(TraceOperationStatusProperty, value);
                var operationLabel = ResourceUtil.GetString(Strings.button_text_run_trace);
                if (value == TraceOperationStatus.Start) {
                    operationLabel = ResourceUtil.GetString(Strings.button_text_stop_trace);
                }
                TraceButton.Text = operationLabel;
            }
        }

        public TracebackOperationButton()
        {
            InitializeComponent();
            // The click logic is wrapped in a Prism DelegateCommand, so the button acts through
            // its Command rather than a Clicked event.
            this.TraceButton.Command = new Prism.Commands.DelegateCommand(() => TraceButton_Clicked(this, new EventArgs()));
        }

        private void TraceButton_Clicked(object sender, EventArgs e)
        {
            // Stop dispatches to the start command and Start to the stop command; None matches
            // neither branch, so a press then does nothing.
            if (TraceOperationStatus == TraceOperationStatus.Stop)
            {
                TraceStartCommand.Execute(null);
            }
            else if (TraceOperationStatus == TraceOperationStatus.Start)
            {
                TraceStopCommand.Execute(null);
            }
        }
    }
}
