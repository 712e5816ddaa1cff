/*
 * Carries the category list for one inverter as public fields; the list starts empty, so a result
 * with no categories still has zero items rather than null.
 */
using System.Collections.Generic;

namespace DriveWizard.Model.Document
{
    public class ReferenceDocumentCategoryData
    {
        public string inverterId;

        public List<ReferenceDocumentCategoryItem> categoryList = new List<ReferenceDocumentCategoryItem>();
    }

    public class ReferenceDocumentCategoryItem
    {
        public string categoryId;

        public string categoryName;
    }
}
