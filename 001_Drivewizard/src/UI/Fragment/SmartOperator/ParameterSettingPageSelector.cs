/*
 * Chooses the page template for each category page of the swipe view. Initialize must run with the
 * category list before any template is selected, since OnSelectTemplate reads the dictionary it
 * builds; each category ID gets its own ParameterSettingPage template.
 */
using DriveWizard.Component.Database;
using DriveWizard.UI.Fragment.SmartOperator;
using System.Collections.Generic;

using Xamarin.Forms;

namespace DriveWizard.UI.Fragment.SmartOperator
{
    public class ParameterSettingPageSelector : DataTemplateSelector
    {
        DataTemplate dt;
        Dictionary<string, DataTemplate> pages;

        public void Initialize(IList<DbPagerCategoryModel.Item> categoryList)
        {
            pages = new Dictionary<string, DataTemplate>();
            foreach (DbPagerCategoryModel.Item itm in categoryList)
            {
                pages.Add(itm.categoryId, new DataTemplate(typeof(ParameterSettingPage)));
            }
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            ParameterSettingPageViewModel vm = item as ParameterSettingPageViewModel;
            if (vm != null && pages.ContainsKey(vm.CategoryId))
            {
                dt = pages[vm.CategoryId];
            }
            // An unknown item or category ID returns whichever template was selected last, or null
            // before any match.
            return dt;
        }
    }
}
