using Android.Content;
using Xamarin.Forms.Platform.Android;

namespace DriveWizard.Droid.OrgRenderer
{
    /// <summary>
    /// ボタンレンダラー(Android)の基底
    /// </summary>
    public class OrgButtonRenderer_Android : ButtonRenderer
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="context">コンテキスト</param>
        public OrgButtonRenderer_Android(Context context) : base(context)
        {
        }
    }
}
