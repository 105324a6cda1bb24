/*
 * Walks a PDF content stream operator by operator and turns its drawing operations into a flat
 * list of visual objects: paths, images, shadings, text runs and form XObjects. The base parser
 * calls HandleOperator for each operator. Graphics-state operators change the state on top of the
 * inherited graphicsState stack, path-building operators append to a pending path list, and
 * painting operators turn that list into a path object stamped with the current state.
 * Marked-content operators keep an identifier, a depth counter and a stack of optional content
 * groups, and every emitted object records the current identifier and group. Form XObjects are
 * parsed by a nested instance that shares the list of forms being parsed, and its output is either
 * wrapped in one object or copied into this instance's list.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.OptionalContent;
using MivaFen.Content;
using MivaFen.Imaging;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Mono
{
    /// <summary>
    /// Parser subclass whose results are read through OpenToolbox after ParseContent returns; a
    /// nested form gets its own fresh instance of this class.
    /// </summary>
    internal class EmulatorList : PdfContentParser
    {
        /// <summary>
        /// Optional content groups of the open marked-content sections; the top is the group
        /// attached to each emitted object. The constructor seeds it with the inherited group,
        /// which may be null.
        /// </summary>
        private System.Collections.Generic.Stack<PdfOptionalContentBase> nodeCount;
        /// <summary>
        /// Receives marked-content-with-properties, font and text-showing operators; the results of
        /// text showing are collected from its DisconnectDrive list.
        /// </summary>
        private PaneLoader generatorInstance;
        /// <summary>
        /// Pending path items in the coordinates the stream gave them; painting operators build
        /// transformed copies and then replace this list with a new empty one.
        /// </summary>
        private System.Collections.Generic.List<PdfPathItem> captionList;
        /// <summary>
        /// Objects emitted so far, in stream order; exposed through OpenToolbox and inspected by
        /// DisconnectFunction to see whether the last entry is a clip.
        /// </summary>
        private System.Collections.Generic.List<PdfVisualObject> userDataID;
        /// <summary>
        /// Form streams currently being parsed, outermost first; nested instances are handed this
        /// same list object, so a form that is already open is detected at any depth.
        /// </summary>
        private System.Collections.Generic.List<PdfCosStream> openForms;

        /// <summary>
        /// Marked-content identifier stamped on emitted objects, -1 when none. Set from the first
        /// MCID found while it is -1, or inherited through the constructor.
        /// </summary>
        private int activeName;
        /// <summary>
        /// Depth of marked-content sections opened since the identifier was set; when an EMC brings
        /// it back to zero, the identifier is cleared.
        /// </summary>
        private int optionsEnabled;

        /// <summary>
        /// Top-level constructor: starts from a new graphics state and no optional content group.
        /// </summary>
        internal EmulatorList(PdfContentStreamContainer optionsCache, int previousSyncObject, byte[] lineCache)
            : this(new PdfGraphicsState(), optionsCache, previousSyncObject, null, lineCache)
        {
        }

        /// <summary>
        /// lineCache seeds both the marked-content identifier and the text helper, so a nested form
        /// keeps its parent's identifier; currentLog becomes the bottom entry of the optional
        /// content stack.
        /// </summary>
        internal EmulatorList(PdfGraphicsState optionsCache, PdfContentStreamContainer previousSyncObject, int lineCache, PdfOptionalContentBase currentLog, byte[] reasonHeader)
            : base(previousSyncObject, optionsCache, reasonHeader)
        {
            this.userDataID = new System.Collections.Generic.List<PdfVisualObject>();
            this.openForms = new System.Collections.Generic.List<PdfCosStream>();

            generatorInstance = new PaneLoader(previousSyncObject, optionsCache, lineCache, reasonHeader);

            this.captionList = new System.Collections.Generic.List<PdfPathItem>();

            this.activeName = lineCache;
            // Depth starts at zero even when an identifier is inherited, so the first BDC inside a
            // form counts as depth 1 and its matching EMC clears the inherited identifier.
            this.optionsEnabled = 0;

            this.nodeCount = new System.Collections.Generic.Stack<PdfOptionalContentBase>();
            this.nodeCount.Push(currentLog);
        }

        /// <summary>
        /// Current optional content group: the top of nodeCount, or null once surplus EMC operators
        /// have emptied the stack.
        /// </summary>
        internal PdfOptionalContentBase ViewDockingPane
        {
            get 
            {
                PdfOptionalContentBase optionalContent = null;
                
                if (this.nodeCount.Count > 0)
                {
                    optionalContent = this.nodeCount.Peek();
                }

                return optionalContent;
            }
        }

        /// <summary>
        /// Returns the live list object itself, so anything added through it becomes part of this
        /// parser's output.
        /// </summary>
        internal System.Collections.Generic.List<PdfVisualObject> OpenToolbox
        {
            get
            {
                return this.userDataID;
            }
        }

#pragma warning disable 0162

		/// <summary>
		/// Dispatches one operator. ctx is the graphics state on top of the stack at entry, and
		/// most branches modify it in place; each branch returns, and an operator matching no
		/// branch has no effect.
		/// </summary>
		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, System.Collections.Generic.List<PdfCosObject> objectOperands)
		{
			// Cast once per call and handed to the text helper; later branches cast this.context
			// again to reach CleanConnection, the resource container currently in use.
			CommandResolver context = this.context as CommandResolver;

			generatorInstance.Context = context;

            PdfGraphicsState ctx = this.graphicsState.Peek();

            // BDC. Trace: with no identifier active, a BDC carrying MCID 5 sets the identifier to
            // 5 and the depth to 1; a nested BMC raises the depth to 2; two EMCs bring it back to
            // 0 and reset the identifier to -1.
            if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
            {

                bool isOC = false;

                // Defaults to the enclosing group, so a BDC that names no optional content still
                // pushes one entry for its EMC to pop.
                PdfOptionalContentBase ocg = this.ViewDockingPane;

                if (objectOperands.Count > 0)
                {
                    var t = objectOperands[0] as PdfCosName;

                    // The second operand is treated as an optional content reference only when the
                    // first operand equals the name produced by PathFactory.BatchBuildEditor.
                    isOC = t != null && t.Value == PathFactory.BatchBuildEditor(453847);
                }


                if (objectOperands.Count > 1)
                {
                    var n = objectOperands[1] as PdfCosDictionary;

                    if (n != null)
                    {
                        // Dictionary property list: the MCID entry is read with -1 as default, and
                        // a nested MCID never replaces one already active.
                        int u = n.UncheckEmulator(PdfNames.MCID, -1);

                        if (u != -1 && this.activeName == -1)
                        {
                            this.activeName = u;
                        }
                    }

                    var m = objectOperands[1] as PdfCosName;

                    if (m != null && isOC)
                    {
                        string pn = m.Value;
                        // Name operand: resolved through the content stream container, and
                        // whatever the lookup returns replaces the inherited group for this
                        // section.
                        ocg = this.contentStreamContainer.InsertTextFile(pn);
                    }
                }


                // Depth is counted only while an identifier is active; a BDC without one leaves it
                // at zero.
                if (this.activeName != -1)
                { 
                    this.optionsEnabled++;
                }

                this.nodeCount.Push(ocg);

                // The text helper also receives the BDC, after UncheckDatabase has been given the
                // current state.
                this.generatorInstance.UncheckDatabase(ctx);
                this.generatorInstance.HandleOperator(op, doubleOperands, objectOperands);

                return;
            }


            // BMC carries no properties: the depth rises only inside an active section, and the
            // current group is pushed again so the stack stays balanced with the matching EMC.
            if (op == PdfContentStreamOperatorType.BeginMarkedContent)
            {
                if (this.optionsEnabled > 0)
                {
                    this.optionsEnabled++;
                }

                this.nodeCount.Push(this.ViewDockingPane);

                return;
            }

            // EMC: depth never goes below zero. Any EMC that leaves it at zero clears the
            // identifier, including one inherited through the constructor. The group stack is
            // popped only when it is non-empty, so extra EMCs are tolerated.
            if (op == PdfContentStreamOperatorType.EndMarkedContent)
            {
                if (this.optionsEnabled > 0)
                {
                    this.optionsEnabled--;
                }

                if (this.optionsEnabled == 0)
                {
                    this.activeName = -1;
                }

                if (this.nodeCount.Count > 0)
                {
                    PdfOptionalContentBase g = this.nodeCount.Pop();
                }

                return;
            }


            // q pushes a new state filled from ctx; later operators modify that new top, while ctx
            // keeps the saved values for Q to return to.
            if (op == PdfContentStreamOperatorType.SaveGraphicsState)
            {
                PdfGraphicsState g = new PdfGraphicsState();

                g.UpdateFromGraphicsState(ctx);

                this.graphicsState.Push(g);
                return;
            }

            if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
            {
                // The base state is never popped, so a restore with no matching save is ignored.
                if (this.graphicsState.Count > 1)
                {
                    PdfGraphicsState g = this.graphicsState.Pop();
                }
                return;
            }

            // gs stores the resource name on the state, then looks up the ExtGState dictionary in
            // the current resources. Each key read below falls back to the current value, so a
            // dictionary that sets only CA changes only the stroke alpha.
            if (op == PdfContentStreamOperatorType.SetGraphicsState)
            {
                PdfCosName gsID = objectOperands[0] as PdfCosName;
                ctx.UnregisterDeployment = gsID.Value;

                PdfCosDictionary gsDict = PdfContentStreamContainer.QuoteDockingPane(((CommandResolver)this.context).CleanConnection, PdfNames.ExtGState, gsID) as PdfCosDictionary;
                if (gsDict != null)
                {
                    ctx.LineWidth = gsDict.GetKeyValueAsNumber(PdfNames.LW, ctx.LineWidth);
                    ctx.LineCap = (PdfLineCap)((int)gsDict.GetKeyValueAsNumber(PdfNames.LC, (int)ctx.LineCap));
                    ctx.LineJoin = (PdfLineJoin)((int)gsDict.GetKeyValueAsNumber(PdfNames.LJ, (int)ctx.LineJoin));
                    ctx.MiterLimit = gsDict.GetKeyValueAsNumber(PdfNames.ML, ctx.MiterLimit);
                    ctx.FillAlpha = gsDict.GetKeyValueAsNumber(PdfNames.ca, ctx.FillAlpha);
                    ctx.StrokeAlpha = gsDict.GetKeyValueAsNumber(PdfNames.CA, ctx.StrokeAlpha);
                    ctx.FillOverprint = gsDict.GetKeyValueAsBool(PdfNames.op, ctx.FillOverprint);
                    ctx.StrokeOverprint = gsDict.GetKeyValueAsBool(PdfNames.OP, ctx.StrokeOverprint);
                    ctx.OverprintMode = gsDict.UncheckEmulator(PdfNames.OPM, ctx.OverprintMode);

                    // The blend mode string has its first character dropped and is parsed
                    // case-insensitively against PdfBlendMode. Any failure, such as an unknown
                    // mode, leaves BlendMode as it was.
                    try
                    {
                        string bmName = gsDict.GetKeyValueAsString(PdfNames.BM, PathFactory.BatchBuildEditor(14778));
                        ctx.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), bmName.Substring(1), true);
                    }
                    catch
                    {
                    }
                }
                return;
            }

            // cm, w, J, j and d are applied to ctx by base-class handlers.
            if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
            {
                this.HandleConcatenateMatrix(ctx, doubleOperands);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetLineWidth)
            {
                HandleSetLineWidth(ctx, doubleOperands);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetLineCap)
            {
                HandleSetLineCap(ctx, doubleOperands);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetLineJoin)
            {
                HandleSetLineJoin(ctx, doubleOperands);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetLineDashPattern)
            {
                HandleSetLineDashPattern(ctx, doubleOperands, objectOperands);
                return;
            }

            // m and l: like every path operator below, points are read from operand index 1
            // onward, and index 0 is not read here. Coordinates stay untransformed until a
            // painting operator runs.
            if (op == PdfContentStreamOperatorType.MoveTo || op == PdfContentStreamOperatorType.LineTo)
            {
                PdfPathItem pme = new PdfPathItem((op == PdfContentStreamOperatorType.MoveTo) ? PdfPathItemType.MoveTo : PdfPathItemType.LineTo);
                pme.Points = new PdfPoint[] { new PdfPoint(doubleOperands[1], doubleOperands[2]) };
                this.captionList.Add(pme);

                return;
            }
            // c carries three points: two control points and the end point.
            if (op == PdfContentStreamOperatorType.CCurveTo)
            {
                PdfPathItem pme = new PdfPathItem(PdfPathItemType.CCurveTo);
                pme.Points = new PdfPoint[] { new PdfPoint(doubleOperands[1], doubleOperands[2]), new PdfPoint(doubleOperands[3], doubleOperands[4]), new PdfPoint(doubleOperands[5], doubleOperands[6]) };

                this.captionList.Add(pme);

                return;
            }

            // v and y carry two points each; the item type records which of the two it was,
            // because the two operators imply different control points.
            if (op == PdfContentStreamOperatorType.VCurveTo || op == PdfContentStreamOperatorType.YCurveTo)
            {
                PdfPathItem pme = new PdfPathItem((op == PdfContentStreamOperatorType.VCurveTo) ? PdfPathItemType.VCurveTo : PdfPathItemType.YCurveTo);

                pme.Points = new PdfPoint[] { new PdfPoint(doubleOperands[1], doubleOperands[2]), new PdfPoint(doubleOperands[3], doubleOperands[4]) };
                this.captionList.Add(pme);

                return;
            }

            // re is stored as two opposite corners. Example: operands 10 20 100 50 at indexes 1 to
            // 4 give (10,20) and (110,70).
            if (op == PdfContentStreamOperatorType.Rectangle)
            {
                PdfPathItem pme = new PdfPathItem(PdfPathItemType.Rectangle);

                pme.Points = new PdfPoint[] { new PdfPoint(doubleOperands[1], doubleOperands[2]), new PdfPoint(doubleOperands[1] + doubleOperands[3], doubleOperands[2] + doubleOperands[4]) };
                this.captionList.Add(pme);
                return;
            }

            // h adds a close marker without setting any points.
            if (op == PdfContentStreamOperatorType.CloseSubpath)
            {
                PdfPathItem pme = new PdfPathItem(PdfPathItemType.CloseSubpath);
                this.captionList.Add(pme);
                return;
            }

            // S paints the pending path as a stroke and clears it.
            if (op == PdfContentStreamOperatorType.Stroke)
            {
                this.SplitDatabase(ctx);
                return;
            }

            // s adds the close marker first, so it becomes part of the stroked path.
            if (op == PdfContentStreamOperatorType.CloseStroke)
            {
                PdfPathItem pme = new PdfPathItem(PdfPathItemType.CloseSubpath);
                this.captionList.Add(pme);

                this.SplitDatabase(ctx);
                return;
            }

            // f, F and f* paint a fill only; DeployActivity picks even-odd only for f*.
            if (op == PdfContentStreamOperatorType.FillNonZero || op == PdfContentStreamOperatorType.FillNonZero2 || op == PdfContentStreamOperatorType.FillOddEven)
            {
                this.DeployActivity(ctx, op);
                return;
            }

            // B and B* fill and stroke the path as a single object.
            if (op == PdfContentStreamOperatorType.FillNonZeroStroke || op == PdfContentStreamOperatorType.FillEvenOddStroke)
            {
                this.ReplacePage(ctx, op);
                return;
            }

            // b and b* add the close marker first, then fill and stroke.
            if (op == PdfContentStreamOperatorType.CloseFillNonZeroStroke || op == PdfContentStreamOperatorType.CloseFillEvenOddStroke)
            {
                PdfPathItem pme = new PdfPathItem(PdfPathItemType.CloseSubpath);
                this.captionList.Add(pme);
                this.ReplacePage(ctx, op);
                return;
            }

            // n ends the path without painting; DisconnectFunction decides how it combines with a
            // preceding clip.
            if (op == PdfContentStreamOperatorType.EndPath)
            {
                this.DisconnectFunction(ctx);
                return;
            }

            // W and W* emit the clip object at once but leave the pending path in place, so the
            // painting operator that follows (usually n) still sees it.
            if (op == PdfContentStreamOperatorType.SetClipNonZero || op == PdfContentStreamOperatorType.SetClipEvenOdd)
            {
                this.SplitEmulator(ctx, op);
                return;
            }
            if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                // Do looks the name up among the XObject resources of the current container. A
                // name that is not found, or a subtype matching neither branch, returns without
                // output.
                PdfCosName xObjectID = objectOperands[0] as PdfCosName;
                PdfCosStream xObject = PdfContentStreamContainer.QuoteDockingPane(((CommandResolver)this.context).CleanConnection, PdfNames.XObject, xObjectID) as PdfCosStream;

                if (xObject != null)
                {
                    // Subtype is read with an empty default and compared against names produced by
                    // PathFactory.BatchBuildEditor.
                    string xObjectType = xObject.ExtractAction(PathFactory.BatchBuildEditor(439), "");

                    if (xObjectType == PathFactory.BatchBuildEditor(12840))
                    {
                        // Pixel data is decoded only when ViewAddin is set on the resolver;
                        // otherwise an empty image carries the geometry and metadata.
                        PdfVisualImage img = context.ViewAddin ? PdfImageDecoder.Decode(xObject, false, true, false, null) : new PdfVisualImage();

                        img.ImageID = xObjectID.Value;

                        // Image space is the unit square, and mapping its four corners through the
                        // CTM gives the placed quadrilateral. Example: CTM [200 0 0 100 50 50]
                        // maps them to (50,50), (250,50), (250,150), (50,150).
                        PdfPoint[] imgCorners = new PdfPoint[] { new PdfPoint(0.0, 0.0), new PdfPoint(1.0, 0.0), new PdfPoint(1.0, 1.0), new PdfPoint(0.0, 1.0) };

                        ctx.CTM.TransformPoints(imgCorners);

                        img.ImageCorners = imgCorners;

                        img.Width = xObject.UncheckEmulator(PdfNames.Width, 0);
                        img.Height = xObject.UncheckEmulator(PdfNames.Height, 0);

                        // Resolution is pixels per display unit times 72, and it is skipped when
                        // the display size is zero. Example: Width 600 over DisplayWidth 144 gives
                        // 600 * 72 / 144 = 300.
                        if (img.DisplayWidth != 0)
                        {
                            img.DpiX = img.Width * 72 / img.DisplayWidth;
                        }

                        if (img.DisplayHeight != 0)
                        {
                            img.DpiY = img.Height * 72 / img.DisplayHeight;
                        }

                        img.BitsPerComponent = xObject.UncheckEmulator(PdfNames.BitsPerComponent, 0);
                        // The color space is set only when the dictionary has one; otherwise the
                        // image keeps whatever decoding gave it.
                        if (xObject[PdfNames.ColorSpace] != null)
                        {
                            img.ColorSpace = PdfColorSpace.CreateFromCosColorSpace(xObject[PdfNames.ColorSpace]);
                        }

                        PdfVisualObject imgVisObj = new PdfImageVisualObject(img, this.contentStreamContainer);

                        // Each emitted object gets a matrix built with new PdfMatrix(ctx.CTM) and
                        // a new PdfVisualObjectGraphicsState filled field by field. Every emitting
                        // branch below follows the same pattern.
                        imgVisObj.CTM = new PdfMatrix(ctx.CTM);

                        imgVisObj.GraphicsState = new PdfVisualObjectGraphicsState();
                        // ClippingPath is the clip object last set by W or W* on this state; this
                        // is how clipping reaches drawn objects.
                        imgVisObj.GraphicsState.ClippingPath = ctx.LoadReference;
                        imgVisObj.GraphicsState.FillAlpha = ctx.FillAlpha;
                        imgVisObj.GraphicsState.StrokeAlpha = ctx.StrokeAlpha;
                        imgVisObj.GraphicsState.FillOverprint = ctx.FillOverprint;
                        imgVisObj.GraphicsState.StrokeOverprint = ctx.StrokeOverprint;
                        imgVisObj.GraphicsState.OverprintMode = ctx.OverprintMode;
                        imgVisObj.GraphicsState.FindContext = ctx.UnregisterDeployment;

                        imgVisObj.MarkedContentIdentifier = this.activeName;

                        imgVisObj.OptionalContentGroup = this.ViewDockingPane;

                        this.userDataID.Add(imgVisObj);

                        return;
                    }


                    // A form already in the open list, compared by reference, is skipped silently.
                    // This stops a form that draws itself, directly or through other forms, from
                    // recursing without end.
                    if (xObjectType == PathFactory.BatchBuildEditor(14413))
                    {
                        if (this.IsFormOpen(xObject))
                        {
                            return;
                        }

                        // A Matrix entry is multiplied into the CTM of the state returned by
                        // PdfGraphicsState.Create. From here on this call uses that rebound ctx,
                        // including for the wrapper's CTM and corners.
                        PdfCosArray matrixArray = xObject[PdfNames.Matrix] as PdfCosArray;

                        EmulatorList gen;

                        PdfCosDictionary cpContentStream;


                        if (matrixArray != null)
                        {
                            PdfMatrix formMatrix = new PdfMatrix(matrixArray.ConnectStub());

                            ctx = PdfGraphicsState.Create(ctx);
                            ctx.CTM.Multiply(formMatrix);
                        }

                        // The nested parser starts with that state, the parent's identifier, the
                        // current group and the work buffer, and it shares openForms by reference.
                        gen = new EmulatorList(ctx, (PdfContentStreamContainer)new PdfFormXObject(xObject), this.activeName, this.ViewDockingPane, this.workBuffer);
                        gen.openForms = this.openForms;

                        // CleanConnection is switched to the form for the nested parse, so the
                        // nested parser's resource lookups use the form. The form's Parent entry
                        // is set to the previous container, and both are reset after parsing.
                        xObject[PdfNames.Parent] = (PdfCosObject)((CommandResolver)this.context).CleanConnection;
                        cpContentStream = ((CommandResolver)this.context).CleanConnection;
                        ((CommandResolver)this.context).CleanConnection = xObject;

                        gen.Context = this.context;
                        // Pushed before parsing and popped in the finally block, so the list holds
                        // only forms still open even if parsing throws. Parent and CleanConnection
                        // are reset by the lines after it, which run only on a normal return.
                        this.openForms.Add(xObject);
                        try
                        {
                            // Runs the nested instance over the decoded form stream; its objects
                            // end up in gen.OpenToolbox.
                            gen.ParseContent(xObject.DecodedStream, true, true);
                        }
                        finally
                        {
                            this.openForms.RemoveAt(this.openForms.Count - 1);
                        }

                        xObject[PdfNames.Parent] = null;
                        ((CommandResolver)this.context).CleanConnection = cpContentStream;



                        // With Register set, the form's objects are kept together inside one form
                        // object; otherwise they are copied straight into this list, flattening
                        // the form.
                        if (((CommandResolver)this.context).Register == true)
                        {
                            PdfPoint[] eCorners = null;

                            double minX = 0;
                            double minY = 0;
                            double maxX = 0;
                            double maxY = 0;

                            // BBox is normalised so that corner order in the array does not
                            // matter. Example: [100 50 0 0] gives min (0,0), max (100,50), Width
                            // 100, Height 50. Without a BBox the corners stay null and both sizes
                            // are 0.
                            PdfCosArray bboxArray = xObject[PdfNames.BBox] as PdfCosArray;
                            if (bboxArray != null)
                            {
                                double[] doubles = bboxArray.ConnectStub();
                                minX = System.Math.Min(doubles[0], doubles[2]);
                                minY = System.Math.Min(doubles[1], doubles[3]);
                                maxX = System.Math.Max(doubles[0], doubles[2]);
                                maxY = System.Math.Max(doubles[1], doubles[3]);

                                eCorners = new PdfPoint[] { new PdfPoint(minX, minY), new PdfPoint(maxX, minY), new PdfPoint(maxX, maxY), new PdfPoint(minX, maxY) };

                                ctx.CTM.TransformPoints(eCorners);
                            }

                            // The child's objects are copied into a new list instead of reusing
                            // the child's list object.
                            System.Collections.Generic.List<PdfVisualObject> newFormObjects = new System.Collections.Generic.List<PdfVisualObject>();

                            for (int i = 0; i < gen.OpenToolbox.Count; i++)
                            {
                                newFormObjects.Add(gen.OpenToolbox[i]);
                            }

                            PdfFormXObjectVisualObject formVisObj = new PdfFormXObjectVisualObject(this.contentStreamContainer);
                            formVisObj.FormXObjectID = xObjectID.Value;
                            formVisObj.VisualObjects = new PdfVisualObjectCollection(newFormObjects);
                            formVisObj.CTM = new PdfMatrix(ctx.CTM);

                            formVisObj.GraphicsState = new PdfVisualObjectGraphicsState();
                            formVisObj.GraphicsState.FillAlpha = ctx.FillAlpha;
                            formVisObj.GraphicsState.StrokeAlpha = ctx.StrokeAlpha;
                            formVisObj.GraphicsState.ClippingPath = ctx.LoadReference;

                            formVisObj.GraphicsState.FillOverprint = ctx.FillOverprint;
                            formVisObj.GraphicsState.StrokeOverprint = ctx.StrokeOverprint;
                            formVisObj.GraphicsState.OverprintMode = ctx.OverprintMode;
                            formVisObj.GraphicsState.FindContext = ctx.UnregisterDeployment;

                            // FormXObjectCorners is the BBox mapped through the CTM, while Width
                            // and Height stay in form-space units.
                            formVisObj.FormXObjectCorners = eCorners;
                            formVisObj.Width = maxX - minX;
                            formVisObj.Height = maxY - minY;

                            // A Group dictionary, when present, becomes the transparency group
                            // description.
                            PdfCosDictionary formGroupDispatcher = xObject[PdfNames.Group] as PdfCosDictionary;
                            if (formGroupDispatcher != null)
                            {
                                formVisObj.TransparencyGroup = PdfGroupXObject.ViewCondition(formGroupDispatcher);
                            }

                            formVisObj.MarkedContentIdentifier = this.activeName;

                            formVisObj.OptionalContentGroup = this.ViewDockingPane;

                            this.userDataID.Add(formVisObj);
                        }
                        else
                        {
                            for (int i = 0; i < gen.OpenToolbox.Count; i++)
                            {
                                this.userDataID.Add(gen.OpenToolbox[i]);
                            }
                        }

                        return;
                    }
                }

                return;
            }
            // BI: the inline image dictionary is read from workBuffer by
            // addressAvailable.FindContext. The image gets a null ImageID because it has no
            // resource name.
            if (op == PdfContentStreamOperatorType.BeginImage)
            {
                PdfCosDictionary bip = this.addressAvailable.FindContext(this.workBuffer, 0L, 0);

                PdfVisualImage img = new PdfVisualImage();

                img.ImageID = null;

                PdfPoint[] imgCorners = new PdfPoint[] { new PdfPoint(0.0, 0.0), new PdfPoint(1.0, 0.0), new PdfPoint(1.0, 1.0), new PdfPoint(0.0, 1.0) };

                ctx.CTM.TransformPoints(imgCorners);

                img.ImageCorners = imgCorners;

                // Width and height are each looked up under one key and, if that yields 0, under a
                // second key; all four keys come from PathFactory.BatchBuildEditor.
                img.Width = bip.UncheckEmulator(PathFactory.BatchBuildEditor(25128), 0);

                if (img.Width == 0)
                {
                    img.Width = bip.UncheckEmulator(PathFactory.BatchBuildEditor(13143), 0);
                }

                img.Height = bip.UncheckEmulator(PathFactory.BatchBuildEditor(25141), 0);

                if (img.Height == 0)
                {
                    img.Height = bip.UncheckEmulator(PathFactory.BatchBuildEditor(25708), 0);
                }

                if (img.DisplayWidth != 0)
                {
                    img.DpiX = img.Width * 72 / img.DisplayWidth;
                }

                if (img.DisplayHeight != 0)
                {
                    img.DpiY = img.Height * 72 / img.DisplayHeight;
                }

                // Data, color space and bit depth come from HandleInlineImage with the current
                // resources. If it returns null, the image is still emitted with geometry only.
                PdfVisualImage inlineImg = HandleInlineImage(new PdfContentStreamContainer(((CommandResolver)this.context).CleanConnection as PdfCosDictionaryContainer), bip, context.ViewAddin, null);

                if (inlineImg != null)
                {
                    img.ImageStream = inlineImg.ImageStream;
                    img.ColorSpace = inlineImg.ColorSpace;
                    img.BitsPerComponent = inlineImg.BitsPerComponent;
                }

                PdfVisualObject imgVisObj = new PdfImageVisualObject(img, this.contentStreamContainer);

                imgVisObj.CTM = new PdfMatrix(ctx.CTM);

                imgVisObj.GraphicsState = new PdfVisualObjectGraphicsState();
                imgVisObj.GraphicsState.ClippingPath = ctx.LoadReference;

                imgVisObj.GraphicsState.FillAlpha = ctx.FillAlpha;
                imgVisObj.GraphicsState.StrokeAlpha = ctx.StrokeAlpha;
                imgVisObj.GraphicsState.FillOverprint = ctx.FillOverprint;
                imgVisObj.GraphicsState.StrokeOverprint = ctx.StrokeOverprint;
                imgVisObj.GraphicsState.OverprintMode = ctx.OverprintMode;
                imgVisObj.GraphicsState.FindContext = ctx.UnregisterDeployment;

                imgVisObj.MarkedContentIdentifier = this.activeName;

                imgVisObj.OptionalContentGroup = this.ViewDockingPane;

                this.userDataID.Add(imgVisObj);

                return;
            }

            // CS and cs resolve the name against the current resources through base handlers.
            if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
            {
                PdfCosName colorSpaceID = objectOperands[0] as PdfCosName;
                this.HandleSetStrokeColorSpace(ctx, ((CommandResolver)this.context).CleanConnection, colorSpaceID);
                return;
            }


            if (op == PdfContentStreamOperatorType.SetFillColorSpace)
            {
                PdfCosName colorSpaceID = objectOperands[0] as PdfCosName;
                this.HandleSetFillColorSpace(ctx, ((CommandResolver)this.context).CleanConnection, colorSpaceID);
                return;
            }


            if (op == PdfContentStreamOperatorType.SetStrokeColor)
            {
                HandleSetStrokeColor(ctx, doubleOperands);
                return;
            }


            // SCN first sets the numeric components. When the stroke space is Pattern and a name
            // operand is present, the named pattern replaces the color space. A missing pattern
            // resource leaves pattern null, but the Pattern color space and IDs are still set.
            if (op == PdfContentStreamOperatorType.SetStrokeColorN)
            {
                this.HandleSetStrokeColor(ctx, doubleOperands);

                if (objectOperands.Count > 0)
                {
                    if (ctx.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
                    {
                        PdfPattern pattern = null;

                        PdfCosName patternID = objectOperands[0] as PdfCosName;

                        PdfCosDictionary patternResource = PdfContentStreamContainer.QuoteDockingPane(((CommandResolver)this.context).CleanConnection, PdfNames.Pattern, patternID) as PdfCosDictionary;
                        if (patternResource != null)
                        {
                            pattern = PdfPattern.ViewCondition(patternResource);
                        }

                        ctx.StrokePatternColorID = patternID.Value;
                        ctx.StrokeColorSpace = new PdfPatternColorSpace(pattern);
                        ctx.StrokeColorSpace.EnablePlugin = patternID.Value;
                    }
                }

                return;
            }


            if (op == PdfContentStreamOperatorType.SetFillColor)
            {
                HandleSetFillColor(ctx, doubleOperands);
                return;
            }


            // Same as SCN, applied to the fill side of the state.
            if (op == PdfContentStreamOperatorType.SetFillColorN)
            {
                HandleSetFillColor(ctx, doubleOperands);

                if (objectOperands.Count > 0)
                {
                    if (ctx.FillColorSpace.Type == PdfColorSpaceType.Pattern)
                    {
                        PdfPattern pattern = null;

                        PdfCosName patternID = objectOperands[0] as PdfCosName;

                        PdfCosDictionary patternResource = PdfContentStreamContainer.QuoteDockingPane(((CommandResolver)this.context).CleanConnection, PdfNames.Pattern, patternID) as PdfCosDictionary;
                        if (patternResource != null)
                        {
                            pattern = PdfPattern.ViewCondition(patternResource);
                        }

                        ctx.FillPatternColorID = patternID.Value;
                        ctx.FillColorSpace = new PdfPatternColorSpace(pattern);
                        ctx.FillColorSpace.EnablePlugin = patternID.Value;
                    }
                }

                return;
            }


            // RG, rg, K, k, G and g are handled entirely by base-class handlers.
            if (op == PdfContentStreamOperatorType.SetRgbStroke)
            {
                HandleSetRgbStroke(ctx, doubleOperands);
                return;
            }


            if (op == PdfContentStreamOperatorType.SetRgbFill)
            {
                HandleSetRgbFill(ctx, doubleOperands);
                return;
            }


            if (op == PdfContentStreamOperatorType.SetCmykStroke)
            {
                HandleSetCmykStroke(ctx, doubleOperands);
                return;
            }


            if (op == PdfContentStreamOperatorType.SetCmykFill)
            {
                HandleSetCmykFill(ctx, doubleOperands);
                return;
            }


            if (op == PdfContentStreamOperatorType.SetGrayStroke)
            {
                HandleSetGrayStroke(ctx, doubleOperands);
                return;
            }


            if (op == PdfContentStreamOperatorType.SetGrayFill)
            {
                HandleSetGrayFill(ctx, doubleOperands);
                return;
            }


            // sh emits a shading object that carries the current clip and state; a missing operand
            // or an unresolved name produces nothing.
            if (op == PdfContentStreamOperatorType.SetShading)
            {

                if (objectOperands.Count > 0)
                {
                    PdfCosName shdID = objectOperands[0] as PdfCosName;
                    PdfCosDictionaryContainer shdDict = PdfContentStreamContainer.QuoteDockingPane(((CommandResolver)this.context).CleanConnection, PdfNames.Shading, shdID) as PdfCosDictionaryContainer;

                    if (shdDict != null)
                    {
                        PdfShading shd = PdfShading.FindContext(shdDict);

                        PdfShadingVisualObject shdVisObj = new PdfShadingVisualObject(this.contentStreamContainer);

                        shdVisObj.Shading = shd;

                        shdVisObj.ShadingID = shdID.Value;

                        shdVisObj.CTM = new PdfMatrix(ctx.CTM);

                        shdVisObj.GraphicsState = new PdfVisualObjectGraphicsState();
                        shdVisObj.GraphicsState.ClippingPath = ctx.LoadReference;
                        shdVisObj.GraphicsState.FillAlpha = ctx.FillAlpha;
                        shdVisObj.GraphicsState.StrokeAlpha = ctx.StrokeAlpha;
                        shdVisObj.GraphicsState.FillOverprint = ctx.FillOverprint;
                        shdVisObj.GraphicsState.StrokeOverprint = ctx.StrokeOverprint;
                        shdVisObj.GraphicsState.OverprintMode = ctx.OverprintMode;
                        shdVisObj.GraphicsState.FindContext = ctx.UnregisterDeployment;

                        shdVisObj.MarkedContentIdentifier = this.activeName;

                        shdVisObj.OptionalContentGroup = this.ViewDockingPane;

                        this.userDataID.Add(shdVisObj);

                        return;
                    }
                }

                return;
            }


            // BT and the text positioning and spacing operators below only update ctx through base
            // handlers; nothing is emitted until text is shown.
            if (op == PdfContentStreamOperatorType.BeginText)
            {
                HandleBeginText(ctx);

                return;
            }


            if (op == PdfContentStreamOperatorType.SetTextMatrix)
            {
                HandleSetTextMatrix(ctx, doubleOperands);
                return;
            }

            if (op == PdfContentStreamOperatorType.MoveTextPosition)
            {
                HandleMoveTextPosition(ctx, doubleOperands);
                return;
            }

            if (op == PdfContentStreamOperatorType.MoveTextPositionSetLeading)
            {
                HandleMoveTextPositionSetLeading(ctx, doubleOperands);
                return;
            }

            if (op == PdfContentStreamOperatorType.MoveStartNextTextLine)
            {
                HandleMoveStartNextTextLine(ctx);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetCharacterSpacing)
            {
                HandleSetCharacterSpacing(ctx, doubleOperands);
                return;
            }


            if (op == PdfContentStreamOperatorType.SetWordSpacing)
            {
                HandleSetWordSpacing(ctx, doubleOperands);
                return;
            }


            if (op == PdfContentStreamOperatorType.SetTextHorizontalScaling)
            {
                HandleSetTextHorizontalScaling(ctx, doubleOperands);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetTextLeading)
            {
                HandleSetTextLeading(ctx, doubleOperands);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetTextRendering)
            {
                HandleSetTextRendering(ctx, doubleOperands);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetTextRise)
            {
                HandleSetTextRise(ctx, doubleOperands);
                return;
            }

            // Tf is passed only to the text helper, after it receives the current state.
            if (op == PdfContentStreamOperatorType.SetTextFontAndSize)
            {
                this.generatorInstance.UncheckDatabase(ctx);
                this.generatorInstance.HandleOperator(op, doubleOperands, objectOperands);
                return;
            }

            // All four show-text operators are passed to the text helper. Each entry it leaves in
            // DisconnectDrive becomes one text object carrying the state, text matrix, spacing and
            // font fields as they are at this moment.
            if (op == PdfContentStreamOperatorType.ShowText || op == PdfContentStreamOperatorType.ShowText2 || op == PdfContentStreamOperatorType.ShowText3 || op == PdfContentStreamOperatorType.ShowText4)
            {
                this.generatorInstance.UncheckDatabase(ctx);
                this.generatorInstance.HandleOperator(op, doubleOperands, objectOperands);

                for (int i = 0; i < this.generatorInstance.DisconnectDrive.Count; i++)
                {
                    PdfTextVisualObject txtVisObj = new PdfTextVisualObject(this.generatorInstance.DisconnectDrive[i], this.contentStreamContainer);

                    txtVisObj.RenderingMode = ctx.TextRenderingMode;

                    txtVisObj.CTM = new PdfMatrix(ctx.CTM);

                    txtVisObj.TextMatrix = new PdfMatrix(ctx.Tm);

                    txtVisObj.GraphicsState = new PdfVisualObjectGraphicsState();
                    txtVisObj.GraphicsState.ClippingPath = ctx.LoadReference;
                    txtVisObj.GraphicsState.FillAlpha = ctx.FillAlpha;
                    txtVisObj.GraphicsState.StrokeAlpha = ctx.StrokeAlpha;
                    txtVisObj.GraphicsState.FillOverprint = ctx.FillOverprint;
                    txtVisObj.GraphicsState.StrokeOverprint = ctx.StrokeOverprint;
                    txtVisObj.GraphicsState.OverprintMode = ctx.OverprintMode;
                    txtVisObj.GraphicsState.FindContext = ctx.UnregisterDeployment;

                    txtVisObj.CharacterSpacing = ctx.CharacterSpacing;
                    txtVisObj.WordSpacing = ctx.WordSpacing;
                    txtVisObj.HorizontalScaling = ctx.HorizontalScaling;
                    txtVisObj.TextLeading = ctx.TextLeading;
                    txtVisObj.TextRise = ctx.TextRise;

                    txtVisObj.CloseAssembly = ctx.FontDictionary;
                    txtVisObj.ExitDrive = ctx.FontDictionaryID;

                    txtVisObj.MarkedContentIdentifier = this.activeName;

                    txtVisObj.OptionalContentGroup = this.ViewDockingPane;

                    this.userDataID.Add(txtVisObj);
                }

                // Cleared so the next show operator does not emit these entries again.
                this.generatorInstance.DisconnectDrive.Clear();

                return;
            }
		}
#pragma warning restore 0162

        /// <summary>
        /// Reference comparison: a different stream object with identical content is not treated as
        /// open.
        /// </summary>
        private bool IsFormOpen(PdfCosStream form)
        {
            for (int i = 0; i < this.openForms.Count; i++)
            {
                if (object.ReferenceEquals(this.openForms[i], form))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Builds the stroke pen from the stroke color space, width, caps, joins and dash. A
        /// Pattern space yields a PdfPatternPen from the color cast to PdfPatternColor.
        /// </summary>
        private void CheckStub(PdfGraphicsState optionsCache, PdfPathVisualObject previousSyncObject)
        {
            if (optionsCache.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
            {
                previousSyncObject.Pen = new PdfPatternPen(optionsCache.StrokeColorSpace.UnregisterSelection(optionsCache.StrokeColor) as PdfPatternColor, optionsCache.LineWidth); 
            }
            else
            {
                previousSyncObject.Pen = new PdfPen(optionsCache.StrokeColorSpace.UnregisterSelection(optionsCache.StrokeColor), optionsCache.LineWidth);
            }

            previousSyncObject.Pen.LineCap = optionsCache.LineCap;
            previousSyncObject.Pen.LineJoin = optionsCache.LineJoin;
            previousSyncObject.Pen.DashPattern = optionsCache.DashPattern;
            previousSyncObject.Pen.DashOffset = optionsCache.DashPhase;
        }

        /// <summary>
        /// Builds the output items from the pending ones. Each item is rebuilt with the PdfPathItem
        /// copy constructor and its points are passed through the CTM; for example, (1,1) under [2
        /// 0 0 2 10 10] becomes (12,12). Items whose Points is null are added without transforming.
        /// </summary>
        private System.Collections.Generic.List<PdfPathItem> UnregisterProject(PdfGraphicsState optionsCache)
        {
            System.Collections.Generic.List<PdfPathItem> pathItems = new System.Collections.Generic.List<PdfPathItem>();

            for (int i = 0; i < captionList.Count; i++)
            {
                PdfPathItem pm = new PdfPathItem(captionList[i]);

                if (pm.Points != null)
                {
                    for (int j = 0; j < pm.Points.Length; j++)
                    {
                        pm.Points[j] = optionsCache.CTM.TransformPoint(pm.Points[j]);
                    }
                }

                pathItems.Add(pm);
            }

            return pathItems;
        }

        /// <summary>
        /// Stroke: emits a path with a pen and no brush, then starts a new pending path.
        /// </summary>
        private void SplitDatabase(PdfGraphicsState optionsCache)
        {
            System.Collections.Generic.List<PdfPathItem> pathItems = this.UnregisterProject(optionsCache);

            PdfPathVisualObject pathVisObj = new PdfPathVisualObject(this.contentStreamContainer);

            pathVisObj.PathItems = new PdfPathItemCollection(pathItems);

            this.CheckStub(optionsCache, pathVisObj);

            pathVisObj.CTM = new PdfMatrix(optionsCache.CTM);

            pathVisObj.GraphicsState = new PdfVisualObjectGraphicsState();
            pathVisObj.GraphicsState.ClippingPath = optionsCache.LoadReference;
            pathVisObj.GraphicsState.FillAlpha = optionsCache.FillAlpha;
            pathVisObj.GraphicsState.StrokeAlpha = optionsCache.StrokeAlpha;
            pathVisObj.GraphicsState.FillOverprint = optionsCache.FillOverprint;
            pathVisObj.GraphicsState.StrokeOverprint = optionsCache.StrokeOverprint;
            pathVisObj.GraphicsState.OverprintMode = optionsCache.OverprintMode;
            pathVisObj.GraphicsState.FindContext = optionsCache.UnregisterDeployment;

            pathVisObj.MarkedContentIdentifier = this.activeName;

            pathVisObj.OptionalContentGroup = this.ViewDockingPane;

            this.userDataID.Add(pathVisObj);

            this.captionList = new System.Collections.Generic.List<PdfPathItem>();
        }

        /// <summary>
        /// Fill: only f* gives even-odd, while f and F give nonzero. The brush comes from the fill
        /// color space, and it is a pattern brush when that space is Pattern.
        /// </summary>
        private void DeployActivity(PdfGraphicsState optionsCache, MivaFen.Graphics.Operators.PdfContentStreamOperatorType previousSyncObject)
        {
            System.Collections.Generic.List<PdfPathItem> pathItems = this.UnregisterProject(optionsCache);

            PdfPathVisualObject pathVisObj = new PdfPathVisualObject(this.contentStreamContainer);

            pathVisObj.PathItems = new PdfPathItemCollection(pathItems);

            pathVisObj.FillMode  = previousSyncObject == PdfContentStreamOperatorType.FillOddEven ? PdfFillMode.EvenOdd : PdfFillMode.NonZero;

            if (optionsCache.FillColorSpace.Type == PdfColorSpaceType.Pattern)
            {
                pathVisObj.Brush = new PdfPatternBrush(optionsCache.FillColorSpace.UnregisterSelection(optionsCache.FillColor) as PdfPatternColor);
            }
            else
            {
                pathVisObj.Brush = new PdfBrush(optionsCache.FillColorSpace.UnregisterSelection(optionsCache.FillColor));
            }

            pathVisObj.CTM = new PdfMatrix(optionsCache.CTM);

            pathVisObj.GraphicsState = new PdfVisualObjectGraphicsState();
            pathVisObj.GraphicsState.ClippingPath = optionsCache.LoadReference;
            pathVisObj.GraphicsState.FillAlpha = optionsCache.FillAlpha;
            pathVisObj.GraphicsState.StrokeAlpha = optionsCache.StrokeAlpha;
            pathVisObj.GraphicsState.FillOverprint = optionsCache.FillOverprint;
            pathVisObj.GraphicsState.StrokeOverprint = optionsCache.StrokeOverprint;
            pathVisObj.GraphicsState.OverprintMode = optionsCache.OverprintMode;
            pathVisObj.GraphicsState.FindContext = optionsCache.UnregisterDeployment;

            pathVisObj.MarkedContentIdentifier = this.activeName;

            pathVisObj.OptionalContentGroup = this.ViewDockingPane;

            this.userDataID.Add(pathVisObj);

            this.captionList = new System.Collections.Generic.List<PdfPathItem>();
        }

        /// <summary>
        /// Fill and stroke: B* and b* give even-odd, B and b give nonzero; both pen and brush are
        /// set.
        /// </summary>
        private void ReplacePage(PdfGraphicsState optionsCache, MivaFen.Graphics.Operators.PdfContentStreamOperatorType previousSyncObject)
        {
            System.Collections.Generic.List<PdfPathItem> pathItems = this.UnregisterProject(optionsCache);

            PdfPathVisualObject pathVisObj = new PdfPathVisualObject(this.contentStreamContainer);

            pathVisObj.PathItems = new PdfPathItemCollection(pathItems);

            pathVisObj.FillMode = (previousSyncObject == PdfContentStreamOperatorType.FillEvenOddStroke || previousSyncObject == PdfContentStreamOperatorType.CloseFillEvenOddStroke) ? PdfFillMode.EvenOdd : PdfFillMode.NonZero;

            this.CheckStub(optionsCache, pathVisObj);

            if (optionsCache.FillColorSpace.Type == PdfColorSpaceType.Pattern)
            {
                pathVisObj.Brush = new PdfPatternBrush(optionsCache.FillColorSpace.UnregisterSelection(optionsCache.FillColor) as PdfPatternColor);
            }
            else
            {
                pathVisObj.Brush = new PdfBrush(optionsCache.FillColorSpace.UnregisterSelection(optionsCache.FillColor));
            }

            pathVisObj.CTM = new PdfMatrix(optionsCache.CTM);

            pathVisObj.GraphicsState = new PdfVisualObjectGraphicsState();
            pathVisObj.GraphicsState.ClippingPath = optionsCache.LoadReference;
            pathVisObj.GraphicsState.FillAlpha = optionsCache.FillAlpha;
            pathVisObj.GraphicsState.StrokeAlpha = optionsCache.StrokeAlpha;
            pathVisObj.GraphicsState.FillOverprint = optionsCache.FillOverprint;
            pathVisObj.GraphicsState.StrokeOverprint = optionsCache.StrokeOverprint;
            pathVisObj.GraphicsState.OverprintMode = optionsCache.OverprintMode;
            pathVisObj.GraphicsState.FindContext = optionsCache.UnregisterDeployment;

            pathVisObj.MarkedContentIdentifier = this.activeName;

            pathVisObj.OptionalContentGroup = this.ViewDockingPane;

            this.userDataID.Add(pathVisObj);

            this.captionList = new System.Collections.Generic.List<PdfPathItem>();
        }

        /// <summary>
        /// Clip: the object records the previous clip as its own ClippingPath and then becomes the
        /// state's clip, so nested clips form a chain. Because ctx is the stack top, the new clip
        /// lasts until Q pops that state. captionList is not reset here.
        /// </summary>
        private void SplitEmulator(PdfGraphicsState optionsCache, MivaFen.Graphics.Operators.PdfContentStreamOperatorType previousSyncObject)
        {
            System.Collections.Generic.List<PdfPathItem> pathItems = this.UnregisterProject(optionsCache);

            PdfPathVisualObject pathVisObj = new PdfPathVisualObject(this.contentStreamContainer);

            pathVisObj.PathItems = new PdfPathItemCollection(pathItems);

            pathVisObj.FillMode = previousSyncObject == PdfContentStreamOperatorType.SetClipEvenOdd ? PdfFillMode.EvenOdd : PdfFillMode.NonZero;
            pathVisObj.IsClippingPath = true;

            pathVisObj.CTM = new PdfMatrix(optionsCache.CTM);

            pathVisObj.GraphicsState = new PdfVisualObjectGraphicsState();
            pathVisObj.GraphicsState.ClippingPath = optionsCache.LoadReference;
            pathVisObj.GraphicsState.FillAlpha = optionsCache.FillAlpha;
            pathVisObj.GraphicsState.StrokeAlpha = optionsCache.StrokeAlpha;
            pathVisObj.GraphicsState.FillOverprint = optionsCache.FillOverprint;
            pathVisObj.GraphicsState.StrokeOverprint = optionsCache.StrokeOverprint;
            pathVisObj.GraphicsState.OverprintMode = optionsCache.OverprintMode;
            pathVisObj.GraphicsState.FindContext = optionsCache.UnregisterDeployment;

            pathVisObj.MarkedContentIdentifier = this.activeName;

            pathVisObj.OptionalContentGroup = this.ViewDockingPane;

            this.userDataID.Add(pathVisObj);

            optionsCache.LoadReference = pathVisObj;
        }

        /// <summary>
        /// n: an empty pending path emits nothing. If the last emitted object is a clip, as after W
        /// n, the pending items are dropped because the clip was built from them; otherwise an
        /// unpainted path object is emitted.
        /// </summary>
        private void DisconnectFunction(PdfGraphicsState optionsCache)
        {
            if (this.captionList.Count == 0)
            {
                return;
            }

            PdfPathVisualObject pathVisObj = null;

            if (this.userDataID.Count > 0)
            {
                pathVisObj = this.userDataID[this.userDataID.Count - 1] as PdfPathVisualObject;

                if (pathVisObj != null)
                {
                    if (pathVisObj.IsClippingPath)
                    {
                        this.captionList = new System.Collections.Generic.List<PdfPathItem>();
                        return;
                    }
                }
            }

            System.Collections.Generic.List<PdfPathItem> pathItems;

            pathItems = this.UnregisterProject(optionsCache);

            pathVisObj = new PdfPathVisualObject(this.contentStreamContainer);

            pathVisObj.PathItems = new PdfPathItemCollection(pathItems);

            pathVisObj.CTM = new PdfMatrix(optionsCache.CTM);

            pathVisObj.GraphicsState = new PdfVisualObjectGraphicsState();
            pathVisObj.GraphicsState.ClippingPath = optionsCache.LoadReference;
            pathVisObj.GraphicsState.FillAlpha = optionsCache.FillAlpha;
            pathVisObj.GraphicsState.StrokeAlpha = optionsCache.StrokeAlpha;
            pathVisObj.GraphicsState.FillOverprint = optionsCache.FillOverprint;
            pathVisObj.GraphicsState.StrokeOverprint = optionsCache.StrokeOverprint;
            pathVisObj.GraphicsState.OverprintMode = optionsCache.OverprintMode;
            pathVisObj.GraphicsState.FindContext = optionsCache.UnregisterDeployment;

            pathVisObj.MarkedContentIdentifier = this.activeName;

            pathVisObj.OptionalContentGroup = this.ViewDockingPane;

            this.userDataID.Add(pathVisObj);

            this.captionList = new System.Collections.Generic.List<PdfPathItem>();
        }
    }
}
