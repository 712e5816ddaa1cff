using System;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

namespace Ixbeza.Xamarin.Framework.Behavior
{
    /// <summary>
    /// イベントをコマンドに変換するビヘイビア<br />
    /// The event named by EventName runs Command with the event's arguments as its parameter
    /// (e.g. ItemTappedEventArgs for ItemTapped). The behavior takes the binding context of the
    /// view it is attached to, so Command can be bound to the view model.
    /// </summary>
    public class EventToCommand : Behavior<View>
    {
        public static readonly BindableProperty EventNameProperty =
            BindableProperty.Create(nameof(EventName), typeof(string), typeof(EventToCommand), null);

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommand), null);

        /// <summary>
        /// イベント名
        /// </summary>
        public string EventName
        {
            get { return (string)GetValue(EventNameProperty); }
            set { SetValue(EventNameProperty, value); }
        }

        /// <summary>
        /// 実行するコマンド
        /// </summary>
        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        private EventInfo eventInfo;
        private Delegate eventHandler;

        /// <summary>
        /// アタッチ時
        /// </summary>
        protected override void OnAttachedTo(View bindable)
        {
            base.OnAttachedTo(bindable);
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += OnBindingContextChanged;

            // An unknown event name is an error in the XAML, so it throws at once.
            eventInfo = bindable.GetType().GetRuntimeEvent(EventName)
                ?? throw new ArgumentException($"{bindable.GetType().Name} has no event '{EventName}'.", nameof(EventName));
            eventHandler = typeof(EventToCommand).GetTypeInfo().GetDeclaredMethod(nameof(OnEvent)).CreateDelegate(eventInfo.EventHandlerType, this);
            eventInfo.AddEventHandler(bindable, eventHandler);
        }

        /// <summary>
        /// デタッチ時
        /// </summary>
        protected override void OnDetachingFrom(View bindable)
        {
            eventInfo?.RemoveEventHandler(bindable, eventHandler);
            eventInfo = null;
            eventHandler = null;
            bindable.BindingContextChanged -= OnBindingContextChanged;
            BindingContext = null;
            base.OnDetachingFrom(bindable);
        }

        private void OnBindingContextChanged(object sender, EventArgs e)
        {
            BindingContext = (sender as BindableObject)?.BindingContext;
        }

        private void OnEvent(object sender, EventArgs e)
        {
            var command = Command;
            if (command != null && command.CanExecute(e))
            {
                command.Execute(e);
            }
        }
    }
}
