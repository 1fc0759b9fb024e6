/*
 * Holds pairs of message format strings and short status numbers that report each outcome of a
 * transfer or maintenance operation. Each group uses 10 for success where one exists, higher
 * multiples of ten (plus 25 in the folder upload group) for specific failures, and 999 for an
 * exception. Numbers repeat across operations, so a status is read together with the operation
 * that produced it. The messages take their paths as {0} and {1} through string.Format.
 */
using System.Web.Security;
using ZalsaBex.AzureSystem;
using Microsoft.WindowsAzure;
using Microsoft.WindowsAzure.StorageClient;

namespace App.CloudStorage
{
    /// <summary>
    /// Being abstract, the class is never instantiated; its constants are read through the type
    /// name.
    /// </summary>
    abstract class CloudTransferCodes
    {
        // 処理状態番号のレンジを決める

        public const short FSN_START = 0;
        /// <summary>
        /// The range 0 to 32767 covers the full non-negative span of short, so every status number
        /// below fits inside it.
        /// </summary>
        public const short FSN_END = 32767;

        // UploadFile処理用

        public const string FT_UPLOADFILE_OK = "ローカルファイル（{0}）をクラウドフォルダ（{1}）にアップロードしました";
        /// <summary>
        /// Each failure message takes only the local file name as {0}; only the success message
        /// also takes the cloud folder as {1}.
        /// </summary>
        public const string FT_UPLOADFILE_NG_EXISTS = "ローカルファイル（{0}）のアップロードに失敗しました（ファイルが存在しません）";
        public const string FT_UPLOADFILE_NG_MAXSIZE = "ローカルファイル（{0}）のアップロードに失敗しました（ファイルサイズが大きい）";
        public const string FT_UPLOADFILE_NG_BLOB = "ローカルファイル（{0}）のアップロードに失敗しました（ブロブ操作が失敗）";
        public const string FT_UPLOADFILE_NG_TABLE = "ローカルファイル（{0}）のアップロードに失敗しました（テーブル操作が失敗）";
        public const string FT_UPLOADFILE_NG = "ローカルファイル（{0}）のアップロードに失敗しました（例外が発生）";

        /// <summary>
        /// Status 10 means success here, while the same number means a missing local path in the
        /// UploadFiles group.
        /// </summary>
        public const short FSN_UPLOADFILE_OK = 10;
        public const short FSN_UPLOADFILE_NG_EXISTS = 20;
        public const short FSN_UPLOADFILE_NG_MAXSIZE = 30;
        public const short FSN_UPLOADFILE_NG_BLOB = 40;
        public const short FSN_UPLOADFILE_NG_TABLE = 50;
        /// <summary>
        /// 999 marks the exception case and sits well apart from the specific failures, leaving
        /// room for new codes between them.
        /// </summary>
        public const short FSN_UPLOADFILE_NG = 999;

        // UploadFolder処理用

        public const string FT_UPLOADFOLDER_OK = "ローカルファイル（{0}）をクラウドフォルダ（{1}）にアップロードしました";
        /// <summary>
        /// The folder upload success text is the same as the single file one, so the status group,
        /// not the message, tells the two apart.
        /// </summary>
        public const string FT_UPLOADFOLDER_NG_EXISTS = "ローカルファイル（{0}）のアップロードに失敗しました（ファイルが存在しません）";
        public const string FT_UPLOADFOLDER_NG_CLOUDDIR = "ローカルファイル（{0}）のアップロードに失敗しました（クラウドディレクトリ作成失敗）";
        public const string FT_UPLOADFOLDER_NG_MAXSIZE = "ローカルファイル（{0}）のアップロードに失敗しました（ファイルサイズが大きい）";
        public const string FT_UPLOADFOLDER_NG_BLOB = "ローカルファイル（{0}）のアップロードに失敗しました（ブロブ操作が失敗）";
        public const string FT_UPLOADFOLDER_NG_TABLE = "ローカルファイル（{0}）のアップロードに失敗しました（テーブル操作が失敗）";
        public const string FT_UPLOADFOLDER_NG = "ローカルファイル（{0}）のアップロードに失敗しました（例外が発生）";

        public const short FSN_UPLOADFOLDER_OK = 10;
        public const short FSN_UPLOADFOLDER_NG_EXISTS = 20;
        /// <summary>
        /// 25 sits between the missing-file and size failures for the cloud directory creation
        /// step, which only folder uploads have.
        /// </summary>
        public const short FSN_UPLOADFOLDER_NG_CLOUDDIR = 25;
        public const short FSN_UPLOADFOLDER_NG_MAXSIZE = 30;
        public const short FSN_UPLOADFOLDER_NG_BLOB = 40;
        public const short FSN_UPLOADFOLDER_NG_TABLE = 50;
        public const short FSN_UPLOADFOLDER_NG = 999;

        // UploadFiles処理用

        public const string FT_UPLOADFILES_NG_EXISTS = "ローカルファイルまたはフォルダ（{0}）のアップロードに失敗しました（ローカルファイルまたはフォルダが存在しません）";
        /// <summary>
        /// Unlike most messages, this one has no placeholder, so it needs no format argument.
        /// </summary>
        public const string FT_UPLOADFILES_NG = "ローカルファイルまたはフォルダのアップロードに失敗しました（例外が発生）";

        /// <summary>
        /// This group has no success code; 10 is its first failure.
        /// </summary>
        public const short FSN_UPLOADFILES_NG_EXISTS = 10;
        public const short FSN_UPLOADFILES_NG = 999;

        // DownloadFile処理用

        public const string FT_DOWNLOADFILE_OK = "クラウドファイル（{0}）をローカルファイル（{1}）にダウンロードしました";
        public const string FT_DOWNLOADFILE_NG_BLOBEXISTS = "クラウドファイル（{0}）のダウンロードに失敗しました（ブロブ無し）";
        public const string FT_DOWNLOADFILE_NG_TABLEEXISTS = "クラウドファイル（{0}）のダウンロードに失敗しました（テーブル無し）";
        public const string FT_DOWNLOADFILE_NG_TEMP = "クラウドファイル（{0}）のダウンロードに失敗しました（一時ファイル）";
        public const string FT_DOWNLOADFILE_NG = "クラウドファイル（{0}）のダウンロードに失敗しました（例外が発生）";

        public const short FSN_DOWNLOADFILE_OK = 10;
        public const short FSN_DOWNLOADFILE_NG_BLOBEXISTS = 20;
        public const short FSN_DOWNLOADFILE_NG_TABLEEXISTS = 30;
        /// <summary>
        /// 40 reports a failure with the temporary file, and the message gives only the cloud path.
        /// </summary>
        public const short FSN_DOWNLOADFILE_NG_TEMP = 40;
        public const short FSN_DOWNLOADFILE_NG = 999;

        // DownloadFolder処理用

        public const string FT_DOWNLOADFOLDER_OK = "クラウドフォルダ（{0}）をローカルフォルダ（{1}）にダウンロードしました";
        public const string FT_DOWNLOADFOLDER_NG_EXISTS = "クラウドフォルダ（{0}）のダウンロードに失敗しました（フォルダが存在しません）";
        public const string FT_DOWNLOADFOLDER_NG_BLOB = "クラウドフォルダ（{0}）のダウンロードに失敗しました（ブロブ操作が失敗）";
        public const string FT_DOWNLOADFOLDER_NG = "クラウドフォルダ（{0}）のダウンロードに失敗しました（例外が発生）";

        public const short FSN_DOWNLOADFOLDER_OK = 10;
        public const short FSN_DOWNLOADFOLDER_NG_EXISTS = 20;
        public const short FSN_DOWNLOADFOLDER_NG_BLOB = 30;
        public const short FSN_DOWNLOADFOLDER_NG = 999;

        // DownloadFiles処理用

        public const string FT_DOWNLOADFILES_NG_EXISTS = "クラウドファイルまたはフォルダ（{0}）のダウンロードに失敗しました（クラウドファイルまたはフォルダが存在しません）";
        /// <summary>
        /// As with UploadFiles, the exception message carries no path.
        /// </summary>
        public const string FT_DOWNLOADFILES_NG = "クラウドファイルまたはフォルダのダウンロードに失敗しました（例外が発生）";

        public const short FSN_DOWNLOADFILES_NG_EXISTS = 10;
        public const short FSN_DOWNLOADFILES_NG = 999;

        // CreateDir処理用

        public const string FT_CREATEDIR_OK = "クラウドディレクトリ（{0}）を作成しました";
        public const string FT_CREATEDIR_NG_TABLE = "クラウドディレクトリ（{0}）の作成に失敗しました（テーブル操作が失敗）";
        public const string FT_CREATEDIR_NG = "クラウドディレクトリ（{0}）の作成に失敗しました（例外が発生）";

        public const short FSN_CREATEDIR_OK = 10;
        public const short FSN_CREATEDIR_NG_TABLE = 20;
        public const short FSN_CREATEDIR_NG = 999;

        // Delete処理用

        public const string FT_DELETE_OK = "クラウドファイル（{0}）を削除しました";
        public const string FT_DELETE_NG_TABLE = "クラウドファイル（{0}）の削除に失敗しました（テーブル操作が失敗）";
        public const string FT_DELETE_NG = "クラウドファイル（{0}）の削除に失敗しました（例外が発生）";

        public const short FSN_DELETE_OK = 10;
        public const short FSN_DELETE_NG_TABLE = 20;
        public const short FSN_DELETE_NG = 999;

        // DeleteDir処理用

        public const string FT_DELETEDIR_OK = "クラウドフォルダ（{0}）を削除しました";
        public const string FT_DELETEDIR_NG = "クラウドフォルダ（{0}）の削除に失敗しました（例外が発生）";

        /// <summary>
        /// DeleteDir reports only success or an exception, with no table failure code as Delete
        /// has.
        /// </summary>
        public const short FSN_DELETEDIR_OK = 10;
        public const short FSN_DELETEDIR_NG = 999;

        // DeleteAll処理用

        public const string FT_DELETEALL_OK = "クラウド上の全データを削除しました";
        public const string FT_DELETEALL_NG = "クラウド上の全データの削除に失敗しました（例外が発生）";

        public const short FSN_DELETEALL_OK = 10;
        public const short FSN_DELETEALL_NG = 999;

        // GetFileListInfo処理用

        public const string FT_GETFILELISTINFO_NG_EXISTS = "クラウドファイル（{0}）の情報取得に失敗しました（ファイルが存在しません）";

        /// <summary>
        /// GetFileListInfo defines only a missing-file failure, with no success or exception
        /// status.
        /// </summary>
        public const short FSN_GETFILELISTINFO_NG_EXISTS = 10;
    }
}
