/*
 * Shows a small progress dialog while an IECAsyncWorker does its work on a BackgroundWorker
 * thread. On Load it hides Cancel if the work cannot be cancelled, takes the title from the work
 * and starts it. Progress reports set the bar, and completion shows any error message and closes
 * the form. Cancel asks for cancellation and closes at once, without waiting for the work to stop.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

namespace B_Core
{
    public class ProgressForm : Form
    {
        private IContainer components = null;
        private Button buttCancel;
        private ProgressBar progressBar1;
        private BackgroundWorker m_AsyncWorker;
        private IECAsyncWorker m_Work;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.buttCancel = new System.Windows.Forms.Button();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // buttCancel
            // 
            this.buttCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttCancel.Location = new System.Drawing.Point(431, 12);
            this.buttCancel.Name = "buttCancel";
            this.buttCancel.Size = new System.Drawing.Size(75, 23);
            this.buttCancel.TabIndex = 3;
            this.buttCancel.Text = "Cancel";
            this.buttCancel.UseVisualStyleBackColor = true;
            this.buttCancel.Click += new System.EventHandler(this.ClickCancel);
            // 
            // progressBar1
            // 
            this.progressBar1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBar1.Location = new System.Drawing.Point(12, 12);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(413, 23);
            this.progressBar1.TabIndex = 2;
            // 
            // ProgressForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(518, 45);
            this.ControlBox = false;
            this.Controls.Add(this.buttCancel);
            this.Controls.Add(this.progressBar1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProgressForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ProgressForm";
            this.Load += new System.EventHandler(this.OnLoad);
            this.ResumeLayout(false);

        }

        public ProgressForm(Object objWork)
        {
            // Required for Windows Form Designer support
            InitializeComponent();

            m_Work = null;
            // Any other object leaves m_Work null, and OnLoad then throws NullReferenceException
            // when it calls CanCancel.
            if (objWork != null && objWork is IECAsyncWorker)
            {
                m_Work = (IECAsyncWorker)objWork;
            }

            m_AsyncWorker = new BackgroundWorker();
            m_AsyncWorker.WorkerReportsProgress = true;
            m_AsyncWorker.WorkerSupportsCancellation = true;
            m_AsyncWorker.ProgressChanged += new ProgressChangedEventHandler(this.bwAsync_ProgressChanged);
            m_AsyncWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.bwAsync_RunWorkerCompleted);
            m_AsyncWorker.DoWork += new DoWorkEventHandler(this.bwAsync_DoWork);
        }

        /// <summary>
        /// A second call while the worker is busy asks it to cancel instead of starting it again.
        /// </summary>
        private void Run()
        {
            if (m_AsyncWorker.IsBusy)
            {
                m_AsyncWorker.CancelAsync();
            }
            else
            {
                m_AsyncWorker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Demo loop: 100 steps of 50 ms, about 5 seconds. Cancellation is checked after each
        /// report.
        /// </summary>
        private void bwAsync_DoWork_Test(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker bww = sender as BackgroundWorker;
            bww.ReportProgress(0);

            for (int i = 1; i <= 100; i++)
            {
                System.Threading.Thread.Sleep(50);
                bww.ReportProgress(i);

                if (bww.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }
            }

            bww.ReportProgress(100);
        }

        private void bwAsync_DoWork(object sender, DoWorkEventArgs e)
        {
            m_Work.bwAsync_DoWork(sender, e);
        }

        private void bwAsync_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                MessageBox.Show(e.Error.Message);
            }
            Close();
        }

        /// <summary>
        /// ProgressPercentage must stay within the bar's range, 0 to 100 by default; a value
        /// outside it makes the setter throw ArgumentOutOfRangeException.
        /// </summary>
        private void bwAsync_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            progressBar1.Value = e.ProgressPercentage;
        }

        private void OnLoad(object sender, EventArgs e)
        {
            if (m_Work.CanCancel() == false)
            {
                // Widens the bar into the space of the hidden button: 413 + 11 * 75 / 10 = 413 +
                // 82 = 495 pixels, using integer division.
                progressBar1.Size = new Size(progressBar1.Size.Width + 11*buttCancel.Size.Width/10, progressBar1.Size.Height);
                buttCancel.Enabled = false;
                buttCancel.Visible = false;
            }

            Text = m_Work.Get_Async_DoWork_Title();
            Run();
        }

        /// <summary>
        /// CancelAsync only sets CancellationPending; the work must check it and stop on its own.
        /// </summary>
        private void ClickCancel(object sender, EventArgs e)
        {
            if (m_AsyncWorker.IsBusy)
            {
                m_AsyncWorker.CancelAsync();
            }
            Close();
        }

    }
}
