/*
 * Edits storage account settings in a modal dialog. The caller fills the public underscore fields
 * before showing it; Load copies them into the controls, and a successful OK copies the edited
 * values back and sets DialogResult to OK. Each network action builds an https connection string
 * from the current account name and key text and creates a new AzureFileSystem for that one call:
 * listing containers when the combo drops down, checking the container name on OK, and deleting a
 * container on request. When _Connected is true, every input and OK are disabled, so the dialog
 * only displays the values.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ZalsaBex.AzureSystem;

namespace AzureExplorerApp
{
    public partial class frmSetting : Form
    {
        /// <summary>
        /// Dialog input and output: Load reads them, and only cmdOK_Click writes them after
        /// validation, so on Cancel they keep the caller's values.
        /// </summary>
        public string _AccountName;
        public string _AccountKey;
        public string _ContainerName;
        public uint _MaxSize;
        public bool _AutoConnect;
        /// <summary>
        /// Only read in Load, where it locks or unlocks the controls.
        /// </summary>
        public bool _Connected;

        public frmSetting()
        {
            InitializeComponent();
        }

        private void frmSetting_Load(object sender, EventArgs e)
        {
            editAccountName.Text = _AccountName;
            editAccountKey.Text = _AccountKey;
            comboContainerName.Text = _ContainerName;
            // _MaxSize must lie between 0 and 1,000,000,000, the range set in InitializeComponent,
            // because NumericUpDown rejects values outside its range.
            numMaxSize.Value = _MaxSize;
            chkAutoConnect.Checked = _AutoConnect;

            if (_Connected)
            {
                editAccountName.Enabled = false;
                editAccountKey.Enabled = false;
                comboContainerName.Enabled = false;
                cmdDeleteContainer.Enabled = false;
                numMaxSize.Enabled = false;
                chkAutoConnect.Enabled = false;
                cmdOK.Enabled = false;
            }
            else
            {
                editAccountName.Enabled = true;
                editAccountKey.Enabled = true;
                comboContainerName.Enabled = true;
                cmdDeleteContainer.Enabled = true;
                numMaxSize.Enabled = true;
                chkAutoConnect.Enabled = true;
                cmdOK.Enabled = true;
            }
        }

        private void comboContainerName_DropDown(object sender, EventArgs e)
        {
            String connString;

            // Uses the typed name and key rather than the saved fields, so the list reflects
            // unsaved edits.
            connString = "DefaultEndpointsProtocol=https;AccountName=" + editAccountName.Text + ";AccountKey=" + editAccountKey.Text;
            this.Cursor = Cursors.WaitCursor;
            // Cleared before the request, so after a failure the list stays empty.
            comboContainerName.Items.Clear();

            try
            {
                AzureFileSystem afs = new AzureFileSystem(connString);
                List<String> containers = afs.GetContainers();

                foreach (String s in containers)
                {
                    comboContainerName.Items.Add(s);
                }

                afs = null;
                return;
            }
            catch
            {
                // Any exception gets this one message; the finally block restores the cursor on
                // both return paths.
                MessageBox.Show("コンテナ名の取得に失敗しました。\r\nアカウント名およびアカウントキーまたはネットワーク接続を確認してください。","エラー",MessageBoxButtons.OK,MessageBoxIcon.Error);
                return;
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            String connString;

            // The empty checks run before any network call, and the first empty field stops with a
            // warning while the dialog stays open.
            if (editAccountName.Text == "")
            {
                MessageBox.Show("アカウント名を入力してください", "注意", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            if (editAccountKey.Text == "")
            {
                MessageBox.Show("アカウントキーを入力してください", "注意", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            if (comboContainerName.Text == "")
            {
                MessageBox.Show("コンテナ名を入力してください", "注意", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            connString = "DefaultEndpointsProtocol=https;AccountName=" + editAccountName.Text + ";AccountKey=" + editAccountKey.Text;
            this.Cursor = Cursors.WaitCursor;

            try
            {
                AzureFileSystem afs = new AzureFileSystem(connString);

                // A false result keeps the dialog open without saving; exceptions in this block
                // are not caught here, though finally still resets the cursor.
                if (afs.CheckContainerName(comboContainerName.Text, true) == false)
                {
                    afs = null;

                    MessageBox.Show("使用できないコンテナ名です\r\n\r\nコンテナ名の制限\r\n使用できる文字：英子文字、数字（先頭は数字不可）\r\n文字数：3～63"
                                  , "注意"
                                  , MessageBoxButtons.OK
                                  , MessageBoxIcon.Warning);
                    return;
                }

                afs = null;
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }

            _AccountName = editAccountName.Text;
            _AccountKey = editAccountKey.Text;
            _ContainerName = comboContainerName.Text;
            // The control's range, 0 to 1,000,000,000, fits in uint, so this cast cannot overflow.
            _MaxSize = (uint)numMaxSize.Value;
            _AutoConnect = chkAutoConnect.Checked;

            // Setting DialogResult closes the modal dialog, and this line is reached only when
            // every check passed.
            this.DialogResult = DialogResult.OK;
        }

        private void comboContainerName_TextUpdate(object sender, EventArgs e)
        {
            // Keeps the delete button in step with the typed text: empty text disables it.
            if (comboContainerName.Text.Length > 0)
            {
                cmdDeleteContainer.Enabled = true;
            }
            else
            {
                cmdDeleteContainer.Enabled = false;
            }
        }

        private void cmdDeleteContainer_Click(object sender, EventArgs e)
        {
            bool ret;
            String connString;

            if (MessageBox.Show("コンテナ（" + comboContainerName.Text + "）を削除します\r\nコンテナ内のデータは全て削除されます\r\nよろしいですか？"
                , "問い合わせ"
                , MessageBoxButtons.YesNo
                , MessageBoxIcon.Error) == System.Windows.Forms.DialogResult.Yes)
            {
                connString = "DefaultEndpointsProtocol=https;AccountName=" + editAccountName.Text + ";AccountKey=" + editAccountKey.Text;
 
                this.Cursor = Cursors.WaitCursor;

                try
                {
                    AzureFileSystem afs = new AzureFileSystem(connString);

                    // A false return and an exception produce the same error message.
                    ret = afs.DeleteContainer(comboContainerName.Text);
                    if (ret == false)
                    {
                        MessageBox.Show("コンテナの削除に失敗しました。\r\nアカウント名およびアカウントキーまたはネットワーク接続を確認してください。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    afs = null;
                }
                catch
                {
                    MessageBox.Show("コンテナの削除に失敗しました。\r\nアカウント名およびアカウントキーまたはネットワーク接続を確認してください。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    this.Cursor = Cursors.Default;
                }

                // Cleared whatever the outcome, including a failed delete.
                comboContainerName.Text = "";
            }
        }
    }
}
