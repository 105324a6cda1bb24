namespace MivaFen.Inspector
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// The page view of a visual document (<see cref="DiskType"/>, whose <see cref="BuilderInfo"/> lists its views),
    /// written from its callers: the view settings the Inspector's form sets and its editing tools read (document,
    /// page index, zoom in percent, the appearances the tools draw with, colours) and the events the form handles.
    /// </summary>
    public class DiskScope : System.Windows.Forms.Control
    {
        public DiskType EnableProject { get; set; }

        public int CopyMenu { get; set; }

        public int CloneMemory { get; set; }

        public int ToggleEditor { get; set; }

        public int PrintView { get; set; }

        public bool SelectAddin { get; set; }

        public bool ChangeMemory { get; set; }

        public bool AttachReference { get; set; }

        public bool EditProcess { get; set; }

        public StubSettings IncreaseCommand { get; set; }

        public Point RemoveSelection { get; set; }

        public Color DisableServer { get; set; }

        public ActionScope FindServer { get; set; }

        public AddinList RegisterMenuItem { get; set; }

        public AddinList SaveMenu { get; set; }

        public AddinList ProcessImage { get; set; }

        public AddinList RemoveImage { get; set; }

        public AddinList ViewResource { get; set; }

        public AddinList ViewProject { get; set; }

        public AddinList ReplaceMenu { get; set; }

        public AddinList ChangeNetwork { get; set; }

        public AddinList ResolveDialog { get; set; }

        public AddinList FindProcess { get; set; }

        public AddinList CloseAssistant { get; set; }

        public AddinList HidePath { get; set; }

        public AddinList AllocateBookmark { get; set; }

        public AddinList RegisterMemory { get; set; }

        public AddinList JoinAction { get; set; }

        public AddinList AttachStream { get; set; }

        public AddinList FreeMenu { get; set; }

        public AddinList SelectTreeNode { get; set; }

        public AddinList LoadQueue { get; set; }

        public event EventHandler<DriveConverter> keywordsCollection;

        public event EventHandler<DriveHelper> captionInitialized;

        public event PaintEventHandler propStoreEnabled;

        public event EventHandler managerSet;
    }
}
