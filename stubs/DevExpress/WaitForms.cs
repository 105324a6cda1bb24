// Stand-in for the DevExpress WinForms wait forms (DevExpress.XtraSplashScreen, DevExpress.XtraWaitForm): a
// manager that shows a wait form over its parent form while work runs, and the wait form with its animated
// progress panel, as far as the Inspector (part 026) uses them, built on Windows Forms.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;

namespace DevExpress.XtraWaitForm
{
    /// <summary>A marquee progress bar with a caption and a description under it.</summary>
    public class ProgressPanel : Panel
    {
        readonly ProgressBar bar = new ProgressBar { Style = ProgressBarStyle.Marquee, Dock = DockStyle.Left, Width = 48 };
        readonly Label caption = new Label { Dock = DockStyle.Top, AutoSize = false, Height = 20 };
        readonly Label description = new Label { Dock = DockStyle.Fill };

        public ProgressPanel()
        {
            Controls.Add(description);
            Controls.Add(caption);
            Controls.Add(bar);
        }

        public string Caption { get { return caption.Text; } set { caption.Text = value; } }
        public string Description { get { return description.Text; } set { description.Text = value; } }
        public bool AutoHeight { get; set; }
        public int ImageHorzOffset { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public AppearanceObject AppearanceCaption { get; } = new AppearanceObject();
        public AppearanceObject AppearanceDescription { get; } = new AppearanceObject();

        protected override void OnHandleCreated(EventArgs e)
        {
            Appearance.ApplyTo(this);
            AppearanceCaption.ApplyTo(caption);
            AppearanceDescription.ApplyTo(description);
            base.OnHandleCreated(e);
        }
    }

    public class WaitForm : XtraForm
    {
        public WaitForm()
        {
            FormBorderStyle = FormBorderStyle.FixedSingle;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
        }

        public virtual void SetCaption(string caption) { Text = caption; }

        public virtual void SetDescription(string description) { }

        public virtual void ProcessCommand(Enum cmd, object arg) { }
    }
}

namespace DevExpress.XtraSplashScreen
{
    /// <summary>Shows a wait form of the given type over the parent form until CloseWaitForm.</summary>
    public class SplashScreenManager : Component
    {
        readonly Form parentForm;
        readonly Type waitFormType;
        Form waitForm;

        public SplashScreenManager(Form parentForm, Type waitFormType, bool useFadeIn, bool useFadeOut)
        {
            this.parentForm = parentForm;
            this.waitFormType = waitFormType;
        }

        /// <summary>Milliseconds the wait form stays after CloseWaitForm.</summary>
        public int ClosingDelay { get; set; }

        public void ShowWaitForm()
        {
            if (waitForm != null) return;
            waitForm = (Form)Activator.CreateInstance(waitFormType);
            waitForm.StartPosition = FormStartPosition.Manual;
            var bounds = parentForm.Bounds;
            waitForm.Location = new Point(bounds.X + (bounds.Width - waitForm.Width) / 2, bounds.Y + (bounds.Height - waitForm.Height) / 2);
            waitForm.Show(parentForm);
            waitForm.Update();
        }

        public void SetWaitFormDescription(string description)
        {
            (waitForm as XtraWaitForm.WaitForm)?.SetDescription(description);
            waitForm?.Update();
        }

        public void CloseWaitForm()
        {
            var closing = waitForm;
            waitForm = null;
            if (closing == null) return;
            if (ClosingDelay <= 0) { closing.Close(); return; }
            var timer = new Timer { Interval = ClosingDelay };
            timer.Tick += (s, e) => { timer.Dispose(); closing.Close(); };
            timer.Start();
        }
    }
}
