using System;
using System.Text;

namespace MivaFen.Xamarin.Mac
{
    /*
* Summary description for BitArray.
* */
    internal sealed class TreeNodeEditor
    {
        /// <summary>
        /// The total amount of bits in this TreeNodeEditor. 
        /// </summary>
        private int _bitCount;

        /// <summary>
        /// The bytes that hold the bits.
        /// </summary>
        private byte[] _nodeIndex;

        /// <summary>
        /// Default number of bytes used
        /// </summary>
        private const int _treeNodeEditorDefaultSize = 32;

        /// <summary>
        /// Creates a new empty TreeNodeEditor.
        /// </summary>
        internal TreeNodeEditor()
        {
            _bitCount = 0;
            _nodeIndex = new byte[_treeNodeEditorDefaultSize];
        }
        /// <summary>
        /// Returns the bit value at position <paramref name="index"/>.
        /// </summary>
        internal int GetBitValue(int index)
        {
            // Only bits already added can be read; bits beyond _bitCount in the last byte are not
            // part of the array.
            if (index < 0 || index >= _bitCount)
            {
                throw new IndexOutOfRangeException(ActionProvider.InsertToolbox(79358));
            }
            // Bits are packed most significant first, so index 0 is the top bit of byte 0 and
            // index 9 is bit 6 of byte 1.
            return (_nodeIndex[index >> 3] & 0xFF) >> (7 - (index & 7)) & 1;
        }

        /// <summary>
        /// Return the total bit count.
        /// </summary>
        internal int GetCount()
        {
            return _bitCount;
        }

        /// <summary>
        /// Returns the number of bytes used by the bits.
        /// </summary>
        internal int GetLength()
        {
            // Rounds up to whole bytes, e.g. 9 bits need 2 bytes.
            return (_bitCount + 7) >> 3;
        }

        /// <summary>
        /// Add a single bit to the TreeNodeEditor.
        /// </summary>
        internal void AddBit(int value)
        {
            if (value != 0 && value != 1)
            {
                throw new ArgumentOutOfRangeException(ActionProvider.InsertToolbox(79369));
            }
            // At a byte boundary a new zero byte is reserved through Expand, which adds 8 to the
            // count; subtracting 8 puts the count back so the bit goes into that fresh byte.
            int shift = _bitCount & 7;
            if (shift == 0)
            {
                Expand(0);
                _bitCount -= 8;
            }
            _nodeIndex[_bitCount >> 3] |= (byte)(value << (7 - shift));
            _bitCount++;
        }

        /// <summary>
        /// Appends the low nBits of value, highest first, and writes whole bytes in one step when
        /// aligned.
        /// </summary>
        internal void AddBits(int value, int nBits)
        {
            // Limits the count to 32, which matches the width of an int value.
            if (nBits < 0 || nBits > _treeNodeEditorDefaultSize)
            {
                throw new ArgumentOutOfRangeException(ActionProvider.InsertToolbox(79376));
            }
            int i = nBits;
            while (i > 0)
            {
                if ((_bitCount & 7) == 0 && i >= 8)
                {
                    int octet = (value >> (i - 8)) & 0xFF;
                    Expand(octet);
                    i -= 8;
                }
                else
                {
                    int bit = (value >> (i - 1)) & 1;
                    AddBit(bit);
                    i--;
                }

            }
        }

        /// <summary>
        /// Add a TreeNodeEditor to this TreeNodeEditor.
        /// </summary>
        internal void Add(TreeNodeEditor bitArray)
        {
            int bitLen = bitArray.GetCount();
            for (int i = 0; i < bitLen; i++)
            {
                AddBit(bitArray.GetBitValue(i));
            }
        }

        /// <summary>
        /// Do an XOR operation with the specified BitArray.
        /// </summary>
        internal void XOR(TreeNodeEditor value)
        {
            // Works byte by byte over this array's length; the other array needs at least as many
            // bytes in its buffer.
            int byteCount = (this._bitCount + 7) >> 3;
            for (int i = 0; i < byteCount; i++)
            {
                this._nodeIndex[i] ^= value._nodeIndex[i];
            }
        }

        /// <summary>
        /// Outputs a human readable version of this TreeNodeEditor.
        /// </summary>
        public override string ToString()
        {
            StringBuilder str = new StringBuilder(_bitCount);
            for (int i = 0; i < _bitCount; i++)
            {
                if ((GetBitValue(i) == 0))
                {
                    str.Append('0');
                }
                else if (GetBitValue(i) == 1)
                {
                    str.Append('1');
                }
            }
            return str.ToString();
        }

        /// <summary>
        /// Gets the node from this TreeNodeEditor as byte[].
        /// </summary>
        internal byte[] GetNode()
        {
            // Returns the internal buffer itself, which can be longer than GetLength bytes;
            // changes made through it alter this object.
            return _nodeIndex;
        }

        /// <summary>
        /// Appends a whole byte at the current byte position and doubles the buffer when full, e.g.
        /// 32 bytes grow to 64. Callers must be on a byte boundary.
        /// </summary>
        private void Expand(int value)
        {
            if ((_bitCount >> 3) == _nodeIndex.Length)
            {
                byte[] newNode = new byte[_nodeIndex.Length << 1];
                System.Array.Copy(_nodeIndex, 0, newNode, 0, _nodeIndex.Length);
                _nodeIndex = newNode;
            }

            _nodeIndex[_bitCount >> 3] = (byte)value;
            _bitCount += 8;
        }
    }


}
