/*
 * Builds a Blob-kind NetworkAttribute whose encoded form in windowList is a kind byte, then length
 * bytes from ReduceReference, then the payload. The string constructor packs a text of bits into
 * bytes, most significant bit first, and adds a byte counting the unused bits of the last byte
 * before the data. The byte-array constructor stores the bytes unchanged without that count byte.
 * ToString expands every stored byte back into eight '0' or '1' characters.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Inspector
{
    public class SolutionTree : NetworkAttribute
    {
        byte[] logID;

        internal SolutionTree(string logID)
        {
            if (logID == null)
            {
                throw new ArgumentNullException("symbols");
            }

            valuesID = NetworkToken.Blob;

            List<byte> symbols = new List<byte>();

            byte currentSymbol = 0;

            int counter = 8;

            for (int i = 0; i < logID.Length; i++)
            {
                counter--;

                // Only '1' sets a bit; every other character counts as 0. For "101" the bits land
                // at positions 7 and 5, giving 0xA0.
                if (logID[i] == '1')
                {
                    currentSymbol = (byte)(currentSymbol | (1 << (counter & 7)));
                }

                if (counter == 0)
                {
                    symbols.Add(currentSymbol);
                    currentSymbol = 0;
                    counter = 8;
                }
            }

            // A partial last byte is kept. For "101" the counter stops at 5, so 0xA0 is added and
            // 5 is later stored as the unused-bit count. Eight characters leave the counter at 8,
            // so nothing extra is added and 0 is stored.
            if (counter < 8)
            {
                symbols.Add(currentSymbol);
            }

            this.logID = symbols.ToArray();

            // One kind byte, the data, and one unused-bit byte. The length passed to
            // ReduceReference counts the data plus that extra byte.
            int length = 1 + this.logID.Length + 1;

            byte[] bytes = ReduceReference(this.logID.Length + 1);

            length += bytes.Length;

            windowList = new byte[length];

            windowList[0] = (byte)valuesID;

            Array.Copy(bytes, 0, windowList, 1, bytes.Length);

            /// Store the number of bits shifted that 
            /// the last byte was not fully used
            windowList[1 + bytes.Length] = (byte)(counter % 8);

            /// Copy our compressed binary
            Array.Copy(this.logID, 0, windowList, 1 + bytes.Length + 1, this.logID.Length);

            nodeInstance = true;
        }

        internal SolutionTree(byte[] logID)
        {
            valuesID = NetworkToken.Blob;

            int byteCount = 1 + logID.Length;

            // Here the length covers the data only, because this form has no unused-bit byte.
            byte[] bytes = ReduceReference(logID.Length);

            byteCount += bytes.Length;

            windowList = new byte[byteCount];

            windowList[0] = (byte)valuesID;

            Array.Copy(bytes, 0, windowList, 1, bytes.Length);

            Array.Copy(logID, 0, windowList, 1 + bytes.Length, logID.Length);

            nodeInstance = true;

            this.logID = logID;
        }

        public byte[] DisconnectConnection
        {
            get { return logID; }
        }

        internal override int CopyDeployment()
        {
            // Size of the full encoding, including the kind and length bytes, not just the
            // payload.
            return windowList.Length;
        }

        public override string ToString()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            // Padding bits are shown too, so a tree built from "101" prints "10100000".
            for (int i = 0; i < logID.Length; i++)
            {
                byte val = logID[i];

                for (int j = 7; j >= 0; j--)
                    sb.Append(((val >> (j & 7)) & 1));
            }

            return sb.ToString();
        }
    }
}
