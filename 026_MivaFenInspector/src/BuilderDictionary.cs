using System.IO;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Base of the values the "Clear Value" tab shows (ReferenceStack), parsed by MemoryDictionary:
    /// each keeps its kind (CopyLine) and its encoded form (childVariable: the type byte, the length
    /// written by HidePartition, then the value), which the derived classes build in RemoveProcess.
    /// </summary>
    public abstract class BuilderDictionary
    {
        internal SelectionSerializer lastPropStore;
        internal byte[] childVariable;
        internal bool activeMessage;

        public SelectionSerializer CopyLine
        {
            get { return lastPropStore; }
        }

        /// <summary>
        /// The encoded size in bytes.
        /// </summary>
        internal virtual int EditConfig()
        {
            return childVariable.Length;
        }

        protected virtual void RemoveProcess()
        {
        }

        /// <summary>
        /// Encodes a value of this kind: the type byte, its length, then the value bytes.
        /// </summary>
        protected void SaveValue(byte[] value)
        {
            byte[] length = HidePartition(value.Length);
            childVariable = new byte[1 + length.Length + value.Length];
            childVariable[0] = (byte)lastPropStore;
            length.CopyTo(childVariable, 1);
            value.CopyTo(childVariable, 1 + length.Length);
        }

        internal virtual void DisposeMethod(Stream stream)
        {
            stream.Write(childVariable, 0, childVariable.Length);
        }

        /// <summary>
        /// The length field as MemoryDictionary.SaveLine reads it: one byte below 0x80; else 0x80
        /// plus the count of the bytes that follow, holding the length high byte first.
        /// </summary>
        internal static byte[] HidePartition(int length)
        {
            if (length < 0x80)
                return new byte[] { (byte)length };
            int count = 0;
            for (int rest = length; rest != 0; rest >>= 8)
                count++;
            byte[] bytes = new byte[count + 1];
            bytes[0] = (byte)(0x80 | count);
            for (int i = count; i > 0; i--, length >>= 8)
                bytes[i] = (byte)length;
            return bytes;
        }
    }
}
