/*
 * Drives the rewrite of a page or other content container. Allocate joins the container's content
 * streams, parses them with an XmlFileTree given this transform, and collects the rewritten text
 * in a buffer. It then stores that text back, compressed when it is longer than 16 bytes.
 * RemoveProject passes each operator through the overridable TransformOperator and writes the
 * results one per line. It then recurses into a form whose draw produced output, or into a tiling
 * pattern whose colour operator was kept unchanged, switching the shared context for the duration.
 * Setup and CleanUp are hooks that run at the start and end of each Allocate.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Uwp;
using MivaFen.Content;

using MivaFen.Graphics;
using MivaFen.Graphics.Operators;

namespace MivaFen.Transforms
{
    /// <summary>
    /// Defines base class for page transformation.
    /// </summary>
    public class PdfPageTransform
    {
        /// <summary>
        /// The container being rewritten. AllocateNested switches it for the duration of a nested
        /// pass, so its value depends on the nesting level.
        /// </summary>
        protected PdfContentStreamContainer context;
        /// <summary>
        /// An 8 KB scratch buffer shared with the parser and with subclasses, which use its first
        /// bytes for colour conversion.
        /// </summary>
        protected byte[] workBuffer;
        protected bool enableExtendedOperatorInformation;

        /// <summary>
        /// Operators produced by TransformOperator for the current input. The list is filled and
        /// cleared in each RemoveProject call and replaced by each Allocate.
        /// </summary>
        protected List<PdfContentStreamOperator> outputOperators;
        /// <summary>
        /// One output buffer per nesting level: Allocate pushes one, RemoveProject writes to the
        /// top one, and Allocate pops it when done, so nested content never mixes with its
        /// parent's.
        /// </summary>
        protected Stack<PdfBlockStream> transformedStreams;

        /// <summary>
        /// Containers currently being rewritten somewhere on the call chain, used to stop recursion
        /// when a form or pattern draws itself directly or indirectly.
        /// </summary>
        private HashSet<object> activeContainers;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfPageTransform" /> class.
        /// </summary>
        public PdfPageTransform()
        {
            transformedStreams = new Stack<PdfBlockStream>();
            activeContainers = new HashSet<object>();
            workBuffer = new byte[8 * 1024];
            enableExtendedOperatorInformation = false;
        }



        #region Properties

        /// <summary>
        /// Gets the context.
        /// </summary>
        /// <value>
        /// The context.
        /// </value>
        public PdfContentStreamContainer Context
        {
            get
            {
                return context;
            }
            // Set by PdfPageTransformer.ApplyTransform before Allocate runs; Allocate reads it
            // without a null check.
            internal set
            {
                context = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="PdfPageTransform" />
        /// is enabled extended operator information inside implementation
        /// of <see cref="PdfPageTransform.TransformOperator(PdfContentStreamOperator,List{PdfContentStreamOperator})"/> method.
        /// </summary>
        public bool EnableExtendedOperatorInformation
        {
            get
            {
                return enableExtendedOperatorInformation;
            }
            set
            {
                enableExtendedOperatorInformation = value;
            }
        }

        #endregion



        #region Methods

        /// <summary>
        /// Rewrites the content of context in place. processedDictionaries is handed to the parser
        /// and to nested passes.
        /// </summary>
        internal virtual void Allocate(HashSet<PdfCosDictionary> processedDictionaries)
        {
            transformedStreams.Push(new PdfBlockStream());

            outputOperators = new List<PdfContentStreamOperator>();

            Setup();

            PdfCosArray contentArray = context.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;

            if (contentArray is null)
            {
                contentArray = new PdfCosArray();
                // A page may also give its Contents as a single stream.
                PdfCosStream singleContent = context.ContentStreamContainer[PdfNames.Contents] as PdfCosStream;
                if (singleContent is object)
                {
                    contentArray.Add(singleContent);
                }
                else
                {
                    // Contents is neither an array nor a stream, so the container itself is used
                    // as the content stream; the non-page branch below also casts it to a stream.
                    contentArray.Add(Context.ContentStreamContainer);
                }
            }

            if (contentArray is object)
            {
                XmlFileTree parser = new XmlFileTree(context, this, workBuffer);

                parser.Context = context;

                PdfBlockStream block = new PdfBlockStream();

                for (int i = 0; i < contentArray.Length; i++)
                {
                    PdfCosStream contentStream = contentArray[i] as PdfCosStream;

                    if (contentStream is object)
                    {
                        // Each decoded stream is appended and followed by a space, so the last
                        // token of one stream cannot join the first token of the next.
                        block.SearchDrive(contentStream.DecodedStream);
                        block.WriteByte((byte)' ');
                    }
                }

                block.Position = 0;

                parser.ParseContent(block, false, false, processedDictionaries);

                parser.HandleEndParsing();
            }

            // Popped after parsing, which balances the push at the start even though nested passes
            // pushed and popped their own buffers in between.
            PdfBlockStream outputStream = transformedStreams.Pop();

            PdfCosName outputStreamFilter = null;

            // Output longer than 16 bytes is Flate-compressed; shorter output is stored raw with a
            // null Filter.
            if (outputStream.Length > 16)
            {
                outputStream = Filter.Allocate(outputStream);
                outputStreamFilter = PdfNames.FlateDecode;
            }

            PdfPage page = context as PdfPage;

            if (page is object)
            {
                PdfCosStream contentStream = new PdfCosStream();

                contentStream[PdfNames.Filter] = outputStreamFilter;
                contentStream.InternalStream = outputStream;

                // A page's Contents, whether an array or a single stream, is replaced by one new
                // stream.
                context.ContentStreamContainer[PdfNames.Contents] = contentStream;

                page.JoinResource(PdfResourceType.OperatorData);
            }
            else
            {
                (context.ContentStreamContainer as PdfCosStream).InternalStream = outputStream;
                // Any other container must be a stream: its data are replaced in place and its
                // Filter entry is set to match.
                context.ContentStreamContainer[PdfNames.Filter] = outputStreamFilter;
            }

            CleanUp();
        }

        /// <summary>
        /// Handles one parsed operator: it transforms the operator, writes the results to the
        /// current buffer, and then descends into any form or pattern the operator refers to.
        /// </summary>
        internal virtual void RemoveProject(PdfContentStreamOperator input, HashSet<PdfCosDictionary> processedDictionaries)
        {
            // Tags the operator with the current container before it is transformed.
            input.Context = context;

            TransformOperator(input, outputOperators);

            PdfBlockStream output = transformedStreams.Peek();

            for (int i = 0; i < outputOperators.Count; i++)
            {
                // Each output operator is serialised on its own line; an empty list writes
                // nothing, which drops the input.
                outputOperators[i].GenerateClient(output);
                output.WriteByte((byte)'\n');
            }

            PdfDisplayFormXObjectOperator displayFormXObject = input as PdfDisplayFormXObjectOperator;

            if (displayFormXObject is object)
            {
                // A form is entered only when the transform emitted something for its draw. The
                // form's own content is then rewritten by this same transform into its own buffer.
                if (outputOperators.Count > 0)
                {
                    outputOperators.Clear();

                    AllocateNested(displayFormXObject.FormXObject, processedDictionaries);
                }
            }

            PdfSetStrokeColorNOperator op1 = input as PdfSetStrokeColorNOperator;

            if (op1 is object)
            {
                // The pattern is followed only if this exact operator object was passed through; a
                // transform that replaced it stops the descent.
                if (outputOperators.IndexOf(op1) != -1)
                {
                    if (op1.PatternID is object)
                    {
                        PdfTilingPattern tilingPattern = PdfPattern.ToggleView(context.GetPatternResource(op1.PatternID)) as PdfTilingPattern;

                        if (tilingPattern is object)
                        {
                            outputOperators.Clear();

                            AllocateNested(tilingPattern.PatternContainer, processedDictionaries);
                        }
                    }
                }
            }

            PdfSetFillColorNOperator op2 = input as PdfSetFillColorNOperator;

            if (op2 is object)
            {
                if (outputOperators.IndexOf(op2) != -1)
                {
                    if (op2.PatternID is object)
                    {
                        PdfPattern pattern = PdfPattern.ToggleView(context.GetPatternResource(op2.PatternID));

                        PdfTilingPattern tilingPattern = pattern as PdfTilingPattern;

                        if (tilingPattern is object)
                        {
                            outputOperators.Clear();

                            AllocateNested(tilingPattern.PatternContainer, processedDictionaries);
                        }
                        else
                        {
                            PdfShadingPattern shadingPattern = pattern as PdfShadingPattern;

                            if (shadingPattern is object)
                            {
                                // Shading patterns reach TransformShading only from this fill
                                // branch; the stroke branch follows tiling patterns only.
                                TransformShading(shadingPattern.Shading);
                            }
                        }
                    }
                }
            }

            // Emptied so the next operator starts with an empty list.
            outputOperators.Clear();
        }

        private void AllocateNested(PdfContentStreamContainer nested, HashSet<PdfCosDictionary> processedDictionaries)
        {
            object container = nested.ContentStreamContainer;

            // Add fails when the container is already on the call chain, for example a form that
            // draws itself, and that container is then skipped. Containers are removed again when
            // done, so a form drawn twice in a row is processed twice.
            if (!activeContainers.Add(container))
            {
                return;
            }

            PdfContentStreamContainer currentContext = context;

            context = nested;

            try
            {
                Allocate(processedDictionaries);
            }
            finally
            {
                // Restored in finally, so an exception in the nested pass still leaves context and
                // activeContainers as they were.
                context = currentContext;
                activeContainers.Remove(container);
            }
        }

        /// <summary>
        /// Transforms the specified operator.
        /// </summary>
        /// <param name="input">The operator.</param>
        /// <param name="output">The output operators.</param>
        protected virtual void TransformOperator(PdfContentStreamOperator input, List<PdfContentStreamOperator> output)
        {
            // Default behaviour: every operator passes through unchanged.
            output.Add(input);
        }

        /// <summary>
        /// Transforms the shading.
        /// </summary>
        /// <param name="shading">The shading.</param>
        protected virtual void TransformShading(PdfShading shading)
        {
        }

        /// <summary>
        /// Hook that Allocate calls before the content is parsed.
        /// </summary>
        protected virtual void Setup()
        {
        }

        /// <summary>
        /// Hook that Allocate calls as its last step.
        /// </summary>
        protected virtual void CleanUp()
        {

        }

        #endregion
    }
}
