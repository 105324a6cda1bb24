/*
 * Resizes a container's component columns to the size of its main column so they can be emitted
 * row by row together with it. For each component the constructor computes a column size and
 * compares it with the main size, which picks one of five rules: skip, copy, expand horizontally,
 * expand both ways, or expand by stored factors. Every expanding column gets its own
 * NodeStackAspectDesigner buffer. Allocate marks the current block of rows as used up and sets a
 * row budget. Each NavigateDevice call then refills all columns whenever a new block starts, and
 * passes a slice of rows to container.outputSet. The rule helpers share valuesPosition, nameSet
 * and lastColor with NavigateDevice instead of taking them as parameters.
 */
namespace MivaFen.Inspector {
    /// <summary>
    /// Expands component columns to the size of the main column.
    /// </summary>
    internal class ToolbarEventArgsAspectDesigner : ControlLoaderAspectDesigner {
        
        /// <summary>
        /// Container aggregator logic.
        /// </summary>
        private ActivitySerializerAspectDesigner container;
        
        /// <summary>
        /// Column writers.
        /// </summary>
        private NodeStackAspectDesigner[] lockAvailable;
        
        /// <summary>
        /// Track column writes.
        /// </summary>
        private int[] lastColor;
        
        /// <summary>
        /// Aggregation function for each column.
        /// </summary>
        private ToolbarEventArgsAspectDesigner.RegistryScopeAspectDesigner[] managerLength;
        
        /// <summary>
        /// Current column.
        /// </summary>
        private int valuesPosition;
        
        /// <summary>
        /// Current segment.
        /// </summary>
        private int nameSet;
        
        /// <summary>
        /// Current row.
        /// </summary>
        private int outputLength;
        
        /// <summary>
        /// Readable rows.
        /// </summary>
        private int handler;
        
        /// <summary>
        /// Rows of each column per segment.
        /// </summary>
        private int[] colorMap;
        
        /// <summary>
        /// Horizontal expansion factor.
        /// </summary>
        private byte[] parentFont;
        
        /// <summary>
        /// Vertical expansion factor.
        /// </summary>
        private byte[] colorSet;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="ToolbarEventArgsAspectDesigner"/> class.
        /// </summary>
        /// <param name="container">
        /// Container aggregator logic.
        /// </param>
        public ToolbarEventArgsAspectDesigner(ActivitySerializerAspectDesigner container) {
            // All per-column arrays are indexed by component index below, so each must hold at
            // least container.zx entries.
            this.lockAvailable = new NodeStackAspectDesigner[PaneScopeAspectDesigner.HideSolution(2955546)];
            this.lastColor = new int[PaneScopeAspectDesigner.HideSolution(2955550)];
            this.managerLength = new ToolbarEventArgsAspectDesigner.RegistryScopeAspectDesigner[PaneScopeAspectDesigner.HideSolution(2955554)];
            this.colorMap = new int[PaneScopeAspectDesigner.HideSolution(2955558)];
            this.parentFont = new byte[PaneScopeAspectDesigner.HideSolution(2955562)];
            this.colorSet = new byte[PaneScopeAspectDesigner.HideSolution(2955566)];
            this.container = container;
            this.ahu = (PaneScopeAspectDesigner.HideSolution(2955570) != 0);
            // If currentFont is already set on the container, an error code is reported through
            // addressMap, but construction still goes on to examine every component.
            if (container.currentFont) {
                container.addressMap(((DirectoryHelperAspectDesigner)(PaneScopeAspectDesigner.HideSolution(2955574))));
            }
            for (int index = PaneScopeAspectDesigner.HideSolution(2955578); (index < container.zx); index = (index + PaneScopeAspectDesigner.HideSolution(2955622))) {
                ActionCollectionAspectDesigner component = container.DisposePartition[index];
                // Column size is the product of two component values divided by a container
                // maximum. For example, 16 × 1 / 2 gives 8, and integer division drops any
                // remainder.
                int columnWidth = ((component.NavigateDevice * component.previousContainer) 
                            / container.sessionInstance);
                int columnHeight = ((component.SearchConnection * component.generatorCache) 
                            / container.reasonSet);
                int mainWidth = container.managerPosition;
                int mainHeight = container.childVersion;
                // colorMap keeps each column's height in rows. NavigateDevice multiplies it by the
                // caller's offset to find where a block starts in that column's view.
                this.colorMap[index] = columnHeight;
                // Components whose lockAvailable flag is false get the skip rule and no buffer, so
                // their view is never read.
                if (!component.lockAvailable) {
                    this.managerLength[index] = ((ToolbarEventArgsAspectDesigner.RegistryScopeAspectDesigner)(PaneScopeAspectDesigner.HideSolution(2955582)));
                }
                else {
                    // A column of exactly the main size is copied. It gets no buffer of its own,
                    // because the copy rule stores the caller's view directly.
                    if ((columnWidth == mainWidth) 
                                && (columnHeight == mainHeight)) {
                        this.managerLength[index] = ((ToolbarEventArgsAspectDesigner.RegistryScopeAspectDesigner)(PaneScopeAspectDesigner.HideSolution(2955586)));
                    }
                    else {
                        // A column whose width times a fixed constant equals the main width, with
                        // the same height, is expanded only horizontally.
                        if (((columnWidth * PaneScopeAspectDesigner.HideSolution(2955590)) 
                                    == mainWidth) 
                                    && (columnHeight == mainHeight)) {
                            this.managerLength[index] = ((ToolbarEventArgsAspectDesigner.RegistryScopeAspectDesigner)(PaneScopeAspectDesigner.HideSolution(2955594)));
                        }
                        else {
                            // A column smaller by fixed constants in both directions gets the rule
                            // that expands horizontally and copies rows vertically.
                            if (((columnWidth * PaneScopeAspectDesigner.HideSolution(2955598)) 
                                        == mainWidth) 
                                        && ((columnHeight * PaneScopeAspectDesigner.HideSolution(2955602)) 
                                        == mainHeight)) {
                                this.managerLength[index] = ((ToolbarEventArgsAspectDesigner.RegistryScopeAspectDesigner)(PaneScopeAspectDesigner.HideSolution(2955606)));
                            }
                            else {
                                // Any other whole-number ratio uses the general rule with
                                // per-column factors. For example, main 16×16 and column 4×8 give
                                // horizontal factor 4 and vertical factor 2. A zero column width
                                // or height throws DivideByZeroException at this test.
                                if (((mainWidth % columnWidth) 
                                            == 0) 
                                            && ((mainHeight % columnHeight) 
                                            == 0)) {
                                    this.managerLength[index] = ((ToolbarEventArgsAspectDesigner.RegistryScopeAspectDesigner)(PaneScopeAspectDesigner.HideSolution(2955610)));
                                    this.parentFont[index] = ((byte)((mainWidth / columnWidth)));
                                    this.colorSet[index] = ((byte)((mainHeight / columnHeight)));
                                }
                                else {
                                    // Sizes that do not divide evenly report an error through
                                    // addressMap. The column keeps the default rule value zero,
                                    // which is skip, but still gets a buffer below.
                                    container.addressMap(((DirectoryHelperAspectDesigner)(PaneScopeAspectDesigner.HideSolution(2955614))));
                                }
                            }
                        }
                        // Each non-copy column gets a private buffer sized from colorAvailable,
                        // managerPosition and childVersion, so the expansion helpers never write
                        // into the caller's views.
                        NodeStackAspectDesigner view = new NodeStackAspectDesigner();
                        view.firstContainer(ConnectionAspectDesigner.userDataDisposed(ContextHelperAspectDesigner.userDataDisposed(container.colorAvailable, container.managerPosition), container.childVersion), null, PaneScopeAspectDesigner.HideSolution(2955618));
                        this.lockAvailable[index] = view;
                    }
                }
            }
        }
        
        /// <summary>
        /// Captures aggregation meta data.
        /// </summary>
        /// <inheritdoc />
        public override void Allocate() {
            // Setting outputLength to childVersion marks the current block as used up, which makes
            // the next NavigateDevice call refill every column before emitting anything. handler
            // is the total row budget taken from lastData.
            this.outputLength = this.container.childVersion;
            this.handler = this.container.lastData;
        }
        
        /// <summary>
        /// Aggregates column to main column.
        /// </summary>
        /// <inheritdoc />
        public override void NavigateDevice(NodeStackAspectDesigner[] views, ref int offset, int userDataDisposed, byte[][] localeable, ref int transports, int firstManager) {
            // A new block starts only after all childVersion rows of the previous block have been
            // emitted, so a block can span several calls.
            if ((this.outputLength >= this.container.childVersion)) {
                for (int index = PaneScopeAspectDesigner.HideSolution(2955402); (index < this.container.zx); index = (index + PaneScopeAspectDesigner.HideSolution(2955410))) {
                    // lastColor is reset for each column. Only the copy rule overwrites it with
                    // the block start in the caller's view, because the other rules fill their own
                    // buffer.
                    this.lastColor[index] = PaneScopeAspectDesigner.HideSolution(2955406);
                    this.valuesPosition = index;
                    // nameSet is the first source row of this block for the column. For example,
                    // offset 2 with column height 8 gives row 16.
                    this.nameSet = (offset * this.colorMap[index]);
                    // valuesPosition and nameSet must be set before this call, because every rule
                    // helper reads both fields.
                    this.firstContainer(views[index]);
                }
                this.outputLength = PaneScopeAspectDesigner.HideSolution(2955414);
            }
            // Rows to emit are the rest of the block, capped by the remaining budget and by the
            // output space left. For example, childVersion 16, outputLength 10, handler 100,
            // firstManager 20 and transports 17 give min(6, 100, 3) = 3.
            int num = (this.container.childVersion - this.outputLength);
            if ((num > this.handler)) {
                num = this.handler;
            }
            // firstManager is passed by value, so turning it into the remaining space does not
            // affect the caller.
            firstManager = (firstManager - transports);
            if ((num > firstManager)) {
                num = firstManager;
            }
            // Hands every column's view, with its start row in lastColor, to outputSet, which
            // fills num rows starting at output row transports.
            this.container.outputSet.firstContainer(this.lockAvailable, this.lastColor, this.outputLength, localeable, transports, num);
            // transports and offset are ref parameters, so the caller sees how far output has been
            // filled. offset advances only once a whole block has been emitted.
            transports = (transports + num);
            // The budget and the row counter change by the same amount. When handler reaches zero,
            // later calls emit nothing.
            this.handler = (this.handler - num);
            this.outputLength = (this.outputLength + num);
            if ((this.outputLength >= this.container.childVersion)) {
                offset = (offset + PaneScopeAspectDesigner.HideSolution(2955418));
            }
        }
        
        /// <summary>
        /// Initialize column.
        /// </summary>
        /// <param name="view">Column view.</param>
        private void firstContainer(NodeStackAspectDesigner view) {
            // Dispatches on the rule the constructor chose for the current column. An unknown
            // value reports an error through addressMap and leaves the column unchanged.
            switch (this.managerLength[this.valuesPosition]) {
                case ToolbarEventArgsAspectDesigner.RegistryScopeAspectDesigner.firstContainer:
                    ToolbarEventArgsAspectDesigner.activeAddress();
                    return;
                case ToolbarEventArgsAspectDesigner.RegistryScopeAspectDesigner.activeAddress:
                    this.userDataDisposed(view);
                    return;
                case ToolbarEventArgsAspectDesigner.RegistryScopeAspectDesigner.userDataDisposed:
                    this.currentNode(view);
                    return;
                case ToolbarEventArgsAspectDesigner.RegistryScopeAspectDesigner.currentNode:
                    this.addressSet(view);
                    return;
                case ToolbarEventArgsAspectDesigner.RegistryScopeAspectDesigner.addressSet:
                    this.queryHeader(view);
                    return;
                default:
                    this.container.addressMap(((DirectoryHelperAspectDesigner)(PaneScopeAspectDesigner.HideSolution(2955422))));
                    return;
            }
        }
        
        /// <summary>
        /// Skip column aggregation.
        /// </summary>
        private static void activeAddress() {
        }
        
        /// <summary>
        /// Copy column.
        /// </summary>
        /// <param name="view">Column view.</param>
        private void userDataDisposed(NodeStackAspectDesigner view) {
            // The copy rule keeps a reference to the caller's view, so output reads its rows
            // directly from nameSet onward without copying any bytes.
            this.lockAvailable[this.valuesPosition] = view;
            this.lastColor[this.valuesPosition] = this.nameSet;
        }
        
        /// <summary>
        /// Expand column horizontally.
        /// </summary>
        /// <param name="view">Column view.</param>
        private void currentNode(NodeStackAspectDesigner view) {
            // Target row r takes source row nameSet plus r, and every source byte is written to
            // two neighbouring target positions.
            NodeStackAspectDesigner column = this.lockAvailable[this.valuesPosition];
            for (int row = PaneScopeAspectDesigner.HideSolution(2955426); (row < this.container.childVersion); row = (row + PaneScopeAspectDesigner.HideSolution(2955450))) {
                int position = (this.nameSet + row);
                byte[] sourceRow = view[position];
                byte[] targetRow = column[row];
                int sourceIndex = PaneScopeAspectDesigner.HideSolution(2955434);
                // The loop ends on the target index, which advances after each of the two writes,
                // while sourceIndex advances once per pair.
                for (int index = PaneScopeAspectDesigner.HideSolution(2955430); (index < this.container.colorAvailable); sourceIndex = (sourceIndex + PaneScopeAspectDesigner.HideSolution(2955446))) {
                    byte recordId = sourceRow[sourceIndex];
                    targetRow[index] = recordId;
                    index = (index + PaneScopeAspectDesigner.HideSolution(2955438));
                    targetRow[index] = recordId;
                    index = (index + PaneScopeAspectDesigner.HideSolution(2955442));
                }
            }
        }
        
        /// <summary>
        /// Expand column horizontally and vertically.
        /// </summary>
        /// <param name="view">Column view.</param>
        private void addressSet(NodeStackAspectDesigner view) {
            // Source rows advance by a constant per filled target row, so several target rows come
            // from each source row.
            NodeStackAspectDesigner column = this.lockAvailable[this.valuesPosition];
            int sourceContainer = PaneScopeAspectDesigner.HideSolution(2955454);
            for (int count = PaneScopeAspectDesigner.HideSolution(2955458); (count < this.container.childVersion); count = (count + PaneScopeAspectDesigner.HideSolution(2955494))) {
                int position = (this.nameSet + sourceContainer);
                byte[] sourceRow = view[position];
                byte[] targetRow = column[count];
                int sourceIndex = PaneScopeAspectDesigner.HideSolution(2955466);
                for (int index = PaneScopeAspectDesigner.HideSolution(2955462); (index < this.container.colorAvailable); sourceIndex = (sourceIndex + PaneScopeAspectDesigner.HideSolution(2955478))) {
                    byte recordId = sourceRow[sourceIndex];
                    targetRow[index] = recordId;
                    index = (index + PaneScopeAspectDesigner.HideSolution(2955470));
                    targetRow[index] = recordId;
                    index = (index + PaneScopeAspectDesigner.HideSolution(2955474));
                }
                // After a target row is widened, ContextHelperAspectDesigner.addressSet copies it
                // into the following rows of the same buffer. This reuses the widened row instead
                // of widening it again.
                ContextHelperAspectDesigner.addressSet(column, count, column, (count + PaneScopeAspectDesigner.HideSolution(2955482)), PaneScopeAspectDesigner.HideSolution(2955486), this.container.colorAvailable);
                sourceContainer = (sourceContainer + PaneScopeAspectDesigner.HideSolution(2955490));
            }
        }
        
        /// <summary>
        /// Expand column by its horizontal and vertical factors.
        /// </summary>
        /// <param name="view">Column view.</param>
        private void queryHeader(NodeStackAspectDesigner view) {
            // The factors come from the constructor's whole-number division, and neither is zero
            // when this rule was chosen.
            NodeStackAspectDesigner column = this.lockAvailable[this.valuesPosition];
            int horizontalFactor = this.parentFont[this.valuesPosition];
            int verticalFactor = this.colorSet[this.valuesPosition];
            int x = PaneScopeAspectDesigner.HideSolution(2955498);
            // row jumps by verticalFactor, so one source row is read per group of target rows; x
            // counts the source rows read so far.
            for (int row = PaneScopeAspectDesigner.HideSolution(2955502); (row < this.container.childVersion); row = (row + verticalFactor)) {
                int position = (this.nameSet + x);
                byte[] sourceRow = view[position];
                byte[] targetRow = column[row];
                int innerLocation = PaneScopeAspectDesigner.HideSolution(2955510);
                // The loop stops on the target position innerLocation and not on y, so only as
                // many source bytes are read as colorAvailable needs.
                for (int y = PaneScopeAspectDesigner.HideSolution(2955506); (innerLocation < this.container.colorAvailable); y = (y + PaneScopeAspectDesigner.HideSolution(2955526))) {
                    byte value = sourceRow[y];
                    // Each source byte is written horizontalFactor times in a row. For example,
                    // factor 4 turns the bytes 1, 2 into 1, 1, 1, 1, 2, 2, 2, 2.
                    for (int index = horizontalFactor; (index > PaneScopeAspectDesigner.HideSolution(2955522)); index = (index - PaneScopeAspectDesigner.HideSolution(2955518))) {
                        int targetIndex = innerLocation;
                        innerLocation = (targetIndex + PaneScopeAspectDesigner.HideSolution(2955514));
                        targetRow[targetIndex] = value;
                    }
                }
                // With a vertical factor above the constant, the widened row is copied into the
                // rest of its group of rows. Otherwise no row copy is needed.
                if ((verticalFactor > PaneScopeAspectDesigner.HideSolution(2955530))) {
                    ContextHelperAspectDesigner.addressSet(column, row, column, (row + PaneScopeAspectDesigner.HideSolution(2955534)), (verticalFactor - PaneScopeAspectDesigner.HideSolution(2955538)), this.container.colorAvailable);
                }
                x = (x + PaneScopeAspectDesigner.HideSolution(2955542));
            }
        }
        
        /// <summary>
        /// Defines column aggregation functions.
        /// </summary>
        private enum RegistryScopeAspectDesigner : int {
            
            /// <summary>
            /// Skip unmapped column.
            /// </summary>
            firstContainer = 0,
            
            /// <summary>
            /// Copy column.
            /// </summary>
            activeAddress = 1,
            
            /// <summary>
            /// Expand column horizontally to main column.
            /// </summary>
            userDataDisposed = 2,
            
            /// <summary>
            /// Expand column horizontally and vertically to main column.
            /// </summary>
            currentNode = 3,
            
            /// <summary>
            /// Expand column by its factors to main column.
            /// </summary>
            addressSet = 4,
        }
    }
}
