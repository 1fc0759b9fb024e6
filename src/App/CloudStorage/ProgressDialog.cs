/*
 * Runs a caller-supplied DoWork handler on a BackgroundWorker behind a progress dialog, and
 * reports the outcome through DialogResult, Result and Error. The constructor wires the handler
 * and events and parks the form far off-screen. Shown starts the worker with the stored argument
 * and disables the form. A progress report that arrives once maxWaitingSecond have passed centres
 * and enables the form; a task that ends sooner, or reports nothing after that, is never seen.
 * Completion picks Abort, Cancel or OK and closes the form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace App.CloudStorage
{
    internal class ProgressDialog : Form
    {

        //Form overrides dispose to clean up the component list.
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        //Required by the Windows Form Designer
        private System.ComponentModel.IContainer components;

        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.lblMessage = new System.Windows.Forms.Label();
            this.prgTiendo = new System.Windows.Forms.ProgressBar();
            this.btnStop = new System.Windows.Forms.Button();
            this.mytask = new System.ComponentModel.BackgroundWorker();
            this.SuspendLayout();
            // 
            // lblMessage
            // 
            this.lblMessage.Location = new System.Drawing.Point(12, 9);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(379, 27);
            this.lblMessage.TabIndex = 0;
            this.lblMessage.Text = "Message";
            this.lblMessage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // prgTiendo
            // 
            this.prgTiendo.Location = new System.Drawing.Point(14, 39);
            this.prgTiendo.MarqueeAnimationSpeed = 10;
            this.prgTiendo.Name = "prgTiendo";
            this.prgTiendo.Size = new System.Drawing.Size(377, 23);
            this.prgTiendo.TabIndex = 1;
            // 
            // btnStop
            // 
            this.btnStop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnStop.Location = new System.Drawing.Point(316, 99);
            this.btnStop.Name = "btnStop";
            this.btnStop.Size = new System.Drawing.Size(75, 23);
            this.btnStop.TabIndex = 2;
            this.btnStop.Text = "Cancel";
            this.btnStop.UseVisualStyleBackColor = true;
            // 
            // ProgressDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(403, 134);
            this.ControlBox = false;
            this.Controls.Add(this.btnStop);
            this.Controls.Add(this.prgTiendo);
            this.Controls.Add(this.lblMessage);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "WaitingForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "WaitingForm";
            this.Load += new System.EventHandler(WaitingForm_Load);
            this.ResumeLayout(false);

        }
        private System.Windows.Forms.Label lblMessage;
        private System.Windows.Forms.ProgressBar prgTiendo;
        private System.Windows.Forms.Button btnStop;
        private System.ComponentModel.BackgroundWorker mytask;
        /// <summary>
        /// maxWaitingSecond is compared with whole elapsed seconds on each progress report; 0 makes
        /// the first report reveal the form.
        /// </summary>
        public ProgressDialog(string text,
        DoWorkEventHandler task, object argument, int maxWaitingSecond)
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();

            // Add any initialization after the InitializeComponent() call.
            this.Text = text;
            m_Argument = argument;
            m_MaxWaitingSecond = maxWaitingSecond;

            // ReportProgress and CancelAsync throw unless these are on; the handler must still
            // watch CancellationPending and set e.Cancel to end as cancelled.
            mytask.WorkerReportsProgress = true;
            mytask.WorkerSupportsCancellation = true;
            // int.MinValue places the form far off-screen so it stays hidden until the timeout;
            // WaitingForm_Load sets the same value again.
            this.Left = int.MinValue;
            this.Shown += WaitingForm_Shown;
            btnStop.Click += btnStop_Click;
            // The handler runs off the UI thread, receives m_Argument as e.Argument, and whatever
            // it puts in e.Result becomes Result on success.
            mytask.DoWork += task;
            mytask.ProgressChanged += mytask_ProgressChanged;
            mytask.RunWorkerCompleted += mytask_RunWorkerCompleted;
        }
        /// <summary>
        /// Result của FormWaiting
        /// </summary>
        private object m_Result;
        public object Result
        {
            get { return m_Result; }
        }

        /// <summary>
        /// Trả về lỗi nếu có
        /// </summary>
        private System.Exception m_Error;
        public System.Exception Error
        {
            get { return m_Error; }
        }
        /// <summary>
        /// Thread đang chạy
        /// </summary>
        public System.ComponentModel.BackgroundWorker BackgroundWorker
        {
            // Lets the task reach the same worker to call ReportProgress and read
            // CancellationPending.
            get { return mytask; }
        }

        #region Phần các xự kiện xảy ra với Form
        private void WaitingForm_Load(System.Object sender, System.EventArgs e)
        {
            this.Left = int.MinValue;
        }

        /// <summary>
        /// Biến argument để khi chạy thread
        /// </summary>
        private object m_Argument;
        /// <summary>
        /// Thời điểm chạy của thread, dùng để tính thời gian timeout
        /// </summary>
        private DateTime m_StartTime;
        /// <summary>
        /// Thời gian xử lý, tính là giây
        /// </summary>
        private int m_MaxWaitingSecond;
        /// <summary>
        /// Chạy thread yến 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <remarks></remarks>
        private void WaitingForm_Shown(System.Object sender, System.EventArgs e)
        {
            // Start of the timeout clock; the form stays disabled while off-screen, and
            // mytask_ProgressChanged uses that state to know it has not yet been revealed.
            m_StartTime = System.DateTime.Now;
            this.Enabled = false;
            mytask.RunWorkerAsync(m_Argument);
        }
        #endregion

        #region Phần các thủ tục xử lý của thread


        /// <summary>
        /// Dừng thread
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <remarks></remarks>
        private void btnStop_Click(object sender, System.EventArgs e)
        {
            // Disabled after one click because CancelAsync only raises CancellationPending; the
            // worker decides when to stop.
            btnStop.Enabled = false;
            mytask.CancelAsync();
        }
        /// <summary>
        /// Cập nhật tiến độ thread
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <remarks>0->100;message;results</remarks>
        private void mytask_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            // Clamps the reported percentage into the bar's range; for example, 150 is shown as
            // Maximum and -5 as Minimum.
            if (e.ProgressPercentage <= prgTiendo.Minimum)
            {
                prgTiendo.Value = prgTiendo.Minimum;
            }
            else if (e.ProgressPercentage >= prgTiendo.Maximum)
            {
                prgTiendo.Value = prgTiendo.Maximum;
            }
            else
            {
                prgTiendo.Value = e.ProgressPercentage;
            }
            // UserState must be a non-null string of the form "message" or "message;more". Any
            // second field disables Stop, so "Finishing;x" shows "Finishing" and blocks further
            // cancellation.
            string[] sMsg = (((string)(e.UserState))).Split(';');
            lblMessage.Text = sMsg[0];
            if (sMsg.Length >= 2)
            {
                btnStop.Enabled = false;
            }
            // Elapsed time is truncated: 4.9 seconds counts as 4, so with a limit of 5 the form
            // stays hidden.
            TimeSpan timeDiff = DateTime.Now.Subtract(m_StartTime);
            int second = (int)timeDiff.TotalSeconds;
            if (second >= m_MaxWaitingSecond)
            {
                // The form is disabled only while it is still hidden, so centring happens at most
                // once.
                if (this.Enabled == false)
                {
                    int ScreenX = Screen.GetBounds(this).Width;
                    int FormX = this.Width;
                    this.Left = ((ScreenX - FormX) / 2);
                    this.Top = ((Screen.GetBounds(this).Height - this.Height) / 2);
                    this.Enabled = true;
                }
            }
            // Repaints at once so the new value and text show even while the UI thread is busy
            // handling reports.
            this.Refresh();
        }

        /// <summary>
        /// Hoàn thành Thread
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <remarks></remarks>
        private void mytask_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // An error takes priority over cancellation; it is shown, kept in Error, and the
            // dialog ends with Abort.
            if (e.Error != null)
            {
                MessageBox.Show(this, "Lỗi " + e.Error.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                m_Error = e.Error;
                this.DialogResult = DialogResult.Abort;
            }
            else if (e.Cancelled == true)
            {
                this.DialogResult = DialogResult.Cancel;
            }
            else
            {
                // e.Result is read only on this branch because it throws when Error is set or the
                // run was cancelled.
                m_Result = e.Result;
                this.DialogResult = DialogResult.OK;
            }
            this.Close();
        }
        #endregion
    }
}
