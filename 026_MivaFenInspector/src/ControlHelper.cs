/*
 * Base for byte-array regions. It keeps the pixel bytes in lineAvailable and exposes that array
 * through TestOutline. It recolours qualifying pixels from a packed int, scales one byte per pixel
 * group by an opacity, and forwards RemoveGroup to the virtual CloneMenuItem, so subclasses such
 * as BitmapType decide what that pass does.
 */
using System;
using System.ComponentModel;

namespace MivaFen.Inspector
{
    public class ControlHelper : FormAttribute
    {
        /// <summary>
        /// This field content stored image region as bitmap bytes array.
        /// </summary>
        protected byte[] lineAvailable;

        internal ControlHelper() { }

        /// <summary>
        /// Returns the live array, not a copy, so writes through it change this region directly.
        /// </summary>
        public byte[] TestOutline
        {
            get { return lineAvailable; }
        }

        public override void EditBuilder(int color)
        {
            // Splits color into three bytes by shifting and masking. Those bytes are then copied
            // over the colour bytes of each qualifying pixel group.
            byte[] parts = new byte[PaneManagerContextEditor.SaveLine(34469)];

            parts[PaneManagerContextEditor.SaveLine(34473)] = (byte)((color >> PaneManagerContextEditor.SaveLine(34477)) & PaneManagerContextEditor.SaveLine(34481));
            parts[PaneManagerContextEditor.SaveLine(34485)] = (byte)((color >> PaneManagerContextEditor.SaveLine(34489)) & PaneManagerContextEditor.SaveLine(34493));
            parts[PaneManagerContextEditor.SaveLine(34497)] = (byte)(color & PaneManagerContextEditor.SaveLine(34501));

            byte[] rgb = parts;

            // The bound is SelectIcon * SaveDevice times the group size, not lineAvailable.Length,
            // so the loop covers exactly that many bytes whatever the array holds.
            for (int index = PaneManagerContextEditor.SaveLine(34505); index < SelectIcon * SaveDevice * PaneManagerContextEditor.SaveLine(34529); index += PaneManagerContextEditor.SaveLine(34525))
            {
                // Only groups whose byte at this offset is above a fixed threshold are recoloured;
                // the others keep their colour.
                if (lineAvailable[index + PaneManagerContextEditor.SaveLine(34509)] > PaneManagerContextEditor.SaveLine(34513))
                {
                    Buffer.BlockCopy(rgb, PaneManagerContextEditor.SaveLine(34517), lineAvailable, index, PaneManagerContextEditor.SaveLine(34521));
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void FreeView(byte opacity)
        {
            for (int index = PaneManagerContextEditor.SaveLine(34533); index < lineAvailable.Length; index += PaneManagerContextEditor.SaveLine(34553))
            {
                // Each group's byte becomes (fixed value + old byte * opacity) shifted right.
                // Opacity 0 leaves only the fixed value's share, and a larger opacity keeps more
                // of the old byte.
                lineAvailable[index + PaneManagerContextEditor.SaveLine(34537)] = (byte)((PaneManagerContextEditor.SaveLine(34541) + lineAvailable[index + PaneManagerContextEditor.SaveLine(34545)] * opacity) >> PaneManagerContextEditor.SaveLine(34549));
            }
        }

        /// <summary>
        /// This function is intended for internal use, do not call or override this function.
        /// </summary>
        internal override void RemoveGroup()
        {
            // The call dispatches virtually, so on a BitmapType this runs that class's reorder and
            // alpha pass.
            CloneMenuItem();
        }
    }
}
