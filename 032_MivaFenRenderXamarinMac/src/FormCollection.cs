/*
 * Holds ushort tables. RemoveTemplate returns lastLog at the given index, or 0 when the index
 * exceeds urlLength, so an index equal to urlLength is still read.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal class FormCollection
    {
        internal uint generatorCollection;
        internal ushort[] previousColor;
        internal ushort[] lastLog;
        internal uint urlLength;

        public FormCollection()
        {
        }

        internal ushort RemoveTemplate(ushort generatorCollection)
        {
            ushort value = 0;

            if (generatorCollection <= urlLength)
            {
                value = lastLog[generatorCollection];
            }

            return value;
        }
    }
}
