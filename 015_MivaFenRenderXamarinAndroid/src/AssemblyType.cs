/*
 * Looks up a 16-bit value by code: codes up to end index data, and larger codes give 0.
 */
namespace MivaFen.Render.Xamarin.Android
{
    class AssemblyType
    {
        internal uint magic;

        internal ushort[] kern;
        internal ushort[] data;

        internal uint end;

        internal ushort AddProcess(ushort ch)
        {
            ushort ret = 0;

            if (ch <= this.end)
            {
                ret = this.data[ch];
            }

            return ret;
        }
    }
}
