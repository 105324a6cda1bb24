/*
 * Adds no behaviour of its own; both constructors pass through to PdfRm4sccBarcode, so its symbol
 * setup and check symbol are used unchanged.
 */
using MivaFen.Content;
using MivaFen.Security;
using MivaFen.Core;
using System.Drawing;

namespace MivaFen.Graphics
{
    public class PdfSingaporePostBarcode : PdfRm4sccBarcode
    {
        public PdfSingaporePostBarcode()
        {
        }

        public PdfSingaporePostBarcode(string data)
            : base(data)
        {
        }
    }
}
