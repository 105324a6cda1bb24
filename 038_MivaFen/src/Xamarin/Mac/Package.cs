/*
 * Holds a type character, a size and a byte array, each read and written through a property, and
 * computes a weighted total over the bytes.
 */
namespace MivaFen.Xamarin.Mac
{
    internal class Package
    {
        protected char _type;
        
        protected int _sizeInBytes;
        
        protected byte[] _data; 

        internal Package()
        { }
        internal Package(char _type, int _sizeInBytes, byte[] _data)
        {
            this._type = _type;
            this._sizeInBytes = _sizeInBytes;
            this._data = _data;
        }

        internal char RebuildRegistry
        {
            get { return _type; }
            set { _type = value; }
        }

        internal int RemoveEditor
        {
            get { return _sizeInBytes; }
            set { _sizeInBytes = value; }
        }

        internal byte[] ReplaceDockingPane
        {
            get { return _data; }
            set { _data = value; }
        }
        /// <summary>
        /// With base_root 1 it sums the byte values. Otherwise each byte above 1 counts base_root
        /// and every other byte counts 1, so {0, 2, 5} with base_root 3 gives 1 + 3 + 3 = 7. Null
        /// data gives 0.
        /// </summary>
        internal virtual double PrintBookmark(double base_root)
        {
            double sizeInBytes = 0;
            double alphabetSize= 1;
            if (_data != null)
            {
                if (base_root == 1)
                {
                    for (int j = 0; j < _data.Length; j++)
                    {
                        sizeInBytes += _data[j];
                    }
                }
                else
                {
                    for (int i = 0; i < _data.Length; i++)
                    {
                        if (_data[i] > 1) sizeInBytes += base_root * alphabetSize;
                        else sizeInBytes += alphabetSize;
                    }
                }
            }
            return sizeInBytes;
        }
    }
}
