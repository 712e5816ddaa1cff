using Android.Content;
using Xamarin.Forms.Platform.Android;

namespace DriveWizard.Droid.OrgRenderer
{
    /// <summary>
    /// エディタレンダラー(Android)の基底
    /// </summary>
    public class OrgEditorRenderer_Android : EditorRenderer
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="context">コンテキスト</param>
        public OrgEditorRenderer_Android(Context context) : base(context)
        {
        }
    }
}
