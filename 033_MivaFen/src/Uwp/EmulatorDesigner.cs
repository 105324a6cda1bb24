/*
 * Runs a pass over a buffer range by range and marks at most one entry in each range.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
    internal class EmulatorDesigner : RegistryContext
    {
        public EmulatorDesigner()
        {
        }

        /// <summary>
        /// Each range runs from start to the boundary that TestVector returns. In each range, the
        /// first entry whose BuildStore is true gets DisableActivator 22 and the scan moves to the
        /// next range. An empty buffer skips the loop, and the method returns false in every case.
        /// </summary>
        public bool CloseEmulator(ControlStream plan, OtfFont font, FileDictionary buffer)
        {
            ProjectSerializer[] infos = buffer.DisableActivator;
            int count = buffer.InsertBitmap;
            int start = 0;
            int end = count != 0 ? buffer.TestVector(0) : 0;
            while (start < count)
            {
                for (int i = start; i < end; i++)
                {
                    if (infos[i].BuildStore())
                    {
                        infos[i].DisableActivator = 22;
                        break;
                    }
                }

                start = end;
                end = buffer.TestVector(start);
            }

            return false;
        }
    }
}
