using System;
using System.ComponentModel;

namespace MivaFen.Inspector
{
    public partial class SolutionOptions
    {
        /// <summary>
        /// Shared output buffer reused by the single-array conversion, so results must be read
        /// before the next call.
        /// </summary>
        protected byte[] activeMessage;
        protected string lastPropStore;
        protected string childVariable;
        OptionsConverter messageCollection;
        protected string activeManager;
        protected PaneLoader addressAvailable;

        internal SolutionOptions(OptionsConverter lineAvailable)
        {
            messageCollection = lineAvailable;
            addressAvailable = (PaneLoader)PaneManagerContextEditor.SaveLine(1299153);
            // Each instance gets a name built from a new GUID, so two instances never share a
            // default name.
            activeManager = (IconConverterContextEditor.NavigateXmlFile(56208) + Guid.NewGuid().ToString(IconConverterContextEditor.NavigateXmlFile(35097)).ToUpper());
            lastPropStore = IconConverterContextEditor.NavigateXmlFile(56217);
            childVariable = IconConverterContextEditor.NavigateXmlFile(56222);

            activeMessage = new byte[PaneManagerContextEditor.SaveLine(1299157)];
        }

        internal string DetachVector
        {
            get { return lastPropStore; }
        }

        internal string BuildBitmap
        {
            get { return childVariable; }
        }

        internal OptionsConverter CloneMenuItem
        {
            get { return messageCollection; }
            set { messageCollection = value; }
        }

        public OptionsConverter DetachRegistry
        {
            get { return messageCollection; }
        }

        public virtual string SaveAspect
        {
            get { return activeManager; }
            set { activeManager = value; }
        }

        public PaneLoader ResolveNetwork
        {
            get { return addressAvailable; }
        }

        public virtual int SelectMenuItem
        {
            get { return PaneManagerContextEditor.SaveLine(1299033); }
        }

        internal virtual PaneLoader DisableAssistant
        {
            get { return (PaneLoader)PaneManagerContextEditor.SaveLine(1299037); }
        }

        #region Public methods

        /// <summary>
        /// Converts one sample into the shared buffer and copies three bytes out, so the returned
        /// object does not depend on the buffer afterwards.
        /// </summary>
        internal virtual PackageSerializer AddAssembly(double[] lineAvailable)
        {
            AddAssembly(lineAvailable, PaneManagerContextEditor.SaveLine(1299041), activeMessage, PaneManagerContextEditor.SaveLine(1299045));
            PackageSerializer serializer = new PackageSerializer(activeMessage[PaneManagerContextEditor.SaveLine(1299049)], activeMessage[PaneManagerContextEditor.SaveLine(1299053)], activeMessage[PaneManagerContextEditor.SaveLine(1299057)]);

            return serializer;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void AddAssembly(double[] lineAvailable, int managerInitialized, byte[] activeMessage, int lastPropStore)
        {
            // Forwards with a fixed last argument; subclasses override the five-argument overload.
            AddAssembly(lineAvailable, managerInitialized, activeMessage, lastPropStore, PaneManagerContextEditor.SaveLine(1299061));
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void AddAssembly(double[] lineAvailable, int managerInitialized, byte[] activeMessage, int lastPropStore, int childVariable)
        {
        }

        internal virtual void CopyMethod(double[] lineAvailable, int managerInitialized, double[] activeMessage, int lastPropStore)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OrderComponent()
        {
        }

        internal virtual MenuType DisposeGroup(double[] lineAvailable)
        {
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static SolutionOptions ViewVector(OptionsConverter lineAvailable)
        {
            return ViewVector(lineAvailable, PaneManagerContextEditor.SaveLine(1299065));
        }

        #endregion
    }
}
