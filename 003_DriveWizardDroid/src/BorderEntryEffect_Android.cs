/*
 * Gives an Android EditText a rounded rectangle background with a 5-pixel gray border, a 10-pixel
 * corner radius and 20 pixels of padding on every side. The new drawable replaces the default
 * EditText background.
 */
using DriveWizard.UI.Control;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace DriveWizard.Droid
{

    internal class BorderEntryEffect_Android : PlatformEffect
    {
        protected override void OnAttached()
        {
            // The cast assumes the effect is attached to an entry, whose native control is an
            // EditText.
            Android.Widget.EditText nativeEditText = (Android.Widget.EditText)Control;

            // 角丸ボーダーを作成する
            GradientDrawable gradientDrawable = new GradientDrawable();
            gradientDrawable.SetShape(ShapeType.Rectangle);
            gradientDrawable.SetCornerRadius(10);
            gradientDrawable.SetStroke(5, Xamarin.Forms.Color.Gray.ToAndroid());
            nativeEditText.Background = gradientDrawable;
            nativeEditText.SetPadding(20, 20, 20, 20);
        }

        protected override void OnDetached()
        {
        }
    }
}
