using System;
using System.ComponentModel;
using MivaFen.Uwp;

namespace MivaFen.Core.Cos
{
    /// <summary>
    /// Represents PDF COS String object.
    /// </summary>
	public class PdfCosString : PdfCosObject
    {
        private string stringValue;
        private byte[] binaryValue;
        
        /// <summary>
        /// Initializes a new instance of the PdfCosString class with the default environment.
        /// </summary>
        public PdfCosString() { this.uriList = PdfCosObjectType.String; }

        /// <summary>
        /// Initializes a new instance of the PdfCosString class using specified <see cref="System.String"/> value.
        /// </summary>
        /// <param name="value"><see cref="System.String"/> value represented by the PdfCosString object.</param>
        public PdfCosString(string value): this() { this.stringValue = value; }
        internal PdfCosString(byte[] value): this() { this.binaryValue = value; }

        /// <summary>
        /// Gets or sets PDF COS object string value.
        /// </summary>
        public string Value { get { return this.stringValue; }
            // Setting text discards any raw bytes so the new value is what gets written.
            set { this.stringValue = value; this.binaryValue = null; this.PrintReference(); } }

        /// <summary>
        /// Gets PDF COS object string value assigned as raw binary array.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public byte[] BinaryValue { get { return this.binaryValue; } internal set { this.binaryValue = value; } }

        /// <summary>
        /// Returns a string that represents this COS string object.
        /// </summary>
        public override string ToString() { return this.stringValue; }
        
        internal override void SelectView(GroupSet context, long objectNumber)
        {
            // Raw bytes take precedence over the text value when both are set.
            byte[] data = this.binaryValue != null ? this.binaryValue : WindowTree.ToggleView(this.stringValue);
            // Encrypted per object using the caller's object number, so escaping is applied to the
            // encrypted bytes.
            if (data != null) { data = context.ClearStub.DisconnectBookmark(data, (int)objectNumber, 0); }
            this.UpdateQueue(context.RemoveProject, data);
        }

        /// <summary>
        /// Writes a literal string in parentheses, escaping line breaks, tab, backspace, form feed,
        /// backslash and both parentheses; an example is a(b written as (a\(b).
        /// </summary>
        internal void UpdateQueue(System.IO.Stream output, byte[] data)
        {
            output.WriteByte((byte)40);
            if (data != null)
            {
                for (int i = 0; i < data.Length; i++)
                {
                    if (data[i] == 10) { output.WriteByte((byte)92); output.WriteByte((byte)110); }
                    else if (data[i] == 13) { output.WriteByte((byte)92); output.WriteByte((byte)114); }
                    else if (data[i] == 9) { output.WriteByte((byte)92); output.WriteByte((byte)116); }
                    else if (data[i] == 8) { output.WriteByte((byte)92); output.WriteByte((byte)98); }
                    else if (data[i] == 12) { output.WriteByte((byte)92); output.WriteByte((byte)102); }
                    else if (data[i] == 92) { output.WriteByte((byte)92); output.WriteByte((byte)92); }
                    else if (data[i] == 40) { output.WriteByte((byte)92); output.WriteByte((byte)40); }
                    else if (data[i] == 41) { output.WriteByte((byte)92); output.WriteByte((byte)41); }
                    else { output.WriteByte(data[i]); }
                }
            }
            output.WriteByte((byte)41);
        }

        protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
        {
           PdfCosString other =objectToMatch as PdfCosString;
           if (other == null) { return false; }
           // Raw bytes are compared when either side has them; otherwise text values are compared.
           if (this.binaryValue != null || other.binaryValue != null)
           {
               return this.binaryValue != null && other.binaryValue != null && System.Linq.Enumerable.SequenceEqual(this.binaryValue, other.binaryValue);
           }
           return other.Value == this.Value;
        }

        /// <summary>
        /// Copies only the text value; raw binary content is not carried to the copy.
        /// </summary>
        internal override PdfCosObject EditView() { return new PdfCosString(this.stringValue); }
    }
}
