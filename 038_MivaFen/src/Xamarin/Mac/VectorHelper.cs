/*
 * Adds two more shared serializers, one horizontal and one vertical, with the same two-byte,
 * high-byte-first behaviour inherited from StreamSerializer.
 */
namespace MivaFen.Xamarin.Mac
{
    internal class VectorHelper : StreamSerializer
    {
        static VectorHelper universalSerializer = new VectorHelper(false);
        static VectorHelper universalSerializerVertical = new VectorHelper(true);

        internal VectorHelper(bool isVertical) : base(isVertical)
        {
        }

        internal static VectorHelper ReplaceMenuItem
        {
            get
            {
                return universalSerializer;
            }
        }

        /// <summary>
        /// This returns the vertical instance, built with the flag set to true.
        /// </summary>
        internal static VectorHelper LoadImage
        {
            get
            {
                return universalSerializerVertical;
            }
        }
    }
}
