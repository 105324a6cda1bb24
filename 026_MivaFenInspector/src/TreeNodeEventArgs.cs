/*
 * Models a text run with a font (ViewSet), two CommandTables, a spacing value, an optional list of
 * AssistantDictionary sub-items and two lists of attached child runs. The run's width comes either
 * from measuring the text with the font or from adding up its sub-items' widths, and then the
 * larger of the two child-list totals is added. The run can be split to fit a width
 * (NavigateDevice), split at separator characters (JoinFile), trimmed at either end, merged with a
 * compatible neighbour (CopyConfig, then RemoveEmulator) and written to a stream (ClearDomain).
 * Copies share the font, tables and child objects but get their own lists.
 */
using System;
using System.Text;
using System.Collections.Generic;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Represents a text stub.
    /// </summary>
    public class TreeNodeEventArgs : FormEditor
    {
        #region Fields
        private double addressSet;
        /// <summary>
        /// Optional sub-items. When this is null the run is measured and written as plain text in
        /// its font; otherwise the sub-items do that work.
        /// </summary>
        private List<AssistantDictionary> queryHeader;
        /// <summary>
        /// Run text. The constructors and the GenerateResource setter turn null into an empty
        /// string.
        /// </summary>
        protected string addressMap;
        private ViewSet timer;
        private CommandTable managerInstance;
        private CommandTable previousContainer;
        private double generatorCache;
        /// <summary>
        /// userDataID and handler are the two lists of attached child runs. QuoteReference counts
        /// only the wider of their two totals.
        /// </summary>
        private List<TreeNodeEventArgs> userDataID;
        private List<TreeNodeEventArgs> handler;
        #endregion

        #region Constructors
        /// <summary>
        /// Instantiates a new instance of the <see cref="TreeNodeEventArgs"/> class.
        /// </summary>
        public TreeNodeEventArgs()
            : this(string.Empty)
        {
        }

        /// <summary>
        /// Instantiates a new instance of the <see cref="TreeNodeEventArgs"/> class for the specified text.
        /// </summary>
        /// <param name="firstContainer">The text of the stub.</param>
        public TreeNodeEventArgs(string firstContainer)
        {
            // Null text becomes an empty string, so later Length, Substring and Trim calls on the
            // text do not meet a null.
            this.addressMap = firstContainer == null ? string.Empty : firstContainer;
            // Default font: a ProcessStream built from a DeviceInvoker value that HideSolution
            // supplies and a ReduceAspect number.
            this.timer = new ProcessStream((DeviceInvoker)PaneScopeAspectDesigner.HideSolution(1620929), PaneScopeAspectDesigner.ReduceAspect(1620933));
            this.managerInstance = new CommandTable(OptionsOptions.ExitReference);
            this.userDataID = new List<TreeNodeEventArgs>();
            this.handler = new List<TreeNodeEventArgs>();
        }

        /// <summary>
        /// Instantiates a new instance of the <see cref="TreeNodeEventArgs"/> class for the specified text and font.
        /// </summary>
        /// <param name="firstContainer">The text of the stub.</param>
        /// <param name="activeAddress">The font of the stub.</param>
        public TreeNodeEventArgs(string firstContainer, ViewSet activeAddress)
        {
            this.addressMap = firstContainer == null ? string.Empty : firstContainer;
            // Unlike the SearchAction setter, this accepts a null font; BuildFile, GenerateForm
            // and QuoteReference then fall back to constants.
            this.timer = activeAddress;
            this.managerInstance = new CommandTable(OptionsOptions.ExitReference);
            this.userDataID = new List<TreeNodeEventArgs>();
            this.handler = new List<TreeNodeEventArgs>();
        }

        /// <summary>
        /// Instantiates a new instance of the stub copying the values from the given one.
        /// </summary>
        /// <param name="firstContainer">The stub to copy the values from.</param>
        internal TreeNodeEventArgs(TreeNodeEventArgs firstContainer)
        {
            // Copies the text, font, tables, spacing and the FreeCommand and SearchConnection
            // values inherited from FormEditor. The sub-item list and the EnablePage value are not
            // copied, so the copy starts with no sub-items.
            this.addressMap = firstContainer.GenerateResource;
            this.timer = firstContainer.SearchAction;
            this.managerInstance = firstContainer.QuoteView;
            this.previousContainer = firstContainer.DisposeActivator;
            this.generatorCache = firstContainer.generatorCache;
            this.activeAddress = firstContainer.FreeCommand;
            this.SearchConnection = firstContainer.SearchConnection;
            // Gives the copy new lists that hold the same child objects, so adding to or clearing
            // the copy's lists leaves the source's lists alone.
            this.userDataID = new List<TreeNodeEventArgs>();
            this.userDataID.AddRange(firstContainer.NavigateIcon);
            this.handler = new List<TreeNodeEventArgs>();
            this.handler.AddRange(firstContainer.CheckTeltanex);
        }
        #endregion

        #region Properties.Internal.Override
        internal override double BuildFile
        {
            get
            {
                // Takes the font's FreeCommand, or a constant when no font is set.
                return this.timer != null ? this.timer.FreeCommand : PaneScopeAspectDesigner.ReduceAspect(1620397);
            }
        }

        internal override double GenerateForm
        {
            get
            {
                return this.timer != null ? this.timer.SearchConnection : PaneScopeAspectDesigner.ReduceAspect(1620405);
            }
        }

        /// <summary>
        /// Example for plain text: if the font measures the text at 40, ChangeNetwork is 10 and
        /// InsertProject is 15, the width is 40 + 15 = 55. The measurement replaces the seed rather
        /// than adding to it.
        /// </summary>
        internal override double QuoteReference
        {
            get
            {
                double width = PaneScopeAspectDesigner.ReduceAspect(1620413);

                if (this.queryHeader == null)
                {
                    // With no font, a HideSolution constant alone decides whether the measuring
                    // call runs.
                    if (this.timer == null ? PaneScopeAspectDesigner.HideSolution(1620421) != 0 : this.addressMap != null)
                    {
                        width = this.timer.GenerateResource(this.addressMap);
                    }
                }
                else
                {
                    for (int i = PaneScopeAspectDesigner.HideSolution(1620425); i < this.queryHeader.Count; i = i + PaneScopeAspectDesigner.HideSolution(1620437))
                    {
                        // Only sub-items whose IncreaseDatabase code passes this comparison add
                        // their DetachControl width; the others are skipped.
                        if (((int)this.queryHeader[i].IncreaseDatabase == PaneScopeAspectDesigner.HideSolution(1620429) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1620433))
                        {
                            width = width + this.queryHeader[i].DetachControl();
                        }
                    }
                }

                // The two child lists are weighed against each other, and only the larger total is
                // added.
                width = width + System.Math.Max(this.ChangeNetwork, this.InsertProject);
                return width;
            }
        }

        internal double ChangeNetwork
        {
            get
            {
                double total = PaneScopeAspectDesigner.ReduceAspect(1620441);

                for (int i = PaneScopeAspectDesigner.HideSolution(1620449); i < this.userDataID.Count; i = i + PaneScopeAspectDesigner.HideSolution(1620453))
                {
                    // Recursive: each child's QuoteReference includes its own sub-items and
                    // children.
                    total = total + this.userDataID[i].QuoteReference;
                }

                return total;
            }
        }

        internal double DisconnectXmlFile
        {
            get
            {
                double maximum = PaneScopeAspectDesigner.ReduceAspect(1620457);

                for (int i = PaneScopeAspectDesigner.HideSolution(1620465); i < this.userDataID.Count; i = i + PaneScopeAspectDesigner.HideSolution(1620469))
                {
                    maximum = System.Math.Max(this.userDataID[i].GenerateForm, maximum);
                }

                // Own GenerateForm less a ReduceAspect factor times the largest GenerateForm among
                // the userDataID children.
                return this.GenerateForm - PaneScopeAspectDesigner.ReduceAspect(1620473) * maximum;
            }
        }

        internal double InsertProject
        {
            get
            {
                double total = PaneScopeAspectDesigner.ReduceAspect(1620481);

                for (int i = PaneScopeAspectDesigner.HideSolution(1620489); i < this.handler.Count; i = i + PaneScopeAspectDesigner.HideSolution(1620493))
                {
                    total = total + this.handler[i].QuoteReference;
                }

                return total;
            }
        }

        internal double FindBuilder
        {
            get
            {
                double maximum = PaneScopeAspectDesigner.ReduceAspect(1620497);

                for (int i = PaneScopeAspectDesigner.HideSolution(1620505); i < this.handler.Count; i = i + PaneScopeAspectDesigner.HideSolution(1620509))
                {
                    maximum = System.Math.Max(this.handler[i].GenerateForm, maximum);
                }

                // A ReduceAspect factor times the largest GenerateForm among the handler children;
                // the run's own value plays no part here.
                return PaneScopeAspectDesigner.ReduceAspect(1620513) * maximum;
            }
        }

        internal override double EnablePage
        {
            get
            {
                return this.addressSet;
            }

            set
            {
                this.addressSet = value;
            }
        }

        internal override bool PrintNetwork
        {
            get
            {
                // Scans the text for one character code given by HideSolution and returns one
                // constant-derived result at the first match. Empty text, or text without that
                // character, gets the other result.
                for (int i = PaneScopeAspectDesigner.HideSolution(1620521); i < this.addressMap.Length; i = i + PaneScopeAspectDesigner.HideSolution(1620533))
                {
                    if (this.addressMap[i] == PaneScopeAspectDesigner.HideSolution(1620525))
                    {
                        return PaneScopeAspectDesigner.HideSolution(1620529) != 0;
                    }
                }

                return PaneScopeAspectDesigner.HideSolution(1620537) != 0;
            }
        }

        /// <summary>
        /// Exposes the sub-item list itself; setting null switches the run back to the plain-text
        /// path.
        /// </summary>
        internal List<AssistantDictionary> PublishServer
        {
            get
            {
                return this.queryHeader;
            }

            set
            {
                this.queryHeader = value;
            }
        }
        #endregion

        #region Properties.Public
        /// <summary>
        /// Gets or sets the text of the stub.
        /// </summary>
        /// <value>The text of the stub.</value>
        public string GenerateResource
        {
            get
            {
                return this.addressMap;
            }

            set
            {
                this.addressMap = value == null ? string.Empty : value;
            }
        }

        /// <summary>
        /// Gets or sets the font of the stub.
        /// </summary>
        public ViewSet SearchAction
        {
            get
            {
                return this.timer;
            }

            set
            {
                // Rejects null here even though the two-argument constructor accepts it.
                if (value == null)
                {
                    throw new ArgumentNullException(ImageOptionsAspectDesigner.BuildDomain(109410));
                }

                this.timer = value;
            }
        }

        public CommandTable QuoteView
        {
            get
            {
                return this.managerInstance;
            }

            set
            {
                this.managerInstance = value;
            }
        }

        public CommandTable DisposeActivator
        {
            get
            {
                return this.previousContainer;
            }

            set
            {
                this.previousContainer = value;
            }
        }

        public double SortDisk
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

        /// <summary>
        /// Returns the live list, so callers such as Allocate and JoinFile change the run's own
        /// children through it.
        /// </summary>
        public List<TreeNodeEventArgs> NavigateIcon
        {
            get
            {
                return this.userDataID;
            }
        }

        public List<TreeNodeEventArgs> CheckTeltanex
        {
            get
            {
                return this.handler;
            }
        }
        #endregion

        #region Methods.Public
        /// <summary>
        /// Returns the text of the stub.
        /// </summary>
        /// <returns>The text of the stub.</returns>
        public override string ToString()
        {
            return this.addressMap;
        }
        #endregion

        #region Methods.Internal
        /// <summary>
        /// The piece keeps the font and tables but loses both child lists and the sub-items, so
        /// attachments stay with the original. Substring throws ArgumentOutOfRangeException when
        /// the range falls outside the text.
        /// </summary>
        internal virtual TreeNodeEventArgs Allocate(int firstContainer, int activeAddress)
        {
            TreeNodeEventArgs copy = new TreeNodeEventArgs(this);
            copy.GenerateResource = this.GenerateResource.Substring(firstContainer, activeAddress);
            copy.NavigateIcon.Clear();
            copy.CheckTeltanex.Clear();
            return copy;
        }

        /// <summary>
        /// Splits the text so that the head fits in the given width, measuring one character at a
        /// time with the font. Example: with 10 already used, a next character of 5 and a limit of
        /// 12, the loop stops because 15 exceeds 12, and the split falls before that character. The
        /// head loses its children and the tail keeps them. When everything fits, or the run has
        /// sub-items, the array holds this instance itself.
        /// </summary>
        internal virtual TreeNodeEventArgs[] NavigateDevice(double firstContainer)
        {
            TreeNodeEventArgs[] parts = null;
            double width = PaneScopeAspectDesigner.ReduceAspect(1620541);

            if (this.queryHeader == null)
            {
                if (this.timer == null ? PaneScopeAspectDesigner.HideSolution(1620549) != 0 : this.addressMap != null)
                {
                    int i = PaneScopeAspectDesigner.HideSolution(1620553);
                    while (i < this.addressMap.Length)
                    {
                        double charWidth = this.timer.GenerateResource(this.addressMap[i].ToString());
                        if (width + charWidth > firstContainer)
                        {
                            break;
                        }

                        width = width + charWidth;
                        i = i + PaneScopeAspectDesigner.HideSolution(1620557);
                    }

                    if (i < this.addressMap.Length)
                    {
                        TreeNodeEventArgs head = new TreeNodeEventArgs(this);
                        head.GenerateResource = this.GenerateResource.Substring(PaneScopeAspectDesigner.HideSolution(1620561), i);
                        head.NavigateIcon.Clear();
                        head.CheckTeltanex.Clear();

                        TreeNodeEventArgs tail = new TreeNodeEventArgs(this);
                        tail.GenerateResource = this.GenerateResource.Substring(i);
                        parts = new TreeNodeEventArgs[PaneScopeAspectDesigner.HideSolution(1620565)];
                        parts[PaneScopeAspectDesigner.HideSolution(1620569)] = head;
                        parts[PaneScopeAspectDesigner.HideSolution(1620573)] = tail;
                    }
                    else
                    {
                        parts = new TreeNodeEventArgs[PaneScopeAspectDesigner.HideSolution(1620577)];
                        parts[PaneScopeAspectDesigner.HideSolution(1620581)] = this;
                    }
                }
            }

            if (parts == null)
            {
                parts = new TreeNodeEventArgs[PaneScopeAspectDesigner.HideSolution(1620585)];
                parts[PaneScopeAspectDesigner.HideSolution(1620589)] = this;
            }

            return parts;
        }

        /// <summary>
        /// Trims the leading characters and passes the same trim on to one sub-item, at an index
        /// HideSolution gives.
        /// </summary>
        internal void EditStub(char[] firstContainer)
        {
            this.addressMap = this.addressMap.TrimStart(firstContainer);
            if (this.queryHeader == null ? PaneScopeAspectDesigner.HideSolution(1620597) != 0 : this.queryHeader.Count > PaneScopeAspectDesigner.HideSolution(1620593))
            {
                this.queryHeader[PaneScopeAspectDesigner.HideSolution(1620601)].ToggleResource(firstContainer);
            }
        }

        internal void ListConfig(char[] firstContainer)
        {
            // Only the run's own text is trimmed here. After that, sub-items are removed from the
            // end while the last one reports DeployProject, and the loop stops at the first that
            // does not.
            this.addressMap = this.addressMap.TrimEnd(firstContainer);

            if (this.queryHeader == null ? PaneScopeAspectDesigner.HideSolution(1620609) != 0 : this.queryHeader.Count > PaneScopeAspectDesigner.HideSolution(1620605))
            {
                while (this.queryHeader.Count > PaneScopeAspectDesigner.HideSolution(1620621))
                {
                    if (this.queryHeader[this.queryHeader.Count - PaneScopeAspectDesigner.HideSolution(1620613)].DeployProject)
                    {
                        this.queryHeader.RemoveAt(this.queryHeader.Count - PaneScopeAspectDesigner.HideSolution(1620617));
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the text from the sub-items' BuildFile strings in only one DialogManager mode,
        /// and only when sub-items exist.
        /// </summary>
        internal void UpdateIcon(DialogManager firstContainer)
        {
            if (this.queryHeader != null)
            {
                if ((int)firstContainer == PaneScopeAspectDesigner.HideSolution(1620625))
                {
                    List<string> parts = new List<string>();
                    AssistantDictionary previous = null;
                    int insertIndex = PaneScopeAspectDesigner.HideSolution(1620629);

                    // Visits the sub-items from last to first. Items with one InsertBookmark code
                    // are appended. An item that starts a run of other items is appended and its
                    // position remembered, and later items of that run are inserted at that
                    // position. The run therefore comes out in its forward order while the runs as
                    // a whole are reversed.
                    for (int i = this.queryHeader.Count - PaneScopeAspectDesigner.HideSolution(1620633); (i < PaneScopeAspectDesigner.HideSolution(1620657) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1620661); i = i - PaneScopeAspectDesigner.HideSolution(1620653))
                    {
                        if ((int)this.queryHeader[i].InsertBookmark == PaneScopeAspectDesigner.HideSolution(1620637))
                        {
                            parts.Add(this.queryHeader[i].BuildFile);
                        }
                        else
                        {
                            if (previous == null ? PaneScopeAspectDesigner.HideSolution(1620645) != 0 : (int)previous.InsertBookmark == PaneScopeAspectDesigner.HideSolution(1620641))
                            {
                                parts.Add(this.queryHeader[i].BuildFile);
                                insertIndex = parts.Count - PaneScopeAspectDesigner.HideSolution(1620649);
                            }
                            else
                            {
                                parts.Insert(insertIndex, this.queryHeader[i].BuildFile);
                            }
                        }

                        previous = this.queryHeader[i];
                    }

                    StringBuilder builder = new StringBuilder();
                    for (int k = PaneScopeAspectDesigner.HideSolution(1620665); k < parts.Count; k = k + PaneScopeAspectDesigner.HideSolution(1620669))
                    {
                        builder.Append(parts[k]);
                    }

                    this.addressMap = builder.ToString();
                }
            }
        }

        internal List<TreeNodeEventArgs> JoinFile(DialogManager firstContainer)
        {
            List<TreeNodeEventArgs> result = new List<TreeNodeEventArgs>();
            TreeNodeEventArgs piece = null;
            int start = PaneScopeAspectDesigner.HideSolution(1620673);
            int end = PaneScopeAspectDesigner.HideSolution(1620677);

            // Cleans the text with two BuildDomain replacements before splitting. The source piece
            // comes from Allocate, so it carries no children.
            string text = this.addressMap.Replace(ImageOptionsAspectDesigner.BuildDomain(92377), string.Empty);
            text = text.Replace(ImageOptionsAspectDesigner.BuildDomain(31491), ImageOptionsAspectDesigner.BuildDomain(1317));

            TreeNodeEventArgs source = this.Allocate(PaneScopeAspectDesigner.HideSolution(1620681), this.GenerateResource.Length);
            source.GenerateResource = text;
            char[] separators = new char[PaneScopeAspectDesigner.HideSolution(1620685)];
            separators[PaneScopeAspectDesigner.HideSolution(1620689)] = (char)PaneScopeAspectDesigner.HideSolution(1620693);
            separators[PaneScopeAspectDesigner.HideSolution(1620697)] = (char)PaneScopeAspectDesigner.HideSolution(1620701);

            // Each pass finds the next separator after start. With none left, the rest of the text
            // becomes the final piece, and setting end to start ends the loop.
            while ((start == end ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1620749))
            {
                end = text.IndexOfAny(separators, start);
                if (end == PaneScopeAspectDesigner.HideSolution(1620705))
                {
                    piece = source.Allocate(start, text.Length - start);
                    end = start;
                }
                else
                {
                    // Moves end over consecutive copies of one character, then steps it back under
                    // the next test so that the piece stops on the intended last character.
                    while (end >= text.Length ? PaneScopeAspectDesigner.HideSolution(1620717) != 0 : text[end] == PaneScopeAspectDesigner.HideSolution(1620713))
                    {
                        end = end + PaneScopeAspectDesigner.HideSolution(1620709);
                    }

                    if (end >= text.Length ? PaneScopeAspectDesigner.HideSolution(1620729) != 0 : (text[end] == PaneScopeAspectDesigner.HideSolution(1620721) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1620725))
                    {
                        end = end - PaneScopeAspectDesigner.HideSolution(1620733);
                    }

                    piece = source.Allocate(start, end - start + PaneScopeAspectDesigner.HideSolution(1620737));
                    start = end + PaneScopeAspectDesigner.HideSolution(1620741);
                }

                // Empty pieces are dropped, so runs of separators do not yield blank runs.
                if (piece.GenerateResource.Length > PaneScopeAspectDesigner.HideSolution(1620745))
                {
                    result.Add(piece);
                }
            }

            // All of the original's children go to the last piece only, so they count once in
            // later width sums.
            if (result.Count > PaneScopeAspectDesigner.HideSolution(1620753))
            {
                for (int i = PaneScopeAspectDesigner.HideSolution(1620757); i < this.userDataID.Count; i = i + PaneScopeAspectDesigner.HideSolution(1620765))
                {
                    result[result.Count - PaneScopeAspectDesigner.HideSolution(1620761)].NavigateIcon.Add(this.userDataID[i]);
                }

                for (int i = PaneScopeAspectDesigner.HideSolution(1620769); i < this.handler.Count; i = i + PaneScopeAspectDesigner.HideSolution(1620777))
                {
                    result[result.Count - PaneScopeAspectDesigner.HideSolution(1620773)].CheckTeltanex.Add(this.handler[i]);
                }
            }

            return result;
        }

        /// <summary>
        /// Two runs may merge only when they share the font, both tables and FreeCommand (compared
        /// with ==) and the child lists pass the emptiness checks. A ContextList and any other type
        /// get constant answers.
        /// </summary>
        internal override bool CopyConfig(FormEditor firstContainer)
        {
            bool result = PaneScopeAspectDesigner.HideSolution(1620781) != 0;

            TreeNodeEventArgs other = firstContainer as TreeNodeEventArgs;
            if (other != null)
            {
                result = this.timer == other.SearchAction && this.managerInstance == other.QuoteView && this.previousContainer == other.DisposeActivator ? this.activeAddress == other.FreeCommand : PaneScopeAspectDesigner.HideSolution(1620785) != 0;
                result = result && this.userDataID.Count == 0 && this.handler.Count == 0 && other.userDataID.Count == 0 ? other.userDataID.Count == PaneScopeAspectDesigner.HideSolution(1620789) : PaneScopeAspectDesigner.HideSolution(1620793) != 0;
            }

            if (firstContainer is ContextList)
            {
                result = PaneScopeAspectDesigner.HideSolution(1620797) != 0;
            }

            return result;
        }

        /// <summary>
        /// Appends the other run's sub-items, text and children to this run.
        /// ComponentType.ClearDomain calls it only after CopyConfig agrees, and removes the other
        /// run afterwards.
        /// </summary>
        internal override void RemoveEmulator(FormEditor firstContainer)
        {
            TreeNodeEventArgs other = firstContainer as TreeNodeEventArgs;
            if (other != null)
            {
                if (this.queryHeader == null ? PaneScopeAspectDesigner.HideSolution(1620801) != 0 : other.PublishServer != null)
                {
                    this.queryHeader.AddRange(other.PublishServer);
                }

                this.addressMap = this.addressMap + other.GenerateResource;
                this.userDataID.AddRange(other.userDataID);
                this.handler.AddRange(other.handler);
            }
        }

        /// <summary>
        /// Writes the run to the stream. Plain text is encoded by the font (DisconnectXmlFile when
        /// a target width is given, otherwise ChangeNetwork) and written through RemoveToolbar.
        /// With sub-items, each one writes itself through CleanEditor.
        /// </summary>
        internal override bool ClearDomain(System.IO.Stream firstContainer, byte[] activeAddress, byte[] userDataDisposed, double currentNode)
        {
            if (this.queryHeader == null)
            {
                byte[] data;
                if (currentNode > PaneScopeAspectDesigner.ReduceAspect(1620805))
                {
                    data = this.timer.DisconnectXmlFile(this.addressMap, currentNode, this.timer.InsertProject);
                }
                else
                {
                    data = this.timer.ChangeNetwork(this.addressMap, this.timer.InsertProject);
                }

                StreamOptions.RemoveToolbar(firstContainer, data);
                return PaneScopeAspectDesigner.HideSolution(1620813) != 0;
            }
            else
            {
                double spacing = PaneScopeAspectDesigner.ReduceAspect(1620817);
                int first = PaneScopeAspectDesigner.HideSolution(1620825);
                int last = this.queryHeader.Count - PaneScopeAspectDesigner.HideSolution(1620829);

                // Example: with a target of 100, counted sub-item widths of 80 and 4 flagged
                // sub-items, the spacing is (100 - 80) / 4 = 5 per flagged sub-item.
                if (currentNode > PaneScopeAspectDesigner.ReduceAspect(1620833))
                {
                    int count = PaneScopeAspectDesigner.HideSolution(1620841);
                    double width = PaneScopeAspectDesigner.ReduceAspect(1620845);
                    int i = first;
                    while ((i > last ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1620865))
                    {
                        if ((int)this.queryHeader[i].IncreaseDatabase != PaneScopeAspectDesigner.HideSolution(1620853))
                        {
                            if (this.queryHeader[i].DeployProject)
                            {
                                count = count + PaneScopeAspectDesigner.HideSolution(1620857);
                            }

                            width = width + this.queryHeader[i].DetachControl();
                        }

                        i = i + PaneScopeAspectDesigner.HideSolution(1620861);
                    }

                    if (count > PaneScopeAspectDesigner.HideSolution(1620869))
                    {
                        spacing = (currentNode - width) / count;
                        // The target is reset once its slack has been turned into spacing, so the
                        // sub-items receive the reset value instead of the full width.
                        currentNode = PaneScopeAspectDesigner.ReduceAspect(1620873);
                    }
                }

                for (int j = first; (j > last ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1620921); j = j + PaneScopeAspectDesigner.HideSolution(1620917))
                {
                    if ((int)this.queryHeader[j].IncreaseDatabase == PaneScopeAspectDesigner.HideSolution(1620881))
                    {
                        continue;
                    }

                    bool written = this.queryHeader[j].CleanEditor(firstContainer, activeAddress, userDataDisposed, currentNode);
                    // Depending on CleanEditor's reported result, the sub-item's own width is also
                    // written as an advance.
                    if ((written ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1620885))
                    {
                        StreamOptions.BatchBuildDeployment(firstContainer, this.queryHeader[j].DetachControl(), PaneScopeAspectDesigner.ReduceAspect(1620889));
                    }

                    // Spacing goes out only after sub-items that report DeployProject, and only
                    // when it exceeds a ReduceAspect threshold.
                    if (this.queryHeader[j].DeployProject == true ? spacing > PaneScopeAspectDesigner.ReduceAspect(1620897) : PaneScopeAspectDesigner.HideSolution(1620905) != 0)
                    {
                        StreamOptions.BatchBuildDeployment(firstContainer, spacing, PaneScopeAspectDesigner.ReduceAspect(1620909));
                    }
                }

                return PaneScopeAspectDesigner.HideSolution(1620925) != 0;
            }
        }
        #endregion
    }
}
