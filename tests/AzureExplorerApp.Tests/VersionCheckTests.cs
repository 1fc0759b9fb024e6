/*
 * Checks the parts of the start-up version check. The product version of the program and the
 * version text read from URL_VERSIONCHECK are both turned into numbers by
 * NetVersion.ConvertNumeric and compared. The private VersionServer listens on that URL's host and
 * answers one request with a small XML document that carries the given version. It is closed when
 * its using block ends. The second test also checks that the download button of the new-version
 * form closes it with Abort. It then looks up the program registered for a file extension through
 * keys that it writes to HKEY_CLASSES_ROOT and removes afterwards.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Text;
using System.Windows.Forms;
using AzureExplorerApp.Properties;
using Microsoft.Win32;
using Xunit;
using ZalsaBex.MELLATRA10;

namespace AzureExplorerApp.Tests
{
    /// <summary>The version check of Program.Main against a document served here.</summary>
    public class VersionCheckTests
    {
        private static int ThisVersion()
        {
            FileVersionInfo info = FileVersionInfo.GetVersionInfo(typeof(frmMain).Assembly.Location);
            // The product version of the assembly that contains frmMain, as a number.
            return NetVersion.ConvertNumeric(info.ProductVersion);
        }

        private static int RemoteVersion()
        {
            // Fetches the version text from the check address and converts it.
            return NetVersion.ConvertNumeric(NetVersion.GetVersion(Resources.URL_VERSIONCHECK, "AzureExplorerApp.exe/1.0.0.0"));
        }

        [Fact]
        public void SameVersionIsNotNewer_AndAMissingDocumentFailsTheCheck()
        {
            Assert.Equal(1000000, ThisVersion());
            using (new VersionServer("1.0.0.0"))
            {
                Assert.Equal(ThisVersion(), RemoteVersion());
            }
            // Nothing answers now: the check gives a value of 0 or less and the main window starts.
            Assert.True(RemoteVersion() <= 0);
            // A version with three parts instead of four gives -1.
            Assert.Equal(-1, NetVersion.ConvertNumeric("1.0.0"));
        }

        [Fact]
        public void NewerVersion_DownloadButtonAbortsAndTheRegisteredProgramIsFound()
        {
            using (new VersionServer("1.0.0.1"))
            {
                Assert.True(RemoteVersion() > ThisVersion());
            }

            using (frmNewVer form = new frmNewVer())
            {
                form.Show();
                ((Button)form.Controls.Find("cmdDownload", true)[0]).PerformClick();
                Assert.Equal(DialogResult.Abort, form.DialogResult);
            }

            // The extension's ProgID, then its shell\open\command in Mono's registry.
            try
            {
                // CreateSubKey opens the key if it already exists, so a key left over from an
                // earlier run does not fail the test.
                using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(".aetest"))
                {
                    key.SetValue("", "AzureExplorerTest.Page");
                }
                using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(@"AzureExplorerTest.Page\shell\open\command"))
                {
                    // The path is quoted because it contains a space, and %1 is an argument; the
                    // expected result is the bare path.
                    key.SetValue("", "\"/usr/bin/test browser\" \"%1\"");
                }
                Assert.Equal("/usr/bin/test browser", MELLATRAIcon.GetExecuteFileFromExtension(".aetest"));
                // An extension with no keys gives an empty string, not an exception.
                Assert.Equal("", MELLATRAIcon.GetExecuteFileFromExtension(".aetest-none"));
            }
            finally
            {
                // With false, no exception is thrown when a key is absent, so cleanup also works
                // if the setup stopped partway.
                Registry.ClassesRoot.DeleteSubKeyTree(".aetest", false);
                Registry.ClassesRoot.DeleteSubKeyTree("AzureExplorerTest.Page", false);
            }
        }

        /// <summary>Answers one request for the version document at URL_VERSIONCHECK's address.</summary>
        private sealed class VersionServer : IDisposable
        {
            private readonly HttpListener listener = new HttpListener();

            public VersionServer(string version)
            {
                // Only the scheme, host and port are kept, so any path on that host reaches this
                // listener; HttpListener prefixes must end in '/'.
                listener.Prefixes.Add(new Uri(Resources.URL_VERSIONCHECK).GetLeftPart(UriPartial.Authority) + "/");
                listener.Start();
                // BeginGetContext is called once, so only the first request is answered; the XML
                // text travels to Answer as AsyncState.
                listener.BeginGetContext(Answer, "<?xml version=\"1.0\"?><application version=\"" + version + "\" />");
            }

            private void Answer(IAsyncResult result)
            {
                try
                {
                    // When Dispose closes the listener, the pending callback can still run and
                    // EndGetContext then throws; the two catches below ignore that.
                    HttpListenerContext context = listener.EndGetContext(result);
                    byte[] body = Encoding.UTF8.GetBytes((string)result.AsyncState);
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
                catch (ObjectDisposedException)
                {
                }
                catch (HttpListenerException)
                {
                }
            }

            public void Dispose()
            {
                listener.Close();
            }
        }
    }
}
