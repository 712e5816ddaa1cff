/*
 * Extends StackLayout by exposing BindableLayout's attached item properties as ordinary instance
 * properties and giving each child view its own tap recognizer when it is added. A tap reaches the
 * command only when one is set and its CanExecute accepts the arguments.
 */
using System.Collections;
using System.Windows.Input;
using Xamarin.Forms;

namespace DriveWizard.UI.Control
{
    /// <summary>
    /// 項目リストを並べるStackLayout.
    /// One child per item of ItemsSource, built from ItemTemplate (kept in step with the source by
    /// BindableLayout); tapping a child runs ItemTapCommand with an ItemTappedEventArgs holding the
    /// child's item, as a ListView's ItemTapped would.
    /// </summary>
    public class DwStackLayout : StackLayout
    {
        /// <summary>
        /// Reuses BindableLayout's attached property instead of defining a new one, so binding
        /// ItemsSource directly drives child generation.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty = BindableLayout.ItemsSourceProperty;

        public static readonly BindableProperty ItemTemplateProperty = BindableLayout.ItemTemplateProperty;

        public static readonly BindableProperty ItemTapCommandProperty =
            BindableProperty.Create(nameof(ItemTapCommand), typeof(ICommand), typeof(DwStackLayout), null);

        public IEnumerable ItemsSource
        {
            get { return BindableLayout.GetItemsSource(this); }
            set { BindableLayout.SetItemsSource(this, value); }
        }

        public DataTemplate ItemTemplate
        {
            get { return BindableLayout.GetItemTemplate(this); }
            set { BindableLayout.SetItemTemplate(this, value); }
        }

        public ICommand ItemTapCommand
        {
            get { return (ICommand)GetValue(ItemTapCommandProperty); }
            set { SetValue(ItemTapCommandProperty, value); }
        }

        protected override void OnChildAdded(Element child)
        {
            base.OnChildAdded(child);
            // Only View children can hold gesture recognizers, so other elements get no tap
            // handling.
            if (child is View view)
            {
                var tap = new TapGestureRecognizer();
                tap.Tapped += (sender, e) =>
                {
                    // BindingContext is read when the tap happens, not when the child is added, so
                    // the arguments carry the view's current item. The group argument is null.
                    var args = new ItemTappedEventArgs(null, view.BindingContext);
                    // ItemTapCommand is looked up on every tap, so replacing it later also affects
                    // children that were already added.
                    if (ItemTapCommand != null && ItemTapCommand.CanExecute(args))
                    {
                        ItemTapCommand.Execute(args);
                    }
                };
                view.GestureRecognizers.Add(tap);
            }
        }
    }
}
