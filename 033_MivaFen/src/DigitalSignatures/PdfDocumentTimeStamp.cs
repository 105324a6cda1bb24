/*
 * A document time-stamp signature. It reuses the base dictionary but changes Type and SubFilter
 * and sets M to null. It reserves a fixed 4 * 1024 + 128 = 4224 bytes for Contents, and gets its
 * content from PathManager using timeStampDigestAlgorithm and OnSignatureTimestampNeeded.
 */
using MivaFen.Core;
using MivaFen.Uwp;

namespace MivaFen.DigitalSignatures
{
    public class PdfDocumentTimeStamp : PdfDigitalSignature
    {
        public PdfDocumentTimeStamp()
        {
            RebuildActivity[PdfNames.Type] = PdfNames.DocTimeStamp;
            RebuildActivity[PdfNames.SubFilter] = new Core.Cos.PdfCosName("/ETSI.RFC3161");
            RebuildActivity[PdfNames.M] = null;
        }

        internal override int ToggleView()
        {
            RegisterView = 4 * 1024 + 128;
            return RegisterView;
        }

        internal override byte[] EnableClient(PathToken token)
        {
            PathManager spc = new PathManager(token);            
            return spc.SelectBitmap(timeStampDigestAlgorithm, OnSignatureTimestampNeeded);
        }
    }
}
