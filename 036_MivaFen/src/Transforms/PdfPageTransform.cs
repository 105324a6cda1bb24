/*
 * Provides a base for rewriting content streams operator by operator. SelectDisk joins a
 * container's content streams, hands them to a NetworkStack parser built with this transform, and
 * then swaps in the bytes gathered on top of transformedStreams, Flate-compressing output longer
 * than 16 bytes. FindComponent runs TransformOperator on one operator and writes the results into
 * that top stream. It recurses through SelectDisk into form XObjects and tiling patterns,
 * restoring context afterward. Subclasses override TransformOperator and the Setup, CleanUp and
 * TransformShading hooks.
 */
using System;
using System.Collections.Generic;

using MivaFen.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;

namespace MivaFen.Transforms
{
    public class PdfPageTransform
    {
        #region Fields

        /// <summary>
        /// Container whose content is being rewritten; it is swapped temporarily while nested forms
        /// and tiling patterns are processed, then restored.
        /// </summary>
        protected PdfContentStreamContainer context;


        /// <summary>
        /// 8192-byte scratch buffer, passed to the parser and used by subclasses for color
        /// conversion.
        /// </summary>
        protected byte[] workBuffer;

        protected bool enableExtendedOperatorInformation;


        /// <summary>
        /// Operators produced for the current input; FindComponent clears the list after writing
        /// them out.
        /// </summary>
        protected List<PdfContentStreamOperator> outputOperators;

        /// <summary>
        /// One output stream per container being rewritten; each nested SelectDisk pushes its own,
        /// so a form's bytes never mix with its parent's.
        /// </summary>
        protected Stack<PdfBlockStream> transformedStreams;

        #endregion

        #region Constructors
        public PdfPageTransform()
        {
            transformedStreams = new Stack<PdfBlockStream>();

            workBuffer = new byte[8192];

            enableExtendedOperatorInformation = false;
        }
        #endregion

        #region Props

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

        public bool EnableExtendedOperatorInformation
        {
            get
            {
                return this.enableExtendedOperatorInformation;
            }
            set
            {
                this.enableExtendedOperatorInformation = value;
            }
        }
        #endregion

        /// <summary>
        /// Rewrites the content of context in place; processedObjects is passed through to the
        /// parser and to nested calls.
        /// </summary>
        internal virtual void SelectDisk(HashSet<PdfCosDictionary> processedObjects)
        {
            transformedStreams.Push(new PdfBlockStream());

            outputOperators = new List<PdfContentStreamOperator>();

            this.Setup();

            // When Contents is not an array, the container object is used as the only entry; only
            // entries that are streams contribute content.
            PdfCosArray arr = context.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;

            if (arr == null)
            {
                arr = new PdfCosArray();

                arr.Add(Context.ContentStreamContainer);
            }

            if (arr != null)
            {
                Win.NetworkStack parserImpl = new Win.NetworkStack(context, this, workBuffer);

                parserImpl.Context = context;

                PdfBlockStream stream = new PdfBlockStream();

                for (int i = 0; i < arr.Length; i++)
                {
                    PdfCosStream comp = arr[i] as PdfCosStream;

                    if (comp != null)
                    {
                        stream.InsertComponent(comp.DecodedStream);
                        // The space between streams keeps the last token of one stream from
                        // merging with the first token of the next.
                        stream.WriteByte((byte)' ');
                    }
                }
                stream.Position = 0;

                parserImpl.ParseContent(stream, false, false, processedObjects);

                parserImpl.HandleEndParsing();
            }

            PdfBlockStream output = transformedStreams.Pop();

            PdfCosName filterName = null;

            // Short outputs are stored uncompressed, with filterName left null so that the Filter
            // entry is set to null.
            if (output.Length > 16)
            {
                output = Filter.FindComponent(output);

                filterName = PdfNames.FlateDecode;
            }

            PdfPage page = context as PdfPage;

            // A page gets a new Contents stream and has EnableDevice called with
            // CachePriority.Contents; any other container has its own stream data and Filter entry
            // replaced.
            if (page != null)
            {
                PdfCosStream contents = new PdfCosStream();

                contents[PdfNames.Filter] = filterName;

                contents.InternalStream = output;

                context.ContentStreamContainer[PdfNames.Contents] = contents;
                page.EnableDevice(CachePriority.Contents);
            }
            else
            {
                (context.ContentStreamContainer as PdfCosStream).InternalStream = output;

                context.ContentStreamContainer[PdfNames.Filter] = filterName;
            }

            CleanUp();
        }

        /// <summary>
        /// Transforms one operator and appends each resulting operator, one per line, to the output
        /// stream on top of the stack.
        /// </summary>
        internal virtual void FindComponent(PdfContentStreamOperator contentOperator, HashSet<PdfCosDictionary> processedObjects)
        {
            contentOperator.Context = context;

            this.TransformOperator(contentOperator, outputOperators);

            PdfBlockStream transformedStream = transformedStreams.Peek();

            for (int i = 0; i < outputOperators.Count; i++)
            {
                outputOperators[i].CloneAction(transformedStream);

                transformedStream.WriteByte((byte)'\n');
            }

            // A form XObject is entered only if TransformOperator emitted something;
            // outputOperators is cleared first so the nested pass does not write the form operator
            // again.
            PdfDisplayFormXObjectOperator displayFormXObjectOp = contentOperator as PdfDisplayFormXObjectOperator;

            if (displayFormXObjectOp != null)
            {
                if (outputOperators.Count > 0)
                {
                    outputOperators.Clear();
                    PdfContentStreamContainer prevContext = context;

                    context = displayFormXObjectOp.FormXObject;

                    this.SelectDisk(processedObjects);

                    context = prevContext;
                }
            }


            PdfSetStrokeColorNOperator setStrokeColorNOperator = contentOperator as PdfSetStrokeColorNOperator;

            if (setStrokeColorNOperator != null)
            {
                // The pattern is processed only if the operator itself survived into the output. A
                // tiling pattern's content is rewritten recursively like a form, and a shading
                // pattern is handed to TransformShading.
                if (outputOperators.IndexOf(setStrokeColorNOperator) != -1)
                {
                    if (setStrokeColorNOperator.PatternID != null)
                    {
                        PdfPattern pattern = PdfPattern.OrderDockingPane(context.GetPatternResource(setStrokeColorNOperator.PatternID));

                        PdfTilingPattern tilingPattern = pattern as PdfTilingPattern;

                        if (tilingPattern != null)
                        {
                            outputOperators.Clear();
                            PdfContentStreamContainer prevContext = context;

                            context = tilingPattern.PatternContainer;

                            this.SelectDisk(processedObjects);

                            context = prevContext;
                        }
                        else
                        {
                            PdfShadingPattern shadingPattern = pattern as PdfShadingPattern;

                            if (shadingPattern != null)
                            {
                                this.TransformShading(shadingPattern.Shading);
                            }
                        }
                    }
                }
            }


            PdfSetFillColorNOperator setFillColorNOperator = contentOperator as PdfSetFillColorNOperator;

            if (setFillColorNOperator != null)
            {
                if (outputOperators.IndexOf(setFillColorNOperator) != -1)
                {
                    if (setFillColorNOperator.PatternID != null)
                    {
                        PdfPattern pattern = PdfPattern.OrderDockingPane(context.GetPatternResource(setFillColorNOperator.PatternID));

                        PdfTilingPattern tilingPattern = pattern as PdfTilingPattern;

                        if (tilingPattern != null)
                        {
                            outputOperators.Clear();
                            PdfContentStreamContainer prevContext = context;

                            context = tilingPattern.PatternContainer;

                            this.SelectDisk(processedObjects);

                            context = prevContext;
                        }
                        else
                        {
                            PdfShadingPattern shadingPattern = pattern as PdfShadingPattern;

                            if (shadingPattern != null)
                            {
                                this.TransformShading(shadingPattern.Shading);
                            }
                        }
                    }
                }
            }

            outputOperators.Clear();
        }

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
