/*
 * Holds four independent values, an int, a ushort and two bytes, each behind a property that reads
 * or writes its field directly with no checks.
 */
namespace MivaFen.Xamarin.iOS
{
    internal class DiskSerializer
    {
        private int _index;
        private ushort _distance;
        private byte _byte1;
        private byte _byte2;

        /// <summary>
        /// Every field starts at zero, as the constructor sets nothing.
        /// </summary>
        internal DiskSerializer()
        {
        }

        internal int EditAspect
        {
            get { return _index; }
            set { _index = value; }
        }

        internal ushort DeleteAddin
        {
            get { return _distance; }
            set { _distance = value; }
        }

        internal byte BuildPage
        {
            get { return _byte1; }
            set { _byte1 = value; }
        }

        internal byte SplitBookmark
        {
            get { return _byte2; }
            set { _byte2 = value; }
        }
    }
}
