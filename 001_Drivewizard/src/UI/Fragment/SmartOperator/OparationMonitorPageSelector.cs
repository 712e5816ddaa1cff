/*
 * Picks the page template for each category view model: Initialize builds one template per
 * category ID, and selection looks up the bound model's category ID.
 */
using System.Collections.Generic;

using Xamarin.Forms;
using Ixbeza.Xamarin.Framework.Base;

using DriveWizard.Component.Database;
using static DriveWizard.Component.Database.DbPagerCategoryModel;

namespace DriveWizard.UI.Fragment.SmartOperator
{
	public class OparationMonitorPageSelector : DataTemplateSelector
	{
		/// <summary>
		/// Last template picked; returned again when an item has no matching entry.
		/// </summary>
		private DataTemplate dt;
		private Dictionary<string, DataTemplate> pages;

		/// <summary>
		/// 初始化。
		/// </summary>
		/// <param name="categoryList"></param>
		public void Initialize(IList<Item> categoryList)
		{
			// Initialize must run before selection; a repeated category ID makes Add throw.
			this.pages = new Dictionary<string, DataTemplate>();
			foreach (var category in categoryList)
			{
				this.pages.Add(category.categoryId, new DataTemplate(typeof(OparationMonitorPage)));
			}
		}

		/// <summary>
		/// 选择与绑定项的类别对应的模板。
		/// </summary>
		/// <returns>选择的 <see cref="T:Xamarin.Forms.DataTemplate" />。</returns>
		/// <param name="item">绑定到该模板的对象。</param>
		/// <param name="container">呈现该项的控件。</param>
		protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
		{
			if (item is OparationMonitorPageViewModel model)
			{
				if (this.pages.ContainsKey(model.CategoryId))
				{
					this.dt = this.pages[model.CategoryId];
				}
			}
			// Null until some category first matches.
			return this.dt;
		}
	}
}
