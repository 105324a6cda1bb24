/*
 * Wraps a TextFileDesigner as a page element and, when its options match one mode, rewrites the
 * pixels of each tile it is given. LoadCommand steps through the rows of every tile. It copies one
 * row of Int32 values out of the tile's unmanaged buffer into a managed array, ANDs each value
 * with a mask looked up from PaneManagerContextEditor, and copies the row back to the same place.
 */
namespace MivaFen.Inspector
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;

    class ContextDictionary : PageElement
    {
        internal ContextDictionary(TextFileDesigner lineAvailable, ViewerPage managerInitialized) : base(lineAvailable, managerInitialized)
        {
        }

        protected override Int32 CheckAddin()
        {
            return PaneManagerContextEditor.SaveLine(14216);
        }

        protected override void LoadCommand(IEnumerable<ViewTile> lineAvailable)
        {
            // Tiles are changed only when the option's DeleteTemplate value, cast to Int32, equals
            // the looked-up value; otherwise the tiles are left as they are.
            if ((Int32)((StubType)this.nameCount.OpenQueue).DeleteTemplate == PaneManagerContextEditor.SaveLine(14220))
            {
                foreach (ViewTile drive in lineAvailable)
                {
                    Int32[] values = new Int32[drive.Width];

                    for (Int32 beta = PaneManagerContextEditor.SaveLine(14224); beta < drive.Height; beta += PaneManagerContextEditor.SaveLine(14248))
                    {
                        // The row offset is beta * Width * sizeof(Int32) bytes, so the buffer must
                        // hold rows of exactly Width Int32 values with no padding; for example,
                        // row 3 of a 100-wide tile starts 1200 bytes in.
                        Marshal.Copy(IntPtr.Add(drive.Buffer.Pointer, beta * drive.Width * sizeof(Int32)), values, PaneManagerContextEditor.SaveLine(14228), drive.Width);

                        for (Int32 tag = PaneManagerContextEditor.SaveLine(14232); tag < drive.Width; tag += PaneManagerContextEditor.SaveLine(14240))
                        {
                            values[tag] = values[tag] & PaneManagerContextEditor.SaveLine(14236);
                        }

                        Marshal.Copy(values, PaneManagerContextEditor.SaveLine(14244), IntPtr.Add(drive.Buffer.Pointer, beta * drive.Width * sizeof(Int32)), drive.Width);
                    }
                }
            }
        }
    }

}
