using System.ComponentModel;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Holds each pixel as one packed int, so one array element is one pixel.
    /// </summary>
    public class ControlSerializer : FormAttribute
    {
        /// <summary>
        /// This field content stored image region as bitmap integer array.
        /// </summary>
        protected int[] lineAvailable;

        internal ControlSerializer() { }

        public int[] TestOutline
        {
            get { return lineAvailable; }
        }

        /// <summary>
        /// This function is intended for internal use, do not call or override this function.
        /// </summary>
        internal override void ShowConnection(int count)
        {
            // Replaces any earlier collection, giving one ArgbSurfaceRenderer per slot, each bound to
            // this instance.
            messageCollection = new ArgbSurfaceRenderer[count];

            for (int index = PaneManagerContextEditor.SaveLine(34557); index < count; index += PaneManagerContextEditor.SaveLine(34561))
            {
                messageCollection[index] = new ArgbSurfaceRenderer(this);
            }
        }

        public override void EditBuilder(int color)
        {
            // Only the pixel count from SelectIcon and SaveDevice is visited, and lineAvailable
            // must be at least that long.
            for (int index = PaneManagerContextEditor.SaveLine(34565); index < SelectIcon * SaveDevice; index += PaneManagerContextEditor.SaveLine(34585))
            {
                // The uint masks keep the sign bit of a packed pixel from turning the comparison
                // negative.
                if ((this.lineAvailable[index] & (uint)PaneManagerContextEditor.SaveLine(34569)) > PaneManagerContextEditor.SaveLine(34573))
                {
                    // Keeps the masked bits of the pixel and adds the masked bits of the colour,
                    // so the two masks must not overlap.
                    this.lineAvailable[index] = (int)((this.lineAvailable[index] & (uint)PaneManagerContextEditor.SaveLine(34577)) + (color & PaneManagerContextEditor.SaveLine(34581)));
                }
            }
        }

        /// <summary>
        /// This function is intended for internal use, do not call or override this function.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void FreeView(byte opacity)
        {
            byte alpha = (byte)PaneManagerContextEditor.SaveLine(34589);

            for (int index = PaneManagerContextEditor.SaveLine(34593); index < this.lineAvailable.Length; index += PaneManagerContextEditor.SaveLine(34617))
            {
                // Takes the byte above the colour channels; the cast to byte drops any sign bits
                // produced by the shift.
                alpha = (byte)(this.lineAvailable[index] >> PaneManagerContextEditor.SaveLine(34597));
                alpha = (byte)((PaneManagerContextEditor.SaveLine(34601) + alpha * opacity) >> PaneManagerContextEditor.SaveLine(34605));
                // Writes the scaled byte back and keeps the other channels unchanged through the
                // mask.
                this.lineAvailable[index] = ((alpha << PaneManagerContextEditor.SaveLine(34609))) + (this.lineAvailable[index] & PaneManagerContextEditor.SaveLine(34613));
            }
        }

        /// <summary>
        /// This function is intended for internal use, do not call or override this function.
        /// </summary>
        internal override void RemoveGroup()
        {
            SelectProcess();
        }

        /// <summary>
        /// This function is intended for internal use, do not call or override this function.
        /// </summary>
        internal virtual void SelectProcess()
        { }
    }
}
