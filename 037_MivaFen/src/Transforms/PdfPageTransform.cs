/*
 * Rewrites the content of a page or other content container by parsing its operators, passing each
 * one through an overridable transform, and writing the result back into the container.
 * CloseConnection runs one pass: it pushes a fresh output stream, parses the decoded content with
 * a CommandEditor bound to this object, and then stores the written stream, Flate-filtered when it
 * is long enough. SelectAssistant handles one operator and writes its transformed output to the
 * stream on top of transformedStreams. It descends into form XObjects and tiling patterns through
 * TransformNested, which swaps the context and reenters CloseConnection. Setup, CleanUp,
 * TransformOperator and TransformShading are the hooks that subclasses override.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Graphics.Operators;
using MivaFen.Wpf;
using MivaFen.Graphics;

namespace MivaFen.Transforms
{
    public class PdfPageTransform
    {
        protected PdfContentStreamContainer context;
        /// <summary>
        /// Scratch buffer of 8192 bytes handed to each CommandEditor this class creates.
        /// </summary>
        protected byte[] workBuffer;
        protected bool enableExtendedOperatorInformation;
        /// <summary>
        /// Operators produced for the current input operator; TransformOperator fills it and it is
        /// emptied again before the next operator.
        /// </summary>
        protected List<PdfContentStreamOperator> outputOperators;
        /// <summary>
        /// One output stream per nesting level: CloseConnection pushes and pops its own, so after a
        /// nested pass the outer stream is back on top.
        /// </summary>
        protected Stack<PdfBlockStream> transformedStreams;
        /// <summary>
        /// Containers currently being transformed further up the recursion, keyed as in
        /// TransformNested, so a form or pattern that reaches itself again is skipped.
        /// </summary>
        private readonly HashSet<object> activeContainers = new HashSet<object>();

        public PdfPageTransform()
        {
            this.transformedStreams = new Stack<PdfBlockStream>();
            this.workBuffer = new byte[8192];
            this.enableExtendedOperatorInformation = false;
        }

        public PdfContentStreamContainer Context
        {
            get { return context; }
            internal set { context = value; }
        }

        public bool EnableExtendedOperatorInformation
        {
            get { return enableExtendedOperatorInformation; }
            set { enableExtendedOperatorInformation = value; }
        }

        /// <summary>
        /// Runs one full pass over the current context and is reentered by TransformNested for
        /// nested containers, so each pass keeps its own pushed stream and a fresh operator list.
        /// </summary>
        internal virtual void CloseConnection(HashSet<PdfCosDictionary> handlerHeader)
        {
            this.transformedStreams.Push(new PdfBlockStream());
            this.outputOperators = new List<PdfContentStreamOperator>();
            Setup();
            PdfCosArray arrayObject;
            PdfCosObject contentsEntry = this.context.ContentStreamContainer[PdfNames.Contents];
            arrayObject = contentsEntry as PdfCosArray;
            // Contents may be an array of streams, a single stream, or neither; in the last case
            // the container itself is parsed as the one content stream.
            if (arrayObject == null)
            {
                arrayObject = new PdfCosArray();
                PdfCosStream singleStream = contentsEntry as PdfCosStream;
                if (singleStream != null)
                    arrayObject.Add(singleStream);
                else
                    arrayObject.Add(Context.ContentStreamContainer);
            }
            if (arrayObject != null)
            {
                CommandEditor parser = new CommandEditor(context, this, this.workBuffer);

                parser.Context = context;

                var buffer = new PdfBlockStream();

                for (int i = 0; i < arrayObject.Length; i++)
                {
                    PdfCosStream stream = arrayObject[i] as PdfCosStream;
                    if (stream != null)
                    {
                        buffer.EditCommand(stream.DecodedStream);
                        // A space after each stream keeps the last token of one stream from
                        // merging with the first token of the next when they are parsed as one
                        // buffer.
                        buffer.WriteByte(32);
                    }
                }

                // Rewind the concatenated buffer so parsing starts at its first byte.
                buffer.Position = 0;
                parser.ParseContent(buffer, false, false, handlerHeader);
                parser.HandleEndParsing();
            }
            PdfBlockStream bufferStream; bufferStream = this.transformedStreams.Pop();
            PdfCosName streamFilter = null;
            // Output of 16 bytes or fewer is stored unfiltered with a null Filter; longer output
            // goes through Filter.SelectAssistant and is tagged FlateDecode.
            if (bufferStream.Length > 16)
            {
                bufferStream = MivaFen.Core.Filters.Filter.SelectAssistant(bufferStream);
                streamFilter = PdfNames.FlateDecode;
            }

            PdfPage page;
            page = context as PdfPage;

            // A page gets a new Contents stream that replaces any former array; a non-page
            // container is itself a stream, whose data and Filter are overwritten in place.
            if (page != null)
            {
                var contentsStream = new PdfCosStream();
                contentsStream[MivaFen.Core.PdfNames.Filter] = streamFilter;
                contentsStream.InternalStream = bufferStream;
                this.context.ContentStreamContainer[PdfNames.Contents] = contentsStream;

                page.CloseFunction(3);
            }
            else
            {
                (this.context.ContentStreamContainer as PdfCosStream).InternalStream = bufferStream;
                this.context.ContentStreamContainer[PdfNames.Filter] = streamFilter;
            }
            CleanUp();
        }

        /// <summary>
        /// Handles one parsed operator: TransformOperator decides what is emitted, each emitted
        /// operator is written with a trailing newline, and the list is cleared at the end so the
        /// next call starts empty.
        /// </summary>
        internal virtual void SelectAssistant(PdfContentStreamOperator handlerHeader, HashSet<PdfCosDictionary> timerID)
        {
            handlerHeader.Context = this.context;

            TransformOperator(handlerHeader, this.outputOperators);

            var outputStream = this.transformedStreams.Peek();
            for (int i = 0; i < outputOperators.Count; i++)
            {
                outputOperators[i].JoinActivator(outputStream);
                outputStream.WriteByte((byte)'\n');
            }

            //-- handle form xobject
            PdfDisplayFormXObjectOperator formXObject;
            formXObject = handlerHeader as PdfDisplayFormXObjectOperator;

            // A form XObject is descended into only when the transform kept at least one operator
            // for it, so a dropped form operator leaves the form untouched.
            if (formXObject != null && outputOperators.Count > 0)
            {
                outputOperators.Clear();
                TransformNested(formXObject.FormXObject, timerID);
            }
            //-- handle pattern
            PdfSetStrokeColorNOperator strokeSetOperator;
            strokeSetOperator = handlerHeader as PdfSetStrokeColorNOperator;

            if (strokeSetOperator != null)
            {
                // Pattern content is rewritten only when the color operator itself survived the
                // transform, and only for tiling patterns, whose content is a nested container.
                if (outputOperators.IndexOf(strokeSetOperator) != -1)
                {
                    if (strokeSetOperator.PatternID != null)
                    {
                        PdfTilingPattern tilingPattern;
                        tilingPattern = PdfPattern.AttachEmulator(context.GetPatternResource(strokeSetOperator.PatternID)) as PdfTilingPattern;
                        if (tilingPattern != null)
                        {
                            outputOperators.Clear();

                            TransformNested(tilingPattern.PatternContainer, timerID);
                        }
                    }
                }
            }

            PdfSetFillColorNOperator nonStrokeSetOperator;
            nonStrokeSetOperator = handlerHeader as PdfSetFillColorNOperator;

            if (nonStrokeSetOperator != null && outputOperators.IndexOf(nonStrokeSetOperator) != -1)
            {
                if (nonStrokeSetOperator.PatternID != null)
                {
                    var patternObject = PdfPattern.AttachEmulator(context.GetPatternResource(nonStrokeSetOperator.PatternID));

                    PdfTilingPattern tilingPattern;
                    tilingPattern = patternObject as PdfTilingPattern;

                    if (tilingPattern != null)
                    {
                        outputOperators.Clear();

                        TransformNested(tilingPattern.PatternContainer, timerID);
                    }
                    else
                    {
                        // A shading pattern has no content stream, so it goes to the
                        // TransformShading hook instead of a nested pass.
                        var shadingPattern = patternObject as PdfShadingPattern;
                        if (shadingPattern != null)
                            TransformShading(shadingPattern.Shading);
                    }
                }
            }
            outputOperators.Clear();
        }

        private void TransformNested(PdfContentStreamContainer nested, HashSet<PdfCosDictionary> timerID)
        {
            // The key is the container's dictionary when there is one, so the same object reached
            // through different wrappers is recognised; a failed Add means the container is
            // already open higher up.
            object key = nested.ContentStreamContainer ?? (object)nested;
            if (!this.activeContainers.Add(key))
                return;

            // The outer context is restored in finally, even on an exception, so the caller's
            // remaining operators still apply to the outer container.
            PdfContentStreamContainer tmpContext; tmpContext = context;
            context = nested;
            try
            {
                CloseConnection(timerID);
            }
            finally
            {
                context = tmpContext;
                this.activeContainers.Remove(key);
            }
        }

        /// <summary>
        /// By default every operator passes through unchanged; an override may add nothing, the
        /// input, or replacements to output.
        /// </summary>
        protected virtual void TransformOperator(PdfContentStreamOperator input, List<PdfContentStreamOperator> output)
        {
            output.Add(input);
        }

        /// <summary>
        /// Called with the shading of a fill pattern; does nothing by default.
        /// </summary>
        protected virtual void TransformShading(PdfShading shading)
        {
        }

        /// <summary>
        /// Setup and CleanUp bracket every CloseConnection pass, nested ones included.
        /// </summary>
        protected virtual void Setup()
        {
        }

        protected virtual void CleanUp()
        {
        }
    }
}
