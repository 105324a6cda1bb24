/*
 * Defines the base type for serializable values: each subclass sets a kind tag in its constructor,
 * overrides FormatTeltanex to write itself to a DeviceStream, and may override copying and
 * matching. MemoryManager wraps another value, gives it an address and writes it once per pass
 * between the startstream and endstream markers. AssistantConverter writes a stream object whose
 * body comes from managerHandle, then stores the body length in a Component it created under
 * SelectionLoader.activeAddress. PartitionSet holds a name that cannot be null or empty.
 */
namespace MivaFen.Inspector
{
    using System;
    using System.Text;
    using System.Globalization;
    using System.IO;

    /// <summary>
    /// Object class
    /// </summary>
    public abstract class OptionsConverter
    {
        #region Fields (1)

        /// <summary>
        /// Backing field for DisableToolbar; starts false and changes only through that property.
        /// </summary>
        private bool captionCache;
        /// <summary>
        /// Kind tag read through ShowServer. CommandSite's walks switch on it, so a subclass that
        /// leaves it unset keeps the enum's default value.
        /// </summary>
        internal ProcessDesigner lastUrl;

        #endregion Fields

        #region events (1)

        /// <summary>
        /// Raised by EditStream after a value changes, for example by the AddMethod setters of
        /// Component and DriveLoader.
        /// </summary>
        public event EventHandler<EventArgs> childContainer;

        #endregion events

        #region Constructors (1)

        /// <summary>
        /// Create Object.
        /// </summary>
        public OptionsConverter()
        {
            captionCache = false;
        }

        #endregion Constructors

        #region Properties (2)

        /// <summary>
        /// Marker bytes written around stream bodies and after a body's data. Each length field is
        /// cached so Write calls can pass the byte count directly.
        /// </summary>
        internal static byte[] firstPath = Encoding.UTF8.GetBytes("startstream");

        internal static int lineHeader = firstPath.Length;

        internal static byte[] reasonPosition = Encoding.UTF8.GetBytes("endstream");

        internal static int nameCount = reasonPosition.Length;

        internal static byte[] currentCategory = Encoding.UTF8.GetBytes("startxref");

        internal static int currentSyncObject = currentCategory.Length;

        internal static byte[] pathCount = Encoding.UTF8.GetBytes("%%EOF");

        internal static int windowSet = pathCount.Length;

        internal bool DisableToolbar
        {
            get
            {
                return captionCache;
            }
            set
            {
                captionCache = value;
            }
        }

        /// <summary>
        /// Gets serializible type of the object
        /// </summary>
        public ProcessDesigner ShowServer
        {
            get
            {
                return lastUrl;
            }
        }

        #endregion Properties

        #region methods

        internal void EditStream()
        {
            // The null-conditional call lets EditStream run with no subscribers.
            childContainer?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Format data 
        /// </summary>
        internal virtual void FormatTeltanex(DeviceStream lineAvailable, long managerInitialized)
        {
        }

        internal virtual void LoadCommand()
        {
        }

        internal virtual OptionsConverter IncreaseDockingPane()
        {
            // The base copy returns the same instance; Component and DriveLoader override it to
            // build a new object holding the same value.
            return this;
        }

        protected internal virtual bool CheckAddin(OptionsConverter lineAvailable)
        {
            // By default no two objects match; subclasses override this with a type check and a
            // value comparison.
            return false;
        }

        #endregion methods
    }

    internal class MemoryManager : OptionsConverter, StubSerializer
    {
        /// <summary>
        /// The wrapped value written between the markers, exposed read-only through
        /// RebuildConnection.
        /// </summary>
        private OptionsConverter keywordsLength;
        private long addressAvailable;
        private long lockMap;
        /// <summary>
        /// Pass number at which NavigateAssembly or SaveDevice last assigned an address.
        /// </summary>
        private int logHeader;
        /// <summary>
        /// Pass number of the last write; FormatTeltanex skips any second write in the same pass.
        /// </summary>
        private int sessionEnabled;
        /// <summary>
        /// Pass number seen by the last ResolveImage call.
        /// </summary>
        private int childAddress;

        internal MemoryManager(OptionsConverter lineAvailable)
        {
            lastUrl = ProcessDesigner.activeMessage;
            keywordsLength = lineAvailable;
        }

        internal OptionsConverter RebuildConnection
        {
            get
            {
                return keywordsLength;
            }
        }

        /// <summary>
        /// The interface reads the address but ignores writes; the address changes only through
        /// SaveComponent or the address-assigning methods.
        /// </summary>
        long StubSerializer.ClearResource
        {
            get
            {
                return SaveComponent;
            }
            set
            {
            }
        }

        internal long SaveComponent
        {
            get
            {
                return addressAvailable;
            }
            set
            {
                addressAvailable = value;
            }
        }

        internal long CleanAssistant
        {
            get
            {
                return lockMap;
            }
            set
            {
                lockMap = value;
            }
        }

        /// <summary>
        /// Gives the object an address once per pass. When the stream's pass number differs from
        /// the stored one, the incoming offset becomes the address and the returned offset moves on
        /// by 10. For example, at offset 100 in a new pass the address becomes 100 and 110 is
        /// returned, while a second call in that pass returns its input unchanged. Because the
        /// field starts at 0, a pass numbered 0 never assigns.
        /// </summary>
        internal long NavigateAssembly(DeviceStream lineAvailable, long managerInitialized)
        {
            if (lineAvailable.RemoveProcess != logHeader)
            {
                logHeader = lineAvailable.RemoveProcess;
                addressAvailable = managerInitialized;
                managerInitialized += 10;//4+2+1+1+2
            }
            return managerInitialized;
        }

        /// <summary>
        /// Returns true when the stream's pass number equals the one from the previous call, then
        /// stores the new one. The first call on pass 0 returns true because the field starts at 0.
        /// A non-DeviceStream argument makes the cast null and the property read throws.
        /// </summary>
        public bool ResolveImage(object lineAvailable)
        {
            DeviceStream lstream = lineAvailable as DeviceStream;
            bool same = childAddress == lstream.RemoveProcess;
            childAddress = lstream.RemoveProcess;
            return same;
        }

        long StubSerializer.SelectIcon(object lineAvailable, long managerInitialized)
        {
            return NavigateAssembly(lineAvailable as DeviceStream, managerInitialized);
        }

        long StubSerializer.SaveDevice(object lineAvailable, long managerInitialized)
        {
            // Unlike NavigateAssembly, this assigns the address on every call, whatever the pass
            // number.
            logHeader = (lineAvailable as DeviceStream).RemoveProcess;
            addressAvailable = managerInitialized;
            return managerInitialized = managerInitialized + 10;//4+2+1+1+2
        }

        internal override void FormatTeltanex(DeviceStream lineAvailable, long managerInitialized)
        {
            if (lineAvailable.RemoveProcess != sessionEnabled)
            {
                sessionEnabled = lineAvailable.RemoveProcess;
                // Records, keyed by this object's address, the stream position where its text
                // begins, before anything is written.
                lineAvailable.EditSymbol[addressAvailable] = lineAvailable.DisposeMethod.Position;
                var stream = lineAvailable.DisposeMethod;
                var tempVar1 = new long[1];
                tempVar1[0] = addressAvailable;
                BookmarkLoader.RebuildAddin(stream, tempVar1);
                lineAvailable.DisposeMethod.Write(firstPath, 0, lineHeader);
                // The wrapped value receives this object's address as its second argument.
                RebuildConnection.FormatTeltanex(lineAvailable, addressAvailable);
                lineAvailable.DisposeMethod.Write(reasonPosition, 0, nameCount);
            }
        }

        void StubSerializer.ExtractStub(object lineAvailable, long managerInitialized)
        {
            FormatTeltanex(lineAvailable as DeviceStream, managerInitialized);
        }

        void StubSerializer.AttachCommand(object lineAvailable, long managerInitialized)
        {
            FormatTeltanex(lineAvailable as DeviceStream, managerInitialized);
        }
    }

    /// <summary>
    /// Stream object whose data is copied from generatorSet by managerHandle. When
    /// releaseDataStream is true, the source stream is disposed once it has been written.
    /// </summary>
    internal class AssistantConverter : WindowType
    {
        internal GroupSite managerHandle;
        protected Stream generatorSet;
        private bool nextVariable;
        internal AssistantConverter(Stream dataStream, bool releaseDataStream)
        {
            generatorSet = dataStream;
            nextVariable = releaseDataStream;
            Component len = new Component();
            MemoryManager oi = new MemoryManager(len);
            // The length is known only after the body is written, so it lives in a separate
            // Component wrapped in a MemoryManager and is filled in after SortRegistry has run.
            this[SelectionLoader.activeAddress] = oi;
        }

        internal bool AttachSelection
        {
            get
            {
                return nextVariable;
            }
            set
            {
                nextVariable = value;
            }
        }

        public override string ToString()
        {
            CultureInfo infoProvider = CultureInfo.InvariantCulture;
            string format = "{0}:{1}:{2}";
            object[] params1 = new object[3];
            params1[0] = SaveComponent;
            params1[1] = CleanAssistant;
            params1[2] = base.ToString();
            return String.Format(infoProvider, format, params1);
        }

        internal override void FormatTeltanex(DeviceStream lineAvailable, long managerInitialized)
        {
            // Writes only when the pass number differs from sessionEnabled, which
            // AttachCommand itself sets.
            if ((FreeActivator || lineAvailable.ReduceDialog == false) && lineAvailable.RemoveProcess != sessionEnabled)
            {
                AttachCommand(lineAvailable, managerInitialized);
            }
        }

        public override void AttachCommand(object lineAvailable, long managerInitialized)
        {
            // A non-DeviceStream argument yields null here, and the next line throws.
            var stream = lineAvailable as DeviceStream;
            // Marks this pass as written before anything is output, so any later FormatTeltanex
            // call in the same pass skips this object.
            sessionEnabled = stream.RemoveProcess;
            stream.EditSymbol[SaveComponent] = stream.DisposeMethod.Position;
            var stream_0 = stream.DisposeMethod;
            var tempVar1 = new long[1];
            tempVar1[0] = SaveComponent;
            BookmarkLoader.RebuildAddin(stream_0, tempVar1);
            stream.DisposeMethod.Write(firstPath, 0, lineHeader);
            // SortRegistry is called with this object's address, between the startstream marker
            // and the startxref marker.
            SortRegistry(stream, SaveComponent);
            stream.DisposeMethod.Write(currentCategory, 0, currentSyncObject);
            // Start and end bracket only what managerHandle writes; for start 500 and end 1700 the
            // stored length is 1200. Without a handler both positions are equal and the length is
            // 0.
            long start = stream.DisposeMethod.Position;
            if (managerHandle != null)
            {
                managerHandle.Invoke(generatorSet, stream, SaveComponent);
            }
            long end = stream.DisposeMethod.Position;
            // %%EOF follows the body and is written before endstream.
            stream.DisposeMethod.Write(pathCount, 0, windowSet);
            stream.DisposeMethod.Write(reasonPosition, 0, nameCount);
            MemoryManager off = this[SelectionLoader.activeAddress] as MemoryManager;
            Component len = off.RebuildConnection as Component;
            // Setting AddMethod also raises the Component's change event.
            len.AddMethod = end - start;
            if (nextVariable)
            {
                // Disposes the source only when ownership was handed over at construction;
                // otherwise the caller keeps it open.
                generatorSet.Dispose();
            }
        }
    }

    internal class PartitionSet : OptionsConverter
    {
        private string lastPropStore;

        internal PartitionSet()
        {
            // Uses the same addressAvailable kind as DriveLoader, so a switch on ShowServer cannot
            // tell the two apart.
            lastUrl = ProcessDesigner.addressAvailable;
        }

        internal PartitionSet(string name) : this()
        {
            AddMethod = name;
        }

        internal string AddMethod
        {
            get
            {
                return lastPropStore;
            }
            set
            {
                // Empty strings are rejected too, with ArgumentNullException rather than
                // ArgumentException.
                if (value == null || value.Length == 0)
                {
                    throw new ArgumentNullException("Value cannot be null or empty.");
                }
                lastPropStore = value;
            }
        }

        public override string ToString()
        {
            return lastPropStore;
        }

        internal override void FormatTeltanex(DeviceStream lineAvailable, long managerInitialized)
        {
            // The name is written as it is, without the AttachDrive conversion that DriveLoader
            // applies.
            BookmarkLoader.NavigateXmlFile(lineAvailable.DisposeMethod, ToString());
        }

        protected internal override bool CheckAddin(OptionsConverter lineAvailable)
        {
            PartitionSet name = lineAvailable as PartitionSet;
            if (name == null)
            {
                return false;
            }
            return name.AddMethod == AddMethod;
        }
    }
}
