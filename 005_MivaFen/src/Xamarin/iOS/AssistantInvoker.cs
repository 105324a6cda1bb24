/*
 * Collects the images a content stream draws into a list of PdfVisualImage records, each with its
 * corners in page space, its sample size and its dots per inch. HandleOperator keeps a stack of
 * graphics states through the save, restore and matrix operators, so the current transform is
 * known whenever an image is drawn. Named image XObjects and inline images are recorded directly.
 * Form XObjects are parsed by a child AssistantInvoker that starts from the current graphics state
 * and shares the work buffer and the chain of open forms, and the child's images are appended to
 * this list. RebuildTeltanex decides whether image data is fully decoded or only described, and
 * ProcessActivity returns the collected list after parsing.
 */
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;

namespace MivaFen.Xamarin.iOS
{
    /// <summary>
    /// This class is a class for parsing operators from content.
    /// </summary>
    internal class AssistantInvoker : PdfContentParser
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AssistantInvoker"/> class.
        /// </summary>
        /// <param name="uriCollection">A content container for parsing.</param>
        /// <param name="containerCache">Content container cache data.</param>
        internal AssistantInvoker(PdfContentStreamContainer uriCollection, byte[] containerCache) : base(uriCollection, containerCache)
        {
            // The list is created empty here, so ProcessActivity is never null, even when the
            // stream draws no image.
            nodeEnabled = new List<PdfVisualImage>(); 
        }

        /// <summary>
        /// Used for nested form parsing: the given graphics state becomes the starting state, so
        /// images inside the form are placed with the transform that was current when the form was
        /// drawn.
        /// </summary>
        internal AssistantInvoker(PdfContentStreamContainer uriCollection, PdfGraphicsState containerCache, byte[] filterInitialized) : base(uriCollection, containerCache, filterInitialized)
        {
            nodeEnabled = new List<PdfVisualImage>();
        }

        /// <summary>
        /// Gets or sets image decode as binary.
        /// </summary>
        internal bool RebuildTeltanex
        {
            // When true, named images are fully decoded through PdfImageDecoder and the flag is
            // passed on to inline image handling and to child parsers; when false, only bits per
            // component, color space and image mask are read.
            get
            {
                return filterLength;
            }
            set
            {
                filterLength = value;
            }
        }

        internal List<PdfVisualImage> ProcessActivity
        {
            // Returns the live list, not a copy, so it should be read after parsing has finished.
            get
            {
                return nodeEnabled;
            }
        }

        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
        {
            switch (op)
            {
                // The top state is copied and the copy is pushed, so any matrix change made before
                // the matching restore only affects the copy and is dropped by the Pop below.
                case PdfContentStreamOperatorType.SaveGraphicsState:
                    {
                        PdfGraphicsState newGraphicsState = new PdfGraphicsState();
                        newGraphicsState.UpdateFromGraphicsState(this.graphicsState.Peek());
                        this.graphicsState.Push(newGraphicsState);
                        break;
                    }
                case PdfContentStreamOperatorType.RestoreGraphicsState:
                    {
                        this.graphicsState.Pop();
                        break;
                    }
                case PdfContentStreamOperatorType.ConcatenateMatrix:
                    {
                        // The six matrix values are read from operand slots 1 to 6 and multiplied
                        // into the CTM of the top state, so the change stays in place until that
                        // state is popped.
                        PdfMatrix ctmMatrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                        PdfGraphicsState graphicsState = this.graphicsState.Peek();
                        graphicsState.CTM.Multiply(ctmMatrix);
                        break;
                    }
                case PdfContentStreamOperatorType.DisplayXObject:
                    {
                        PdfCosName xObjectName = objectOperands[0] as PdfCosName;
                        // The name is looked up in this parser's context, and the as cast leaves
                        // xObject null when nothing is found or the entry is not a stream; in that
                        // case the operator is ignored.
                        PdfCosStream xObject = PdfContentStreamContainer.ListImage(this.context as PdfCosDictionary, PdfNames.XObject, xObjectName) as PdfCosStream;
                        if (xObject != null)
                        {
                            PdfGraphicsState graphicsState = this.graphicsState.Peek();

                            // The string read from the stream selects the branch: the first
                            // records an image, the second parses the stream as nested content,
                            // and any other value records nothing.
                            string obj = xObject.Test(ComponentService.CheckConnection(439), ComponentService.CheckConnection(16));
                            if (obj == ComponentService.CheckConnection(12840))
                            {
                                PdfVisualImage stc = null;

                                if (this.filterLength)
                                {
                                    stc = MivaFen.Imaging.PdfImageDecoder.Decode(xObject, false, true);
                                }
                                else
                                {
                                    stc = new PdfVisualImage();
                                    stc.BitsPerComponent = xObject.LoadDirectory(PdfNames.BitsPerComponent);
                                    PdfCosObject cs = xObject[PdfNames.ColorSpace];
                                    if (cs != null)
                                    {
                                        stc.ColorSpace = PdfColorSpace.CreateFromCosColorSpace(cs);
                                    }
                                    stc.IsImageMask = xObject.GetKeyValueAsBool(PdfNames.ImageMask);
                                }

                                stc.CosStream = xObject;
                                stc.ImageID = xObjectName.Value;

                                // An image fills the unit square of its own space, so its corners
                                // on the page are that square passed through the CTM; for example,
                                // a CTM scaling by 200 and 100 and moving by 50, 50 gives corners
                                // (50,50), (250,50), (250,150) and (50,150).
                                PdfPoint[] poly = new PdfPoint[]
                                {
                            new PdfPoint(0,0),
                            new PdfPoint(1,0),
                            new PdfPoint(1,1),
                            new PdfPoint(0,1)
                                };
                                graphicsState.CTM.TransformPoints(poly);

                                stc.ImageCorners = poly;

                                stc.Width = xObject.LoadDirectory(ComponentService.CheckConnection(25363));
                                stc.Height = xObject.LoadDirectory(ComponentService.CheckConnection(25376));
                                // Dots per inch is sample count times 72 units per inch divided by
                                // the shown size: an image 600 samples wide shown over 144 units
                                // gives 600*72/144 = 300. The zero check avoids dividing by zero.
                                if (stc.DisplayWidth != 0)
                                {
                                    stc.DpiX = stc.Width * 72 / stc.DisplayWidth;
                                }
                                if (stc.DisplayHeight != 0)
                                {
                                    stc.DpiY = stc.Height * 72 / stc.DisplayHeight;
                                }

                                // The mask takes the image's shown size and corners, so its dpi is
                                // worked out over the same area but from its own sample width and
                                // height.
                                if (stc.Mask != null)
                                {
                                    stc.Mask.DisplayWidth = stc.DisplayWidth;
                                    stc.Mask.DisplayHeight = stc.DisplayHeight;
                                    stc.Mask.ImageCorners = poly;

                                    if (stc.Mask.DisplayWidth != 0)
                                    {
                                        stc.Mask.DpiX = stc.Mask.Width * 72 / stc.Mask.DisplayWidth;
                                    }
                                    if (stc.Mask.DisplayHeight != 0)
                                    {
                                        stc.Mask.DpiY = stc.Mask.Height * 72 / stc.Mask.DisplayHeight;
                                    }
                                }

                                this.nodeEnabled.Add(stc);
                            }
                            else if (obj == ComponentService.CheckConnection(14555) && !IsFormInProgress(xObject))
                            {
                                // A form's Matrix is optional; when present, it is multiplied into
                                // a state created from the current one, and the child parser
                                // starts from that combined transform.
                                PdfCosArray matrixArray = xObject[PdfNames.Matrix] as PdfCosArray;
                                if (matrixArray != null)
                                {
                                    PdfMatrix matrix = new PdfMatrix(matrixArray.CopyBookmark());
                                    graphicsState = PdfGraphicsState.Create(graphicsState);
                                    graphicsState.CTM.Multiply(matrix);
                                }

                                AssistantInvoker parser = new AssistantInvoker(this.contentStreamContainer, graphicsState, this.workBuffer);
                                // The Parent entry points at this parser's context only while the
                                // child parses, and is set back to null afterwards.
                                xObject[PdfNames.Parent] = (PdfCosObject)(this.context as PdfCosDictionary);
                                parser.Context = xObject;
                                parser.filterLength = this.filterLength;
                                // The chain is created on first use and the same list object is
                                // handed to every child, so IsFormInProgress sees every form
                                // currently open down the nesting path.
                                if (this.formChain == null)
                                {
                                    this.formChain = new List<PdfCosStream>();
                                }
                                this.formChain.Add(xObject);
                                parser.formChain = this.formChain;
                                // The form is added to the chain before parsing and removed in the
                                // finally block, so the chain stays balanced even when nested
                                // parsing throws.
                                try
                                {
                                    parser.ParseContent(xObject.DecodedStream, false, true);
                                }
                                finally
                                {
                                    this.formChain.RemoveAt(this.formChain.Count - 1);
                                }
                                xObject[PdfNames.Parent] = null;

                                // Images found inside the form are appended after those already
                                // found, so the list keeps drawing order.
                                for (int i = 0; i < parser.nodeEnabled.Count; i++)
                                    this.nodeEnabled.Add(parser.nodeEnabled[i]);
                            }
                        }

                        break;
                    }
                case PdfContentStreamOperatorType.BeginImage:
                    {
                        // The inline image's dictionary is read from the content stream into the
                        // work buffer; it has no resource name, so ImageID is set to null below.
                        PdfCosDictionary inlineItems = this.timerToken.CloneActivator(this.workBuffer, 0L, 0);
                        PdfVisualImage item = new PdfVisualImage();

                        item.ImageID = null;

                        PdfPoint[] poly = new PdfPoint[]
                        {
                    new PdfPoint(0,0),
                    new PdfPoint(1,0),
                    new PdfPoint(1,1),
                    new PdfPoint(0,1)
                        };
                        this.graphicsState.Peek().CTM.TransformPoints(poly);
                        item.ImageCorners = poly;

                        // A zero result is treated as missing, and the value is read again under a
                        // second key; height, bits per component and color space below follow the
                        // same fallback.
                        item.Width = inlineItems.LoadDirectory(ComponentService.CheckConnection(25363));
                        if (item.Width == 0)
                        {
                            item.Width = inlineItems.LoadDirectory(ComponentService.CheckConnection(13143));
                        }
                        item.Height = inlineItems.LoadDirectory(ComponentService.CheckConnection(25376));
                        if (item.Height == 0)
                        {
                            item.Height = inlineItems.LoadDirectory(ComponentService.CheckConnection(26114));
                        }
                        if (item.DisplayWidth != 0)
                        {
                            item.DpiX = item.Width * 72 / item.DisplayWidth;
                        }
                        if (item.DisplayHeight != 0)
                        {
                            item.DpiY = item.Height * 72 / item.DisplayHeight;
                        }
                        // One byte after the dictionary is consumed as the separator before the
                        // image data; when it is a carriage return followed by a line feed, the
                        // line feed is consumed too, so a CRLF pair counts as one separator.
                        if (this.timerToken.DeployResource.ReadByte() == '\r')
                        {
                            if (this.timerToken.DeployResource.Peek() == '\n')
                            {
                                this.timerToken.DeployResource.ReadByte();
                            }
                        }
                        // When HandleInlineImage returns a result, its stream, color space and bit
                        // depth are used; otherwise those fields are read straight from the inline
                        // dictionary.
                        PdfVisualImage stc = this.HandleInlineImage(new PdfContentStreamContainer(this.context as PdfCosDictionaryContainer), inlineItems, this.filterLength, null);
                        if (stc != null)
                        {
                            item.ImageStream = stc.ImageStream;
                            item.ColorSpace = stc.ColorSpace;
                            item.BitsPerComponent = stc.BitsPerComponent;
                        }
                        else
                        {
                            PdfCosObject cs = inlineItems[PdfNames.ColorSpace];
                            if (cs == null)
                            {
                                cs = inlineItems[ComponentService.CheckConnection(451991)];
                            }
                            if (cs != null)
                            {
                                item.ColorSpace = PdfColorSpace.CreateFromCosColorSpace(cs);
                            }
                            item.BitsPerComponent = inlineItems.LoadDirectory(PdfNames.BitsPerComponent);
                            if (item.BitsPerComponent == 0)
                            {
                                item.BitsPerComponent = inlineItems.LoadDirectory(ComponentService.CheckConnection(622381));
                            }
                        }

                        // Inline images are added even when no image data was obtained, so the
                        // record may carry only its size, placement and color details.
                        this.nodeEnabled.Add(item);

                        break;
                    }
            }
        }

        /// <summary>
        /// Compares by reference against each form currently being parsed; a form that draws
        /// itself, directly or through other forms, returns true and is skipped, which prevents
        /// endless recursion.
        /// </summary>
        private bool IsFormInProgress(PdfCosStream form)
        {
            if (this.formChain == null)
            {
                return false;
            }
            for (int i = 0; i < this.formChain.Count; i++)
            {
                if (object.ReferenceEquals(this.formChain[i], form))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Images found so far, in the order they are drawn, including those from nested forms.
        /// </summary>
        private List<PdfVisualImage> nodeEnabled;
        private bool filterLength;
        /// <summary>
        /// Forms currently open along the nesting path; null until the first form is drawn.
        /// </summary>
        private List<PdfCosStream> formChain;
    }
}
