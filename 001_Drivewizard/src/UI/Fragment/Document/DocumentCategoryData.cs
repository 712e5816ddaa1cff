/*
 * Holds one document category's type, image, identifier and display name, which are passed between
 * document pages.
 */
namespace DriveWizard.UI.Fragment.Document
{
    public class DocumentCategoryData
    {
        public int DocumentType { get; set; }
        public string Image { get; set; }
        public string CategoryId { get; set; }
        public string CategoryName { get; set; }
    }
}
