using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace MivoNia
{
    /// <summary>
    /// 进度条窗口：由工作线程更新，调用者在UI线程上以ShowDialog显示
    /// </summary>
    public class ProgressBarForm : Form
    {
        private readonly object m_lock = new object();
        // A CloseBar that arrives before the queued ShowDialog has shown the window closes it as
        // soon as it appears.
        private bool m_closePending = false;

        public ProgressBarForm()
        {
            InitializeComponent();
        }

        public void SetOprationInfo(string str)
        {
            Run(() => label_OperationInfo.Text = str);
        }

        /// <summary>
        /// A bar that reaches its total closes itself: several jobs end at full progress without
        /// calling CloseBar. Progress 0 starts a job.
        /// </summary>
        public void SetProgress(int total, int current)
        {
            bool finished = current >= total;
            if (current == 0)
                lock (m_lock)
                    m_closePending = false;
            Run(() =>
            {
                total = Math.Max(total, 1);
                current = Math.Min(Math.Max(current, 0), total);
                progressBar_Opration.Style = ProgressBarStyle.Continuous;
                progressBar_Opration.Maximum = total;
                progressBar_Opration.Value = current;
                label_persent.Text = ((long)current * 100 / total).ToString() + "%";
            });
            if (finished)
                CloseBar();
        }

        /// <summary>
        /// 无法计算进度的操作：滚动显示
        /// </summary>
        public void SetAllProgress()
        {
            lock (m_lock)
                m_closePending = false;
            Run(() =>
            {
                progressBar_Opration.Style = ProgressBarStyle.Marquee;
                label_persent.Text = string.Empty;
            });
        }

        /// <summary>
        /// Calls from other threads are queued with BeginInvoke and do not wait.
        /// </summary>
        private void Run(MethodInvoker action)
        {
            if (InvokeRequired)
            {
                try
                {
                    BeginInvoke(action);
                }
                catch { }
            }
            else
            {
                action();
            }
        }

        /// <summary>
        /// The dialog is shown by a queued call that may come after the job has ended, even after
        /// the next job's start: until a job starts again, a dialog that comes up closes at once.
        /// </summary>
        public void CloseBar()
        {
            lock (m_lock)
            {
                m_closePending = true;
                if (!IsHandleCreated || !Visible)
                    return;
            }
            Run(Close);
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            lock (m_lock)
            {
                if (Visible && m_closePending)
                    BeginInvoke(new MethodInvoker(Close));
            }
        }

        #region 窗体布局
        private Label label_OperationInfo;
        private ProgressBar progressBar_Opration;
        private Label label_persent;

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ProgressBarForm));
            this.label_OperationInfo = new Label();
            this.progressBar_Opration = new ProgressBar();
            this.label_persent = new Label();
            this.SuspendLayout();
            resources.ApplyResources(this.label_OperationInfo, "label_OperationInfo");
            this.label_OperationInfo.Name = "label_OperationInfo";
            resources.ApplyResources(this.progressBar_Opration, "progressBar_Opration");
            this.progressBar_Opration.Name = "progressBar_Opration";
            resources.ApplyResources(this.label_persent, "label_persent");
            this.label_persent.Name = "label_persent";
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.label_OperationInfo);
            this.Controls.Add(this.progressBar_Opration);
            this.Controls.Add(this.label_persent);
            this.ControlBox = false;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.ShowInTaskbar = false;
            this.Name = "ProgressBarForm";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
