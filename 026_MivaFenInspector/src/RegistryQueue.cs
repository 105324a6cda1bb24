/*
 * Implements a ResourceToken encoding that writes each string character as a pair of bytes. It
 * exposes two prebuilt instances that differ only in the flag given to the constructor.
 * DetachStore(string) sizes an array from the text length and hands the filling to the buffer
 * overload, while PublishReference yields null for any input.
 */
namespace MivaFen.Inspector
{
    using System.Windows.Forms;

    internal class RegistryQueue : ResourceToken
    {
        private static RegistryQueue firstInstance;
        private static RegistryQueue secondInstance;

        static RegistryQueue()
        {
            firstInstance = new RegistryQueue(PaneManagerContextEditor.SaveLine(1886399) != 0);
            secondInstance = new RegistryQueue(PaneManagerContextEditor.SaveLine(1886403) != 0);
        }

        internal RegistryQueue(bool lineAvailable)
        {
            // The flag is kept in the inherited currentName field, and no other member of this
            // class reads it.
            currentName = lineAvailable;
        }

        internal override int ReplaceTextFile(char character)
        {
            // Returns the same value for every character and ignores its argument.
            return PaneManagerContextEditor.SaveLine(1886339);
        }

        internal override char[] HidePartition(int code)
        {
            char[] chars = new char[PaneManagerContextEditor.SaveLine(1886343)];
            chars[PaneManagerContextEditor.SaveLine(1886347)] = (char)code;
            return chars;
        }

        internal override byte[] DetachStore(string text)
        {
            byte[] bytes = null;
            if ((object)text != null)
            {
                // Null text yields a null array rather than an empty one. The count returned by
                // the overload is discarded.
                bytes = new byte[text.Length * PaneManagerContextEditor.SaveLine(1886351)];
                int written = DetachStore(text, bytes, PaneManagerContextEditor.SaveLine(1886355));
            }
            return bytes;
        }

        internal override int DetachStore(string text, byte[] buffer, int offset)
        {
            int count = PaneManagerContextEditor.SaveLine(1886359);
            if ((object)text != null)
            {
                // There is no bounds check, so buffer needs room from offset for the whole text.
                // Otherwise an IndexOutOfRangeException is raised partway through, after earlier
                // bytes have already been written.
                for (int index = PaneManagerContextEditor.SaveLine(1886363); index < text.Length; index += PaneManagerContextEditor.SaveLine(1886391))
                {
                    int value = text[index];
                    // Each character fills two slots. This one gets the value shifted right and
                    // masked, and the next gets the masked value alone, at positions scaled by
                    // index from offset.
                    buffer[offset + PaneManagerContextEditor.SaveLine(1886367) * index] = (byte)((value >> PaneManagerContextEditor.SaveLine(1886371)) & PaneManagerContextEditor.SaveLine(1886375));
                    buffer[offset + PaneManagerContextEditor.SaveLine(1886379) * index + PaneManagerContextEditor.SaveLine(1886383)] = (byte)(value & PaneManagerContextEditor.SaveLine(1886387));
                }
                count = text.Length * PaneManagerContextEditor.SaveLine(1886395);
            }
            return count;
        }

        internal override string PublishReference(byte[] bytes, int offset, int count)
        {
            return null;
        }

        internal static RegistryQueue CopyMethod
        {
            get
            {
                return firstInstance;
            }
        }

        internal static RegistryQueue DisposeGroup
        {
            get
            {
                return secondInstance;
            }
        }
    }
}
