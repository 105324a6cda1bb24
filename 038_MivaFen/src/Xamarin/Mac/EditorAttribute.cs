/*
 * Holds two uint values filled in by ReplaceView, one for each index in EditorEventArgs.dataList,
 * and compares instances by that pair.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
    internal class EditorAttribute
    {
        internal uint[] fontHeader = new uint[2];

        public EditorAttribute()
        {
        }

        internal void ReplaceView(OtfFont fontHeader, int[] reasonPosition, uint messageToken)
        {
            // Both calls share messageToken by ref, so any change the first call makes carries
            // into the second.
            for (uint index = 0; index < 2; index++)
            {
                bool isValid = ProjectSite.ConnectRegistry(
                    fontHeader,
                    EditorEventArgs.dataList[(int)index],
                    reasonPosition,
                    ref messageToken,
                    out this.fontHeader[index]);
            }
        }

        internal bool SplitAddin(EditorAttribute fontHeader)
        {
            // Equal only when both slots match; a match in one slot alone gives false.
            return this.fontHeader[0] == fontHeader.fontHeader[0]
                   && this.fontHeader[1] == fontHeader.fontHeader[1];
        }
    }
}
