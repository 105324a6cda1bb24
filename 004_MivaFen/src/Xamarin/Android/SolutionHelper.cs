/*
 * Collects every image placed by a PDF content stream, together with where it lands on the page
 * and its effective resolution. The parser base class calls HandleOperator for each operator, and
 * this override keeps the graphics-state stack and current transformation matrix up to date.
 * Images drawn by name from the XObject resources, and inline images, become PdfVisualImage
 * entries in one list. Other XObjects are parsed by a nested SolutionHelper, and its images are
 * appended to the list. Set ReduceActivator before parsing, since it decides whether image data is
 * decoded, and read DetachConnection after parsing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Content;
using MivaFen.Core.IO;
using MivaFen.Core.Security;
using MivaFen.Core.OnDemand;
using MivaFen.Core.Compression;
using MivaFen.Actions;
using MivaFen.Drawing;
using MivaFen.Elements;
using MivaFen.Fonts;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;
using MivaFen.OCG;
using MivaFen.Annotations;
using MivaFen.Interactive;
using MivaFen.Interactive.Forms;
using MivaFen.Interactive.Metadata;
using MivaFen.Imaging;




namespace MivaFen.Xamarin.Android
{
    internal class SolutionHelper : PdfContentParser
    {
        /// <summary>
        /// When true, images are fully decoded; when false, only dictionary values such as bits per
        /// component and colour space are read. Nested handlers inherit this value.
        /// </summary>
        private bool lastPath;

        /// <summary>
        /// Accumulates images in content-stream order, including those found by nested handlers.
        /// The list lives as long as the handler and is never cleared here.
        /// </summary>
        private List<PdfVisualImage> nameAvailable;

        internal SolutionHelper(PdfContentStreamContainer handlerID, byte[] wrapperHandle)
            : base(handlerID, wrapperHandle)
        {
            
            nameAvailable = new List<PdfVisualImage>();
        }

        /// <summary>
        /// Used for nested parsing, so the child starts from the parent's current graphics state
        /// instead of the base default.
        /// </summary>
        internal SolutionHelper(PdfContentStreamContainer handlerID, PdfGraphicsState wrapperHandle, byte[] previousReason)
            : base(handlerID, wrapperHandle, previousReason)
        {
            
            nameAvailable = new List<PdfVisualImage>();
        }

        /// <summary>
        /// Must be assigned before ParseContent runs, because HandleOperator reads the field while
        /// each image is processed.
        /// </summary>
        internal bool ReduceActivator
        {
            
            get
            {
                return lastPath;
            }

            set
            {
                lastPath = value;
            }
        }



        /// <summary>
        /// Returns the live list, not a copy, so a parent handler can append a child's results
        /// directly.
        /// </summary>
        internal List<PdfVisualImage> DetachConnection
        {
            
            get
            {
                return nameAvailable;
            }
        }




        /// <summary>
        /// Only graphics-state, matrix, XObject and inline-image operators are handled; every other
        /// operator falls through without effect.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            
            if (op == PdfContentStreamOperatorType.SaveGraphicsState)
            {
                
                // The new state starts from the current top, so changes after the save can be
                // undone by the matching restore.
                PdfGraphicsState gs = new PdfGraphicsState();
                

                gs.UpdateFromGraphicsState(graphicsState.Peek());

                

                graphicsState.Push(gs);
                
            }
            else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
            {
                
                // Dropping the top state makes later operators use the state that was saved before
                // it.
                PdfGraphicsState gs = graphicsState.Pop();

                

            }
            else if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
            {
                
                // Operands one to six form the matrix. It is multiplied into the top state in
                // place, so it affects every later placement until that state is popped.
                PdfMatrix init = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);

                

                PdfGraphicsState gs = graphicsState.Peek();

                gs.CTM.Multiply(init);

                

            }
            
            else if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                
                PdfCosName goal = objectOperands[0] as PdfCosName;

                
                // Resolves the name through the XObject resources of the current context; a
                // missing or non-stream entry gives null and the operator is ignored.
                PdfCosStream cs = PdfContentStreamContainer.ShowFunction(this.context as PdfCosDictionary, PdfNames.XObject, goal) as PdfCosStream;

                
                if (cs != null)
                {
                    
                    PdfGraphicsState gs = this.graphicsState.Peek();

                    

                    // An absent subtype reads as an empty string, which matches neither branch
                    // below, so the XObject is skipped.
                    string subtype = cs.SearchSymbol(QueueTree.EditDockingPane(439), "");

                    
                    if (subtype == QueueTree.EditDockingPane(12840))
                    {
                        
                        PdfVisualImage image = null;

                        
                        // The full-decode path hands the whole stream to the decoder. The other
                        // path builds an image object holding only the dictionary's bits per
                        // component, colour space and mask flag.
                        if (this.lastPath)
                        {
                            image = PdfImageDecoder.Decode(cs, false, true, false, null);
                        }
                        else
                        {
                            image = new PdfVisualImage();

                            

                            image.BitsPerComponent = cs.OrderResource(PdfNames.BitsPerComponent, 0);

                            

                            PdfCosObject csObject = cs[PdfNames.ColorSpace];
                            
                            if (csObject != null)
                            {
                                image.ColorSpace = PdfColorSpace.CreateFromCosColorSpace(csObject);
                            }

                            
                            
                            image.IsImageMask = cs.GetKeyValueAsBool(PdfNames.ImageMask, false);
                        }

                        

                        image.CosStream = cs;
                        image.ImageID = goal.Value;

                        
                        // PDF places an image by mapping the unit square through the CTM, so
                        // transforming these four corners gives the image's quadrilateral on the
                        // page.
                        PdfPoint[] points = new PdfPoint[]{
                            
                            new PdfPoint(0.0, 0.0),
                            
                            new PdfPoint(1.0, 0.0),
                            
                            new PdfPoint(1.0, 1.0),
                            
                            new PdfPoint(0.0, 1.0)};

                        
                        gs.CTM.TransformPoints(points);

                        image.ImageCorners = points;

                        


                        // A missing width or height is stored as 0.
                        image.Width = cs.OrderResource(QueueTree.EditDockingPane(25026), 0);

                        
                        image.Height = cs.OrderResource(QueueTree.EditDockingPane(25039), 0);

                        
                        // Resolution is pixels per 72 display units; for example, Width 300 and
                        // DisplayWidth 144 give 300 * 72 / 144 = 150. A zero display size leaves
                        // the DPI unset, which avoids a division by zero.
                        if (image.DisplayWidth != 0.0)
                        {
                            image.DpiX = image.Width * 72 / image.DisplayWidth;
                        }

                        
                        if (image.DisplayHeight != 0.0)
                        {
                            image.DpiY = image.Height * 72 / image.DisplayHeight;
                        }

                        
                        // A mask shares the base image's placement, so it takes the same display
                        // size and corners but computes DPI from its own pixel dimensions.
                        if (image.Mask != null)
                        {
                            image.Mask.DisplayWidth = image.DisplayWidth;
                            image.Mask.DisplayHeight = image.DisplayHeight;

                            
                            image.Mask.ImageCorners = points;

                            
                            if (image.Mask.DisplayWidth != 0.0)
                            {
                                image.Mask.DpiX = image.Mask.Width * 72 / image.Mask.DisplayWidth;
                            }

                            
                            if (image.Mask.DisplayHeight != 0.0)
                            {
                                image.Mask.DpiY = image.Mask.Height * 72 / image.Mask.DisplayHeight;
                            }
                        }

                        
                        this.nameAvailable.Add(image);
                    }
                    
                    else if (subtype == QueueTree.EditDockingPane(14871))
                    {
                        
                        // The ancestors set holds the streams currently being parsed up the call
                        // chain. Meeting one again would recurse forever, so the operator is
                        // ignored.
                        if (ancestors.Contains(cs))
                        {
                            return;
                        }

                        
                        bool result = ancestors.Add(cs);

                        
                        
                        // An optional matrix on the stream is applied on top of the current CTM.
                        // It goes on the state returned by Create instead of the stack's top state
                        // taken directly.
                        PdfCosArray arr = cs[PdfNames.Matrix] as PdfCosArray;

                        
                        if (arr != null)
                        {
                            PdfMatrix matrix = new PdfMatrix(arr.DeleteMenu());

                            
                            gs = PdfGraphicsState.Create(gs);

                            
                            gs.CTM.Multiply(matrix);
                        }

                        

                        // The child shares this handler's container and work buffer and starts
                        // from the state computed above, so images inside the stream get
                        // page-space corners.
                        SolutionHelper handler = new SolutionHelper(this.contentStreamContainer, gs, this.workBuffer);

                        
                        // The stream is linked to the current context only while the nested parse
                        // runs; it is reset to null once the parse returns.
                        cs[PdfNames.Parent] = this.context as PdfCosDictionary;

                        
                        handler.Context = cs;

                        

                        handler.ReduceActivator = this.lastPath;

                        

                        
                        handler.ParseContent(cs.DecodedStream, false, true, ancestors);

                        

                        cs[PdfNames.Parent] = null;

                        
                        // The child's images are appended after any images this handler recorded
                        // earlier, which keeps drawing order.
                        for (int i = 0; i < handler.DetachConnection.Count; i ++)
                        {
                            
                            this.nameAvailable.Add(handler.DetachConnection[i]);
                        }

                        
                        // Removing the stream after the nested parse lets the same stream be drawn
                        // again later, as a sibling, without being taken for a cycle.
                        result = ancestors.Remove(cs);
                    }
                }
            }
            
            else if (op == PdfContentStreamOperatorType.BeginImage)
            {
                
                // Reads the inline image dictionary that follows the begin operator from the work
                // buffer.
                PdfCosDictionary cd = this.variableToken.SearchImage(this.workBuffer, 0, 0);

                

                PdfVisualImage image = new PdfVisualImage();
                image.ImageID = null;

                
                // Inline images have no resource name, so the ID stays null. Their placement uses
                // the same unit-square mapping as XObject images.
                PdfPoint[] points = new PdfPoint[]{
                    
                    new PdfPoint(0.0, 0.0),
                    
                    new PdfPoint(1.0, 0.0),
                    
                    new PdfPoint(1.0, 1.0),
                    
                    new PdfPoint(0.0, 1.0)};

                

                PdfGraphicsState gs = this.graphicsState.Peek();

                
                gs.CTM.TransformPoints(points);

                image.ImageCorners = points;

                
                image.Width = cd.OrderResource(QueueTree.EditDockingPane(25026), 0);

                // A width of 0 means the first key was absent, so a second key is tried; height
                // follows the same rule below.
                if (image.Width == 0)
                {
                    
                    image.Width = cd.OrderResource(QueueTree.EditDockingPane(13143), 0);
                }

                


                image.Height = cd.OrderResource(QueueTree.EditDockingPane(25039), 0);

                
                if (image.Height == 0)
                {
                    
                    image.Height = cd.OrderResource(QueueTree.EditDockingPane(25777), 0);
                }

                
                if (image.DisplayWidth != 0.0)
                {
                    image.DpiX = image.Width * 72 / image.DisplayWidth;
                }

                
                if (image.DisplayHeight != 0.0)
                {
                    image.DpiY = image.Height * 72 / image.DisplayHeight;
                }

                // Consumes the single whitespace byte after the dictionary, treating CR followed
                // by LF as one separator, so that the image data starts at the next byte.
                int nextByte = this.variableToken.ExitTreeNode.ReadByte();

                if (nextByte == 13)
                {
                    
                    if (this.variableToken.ExitTreeNode.Peek() == 10)
                    {
                        nextByte = this.variableToken.ExitTreeNode.ReadByte();
                    }
                }

                
                
                
                
                
                

                PdfContentStreamContainer container = new PdfContentStreamContainer(this.context as PdfCosDictionaryContainer);
                // When decoding succeeds, the stream, colour space and bit depth are copied from
                // the result. Otherwise they are read from the dictionary, each with a fallback
                // key.
                PdfVisualImage decoded = HandleInlineImage(container, cd, lastPath, null);
                
                if (decoded != null)
                {
                    image.ImageStream = decoded.ImageStream;
                    
                    image.ColorSpace = decoded.ColorSpace;
                    
                    image.BitsPerComponent = decoded.BitsPerComponent;
                }
                else
                {
                
                    
                    PdfCosObject csObject = cd[PdfNames.ColorSpace];

                    
                    if (csObject == null)
                    {
                        
                        csObject = cd[QueueTree.EditDockingPane(452307)];
                    }

                    
                    if (csObject != null)
                    {
                        image.ColorSpace = PdfColorSpace.CreateFromCosColorSpace(csObject);
                    }

                    
                    image.BitsPerComponent = cd.OrderResource(PdfNames.BitsPerComponent, 0);

                    
                    if (image.BitsPerComponent == 0)
                    {
                        image.BitsPerComponent = cd.OrderResource(QueueTree.EditDockingPane(622676), 0);
                    }
                }

                

                // Every inline image is recorded, even if decoding failed and only dictionary
                // values were filled in.
                this.nameAvailable.Add(image);
            }
        }
    }
}
