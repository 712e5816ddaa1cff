/*
 * Fills the alarm sub-list shown for one document and inverter, then routes taps on its rows.
 * GetReferenceDocumentSubList loads the sub-list through DocumentModel and rebuilds
 * DocumentDetails as a sequence of rows whose DataType marks the row kind. Kind 0 is the causes
 * heading and kind 1 is each sub-list entry. When any entry has a note, kind 2 adds the attention
 * heading and kind 3 the note body. ItemTappedAction reacts only to DataType 1 rows, so tapping a
 * heading or the note does nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static DriveWizard.Application.ResourceDefine;
using DriveWizard.Extension;
using DriveWizard.Model.Basic;
using DriveWizard.Model.Document;
using DriveWizard.UI.Fragment.Document.Base;
using DriveWizard.Utils;
using Xamarin.Forms;

namespace DriveWizard.UI.Fragment.Document
{
    public class ArarmSubListIndexViewModel : ReferenceDocumentSubListIndexViewModelBase
    {
        protected override void GetReferenceDocumentSubList(DocumentListIndexData docListIndexData,
            InverterItem inverterItem)
        {
            using (DocumentModel model = new DocumentModel())
            {
                ReferenceDocumentData docData = model.GetReferenceDocumentSubList(docListIndexData.DocumentType,
                    inverterItem.SrgKey, docListIndexData.Option);

                // Clearing first makes each call replace the rows rather than append to rows from
                // an earlier load.
                DocumentDetails.Clear();

                DocumentSubListIndexData firstData = new DocumentSubListIndexData()
                {
                    DataType = 0,
                    Text = ResourceUtil.GetString(Strings.alarm_detail_causes)
                };

                DocumentDetails.Add(firstData);

                // Counts entries from 1 so that the last one gets no underline: with three
                // entries, i is 1, 2 and 3, and only the third has IsVisibleUnderLine false.
                int i = 1;

                foreach (var item in docData.ItemSubList)
                {
                    DocumentSubListIndexData data = new DocumentSubListIndexData()
                    {
                        DataType = 1,
                        DocumentType = docListIndexData.DocumentType,
                        Text = item.ListName,
                        HtmlText = item.ListName.MakeHtmlText(),
                        AlarmNote = item.AlarmNote,
                        IsVisibleUnderLine = i < docData.ItemSubList.Count,
                        Option = item.SrgKey,
                        StringOption = item.ParameterNo,
                        InverterManagerSrgKey = inverterItem.SrgKey,
                        DocVersionManagerSrgKey = docListIndexData.SubOption,
                        DocListManagerSrgKey = docListIndexData.Option,
                        DocSubListManagerSrgKey = item.SrgKey
                    };

                    DocumentDetails.Add(data);

                    i++;
                }

                // Only the first entry with a non-blank note feeds the attention section, so notes
                // on later entries are not shown here. An empty sub-list yields null here, which
                // leaves only the causes heading in DocumentDetails.
                var alarmItem = docData.ItemSubList.FirstOrDefault(x => !string.IsNullOrWhiteSpace(x.AlarmNote));

                if (alarmItem != null)
                {
                    DocumentSubListIndexData secondData = new DocumentSubListIndexData()
                    {
                        DataType = 2,
                        Text = ResourceUtil.GetString(Strings.alarm_detail_attention)
                    };

                    DocumentDetails.Add(secondData);

                    DocumentSubListIndexData thirdData = new DocumentSubListIndexData()
                    {
                        DataType = 3,
                        HtmlText = alarmItem.AlarmNote.MakeHtmlText(),
                        AlarmSource = new HtmlWebViewSource()
                        {
                            Html = alarmItem.AlarmNote.MakeHtmlText()
                        }
                    };

                    DocumentDetails.Add(thirdData);
                }
            }
        }

        protected override void ItemTappedAction(DocumentSubListIndexData data)
        {
            // Heading and note rows carry no document keys, so only DataType 1 rows are passed on.
            if (data.DataType != 1)
            {
                return;
            }

            using (DocumentModel model = new DocumentModel())
            {
                GoNext("G3204", new Dictionary<string, object>()
                {
                    {"SubTitle", DocListIndexData.Text},
                    {"DocumentSubListIndexData", data},
                    {"InverterItem", InverterItem}
                });
            }
        }
    }
}
