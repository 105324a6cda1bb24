/*
 * Pairs a read/write flag, exposed as SaveLine, with a fixed-length short array sized from the
 * lookup table. The array reference is readonly, but its elements can be written.
 */
namespace MivaFen.Inspector
{
    internal class PaneOptionsContextEditor
    {
        private bool sent;

        internal readonly short[] managerInitialized = new short[PaneManagerContextEditor.SaveLine(2930332)];

        internal PaneOptionsContextEditor()
        {
        }

        public bool SaveLine
        {
            get
            {
                return this.sent;
            }

            set
            {
                this.sent = value;
            }
        }
    }
}
