using System;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Entry node nested dictionary
	/// </summary>
    internal class DockingPaneDictionary
    {
		/// <summary>
		/// Node pointer used in insertion.
		/// </summary>
        private ToolboxTree fontHeader;
		/// <summary>
		/// chain object.
		/// </summary>
		private VectorEventArgs reasonPosition;
		/// <summary>
		/// Last vertex.
		/// </summary>
		private int messageToken;
        /// <summary>
        /// With messageToken, the current point in 1/256 pixel units, as given to FindVector and
        /// TestPath.
        /// </summary>
        private int outputHeader;
        /// <summary>
        /// dataList, nodeCollection, variableList and valuesList are minimum x, minimum y, maximum
        /// x and maximum y of the pixel cells touched; they start at int.MaxValue and int.MinValue
        /// so the first cell sets them.
        /// </summary>
        internal int dataList;
        internal int nodeCollection;
        internal int variableList;
        internal int valuesList;
        /// <summary>
        /// Used for optimization process.
        /// </summary>
        private bool childSession;
        /// <summary>
        /// Last edge node
        /// </summary>
        private ToolboxTree categoryEnabled;
		/// <summary>
		/// First edge node
		/// </summary>
		private ToolboxTree colorEnabled;
		/// <summary>
		/// Nested dictionary.
		/// </summary>
		private ToolboxTree[] childData;


        /// <summary>
        /// Initializes a new instance of the <see cref="DockingPaneDictionary"/> class with specified chain.
        /// </summary>
        /// <param name="fontHeader">Chain</param>
        internal DockingPaneDictionary(VectorEventArgs fontHeader)
        {

            // Sentinel head of the edge list; real edge nodes hang off its variableList.
            colorEnabled = new ToolboxTree(short.MaxValue, short.MaxValue, 0, 0); //Dummy node

            reasonPosition = fontHeader;
            // Empty row table; EditStub enlarges it to the row span when needed.
            childData = new ToolboxTree[0];
            CleanEditor();
        }

        /// <summary>
        /// Gets a value indicating whether the current contour has already been optimized.
        /// </summary>
        internal bool SelectComponent
        {
            get { return childSession; }
        }

        /// <summary>
        /// Gets a value indicating whether nested dictionary is not empty. Should not be used in the optimized node.
        /// </summary>
        internal bool ExitDomain
        {
            // dataList stays int.MaxValue until ViewTreeNode records a first cell.
            get { return !(dataList == int.MaxValue); }
        }

        /// <summary>
        /// Returns pointer for actual edge. Should not be used in the optimized node.
        /// </summary>
        internal ToolboxTree PublishBookmark
        {
            // First edge node after the sentinel, or null when there is none.
            get { return colorEnabled.variableList; }
        }

        /// <summary>
        /// Creates, adjusts nodes in the chain if needed.
        /// </summary>
        /// <param name="fontHeader">X coord</param>
        /// <param name="reasonPosition">Y coord</param>
        private void ViewTreeNode(int fontHeader, int reasonPosition)
        {
            // A node is started only when the pixel cell changes; further steps in the same cell
            // accumulate into the current node.
            if (this.fontHeader.fontHeader != fontHeader || this.fontHeader.reasonPosition != reasonPosition)
            {
                OpenDisk(); //Adding last edge endpoint (closing a simple chain)
                this.fontHeader = this.reasonPosition.SplitAddin(fontHeader, reasonPosition, 0, 0); //New chain node
                if (fontHeader < dataList)
                {
                    dataList = fontHeader;
                }
                if (fontHeader > variableList)
                {
                    variableList = fontHeader;
                }
                if (reasonPosition < nodeCollection)
                {
                    nodeCollection = reasonPosition;
                }
                if (reasonPosition > valuesList)
                {
                    valuesList = reasonPosition;
                }
            }
        }

        /// <summary>
        /// Creates a new edge, usually called when edge ends.
        /// </summary>
        private void OpenDisk()
        {
            // Nodes whose cover and area are both zero are not linked, so cells with no net
            // contribution never reach the row table; the tail node is not linked to itself.
            if ((fontHeader.outputHeader != 0 || fontHeader.messageToken != 0) && categoryEnabled != fontHeader)
            {
                categoryEnabled.variableList = fontHeader;
                categoryEnabled = fontHeader;
            }
        }

        /// <summary>
        /// Adds one edge piece inside pixel row fontHeader: x runs from reasonPosition to
        /// outputHeader in 1/256 units, y fraction from messageToken to dataList (0 to 256). Each
        /// cell gets cover dy and area (entry x fraction + exit x fraction) * dy, and the covers
        /// sum exactly to dataList - messageToken.
        /// </summary>
        private void DisableNetwork(int fontHeader, int reasonPosition, int messageToken, int outputHeader, int dataList)
        {
            int bufferSide = reasonPosition >> 8; //xOut = Floor(tx/256);
            int cookieNetwork = outputHeader >> 8; //xTo = Floor(t1/256);
            int cursorPosition = reasonPosition & 0xff; //y0f = t0 - xOut*256; //remainder (fractional part)
            int subsystemOption = outputHeader & 0xff; //y1f = t1 - xTo*256;

            // No vertical extent: only the cell of the end x is visited.
            if (messageToken == dataList)
            {
                ViewTreeNode(cookieNetwork, fontHeader);
                return;
            }

            int pdfBitmap;

            if (bufferSide == cookieNetwork)
            {
                pdfBitmap = dataList - messageToken;
                // Same column: one trapezoid, e.g. x fractions 64 and 192 with dy 128 add cover
                // 128 and area 256 * 128 = 32768.
                this.fontHeader.ConnectRegistry(pdfBitmap, (cursorPosition + subsystemOption) * pdfBitmap);
                return;
            }

            int maskSize = (256 - cursorPosition) * (dataList - messageToken);
            // x fraction at which the piece leaves the first column: 256 moving right, 0 moving
            // left.
            int reportPosition = 256;              //On what side of the P0 x-value chain node (performance up to 60% because of that)
            int repeatDisabled;
            int aliasOption = 1;               //On what y-value side is next chain node

            repeatDisabled = outputHeader - reasonPosition;
            if (repeatDisabled < 0)
            {
                maskSize = cursorPosition * (dataList - messageToken);          //On what side of the P0 x-value chain node (performance up to 60% because of that)
                reportPosition = 0;
                aliasOption = -1;  //On what y-value side is next chain node
                repeatDisabled = -repeatDisabled;
            }

            // Share of dy in the first column. E.g. x from 64 to 704 over dy 256: (256 - 64) * 256
            // / 640 = 76, remainder 512.
            pdfBitmap = maskSize / repeatDisabled;   //Integer division rounding down;
            int maskPosition;
            int networkSubstitution = maskSize % repeatDisabled;        //remainder
            if (networkSubstitution < 0)
            {
                pdfBitmap--;       //rounding down gives us floor(x/y) only for positive numbers, 
                networkSubstitution += repeatDisabled; //so in case it's negative we have to use ceil(x/y) = -floor(-x/y). Avoids using math.h - good for performance
            }                   //This gives us the correct remainder (always positive).

            this.fontHeader.ConnectRegistry(pdfBitmap, (cursorPosition + reportPosition) * pdfBitmap); //First endpoint (other endpoint goes out of segment);


            bufferSide += aliasOption;
            ViewTreeNode(bufferSide, fontHeader);        //Just a middle point for backward side
            messageToken += pdfBitmap;             //Last endpoint was covered by previous segment, so we should move to the next one.

            if (bufferSide != cookieNetwork)
            {
                // messageToken already moved on by pdfBitmap, so adding it back restores the full
                // dy; each whole column then gets 256 * dy / dx, 102 remainder 256 in the example
                // above.
                maskSize = 256 * (dataList - messageToken + pdfBitmap); //Getting correct segment for value computing
                maskPosition = maskSize / repeatDisabled;
                int batchPosition = maskSize % repeatDisabled;
                if (batchPosition < 0)
                {
                    maskPosition--;
                    batchPosition += repeatDisabled;
                }

                networkSubstitution -= repeatDisabled;       //Going from right to left and this is fastest way to convert unsigned integer segment to signed one without if.

                while (bufferSide != cookieNetwork)
                {
                    pdfBitmap = maskPosition;                      //pdfBitmap could be 0 or more


                    networkSubstitution += batchPosition;                 //batchPosition and networkSubstitution are signed integers

                    if (networkSubstitution >= 0)
                    {                //Go on with next segment if current reached end.
                        networkSubstitution -= repeatDisabled;
                        pdfBitmap++;
                    }

                    // A whole column is crossed side to side, so the x fractions sum to 256.
                    this.fontHeader.ConnectRegistry(pdfBitmap, 256 * pdfBitmap);
                    messageToken += pdfBitmap;
                    bufferSide += aliasOption;
                    ViewTreeNode(bufferSide, fontHeader);
                }
            }

            // The last column takes whatever dy is left, so rounding above never changes the
            // total.
            pdfBitmap = dataList - messageToken;
            this.fontHeader.ConnectRegistry(pdfBitmap, (subsystemOption + 256 - reportPosition) * pdfBitmap); //Last endpoint (other endpoints were covered in the cycle)
        }

        /// <summary>
        /// Recursive algorithm to trace simple path of contour segments and create private dictionary.
        /// </summary>
        private void CleanOptions(int fontHeader, int reasonPosition, int messageToken, int outputHeader)
        {


            // 0x40 << 16 is 16384 pixels in 1/256 units.
            int dataSession = 0x40 << 16; //Step in middle if DORectangle related to FactXResolution to decrease errors count. Better is use DX > DY for that

            int treeFilename = messageToken - fontHeader; //Simple middle

            // Longer horizontal spans are halved at the midpoint, which keeps products such as 256
            // * dx below 2^30 and so inside int.
            if (treeFilename >= dataSession || treeFilename <= -dataSession)
            { //smth. like fmod to prevent over and underflow
                int listPosition = (fontHeader + messageToken) >> 1;
                int maskCount = (reasonPosition + outputHeader) >> 1;
                CleanOptions(fontHeader, reasonPosition, listPosition, maskCount);
                CleanOptions(listPosition, maskCount, messageToken, outputHeader);
                return;
            }

            int disableOption = outputHeader - reasonPosition;
            int tokenNode = reasonPosition >> 8;
            int cookieNetwork = outputHeader >> 8;
            int cursorPosition = reasonPosition & 0xff;
            int subsystemOption = outputHeader & 0xff;

            // Both ends in the same pixel row: a single piece with y fractions cursorPosition to
            // subsystemOption.
            if (tokenNode == cookieNetwork) //Monotonic, noninverting.
            {
                DisableNetwork(tokenNode, fontHeader, cursorPosition, messageToken, subsystemOption); //Trace line toward parent node's x,y coordinates
                return;
            }

            int aliasOption = 1;

            // Vertical line: every cell has the same x fraction, so the area factor is twice it,
            // e.g. fraction 96 gives 192.
            if (treeFilename == 0)
            {        //Pixel is in the leftmost side or rightmost side
                int optionSource = fontHeader >> 8;
                int optionCookie = ((fontHeader - (optionSource << 8)) << 1);
                int sideOption = 256;

                // Moving up, rows are left at fraction 0 and every cover value is negative.
                if (disableOption < 0)
                {
                    sideOption = 0;
                    aliasOption = -1;
                }

                //Draw lower halph of the vertical line.
                int categoryMask = sideOption - cursorPosition;
                // First row: from the start fraction to the row edge, 256 - f0 going down or -f0
                // going up.
                this.fontHeader.ConnectRegistry(categoryMask, optionCookie * categoryMask); 

                tokenNode += aliasOption;
                ViewTreeNode(optionSource, tokenNode);

                // Whole rows in between add +256 or -256 each.
                categoryMask = sideOption + sideOption - 256;
                int storageNetwork = optionCookie * categoryMask;
                while (tokenNode != cookieNetwork)
                {               //Draw a vertical line.
                    // Each row reached here has just been given a fresh node with zero
                    // accumulators, so overwriting equals adding.
                    this.fontHeader.UnregisterView(categoryMask, storageNetwork);
                    tokenNode += aliasOption;
                    ViewTreeNode(optionSource, tokenNode);
                }
                //Draw upper halph of the vertical line.
                categoryMask = subsystemOption - 256 + sideOption;
                // Last row: from the row edge to the end fraction.
                this.fontHeader.ConnectRegistry(categoryMask, optionCookie * categoryMask);
                return; //line was drawn
            }

            // The line crosses row boundaries with dx != 0; maskSize over dy gives the x shift to
            // the first boundary.
            int maskSize = (256 - cursorPosition) * treeFilename;        //On what side of the P0 x-value chain node (performance up to 60% because of that)
            int jobOption = 256;              //On what y-value side is next chain node

            if (disableOption < 0)
            {
                maskSize = cursorPosition * treeFilename;          //On what side of the P0 x-value chain node (performance up to 60% because of that)
                jobOption = 0;
                aliasOption = -1;  //On what y-value side is next chain node
                disableOption = -disableOption;
            }

            int categoryMask1 = maskSize / disableOption;   //Integer division rounding down;
            int clientSession;
            int batchPosition = maskSize % disableOption;        //remainder
            if (batchPosition < 0)
            {
                categoryMask1--;       //rounding down gives us floor(x/y) only for positive numbers, 
                batchPosition += disableOption; //so in case it's negative we have to use ceil(x/y) = -floor(-x/y). Avoids using math.h - good for performance
            }                   //This gives us the correct remainder (always positive).

            // x, in 1/256 units, where the line crosses the first row boundary.
            int subsystemNode1 = fontHeader + categoryMask1; //x coord node between PO and P1
            DisableNetwork(tokenNode, fontHeader, cursorPosition, subsystemNode1, jobOption); //First part from P0 to C

            tokenNode += aliasOption;
            ViewTreeNode(subsystemNode1 >> 8, tokenNode);        //Middle chain from C to P1

            if (tokenNode != cookieNetwork)
            {
                // Per whole row the line moves 256 * dx / dy in x; the remainder is carried in
                // batchPosition so crossings stay exact.
                maskSize = 256 * treeFilename; //Getting correct segment for value computing
                int reportPosition = maskSize / disableOption;
                int maskPosition = maskSize % disableOption;
                if (maskPosition < 0)
                {
                    reportPosition--;
                    maskPosition += disableOption;
                }

                batchPosition -= disableOption;       //Going from right to left and this is fastest way to convert unsigned integer segment to signed one without if.

                while (tokenNode != cookieNetwork)
                {                    //Counting the middle chain of path from C to P1
                    categoryMask1 = reportPosition;                         //categoryMask1 could be 0 or more

                    batchPosition += maskPosition;                    //maskPosition and batchPosition are signed integers

                    if (batchPosition >= 0)
                    {                           //Go on with next segment if current reached end.
                        batchPosition -= disableOption;
                        categoryMask1++;
                    }

                    clientSession = subsystemNode1 + categoryMask1;                      //new C
                    // A whole row: y fraction runs from 0 to 256 going down or from 256 to 0 going
                    // up.
                    DisableNetwork(tokenNode, subsystemNode1, 256 - jobOption, clientSession, jobOption);
                    subsystemNode1 = clientSession;                                //Saving C as P0 for the next iteration
                    tokenNode += aliasOption;

                    ViewTreeNode(subsystemNode1 >> 8, tokenNode);                //Middle chain from C to P1
                }
            }

            // The last piece ends exactly at messageToken, the true end x, whatever rounding
            // happened in the rows above.
            DisableNetwork(tokenNode, subsystemNode1, 256 - jobOption, messageToken,
                                subsystemOption); //Converting back to unsigned integer from signed.
        }

        /// <summary>
        /// Creates an empty contour.
        /// </summary>
        internal void CleanEditor()
        {
            
            // Detaches all edge nodes from the sentinel and makes it the tail again.
            colorEnabled.variableList = null;
            categoryEnabled = colorEnabled;//dummy node
            // Empties row buckets left by an earlier contour.
            Array.Clear(childData, 0, childData.Length);
            // Start node at (short.MaxValue, short.MaxValue): the first ViewTreeNode call creates
            // a node unless its cell is exactly that one, and with zero accumulators OpenDisk
            // never links it.
            fontHeader = reasonPosition.SplitAddin(short.MaxValue, short.MaxValue, 0, 0);

            messageToken = 0;
            outputHeader = 0;

            dataList = int.MaxValue;       //Area, where polygon be drawn.
            nodeCollection = int.MaxValue; //Otherwise filling procedure will be so slow
            variableList = int.MinValue;
            valuesList = int.MinValue;

            childSession = false;
        }

        /// <summary>
        /// Moves the current point to the specified position.
        /// </summary>
        /// <param name="fontHeader">X coord</param>
        /// <param name="reasonPosition">Y coord</param>
        internal void FindVector(int fontHeader, int reasonPosition)
        {
            // Once EditStub has built the row table, a new move starts a new contour.
            if (childSession)
            {       //Last edge wasn't optimized and it should be put into dictionary
                CleanEditor(); //start new dictionary
            }

            // Coordinates carry 8 fraction bits: 1000 lies in cell 3 with fraction 232.
            ViewTreeNode(fontHeader >> 8, reasonPosition >> 8);

            messageToken = fontHeader;
            outputHeader = reasonPosition;
        }

        /// <summary>
        /// Draws a line from the current point to the specified position.
        /// </summary>
        /// <param name="fontHeader">X coord</param>
        /// <param name="reasonPosition">Y coord</param>
        internal void TestPath(int fontHeader, int reasonPosition)
        {
            CleanOptions(messageToken, outputHeader, fontHeader, reasonPosition);
            messageToken = fontHeader;
            outputHeader = reasonPosition;
            // A new edge makes any row table from EditStub stale; the next EditStub rebuilds it
            // and FindVector keeps adding to this contour.
            childSession = false;
        }

        /// <summary>
        /// Trys to optimize current poly contour.
        /// </summary>
        internal void EditStub()
        {
            // Row table already built and no edge added since.
            if (childSession)
            {
                return;
            }

            // Links the node still open from the last TestPath.
            OpenDisk();

            // No edge node has any cover or area: nothing to sort.
            if (colorEnabled.variableList == null)
            {
                return;
            }

            if (valuesList < nodeCollection)
            {
                return;
            }

            //Zero based dictionary, boundaries are longV;
            int categoryMask2 = valuesList - nodeCollection + 1;
            // The table only grows; leftover entries are cleared before each build.
            if (childData.Length < categoryMask2)
            { //optimized allocation
                childData = new ToolboxTree[categoryMask2];
            }
            Array.Clear(childData, 0, childData.Length);

            ToolboxTree nextItem;
            ToolboxTree prevItem;

            ToolboxTree categoryEnabled = colorEnabled.variableList;

            while (categoryEnabled != null)
            {

                // Buckets are indexed by y minus the minimum row nodeCollection.
                if (childData[categoryEnabled.reasonPosition - nodeCollection] == null)
                {
                    // The node's dataList may hold a link from an earlier build, so it is cleared.
                    categoryEnabled.dataList = null;
                    childData[categoryEnabled.reasonPosition - nodeCollection] = categoryEnabled;
                }
                else
                {
                    prevItem = null;
                    nextItem = childData[categoryEnabled.reasonPosition - nodeCollection];

                    // Stops at the first node whose x is not less than the new one, so a new node
                    // goes in front of nodes of equal x.
                    while (nextItem != null && nextItem.fontHeader < categoryEnabled.fontHeader)
                    {
                        prevItem = nextItem;
                        nextItem = nextItem.dataList;
                    }

                    if (prevItem == null)
                    {
                        categoryEnabled.dataList = nextItem; //insert at the beginning
                        childData[categoryEnabled.reasonPosition - nodeCollection] = categoryEnabled;
                    }
                    else
                    {
                        prevItem.dataList = categoryEnabled; //insert in the middle or at the end
                        categoryEnabled.dataList = nextItem;
                    }
                }

                categoryEnabled = categoryEnabled.variableList;
            }

            childSession = true;
        }

        internal ToolboxTree LoadAssembly(uint fontHeader)
        {
            // Returns the x-sorted node list for pixel row fontHeader; rows outside the built span
            // throw. The unsigned subtraction, cast back to int, gives the same index as signed
            // subtraction for rows inside the span.
            return childData[(int)(fontHeader - (uint)nodeCollection)];
        }
    }
}
