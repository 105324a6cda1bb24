/*
 * Turns a page dictionary into a form XObject so a whole page can be drawn as a form. The
 * constructor gives the form a unique /Name. ConvertPage then carries over the group and
 * resources, merges the content streams, and derives /BBox, /Matrix and the source size from the
 * crop box and /Rotate. Width and Height return that source size, which is swapped for quarter
 * turns, instead of the box width.
 */
using System;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.NetCore;

namespace MivaFen.Graphics
{
    public class PdfPageContent : PdfFormXObject
    {
        PdfSeparationInfo separationInfo;

        /// <summary>
        /// The base constructor wraps an empty stream, which ConvertPage then fills.
        /// </summary>
        internal PdfPageContent(PdfCosDictionary page)
            :base(new PdfCosStream())
        {
            Guid uniqueId = Guid.NewGuid();
            // The "N" format gives 32 hex digits with no hyphens, so each page form gets its own
            // /Name.
            string imageId = uniqueId.ToString("N").ToUpper();//gets a new unique Document identifier

            ContentStreamContainer[PdfNames.Subtype] = PdfNames.Form;
            ContentStreamContainer[PdfNames.Name] = new PdfCosName("/PageContent_" + imageId);

            ConvertPage(page);
        }

        void ConvertPage(PdfCosDictionary page)
        {
            PdfCosArray arrContentStreams = null;

            // /Contents may be a single stream or an array; both forms are normalised into
            // arrContentStreams so the merge below handles only one shape.
            PdfCosStream contents = page[PdfNames.Contents] as PdfCosStream;

            if(contents == null)
            {
                arrContentStreams = page[PdfNames.Contents] as PdfCosArray;

                // A missing or empty /Contents becomes one empty stream, so element 0 can always
                // be read.
                if(arrContentStreams == null || arrContentStreams.Length == 0)
                {
                    //It is possible that a PDF file contains no content streams for a page.
                    arrContentStreams = new PdfCosArray();
                    arrContentStreams.Add(new PdfCosStream());
                }
            }
            else
            {
                arrContentStreams = new PdfCosArray();
                arrContentStreams.Add(contents);
            }

            // Without /CropBox, the media box stands in as the visible area.
            PdfCosArray cropBox = page[PdfNames.CropBox] as PdfCosArray;
            PdfCosArray mediaBox = page[PdfNames.MediaBox] as PdfCosArray;

            //If no clipping specified to the page use media box for clipping
            if(cropBox == null)
            {
                cropBox = mediaBox;
            }

            //Conversion of the pages into forms is performed

            PdfCosStream formXObject = ContentStreamContainer as PdfCosStream;

            //Writes a entries of the stream
            formXObject[PdfNames.Type] = PdfNames.XObject;
            formXObject[PdfNames.Subtype] = PdfNames.Form;

            formXObject[PdfNames.BBox] = cropBox;

            formXObject[PdfNames.Group] = page[PdfNames.Group];

            //Joins sequentially combines the data page into a temporary stream			

            if(arrContentStreams.Length > 1)
            {
                // With several streams, each is decoded and appended with a space after it, so a
                // token ending one stream cannot run into the first token of the next. The result
                // is Flate-encoded, and /Filter is set to match.
                formXObject.InternalStream = new PdfBlockStream();

                for(int i = 0; i < arrContentStreams.Length; i++)
                {
                    contents = arrContentStreams[i] as PdfCosStream;

                    contents.DecodedStream.WriteTo(formXObject.InternalStream);

                    formXObject.InternalStream.WriteByte((byte)' ');
                }

                formXObject.InternalStream = StreamFilters.FlateEncode(formXObject.InternalStream);
                formXObject[PdfNames.Filter] = PdfNames.FlateDecode;//Applied to the compression filter - combined streams				
            }
            else
            {
                // A single stream is reused with its bytes still encoded, so its /Filter and
                // /DecodeParms are copied to keep the bytes readable.
                formXObject.InternalStream = (arrContentStreams[0] as PdfCosStream).InternalStream;
                formXObject[PdfNames.Filter] = (arrContentStreams[0] as PdfCosStream)[PdfNames.Filter];
                formXObject[PdfNames.DecodeParms] = (arrContentStreams[0] as PdfCosStream)[PdfNames.DecodeParms];
            }

            // Page resources replace the form's /Resources only when the page has a dictionary
            // there.
            PdfCosDictionary resources = page[PdfNames.Resources] as PdfCosDictionary;

            if(resources != null)
            {
                formXObject[PdfNames.Resources] = resources;
            }

            //Coordinates the clipping input stream

            double left = cropBox.GetElementAsNumber(0);
            double bottom = cropBox.GetElementAsNumber(1);
            double right = cropBox.GetElementAsNumber(2);
            double top = cropBox.GetElementAsNumber(3);

            // The crop box numbers become the new /BBox in the page's own coordinates, and the
            // matrix below moves them into place.
            double[] arrClipping = new double[4];
            {
                arrClipping[0] = left;
                arrClipping[1] = bottom;
                arrClipping[2] = right;
                arrClipping[3] = top;
            }

            double[] arrMatrix = null;

            //Gets the rotation of the page
            int rotate = page.GetKeyValueAsInteger("/Rotate", 0);

            // The C# remainder keeps the sign, so 450 becomes 90 and -450 becomes -90. Values
            // below -90 then gain 360, so -180 becomes 180 and -270 becomes 90.
            rotate = rotate % 360;//gets range of range -359,359 - valid values are -270,-180,-90,0,90,180,270

            if(rotate < -90)
            {
                rotate += 360;
            }

            // Each case moves the crop box so its lower-left corner is at the origin. For 90 with
            // [0 0 612 792], [0 -1 1 0 0 612] sends (x, y) to (y, 612 - x), giving a 792-wide,
            // 612-high page that matches the swapped source size.
            if(rotate > 0) //clockwise
            {
                switch(rotate)
                {
                    case 90:
                        {
                            formXObject["/XFSPDF:SourceWidth"] = new PdfCosNumber(Math.Abs(top - bottom));
                            formXObject["/XFSPDF:SourceHeight"] = new PdfCosNumber(Math.Abs(right - left));

                            arrMatrix = new double[6];
                            arrMatrix[0] = 0;
                            arrMatrix[1] = -1;
                            arrMatrix[2] = 1;
                            arrMatrix[3] = 0;
                            arrMatrix[4] = -bottom;
                            arrMatrix[5] = right;
                        } break;

                    // Sends (x, y) to (right - x, top - y); width and height keep their roles.
                    case 180:
                        {
                            formXObject["/XFSPDF:SourceWidth"] = new PdfCosNumber(Math.Abs(right - left));
                            formXObject["/XFSPDF:SourceHeight"] = new PdfCosNumber(Math.Abs(top - bottom));

                            arrMatrix = new double[6];
                            arrMatrix[0] = -1;
                            arrMatrix[1] = 0;
                            arrMatrix[2] = 0;
                            arrMatrix[3] = -1;
                            arrMatrix[4] = right;
                            arrMatrix[5] = top;
                        } break;

                    // Sends (x, y) to (top - y, x - left), the same values used for -90 below.
                    case 270:
                        {
                            formXObject["/XFSPDF:SourceWidth"] = new PdfCosNumber(Math.Abs(top - bottom));
                            formXObject["/XFSPDF:SourceHeight"] = new PdfCosNumber(Math.Abs(right - left));

                            arrMatrix = new double[6];
                            arrMatrix[0] = 0;
                            arrMatrix[1] = 1;
                            arrMatrix[2] = -1;
                            arrMatrix[3] = 0;
                            arrMatrix[4] = top;
                            arrMatrix[5] = -left;
                        } break;
                }
            }
            else
            {
                //counter clockwise, use negative so that I don't have to convert to positive.
                //It has the same effect anyway.
                switch(rotate)
                {
                    // No rotation only shifts the crop box; for example, a box starting at (10,
                    // 20) gets the offset (-10, -20).
                    case 0:
                        {
                            formXObject["/XFSPDF:SourceWidth"] = new PdfCosNumber(Math.Abs(right - left));
                            formXObject["/XFSPDF:SourceHeight"] = new PdfCosNumber(Math.Abs(top - bottom));

                            arrMatrix = new double[6];
                            arrMatrix[0] = 1;
                            arrMatrix[1] = 0;
                            arrMatrix[2] = 0;
                            arrMatrix[3] = 1;
                            arrMatrix[4] = -left;
                            arrMatrix[5] = -bottom;
                        } break;

                    case -90:
                        {
                            formXObject["/XFSPDF:SourceWidth"] = new PdfCosNumber(Math.Abs(top - bottom));
                            formXObject["/XFSPDF:SourceHeight"] = new PdfCosNumber(Math.Abs(right - left));

                            arrMatrix = new double[6];
                            arrMatrix[0] = 0;
                            arrMatrix[1] = 1;
                            arrMatrix[2] = -1;
                            arrMatrix[3] = 0;
                            arrMatrix[4] = top;
                            arrMatrix[5] = -left;
                        } break;
                }
            }


            // /BBox is rebuilt from the saved numbers as a new array, replacing the crop box array
            // assigned above.
            formXObject[PdfNames.BBox] = new PdfCosArray(arrClipping);
            formXObject[PdfNames.Matrix] = new PdfCosArray(arrMatrix);
        }

        /// <summary>
        /// Returns the size recorded for the rotation, or 0 when ConvertPage recorded none.
        /// </summary>
        public override double Width
        {
            get
            {
                return contentStreamContainer.GetKeyValueAsNumber("/XFSPDF:SourceWidth", 0);
            }
        }

        public override double Height
        {
            get
            {
                return contentStreamContainer.GetKeyValueAsNumber("/XFSPDF:SourceHeight", 0);
            }
        }

        public PdfSeparationInfo SeparationInfo
        {
            get
            {
                return separationInfo;
            }
            internal set
            {
                separationInfo = value;
            }
        }
    }
}
