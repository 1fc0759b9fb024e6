/*
 * Carries a list of file strings with two 64-bit totals, one for file size and one for folder
 * count, which start empty and zero. All three are plain settable properties, so callers fill and
 * update them directly, and FileList can be replaced, even with null.
 */
using System;
using System.Collections.Generic;

namespace ZalsaBex.AzureSystem
{
    /// <summary>
    /// Class chứa danh sách file
    /// </summary>
    public class FileListInfo
    {
        private List<string> m_FileList;
        private Int64 m_SumFileSize;
        private Int64 m_SumFolderCount;

        public FileListInfo()
        {
            FileList = new List<string>();
            SumFileSize = 0;
            SumFolderCount = 0;
        }

        public List<string> FileList
        {
            get { return m_FileList; }
            set { m_FileList = value; }
        }

        public Int64 SumFileSize
        {
            get { return m_SumFileSize; }
            set { m_SumFileSize = value; }
        }

        public Int64 SumFolderCount
        {
            get { return m_SumFolderCount; }
            set { m_SumFolderCount = value; }
        }
    }
}
