/*
 * Renders one PDF page into a render node by parsing its content streams and turning each parsed
 * operation into calls on a drawing target held in contentParser. BuildTextFile builds the
 * page-to-device matrix ctm from the crop box, or the media box, and the page rotation. AttachIcon
 * then creates the target, parses the page contents and draws the annotation appearances. Parsing
 * is done by IconSet objects. SaveSymbol wires their events to this class's handlers before each
 * parse and CloneAction unwires them after it, and the handlers combine the graphics state matrix
 * with ctm before forwarding. Form XObjects, tiling patterns and glyph streams are parsed
 * recursively through the same handlers, and openContentStreams keeps a stream from being entered
 * again while it is already being parsed.
 */
using System;
using System.Collections.Generic;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Forms;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Imaging;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Provides functionality for PDF content stream parsing.
    /// </summary>
    internal class ActionDictionary
    {
        /// <summary>
        /// Item type codes for GraphicPathItem, used when QuoteTextFile builds a closed rectangle:
        /// one move, three line segments and a close.
        /// </summary>
        private const int PathItemMoveTo = 0;
        private const int PathItemLineTo = 1;
        private const int PathItemCloseSubpath = 5;

        /// <summary>
        /// Page whose crop box, rotation, contents, resources and annotations drive the rendering.
        /// </summary>
        private PdfPage parentPage;
        /// <summary>
        /// Matrix from page space to device space, built in BuildTextFile. Every handler combines
        /// the graphics state CTM with it before forwarding. ChangeOutline replaces it with a glyph
        /// matrix while a glyph stream is parsed, so nested handler calls are placed inside that
        /// glyph.
        /// </summary>
        private MivaFen.Graphics.PdfMatrix ctm;
        /// <summary>
        /// Drawing target that all handlers forward to. AttachIcon creates it as a ComponentEditor
        /// when a tile renderer is given and as a plain DatabaseEventArgs otherwise. Its Reduce
        /// value is the result handed back to the caller.
        /// </summary>
        private DatabaseEventArgs contentParser;
        /// <summary>
        /// Page and form XObject parsers are added before their parse and removed after it, so the
        /// list holds the ones currently being parsed.
        /// </summary>
        private List<IconSet> ContainerList;
        /// <summary>
        /// Font substitution taken from the settings in AttachIcon and handed to the page parser
        /// and to every form XObject parser.
        /// </summary>
        private PdfFontSubstitution prevFontSubstitution;
        /// <summary>
        /// Checked before drawing, between content streams and between annotations. Once it is
        /// true, AttachIcon returns the target's current result without further work and
        /// BuildTextFile returns null.
        /// </summary>
        private bool hasDrawn;
        /// <summary>
        /// Streams being parsed at this moment. A form or pattern whose stream is already here is
        /// skipped, which stops a form that draws itself, directly or through a cycle, from
        /// recursing without end.
        /// </summary>
        private HashSet<PdfCosStream> openContentStreams;

        /// <summary>
        /// Initializes a new instance of the <see cref="ActionDictionary"/> class.
        /// </summary>
        /// <param name="parentPage">Parent page.</param>
        internal ActionDictionary(PdfPage parentPage)
        {
            this.parentPage = parentPage;

            this.ContainerList = new List<IconSet>();
            this.openContentStreams = new HashSet<PdfCosStream>();
            // Starts false, so the first BuildTextFile call renders.
            this.hasDrawn = false;
        }



        /// <summary>
        /// Builds the render node.
        /// </summary>
        /// <returns>The render node.</returns>
        /// <param name="tileRenderer">Tile renderer.</param>
        /// <param name="dotsPerPointX">Dots per point x.</param>
        /// <param name="dotsPerPointY">Dots per point y.</param>
        /// <param name="settings">Settings.</param>
        internal PdfRenderNode BuildTextFile(PdfTileRenderer tileRenderer, double dotsPerPointX, double dotsPerPointY, PdfRendererSettings settings)
        {


            // The crop box is preferred; a page without one falls back to its media box.
            PdfStandardRectangle cropRect = this.parentPage.CropBox;
            if (cropRect == null)
            {
                cropRect = this.parentPage.MediaBox;
            }


            // The rectangle is rebuilt from a BoundingBox of its corners, and this rebuilt
            // rectangle, not the page's own box object, feeds the matrix below.
            BoundingBox cropBox = new BoundingBox(cropRect.LLX, cropRect.LLY, cropRect.URX, cropRect.URY);
            cropRect = new PdfStandardRectangle(cropBox.X1, cropBox.Y1, cropBox.X2, cropBox.Y2);

            // Rebuilt from identity on every call, so repeated builds do not pile up transforms.
            this.ctm = new MivaFen.Graphics.PdfMatrix();

            // Both scales are 1, so ctm only moves, flips and rotates; dotsPerPointX and
            // dotsPerPointY do not enter it.
            double scaleX = 1, scaleY = 1;
                
            // Translating by the crop box's left and top edges and then flipping y puts the
            // top-left corner at the origin, with y growing downwards. For a crop box of
            // (0,0)-(612,792), with the translation applied first, the point (0,792) maps to (0,0)
            // and the point (0,0) maps to (0,792).
            this.ctm.Translate(-cropRect.LLX, -cropRect.URY);
            this.ctm.Multiply(MivaFen.Graphics.PdfMatrix.ScaledMatrix(scaleX, -scaleY),true);
            
            // The page Rotation is composed last, on top of the flip.
            this.ctm.Multiply(PdfMatrix.RotatedMatrix(this.parentPage.Rotation),true);

            PdfRenderNode renderNode = null;
           
            // Draws only while hasDrawn is false; otherwise null is returned.
            if (!hasDrawn)
            {

                renderNode = this.AttachIcon(tileRenderer, dotsPerPointX, dotsPerPointY, settings);
            }

            return renderNode;
        }


        /// <summary>
        /// Attachs the icon.
        /// </summary>
        /// <returns>The icon.</returns>
        /// <param name="tileRenderer">Tile renderer.</param>
        /// <param name="dotsPerPointX">Dots per point x.</param>
        /// <param name="dotsPerPointY">Dots per point y.</param>
        /// <param name="settings">Settings.</param>

        private PdfRenderNode AttachIcon(PdfTileRenderer tileRenderer, double dotsPerPointX, double dotsPerPointY, PdfRendererSettings settings)
        {

            // Kept in a field because the form XObject parsers created later in DetachBookmark
            // need the same value.
            this.prevFontSubstitution = settings.FontSubstitution;

            PdfStandardRectangle cropRect = this.parentPage.CropBox;
            if (cropRect == null)
            {
                cropRect = this.parentPage.MediaBox;
            }


            // A tile renderer selects ComponentEditor as the target and gives the page parser an
            // image decoder context. Without a tile renderer a plain DatabaseEventArgs is used and
            // the decoder context stays null.
            PdfImageDecoderContext decoderContext = null;
            if (tileRenderer != null)
            {
                decoderContext = new PdfImageDecoderContext();
                this.contentParser = new ComponentEditor(tileRenderer, settings);
            }
            else
            {
                this.contentParser = new DatabaseEventArgs();
            }

            PdfStream contentStream = null;
            // Contents may be an array of streams or a single stream. An array is joined into one
            // PdfBlockStream, so the streams parse as one operator sequence.
            PdfCosArray contentsArray = this.parentPage.CosDictionary[PdfNames.Contents] as PdfCosArray;
            if (contentsArray != null)
            {
                contentStream = new PdfBlockStream();
                for (int i = 0; i < contentsArray.Length; i++)
                {
                    // Each early return hands back the result the target has built so far.
                    if (hasDrawn)
                    {
                        return this.contentParser.Reduce;
                    }

                    PdfCosStream cosStream = contentsArray[i] as PdfCosStream;
                    if (cosStream != null)
                    {
                        // The raw stream's position is saved before the decoded data is copied and
                        // restored after it, so the copy leaves the stream object where it was for
                        // other readers.
                        long pos = cosStream.InternalStream.Position;
                        cosStream.DecodedStream.WriteTo(contentStream);
                        contentStream.WriteByte((byte) ' '); //write space character so that the last character in previous stream and first character of next stream don't stick together. 
                        cosStream.InternalStream.Position = pos;
                    }
                }
            }
            else
            {
                // A single stream is used as it is. If Contents is missing or of another type,
                // contentStream stays null and only the annotations are drawn.
                PdfCosStream cosStream = this.parentPage.CosDictionary[PdfNames.Contents] as PdfCosStream;
                if (cosStream != null)
                {
                    contentStream = cosStream.DecodedStream;
                }
            }

            if (hasDrawn)
            {
                return this.contentParser.Reduce;
            }



            // An invalid page content exception thrown during parsing or annotation drawing is
            // swallowed, and whatever the target holds is still returned.
            try
            {
                if (contentStream != null)
                {
                    // Rewound to 0 because the freshly written block stream, or a single decoded
                    // stream, may not be at its start.
                    contentStream.Position = 0;

                    // Page parser: it gets the font substitution and decoder context, and the page
                    // as its Context.
                    IconSet page = new IconSet();
                    page.query = this.prevFontSubstitution;
                    page.ReplaceEmulator = decoderContext;

                    page.Context = this.parentPage;

                    // Subscribing before ParseContent and unsubscribing after it means every
                    // operation raised during parsing reaches this class's handlers, and none
                    // reaches them once the parse is over.
                    this.ContainerList.Add(page);
                    this.SaveSymbol(page);
                    page.ParseContent(contentStream, true, true);
                    this.CloneAction(page);

                    bool x = this.ContainerList.Remove(page);
                }



                //--------- draw annotations
                bool bRenderText = settings.RenderText;
                // The three content switches are forced on while annotations are drawn and
                // restored afterwards, so appearance streams draw text, images and graphics even
                // when the page content was limited.
                bool bRenderImages = settings.RenderImages;
                bool bRenderGraphics = settings.RenderGraphics;
                settings.RenderText = true;
                settings.RenderImages = true;
                settings.RenderGraphics = true;

                for (int i = 0; i < this.parentPage.Annotations.Count; i++)
                {
                    if (hasDrawn)
                    {
                        return this.contentParser.Reduce;
                    }

                    // RenderFormFields controls widgets and RenderAnnotations controls every other
                    // annotation type; a skipped annotation draws nothing.
                    if (this.parentPage.Annotations[i].Type == PdfAnnotationType.Widget)
                    {
                        if (!settings.RenderFormFields)
                            continue;
                    }
                    else
                    {
                        if (!settings.RenderAnnotations)
                            continue;
                    }

                    this.GenerateWindow(this.parentPage.Annotations[i]);
                }

                settings.RenderText = bRenderText;
                settings.RenderImages = bRenderImages;
                settings.RenderGraphics = bRenderGraphics;
            }
            catch (PdfInvalidPageContentException)
            {
            }

            // The target's accumulated result is the render node returned to BuildTextFile.
            return this.contentParser.Reduce;
        }


        /// <summary>
        /// Generates the window.
        /// </summary>
        /// <param name="annotation">Annotation.</param>
        private void GenerateWindow(PdfAnnotation annotation)
        {
            // Picks the appearance stream: for a check box, the normal appearance that matches its
            // checked state; for anything else, the annotation's normal appearance. Without a
            // stream, a Rect array or a BBox, nothing is drawn.
            PdfCosStream appearanceStream = null;

            PdfCheckWidget checkWidget = annotation as PdfCheckWidget;
            if (checkWidget != null)
            {
                var apearance = checkWidget.Checked ? checkWidget.CheckedStateNormalAppearance : checkWidget.UncheckedStateNormalAppearance;

                if (apearance != null)
                {
                    appearanceStream = apearance.CosDictionary as PdfCosStream;
                }
            }
            else if (annotation.NormalAppearance != null)
            {
                appearanceStream = annotation.NormalAppearance.CosDictionary as PdfCosStream;
            }

            if (appearanceStream != null)
            {
                PdfCosArray rectArray = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;
                if (rectArray != null)
                {
                    double llx = rectArray.GetElementAsNumber(0);
                    double lly = rectArray.GetElementAsNumber(1);
                    double urx = rectArray.GetElementAsNumber(2);
                    double ury = rectArray.GetElementAsNumber(3);

                    double annotRectWidth = urx - llx;
                    double annotRectHeight = ury - lly;

                    PdfCosArray bboxArray = appearanceStream[PdfNames.BBox] as PdfCosArray;
                    // A Rect with zero width or zero height draws nothing.
                    if (bboxArray != null && annotRectWidth != 0 && annotRectHeight != 0)
                    {
                        double[] bbox = new double[4] {bboxArray.GetElementAsNumber(0), bboxArray.GetElementAsNumber(1), bboxArray.GetElementAsNumber(2), bboxArray.GetElementAsNumber(3)};

                        var matrixArray = appearanceStream[PdfNames.Matrix] as PdfCosArray;
                        // The form's Matrix, or identity when it has none, is applied to the bbox
                        // first, so the scaling below fits the transformed box into the Rect.
                        MivaFen.Graphics.PdfMatrix formMatrix = matrixArray != null ? AssemblyScope.UpdateVector(matrixArray) : new MivaFen.Graphics.PdfMatrix();

                        AssemblyScope.EnableEditor(formMatrix, bbox);

                        // Scale and translation map the bbox onto the Rect. Example: Rect
                        // (100,200)-(200,250) and bbox (0,0)-(50,25) give scaleX = 100/50 = 2,
                        // scaleY = 50/25 = 2, translateX = 100 and translateY = 200, so bbox
                        // corner (50,25) lands on (200,250). A bbox with a zero-length side gives
                        // a scale of 0 on that axis.
                        double scaleX = bbox[2] == bbox[0] ? 0 : annotRectWidth / (bbox[2] - bbox[0]);
                        double scaleY = bbox[3] == bbox[1] ? 0 : annotRectHeight / (bbox[3] - bbox[1]);
                        double translateX = llx - bbox[0] * scaleX;
                        double translateY = lly - bbox[1] * scaleY;

                        // A fresh graphics state carries only this placement matrix, and the
                        // appearance is then drawn through the same path as any form XObject.
                        PdfRenderingGraphicsState gstate = new PdfRenderingGraphicsState();

                        gstate.CTM = new MivaFen.Graphics.PdfMatrix(scaleX, 0, 0, scaleY, translateX, translateY);

                        this.DetachBookmark(appearanceStream, gstate);
                    }
                }
            }
        }


        /// <summary>
        /// Saves the symbol.
        /// </summary>
        /// <param name="contentParser">Content parser.</param>
        private void SaveSymbol(IconSet contentParser)
        {
            // Wires all twelve parser events to handlers on this class. CloneAction removes
            // exactly the same set, and every parse in this class sits between the two calls, so
            // no parser keeps calling into this instance after its parse.
            contentParser.previousReason += this.AttachControl;
            contentParser.rootContainer += this.ExtractContext;
            contentParser.captionEnabled += this.FindDockingPane;
            contentParser.previousUri += this.CleanDirectory;
            contentParser.generatorInstance += this.RegisterMemory;
            contentParser.outputEnabled += this.EnableOutline;
            contentParser.previousOptions += this.DeployAction;
            contentParser.parentData += this.AddGroup;
            contentParser.timerID += this.SortNode;
            contentParser.category += this.DetachBookmark;
            contentParser.cancelToken += this.CloseNetwork;
            contentParser.lastUserData += this.Reduce;
        }


        /// <summary>
        /// Clones the action.
        /// </summary>
        /// <param name="contentParser">Content parser.</param>
        private void CloneAction(IconSet contentParser)
        {
            // Must mirror SaveSymbol one for one; a handler added there but not removed here stays
            // attached to the parser.
            contentParser.previousReason -= this.AttachControl;
            contentParser.rootContainer -= this.ExtractContext;
            contentParser.captionEnabled -= this.FindDockingPane;
            contentParser.previousUri -= this.CleanDirectory;
            contentParser.generatorInstance -= this.RegisterMemory;
            contentParser.outputEnabled -= this.EnableOutline;
            contentParser.previousOptions -= this.DeployAction;
            contentParser.parentData -= this.AddGroup;
            contentParser.timerID -= this.SortNode;
            contentParser.category -= this.DetachBookmark;
            contentParser.cancelToken -= this.CloseNetwork;
            contentParser.lastUserData -= this.Reduce;
        }


        /// <summary>
        /// Attachs the control.
        /// </summary>
        /// <param name="graphicsPath">Graphics path.</param>
        /// <param name="gstate">Gstate.</param>

        private void AttachControl(GraphicPath graphicsPath, PdfRenderingGraphicsState gstate)
        {
            // Stroke handler. current is gstate.CTM combined with the page matrix. Nothing is
            // drawn when the state has no stroke color space.
            MivaFen.Graphics.PdfMatrix current = new MivaFen.Graphics.PdfMatrix(gstate.CTM);
            current.Multiply(this.ctm,true);
            if (gstate.StrokeColorSpace == null)
                return;
            // A pattern stroke with a shading first asks the target for a clip rectangle. If that
            // rectangle has zero or negative width (wClip[2] - wClip[0]) or height (wClip[3] -
            // wClip[1]), the call ends before anything is drawn. Otherwise the target is called in
            // a fixed order, and ClipDepth is lowered by one near the end of the sequence.
            if (gstate.StrokeColorSpace.Type == PdfColorSpaceType.Pattern && gstate.StrokePattern != null)
            {
                if (gstate.StrokePattern.Shading != null)
                {
                    double[] wClip = this.contentParser.BuildImage(graphicsPath, gstate, current, true);
                    if (wClip[2] - wClip[0] <= 0 || wClip[3] - wClip[1] <= 0)
                        return;
                    this.contentParser.SortNode(wClip, gstate);
                    this.contentParser.ViewXmlFile(graphicsPath, gstate, current);
                    this.contentParser.GenerateWindow(gstate.StrokePattern.Shading, gstate, ctm, false);
                    this.contentParser.AttachIcon();
                    gstate.ClipDepth = gstate.ClipDepth - 1;
                    this.contentParser.DetachBookmark(gstate);
                }
                else
                {
                    // A pattern without a shading runs the same steps, minus the clip rectangle
                    // and the final DetachBookmark call on the target.
                    this.contentParser.ViewXmlFile(graphicsPath, gstate, current);
                    this.contentParser.RegisterMemory(graphicsPath, gstate, ctm, true);
                    this.contentParser.AttachIcon();
                    gstate.ClipDepth = gstate.ClipDepth - 1;
                }
            }
            else
                this.contentParser.PrintProject(graphicsPath, gstate, current);
        }


        /// <summary>
        /// Extracts the context.
        /// </summary>
        /// <param name="graphicsPath">Graphics path.</param>
        /// <param name="gstate">Gstate.</param>
        /// <param name="fillMode">Fill mode.</param>
        /// <param name="fillOrClip">If set to <c>true</c> fill or clip.</param>
        private void ExtractContext(GraphicPath graphicsPath, PdfRenderingGraphicsState gstate, PdfFillMode fillMode, bool fillOrClip)
        {
            // Fill and fill-clip handler, the counterpart of AttachControl. fillMode and
            // fillOrClip are passed through to the target, and a shaded pattern fill uses the same
            // call order as a shaded stroke. Any color space other than a set pattern goes
            // straight to the target's EditResource.
            MivaFen.Graphics.PdfMatrix current = new MivaFen.Graphics.PdfMatrix(gstate.CTM);
            current.Multiply(this.ctm,true);
            if (gstate.FillColorSpace == null)
                return;
            if (gstate.FillColorSpace.Type == PdfColorSpaceType.Pattern && gstate.FillPattern != null)
            {
                if (gstate.FillPattern.Shading != null)
                {
                    double[] wClip = this.contentParser.BuildImage(graphicsPath, gstate, current, fillOrClip);
                    this.contentParser.SortNode(wClip, gstate);
                    this.contentParser.BuildTextFile(graphicsPath, gstate, current, fillMode, fillOrClip);
                    this.contentParser.GenerateWindow(gstate.FillPattern.Shading, gstate, ctm, fillOrClip);
                    this.contentParser.AttachIcon();
                    gstate.ClipDepth = gstate.ClipDepth - 1;
                    this.contentParser.DetachBookmark(gstate);
                }
                else
                {
                    this.contentParser.BuildTextFile(graphicsPath, gstate, current, fillMode, fillOrClip);
                    this.contentParser.RegisterMemory(graphicsPath, gstate, ctm, fillOrClip);
                    this.contentParser.AttachIcon();
                    gstate.ClipDepth = gstate.ClipDepth - 1;
                }
            }
            else
                this.contentParser.EditResource(graphicsPath, gstate, current, fillMode, fillOrClip);
        }


        /// <summary>
        /// Finds the docking pane.
        /// </summary>
        /// <param name="graphicsPath">Graphics path.</param>
        /// <param name="gstate">Gstate.</param>
        /// <param name="fillMode">Fill mode.</param>
        /// <param name="fillOrClip">If set to <c>true</c> fill or clip.</param>
        private void FindDockingPane(GraphicPath graphicsPath, PdfRenderingGraphicsState gstate, PdfFillMode fillMode, bool fillOrClip)
        {
            // Clip handler: it forwards the path and its device matrix to the target and does
            // nothing else. DetachBookmark uses it for form bounds and Reduce uses it for the
            // clipping text modes.
            MivaFen.Graphics.PdfMatrix current = new MivaFen.Graphics.PdfMatrix(gstate.CTM);
            current.Multiply(this.ctm,true);
            this.contentParser.BuildTextFile(graphicsPath, gstate, current, fillMode, fillOrClip);
        }


        /// <summary>
        /// Cleans the directory.
        /// </summary>
        private void CleanDirectory()
        {
            // Handler for the parser event that has no arguments. DetachBookmark also calls it
            // after a form's content has been parsed.
            this.contentParser.AttachIcon();
        }


        /// <summary>
        /// Registers the memory.
        /// </summary>
        /// <param name="graphicShading">Graphic shading.</param>
        /// <param name="gstate">Gstate.</param>

        private void RegisterMemory(GraphicShading graphicShading, PdfRenderingGraphicsState gstate)
        {
            // Shading handler: it paints the shading with the combined matrix, with fillOrClip
            // passed as true.
            MivaFen.Graphics.PdfMatrix current = new MivaFen.Graphics.PdfMatrix(gstate.CTM);
            current.Multiply(this.ctm,true);
            this.contentParser.GenerateWindow(graphicShading, gstate, current, true);
        }


        /// <summary>
        /// Deploys the action.
        /// </summary>
        /// <param name="graphicImage">Graphic image.</param>
        /// <param name="gstate">Gstate.</param>
        private void DeployAction(GraphicImage graphicImage, PdfRenderingGraphicsState gstate)
        {
            // Image handler. current is built from gstate.CTM before the page matrix is applied.
            // The six components of gstateCTM are then saved, gstateCTM is combined with the page
            // matrix for the target's call, and the components are written back afterwards.
            MivaFen.Graphics.PdfMatrix current = new MivaFen.Graphics.PdfMatrix(gstate.CTM);
            MivaFen.Graphics.PdfMatrix gstateCTM = gstate.CTM;

            double gstateM11 = gstateCTM.M11;
            double gstateM12 = gstateCTM.M12;
            double gstateM21 = gstateCTM.M21;
            double gstateM22 = gstateCTM.M22;
            double gstateTX = gstateCTM.TX;
            double gstateTY = gstateCTM.TY;
            
            
            gstateCTM.Multiply(this.ctm, true);

            this.contentParser.SaveSymbol(graphicImage, gstate, current);
            
            // Written back field by field, so gstateCTM ends with the values it had on entry even
            // though the target was called with the combined values.
            gstateCTM.M11 = gstateM11;
            gstateCTM.M12 = gstateM12;
            gstateCTM.M21 = gstateM21;
            gstateCTM.M22 = gstateM22;
            gstateCTM.TX = gstateTX;
            gstateCTM.TY = gstateTY;
        }


        /// <summary>
        /// Adds the group.
        /// </summary>
        /// <param name="graphicImage">Graphic image.</param>
        /// <param name="gstate">Gstate.</param>
        private void AddGroup(GraphicImage graphicImage, PdfRenderingGraphicsState gstate)
        {
            // Same save, combine, call and restore sequence as DeployAction, forwarding to the
            // target's AttachControl instead.
            MivaFen.Graphics.PdfMatrix current = new MivaFen.Graphics.PdfMatrix(gstate.CTM);

            MivaFen.Graphics.PdfMatrix gstateCTM = gstate.CTM;

            double gstateM11 = gstateCTM.M11;
            double gstateM12 = gstateCTM.M12;
            double gstateM21 = gstateCTM.M21;
            double gstateM22 = gstateCTM.M22;
            double gstateTX = gstateCTM.TX;
            double gstateTY = gstateCTM.TY;
           
            gstateCTM.Multiply(this.ctm, true);

            this.contentParser.AttachControl(graphicImage, gstate, current);

            gstateCTM.M11 = gstateM11;
            gstateCTM.M12 = gstateM12;
            gstateCTM.M21 = gstateM21;
            gstateCTM.M22 = gstateM22;
            gstateCTM.TX = gstateTX;
            gstateCTM.TY = gstateTY;
        }


        /// <summary>
        /// Sorts the node.
        /// </summary>
        /// <param name="graphicImage">Graphic image.</param>
        /// <param name="gstate">Gstate.</param>
        private void SortNode(GraphicImage graphicImage, PdfRenderingGraphicsState gstate)
        {
            // Third image handler with the same save, combine, call and restore sequence,
            // forwarding to the target's ExtractContext.
            MivaFen.Graphics.PdfMatrix current = new MivaFen.Graphics.PdfMatrix(gstate.CTM);
            
            var gstateCTM = gstate.CTM;
            double gstateM11 = gstateCTM.M11;
            double gstateM12 = gstateCTM.M12;
            double gstateM21 = gstateCTM.M21;
            double gstateM22 = gstateCTM.M22;
            double gstateTX = gstateCTM.TX;
            double gstateTY = gstateCTM.TY;

            gstateCTM.Multiply(this.ctm, true);

            this.contentParser.ExtractContext(graphicImage, gstate, current);
            
            gstateCTM.M11 = gstateM11;
            gstateCTM.M12 = gstateM12;
            gstateCTM.M21 = gstateM21;
            gstateCTM.M22 = gstateM22;
            gstateCTM.TX = gstateTX;
            gstateCTM.TY = gstateTY;
        }


        /// <summary>
        /// Detachs the bookmark.
        /// </summary>
        /// <param name="formXObjectStream">Form XO bject stream.</param>
        /// <param name="gstate">Gstate.</param>
        private void DetachBookmark(PdfCosStream formXObjectStream, PdfRenderingGraphicsState gstate)
        {
            // Form XObject handler, also used for annotation appearances and for ListFile masks. A
            // stream already in openContentStreams is skipped, so a form that references itself
            // cannot recurse.
            if (formXObjectStream != null && this.openContentStreams.Contains(formXObjectStream))
                return;

            // The form's Matrix is combined into a new matrix built from the state's CTM.
            // nextGState, built from gstate with SearchEditor set, carries that matrix into the
            // nested parse.
            MivaFen.Graphics.PdfMatrix current = new MivaFen.Graphics.PdfMatrix(gstate.CTM);
            PdfFormXObject formXObject = new PdfFormXObject(formXObjectStream);
            MivaFen.Graphics.PdfMatrix formMatrix = formXObject.Matrix;
            if (formMatrix != null)
            {
                current.Multiply(formMatrix, false);
            }

            PdfRenderingGraphicsState nextGState = new PdfRenderingGraphicsState(gstate);
            nextGState.SearchEditor = true;
            nextGState.CTM = current;


            // Without a BBox array nothing is drawn.
            PdfCosArray bboxArray = formXObjectStream[PdfNames.BBox] as PdfCosArray;
            if (bboxArray != null)
            {
                double[] bbox = StoreSerializer.SplitServer(bboxArray);

                // A bbox of exactly these four values ends the call with nothing drawn.
                if (bbox.Length >= 4 && bbox[0] == 32768 && bbox[1] == 32768 && bbox[2] == -32768 && bbox[3] == -32768)
                    return;


                // A bbox with fewer than four numbers also draws nothing.
                if (bbox.Length >= 4)
                {
                    // Rectangle path around the bbox, handed to the clip handler below.
                    GraphicPath shortAndShortClip = this.QuoteTextFile(bbox);
                    // Under a non-Normal blend mode or a non-null ListFile, the bbox is
                    // transformed in place by current. LoadProject then transforms a copy of it by
                    // the page matrix and passes that copy to the target. The GenerateMenuItem
                    // call at the end, under the same condition, pairs with this.
                    if (gstate.BlendMode != PdfBlendMode.Normal || gstate.ListFile != null)
                    {
                        AssemblyScope.EnableEditor(current, bbox);
                        this.LoadProject(bbox, nextGState);
                    }

                    // A transparency group, if the form has one, is opened with the bbox before
                    // the content is parsed and closed by BuildAspect afterwards.
                    PdfTransparencyGroup transparencyGroup = formXObject.TransparencyGroup as PdfTransparencyGroup;
                    if (transparencyGroup != null)
                    {
                        if (gstate.BlendMode == PdfBlendMode.Normal && gstate.ListFile == null)
                        {
                            // Under a non-Normal blend mode or a soft mask the bbox was already
                            // transformed into device space by the block above, so it is
                            // transformed here only otherwise. Transforming it twice would
                            // misplace the group bounds.
                            AssemblyScope.EnableEditor(current, bbox);
                        }
                        this.BuildImage(bbox, nextGState, transparencyGroup);
                    }


                    // Applies the bbox rectangle through the clip handler before the form's
                    // content runs.
                    this.FindDockingPane(shortAndShortClip, nextGState, PdfFillMode.None, false);




                    // The nested parser starts from nextGState, so the form inherits the caller's
                    // graphics state with the form matrix applied.
                    IconSet page = new IconSet(nextGState);
                    page.query = this.prevFontSubstitution;
                    page.Context = new PdfFormXObject(formXObjectStream);

                    this.ContainerList.Add(page);

                    this.SaveSymbol(page);


                    // The stream is marked open only for the parse. The finally block removes it
                    // even if parsing throws, so a failed form does not block later uses of the
                    // same stream.
                    this.openContentStreams.Add(formXObjectStream);
                    try
                    {
                        page.ParseContent(formXObjectStream.DecodedStream, true, false);
                        page.HandleEndParsing();
                    }
                    finally
                    {
                        this.openContentStreams.Remove(formXObjectStream);
                    }


                    this.CloneAction(page);

                    bool x = this.ContainerList.Remove(page);



                    // The closing calls run in reverse order of the setup above: first
                    // CleanDirectory, then the transparency group, then the blend or ListFile
                    // branch.
                    this.CleanDirectory();

                    if (transparencyGroup != null)
                    {
                        this.BuildAspect();
                    }

                    if (gstate.BlendMode != PdfBlendMode.Normal || gstate.ListFile != null)
                    {
                        this.GenerateMenuItem(gstate);
                    }
                }
            }
        }


        /// <summary>
        /// Enables the outline.
        /// </summary>
        /// <param name="gstate">Gstate.</param>
        private void EnableOutline(PdfRenderingGraphicsState gstate)
        {
            // Handler for a state whose ListFile is set. The mask's BBox is transformed by the
            // mask's Matrix combined with the state CTM, then by the page matrix. The target
            // receives that device-space box before the mask form is drawn.
            if (gstate.ListFile != null)
            {
                var bboxArray = gstate.ListFile.Mask.CosDictionary[PdfNames.BBox] as PdfCosArray;
                double[] bbox = StoreSerializer.SplitServer(bboxArray);

                MivaFen.Graphics.PdfMatrix current = new MivaFen.Graphics.PdfMatrix(gstate.CTM);
                if (gstate.ListFile.Mask.Matrix != null)
                {
                    current.Multiply(gstate.ListFile.Mask.Matrix, false);
                }

                AssemblyScope.EnableEditor(current, bbox);
                AssemblyScope.EnableEditor(this.ctm, bbox);

                this.contentParser.DeployAction(bbox, gstate);


                // The mask form is drawn with ListFile cleared, blend mode Normal and fill and
                // stroke alpha at 1. The mask content is therefore neither masked, blended nor
                // faded, and the nested DetachBookmark does not enter its blend or ListFile branch
                // again.
                PdfRenderingGraphicsState nextGState = new PdfRenderingGraphicsState(gstate);


                nextGState.ListFile = null;
                nextGState.BlendMode = PdfBlendMode.Normal;
                nextGState.FillAlpha = 1.0;
                nextGState.StrokeAlpha = 1.0;

                // The mask's TransparencyGroup is cleared only for the DetachBookmark call and put
                // back afterwards, leaving the mask object as it was.
                PdfGroupXObject transparencyGroup = gstate.ListFile.Mask.TransparencyGroup;

                gstate.ListFile.Mask.TransparencyGroup = null;

                this.DetachBookmark(gstate.ListFile.Mask.CosDictionary as PdfCosStream, nextGState);

                gstate.ListFile.Mask.TransparencyGroup = transparencyGroup;

                // The target's AddGroup call comes after the mask form has been drawn.
                this.contentParser.AddGroup(gstate);
            }
        }


        /// <summary>
        /// Creates a closed rectangular path from a bounding box.
        /// </summary>
        /// <returns>The path.</returns>
        /// <param name="bbox">Bounding box.</param>
        private GraphicPath QuoteTextFile(double[] bbox)
        {
            // Example: bbox [0,0,10,20] gives a move to (0,0), lines to (10,0), (10,20) and
            // (0,20), and a close back to the start. The method needs at least four bbox entries,
            // which DetachBookmark checks before calling it.
            GraphicPathItem point = new GraphicPathItem();
            point.ItemType = PathItemMoveTo;
            point.Points = new double[2] {bbox[0], bbox[1]};

            GraphicPath path = new GraphicPath(point);

            GraphicPathItem item = new GraphicPathItem();
            item.ItemType = PathItemLineTo;
            item.Points = new double[2] {bbox[2], bbox[1]};

            path.GenerateWindow(item);

            item = new GraphicPathItem();
            item.ItemType = PathItemLineTo;
            item.Points = new double[2] {bbox[2], bbox[3]};

            path.GenerateWindow(item);

            item = new GraphicPathItem();
            item.ItemType = PathItemLineTo;
            item.Points = new double[2] {bbox[0], bbox[3]};

            path.GenerateWindow(item);


            item = new GraphicPathItem();
            item.ItemType = PathItemCloseSubpath;
            // Close items carry no points.
            item.Points = new double[0];
            path.GenerateWindow(item);


            return path;
        }


        /// <summary>
        /// Clears the assistant.
        /// </summary>
        /// <param name="pattern">Pattern.</param>
        /// <param name="gstate">Gstate.</param>

        private void ClearAssistant(GraphicPattern pattern, PdfRenderingGraphicsState gstate)
        {
            // Starts drawing a tiling pattern cell with the cell's state matrix combined with the
            // page matrix; OrderDeployment ends it.
            MivaFen.Graphics.PdfMatrix current = new MivaFen.Graphics.PdfMatrix(gstate.CTM);
            current.Multiply(this.ctm,true);
            this.contentParser.FindDockingPane(pattern, gstate, current);
        }


        /// <summary>
        /// Orders the deployment.
        /// </summary>
        /// <param name="pattern">Pattern.</param>
        private void OrderDeployment(GraphicPattern pattern)
        {
            // Ends the cell begun by ClearAssistant, after the pattern stream has been parsed.
            this.contentParser.CleanDirectory(pattern);
        }

        /// <summary>
        /// Closes the network.
        /// </summary>
        /// <param name="patternDictionary">Pattern dictionary.</param>
        /// <param name="gstate">Gstate.</param>
        /// <param name="isStroking">If set to <c>true</c> is stroking.</param>

        private void CloseNetwork(PdfCosDictionary patternDictionary, PdfRenderingGraphicsState gstate, bool isStroking)
        {
            // Pattern handler. Only PatternType 1 (tiling) is handled, and 1 is also the default
            // when the key is missing; any other type leaves gstate untouched.
            if ((int) patternDictionary.GetKeyValueAsNumber(PdfNames.PatternType, 1) == 1)
            {
                //tiling pattern
                PdfTilingPattern tpattern = null;
                // PaintType 1, or a missing PaintType key, gives a colored pattern; any other
                // value gives an uncolored one.
                if ((int) patternDictionary.GetKeyValueAsNumber(PdfNames.PaintType, 1) == 1)
                {
                    tpattern = new PdfColoredTilingPattern(1, 1);
                }
                else
                {
                    tpattern = new PdfUncoloredTilingPattern(1, 1);
                }
                tpattern.PatternContainer = new PdfFormXObject(patternDictionary as PdfCosStream);

                GraphicPattern pattern = new GraphicPattern();
                // Missing XStep or YStep values default to 0.
                pattern.XStep = patternDictionary.GetKeyValueAsNumber(PdfNames.XStep, 0);
                pattern.YStep = patternDictionary.GetKeyValueAsNumber(PdfNames.YStep, 0);

                pattern.Matrix = new MivaFen.Graphics.PdfMatrix();

                // Stays identity unless the pattern has a Matrix with at least six numbers; a
                // shorter array is ignored.
                double[] patternMatrix = {1, 0, 0, 1, 0, 0};

                PdfCosArray patternMatrixArray = patternDictionary[PdfNames.Matrix] as PdfCosArray;
                if (patternMatrixArray != null)
                {
                    double[] values = StoreSerializer.SplitServer(patternMatrixArray);
                    if (values != null && values.Length >= 6)
                    {
                        patternMatrix = values;
                    }
                }

                MivaFen.Graphics.PdfMatrix tmpMatrix = new MivaFen.Graphics.PdfMatrix(patternMatrix[0], patternMatrix[1], patternMatrix[2], patternMatrix[3], patternMatrix[4], patternMatrix[5]);
                
                pattern.Matrix.Multiply(tmpMatrix, false);
                
                // The cell is drawn from a fresh graphics state whose CTM is the pattern matrix
                // alone, so nothing from the state that selected the pattern carries over into the
                // cell.
                PdfRenderingGraphicsState ngstate = new PdfRenderingGraphicsState();
                ngstate.CTM = new MivaFen.Graphics.PdfMatrix(pattern.Matrix);



                var bboxArray = patternDictionary[PdfNames.BBox] as PdfCosArray;
                if (bboxArray != null)
                {
                    double[] bbox = StoreSerializer.SplitServer(bboxArray);
                    PdfCosStream patternStream = patternDictionary as PdfCosStream;

                    // The cell is rendered only when there are at least four bbox numbers, the
                    // pattern is stream-backed and its stream is not already being parsed.
                    // Otherwise the pattern is still assigned below, but with no rendered cell and
                    // no Bbox.
                    if (bbox.Length >= 4 && patternStream != null && !this.openContentStreams.Contains(patternStream))
                    {

                        pattern.Bbox = bbox;

                        this.ClearAssistant(pattern, ngstate);

                        IconSet page = new IconSet(ngstate);

                        page.Context = tpattern.PatternContainer;

                        this.SaveSymbol(page);



                        // Same open-stream guard as in DetachBookmark, with the entry removed in
                        // the finally block.
                        this.openContentStreams.Add(patternStream);
                        try
                        {
                            page.ParseContent(patternStream.DecodedStream, true, true);
                        }
                        finally
                        {
                            this.openContentStreams.Remove(patternStream);
                        }
                        this.CloneAction(page);


                        this.OrderDeployment(pattern);

                    }
                }

                // The pattern is installed as the stroke or the fill pattern, which AttachControl
                // and ExtractContext read when the color space type is Pattern.
                if (isStroking)
                {
                    gstate.StrokePattern = pattern;
                    return;
                }

                gstate.FillPattern = pattern;
            }
        }


        /// <summary>
        /// Text handler. When the text's glyph factory equals ControlToken.previousLock,
        /// ChangeOutline draws the glyphs from their own content streams. Otherwise every glyph
        /// outline of the run is gathered into one path and painted according to the text rendering
        /// mode.
        /// </summary>
        private void Reduce(PdfRenderingGraphicsState gstate)
        {
            MivaFen.Graphics.PdfMatrix current = new MivaFen.Graphics.PdfMatrix(gstate.CTM);
            current.Multiply(this.ctm,true);



            var vectorGlyphFactory = gstate.NavigateLine.OrderDeployment.AttachIcon.TestAddin;


            if (vectorGlyphFactory == ControlToken.previousLock)
            {
                this.ChangeOutline(gstate);
                this.contentParser.ClearAssistant(gstate, current);

                return;
            }


             MivaFen.Graphics.PdfMatrix glyphMatrix = null;
            GraphicPath renderGlyphsPath = new GraphicPath();

            // Each glyph's matrix is OpenContext with its translation replaced by that glyph's X
            // and Y. Each outline is a new path from the glyph's SplitServer entry, passed through
            // QuoteTextFile, CloneAction and AttachControl with that matrix and offset, and then
            // appended.
            for (int i = 0; i < gstate.BuildAddin.Count; i++)
            {
                glyphMatrix = new MivaFen.Graphics.PdfMatrix(gstate.OpenContext);

                glyphMatrix.TX = gstate.BuildAddin[i].X;
                glyphMatrix.TY = gstate.BuildAddin[i].Y;

                for (int k = 0; k < gstate.BuildAddin[i].VectorGlyph.SplitServer.Count; k++)
                {
                    GraphicPath glyphPath = new GraphicPath(gstate.BuildAddin[i].VectorGlyph.SplitServer[k]);

                    glyphPath.QuoteTextFile(glyphMatrix);

                    glyphPath.CloneAction(glyphMatrix.TX, glyphMatrix.TY);

                    glyphPath.AttachControl();

                    renderGlyphsPath.AttachIcon(glyphPath);
                }
            }

            renderGlyphsPath.SaveSymbol();

            // Fill modes go to ExtractContext and stroke modes to AttachControl. Clip modes add a
            // FindDockingPane call with fillOrClip true after any painting, and a mode not listed
            // paints nothing. The handlers combine the page matrix themselves, so gstate is passed
            // unchanged.
            switch (gstate.TextRenderingMode)
            {
                case PdfTextRenderingMode.FillText:

                    this.ExtractContext(renderGlyphsPath, gstate, PdfFillMode.None, true);

                    break;

                case PdfTextRenderingMode.StrokeText:

                    this.AttachControl(renderGlyphsPath, gstate);

                    break;

                case PdfTextRenderingMode.FillThenStrokeText:

                    this.ExtractContext(renderGlyphsPath, gstate, PdfFillMode.None, true);
                    this.AttachControl(renderGlyphsPath, gstate);

                    break;

                case PdfTextRenderingMode.FillClipText:

                    this.ExtractContext(renderGlyphsPath, gstate, PdfFillMode.None, true);
                    this.FindDockingPane(renderGlyphsPath, gstate, PdfFillMode.None, true);

                    break;

                case PdfTextRenderingMode.StrokeClipText:

                    this.AttachControl(renderGlyphsPath, gstate);
                    this.FindDockingPane(renderGlyphsPath, gstate, PdfFillMode.None, true);

                    break;

                case PdfTextRenderingMode.FillThenStrokeClipText:

                    this.ExtractContext(renderGlyphsPath, gstate, PdfFillMode.None, true);
                    this.AttachControl(renderGlyphsPath, gstate);
                    this.FindDockingPane(renderGlyphsPath, gstate, PdfFillMode.None, true);

                    break;

                case PdfTextRenderingMode.ClipTextForFilling:

                    this.FindDockingPane(renderGlyphsPath, gstate, PdfFillMode.None, true);

                    break;
            }
        }


        /// <summary>
        /// Draws glyphs that are content streams of their own. The local ctm, which hides the field
        /// of the same name, is the text CTM combined with the page matrix.
        /// </summary>
        private void ChangeOutline(PdfRenderingGraphicsState textGState)
        {
            MivaFen.Graphics.PdfMatrix ctm = new MivaFen.Graphics.PdfMatrix(textGState.CTM);
            ctm.Multiply(this.ctm,true);

            MivaFen.Graphics.PdfMatrix savedCtm = null;

            DialogEventArgs ttGlyphFactory = textGState.NavigateLine.OrderDeployment.AttachIcon as DialogEventArgs;
            PdfContentStreamContainer cosDict = new PdfContentStreamContainer(textGState.FontDictionary as PdfCosDictionaryContainer);


            // A font dictionary without Resources is given the page's Resources, and the
            // dictionary keeps this entry after the call.
            if (textGState.FontDictionary[PdfNames.Resources] == null)
            {
                textGState.FontDictionary[PdfNames.Resources] = this.parentPage.CosDictionary[PdfNames.Resources];
            }


            for (int i = 0; i < textGState.BuildAddin.Count; i++)
            {
                // For each glyph, OpenContext is moved to the glyph's X and Y and then combined
                // with the device matrix.
                MivaFen.Graphics.PdfMatrix glyphMatrix = new MivaFen.Graphics.PdfMatrix(new MivaFen.Graphics.PdfMatrix(textGState.OpenContext) {TX = textGState.BuildAddin[i].X, TY = textGState.BuildAddin[i].Y});

                glyphMatrix.Multiply(ctm, true);
                
                // The device translation is cut to its fractional part and rounded down to a
                // multiple of 0.2, giving a value from 0 to 1. Example: TX = 123.47 gives (0.47 +
                // 0.001) * 5 = 2.355, truncated to 2, so TX becomes 0.4. TX = -2.3 has floor -3
                // and fraction 0.7, and becomes 0.6.
                glyphMatrix.TX = (int) ((glyphMatrix.TX - Math.Floor(glyphMatrix.TX) + 0.001)*5)/5.0;
                glyphMatrix.TY = (int) ((glyphMatrix.TY - Math.Floor(glyphMatrix.TY) + 0.001)*5)/5.0;
                // The glyph matrix is then combined with the factory's DeployStream matrix.
                glyphMatrix.Multiply(ttGlyphFactory.DeployStream);

                // Glyphs with no stream are skipped.
                PdfStream glyphStream = ttGlyphFactory.RemoveStream(textGState.BuildAddin[i].GlyphIndex);

                if (glyphStream != null)
                {
                    glyphStream.Position = 0;
                    // The target is told about the glyph before its stream is parsed, and
                    // CloseNetwork is called after, so each drawn glyph gets one matching pair of
                    // calls.
                    this.contentParser.OrderDeployment(glyphStream, textGState, this.ctm, glyphMatrix);


                    // The ctm field is swapped for the glyph matrix during the parse, so every
                    // handler reached from the glyph's operators places its output inside the
                    // glyph; the field is restored afterwards.
                    savedCtm = this.ctm;
                    this.ctm = glyphMatrix;

                    IconSet page = new IconSet();
                    page.Context = cosDict;

                    this.SaveSymbol(page);

                    // Rewound again so parsing starts at the first byte, whatever the previous
                    // call did with the position.
                    glyphStream.Position = 0;
                    page.ParseContent(glyphStream, true, true);
                    this.CloneAction(page);




                    this.ctm = savedCtm;
                    this.contentParser.CloseNetwork(textGState.BuildAddin[i]);
                }
            }
        }


        /// <summary>
        /// Builds the image.
        /// </summary>
        /// <param name="rect">Rect.</param>
        /// <param name="gstate">Gstate.</param>
        /// <param name="softMask">Soft mask.</param>
        private void BuildImage(double[] rect, PdfRenderingGraphicsState gstate, PdfTransparencyGroup softMask)
        {
            // Opens a transparency group. The rect is copied so the caller's array is not changed,
            // and the copy is transformed by the page matrix. The target then receives the copy
            // with the combined matrix and the group. BuildAspect closes the group.
            MivaFen.Graphics.PdfMatrix current = new MivaFen.Graphics.PdfMatrix(gstate.CTM);
            current.Multiply(this.ctm,true);

            double[] clipRect = new double[rect.Length];
            Array.Copy(rect, clipRect, rect.Length);
            
            AssemblyScope.EnableEditor(this.ctm, clipRect);

            this.contentParser.EnableOutline(clipRect, gstate, current, softMask);
        }


        /// <summary>
        /// Builds the aspect.
        /// </summary>

        private void BuildAspect()
        {
            // Closes the group opened by BuildImage.
            this.contentParser.QuoteTextFile();
        }


        /// <summary>
        /// Loads the project.
        /// </summary>
        /// <param name="rect">Rect.</param>
        /// <param name="gstate">Gstate.</param>
        private void LoadProject(double[] rect, PdfRenderingGraphicsState gstate)
        {
            // Copies the rect, transforms the copy by the page matrix and hands it to the target's
            // SortNode, the same call the shading handlers make with their clip rectangle.
            double[] clipRect = new double[rect.Length];
            Array.Copy(rect, clipRect, rect.Length);

            AssemblyScope.EnableEditor(this.ctm, clipRect);

            this.contentParser.SortNode(clipRect, gstate);
        }


        /// <summary>
        /// Generates the menu item.
        /// </summary>
        /// <param name="gstate">Gstate.</param>
        private void GenerateMenuItem(PdfRenderingGraphicsState gstate)
        {
            // Paired with LoadProject in DetachBookmark; the same target call also ends the shaded
            // stroke and fill sequences.
            this.contentParser.DetachBookmark(gstate);
        }
    }
}
