using System;
using System.Drawing;
using System.Windows.Forms;

namespace TorlaTor.BrowserModule
{
    /// <summary>
    /// Shows the progress of a CBatchCommand: the item, its order of the total and its percent, or
    /// the error that stopped the batch.
    /// </summary>
    public class ProgressForm : Form
    {
        private CBatchCommand _batchCommand;
        /// <summary>
        /// Set once the last item is done or the batch is canceled; closing the form before that
        /// cancels the batch.
        /// </summary>
        private bool _finished;

        public ProgressForm(CBatchCommand batchCommand)
        {
            InitializeComponent();

            _batchCommand = batchCommand;
            _batchCommand.OnBatchCommandProgress += OnBatchCommandProgress;
            Text = batchCommand.CommandType.ToString();
        }

        private void OnBatchCommandProgress(object sender, CBatchCommand.BatchCommandProgressEventArgs e)
        {
            uxLabelItem.Text = e.ActualItemName;
            uxLabelOrder.Text = string.Format("{0} of {1}", e.ActualItemOrder, e.TotalItemsCount);
            uxProgressBar.Value = Math.Max(0, Math.Min(100, e.ActualItemProgress));
            if (e.OperationResult == EOperationResult.Completed && e.ActualItemOrder == e.TotalItemsCount)
            {
                _finished = true;
            }

            if (e.OperationResult != EOperationResult.InProgress && e.OperationResult != EOperationResult.Completed)
            {
                uxLabelError.Text = (e.OperationResult == EOperationResult.Canceled)
                                        ? "Canceled."
                                        : LoginControl.Instance.StorageProvider.GetErrorMessage((int)e.OperationResult);
            }
        }

        private void uxButtonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The Cancel button and the title bar's close both cancel an unfinished batch; the batch
        /// closes the form itself when it is done.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (!_finished)
            {
                _finished = true;
                _batchCommand.Cancel();
            }
            base.OnFormClosing(e);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // CenterParent has no effect on a modeless form, so it is centered on its owner here.
            if (Owner != null)
            {
                Location = new Point(Owner.Left + (Owner.Width - Width) / 2, Owner.Top + (Owner.Height - Height) / 2);
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            _batchCommand.OnBatchCommandProgress -= OnBatchCommandProgress;
            base.OnFormClosed(e);
        }

        private void InitializeComponent()
        {
            this.uxLabelItem = new System.Windows.Forms.Label();
            this.uxLabelOrder = new System.Windows.Forms.Label();
            this.uxProgressBar = new System.Windows.Forms.ProgressBar();
            this.uxLabelError = new System.Windows.Forms.Label();
            this.uxButtonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // uxLabelItem
            // 
            this.uxLabelItem.AutoEllipsis = true;
            this.uxLabelItem.Location = new System.Drawing.Point(12, 12);
            this.uxLabelItem.Size = new System.Drawing.Size(290, 20);
            // 
            // uxLabelOrder
            // 
            this.uxLabelOrder.Location = new System.Drawing.Point(302, 12);
            this.uxLabelOrder.Size = new System.Drawing.Size(86, 20);
            this.uxLabelOrder.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // uxProgressBar
            // 
            this.uxProgressBar.Location = new System.Drawing.Point(12, 36);
            this.uxProgressBar.Size = new System.Drawing.Size(376, 18);
            // 
            // uxLabelError
            // 
            this.uxLabelError.ForeColor = System.Drawing.Color.FromArgb(177, 53, 45);
            this.uxLabelError.Location = new System.Drawing.Point(12, 60);
            this.uxLabelError.Size = new System.Drawing.Size(376, 34);
            // 
            // uxButtonCancel
            // 
            this.uxButtonCancel.Location = new System.Drawing.Point(313, 98);
            this.uxButtonCancel.Size = new System.Drawing.Size(75, 25);
            this.uxButtonCancel.Text = "Cancel";
            this.uxButtonCancel.Click += new System.EventHandler(this.uxButtonCancel_Click);
            // 
            // ProgressForm
            // 
            // With the control box hidden, Mono cuts the bottom of the client area off.
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ClientSize = new System.Drawing.Size(400, 135);
            this.Controls.Add(this.uxLabelItem);
            this.Controls.Add(this.uxLabelOrder);
            this.Controls.Add(this.uxProgressBar);
            this.Controls.Add(this.uxLabelError);
            this.Controls.Add(this.uxButtonCancel);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label uxLabelItem;
        private System.Windows.Forms.Label uxLabelOrder;
        private System.Windows.Forms.ProgressBar uxProgressBar;
        private System.Windows.Forms.Label uxLabelError;
        private System.Windows.Forms.Button uxButtonCancel;
    }
}
