/*
 * Walks an XML document once and turns each Annot-named element into style and path calls on a
 * NetworkSet. FindProcess sizes the page from the root's width, height and mbox attributes, then
 * passes every root child to ResolveDialog. Each element is handled by three dispatchers keyed on
 * its name. ChangeNetwork's handlers issue ChangeDomain and apply type, color and IC settings.
 * CloseAssistant's handlers draw. ReplaceMenu's handlers issue the matching CleanComponent, so for
 * a node to be closed correctly ChangeNetwork must run on it first. Shapes become ClientInvoker
 * paths, built from semicolon vertex lists or from SVG-style path data that ChangeDeployment
 * tokenizes and SaveResource emits.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using MivaFen.Core.Xml;

namespace MivaFen.Inspector
{
    public partial class FormContext : DeviceConverter
    {
        /// <summary>
        /// Document whose Root is the starting point of the single walk done by FindProcess.
        /// </summary>
        private XmlDocument currentSyncObject;
        /// <summary>
        /// Name table through which every attribute and style key in this class passes before it is
        /// looked up.
        /// </summary>
        private XmlNameCache pathCount;
        /// <summary>
        /// Set by the first FindProcess call so the document is walked at most once;
        /// RegisterMenuItem exposes it read-only.
        /// </summary>
        private bool windowSet;
        /// <summary>
        /// Holds the nodes for which UncheckCondition issued ChangeDomain. IncreaseWindow issues
        /// CleanComponent only for nodes found here, then removes them. The bool value is never
        /// read; only the presence of a key matters.
        /// </summary>
        private Dictionary<XmlNode, bool> captionCache;
        /// <summary>
        /// Directory of the source file with a trailing backslash, or null when the instance was
        /// built from a stream.
        /// </summary>
        private string baseDirectory;
        /// <summary>
        /// The four ResourceSite fields back the four public properties below one to one, with no
        /// checks on what is assigned.
        /// </summary>
        private ResourceSite childContainer;
        private ResourceSite keywordsLength;
        private ResourceSite generatorSet;
        private ResourceSite nextVariable;

        /// <summary>
        /// Initializes a new instance of the FormContext class from a file.
        /// </summary>
        public FormContext(string fileName) : base(72.0, 72.0)
        {
            // The file is opened read-only with FileShare.Read, so other readers may keep it open.
            // The stream is disposed when the using block ends, so AttachStream has to take
            // everything it needs from it before returning.
            using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                // A backslash is appended, so a file name can be joined to the directory by plain
                // concatenation.
                baseDirectory = Path.GetDirectoryName(fileName) + "\\";
                AttachStream(stream);
            }
        }

        /// <summary>
        /// Initializes a new instance of the FormContext class from a stream.
        /// </summary>
        public FormContext(Stream stream) : base(72.0, 72.0)
        {
            // baseDirectory is cleared after AttachStream, so an instance built from a stream has
            // no directory to resolve names against.
            AttachStream(stream);
            baseDirectory = null;
        }

        /// <summary>
        /// True from the moment FindProcess starts the walk.
        /// </summary>
        internal bool RegisterMenuItem
        {
            get
            {
                return windowSet;
            }
        }

        /// <summary>
        /// Plain accessor over childContainer; like SaveMenu, AllocateBookmark and ProcessImage, it
        /// accepts any value, including null.
        /// </summary>
        public ResourceSite RemoveImage
        {
            get
            {
                return childContainer;
            }
            set
            {
                childContainer = value;
            }
        }

        public ResourceSite SaveMenu
        {
            get
            {
                return keywordsLength;
            }
            set
            {
                keywordsLength = value;
            }
        }

        public ResourceSite AllocateBookmark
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

        public ResourceSite ProcessImage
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

        /// <summary>
        /// Walks with flags 0, so the root's children are processed only when the computed page
        /// width and height are both positive.
        /// </summary>
        public void FindProcess()
        {
            FindProcess(0);
        }

        /// <summary>
        /// windowSet is set before HidePath runs. A repeated or reentrant call therefore returns at
        /// once, and if HidePath throws, the walk is not tried again. A positive flags value forces
        /// the children to be walked even when the page size is not positive.
        /// </summary>
        internal void FindProcess(int flags)
        {
            if (windowSet == false)
            {
                windowSet = true;
                HidePath(currentSyncObject.Root, flags);
            }
        }

        /// <summary>
        /// Works out the page size from the root element, sets up the output page and any scaling,
        /// then hands each child of the root to ResolveDialog together with the NetworkSet and page
        /// size it should use. The margin box defaults to 0 0 72 72, and width and height default
        /// to 1.
        /// </summary>
        private void HidePath(XmlNode collection, int flags)
        {
            double ml = 0.0;
            double mr = 72.0;
            double mt = 0.0;
            double mb = 72.0;

            bool wu = false;
            bool hu = false;

            // CopyLine reads the attribute with 1.0 as the fallback. Through wu and hu it reports
            // whether the value must be scaled against the margin box below.
            double wx = StreamInvoker.CopyLine(collection, pathCount.GetName("width"), 1.0, out wu);
            double hx = StreamInvoker.CopyLine(collection, pathCount.GetName("height"), 1.0, out hu);

            string mbx;

            // mbox holds four numbers separated by spaces or tabs. Entries 0 and 2 bound the width
            // and entries 1 and 3 bound the height. With fewer than four entries, all four
            // defaults stay; entries beyond the fourth are ignored. Each entry goes through
            // JoinEmulator with its own default passed along.
            if (collection.Attributes.TryGetValue(pathCount.GetName("mbox"), out mbx) == true)
            {
                string[] arr = mbx.Split(new char[] { ' ', '\x09' }, StringSplitOptions.RemoveEmptyEntries);

                if (arr.Length >= 4)
                {
                    ml = StreamInvoker.JoinEmulator(arr[0], 0.0);
                    mt = StreamInvoker.JoinEmulator(arr[1], 0.0);
                    mr = StreamInvoker.JoinEmulator(arr[2], 72.0);
                    mb = StreamInvoker.JoinEmulator(arr[3], 72.0);
                }
            }

            // A width of zero or less becomes the margin box width. A flagged width is scaled by
            // the box width over 72: width 2 with mbox "0 0 144 72" gives 2*144/72 = 4. An
            // unflagged positive width is kept as it is. Height follows the same rule with the
            // vertical entries.
            if (wx <= 0.0)
            {
                wx = mr - ml;
            }
            else if (wu == true)
            {
                wx = (wx * (mr - ml)) / 72.0;
            }

            if (hx <= 0.0)
            {
                hx = mb - mt;
            }
            else if (hu == true)
            {
                hx = (hx * (mb - mt)) / 72.0;
            }


            // With a nonpositive size and flags 0, nothing is set up or walked. With positive
            // flags but no valid size, the children still go to FindPartition, but no SolutionList
            // or page rectangle is created.
            if ((wx > 0.0 && hx > 0.0) || flags > 0)
            {
                SolutionList pdfContext = null;

                if (wx > 0.0 && hx > 0.0)
                {
                    // The page size is stored as a two-element array under
                    // SelectionLoader.namesCache. FindPartition.ReduceDialog then gets a fresh
                    // DirectoryContext, which SelectionLayout.JoinEmulator fills over (0, 0, wx,
                    // hx).
                    double[] pdfContext1 = new double[] { (wx), (hx) };
                    pdfContext = new SolutionList(pdfContext1);
                    activeMessage[SelectionLoader.namesCache] = pdfContext;

                    FindPartition.ReduceDialog.RemoveImage = new DirectoryContext();
                    SelectionLayout.JoinEmulator(FindPartition.ReduceDialog.RemoveImage, 0.0, 0.0, wx, hx, 0);
                }

                // These defaults apply when the margin box has no positive extent: children draw
                // straight into FindPartition and see the page size itself.
                NetworkSet arg = FindPartition;
                ActionList pdfPage = new ActionList(wx, hx);

                // With a positive margin box, drawing goes through a child DeviceConverter sized
                // to the box, which is handed to FindPartition.FormatTeltanex after a uniform
                // SaveDevice scale. Using the smaller ratio keeps the box's aspect and fits it
                // both ways: a 288 by 72 page with a 144 by 72 box gives min(2, 1) = 1. Children
                // then receive the child's FindPartition and a size taken from its QuoteComponent
                // and ChangeDomain.
                if (mr - ml > 0.0 && mb - mt > 0.0)
                {
                    double scaleFactor = Math.Min(wx / (mr - ml), hx / (mb - mt));
                    FindPartition.SaveDevice(scaleFactor, scaleFactor);
                    DeviceConverter device = new DeviceConverter(mr - ml, mb - mt);
                    FindPartition.FormatTeltanex(device, 0.0, 0.0, device.QuoteComponent, device.ChangeDomain);
                    arg = device.FindPartition;
                    pdfPage = new ActionList(device.QuoteComponent, device.ChangeDomain);
                }

                // Children are handled in document order, and each of them receives the same arg
                // and pdfPage.
                for (int i = 0; i < collection.ChildNodes.Count; ++i)
                {
                    ResolveDialog(arg, collection.ChildNodes[i], pdfPage);
                }
            }
        }

        /// <summary>
        /// Opening dispatcher, keyed on the element's local name. Its handlers issue ChangeDomain
        /// on parentContext, either directly or through UncheckCondition, before anything is drawn.
        /// AnnotEnlarge and AnnotNX share one handler, and names without a case are ignored.
        /// </summary>
        private void ChangeNetwork(NetworkSet parentContext, XmlNode node)
        {
            switch (node.Name.LocalName)
            {
                case "AnnotArrow":
                    JoinAction(parentContext, node);
                    break;
                case "AnnotCircle":
                    FreeMenu(parentContext, node);
                    break;
                case "AnnotCloudy":
                    EditProcess(parentContext, node);
                    break;
                case "AnnotCube":
                    InsertDisk(parentContext, node);
                    break;
                case "AnnotDiamond":
                    SelectBitmap(parentContext, node);
                    break;
                case "AnnotDotArrow":
                    ProcessDomain(parentContext, node);
                    break;
                case "AnnotEnlarge":
                case "AnnotNX":
                    JoinPlugin(parentContext, node);
                    break;
                case "AnnotLine":
                    BatchBuildQueue(parentContext, node);
                    break;
                case "AnnotNGon":
                    CopyResource(parentContext, node);
                    break;
                case "AnnotRectangle":
                    DisablePlugin(parentContext, node);
                    break;
            }
        }

        /// <summary>
        /// Drawing dispatcher. It returns pdfContext unchanged except for AnnotArrow, where
        /// ViewProject's result replaces it. AnnotCircle has no drawing case. AnnotEnlarge and
        /// AnnotNX differ only in whether ChangeDevice closes the path.
        /// </summary>
        private ActionList CloseAssistant(NetworkSet collection, XmlNode node, ActionList pdfContext)
        {
            switch (node.Name.LocalName)
            {
                case "AnnotArrow":
                    pdfContext = ViewProject(collection, node);
                    break;
                case "AnnotCloudy":
                    ConnectConfig(collection, node, pdfContext);
                    break;
                case "AnnotCube":
                    FormatEmulator(collection, node);
                    break;
                case "AnnotDiamond":
                    OrderAssistant(collection, node);
                    break;
                case "AnnotDotArrow":
                    ReplaceStore(collection, node);
                    break;
                case "AnnotEnlarge":
                    ChangeDevice(collection, node, false);
                    break;
                case "AnnotNX":
                    ChangeDevice(collection, node, true);
                    break;
                case "AnnotLine":
                    RemoveIcon(collection, node);
                    break;
                case "AnnotNGon":
                    InsertReference(collection, node);
                    break;
                case "AnnotRectangle":
                    LoadDrive(collection, node, pdfContext);
                    break;
            }

            return pdfContext;
        }

        /// <summary>
        /// Closing dispatcher. AnnotArrow and AnnotCircle call CleanComponent unconditionally,
        /// matching the unconditional ChangeDomain in JoinAction and FreeMenu. Every other name
        /// goes through IncreaseWindow, which closes only what UncheckCondition opened. For Arrow
        /// or Circle, running this without ChangeNetwork first on the same node would close a level
        /// that was never opened.
        /// </summary>
        private void ReplaceMenu(NetworkSet containerContext, XmlNode node)
        {
            switch (node.Name.LocalName)
            {
                case "AnnotArrow":
                    ToggleMethod(containerContext, node);
                    break;
                case "AnnotCircle":
                    RegisterMemory(containerContext, node);
                    break;
                case "AnnotCloudy":
                    LoadBitmap(containerContext, node);
                    break;
                case "AnnotCube":
                    EnableReference(containerContext, node);
                    break;
                case "AnnotDiamond":
                    DisableStore(containerContext, node);
                    break;
                case "AnnotDotArrow":
                    ProcessMethod(containerContext, node);
                    break;
                case "AnnotEnlarge":
                case "AnnotNX":
                    ViewStub(containerContext, node);
                    break;
                case "AnnotLine":
                    SaveToolbox(containerContext, node);
                    break;
                case "AnnotNGon":
                    SaveActivity(containerContext, node);
                    break;
                case "AnnotRectangle":
                    BuildProcess(containerContext, node);
                    break;
            }
        }
        /// <summary>
        /// Always opens with ChangeDomain. When the Type attribute yields an action, its six values
        /// go to ResolveImage; an IC child then goes to CheckLine. The matching close comes from
        /// RegisterMemory in ReplaceMenu.
        /// </summary>
        private void FreeMenu(NetworkSet collection, XmlNode node)
        {
            collection.ChangeDomain();

            ActionEventArgs patternMatchAction = StreamInvoker.ProcessMenu(node, pathCount.GetName("Type"));

            if (patternMatchAction != null)
            {
                collection.ResolveImage(patternMatchAction.ToggleDatabase, patternMatchAction.EditConfig, patternMatchAction.RemoveProcess, patternMatchAction.DisposeMethod, patternMatchAction.ExitAssistant, patternMatchAction.EditSymbol);
            }

            XmlNode optionElement = StreamInvoker.OrderPartition(node, pathCount.GetName("IC"));

            if (optionElement != null)
            {
                CheckLine(collection, node, optionElement);
            }
        }

        /// <summary>
        /// Unconditional close that pairs with the unconditional ChangeDomain in FreeMenu.
        /// </summary>
        private void RegisterMemory(NetworkSet parentContext, XmlNode node)
        {
            parentContext.CleanComponent();
        }

        /// <summary>
        /// Same as FreeMenu without the Type step: it always opens, then handles an IC child if
        /// there is one.
        /// </summary>
        private void JoinAction(NetworkSet collection, XmlNode node)
        {
            collection.ChangeDomain();

            XmlNode optionElement = StreamInvoker.OrderPartition(node, pathCount.GetName("IC"));

            if (optionElement != null)
            {
                CheckLine(collection, node, optionElement);
            }
        }

        /// <summary>
        /// Unconditional close that pairs with the opening call in JoinAction.
        /// </summary>
        private void ToggleMethod(NetworkSet parentContext, XmlNode node)
        {
            parentContext.CleanComponent();
        }

        /// <summary>
        /// Cloud elements open a level only when UncheckCondition finds a type, an IC child or a
        /// color; otherwise LoadBitmap later finds nothing to close.
        /// </summary>
        private void EditProcess(NetworkSet collection, XmlNode node)
        {
            UncheckCondition(collection, node);
        }

        /// <summary>
        /// The origin comes from w and h and the size from width and height, each defaulting to 1.
        /// A flagged value is scaled by the page size in pdfContext over 72: w 36 flagged on a page
        /// whose SaveLine is 144 gives 72.
        /// </summary>
        private void ConnectConfig(NetworkSet collection, XmlNode node, ActionList pdfContext)
        {
            bool wu = false;
            double wx = StreamInvoker.CopyLine(node, pathCount.GetName("w"), 1, out wu);
            if (wu)
            {
                wx = wx * pdfContext.SaveLine / 72.0;
            }

            bool hu = false;
            double hx = StreamInvoker.CopyLine(node, pathCount.GetName("h"), 1, out hu);
            if (hu)
            {
                hx = hx * pdfContext.RebuildAddin / 72.0;
            }

            bool worpu = false;
            double worpx = StreamInvoker.CopyLine(node, pathCount.GetName("width"), 1, out worpu);
            if (worpu)
            {
                worpx = worpx * pdfContext.SaveLine / 72.0;
            }

            bool horpu = false;
            double horpx = StreamInvoker.CopyLine(node, pathCount.GetName("height"), 1, out horpu);
            if (horpu)
            {
                horpx = horpx * pdfContext.RebuildAddin / 72.0;
            }

            // Insets default to 0. They are given here in the same units as the size and
            // multiplied by 72 when passed on.
            double rx = StreamInvoker.CopyLine(node, pathCount.GetName("inset_w"), 0.0);
            double ry = StreamInvoker.CopyLine(node, pathCount.GetName("inset_h"), 0.0);

            DockingPaneStack refDictionary = null;
            FormFactory refPage = null;

            StreamInvoker.EditSymbol(node, pathCount.GetName("subtype"), pathCount.GetName("attributedata"), new NetworkScope(wx, hx, worpx, horpx), out refDictionary, out refPage);

            // Nothing is drawn unless both sizes are positive, although EditSymbol has already
            // run. Example: width 12, height 6, only inset_w 3. ry takes 3; since 3 > 12/6 = 2, rx
            // becomes 0.5; since 3 > 6/6 = 1, ry becomes 0.25. These are passed on as 36 and 18.
            if (worpx > 0.0 && horpx > 0.0)
            {
                if (rx > 0.0 || ry > 0.0)
                {
                    if (rx <= 0.0)
                    {
                        rx = ry;
                    }

                    if (ry <= 0.0)
                    {
                        ry = rx;
                    }

                    if (rx > worpx / 6.0)
                    {
                        rx = worpx / 24.0;
                    }

                    if (ry > horpx / 6.0)
                    {
                        ry = horpx / 24.0;
                    }

                    collection.HidePartition(refDictionary, refPage, wx, hx, worpx, horpx, rx * 72.0, ry * 72.0);
                }
                else
                {
                    collection.ReplaceTextFile(refDictionary, refPage, wx, hx, worpx, horpx);
                }
            }
        }

        private void LoadBitmap(NetworkSet parentContext, XmlNode node)
        {
            IncreaseWindow(parentContext, node);
        }

        /// <summary>
        /// Cube elements share the conditional opening in UncheckCondition; EnableReference closes
        /// only if it opened.
        /// </summary>
        private void InsertDisk(NetworkSet collection, XmlNode node)
        {
            UncheckCondition(collection, node);
        }

        /// <summary>
        /// The corner is CP1 pulled back by margin, and nothing is drawn when margin is 0 or less.
        /// With CP1 (100, 50) and margin 8, EditSymbol receives (92, 42, 2, 2) while
        /// PublishReference receives (92, 42, 1, 1).
        /// </summary>
        private void FormatEmulator(NetworkSet collection, XmlNode node)
        {
            double urx = StreamInvoker.CopyLine(node, pathCount.GetName("CP1x"), 0.0);
            double ury = StreamInvoker.CopyLine(node, pathCount.GetName("CP1y"), 0.0);
            double marg = StreamInvoker.CopyLine(node, pathCount.GetName("margin"), 0.0);

            DockingPaneStack refDictionary = null;
            FormFactory refPage = null;

            StreamInvoker.EditSymbol(node, pathCount.GetName("subtype"), pathCount.GetName("attributedata"), new NetworkScope(urx - marg, ury - marg, 0.25 * marg, 0.25 * marg), out refDictionary, out refPage);

            if (marg > 0.0)
            {
                collection.PublishReference(refDictionary, refPage, urx - marg, ury - marg, 0.125 * marg, 0.125 * marg);
            }
        }

        private void EnableReference(NetworkSet parentContext, XmlNode node)
        {
            IncreaseWindow(parentContext, node);
        }

        private void SelectBitmap(NetworkSet collection, XmlNode node)
        {
            UncheckCondition(collection, node);
        }

        /// <summary>
        /// Same pattern as FormatEmulator, but with separate horizontal and vertical insets. Only
        /// inset_w decides whether anything is drawn, so inset_h may be zero. CP1 (40, 30) with
        /// insets 8 and 4 gives PublishReference (32, 26, 1, 0.5).
        /// </summary>
        private void OrderAssistant(NetworkSet collection, XmlNode node)
        {
            double urx = StreamInvoker.CopyLine(node, pathCount.GetName("CP1x"), 0.0);
            double ury = StreamInvoker.CopyLine(node, pathCount.GetName("CP1y"), 0.0);
            double ih = StreamInvoker.CopyLine(node, pathCount.GetName("inset_w"), 0.0);
            double iv = StreamInvoker.CopyLine(node, pathCount.GetName("inset_h"), 0.0);

            DockingPaneStack refDictionary = null;
            FormFactory refPage = null;

            StreamInvoker.EditSymbol(node, pathCount.GetName("subtype"), pathCount.GetName("attributedata"), new NetworkScope(urx - ih, ury - iv, 0.25 * ih, 0.25 * iv), out refDictionary, out refPage);

            if (ih > 0.0)
            {
                collection.PublishReference(refDictionary, refPage, urx - ih, ury - iv, 0.125 * ih, 0.125 * iv);
            }
        }

        private void DisableStore(NetworkSet parentContext, XmlNode node)
        {
            IncreaseWindow(parentContext, node);
        }

        private void ProcessDomain(NetworkSet collection, XmlNode node)
        {
            UncheckCondition(collection, node);
        }

        /// <summary>
        /// The scope passed to EditSymbol is the normalized bounding box of the two points, while
        /// CopyLine receives the points in their original order, so the direction is kept. CP1 (10,
        /// 40) and CP2 (30, 20) give a box at (10, 20) sized 20 by 20 and a line from (10, 40) to
        /// (30, 20). Missing coordinates default to 0.
        /// </summary>
        private void ReplaceStore(NetworkSet collection, XmlNode node)
        {
            double ulx = StreamInvoker.CopyLine(node, pathCount.GetName("CP1x"), 0.0);
            double uly = StreamInvoker.CopyLine(node, pathCount.GetName("CP1y"), 0.0);

            double lrx = StreamInvoker.CopyLine(node, pathCount.GetName("CP2x"), 0.0);
            double lry = StreamInvoker.CopyLine(node, pathCount.GetName("CP2y"), 0.0);

            double rect_ulx = Math.Min(ulx, lrx);
            double rect_urx = Math.Max(ulx, lrx);

            double rect_uly = Math.Min(uly, lry);
            double rect_lly = Math.Max(uly, lry);

            DockingPaneStack refDictionary = null;
            FormFactory refPage = null;

            StreamInvoker.EditSymbol(node, pathCount.GetName("subtype"), pathCount.GetName("attributedata"), new NetworkScope(rect_ulx, rect_uly, rect_urx - rect_ulx, rect_lly - rect_uly), out refDictionary, out refPage);

            collection.CopyLine(refDictionary, ulx, uly, lrx, lry);
        }

        private void ProcessMethod(NetworkSet parentContext, XmlNode node)
        {
            IncreaseWindow(parentContext, node);
        }

        private void JoinPlugin(NetworkSet collection, XmlNode node)
        {
            UncheckCondition(collection, node);
        }

        /// <summary>
        /// vertices is a semicolon list of x,y pairs. The first pair goes to ReduceDialog, the call
        /// SaveResource uses for an absolute M, and the rest go to CopyLine. With drawPath set
        /// (AnnotNX), SelectProcess is called, which ChangeDeployment also calls for Z. An absent
        /// or empty attribute still reaches EditSymbol and DetachStore, with an empty path.
        /// </summary>
        private void ChangeDevice(NetworkSet collection, XmlNode node, bool drawPath)
        {
            ClientInvoker pdfPath = new ClientInvoker();

            string points = "";
            if (node.Attributes.ContainsKey(pathCount.GetName("vertices")))
            {
                points = node.Attributes[pathCount.GetName("vertices")];
            }

            string[] arr = points.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

            bool beginPath = true;

            for (int i = 0; i < arr.Length; ++i)
            {
                string vertex = arr[i];

                // A vertex without a comma keeps y at 0, and text after a second comma is ignored.
                // A value that TryParse rejects leaves 0; since no exponent style is allowed,
                // "1e3" is one such value.
                string[] vxy = vertex.Split(new char[] { ',' });

                double x = 0.0;
                // The number style allows a leading sign, so a negative coordinate keeps its
                // value.
                bool wx = double.TryParse(vxy[0], NumberStyles.AllowLeadingSign | NumberStyles.AllowThousands | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out x);
                double y = 0.0;

                if (vxy.Length > 1)
                {
                    bool wy = double.TryParse(vxy[1], NumberStyles.AllowLeadingSign | NumberStyles.AllowThousands | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out y);
                }

                if (beginPath)
                {
                    pdfPath.ReduceDialog(x, y);
                    beginPath = false;
                }
                else
                {
                    pdfPath.CopyLine(x, y);
                }
            }

            if (drawPath)
            {
                pdfPath.SelectProcess();
            }

            DockingPaneStack refDictionary = null;
            FormFactory refPage = null;


            // The bounds come from pdfPath.ExitAssistant, so this must run after every point has
            // been added.
            StreamInvoker.EditSymbol(node, pathCount.GetName("subtype"), pathCount.GetName("attributedata"), pdfPath.ExitAssistant, out refDictionary, out refPage);

            collection.DetachStore(refDictionary, refPage, pdfPath);
        }

        private void ViewStub(NetworkSet collection, XmlNode node)
        {
            IncreaseWindow(collection, node);
        }

        private void BatchBuildQueue(NetworkSet collection, XmlNode node)
        {
            UncheckCondition(collection, node);
        }

        /// <summary>
        /// The L and W style values default to 72, and a flagged value is divided by 96, so a
        /// flagged 48 gives 0.5. A ProcessSerializer is built only when either value ends below 72,
        /// with L in EditConfig and W in RemoveProcess.
        /// </summary>
        private void RemoveIcon(NetworkSet collection, XmlNode node)
        {
            string lc = MivaFen.NetCore.SvgHelper.GetStyleProperty(node, pathCount.GetName("L"));
            double dlc = 72.0;

            if (lc.Length > 0)
            {
                bool au;
                dlc = StreamInvoker.JoinEmulator(lc, dlc, out au);

                if (au)
                {
                    dlc /= 96.0;
                }
            }

            string lw = MivaFen.NetCore.SvgHelper.GetStyleProperty(node, pathCount.GetName("W"));
            double dlw = 72.0;

            if (lw.Length > 0)
            {
                bool au;
                dlw = StreamInvoker.JoinEmulator(lw, dlw, out au);

                if (au)
                {
                    dlw /= 96.0;
                }
            }

            ProcessSerializer obPDFDashPhase = null;

            if (dlc < 72.0 || dlw < 72.0)
            {
                obPDFDashPhase = new ProcessSerializer();
                obPDFDashPhase.EditConfig = dlc;
                obPDFDashPhase.RemoveProcess = dlw;
            }

            // inklist holds SVG-style path data. When it is absent or empty, the method returns
            // before any ChangeDomain, so there is nothing to close.
            string strPDFPath = "";

            if (node.Attributes.ContainsKey(pathCount.GetName("inklist")))
            {
                strPDFPath = node.Attributes[pathCount.GetName("inklist")];
            }

            if (strPDFPath.Length == 0)
            {
                return;
            }

            ClientInvoker pdfPath2 = new ClientInvoker();
            ChangeDeployment(pdfPath2, strPDFPath);

            DockingPaneStack refDictionary = null;
            FormFactory refPage = null;

            StreamInvoker.EditSymbol(node, pathCount.GetName("subtype"), pathCount.GetName("attributedata"), pdfPath2.ExitAssistant, out refDictionary, out refPage);

            // The serializer is applied inside a ChangeDomain and CleanComponent pair that closes
            // right after DetachStore, which keeps its settings to this one stroke's level.
            if (obPDFDashPhase != null)
            {
                collection.ChangeDomain();
                collection.ClearResource(obPDFDashPhase);
            }

            collection.DetachStore(refDictionary, refPage, pdfPath2);

            if (obPDFDashPhase != null)
            {
                collection.CleanComponent();
            }
        }

        /// <summary>
        /// Streaming tokenizer for SVG-style path data. Numbers collect in data until the next
        /// command letter, which flushes them to SaveResource under the previous command. cmd
        /// starts as 'M', so leading numbers without a letter are treated as a moveto, and a first
        /// letter flushes an empty 'M' that SaveResource ignores. For example, "M10 20L30 40" gives
        /// ReduceDialog(10, 20), then CopyLine(30, 40).
        /// </summary>
        private void ChangeDeployment(ClientInvoker path, string pathData)
        {
            char cmd = 'M';
            // data doubles when full. The check at the top of each pass is enough because any one
            // character appends at most one number.
            double[] data = new double[1024];
            int count = 0;

            bool inNumber = false;
            bool inExponent = false;

            // value collects digits as an integer, divisor is ten to the number of fraction
            // digits, and sign applies to value. mantissa keeps the part before 'e'. A number is
            // finished as sign*value/divisor and, inside an exponent, as mantissa times ten to
            // that result.
            double mantissa = 0.0;
            double value = 0.0;
            int sign = 1;
            double divisor = 1.0;
            bool fraction = false;

            for (int index = 0; index < pathData.Length; ++index)
            {
                if (count >= data.Length)
                {
                    Array.Resize(ref data, data.Length * 2);
                }

                char c = pathData[index];

                // A command letter finishes any pending number, flushes the collected numbers
                // under the old command, then starts the new one with an empty buffer.
                if (c == 'M' || c == 'm' || c == 'L' || c == 'l' || c == 'H' || c == 'h' ||
                    c == 'V' || c == 'v' || c == 'C' || c == 'c' || c == 'S' || c == 's' ||
                    c == 'Q' || c == 'q' || c == 'T' || c == 't' || c == 'A' || c == 'a')
                {
                    if (inNumber)
                    {
                        value = sign * value / divisor;
                        if (inExponent)
                        {
                            value = mantissa * Math.Pow(10.0, value);
                        }
                        data[count] = value;
                        count += 1;
                        value = 0.0;
                        sign = 1;
                        divisor = 1.0;
                        fraction = false;
                    }

                    inNumber = false;
                    inExponent = false;
                    SaveResource(path, cmd, data, count);
                    cmd = c;
                    count = 0;
                }

                // SelectProcess is called only after the pending segment has been emitted. cmd
                // then becomes 'z', which has no case in SaveResource, so numbers that follow Z
                // without a new letter are dropped.
                if (c == 'Z' || c == 'z')
                {
                    if (inNumber)
                    {
                        value = sign * value / divisor;
                        if (inExponent)
                        {
                            value = mantissa * Math.Pow(10.0, value);
                        }
                        data[count] = value;
                        count += 1;
                        value = 0.0;
                        sign = 1;
                        divisor = 1.0;
                        fraction = false;
                    }

                    inNumber = false;
                    inExponent = false;
                    SaveResource(path, cmd, data, count);
                    count = 0;
                    cmd = 'z';
                    path.SelectProcess();
                }

                // Separators only end a number. Runs of them, such as ", ", cause no empty values,
                // because nothing is stored unless inNumber is set.
                if (c == ' ' || c == ',' || c == '\t' || c == '\r' || c == '\n')
                {
                    if (inNumber)
                    {
                        value = sign * value / divisor;
                        if (inExponent)
                        {
                            value = mantissa * Math.Pow(10.0, value);
                        }
                        data[count] = value;
                        count += 1;
                        value = 0.0;
                        sign = 1;
                        divisor = 1.0;
                        fraction = false;
                    }

                    inNumber = false;
                    inExponent = false;
                }

                // Digits build the integer in value, and inside a fraction each one also
                // multiplies divisor by ten: "2.75" ends as 275 over 100.
                if (c >= '0' && c <= '9')
                {
                    inNumber = true;
                    value = value * 10.0 + (c - '0');
                    if (fraction)
                    {
                        divisor *= 10.0;
                    }
                }

                // A minus ends the current number and starts a negative one, so "10-5" gives 10
                // and -5 with no separator. Inside an exponent nothing is flushed and the sign
                // applies to the exponent: "1e-3" gives mantissa 1 and exponent -3, so 0.001.
                if (c == '-')
                {
                    if (inNumber && !inExponent)
                    {
                        data[count] = sign * value / divisor;
                        count += 1;
                        value = 0.0;
                        sign = 1;
                        divisor = 1.0;
                        fraction = false;
                    }

                    inNumber = false;
                    sign = -1;
                }

                // Only lowercase 'e' starts an exponent. The digits so far become the mantissa,
                // and the state restarts for the exponent digits.
                if (c == 'e')
                {
                    if (inNumber)
                    {
                        mantissa = sign * value / divisor;
                        value = 0.0;
                        sign = 1;
                        divisor = 1.0;
                        fraction = false;
                    }

                    inNumber = false;
                    inExponent = true;
                }

                // A second point inside a number starts a new number: "1.5.25" gives 1.5, then
                // 0.25. fraction is not cleared there because the new number begins in fraction
                // mode anyway.
                if (c == '.')
                {
                    if (inNumber && !inExponent && fraction)
                    {
                        data[count] = sign * value / divisor;
                        count += 1;
                        value = 0.0;
                        sign = 1;
                        divisor = 1.0;
                    }

                    fraction = true;
                    inNumber = true;
                }
            }

            // This append has its own resize check because the check in the loop ran before the
            // last character, which may already have filled the buffer.
            if (inNumber)
            {
                value = sign * value / divisor;
                if (inExponent)
                {
                    value = mantissa * Math.Pow(10.0, value);
                }
                if (count >= data.Length)
                {
                    Array.Resize(ref data, data.Length * 2);
                }
                data[count] = value;
                count += 1;
                value = 0.0;
                sign = 1;
                divisor = 1.0;
                fraction = false;
            }

            // The final command is emitted only when it has collected numbers.
            if (count > 0)
            {
                SaveResource(path, cmd, data, count);
            }
        }

        /// <summary>
        /// Emits one command's numbers onto pdfPath: uppercase cases use absolute calls and
        /// lowercase cases the relative ones. Each case reads fixed-size groups and drops an
        /// incomplete trailing group, so "L 1 2 3" gives one CopyLine to (1, 2).
        /// </summary>
        private void SaveResource(ClientInvoker pdfPath, char cmd, double[] data, int counter)
        {
            switch (cmd)
            {
                // The first loop runs at most once because it steps by counter itself, and it
                // moves to the first pair. The remaining pairs become lines, as SVG treats extra
                // pairs after a moveto: "M 0 0 10 0 10 10" gives one move and two lines. 'm' does
                // the same with the relative calls.
                case 'M':
                    for (int i = 0; i < counter - 1; i += counter)
                    {
                        pdfPath.ReduceDialog(data[i], data[i + 1]);
                    }

                    for (int i = 2; i < counter - 1; i += 2)
                    {
                        pdfPath.CopyLine(data[i], data[i + 1]);
                    }
                    break;

                case 'm':
                    for (int i = 0; i < counter - 1; i += counter)
                    {
                        pdfPath.JoinEmulator(data[i], data[i + 1]);
                    }

                    for (int i = 2; i < counter - 1; i += 2)
                    {
                        pdfPath.ReplaceTextFile(data[i], data[i + 1]);
                    }
                    break;

                case 'L':
                    for (int i = 0; i < counter - 1; i += 2)
                    {
                        pdfPath.CopyLine(data[i], data[i + 1]);
                    }
                    break;

                case 'l':
                    for (int i = 0; i < counter - 1; i += 2)
                    {
                        pdfPath.ReplaceTextFile(data[i], data[i + 1]);
                    }
                    break;

                // H and V take one value each and read the other coordinate from
                // pdfPath.DisposeMethod, which serves as the current point here. Relative h and v
                // pass 0 for the other axis.
                case 'H':
                    for (int i = 0; i < counter; ++i)
                    {
                        pdfPath.CopyLine(data[i], pdfPath.DisposeMethod.RebuildAddin);
                    }
                    break;

                case 'h':
                    for (int i = 0; i < counter; ++i)
                    {
                        pdfPath.ReplaceTextFile(data[i], 0.0);
                    }
                    break;

                case 'V':
                    for (int i = 0; i < counter; ++i)
                    {
                        pdfPath.CopyLine(pdfPath.DisposeMethod.SaveLine, data[i]);
                    }
                    break;

                case 'v':
                    for (int i = 0; i < counter; ++i)
                    {
                        pdfPath.ReplaceTextFile(0.0, data[i]);
                    }
                    break;

                // C and c read groups of six: two control points and an end point. S, s, Q and q
                // read groups of four, and T and t read pairs.
                case 'C':
                    for (int i = 0; i < counter - 5; i += 6)
                    {
                        pdfPath.AddAssembly(data[i], data[i + 1], data[i + 2], data[i + 3], data[i + 4], data[i + 5]);
                    }
                    break;

                case 'c':
                    for (int i = 0; i < counter - 5; i += 6)
                    {
                        pdfPath.CopyMethod(data[i], data[i + 1], data[i + 2], data[i + 3], data[i + 4], data[i + 5]);
                    }
                    break;

                case 'S':
                    for (int i = 0; i < counter - 3; i += 4)
                    {
                        pdfPath.DisposeGroup(data[i], data[i + 1], data[i + 2], data[i + 3]);
                    }
                    break;

                case 's':
                    for (int i = 0; i < counter - 3; i += 4)
                    {
                        pdfPath.SaveAspect(data[i], data[i + 1], data[i + 2], data[i + 3]);
                    }
                    break;

                case 'Q':
                    for (int i = 0; i < counter - 3; i += 4)
                    {
                        pdfPath.OrderComponent(data[i], data[i + 1], data[i + 2], data[i + 3]);
                    }
                    break;

                case 'q':
                    for (int i = 0; i < counter - 3; i += 4)
                    {
                        pdfPath.ExitToolbar(data[i], data[i + 1], data[i + 2], data[i + 3]);
                    }
                    break;

                case 'T':
                    for (int i = 0; i < counter - 1; i += 2)
                    {
                        pdfPath.EditBuilder(data[i], data[i + 1]);
                    }
                    break;

                case 't':
                    for (int i = 0; i < counter - 1; i += 2)
                    {
                        pdfPath.FreeView(data[i], data[i + 1]);
                    }
                    break;

                // A and a read groups of seven: rx, ry, rotation, large-arc flag, sweep flag, end
                // x, end y. Any nonzero flag counts as true. A zero radius becomes a straight
                // CopyLine to (x, y).
                case 'A':
                case 'a':
                    for (int segments = counter / 7, k = 0; k < segments; ++k)
                    {
                        double rx = data[7 * k];
                        double ry = data[7 * k + 1];
                        double rotation = data[7 * k + 2];
                        bool largeArc = data[7 * k + 3] != 0.0;
                        bool sweep = data[7 * k + 4] != 0.0;
                        double x = data[7 * k + 5];
                        double y = data[7 * k + 6];

                        if (rx == 0.0 || ry == 0.0)
                        {
                            pdfPath.CopyLine(x, y);
                        }
                        else
                        {
                            ActionList end = new ActionList(x, y);
                            // For 'a', the end point is made absolute by adding the current point,
                            // because DisableAssistant receives both points in the same space.
                            if (cmd == 'a')
                            {
                                end.SaveLine = pdfPath.DisposeMethod.SaveLine + end.SaveLine;
                                end.RebuildAddin = pdfPath.DisposeMethod.RebuildAddin + end.RebuildAddin;
                            }

                            // As used below, arc[0..1] is the center of a box whose half-sizes are
                            // arc[2..3]: its origin is the center minus the half-size, and its
                            // size is twice the half-size. The angles in arc[4] and arc[5] are
                            // negated before use.
                            double[] arc = StreamInvoker.DisableAssistant(pdfPath.DisposeMethod, end, rx, ry, rotation, largeArc, sweep);
                            x = arc[0] - arc[2];
                            y = arc[1] - arc[3];
                            double width = arc[2] * 2.0;
                            double height = arc[3] * 2.0;
                            double startAngle = -arc[4];
                            double sweepAngle = -arc[5];

                            // The result is a flat array in groups of eight: a start point
                            // followed by the six values of one cubic curve.
                            double[] curves = SelectionLayout.ReduceDialog(x, y, width, height, startAngle, sweepAngle);

                            // Each ActionEventArgs is applied to curves with DisableAssistant, and
                            // curves is read afterward. The order is: move the center to the
                            // origin, rotate by rotation, move back. Rotating first would turn the
                            // arc about (0, 0) instead of its own center.
                            ActionEventArgs transform = new ActionEventArgs();
                            transform.PublishReference(-arc[0], -arc[1]);
                            transform.DisableAssistant(curves);

                            transform = new ActionEventArgs();
                            transform.ProcessMenu(rotation);
                            transform.DisableAssistant(curves);

                            transform = new ActionEventArgs();
                            transform.PublishReference(arc[0], arc[1]);
                            transform.DisableAssistant(curves);

                            // Each group first goes to its start point with CopyLine, then adds
                            // its curve with AddAssembly.
                            for (int j = 0; j < curves.Length; j += 8)
                            {
                                pdfPath.CopyLine(curves[j], curves[j + 1]);
                                pdfPath.AddAssembly(curves[j + 2], curves[j + 3], curves[j + 4], curves[j + 5], curves[j + 6], curves[j + 7]);
                            }
                        }
                    }
                    break;
            }
        }

        private void SaveToolbox(NetworkSet collection, XmlNode node)
        {
            IncreaseWindow(collection, node);
        }

        private void CopyResource(NetworkSet collection, XmlNode node)
        {
            UncheckCondition(collection, node);
        }

        private void SaveActivity(NetworkSet parentContext, XmlNode node)
        {
            IncreaseWindow(parentContext, node);
        }

        private void DisablePlugin(NetworkSet collection, XmlNode node)
        {
            UncheckCondition(collection, node);
        }
        /// <summary>
        /// Children are laid out one after another from the (w, h) start, and each FormatPartition
        /// result advances both coordinates. With a start of (10, 5), a child returning (4, 2) puts
        /// the next child at (14, 7). A child that draws nothing returns (0, 0) and leaves the
        /// position unchanged.
        /// </summary>
        private void LoadDrive(NetworkSet collection, XmlNode node, ActionList pdfContext)
        {
            bool wu = false;
            double wx = StreamInvoker.CopyLine(node, pathCount.GetName("w"), 1, out wu);
            if (wu)
            {
                wx = wx * pdfContext.SaveLine / 72.0;
            }

            bool hu = false;
            double hx = StreamInvoker.CopyLine(node, pathCount.GetName("h"), 1, out hu);
            if (hu)
            {
                hx = hx * pdfContext.RebuildAddin / 72.0;
            }


            ActionList cs = new ActionList(0.0, 0.0);

            for (int i = 0; i < node.ChildNodes.Count; ++i)
            {
                cs = FormatPartition(collection, node.ChildNodes[i], wx, hx);
                wx += cs.SaveLine;
                hx += cs.RebuildAddin;
            }
        }

        private void BuildProcess(NetworkSet collection, XmlNode node)
        {
            IncreaseWindow(collection, node);
        }

        /// <summary>
        /// Draws one child at (llx, lly) and returns how far the next child moves. x advances by
        /// BorderWidth plus the measured width of the drawn ".lines" content, and y by
        /// BorderHeight. The result is (0, 0) when InvisibleCedge is missing or not positive.
        /// </summary>
        private ActionList FormatPartition(NetworkSet collection, XmlNode node, double llx, double lly)
        {
            ActionEventArgs patternMatchAction = StreamInvoker.ProcessMenu(node, pathCount.GetName("Type"));

            if (patternMatchAction != null)
            {
                collection.ChangeDomain();
                collection.ResolveImage(patternMatchAction.ToggleDatabase, patternMatchAction.EditConfig, patternMatchAction.RemoveProcess, patternMatchAction.DisposeMethod, patternMatchAction.ExitAssistant, patternMatchAction.EditSymbol);
            }

            ActionList dimensions = new ActionList(0.0, 0.0);

            // A w list with one value is dropped and llx stays as passed in. With four values, the
            // first replaces llx. Any other length is passed on as nodeContext.JoinEmulator.
            double[] data = StreamInvoker.ReplaceTextFile(node, pathCount.GetName("w"), null);
            if (data != null)
            {
                if (data.Length == 1)
                {
                    data = null;
                }
                else if (data.Length == 4)
                {
                    llx = data[0];
                    data = null;
                }
            }

            // h, when present, replaces the incoming lly; both borders are then added to the
            // position.
            lly = StreamInvoker.CopyLine(node, pathCount.GetName("h"), lly);

            double borderWidth = StreamInvoker.CopyLine(node, pathCount.GetName("BorderWidth"), 0.0);
            double borderHeight = StreamInvoker.CopyLine(node, pathCount.GetName("BorderHeight"), 0.0);

            llx += borderWidth;
            lly += borderHeight;

            string ic = MivaFen.NetCore.SvgHelper.GetStyleProperty(node, pathCount.GetName("InvisibleCedge"));
            double icw = 0.0;

            if (ic.Length > 0)
            {
                icw = StreamInvoker.JoinEmulator(ic, icw);
            }

            if (icw > 0.0)
            {
                // Without a matching style, annotObj stays lineAvailable and borderBaseNode stays
                // activeMessage. BorderType is consulted only when BorderPart is empty, and
                // AP_S_Square and AP_S_Encircle give the same border value.
                QueueEditor annotObj = QueueEditor.lineAvailable;

                string pType = MivaFen.NetCore.SvgHelper.GetStyleProperty(node, pathCount.GetName("PropertyType"));

                switch (pType)
                {
                    case "AP_S_Circle":
                        annotObj = QueueEditor.lineAvailable;
                        break;
                    case "AP_S_Square":
                        annotObj = QueueEditor.managerInitialized;
                        break;
                    case "AP_S_Dash":
                        annotObj = QueueEditor.activeMessage;
                        break;
                }

                ActivityContext borderBaseNode = ActivityContext.activeMessage;
                string bp = MivaFen.NetCore.SvgHelper.GetStyleProperty(node, pathCount.GetName("BorderPart"));
                if (bp == "")
                {
                    bp = MivaFen.NetCore.SvgHelper.GetStyleProperty(node, pathCount.GetName("BorderType"));
                }

                switch (bp)
                {
                    case "AP_S_Underline":
                        borderBaseNode = ActivityContext.activeMessage;
                        break;
                    case "AP_S_Square":
                    case "AP_S_Encircle":
                        borderBaseNode = ActivityContext.managerInitialized;
                        break;
                    case "AP_S_Sneaky":
                        borderBaseNode = ActivityContext.lineAvailable;
                        break;
                }

                // SaveEmulator on the ResourceSite from RemoveDockingPane is set to icw for this
                // draw and put back to its earlier value at the end. FindIcon and ProcessControl
                // are cleared for the AP_S_Ink and AP_S_Polygon types, and set to true at the end
                // whatever they were before.
                ResourceSite oUnderlineProp = RemoveDockingPane(node);
                double w = oUnderlineProp.SaveEmulator;
                oUnderlineProp.SaveEmulator = icw;

                string t = MivaFen.NetCore.SvgHelper.GetStyleProperty(node, pathCount.GetName("Type"));

                switch (t)
                {
                    case "AP_S_Ink":
                        oUnderlineProp.FindIcon = false;
                        break;
                    case "AP_S_Polygon":
                        oUnderlineProp.ProcessControl = false;
                        break;
                }

                DockingPaneStack refDictionary = null;
                FormFactory refPage = null;
                // The scope is the position, the measured width of node.Content, and icw as the
                // height.
                StreamInvoker.EditSymbol(node, pathCount.GetName("subtype"), pathCount.GetName("attributedata"), new NetworkScope(llx, lly, oUnderlineProp.DetachVector(node.Content), icw), out refDictionary, out refPage);

                OptionsLoader nodeContext = new OptionsLoader();
                nodeContext.ReduceDialog = llx;
                nodeContext.JoinEmulator = data;
                nodeContext.CopyLine = lly;
                nodeContext.EditSymbol = annotObj;
                nodeContext.AttachNetwork = borderBaseNode;

                ResourceService pdfCompContext = new ResourceService();
                pdfCompContext.RebuildAddin = oUnderlineProp;
                pdfCompContext.AttachDrive = refPage;
                pdfCompContext.ReplaceComponent = refDictionary;

                // The content is drawn under the key node.Content plus ".lines", and its width is
                // read back under the same key to give the advance.
                collection.FreeView(node.Content + ".lines", pdfCompContext, nodeContext);

                double bb = oUnderlineProp.DetachVector(node.Content + ".lines");

                dimensions.SaveLine = borderWidth + bb;
                dimensions.RebuildAddin = borderHeight;

                oUnderlineProp.SaveEmulator = w;
                oUnderlineProp.FindIcon = true;
                oUnderlineProp.ProcessControl = true;
            }

            // This restore pairs with the save made when the Type attribute yields an action. It
            // keys on the same action, so the two always match.
            if (patternMatchAction != null)
            {
                collection.CleanComponent();
            }

            return dimensions;
        }

        /// <summary>
        /// Opens a level only when there is a Type action, an IC child or a nonzero L or W color,
        /// and records the node so that IncreaseWindow closes it later. The indexer assignment
        /// means a node seen twice overwrites its entry without throwing. L and W each fall back to
        /// PropertyTypeFillColor when zero, so one fill value can serve both.
        /// </summary>
        private void UncheckCondition(NetworkSet collection, XmlNode node)
        {
            ActionEventArgs patternMatchAction = StreamInvoker.ProcessMenu(node, pathCount.GetName("Type"));
            XmlNode optionElement = StreamInvoker.OrderPartition(node, pathCount.GetName("IC"));

            double fgc = StreamInvoker.RebuildAddin(node, pathCount.GetName("L"));
            if (fgc == 0)
            {
                fgc = StreamInvoker.RebuildAddin(node, pathCount.GetName("PropertyTypeFillColor"));
            }
            double bgc = StreamInvoker.RebuildAddin(node, pathCount.GetName("W"));
            if (bgc == 0)
            {
                bgc = StreamInvoker.RebuildAddin(node, pathCount.GetName("PropertyTypeFillColor"));
            }


            if (patternMatchAction != null || optionElement != null || fgc != 0.0 || bgc != 0.0)
            {
                collection.ChangeDomain();
                captionCache[node] = true;
            }

            // The serializer gets only the nonzero colors, so a zero leaves its property
            // untouched.
            if (fgc != 0.0 || bgc != 0)
            {
                ProcessSerializer obDictionary = new ProcessSerializer();
                if (fgc != 0)
                {
                    obDictionary.EditConfig = fgc;
                }

                if (bgc != 0)
                {
                    obDictionary.RemoveProcess = bgc;
                }

                collection.ClearResource(obDictionary);
            }

            // Inside the level, the order is colors, then the Type action, then the IC child.
            if (patternMatchAction != null)
            {
                collection.ResolveImage(patternMatchAction.ToggleDatabase, patternMatchAction.EditConfig, patternMatchAction.RemoveProcess, patternMatchAction.DisposeMethod, patternMatchAction.ExitAssistant, patternMatchAction.EditSymbol);
            }

            if (optionElement != null)
            {
                CheckLine(collection, node, optionElement);
            }
        }

        /// <summary>
        /// Closes the level that UncheckCondition opened for this node, then forgets the node, so a
        /// second call does nothing and the cache does not keep closed nodes.
        /// </summary>
        private void IncreaseWindow(NetworkSet collection, XmlNode node)
        {
            if (captionCache.ContainsKey(node) == true)
            {
                collection.CleanComponent();
                captionCache.Remove(node);
            }
        }

        /// <summary>
        /// Collects the AnnotLine and AnnotCloudy children of the IC node into one path and passes
        /// it to collection.QuoteComponent. Children are matched on Name.Value rather than the
        /// LocalName the dispatchers use, and other children are skipped.
        /// </summary>
        private void CheckLine(NetworkSet collection, XmlNode region, XmlNode nodeObject)
        {
            XmlNode node1 = null;
            ClientInvoker pyPath = new ClientInvoker();

            for (int i = 0; i < nodeObject.ChildNodes.Count; ++i)
            {
                node1 = nodeObject.ChildNodes[i];

                if (node1.Name.Value == "AnnotLine")
                {
                    string vertices = null;
                    node1.Attributes.TryGetValue(pathCount.GetName("inklist"), out vertices);
                    if (vertices != null)
                    {
                        // Every inklist is parsed into the same pyPath, so several lines add up to
                        // one path.
                        ChangeDeployment(pyPath, vertices);
                    }
                }

                // Same inset rule as ConnectConfig but without page scaling. width and height
                // default to 0, so a cloud without a size adds nothing, while w and h default to
                // 1.
                if (node1.Name.Value == "AnnotCloudy")
                {
                    double x = StreamInvoker.CopyLine(node1, pathCount.GetName("w"), 1.0);
                    double y = StreamInvoker.CopyLine(node1, pathCount.GetName("h"), 1.0);

                    double w = StreamInvoker.CopyLine(node1, pathCount.GetName("width"), 0.0);
                    double h = StreamInvoker.CopyLine(node1, pathCount.GetName("height"), 0.0);

                    double rx = StreamInvoker.CopyLine(node1, pathCount.GetName("inset_w"), 0);
                    double ry = StreamInvoker.CopyLine(node1, pathCount.GetName("inset_h"), 0);

                    if (w > 0.0 && h > 0.0)
                    {
                        if (rx > 0.0 || ry > 0.0)
                        {
                            if (rx <= 0.0)
                            {
                                rx = ry;
                            }

                            if (ry <= 0.0)
                            {
                                ry = rx;
                            }

                            if (rx > w / 6.0)
                            {
                                rx = w / 24.0;
                            }

                            if (ry > h / 6.0)
                            {
                                ry = h / 24.0;
                            }

                            pyPath.DisableAssistant(x, y, w, h, rx * 72.0, ry * 72.0);
                        }
                        else
                        {
                            pyPath.SelectMenuItem(x, y, w, h);
                        }
                    }
                }
            }

            // AP_N is read from the IC node first, with the region's style as the fallback. Only
            // the exact text "Off" selects managerInitialized; anything else, including a missing
            // value, selects lineAvailable.
            string vm = null;

            bool laf = nodeObject.Attributes.TryGetValue(pathCount.GetName("AP_N"), out vm);

            if (vm == null)
            {
                vm = MivaFen.NetCore.SvgHelper.GetStyleProperty(region, pathCount.GetName("AP_N"));
            }


            collection.QuoteComponent(pyPath, (vm == "Off") ? MenuLoader.managerInitialized : MenuLoader.lineAvailable);
        }
    }
}
