/*
 * Holds a selection object, a mirrored collection, operand writers and two stream-read records.
 * SelectionInfo keeps most of its state in the inherited IncreaseResource table: WindowInfo arrays
 * stored under TextFileConverter keys, which its properties read through ExtractImage and write
 * slot by slot. AspectType is a Collection whose inserts, sets, removals and clears are copied
 * into an owning WindowInfo, or tracked in a string-keyed dictionary. The DriveSettings subclasses
 * each write their numeric fields to a stream through SelectionHelper and then call the base
 * ListPackage, so operands always come before the base output. Vector and PartitionManager are
 * filled by static SortStub readers that pull fields from the stream in a fixed order.
 */
namespace MivaFen.Inspector
{
using MivaFen.Graphics.Operators;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;

    /// <summary>
    /// Properties here rarely use fields: page and scale values live in the reasonInstance
    /// WindowInfo, the clamped array lives under nameCollection, and both flags share the
    /// firstValues entry, so two properties backed by one key change together.
    /// </summary>
    public class SelectionInfo : IconStack
    {
        /// <summary>
        /// Backs ClearFile; its DisconnectConnection value is copied into the table under
        /// childReason so the FormSet constructor can rebuild it.
        /// </summary>
        private ProjectQueue icon;
        /// <summary>
        /// Backs UnregisterComponent; its UpdateView is copied into the PluginHelper's
        /// DisableAction.
        /// </summary>
        private DeploymentResolver row;
        /// <summary>
        /// Backs DisconnectConnection; its UpdateView is copied into the PluginHelper's
        /// RegisterResource.
        /// </summary>
        private DeploymentResolver group;

        /// <summary>
        /// The order of steps matters: ClearFile must hold a PluginHelper before
        /// UnregisterComponent and DisconnectConnection are assigned, because both setters cast
        /// ClearFile to PluginHelper and throw ArgumentException if the cast fails.
        /// </summary>
        public SelectionInfo()
        {
            this.IncreaseResource[TextFileConverter.variableHeader] = new StoreStack(ConfigSetDomainLoader.DetachDirectory(1383452));

            // A zero-filled array of looked-up length with one slot preset; it becomes the
            // PluginHelper's PrintActivity.
            double[] decode = new double[ConfigSetDomainLoader.ReplaceFile(1383460)];
            decode[ConfigSetDomainLoader.ReplaceFile(1383464)] = ConfigSetDomainLoader.DetachDirectory(1383468);
            var plugDoc = new PluginHelper
            {
                PrintActivity = decode,
                UnregisterComponent = ConfigSetDomainLoader.DetachDirectory(1383476)
            };
            this.ClearFile = plugDoc;
            this.UnregisterComponent = new StreamSite((byte)ConfigSetDomainLoader.ReplaceFile(1383484), (byte)ConfigSetDomainLoader.ReplaceFile(1383488), (byte)ConfigSetDomainLoader.ReplaceFile(1383492));
            this.DisconnectConnection = new StreamSite((byte)ConfigSetDomainLoader.ReplaceFile(1383496), (byte)ConfigSetDomainLoader.ReplaceFile(1383500), (byte)ConfigSetDomainLoader.ReplaceFile(1383504));

            // Creates the zero-filled array that LoadDialog, BuildImage, ReduceReference and
            // QuoteFile read and write; their setters do not create it and rely on this entry.
            this.IncreaseResource[TextFileConverter.reasonInstance] = new WindowInfo(new double[ConfigSetDomainLoader.ReplaceFile(1383508)]);
        }

        /// <summary>
        /// The base constructor loads the table first, so the childReason lookup below sees the
        /// stored entries.
        /// </summary>
        internal SelectionInfo(FormSet input)
            : base(input)
        {
            // Only a FormSet entry is turned back into a ProjectQueue; any other entry leaves icon
            // null.
            if (input[TextFileConverter.childReason] is FormSet)
            {
                this.icon = ProjectQueue.LoadDialog(input[TextFileConverter.childReason] as FormSet);
            }

            // When EnableToolbar is set, row and group are resolved only if icon was loaded. They
            // come from DisableAction and RegisterResource, the same members the two
            // DeploymentResolver setters write, so the values round-trip through the table.
            if (this.EnableToolbar == null ? ConfigSetDomainLoader.ReplaceFile(1383512) != 0 : this.icon != null)
            {
                PluginHelper state = this.icon as PluginHelper;
                if (state != null)
                {
                    this.row = this.EnableToolbar.UncheckServer(state.DisableAction);
                    this.group = this.EnableToolbar.UncheckServer(state.RegisterResource);
                }
            }
        }

        public ProjectQueue ClearFile
        {
            get
            {
                return this.icon;
            }

            // Null is rejected before anything changes. After a successful assignment the
            // childReason entry always reflects the new object.
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(TextFileTokenDomainLoader.CloneDialog(94267), TextFileTokenDomainLoader.CloneDialog(94284));
                }

                this.icon = value;
                this.IncreaseResource[TextFileConverter.childReason] = this.icon.DisconnectConnection;
            }
        }

        public PageOptions LoadDialog
        {
            get
            {
                // Stays null when the table has no WindowInfo under reasonInstance, so callers
                // must expect a null result.
                PageOptions header = null;
                WindowInfo width = this.IncreaseResource[TextFileConverter.reasonInstance] as WindowInfo;
                if (width != null)
                {
                    Double[] key = width.ExtractImage();
                    // The two coordinates come from two fixed slots of the array; the setter below
                    // writes the same two slots, ReplaceFile first and UnregisterDirectory second.
                    header = new PageOptions(key[ConfigSetDomainLoader.ReplaceFile(1383168)], key[ConfigSetDomainLoader.ReplaceFile(1383172)]);
                }

                return header;
            }

            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(TextFileTokenDomainLoader.CloneDialog(95162));
                }

                // The entry is assumed to exist; the default constructor creates it.
                WindowInfo row = this.IncreaseResource[TextFileConverter.reasonInstance] as WindowInfo;
                row[ConfigSetDomainLoader.ReplaceFile(1383176)] = new StoreStack(value.ReplaceFile);
                row[ConfigSetDomainLoader.ReplaceFile(1383180)] = new StoreStack(value.UnregisterDirectory);
            }
        }

        public double BuildImage
        {
            get
            {
                // This looked-up value is returned only when the reasonInstance entry is missing.
                Double multipler = ConfigSetDomainLoader.DetachDirectory(1383184);
                WindowInfo width = this.IncreaseResource[TextFileConverter.reasonInstance] as WindowInfo;
                if (width != null)
                {
                    Double[] key = width.ExtractImage();
                    multipler = key[ConfigSetDomainLoader.ReplaceFile(1383192)];
                }

                return multipler;
            }

            set
            {
                // Values under the looked-up lower bound are swapped for a fixed substitute before
                // storing, so out-of-range input is not rejected but silently replaced.
                if (value < ConfigSetDomainLoader.DetachDirectory(1383196))
                {
                    value = ConfigSetDomainLoader.DetachDirectory(1383204);
                }

                WindowInfo width = this.IncreaseResource[TextFileConverter.reasonInstance] as WindowInfo;
                width[ConfigSetDomainLoader.ReplaceFile(1383212)] = new StoreStack(value);
            }
        }

        /// <summary>
        /// Same pattern as LoadDialog, but on a different pair of slots in the same array, so the
        /// two PageOptions values do not overlap.
        /// </summary>
        public PageOptions ReduceReference
        {
            get
            {
                PageOptions base64String = null;
                WindowInfo windowInfo = this.IncreaseResource[TextFileConverter.reasonInstance] as WindowInfo;
                if (windowInfo != null)
                {
                    Double[] bitmap = windowInfo.ExtractImage();
                    base64String = new PageOptions(bitmap[ConfigSetDomainLoader.ReplaceFile(1383216)], bitmap[ConfigSetDomainLoader.ReplaceFile(1383220)]);
                }

                return base64String;
            }

            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(TextFileTokenDomainLoader.CloneDialog(95229));
                }

                WindowInfo windowInfo = this.IncreaseResource[TextFileConverter.reasonInstance] as WindowInfo;
                windowInfo[ConfigSetDomainLoader.ReplaceFile(1383224)] = new StoreStack(value.ReplaceFile);
                windowInfo[ConfigSetDomainLoader.ReplaceFile(1383228)] = new StoreStack(value.UnregisterDirectory);
            }
        }

        public double QuoteFile
        {
            get
            {
                // Default returned only when the reasonInstance entry is absent.
                Double pos = ConfigSetDomainLoader.DetachDirectory(1383232);
                WindowInfo windowInfo = this.IncreaseResource[TextFileConverter.reasonInstance] as WindowInfo;
                if (windowInfo != null)
                {
                    Double[] bitmap = windowInfo.ExtractImage();
                    pos = bitmap[ConfigSetDomainLoader.ReplaceFile(1383240)];
                }

                return pos;
            }

            set
            {
                // Same clamp-by-substitute rule as BuildImage, applied to a different slot.
                if (value < ConfigSetDomainLoader.DetachDirectory(1383244))
                {
                    value = ConfigSetDomainLoader.DetachDirectory(1383252);
                }

                WindowInfo windowInfo = this.IncreaseResource[TextFileConverter.reasonInstance] as WindowInfo;
                windowInfo[ConfigSetDomainLoader.ReplaceFile(1383260)] = new StoreStack(value);
            }
        }

        /// <summary>
        /// Kept as its own WindowInfo under nameCollection, apart from the reasonInstance array.
        /// </summary>
        public double[] RegisterResource
        {
            get
            {
                Double[] width = null;
                WindowInfo height = this.IncreaseResource[TextFileConverter.nameCollection] as WindowInfo;
                if (height != null)
                {
                    // Null is returned when the entry is absent, including after the setter was
                    // given null.
                    width = height.ExtractImage();
                }

                return width;
            }

            set
            {
                if (value != null)
                {
                    // The length check throws ArgumentOutOfRangeException before any slot is
                    // touched, so an array of the wrong size changes nothing.
                    if ((value.Length == ConfigSetDomainLoader.ReplaceFile(1383264) ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile(1383268))
                    {
                        throw new ArgumentOutOfRangeException(TextFileTokenDomainLoader.CloneDialog(94435), TextFileTokenDomainLoader.CloneDialog(94448));
                    }

                    // Each of the four checks compares one slot with a bound and overwrites a slot
                    // with a substitute when it is too low or too high. The writes go into the
                    // caller's own array before it is wrapped.
                    if (value[ConfigSetDomainLoader.ReplaceFile(1383272)] < ConfigSetDomainLoader.DetachDirectory(1383276))
                    {
                        value[ConfigSetDomainLoader.ReplaceFile(1383284)] = ConfigSetDomainLoader.DetachDirectory(1383288);
                    }

                    if (value[ConfigSetDomainLoader.ReplaceFile(1383296)] > ConfigSetDomainLoader.DetachDirectory(1383300))
                    {
                        value[ConfigSetDomainLoader.ReplaceFile(1383308)] = ConfigSetDomainLoader.DetachDirectory(1383312);
                    }

                    if (value[ConfigSetDomainLoader.ReplaceFile(1383320)] < ConfigSetDomainLoader.DetachDirectory(1383324))
                    {
                        value[ConfigSetDomainLoader.ReplaceFile(1383332)] = ConfigSetDomainLoader.DetachDirectory(1383336);
                    }

                    if (value[ConfigSetDomainLoader.ReplaceFile(1383344)] > ConfigSetDomainLoader.DetachDirectory(1383348))
                    {
                        value[ConfigSetDomainLoader.ReplaceFile(1383356)] = ConfigSetDomainLoader.DetachDirectory(1383360);
                    }

                    this.IncreaseResource[TextFileConverter.nameCollection] = new WindowInfo(value);
                }
                else
                {
                    // Passing null removes the stored array, which makes the getter return null.
                    this.IncreaseResource[TextFileConverter.nameCollection] = null;
                }
            }
        }

        public DeploymentResolver UnregisterComponent
        {
            get
            {
                return this.row;
            }

            set
            {
                // Null is rejected before any state changes.
                if (value == null)
                {
                    throw new ArgumentNullException(TextFileTokenDomainLoader.CloneDialog(94517), TextFileTokenDomainLoader.CloneDialog(94538));
                }

                // The field and EnableToolbar are updated before the PluginHelper check, so if
                // that check throws they keep the new value while DisableAction keeps the old one.
                this.row = value;
                this.EnableToolbar = this.row.FormatMethod;

                PluginHelper state = this.ClearFile as PluginHelper;
                if (state == null)
                {
                    throw new ArgumentException(TextFileTokenDomainLoader.CloneDialog(94591));
                }

                state.DisableAction = this.row.UpdateView;
            }
        }

        /// <summary>
        /// Mirrors UnregisterComponent but writes RegisterResource, with the same order of updates
        /// before the PluginHelper check.
        /// </summary>
        public DeploymentResolver DisconnectConnection
        {
            get
            {
                return this.group;
            }

            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(TextFileTokenDomainLoader.CloneDialog(94769), TextFileTokenDomainLoader.CloneDialog(94786));
                }

                this.group = value;
                this.EnableToolbar = this.group.FormatMethod;

                PluginHelper state = this.ClearFile as PluginHelper;
                if (state == null)
                {
                    throw new ArgumentException(TextFileTokenDomainLoader.CloneDialog(94835));
                }

                state.RegisterResource = this.group.UpdateView;
            }
        }

        public bool ToggleNetwork
        {
            get
            {
                // Starts from a looked-up default, which is returned unless the firstValues entry
                // is present, passes the FormatEditor count test and holds a StreamTable in this
                // slot.
                bool resetProperty = ConfigSetDomainLoader.ReplaceFile(1383368) != 0;
                WindowInfo windowInfo = this.IncreaseResource[TextFileConverter.firstValues] as WindowInfo;
                if (windowInfo == null ? ConfigSetDomainLoader.ReplaceFile(1383380) != 0 : (windowInfo.FormatEditor < ConfigSetDomainLoader.ReplaceFile(1383372) ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile(1383376))
                {
                    StreamTable streamOptions = windowInfo[ConfigSetDomainLoader.ReplaceFile(1383384)] as StreamTable;
                    if (streamOptions != null)
                    {
                        resetProperty = streamOptions.ReduceImage;
                    }
                }

                return resetProperty;
            }

            set
            {
                // The firstValues entry is created on first use with two StreamTable entries.
                // PrintActivity uses the same entry, so whichever setter runs first creates it for
                // both.
                WindowInfo windowInfo = this.IncreaseResource[TextFileConverter.firstValues] as WindowInfo;
                if (windowInfo == null)
                {
                    windowInfo = new WindowInfo();
                    windowInfo.ConnectDirectory(new StreamTable(ConfigSetDomainLoader.ReplaceFile(1383388) != 0));
                    windowInfo.ConnectDirectory(new StreamTable(ConfigSetDomainLoader.ReplaceFile(1383392) != 0));
                    this.IncreaseResource[TextFileConverter.firstValues] = windowInfo;
                }

                // Appends one more StreamTable when the entry count equals the looked-up value, so
                // that the slot written below exists.
                if (windowInfo.FormatEditor == ConfigSetDomainLoader.ReplaceFile(1383396))
                {
                    windowInfo.ConnectDirectory(new StreamTable(ConfigSetDomainLoader.ReplaceFile(1383400) != 0));
                }

                if (windowInfo != null)
                {
                    windowInfo[ConfigSetDomainLoader.ReplaceFile(1383404)] = new StreamTable(value);
                }
            }
        }

        /// <summary>
        /// Same storage as ToggleNetwork, on a different slot of the shared firstValues entry.
        /// </summary>
        public bool PrintActivity
        {
            get
            {
                bool resetProperty = ConfigSetDomainLoader.ReplaceFile(1383408) != 0;
                WindowInfo windowInfo = this.IncreaseResource[TextFileConverter.firstValues] as WindowInfo;
                if (windowInfo == null ? ConfigSetDomainLoader.ReplaceFile(1383420) != 0 : (windowInfo.FormatEditor < ConfigSetDomainLoader.ReplaceFile(1383412) ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile(1383416))
                {
                    StreamTable streamOptions = windowInfo[ConfigSetDomainLoader.ReplaceFile(1383424)] as StreamTable;
                    if (streamOptions != null)
                    {
                        resetProperty = streamOptions.ReduceImage;
                    }
                }

                return resetProperty;
            }

            set
            {
                // Same lazy creation and growth as the ToggleNetwork setter, so the two setters
                // can run in either order.
                WindowInfo windowInfo = this.IncreaseResource[TextFileConverter.firstValues] as WindowInfo;
                if (windowInfo == null)
                {
                    windowInfo = new WindowInfo();
                    windowInfo.ConnectDirectory(new StreamTable(ConfigSetDomainLoader.ReplaceFile(1383428) != 0));
                    windowInfo.ConnectDirectory(new StreamTable(ConfigSetDomainLoader.ReplaceFile(1383432) != 0));
                    this.IncreaseResource[TextFileConverter.firstValues] = windowInfo;
                }

                if (windowInfo.FormatEditor == ConfigSetDomainLoader.ReplaceFile(1383436))
                {
                    windowInfo.ConnectDirectory(new StreamTable(ConfigSetDomainLoader.ReplaceFile(1383440) != 0));
                }

                if (windowInfo != null)
                {
                    windowInfo[ConfigSetDomainLoader.ReplaceFile(1383444)] = new StreamTable(value);
                }
            }
        }

        /// <summary>
        /// Runs only when EnableToolbar's HideDeployment, cast to int, equals the looked-up value.
        /// In that case icon copies from the current EnableToolbar first, and only then is
        /// EnableToolbar replaced by a fresh ConditionResolver, so the copy sees the old one.
        /// </summary>
        internal override void DetachDirectory()
        {
            if ((int)this.EnableToolbar.HideDeployment == ConfigSetDomainLoader.ReplaceFile(1383448))
            {
                this.icon.CopyDeployment(this.EnableToolbar);
                this.EnableToolbar = new ConditionResolver();
            }
        }
    }

    /// <summary>
    /// The collection has two modes chosen by constructor. Keyed mode keeps a string-to-item
    /// dictionary. Owner mode copies each item's UnregisterDirectory into an owning WindowInfo. The
    /// row flag blocks every change when it matches a looked-up value.
    /// </summary>
    public class AspectType : Collection<MemorySerializer>
    {
        /// <summary>
        /// The owner WindowInfo; null in keyed mode, which turns off all copying.
        /// </summary>
        private WindowInfo icon;
        /// <summary>
        /// The lock flag tested by every override before any change is made.
        /// </summary>
        private bool row;
        /// <summary>
        /// The key index used by the string indexer; it is created only by the bool constructor.
        /// </summary>
        private Dictionary<string, MemorySerializer> group;

        /// <summary>
        /// Keyed mode: the caller's flag is used and the dictionary is created, but no owner is
        /// set.
        /// </summary>
        internal AspectType(bool isFixedSize)
        {
            this.row = isFixedSize;
            this.group = new Dictionary<string, MemorySerializer>();
        }

        /// <summary>
        /// Owner mode: the flag comes from a looked-up constant and no dictionary is created.
        /// </summary>
        internal AspectType(WindowInfo owner)
        {
            this.row = ConfigSetDomainLoader.ReplaceFile(1390530) != 0;
            this.icon = owner;
        }

        internal bool UnregisterDirectory
        {
            get
            {
                return this.row;
            }

            set
            {
                this.row = value;
            }
        }

        /// <summary>
        /// IndexerName makes other .NET languages see this indexer as JoinControl.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("JoinControl")]
        internal MemorySerializer this[string key]
        {
            get
            {
                MemorySerializer value = null;
                // TryGetValue leaves value null for an unknown key, so a missing key returns null
                // instead of throwing.
                bool hasValue = this.group.TryGetValue(key, out value);
                return value;
            }
        }

        /// <summary>
        /// Add goes through InsertItem and its checks first, so the dictionary is updated only if
        /// the insert did not throw. A repeated key overwrites the earlier dictionary entry.
        /// </summary>
        internal void DetachDirectory(string key, MemorySerializer value)
        {
            this.Add(value);
            this.group[key] = value;
        }

        protected override void InsertItem(int index, MemorySerializer item)
        {
            // Adding is refused while the lock flag matches.
            if ((this.row ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile(1390498))
            {
                throw new InvalidOperationException(TextFileTokenDomainLoader.CloneDialog(99707));
            }

            if (this.icon != null)
            {
                // Owner mode refuses FileStack items outright.
                if (item is FileStack)
                {
                    throw new InvalidOperationException(TextFileTokenDomainLoader.CloneDialog(99830));
                }

                // The owner gets the item's UnregisterDirectory at the same index only when
                // OpenIcon returns the looked-up value. This keeps the owner's positions aligned
                // with the list's.
                if (this.icon.OpenIcon(item.UnregisterDirectory) == ConfigSetDomainLoader.ReplaceFile(1390502))
                {
                    this.icon.IncreaseBuilder(index, item.UnregisterDirectory);
                }
            }

            // The list itself is changed only when IndexOf(item) equals the looked-up value.
            if (this.IndexOf(item) == ConfigSetDomainLoader.ReplaceFile(1390506))
            {
                base.InsertItem(index, item);
            }
        }

        /// <summary>
        /// Same checks as InsertItem, but the owner's slot at index is overwritten instead of a new
        /// one being inserted.
        /// </summary>
        protected override void SetItem(int index, MemorySerializer item)
        {
            if ((this.row ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile(1390510))
            {
                throw new InvalidOperationException(TextFileTokenDomainLoader.CloneDialog(99707));
            }

            if (this.icon != null)
            {
                if (item is FileStack)
                {
                    throw new InvalidOperationException(TextFileTokenDomainLoader.CloneDialog(99830));
                }

                if (this.icon.OpenIcon(item.UnregisterDirectory) == ConfigSetDomainLoader.ReplaceFile(1390514))
                {
                    this.icon[index] = item.UnregisterDirectory;
                }
            }

            if (this.IndexOf(item) == ConfigSetDomainLoader.ReplaceFile(1390518))
            {
                base.SetItem(index, item);
            }
        }

        /// <summary>
        /// The lock check comes before anything is cleared. The owner's AddQueue is called only
        /// after the list is empty.
        /// </summary>
        protected override void ClearItems()
        {
            if ((this.row ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile(1390522))
            {
                throw new InvalidOperationException(TextFileTokenDomainLoader.CloneDialog(99953));
            }

            base.ClearItems();

            if (this.icon != null)
            {
                this.icon.AddQueue();
            }
        }

        /// <summary>
        /// The owner drops its entry at index before the list does, so both removals use the same
        /// position.
        /// </summary>
        protected override void RemoveItem(int index)
        {
            if ((this.row ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile(1390526))
            {
                throw new InvalidOperationException(TextFileTokenDomainLoader.CloneDialog(99953));
            }

            if (this.icon != null)
            {
                this.icon.EditImage(index);
            }

            base.RemoveItem(index);
        }
    }

    /// <summary>
    /// Writes one integer operand, the factory value, and then the base output.
    /// </summary>
    public class ImageSettings : DriveSettings
    {
        private ImageFactory factory;

        /// <summary>
        /// The operator type passed to the base comes from a looked-up value; the factory stays at
        /// its default.
        /// </summary>
        public ImageSettings()
            : base((PdfContentStreamOperatorType)ConfigSetDomainLoader.ReplaceFile(1391970))
        {
        }

        public ImageSettings(ImageFactory channel)
            : base((PdfContentStreamOperatorType)ConfigSetDomainLoader.ReplaceFile(1391974))
        {
            this.factory = channel;
        }

        public ImageFactory HideNetwork
        {
            get
            {
                return this.factory;
            }

            set
            {
                this.factory = value;
            }
        }

        /// <summary>
        /// The factory is cast to long into its slot of a looked-up-length array, written by
        /// SelectionHelper.UnregisterDirectory, and only then is the base output appended.
        /// </summary>
        internal override void ListPackage(Stream stream)
        {
            long[] values = new long[ConfigSetDomainLoader.ReplaceFile(1391962)];
            values[ConfigSetDomainLoader.ReplaceFile(1391966)] = (long)this.factory;
            SelectionHelper.UnregisterDirectory(stream, values);
            base.ListPackage(stream);
        }
    }

    /// <summary>
    /// Writes one double operand before the base output.
    /// </summary>
    public class TemplateHelper : DriveSettings
    {
        private double window;

        public TemplateHelper()
            : base((PdfContentStreamOperatorType)ConfigSetDomainLoader.ReplaceFile(1392454))
        {
        }

        public TemplateHelper(double index)
            : base((PdfContentStreamOperatorType)ConfigSetDomainLoader.ReplaceFile(1392458))
        {
            this.window = index;
        }

        public double DisconnectTeltanex
        {
            get
            {
                return this.window;
            }

            set
            {
                this.window = value;
            }
        }

        /// <summary>
        /// SelectionHelper.ReplaceFile is the double counterpart of the long writer used in
        /// ImageSettings; the operand must come before base.ListPackage.
        /// </summary>
        internal override void ListPackage(Stream stream)
        {
            double[] values = new double[ConfigSetDomainLoader.ReplaceFile(1392446)];
            values[ConfigSetDomainLoader.ReplaceFile(1392450)] = this.window;
            SelectionHelper.ReplaceFile(stream, values);
            base.ListPackage(stream);
        }
    }

    /// <summary>
    /// Writes image bytes taken from an IconInvoker. When no IconInvoker is set nothing is written,
    /// not even the base output.
    /// </summary>
    public class TreeNodeSerializer : DriveSettings
    {
        private IconInvoker unit;
        /// <summary>
        /// Read-only from outside; only the internal constructor sets it.
        /// </summary>
        private OptionsQueue base64String;

        public TreeNodeSerializer()
            : base((PdfContentStreamOperatorType)ConfigSetDomainLoader.ReplaceFile(1392574))
        {
        }

        /// <summary>
        /// Chains to the internal constructor with a null OptionsQueue.
        /// </summary>
        public TreeNodeSerializer(IconInvoker galOrTheme)
            : this(galOrTheme, null)
        {
            this.unit = galOrTheme;
        }

        internal TreeNodeSerializer(IconInvoker led, OptionsQueue column)
            : base((PdfContentStreamOperatorType)ConfigSetDomainLoader.ReplaceFile(1392578))
        {
            this.unit = led;
            this.base64String = column;
        }

        public IconInvoker PublishXmlFile
        {
            get
            {
                return this.unit;
            }

            set
            {
                this.unit = value;
            }
        }

        public OptionsQueue QuoteQueue
        {
            get
            {
                return this.base64String;
            }
        }

        internal override void ListPackage(Stream cout)
        {
            if (this.unit != null)
            {
                // Stored ShowDockingPane bytes are used when present; otherwise bytes are built
                // from ReduceImage through QueueList.UnregisterDirectory.
                byte[] entity = this.unit.ShowDockingPane != null ? this.unit.ShowDockingPane : QueueList.UnregisterDirectory(this.unit.ReduceImage);
                this.unit.FreeBookmark(cout, entity);
                base.ListPackage(cout);
            }
        }
    }

    /// <summary>
    /// Like TreeNodeSerializer, but two doubles are written ahead of the image bytes.
    /// </summary>
    public class ConditionSettings : DriveSettings
    {
        private IconInvoker unit;
        private double elementProp;
        private double modelProp;
        private OptionsQueue base64String;

        public ConditionSettings()
            : base((PdfContentStreamOperatorType)ConfigSetDomainLoader.ReplaceFile(1392594))
        {
        }

        /// <summary>
        /// Public callers cannot supply an OptionsQueue; it stays null.
        /// </summary>
        public ConditionSettings(IconInvoker galOrTheme, double transMapPanel, double packByPkname2)
            : this(galOrTheme, transMapPanel, packByPkname2, null)
        {
        }

        internal ConditionSettings(IconInvoker led, double width, double height, OptionsQueue column)
            : base((PdfContentStreamOperatorType)ConfigSetDomainLoader.ReplaceFile(1392598))
        {
            this.unit = led;
            this.elementProp = width;
            this.modelProp = height;
            this.base64String = column;
        }

        public IconInvoker PublishXmlFile
        {
            get
            {
                return this.unit;
            }

            set
            {
                this.unit = value;
            }
        }

        public double ExtractPlugin
        {
            get
            {
                return this.elementProp;
            }

            set
            {
                this.elementProp = value;
            }
        }

        public double DisposeStore
        {
            get
            {
                return this.modelProp;
            }

            set
            {
                this.modelProp = value;
            }
        }

        public OptionsQueue QuoteQueue
        {
            get
            {
                return this.base64String;
            }
        }

        internal override void ListPackage(Stream cout)
        {
            // A null IconInvoker skips the whole output, so the doubles are not written either.
            if (this.unit != null)
            {
                // The order is doubles, then image bytes, then base output; changing it changes
                // the byte layout.
                double[] values = new double[ConfigSetDomainLoader.ReplaceFile(1392582)];
                values[ConfigSetDomainLoader.ReplaceFile(1392586)] = this.elementProp;
                values[ConfigSetDomainLoader.ReplaceFile(1392590)] = this.modelProp;
                SelectionHelper.ReplaceFile(cout, values);
                byte[] entity = this.unit.ShowDockingPane != null ? this.unit.ShowDockingPane : QueueList.UnregisterDirectory(this.unit.ReduceImage);
                this.unit.FreeBookmark(cout, entity);
                base.ListPackage(cout);
            }
        }
    }

    /// <summary>
    /// Writes four doubles as operands in field order before the base output.
    /// </summary>
    public class PageResolver : DriveSettings
    {
        private double map;
        private double address;
        private double length;
        private double enabled;

        public PageResolver()
            : base((PdfContentStreamOperatorType)ConfigSetDomainLoader.ReplaceFile(1392630))
        {
        }

        public PageResolver(double map, double address, double length, double enabled)
            : base((PdfContentStreamOperatorType)ConfigSetDomainLoader.ReplaceFile(1392634))
        {
            this.map = map;
            this.address = address;
            this.length = length;
            this.enabled = enabled;
        }

        public double ReplaceSolution
        {
            get
            {
                return this.map;
            }

            set
            {
                this.map = value;
            }
        }

        public double ViewProcess
        {
            get
            {
                return this.address;
            }

            set
            {
                this.address = value;
            }
        }

        public double FormatWindow
        {
            get
            {
                return this.length;
            }

            set
            {
                this.length = value;
            }
        }

        public double EditStub
        {
            get
            {
                return this.enabled;
            }

            set
            {
                this.enabled = value;
            }
        }

        internal override void ListPackage(Stream stream)
        {
            // Slot order is map, address, length, enabled, whatever the slot indices turn out to
            // be.
            double[] values = new double[ConfigSetDomainLoader.ReplaceFile(1392610)];
            values[ConfigSetDomainLoader.ReplaceFile(1392614)] = this.map;
            values[ConfigSetDomainLoader.ReplaceFile(1392618)] = this.address;
            values[ConfigSetDomainLoader.ReplaceFile(1392622)] = this.length;
            values[ConfigSetDomainLoader.ReplaceFile(1392626)] = this.enabled;
            SelectionHelper.ReplaceFile(stream, values);
            base.ListPackage(stream);
        }
    }

    /// <summary>
    /// Abstract base whose virtual members return looked-up constants. UnregisterQueue forwards to
    /// PrintActivity and BuildImage forwards to LoadDialog, so a subclass overriding only the base
    /// member changes both.
    /// </summary>
    public abstract class DiskEventArgs
    {
        protected ProjectSet logID;
        protected SymbolScope firstContainer;
        private bool isInnerJoin;

        public DiskEventArgs()
        {
        }

        public ProjectSet RemoveAspect
        {
            get
            {
                return this.logID;
            }

            set
            {
                this.logID = value;
            }
        }

        public SymbolScope GenerateEmulator
        {
            get
            {
                return this.firstContainer;
            }

            set
            {
                this.firstContainer = value;
            }
        }

        /// <summary>
        /// Default value that subclasses may override; UnregisterQueue reads it too.
        /// </summary>
        internal virtual double PrintActivity
        {
            get
            {
                return ConfigSetDomainLoader.DetachDirectory(1392666);
            }
        }

        internal virtual double UnregisterQueue
        {
            get
            {
                return this.PrintActivity;
            }
        }

        internal virtual double LoadDialog
        {
            get
            {
                return ConfigSetDomainLoader.DetachDirectory(1392674);
            }
        }

        /// <summary>
        /// Reads through LoadDialog; the setter below throws the value away, so assigning has no
        /// effect unless a subclass overrides it.
        /// </summary>
        internal virtual double BuildImage
        {
            get
            {
                return this.LoadDialog;
            }

            set
            {
            }
        }

        /// <summary>
        /// The only plain stored state besides the two protected fields.
        /// </summary>
        internal bool DetachWindow
        {
            get
            {
                return this.isInnerJoin;
            }

            set
            {
                this.isInnerJoin = value;
            }
        }

        internal virtual bool ReduceReference
        {
            get
            {
                return ConfigSetDomainLoader.ReplaceFile(1392682) != 0;
            }
        }

        /// <summary>
        /// The base ignores its argument and returns a fixed flag.
        /// </summary>
        internal virtual bool QuoteFile(DiskEventArgs x)
        {
            return ConfigSetDomainLoader.ReplaceFile(1392686) != 0;
        }

        /// <summary>
        /// No-op hook in the base class.
        /// </summary>
        internal virtual void IncreaseResource(DiskEventArgs x)
        {
        }
    }

    /// <summary>
    /// Three ushort values read from a stream by SortStub.
    /// </summary>
    internal class Vector : RegistryProvider
    {
        private ushort id;
        private ushort db;
        private ushort file;

        internal Vector()
        {
        }

        internal ushort DisposeActivator
        {
            get
            {
                return this.id;
            }
        }

        internal ushort CloseDeployment
        {
            get
            {
                return this.db;
            }
        }

        internal ushort ProcessFile
        {
            get
            {
                return this.file;
            }
        }

        /// <summary>
        /// When len is above the looked-up threshold, NavigatePlugin is set from whether the record
        /// would run past the stream's end. For example, Position 100, len 20 and Length 110 give
        /// 120 &gt; 110, so the test is 1 and is then compared with a looked-up constant.
        /// </summary>
        internal static Vector SortStub(Stream stm, uint len)
        {
            Vector dbsb = new Vector();
            if (len > (uint)ConfigSetDomainLoader.ReplaceFile(1397562))
            {
                dbsb.NavigatePlugin = (stm.Position + len > stm.Length ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile(1397566);
            }

            // The three values are read in this order, and each read passes lastUri by ref. The
            // order must match the record's layout.
            dbsb.id = TestXmlFile(stm, ref dbsb.lastUri);
            dbsb.db = TestXmlFile(stm, ref dbsb.lastUri);
            dbsb.file = TestXmlFile(stm, ref dbsb.lastUri);
            return dbsb;
        }
    }

    /// <summary>
    /// A record of raw short and ushort values. Several values have an int companion property that
    /// scales them by a looked-up factor and divides by size.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class PartitionManager : RegistryProvider
    {
        private int size;
        private ushort version;
        private ushort options;
        private short width;
        private short text;
        private short length;
        private ushort storeBuilder;
        private short timeout;
        private short quotingElement;
        private short truncateDescription;
        private short cacheFile;
        private short image;
        private short category;
        private short factoryType;
        private short storeLock;
        private short urlList;
        private short lockList;
        private short generatorCache;
        private ushort selectTimer;

        /// <summary>
        /// size is the divisor for every scaled property, so a zero number makes each of those
        /// getters throw DivideByZeroException.
        /// </summary>
        internal PartitionManager(int number)
        {
            // queryList is set from a looked-up value before size.
            this.queryList = ConfigSetDomainLoader.ReplaceFile(1398110);
            this.size = number;
        }

        internal ushort IncreaseMemory
        {
            get
            {
                return this.version;
            }

            set
            {
                this.version = value;
            }
        }

        internal ushort ShowBookmark
        {
            get
            {
                return this.options;
            }

            set
            {
                this.options = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public short QuoteSelection
        {
            get
            {
                return this.width;
            }

            set
            {
                this.width = value;
            }
        }

        internal int DeployDisk
        {
            get
            {
                // Integer arithmetic: the short is widened to int and multiplied before dividing,
                // and the remainder is dropped. A product of 2100 divided by size 1000 gives 2.
                return this.width * ConfigSetDomainLoader.ReplaceFile(1398074) / this.size;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public short SplitMemory
        {
            get
            {
                return this.text;
            }

            set
            {
                this.text = value;
            }
        }

        internal int DisposeNetwork
        {
            get
            {
                // Same scaling as DeployDisk, applied to text.
                return this.text * ConfigSetDomainLoader.ReplaceFile(1398078) / this.size;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public short RemoveProject
        {
            get
            {
                return this.length;
            }

            set
            {
                this.length = value;
            }
        }

        internal int ProcessReference
        {
            get
            {
                // Same scaling, applied to length.
                return this.length * ConfigSetDomainLoader.ReplaceFile(1398082) / this.size;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public ushort BuildPartition
        {
            get
            {
                return this.storeBuilder;
            }

            set
            {
                this.storeBuilder = value;
            }
        }

        internal int CheckStream
        {
            get
            {
                // Same scaling, but on an unsigned ushort, so the value is never negative before
                // it is multiplied.
                return this.storeBuilder * ConfigSetDomainLoader.ReplaceFile(1398086) / this.size;
            }
        }

        internal short DisconnectQueue
        {
            get
            {
                return this.timeout;
            }

            set
            {
                this.timeout = value;
            }
        }

        internal int UnregisterVector
        {
            get
            {
                // Same scaling, applied to timeout.
                return this.timeout * ConfigSetDomainLoader.ReplaceFile(1398090) / this.size;
            }
        }

        internal short FreeConfig
        {
            get
            {
                return this.quotingElement;
            }

            set
            {
                this.quotingElement = value;
            }
        }

        internal int CopyClient
        {
            get
            {
                // Same scaling, applied to quotingElement.
                return this.quotingElement * ConfigSetDomainLoader.ReplaceFile(1398094) / this.size;
            }
        }

        internal short OrderProject
        {
            get
            {
                return this.truncateDescription;
            }

            set
            {
                this.truncateDescription = value;
            }
        }

        internal int HideDrive
        {
            get
            {
                // Same scaling, applied to truncateDescription; the raw values below have no
                // scaled form.
                return this.truncateDescription * ConfigSetDomainLoader.ReplaceFile(1398098) / this.size;
            }
        }

        internal short InsertBuilder
        {
            get
            {
                return this.cacheFile;
            }

            set
            {
                this.cacheFile = value;
            }
        }

        internal short UnregisterActivity
        {
            get
            {
                return this.image;
            }

            set
            {
                this.image = value;
            }
        }

        internal short DetachConfig
        {
            get
            {
                return this.category;
            }

            set
            {
                this.category = value;
            }
        }

        internal short AttachActivity
        {
            get
            {
                return this.factoryType;
            }

            set
            {
                this.factoryType = value;
            }
        }

        internal short SortAssembly
        {
            get
            {
                return this.storeLock;
            }

            set
            {
                this.storeLock = value;
            }
        }

        internal short SelectBitmap
        {
            get
            {
                return this.urlList;
            }

            set
            {
                this.urlList = value;
            }
        }

        internal short RebuildFunction
        {
            get
            {
                return this.lockList;
            }

            set
            {
                this.lockList = value;
            }
        }

        internal short DetachStub
        {
            get
            {
                return this.generatorCache;
            }

            set
            {
                this.generatorCache = value;
            }
        }

        internal ushort ExtractFunction
        {
            get
            {
                return this.selectTimer;
            }

            set
            {
                this.selectTimer = value;
            }
        }

        internal static PartitionManager SortStub(Stream stm, uint len, int number)
        {
            // start is taken before any read, so the overrun test uses the record's first byte and
            // not a position moved by the reads.
            long start = stm.Position;
            PartitionManager manager = new PartitionManager(number);
            // Same overrun rule as Vector.SortStub: if start + len goes past stm.Length, the
            // comparison gives 1 before it is matched against the looked-up constant.
            if (len > (uint)ConfigSetDomainLoader.ReplaceFile(1398102))
            {
                manager.NavigatePlugin = (start + len > stm.Length ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile(1398106);
            }

            // The 18 fields are read in declaration order: TestXmlFile for the ushort fields and
            // JoinEditor for the short ones. Reordering or changing a reader would shift every
            // later field.
            manager.version = TestXmlFile(stm, ref manager.lastUri);
            manager.options = TestXmlFile(stm, ref manager.lastUri);
            manager.width = JoinEditor(stm, ref manager.lastUri);
            manager.text = JoinEditor(stm, ref manager.lastUri);
            manager.length = JoinEditor(stm, ref manager.lastUri);
            manager.storeBuilder = TestXmlFile(stm, ref manager.lastUri);
            manager.timeout = JoinEditor(stm, ref manager.lastUri);
            manager.quotingElement = JoinEditor(stm, ref manager.lastUri);
            manager.truncateDescription = JoinEditor(stm, ref manager.lastUri);
            manager.cacheFile = JoinEditor(stm, ref manager.lastUri);
            manager.image = JoinEditor(stm, ref manager.lastUri);
            manager.category = JoinEditor(stm, ref manager.lastUri);
            manager.factoryType = JoinEditor(stm, ref manager.lastUri);
            manager.storeLock = JoinEditor(stm, ref manager.lastUri);
            manager.urlList = JoinEditor(stm, ref manager.lastUri);
            manager.lockList = JoinEditor(stm, ref manager.lastUri);
            manager.generatorCache = JoinEditor(stm, ref manager.lastUri);
            manager.selectTimer = TestXmlFile(stm, ref manager.lastUri);
            return manager;
        }
    }
}
