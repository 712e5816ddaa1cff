/*
 * Maps a carousel item's integer position to one of three tutorial page templates, which are built
 * once and reused for every item.
 */
using Xamarin.Forms;

namespace DriveWizard.UI.Fragment.Basic
{
    public class TutorialPageSelector : DataTemplateSelector
    {
        readonly DataTemplate page1;
        readonly DataTemplate page2;
        readonly DataTemplate page3;

        public TutorialPageSelector()
        {
            this.page1 = new DataTemplate(typeof(TutorialP1));
            this.page2 = new DataTemplate(typeof(TutorialP2));
            this.page3 = new DataTemplate(typeof(TutorialP3));
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // The item is unboxed as int, so the source must hold ints. 0 and 1 pick the first two
            // pages, and any other value, such as 2 or -1, picks the third.
            switch ((int)item)
            {
                case 0:
                    return page1;
                case 1:
                    return page2;
                default:
                    return page3;
            }
        }
    }
}
