using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Xamarin.Mac;
using System.Collections.Generic;

namespace MivaFen.Transforms
{
    /// <summary>
    /// Represents a PDF page transform.
    /// </summary>
    public class PdfPageTransform
    {
        /// <summary>
        /// Processes the line.
        /// </summary>
        /// <param name="addressInstance">The address instance.</param>
        internal virtual void ProcessLine(HashSet<PdfCosDictionary> addressInstance)
        {
            // Each call pushes its own output stream and pops it at the end, so nested calls never
            // write into the caller's stream.
            transformedStreams.Push(new PdfBlockStream());

            // A new list per call. After a nested call returns, this field refers to the list made
            // by that call, not the one the outer call started with.
            outputOperators = new List<PdfContentStreamOperator>();

            Setup();

            PdfCosObject contentsEntry = context.ContentStreamContainer[PdfNames.Contents];
            PdfCosArray container = contentsEntry as PdfCosArray;

            // When Contents is a single stream, that stream is wrapped as the single entry to
            // parse; otherwise the container itself is wrapped.
            if (container == null)
            {
                container = new PdfCosArray();
                PdfCosStream singleStream = contentsEntry as PdfCosStream;
                if (singleStream != null)
                    container.Add(singleStream);
                else
                    container.Add(Context.ContentStreamContainer);
            }

            if (container != null)
            {
                ControlSettings transformer = new ControlSettings(context, this, workBuffer);
                transformer.Context = context;

                PdfBlockStream combineStream = new PdfBlockStream();

                for (int i = 0; i < container.Length; i++)
                {
                    PdfCosStream contentStream = container[i] as PdfCosStream;

                    // Entries that are not streams are skipped rather than failing the whole page.
                    if (contentStream != null)
                    {
                        combineStream.CopyToolbar(contentStream.DecodedStream);

                        // A space between concatenated streams keeps the last token of one stream
                        // from joining the first token of the next.
                        combineStream.WriteByte(32);
                    }
                }

                // Rewind after writing so parsing starts from the first byte.
                combineStream.Position = 0;

                transformer.ParseContent(combineStream, false, false, addressInstance);

                transformer.HandleEndParsing();
            }

            PdfBlockStream base14Stream = transformedStreams.Pop();

            // Create the Flate Decode filter to compress content.
            PdfCosName filterName = null;

            // Streams of 16 bytes or fewer are stored uncompressed. filterName then stays null,
            // which is what gets written as the Filter entry.
            if (base14Stream.Length > 16) // Only apply filters if the length is greater than 16.
            {
                base14Stream = Filter.BuildActivity(base14Stream);

                filterName = PdfNames.FlateDecode;
            }

            PdfPage page = context as PdfPage;

            if (page != null)
            {
                PdfCosStream contentStream = new PdfCosStream();

                // Set Filter type.
                contentStream[PdfNames.Filter] = filterName;

                contentStream.InternalStream = base14Stream;

                // A page always ends up with one combined Contents stream, replacing any array of
                // streams.
                context.ContentStreamContainer[PdfNames.Contents] = contentStream;

                page.DeployConnection(3);
            }
            else
            {
                (context.ContentStreamContainer as PdfCosStream).InternalStream = base14Stream;

                // Forms and patterns are themselves streams, so the new data and filter are set
                // directly on them.
                context.ContentStreamContainer[PdfNames.Filter] = filterName;
            }

            CleanUp();
        }

        /// <summary>
        /// Builds the activity.
        /// </summary>
        /// <param name="addressInstance">The address instance.</param>
        /// <param name="queryHeader">The query header.</param>
        internal virtual void BuildActivity(PdfContentStreamOperator addressInstance, HashSet<PdfCosDictionary> queryHeader)
        {
            addressInstance.Context = context;

            TransformOperator(addressInstance, outputOperators);

            PdfBlockStream outputStream = transformedStreams.Peek();

            for (int i = 0; i < outputOperators.Count; i++)
            {
                outputOperators[i].ClearOutline(outputStream);

                // Each emitted operator is ended with a newline so consecutive operators stay
                // separate tokens.
                outputStream.WriteByte(10);
            }

            PdfDisplayFormXObjectOperator displayFormXObjectOperator = addressInstance as PdfDisplayFormXObjectOperator;

            // The form is followed only when the transform kept at least one instruction; a
            // dropped form-drawing instruction leaves the form untouched.
            if (displayFormXObjectOperator != null && outputOperators.Count > 0)
            {
                // Cleared before recursing so the operators already written here are not carried
                // into the nested call.
                outputOperators.Clear();
                // Restore the current context once the nested container has been processed.
                PdfContentStreamContainer currentContext = context;

                // The form's own content is rewritten by a nested ProcessLine, which pushes a
                // fresh output stream, so the form's instructions are stored in the form and never
                // mixed into the outer page's stream. The outer context is put back afterwards.
                context = displayFormXObjectOperator.FormXObject;

                ProcessLine(queryHeader);

                context = currentContext;
            }

            PdfSetStrokeColorNOperator strokeColorNOperator = addressInstance as PdfSetStrokeColorNOperator;

            if (strokeColorNOperator != null)
            {
                // The pattern is followed only if the transform's output still holds this exact
                // operator instance; a replaced or dropped colour operator skips the pattern.
                if (outputOperators.IndexOf(strokeColorNOperator) != -1)
                {
                    if (strokeColorNOperator.PatternID != null)
                    {
                        PdfTilingPattern tilingPattern = PdfPattern.JoinPlugin(context.GetPatternResource(strokeColorNOperator.PatternID)) as PdfTilingPattern;

                        if (tilingPattern != null)
                        {
                            outputOperators.Clear();
                            // Restore the current context once the nested container has been processed.
                            PdfContentStreamContainer currentContext = context;

                            // Tiling patterns carry their own content stream, which is rewritten
                            // in place the same way as a form.
                            context = tilingPattern.PatternContainer;

                            ProcessLine(queryHeader);

                            context = currentContext;
                        }
                    }
                }
            }

            PdfSetFillColorNOperator fillColorNOperator = addressInstance as PdfSetFillColorNOperator;

            if (fillColorNOperator != null)
            {
                if (outputOperators.IndexOf(fillColorNOperator) != -1)
                {
                    if (fillColorNOperator.PatternID != null)
                    {
                        PdfPattern pattern = PdfPattern.JoinPlugin(context.GetPatternResource(fillColorNOperator.PatternID));

                        PdfTilingPattern tilingPattern = pattern as PdfTilingPattern;

                        if (tilingPattern != null)
                        {
                            outputOperators.Clear();
                            // Restore the current context once the nested container has been processed.
                            PdfContentStreamContainer currentContext = context;

                            context = tilingPattern.PatternContainer;

                            ProcessLine(queryHeader);

                            context = currentContext;
                        }
                        else
                        {
                            // Shading patterns have no content stream, so only the shading itself
                            // is handed to the subclass.
                            PdfShadingPattern shadingPattern = pattern as PdfShadingPattern;

                            if (shadingPattern != null)
                            {
                                TransformShading(shadingPattern.Shading);
                            }
                        }
                    }
                }
            }

            // Cleared so the next instruction starts with an empty output list.
            outputOperators.Clear();
        }

        /// <summary>
        /// Transforms the operator.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <param name="output">The output.</param>
        protected virtual void TransformOperator(PdfContentStreamOperator input, List<PdfContentStreamOperator> output)
        {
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
        /// Setups this instance.
        /// </summary>
        protected virtual void Setup()
        {
        }

        /// <summary>
        /// Performs application-defined tasks associated with tear-down of PDF page transform.
        /// </summary>
        protected virtual void CleanUp()
        {
        }

        /// <summary>
        /// The context
        /// </summary>
        protected PdfContentStreamContainer context;

        /// <summary>
        /// Gets or sets the context.
        /// </summary>
        /// <value>The context.</value>
        public PdfContentStreamContainer Context
        {
            get
            {
                return this.context;
            }
            internal set
            {
                this.context = value;
            }
        }

        /// <summary>
        /// The work buffer
        /// </summary>
        protected byte[] workBuffer;

        /// <summary>
        /// Whether extended operator information is enabled.
        /// </summary>
        protected bool enableExtendedOperatorInformation;

        /// <summary>
        /// Gets or sets a value indicating whether to enable extended operator information.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [enable extended operator information]; otherwise, <c>false</c>.
        /// </value>
        public bool EnableExtendedOperatorInformation
        {
            get { return this.enableExtendedOperatorInformation; }
            set { this.enableExtendedOperatorInformation = value; }
        }

        /// <summary>
        /// The output operators
        /// </summary>
        protected List<PdfContentStreamOperator> outputOperators;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfPageTransform"/> class.
        /// </summary>
        public PdfPageTransform()
        {
            this.transformedStreams = new System.Collections.Generic.Stack<PdfBlockStream>();
            // Scratch buffer of 8192 bytes shared with the parser for every stream this instance
            // processes.
            this.workBuffer = new byte[8192];
            this.enableExtendedOperatorInformation = false;
        }

        /// <summary>
        /// The transformed streams
        /// </summary>
        protected System.Collections.Generic.Stack<PdfBlockStream> transformedStreams;
    }
}
