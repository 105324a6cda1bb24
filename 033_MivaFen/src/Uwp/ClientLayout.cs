/*
 * Packs an input of ASCII digits into one byte per digit pair, the DataMatrix numeric form named
 * in its exceptions. ConnectView gives the number of packed bytes, or Int32.MaxValue when any byte
 * is not a digit. ChangeGroup does the packing and throws on the first non-digit.
 */
using System;
using System.Runtime.InteropServices.ComTypes;

namespace MivaFen.Uwp {
    internal class ClientLayout : BuilderHelper {

        internal ClientLayout()
            : base() {
        }

        internal override byte[] ChangeGroup(byte[] parentLine) {

            if (parentLine == null)
                return null;

            byte[] _dataEncoded = parentLine;

            // An odd-length input gets a leading '0' (48) so every digit has a partner: "123"
            // becomes "0123".
            if (_dataEncoded.Length % 2 == 1) {
                _dataEncoded = new byte[parentLine.Length + 1];
                _dataEncoded[0] = 48;
                Array.Copy(parentLine, 0, _dataEncoded, 1, parentLine.Length);
            }

            byte[] _encdata = new byte[_dataEncoded.Length / 2];

            for (int i = 0; i < _encdata.Length; i++) {
                if (_dataEncoded[2 * i] < 48 || _dataEncoded[2 * i] > 57)
                    throw new Graphics.PdfBarcodeException("Data can not be encoded using DataMatrix Numeric encoding because it contains an invalid character in position " + (2 * i));

                if (_dataEncoded[2 * i + 1] < 48 || _dataEncoded[2 * i + 1] > 57)
                    throw new Graphics.PdfBarcodeException("Data can not be encoded using DataMatrix Numeric encoding because it contains an invalid character in position " + (2 * i + 1));

                // Each pair maps to its value plus 130, so "12" gives 142, "99" gives 229, and
                // every output falls from 130 to 229.
                _encdata[i] = (byte)((_dataEncoded[2 * i] - 48) * 10 + (_dataEncoded[2 * i + 1] - 48) + 130);
            }

            return _encdata;
        }

        internal override int ConnectView(byte[] parentLine) {
            if (parentLine == null)
                return base.ConnectView(parentLine);

            // Rounds up to match the padding ChangeGroup adds, so 3 digits cost 2 bytes.
            int _count = (parentLine.Length + 1) / 2;

            for (int i = 0; i < parentLine.Length; i++) {
                if (parentLine[i] < 48 || parentLine[i] > 57) {
                    _count = Int32.MaxValue;
                    break;
                }
            }

            return _count;
        }
    }
}
