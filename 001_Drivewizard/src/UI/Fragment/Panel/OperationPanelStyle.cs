using System;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Fragment.Panel
{
  /// <summary>
  /// Describes what an operation panel shows: up to five buttons, each with a name, three icons, an
  /// enabled flag and an action. The view model copies these values in RefreshPanelStyle.
  /// </summary>
  public class OperationPanelStyle : PanelStyleBase
  {
    /// <summary>
    /// All five buttons start enabled, so a caller only has to switch off the ones it wants
    /// disabled. Whether a button shows at all depends on its icon and name, not on this flag.
    /// </summary>
    public OperationPanelStyle()
    {
      Id = "P0001";
      IsEnabledFunction1 = true;
      IsEnabledFunction2 = true;
      IsEnabledFunction3 = true;
      IsEnabledFunction4 = true;
      IsEnabledFunction5 = true;
    }

    /// <summary>
    /// Default height of the panel is 100 when the caller does not set one.
    /// </summary>
    public double OperationPanelHeight
    {
      get; set;
    } = 100;

    /// <summary>
    /// 是否展开操作面板
    /// true：展开操作面板
    /// false：展开轴栏
    /// </summary>
    public bool IsExpandOperationPanel { get; set; }

    /// <summary>
    /// 功能按键1名称
    /// </summary>
    public string Function1Name { get; set; }

    /// <summary>
    /// 功能按键1显示图片
    /// </summary>
    public string Function1NormalIcon { get; set; }

    /// <summary>
    /// 功能按键1高亮显示图片
    /// </summary>
    public string Function1HighlightIcon { get; set; }

    /// <summary>
    /// 功能按键1不可用显示图片
    /// </summary>
    public string Function1DisabledIcon { get; set; }

    /// <summary>
    /// 功能按键1是否可用
    /// false:禁用
    /// true:可用
    /// </summary>
    public bool IsEnabledFunction1 { get; set; }

    /// <summary>
    /// 功能按键1响应动作
    /// </summary>
    public Action Function1Action { get; set; }

    /// <summary>
    /// 功能按键2名称
    /// </summary>
    public string Function2Name { get; set; }

    /// <summary>
    /// 功能按键2显示图片
    /// </summary>
    public string Function2NormalIcon { get; set; }

    /// <summary>
    /// 功能按键2高亮显示图片
    /// </summary>
    public string Function2HighlightIcon { get; set; }

    /// <summary>
    /// 功能按键2不可用显示图片
    /// </summary>
    public string Function2DisabledIcon { get; set; }

    /// <summary>
    /// 功能按键2响应动作
    /// </summary>
    public Action Function2Action { get; set; }

    /// <summary>
    /// 功能按键2是否可用
    /// false:禁用
    /// true:可用
    /// </summary>
    public bool IsEnabledFunction2 { get; set; }

    /// <summary>
    /// 功能按键3名称
    /// </summary>
    public string Function3Name { get; set; }

    /// <summary>
    /// 功能按键3显示图片
    /// </summary>
    public string Function3NormalIcon { get; set; }

    /// <summary>
    /// 功能按键3高亮显示图片
    /// </summary>
    public string Function3HighlightIcon { get; set; }

    /// <summary>
    /// 功能按键3不可用显示图片
    /// </summary>
    public string Function3DisabledIcon { get; set; }

    /// <summary>
    /// 功能按键3响应动作
    /// </summary>
    public Action Function3Action { get; set; }

    /// <summary>
    /// 功能按键3是否可用
    /// false:禁用
    /// true:可用
    /// </summary>
    public bool IsEnabledFunction3 { get; set; }

    /// <summary>
    /// 功能按键4名称
    /// </summary>
    public string Function4Name { get; set; }

    /// <summary>
    /// 功能按键4显示图片
    /// </summary>
    public string Function4NormalIcon { get; set; }

    /// <summary>
    /// 功能按键4高亮显示图片
    /// </summary>
    public string Function4HighlightIcon { get; set; }

    /// <summary>
    /// 功能按键4不可用显示图片
    /// </summary>
    public string Function4DisabledIcon { get; set; }

    /// <summary>
    /// 功能按键4响应动作
    /// </summary>
    public Action Function4Action { get; set; }

    /// <summary>
    /// 功能按键4是否可用
    /// false:禁用
    /// true:可用
    /// </summary>
    public bool IsEnabledFunction4 { get; set; }

    /// <summary>
    /// 功能按键5名称
    /// </summary>
    public string Function5Name { get; set; }

    /// <summary>
    /// 功能按键5显示图片
    /// </summary>
    public string Function5NormalIcon { get; set; }

    /// <summary>
    /// 功能按键5高亮显示图片
    /// </summary>
    public string Function5HighlightIcon { get; set; }

    /// <summary>
    /// 功能按键5不可用显示图片
    /// </summary>
    public string Function5DisabledIcon { get; set; }

    /// <summary>
    /// 功能按键5响应动作
    /// </summary>
    public Action Function5Action { get; set; }

    /// <summary>
    /// 功能按键5是否可用
    /// false:禁用
    /// true:可用
    /// </summary>
    public bool IsEnabledFunction5 { get; set; }
  }
}
