/*
 * Maps the text names used by the file system to Japanese display texts. The texts are kept in one
 * static dictionary, which LoadString reads.
 */
using System.Collections.Generic;
using App.CloudStorage;

namespace ZalsaBex
{
    /// <summary>
    /// The texts of the file system by name. A name that it does not hold comes back unchanged.
    /// The messages of the event log are those of CloudTransferCodes for the same event.
    /// </summary>
    public static class StringLookup
    {
        /// <summary>
        /// Keys are compared ordinally and case-sensitively, so a name that differs only in case is
        /// not found. In the status texts, {0} is the remaining file count, {1} a size text and {2}
        /// the speed in KB per second, all filled by string.Format.
        /// </summary>
        private static readonly Dictionary<string, string> Texts = new Dictionary<string, string>
        {
            { "String_EmptyString", "" },
            { "String_Backslash", "\\" },
            { "String_Unknown", "不明なエラーが発生しました" },
            { "String_Exception", "ファイルシステムの例外：" },
            { "String_Log_Connection_Fail", "ストレージへの接続に失敗しました：" },
            { "String_Log_Exception_Reason", "例外が発生しました：" },
            { "String_Status_Upload", "アップロード中：残り {0} ファイル（{1}）、{2} KB/秒" },
            { "String_Status_Download", "ダウンロード中：残り {0} ファイル（{1}）、{2} KB/秒" },
            { "String_Progress_Uploading_Complete", "アップロードが完了しました" },
            { "String_Progress_Uploading_Cancel", "アップロードを中止しました" },
            { "String_Progress_Downloading_Complete", "ダウンロードが完了しました" },
            { "String_Progress_Downloading_Cancel", "ダウンロードを中止しました" },
            { "String_Log_File_Local_Not_Exist", CloudTransferCodes.FT_UPLOADFILE_NG_EXISTS },
            { "String_Log_File_Size_Limitation", CloudTransferCodes.FT_UPLOADFILE_NG_MAXSIZE },
            { "String_Log_File_Upload_Error", CloudTransferCodes.FT_UPLOADFILE_NG_BLOB },
            { "String_Log_File_Upload_DB_Error", CloudTransferCodes.FT_UPLOADFILE_NG_TABLE },
            { "String_Log_Folder_Local_Not_Exist", CloudTransferCodes.FT_UPLOADFOLDER_NG_EXISTS },
            { "String_Log_Folder_Cloud_Exist", CloudTransferCodes.FT_UPLOADFOLDER_NG_CLOUDDIR },
            { "String_Log_EET_Unnown", CloudTransferCodes.FT_UPLOADFILES_NG_EXISTS },
            { "String_Log_File_Cloud_Not_Exist", CloudTransferCodes.FT_DOWNLOADFILE_NG_BLOBEXISTS },
            { "String_Log_File_Cloud_Tablename", CloudTransferCodes.FT_DOWNLOADFILE_NG_TABLEEXISTS },
            { "String_Log_File_Download_Error", CloudTransferCodes.FT_DOWNLOADFILE_NG_TEMP },
            { "String_Log_Folder_Cloud_Not_Exist", CloudTransferCodes.FT_DOWNLOADFOLDER_NG_EXISTS },
        };

        /// <summary>
        /// A null name makes TryGetValue throw ArgumentNullException, so it is not returned
        /// unchanged.
        /// </summary>
        public static string LoadString(string name)
        {
            string text;
            return Texts.TryGetValue(name, out text) ? text : name;
        }
    }
}
