/*
 * Sets up the check-select dialog for a two-way choice. After the base setup, it puts in a new
 * radio group with two localized options and shows only the first two check areas.
 */
using DriveWizard.UI.Control;
using DriveWizard.Utils;
using System.Collections.Generic;
using static DriveWizard.Application.ResourceDefine;

namespace DriveWizard.UI.Dialog
{
    /// <summary>
    /// GEMポップアップダイアログModelクラス
    /// </summary>
    public class GemCheckSelectDialogViewModel : CheckSelectDialogViewModel
    {
        public override void Initialize(Dictionary<string, object> param)
        {
            base.Initialize(param);
            // This runs after base.Initialize, so the new group and the visibility flags below
            // replace anything the base set.
            RadioButtonGroup = new RadioButtonGroup();
            Check1Visible = true;
            Check2Visible = true;
            Check3Visible = false;
            Check4Visible = false;
            RadioButtonGroup.Add(1, ResourceUtil.GetString(Strings.dialig_item_a_gem) + "        ", true);
            RadioButtonGroup.Add(2, ResourceUtil.GetString(Strings.dialig_item_zv_gem), false);
        }
    }
}
