/*
 * Walks a content stream's operators and records the images it meets, along with where each lands
 * on the page. HandleOperator keeps a graphics-state stack for save, restore and matrix
 * concatenation, so the current transform is known when an image is drawn. A named external object
 * becomes a PdfVisualImage entry for one recognised subtype. For the other, a nested StubType
 * parses it, sharing the ancestors set, and its results are appended here. Inline images are read
 * from the token stream after their dictionary, and all results gather in EnableBookmark.
 */
using System;
using System.IO;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Imaging;
using MivaFen.Content;
using System.Collections.ObjectModel;
using System.Collections;

namespace MivaFen.Content
{
    /// <summary>
    /// Read-only view of an image list. ReadOnlyCollection wraps the given list rather than copying
    /// it, so later additions to that list show through.
    /// </summary>
    public class PdfVisualImageCollection : ReadOnlyCollection<MivaFen.Content.PdfVisualImage>
    {
        internal PdfVisualImageCollection(IList<MivaFen.Content.PdfVisualImage> lastFont)
            : base(lastFont)
        {
        }
    }
}

namespace MivaFen.Win
{
    internal class StubType : PdfContentParser
    {
        /// <summary>
        /// Top-level constructor; starts with an empty result list.
        /// </summary>
        internal StubType(PdfContentStreamContainer lastFont,
            byte[] lastPath)
            : base(lastFont, lastPath)
        {
            this.colorHandle = new List<MivaFen.Content.PdfVisualImage>();
        }

        /// <summary>
        /// Used for nested parses, where the caller passes the graphics state in effect at the
        /// point of the draw.
        /// </summary>
        internal StubType(PdfContentStreamContainer lastFont,
            PdfGraphicsState lastPath,
            byte[] wrapperCount)
            : base(lastFont, lastPath, wrapperCount)
        {
            this.colorHandle = new List<MivaFen.Content.PdfVisualImage>();
        }

        /// <summary>
        /// When true, images are fully decoded; when false, only metadata is read. The setting is
        /// copied to nested parsers.
        /// </summary>
        bool currentWrapper;
        /// <summary>
        /// Images found so far, in drawing order; a nested parser's results are appended at the
        /// point where its stream was drawn.
        /// </summary>
        List<MivaFen.Content.PdfVisualImage> colorHandle;

        internal bool ListImage
        {
            get { return currentWrapper; }
            set { this.currentWrapper = value; }
        }

        internal List<MivaFen.Content.PdfVisualImage> EnableBookmark
        {
            get
            {
                return colorHandle;
            }
        }

        /// <summary>
        /// Handles only state save and restore, matrix concatenation, named object drawing and
        /// inline images; every other operator falls through and does nothing.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            if (op == PdfContentStreamOperatorType.SaveGraphicsState)
            {
                // Pushes a copy of the current state so changes made before the matching restore
                // leave the saved state untouched.
                var currGS = new PdfGraphicsState();
                currGS.UpdateFromGraphicsState(graphicsState.Peek());
                graphicsState.Push(currGS);

                return;
            }

            if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
            {
                // Discards the top state, returning to whatever was current at the matching save.
                graphicsState.Pop();

                return;
            }

            if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
            {
                var matrix = new PdfMatrix(
            doubleOperands[1],
            doubleOperands[2],
            doubleOperands[3],
            doubleOperands[4],
            doubleOperands[5],
            doubleOperands[6]);

                // Multiplies the top state's CTM in place, so the change lasts only until the next
                // restore.
                graphicsState.Peek().CTM.Multiply(matrix);
                return;
            }

            if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                var name = objectOperands[0] as PdfCosName;

                // Looks the name up under XObject in the current context; a missing entry or one
                // that is not a stream skips the operator.
                var imageStream = PdfContentStreamContainer.FormatCondition(this.context as PdfCosDictionary, PdfNames.XObject, name) as PdfCosStream;

                if (imageStream != null)
                {
                    var g = graphicsState.Peek();

                    // The value read here selects which of the two branches below applies; values
                    // matching neither are ignored.
                    var subtype = imageStream.ClearEditor(ActivatorEditor.ConnectActivity(1103), "");

                    if (subtype == ActivatorEditor.ConnectActivity(13389))
                    {
                        MivaFen.Content.PdfVisualImage image = null;

                        if (currentWrapper)
                        {
                            image = PdfImageDecoder.Decode(imageStream, false, true, false, null);
                        }
                        else
                        {
                            image = new MivaFen.Content.PdfVisualImage();

                            image.BitsPerComponent = imageStream.SplitCommand(PdfNames.BitsPerComponent, 0);

                            var colorSpace = imageStream[PdfNames.ColorSpace];

                            if (colorSpace != null)
                            {
                                image.ColorSpace = PdfColorSpace.CreateFromCosColorSpace(colorSpace);
                            }

                            image.IsImageMask = imageStream.GetKeyValueAsBool(PdfNames.ImageMask, false);
                        }

                        // Set after either branch, so decoded and metadata-only images both carry
                        // their source stream and resource name.
                        image.CosStream = imageStream;
                        image.ImageID = name.Value;

                        // An image fills the unit square of its user space, so mapping these
                        // corners through the CTM gives the page area it covers. A CTM scaling by
                        // 200 and 100 and translating by (50,50) yields (50,50), (250,50),
                        // (250,150), (50,150).
                        var i_bbox = new PdfPoint[]
                        {
                    new PdfPoint(0, 0),
                    new PdfPoint(1, 0),
                    new PdfPoint(1, 1),
                    new PdfPoint(0, 1)
                        };

                        g.CTM.TransformPoints(i_bbox);

                        image.ImageCorners = i_bbox;

                        image.Width = imageStream.SplitCommand(ActivatorEditor.ConnectActivity(26264), 0);
                        image.Height = imageStream.SplitCommand(ActivatorEditor.ConnectActivity(26277), 0);


                        // DPI is pixels per inch of displayed size at 72 units per inch: 600
                        // pixels shown 144 units wide gives 600*72/144 = 300. The zero checks
                        // avoid division by zero.
                        if (image.DisplayWidth != 0)
                        {
                            image.DpiX = (image.Width * 72) / image.DisplayWidth;
                        }

                        if (image.DisplayHeight != 0)
                        {
                            image.DpiY = (image.Height * 72) / image.DisplayHeight;
                        }

                        // The mask gets its image's display size and corners, so its DPI reflects
                        // its own pixel count over the same area.
                        if (image.Mask != null)
                        {

                            image.Mask.DisplayWidth = image.DisplayWidth;
                            image.Mask.DisplayHeight = image.DisplayHeight;


                            image.Mask.ImageCorners = i_bbox;

                            if (image.Mask.DisplayWidth != 0)
                            {
                                image.Mask.DpiX = (image.Mask.Width * 72) / image.Mask.DisplayWidth;
                            }

                            if (image.Mask.DisplayHeight != 0)
                            {
                                image.Mask.DpiY = (image.Mask.Height * 72) / image.Mask.DisplayHeight;
                            }

                        }

                        colorHandle.Add(image);
                    }
                    else if (subtype == ActivatorEditor.ConnectActivity(14802))
                    {
                        // Stops a stream that draws itself, directly or through other streams,
                        // from recursing without end.
                        if (ancestors.Contains(imageStream))
                        {
                            return;
                        }

                        var containsKey = ancestors.Add((PdfCosDictionary)imageStream);

                        var matrix = imageStream[PdfNames.Matrix] as PdfCosArray;

                        if (matrix != null)
                        {
                            // The stream's own matrix is applied on top of the current transform,
                            // and the resulting state is handed to the nested parser.
                            var M = new PdfMatrix(matrix.ExtractCommand());

                            g = PdfGraphicsState.Create(g);

                            g.CTM.Multiply(M);
                        }

                        var parser = new StubType(contentStreamContainer, g, workBuffer);
                        // The parent link is set only while the nested parse runs and is cleared
                        // right after it.
                        imageStream[PdfNames.Parent] = this.context as PdfCosDictionary;

                        parser.Context = imageStream;

                        parser.ListImage = this.currentWrapper;

                        parser.ParseContent(imageStream.DecodedStream, false, true,
                            ancestors
);

                        imageStream[PdfNames.Parent] = null;

                        // Copies the nested results into this parser's list, keeping their order.
                        for (int i = 0; i < parser.EnableBookmark.Count; i++)
                        {
                            colorHandle.Add(parser.EnableBookmark[i]);
                        }

                        // Removing the stream afterwards lets it be drawn again elsewhere; only
                        // nesting inside itself is blocked.
                        var removed = ancestors.Remove((PdfCosDictionary)imageStream);
                    }
                }

                return;
            }

            if (op == PdfContentStreamOperatorType.BeginImage)
            {
                // Reads the inline image's dictionary from the work buffer.
                var imageStream = containerToken.FindTemplate(workBuffer, 0, 0);

                var image = new MivaFen.Content.PdfVisualImage();
                // Inline images have no resource name, so they carry no ID.
                image.ImageID = null;


                var i_bbox = new PdfPoint[]
                {
                    new PdfPoint(0, 0),
                    new PdfPoint(1, 0),
                    new PdfPoint(1, 1),
                    new PdfPoint(0, 1)
                };

                graphicsState.Peek().CTM.TransformPoints(i_bbox);

                image.ImageCorners = i_bbox;

                // Each dimension falls back to a second key when the first gives zero or is
                // absent.
                image.Width = imageStream.SplitCommand(ActivatorEditor.ConnectActivity(26264), 0);

                if (image.Width == 0)
                {
                    image.Width = imageStream.SplitCommand(ActivatorEditor.ConnectActivity(13692), 0);
                }

                image.Height = imageStream.SplitCommand(ActivatorEditor.ConnectActivity(26277), 0);

                if (image.Height == 0)
                {
                    image.Height = imageStream.SplitCommand(ActivatorEditor.ConnectActivity(24788), 0);
                }


                if (image.DisplayWidth != 0)
                {
                    image.DpiX = (image.Width * 72) / image.DisplayWidth;
                }

                if (image.DisplayHeight != 0)
                {
                    image.DpiY = (image.Height * 72) / image.DisplayHeight;
                }

                // Consumes the single byte after the dictionary and, when it is a carriage return
                // followed by a line feed, the line feed too, so the image data starts at the next
                // byte.
                var peek = this.containerToken.OrderDockingPane.ReadByte();

                if (peek == 13)
                {
                    var peek2 = this.containerToken.OrderDockingPane.Peek();

                    if (peek2 == 10)
                    {
                        var next = this.containerToken.OrderDockingPane.ReadByte();
                    }
                }

                // Decoding runs against a fresh container built from the current context; on
                // success it supplies the stream, color space and bit depth.
                var decoded = HandleInlineImage(new PdfContentStreamContainer(this.context as PdfCosDictionaryContainer), imageStream, currentWrapper, null);

                if (decoded != null)
                {
                    image.ImageStream = decoded.ImageStream;
                    image.ColorSpace = decoded.ColorSpace;
                    image.BitsPerComponent = decoded.BitsPerComponent;
                }
                else
                {
                    // Without a decoded result, color space and bit depth come from the
                    // dictionary, each trying a second key when the first is missing or zero.
                    var cs = imageStream[PdfNames.ColorSpace];

                    if (cs == null)
                    {
                        cs = imageStream[ActivatorEditor.ConnectActivity(486984)];
                    }

                    if (cs != null)
                    {
                        image.ColorSpace = PdfColorSpace.CreateFromCosColorSpace(cs);
                    }

                    image.BitsPerComponent = imageStream.SplitCommand(PdfNames.BitsPerComponent, 0);

                    if (image.BitsPerComponent == 0)
                    {
                        image.BitsPerComponent = imageStream.SplitCommand(ActivatorEditor.ConnectActivity(643927), 0);
                    }
                }

                // Inline images are added in the same order as drawn images, so the list reflects
                // the drawing sequence.
                colorHandle.Add(image);

                return;
            }
        }
    }
}
