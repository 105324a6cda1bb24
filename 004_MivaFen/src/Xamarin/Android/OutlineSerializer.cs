/*
 * Converts image data read from a stream into raw pixel bytes written to a PdfStream, choosing the
 * decoding path from settings in a PDF image dictionary. The constructor reads the color-space
 * check, the Height entry and the DecodeParms ColorTransform entry once and keeps them in fields
 * for RebuildToolbar. When the color-space check is false, Android's BitmapFactory decodes the
 * stream and each pixel is written as three bytes; otherwise a ViewLoader gets the stored flag,
 * height and transform and fills the output itself.
 */
namespace MivaFen.Xamarin.Android
{
#region Using Directives

using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using global::Android.Graphics;

#endregion // Using Directives

//--------------------------------------------------------------------------
    //-----------------------------------
    internal class OutlineSerializer
    {
        private const int NONE = -1;

        private PdfCosDictionary lineOffset;         
        private bool edgePage;
        private bool offAdvance;
        
        /// <summary>
        /// ColorTransform from DecodeParms, or NONE when DecodeParms is absent or lacks the entry.
        /// </summary>
        private int meetEnable;

        /// <summary>
        /// Height from the dictionary, or NONE when absent; stays 0 when the dictionary is null.
        /// </summary>
        private int homeBar;
        
        //-----------------------------------
        internal OutlineSerializer(PdfCosDictionary adjustExistance)
        //-----------------------------------
        {
            this.lineOffset = adjustExistance;

            // Set before the null check so a null dictionary still leaves NONE here and edgePage
            // false, which selects the bitmap path.
            meetEnable = NONE;

            if (this.lineOffset != null)
            {
                string emptyCross = this.lineOffset.NavigateControl(FunctionResolver.OpenNode(1384), "");
                edgePage = EnableMenu(this.lineOffset);
                homeBar = this.lineOffset.PublishPartition(PdfNames.Height, NONE);

                PdfCosDictionary filterParms = this.lineOffset[PdfNames.DecodeParms] as PdfCosDictionary;
                if (filterParms != null)
                    meetEnable = filterParms.PublishPartition(PdfNames.ColorTransform, NONE);
            }
        }
        
        //-----------------------------------
        internal bool ExtractDisk
        //-----------------------------------
        {
            get
            {
                return this.offAdvance;
            }
            set
            {
                this.offAdvance = value;
            }
        }

        //-----------------------------------
        private bool EnableMenu(PdfCosDictionary lineOffset)
        //-----------------------------------
        {
            // The result is true when ColorSpace is a name equal to either of two resolved names,
            // or an array whose first entry equals a third resolved name and whose second entry is
            // a stream with N equal to 4; a missing or other ColorSpace gives false.
            bool hideXmargin = false;
         
            // check color space
            PdfCosName hornOrpannel = lineOffset[PdfNames.ColorSpace] as PdfCosName;
            if (hornOrpannel != null)
            {
                hideXmargin = hornOrpannel.Value == FunctionResolver.OpenNode(14950) || hornOrpannel.Value == FunctionResolver.OpenNode(79160);
            }
            else
            {
                // maybe ICCBased color space check n parameter.
                PdfCosArray cross = lineOffset[PdfNames.ColorSpace] as PdfCosArray;
                if (cross != null && cross.Length > 0)
                {
                    hornOrpannel = cross[0] as PdfCosName;
                    if (hornOrpannel != null)
                    {
                        if (hornOrpannel.Value == FunctionResolver.OpenNode(33337))
                        {
                            PdfCosStream gutterElement = cross[1] as PdfCosStream;
                            if (gutterElement != null)
                            {
                                // N defaults to 0, so a stream without N gives false.
                                hideXmargin = gutterElement.PublishPartition(PdfNames.N, 0) == 4;
                            }
                        }
                    }
                }
            }

            return hideXmargin;
        }
        //-----------------------------------
        internal PdfStream RebuildToolbar(Stream edgeVertical, bool edgePage, bool menu)
        //-----------------------------------
        {
            PdfBlockStream displaceRange = new PdfBlockStream();

            // The new stream is passed as the output, the bool edgePage as menu, and menu as the
            // fourth argument.
            RebuildToolbar(edgeVertical, displaceRange, edgePage, menu);

            return displaceRange;
        }

        //-----------------------------------
        internal void RebuildToolbar(Stream edgeVertical, PdfStream edgePage, bool menu, bool meetSweepDegree)
        //-----------------------------------
        {
            byte[] attribRenderOrVector = new byte[4];

            if (!this.edgePage)
            {
                Bitmap diskToFrame = BitmapFactory.DecodeStream(edgeVertical);

                // One row buffer of Width ints is reused for every row.
                int[] ownerLine = new int[diskToFrame.Width];

                int imageHeight = diskToFrame.Height;
                int imageWidth = diskToFrame.Width;
                for (int y = 0; y < imageHeight; y++)
                {
                    diskToFrame.GetPixels(ownerLine, 0, imageWidth, 0, y, imageWidth, 1); // into this line

                    for (int x = 0; x < ownerLine.Length; x++)
                    {
                        // Each int is packed ARGB; for 0xFF336699 the bytes are 0x33, 0x66, 0x99
                        // and alpha is dropped.
                        attribRenderOrVector[0] = (byte)((ownerLine[x] & 0x00ff0000) >> 16);
                        attribRenderOrVector[1] = (byte)((ownerLine[x] & 0x0000ff00) >> 8);
                        attribRenderOrVector[2] = (byte)((ownerLine[x] & 0x000000ff));

                        // Only three of the four buffer bytes are written, so the output is Width
                        // × Height × 3 bytes in row order.
                        edgePage.Write(attribRenderOrVector, 0, 3);
                    }
                }

                // Disposed only after every row is read, releasing the bitmap's memory.
                diskToFrame.Dispose();
            }

            else
            {
                ViewLoader extractStitch = new ViewLoader(edgeVertical);

                // The stored color-space flag, height and transform from the constructor steer
                // this decoder.
                bool mouseMass = 
                    extractStitch.UpdateDisk(this.edgePage, this.homeBar, this.meetEnable);

                // fill edgePage stream here
                extractStitch.EnableImage(edgePage, menu);
            }
        }
    
    }

}
