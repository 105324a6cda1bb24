/*
 * Interprets a PDF page content stream one operator at a time and turns path, colour, text, image,
 * shading and marked-content operators into calls on delegate fields that the renderer assigns.
 * The parser's graphics state stack holds PdfRenderingGraphicsState objects. q pushes a pooled
 * copy of the top state, and Q pops it and returns it to the pool. Path operators build
 * currentPath, and W or W* marks that same path as a pending clip, which the next painting
 * operator or n emits. Text operators keep the text matrices and lay out glyphs through fonts
 * cached by LoadFont. BDC, BMC and EMC track optional-content visibility, which gates drawing. The
 * delegates are invoked without null checks, so they must be assigned before parsing starts.
 */
using System;
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;
using MivaFen.Imaging;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    internal partial class VectorDesigner : PdfContentParser
    {
        /// <summary>
        /// Page number stamped into every PdfRenderingError this instance creates, so recorded
        /// errors can be traced to their page.
        /// </summary>
        private int pageIndex;

        /// <summary>
        /// Holds states popped by Q so that CreateGraphicsState can reuse them on the next q
        /// instead of allocating. A pooled object is overwritten by UpdateFromGraphicsState when it
        /// is reused, so anything still holding a reference to a popped state will see it change.
        /// </summary>
        private System.Collections.Generic.Stack<MivaFen.Rendering.PdfRenderingGraphicsState> statePool = new System.Collections.Generic.Stack<MivaFen.Rendering.PdfRenderingGraphicsState>();

        /// <summary>
        /// Caller-supplied list that this instance only appends to. Errors are recorded here even
        /// in modes that throw right afterwards.
        /// </summary>
        private System.Collections.Generic.List<MivaFen.Rendering.PdfRenderingError> errors;

        private bool contentFlag;

        /// <summary>
        /// Passed through to GraphicSoftMask.ReplaceEmulator and GraphicShading.DisconnectClient
        /// when soft masks and shadings are built.
        /// </summary>
        private int nestingLevel;

        /// <summary>
        /// When null, RebuildConfig reports every marked-content section as visible without
        /// examining its properties.
        /// </summary>
        private MivaFen.Core.Cos.PdfCosDictionary optionalContent;

        /// <summary>
        /// With PdfLayerRenderTarget.View, BDC, BMC and EMC return at once, so isVisible stays true
        /// for the whole stream. Print and Export choose which usage entry IsGroupVisible consults.
        /// </summary>
        private MivaFen.Rendering.PdfLayerRenderTarget layerTarget;

        /// <summary>
        /// One entry per open BDC or BMC. Each entry already includes the visibility of the
        /// sections that enclose it, so the top entry alone decides the current visibility.
        /// </summary>
        private System.Collections.Generic.Stack<bool> visibilityStack;

        /// <summary>
        /// Kept equal to the top of visibilityStack, or true when the stack is empty. It gates
        /// XObjects, inline images, painting, shading and text showing. State changes and path
        /// building still run while it is false.
        /// </summary>
        private bool isVisible;

        private string instanceId = System.Guid.NewGuid().ToString();

        /// <summary>
        /// Scratch buffer of 64 metric values that the font's DisposeFile and ShowDockingPane fill
        /// in place. ShowGlyph reads entries 2, 3 and 4, and it is overwritten on every glyph.
        /// </summary>
        private double[] glyphMetrics;

        /// <summary>
        /// Accumulates the path built by the construction operators. It is either the caller's path
        /// or a fresh one, and ResetPath clears it after each painting operator or n.
        /// </summary>
        private MivaFen.Rendering.Core.ExtensibleGraphicPath currentPath;

        /// <summary>
        /// Set by W or W* to the very same object as currentPath, not a copy, so it has to be
        /// emitted before ResetPath clears that path.
        /// </summary>
        private MivaFen.Rendering.Core.ExtensibleGraphicPath clipPath;

        /// <summary>
        /// Fill rule recorded alongside clipPath: NonZeroWinding for W and EvenOdd for W*.
        /// </summary>
        private MivaFen.Graphics.PdfFillMode clipFillMode;

        /// <summary>
        /// Not changed by operator handling. It starts at 0, or at the state's ClipDepth in the
        /// state-seeded constructor, and callers read or update it through ClosePartition.
        /// </summary>
        private int clipDepth;

        /// <summary>
        /// Counts BT operators. The running value is written to the state's DeleteAddin, so each
        /// text object gets a distinct number. The state-seeded constructor continues numbering
        /// from the incoming state.
        /// </summary>
        private int textObjectCount;

        /// <summary>
        /// Passed to PdfImageDecoder.Decode and HandleInlineImage as the decoding context for
        /// XObject and inline images.
        /// </summary>
        protected MivaFen.Imaging.PdfImageDecoderContext currentCaption;

        /// <summary>
        /// Decides whether a content error throws, is recorded, or both. It defaults to
        /// IgnorePageContentErrors and can be changed through ReplaceResource.
        /// </summary>
        private MivaFen.Rendering.PdfRenderingErrorHandling errorHandling;

        /// <summary>
        /// Handed to EmulatorFactory when LoadFont builds a font object.
        /// </summary>
        internal MivaFen.Rendering.PdfFontSubstitution activeVersion;

        /// <summary>
        /// Invoked for the stroke operators S and s with the current path and the top graphics
        /// state.
        /// </summary>
        internal Render.Win.ProjectFactory outputToken;

        /// <summary>
        /// Invoked for the fill operators f, F and f* with the current path, the top state and the
        /// fill rule.
        /// </summary>
        internal Render.Win.AddinProvider sessionToken;

        /// <summary>
        /// Invoked for the combined fill-and-stroke operators B, B*, b and b* with the path, the
        /// state and the fill rule.
        /// </summary>
        internal Render.Win.ContextTree rootName;

        /// <summary>
        /// Receives a clip path, the state, its fill rule and a flag. The flag is false for path
        /// clips emitted after painting or n, and true for the text clip emitted at ET.
        /// </summary>
        internal Render.Win.ServerAttribute lastFont;

        /// <summary>
        /// Notified with the newly pushed state after q.
        /// </summary>
        internal Render.Win.PathLoader managerSet;

        /// <summary>
        /// Notified with the state that becomes current after Q pops a level.
        /// </summary>
        internal Render.Win.NodeTree handlerHeader;

        /// <summary>
        /// Receives the shading resolved for the sh operator together with the top state.
        /// </summary>
        internal Render.Win.ConnectionSettings userDataCache;

        /// <summary>
        /// Called by ApplyExtGState after line, alpha and soft-mask values are applied and before
        /// the blend mode is parsed.
        /// </summary>
        internal Render.Win.BookmarkEventArgs lastNode;

        /// <summary>
        /// Called only when the ExtGState blend mode parses successfully.
        /// </summary>
        internal Render.Win.VectorCollection childVersion;

        /// <summary>
        /// Receives images that are not image masks, from both Do and inline images.
        /// </summary>
        internal Render.Win.PathProvider reasonCount;

        /// <summary>
        /// Receives image masks. The surface is built with true so that it is treated as a mask.
        /// </summary>
        internal Render.Win.PathProvider versionInstance;

        /// <summary>
        /// Receives form XObject streams with the current state and the ancestors set, which is
        /// passed on for nested content.
        /// </summary>
        internal Render.Win.DomainSerializer previousGenerator;

        /// <summary>
        /// Receives tiling pattern dictionaries. The bool is true when called from SCN for stroking
        /// and false from scn for filling.
        /// </summary>
        internal Render.Win.DomainLoader valuesMap;

        /// <summary>
        /// Called after ShowText has built the glyph list for a text-showing operator.
        /// </summary>
        internal Render.Win.FunctionTree activeQuery;

        private System.Collections.Generic.Dictionary<string, MivaFen.Graphics.PdfColorSpace> colorSpaces = new System.Collections.Generic.Dictionary<string, MivaFen.Graphics.PdfColorSpace>();

        /// <summary>
        /// Per-instance font cache keyed by a fixed prefix plus the resource name. Two different
        /// fonts bound to the same name in different resource dictionaries would share one entry
        /// here.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, object> fontCache = new System.Collections.Generic.Dictionary<string, object>();

        /// <summary>
        /// Cache shared across instances through the constructor and keyed by the font dictionary's
        /// original object number. Only fonts with a nonzero object number enter it.
        /// </summary>
        private System.Collections.Generic.Dictionary<long, object> sharedFontCache;

        /// <summary>
        /// Builds an interpreter that starts from a default rendering state. The base parser gets
        /// no container, and the content bytes are the stream to parse.
        /// </summary>
        internal VectorDesigner(

            System.Collections.Generic.Dictionary<long, object> sharedFontCache,
            int pageIndex,
            System.Collections.Generic.List<MivaFen.Rendering.PdfRenderingError> errors,
            byte[] content,
            MivaFen.Rendering.Core.ExtensibleGraphicPath path,
            MivaFen.Rendering.PdfLayerRenderTarget layerTarget,
            MivaFen.Core.Cos.PdfCosDictionary optionalContent,
            bool contentFlag,
            int nestingLevel
        ) : base((MivaFen.Content.PdfContentStreamContainer)null, content)
        {
            // The base parser's initial state is replaced because every handler casts the stack
            // top to PdfRenderingGraphicsState.
            base.graphicsState.Pop();
            base.graphicsState.Push(new MivaFen.Rendering.PdfRenderingGraphicsState());

            if (path == null)
            {
                this.currentPath = new MivaFen.Rendering.Core.ExtensibleGraphicPath();
            }
            else
            {
                this.currentPath = path;
                // A reused path gets ShowStore called on it before use, the same call ShowText
                // makes after text is laid out.
                this.currentPath.ShowStore();
            }

            this.sharedFontCache = sharedFontCache;
            this.glyphMetrics = new double[64];

            this.clipDepth = 0;
            this.textObjectCount = 0;

            // IgnorePageContentErrors is the default, so callers that want other behaviour must
            // set ReplaceResource after construction.
            this.errorHandling = MivaFen.Rendering.PdfRenderingErrorHandling.IgnorePageContentErrors;

            this.pageIndex = pageIndex;
            this.errors = errors;
            this.layerTarget = layerTarget;
            this.optionalContent = optionalContent;
            this.visibilityStack = new Stack<bool>();
            this.isVisible = true;
            this.contentFlag = contentFlag;
            this.nestingLevel = nestingLevel;
        }

        /// <summary>
        /// Builds an interpreter for nested content that inherits a given rendering state. The
        /// state is copied, not shared, so changes made here do not reach the caller's object.
        /// </summary>
        internal VectorDesigner(

            MivaFen.Rendering.PdfRenderingGraphicsState state,
            System.Collections.Generic.Dictionary<long, object> sharedFontCache,
            int pageIndex,
            System.Collections.Generic.List<MivaFen.Rendering.PdfRenderingError> errors,
            byte[] content,
            MivaFen.Rendering.Core.ExtensibleGraphicPath path,
            MivaFen.Rendering.PdfLayerRenderTarget layerTarget,
            MivaFen.Core.Cos.PdfCosDictionary optionalContent,
            bool contentFlag,
            int nestingLevel
        ) : base((MivaFen.Content.PdfContentStreamContainer)null, (MivaFen.Graphics.PdfGraphicsState)state, content)
        {
            this.instanceId = System.Guid.NewGuid().ToString();

            base.graphicsState.Pop();
            // The statePool is still empty at this point, so CreateGraphicsState allocates a new
            // object and copies the source into it.
            base.graphicsState.Push(CreateGraphicsState(state));
            
            if (path == null)
            {
                this.currentPath = new MivaFen.Rendering.Core.ExtensibleGraphicPath();
            }
            else
            {
                this.currentPath = path;
                this.currentPath.ShowStore();
            }

            this.sharedFontCache = sharedFontCache;
            this.glyphMetrics = new double[64];

            // Clip depth and the text-object counter continue from the incoming state, so
            // numbering stays consistent across nesting.
            this.clipDepth = state.ClipDepth;
            this.textObjectCount = state.DeleteAddin;

            this.errorHandling = MivaFen.Rendering.PdfRenderingErrorHandling.IgnorePageContentErrors;
            this.pageIndex = pageIndex;
            this.errors = errors;
            this.layerTarget = layerTarget;
            this.optionalContent = optionalContent;
            this.visibilityStack = new Stack<bool>();
            this.isVisible = true;
            this.contentFlag = contentFlag;
            this.nestingLevel = nestingLevel;
        }

        /// <summary>
        /// Exposes clipDepth for the caller to read or adjust. Nothing in operator handling changes
        /// it.
        /// </summary>
        internal int ClosePartition
        {
            get
            {
                return this.clipDepth;
            }
            set
            {
                this.clipDepth = value;
            }
        }

        /// <summary>
        /// Exposes the BT counter that is stamped into DeleteAddin.
        /// </summary>
        internal int CopyStream
        {
            get
            {
                return textObjectCount;
            }
            set
            {
                textObjectCount = value;
            }
        }

        /// <summary>
        /// Exposes the image decoding context passed to both image paths.
        /// </summary>
        internal MivaFen.Imaging.PdfImageDecoderContext SelectReference
        {
            get
            {
                return currentCaption;
            }
            set
            {
                currentCaption = value;
            }
        }

        /// <summary>
        /// Exposes the error policy consulted by every error branch in this class.
        /// </summary>
        internal MivaFen.Rendering.PdfRenderingErrorHandling ReplaceResource
        {
            get
            {
                return errorHandling;
            }
            set
            {
                this.errorHandling = value;
            }
        }

        /// <summary>
        /// Produces a state for q or for construction by reusing a pooled object when one exists.
        /// UpdateFromGraphicsState then overwrites it with the source's values. Nothing is reset
        /// beyond what that call copies.
        /// </summary>
        private MivaFen.Rendering.PdfRenderingGraphicsState CreateGraphicsState(
            MivaFen.Rendering.PdfRenderingGraphicsState source
        )
        {
            MivaFen.Rendering.PdfRenderingGraphicsState factor;

            if (this.statePool.Count == 0)
            {
                factor = new MivaFen.Rendering.PdfRenderingGraphicsState();
            }
            else
            {
                factor = this.statePool.Pop();
            }

            factor.UpdateFromGraphicsState(source);

            return factor;
        }

        /// <summary>
        /// Called after every painting operator and after n. The pending clip is dropped even if it
        /// was never emitted, as happens for hidden content, and SaveTreeNode is called on the
        /// path.
        /// </summary>
        private void ResetPath()
        {
            this.clipPath = null;
            this.currentPath.SaveTreeNode();
        }

        /// <summary>
        /// Dispatches one parsed operator. Numeric operands are read from index 1 onwards, and
        /// index 0 is only formatted into the error message. Object operands such as names, strings
        /// and arrays come from objectOperands. Operators that are defined in the enum but not
        /// listed below are accepted and do nothing.
        /// </summary>
        public override void HandleOperator(

            MivaFen.Graphics.Operators.PdfContentStreamOperatorType op,
            double[] doubleOperands,
            List<MivaFen.Core.Cos.PdfCosObject> objectOperands,
            HashSet<MivaFen.Core.Cos.PdfCosDictionary> ancestors
        )
        {
            // In the ThrowException modes the error is thrown without being recorded. Otherwise it
            // is recorded, and IgnorePageContentErrors and IgnoreAllErrors then throw as well.
            // Only the two AndContinue modes let parsing go on past an invalid operator.
            if (!this.IsValidOperator(op, doubleOperands, objectOperands))
            {
                string text = string.Format(ViewResolver.JoinLine(27691), new object[]
                    {
                                       op,
                                       doubleOperands[0],
                                       objectOperands.Count
                    }
                );

                if (this.errorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.ThrowException || this.errorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw new MivaFen.Core.Exceptions.PdfInvalidPageContentException(text);
                }

                MivaFen.Rendering.PdfRenderingError item = new MivaFen.Rendering.PdfRenderingError(this.pageIndex, MivaFen.Rendering.PdfRenderingErrorType.InvalidPageContentOperator, text);
                this.errors.Add(item);

                if (this.errorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.IgnorePageContentErrors || this.errorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrors)
                {
                    throw new MivaFen.Core.Exceptions.PdfInvalidPageContentException(item.Message);
                }
            }
            else
            {
                MivaFen.Graphics.PdfGraphicsState stateResult;
                // Do paints a named XObject. Hidden content returns before the resource is even
                // looked up, so no missing-resource errors are reported for it.
                if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.Do)
                {
                    if (!this.isVisible)
                    {
                        return;
                    }

                    MivaFen.Core.Cos.PdfCosName name1 = objectOperands[0] as MivaFen.Core.Cos.PdfCosName;
                    // Resolves the name through the XObject resources of the current container. A
                    // null result falls to the MissingObject branch at the end of this case.
                    MivaFen.Core.Cos.PdfCosObject cosObject1 = (context as PdfContentStreamContainer).GetXObjectResource(name1);

                    if (cosObject1 != null)
                    {
                        MivaFen.Core.Cos.PdfCosStream stream1 = cosObject1 as MivaFen.Core.Cos.PdfCosStream;

                        // A resource that exists but is not a stream gives InvalidObjectType.
                        // ThrowExceptionForAnyErrors throws without recording, the other modes
                        // record, and IgnoreAllErrors then throws too.
                        if (stream1 == null)
                        {
                            switch (this.errorHandling)
                            {
                                case MivaFen.Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                    throw new MivaFen.Core.Exceptions.PdfInvalidDataException(ViewResolver.JoinLine(28038) + name1.Value + ViewResolver.JoinLine(28055));
                                case MivaFen.Rendering.PdfRenderingErrorHandling.ThrowException:
                                case MivaFen.Rendering.PdfRenderingErrorHandling.IgnorePageContentErrors:
                                case MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrors:
                                case MivaFen.Rendering.PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                case MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                    {
                                        MivaFen.Rendering.PdfRenderingError item = new MivaFen.Rendering.PdfRenderingError(this.pageIndex, MivaFen.Rendering.PdfRenderingErrorType.InvalidObjectType, ViewResolver.JoinLine(28038) + name1.Value + ViewResolver.JoinLine(28055));
                                        this.errors.Add(item);

                                        if (this.errorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrors)
                                        {
                                            throw new MivaFen.Core.Exceptions.PdfInvalidDataException(item.Message);
                                        }

                                        break;
                                    }
                            }
                            return;
                        }

                        // A stream with no data or zero length is recorded as MissingImageData
                        // under the same policy pattern.
                        if (stream1.InternalStream == null || stream1.InternalStream.Length == 0)
                        {
                            switch (this.errorHandling)
                            {
                                case MivaFen.Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                    throw new MivaFen.Core.Exceptions.PdfInvalidDataException(ViewResolver.JoinLine(28102) + name1.Value);
                                case MivaFen.Rendering.PdfRenderingErrorHandling.ThrowException:
                                case MivaFen.Rendering.PdfRenderingErrorHandling.IgnorePageContentErrors:
                                case MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrors:
                                case MivaFen.Rendering.PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                case MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                    {
                                        MivaFen.Rendering.PdfRenderingError item = new MivaFen.Rendering.PdfRenderingError(this.pageIndex, MivaFen.Rendering.PdfRenderingErrorType.MissingImageData, ViewResolver.JoinLine(28102) + name1.Value);
                                        this.errors.Add(item);

                                        if (this.errorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrors)
                                        {
                                            throw new MivaFen.Core.Exceptions.PdfInvalidDataException(item.Message);
                                        }

                                        break;
                                    }
                            }
                        }

                        // A stream without a Subtype name is skipped silently, with nothing
                        // recorded.
                        MivaFen.Core.Cos.PdfCosName subtype = stream1[MivaFen.Core.PdfNames.Subtype] as MivaFen.Core.Cos.PdfCosName;

                        if (subtype == null)
                        {
                            return;
                        }

                        // This branch decodes the stream as an image. Only a result that has an
                        // ImageStream is drawn, and the IsImageMask flag chooses between the mask
                        // callback and the image callback.
                        if (subtype.Value == ViewResolver.JoinLine(28153))
                        {
                            MivaFen.Content.PdfVisualImage vi = PdfImageDecoder.Decode(stream1, true, true, false, this.currentCaption);

                            if (vi != null && vi.ImageStream != null)
                            {
                                if (vi.IsImageMask)
                                {
                                    this.versionInstance(
                                        new MivaFen.Rendering.Core.GraphicImage(new MivaFen.Rendering.RenderingSurfaces.ImageRenderingSurface(vi, true)),
                                        (MivaFen.Rendering.PdfRenderingGraphicsState)this.graphicsState.Peek()
                                    );
                                }
                                else
                                {
                                    this.reasonCount(
                                        new MivaFen.Rendering.Core.GraphicImage(new MivaFen.Rendering.RenderingSurfaces.ImageRenderingSurface(vi, false)),
                                        (MivaFen.Rendering.PdfRenderingGraphicsState)this.graphicsState.Peek()
                                    );
                                }

                                return;
                            }

                            // Decoding gave no image data, so the failure is reported as
                            // MissingImageData under the same policy pattern as above.
                            switch (this.errorHandling)
                            {
                                case MivaFen.Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                    throw new MivaFen.Core.Exceptions.PdfInvalidDataException(ViewResolver.JoinLine(28166) + name1.Value + ViewResolver.JoinLine(28201));
                                case MivaFen.Rendering.PdfRenderingErrorHandling.ThrowException:
                                case MivaFen.Rendering.PdfRenderingErrorHandling.IgnorePageContentErrors:
                                case MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrors:
                                case MivaFen.Rendering.PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                case MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                    {
                                        MivaFen.Rendering.PdfRenderingError item = new MivaFen.Rendering.PdfRenderingError(this.pageIndex, MivaFen.Rendering.PdfRenderingErrorType.MissingImageData, ViewResolver.JoinLine(28166) + name1.Value + ViewResolver.JoinLine(28201));
                                        this.errors.Add(item);

                                        if (this.errorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrors)
                                        {
                                            throw new MivaFen.Core.Exceptions.PdfInvalidDataException(item.Message);
                                        }

                                        break;
                                    }
                            }
                        }
                        else if (subtype.Value == ViewResolver.JoinLine(28244))
                        {
                            // Parent points the stream at the current container only while
                            // previousGenerator runs, and it is set back to null afterwards.
                            stream1[PdfNames.Parent] = (context as PdfContentStreamContainer).ContentStreamContainer;

                            this.previousGenerator(
                                stream1,
                                this.graphicsState.Peek() as MivaFen.Rendering.PdfRenderingGraphicsState,
                                false,
                                ancestors
                            );

                            stream1[PdfNames.Parent] = null;
                        }

                        return;
                    }

                    // Reached when the name did not resolve to any XObject resource, and recorded
                    // as MissingObject.
                    switch (this.errorHandling)
                    {
                        case MivaFen.Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                            throw new MivaFen.Core.Exceptions.PdfInvalidDataException(ViewResolver.JoinLine(28038) + name1.Value + ViewResolver.JoinLine(28255));
                        case MivaFen.Rendering.PdfRenderingErrorHandling.ThrowException:
                        case MivaFen.Rendering.PdfRenderingErrorHandling.IgnorePageContentErrors:
                        case MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrors:
                        case MivaFen.Rendering.PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                        case MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                            {
                                MivaFen.Rendering.PdfRenderingError item = new MivaFen.Rendering.PdfRenderingError(this.pageIndex, MivaFen.Rendering.PdfRenderingErrorType.MissingObject, ViewResolver.JoinLine(28038) + name1.Value + ViewResolver.JoinLine(28255));
                                this.errors.Add(item);

                                if (this.errorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrors)
                                {
                                    throw new MivaFen.Core.Exceptions.PdfInvalidDataException(item.Message);
                                }

                                break;
                            }
                    }
                }
                else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.BI)
                {
                    // HandleInlineImage runs before the visibility check, so the inline image is
                    // processed even in hidden content and only the drawing is skipped.
                    MivaFen.Content.PdfVisualImage vi = this.HandleInlineImage(context as PdfContentStreamContainer, null, true, this.currentCaption);
                    if (!this.isVisible)
                    {
                        return;
                    }

                    if (vi != null && vi.ImageStream != null)
                    {
                        if (vi.IsImageMask)
                        {
                            this.versionInstance(
                                new MivaFen.Rendering.Core.GraphicImage(new MivaFen.Rendering.RenderingSurfaces.ImageRenderingSurface(vi, true)),
                                (MivaFen.Rendering.PdfRenderingGraphicsState)this.graphicsState.Peek()
                            );
                        }
                        else
                        {
                            this.reasonCount(
                                new MivaFen.Rendering.Core.GraphicImage(new MivaFen.Rendering.RenderingSurfaces.ImageRenderingSurface(vi, false)),
                                (MivaFen.Rendering.PdfRenderingGraphicsState)this.graphicsState.Peek()
                            );
                        }

                        return;
                    }

                    // The inline image could not be produced, so a MissingImageData error is
                    // handled by the same policy as in Do.
                    switch (this.errorHandling)
                    {
                        case MivaFen.Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                            throw new MivaFen.Core.Exceptions.PdfInvalidDataException(ViewResolver.JoinLine(28294));
                        case MivaFen.Rendering.PdfRenderingErrorHandling.ThrowException:
                        case MivaFen.Rendering.PdfRenderingErrorHandling.IgnorePageContentErrors:
                        case MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrors:
                        case MivaFen.Rendering.PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                        case MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                            {
                                MivaFen.Rendering.PdfRenderingError item = new MivaFen.Rendering.PdfRenderingError(this.pageIndex, MivaFen.Rendering.PdfRenderingErrorType.MissingImageData, ViewResolver.JoinLine(28294));
                                this.errors.Add(item);

                                if (this.errorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrors)
                                {
                                    throw new MivaFen.Core.Exceptions.PdfInvalidDataException(item.Message);
                                }

                                break;
                            }
                    }
                }
                else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.BT)
                {
                    // BT starts a text object. It numbers the object and resets Tm to identity.
                    // Tlm is the same matrix instance as Tm, and TestNetwork, the working matrix
                    // that glyph layout advances, is a separate identity matrix.
                    MivaFen.Rendering.PdfRenderingGraphicsState ts = this.graphicsState.Peek() as MivaFen.Rendering.PdfRenderingGraphicsState;
                    this.textObjectCount = this.textObjectCount + 1;
                    ts.DeleteAddin = this.textObjectCount;
                    ts.Tm = new MivaFen.Graphics.PdfMatrix();
                    ts.Tlm = ts.Tm;
                    ts.TestNetwork = new MivaFen.Graphics.PdfMatrix();
                }
                else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.cm)
                {
                    MivaFen.Graphics.PdfGraphicsState cs = this.graphicsState.Peek();
                    // Operands 1 to 6 form the matrix a b c d e f, which is multiplied into the
                    // top state's CTM in place. The result persists until Q restores an earlier
                    // state.
                    MivaFen.Graphics.PdfMatrix transform = new MivaFen.Graphics.PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);

                    cs.CTM.Multiply(transform, false);
                }
                else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.m)
                {
                    // m starts a new subpath at (operand 1, operand 2), and l appends a straight
                    // segment to that point.
                    this.currentPath.OrderOptions(doubleOperands[1], doubleOperands[2]);
                }
                else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.l)
                {
                    this.currentPath.ResolveConfig(doubleOperands[1], doubleOperands[2]);
                }
                else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.re)
                {
                    // re is expanded into four corners and a close. For x=10, y=20, width 30 and
                    // height 40 this gives a move to (10,20), lines to (40,20), (40,60) and
                    // (10,60), the close, and finally IncreaseControl(10,20) with the start
                    // corner.
                    double x = doubleOperands[1];
                    double y = doubleOperands[2];
                    double cx = doubleOperands[3];
                    double cy = doubleOperands[4];

                    this.currentPath.OrderOptions(x, y);
                    this.currentPath.ResolveConfig(x + cx, y);
                    this.currentPath.ResolveConfig(x + cx, y + cy);
                    this.currentPath.ResolveConfig(x, y + cy);
                    this.currentPath.IncreaseStream();
                    this.currentPath.IncreaseControl(x, y);
                }
                else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.c)
                {
                    // c takes two control points and an end point, six operands in all. v and y
                    // take four operands because PDF defines one control point to coincide with
                    // the current point or with the end point.
                    this.currentPath.ListClient(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                }
                else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.v)
                {
                    this.currentPath.ResolveTeltanex(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                }
                else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.y)
                {
                    this.currentPath.CleanDialog(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                }
                else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.h)
                {
                    // h closes the current subpath through IncreaseStream, the same call that re
                    // and the closing paint operators s, b and b* use.
                    this.currentPath.IncreaseStream();
                }
                else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.n)
                {
                    // End the path without filling or stroking it.

                    if (this.clipPath != null)
                    {
                        // n emits a pending clip without checking isVisible, unlike the painting
                        // operators below.
                        this.lastFont(this.clipPath, (MivaFen.Rendering.PdfRenderingGraphicsState)this.graphicsState.Peek(), this.clipFillMode, false);
                        this.clipPath = null;
                    }

                    ResetPath();
                }
                else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.w)
                {
                    // w, j and J write line width, join and cap. The join and cap operands are
                    // truncated to int before the enum cast, so 1.0 becomes style 1.
                    this.graphicsState.Peek().LineWidth = doubleOperands[1];
                }
                else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.j)
                {
                    this.graphicsState.Peek().LineJoin = (MivaFen.Graphics.PdfLineJoin)((int)doubleOperands[1]);
                }
                else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.J)
                {
                    this.graphicsState.Peek().LineCap = (MivaFen.Graphics.PdfLineCap)((int)doubleOperands[1]);
                }
                else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.d)
                {
                    MivaFen.Graphics.PdfGraphicsState state = this.graphicsState.Peek();
                    state.DashPhase = doubleOperands[1];
                    // Operand 0 is the dash array, which DialogAttribute.JoinLine converts to
                    // doubles, and numeric operand 1 is the phase.
                    state.DashPattern = DialogAttribute.JoinLine(objectOperands[0] as MivaFen.Core.Cos.PdfCosArray);
                }
                else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.S)
                {
                    // The path is painted first and the pending clip is emitted second. This
                    // matches PDF, where W takes effect only after the painting operator. When
                    // hidden, neither is emitted, and ResetPath then discards the clip.
                    if (isVisible)
                    {
                        this.outputToken(currentPath, (MivaFen.Rendering.PdfRenderingGraphicsState)graphicsState.Peek(), false);

                        if (clipPath != null)
                        {
                            lastFont(clipPath, (MivaFen.Rendering.PdfRenderingGraphicsState)graphicsState.Peek(), clipFillMode, false);
                            clipPath = null;
                        }
                    }

                    ResetPath();
                }
                else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.s)
                {
                    if (isVisible)
                    {
                        // s closes the subpath before stroking. Otherwise it matches S.
                        currentPath.IncreaseStream();
                        this.outputToken(currentPath, (MivaFen.Rendering.PdfRenderingGraphicsState)graphicsState.Peek(), false);

                        if (this.clipPath != null)
                        {
                            this.lastFont(this.clipPath, (MivaFen.Rendering.PdfRenderingGraphicsState)this.graphicsState.Peek(), this.clipFillMode, false);
                            this.clipPath = null;
                        }
                    }

                    ResetPath();
                }
                else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.f || op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.F)
                {
                    if (this.isVisible)
                    {
                        // f and F fill with the nonzero winding rule, and the pending clip follows
                        // under the same order and visibility rules as stroking.
                        this.sessionToken(this.currentPath, (MivaFen.Rendering.PdfRenderingGraphicsState)this.graphicsState.Peek(), MivaFen.Graphics.PdfFillMode.NonZeroWinding, false);

                        if (this.clipPath != null)
                        {
                            this.lastFont(this.clipPath, (MivaFen.Rendering.PdfRenderingGraphicsState)this.graphicsState.Peek(), this.clipFillMode, false);
                            this.clipPath = null;
                        }
                    }

                ResetPath();
                }
                else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.f_)
                {
                    if (isVisible)
                    {
                        // f* uses the even-odd rule. Otherwise it matches f.
                        this.sessionToken(this.currentPath, (MivaFen.Rendering.PdfRenderingGraphicsState)this.graphicsState.Peek(), MivaFen.Graphics.PdfFillMode.EvenOdd, false);

                        if (this.clipPath != null)
                        {
                            lastFont(clipPath, (MivaFen.Rendering.PdfRenderingGraphicsState)graphicsState.Peek(), clipFillMode, false);
                            clipPath = null;
                        }
                    }

                    ResetPath();
                }
                else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.b)
                {
                    if (this.isVisible)
                    {
                        // b closes the subpath and then fills and strokes with nonzero winding in
                        // one rootName call.
                        this.currentPath.IncreaseStream();
                        this.rootName(this.currentPath, (MivaFen.Rendering.PdfRenderingGraphicsState)this.graphicsState.Peek(), MivaFen.Graphics.PdfFillMode.NonZeroWinding, false);

                        if (this.clipPath != null)
                        {
                            this.lastFont(this.clipPath, (MivaFen.Rendering.PdfRenderingGraphicsState)this.graphicsState.Peek(), this.clipFillMode, false);
                            this.clipPath = null;
                        }
                    }

                    ResetPath();
                }
                else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.b_)
                {
                    if (this.isVisible)
                    {
                        this.currentPath.IncreaseStream();
                        // b* closes the subpath and fills and strokes with the even-odd rule.
                        this.rootName(this.currentPath, (MivaFen.Rendering.PdfRenderingGraphicsState)this.graphicsState.Peek(), MivaFen.Graphics.PdfFillMode.EvenOdd, false);

                        if (this.clipPath != null)
                        {
                            this.lastFont(this.clipPath, (MivaFen.Rendering.PdfRenderingGraphicsState)this.graphicsState.Peek(), this.clipFillMode, false);
                            this.clipPath = null;
                        }
                    }

                    ResetPath();
                }
                else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.B)
                {
                    if (this.isVisible)
                    {
                        // B fills and strokes without closing, using nonzero winding.
                        this.rootName(this.currentPath, (MivaFen.Rendering.PdfRenderingGraphicsState)this.graphicsState.Peek(), MivaFen.Graphics.PdfFillMode.NonZeroWinding, false);

                        if (this.clipPath != null)
                        {
                            this.lastFont(this.clipPath, (MivaFen.Rendering.PdfRenderingGraphicsState)this.graphicsState.Peek(), this.clipFillMode, false);
                            this.clipPath = null;
                        }
                    }

                    ResetPath();
                }
                else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.B_)
                {
                    if (this.isVisible)
                    {
                        // B* fills and strokes without closing, using the even-odd rule.
                        this.rootName(this.currentPath, (MivaFen.Rendering.PdfRenderingGraphicsState)this.graphicsState.Peek(), MivaFen.Graphics.PdfFillMode.EvenOdd, false);

                        if (this.clipPath != null)
                        {
                            this.lastFont(this.clipPath, (MivaFen.Rendering.PdfRenderingGraphicsState)this.graphicsState.Peek(), this.clipFillMode, false);
                            this.clipPath = null;
                        }
                    }

                    ResetPath();
                }
                else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.W)
                {
                    // W does not paint. It only marks the path as the clip for the next painting
                    // operator or n.
                    if (this.currentPath.PointsCount == 2)
                    {
                        //if a single line, first operator should be 'm' so, properly close it if used as clip
                        if (this.currentPath.Operators[this.currentPath.OperatorsStart] == 0)
                        {
                            // The two Points entries starting at PointsStart are passed as the x
                            // and y of the line target, and IncreaseStream then closes the path.
                            this.currentPath.ResolveConfig(this.currentPath.Points[this.currentPath.PointsStart], this.currentPath.Points[this.currentPath.PointsStart + 1]);
                            this.currentPath.IncreaseStream();
                        }
                    }

                    // The clip keeps a reference to currentPath itself. That is why every painting
                    // branch emits the clip before ResetPath runs.
                    this.clipPath = this.currentPath;
                    this.clipFillMode = MivaFen.Graphics.PdfFillMode.NonZeroWinding;
                }
                else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.W_)
                {
                    // W* applies the same single-line test as W before marking an even-odd clip.
                    if (this.currentPath.PointsCount == 2)
                    {
                        if (this.currentPath.Operators[this.currentPath.OperatorsStart] == 0)
                        {
                            return;
                        }
                    }

                    this.clipPath = this.currentPath;
                    this.clipFillMode = MivaFen.Graphics.PdfFillMode.EvenOdd;
                }
                else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.sh)
                {
                    // sh paints a named shading directly with the current state. The shading is
                    // resolved through LoadShading, which returns null when the resource is
                    // missing.
                    if (isVisible)
                    {
                        MivaFen.Core.Cos.PdfCosName name2 = objectOperands[0] as MivaFen.Core.Cos.PdfCosName;
                        MivaFen.Rendering.Core.GraphicShading shading1 = this.LoadShading(this.graphicsState.Peek(), name2);
                        userDataCache(shading1, (MivaFen.Rendering.PdfRenderingGraphicsState)this.graphicsState.Peek());
                    }
                }
                else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.BDC)
                {
                    // For the View target, marked content does not affect visibility, so BDC and
                    // its matching EMC leave the stack untouched.
                    if (this.layerTarget == MivaFen.Rendering.PdfLayerRenderTarget.View)
                    {
                        return;
                    }

                    // The section stays visible unless operand 0 is a name equal to the lookup
                    // string and operand 1 names a property resource that RebuildConfig judges
                    // hidden.
                    bool flag = true;

                    if (objectOperands.Count > 1)
                    {
                        MivaFen.Core.Cos.PdfCosName name3 = objectOperands[0] as MivaFen.Core.Cos.PdfCosName;

                        if (name3 != null)
                        {
                            if (name3.Value == ViewResolver.JoinLine(27901))
                            {
                                MivaFen.Core.Cos.PdfCosName name4 = objectOperands[1] as MivaFen.Core.Cos.PdfCosName;

                                if (name4 != null)
                                {
                                    MivaFen.Core.Cos.PdfCosDictionary cosDictionary1 = (context as PdfContentStreamContainer).GetPropertyResource(name4);

                                    if (cosDictionary1 != null)
                                    {
                                        flag = this.RebuildConfig(cosDictionary1, this.layerTarget);
                                    }
                                }
                            }
                        }
                    }

                    // The pushed value folds in the enclosing visibility, so a visible section
                    // inside a hidden one stays hidden.
                    this.isVisible = flag & this.isVisible;
                    // Pushing the combined value makes the stack top always equal isVisible. For
                    // example, a section that would be visible by itself inside a hidden one
                    // pushes false.
                    this.visibilityStack.Push(this.isVisible);
                }
                else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.BMC)
                {
                    if (this.layerTarget == MivaFen.Rendering.PdfLayerRenderTarget.View)
                    {
                        return;
                    }

                    // BMC has no properties, so it inherits the enclosing visibility. It still
                    // pushes an entry, which keeps the stack balanced for its EMC.
                    bool elements = (this.visibilityStack.Count > 0) ? this.visibilityStack.Peek() : true;
                    this.visibilityStack.Push(elements);
                }
                else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.EMC)
                {
                    if (this.layerTarget == MivaFen.Rendering.PdfLayerRenderTarget.View)
                    {
                        return;
                    }

                    // An EMC with no open section is tolerated. Nothing is popped and visibility
                    // falls back to true.
                    if (this.visibilityStack.Count > 0)
                    {
                        this.visibilityStack.Pop();
                    }

                    // isVisible is reset to the stack top, which already includes the outer
                    // levels.
                    this.isVisible = (this.visibilityStack.Count > 0) ? this.visibilityStack.Peek() : true;
                }
                else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.q || op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.qq)
                {
                    // q and qq push a copy of the current state, taken from the pool when
                    // possible, and then report the new top through managerSet.
                    MivaFen.Graphics.PdfGraphicsState state = this.graphicsState.Peek();

                    this.graphicsState.Push(this.CreateGraphicsState(state as MivaFen.Rendering.PdfRenderingGraphicsState));
                    this.managerSet(this.graphicsState.Peek() as MivaFen.Rendering.PdfRenderingGraphicsState);
                }
                else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.Q)
                {
                    // Q drops any pending clip, even one that was never emitted.
                    this.clipPath = null;

                    // The bottom state is never popped. For example, q q Q Q Q pops twice and then
                    // reaches this check with one state left, which is reported as
                    // TooManyGraphicsStateRestores.
                    if (this.graphicsState.Count > 1)
                    {
                        MivaFen.Graphics.PdfGraphicsState removeNode = this.graphicsState.Pop();

                        // The popped state goes to the pool so that a later q can reuse the
                        // object.
                        this.statePool.Push(removeNode as MivaFen.Rendering.PdfRenderingGraphicsState);

                        stateResult = this.graphicsState.Peek();
                        this.handlerHeader(stateResult as MivaFen.Rendering.PdfRenderingGraphicsState);
                    }
                    else
                    {
                        // The unbalanced Q follows the same policy as an invalid operator: the
                        // ThrowException modes throw, the other modes record, and the two plain
                        // Ignore modes then throw too.
                        if (this.errorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.ThrowException || this.errorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                        {
                            throw new MivaFen.Core.Exceptions.PdfInvalidPageContentException(ViewResolver.JoinLine(27908));
                        }

                        MivaFen.Rendering.PdfRenderingError item = new MivaFen.Rendering.PdfRenderingError(this.pageIndex, MivaFen.Rendering.PdfRenderingErrorType.TooManyGraphicsStateRestores, ViewResolver.JoinLine(27908));

                        this.errors.Add(item);

                        if (this.errorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.IgnorePageContentErrors || this.errorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrors)
                        {
                            throw new MivaFen.Core.Exceptions.PdfInvalidPageContentException(item.Message);
                        }
                    }
                }
                else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.gs)
                {
                    MivaFen.Core.Cos.PdfCosName stateName = objectOperands[0] as MivaFen.Core.Cos.PdfCosName;
                    // gs merges a named ExtGState into the top state in place. See ApplyExtGState
                    // for which keys are read.
                    this.ApplyExtGState(stateName, this.graphicsState.Peek());
                }
                else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.CS)
                {
                    MivaFen.Core.Cos.PdfCosName colorSpaceName = objectOperands[0] as MivaFen.Core.Cos.PdfCosName;
                    // CS and cs hand a colour space name to ResolveSelection and CloseFunction.
                    // The RG and rg branches below show that these set the stroke and fill colour
                    // spaces respectively.
                    this.ResolveSelection(colorSpaceName);
                }
                else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.cs)
                {
                    MivaFen.Core.Cos.PdfCosName colorSpaceName = objectOperands[0] as MivaFen.Core.Cos.PdfCosName;
                    this.CloseFunction(colorSpaceName);
                }
                else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SC)
                {
                    MivaFen.Graphics.PdfGraphicsState colorState = this.graphicsState.Peek();
                    // The component count comes from the current stroke colour space and the
                    // values are copied from operand index 1. For DeviceRGB with operands 0.2, 0.4
                    // and 0.6 at indexes 1 to 3, StrokeColor becomes {0.2, 0.4, 0.6}.
                    double[] color = new double[colorState.StrokeColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, color, 0, color.Length);
                    colorState.StrokeColor = color;
                }
                else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SCN)
                {
                    MivaFen.Graphics.PdfGraphicsState colorState = this.graphicsState.Peek();

                    // When no stroke colour space is set, SCN is ignored.
                    if (colorState.StrokeColorSpace != null)
                    {
                        if (colorState.StrokeColorSpace.Type == MivaFen.Graphics.PdfColorSpaceType.Pattern)
                        {
                            // In a Pattern colour space, operand 0 is the pattern name. It is kept
                            // as the colour space ID and resolved through the pattern resources.
                            colorState.StrokeColorSpaceID = objectOperands[0].ToString();
                            MivaFen.Core.Cos.PdfCosDictionary pattern = (context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as MivaFen.Core.Cos.PdfCosName);

                            if (pattern != null)
                            {
                                // PatternType defaults to 0 when absent, and such a pattern is
                                // ignored. Type 1 is a tiling pattern and goes to valuesMap. Type
                                // 2 is a shading pattern whose shading LoadShading resolves.
                                int patternType = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0);

                                if (patternType == 1)
                                {
                                    // PaintType 2 means the tiling pattern is uncoloured in PDF,
                                    // so the numeric operands before the name supply the colour
                                    // used to paint it.
                                    if ((int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1) == 2)
                                    {
                                        double[] color = new double[4];
                                        Array.Copy(doubleOperands, 1, color, 0, color.Length);
                                        colorState.StrokeColor = color;
                                    }

                                    this.valuesMap(pattern, colorState as MivaFen.Rendering.PdfRenderingGraphicsState, true, ancestors);
                                }
                                else if (patternType == 2)
                                {
                                    (colorState as MivaFen.Rendering.PdfRenderingGraphicsState).StrokePattern = new MivaFen.Rendering.Core.GraphicPattern();
                                    (colorState as MivaFen.Rendering.PdfRenderingGraphicsState).StrokePattern.Shading = this.LoadShading(colorState, pattern);
                                }
                            }
                        }
                        else
                        {
                            // For any colour space other than Pattern, SCN sets components just as
                            // SC does.
                            double[] color = new double[colorState.StrokeColorSpace.ColorComponentCount];
                            Array.Copy(doubleOperands, 1, color, 0, color.Length);
                            colorState.StrokeColor = color;
                        }
                    }
                }
                else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.sc)
                {
                    MivaFen.Graphics.PdfGraphicsState colorState = this.graphicsState.Peek();
                    // sc sets the fill colour, using the fill colour space's component count.
                    double[] color = new double[colorState.FillColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, color, 0, color.Length);
                    colorState.FillColor = color;
                }
                else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.scn)
                {
                    // scn mirrors SCN for the fill side. It writes FillColorSpaceID and
                    // FillPattern and passes false to valuesMap.
                    MivaFen.Graphics.PdfGraphicsState colorState = this.graphicsState.Peek();

                    if (colorState.FillColorSpace != null)
                    {
                        if (colorState.FillColorSpace.Type == MivaFen.Graphics.PdfColorSpaceType.Pattern)
                        {
                            colorState.FillColorSpaceID = objectOperands[0].ToString();
                            MivaFen.Core.Cos.PdfCosDictionary pattern = (context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as MivaFen.Core.Cos.PdfCosName);

                            if (pattern != null)
                            {
                                int patternType = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0);

                                if (patternType == 1)
                                {
                                    if ((int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1) == 2)
                                    {
                                        double[] color = new double[4];
                                        Array.Copy(doubleOperands, 1, color, 0, color.Length);
                                        colorState.FillColor = color;
                                    }

                                    this.valuesMap(pattern, colorState as MivaFen.Rendering.PdfRenderingGraphicsState, false, ancestors);
                                }
                                else if (patternType == 2)
                                {
                                    (colorState as MivaFen.Rendering.PdfRenderingGraphicsState).FillPattern = new MivaFen.Rendering.Core.GraphicPattern();
                                    (colorState as MivaFen.Rendering.PdfRenderingGraphicsState).FillPattern.Shading = this.LoadShading(colorState, pattern);
                                }
                            }
                        }
                        else
                        {
                            double[] color = new double[colorState.FillColorSpace.ColorComponentCount];
                            Array.Copy(doubleOperands, 1, color, 0, color.Length);
                            colorState.FillColor = color;
                        }
                    }
                }
                else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.RG)
                {
                    // RG, K and G switch the stroke colour space to DeviceRGB, DeviceCMYK or
                    // DeviceGray, then read 3, 4 or 1 components from operand index 1.
                    this.ResolveSelection(PdfNames.DeviceRGB);
                    MivaFen.Graphics.PdfGraphicsState colorState = this.graphicsState.Peek();
                    double[] color = new double[colorState.StrokeColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, color, 0, color.Length);
                    colorState.StrokeColor = color;
                }
                else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.rg)
                {
                    // rg, k and g do the same for the fill colour space and fill colour.
                    this.CloseFunction(PdfNames.DeviceRGB);
                    MivaFen.Graphics.PdfGraphicsState colorState = this.graphicsState.Peek();
                    double[] color = new double[colorState.FillColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, color, 0, color.Length);
                    colorState.FillColor = color;
                }
                else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.K)
                {
                    this.ResolveSelection(PdfNames.DeviceCMYK);
                    MivaFen.Graphics.PdfGraphicsState colorState = this.graphicsState.Peek();
                    double[] color = new double[colorState.StrokeColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, color, 0, color.Length);
                    colorState.StrokeColor = color;
                }
                else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.k)
                {
                    this.CloseFunction(PdfNames.DeviceCMYK);
                    MivaFen.Graphics.PdfGraphicsState colorState = this.graphicsState.Peek();
                    double[] color = new double[colorState.FillColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, color, 0, color.Length);
                    colorState.FillColor = color;
                }
                else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.G)
                {
                    this.ResolveSelection(PdfNames.DeviceGray);
                    MivaFen.Graphics.PdfGraphicsState colorState = this.graphicsState.Peek();
                    double[] color = new double[colorState.StrokeColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, color, 0, color.Length);
                    colorState.StrokeColor = color;
                }
                else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.g)
                {
                    this.CloseFunction(PdfNames.DeviceGray);
                    MivaFen.Graphics.PdfGraphicsState colorState = this.graphicsState.Peek();
                    double[] color = new double[colorState.FillColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, color, 0, color.Length);
                    colorState.FillColor = color;
                }
                else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.ET)
                {
                    // ET emits any text clip accumulated in InsertBuilder, passing true as the
                    // text flag, and clears it. Visibility is not checked here.
                    MivaFen.Rendering.PdfRenderingGraphicsState textState = (MivaFen.Rendering.PdfRenderingGraphicsState)this.graphicsState.Peek();

                    if (textState.InsertBuilder != null)
                    {
                        this.lastFont(textState.InsertBuilder, textState, MivaFen.Graphics.PdfFillMode.NonZeroWinding, true);
                        textState.InsertBuilder = null;
                    }
                }
                else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.Tm)
                {
                    // Tm sets both Tm and Tlm to the same new matrix. TestNetwork gets its own
                    // copy so that glyph advances do not move the line matrix.
                    MivaFen.Graphics.PdfMatrix tm = new MivaFen.Graphics.PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                    MivaFen.Rendering.PdfRenderingGraphicsState state = this.graphicsState.Peek() as MivaFen.Rendering.PdfRenderingGraphicsState;

                    state.Tm = tm;
                    state.Tlm = tm;
                    state.TestNetwork = new MivaFen.Graphics.PdfMatrix(tm);
                }
                else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.Tr)
                {
                    // Tr truncates its operand to int before the enum cast.
                    this.graphicsState.Peek().TextRenderingMode = (MivaFen.Graphics.Text.PdfTextRenderingMode)((int)doubleOperands[1]);
                }
                else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.Tz)
                {
                    // Tz gives a percentage, which is stored as a factor: 100 becomes 1.0 and 50
                    // becomes 0.5.
                    this.graphicsState.Peek().HorizontalScaling = doubleOperands[1] / 100.0;
                }
                else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.Ts)
                {
                    this.graphicsState.Peek().TextRise = doubleOperands[1];
                }
                else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.Tc)
                {
                    this.graphicsState.Peek().CharacterSpacing = doubleOperands[1];
                }
                else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.Tw)
                {
                    this.graphicsState.Peek().WordSpacing = doubleOperands[1];
                }
                else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.TL)
                {
                    this.graphicsState.Peek().TextLeading = doubleOperands[1];
                }
                else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.Td)
                {
                    MivaFen.Rendering.PdfRenderingGraphicsState state = this.graphicsState.Peek() as MivaFen.Rendering.PdfRenderingGraphicsState;

                    // Td translates Tlm in place and then gives both Tm and TestNetwork fresh
                    // copies, so later glyph advances start from the new line origin.
                    state.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
                    state.Tm = new MivaFen.Graphics.PdfMatrix(state.Tlm);
                    state.TestNetwork = new MivaFen.Graphics.PdfMatrix(state.Tlm);
                }
                else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.TD)
                {
                    MivaFen.Rendering.PdfRenderingGraphicsState state = this.graphicsState.Peek() as MivaFen.Rendering.PdfRenderingGraphicsState;

                    // TD also sets the leading to the negated y offset. TD 0 -14 stores a
                    // TextLeading of 14 for later T*, ' and " operators.
                    state.TextLeading = -doubleOperands[2];

                    state.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
                    state.Tm = new MivaFen.Graphics.PdfMatrix(state.Tlm);
                    state.TestNetwork = new MivaFen.Graphics.PdfMatrix(state.Tlm);
                }
                else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.T_)
                {
                    MivaFen.Rendering.PdfRenderingGraphicsState state = this.graphicsState.Peek() as MivaFen.Rendering.PdfRenderingGraphicsState;

                    // T* moves down by the leading, so with a leading of 14 it translates Tlm by
                    // (0, -14).
                    state.Tlm.Translate(0, -state.TextLeading);
                    state.Tm = new MivaFen.Graphics.PdfMatrix(state.Tlm);
                    state.TestNetwork = new MivaFen.Graphics.PdfMatrix(state.Tlm);
                }
                else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.Tf)
                {
                    MivaFen.Core.Cos.PdfCosName name5 = objectOperands[0] as MivaFen.Core.Cos.PdfCosName;
                    double size = doubleOperands[1];

                    MivaFen.Rendering.PdfRenderingGraphicsState state = this.graphicsState.Peek() as MivaFen.Rendering.PdfRenderingGraphicsState;

                    // LoadFont can return null. In that case ShowText returns early and the text
                    // is not drawn. LoadFont also sets the state's FontDictionary.
                    state.ShowProject = this.LoadFont(state, name5);
                    state.FontSize = size;
                }
                else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.Tj || op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.TJ)
                {
                    if (!isVisible)
                    {
                        return;
                    }

                    // Operand 0 is either a string for Tj or an array of strings and numbers for
                    // TJ. ShowText handles both.
                    this.ShowText(objectOperands[0]);
                }
                else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.APOS)
                {
                    if (!isVisible)
                    {
                        return;
                    }

                    // ' moves to the next line in the same way as T* and then shows the string.
                    MivaFen.Rendering.PdfRenderingGraphicsState state = this.graphicsState.Peek() as MivaFen.Rendering.PdfRenderingGraphicsState;

                    state.Tlm.Translate(0, -state.TextLeading);
                    state.Tm = new MivaFen.Graphics.PdfMatrix(state.Tlm);
                    state.TestNetwork = new MivaFen.Graphics.PdfMatrix(state.Tlm);

                    this.ShowText(objectOperands[0]);
                }
                else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.QUOTE)
                {
                    if (!isVisible)
                    {
                        return;
                    }

                    MivaFen.Rendering.PdfRenderingGraphicsState state = (MivaFen.Rendering.PdfRenderingGraphicsState)this.graphicsState.Peek();

                    // " sets word spacing from operand 1 and character spacing from operand 2
                    // before moving to the next line and showing the string, so the new spacing
                    // already applies to that string.
                    state.WordSpacing = doubleOperands[1];
                    state.CharacterSpacing = doubleOperands[2];

                    state.Tlm.Translate(0, -state.TextLeading);
                    state.Tm = new MivaFen.Graphics.PdfMatrix(state.Tlm);
                    state.TestNetwork = new MivaFen.Graphics.PdfMatrix(state.Tlm);

                    this.ShowText(objectOperands[0]);
                }
                else if (!Enum.IsDefined(typeof(PdfContentStreamOperatorType), op))
                {
                    // Only values outside the operator enum reach this branch. They are reported
                    // as InvalidPageContentToken under the same policy as an invalid operator.
                    string text2 = ViewResolver.JoinLine(28379);

                    switch (this.errorHandling)
                    {
                        case MivaFen.Rendering.PdfRenderingErrorHandling.ThrowException:
                        case MivaFen.Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                            throw new MivaFen.Core.Exceptions.PdfInvalidPageContentException(text2);
                        case MivaFen.Rendering.PdfRenderingErrorHandling.IgnorePageContentErrors:
                        case MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrors:
                        case MivaFen.Rendering.PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                        case MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                            {
                                MivaFen.Rendering.PdfRenderingError item = new MivaFen.Rendering.PdfRenderingError(this.pageIndex, MivaFen.Rendering.PdfRenderingErrorType.InvalidPageContentToken, text2);
                                this.errors.Add(item);
                                
                                if (this.errorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrors || this.errorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.IgnorePageContentErrors)
                                {
                                    throw new MivaFen.Core.Exceptions.PdfInvalidPageContentException(text2);
                                }

                                break;
                            }
                    }
                }
            }
        }

        /// <summary>
        /// Nothing happens at the end of the stream. Open q levels, pending clips and open
        /// marked-content sections are left as they are.
        /// </summary>
        public override void HandleEndParsing()
        {
        }

        /// <summary>
        /// Applies a named ExtGState dictionary to the given state in place. A missing resource
        /// leaves the state unchanged. Each key falls back to the state's current value, so absent
        /// keys keep their settings.
        /// </summary>
        private void ApplyExtGState(
            MivaFen.Core.Cos.PdfCosName stateName,
            MivaFen.Graphics.PdfGraphicsState state
        )
        {
            MivaFen.Core.Cos.PdfCosDictionary extGState = (context as PdfContentStreamContainer).GetGraphicsStateResource(stateName);

            if (extGState == null)
            {
                return;
            }

            state.LineWidth = extGState.GetKeyValueAsNumber(PdfNames.LW, state.LineWidth);
            // LC and LJ are read as numbers and truncated to int before the enum cast.
            state.LineCap = (MivaFen.Graphics.PdfLineCap)((int)extGState.GetKeyValueAsNumber(PdfNames.LC, (int)state.LineCap));
            state.LineJoin = (MivaFen.Graphics.PdfLineJoin)((int)extGState.GetKeyValueAsNumber(PdfNames.LJ, (int)state.LineJoin));
            state.MiterLimit = extGState.GetKeyValueAsNumber(PdfNames.ML, state.MiterLimit);

            state.FillAlpha = extGState.GetKeyValueAsNumber(PdfNames.ca, state.FillAlpha);
            state.StrokeAlpha = extGState.GetKeyValueAsNumber(PdfNames.CA, state.StrokeAlpha);

            // A soft-mask dictionary builds a new FormatMethod. A name equal to the lookup string
            // clears it, and any other name leaves the current mask in place.
            MivaFen.Core.Cos.PdfCosDictionary softMask = extGState[PdfNames.SMask] as MivaFen.Core.Cos.PdfCosDictionary;

            if (softMask != null)
            {
                (state as MivaFen.Rendering.PdfRenderingGraphicsState).FormatMethod = MivaFen.Rendering.Core.GraphicSoftMask.ReplaceEmulator(softMask, this.nestingLevel);
            }
            else
            {
                MivaFen.Core.Cos.PdfCosName softMaskName = extGState[PdfNames.SMask] as MivaFen.Core.Cos.PdfCosName;

                if (softMaskName != null)
                {
                    if (softMaskName.Value == ViewResolver.JoinLine(28452))
                    {
                        (state as MivaFen.Rendering.PdfRenderingGraphicsState).FormatMethod = null;
                    }
                }
            }

            // lastNode is notified before the blend mode is processed, so it sees line, alpha and
            // mask changes but the previous BlendMode.
            this.lastNode(state as MivaFen.Rendering.PdfRenderingGraphicsState);

            try
            {
                // The blend mode name defaults to a lookup string, and one other value is mapped
                // to that same default. The first character is dropped before a case-insensitive
                // enum parse.
                string blendModeName = extGState.GetKeyValueAsString(PdfNames.BM, ViewResolver.JoinLine(28463));

                if (blendModeName == ViewResolver.JoinLine(28478))
                {
                    blendModeName = ViewResolver.JoinLine(28463);
                }

                // The catch swallows any parse failure. An unrecognised blend mode therefore
                // leaves BlendMode unchanged and skips childVersion, with no error recorded.
                state.BlendMode = (MivaFen.Graphics.PdfBlendMode)Enum.Parse(typeof(MivaFen.Graphics.PdfBlendMode), blendModeName.Substring(1), true);
                this.childVersion(state as MivaFen.Rendering.PdfRenderingGraphicsState);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Resolves a shading resource by name and then defers to the dictionary overload. A
        /// missing resource yields null.
        /// </summary>
        private MivaFen.Rendering.Core.GraphicShading LoadShading(
            MivaFen.Graphics.PdfGraphicsState state,
            MivaFen.Core.Cos.PdfCosName shadingName
        )
        {
            MivaFen.Core.Cos.PdfCosDictionary dict1 = (context as PdfContentStreamContainer).GetShadingResource(shadingName);
            return LoadShading(state, dict1);
        }

        /// <summary>
        /// Accepts either a shading dictionary or a shading pattern dictionary. A dictionary with
        /// PatternType is treated as a pattern. Its Matrix, if present, is kept and its nested
        /// Shading entry is used instead.
        /// </summary>
        private MivaFen.Rendering.Core.GraphicShading LoadShading(
            MivaFen.Graphics.PdfGraphicsState state,
            MivaFen.Core.Cos.PdfCosDictionary shading
        )
        {
            MivaFen.Rendering.Core.GraphicShading shadingResult = null;
            MivaFen.Graphics.PdfMatrix shadingMatrix = null;

            if (shading != null)
            {
                if (shading[PdfNames.PatternType] != null)
                {
                    MivaFen.Core.Cos.PdfCosArray matrixArray = shading[PdfNames.Matrix] as MivaFen.Core.Cos.PdfCosArray;

                    if (matrixArray != null)
                    {
                        // The pattern matrix needs six entries, read as a to f in order.
                        double[] m = DialogAttribute.JoinLine(matrixArray);
                        shadingMatrix = new PdfMatrix(m[0], m[1], m[2], m[3], m[4], m[5]);
                    }

                    shading = shading[PdfNames.Shading] as MivaFen.Core.Cos.PdfCosDictionary;
                }

                if (shading != null)
                {
                    // Returns null when the dictionary is missing, when a pattern has no Shading,
                    // or when DisconnectClient yields nothing, and callers receive that null.
                    shadingResult = MivaFen.Rendering.Core.GraphicShading.DisconnectClient(shading, this.nestingLevel);
                }
            }

            if (shadingResult != null)
            {
                // A pattern matrix becomes both Matrix and CTM in place of the current CTM, since
                // PDF defines pattern space relative to the default coordinate space. Without one,
                // Matrix is identity and CTM is a copy of the current transformation.
                if (shadingMatrix != null)
                {
                    shadingResult.Matrix = shadingMatrix;
                    shadingResult.CTM = shadingMatrix;
                }
                else
                {
                    shadingResult.Matrix = new PdfMatrix();
                    shadingResult.CTM = new PdfMatrix(state.CTM);
                }
            }

            return shadingResult;
        }

        /// <summary>
        /// Resolves a font resource name to a font object and records the dictionary on the state.
        /// It tries the per-instance cache, then the shared cache by object number, and builds a
        /// new font only if both miss.
        /// </summary>
        private DomainToken LoadFont(
            MivaFen.Graphics.PdfGraphicsState state,
            MivaFen.Core.Cos.PdfCosName fontName
        )
        {
            DomainToken result = null;

            string key = ViewResolver.JoinLine(28518) + fontName.Value;

            // This stays 0 for a synthesized font or a dictionary that is not a container, which
            // keeps such fonts out of sharedFontCache.
            long objectNumber = 0;

            MivaFen.Core.Cos.PdfCosDictionary font = (context as PdfContentStreamContainer).GetFontResource(fontName);

            if (font == null)
            {
                // A missing font resource is reported as MissingObject. ThrowExceptionForAnyErrors
                // throws without recording, and IgnoreAllErrors throws after recording.
                string s = ViewResolver.JoinLine(28523) + fontName.Value + ViewResolver.JoinLine(28534);

                switch (this.errorHandling)
                {
                    case MivaFen.Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                        throw new MivaFen.Core.Exceptions.PdfInvalidPageContentException(s);
                    case MivaFen.Rendering.PdfRenderingErrorHandling.ThrowException:
                    case MivaFen.Rendering.PdfRenderingErrorHandling.IgnorePageContentErrors:
                    case MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrors:
                    case MivaFen.Rendering.PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                    case MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                        {
                            MivaFen.Rendering.PdfRenderingError item = new MivaFen.Rendering.PdfRenderingError(this.pageIndex, MivaFen.Rendering.PdfRenderingErrorType.MissingObject, s);

                            this.errors.Add(item);

                            if (this.errorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrors)
                            {
                                throw new MivaFen.Core.Exceptions.PdfInvalidPageContentException(s);
                            }

                            break;
                        }
                }

                // When the resource is missing, a Type1 font dictionary with WinAnsiEncoding and a
                // fixed base font name stands in, so text can still be laid out.
                font = new MivaFen.Core.Cos.PdfCosDictionaryContainer();
                font[PdfNames.Type] = PdfNames.Font;
                font[PdfNames.Subtype] = PdfNames.Type1;
                font[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
                font[PdfNames.BaseFont] = new MivaFen.Core.Cos.PdfCosName(ViewResolver.JoinLine(28567));
            }
            else
            {
                MivaFen.Core.Cos.PdfCosDictionaryContainer cosDictionaryContainer = font as MivaFen.Core.Cos.PdfCosDictionaryContainer;

                if (cosDictionaryContainer != null)
                {
                    objectNumber = cosDictionaryContainer.OriginalObjectNumber;
                }
            }

            // FontDictionary is set before the cache lookup, so even cached fonts update it, and
            // ShowGlyph reads its BaseFont later.
            state.FontDictionary = font;

            if (this.fontCache.ContainsKey(key))
            {
                result = (DomainToken)this.fontCache[key];
            }
            else
            {
                if (objectNumber != 0)
                {
                    // A hit in the shared cache returns at once without filling fontCache, so the
                    // same name is looked up there again on each Tf.
                    if (this.sharedFontCache.ContainsKey(objectNumber))
                    {
                        result = (DomainToken)this.sharedFontCache[objectNumber];
                        return result;
                    }
                }

                MivaFen.Core.Cos.PdfCosName subtype = font[PdfNames.Subtype] as MivaFen.Core.Cos.PdfCosName;
                MivaFen.Core.Cos.PdfCosObject descendantFonts = font[PdfNames.DescendantFonts];
                MivaFen.Core.Cos.PdfCosObject charProcs = font[PdfNames.CharProcs];

                // The factory is chosen by Subtype. The first compared subtype uses JoinLine, as
                // fonts with DescendantFonts do. The last compared subtype uses ReplaceEmulator,
                // as fonts with CharProcs do. All other subtypes use AttachEditor.
                if (subtype != null)
                {
                    if (subtype.Value == ViewResolver.JoinLine(28588))
                    {
                        result = EmulatorFactory.JoinLine(font, this.activeVersion);
                    }
                    else if (subtype.Value == ViewResolver.JoinLine(28601))
                    {
                        result = EmulatorFactory.AttachEditor(font, this.activeVersion);
                    }
                    else if (subtype.Value == ViewResolver.JoinLine(28614))
                    {
                        result = EmulatorFactory.AttachEditor(font, this.activeVersion);
                    }
                    else if (subtype.Value == ViewResolver.JoinLine(28631))
                    {
                        result = EmulatorFactory.AttachEditor(font, this.activeVersion);
                    }
                    else if (subtype.Value == ViewResolver.JoinLine(28650))
                    {
                        result = EmulatorFactory.ReplaceEmulator(font);
                    }
                    else
                    {
                        result = EmulatorFactory.AttachEditor(font, this.activeVersion);
                    }
                }
                else if (charProcs != null)
                {
                    result = EmulatorFactory.ReplaceEmulator(font);
                }
                else if (descendantFonts != null)
                {
                    result = EmulatorFactory.JoinLine(font, this.activeVersion);
                }
                else
                {
                    result = EmulatorFactory.AttachEditor(font, this.activeVersion);
                }

                // A null factory result is not cached, so a failing font is rebuilt on every Tf
                // that names it.
                if (result != null)
                {
                    this.fontCache[key] = result;

                    if (objectNumber != 0)
                    {
                        this.sharedFontCache[objectNumber] = result;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Shows one Tj, TJ, ' or " operand with the current font. A fresh glyph list is built for
        /// each call and handed to activeQuery when layout is finished.
        /// </summary>
        private void ShowText(

            MivaFen.Core.Cos.PdfCosObject text
        )
        {
            MivaFen.Rendering.PdfRenderingGraphicsState graphicsState = this.graphicsState.Peek() as MivaFen.Rendering.PdfRenderingGraphicsState;

            // With no font loaded, nothing is laid out and activeQuery is not called.
            if (graphicsState.ShowProject == null)
            {
                return;
            }

            graphicsState.PublishEditor = new System.Collections.Generic.List<MivaFen.Rendering.Core.Fonts.GlyphDisplayContext>();

            if (text.Type == MivaFen.Core.Cos.PdfCosObjectType.Array)
            {
                MivaFen.Core.Cos.PdfCosArray strings1 = text as MivaFen.Core.Cos.PdfCosArray;

                for (int i = 0; i < strings1.Length; i++)
                {
                    if (strings1[i].Type == MivaFen.Core.Cos.PdfCosObjectType.String)
                    {
                        this.ShowString(graphicsState, (MivaFen.Core.Cos.PdfCosString)strings1[i]);
                    }
                    else if (strings1[i].Type == MivaFen.Core.Cos.PdfCosObjectType.Number)
                    {
                        // A TJ number is a displacement in thousandths of text space, subtracted
                        // from the position. With 250 and a FontSize of 12, tx = -250 * 12 * 0.001
                        // = -3, which AdvanceText applies as a backward move.
                        double tx = -((MivaFen.Core.Cos.PdfCosNumber)strings1[i]).Value * graphicsState.FontSize * 0.001;
                        this.AdvanceText(graphicsState, tx);
                    }
                }
            }
            else if (text.Type == MivaFen.Core.Cos.PdfCosObjectType.String)
            {
                MivaFen.Core.Cos.PdfCosString str1 = text as MivaFen.Core.Cos.PdfCosString;

                this.ShowString(graphicsState, str1);
            }

            this.activeQuery(graphicsState);
            // ShowStore is called on currentPath after the run, the same call ShowGlyph makes
            // before building each outline.
            this.currentPath.ShowStore();
        }

        private void ShowString(
            MivaFen.Rendering.PdfRenderingGraphicsState state,
            MivaFen.Core.Cos.PdfCosString text
        )
        {
            // Walks the string's bytes. The font's decoder reports each character code and how
            // many bytes it took, and the code is then mapped to a glyph id.
            byte[] scanString = text.BinaryValue;

            int index = 0;
            int code = 0;
            int skipped = 0;

            int gid = -1;

            while (index < scanString.Length)
            {
                code = state.ShowProject.FormatOutline.ExtractConfig(scanString, index, out skipped);
                gid = state.ShowProject.FormatOutline.NavigateMemory(code);

                // A negative glyph id is skipped without drawing or advancing the glyph, but the
                // byte index still moves on.
                if (gid >= 0)
                {
                    this.ShowGlyph(state, gid);
                }

                // Word spacing applies only to a single-byte code 32, as PDF requires. A code 32
                // decoded from two bytes gets no word spacing.
                if (code == 32 && skipped == 1)
                {
                    this.AdvanceText(state, state.WordSpacing);
                }

                index += skipped;
            }
        }

        /// <summary>
        /// Moves TestNetwork by a text-space offset. With AddVector true the move is horizontal and
        /// scaled by HorizontalScaling, so an offset of 5 at scale 0.5 moves 2.5. Otherwise it
        /// moves vertically and unscaled.
        /// </summary>
        private void AdvanceText(

            MivaFen.Rendering.PdfRenderingGraphicsState state,
            double offset
        )
        {
            if (state.ShowProject.AddVector)
            {
                state.TestNetwork.Translate(offset * state.HorizontalScaling, 0);
            }
            else
            {
                state.TestNetwork.Translate(0, offset);
            }
        }

        /// <summary>
        /// Places one glyph. It computes the glyph's matrix from TestNetwork and the font
        /// parameters, records its index and origin in the glyph list, attaches an outline when the
        /// font provides one, and advances TestNetwork.
        /// </summary>
        private void ShowGlyph(

            MivaFen.Rendering.PdfRenderingGraphicsState state,
            int glyphCode
        )
        {
            // Font scale with horizontal scaling and rise. FontSize 12 with Tz 50 gives a=6, d=12
            // and f=TextRise.
            MivaFen.Graphics.PdfMatrix tratfs = new MivaFen.Graphics.PdfMatrix(state.FontSize * state.HorizontalScaling, 0, 0, state.FontSize, 0, state.TextRise);
            int index = state.ShowProject.QuoteWindow(glyphCode);

            MivaFen.Graphics.PdfMatrix tm = null;

            // In vertical mode, TestNetwork is saved and then shifted by the glyph's position
            // vector from metrics 3 and 4. A value of 500 at FontSize 10 shifts by -5. The saved
            // matrix is restored before advancing.
            if (!state.ShowProject.AddVector)
            {
                tm = new MivaFen.Graphics.PdfMatrix(state.TestNetwork);
                state.ShowProject.DisposeFile(glyphCode, glyphMetrics);

                double dx = glyphMetrics[3] * 0.001;
                double dy = glyphMetrics[4] * 0.001;

                double hx = dx * state.FontSize;
                double hy = dy * state.FontSize;

                state.TestNetwork.Translate(-hx, -hy);
            }

            MivaFen.Graphics.PdfMatrix ctm = new MivaFen.Graphics.PdfMatrix(state.TestNetwork);
            ctm.Multiply(tratfs);

            // The first glyph of a run fixes EditBitmap as its matrix with the translation zeroed,
            // keeping only scale, rotation and skew.
            if (state.PublishEditor.Count == 0)
            {
                state.EditBitmap = new MivaFen.Graphics.PdfMatrix(ctm);

                state.EditBitmap.TX = 0;
                state.EditBitmap.TY = 0;
            }

            MivaFen.Rendering.Core.Fonts.GlyphDisplayContext ug = new MivaFen.Rendering.Core.Fonts.GlyphDisplayContext();

            ug.GlyphIndex = index;
            ug.X = ctm.TX;
            ug.Y = ctm.TY;

            state.PublishEditor.Add(ug);

            // ShowDockingPane overwrites glyphMetrics, and entry 2 is then taken as the glyph
            // width.
            state.ShowProject.ShowDockingPane(glyphCode, glyphMetrics);
            double x1 = glyphMetrics[2];

            // An outline is built only when the font's outline source differs from
            // TreeNodeSettings.valuesSet. A code 32 mapping to index 0 in one particular
            // FormatOutline mode is skipped.
            if (state.ShowProject.DeleteMenu.DetachPane.AddCommand != TreeNodeSettings.valuesSet)
            {
                if (!(glyphCode == 32 && index == 0 && state.ShowProject.FormatOutline.IncreaseStream == ViewResolver.JoinLine(28663)))
                {
                    // For one particular BaseFont name the width passed to JoinPath is forced to
                    // 0. The advance below still uses glyphMetrics[2].
                    if (state.FontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "") == ViewResolver.JoinLine(28696))
                    {
                        x1 = 0;
                    }

                    this.currentPath.ShowStore();

                    MivaFen.Rendering.Core.Fonts.GlyphDefinition ugly = state.ShowProject.DeleteMenu.DetachPane.JoinPath(index, state.ShowProject, x1, currentPath);
                    ug.VectorGlyph = ugly;
                }
            }

            if (state.ShowProject.AddVector)
            {
                // The horizontal advance is (w0 * FontSize / 1000 + Tc) * Th. A width of 500 at
                // size 12 with Tc 1 and Th 1 gives 7. Word spacing is added separately in
                // ShowString.
                double tx = (glyphMetrics[2] * 0.001 * state.FontSize + state.CharacterSpacing) * state.HorizontalScaling;
                state.TestNetwork.Translate(tx, 0);
            }
            else
            {
                // DisposeFile is called again because ShowDockingPane overwrote glyphMetrics. The
                // saved matrix then replaces TestNetwork before the vertical advance, which undoes
                // the position-vector shift.
                state.ShowProject.DisposeFile(glyphCode, glyphMetrics);
                double dy = glyphMetrics[2] * 0.001 * state.FontSize + state.CharacterSpacing;

                state.TestNetwork = tm;
                state.TestNetwork.Translate(0, dy);
            }
        }

        /// <summary>
        /// Decides whether a BDC property dictionary is visible. A null optionalContent, a Type
        /// that matches neither lookup string, or an unrecognised policy all leave the result true.
        /// </summary>
        internal bool RebuildConfig(
            MivaFen.Core.Cos.PdfCosDictionary properties,
            MivaFen.Rendering.PdfLayerRenderTarget target
        )
        {
            bool elements = true;

            if (this.optionalContent != null)
            {
                string valueString = properties.GetKeyValueAsString(PdfNames.Type, "");

                if (valueString == ViewResolver.JoinLine(28711))
                {
                    // The first Type is judged as a single group.
                    elements = this.IsGroupVisible(properties, target);
                }
                else if (valueString == ViewResolver.JoinLine(28720))
                {
                    // The second Type holds groups in OCGs, either as an array or as one
                    // dictionary that is wrapped into a one-element array.
                    MivaFen.Core.Cos.PdfCosArray ocg = properties[PdfNames.OCGs] as MivaFen.Core.Cos.PdfCosArray;

                    if (ocg == null)
                    {
                        MivaFen.Core.Cos.PdfCosDictionary ocgDict = properties[PdfNames.OCGs] as MivaFen.Core.Cos.PdfCosDictionary;

                        if (ocgDict != null)
                        {
                            ocg = new MivaFen.Core.Cos.PdfCosArray();
                            ocg.Add(ocgDict);
                        }
                    }

                    if (ocg != null)
                    {
                        bool[] results = new bool[ocg.Length];

                        for (int i = 0; i < ocg.Length; i++)
                        {
                            results[i] = this.IsGroupVisible(ocg[i] as MivaFen.Core.Cos.PdfCosDictionary, target);
                        }

                        // Each group's visibility is combined by policy P, which defaults to the
                        // any-visible rule. For results {true, false}: all-visible gives false,
                        // any-visible gives true, none-visible gives false, and not-all-visible
                        // gives true.
                        string valueString2 = properties.GetKeyValueAsString(PdfNames.P, ViewResolver.JoinLine(28731));

                        if (valueString2 == ViewResolver.JoinLine(28744))
                        {
                            elements = true;

                            // With an empty OCGs array this rule gives true and the any-visible
                            // rule gives false, because the loops start from the identity value.
                            for (int i = 0; i < results.Length; i++)
                            {
                                elements &= results[i];
                            }
                        }
                        else if (valueString2 == ViewResolver.JoinLine(28731))
                        {
                            elements = false;

                            for (int i = 0; i < results.Length; i++)
                            {
                                elements |= results[i];
                            }
                        }
                        else if (valueString2 == ViewResolver.JoinLine(28757))
                        {
                            elements = false;

                            for (int i = 0; i < results.Length; i++)
                            {
                                elements |= results[i];
                            }

                            elements = !elements;
                        }
                        else if (valueString2 == ViewResolver.JoinLine(28772))
                        {
                            elements = true;

                            for (int i = 0; i < results.Length; i++)
                            {
                                elements &= results[i];
                            }

                            elements = !elements;
                        }
                    }
                }
            }

            return elements;

        }

        /// <summary>
        /// Decides whether one group is visible for the target. The View target always counts as
        /// visible. Otherwise a group is hidden unless its view state or a usage entry says it is
        /// on.
        /// </summary>
        private bool IsGroupVisible(
            MivaFen.Core.Cos.PdfCosDictionary group,
            MivaFen.Rendering.PdfLayerRenderTarget target
        )
        {
            if (target == MivaFen.Rendering.PdfLayerRenderTarget.View)
            {
                return true;
            }

            // The starting value comes from the group's custom ViewState key: it is true only when
            // the key matches the lookup string, so an absent key means hidden.
            bool elements = (group.GetKeyValueAsString(PdfCustomNames.ViewState, "") == ViewResolver.JoinLine(28787));

            MivaFen.Core.Cos.PdfCosDictionary usage = group[PdfNames.Usage] as MivaFen.Core.Cos.PdfCosDictionary;

            if (usage != null)
            {
                // A usage View state equal to either lookup string overrides the starting value.
                // Any other value keeps it.
                MivaFen.Core.Cos.PdfCosDictionary viewDict = usage[PdfNames.View] as MivaFen.Core.Cos.PdfCosDictionary;

                if (viewDict != null)
                {
                    string viewState = viewDict.GetKeyValueAsString(PdfNames.ViewState, "");

                    if (viewState == ViewResolver.JoinLine(28787))
                    {
                        elements = true;
                    }
                    else if (viewState == ViewResolver.JoinLine(28794))
                    {
                        elements = false;
                    }
                }

                // The Print or Export usage entry is applied last and wins over the View entry
                // when it holds either recognised state. Other targets keep the value reached so
                // far.
                switch (target)
                {
                    case MivaFen.Rendering.PdfLayerRenderTarget.Print:
                        {
                            MivaFen.Core.Cos.PdfCosDictionary printDict = usage[PdfNames.Print] as MivaFen.Core.Cos.PdfCosDictionary;

                            if (printDict != null)
                            {
                                string printState = printDict.GetKeyValueAsString(PdfNames.PrintState, "");

                                if (printState == ViewResolver.JoinLine(28787))
                                {
                                    elements = true;
                                }
                                else if (printState == ViewResolver.JoinLine(28794))
                                {
                                    elements = false;
                                }
                            }

                            break;
                        }
                    case MivaFen.Rendering.PdfLayerRenderTarget.Export:
                        {
                            MivaFen.Core.Cos.PdfCosDictionary exportDict = usage[PdfNames.Export] as MivaFen.Core.Cos.PdfCosDictionary;

                            if (exportDict != null)
                            {
                                string exportState = exportDict.GetKeyValueAsString(PdfNames.ExportState, "");

                                if (exportState == ViewResolver.JoinLine(28787))
                                {
                                    elements = true;
                                }
                                else if (exportState == ViewResolver.JoinLine(28794))
                                {
                                    elements = false;
                                }
                            }
                            break;
                        }
                }
            }

            return elements;

        }
    }
}
