/*
 * Applies one opacity to an image stream through its soft mask, either by building a new gray mask
 * or by rewriting the existing one. The image dictionary is changed in place and nothing is
 * returned.
 */
namespace MivaFen.Xamarin.Mac
{
    internal class TextFileSerializer
    {
        internal static void UpdateView(MivaFen.Core.Cos.PdfCosStream image, double opacity)
        {
            // Width and height come from the image's own entries and set the byte count of a new
            // mask.
            int width = image.RemoveEditor(FileSerializer.ExtractTreeNode(25363), 0);
            int height = image.RemoveEditor(FileSerializer.ExtractTreeNode(25376), 0);

            MivaFen.Core.Cos.PdfCosStream smask = image[MivaFen.Core.PdfNames.SMask] as MivaFen.Core.Cos.PdfCosStream;
            MivaFen.Core.PdfBlockStream strm = null;
            int i;

            if (smask == null)
            {
                strm = new MivaFen.Core.PdfBlockStream();
                // One byte per pixel; opacity 0.5 gives (byte)(127.5 + 0.5) = 128, and opacity 1
                // gives 255.
                for (i = 0; i < width * height; i++)
                {
                    strm.WriteByte((byte)(255 * opacity + 0.5));
                }
                smask = new MivaFen.Core.Cos.PdfCosStream();
                smask[MivaFen.Core.PdfNames.Width] = new MivaFen.Core.Cos.PdfCosNumber(width);
                smask[MivaFen.Core.PdfNames.Height] = new MivaFen.Core.Cos.PdfCosNumber(height);
                smask[MivaFen.Core.PdfNames.BitsPerComponent] = new MivaFen.Core.Cos.PdfCosNumber(8);
                smask[MivaFen.Core.PdfNames.Filter] = MivaFen.Core.PdfNames.FlateDecode;
                smask[MivaFen.Core.PdfNames.Subtype] = MivaFen.Core.PdfNames.Image;
                smask[MivaFen.Core.PdfNames.ColorSpace] = MivaFen.Core.PdfNames.DeviceGray;
                smask.InternalStream = MivaFen.Core.Filters.Filter.DisposeResource(strm);
                // Length is set after InternalStream so it reflects the stream that
                // DisposeResource produced.
                smask[MivaFen.Core.PdfNames.Length] = new MivaFen.Core.Cos.PdfCosNumber(smask.Stream.Length);
                // The mask is attached last, so the image refers to it only once all of its
                // entries are set.
                image[MivaFen.Core.PdfNames.SMask] = smask;
            }
            else
            {
                MivaFen.Core.PdfStream mask = smask.DecodedStream;
                byte source = (byte)(255 * opacity + 0.5);
                // Bytes that Peek reports as zero are written as 0, and all others become the
                // opacity byte, so fully masked areas stay hidden.
                for (i = 0; i < mask.Length; i++)
                {
                    if (mask.Peek() != 0)
                        mask.WriteByte(source);
                    else
                        mask.WriteByte(0);
                }
                smask.InternalStream = MivaFen.Core.Filters.Filter.DisposeResource(mask);
                // Length is refreshed after the stream is replaced, as in the new-mask branch.
                smask[MivaFen.Core.PdfNames.Length] = new MivaFen.Core.Cos.PdfCosNumber(smask.Stream.Length);
            }
        }
    }
}
