/*
 * Runs a content transform over a page, or over a nested form or pattern stream. Transform joins
 * the container's content streams and hands them to a parser built with this instance. The
 * rewritten operators collect in the stream on top of transformedStreams, which is then stored
 * back into the container, flate-encoded when longer than 16 bytes. ProcessOperator runs each
 * operator through the overridable TransformOperator and writes the results. It descends into form
 * XObjects and tiling patterns by swapping context and calling Transform again. Subclasses change
 * behaviour through TransformOperator, TransformShading, Setup and CleanUp.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.NetCore;

namespace MivaFen.Transforms
{
    public class PdfPageTransform
    {
        /// <summary>
        /// Scratch list that TransformOperator fills for one input operator; ProcessOperator clears
        /// it before returning.
        /// </summary>
        protected List<PdfContentStreamOperator> outputOperators;
        protected PdfContentStreamContainer context;
        /// <summary>
        /// One output buffer per container being transformed. Transform pushes it, ProcessOperator
        /// writes to the top one, and Transform pops it when its container is done, so a nested
        /// form's output never mixes with its parent's.
        /// </summary>
        protected Stack<PdfBlockStream> transformedStreams;
        /// <summary>
        /// 4 KB byte buffer shared by subclasses for colour and sample conversion.
        /// </summary>
        protected byte[] workBuffer;
        /// <summary>
        /// Containers on the current nesting path, compared by reference, so a form or pattern that
        /// refers back to itself is not entered twice.
        /// </summary>
        private readonly List<object> activeContainers = new List<object>();

        /// <summary>
        /// Initializes new instance of the PageContentTransform
        /// </summary>
        public PdfPageTransform()
        {
            transformedStreams = new Stack<PdfBlockStream>();
            workBuffer = new byte[4 * 1024];
        }

        public PdfContentStreamContainer Context
        {
            get
            {
                return context;
            }
            internal set
            {
                context = value;
            }
        }

        internal virtual void Transform()
        {
            transformedStreams.Push(new PdfBlockStream());
            outputOperators = new List<PdfContentStreamOperator>();

            Setup();

            var contents = context.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;

            // A Contents entry that is not an array is either one stream or missing. When it is
            // missing, the container itself is parsed, as for a form or tiling pattern whose
            // content is its own stream.
            if (contents == null)
            {
                contents = new PdfCosArray();
                // A page whose Contents entry is a single stream parses that stream.
                PdfCosStream singleStream = context.ContentStreamContainer[PdfNames.Contents] as PdfCosStream;
                if (singleStream != null)
                    contents.Add(singleStream);
                else
                    contents.Add(Context.ContentStreamContainer);
            }

            if (contents != null)
            {
                PageTransformContentParser parser = new PageTransformContentParser(this);
                parser.Context = context;

                PdfBlockStream contentStream = new PdfBlockStream();

                for (int i = 0; i < contents.Length; i++)
                {
                    PdfCosStream contentStreamItem = contents[i] as PdfCosStream;
                    if (contentStreamItem != null)
                    {
                        contentStream.LoadFromStream(contentStreamItem.DecodedStream);
                        // A space after each stream keeps the last token of one stream from
                        // running into the first token of the next.
                        contentStream.WriteByte(32);
                    }
                }

                contentStream.Position = 0;

                parser.ParseContent(contentStream, false, false);
                parser.HandleEndParsing();
            }

            PdfBlockStream toStoreStream = transformedStreams.Pop();
            PdfCosName filter = null;
            // Output of 16 bytes or less is stored raw with a null Filter.
            if (toStoreStream.Length > 16)
            {
                toStoreStream = StreamFilters.FlateEncode(toStoreStream);
                filter = PdfNames.FlateDecode;
            }

            PdfPage page = context as PdfPage;
            // A page gets a fresh Contents stream that replaces any array. A form or pattern is
            // itself a stream, so its data and Filter are overwritten in place.
            if (page != null)
            {
                PdfCosStream toStore = new PdfCosStream();
                toStore[PdfNames.Filter] = filter;
                toStore.InternalStream = toStoreStream;
                context.ContentStreamContainer[PdfNames.Contents] = toStore;
                page.BuildGraphics(3);
            }
            else
            {
                (context.ContentStreamContainer as PdfCosStream).InternalStream = toStoreStream;
                context.ContentStreamContainer[PdfNames.Filter] = filter;
            }

            CleanUp();
        }

        internal void ProcessOperator(PdfContentStreamOperator input)
        {
            // Every operator TransformOperator produces is written to the current buffer, each
            // followed by a newline.
            input.Context = context;
            TransformOperator(input, outputOperators);

            PdfBlockStream wr = transformedStreams.Peek();

            for (int i = 0; i < outputOperators.Count; i++)
            {
                outputOperators[i].Write(wr);
                wr.WriteByte(10);
            }

            PdfDisplayFormXObjectOperator formXObjectOp = input as PdfDisplayFormXObjectOperator;
            // A form is entered only when the transform produced output for its Do, which has
            // already been written to the parent's buffer at this point.
            if (formXObjectOp != null && outputOperators.Count > 0)
            {
                outputOperators.Clear();
                TransformNested(formXObjectOp.FormXObject);
            }

            PdfSetStrokeColorNOperator strokeColorNOp = input as PdfSetStrokeColorNOperator;
            if (strokeColorNOp != null)
            {
                // A pattern is followed only when this same scn instance is in the output, so a
                // transform that replaces or drops the operator also skips the pattern. A tiling
                // pattern's content is transformed like a form; a shading pattern goes to
                // TransformShading.
                if (outputOperators.IndexOf(strokeColorNOp) != -1)
                {
                    if (strokeColorNOp.PatternID != null)
                    {
                        PdfPattern pattern = PdfPattern.FromCosDictionary(context.GetPatternResource(strokeColorNOp.PatternID));

                        PdfTilingPattern tilingPattern = pattern as PdfTilingPattern;
                        if (tilingPattern != null)
                        {
                            outputOperators.Clear();
                            TransformNested(tilingPattern.PatternContainer);
                        }
                        else
                        {
                            PdfShadingPattern shadingPattern = pattern as PdfShadingPattern;
                            if (shadingPattern != null)
                            {
                                TransformShading(shadingPattern.Shading);
                            }
                        }
                    }
                }
            }

            PdfSetFillColorNOperator fillColorNOp = input as PdfSetFillColorNOperator;
            if (fillColorNOp != null)
            {
                if (outputOperators.IndexOf(fillColorNOp) != -1)
                {
                    if (fillColorNOp.PatternID != null)
                    {
                        PdfPattern pattern = PdfPattern.FromCosDictionary(context.GetPatternResource(fillColorNOp.PatternID));

                        PdfTilingPattern tilingPattern = pattern as PdfTilingPattern;
                        if (tilingPattern != null)
                        {
                            outputOperators.Clear();
                            TransformNested(tilingPattern.PatternContainer);
                        }
                        else
                        {
                            PdfShadingPattern shadingPattern = pattern as PdfShadingPattern;
                            if (shadingPattern != null)
                            {
                                TransformShading(shadingPattern.Shading);
                            }
                        }
                    }
                }
            }

            outputOperators.Clear();
        }

        private void TransformNested(PdfContentStreamContainer nested)
        {
            object container = nested.ContentStreamContainer;
            foreach (var active in activeContainers)
            {
                if (ReferenceEquals(active, container))
                {
                    return;
                }
            }

            activeContainers.Add(container);
            // The finally block restores the caller's context and path entry even if Transform
            // throws, so the parent's parse continues with its own context.
            var oldContext = context;
            try
            {
                context = nested;
                Transform();
            }
            finally
            {
                context = oldContext;
                activeContainers.RemoveAt(activeContainers.Count - 1);
            }
        }

        /// <summary>
        /// Parses a collection of content stream operators and transforms them to new 
        /// content stream operators
        /// </summary>
        /// <param name="input">Operators to transform</param>
        /// <param name="output">Outputs transformed operators</param>
        protected virtual void TransformOperator(PdfContentStreamOperator input, List<PdfContentStreamOperator> output)
        {
            output.Add(input);
        }

        protected virtual void TransformShading(PdfShading shading)
        {
        }

        protected virtual void Setup()
        {
        }

        protected virtual void CleanUp()
        {
        }
    }
}
