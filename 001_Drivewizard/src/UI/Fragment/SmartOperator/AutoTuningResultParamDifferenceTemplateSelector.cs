/*
 * Picks how each auto-tuning difference row is drawn: rows of the detail type get one of two
 * templates depending on their DataType, and any other item gets no template.
 */
using Xamarin.Forms;

namespace DriveWizard.UI.Fragment.SmartOperator
{
    public class AutoTuningResultParamDifferenceTemplateSelector : DataTemplateSelector
    {
        public DataTemplate DifferenceTemplate
        {
            get;
            set;
        }

        public DataTemplate EmptyDataTemplate
        {
            get;
            set;
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Any item that is not an AutoTuningDiffrenceDetail, including null, yields null
            // rather than a template.
            var itemType = item as AutoTuningDiffrenceDetail;
            if (itemType == null)
            {
                return null;
            }

            // Any DataType other than the enum's default value is drawn with EmptyDataTemplate;
            // only rows left at the default value reach DifferenceTemplate.
            if (itemType.DataType != default(AutoTuningDiffrenceDetail.DifferenceDataType))
            {
                return EmptyDataTemplate;
            }

            return DifferenceTemplate;
        }
    }
}
