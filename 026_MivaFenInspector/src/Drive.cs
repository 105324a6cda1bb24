/*
 * Stamps a count into a buffer's trailing bytes and derives a position back from a tail byte, with
 * offsets, masks and loop bounds supplied by PaneManagerContextEditor.SaveLine.
 */
namespace MivaFen.Inspector
{
    internal class Drive
    {
        public Drive()
        {
        }

        internal int OrderPartition(byte[] lineAvailable, int managerInitialized)
        {
            // The tail size is truncated to a byte: a 16-byte buffer from index 12 gives 4, while
            // a 300-byte tail wraps to 44.
            byte length = (byte)(lineAvailable.Length - managerInitialized);
            while (managerInitialized < lineAvailable.Length)
            {
                lineAvailable[managerInitialized] = length;
                managerInitialized += PaneManagerContextEditor.SaveLine(1688201);
            }

            return length;
        }

        internal int NavigateXmlFile(byte[] lineAvailable)
        {
            int num = lineAvailable[lineAvailable.Length - PaneManagerContextEditor.SaveLine(1688205)] & PaneManagerContextEditor.SaveLine(1688209);
            // A masked value at or past the length isn't a valid index, so the full length is
            // returned.
            if (num < lineAvailable.Length)
            {
                for (int i = PaneManagerContextEditor.SaveLine(1688213); (i > num ? 1 : 0) == PaneManagerContextEditor.SaveLine(1688225); i += PaneManagerContextEditor.SaveLine(1688221))
                {
                    // A matching byte moves the result to that offset from the end.
                    if ((lineAvailable[lineAvailable.Length - i] == num ? 1 : 0) == PaneManagerContextEditor.SaveLine(1688217))
                    {
                        num = lineAvailable.Length - i;
                    }
                }
            }
            else
            {
                num = lineAvailable.Length;
            }

            return num; 
        }
    }
}
