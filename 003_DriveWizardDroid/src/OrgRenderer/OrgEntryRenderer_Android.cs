using Android.Content;
using Xamarin.Forms.Platform.Android;

namespace DriveWizard.Droid.OrgRenderer
{
    /// <summary>
    /// エントリレンダラー(Android)の基底
    /// </summary>
    public class OrgEntryRenderer_Android : EntryRenderer
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="context">コンテキスト</param>
        public OrgEntryRenderer_Android(Context context) : base(context)
        {
        }
    }
}
