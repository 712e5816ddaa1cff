/*
 * Defines attached bindable properties that let XAML switch a routing effect on a view and give it
 * tap and long-tap commands with their parameters. Setting On to true adds a new
 * AttachCommandEffect to the view's Effects collection, and setting it to false removes one. The
 * command, parameter and SyncCanExecute properties are only stored on the view by their Set/Get
 * pairs, so whatever handles the effect must read them from that same view. Each property names
 * AttachCommand as its declaring type.
 */
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace DriveWizard.UI.Effect
{
    public static class AttachCommand
    {
        /// <summary>
        /// Attached flag whose change callback adds or removes the effect. It defaults to false, so
        /// a view gets no effect until On is set to true.
        /// </summary>
        public static readonly BindableProperty OnProperty = BindableProperty.CreateAttached (
            "On",
            typeof (bool),
            typeof (AttachCommand),
            default (bool),
            propertyChanged: OnOffChanged);

        public static void SetOn(BindableObject view, bool value)
        {
            view.SetValue(OnProperty, value);
        }

        public static bool GetOn(BindableObject view)
        {
            return (bool)view.GetValue(OnProperty);
        }

        /// <summary>
        /// Runs whenever On changes. Any bindable that is not a View is ignored. Setting true adds
        /// a fresh effect without checking whether one is already attached.
        /// </summary>
        private static void OnOffChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as View;
            if (control == null)
                return;

            if ((bool)newValue)
            {
                control.Effects.Add(new AttachCommandEffect());
            }
            else
            {
                // Removes only the first AttachCommandEffect found; a view that has none is left
                // unchanged.
                var toRemove = control.Effects.FirstOrDefault(e => e is AttachCommandEffect);
                if (toRemove != null)
                    control.Effects.Remove(toRemove);
            }
        }

        /// <summary>
        /// Tap command kept on the view for the effect. It is null by default, like both parameter
        /// properties.
        /// </summary>
        public static readonly BindableProperty TapCommandProperty = BindableProperty.CreateAttached(
            "TapCommand",
            typeof(ICommand),
            typeof(AttachCommand),
            default(ICommand));

        public static void SetTapCommand(BindableObject view, ICommand value)
        {
            view.SetValue(TapCommandProperty, value);
        }

        public static ICommand GetTapCommand(BindableObject view)
        {
            return (ICommand)view.GetValue(TapCommandProperty);
        }

        public static readonly BindableProperty TapCommandParameterProperty = BindableProperty.CreateAttached(
            "TapCommandParameter",
            typeof(object),
            typeof(AttachCommand),
            default(object));

        public static void SetTapCommandParameter(BindableObject view, object value)
        {
            view.SetValue(TapCommandParameterProperty, value);
        }

        public static object GetTapCommandParameter(BindableObject view)
        {
            return view.GetValue(TapCommandParameterProperty);
        }

        public static readonly BindableProperty LongTapCommandProperty = BindableProperty.CreateAttached(
            "LongTapCommand",
            typeof(ICommand),
            typeof(AttachCommand),
            default(ICommand));

        public static void SetLongTapCommand(BindableObject view, ICommand value)
        {
            view.SetValue(LongTapCommandProperty, value);
        }

        public static ICommand GetLongTapCommand(BindableObject view)
        {
            return (ICommand)view.GetValue(LongTapCommandProperty);
        }

        public static readonly BindableProperty LongTapCommandParameterProperty = BindableProperty.CreateAttached(
            "LongTapCommandParameter",
            typeof(object),
            typeof(AttachCommand),
            default(object));

        public static void SetLongTapCommandParameter(BindableObject view, object value)
        {
            view.SetValue(LongTapCommandParameterProperty, value);
        }

        public static object GetLongTapCommandParameter(BindableObject view)
        {
            return view.GetValue(LongTapCommandParameterProperty);
        }

        /// <summary>
        /// Defaults to true, unlike On, so a view that never sets it reads true from
        /// GetSyncCanExecute.
        /// </summary>
        public static readonly BindableProperty SyncCanExecuteProperty = BindableProperty.CreateAttached(
            "SyncCanExecute",
            typeof(bool),
            typeof(AttachCommand),
            true);

        public static void SetSyncCanExecute(BindableObject view, bool value)
        {
            view.SetValue(SyncCanExecuteProperty, value);
        }

        public static bool GetSyncCanExecute(BindableObject view)
        {
            return (bool)view.GetValue(SyncCanExecuteProperty);
        }
    }
}
