/*
 * Holds two long values and a long array behind internal get/set properties, with no logic or
 * checks; the array property stores and returns the caller's array reference, so changes made
 * through either side are seen by the other.
 */
namespace MivaFen.Render.Mono
{
    internal class PathService
    {
        private long firstValue, secondValue;
        private long[] values;
        public PathService()
        {
        }

        internal long UpdateXmlFile
        {
            get
            {
                return firstValue;
            }
            set
            {
                firstValue = value;
            }
        }
        internal long OpenToolbar
        {
            get
            {
                return secondValue;
            }
            set
            {
                secondValue = value;
            }
        }
        internal long[] ChangePlugin
        {
            get
            {
                return values;
            }
            set
            {
                values = value;
            }
        }
    }
}
