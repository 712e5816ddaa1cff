/*
 * Image folder path with a file name list that starts empty, never null.
 */
using System.Collections.Generic;

namespace DriveWizard.Component.Xml.Data
{
    public class ImageList
    {
        public string path;
        public List<string> fileList;

        public ImageList()
        {
            fileList = new List<string>();
        }
    }
}
