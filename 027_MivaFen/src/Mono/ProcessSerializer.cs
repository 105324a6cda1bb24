/*
 * Reads a feature table whose body is a 16-bit value, a 16-bit count and that many lookup indices,
 * exposing the three as CopyActivity, SplitPlugin and NavigateImage.
 */
using System.IO;

namespace MivaFen.Mono
{
    /// <summary>
    /// Represents feature table with the indices of its lookups.
    /// </summary>
    internal class ProcessSerializer : MivaFen.Graphics.Fonts.Otf.OtfTable
    {
        private ushort sessionInstance;
        private ushort valuesDisposed;
        private ushort[] uriPosition;

        /// <summary>
        /// Initializes new ProcessSerializer Instance.
        /// </summary>
        internal ProcessSerializer()
        {
        }

        internal ushort CopyActivity
        {
            get
            {
                return sessionInstance;
            }
            set
            {
                sessionInstance = value;
            }
        }
        internal ushort SplitPlugin
        {
            get
            {
                return valuesDisposed;
            }
            set
            {
                valuesDisposed = value;
            }
        }

        internal ushort[] NavigateImage
        {
            get
            {
                return uriPosition;
            }
            set
            {
                uriPosition = value;
            }
        }

        internal static ProcessSerializer UncheckGroup(Stream categoryList, int parentValues)
        {
            long position = categoryList.Position;

            ProcessSerializer result = new ProcessSerializer();
            // With a positive parentValues, IsValid is set to whether the stated length stays
            // within the stream; otherwise no length check is made.
            if (parentValues > 0)
                result.IsValid = (position + parentValues <= categoryList.Length);

            // The first value is stored without interpretation; nothing here seeks to it.
            result.sessionInstance = MivaFen.Graphics.Fonts.Otf.OtfTable.DisposeProcess(categoryList, ref result.isValid);
            result.valuesDisposed = MivaFen.Graphics.Fonts.Otf.OtfTable.DisposeProcess(categoryList, ref result.isValid);

            // The count sizes the index array, so a count of zero yields an empty array instead of
            // null.
            result.uriPosition = new ushort[result.valuesDisposed];
            MivaFen.Graphics.Fonts.Otf.OtfTable.HideVector(categoryList, result.uriPosition, ref result.isValid);
            return result;
        }
    }
}
