// Stands for android.view's View and ViewGroup (Mono.Android): a view belongs to a Context; nothing draws here.
using Android.Content;

namespace Android.Views
{
    public partial class View : Java.Lang.Object
    {
        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; }
    }

    public abstract partial class ViewGroup : View
    {
        protected ViewGroup(Context context) : base(context)
        {
        }
    }
}
