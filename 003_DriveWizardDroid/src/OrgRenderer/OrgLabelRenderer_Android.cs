using Android.Content;
using Xamarin.Forms.Platform.Android;

namespace DriveWizard.Droid.OrgRenderer
{
    /// <summary>
    /// ラベルレンダラー(Android)の基底
    /// </summary>
    public class OrgLabelRenderer_Android : LabelRenderer
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="context">コンテキスト</param>
        public OrgLabelRenderer_Android(Context context) : base(context)
        {
        }
    }
}
