namespace MivaFen.Core.Cos
{
    using System.Text;
    using Wpf;

    /// <summary>
    /// Represents binary string PDF COS object.
    /// </summary>
    public class PdfCosBinaryString : PdfCosObject
    {
        /// <summary>
        /// May be null; ToString and ConnectClient both handle null data as empty.
        /// </summary>
        private byte[] data;

        /// <summary>
        /// Initializes new instance of PdfCosBinaryString class.
        /// </summary>
        public PdfCosBinaryString() => managerPosition = PdfCosObjectType.String;

        /// <summary>
        /// Initializes new instance of PdfCosBinaryString class.
        /// </summary>
        /// <param name="value"></param>
        public PdfCosBinaryString(byte[] value)
            : this() => data = value;

        /// <summary>
        /// Gets and sets binary value of COS object.
        /// </summary>
        public byte[] Value { get => data; set => data = value; }

        /// <summary>
        ///     Returns string representation of PDF COS object.
        /// </summary>
        /// <returns>String representation of PDF COS object.</returns>
        public override string ToString()
        {
            var builder = new StringBuilder();
            if (data != null)
            {
                for (int index = 0; index < data.Length; index++)
                {
                    _ = builder.AppendFormat(MemoryInfo.BatchBuildMethod(73269), data[index]);
                }
            }

            return MemoryInfo.BatchBuildMethod(25685) + builder.ToString() + MemoryInfo.BatchBuildMethod(25688);
        }

        /// <summary>
        /// The data first goes through ChangeEditor with the object number, and each resulting byte
        /// is written as two hex digits, high nibble first. For example, 0x3A gives the digits at
        /// positions 3 and 10.
        /// </summary>
        internal override void ConnectClient(ComponentTable saveContext, long objectNumber)
        {
            string hexDigits = MemoryInfo.BatchBuildMethod(450910);
            int digit = 0;
            byte[] bytes = saveContext.ReplaceFile.ChangeEditor(data, (int)objectNumber, 0);
            saveContext.SelectAssistant.WriteByte((byte)'<');
            if (bytes != null)
            {
                for (int index = 0; index < bytes.Length; index++)
                {
                    digit = (bytes[index] >> 4) & 0xF;
                    saveContext.SelectAssistant.WriteByte((byte)hexDigits[digit]);
                    digit = bytes[index] & 0xF;
                    saveContext.SelectAssistant.WriteByte((byte)hexDigits[digit]);
                }
            }

            saveContext.SelectAssistant.WriteByte((byte)'>');
        }

        /// <summary>
        ///     Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="objectToMatch">The specified COS object</param>
        /// <returns>
        ///     <b>true</b> if the specified object is equal to the current object;
        ///     otherwise <b>false</b>.
        /// </returns>
        protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch) => false;

        /// <summary>
        /// The copy shares the same byte array, not a duplicate.
        /// </summary>
        internal override PdfCosObject ChangeServer() => new PdfCosBinaryString(data);
    }
}
