/*
 * Fills an alarm detail page with data. The constructor adds a help entry to the context menu.
 * Initialize reads the alarm item and title from the navigation parameters and sets the header,
 * cause text and countermeasure HTML. Active re-assigns that HTML, and Disposing clears it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using static DriveWizard.Application.ResourceDefine;
using DriveWizard.Base;
using DriveWizard.Component.Database;
using DriveWizard.Extension;
using DriveWizard.UI.Control;
using DriveWizard.UI.Fragment.Header;
using DriveWizard.Utils;
using Xamarin.Forms;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Fragment.SmartOperator
{
	internal class AlarmDetailForSmartOperatorViewModel : FragmentViewModelBase
	{
		private static readonly string logTag = typeof(AlarmDetailForSmartOperatorViewModel).Name;

		private HtmlWebViewSource measuresHtml;

		public string CauseText { get; set; }

		public string MeasuresTitle { get; set; }

		public HtmlWebViewSource MeasuresHtml
		{
			get { return this.measuresHtml; }
			// SetProperty stores the value and raises the MeasuresHtml change notification that
			// the bound web view follows.
			set { this.SetProperty<HtmlWebViewSource>(ref this.measuresHtml, value, "MeasuresHtml"); }
		}

		public AlarmDetailForSmartOperatorViewModel()
		{
			// ContextMenuStyleの設定
			var contextMenuStyle = new ContextMenuStyle();
			// This menu opens from the header's Function1 button set in Initialize, and its one
			// item shows help.
			contextMenuStyle.Add(new ContextMenuItem()
				{
					Id = "M0004",
					Text = ResourceUtil.GetString(Strings.option_menu_help),
					Action = () => ShowHelp()
				});
			this.ContextMenuStyle = contextMenuStyle;
		}

		public override void Initialize(Dictionary<string, object> param)
		{
			// パラメータチェック
			var itemData = param.ContainsKey("AlarmDetailData") ? param["AlarmDetailData"] as DbAlarmDetailModel.Item : null;
			// Title is empty only when the key is absent; a value that is not a string gives null.
			var title = param.ContainsKey("Title") ? param["Title"] as string : string.Empty;

			// Without alarm data, the header, cause and measures stay unset.
			if (itemData == null)
				return;

			// ActionBarのセット
			this.HeaderStyle = new ActionBarStyle()
			{
				NavigationIcon = "ic_menu_back.png",
				NavigationAction = () => this.GoBack(),
				Title = title,
				Function1Icon = "ic_menu_moreoverflow_normal_holo_dark.png",
				Function1Action = () => ShowContextMenu()
			};

			// 原因
			this.CauseText = itemData.alarmCause.MakeHtmlText();

			// 対策
			this.MeasuresTitle = ResourceUtil.GetString(Strings.alarm_detail_resolution);
			this.MeasuresHtml = new HtmlWebViewSource() { Html = itemData.countermeasure.MakeHtmlText() };
		}

		public override void Active(object responce)
		{
			// Firwareバージョンが変更になると、WebViewが表示されないという不具合がある。これの対応
			// 　いったんnullをセットしてから、値をセットすると見た目上対処できる
			var html = this.MeasuresHtml;
			// Clearing first makes both assignments real changes, so each raises a notification.
			this.MeasuresHtml = null;
			this.MeasuresHtml = html;
		}

		protected override void Disposing()
		{
			this.MeasuresHtml = null;
			base.Disposing();
		}
	}
}
