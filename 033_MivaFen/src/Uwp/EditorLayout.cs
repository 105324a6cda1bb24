namespace MivaFen.Uwp
{
    /// <summary>
    /// One form field: a name and either a single value or several values. It can also hold child
    /// fields through the nested list.
    /// </summary>
    class EditorLayout
    {
        private string captionPosition;
        private string syncObject;
        private string[] nextTimer;
        private MivaFen.Uwp.DeviceQueue wrapperCache;

        internal EditorLayout(string captionPosition, string syncObject, string[] nextTimer)
        {
            this.captionPosition = captionPosition;
            this.syncObject = syncObject;
            this.nextTimer = nextTimer;
        }

        internal string ChangeConfig
        {
            get { return this.captionPosition; }
            set { this.captionPosition = value; }
        }

        internal string ListAspect        {
            get { return this.syncObject; }
            set { this.syncObject = value; }
        }

        internal string[] ToggleControl
        {
            get { return this.nextTimer; }
            set { this.nextTimer = value; }
        }

        internal MivaFen.Uwp.DeviceQueue ConnectEditor
        {
            get { return this.wrapperCache; }
            set { this.wrapperCache = value; }
        }
    }
}
