/*
 * Base transform that rewrites the content of a page, form XObject or tiling pattern container.
 * BatchBuildTreeNode concatenates the container's content streams and hands them to a
 * DirectoryDictionary parser along with this transform. It then stores what was written to the top
 * of transformedStreams back as the container's content. UpdateOptions takes one operator, runs it
 * through the overridable TransformOperator and writes out the result. It recurses into form
 * XObjects and tiling patterns, saving and restoring context around each nested pass. Setup,
 * CleanUp, TransformOperator and TransformShading are the hooks that subclasses override.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Graphics.Operators;
using MivaFen.Core.Cos;
using CosName = MivaFen.Core.PdfNames;
using MivaFen.Content;
using MivaFen.Graphics;
using MivaFen.Core.Filters;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Transforms
{
    public class PdfPageTransform
    {
        protected PdfContentStreamContainer context;
        /// <summary>
        /// Shared 8192-byte scratch buffer, also handed to the parser; subclasses use it for colour
        /// conversion.
        /// </summary>
        protected byte[] workBuffer;
        protected bool enableExtendedOperatorInformation;
        /// <summary>
        /// Operators produced for the current input operator. The list is cleared after they are
        /// written and replaced by a new list at the start of every pass, nested ones included.
        /// </summary>
        protected List<PdfContentStreamOperator> outputOperators;
        /// <summary>
        /// One output stream per active pass: a nested pass for a form or pattern pushes its own
        /// stream, so its output stays apart from the enclosing container's.
        /// </summary>
        protected Stack<PdfBlockStream> transformedStreams;

        public PdfPageTransform()
        {
            transformedStreams = new Stack<PdfBlockStream>();
            workBuffer = new byte[8192];
            enableExtendedOperatorInformation = false;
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

        internal virtual void BatchBuildTreeNode(HashSet<PdfCosDictionary> docContainer)
        {
            // Setup runs on every pass, nested ones included, after the output stream and operator
            // list are ready.
            transformedStreams.Push(new PdfBlockStream());
            outputOperators = new List<PdfContentStreamOperator>();
            Setup();

            PdfCosArray contentStreams = context.ContentStreamContainer[CosName.Contents] as PdfCosArray;
            // A container whose Contents is a single stream uses that stream; a container with no
            // Contents entry is itself a stream, such as a form or tiling pattern, so it is
            // processed as its own single content stream.
            if (contentStreams == null)
            {
                contentStreams = new PdfCosArray();
                PdfCosStream singleContents = context.ContentStreamContainer[CosName.Contents] as PdfCosStream;
                if (singleContents != null)
                {
                    contentStreams.Add(singleContents);
                }
                else
                {
                    contentStreams.Add(Context.ContentStreamContainer);
                }
            }
            if (contentStreams != null)
            {
                DirectoryDictionary parser = new DirectoryDictionary(context, this, workBuffer);
                parser.Context = context;

                // Parts of a Contents array are joined with a space between them, so a token at
                // the end of one stream is not merged with the start of the next.
                PdfBlockStream concatenatedContentStreams = new PdfBlockStream();
                for (int i = 0; i < contentStreams.Length; i++)
                {
                    PdfCosStream contentStream = contentStreams[i] as PdfCosStream;
                    if (contentStream != null)
                    {
                        concatenatedContentStreams.ProcessNetwork(contentStream.DecodedStream);
                        concatenatedContentStreams.WriteByte(32); // space character
                    }
                }

                concatenatedContentStreams.Position = 0;

                parser.ParseContent(concatenatedContentStreams, false, false, docContainer);
                parser.HandleEndParsing();
            }
            // Pop the stream this pass wrote to. Output longer than 16 bytes goes through
            // Filter.BatchBuildTreeNode and is marked FlateDecode; shorter output is stored with a
            // null Filter.
            PdfBlockStream transformedContentStream = transformedStreams.Pop();

            PdfCosName filter = null;
            if (transformedContentStream.Length > 16)
            {
                transformedContentStream = Filter.BatchBuildTreeNode(transformedContentStream);
                filter = CosName.FlateDecode;
            }

            // A page gets a new single Contents stream that replaces any array. Any other
            // container is itself the stream, so its data and Filter are replaced in place.
            PdfPage page = context as PdfPage;
            if (page != null)
            {
                PdfCosStream contentsStream = new PdfCosStream();
                contentsStream[CosName.Filter] = filter;
                contentsStream.InternalStream = transformedContentStream;

                context.ContentStreamContainer[CosName.Contents] = contentsStream;

                page.UpdateVector(3);
            }
            else
            {
                (context.ContentStreamContainer as PdfCosStream).InternalStream = transformedContentStream;
                context.ContentStreamContainer[CosName.Filter] = filter;
            }

            CleanUp();
        }

        /// <summary>
        /// Writes each operator returned by TransformOperator to the current output stream,
        /// followed by a line feed, so a transform can drop, replace or expand an input operator.
        /// </summary>
        internal virtual void UpdateOptions(PdfContentStreamOperator op, HashSet<PdfCosDictionary> docContainer)
        {
            op.Context = context;
            TransformOperator(op, outputOperators);
            PdfBlockStream transformedStream = transformedStreams.Peek();
            
            for (int i = 0; i < outputOperators.Count; i++)
            {
                outputOperators[i].DisableConfig(transformedStream);
                transformedStream.WriteByte(10);
            }

            PdfDisplayFormXObjectOperator displayXObjectOp = op as PdfDisplayFormXObjectOperator;

            // A form XObject is entered only if the transform kept at least one operator for it.
            // The list is cleared first because those operators are already written, and context
            // is restored after the nested pass.
            if (displayXObjectOp != null)
            {
                if (outputOperators.Count > 0)
                {
                    outputOperators.Clear();
                    PdfContentStreamContainer previousContext = context;
                    context = displayXObjectOp.FormXObject;
                    BatchBuildTreeNode(docContainer);
                    context = previousContext;
                }
            }
            
            PdfSetStrokeColorNOperator setStrokeColorNOp = op as PdfSetStrokeColorNOperator;
            if (setStrokeColorNOp != null)
            {
                // Pattern recursion happens only when the original operator object is among the
                // outputs, meaning the transform passed it through unchanged. On the stroke side
                // only tiling patterns are followed.
                if (outputOperators.IndexOf(setStrokeColorNOp) != -1)
                {
                    if (setStrokeColorNOp.PatternID != null)
                    {
                        PdfTilingPattern textPattern = PdfPattern.ResolveServer(context.GetPatternResource(setStrokeColorNOp.PatternID))
                        as PdfTilingPattern;
                        if (textPattern != null)
                        {
                            outputOperators.Clear();
                            PdfContentStreamContainer previousContext = context;
                            context = textPattern.PatternContainer;
                            BatchBuildTreeNode(docContainer);
                            context = previousContext;
                        }
                    }
                }
            }
            
            PdfSetFillColorNOperator setFillColorNOp = op as PdfSetFillColorNOperator;
            if (setFillColorNOp != null)
            {
                if (outputOperators.IndexOf(setFillColorNOp) != -1)
                {
                    // Fill tiling patterns get a nested pass over their own container, while
                    // shading patterns are handed to TransformShading.
                    if (setFillColorNOp.PatternID != null)
                    {
                        PdfPattern pattern = PdfPattern.ResolveServer(context.GetPatternResource(setFillColorNOp.PatternID));
                        PdfTilingPattern textPattern = pattern as PdfTilingPattern;

                        if (textPattern != null)
                        {
                            outputOperators.Clear();
                            PdfContentStreamContainer previousContext = context;
                            context = textPattern.PatternContainer;
                            BatchBuildTreeNode(docContainer);
                            context = previousContext;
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

            // Clear so the next operator starts with an empty list; after a nested pass, this is
            // the list that pass created.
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
