/*
 * Defines a family of PartitionInfo subclasses that each hold the operand values for one operator
 * and write them to a stream. Every constructor hands the base an operator type obtained by
 * casting a lookup from PaneManagerContextEditor.SaveLine. Each ProcessControl override writes its
 * own operands first and then calls base.ProcessControl, so the base's output always follows the
 * operands. Numeric operands go out as double arrays through BookmarkLoader.SaveLine, except
 * PageDesigner, which uses a long array and BookmarkLoader.RebuildAddin. Names go out through
 * NavigateXmlFile, and embedded byte blocks through BuilderResolver.HidePath. ClientService and
 * MemoryLayout can also record a mapping in a two-level AddinHelper table reached through
 * SelectMenu.ClearResource after they write.
 */
using System;
using MivaFen.Graphics.Operators;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Holds three doubles, each clamped into a range when set through its property, and writes
    /// them as one operand array.
    /// </summary>
    public class ActivityEventArgs : PartitionInfo
    {
        #region Fields

        /// <summary>
        /// Backing fields for ToggleMethod, ChangeNetwork and EditProcess. The parameterless
        /// constructor leaves them at 0.0 without passing them through the clamping setters.
        /// </summary>
        private double syncObject;
        private double containerToken;
        private double managerSet;

        #endregion

        #region Constructors

        /// <summary>
        /// The parameterless and parameterized constructors pass the base operator types from
        /// separate lookups.
        /// </summary>
        public ActivityEventArgs() : base((PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1619129))
        {

        }

        public ActivityEventArgs(double lineAvailable, double managerInitialized, double activeMessage) : base((PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1619133))
        {
            // Assigns through the properties rather than the fields, so constructor arguments are
            // clamped the same way as later assignments.
            this.ToggleMethod = lineAvailable;
            this.ChangeNetwork = managerInitialized;
            this.EditProcess = activeMessage;
        }

        #endregion

        #region Properties

        public double ToggleMethod
        {
            get
            {
                return syncObject;
            }
            set
            {
                // A value below the lower bound is replaced by a separately looked-up value, and
                // one above the upper bound by another. Values in range, and NaN (which fails both
                // comparisons), are stored unchanged.
                syncObject = value < PaneManagerContextEditor.AttachDrive(1619017) ? PaneManagerContextEditor.AttachDrive(1619041) : value > PaneManagerContextEditor.AttachDrive(1619025) ? PaneManagerContextEditor.AttachDrive(1619033) : value;
            }
        }

        public double ChangeNetwork
        {
            get
            {
                return containerToken;
            }
            set
            {
                // Uses the same clamping pattern as ToggleMethod, but with its own set of lookups
                // for both bounds and both replacements.
                containerToken = value < PaneManagerContextEditor.AttachDrive(1619049) ? PaneManagerContextEditor.AttachDrive(1619073) : value > PaneManagerContextEditor.AttachDrive(1619057) ? PaneManagerContextEditor.AttachDrive(1619065) : value;
            }
        }

        public double EditProcess
        {
            get
            {
                return managerSet;
            }
            set
            {
                // Uses the same clamping pattern again, with a third independent set of lookups.
                managerSet = value < PaneManagerContextEditor.AttachDrive(1619081) ? PaneManagerContextEditor.AttachDrive(1619105) : value > PaneManagerContextEditor.AttachDrive(1619089) ? PaneManagerContextEditor.AttachDrive(1619097) : value;
            }
        }

        #endregion

        /// <summary>
        /// Builds the operand array with a looked-up length and places each field at a looked-up
        /// index. It writes the array before the base call so the operands come first in the
        /// stream.
        /// </summary>
        internal override void ProcessControl(System.IO.Stream lineAvailable)
        {
            double[] operands = new double[PaneManagerContextEditor.SaveLine(1619113)];
            operands[PaneManagerContextEditor.SaveLine(1619117)] = syncObject;
            operands[PaneManagerContextEditor.SaveLine(1619121)] = containerToken;
            operands[PaneManagerContextEditor.SaveLine(1619125)] = managerSet;
            BookmarkLoader.SaveLine(lineAvailable, operands);
            base.ProcessControl(lineAvailable);
        }
    }

    /// <summary>
    /// Writes an optional numeric array followed by an optional name. Either part may be null and
    /// is then skipped.
    /// </summary>
    public class PackageScope : PartitionInfo
    {
        #region Fields

        private double[] variableAvailable;
        private DriveLoader currentUrl;

        #endregion

        #region Constructors

        public PackageScope() : base((PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1619157))
        {
        }

        /// <summary>
        /// Stores the array reference and the DriveLoader as given. No null check is made, because
        /// ProcessControl treats null as absent.
        /// </summary>
        public PackageScope(double[] lineAvailable, DriveLoader managerInitialized) : base((PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1619161))
        {
            variableAvailable = lineAvailable;
            currentUrl = managerInitialized;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Unlike TemplateContext.SaveMenu, this setter accepts null, which suppresses the numeric
        /// part of the output.
        /// </summary>
        public double[] SaveMenu
        {
            get
            {
                return variableAvailable;
            }
            set
            {
                variableAvailable = value;
            }
        }

        public DriveLoader AllocateBookmark
        {
            get
            {
                return currentUrl;
            }
            set
            {
                currentUrl = value;
            }
        }
        #endregion

        /// <summary>
        /// Produces the array, then the name, then the base output, in that order. When both fields
        /// are null, only the base output is written.
        /// </summary>
        internal override void ProcessControl(System.IO.Stream lineAvailable)
        {
            if (variableAvailable != null)
            {
                BookmarkLoader.SaveLine(lineAvailable, variableAvailable);
            }

            if (currentUrl != null)
            {
                // Writes the name taken from currentUrl.AddMethod, followed by one byte whose
                // value comes from a lookup.
                BookmarkLoader.NavigateXmlFile(lineAvailable, currentUrl.AddMethod);
                lineAvailable.WriteByte((byte)PaneManagerContextEditor.SaveLine(1619153));
            }

            // Runs whether or not anything was written above.
            base.ProcessControl(lineAvailable);
        }
    }

    /// <summary>
    /// Writes a single numeric array as its operands.
    /// </summary>
    public class TemplateContext : PartitionInfo
    {
        #region Fields

        private double[] variableAvailable;

        #endregion

        #region Constructors

        public TemplateContext() : base((PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1619165))
        {
        }

        /// <summary>
        /// Stores the argument directly, so the null check in the SaveMenu setter does not apply to
        /// values passed here or left unset by the parameterless constructor.
        /// </summary>
        public TemplateContext(double[] lineAvailable) : base((PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1619169))
        {
            variableAvailable = lineAvailable;
        }

        #endregion

        #region Properties

        public double[] SaveMenu
        {
            get
            {
                return variableAvailable;
            }
            set
            {
                // Rejects null with an ArgumentNullException whose parameter name comes from a
                // string lookup.
                if (value == null)
                {
                    throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(56227));
                }

                variableAvailable = value;
            }
        }
        #endregion

        /// <summary>
        /// Hands the array to BookmarkLoader.SaveLine with no null check of its own, then calls the
        /// base.
        /// </summary>
        internal override void ProcessControl(System.IO.Stream lineAvailable)
        {
            BookmarkLoader.SaveLine(lineAvailable, variableAvailable);
            base.ProcessControl(lineAvailable);
        }
    }

    /// <summary>
    /// Writes a named reference and can also record that name against a SolutionOptions value in
    /// the shared table under SelectMenu.
    /// </summary>
    public class ClientService : PartitionInfo
    {
        #region Fields

        private DriveLoader variableCollection;
        /// <summary>
        /// Set only by the FindProcess setter. Objects built through the internal constructor keep
        /// it false, because that constructor assigns currentLine directly.
        /// </summary>
        private bool fontInitialized;
        private SolutionOptions currentLine;

        #endregion

        #region Constructors

        public ClientService() : base((PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1619185))
        {

        }

        public ClientService(DriveLoader lineAvailable) : base((PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1619189))
        {
            variableCollection = lineAvailable;
        }

        /// <summary>
        /// Chains to the single-argument constructor so variableCollection is stored first, then
        /// sets currentLine without touching fontInitialized.
        /// </summary>
        internal ClientService(DriveLoader lineAvailable, SolutionOptions managerInitialized) : this(lineAvailable)
        {
            this.currentLine = managerInitialized;
        }

        #endregion

        #region Properties

        public DriveLoader ProcessImage
        {
            get
            {
                return variableCollection;
            }
            set
            {
                // Only assignments through this property are null-checked. A parameterless
                // construction leaves variableCollection null, and ProcessControl then writes
                // nothing.
                if (value == null)
                {
                    throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(109011));
                }

                variableCollection = value;
            }
        }

        public SolutionOptions FindProcess
        {
            get
            {
                return currentLine;
            }
            set
            {
                // Computes 1 when the new value is the same reference as the current one and 0
                // otherwise, then compares that result with a looked-up constant. The outcome is
                // recorded before currentLine is replaced, so the comparison is always against the
                // previous value.
                fontInitialized = (ReferenceEquals(value, currentLine) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1619173);
                currentLine = value;
            }
        }
        #endregion

        /// <summary>
        /// Does nothing at all, including the base call, when variableCollection is null.
        /// </summary>
        internal override void ProcessControl(System.IO.Stream lineAvailable)
        {
            if (variableCollection != null)
            {
                BookmarkLoader.NavigateXmlFile(lineAvailable, variableCollection.AddMethod);
                // Follows the name with one looked-up byte, the same layout as PackageScope's name
                // output.
                lineAvailable.WriteByte((byte)PaneManagerContextEditor.SaveLine(1619177));

                // Calls the base before the table update, so the stream output is complete before
                // any registration happens.
                base.ProcessControl(lineAvailable);

                // When the flag is set and currentLine is non-null, registration happens only if
                // SelectMenu exists. In every other case, the looked-up constant decides, and any
                // nonzero value enters the block. Example: if fontInitialized is true, currentLine
                // is set and SelectMenu is null, the test is 0 and the block is skipped.
                if ((fontInitialized && currentLine != null ? (SelectMenu != null ? 1 : 0) : PaneManagerContextEditor.SaveLine(1619181)) != 0)
                {
                    // Gets the outer AddinHelper stored under SelectionLoader.previousKeywords. If
                    // the slot is missing or holds another type, a new one is created and stored,
                    // so later objects reuse it.
                    AddinHelper h = SelectMenu.ClearResource[SelectionLoader.previousKeywords] as AddinHelper;

                    if (h == null)
                    {
                        h = new AddinHelper();
                        SelectMenu.ClearResource[SelectionLoader.previousKeywords] = (OptionsConverter)h;
                    }

                    // Gets or creates the inner table under SelectionLoader.firstMessage inside
                    // the outer one. This keeps ClientService entries apart from MemoryLayout's,
                    // which use a different key.
                    AddinHelper k = h[SelectionLoader.firstMessage] as AddinHelper;

                    if (k == null)
                    {
                        k = new AddinHelper();
                        h[SelectionLoader.firstMessage] = (OptionsConverter)k;
                    }

                    // Keys the entry by the DriveLoader instance itself. A later write with the
                    // same DriveLoader replaces the earlier value.
                    k[variableCollection] = currentLine.CloneMenuItem;
                }
            }
        }
    }

    /// <summary>
    /// Writes a named reference plus one numeric operand and can record the name against a
    /// ResourceSite in the shared table.
    /// </summary>
    public class MemoryLayout : PartitionInfo
    {
        #region Fields

        private DriveLoader keywordsCollection;
        private double logAvailable;
        /// <summary>
        /// Set only by the EnableReference setter, using the same rule as ClientService's flag. The
        /// internal constructor never sets it.
        /// </summary>
        private bool uriLength;
        private ResourceSite reasonToken;

        #endregion

        #region Constructors

        public MemoryLayout() : base((PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1619213))
        {

        }

        public MemoryLayout(DriveLoader lineAvailable, double managerInitialized) : base((PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1619217))
        {
            keywordsCollection = lineAvailable;
            logAvailable = managerInitialized;
        }

        /// <summary>
        /// Chains to the two-argument constructor, then stores reasonToken directly, leaving
        /// uriLength false.
        /// </summary>
        internal MemoryLayout(DriveLoader lineAvailable, double managerInitialized, ResourceSite activeMessage) : this(lineAvailable, managerInitialized)
        {
            this.reasonToken = activeMessage;
        }

        #endregion

        #region Properties

        public DriveLoader InsertDisk
        {
            get
            {
                return keywordsCollection;
            }
            set
            {
                // Only assignments through this property are checked for null. Constructor
                // arguments are stored as given.
                if (value == null)
                {
                    throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(109117));
                }

                keywordsCollection = value;
            }
        }

        public double FormatEmulator
        {
            get
            {
                return logAvailable;
            }
            set
            {
                logAvailable = value;
            }
        }

        public ResourceSite EnableReference
        {
            get
            {
                return reasonToken;
            }
            set
            {
                // Compares the reference-equality result with a looked-up constant before the
                // field is replaced, exactly as in ClientService.FindProcess.
                uriLength = (ReferenceEquals(value, reasonToken) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1619193);
                reasonToken = value;
            }
        }

        /// <summary>
        /// Skips all output, including the base call, when keywordsCollection is null.
        /// </summary>
        internal override void ProcessControl(System.IO.Stream lineAvailable)
        {
            if (keywordsCollection != null)
            {
                BookmarkLoader.NavigateXmlFile(lineAvailable, keywordsCollection.AddMethod);
                lineAvailable.WriteByte((byte)PaneManagerContextEditor.SaveLine(1619197));
                // Writes the name and byte first, then a one-slot-style numeric array holding
                // logAvailable at a looked-up index and length.
                double[] operands = new double[PaneManagerContextEditor.SaveLine(1619201)];
                operands[PaneManagerContextEditor.SaveLine(1619205)] = logAvailable;
                BookmarkLoader.SaveLine(lineAvailable, operands);

                // Calls the base after the operands and before any table update.
                base.ProcessControl(lineAvailable);

                // Uses the same gating as ClientService. With the flag set and reasonToken
                // present, the result depends only on SelectMenu. Otherwise it depends on the
                // looked-up constant.
                if ((uriLength && reasonToken != null ? (SelectMenu != null ? 1 : 0) : PaneManagerContextEditor.SaveLine(1619209)) != 0)
                {
                    // Shares the outer table under previousKeywords with ClientService, creating
                    // it if it is absent.
                    AddinHelper h = SelectMenu.ClearResource[SelectionLoader.previousKeywords] as AddinHelper;

                    if (h == null)
                    {
                        h = new AddinHelper();
                        SelectMenu.ClearResource[SelectionLoader.previousKeywords] = (OptionsConverter)h;
                    }

                    // Uses the inner key SelectionLoader.optionsInitialized, so these entries sit
                    // in a separate inner table from ClientService's.
                    AddinHelper k = h[SelectionLoader.optionsInitialized] as AddinHelper;

                    if (k == null)
                    {
                        k = new AddinHelper();
                        h[SelectionLoader.optionsInitialized] = (OptionsConverter)k;
                    }

                    // Stores reasonToken.ViewPane cast to OptionsConverter against the DriveLoader
                    // instance, replacing any earlier entry for the same instance.
                    k[keywordsCollection] = (OptionsConverter)reasonToken.ViewPane;

                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Holds one unconstrained double and writes it as a single operand.
    /// </summary>
    public class IconStream : PartitionInfo
    {
        #region Fields

        private double nextWindow;

        #endregion
    
        #region Constructors

        public IconStream() : base((PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1619229))
        {

        }

        public IconStream(double lineAvailable) : base((PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1619233))
        {
            nextWindow = lineAvailable;
        }

        #endregion

        #region Properties

        public double SelectBitmap
        {
            get
            {
                return nextWindow;
            }
            set
            {
                nextWindow = value;
            }
        }
        #endregion

        /// <summary>
        /// Builds the array from lookups, places nextWindow in it, writes it, then writes the base
        /// output.
        /// </summary>
        internal override void ProcessControl(System.IO.Stream lineAvailable)
        {
            double[] operands = new double[PaneManagerContextEditor.SaveLine(1619221)];
            operands[PaneManagerContextEditor.SaveLine(1619225)] = nextWindow;
            BookmarkLoader.SaveLine(lineAvailable, operands);
            base.ProcessControl(lineAvailable);
        }
    }

    /// <summary>
    /// Holds one unconstrained double and writes it as a single operand, with its own operator type
    /// lookups.
    /// </summary>
    public class NodeService : PartitionInfo
    {
        #region Fields

        private double lastQuery;

        #endregion

        #region Constructors

        public NodeService() : base((PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1619245))
        {

        }

        public NodeService(double lineAvailable) : base((PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1619249))
        {
            lastQuery = lineAvailable;
        }

        #endregion

        #region Properties

        public double OrderAssistant
        {
            get
            {
                return lastQuery;
            }
            set
            {
                lastQuery = value;
            }
        }
        #endregion

        /// <summary>
        /// Uses the same single-operand write order as IconStream, with a distinct set of lookups
        /// for the length and index.
        /// </summary>
        internal override void ProcessControl(System.IO.Stream lineAvailable)
        {
            double[] operands = new double[PaneManagerContextEditor.SaveLine(1619237)];
            operands[PaneManagerContextEditor.SaveLine(1619241)] = lastQuery;
            BookmarkLoader.SaveLine(lineAvailable, operands);
            base.ProcessControl(lineAvailable);
        }
    }

    /// <summary>
    /// Holds six unconstrained doubles written together as one operand array.
    /// </summary>
    public class DeviceTable : PartitionInfo
    {
        #region Fields

        private double logHeader;
        private double sessionEnabled;
        private double dataHeader;
        private double categorySet;
        private double nextWrapper;
        private double managerEnabled;

        #endregion

        #region Constructors

        public DeviceTable() : base((PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1619281))
        {

        }

        /// <summary>
        /// Stores each argument in its field in parameter order. No range checks are applied,
        /// unlike ActivityEventArgs.
        /// </summary>
        public DeviceTable(double lineAvailable, double managerInitialized, double activeMessage, double lastPropStore, double childVariable, double messageCollection) : base((PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1619285))
        {
            this.logHeader = lineAvailable;
            this.sessionEnabled = managerInitialized;
            this.dataHeader = activeMessage;
            this.categorySet = lastPropStore;
            this.nextWrapper = childVariable;
            this.managerEnabled = messageCollection;
        }

        #endregion

        #region Properties

        public double CleanPackage
        {
            get
            {
                return logHeader;
            }
            set
            {
                logHeader = value;
            }
        }

        public double SaveMemory
        {
            get
            {
                return sessionEnabled;
            }
            set
            {
                sessionEnabled = value;
            }
        }

        public double AttachSymbol
        {
            get
            {
                return dataHeader;
            }
            set
            {
                dataHeader = value;
            }
        }

        public double CleanOptions
        {
            get
            {
                return categorySet;
            }
            set
            {
                categorySet = value;
            }
        }

        public double SaveComponent
        {
            get
            {
                return nextWrapper;
            }
            set
            {
                nextWrapper = value;
            }
        }

        public double CleanAssistant
        {
            get
            {
                return managerEnabled;
            }
            set
            {
                managerEnabled = value;
            }
        }
        #endregion

        /// <summary>
        /// Places the six fields at looked-up indices of a looked-up-length array, so their stream
        /// order follows those lookups rather than field order.
        /// </summary>
        internal override void ProcessControl(System.IO.Stream lineAvailable)
        {
            double[] operands = new double[PaneManagerContextEditor.SaveLine(1619253)];
            operands[PaneManagerContextEditor.SaveLine(1619257)] = logHeader;
            operands[PaneManagerContextEditor.SaveLine(1619261)] = sessionEnabled;
            operands[PaneManagerContextEditor.SaveLine(1619265)] = dataHeader;
            operands[PaneManagerContextEditor.SaveLine(1619269)] = categorySet;
            operands[PaneManagerContextEditor.SaveLine(1619273)] = nextWrapper;
            operands[PaneManagerContextEditor.SaveLine(1619277)] = managerEnabled;
            BookmarkLoader.SaveLine(lineAvailable, operands);
            base.ProcessControl(lineAvailable);
        }
    }

    /// <summary>
    /// Holds one integer operand that is clamped when set through its property.
    /// </summary>
    public class PageDesigner : PartitionInfo
    {
        #region Fields

        private int syncObjectID;

        #endregion

        #region Constructors

        public PageDesigner() : base((PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1619313))
        {

        }

        public PageDesigner(int lineAvailable) : base((PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1619317))
        {
            syncObjectID = lineAvailable;
        }

        #endregion

        #region Properties

        public int DisableStore
        {
            get
            {
                return syncObjectID;
            }
            set
            {
                // Out-of-range integers are replaced by separately looked-up values, as in
                // ActivityEventArgs. The constructor assigns the field directly, so a constructor
                // argument is not clamped.
                syncObjectID = value < PaneManagerContextEditor.SaveLine(1619289) ? PaneManagerContextEditor.SaveLine(1619301) : value > PaneManagerContextEditor.SaveLine(1619293) ? PaneManagerContextEditor.SaveLine(1619297) : value;
            }
        }
        #endregion

        internal override void ProcessControl(System.IO.Stream lineAvailable)
        {
            // Widens the int into a long array because the integer writer RebuildAddin takes
            // longs, whereas every other class here uses the double writer.
            long[] operands = new long[PaneManagerContextEditor.SaveLine(1619305)];
            operands[PaneManagerContextEditor.SaveLine(1619309)] = syncObjectID;
            BookmarkLoader.RebuildAddin(lineAvailable, operands);
            base.ProcessControl(lineAvailable);
        }
    }

    /// <summary>
    /// Holds one unconstrained double and writes it as a single operand.
    /// </summary>
    public class SymbolDictionary : PartitionInfo
    {
        #region Fields

        private double nextMessage;

        #endregion

        #region Constructors
        public SymbolDictionary() : base((PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1619329))
        {

        }

        public SymbolDictionary(double lineAvailable) : base((PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1619333))
        {
            nextMessage = lineAvailable;
        }

        #endregion

        #region Properties

        public double ProcessDomain
        {
            get
            {
                return nextMessage;
            }
            set
            {
                nextMessage = value;
            }
        }
        #endregion

        /// <summary>
        /// Uses the same single-operand pattern as IconStream and NodeService, with its own
        /// lookups.
        /// </summary>
        internal override void ProcessControl(System.IO.Stream lineAvailable)
        {
            double[] operands = new double[PaneManagerContextEditor.SaveLine(1619321)];
            operands[PaneManagerContextEditor.SaveLine(1619325)] = nextMessage;
            BookmarkLoader.SaveLine(lineAvailable, operands);
            base.ProcessControl(lineAvailable);
        }
    }

    /// <summary>
    /// Holds six unconstrained doubles, laid out like DeviceTable but tied to a different operator
    /// type lookup.
    /// </summary>
    public class FormInfo : PartitionInfo
    {
        #region Fields

        private double captionInitialized;
        private double currentPropStore;
        private double namesLength;
        private double versionInitialized;
        private double timerEnabled;
        private double parentManager;

        #endregion

        #region Constructors

        public FormInfo() : base((PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1619365))
        {

        }

        public FormInfo(double lineAvailable, double managerInitialized, double activeMessage, double lastPropStore, double childVariable, double messageCollection) : base((PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1619369))
        {
            this.captionInitialized = lineAvailable;
            this.currentPropStore = managerInitialized;
            this.namesLength = activeMessage;
            this.versionInitialized = lastPropStore;
            this.timerEnabled = childVariable;
            this.parentManager = messageCollection;
        }

        #endregion

        #region Properties

        public double ReplaceStore
        {
            get
            {
                return captionInitialized;
            }
            set
            {
                captionInitialized = value;
            }
        }

        public double ProcessMethod
        {
            get
            {
                return currentPropStore;
            }
            set
            {
                currentPropStore = value;
            }
        }

        public double JoinPlugin
        {
            get
            {
                return namesLength;
            }
            set
            {
                namesLength = value;
            }
        }

        public double ChangeDevice
        {
            get
            {
                return versionInitialized;
            }
            set
            {
                versionInitialized = value;
            }
        }

        public double ViewStub
        {
            get
            {
                return timerEnabled;
            }
            set
            {
                timerEnabled = value;
            }
        }

        public double BatchBuildQueue
        {
            get
            {
                return parentManager;
            }
            set
            {
                parentManager = value;
            }
        }
        #endregion

        /// <summary>
        /// Builds the array from the six fields at looked-up positions and writes it before the
        /// base output.
        /// </summary>
        internal override void ProcessControl(System.IO.Stream lineAvailable)
        {
            double[] operands = new double[PaneManagerContextEditor.SaveLine(1619337)];
            operands[PaneManagerContextEditor.SaveLine(1619341)] = captionInitialized;
            operands[PaneManagerContextEditor.SaveLine(1619345)] = currentPropStore;
            operands[PaneManagerContextEditor.SaveLine(1619349)] = namesLength;
            operands[PaneManagerContextEditor.SaveLine(1619353)] = versionInitialized;
            operands[PaneManagerContextEditor.SaveLine(1619357)] = timerEnabled;
            operands[PaneManagerContextEditor.SaveLine(1619361)] = parentManager;
            BookmarkLoader.SaveLine(lineAvailable, operands);
            base.ProcessControl(lineAvailable);
        }
    }

    /// <summary>
    /// Holds two unconstrained doubles written together as one operand array.
    /// </summary>
    public class WindowTable : PartitionInfo
    {
        #region Fields

        private double captionInitialized;
        private double currentPropStore;

        #endregion

        #region Constructors

        public WindowTable() : base((PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1619385))
        {

        }

        public WindowTable(double lineAvailable, double managerInitialized) : base((PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1619389))
        {
            this.captionInitialized = lineAvailable;
            this.currentPropStore = managerInitialized;
        }

        #endregion

        #region Properties

        public double ReplaceStore
        {
            get
            {
                return captionInitialized;
            }
            set
            {
                captionInitialized = value;
            }
        }

        public double ProcessMethod
        {
            get
            {
                return currentPropStore;
            }
            set
            {
                currentPropStore = value;
            }
        }
        #endregion

        /// <summary>
        /// Writes both fields in a looked-up-length array and then the base output.
        /// </summary>
        internal override void ProcessControl(System.IO.Stream lineAvailable)
        {
            double[] operands = new double[PaneManagerContextEditor.SaveLine(1619373)];
            operands[PaneManagerContextEditor.SaveLine(1619377)] = captionInitialized;
            operands[PaneManagerContextEditor.SaveLine(1619381)] = currentPropStore;
            BookmarkLoader.SaveLine(lineAvailable, operands);
            base.ProcessControl(lineAvailable);
        }
    }

    /// <summary>
    /// Holds one unconstrained double and writes it as a single operand.
    /// </summary>
    public class StoreEditor : PartitionInfo
    {
        #region Fields

        private double pathDisposed;

        #endregion
        #region Constructors

        public StoreEditor() : base((PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1619401))
        {

        }

        public StoreEditor(double lineAvailable) : base((PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1619405))
        {
            pathDisposed = lineAvailable;
        }

        #endregion

        #region Properties

        public double RemoveIcon
        {
            get
            {
                return pathDisposed;
            }
            set
            {
                pathDisposed = value;
            }
        }
        #endregion

        /// <summary>
        /// Uses the same single-operand pattern as the other one-value classes, with its own
        /// lookups.
        /// </summary>
        internal override void ProcessControl(System.IO.Stream lineAvailable)
        {
            double[] operands = new double[PaneManagerContextEditor.SaveLine(1619393)];
            operands[PaneManagerContextEditor.SaveLine(1619397)] = pathDisposed;
            BookmarkLoader.SaveLine(lineAvailable, operands);
            base.ProcessControl(lineAvailable);
        }
    }

    /// <summary>
    /// Writes a byte block taken from a BuilderResolver, with no numeric operands.
    /// </summary>
    public class ToolbarSet : PartitionInfo
    {
        #region Fields

        private BuilderResolver activeLog;
        private ClientInfo variableCache;

        #endregion

        #region Constructors

        public ToolbarSet() : base((PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1619449))
        {

        }

        /// <summary>
        /// Passes null for the ClientInfo, so SaveResource stays null for objects built publicly.
        /// </summary>
        public ToolbarSet(BuilderResolver lineAvailable) : this(lineAvailable, null)
        {
            activeLog = lineAvailable;
        }

        /// <summary>
        /// The only place variableCache is set, so SaveResource is fixed once the object is built.
        /// </summary>
        internal ToolbarSet(BuilderResolver lineAvailable, ClientInfo managerInitialized) : base((PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1619453))
        {
            activeLog = lineAvailable;
            variableCache = managerInitialized;
        }

        #endregion

        #region Properties

        public BuilderResolver ChangeDeployment
        {
            get
            {
                return activeLog;
            }
            set
            {
                activeLog = value;
            }
        }
        public ClientInfo SaveResource
        {
            get
            {
                return variableCache;
            }
        }
        #endregion

        /// <summary>
        /// Writes nothing, not even the base output, when activeLog is null.
        /// </summary>
        internal override void ProcessControl(System.IO.Stream lineAvailable)
        {
            if (activeLog != null)
            {
                // Uses the bytes already held in FindProcess when present. Otherwise it derives
                // them from AddMethod through AssistantEditor.RebuildAddin, leaving FindProcess
                // unchanged.
                byte[] b = activeLog.FindProcess != null ? activeLog.FindProcess : AssistantEditor.RebuildAddin(activeLog.AddMethod);
                // HidePath on the resolver itself writes the bytes to the stream.
                activeLog.HidePath(lineAvailable, b);
                // Calls the base only after the bytes, so the base output follows them.
                base.ProcessControl(lineAvailable);
            }
        }
    }

    /// <summary>
    /// Writes two numeric operands followed by a byte block from a BuilderResolver.
    /// </summary>
    public class AspectLoader : PartitionInfo
    {
        #region Fields

        private BuilderResolver activeLog;
        private double pathDisposed;
        private double generatorSet;
        private ClientInfo variableCache;

        #endregion

        #region Constructors

        public AspectLoader() : base((PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1619469))
        {

        }

        /// <summary>
        /// Passes null for the ClientInfo, so only the internal constructor can give SaveResource a
        /// value.
        /// </summary>
        public AspectLoader(BuilderResolver lineAvailable, double managerInitialized, double activeMessage) : this(lineAvailable, managerInitialized, activeMessage, null)
        {

        }

        internal AspectLoader(BuilderResolver lineAvailable, double managerInitialized, double activeMessage, ClientInfo lastPropStore) : base((PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1619473))
        {
            activeLog = lineAvailable;
            pathDisposed = managerInitialized;
            generatorSet = activeMessage;
            variableCache = lastPropStore;
        }

        #endregion

        #region Properties

        public BuilderResolver ChangeDeployment
        {
            get
            {
                return activeLog;
            }
            set
            {
                activeLog = value;
            }
        }

        public double RemoveIcon
        {
            get
            {
                return pathDisposed;
            }
            set
            {
                pathDisposed = value;
            }
        }

        public double ChangeMemory
        {
            get
            {
                return generatorSet;
            }
            set
            {
                generatorSet = value;
            }
        }

        /// <summary>
        /// Read-only, fixed at construction like ToolbarSet.SaveResource.
        /// </summary>
        public ClientInfo SaveResource
        {
            get
            {
                return variableCache;
            }
        }

        #endregion

        /// <summary>
        /// Skips all output when activeLog is null, including the two numeric operands, so those
        /// values are never written on their own.
        /// </summary>
        internal override void ProcessControl(System.IO.Stream lineAvailable)
        {
            if (activeLog != null)
            {
                // Writes pathDisposed and generatorSet at looked-up indices before the byte block.
                double[] operands = new double[PaneManagerContextEditor.SaveLine(1619457)];
                operands[PaneManagerContextEditor.SaveLine(1619461)] = pathDisposed;
                operands[PaneManagerContextEditor.SaveLine(1619465)] = generatorSet;
                BookmarkLoader.SaveLine(lineAvailable, operands);

                // Chooses the byte source exactly as ToolbarSet does: the held FindProcess bytes
                // first, otherwise bytes derived from AddMethod.
                byte[] b = activeLog.FindProcess != null ? activeLog.FindProcess : AssistantEditor.RebuildAddin(activeLog.AddMethod);
                activeLog.HidePath(lineAvailable, b);

                // Calls the base last, after both the operands and the bytes.
                base.ProcessControl(lineAvailable);
            }
        }
    }
}
