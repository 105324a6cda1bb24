/*
 * Turns one content stream into an ordered list of visual objects (paths, images, shadings, text
 * runs and form XObjects), each stamped with the graphics state, marked-content id and optional
 * content group in force when it was emitted. HandleOperator is the single entry point:
 * path-construction operators collect untransformed items in currentPath until a painting or
 * clipping operator hands them to one of the private path builders, which map them through the
 * CTM. Marked-content operators push and pop optionalContentStack and move markedContentDepth,
 * which decides when markedContentId is cleared. Text operators go to a separate LineSettings
 * parser whose output is drained after every show-text operator. Form XObjects are parsed by a
 * nested BookmarkStream that shares activeForms and whose objects are either wrapped in one
 * PdfFormXObjectVisualObject or appended directly, depending on provider.UpdateTreeNode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.OptionalContent;
using MivaFen.Graphics.Operators;
using MivaFen.Imaging;

namespace MivaFen.Win
{
    /// <summary>
    /// Parses a content stream into visual objects, tracking marked content and optional content groups.
    /// </summary>
    internal class BookmarkStream : PdfContentParser
    {
        /// <summary>
        /// Top entry is the group stamped on new objects; the bottom entry is the group passed to
        /// the constructor, which may be null. Every begin-marked-content operator pushes one entry
        /// and every end operator pops one.
        /// </summary>
        private Stack<PdfOptionalContentBase> optionalContentStack;
        /// <summary>
        /// Receives the text-related operators; HandleOperator calls GenerateOutline with the
        /// current state before forwarding, and clears its CopySelection after each show-text
        /// operator so runs are not emitted twice.
        /// </summary>
        private LineSettings textParser;
        /// <summary>
        /// Holds path items in user space, untransformed, until a painting operator consumes them;
        /// the stroke, fill and end-path builders replace it with a fresh list, while
        /// SetClippingPath leaves it for the following operator.
        /// </summary>
        private List<PdfPathItem> currentPath;
        /// <summary>
        /// Output in emission order; LoadFile hands out this same list.
        /// </summary>
        private List<PdfVisualObject> visualObjects;
        /// <summary>
        /// -1 means no marked-content id is active; otherwise the id copied onto every object
        /// emitted until depth returns to zero.
        /// </summary>
        private int markedContentId;
        /// <summary>
        /// Nesting count of marked-content sequences opened while an id is active, so the id is
        /// cleared only when the outermost of them closes.
        /// </summary>
        private int markedContentDepth;
        /// <summary>
        /// Form streams currently being parsed along this chain of nested parsers; shared by
        /// reference with child parsers so a form that draws itself is skipped instead of
        /// recursing.
        /// </summary>
        private HashSet<PdfCosStream> activeForms;

        /// <summary>
        /// Starts from a new default graphics state and no optional content group; used for the
        /// top-level stream.
        /// </summary>
        internal BookmarkStream(PdfContentStreamContainer container, int markedContentId, byte[] buffer)
            : this (new PdfGraphicsState(), container, markedContentId, null, buffer)
        {
        }

        /// <summary>
        /// Used directly for nested forms, where the caller passes its own state and enclosing
        /// group. The same state object goes to the base parser and to textParser.
        /// </summary>
        internal BookmarkStream(PdfGraphicsState state, PdfContentStreamContainer container, int markedContentId, PdfOptionalContentBase optionalContent, byte[] buffer)
            : base(container, state, buffer)
        {
            this.visualObjects = new List<PdfVisualObject>();
            this.textParser = new LineSettings(container, state, markedContentId, buffer);
            this.currentPath = new List<PdfPathItem>();
            this.markedContentId = markedContentId;
            this.markedContentDepth = 0;
            this.activeForms = new HashSet<PdfCosStream>();

            // The initial group is pushed even when null, so EnableResource yields it until marked
            // content pushes something else.
            optionalContentStack = new Stack<PdfOptionalContentBase>();
            optionalContentStack.Push(optionalContent);
        }

        /// <summary>
        /// Returns the top of optionalContentStack, or null once the stack has been popped empty by
        /// more end-marked-content operators than begins.
        /// </summary>
        internal PdfOptionalContentBase EnableResource
        {
            get
            {
                PdfOptionalContentBase contentGroup = null;
                if (optionalContentStack.Count > 0)
                {
                    contentGroup = optionalContentStack.Peek();
                }

                return contentGroup;
            }
        }

        /// <summary>
        /// Returns the live list, so objects added by later operators appear in it too; the form
        /// branch reads a child parser's result through this property.
        /// </summary>
        internal List<PdfVisualObject> LoadFile
        {
            get
            {
                return this.visualObjects;
            }
        }

        /// <summary>
        /// Dispatches one operator with its numeric and object operands. The current graphics state
        /// is read once at entry, so each branch acts on whatever state is on top of the stack at
        /// that moment; save and restore change the stack for the next call. Every emitting branch
        /// copies the same set of state values (CTM, clip, alphas, overprint settings, the gs
        /// resource name, marked-content id, optional group) onto the new object.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
        {
            // The context is handed to textParser on every call so both parsers resolve resources
            // through the same provider.
            DockingPaneProvider provider = this.context as DockingPaneProvider;

            textParser.Context = provider;
            
            // Top of the graphics state stack; the save branch copies from it and the other
            // branches modify it in place.
            PdfGraphicsState content = this.graphicsState.Peek();
            if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
            {
                // Set only when the first operand is the name returned by
                // DeploymentList.DeleteControl(489237); only then is a name in the second operand
                // resolved to an optional content group.
                bool flag = false;

                // Defaults to the enclosing group, so marked content that names no group inherits
                // the one already in force.
                PdfOptionalContentBase version = this.EnableResource; 
                if (objectOperands.Count > 0)
                {
                    PdfCosName cosName = objectOperands[0] as PdfCosName;
                    flag = cosName != null && cosName.Value == DeploymentList.DeleteControl(489237);
                }

                if (objectOperands.Count > 1)
                {
                    PdfCosDictionary pdfCosDictionary = objectOperands[1] as PdfCosDictionary;
                    if (pdfCosDictionary != null)
                    {
                        // The id is read with -1 as the default and adopted only when none is
                        // active, so an outer id wins: outer MCID 3 around inner MCID 7 leaves
                        // objects inside the inner sequence stamped 3.
                        int num1 = pdfCosDictionary.AttachGroup(PdfNames.MCID, -1);
                        if (num1 != -1 && this.markedContentId == -1)
                        {
                            this.markedContentId = num1;
                        }
                    }

                    PdfCosName cosName = objectOperands[1] as PdfCosName;
                    // A property-list dictionary and a name cannot both be the second operand, so
                    // at most one of the two checks above acts on it.
                    if (cosName != null & flag)
                    {
                        string str = cosName.Value;
                        version = contentStreamContainer.BuildDialog(str);
                    }
                }

                // Depth counts only while an id is active. Example: BDC with MCID 5 makes depth 1,
                // a nested BMC makes it 2, the first EMC brings it to 1 and the second to 0, which
                // resets the id to -1.
                if (this.markedContentId != -1)
                {
                    this.markedContentDepth++;
                }

                // Pushed even when the group is unchanged so the matching end operator pops
                // exactly this entry.
                optionalContentStack.Push(version);

                // The text parser sees the begin operator too, after being synced with the current
                // state.
                textParser.GenerateOutline(content);
                textParser.HandleOperator(op, doubleOperands, objectOperands);
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
            {
                // Without an active id the depth stays at zero, so plain marked content does not
                // delay clearing of an id opened later.
                if (this.markedContentDepth > 0)
                {
                    this.markedContentDepth++;
                }

                // Re-pushes the current group so the matching end operator restores the same
                // group.
                this.optionalContentStack.Push(this.EnableResource);
            }
            else if (op == PdfContentStreamOperatorType.EndMarkedContent)
            {
                if (this.markedContentDepth > 0)
                {
                    this.markedContentDepth--;
                }

                // When depth is already zero the id is reset here as well, including an id
                // inherited from a parent parser.
                if (this.markedContentDepth == 0)
                {
                    this.markedContentId = -1;
                }

                // Popping is skipped on an empty stack; the popped group itself is not used.
                if (this.optionalContentStack.Count > 0)
                {
                    PdfOptionalContentBase lineContentGroup = this.optionalContentStack.Pop();
                }
            }
            else if (op == PdfContentStreamOperatorType.SaveGraphicsState)
            {
                // The pushed copy receives all later changes, so a restore brings back the earlier
                // state untouched.
                PdfGraphicsState newState = new PdfGraphicsState();
                newState.UpdateFromGraphicsState(content);
                this.graphicsState.Push(newState);
            }
            else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
            {
                // A restore with no matching save is ignored, so the base state always remains.
                if (this.graphicsState.Count > 1)
                {
                    PdfGraphicsState state = this.graphicsState.Pop();
                }
            }
            else if (op == PdfContentStreamOperatorType.SetGraphicsState)
            {
                // Records the resource name for the emitted objects, then looks it up in the
                // current resource owner's ExtGState entries; a missing or non-dictionary entry
                // leaves the state otherwise unchanged.
                PdfCosName cosName = objectOperands[0] as PdfCosName;
                content.EditAddin = cosName.Value;

                PdfCosDictionary pdfCosDictionary = PdfContentStreamContainer.BatchBuildForm ((context as DockingPaneProvider).ReduceCondition, PdfNames.ExtGState, cosName) as PdfCosDictionary;
                if (pdfCosDictionary != null)
                {
                    // Each key is read with the current value as default, so keys absent from the
                    // dictionary keep their existing settings.
                    content.LineWidth = pdfCosDictionary.GetKeyValueAsNumber(PdfNames.LW, content.LineWidth);
                    // Cap and join are read as numbers and truncated through int before the enum
                    // cast.
                    content.LineCap = (PdfLineCap) ((int) pdfCosDictionary.GetKeyValueAsNumber(PdfNames.LC, (int) content.LineCap));
                    content.LineJoin = (PdfLineJoin) ((int) pdfCosDictionary.GetKeyValueAsNumber(PdfNames.LJ, (int) content.LineJoin));
                    content.MiterLimit = pdfCosDictionary.GetKeyValueAsNumber(PdfNames.ML, content.MiterLimit);
                    content.FillAlpha = pdfCosDictionary.GetKeyValueAsNumber(PdfNames.ca, content.FillAlpha);
                    content.StrokeAlpha = pdfCosDictionary.GetKeyValueAsNumber(PdfNames.CA, content.StrokeAlpha);
                    content.FillOverprint = pdfCosDictionary.GetKeyValueAsBool(PdfNames.op, content.FillOverprint);
                    content.StrokeOverprint = pdfCosDictionary.GetKeyValueAsBool(PdfNames.OP, content.StrokeOverprint);
                    content.OverprintMode = pdfCosDictionary.AttachGroup(PdfNames.OPM, content.OverprintMode);
                    try
                    {
                        // The blend mode string has its first character dropped and is matched
                        // case-insensitively against PdfBlendMode; any failure, such as an unknown
                        // name or an empty string, is swallowed and the previous BlendMode stays.
                        string keyValueAsString = pdfCosDictionary.GetKeyValueAsString(PdfNames.BM, DeploymentList.DeleteControl(21074));
                        content.BlendMode = (PdfBlendMode) Enum.Parse(typeof (PdfBlendMode), keyValueAsString.Substring(1), true);
                    }
                    catch
                    {
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
            {
                // Matrix, line width, cap, join and dash operators are applied to the current
                // state by base-class handlers.
                this.HandleConcatenateMatrix(content, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetLineWidth)
            {
                this.HandleSetLineWidth(content, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetLineCap)
            {
                this.HandleSetLineCap(content, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetLineJoin)
            {
                this.HandleSetLineJoin(content, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetLineDashPattern)
            {
                this.HandleSetLineDashPattern(content, doubleOperands, objectOperands);
            }
            else if (op == PdfContentStreamOperatorType.MoveTo || op == PdfContentStreamOperatorType.LineTo)
            {
                // Coordinates are taken from indices 1 and 2; index 0 is not read by any of the
                // path branches.
                PdfPathItem pdfPathItem = new PdfPathItem(op == PdfContentStreamOperatorType.MoveTo ? PdfPathItemType.MoveTo : PdfPathItemType.LineTo);
                pdfPathItem.Points = new PdfPoint[]
                {
                    new PdfPoint(doubleOperands[1], doubleOperands[2])
                };
                // Stored untransformed; TransformPath applies the CTM current at painting time.
                this.currentPath.Add(pdfPathItem);
            }
            else if (op == PdfContentStreamOperatorType.CCurveTo)
            {
                // Curve with three points: two control points followed by the end point, each read
                // from consecutive index pairs starting at 1.
                PdfPathItem pdfPathItem = new PdfPathItem(PdfPathItemType.CCurveTo);
                pdfPathItem.Points = new PdfPoint[]
                {
                    new PdfPoint(doubleOperands[1], doubleOperands[2]),
                    new PdfPoint(doubleOperands[3], doubleOperands[4]),
                    new PdfPoint(doubleOperands[5], doubleOperands[6])
                };
                this.currentPath.Add(pdfPathItem);
            }
            else if (op == PdfContentStreamOperatorType.VCurveTo || op == PdfContentStreamOperatorType.YCurveTo)
            {
                // Two-point curves; which control point is implied is carried by the item type,
                // not by extra points.
                PdfPathItem pdfPathItem = new PdfPathItem(op == PdfContentStreamOperatorType.VCurveTo ? PdfPathItemType.VCurveTo : PdfPathItemType.YCurveTo);
                pdfPathItem.Points = new PdfPoint[]
                {
                    new PdfPoint(doubleOperands[1], doubleOperands[2]),
                    new PdfPoint(doubleOperands[3], doubleOperands[4])
                };
                this.currentPath.Add(pdfPathItem);
            }
            else if (op == PdfContentStreamOperatorType.Rectangle)
            {
                // Stored as two opposite corners, the second being origin plus size. Example: x
                // 10, y 20, width 30, height 40 gives (10,20) and (40,60); a negative width puts
                // the second corner to the left.
                PdfPathItem pdfPathItem = new PdfPathItem(PdfPathItemType.Rectangle);
                pdfPathItem.Points = new PdfPoint[]
                {
                    new PdfPoint(doubleOperands[1], doubleOperands[2]),
                    new PdfPoint(doubleOperands[1] + doubleOperands[3], doubleOperands[2] + doubleOperands[4])
                };
                this.currentPath.Add(pdfPathItem);
            }
            else if (op == PdfContentStreamOperatorType.CloseSubpath)
            {
                // Close markers carry no points; TransformPath copies them as they are.
                PdfPathItem item = new PdfPathItem(PdfPathItemType.CloseSubpath);
                this.currentPath.Add(item);
            }
            else if (op == PdfContentStreamOperatorType.Stroke)
            {
                this.StrokePath(content);
            }
            else if (op == PdfContentStreamOperatorType.CloseStroke)
            {
                // Closes the current subpath before stroking, matching the close-and-stroke
                // operator.
                PdfPathItem pdfPathItem = new PdfPathItem(PdfPathItemType.CloseSubpath);
                this.currentPath.Add(pdfPathItem);
                this.StrokePath(content);
            }
            else if (op == PdfContentStreamOperatorType.FillNonZero || op == PdfContentStreamOperatorType.FillNonZero2 || op == PdfContentStreamOperatorType.FillOddEven)
            {
                // FillPath selects even-odd only for FillOddEven; both nonzero variants fill with
                // the winding rule.
                this.FillPath(content, op);
            }
            else if (op == PdfContentStreamOperatorType.FillNonZeroStroke || op == PdfContentStreamOperatorType.FillEvenOddStroke)
            {
                this.FillStrokePath(content, op);
            }
            else if (op == PdfContentStreamOperatorType.CloseFillNonZeroStroke || op == PdfContentStreamOperatorType.CloseFillEvenOddStroke)
            {
                // Close-fill-stroke variants add a close marker and then share the fill-and-stroke
                // builder.
                PdfPathItem pdfPathItem = new PdfPathItem(PdfPathItemType.CloseSubpath);
                this.currentPath.Add(pdfPathItem);
                this.FillStrokePath(content, op);
            }
            else if (op == PdfContentStreamOperatorType.EndPath)
            {
                // The end-path operator either drops the path after a clip or records it as an
                // unpainted path object.
                this.EndPath(content);
            }
            else if (op == PdfContentStreamOperatorType.SetClipNonZero || op == PdfContentStreamOperatorType.SetClipEvenOdd)
            {
                // The clip object is emitted at once and becomes the state's clip, while the path
                // stays in currentPath for the painting or end-path operator that follows.
                this.SetClippingPath(content, op);
            }
            else if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                PdfCosName cosName = objectOperands[0] as PdfCosName;
                // The XObject is looked up in the current resource owner; a missing entry or one
                // that is not a stream is ignored.
                PdfCosStream pdfCosStream = PdfContentStreamContainer.BatchBuildForm (provider.ReduceCondition, PdfNames.XObject, cosName) as PdfCosStream;

                if (pdfCosStream != null)
                {
                    // The value read under the key from DeploymentList.DeleteControl(1103),
                    // defaulting to empty, selects between the image branch and the form branch;
                    // any other value draws nothing.
                    string keyValueAsString = pdfCosStream.UnregisterTextFile(DeploymentList.DeleteControl (1103), "");

                    if (keyValueAsString == DeploymentList.DeleteControl (13389))
                    {
                        // Pixel data is decoded only when provider.AddDomain is set; otherwise an
                        // empty image object carries just the metadata set below.
                        PdfVisualImage pdfVisualImage1 = provider.AddDomain ? PdfImageDecoder.Decode(pdfCosStream, false, true, false, null) : new PdfVisualImage();
                        pdfVisualImage1.CosStream = pdfCosStream;
                        pdfVisualImage1.ImageID = cosName.Value;

                        // An image occupies the unit square of its own space, so mapping its four
                        // corners through the CTM gives its placement on the page.
                        PdfPoint[] pdfPointArray = new PdfPoint[]
                        {
                            new PdfPoint(0.0, 0.0), new PdfPoint(1.0, 0.0), new PdfPoint(1.0, 1.0), new PdfPoint(0.0, 1.0)
                        };
                        content.CTM.TransformPoints(pdfPointArray);
                        pdfVisualImage1.ImageCorners = pdfPointArray;
                        pdfVisualImage1.Width = pdfCosStream.AttachGroup(PdfNames.Width, 0);
                        pdfVisualImage1.Height = pdfCosStream.AttachGroup(PdfNames.Height, 0);
                        // Resolution is pixels per inch of displayed size, 72 points to the inch:
                        // 600 pixels shown over 144 points gives 300. A zero display size skips
                        // the division and leaves the resolution unset.
                        if (pdfVisualImage1.DisplayWidth != 0.0)
                        {
                            pdfVisualImage1.DpiX = pdfVisualImage1.Width * 72 / pdfVisualImage1.DisplayWidth;
                        }
                        if (pdfVisualImage1.DisplayHeight != 0.0)
                        {
                            pdfVisualImage1.DpiY = pdfVisualImage1.Height * 72 / pdfVisualImage1.DisplayHeight;
                        }
                        pdfVisualImage1.BitsPerComponent = pdfCosStream.AttachGroup(PdfNames.BitsPerComponent, 0);
                        // The colour space is set only when the dictionary has one.
                        if (pdfCosStream[PdfNames.ColorSpace] != null)
                        {
                            pdfVisualImage1.ColorSpace = PdfColorSpace.CreateFromCosColorSpace(pdfCosStream[PdfNames.ColorSpace]);
                        }
                        // The image object carries the same state snapshot as the other emitted
                        // objects, plus the resource name as ImageID.
                        PdfVisualObject pdfVisualObject = new PdfImageVisualObject(pdfVisualImage1, contentStreamContainer);
                        pdfVisualObject.CTM = new PdfMatrix(content.CTM);
                        pdfVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
                        pdfVisualObject.GraphicsState.ClippingPath = content.UncheckAction;
                        pdfVisualObject.GraphicsState.FillAlpha = content.FillAlpha;
                        pdfVisualObject.GraphicsState.StrokeAlpha = content.StrokeAlpha;
                        pdfVisualObject.GraphicsState.FillOverprint = content.FillOverprint;
                        pdfVisualObject.GraphicsState.StrokeOverprint = content.StrokeOverprint;
                        pdfVisualObject.GraphicsState.OverprintMode = content.OverprintMode;
                        pdfVisualObject.GraphicsState.Allocate = content.EditAddin;
                        pdfVisualObject.MarkedContentIdentifier = this.markedContentId;
                        pdfVisualObject.OptionalContentGroup = this.EnableResource;
                        this.visualObjects.Add(pdfVisualObject);
                    }
                    else if (keyValueAsString == DeploymentList.DeleteControl (14486) && !this.activeForms.Contains(pdfCosStream))
                    {
                        // When the form has a Matrix, content is replaced by the object returned
                        // from PdfGraphicsState.Create before the multiplication, and the rest of
                        // this branch, including the wrapper's CTM and the BBox corners, uses that
                        // object.
                        PdfCosArray pdfCosArray = pdfCosStream[PdfNames.Matrix] as PdfCosArray;
                        if (pdfCosArray != null)
                        {
                            PdfMatrix matrix = new PdfMatrix(pdfCosArray.UncheckAction());
                            content = PdfGraphicsState.Create(content);
                            content.CTM.Multiply(matrix);
                        }
                        // The child parser inherits the current marked-content id, group and work
                        // buffer; its own activeForms set is replaced right after construction
                        // with the shared one.
                        BookmarkStream bookmarkStream = new BookmarkStream(content, new PdfFormXObject(pdfCosStream), this.markedContentId, this.EnableResource, this.workBuffer);
                        bookmarkStream.activeForms = this.activeForms;
                        // While the form is parsed, the provider's current resource owner is
                        // switched to the form stream, with its Parent pointing at the previous
                        // owner, so nested lookups resolve against the form; both are put back
                        // after parsing.
                        pdfCosStream[PdfNames.Parent] = provider.ReduceCondition;
                        PdfCosDictionary page = provider.ReduceCondition;
                        provider.ReduceCondition = pdfCosStream;
                        bookmarkStream.Context = provider;
                        // Added before parsing and removed in the finally block, so the set is
                        // emptied again even if parsing throws.
                        this.activeForms.Add(pdfCosStream);
                        try
                        {
                            bookmarkStream.ParseContent(pdfCosStream.DecodedStream, true, true);
                        }
                        finally
                        {
                            this.activeForms.Remove(pdfCosStream);
                        }
                        pdfCosStream[PdfNames.Parent] = null;
                        provider.ReduceCondition = page;
                        // UpdateTreeNode decides the result shape: set, the form becomes one
                        // wrapper object holding its children; unset, the children are appended
                        // directly to this parser's list.
                        if (provider.UpdateTreeNode)
                        {
                            PdfPoint[] corners = null;
                            double xMin = 0.0;
                            double yMin = 0.0;
                            double xMax = 0.0;
                            double yMax = 0.0;
                            // The BBox corners may come in either order, so min and max normalise
                            // them. Example: [100 50 0 0] gives xMin 0, yMin 0, xMax 100, yMax 50,
                            // so width 100 and height 50. Without a BBox the corners stay null and
                            // both sizes are zero.
                            PdfCosArray pdfCosArray1 = pdfCosStream[PdfNames.BBox] as PdfCosArray;
                            if (pdfCosArray1 != null)
                            {
                                double[] pdfQuadrilateral = pdfCosArray1.UncheckAction();
                                xMin = Math.Min(pdfQuadrilateral[0], pdfQuadrilateral[2]);
                                yMin = Math.Min(pdfQuadrilateral[1], pdfQuadrilateral[3]);
                                xMax = Math.Max(pdfQuadrilateral[0], pdfQuadrilateral[2]);
                                yMax = Math.Max(pdfQuadrilateral[1], pdfQuadrilateral[3]);
                                corners = new PdfPoint[]
                                {
                                    new PdfPoint(xMin, yMin), new PdfPoint(xMax, yMin), new PdfPoint(xMax, yMax), new PdfPoint(xMin, yMax)
                                };
                                content.CTM.TransformPoints(corners);
                            }
                            // The child objects are copied into a new list before being wrapped.
                            List<PdfVisualObject> list = new List<PdfVisualObject>();
                            for (int i = 0; i < bookmarkStream.LoadFile.Count; i++)
                            {
                                list.Add(bookmarkStream.LoadFile[i]);
                            }
                            PdfFormXObjectVisualObject xObjectVisualObject = new PdfFormXObjectVisualObject(contentStreamContainer);
                            xObjectVisualObject.FormXObjectID = cosName.Value;
                            xObjectVisualObject.VisualObjects = new PdfVisualObjectCollection(list);
                            xObjectVisualObject.CTM = new PdfMatrix(content.CTM);
                            xObjectVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
                            xObjectVisualObject.GraphicsState.FillAlpha = content.FillAlpha;
                            xObjectVisualObject.GraphicsState.StrokeAlpha = content.StrokeAlpha;
                            xObjectVisualObject.GraphicsState.ClippingPath = content.UncheckAction;
                            xObjectVisualObject.GraphicsState.FillOverprint = content.FillOverprint;
                            xObjectVisualObject.GraphicsState.StrokeOverprint = content.StrokeOverprint;
                            xObjectVisualObject.GraphicsState.OverprintMode = content.OverprintMode;
                            xObjectVisualObject.GraphicsState.Allocate = content.EditAddin;
                            xObjectVisualObject.FormXObjectCorners = corners;
                            xObjectVisualObject.Width = xMax - xMin;
                            xObjectVisualObject.Height = yMax - yMin;
                            // A Group dictionary on the form is turned into the wrapper's
                            // transparency group.
                            PdfCosDictionary group = pdfCosStream[PdfNames.Group] as PdfCosDictionary;
                            if (group != null)
                            {
                                xObjectVisualObject.TransparencyGroup = PdfGroupXObject.SelectConnection(group);
                            }
                            xObjectVisualObject.MarkedContentIdentifier = this.markedContentId;
                            xObjectVisualObject.OptionalContentGroup = this.EnableResource;
                            this.visualObjects.Add(xObjectVisualObject);
                        }
                        else
                        {
                            // Flattened case: the child objects keep the marked-content ids and
                            // groups they were stamped with inside the nested parser.
                            for (int i = 0; i < bookmarkStream.LoadFile.Count; i++)
                            {
                                this.visualObjects.Add(bookmarkStream.LoadFile[i]);
                            }
                        }
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginImage)
            {
                // The inline image dictionary is read from the work buffer; the placement corners
                // and resolution are then derived the same way as for image XObjects.
                PdfCosDictionary cosDictionary = this.lastName.Allocate(this.workBuffer, 0L, 0);
                PdfVisualImage pdfVisualImage1 = new PdfVisualImage();
                // Inline images have no resource name, so the identifier stays null.
                pdfVisualImage1.ImageID = null;

                PdfPoint[] pdfPointArray = new PdfPoint[]
                {
                    new PdfPoint(0.0, 0.0), new PdfPoint(1.0, 0.0), new PdfPoint(1.0, 1.0), new PdfPoint(0.0, 1.0)
                };
                content.CTM.TransformPoints(pdfPointArray);
                pdfVisualImage1.ImageCorners = pdfPointArray;
                // Width and height each fall back to a second key when the first yields zero, and
                // stay zero if neither is present.
                pdfVisualImage1.Width = cosDictionary.AttachGroup(DeploymentList.DeleteControl(25948), 0);
                if (pdfVisualImage1.Width == 0)
                {
                    pdfVisualImage1.Width = cosDictionary.AttachGroup(DeploymentList.DeleteControl(13692), 0);
                }
                pdfVisualImage1.Height = cosDictionary.AttachGroup(DeploymentList.DeleteControl(25961), 0);
                if (pdfVisualImage1.Height == 0)
                {
                    pdfVisualImage1.Height = cosDictionary.AttachGroup(DeploymentList.DeleteControl(24472), 0);
                }
                if (pdfVisualImage1.DisplayWidth != 0.0)
                {
                    pdfVisualImage1.DpiX = pdfVisualImage1.Width * 72 / pdfVisualImage1.DisplayWidth;
                }
                if (pdfVisualImage1.DisplayHeight != 0.0)
                {
                    pdfVisualImage1.DpiY = pdfVisualImage1.Height * 72 / pdfVisualImage1.DisplayHeight;
                }
                PdfCosDictionary page = provider.ReduceCondition;
                // The image data is taken from the current resource owner; when HandleInlineImage
                // returns null the object keeps only the size and placement set above.
                PdfVisualImage pdfVisualImage2 = this.HandleInlineImage(new PdfContentStreamContainer(page as PdfCosDictionaryContainer), cosDictionary, provider.AddDomain, null);
                if (pdfVisualImage2 != null)
                {
                    pdfVisualImage1.ImageStream = pdfVisualImage2.ImageStream;
                    pdfVisualImage1.ColorSpace = pdfVisualImage2.ColorSpace;
                    pdfVisualImage1.BitsPerComponent = pdfVisualImage2.BitsPerComponent;
                }
                PdfVisualObject pdfVisualObject = new PdfImageVisualObject(pdfVisualImage1, contentStreamContainer);
                pdfVisualObject.CTM = new PdfMatrix(content.CTM);
                pdfVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
                pdfVisualObject.GraphicsState.ClippingPath = content.UncheckAction;
                pdfVisualObject.GraphicsState.FillAlpha = content.FillAlpha;
                pdfVisualObject.GraphicsState.StrokeAlpha = content.StrokeAlpha;
                pdfVisualObject.GraphicsState.FillOverprint = content.FillOverprint;
                pdfVisualObject.GraphicsState.StrokeOverprint = content.StrokeOverprint;
                pdfVisualObject.GraphicsState.OverprintMode = content.OverprintMode;
                pdfVisualObject.GraphicsState.Allocate = content.EditAddin;
                pdfVisualObject.MarkedContentIdentifier = this.markedContentId;
                pdfVisualObject.OptionalContentGroup = this.EnableResource;
                this.visualObjects.Add(pdfVisualObject);
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
            {
                // Colour space names are resolved against the current resource owner before the
                // base handlers apply them.
                this.HandleSetStrokeColorSpace(content, provider.ReduceCondition, objectOperands[0] as PdfCosName);
            }
            else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
            {
                this.HandleSetFillColorSpace(content, provider.ReduceCondition, objectOperands[0] as PdfCosName);
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColor)
            {
                // Numeric colour components are applied to the current stroke colour space.
                this.HandleSetStrokeColor(content, doubleOperands);
            }
            else
            {
                if (op == PdfContentStreamOperatorType.SetStrokeColorN)
                {
                    // Components are set first; when the stroke colour space is a pattern space
                    // and a name operand is present, the name is resolved and the colour space
                    // replaced with a pattern space. If the lookup fails the pattern stays null
                    // but the replacement and the recorded name still happen.
                    this.HandleSetStrokeColor(content, doubleOperands);
                    if (objectOperands.Count > 0 && content.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
                    {
                        PdfPattern pattern = null;
                        PdfCosName cosName = objectOperands[0] as PdfCosName;
                        PdfCosDictionary pdfCosDictionary = PdfContentStreamContainer.BatchBuildForm ((context as DockingPaneProvider).ReduceCondition, PdfNames.Pattern, cosName) as PdfCosDictionary;
                        if (pdfCosDictionary != null)
                        {
                            pattern = PdfPattern.JoinIcon(pdfCosDictionary);
                        }

                        content.StrokePatternColorID = cosName.Value;
                        content.StrokeColorSpace = new PdfPatternColorSpace(pattern);
                        content.StrokeColorSpace.UpdateTreeNode = cosName.Value;
                    }
                }
                else if (op == PdfContentStreamOperatorType.SetFillColor)
                {
                    this.HandleSetFillColor(content, doubleOperands);
                }
                else
                {
                    if (op == PdfContentStreamOperatorType.SetFillColorN)
                    {
                        // Same handling as the stroke branch, applied to the fill colour and fill
                        // colour space.
                        this.HandleSetFillColor(content, doubleOperands);
                        if (objectOperands.Count > 0 && content.FillColorSpace.Type == PdfColorSpaceType.Pattern)
                        {
                            PdfPattern pattern = null;
                            PdfCosName cosName = objectOperands[0] as PdfCosName;
                            PdfCosDictionary pdfCosDictionary = PdfContentStreamContainer.BatchBuildForm (provider.ReduceCondition, PdfNames.Pattern, cosName) as PdfCosDictionary;
                            if (pdfCosDictionary != null)
                            {
                                pattern = PdfPattern.JoinIcon(pdfCosDictionary);
                            }
                            content.FillPatternColorID = cosName.Value;
                            content.FillColorSpace = new PdfPatternColorSpace(pattern);
                            content.FillColorSpace.UpdateTreeNode = cosName.Value;
                        }
                    }
                    else if (op == PdfContentStreamOperatorType.SetRgbStroke)
                    {
                        // The RGB, CMYK and gray operators set colour space and colour together
                        // through base-class handlers.
                        this.HandleSetRgbStroke(content, doubleOperands);
                    }
                    else if (op == PdfContentStreamOperatorType.SetRgbFill)
                    {
                        this.HandleSetRgbFill(content, doubleOperands);
                    }
                    else if (op == PdfContentStreamOperatorType.SetCmykStroke)
                    {
                        this.HandleSetCmykStroke(content, doubleOperands);
                    }
                    else if (op == PdfContentStreamOperatorType.SetCmykFill)
                    {
                        this.HandleSetCmykFill(content, doubleOperands);
                    }
                    else if (op == PdfContentStreamOperatorType.SetGrayStroke)
                    {
                        this.HandleSetGrayStroke(content, doubleOperands);
                    }
                    else if (op == PdfContentStreamOperatorType.SetGrayFill)
                    {
                        this.HandleSetGrayFill(content, doubleOperands);
                    }
                    else
                    {
                        if (op == PdfContentStreamOperatorType.SetShading)
                        {
                            // Shading operators without operands, or naming no shading resource,
                            // emit nothing.
                            if (objectOperands.Count > 0)
                            {
                                PdfCosName cosName = objectOperands[0] as PdfCosName;
                                PdfCosDictionaryContainer pdfCosDictionaryContainer = PdfContentStreamContainer.BatchBuildForm (provider.ReduceCondition, PdfNames.Shading, cosName) as PdfCosDictionaryContainer;

                                if (pdfCosDictionaryContainer != null)
                                {
                                    // The shading is painted as its own object, independent of
                                    // currentPath, carrying the same state snapshot as other
                                    // objects.
                                    PdfShading shading = PdfShading.Allocate(pdfCosDictionaryContainer);
                                    PdfShadingVisualObject shadingVisualObject = new PdfShadingVisualObject(contentStreamContainer);
                                    shadingVisualObject.Shading = shading;
                                    shadingVisualObject.ShadingID = cosName.Value;
                                    shadingVisualObject.CTM = new PdfMatrix(content.CTM);
                                    shadingVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
                                    shadingVisualObject.GraphicsState.ClippingPath = content.UncheckAction;
                                    shadingVisualObject.GraphicsState.FillAlpha = content.FillAlpha;
                                    shadingVisualObject.GraphicsState.StrokeAlpha = content.StrokeAlpha;
                                    shadingVisualObject.GraphicsState.FillOverprint = content.FillOverprint;
                                    shadingVisualObject.GraphicsState.StrokeOverprint = content.StrokeOverprint;
                                    shadingVisualObject.GraphicsState.OverprintMode = content.OverprintMode;
                                    shadingVisualObject.GraphicsState.Allocate = content.EditAddin;
                                    shadingVisualObject.MarkedContentIdentifier = this.markedContentId;
                                    shadingVisualObject.OptionalContentGroup = this.EnableResource;
                                    this.visualObjects.Add(shadingVisualObject);
                                }
                            }
                        }
                        else if (op == PdfContentStreamOperatorType.BeginText)
                        {
                            // Text-state operators only modify the current state; the show-text
                            // branch reads these values when it builds text objects.
                            this.HandleBeginText(content);
                        }
                        else if (op == PdfContentStreamOperatorType.SetTextMatrix)
                        {
                            this.HandleSetTextMatrix(content, doubleOperands);
                        }
                        else if (op == PdfContentStreamOperatorType.MoveTextPosition)
                        {
                            this.HandleMoveTextPosition(content, doubleOperands);
                        }
                        else if (op == PdfContentStreamOperatorType.MoveTextPositionSetLeading)
                        {
                            this.HandleMoveTextPositionSetLeading(content, doubleOperands);
                        }
                        else if (op == PdfContentStreamOperatorType.MoveStartNextTextLine)
                        {
                            this.HandleMoveStartNextTextLine(content);
                        }
                        else if (op == PdfContentStreamOperatorType.SetCharacterSpacing)
                        {
                            this.HandleSetCharacterSpacing(content, doubleOperands);
                        }
                        else if (op == PdfContentStreamOperatorType.SetWordSpacing)
                        {
                            this.HandleSetWordSpacing(content, doubleOperands);
                        }
                        else if (op == PdfContentStreamOperatorType.SetTextHorizontalScaling)
                        {
                            this.HandleSetTextHorizontalScaling(content, doubleOperands);
                        }
                        else if (op == PdfContentStreamOperatorType.SetTextLeading)
                        {
                            this.HandleSetTextLeading(content, doubleOperands);
                        }
                        else if (op == PdfContentStreamOperatorType.SetTextRendering)
                        {
                            this.HandleSetTextRendering(content, doubleOperands);
                        }
                        else if (op == PdfContentStreamOperatorType.SetTextRise)
                        {
                            this.HandleSetTextRise(content, doubleOperands);
                        }
                        else if (op == PdfContentStreamOperatorType.SetTextFontAndSize)
                        {
                            // Font selection goes to textParser after syncing it with the current
                            // state, so its later text runs use the new font.
                            textParser.GenerateOutline(content);
                            textParser.HandleOperator(op, doubleOperands, objectOperands);
                        }
                        else if (op == PdfContentStreamOperatorType.ShowText || op == PdfContentStreamOperatorType.ShowText2 || op == PdfContentStreamOperatorType.ShowText3 || op == PdfContentStreamOperatorType.ShowText4)
                        {
                            // Each entry textParser leaves in CopySelection becomes one text
                            // object: two entries give two objects, appended in order.
                            textParser.GenerateOutline(content);
                            textParser.HandleOperator(op, doubleOperands, objectOperands);
                            for (int i = 0; i < textParser.CopySelection.Count; i++)
                            {
                                PdfTextVisualObject visualObject = new PdfTextVisualObject(textParser.CopySelection[i], contentStreamContainer);
                                visualObject.RenderingMode = content.TextRenderingMode;
                                visualObject.CTM = new PdfMatrix(content.CTM);
                                // The text matrix is taken after textParser processed the
                                // operator.
                                visualObject.TextMatrix = new PdfMatrix(content.Tm);
                                visualObject.GraphicsState = new PdfVisualObjectGraphicsState();
                                visualObject.GraphicsState.ClippingPath = content.UncheckAction;
                                visualObject.GraphicsState.FillAlpha = content.FillAlpha;
                                visualObject.GraphicsState.StrokeAlpha = content.StrokeAlpha;
                                visualObject.GraphicsState.FillOverprint = content.FillOverprint;
                                visualObject.GraphicsState.StrokeOverprint = content.StrokeOverprint;
                                visualObject.GraphicsState.OverprintMode = content.OverprintMode;
                                visualObject.GraphicsState.Allocate = content.EditAddin;
                                visualObject.CharacterSpacing = content.CharacterSpacing;
                                visualObject.WordSpacing = content.WordSpacing;
                                visualObject.HorizontalScaling = content.HorizontalScaling;
                                visualObject.TextLeading = content.TextLeading;
                                visualObject.TextRise = content.TextRise;
                                visualObject.PublishVector = content.FontDictionary;
                                visualObject.FindProcess = content.FontDictionaryID;
                                visualObject.MarkedContentIdentifier = this.markedContentId;
                                visualObject.OptionalContentGroup = this.EnableResource;
                                this.visualObjects.Add(visualObject);
                            }
                            // Clearing the shared list prevents the next show-text operator from
                            // emitting these runs again.
                            textParser.CopySelection.Clear();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Builds the stroke pen from the state's stroke colour resolved through its colour space;
        /// pattern spaces get a pattern pen, with the colour cast to PdfPatternColor. Cap, join,
        /// dash pattern and dash phase are copied from the state.
        /// </summary>
        private void SetPen(PdfGraphicsState state, PdfPathVisualObject pathObject)
        {
            if (state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
            {
                pathObject.Pen = new PdfPatternPen((state.StrokeColorSpace.AddDomain(state.StrokeColor)) as PdfPatternColor, state.LineWidth);
            }
            else
            {
                pathObject.Pen = new PdfPen(state.StrokeColorSpace.AddDomain(state.StrokeColor), state.LineWidth);
            }

            pathObject.Pen.LineCap = state.LineCap;
            pathObject.Pen.LineJoin = state.LineJoin;
            pathObject.Pen.DashPattern = state.DashPattern;
            pathObject.Pen.DashOffset = state.DashPhase;
        }

        /// <summary>
        /// Returns copies of the pending path items with their points mapped through the state's
        /// CTM, leaving currentPath as it was. Example: with a CTM that translates by (10,0), the
        /// point (5,5) becomes (15,5). Items without points, such as close markers, are copied
        /// unchanged.
        /// </summary>
        private List<PdfPathItem> TransformPath(PdfGraphicsState state)
        {
            List<PdfPathItem> list = new List<PdfPathItem>();
            for (int i = 0; i < this.currentPath.Count; i++)
            {
                PdfPathItem pdfPathItem = new PdfPathItem(this.currentPath[i]);
                if (pdfPathItem.Points != null)
                {
                    for (int j = 0; j < pdfPathItem.Points.Length; j++)
                    {
                        pdfPathItem.Points[j] = state.CTM.TransformPoint(pdfPathItem.Points[j]);
                    }
                }
                list.Add(pdfPathItem);
            }
            return list;
        }

        /// <summary>
        /// Emits a stroke-only path object: a pen is set but no brush or fill mode. The path is
        /// then cleared.
        /// </summary>
        private void StrokePath(PdfGraphicsState state)
        {
            List<PdfPathItem> pathItems = this.TransformPath(state);
            PdfPathVisualObject visualObject = new PdfPathVisualObject(this.contentStreamContainer);
            visualObject.PathItems = new PdfPathItemCollection(pathItems);
            this.SetPen(state, visualObject);
            visualObject.CTM = new PdfMatrix(state.CTM);
            visualObject.GraphicsState = new PdfVisualObjectGraphicsState();
            visualObject.GraphicsState.ClippingPath = state.UncheckAction;
            visualObject.GraphicsState.FillAlpha = state.FillAlpha;
            visualObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
            visualObject.GraphicsState.FillOverprint = state.FillOverprint;
            visualObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;
            visualObject.GraphicsState.OverprintMode = state.OverprintMode;
            visualObject.GraphicsState.Allocate = state.EditAddin;
            visualObject.MarkedContentIdentifier = this.markedContentId;
            visualObject.OptionalContentGroup = this.EnableResource;
            this.visualObjects.Add(visualObject);
            this.currentPath = new List<PdfPathItem>();
        }

        /// <summary>
        /// Emits a fill-only path object with a brush built from the fill colour, using the
        /// even-odd rule only for FillOddEven, then clears the path.
        /// </summary>
        private void FillPath(PdfGraphicsState state, PdfContentStreamOperatorType op)
        {
            List<PdfPathItem> pathItems = this.TransformPath(state);
            PdfPathVisualObject visualObject = new PdfPathVisualObject(this.contentStreamContainer);
            visualObject.PathItems = new PdfPathItemCollection(pathItems);
            visualObject.FillMode = ((op == PdfContentStreamOperatorType.FillOddEven) ? PdfFillMode.EvenOdd : PdfFillMode.Winding);
            if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern)
            {
                visualObject.Brush = new PdfPatternBrush(state.FillColorSpace.AddDomain(state.FillColor) as PdfPatternColor);
            }
            else
            {
                visualObject.Brush = new PdfBrush(state.FillColorSpace.AddDomain(state.FillColor));
            }
            visualObject.CTM = new PdfMatrix(state.CTM);
            visualObject.GraphicsState = new PdfVisualObjectGraphicsState();
            visualObject.GraphicsState.ClippingPath = state.UncheckAction;
            visualObject.GraphicsState.FillAlpha = state.FillAlpha;
            visualObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
            visualObject.GraphicsState.FillOverprint = state.FillOverprint;
            visualObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;
            visualObject.GraphicsState.OverprintMode = state.OverprintMode;
            visualObject.GraphicsState.Allocate = state.EditAddin;
            visualObject.MarkedContentIdentifier = this.markedContentId;
            visualObject.OptionalContentGroup = this.EnableResource;

            this.visualObjects.Add(visualObject);
            this.currentPath = new List<PdfPathItem>();
        }

        /// <summary>
        /// Emits a path object with both pen and brush; the even-odd rule applies to the two
        /// even-odd fill-and-stroke operators, winding to the others. The path is then cleared.
        /// </summary>
        private void FillStrokePath(PdfGraphicsState state, PdfContentStreamOperatorType op)
        {
            List<PdfPathItem> pathItems = this.TransformPath(state);
            PdfPathVisualObject visualObject = new PdfPathVisualObject(this.contentStreamContainer);
            visualObject.PathItems = new PdfPathItemCollection(pathItems);
            visualObject.FillMode = ((op == PdfContentStreamOperatorType.FillEvenOddStroke || op == PdfContentStreamOperatorType.CloseFillEvenOddStroke) ? PdfFillMode.EvenOdd : PdfFillMode.Winding);
            this.SetPen(state, visualObject);
            if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern)
            {
                visualObject.Brush = new PdfPatternBrush(state.FillColorSpace.AddDomain(state.FillColor) as PdfPatternColor);
            }
            else
            {
                visualObject.Brush = new PdfBrush(state.FillColorSpace.AddDomain(state.FillColor));
            }
            visualObject.CTM = new PdfMatrix(state.CTM);
            visualObject.GraphicsState = new PdfVisualObjectGraphicsState();
            visualObject.GraphicsState.ClippingPath = state.UncheckAction;
            visualObject.GraphicsState.FillAlpha = state.FillAlpha;
            visualObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
             visualObject.GraphicsState.FillOverprint = state.FillOverprint;
            visualObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;
            visualObject.GraphicsState.OverprintMode = state.OverprintMode;
            visualObject.GraphicsState.Allocate = state.EditAddin;
            visualObject.MarkedContentIdentifier = this.markedContentId;
            visualObject.OptionalContentGroup = this.EnableResource;
            this.visualObjects.Add(visualObject);
            this.currentPath = new List<PdfPathItem>();
        }

        /// <summary>
        /// Emits the clip as a path object whose own ClippingPath is the clip in force before it,
        /// then makes it the state's clip, so later objects reference it and clips chain through
        /// one another.
        /// </summary>
        private void SetClippingPath(PdfGraphicsState state, PdfContentStreamOperatorType op)
        {
            List<PdfPathItem> pathItems = this.TransformPath(state);
            PdfPathVisualObject visualObject = new PdfPathVisualObject(this.contentStreamContainer);
            visualObject.PathItems = new PdfPathItemCollection(pathItems);
            visualObject.FillMode = ((op == PdfContentStreamOperatorType.SetClipEvenOdd) ? PdfFillMode.EvenOdd : PdfFillMode.Winding);
            visualObject.IsClippingPath = true;
            visualObject.CTM = new PdfMatrix(state.CTM);
            visualObject.GraphicsState = new PdfVisualObjectGraphicsState();
            visualObject.GraphicsState.ClippingPath = state.UncheckAction;
            visualObject.GraphicsState.FillAlpha = state.FillAlpha;
            visualObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
            visualObject.GraphicsState.FillOverprint = state.FillOverprint;
            visualObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;
            visualObject.GraphicsState.OverprintMode = state.OverprintMode;
            visualObject.GraphicsState.Allocate = state.EditAddin;
            visualObject.MarkedContentIdentifier = this.markedContentId;
            visualObject.OptionalContentGroup = this.EnableResource;
            this.visualObjects.Add(visualObject);
            // currentPath is kept here; the next end-path or painting operator consumes it.
            state.UncheckAction = visualObject;
        }

        /// <summary>
        /// Handles the end-path operator. An empty path emits nothing. If the last emitted object
        /// is a clipping path the pending path is dropped, so "re W n" yields only the clip object.
        /// Otherwise an unpainted path object, with neither pen nor brush, is recorded: "re n"
        /// yields one such object.
        /// </summary>
        private void EndPath(PdfGraphicsState state)
        {
            if (this.currentPath.Count == 0)
            {
                return;
            }
            PdfPathVisualObject visualObject = null;
            if (this.visualObjects.Count > 0)
            {
                visualObject = (this.visualObjects[this.visualObjects.Count - 1] as PdfPathVisualObject);
                if (visualObject != null && visualObject.IsClippingPath)
                {
                    this.currentPath = new List<PdfPathItem>();
                    return;
                }
            }
            List<PdfPathItem> pathItems = this.TransformPath(state);
            visualObject = new PdfPathVisualObject(this.contentStreamContainer);
            visualObject.PathItems = new PdfPathItemCollection(pathItems);
            visualObject.CTM = new PdfMatrix(state.CTM);
            visualObject.GraphicsState = new PdfVisualObjectGraphicsState();
            visualObject.GraphicsState.ClippingPath = state.UncheckAction;
            visualObject.GraphicsState.FillAlpha = state.FillAlpha;
            visualObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
            visualObject.GraphicsState.FillOverprint = state.FillOverprint;
            visualObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;
            visualObject.GraphicsState.OverprintMode = state.OverprintMode;
            visualObject.GraphicsState.Allocate = state.EditAddin;
            visualObject.MarkedContentIdentifier = this.markedContentId;
            visualObject.OptionalContentGroup = this.EnableResource;
            this.visualObjects.Add(visualObject);
            this.currentPath = new List<PdfPathItem>();
        }
    }
}
