/*
 * Adds no behavior; everything comes from PdfRm4sccBarcode.
 */
namespace MivaFen.Graphics
{
    public class PdfSingaporePostBarcode : PdfRm4sccBarcode
    {
        public PdfSingaporePostBarcode()
        { 
            
        }

        public PdfSingaporePostBarcode(string data) :
            base(data)
        {
            
        }
    }
}
