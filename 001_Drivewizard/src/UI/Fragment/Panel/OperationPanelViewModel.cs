/*
 * Turns an OperationPanelStyle into bindable state for a panel of up to five function buttons,
 * each with a name, three icons, an enabled flag, a derived visibility flag and a command.
 * Initialize takes the style from its parameter dictionary, copies it in through
 * RefreshPanelStyle, and then builds the five commands. Each command calls the matching action of
 * whichever style is held when it runs. RefreshPanelStyle can be called again later to swap in
 * another style without rebuilding the commands. ButtonCount condenses the visibility flags into a
 * number from 1 to 5, the range OperationPanelConverter tells apart. Disposing releases the style
 * and the commands.
 */
using Prism.Commands;
using System.Collections.Generic;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Fragment.Panel
{
  public class OperationPanelViewModel : PanelViewModelBase
  {
    public OperationPanelViewModel() : base()
    {

    }

    /// <summary>
    /// Holds the style last passed to RefreshPanelStyle. The commands read this field each time
    /// they execute, not a captured copy, so replacing the style redirects taps to the new style's
    /// actions.
    /// </summary>
    private OperationPanelStyle mPanelStyle;

    /// <summary>
    /// 功能按键1名称
    /// </summary>
    public string Function1Name { get; set; }

    /// <summary>
    /// 功能按键1显示的图片
    /// </summary>
    public string Function1NormalIcon { get; set; }

    /// <summary>
    /// 功能按键1高亮显示的图片
    /// </summary>
    public string Function1HighlightIcon { get; set; }

    /// <summary>
    /// 功能按键1不可用显示的图片
    /// </summary>
    public string Function1DisableIcon { get; set; }

    /// <summary>
    /// Starts true so button 1 is enabled before any style is applied. RefreshPanelStyle then
    /// overwrites it with the style's flag, which that style's constructor also sets to true.
    /// </summary>
    private bool isEnabledFunction1 = true;
    /// <summary>
    /// 功能按键1是否可用
    /// </summary>
    public bool IsEnabledFunction1
    {
      get { return isEnabledFunction1; }
      set
      {
        SetProperty(ref isEnabledFunction1, value);
      }
    }

    public bool IsVisibleFunction1
    {
      get
      {
        // Visibility depends only on the normal icon: a null, empty or whitespace icon hides
        // button 1, and the name is not checked.
        return !string.IsNullOrWhiteSpace(Function1NormalIcon);
      }
    }

    /// <summary>
    /// 功能按键2名称
    /// </summary>
    public string Function2Name { get; set; }

    /// <summary>
    /// 功能按键2显示图片
    /// </summary>
    public string Function2NormalIcon { get; set; }

    /// <summary>
    /// 功能按键2高亮图片
    /// </summary>
    public string Function2HighlightIcon { get; set; }

    /// <summary>
    /// 功能按键2不可用图片
    /// </summary>
    public string Function2DisableIcon { get; set; }

    public bool IsVisibleFunction2
    {
      get
      {
        return !string.IsNullOrWhiteSpace(Function2NormalIcon);
      }
    }

    private bool isEnabledFunction2 = true;
    /// <summary>
    /// 功能按键2是否可用
    /// </summary>
    public bool IsEnabledFunction2
    {
      get { return isEnabledFunction2; }
      set
      {
        SetProperty(ref isEnabledFunction2, value);
      }
    }

    /// <summary>
    /// 功能按键3名称
    /// </summary>
    public string Function3Name { get; set; }

    /// <summary>
    /// 功能按键3显示的图标
    /// </summary>
    public string Function3NormalIcon { get; set; }

    /// <summary>
    /// 功能按键3高亮显示的图片
    /// </summary>
    public string Function3HighlightIcon { get; set; }

    /// <summary>
    /// 功能按键3不可用显示的图片
    /// </summary>
    public string Function3DisableIcon { get; set; }

    public bool IsVisibleFunction3
    {
      get
      {
        return !string.IsNullOrWhiteSpace(Function3NormalIcon);
      }
    }

    private bool isEnabledFunction3 = true;
    /// <summary>
    /// 功能按键3是否可用
    /// </summary>
    public bool IsEnabledFunction3
    {
      get { return isEnabledFunction3; }
      set
      {
        SetProperty(ref isEnabledFunction3, value);
      }
    }

    /// <summary>
    /// 功能按键4名称
    /// </summary>
    public string Function4Name { get; set; }

    /// <summary>
    /// 功能按键4显示图片
    /// </summary>
    public string Function4NormalIcon { get; set; }

    /// <summary>
    /// 功能按键4高亮图片
    /// </summary>
    public string Function4HighlightIcon { get; set; }

    /// <summary>
    /// 功能按键4不可用图片
    /// </summary>
    public string Function4DisableIcon { get; set; }

    public bool IsVisibleFunction4
    {
      get
      {
        return !string.IsNullOrWhiteSpace(Function4NormalIcon);
      }
    }

    private bool isEnabledFunction4 = true;
    /// <summary>
    /// 功能按键4是否可用
    /// </summary>
    public bool IsEnabledFunction4
    {
      get { return isEnabledFunction4; }
      set
      {
        SetProperty(ref isEnabledFunction4, value);
      }
    }

    /// <summary>
    /// 功能按键5名称
    /// </summary>
    public string Function5Name { get; set; }

    /// <summary>
    /// 功能按键5显示的图标
    /// </summary>
    public string Function5NormalIcon { get; set; }

    /// <summary>
    /// 功能按键5高亮显示的图片
    /// </summary>
    public string Function5HighlightIcon { get; set; }

    /// <summary>
    /// 功能按键5不可用显示的图片
    /// </summary>
    public string Function5DisableIcon { get; set; }

    public bool IsVisibleFunction5
    {
      get
      {
        // Unlike buttons 1 to 4, button 5 counts as visible only when both its name and its normal
        // icon are non-blank. An icon without a name leaves it hidden.
        return !string.IsNullOrWhiteSpace(Function5Name) && !string.IsNullOrWhiteSpace(Function5NormalIcon);
      }
    }

    private bool isEnabledFunction5 = true;
    /// <summary>
    /// 功能按键5是否可用
    /// </summary>
    public bool IsEnabledFunction5
    {
      get { return isEnabledFunction5; }
      set
      {
        SetProperty(ref isEnabledFunction5, value);
      }
    }

    public int ButtonCount
    {
      get
      {
        // Returns the highest visible index, not how many buttons are visible. With only
        // Function4NormalIcon set, the result is 4 even though buttons 1 to 3 are hidden. With
        // nothing set, it still falls to 1.
        if (IsVisibleFunction5) return 5;
        if (IsVisibleFunction4) return 4;
        if (IsVisibleFunction3) return 3;
        if (IsVisibleFunction2) return 2;
        return 1;
      }
    }

    /// <summary>
    /// These stay null until Initialize assigns them.
    /// </summary>
    public DelegateCommand Function1Command { get; set; }

    public DelegateCommand Function2Command { get; set; }

    public DelegateCommand Function3Command { get; set; }

    public DelegateCommand Function4Command { get; set; }

    public DelegateCommand Function5Command { get; set; }

    public override void Initialize(Dictionary<string, object> param)
    {
      // The dictionary must hold an OperationPanelStyle under the key "Style". A missing key makes
      // the indexer throw KeyNotFoundException, and a value of another type turns into null
      // through as.
      OperationPanelStyle style = param["Style"] as OperationPanelStyle;
      // The style is copied in before the commands exist. The lambdas below do not use this local;
      // they read mPanelStyle, which RefreshPanelStyle has just set.
      RefreshPanelStyle(style);

      Function1Command = new DelegateCommand(() =>
      {
        // A style may leave an action unset, in which case tapping the button does nothing.
        if (mPanelStyle.Function1Action != null)
        {
          mPanelStyle.Function1Action();
        }
      });

      Function2Command = new DelegateCommand(() =>
      {
        if (mPanelStyle.Function2Action != null)
        {
          mPanelStyle.Function2Action();
        }
      });

      Function3Command = new DelegateCommand(() =>
      {
        if (mPanelStyle.Function3Action != null)
        {
          mPanelStyle.Function3Action();
        }
      });

      Function4Command = new DelegateCommand(() =>
      {
        if (mPanelStyle.Function4Action != null)
        {
          mPanelStyle.Function4Action();
        }
      });

      Function5Command = new DelegateCommand(() =>
      {
        if (mPanelStyle.Function5Action != null)
        {
          mPanelStyle.Function5Action();
        }
      });
    }

    /// <summary>
    /// Replaces the held style and copies every field into the view model. The enabled flags raise
    /// their own change notifications; a final notification with an empty name then tells the view
    /// to reread every property, including the names, icons, IsVisible and ButtonCount values.
    /// </summary>
    public override void RefreshPanelStyle(PanelStyleBase style)
    {
      mPanelStyle = style as OperationPanelStyle;

      Function1Name = mPanelStyle.Function1Name;
      Function1NormalIcon = mPanelStyle.Function1NormalIcon;
      Function1HighlightIcon = mPanelStyle.Function1HighlightIcon;
      // The style's DisabledIcon property feeds the view model's DisableIcon property; the two
      // names differ.
      Function1DisableIcon = mPanelStyle.Function1DisabledIcon;
      IsEnabledFunction1 = mPanelStyle.IsEnabledFunction1;

      Function2Name = mPanelStyle.Function2Name;
      Function2NormalIcon = mPanelStyle.Function2NormalIcon;
      Function2HighlightIcon = mPanelStyle.Function2HighlightIcon;
      Function2DisableIcon = mPanelStyle.Function2DisabledIcon;
      IsEnabledFunction2 = mPanelStyle.IsEnabledFunction2;

      Function3Name = mPanelStyle.Function3Name;
      Function3NormalIcon = mPanelStyle.Function3NormalIcon;
      Function3HighlightIcon = mPanelStyle.Function3HighlightIcon;
      Function3DisableIcon = mPanelStyle.Function3DisabledIcon;
      IsEnabledFunction3 = mPanelStyle.IsEnabledFunction3;

      Function4Name = mPanelStyle.Function4Name;
      Function4NormalIcon = mPanelStyle.Function4NormalIcon;
      Function4HighlightIcon = mPanelStyle.Function4HighlightIcon;
      Function4DisableIcon = mPanelStyle.Function4DisabledIcon;
      IsEnabledFunction4 = mPanelStyle.IsEnabledFunction4;

      Function5Name = mPanelStyle.Function5Name;
      Function5NormalIcon = mPanelStyle.Function5NormalIcon;
      Function5HighlightIcon = mPanelStyle.Function5HighlightIcon;
      Function5DisableIcon = mPanelStyle.Function5DisabledIcon;
      IsEnabledFunction5 = mPanelStyle.IsEnabledFunction5;

      OnPropertyChanged(string.Empty);
    }

    /// <summary>
    /// Releases the held style and the commands, whose lambdas reach the style's actions, before
    /// the base class finishes disposing.
    /// </summary>
    protected override void Disposing()
    {
      mPanelStyle = null;
      Function1Command = null;
      Function2Command = null;
      Function3Command = null;
      Function4Command = null;
      Function5Command = null;

      base.Disposing();
    }
  }
}
