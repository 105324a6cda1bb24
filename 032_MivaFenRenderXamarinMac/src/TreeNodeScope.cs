/*
 * Interprets a Type 2 charstring for one glyph id, turns its operators into move, line and curve
 * calls on an ExtensibleGraphicPath, and returns the transformed result inside a GlyphDefinition.
 * TestCommand fetches the charstring bytes through the StubScope kept in categoryHeader and hands
 * them to QuoteDomain. QuoteDomain is a byte loop that pushes decoded numbers onto a
 * FunctionInvoker and dispatches each operator byte to a private handler. Handlers read their
 * operands from that shared invoker and usually clear it afterward. Stem and mask handlers also
 * update a hint count passed by reference, and that count decides how many mask bytes the loop
 * skips. Subroutine calls and accent composition re-enter QuoteDomain with the same invoker, hint
 * count and path, bounded by subrNesting.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Mac
{
    //the 'Type2' CharString tree scope
    internal class TreeNodeScope
    {
        /// <summary>
        /// Upper bound on nested QuoteDomain runs started by callsubr, callgsubr and endchar
        /// composition. Once subrNesting reaches it, further calls are skipped instead of run, so a
        /// subroutine that calls itself cannot recurse without end.
        /// </summary>
        private const int MaxSubrNesting = 10;

        private byte[] variableID;
        /// <summary>
        /// Source of every charstring, subroutine, code mapping and transform this class reads; it
        /// is set once in the constructor and never replaced.
        /// </summary>
        private StubScope categoryHeader;
        /// <summary>
        /// Sixty-four slots written by the put escape and read by the get escape. The array is
        /// allocated only in the constructor, so values stored while drawing one glyph stay visible
        /// to later TestCommand calls on the same instance.
        /// </summary>
        private double[] urlID;
        /// <summary>
        /// Current depth of recursive QuoteDomain runs. Each increment is paired with a decrement
        /// in a finally block, so an exception thrown deeper down cannot leave the depth raised for
        /// the next glyph.
        /// </summary>
        private int subrNesting;

        internal TreeNodeScope(StubScope variableID)
        {
            this.categoryHeader = variableID;
            this.variableID = new byte[32];
            this.urlID = new double[64];
        }
        /// <summary>
        /// Builds the outline for one glyph id into categoryHeader and returns it in a
        /// GlyphDefinition. A filtered or out-of-range id, a null charstring, or any exception
        /// while interpreting gives a definition with nothing added to ExtractTreeNode; the method
        /// itself does not throw for these.
        /// </summary>
        internal GlyphDefinition TestCommand(int variableID, ExtensibleGraphicPath categoryHeader)
        {
            var activeUrl = new GlyphDefinition();

            // With lastUrl not equal to ushort.MaxValue and an AllocateDialog table present, a
            // nonzero id is translated through AllocateDialog.QuoteDomain and is not
            // range-checked. Id 0 passes through untranslated. Otherwise the id is checked against
            // CleanEmulator, and anything at or above it returns the empty definition.
            if (this.categoryHeader.RemoveOptions.lastUrl != ushort.MaxValue && this.categoryHeader.AllocateDialog.urlID != null)
            {
                if (variableID != 0)
                {
                    variableID = (int)this.categoryHeader.AllocateDialog.QuoteDomain((ushort)variableID);
                    // A translated id of 0 stops here with the empty definition.
                    if (variableID == 0)
                    {
                        return activeUrl;
                    }
                }
            }
            else if (variableID >= this.categoryHeader.CleanEmulator)
            {
                return activeUrl;
            }

            // ChangePath supplies the bytes QuoteDomain will interpret; a null result means there
            // is nothing to draw.
            byte[] parentKeywords = this.categoryHeader.ChangePath(variableID);
            if (parentKeywords == null)
            {
                return activeUrl;
            }

            // ListBitmap gives the selector that every callsubr in this glyph, including nested
            // ones, passes to ExtractSymbol together with the subroutine index.
            int fontIndex = this.categoryHeader.ListBitmap(variableID);
            // Hint count starts at zero for each glyph and is shared by reference with every stem,
            // mask and nested call.
            int serverList = 0;
            var invokerVariable = new FunctionInvoker();
            // FreeComponent runs on the path before any operator, so it comes ahead of every move,
            // line and curve this glyph adds.
            categoryHeader.FreeComponent();

            try
            {
                QuoteDomain(parentKeywords, fontIndex, invokerVariable, ref serverList, categoryHeader);
                // The transform starts as RemoveOptions.currentQuery. If the first DisconnectLine
                // entry has its own matrix, that matrix is multiplied into a copy of the base when
                // previousOptions is true, and replaces the base otherwise.
                var identifyService = this.categoryHeader.RemoveOptions.currentQuery;
                if (this.categoryHeader.DisconnectLine != null && this.categoryHeader.DisconnectLine.Count > 0)
                {
                    var optionsView = this.categoryHeader.DisconnectLine[0];
                    if (optionsView != null && optionsView.currentQuery != null && this.categoryHeader.RemoveOptions.previousOptions)
                    {
                        // A new PdfMatrix is built before Multiply, so the multiplication changes
                        // that new object and not RemoveOptions.currentQuery, which later glyphs
                        // still start from.
                        identifyService = new PdfMatrix(identifyService);
                        identifyService.Multiply(optionsView.currentQuery);
                    }
                    else if (optionsView != null && optionsView.currentQuery != null)
                    {
                        identifyService = optionsView.currentQuery;
                    }
                }

                // The chosen matrix is wrapped in yet another new PdfMatrix, so ProcessTemplate on
                // the path never receives the object held by the source or by the DisconnectLine
                // entry.
                var anchorUrl = new PdfMatrix(identifyService);
                categoryHeader.ProcessTemplate(anchorUrl);
                // Adding PrintView's result is the last step, so a failure anywhere above leaves
                // the returned definition empty.
                activeUrl.ExtractTreeNode.Add(categoryHeader.PrintView());
            }
            catch
            {
                // ignored
            }
            return activeUrl;
        }

        /// <summary>
        /// Walks one charstring byte by byte. Bytes 28 and 32–255 start numbers, which are pushed
        /// onto urlID; the other bytes are operators that consume those numbers and draw on
        /// activeUrl. categoryHeader is only forwarded to callsubr lookups, and parentKeywords is
        /// the running hint count. An operator byte with no branch, such as 11, leaves the operands
        /// in place, so a subroutine ends only when its bytes run out. endchar does not stop the
        /// loop either.
        /// </summary>
        private void QuoteDomain(byte[] variableID, int categoryHeader, FunctionInvoker urlID, ref int parentKeywords,
            ExtensibleGraphicPath activeUrl)
        {
            // Stays true until a width has been taken from the stack. It is a local, so each
            // nested subroutine run starts with it true again.
            var keywords = true;
            int currentURL = 0;
            double userData = 0;
            for (int i = 0; i < variableID.Length; i++)
            {
                currentURL = variableID[i];
                //decode command of number
                if (currentURL >= 32 && currentURL <= 246)
                {
                    // One-byte number: the byte minus 139, so 32 gives −107, 139 gives 0 and 246
                    // gives 107.
                    userData = currentURL - 139;
                    urlID.SearchImage(userData);
                }
                else if (currentURL >= 247 && currentURL <= 250)
                {
                    // Two-byte positive number: (b0 − 247) × 256 + b1 + 108. For example, 247 0
                    // gives 108, and 250 255 gives 3 × 256 + 255 + 108 = 1131. If the charstring
                    // ends right after the lead byte, reading i + 1 throws, and TestCommand's
                    // catch turns that into an empty glyph.
                    var serverVariable = variableID[i + 1];
                    userData = ((currentURL - 247)*256) + serverVariable + 108;
                    urlID.SearchImage(userData);
                    i++;
                }
                else if (currentURL >= 251 && currentURL <= 254)
                {
                    // Negative mirror of the previous case: 251 0 gives −108, and 254 255 gives
                    // −1131.
                    var processName = variableID[i + 1];
                    userData = -((currentURL - 251)*256) - processName - 108;
                    urlID.SearchImage(userData);
                    i++;
                }
                    //2 byte number
                else if (currentURL == 28)
                {
                    // Big-endian 16-bit value. The cast to short makes it signed, so 28 0xFF 0xFE
                    // gives −2.
                    userData = (short)(((variableID[i + 1]) << 8) + variableID[i + 2]);
                    urlID.SearchImage(userData);
                    i += 2;
                }
                    //5 byte number
                else if (currentURL == 255)
                {
                    // 16.16 fixed point: a signed integer part plus the next two bytes divided by
                    // 65536. For example, 255 0 1 128 0 gives 1 + 32768/65536 = 1.5. The division
                    // is done in float precision.
                    var sortRow = (short)(((variableID[i + 1]) << 8) + variableID[i + 2]);
                    int loadPage = (variableID[i + 3] << 8) + variableID[i + 4];
                    userData = sortRow + (loadPage/65536f);
                    urlID.SearchImage(userData);
                    i += 4;
                }
                //hstem
                else if (currentURL == 1)
                {
                    SearchImage(urlID, ref parentKeywords, ref keywords);
                }
                //vstem
                else if (currentURL == 3)
                {
                    ToggleDockingPane(urlID, ref parentKeywords, ref keywords);
                }
                //vmoveto
                else if (currentURL == 4)
                {
                    SelectBookmark(urlID, activeUrl, ref keywords);
                }
                //rlineto
                else if (currentURL == 5)
                {
                    LoadGroup(urlID, activeUrl);
                }
                //hlineto
                else if (currentURL == 6)
                {
                    FreeComponent(urlID, activeUrl);
                }
                //vlineto
                else if (currentURL == 7)
                {
                    SortBookmark(urlID, activeUrl);
                }
                //rrcurveto
                else if (currentURL == 8)
                {
                    DeployNetwork(urlID, activeUrl);
                }
                //callsubr
                else if (currentURL == 10)
                {
                    // Runs a subroutine whose index is on the stack, sharing this run's stack,
                    // hint count and path.
                    PrintView(categoryHeader, urlID, ref parentKeywords, activeUrl);
                }
                //escape
                else if (currentURL == 12)
                {
                    // The sub-operator byte is consumed here and the loop's own increment moves
                    // past it. Sub-codes without a case leave the stack untouched.
                    i += 1;
                    int valueName = variableID[i];
                    switch (valueName)
                    {
                        case 3:
                            TestServer(urlID);
                            break;
                        case 4:
                            TestAspect(urlID);
                            break;
                        case 5:
                            BatchBuildTemplate(urlID);
                            break;
                        case 9:
                            RebuildImage(urlID);
                            break;
                        case 10:
                            ToggleComponent(urlID);
                            break;
                        case 11:
                            UnregisterAssistant(urlID);
                            break;
                        case 12:
                            SelectOutline(urlID);
                            break;
                        case 14:
                            RebuildControl(urlID);
                            break;
                        case 15:
                            ReduceStream(urlID);
                            break;
                        case 18:
                            DisposeReference(urlID);
                            break;
                        case 20:
                            ListSymbol(urlID);
                            break;
                        case 21:
                            ProcessAddin(urlID);
                            break;
                        case 22:
                            ReplaceDatabase(urlID);
                            break;
                        case 23:
                            HideControl(urlID);
                            break;
                        case 24:
                            ProcessTreeNode(urlID);
                            break;
                        case 26:
                            RebuildAddin(urlID);
                            break;
                        case 27:
                            DeployNode(urlID);
                            break;
                        case 28:
                            AddSymbol(urlID);
                            break;
                        case 29:
                            IncreaseVector(urlID);
                            break;
                        case 30:
                            RebuildSymbol(urlID);
                            break;
                        case 34:
                            BuildControl(urlID, activeUrl);
                            break;
                        case 35:
                            ReplaceRegistry(urlID, activeUrl);
                            break;
                        case 36:
                            ExitStream(urlID, activeUrl);
                            break;
                        case 37:
                            InsertLine(urlID, activeUrl);
                            break;
                    }
                }
                //endchar
                else if (currentURL == 14)
                {
                    // endchar may compose a base and an accent glyph from the last four operands.
                    AttachFunction(categoryHeader, urlID, ref parentKeywords, activeUrl);
                }
                //hstemhm
                else if (currentURL == 18)
                {
                    SearchImage(urlID, ref parentKeywords, ref keywords);
                }
                //hintmask
                else if (currentURL == 19)
                {
                    // Mask bytes follow the operator in the charstring. Adding their count to i
                    // keeps them from being decoded as numbers or operators; with 9 stems
                    // declared, 2 bytes are skipped.
                    i += CleanNode(urlID, ref parentKeywords, ref keywords);
                }
                //cntrmask
                else if (currentURL == 20)
                {
                    i += ProcessTemplate(urlID, ref parentKeywords, ref keywords);
                }
                //rmoveto
                else if (currentURL == 21)
                {
                    DisposeResource(urlID, activeUrl, ref keywords);
                }
                //hmoveto
                else if (currentURL == 22)
                {
                    CloneVector(urlID, activeUrl, ref keywords);
                }
                //vstemhm
                else if (currentURL == 23)
                {
                    ToggleDockingPane(urlID, ref parentKeywords, ref keywords);
                }
                //rcurveline
                else if (currentURL == 24)
                {
                    SaveNetwork(urlID, activeUrl);
                }
                //rlinecurve
                else if (currentURL == 25)
                {
                    RegisterControl(urlID, activeUrl);
                }
                //vvcurveto
                else if (currentURL == 26)
                {
                    ShowTreeNode(urlID, activeUrl);
                }
                //hhcurveto
                else if (currentURL == 27)
                {
                    TestView(urlID, activeUrl);
                }
                //callgsubr
                else if (currentURL == 29)
                {
                    // Runs a subroutine found through IncreaseSelection instead of the per-glyph
                    // selector.
                    InsertBookmark(categoryHeader, urlID, ref parentKeywords, activeUrl);
                }
                //vhcurveto
                else if (currentURL == 30)
                {
                    SaveTemplate(urlID, activeUrl);
                }
                //hvcurveto
                else if (currentURL == 31)
                {
                    SortStream(urlID, activeUrl);
                }
            }
        }

        /// <summary>
        /// Handles hstem and hstemhm. Stems come in pairs, so an odd count while the width is
        /// pending marks one extra operand, which is removed first. Each remaining pair adds one to
        /// the hint count. For example, five operands with the width pending give a width and two
        /// stems, raising the count by 2.
        /// </summary>
        private void SearchImage(FunctionInvoker variableID, ref int categoryHeader, ref bool urlID)
        {
            if (urlID && variableID.QuoteDomain%2 == 1)
            {
                var windowLength = variableID.ProcessTemplate();
                urlID = false;
            }
            while (variableID.QuoteDomain > 0)
            {
                categoryHeader++;
                var maxcoord = variableID.CleanNode();
                var previousUriLocation = variableID.CleanNode();
            }
        }

        /// <summary>
        /// Same counting as SearchImage, used for vstem, vstemhm and the stems left on the stack
        /// before a mask; only the number of pairs matters here.
        /// </summary>
        private void ToggleDockingPane(FunctionInvoker variableID, ref int categoryHeader, ref bool urlID)
        {
            if (urlID && variableID.QuoteDomain % 2 == 1)
            {
                var optionsTrimBitmaps = variableID.ProcessTemplate();
                urlID = false;
            }
            while (variableID.QuoteDomain > 0)
            {
                categoryHeader++;
                variableID.CleanNode();
                var rightUriLocation = variableID.CleanNode();
            }
        }

        /// <summary>
        /// Handles hintmask. Operands still on the stack are first counted as vertical stems. The
        /// mask length is then the hint count rounded up to whole bytes, (n − 1) / 8 + 1: 1–8 stems
        /// give 1 byte, 9 give 2, and 0 stems give 0. The stack is cleared and the length returned
        /// for the caller to skip.
        /// </summary>
        private int CleanNode(FunctionInvoker variableID, ref int categoryHeader, ref bool urlID)
        {
            int keywords = 0;
            if (variableID.QuoteDomain > 0)
            {
                ToggleDockingPane(variableID, ref categoryHeader, ref urlID);
            }
            if (categoryHeader > 0)
            {
                keywords = (categoryHeader - 1)/8 + 1;
            }
            variableID.DisposeResource();
            return keywords;
        }

        /// <summary>
        /// Same steps as CleanNode, used for cntrmask, so both mask kinds advance past the same
        /// number of bytes for a given hint count.
        /// </summary>
        private int ProcessTemplate(FunctionInvoker variableID, ref int categoryHeader, ref bool urlID)
        {
            int keywords = 0;
            if (variableID.QuoteDomain > 0)
            {
                ToggleDockingPane(variableID, ref categoryHeader, ref urlID);
            }
            if (categoryHeader > 0)
            {
                keywords = (categoryHeader - 1) / 8 + 1;
            }
            variableID.DisposeResource();
            return keywords;
        }

        /// <summary>
        /// rmoveto takes two operands, so an odd count with the width pending marks a width to
        /// remove first. The next two values become a relative move through SaveTemplate, and the
        /// stack is cleared.
        /// </summary>
        private void DisposeResource(FunctionInvoker variableID, ExtensibleGraphicPath categoryHeader, ref bool urlID)
        {
            if (urlID)
            {
                if ((variableID.QuoteDomain%2) == 1)
                {
                    var tileWidth = variableID.ProcessTemplate();
                    urlID = false;
                }
            }
            var rowVariable = variableID.ProcessTemplate();
            var sortColumn = variableID.ProcessTemplate();
            categoryHeader.SaveTemplate(rowVariable, sortColumn);
            variableID.DisposeResource();
        }

        /// <summary>
        /// hmoveto takes one operand, so here an even count signals the width. The move is
        /// horizontal only, with 0 passed as dy.
        /// </summary>
        private void CloneVector(FunctionInvoker variableID, ExtensibleGraphicPath categoryHeader, ref bool urlID)
        {
            if (urlID)
            {
                if ((variableID.QuoteDomain%2) == 0)
                {
                    var tileWidth = variableID.ProcessTemplate();
                    urlID = false;
                }
            }
            var rowVariable = variableID.ProcessTemplate();
            categoryHeader.SaveTemplate(rowVariable, 0);
            variableID.DisposeResource();
        }

        /// <summary>
        /// Mirror of CloneVector for vmoveto: a width when the count is even, then a vertical move
        /// with 0 passed as dx.
        /// </summary>
        private void SelectBookmark(FunctionInvoker variableID, ExtensibleGraphicPath categoryHeader, ref bool urlID)
        {
            if (urlID)
            {
                if ((variableID.QuoteDomain%2) == 0)
                {
                    var tileWidth = variableID.ProcessTemplate();
                    urlID = false;
                }
            }
            var sortColumn = variableID.ProcessTemplate();
            categoryHeader.SaveTemplate(0, sortColumn);
            variableID.DisposeResource();
        }

        /// <summary>
        /// rlineto: each pair becomes a relative line through ReplaceRegistry. A single leftover
        /// operand is removed by the final clear.
        /// </summary>
        private void LoadGroup(FunctionInvoker variableID, ExtensibleGraphicPath categoryHeader)
        {
            while (variableID.QuoteDomain >= 2)
            {
                var tileWidth = variableID.ProcessTemplate();
                var uriload = variableID.ProcessTemplate();
                categoryHeader.ReplaceRegistry(tileWidth, uriload);
            }
            variableID.DisposeResource();
        }

        /// <summary>
        /// hlineto alternates horizontal and vertical lines, starting horizontal. An odd count
        /// draws one horizontal line first, then vertical–horizontal pairs; an even count draws
        /// horizontal–vertical pairs. For example, 10 20 30 gives dx 10, then dy 20, then dx 30.
        /// </summary>
        private void FreeComponent(FunctionInvoker variableID, ExtensibleGraphicPath categoryHeader)
        {
            if ((variableID.QuoteDomain%2) == 1)
            {
                var tileWidth = variableID.ProcessTemplate();
                categoryHeader.ReplaceRegistry(tileWidth, 0);
                while (variableID.QuoteDomain > 0)
                {
                    tileWidth = variableID.ProcessTemplate();
                    categoryHeader.ReplaceRegistry(0, tileWidth);
                    tileWidth = variableID.ProcessTemplate();
                    categoryHeader.ReplaceRegistry(tileWidth, 0);
                }
                return;
            }
            while(variableID.QuoteDomain > 0)
            {
                var tileWidth = variableID.ProcessTemplate();
                categoryHeader.ReplaceRegistry(tileWidth, 0);
                tileWidth = variableID.ProcessTemplate();
                categoryHeader.ReplaceRegistry(0, tileWidth);
            }
        }

        /// <summary>
        /// Same alternation as FreeComponent but starting vertical, so 10 20 30 gives dy 10, then
        /// dx 20, then dy 30.
        /// </summary>
        private void SortBookmark(FunctionInvoker variableID, ExtensibleGraphicPath categoryHeader)
        {
            if ((variableID.QuoteDomain%2) == 1)
            {
                var tileWidth = variableID.ProcessTemplate();
                categoryHeader.ReplaceRegistry(0, tileWidth);
                while (variableID.QuoteDomain > 0)
                {
                    tileWidth = variableID.ProcessTemplate();
                    categoryHeader.ReplaceRegistry(tileWidth, 0);
                    tileWidth = variableID.ProcessTemplate();
                    categoryHeader.ReplaceRegistry(0, tileWidth);
                }
                return;
            }
            while(variableID.QuoteDomain > 0)
            {
                var tileWidth = variableID.ProcessTemplate();
                categoryHeader.ReplaceRegistry(0, tileWidth);
                tileWidth = variableID.ProcessTemplate();
                categoryHeader.ReplaceRegistry(tileWidth, 0);
            }
        }

        /// <summary>
        /// rrcurveto: each group of six is one relative curve through AttachFunction. Fewer than
        /// six leftovers are cleared without drawing.
        /// </summary>
        private void DeployNetwork(FunctionInvoker variableID, ExtensibleGraphicPath categoryHeader)
        {
            while (variableID.QuoteDomain >= 6)
            {
                var curveColumnValue = variableID.ProcessTemplate();
                var curveMinName = variableID.ProcessTemplate();
                var curveMaxImageInfo = variableID.ProcessTemplate();
                var maxCoordinateName = variableID.ProcessTemplate();
                var maxCoordinateRightCoordinate = variableID.ProcessTemplate();
                var maxCoordinateDownCoordinate = variableID.ProcessTemplate();
                categoryHeader.AttachFunction(curveColumnValue, curveMinName, curveMaxImageInfo, maxCoordinateName, maxCoordinateRightCoordinate, maxCoordinateDownCoordinate);
            }
            variableID.DisposeResource();
        }

        /// <summary>
        /// rcurveline: curves are drawn while at least eight operands remain, which leaves exactly
        /// two for the closing line. For example, 14 operands give two curves and then one line.
        /// </summary>
        private void SaveNetwork(FunctionInvoker variableID, ExtensibleGraphicPath categoryHeader)
        {
            while (variableID.QuoteDomain >= 8) //variable size: 2*3*n+2
            {
                var curveColumnValue = variableID.ProcessTemplate();
                var curveMinName = variableID.ProcessTemplate();
                var curveMaxImageInfo = variableID.ProcessTemplate();
                var maxCoordinateName = variableID.ProcessTemplate();
                var maxCoordinateRightCoordinate = variableID.ProcessTemplate();
                var maxCoordinateDownCoordinate = variableID.ProcessTemplate();
                categoryHeader.AttachFunction(curveColumnValue, curveMinName, curveMaxImageInfo, maxCoordinateName, maxCoordinateRightCoordinate, maxCoordinateDownCoordinate);
            }
            var uriName = variableID.ProcessTemplate();
            var optionsReady = variableID.ProcessTemplate();
            categoryHeader.ReplaceRegistry(uriName, optionsReady);
            variableID.DisposeResource();
        }

        /// <summary>
        /// rlinecurve: lines are drawn while at least eight operands remain, so the last six form
        /// the closing curve. For example, 10 operands give two lines and one curve.
        /// </summary>
        private void RegisterControl(FunctionInvoker variableID, ExtensibleGraphicPath categoryHeader)
        {
            while (variableID.QuoteDomain >= 8)
            {
                var uriName = variableID.ProcessTemplate(); //x
                var optionsReady = variableID.ProcessTemplate(); //y
                categoryHeader.ReplaceRegistry(uriName, optionsReady);
            }
            var curveColumnValue = variableID.ProcessTemplate();
            var curveMinName = variableID.ProcessTemplate();
            var curveMaxImageInfo = variableID.ProcessTemplate();
            var maxCoordinateName = variableID.ProcessTemplate();
            var maxCoordinateRightCoordinate = variableID.ProcessTemplate();
            var maxCoordinateDownCoordinate = variableID.ProcessTemplate();
            categoryHeader.AttachFunction(curveColumnValue, curveMinName, curveMaxImageInfo, maxCoordinateName, maxCoordinateRightCoordinate, maxCoordinateDownCoordinate);
            variableID.DisposeResource();
        }

        /// <summary>
        /// vvcurveto: each group of four fills the first y, both middle coordinates and the last y,
        /// with the last x fixed at 0. An odd count supplies a leading value, used as the first x
        /// of the first curve only; it is then reset to 0.
        /// </summary>
        private void ShowTreeNode(FunctionInvoker variableID, ExtensibleGraphicPath categoryHeader)
        {
            double parentKeywords = 0;
            if (variableID.QuoteDomain%2 == 1)
            {
                parentKeywords = variableID.ProcessTemplate();
            }
            while (variableID.QuoteDomain >= 4)
            {
                var curveColumnValue = variableID.ProcessTemplate();
                var curveMinName = variableID.ProcessTemplate();
                var curveMaxImageInfo = variableID.ProcessTemplate();
                var maxCoordinateName = variableID.ProcessTemplate();
                categoryHeader.AttachFunction(parentKeywords, curveColumnValue, curveMinName, curveMaxImageInfo, 0, maxCoordinateName);
                parentKeywords = 0;
            }
            variableID.DisposeResource();
        }

        /// <summary>
        /// hhcurveto, the mirror of ShowTreeNode: groups of four fill the first x, the middle point
        /// and the last x, with the last y fixed at 0. An odd count's leading value becomes the
        /// first curve's y.
        /// </summary>
        private void TestView(FunctionInvoker variableID, ExtensibleGraphicPath categoryHeader)
        {
            double parentKeywords = 0;
            if (variableID.QuoteDomain % 2 == 1)
            {
                parentKeywords = variableID.ProcessTemplate();
            }
            while (variableID.QuoteDomain >= 4)
            {
                var curveMinName = variableID.ProcessTemplate();
                var curveColumnValue = variableID.ProcessTemplate();
                var curveMaxImageInfo = variableID.ProcessTemplate();
                var maxCoordinateName = variableID.ProcessTemplate();
                categoryHeader.AttachFunction(curveMinName, parentKeywords, curveColumnValue, curveMaxImageInfo, maxCoordinateName, 0);
                parentKeywords = 0;
            }
            variableID.DisposeResource();
        }

        /// <summary>
        /// vhcurveto: curves of four operands alternate between starting vertical and starting
        /// horizontal. When exactly five remain before the last curve, the extra operand is taken
        /// with CleanNode and fills that curve's otherwise-zero final coordinate. Counts 4, 5, 12,
        /// 13 and so on open with a single vertical-start curve; counts 8, 9, 16, 17 and so on go
        /// straight to pairs. Any other count draws nothing and is only cleared.
        /// </summary>
        private void SaveTemplate(FunctionInvoker variableID, ExtensibleGraphicPath categoryHeader)
        {
            int quoteDomain = variableID.QuoteDomain;
            if ((quoteDomain - 4)%8 == 0 || (quoteDomain - 4)%8 == 1)
            {
                var maxCoordinateDownCoordinate = quoteDomain == 5 ? variableID.CleanNode() : 0;
                categoryHeader.AttachFunction(0, variableID.ProcessTemplate(), variableID.ProcessTemplate(), variableID.ProcessTemplate(), variableID.ProcessTemplate(), maxCoordinateDownCoordinate);
                // With 13 operands, the first curve uses 4 and leaves 9. The loop then draws a
                // horizontal-start curve, leaving 5, takes the extra, and draws the last
                // vertical-start curve from the final 4.
                while (variableID.QuoteDomain >= 8)
                {
                    categoryHeader.AttachFunction(variableID.ProcessTemplate(), 0, variableID.ProcessTemplate(), variableID.ProcessTemplate(), 0, variableID.ProcessTemplate());
                    maxCoordinateDownCoordinate = variableID.QuoteDomain == 5 ? variableID.CleanNode() : 0;
                    categoryHeader.AttachFunction(0, variableID.ProcessTemplate(), variableID.ProcessTemplate(), variableID.ProcessTemplate(), variableID.ProcessTemplate(), maxCoordinateDownCoordinate);
                }
            }
            else if (quoteDomain%8 == 0 || quoteDomain%8 == 1)
            {
                while (variableID.QuoteDomain >= 8)
                {
                    categoryHeader.AttachFunction(0, variableID.ProcessTemplate(), variableID.ProcessTemplate(), variableID.ProcessTemplate(), variableID.ProcessTemplate(), 0);
                    var maxCoordinateDownCoordinate = variableID.QuoteDomain == 5 ? variableID.CleanNode() : 0;
                    categoryHeader.AttachFunction(variableID.ProcessTemplate(), 0, variableID.ProcessTemplate(), variableID.ProcessTemplate(), maxCoordinateDownCoordinate, variableID.ProcessTemplate());
                }
            }
            variableID.DisposeResource();
        }

        /// <summary>
        /// hvcurveto: the same layout as SaveTemplate with the roles swapped, so the first curve
        /// starts horizontal. With five left, the extra again fills the zero coordinate of
        /// whichever curve comes last.
        /// </summary>
        private void SortStream(FunctionInvoker variableID, ExtensibleGraphicPath categoryHeader)
        {
            int quoteDomain = variableID.QuoteDomain;
            if ((quoteDomain - 4)%8 == 0 || (quoteDomain - 4)%8 == 1)
            {
                var maxCoordinateDownCoordinate = quoteDomain == 5 ? variableID.CleanNode() : 0;
                categoryHeader.AttachFunction(variableID.ProcessTemplate(), 0, variableID.ProcessTemplate(), variableID.ProcessTemplate(), maxCoordinateDownCoordinate, variableID.ProcessTemplate());
                while (variableID.QuoteDomain >= 8)
                {
                    categoryHeader.AttachFunction(0, variableID.ProcessTemplate(), variableID.ProcessTemplate(), variableID.ProcessTemplate(), variableID.ProcessTemplate(), 0);
                    maxCoordinateDownCoordinate = variableID.QuoteDomain == 5 ? variableID.CleanNode() : 0;
                    categoryHeader.AttachFunction(variableID.ProcessTemplate(), 0, variableID.ProcessTemplate(), variableID.ProcessTemplate(), maxCoordinateDownCoordinate, variableID.ProcessTemplate());
                }
            }
            else if (quoteDomain%8 == 0 || quoteDomain%8 == 1)
            {
                while (variableID.QuoteDomain >= 8)
                {
                    categoryHeader.AttachFunction(variableID.ProcessTemplate(), 0, variableID.ProcessTemplate(), variableID.ProcessTemplate(), 0, variableID.ProcessTemplate());
                    var maxCoordinateDownCoordinate = variableID.QuoteDomain == 5 ? variableID.CleanNode() : 0;
                    categoryHeader.AttachFunction(0, variableID.ProcessTemplate(), variableID.ProcessTemplate(), variableID.ProcessTemplate(), variableID.ProcessTemplate(),
                        maxCoordinateDownCoordinate);
                }
            }
            variableID.DisposeResource();
        }

        /// <summary>
        /// flex: twelve operands are drawn as two full relative curves. Anything remaining, such as
        /// a thirteenth operand, is removed by the clear.
        /// </summary>
        private void ReplaceRegistry(FunctionInvoker variableID, ExtensibleGraphicPath categoryHeader)
        {
            var curveColumnValue = variableID.ProcessTemplate();
            var curveMinName = variableID.ProcessTemplate();
            var curveMaxImageInfo = variableID.ProcessTemplate();
            var maxCoordinateName = variableID.ProcessTemplate();
            var maxCoordinateRightCoordinate = variableID.ProcessTemplate();
            var maxCoordinateDownCoordinate = variableID.ProcessTemplate();
            categoryHeader.AttachFunction(curveColumnValue, curveMinName, curveMaxImageInfo, maxCoordinateName, maxCoordinateRightCoordinate, maxCoordinateDownCoordinate);
            curveColumnValue = variableID.ProcessTemplate();
            curveMinName = variableID.ProcessTemplate();
            curveMaxImageInfo = variableID.ProcessTemplate();
            maxCoordinateName = variableID.ProcessTemplate();
            maxCoordinateRightCoordinate = variableID.ProcessTemplate();
            maxCoordinateDownCoordinate = variableID.ProcessTemplate();
            categoryHeader.AttachFunction(curveColumnValue, curveMinName, curveMaxImageInfo, maxCoordinateName, maxCoordinateRightCoordinate, maxCoordinateDownCoordinate);
            variableID.DisposeResource();
        }

        /// <summary>
        /// hflex: seven operands describe two curves that start and end at the same height. The
        /// second curve's middle dy is the negated dy of the first, so the net vertical change is
        /// zero. For example, 10 20 5 30 40 50 60 gives curves (10, 0, 20, 5, 30, 0) and (40, 0,
        /// 50, −5, 60, 0).
        /// </summary>
        private void BuildControl(FunctionInvoker variableID, ExtensibleGraphicPath categoryHeader)
        {
            var curveColumnValue = variableID.ProcessTemplate();
            var curveMinName = variableID.ProcessTemplate();
            var curveMaxImageInfo = variableID.ProcessTemplate();
            var maxCoordinateName = variableID.ProcessTemplate();
            var maxCoordinateRightCoordinate = variableID.ProcessTemplate();
            var maxCoordinateDownCoordinate = variableID.ProcessTemplate();
            var zValue = variableID.ProcessTemplate();
            categoryHeader.AttachFunction(curveColumnValue, 0, curveMinName, curveMaxImageInfo, maxCoordinateName, 0);
            categoryHeader.AttachFunction(maxCoordinateRightCoordinate, 0, maxCoordinateDownCoordinate, -curveMaxImageInfo, zValue, 0);
            variableID.DisposeResource();
        }

        /// <summary>
        /// flex1: after five full points, the dx and dy sums decide how the last operand is used.
        /// If |Σdx| &gt; |Σdy|, it becomes the final dx and the final dy is −Σdy, returning to the
        /// starting y. Otherwise it becomes the final dy and the final dx is −Σdx. Equal magnitudes
        /// take the second path. For example, Σdx = 100, Σdy = 10 and a last operand of 5 give a
        /// final point of (5, −10).
        /// </summary>
        private void InsertLine(FunctionInvoker variableID, ExtensibleGraphicPath categoryHeader)
        {
            //stack has: |- dxa dya dxb dyb dxc dyc dxd dyd dxe dye dxf +/dyf| -
            var curveColumnValue = variableID.ProcessTemplate();
            var curveMinName = variableID.ProcessTemplate();
            var curveMaxImageInfo = variableID.ProcessTemplate();
            var maxCoordinateName = variableID.ProcessTemplate();
            var maxCoordinateRightCoordinate = variableID.ProcessTemplate();
            var maxCoordinateDownCoordinate = variableID.ProcessTemplate();
            var previousUriName = variableID.ProcessTemplate();
            var optionsReady = variableID.ProcessTemplate();
            var nextLogValue = variableID.ProcessTemplate();
            var optionsInactive = variableID.ProcessTemplate();
            double aggregateRequestUri = curveColumnValue + curveMaxImageInfo + maxCoordinateRightCoordinate + previousUriName + nextLogValue;
            double activeSession = curveMinName + maxCoordinateName + maxCoordinateDownCoordinate + optionsReady + optionsInactive;
            double optionsActive = variableID.ProcessTemplate();
            double dxf = 0, dyf = 0;
            if (Math.Abs(aggregateRequestUri) > Math.Abs(activeSession))
            {
                dxf = optionsActive;
                dyf = -activeSession;
            }
            else
            {
                dxf = -aggregateRequestUri;
                dyf = optionsActive;
            }
            categoryHeader.AttachFunction(curveColumnValue, curveMinName, curveMaxImageInfo, maxCoordinateName, maxCoordinateRightCoordinate, maxCoordinateDownCoordinate);
            categoryHeader.AttachFunction(previousUriName, optionsReady, nextLogValue, optionsInactive, dxf, dyf);
            variableID.DisposeResource();
        }

        /// <summary>
        /// hflex1: nine operands. The first curve ends with dy 0 and the second starts with dy 0.
        /// The second curve's final dy is −(dy1 + dy2 + dy5), so the pair ends at the starting
        /// height.
        /// </summary>
        private void ExitStream(FunctionInvoker variableID, ExtensibleGraphicPath categoryHeader)
        {
            var curveColumnValue = variableID.ProcessTemplate();
            var curveMinName = variableID.ProcessTemplate();
            var curveMaxImageInfo = variableID.ProcessTemplate();
            var maxCoordinateName = variableID.ProcessTemplate();
            var maxCoordinateRightCoordinate = variableID.ProcessTemplate();
            var maxCoordinateDownCoordinate = variableID.ProcessTemplate();
            var previousUriName = variableID.ProcessTemplate();
            var optionsReady = variableID.ProcessTemplate();
            var nextLogValue = variableID.ProcessTemplate();
            categoryHeader.AttachFunction(curveColumnValue, curveMinName, curveMaxImageInfo, maxCoordinateName, maxCoordinateRightCoordinate, 0);
            categoryHeader.AttachFunction(maxCoordinateDownCoordinate, 0, previousUriName, optionsReady, nextLogValue, -(curveMinName + maxCoordinateName + optionsReady));
            variableID.DisposeResource();
        }

        /// <summary>
        /// endchar with accent composition. When GetValue finds both charstrings and the nesting
        /// limit allows, the base charstring runs first. The path then receives the two leading
        /// values through ShowTreeNode, and then the accent charstring runs, all inside one extra
        /// nesting level. With fewer than four operands nothing is read or drawn.
        /// </summary>
        private void AttachFunction(int variableID, FunctionInvoker categoryHeader, ref int urlID, ExtensibleGraphicPath parentKeywords)
        {
            byte[] keywords, activeUrl;
            double rapidUrl, stopUrl;
            GetValue(categoryHeader, out keywords, out activeUrl, out rapidUrl, out stopUrl);
            if (keywords != null && activeUrl != null && subrNesting < MaxSubrNesting)
            {
                subrNesting++;
                try
                {
                    QuoteDomain(activeUrl, variableID, categoryHeader, ref urlID, parentKeywords);
                    parentKeywords.ShowTreeNode(rapidUrl, stopUrl);
                    // Resetting the hint count keeps the base glyph's stems out of the accent's
                    // hintmask lengths.
                    urlID = 0;
                    QuoteDomain(keywords, variableID, categoryHeader, ref urlID, parentKeywords);
                }
                finally
                {
                    subrNesting--;
                }
            }
        }

        /// <summary>
        /// Reads the endchar composition operands. Everything ahead of the last four is read off
        /// and discarded. The four are then read with ProcessTemplate as two offsets, a base code
        /// and an accent code. Outputs stay null and 0 when fewer than four operands are present.
        /// </summary>
        private void GetValue(FunctionInvoker variableID, out byte[] categoryHeader, out byte[] urlID, out double parentKeywords, out double activeUrl)
        {
            int keywords = 0, baseIndex = 0;
            categoryHeader = urlID = null;
            parentKeywords = activeUrl = 0;
            if (variableID.QuoteDomain >= 4)
            {
                while (variableID.QuoteDomain >= 5)
                {
                    var urlValue = variableID.ProcessTemplate();
                }
                parentKeywords = variableID.ProcessTemplate();
                activeUrl = variableID.ProcessTemplate();
                baseIndex = (int)variableID.ProcessTemplate();
                keywords = (int)variableID.ProcessTemplate();
                // Each code is mapped with UnregisterConfig before ChangePath turns it into
                // charstring bytes. A null for either one makes AttachFunction skip the whole
                // composition.
                keywords = this.categoryHeader.UnregisterConfig(keywords);
                categoryHeader = this.categoryHeader.ChangePath(keywords);
                baseIndex = this.categoryHeader.UnregisterConfig(baseIndex);
                urlID = this.categoryHeader.ChangePath(baseIndex);
            }
        }

        /// <summary>
        /// callsubr: the index comes off the stack with CleanNode and goes to ExtractSymbol
        /// together with the selector from TestCommand. The subroutine then runs on the same stack,
        /// hint count and path. A null result, or reaching MaxSubrNesting, skips the call after the
        /// index has already been consumed.
        /// </summary>
        private void PrintView(int variableID, FunctionInvoker categoryHeader, ref int urlID, ExtensibleGraphicPath parentKeywords)
        {
            var activeUrl = (int) categoryHeader.CleanNode();
            byte[] charString = this.categoryHeader.ExtractSymbol(variableID, activeUrl, true);
            if (charString != null && subrNesting < MaxSubrNesting)
            {
                subrNesting++;
                try
                {
                    QuoteDomain(charString, variableID, categoryHeader, ref urlID, parentKeywords);
                }
                finally
                {
                    subrNesting--;
                }
            }
        }

        /// <summary>
        /// callgsubr: like PrintView, but looks the index up with IncreaseSelection, which takes no
        /// selector. The selector is still forwarded, so subroutines called from inside keep using
        /// the glyph's own.
        /// </summary>
        private void InsertBookmark(int variableID, FunctionInvoker categoryHeader, ref int urlID, ExtensibleGraphicPath parentKeywords)
        {
            var activeUrl = (int)categoryHeader.CleanNode();
            byte[] charString = this.categoryHeader.IncreaseSelection(activeUrl, true);
            if (charString != null && subrNesting < MaxSubrNesting)
            {
                subrNesting++;
                try
                {
                    QuoteDomain(charString, variableID, categoryHeader, ref urlID, parentKeywords);
                }
                finally
                {
                    subrNesting--;
                }
            }
        }

        /// <summary>
        /// and: pushes 1 only when both values taken are nonzero, else 0.
        /// </summary>
        private void TestServer(FunctionInvoker variableID)
        {
            double requestImage = variableID.CleanNode();
            double minimumColor = variableID.CleanNode();
            if (minimumColor != 0 && requestImage != 0)
            {
                variableID.SearchImage(1);
            }
            else
            {
                variableID.SearchImage(0);
            }
        }

        /// <summary>
        /// or: pushes 1 when either value is nonzero, else 0.
        /// </summary>
        private void TestAspect(FunctionInvoker variableID)
        {
            double requestImage = variableID.CleanNode();
            double minimumColor = variableID.CleanNode();
            if (minimumColor != 0 || requestImage != 0)
            {
                variableID.SearchImage(1);
            }
            else
            {
                variableID.SearchImage(0);
            }
        }

        /// <summary>
        /// not: pushes 1 for a zero operand and 0 for anything else.
        /// </summary>
        private void BatchBuildTemplate(FunctionInvoker variableID)
        {
            double requestImage = variableID.CleanNode();
            if (requestImage != 0)
            {
                variableID.SearchImage(0);
            }
            else
            {
                variableID.SearchImage(1);
            }
        }

        /// <summary>
        /// eq: compares the two values with == and no tolerance, pushing 1 or 0.
        /// </summary>
        private void ReduceStream(FunctionInvoker variableID)
        {
            double requestImage = variableID.CleanNode();
            double minimumColor = variableID.CleanNode();
            if (minimumColor == requestImage)
            {
                variableID.SearchImage(1);
            }
            else
            {
                variableID.SearchImage(0);
            }
        }

        /// <summary>
        /// ifelse: four CleanNode calls. The fourth value is pushed when the second is less than or
        /// equal to the first, and the third value otherwise. For example, if the four calls return
        /// 3, 2, 9, 7, then 2 ≤ 3 and 7 is pushed.
        /// </summary>
        private void ReplaceDatabase(FunctionInvoker variableID)
        {
            double requestImage = variableID.CleanNode();
            double minimumColor = variableID.CleanNode();
            double minHighlightValue = variableID.CleanNode();
            double minColorValue = variableID.CleanNode();
            if (minimumColor <= requestImage)
            {
                variableID.SearchImage(minColorValue);
            }
            else
            {
                variableID.SearchImage(minHighlightValue);
            }
        }

        /// <summary>
        /// put: the first value taken is the slot index and the second is stored there. An index
        /// outside 0–63 is dropped together with its value.
        /// </summary>
        private void ListSymbol(FunctionInvoker variableID)
        {
            int activeUrl = (int)variableID.CleanNode();
            var activeVariable = variableID.CleanNode();
            if (activeUrl >= 0 && activeUrl < this.urlID.Length)
            {
                this.urlID[activeUrl] = activeVariable;
            }
        }

        /// <summary>
        /// get: pushes the stored slot value. An index outside 0–63 pushes nothing.
        /// </summary>
        private void ProcessAddin(FunctionInvoker variableID)
        {
            int activeUrl = (int)variableID.CleanNode();
            if (activeUrl >= 0 && activeUrl < this.urlID.Length)
            {
                variableID.SearchImage(this.urlID[activeUrl]);
            }
        }

        /// <summary>
        /// abs: replaces the top operand with its magnitude.
        /// </summary>
        private void RebuildImage(FunctionInvoker variableID)
        {
            double requestImage = variableID.CleanNode();
            variableID.SearchImage(Math.Abs(requestImage));
        }

        /// <summary>
        /// add: pushes the sum of the two values taken.
        /// </summary>
        private void ToggleComponent(FunctionInvoker variableID)
        {
            double requestImage = variableID.CleanNode();
            double minimumColor = variableID.CleanNode();
            variableID.SearchImage(minimumColor + requestImage);
        }

        /// <summary>
        /// sub: with requestImage taken first, the pushed result is minimumColor − requestImage;
        /// for example, taking 3 and then 10 pushes 7.
        /// </summary>
        private void UnregisterAssistant(FunctionInvoker variableID)
        {
            double requestImage = variableID.CleanNode();
            double minimumColor = variableID.CleanNode();
            variableID.SearchImage(minimumColor - requestImage);
        }

        /// <summary>
        /// div: a zero divisor pushes 0 instead of an infinity or NaN. Otherwise the second value
        /// taken is divided by the first.
        /// </summary>
        private void SelectOutline(FunctionInvoker variableID)
        {
            double requestImage = variableID.CleanNode();
            double minimumColor = variableID.CleanNode();
            if (requestImage == 0)
            {
                variableID.SearchImage(0);
                return;
            }
            variableID.SearchImage(minimumColor / requestImage);
        }

        /// <summary>
        /// neg: pushes the negated operand.
        /// </summary>
        private void RebuildControl(FunctionInvoker variableID)
        {
            double requestImage = variableID.CleanNode();
            variableID.SearchImage(-requestImage);
        }

        /// <summary>
        /// random: a new Random is created on every call. The float cast limits the value to single
        /// precision, and a 0 is replaced by 1, so the pushed value lies in (0, 1].
        /// </summary>
        private void HideControl(FunctionInvoker variableID)
        {
            double activeVariable = (float) new Random().NextDouble();
            if (activeVariable == 0)
            {
                activeVariable = 1;
            }
            variableID.SearchImage(activeVariable);
        }

        /// <summary>
        /// mul: pushes the product of the two values taken.
        /// </summary>
        private void ProcessTreeNode(FunctionInvoker variableID)
        {
            double requestImage = variableID.CleanNode();
            double minimumColor = variableID.CleanNode();
            variableID.SearchImage(minimumColor*requestImage);
        }

        /// <summary>
        /// sqrt: negative inputs are clamped to 0, so the result is never NaN. The root is rounded
        /// to float precision before it is pushed.
        /// </summary>
        private void RebuildAddin(FunctionInvoker variableID)
        {
            double requestImage = variableID.CleanNode();
            if (requestImage < 0)
            {
                requestImage = 0;
            }
            variableID.SearchImage((float) Math.Sqrt(requestImage));
        }

        private void DisposeReference( FunctionInvoker variableID)
        {
            double activeVariable = variableID.CleanNode();
            //here doesn't store value
        }

        /// <summary>
        /// exch: two values are taken and pushed back in the order they came off, which swaps their
        /// positions.
        /// </summary>
        private void AddSymbol(FunctionInvoker variableID)
        {
            double requestImage = variableID.CleanNode();
            double minimumColor = variableID.CleanNode();
            variableID.SearchImage(requestImage);
            variableID.SearchImage(minimumColor);
        }

        /// <summary>
        /// index: after the index is taken, an index outside 0 to count − 1 becomes 0. The element
        /// at count − i − 1 is pushed again, so i = 0 repeats the last value. For example, with 4
        /// operands left and i = 1, position 2 is copied.
        /// </summary>
        private void IncreaseVector(FunctionInvoker variableID)
        {
            int activeUrl = (int)variableID.CleanNode();
            if (activeUrl < 0 || activeUrl >= variableID.QuoteDomain)
            {
                activeUrl = 0;
            }
            double requestImage = variableID[variableID.QuoteDomain - activeUrl - 1];
            variableID.SearchImage(requestImage);
        }

        /// <summary>
        /// roll: the first value taken is the shift and the second the element count.
        /// SelectBookmark runs only for a positive count; otherwise both values are simply removed.
        /// </summary>
        private void RebuildSymbol(FunctionInvoker variableID)
        {
            int activeUrl = (int)variableID.CleanNode();
            int am = (int) variableID.CleanNode();
            if (am > 0)
            {
                variableID.SelectBookmark(am, activeUrl);
            }
        }

        /// <summary>
        /// dup: pushes whatever ToggleDockingPane returns from the same invoker.
        /// </summary>
        private void DeployNode(FunctionInvoker variableID)
        {
            variableID.SearchImage(variableID.ToggleDockingPane());
        }
    }
}
