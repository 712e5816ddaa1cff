/*
 * Holds a path and a list of image file names. AddFile appends to the current list, and
 * setFileList replaces that list by reference.
 */
using System.Collections.Generic;

namespace DriveWizard.Component.Database
{
    class DbCloud2LocalImage
    {
        private List<string> mFileList = new List<string>();

        private string mPath;

        public void setPath(string path)
        {
            mPath = path;
        }

        public string getPath()
        {
            return mPath;
        }

        public void AddFile(string fileName)
        {
            mFileList.Add(fileName);
        }

        public void setFileList(List<string> list)
        {
            mFileList = list;
        }

        public List<string> getFileList()
        {
            // Returns the live list, so changes made by callers show up here.
            return mFileList;
        }


    }
}
