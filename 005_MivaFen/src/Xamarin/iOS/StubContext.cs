/*
 * Sets a uniform soft-mask opacity on a PDF image stream. BatchBuildLine either builds a new 8-bit
 * DeviceGray SMask image filled with one byte taken from nextData, or rewrites an existing SMask
 * so its nonzero bytes take that byte. Both paths re-encode through Filter.BatchBuildTreeNode and
 * then refresh Length.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;

namespace MivaFen.Xamarin.iOS
{
    internal class StubContext
    {
        public StubContext() { }

        internal static void BatchBuildLine(PdfCosStream nodeInitialized, double nextData)
        {
            // Two integer entries, defaulting to 0, size the new mask at width times height bytes,
            // so if either is 0 the mask is empty.
            var imageWidth = nodeInitialized.ListActivator(SelectionResolver.NavigateProcess(25679), 0);
            var imageHeight = nodeInitialized.ListActivator(SelectionResolver.NavigateProcess(25692), 0);
            if (!(nodeInitialized[PdfNames.SMask] is PdfCosStream streamObject))
            {
                var streamBecameInternal = new PdfBlockStream();
                for (int i = 0; i < imageWidth * imageHeight; i++)
                {
                    // Adding 0.5 before the byte cast rounds the value: nextData 0.5 gives 128.0,
                    // so 128, and nextData 1 gives 255.5, so 255.
                    streamBecameInternal.WriteByte((byte)(255.0 * nextData + 0.5));
                }
                streamObject = new PdfCosStream();
                streamObject[PdfNames.Width] = new PdfCosNumber(imageWidth);
                streamObject[PdfNames.Height] = new PdfCosNumber(imageHeight);
                streamObject[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
                streamObject[PdfNames.Filter] = PdfNames.FlateDecode;
                streamObject[PdfNames.Subtype] = PdfNames.Image;
                streamObject[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                streamObject.InternalStream = Filter.BatchBuildTreeNode(streamBecameInternal);

                // Length must match the encoded data, so it is set only after InternalStream is
                // replaced.
                streamObject[PdfNames.Length] = new PdfCosNumber(streamObject.Stream.Length);

                nodeInitialized[PdfNames.SMask] = streamObject;
            }
            else
            {
                var equivalentArrays = streamObject.DecodedStream;
                var byteDatum = (byte)(255.0 * nextData + 0.5);
                int itemPosition = 0;
                while (itemPosition < equivalentArrays.Length)
                {
                    // Zero bytes stay 0 and any nonzero byte becomes the new opacity. The loop
                    // never moves the position itself, so Peek and WriteByte decide which byte
                    // each pass touches.
                    if (equivalentArrays.Peek() != 0)
                    {
                        equivalentArrays.WriteByte(byteDatum);
                    }
                    else
                    {
                        equivalentArrays.WriteByte(0);
                    }
                    itemPosition++;
                }
                streamObject.InternalStream = Filter.BatchBuildTreeNode(equivalentArrays);

                streamObject[PdfNames.Length] = new PdfCosNumber(streamObject.Stream.Length);
            }
        }
    }
}
