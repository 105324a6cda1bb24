/*
 * Base for two-dimensional barcodes. It keeps an optional raw byte payload alongside the inherited
 * string data and chooses which one to encode. GetData prefers the bytes, falls back to
 * WinAnsi-encoded text, and returns null when neither is set. Validation accepts any string.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Graphics
{
    public abstract class Pdf2DBarcode : PdfBarcode
    {
        protected byte[] binaryData;

        public Pdf2DBarcode()
        {
            this.data = null;

            this.xDimension = 0.864f;

            this.yDimension = 9;
        }

        public byte[] BinaryData
        {
            get
            {
                return this.binaryData;
            }
            set
            {
                this.binaryData = value;
            }           
        }
        
        protected byte[] GetData()
        {
            // Raw bytes win even when text is also set.
            if (this.binaryData != null)
            {
                return this.binaryData;
            }

            if (this.data != null)
            {
                return NetCore.WinAnsiEncoding.Instance.GetBytes(this.data);
            }

            return null;
        }

        protected internal override bool ValidateData(string rawData)
        {
            return true;
        }
    }
}
