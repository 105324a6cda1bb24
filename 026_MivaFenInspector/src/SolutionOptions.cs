/*
 * Base for colour spaces. Each instance holds its underlying object, a generated name, two fixed
 * strings, a PaneLoader and a byte buffer. Converting one set of values takes this path:
 * AddAssembly(double[]) calls the four-argument overload, which calls the virtual five-argument
 * one that derived spaces override, and then wraps three bytes of the shared buffer in a
 * PackageSerializer. The conversion methods on this base class do nothing. ViewVector chooses the
 * derived type from an object's name.
 */
using System;
using System.ComponentModel;

namespace MivaFen.Inspector
{
    public partial class SolutionOptions
    {
        /// <summary>
        /// Output buffer shared by every call to AddAssembly(double[]), so each call overwrites the
        /// bytes from the previous one.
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
            // Each instance gets a distinct name: a prefix, then a new Guid formatted and
            // upper-cased. The SaveAspect setter can replace it, and StubSite overrides that
            // property's getter.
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

        /// <summary>
        /// The setter replaces the underlying object that derived spaces, for example through
        /// DeviceInfo.ShowConnection, read their parameters from.
        /// </summary>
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

        /// <summary>
        /// Component count. Derived spaces override it, and MenuType.FreeView sizes its buffer with
        /// it.
        /// </summary>
        public virtual int SelectMenuItem
        {
            get { return PaneManagerContextEditor.SaveLine(1299033); }
        }

        internal virtual PaneLoader DisableAssistant
        {
            get { return (PaneLoader)PaneManagerContextEditor.SaveLine(1299037); }
        }

        #region Public methods

        internal virtual PackageSerializer AddAssembly(double[] lineAvailable)
        {
            // Conversion happens only through the virtual five-argument overload. On this base
            // class that overload is empty, so the buffer keeps its earlier contents, which are
            // zeros for a new instance.
            AddAssembly(lineAvailable, PaneManagerContextEditor.SaveLine(1299041), activeMessage, PaneManagerContextEditor.SaveLine(1299045));
            // Reads three bytes from the buffer after the conversion has written them.
            PackageSerializer serializer = new PackageSerializer(activeMessage[PaneManagerContextEditor.SaveLine(1299049)], activeMessage[PaneManagerContextEditor.SaveLine(1299053)], activeMessage[PaneManagerContextEditor.SaveLine(1299057)]);

            return serializer;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void AddAssembly(double[] lineAvailable, int managerInitialized, byte[] activeMessage, int lastPropStore)
        {
            // Supplies the fifth argument from SaveLine and passes the rest through unchanged.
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

        /// <summary>
        /// Returns null here; DeviceInfo and StubSite override it to build their value objects.
        /// </summary>
        internal virtual MenuType DisposeGroup(double[] lineAvailable)
        {
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static SolutionOptions ViewVector(OptionsConverter lineAvailable)
        {
            // Supplies the second argument with a value from SaveLine.
            return ViewVector(lineAvailable, PaneManagerContextEditor.SaveLine(1299065));
        }

        /// <summary>
        /// Makes the colour space an object describes. A name gives a device space (or a pattern
        /// space without a pattern); an array is chosen by its first name, and the space reads the
        /// rest of the array itself. An array of another family gives a plain SolutionOptions,
        /// anything else null. Each family is known by the name its own constructor writes.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static SolutionOptions ViewVector(OptionsConverter lineAvailable, int managerInitialized)
        {
            SolutionList array = lineAvailable as SolutionList;
            // An empty array yields no name, so the DriveLoader check below returns null for it.
            OptionsConverter name = array != null ? (array.OpenQueue > 0 ? array[0] : null) : lineAvailable;

            if (!(name is DriveLoader))
            {
                return null;
            }

            if (SelectionLoader.categoryPosition.Equals(name))
            {
                return new PartitionLayout();
            }
            if (SelectionLoader.queryID.Equals(name))
            {
                return new StubSite();
            }
            if (SelectionLoader.childFont.Equals(name))
            {
                return new DialogDictionary();
            }
            if (SelectionLoader.versionHeader.Equals(name))
            {
                // This family is accepted as a bare name or as an array, so the check comes before
                // the array-only families. A bare name builds the space from a null MenuItemTree.
                return array != null ? new EditorProvider(array) : new EditorProvider((MenuItemTree)null);
            }
            // Every family checked below reads its parameters from the array, so a bare name that
            // reaches this point gives null.
            if (array == null)
            {
                return null;
            }
            if (SelectionLoader.nodeMap.Equals(name))
            {
                return new ControlAttribute(array);
            }
            if (new DriveLoader(InspectConstants.ObertIndices).Equals(name))
            {
                return new EditorManager(array);
            }
            if (SelectionLoader.cancelLength.Equals(name))
            {
                return new DeviceInfo(array);
            }
            if (SelectionLoader.propStoreHeader.Equals(name))
            {
                return new MethodStack(array);
            }
            if (SelectionLoader.rootValues.Equals(name))
            {
                // This family and the next one also receive managerInitialized, which the other
                // constructors are not given.
                return new ResourceCollection(array, managerInitialized);
            }
            if (new DriveLoader(IconConverterContextEditor.NavigateXmlFile(28702)).Equals(name))
            {
                return new PackageResolver(array, managerInitialized);
            }

            // An array with an unrecognised first name still gets a base SolutionOptions wrapping
            // it, whose conversion methods do nothing.
            return new SolutionOptions(array);
        }

        #endregion
    }
}
