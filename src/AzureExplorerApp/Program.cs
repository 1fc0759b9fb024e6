/*
 * Starts the application as a single instance: a named mutex is tried without waiting, and a
 * second launch only shows a warning and returns. It then turns the running executable's product
 * version and a version string fetched from the version-check resource URL into integers and
 * compares them. When the remote value is larger, a dialog can send the user to the download URL
 * instead of opening the main form; in every other case the main form runs. The mutex is released
 * after that path ends.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using Microsoft.Win32;
using System.Reflection;
using System.Threading;
using ZalsaBex.MELLATRA10;

namespace AzureExplorerApp
{
    static class Program
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main()
        {
            //二重起動禁止
            Mutex mutex = new Mutex(false, "CloudExplorerForAzure");
            // WaitOne with a zero timeout returns at once, and false means another process already
            // owns the mutex name.
            if(!mutex.WaitOne(0,false))
            {
                MessageBox.Show("CloudExplorerは、二重起動できません。"
                                , "警告"
                                , MessageBoxButtons.OK
                                , MessageBoxIcon.Warning
                );
                return;
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            //バージョン比較
            FileVersionInfo myFileVersionInfo = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
            int thisVersion = NetVersion.ConvertNumeric(myFileVersionInfo.ProductVersion);
            // The request appends the executable's original filename and file version, joined by a
            // slash, to the check URL.
            string checkVersion = NetVersion.GetVersion(Properties.Resources.URL_VERSIONCHECK, myFileVersionInfo.OriginalFilename + "/" + myFileVersionInfo.FileVersion);
            int remoteVersion = NetVersion.ConvertNumeric(checkVersion);

            // A non-positive remote value skips the comparison, so the main form still opens when
            // the check yields nothing usable.
            if (remoteVersion > 0)
            {
                if (remoteVersion > thisVersion)
                {
                    frmNewVer newVerForm = new frmNewVer();
                    // Only an Abort result starts the download path and skips the main form; any
                    // other result continues into frmMain.
                    if (newVerForm.ShowDialog() == DialogResult.Abort)
                    {
                        string exeFullPath = MELLATRAIcon.GetExecuteFileFromExtension(".html");

                        Process.Start(exeFullPath,Properties.Resources.URL_DOWNLOAD);
                        Application.Exit();
                    }
                    else
                    {
                        Application.Run(new frmMain());
                    }
                }
                else
                {
                    Application.Run(new frmMain());
                }
            }
            else
            {
                Application.Run(new frmMain());
            }

            // Reached after the main form's message loop ends or after the download path, but not
            // after the early return for a second instance.
            mutex.ReleaseMutex();
        }
    }
}
