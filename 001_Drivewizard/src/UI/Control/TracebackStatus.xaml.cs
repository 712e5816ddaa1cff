/*
 * Displays the trace run state as a base image, a state image and a localized caption, all chosen
 * from a TraceStatus value. Both ways of changing the value end in the CLR setter. A binding
 * writes through SetValue, which fires the property-changed callback, and the callback assigns the
 * CLR property. That setter stores the value again and redraws the three visuals. Storing an equal
 * value does not raise the callback a second time, so this round trip ends after one pass.
 */
using System.Text;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using DriveWizard.Application;
using static DriveWizard.Application.ResourceDefine;
using DriveWizard.Utils;

using static DriveWizard.Application.TracebackEnum;

using Strings = DriveWizard.Application.ResourceDefine.Strings;


namespace DriveWizard.UI.Control
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TracebackStatus : ContentView
    {
        public static readonly BindableProperty TraceStatusProperty = BindableProperty.Create(
            "TraceStatus", typeof(TraceStatus), typeof(TracebackStatus), TraceStatus.None,
            BindingMode.OneWay, null, (bindable, oldValue, newValue) => {
                (bindable as TracebackStatus).TraceStatus = (TraceStatus)newValue;
            });


        public TraceStatus TraceStatus
        {
            get { return (TraceStatus)GetValue(TraceStatusProperty); }
            set
            {
                SetValue(TraceStatusProperty, value);

                // Stopped-normal visuals are the fallback: None and any value without a case below
                // keep them, and Complete sets the same three values explicitly.
                string baseImage = "trace_status_base_normal";
                string stateImage = "trace_status_state_stop";
                string stateText = ResourceUtil.GetString(Strings.trace_status_stop);

                switch (value)     
                {
                    case TraceStatus.Serial:
                        baseImage = "trace_status_base_normal";
                        stateImage = "trace_status_state_continue";
                        stateText = ResourceUtil.GetString(Strings.trace_status_run_continue);  
                        break;      

                    case TraceStatus.OneShot:     
                         baseImage = "trace_status_base_normal";
                        stateImage = "trace_status_state_oneshot"; 
                        stateText = ResourceUtil.GetString(Strings.trace_status_run_oneshot);  
                        break;  

                    case TraceStatus.WaitTrigger:  
                        baseImage = "trace_status_base_normal";
                        stateImage = "trace_status_state_trigger"; 
                        stateText = ResourceUtil.GetString(Strings.trace_status_run_trigger);  
                        break;  

                    case TraceStatus.WarningLag:   
                        baseImage = "trace_status_base_timelag";
                        stateImage = "trace_status_state_timelag"; 
                        stateText = ResourceUtil.GetString(Strings.trace_status_run_timelag);  
                        break;    

                    // An error keeps the stop icon but swaps the base to the error image and uses
                    // the error caption.
                    case TraceStatus.Error:    
                        baseImage = "trace_status_base_error";
                        stateImage = "trace_status_state_stop"; 
                        stateText = ResourceUtil.GetString(Strings.trace_status_stop_error);  
                        break;   

                    case TraceStatus.Complete:     
                        baseImage = "trace_status_base_normal";
                        stateImage = "trace_status_state_stop"; 
                        stateText = ResourceUtil.GetString(Strings.trace_status_stop);
                        break;                                               
                }

                // The three visuals are assigned together only after the switch has settled every
                // name and caption, with the images loaded by file name.
                BaseImage.Source = ImageSource.FromFile(baseImage);
                StateImage.Source = ImageSource.FromFile(stateImage);
                StateText.Text = stateText;
            }
        } 

        public TracebackStatus()
        {
            InitializeComponent();


        }        
    }
}
