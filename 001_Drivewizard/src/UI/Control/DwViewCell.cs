/*
 * Adds three bindable settings to a ViewCell: a selected-row background color defaulting to
 * Color.Default, plus whether the row is deselected and whether the cell is enabled, both
 * defaulting to true. The class only stores these values; nothing in it reads them.
 */
using Xamarin.Forms;

namespace DriveWizard.UI.Control
{
    public class DwViewCell : ViewCell
    {
        public static readonly BindableProperty SelectedBackgroundColorProperty =
            BindableProperty.Create("SelectedBackgroundColor",
                typeof(Color),
                typeof(DwViewCell),
                Color.Default, BindingMode.OneWay,
                propertyChanged: null);

        public Color SelectedBackgroundColor
        {
            set { SetValue(SelectedBackgroundColorProperty, value); }
            get { return (Color)GetValue(SelectedBackgroundColorProperty); }
        }

        /// <summary>
        /// Defaults to true, so a row counts as deselected unless set otherwise.
        /// </summary>
        public static readonly BindableProperty IsDeselectRowProperty =
            BindableProperty.Create("IsDeselectRow",
                typeof(bool),
                typeof(DwViewCell),
                true, BindingMode.OneWay,
                propertyChanged: null);

        public bool IsDeselectRow
        {
            set { SetValue(IsDeselectRowProperty, value); }
            get { return (bool)GetValue(IsDeselectRowProperty); }
        }

        /// <summary>
        /// Defaults to true, so cells count as enabled unless bound otherwise.
        /// </summary>
        public static readonly BindableProperty IsEnabledCellProperty =
            BindableProperty.Create("IsEnabledCell",
                typeof(bool),
                typeof(DwViewCell),
                true, BindingMode.OneWay,
                propertyChanged: null);

        public bool IsEnabledCell
        {
            set { SetValue(IsEnabledCellProperty, value); }
            get { return (bool)GetValue(IsEnabledCellProperty); }
        }
    }
}
