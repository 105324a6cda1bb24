/*
 * Holds a 65536-byte buffer shared with NetworkLoader, where _length is the current read or write
 * position and _count the number of bytes held. DeleteAddin writes the first _count bytes to the
 * stream and resets both counters to zero.
 */
using System.IO;

namespace MivaFen.Xamarin.iOS
{
    internal class PathManager
    {
        internal PathManager(Stream _targetStream)
        {
            this._targetStream = _targetStream;
            _capacity = 65536;
            _instance = new byte[_capacity];
            _length = 0;
            _count = 0;
        }

        internal bool DeleteAddin()
        {
            if (_count > 0)
            {
                _targetStream.Write(_instance, 0, _count);
                _count = 0;
                _length = 0;
            }
            return true;
        }

        internal byte[] _instance;
        internal int _capacity;
        internal int _length;

        internal int _count;

        private Stream _targetStream;
    }
}
