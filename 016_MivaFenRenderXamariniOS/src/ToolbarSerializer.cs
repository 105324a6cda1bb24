/*
 * Maps a value through the reverseShift table; values above maxCode give 0.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    class ToolbarSerializer
    {
        internal uint code;
        internal ushort[] shifts;
        internal ushort[] reverseShift;
        internal System.UInt32 maxCode;

        internal ushort EditAspect(ushort value)
        {
            ushort pshift = 0;
            // Indexes up to maxCode, so reverseShift needs maxCode + 1 entries.
            if (value <= maxCode)
            {
                pshift = reverseShift[(int)value];
            }
            return pshift;
        }
    }
}
