/*
 * Turns a PDF content stream into a flat list of visual objects: paths, images, shadings, text
 * runs and form wrappers. Each object carries the CTM, graphics-state values, marked-content
 * identifier and optional-content group in force when it was painted. HandleOperator is called
 * once per operator. Path operators only collect items in m_pathItems, and a later paint, clip or
 * end-path operator maps them through the current CTM and emits one PdfPathVisualObject.
 * Marked-content operators drive a nesting counter tied to the current MCID and a stack of
 * optional-content groups, which every emitted object reads. Text-showing operators go to a
 * PageHelper whose JoinPackage entries become text objects, and each Form XObject is parsed by a
 * nested instance whose objects are wrapped or copied into this list.
 */
namespace MivaFen.Xamarin.Android
{
    #region Using Directives
    using MivaFen.Content;
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Graphics;
    using MivaFen.Graphics.OptionalContent;
    using MivaFen.Graphics.Operators;
    using MivaFen.Imaging;
    using System.Collections.Generic;
    #endregion Using Directives

    /// <summary>
    /// Each instance keeps one path under construction and one growing output list, so a separate
    /// instance is created for each form; callers read the results through VisualObjects once
    /// parsing has returned.
    /// </summary>
    class NetworkType : PdfContentParser
    {
        /// <summary>
        /// Starts from a fresh PdfGraphicsState with no inherited optional-content group; passing
        /// -1 as the identifier means the content starts outside any marked-content sequence.
        /// </summary>
        internal NetworkType(PdfContentStreamContainer @container, int @markedContentIdentifier, byte[] @workBuffer)
            : this(new PdfGraphicsState(), @container, @markedContentIdentifier, null, @workBuffer) { }

        /// <summary>
        /// Used for nested form parsing: the caller supplies the form's graphics state plus the
        /// MCID and optional-content group in force at the Do operator, so objects inside the form
        /// inherit them.
        /// </summary>
        internal NetworkType(PdfGraphicsState @graphicsState, PdfContentStreamContainer @container, int @markedContentIdentifier, PdfOptionalContentBase @optionalContentGroup, byte[] @workBuffer)
            : base(@container, @graphicsState, @workBuffer)
        {
            this.m_visualObjects = new List<PdfVisualObject>();
            // The text helper gets the same container, state, identifier and buffer, and is
            // brought up to date later through QuoteEditor before each operator forwarded to it.
            this.m_textParser = new PageHelper(@container, @graphicsState, @markedContentIdentifier, @workBuffer);
            this.m_pathItems = new List<PdfPathItem>();
            this.m_markedContentIdentifier = @markedContentIdentifier;
            // An inherited identifier counts as one open level. Example: created with MCID 7 gives
            // nesting 1; a BDC and then a BMC raise it to 3; three EMCs bring it back to 0 and
            // reset m_markedContentIdentifier to -1.
            this.m_nesting = (@markedContentIdentifier != -1) ? 1 : 0;
            this.m_optionalContentStack = new Stack<PdfOptionalContentBase>();
            // The starting group is pushed even when null, so the stack holds one base entry and
            // OptionalContentGroup returns it until a BDC or BMC pushes another.
            this.m_optionalContentStack.Push(@optionalContentGroup);
        }

        #region Internal Properties

        /// <summary>
        /// Reports the group of the innermost open marked-content sequence; it returns null both
        /// when the stack is empty after more EMCs than opens and when the top entry itself is
        /// null.
        /// </summary>
        internal PdfOptionalContentBase OptionalContentGroup
        {
            get
            {
                PdfOptionalContentBase @result = null;
                if (this.m_optionalContentStack.Count > 0)
                {
                    @result = this.m_optionalContentStack.Peek();
                }
                return @result;
            }
        }

        /// <summary>
        /// Exposes the live list, not a copy; the form branch of HandleOperator reads a child
        /// parser's objects through it after ParseContent returns.
        /// </summary>
        internal List<PdfVisualObject> VisualObjects
        {
            get
            {
                return this.m_visualObjects;
            }
        }
        #endregion Internal Properties

        #region Public Methods

        /// <summary>
        /// Dispatches one operator. The state on top of the stack is modified in place, except that
        /// a Form uses the state returned by Create.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType @op, double[] @doubleOperands, List<PdfCosObject> @objectOperands, HashSet<PdfCosDictionary> @ancestors)
        {
            // Several branches read @page.ProcessXmlFile or its flags without a null check, so the
            // context is expected to be a DeviceSite; it is handed to the text helper on every
            // call so the helper always works with the current context.
            DeviceSite @page = this.context as DeviceSite;
            this.m_textParser.Context = @page;
            // The state is peeked, not popped: most branches change this top state in place, so
            // any change made between q and Q is lost when Q pops the copy.
            PdfGraphicsState @graphicsState = this.graphicsState.Peek();
            if (@op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
            {   //BDC
                // Only a /OC tag lets a name operand be resolved as an optional-content group; for
                // any other tag the inherited group is pushed again.
                bool processTextOperands = false;
                PdfOptionalContentBase @content = this.OptionalContentGroup;
                if (@objectOperands.Count > 0)
                {
                    PdfCosName @tag = @objectOperands[0] as PdfCosName;
                    processTextOperands = @tag != null && @tag.Value == "/OC";
                }

                if (@objectOperands.Count > 1)
                {
                    PdfCosDictionary @properties = @objectOperands[1] as PdfCosDictionary;
                    if (@properties != null)
                    {
                        // A result of -1 means no MCID. An identifier is adopted only when none is
                        // active, so an inner BDC never replaces the MCID of an outer sequence.
                        // Example: BDC with MCID 3 and then a nested BDC with MCID 8 leaves 3 in
                        // force.
                        int @markedContentIdentifier = @properties.EditDomain(PdfNames.MCID, -1);
                        if (@markedContentIdentifier != -1 && this.m_markedContentIdentifier == -1)
                        {
                            this.m_markedContentIdentifier = @markedContentIdentifier;
                        }
                    }

                    // A name operand is looked up as an optional-content group only when the tag
                    // is /OC. Otherwise the group inherited from the enclosing sequence is
                    // pushed.
                    PdfCosName nm = @objectOperands[1] as PdfCosName;
                    if (nm != null && processTextOperands)
                    {
                        string @cmd = nm.Value;
                        // CleanDrive is given the name value as it stands, and whatever it returns
                        // becomes the group pushed for this sequence in place of the inherited
                        // one.
                        @content = this.contentStreamContainer.CleanDrive(@cmd);
                    }

                }

                // The counter rises only when an MCID is active after the adoption above. A BDC
                // without an MCID outside any sequence therefore leaves nesting at 0, and its
                // matching EMC changes only the optional-content stack.
                if (this.m_markedContentIdentifier != -1)
                {
                    this.m_nesting += 1;
                }
                this.m_optionalContentStack.Push(@content);
                // BDC is also forwarded to the text helper, after QuoteEditor hands it the current
                // state.
                this.m_textParser.QuoteEditor(@graphicsState);
                this.m_textParser.HandleOperator(@op, @doubleOperands, @objectOperands, @ancestors);
            }
            else if (@op == PdfContentStreamOperatorType.BeginMarkedContent)
            {   //BMC
                // A BMC carries no MCID, but inside an active sequence it must still count a
                // level, so that its own EMC does not end the outer sequence early.
                if (this.m_nesting > 0)
                {
                    this.m_nesting += 1;
                }
                // Pushing the current group again keeps the optional-content stack matched with
                // EMC, so the pop for this BMC leaves the enclosing group in force.
                this.m_optionalContentStack.Push(this.OptionalContentGroup);
            }
            else if (@op == PdfContentStreamOperatorType.EndMarkedContent)
            {   //EMC
                if (this.m_nesting > 0)
                {
                    this.m_nesting -= 1;
                }
                // Reaching zero ends the outermost sequence; clearing the identifier lets the next
                // BDC that has an MCID adopt its own.
                if (this.m_nesting == 0)
                {
                    this.m_markedContentIdentifier = -1;
                }
                // The count check lets an unmatched EMC pass without an exception; the popped
                // value is not used.
                if (this.m_optionalContentStack.Count > 0)
                {
                    PdfOptionalContentBase popped = this.m_optionalContentStack.Pop();
                }
            }
            else if (@op == PdfContentStreamOperatorType.SaveGraphicsState)
            {   //q
                // The copy is built from the current top, so content after q starts with identical
                // settings and later in-place edits touch only the copy.
                PdfGraphicsState newState = new PdfGraphicsState();
                newState.UpdateFromGraphicsState(@graphicsState);
                this.graphicsState.Push(newState);
            }
            else if (@op == PdfContentStreamOperatorType.RestoreGraphicsState)
            {   //Q
                // The bottom state is never popped, so an extra Q leaves the base state on top
                // rather than emptying the stack that every call peeks.
                if (this.graphicsState.Count > 1)
                {
                    PdfGraphicsState restoredState = this.graphicsState.Pop();
                }
            }
            else if (@op == PdfContentStreamOperatorType.SetGraphicsState)
            {   //gs
                // extended graphics state
                PdfCosName @conGS = @objectOperands.Count > 0 ? @objectOperands[0] as PdfCosName : null;
                // A gs without a name operand is ignored.
                if (@conGS == null)
                {
                    return;
                }
                // The resource name is stored on the state before the lookup, and every visual
                // object emitted later copies it into GraphicsState.ToggleView.
                @graphicsState.ProcessForm = @conGS.Value;
                // The name is looked up in the ExtGState category through the current resource
                // holder; if the result is not a dictionary, nothing else changes.
                PdfCosDictionary @graphicsParams = PdfContentStreamContainer.QuoteTextFile(@page.ProcessXmlFile, PdfNames.ExtGState, @conGS) as PdfCosDictionary;
                if (@graphicsParams != null)
                {
                    // Each getter receives the current value as its default, so keys missing from
                    // the dictionary keep what the state already had. LC and LJ are read as
                    // numbers and truncated to int before the enum cast.
                    @graphicsState.LineWidth = @graphicsParams.GetKeyValueAsNumber(PdfNames.LW, @graphicsState.LineWidth);
                    @graphicsState.LineCap = (PdfLineCap)(int)@graphicsParams.GetKeyValueAsNumber(PdfNames.LC, (int)@graphicsState.LineCap);
                    @graphicsState.LineJoin = (PdfLineJoin)(int)@graphicsParams.GetKeyValueAsNumber(PdfNames.LJ, (int)@graphicsState.LineJoin);
                    @graphicsState.MiterLimit = @graphicsParams.GetKeyValueAsNumber(PdfNames.ML, @graphicsState.MiterLimit);
                    @graphicsState.FillAlpha = @graphicsParams.GetKeyValueAsNumber(PdfNames.ca, @graphicsState.FillAlpha);
                    @graphicsState.StrokeAlpha = @graphicsParams.GetKeyValueAsNumber(PdfNames.CA, @graphicsState.StrokeAlpha);
                    @graphicsState.FillOverprint = @graphicsParams.GetKeyValueAsBool(PdfNames.op, @graphicsState.FillOverprint);
                    @graphicsState.StrokeOverprint = @graphicsParams.GetKeyValueAsBool(PdfNames.OP, @graphicsState.StrokeOverprint);
                    @graphicsState.OverprintMode = @graphicsParams.EditDomain(PdfNames.OPM, @graphicsState.OverprintMode);

                    try
                    {
                        // The leading character of the name is dropped before a case-insensitive
                        // enum parse, so "/Multiply" becomes "Multiply". A name the enum does not
                        // know throws, and the empty catch leaves the previous blend mode in
                        // place.
                        string bmode = @graphicsParams.GetKeyValueAsString(PdfNames.BM, "/Normal");
                        @graphicsState.BlendMode = (PdfBlendMode)System.Enum.Parse(typeof(PdfBlendMode), bmode.Substring(1), true);
                    }
                    catch
                    {
                    }
                }
            }
            else if (@op == PdfContentStreamOperatorType.ConcatenateMatrix)
            {   //cm
                HandleConcatenateMatrix(@graphicsState, @doubleOperands);
            }
            else if (@op == PdfContentStreamOperatorType.SetLineWidth)
            {   //w
                HandleSetLineWidth(@graphicsState, @doubleOperands);
            }
            else if (@op == PdfContentStreamOperatorType.SetLineCap)
            {   //J
                HandleSetLineCap(@graphicsState, @doubleOperands);
            }
            else if (@op == PdfContentStreamOperatorType.SetLineJoin)
            {   //j
                HandleSetLineJoin(@graphicsState, @doubleOperands);
            }
            else if (@op == PdfContentStreamOperatorType.SetLineDashPattern)
            {   //d
                HandleSetLineDashPattern(@graphicsState, @doubleOperands, @objectOperands);
            }
            else if (@op == PdfContentStreamOperatorType.MoveTo || @op == PdfContentStreamOperatorType.LineTo)
            {   //m,l
                // Coordinates come from doubleOperands at indices 1 and 2, as in every path branch
                // here; index 0 is not read. Points stay in user space until a paint or clip
                // applies the CTM.
                PdfPathItem @item = new PdfPathItem((@op == PdfContentStreamOperatorType.MoveTo) ? PdfPathItemType.MoveTo : PdfPathItemType.LineTo);
                @item.Points = new PdfPoint[] { new PdfPoint(@doubleOperands[1], @doubleOperands[2]) };
                this.m_pathItems.Add(@item);
            }
            else if (@op == PdfContentStreamOperatorType.CCurveTo)
            {   //c
                PdfPathItem @item = new PdfPathItem(PdfPathItemType.CCurveTo);
                // The c operator stores two control points and the end point, taken from operand
                // indices 1 to 6.
                @item.Points = new PdfPoint[] { new PdfPoint(@doubleOperands[1], @doubleOperands[2]), new PdfPoint(@doubleOperands[3], @doubleOperands[4]), new PdfPoint(@doubleOperands[5], @doubleOperands[6]) };
                this.m_pathItems.Add(@item);
            }
            else if (@op == PdfContentStreamOperatorType.VCurveTo || @op == PdfContentStreamOperatorType.YCurveTo)
            {  //v,y
                // v and y carry only two points, and the item type records which form was used.
                PdfPathItem @item = new PdfPathItem((@op == PdfContentStreamOperatorType.VCurveTo) ? PdfPathItemType.VCurveTo : PdfPathItemType.YCurveTo);
                @item.Points = new PdfPoint[] { new PdfPoint(@doubleOperands[1], @doubleOperands[2]), new PdfPoint(@doubleOperands[3], @doubleOperands[4]) };
                this.m_pathItems.Add(@item);
            }
            else if (@op == PdfContentStreamOperatorType.Rectangle)
            {   //re
                PdfPathItem @item = new PdfPathItem(PdfPathItemType.Rectangle);
                // The rectangle is stored as two opposite corners, not as origin and size.
                // Example: re 10 20 30 40 stores (10,20) and (40,60).
                @item.Points = new PdfPoint[] { new PdfPoint(@doubleOperands[1], @doubleOperands[2]), new PdfPoint(@doubleOperands[1] + @doubleOperands[3], @doubleOperands[2] + @doubleOperands[4]) };
                this.m_pathItems.Add(@item);
            }
            else if (@op == PdfContentStreamOperatorType.CloseSubpath)
            {   //h
                PdfPathItem @item = new PdfPathItem(PdfPathItemType.CloseSubpath);
                this.m_pathItems.Add(@item);
            }
            else if (@op == PdfContentStreamOperatorType.Stroke)
            {   //S
                StrokePath(@graphicsState);
            }
            else if (@op == PdfContentStreamOperatorType.CloseStroke)
            {   //s
                // s is h followed by S: a CloseSubpath item is appended first so the stroked
                // outline is closed.
                PdfPathItem @item = new PdfPathItem(PdfPathItemType.CloseSubpath);
                this.m_pathItems.Add(@item);
                StrokePath(@graphicsState);
            }
            else if (@op == PdfContentStreamOperatorType.FillNonZero || @op == PdfContentStreamOperatorType.FillNonZero2 || @op == PdfContentStreamOperatorType.FillOddEven)
            {   //f,F,f*
                // All three fill forms share FillPath, which chooses even-odd only for f*.
                FillPath(@graphicsState, @op);
            }
            else if (@op == PdfContentStreamOperatorType.FillNonZeroStroke || @op == PdfContentStreamOperatorType.FillEvenOddStroke)
            {   //B,B*
                FillStrokePath(@graphicsState, @op);
            }
            else if (@op == PdfContentStreamOperatorType.CloseFillNonZeroStroke || @op == PdfContentStreamOperatorType.CloseFillEvenOddStroke)
            {   //b,b*
                // b and b* close the subpath first, as s does for stroking.
                PdfPathItem @item = new PdfPathItem(PdfPathItemType.CloseSubpath);
                this.m_pathItems.Add(@item);
                FillStrokePath(@graphicsState, @op);
            }
            else if (@op == PdfContentStreamOperatorType.EndPath)
            {   //n
                // For n, a path that only served a preceding W or W* is dropped without producing
                // a second object.
                DiscardPath(@graphicsState);
            }
            else if (@op == PdfContentStreamOperatorType.SetClipNonZero || @op == PdfContentStreamOperatorType.SetClipEvenOdd)
            {   //W,W*
                // The clip becomes an object and the state's clip, but m_pathItems stays pending
                // for the following paint or n.
                ClipPath(@graphicsState, @op);
            }
            else if (@op == PdfContentStreamOperatorType.DisplayXObject)
            {   //Do
                // A Do without a name operand does nothing.
                PdfCosName @name = @objectOperands.Count > 0 ? @objectOperands[0] as PdfCosName : null;
                if (@name == null)
                {
                    return;
                }

                // The name is resolved in the XObject category against the current resource
                // holder; a result that is not a stream is skipped.
                PdfCosStream @cosXObject = PdfContentStreamContainer.QuoteTextFile(@page.ProcessXmlFile, PdfNames.XObject, @name) as PdfCosStream;
                if (@cosXObject != null)
                {
                    // The subtype is compared against Image and Form only; any other value
                    // produces no object.
                    string @subtype = @cosXObject.CleanAssembly(PdfNames.Subtype, "");
                    if (@subtype == "Image")
                    {
                        // Pixel data is decoded only when the page's OpenContext flag is set;
                        // otherwise an empty PdfVisualImage carries just the metadata set below.
                        PdfVisualImage @image = @page.OpenContext ? PdfImageDecoder.Decode(@cosXObject, false, true, false, null) : new PdfVisualImage();
                        @image.CosStream = @cosXObject;
                        @image.ImageID = @name.Value;
                        // Image space is the unit square, so mapping its four corners through the
                        // CTM gives the image's placement. Example: CTM [200 0 0 100 50 60] yields
                        // (50,60), (250,60), (250,160) and (50,160).
                        PdfPoint[] @corners = new PdfPoint[] { new PdfPoint(0, 0), new PdfPoint(1, 0), new PdfPoint(1, 1), new PdfPoint(0, 1) };
                        @graphicsState.CTM.TransformPoints(@corners);
                        @image.ImageCorners = @corners;
                        @image.Width = @cosXObject.EditDomain(PdfNames.Width, 0);
                        @image.Height = @cosXObject.EditDomain(PdfNames.Height, 0);
                        // DPI is pixels per 72 units of displayed size. For example, 600 pixels
                        // shown at a DisplayWidth of 300 gives DpiX 144. A zero DisplayWidth skips
                        // the division and leaves DpiX unset.
                        if (@image.DisplayWidth != 0)
                        {
                            @image.DpiX = @image.Width * 72 / @image.DisplayWidth;
                        }

                        if (@image.DisplayHeight != 0)
                        {
                            @image.DpiY = @image.Height * 72 / @image.DisplayHeight;
                        }

                        @image.BitsPerComponent = @cosXObject.EditDomain(PdfNames.BitsPerComponent, 0);
                        if (@cosXObject[PdfNames.ColorSpace] != null)
                        {
                            // A color space is built only when the key exists; otherwise the image
                            // keeps its default.
                            @image.ColorSpace = PdfColorSpace.CreateFromCosColorSpace(@cosXObject[PdfNames.ColorSpace]);
                        }

                        PdfVisualObject @visualObject = new PdfImageVisualObject(@image, this.contentStreamContainer);
                        @visualObject.CTM = new PdfMatrix(@graphicsState.CTM);
                        @visualObject.GraphicsState = new PdfVisualObjectGraphicsState();
                        // ClippingPath receives the clip object most recently set on this state by
                        // ClipPath, or whatever the state started with.
                        @visualObject.GraphicsState.ClippingPath = @graphicsState.SplitComponent;
                        @visualObject.GraphicsState.FillAlpha = @graphicsState.FillAlpha;
                        @visualObject.GraphicsState.StrokeAlpha = @graphicsState.StrokeAlpha;
                        @visualObject.GraphicsState.FillOverprint = @graphicsState.FillOverprint;
                        @visualObject.GraphicsState.StrokeOverprint = @graphicsState.StrokeOverprint;
                        @visualObject.GraphicsState.OverprintMode = @graphicsState.OverprintMode;
                        @visualObject.GraphicsState.ToggleView = @graphicsState.ProcessForm;
                        // The MCID and optional-content group are those in force at the Do, so
                        // marked-content grouping applies to the image as a whole.
                        @visualObject.MarkedContentIdentifier = this.m_markedContentIdentifier;
                        @visualObject.OptionalContentGroup = this.OptionalContentGroup;
                        this.m_visualObjects.Add(@visualObject);
                    }
                    else if (@subtype == "Form")
                    {
                        // @ancestors holds the forms being parsed on the current call chain. A
                        // form that draws itself, directly or through other forms, is skipped here
                        // instead of recursing without end.
                        if (@ancestors.Contains(@cosXObject))
                        {
                            return;
                        }

                        // The form is added before the nested parse and removed after it, so the
                        // same form can still be drawn several times in a row, just not inside
                        // itself.
                        bool anres = @ancestors.Add(@cosXObject);

                        // XForm resources
                        PdfCosArray @matrix = @cosXObject[PdfNames.Matrix] as PdfCosArray;
                        // From here on @graphicsState is the state returned by Create, with the
                        // form Matrix concatenated onto its CTM; the caller's stack entry is not
                        // reassigned.
                        @graphicsState = PdfGraphicsState.Create(@graphicsState); // savegraphics state
                        if (@matrix != null)
                        {
                            // The form matrix is combined into the CTM before the child parser is
                            // created, so the child starts from the combined matrix.
                            PdfMatrix @formMatrix = new PdfMatrix(@matrix.SplitComponent());
                            @graphicsState.CTM.Multiply(@formMatrix);
                        }

                        // The child inherits the current MCID and optional-content group and
                        // shares the work buffer.
                        NetworkType @formParser = new NetworkType(@graphicsState, new PdfFormXObject(@cosXObject), this.m_markedContentIdentifier, this.OptionalContentGroup, this.workBuffer);
                        // During the nested parse the form becomes @page.ProcessXmlFile, with
                        // Parent pointing at the previous holder. Both are restored right after
                        // ParseContent, so later lookups on this page go through the previous
                        // holder again.
                        @cosXObject[PdfNames.Parent] = @page.ProcessXmlFile;
                        PdfCosDictionary @previousStream = @page.ProcessXmlFile;
                        @page.ProcessXmlFile = @cosXObject;
                        @formParser.Context = @page;
                        // The same @ancestors set is passed down, so the cycle check holds across
                        // every level of nesting.
                        @formParser.ParseContent(@cosXObject.DecodedStream, true, true, @ancestors);
                        @cosXObject[PdfNames.Parent] = null;
                        @page.ProcessXmlFile = @previousStream;

                        bool anrez = @ancestors.Remove(@cosXObject);

                        // With ListPartition set, the form's objects are kept together under one
                        // wrapper; otherwise they are appended to this list in order, as if drawn
                        // directly.
                        if (@page.ListPartition)
                        {
                            PdfPoint[] @corners = null;
                            double @xMin = 0;
                            double @yMin = 0;
                            double @xMax = 0;
                            double @yMax = 0;

                            // form bbox
                            PdfCosArray @bbox = @cosXObject[PdfNames.BBox] as PdfCosArray;
                            // BBox corners may come in any order, so min and max normalize them.
                            // Example: [100 50 0 0] gives xMin 0, yMin 0, xMax 100 and yMax 50, so
                            // Width is 100 and Height is 50. Without a BBox the corners stay null
                            // and both sizes are 0.
                            if (@bbox != null)
                            {
                                double[] @bboxElems = @bbox.SplitComponent();
                                @xMin = System.Math.Min(@bboxElems[0], @bboxElems[2]);
                                @yMin = System.Math.Min(@bboxElems[1], @bboxElems[3]);
                                @xMax = System.Math.Max(@bboxElems[0], @bboxElems[2]);
                                @yMax = System.Math.Max(@bboxElems[1], @bboxElems[3]);
                                @corners = new PdfPoint[] { new PdfPoint(@xMin, @yMin), new PdfPoint(@xMax, @yMin), new PdfPoint(@xMax, @yMax), new PdfPoint(@xMin, @yMax) };
                                // Only the corners go through the CTM; Width and Height below stay
                                // in the form's own units.
                                @graphicsState.CTM.TransformPoints(@corners);
                            }

                            List<PdfVisualObject> 
                                subElems = new List<PdfVisualObject>();
                            // The child's objects are copied into a new list, which becomes the
                            // wrapper's collection.
                            for (int j = 0; j < @formParser.VisualObjects.Count; j++)
                            {
                                subElems.Add(@formParser.VisualObjects[j]);
                            }

                            PdfFormXObjectVisualObject @form = new PdfFormXObjectVisualObject(this.contentStreamContainer);
                            @form.FormXObjectID = @name.Value;
                            @form.VisualObjects = new PdfVisualObjectCollection(subElems);
                            @form.CTM = new PdfMatrix(@graphicsState.CTM);
                            @form.GraphicsState = new PdfVisualObjectGraphicsState();
                            @form.GraphicsState.FillAlpha = @graphicsState.FillAlpha;
                            @form.GraphicsState.StrokeAlpha = @graphicsState.StrokeAlpha;
                            @form.GraphicsState.ClippingPath = @graphicsState.SplitComponent;
                            @form.GraphicsState.FillOverprint = @graphicsState.FillOverprint;
                            @form.GraphicsState.StrokeOverprint = @graphicsState.StrokeOverprint;
                            @form.GraphicsState.OverprintMode = @graphicsState.OverprintMode;
                            @form.GraphicsState.ToggleView = @graphicsState.ProcessForm;
                            @form.FormXObjectCorners = @corners;
                            @form.Width = @xMax - @xMin;
                            @form.Height = @yMax - @yMin;

                            PdfCosDictionary @cosGroup = @cosXObject[PdfNames.Group] as PdfCosDictionary;
                            if (@cosGroup != null)
                            {
                                // A Group dictionary is resolved only when present; otherwise
                                // TransparencyGroup stays unset.
                                @form.TransparencyGroup = PdfGroupXObject.ResolvePage(@cosGroup);
                            }

                            @form.MarkedContentIdentifier = this.m_markedContentIdentifier;
                            @form.OptionalContentGroup = this.OptionalContentGroup;
                            this.m_visualObjects.Add(@form);
                        }
                        else
                        {
                            // Flattening appends the child's objects in drawing order, each
                            // already carrying the state, MCID and group captured inside the form.
                            for (int j = 0; j < @formParser.VisualObjects.Count; j++)
                            {
                                this.m_visualObjects.Add(@formParser.VisualObjects[j]);
                            }
                        }
                    }
                }
            }
            else if (@op == PdfContentStreamOperatorType.BeginImage)
            {   //image
                // The inline image dictionary is obtained from urlEnabled using the shared work
                // buffer; the image data itself is handled by HandleInlineImage below.
                PdfCosDictionary @imageDictionary = this.urlEnabled.ToggleView(this.workBuffer, 0L, 0);

                PdfVisualImage @image = new PdfVisualImage();
                // A null ImageID distinguishes an inline image from an XObject image, which
                // receives its resource name.
                @image.ImageID = null;
                PdfPoint[] corners = new PdfPoint[] { new PdfPoint(0, 0), new PdfPoint(1, 0), new PdfPoint(1, 1), new PdfPoint(0, 1) };
                @graphicsState.CTM.TransformPoints(corners);
                @image.ImageCorners = corners;
                // Inline images may use the abbreviated or the full key; the full key is tried
                // only when the short one yields 0.
                @image.Width = @imageDictionary.EditDomain("W", 0);
                if (@image.Width == 0)
                {
                    @image.Width = @imageDictionary.EditDomain("Width", 0);
                }

                @image.Height = @imageDictionary.EditDomain("H", 0);
                if (@image.Height == 0)
                {
                    @image.Height = @imageDictionary.EditDomain("Height", 0);
                }

                if (@image.DisplayWidth != 0)
                {
                    @image.DpiX = @image.Width * 72 / @image.DisplayWidth;
                }

                if (@image.DisplayHeight != 0)
                {
                    @image.DpiY = @image.Height * 72 / @image.DisplayHeight;
                }

                // HandleInlineImage receives a container built from the current resource holder
                // together with the page's OpenContext flag. A null result leaves the stream,
                // color space and bit depth unset while the image is still emitted.
                PdfVisualImage @inlineImage = HandleInlineImage(new PdfContentStreamContainer(@page.ProcessXmlFile as PdfCosDictionaryContainer), @imageDictionary, @page.OpenContext, null);
                if (@inlineImage != null)
                {
                    @image.ImageStream = @inlineImage.ImageStream;
                    @image.ColorSpace = @inlineImage.ColorSpace;
                    @image.BitsPerComponent = @inlineImage.BitsPerComponent;
                }

                PdfVisualObject @visualObject = new PdfImageVisualObject(@image, this.contentStreamContainer);
                @visualObject.CTM = new PdfMatrix(@graphicsState.CTM);
                @visualObject.GraphicsState = new PdfVisualObjectGraphicsState();
                @visualObject.GraphicsState.ClippingPath = @graphicsState.SplitComponent;
                @visualObject.GraphicsState.FillAlpha = @graphicsState.FillAlpha;
                @visualObject.GraphicsState.StrokeAlpha = @graphicsState.StrokeAlpha;
                @visualObject.GraphicsState.FillOverprint = @graphicsState.FillOverprint;
                @visualObject.GraphicsState.StrokeOverprint = @graphicsState.StrokeOverprint;
                @visualObject.GraphicsState.OverprintMode = @graphicsState.OverprintMode;
                @visualObject.GraphicsState.ToggleView = @graphicsState.ProcessForm;
                @visualObject.MarkedContentIdentifier = this.m_markedContentIdentifier;
                @visualObject.OptionalContentGroup = this.OptionalContentGroup;
                this.m_visualObjects.Add(@visualObject);
            }
            else if (@op == PdfContentStreamOperatorType.SetStrokeColorSpace)
            {   //CS
                if (@objectOperands.Count > 0)
                {
                    HandleSetStrokeColorSpace(@graphicsState, @page.ProcessXmlFile, @objectOperands[0] as PdfCosName);
                }
            }
            else if (@op == PdfContentStreamOperatorType.SetFillColorSpace)
            {   //cs
                if (@objectOperands.Count > 0)
                {
                    HandleSetFillColorSpace(@graphicsState, @page.ProcessXmlFile, @objectOperands[0] as PdfCosName);
                }
            }
            else if (@op == PdfContentStreamOperatorType.SetStrokeColor)
            {   //SC
                HandleSetStrokeColor(@graphicsState, @doubleOperands);
            }
            else if (@op == PdfContentStreamOperatorType.SetStrokeColorN)
            {   //SCN
                // Components are set first in every case; a name operand only matters when the
                // stroke space is already a Pattern space.
                HandleSetStrokeColor(@graphicsState, @doubleOperands);
                if (@objectOperands.Count > 0)
                {
                    if (@graphicsState.StrokeColorSpace.Type == PdfColorSpaceType.Pattern && @objectOperands[0] is PdfCosName)
                    {
                        PdfPattern @pattern = null;
                        PdfCosName @patternName = @objectOperands[0] as PdfCosName;

                        // The name is looked up in the Pattern category. If that fails, the
                        // pattern stays null, but the state still receives a new
                        // PdfPatternColorSpace and the name.
                        PdfCosDictionary @patternDict = PdfContentStreamContainer.QuoteTextFile(@page.ProcessXmlFile, PdfNames.Pattern, @patternName) as PdfCosDictionary;
                        if (@patternDict != null)
                        {
                            @pattern = PdfPattern.ViewConnection(@patternDict);
                        }

                        // The name is kept both on the state and, through SelectNode, on the new
                        // color space.
                        @graphicsState.StrokePatternColorID = @patternName.Value;
                        @graphicsState.StrokeColorSpace = new PdfPatternColorSpace(@pattern);
                        @graphicsState.StrokeColorSpace.SelectNode = @patternName.Value;
                    }
                }
            }
            else if (@op == PdfContentStreamOperatorType.SetFillColor)
            {   //sc
                HandleSetFillColor(@graphicsState, @doubleOperands);
            }
            else if (@op == PdfContentStreamOperatorType.SetFillColorN)
            {   //scn
                // Same sequence as SCN, applied to the fill side.
                HandleSetFillColor(@graphicsState, @doubleOperands);
                if (@objectOperands.Count > 0)
                {
                    if (@graphicsState.FillColorSpace.Type == PdfColorSpaceType.Pattern && @objectOperands[0] is PdfCosName)
                    {
                        PdfPattern @pattern = null;
                        PdfCosName @patternName = @objectOperands[0] as PdfCosName;

                        PdfCosDictionary @patternDict = PdfContentStreamContainer.QuoteTextFile(@page.ProcessXmlFile, PdfNames.Pattern, @patternName) as PdfCosDictionary;
                        if (@patternDict != null)
                        {
                            @pattern = PdfPattern.ViewConnection(@patternDict);
                        }

                        @graphicsState.FillPatternColorID = @patternName.Value;
                        @graphicsState.FillColorSpace = new PdfPatternColorSpace(@pattern);
                        @graphicsState.FillColorSpace.SelectNode = @patternName.Value;
                    }
                }
            }
            else if (@op == PdfContentStreamOperatorType.SetRgbStroke)
            {   //RG
                HandleSetRgbStroke(@graphicsState, @doubleOperands);
            }
            else if (@op == PdfContentStreamOperatorType.SetRgbFill)
            {   //rg
                HandleSetRgbFill(@graphicsState, @doubleOperands);
            }
            else if (@op == PdfContentStreamOperatorType.SetCmykStroke)
            {   //K
                HandleSetCmykStroke(@graphicsState, @doubleOperands);
            }
            else if (@op == PdfContentStreamOperatorType.SetCmykFill)
            {   //k
                HandleSetCmykFill(@graphicsState, @doubleOperands);
            }
            else if (@op == PdfContentStreamOperatorType.SetGrayStroke)
            {   //G
                HandleSetGrayStroke(@graphicsState, @doubleOperands);
            }
            else if (@op == PdfContentStreamOperatorType.SetGrayFill)
            {   //g
                HandleSetGrayFill(@graphicsState, @doubleOperands);
            }
            else if (@op == PdfContentStreamOperatorType.SetShading)
            {   //sh
                // A shading produces its own object from the named resource; pending path items
                // are left untouched.
                if (@objectOperands.Count > 0)
                {
                    PdfCosName @shadingName = @objectOperands[0] as PdfCosName;
                    PdfCosDictionaryContainer shadingDictContainer =
                        PdfContentStreamContainer.QuoteTextFile(@page.ProcessXmlFile, PdfNames.Shading, @shadingName) as PdfCosDictionaryContainer;
                    if (shadingDictContainer != null)
                    {
                        // Only resources that resolve to a dictionary container produce an object;
                        // other results are skipped.
                        PdfShading shading = PdfShading.ToggleView(shadingDictContainer);
                        PdfShadingVisualObject visualObject = new PdfShadingVisualObject(this.contentStreamContainer);
                        visualObject.Shading = shading;
                        visualObject.ShadingID = @shadingName.Value;
                        visualObject.CTM = new PdfMatrix(@graphicsState.CTM);
                        visualObject.GraphicsState = new PdfVisualObjectGraphicsState();
                        visualObject.GraphicsState.ClippingPath = @graphicsState.SplitComponent;
                        visualObject.GraphicsState.FillAlpha = @graphicsState.FillAlpha;
                        visualObject.GraphicsState.StrokeAlpha = @graphicsState.StrokeAlpha;
                        visualObject.GraphicsState.FillOverprint = @graphicsState.FillOverprint;
                        visualObject.GraphicsState.StrokeOverprint = @graphicsState.StrokeOverprint;
                        visualObject.GraphicsState.OverprintMode = @graphicsState.OverprintMode;
                        visualObject.GraphicsState.ToggleView = @graphicsState.ProcessForm;
                        visualObject.MarkedContentIdentifier = this.m_markedContentIdentifier;
                        visualObject.OptionalContentGroup = this.OptionalContentGroup;
                        this.m_visualObjects.Add(visualObject);
                    }
                }
            }
            else if (@op == PdfContentStreamOperatorType.BeginText) // bt
            {
                // These text-state operators change the shared state through base-class handlers;
                // the text helper sees the new values when QuoteEditor next passes it the state.
                HandleBeginText(@graphicsState);
            }
            else if (@op == PdfContentStreamOperatorType.SetTextMatrix) // tm
            {
                HandleSetTextMatrix(@graphicsState, @doubleOperands);
            }
            else if (@op == PdfContentStreamOperatorType.MoveTextPosition) // td
            {
                HandleMoveTextPosition(@graphicsState, @doubleOperands);
            }
            else if (@op == PdfContentStreamOperatorType.MoveTextPositionSetLeading) // TD
            {
                HandleMoveTextPositionSetLeading(@graphicsState, @doubleOperands);
            }
            else if (@op == PdfContentStreamOperatorType.MoveStartNextTextLine)  // T*
            {
                HandleMoveStartNextTextLine(@graphicsState);
            }
            else if (@op == PdfContentStreamOperatorType.SetCharacterSpacing) // Tc
            {
                HandleSetCharacterSpacing(@graphicsState, @doubleOperands);
            }
            else if (@op == PdfContentStreamOperatorType.SetWordSpacing) // Tw
            {
                HandleSetWordSpacing(@graphicsState, @doubleOperands);
            }
            else if (@op == PdfContentStreamOperatorType.SetTextHorizontalScaling) // Tz
            {
                HandleSetTextHorizontalScaling(@graphicsState, @doubleOperands);
            }
            else if (@op == PdfContentStreamOperatorType.SetTextLeading) // TL
            {
                HandleSetTextLeading(@graphicsState, @doubleOperands);
            }
            else if (@op == PdfContentStreamOperatorType.SetTextRendering) // Tr
            {
                HandleSetTextRendering(@graphicsState, @doubleOperands);
            }
            else if (@op == PdfContentStreamOperatorType.SetTextRise) // Ts
            {
                HandleSetTextRise(@graphicsState, @doubleOperands);
            }
            else if (@op == PdfContentStreamOperatorType.SetTextFontAndSize) // Tf
            {
                // Font selection is handled by the text helper alone; QuoteEditor must run first
                // so that the helper works on the current top state.
                this.m_textParser.QuoteEditor(@graphicsState);
                this.m_textParser.HandleOperator(@op, @doubleOperands, @objectOperands, @ancestors);
            }
            else if (@op == PdfContentStreamOperatorType.ShowText ||
                        @op == PdfContentStreamOperatorType.ShowText2 ||
                        @op == PdfContentStreamOperatorType.ShowText3 ||
                        @op == PdfContentStreamOperatorType.ShowText4)
            {
                this.m_textParser.QuoteEditor(@graphicsState);
                this.m_textParser.HandleOperator(@op, @doubleOperands, @objectOperands, @ancestors);

                // Each entry the helper left in JoinPackage becomes one text object, holding a
                // snapshot of the text state, both matrices, the font dictionary and the
                // marked-content data at this operator.
                for (int j = 0; j < this.m_textParser.JoinPackage.Count; j++)
                {
                    PdfTextVisualObject visualObject = new PdfTextVisualObject(this.m_textParser.JoinPackage[j], this.contentStreamContainer);
                    visualObject.RenderingMode = @graphicsState.TextRenderingMode;

                    visualObject.CTM = new PdfMatrix(@graphicsState.CTM);
                    visualObject.TextMatrix = new PdfMatrix(@graphicsState.Tm);
                    visualObject.GraphicsState = new PdfVisualObjectGraphicsState();
                    visualObject.GraphicsState.ClippingPath = @graphicsState.SplitComponent;
                    visualObject.GraphicsState.FillAlpha = @graphicsState.FillAlpha;
                    visualObject.GraphicsState.StrokeAlpha = @graphicsState.StrokeAlpha;
                    visualObject.GraphicsState.FillOverprint = @graphicsState.FillOverprint;
                    visualObject.GraphicsState.StrokeOverprint = @graphicsState.StrokeOverprint;
                    visualObject.GraphicsState.OverprintMode = @graphicsState.OverprintMode;
                    visualObject.GraphicsState.ToggleView = @graphicsState.ProcessForm;
                    visualObject.CharacterSpacing = @graphicsState.CharacterSpacing;
                    visualObject.WordSpacing = @graphicsState.WordSpacing;
                    visualObject.HorizontalScaling = @graphicsState.HorizontalScaling;
                    visualObject.TextLeading = @graphicsState.TextLeading;
                    visualObject.TextRise = @graphicsState.TextRise;
                    visualObject.CleanPage = @graphicsState.FontDictionary;
                    visualObject.LoadPackage = @graphicsState.FontDictionaryID;
                    visualObject.MarkedContentIdentifier = this.m_markedContentIdentifier;
                    visualObject.OptionalContentGroup = this.OptionalContentGroup;
                    this.m_visualObjects.Add(visualObject);
                }
                // Clearing after the copy keeps the next show operator from emitting these entries
                // again.
                this.m_textParser.JoinPackage.Clear();
            }
        }
        #endregion Public Methods

        #region Protected Methods

        /// <summary>
        /// Builds the stroke side of a path object. A pattern stroke space yields a PdfPatternPen
        /// and any other space a plain PdfPen, both with the current line width, followed by cap,
        /// join, dash pattern and phase.
        /// </summary>
        private void CopyPen(PdfGraphicsState @graphicsState, PdfPathVisualObject @visualObject)
        {
            if (@graphicsState.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
            {
                // ToggleDisk is given the stroke color, and its result is cast to PdfPatternColor
                // only in this pattern branch.
                @visualObject.Pen = new PdfPatternPen(@graphicsState.StrokeColorSpace.ToggleDisk(@graphicsState.StrokeColor) as PdfPatternColor, @graphicsState.LineWidth);
            }
            else
            {
                @visualObject.Pen = new PdfPen(@graphicsState.StrokeColorSpace.ToggleDisk(@graphicsState.StrokeColor), @graphicsState.LineWidth);
            }

            @visualObject.Pen.LineCap = @graphicsState.LineCap;
            @visualObject.Pen.LineJoin = @graphicsState.LineJoin;
            @visualObject.Pen.DashPattern = @graphicsState.DashPattern;
            @visualObject.Pen.DashOffset = @graphicsState.DashPhase;
        }

        /// <summary>
        /// Produces copies of the pending items by applying the current CTM to every point at paint
        /// time, so a cm between building the path and painting it affects all points. Items
        /// without points, such as CloseSubpath, are copied unchanged; m_pathItems itself is not
        /// reset here.
        /// </summary>
        private List<PdfPathItem> CopyPoints(PdfGraphicsState @graphicsState)
        {
            List<PdfPathItem> @newPathItems = new List<PdfPathItem>();
            for (int j = 0; j < this.m_pathItems.Count; j++)
            {
                PdfPathItem @graphicsPathItem = new PdfPathItem(this.m_pathItems[j]);
                if (@graphicsPathItem.Points != null)
                {
                    for (int i = 0; i < @graphicsPathItem.Points.Length; i++)
                    {
                        @graphicsPathItem.Points[i] = @graphicsState.CTM.TransformPoint(@graphicsPathItem.Points[i]);
                    }
                }

                @newPathItems.Add(@graphicsPathItem);
            }
            return @newPathItems;
        }

        /// <summary>
        /// Handles S and s: emits a stroke-only object with a pen and no brush, then starts a new
        /// empty path list.
        /// </summary>
        private void StrokePath(PdfGraphicsState @graphicsState)
        {
            // create path visual object:
            List<PdfPathItem> pathItemList = CopyPoints(@graphicsState);

            PdfPathVisualObject pathVisualObject = new PdfPathVisualObject(this.contentStreamContainer);
            pathVisualObject.PathItems = new PdfPathItemCollection(pathItemList);
            CopyPen(@graphicsState, pathVisualObject);

            pathVisualObject.CTM = new PdfMatrix(@graphicsState.CTM);
            pathVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
            pathVisualObject.GraphicsState.ClippingPath = @graphicsState.SplitComponent;
            pathVisualObject.GraphicsState.FillAlpha = @graphicsState.FillAlpha;
            pathVisualObject.GraphicsState.StrokeAlpha = @graphicsState.StrokeAlpha;
            pathVisualObject.GraphicsState.FillOverprint = @graphicsState.FillOverprint;
            pathVisualObject.GraphicsState.StrokeOverprint = @graphicsState.StrokeOverprint;
            pathVisualObject.GraphicsState.OverprintMode = @graphicsState.OverprintMode;
            pathVisualObject.GraphicsState.ToggleView = @graphicsState.ProcessForm;
            pathVisualObject.MarkedContentIdentifier = this.m_markedContentIdentifier;
            pathVisualObject.OptionalContentGroup = this.OptionalContentGroup;
            this.m_visualObjects.Add(pathVisualObject);
            // Starting a new list ends the current path, so the next m begins a fresh one.
            this.m_pathItems = new List<PdfPathItem>();
        }

        /// <summary>
        /// Fill-only object: even-odd for f*, nonzero winding for f and F. The brush type follows
        /// the fill color space, as the pen does in CopyPen.
        /// </summary>
        private void FillPath(PdfGraphicsState @graphicsState, PdfContentStreamOperatorType @paintOperator)
        {
            List<PdfPathItem> pathItemList = CopyPoints(@graphicsState);
            PdfPathVisualObject pathVisualObject = new PdfPathVisualObject(this.contentStreamContainer);
            pathVisualObject.PathItems = new PdfPathItemCollection(pathItemList);
            pathVisualObject.FillMode = @paintOperator == PdfContentStreamOperatorType.FillOddEven ? PdfFillMode.Alternate : PdfFillMode.Winding;
            if (@graphicsState.FillColorSpace.Type == PdfColorSpaceType.Pattern)
            {
                pathVisualObject.Brush = new PdfPatternBrush(@graphicsState.FillColorSpace.ToggleDisk(@graphicsState.FillColor) as PdfPatternColor);
            }
            else
            {
                pathVisualObject.Brush = new PdfBrush(@graphicsState.FillColorSpace.ToggleDisk(@graphicsState.FillColor));
            }

            pathVisualObject.CTM = new PdfMatrix(@graphicsState.CTM);
            pathVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
            pathVisualObject.GraphicsState.ClippingPath = @graphicsState.SplitComponent;
            pathVisualObject.GraphicsState.FillAlpha = @graphicsState.FillAlpha;
            pathVisualObject.GraphicsState.StrokeAlpha = @graphicsState.StrokeAlpha;
            pathVisualObject.GraphicsState.FillOverprint = @graphicsState.FillOverprint;
            pathVisualObject.GraphicsState.StrokeOverprint = @graphicsState.StrokeOverprint;
            pathVisualObject.GraphicsState.OverprintMode = @graphicsState.OverprintMode;
            pathVisualObject.GraphicsState.ToggleView = @graphicsState.ProcessForm;
            pathVisualObject.MarkedContentIdentifier = this.m_markedContentIdentifier;
            pathVisualObject.OptionalContentGroup = this.OptionalContentGroup;
            this.m_visualObjects.Add(pathVisualObject);
            this.m_pathItems = new List<PdfPathItem>();
        }

        /// <summary>
        /// Handles B, B*, b and b*: one object with both pen and brush, using even-odd only for the
        /// starred forms.
        /// </summary>
        private void FillStrokePath(PdfGraphicsState @graphicsState, PdfContentStreamOperatorType @paintOperator)
        {
            List<PdfPathItem> pathItemList = CopyPoints(@graphicsState);
            PdfPathVisualObject pathVisualObject = new PdfPathVisualObject(this.contentStreamContainer);
            pathVisualObject.PathItems = new PdfPathItemCollection(pathItemList);
            pathVisualObject.FillMode = (@paintOperator == PdfContentStreamOperatorType.FillEvenOddStroke || @paintOperator == PdfContentStreamOperatorType.CloseFillEvenOddStroke) ? PdfFillMode.Alternate : PdfFillMode.Winding;
            CopyPen(@graphicsState, pathVisualObject);

            if (@graphicsState.FillColorSpace.Type == PdfColorSpaceType.Pattern)
            {
                pathVisualObject.Brush = new PdfPatternBrush(@graphicsState.FillColorSpace.ToggleDisk(@graphicsState.FillColor) as PdfPatternColor);
            }
            else
            {
                pathVisualObject.Brush = new PdfBrush(@graphicsState.FillColorSpace.ToggleDisk(@graphicsState.FillColor));
            }

            pathVisualObject.CTM = new PdfMatrix(@graphicsState.CTM);
            pathVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
            pathVisualObject.GraphicsState.ClippingPath = @graphicsState.SplitComponent;
            pathVisualObject.GraphicsState.FillAlpha = @graphicsState.FillAlpha;
            pathVisualObject.GraphicsState.StrokeAlpha = @graphicsState.StrokeAlpha;
            pathVisualObject.GraphicsState.FillOverprint = @graphicsState.FillOverprint;
            pathVisualObject.GraphicsState.StrokeOverprint = @graphicsState.StrokeOverprint;
            pathVisualObject.GraphicsState.OverprintMode = @graphicsState.OverprintMode;
            pathVisualObject.GraphicsState.ToggleView = @graphicsState.ProcessForm;
            pathVisualObject.MarkedContentIdentifier = this.m_markedContentIdentifier;
            pathVisualObject.OptionalContentGroup = this.OptionalContentGroup;
            this.m_visualObjects.Add(pathVisualObject);
            this.m_pathItems = new List<PdfPathItem>();
        }

        /// <summary>
        /// Handles W and W*: the clip is recorded as its own object with IsClippingPath set and
        /// becomes the state's SplitComponent, so objects emitted afterwards on this state
        /// reference it as their ClippingPath.
        /// </summary>
        private void ClipPath(PdfGraphicsState @graphicsState, PdfContentStreamOperatorType @clippingMode)
        {
            List<PdfPathItem> pathItemList = CopyPoints(@graphicsState);
            PdfPathVisualObject pathVisualObject = new PdfPathVisualObject(this.contentStreamContainer);
            pathVisualObject.PathItems = new PdfPathItemCollection(pathItemList);
            // The fill mode records the clipping rule: even-odd for W*, nonzero for W.
            pathVisualObject.FillMode = @clippingMode == PdfContentStreamOperatorType.SetClipEvenOdd ? PdfFillMode.Alternate : PdfFillMode.Winding;
            pathVisualObject.IsClippingPath = true;
            pathVisualObject.CTM = new PdfMatrix(@graphicsState.CTM);
            pathVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
            pathVisualObject.GraphicsState.ClippingPath = @graphicsState.SplitComponent;
            pathVisualObject.GraphicsState.FillAlpha = @graphicsState.FillAlpha;
            pathVisualObject.GraphicsState.StrokeAlpha = @graphicsState.StrokeAlpha;
            pathVisualObject.GraphicsState.FillOverprint = @graphicsState.FillOverprint;
            pathVisualObject.GraphicsState.StrokeOverprint = @graphicsState.StrokeOverprint;
            pathVisualObject.GraphicsState.OverprintMode = @graphicsState.OverprintMode;
            pathVisualObject.GraphicsState.ToggleView = @graphicsState.ProcessForm;
            pathVisualObject.MarkedContentIdentifier = this.m_markedContentIdentifier;
            pathVisualObject.OptionalContentGroup = this.OptionalContentGroup;
            this.m_visualObjects.Add(pathVisualObject);
            // m_pathItems is left as is, because the clip operator precedes the paint or n that
            // consumes the same path.
            @graphicsState.SplitComponent = pathVisualObject;
        }

        /// <summary>
        /// Handles n, the end of a path that was not painted.
        /// </summary>
        private void DiscardPath(PdfGraphicsState @graphicsState)
        {
            if (this.m_pathItems.Count == 0)
            {
                return;
            }

            PdfPathVisualObject pathVisualObject = null;
            // When the last emitted object is a clip, the pending items are the path that clip
            // already recorded, so they are dropped without another object. Example: "re W n"
            // yields one clip object, while "re n" after a painted object yields one path object.
            if (this.m_visualObjects.Count > 0)
            {
                pathVisualObject = m_visualObjects[m_visualObjects.Count - 1] as PdfPathVisualObject;
                if (pathVisualObject != null && pathVisualObject.IsClippingPath)
                {
                    this.m_pathItems = new List<PdfPathItem>();
                    return;
                }
            }

            // This object carries neither pen nor brush.
            List<PdfPathItem> pathItemList = CopyPoints(@graphicsState);
            pathVisualObject = new PdfPathVisualObject(this.contentStreamContainer);
            pathVisualObject.PathItems = new PdfPathItemCollection(pathItemList);

            pathVisualObject.CTM = new PdfMatrix(@graphicsState.CTM);
            pathVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
            pathVisualObject.GraphicsState.ClippingPath = @graphicsState.SplitComponent;
            pathVisualObject.GraphicsState.FillAlpha = @graphicsState.FillAlpha;
            pathVisualObject.GraphicsState.StrokeAlpha = @graphicsState.StrokeAlpha;
            pathVisualObject.GraphicsState.FillOverprint = @graphicsState.FillOverprint;
            pathVisualObject.GraphicsState.StrokeOverprint = @graphicsState.StrokeOverprint;
            pathVisualObject.GraphicsState.OverprintMode = @graphicsState.OverprintMode;
            pathVisualObject.GraphicsState.ToggleView = @graphicsState.ProcessForm;
            pathVisualObject.MarkedContentIdentifier = this.m_markedContentIdentifier;
            pathVisualObject.OptionalContentGroup = this.OptionalContentGroup;
            this.m_visualObjects.Add(pathVisualObject);
            this.m_pathItems = new List<PdfPathItem>();
        }
        #endregion Protected Methods

        #region Private Fields

        /// <summary>
        /// One entry per open marked-content sequence plus the inherited base entry; entries may be
        /// null.
        /// </summary>
        private Stack<PdfOptionalContentBase> m_optionalContentStack;
        /// <summary>
        /// Helper that text and BDC operators are forwarded to; its JoinPackage holds the text
        /// produced by the last show operator.
        /// </summary>
        private PageHelper m_textParser;
        /// <summary>
        /// User-space items of the path under construction; replaced with a new list after each
        /// paint and after n.
        /// </summary>
        private List<PdfPathItem> m_pathItems;
        /// <summary>
        /// Output in drawing order, shared with readers through VisualObjects.
        /// </summary>
        private List<PdfVisualObject> m_visualObjects;
        /// <summary>
        /// MCID of the outermost active marked-content sequence, or -1 when none is active.
        /// </summary>
        private int m_markedContentIdentifier;
        /// <summary>
        /// Open marked-content levels, counted while an MCID is active; when an EMC brings it to 0,
        /// the MCID is cleared.
        /// </summary>
        private int m_nesting;
        #endregion Private Fields
    }
}
