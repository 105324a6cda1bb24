/*
 * Wraps a stream with byte-reading helpers. The virtual readers for wider values return fixed
 * defaults of -1 or 0, which subclasses can override.
 */
using System;
using System.IO;
namespace MivaFen.Wpf
{
    internal class ProjectOptions
    {
        protected Stream firstCancel;

        internal ProjectOptions(Stream firstCancel)
        {
            this.firstCancel = firstCancel;
        }

        internal Stream CloneCondition => firstCancel;

        /// <summary>
        /// Returns -1 at end of stream.
        /// </summary>
        internal virtual int DetachVector()
        {
            return firstCancel.ReadByte();
        }

        /// <summary>
        /// Makes one Read call. It returns null when no bytes arrive, which includes a zero count,
        /// and a trimmed array when fewer bytes arrive. A negative count throws.
        /// </summary>
        internal byte[] RemoveVector(int firstCancel)
        {
            byte[] array = new byte[firstCancel];
            int num = CloneCondition.Read(array, 0, array.Length);
            if (num <= 0)
            {
                return null;
            }

            if (num != firstCancel)
            {
                byte[] array2 = new byte[num];
                Buffer.BlockCopy(array, 0, array2, 0, num);
                array = array2;
            }

            return array;
        }

        internal virtual short QuoteTeltanex()
        {
            return -1;
        }

        internal virtual ushort FreeBuilder()
        {
            return 0;
        }

        internal virtual int LoadDisk()
        {
            return -1;
        }

        internal virtual uint CleanDevice()
        {
            return 0u;
        }
    }
}
