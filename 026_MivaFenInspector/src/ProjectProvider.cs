/*
 * Holds one value in two forms: a text form made of numeric parts, and an encoded byte array that
 * starts with a type byte and a header built from the content length. The string constructor
 * encodes the parts into bytes, and the byte constructor rebuilds the text from raw content. Both
 * constructors fill the fields lastPropStore, childVariable and activeMessage, which are not
 * declared in this class. EditSymbol and ToString return the text, and EditConfig returns the size
 * of the full array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace MivaFen.Inspector
{
    public class ProjectProvider : BuilderDictionary
    {
        private string text;

        internal ProjectProvider(string value)
        {
            lastPropStore = (SelectionSerializer)PaneManagerContextEditor.SaveLine(1642620);
            text = value;
            char[] separators = new char[PaneManagerContextEditor.SaveLine(1642624)];
            separators[PaneManagerContextEditor.SaveLine(1642628)] = (char)PaneManagerContextEditor.SaveLine(1642632);
            string[] parts = value.Split(separators);
            List<byte> bytes = new List<byte>();
            // The first two parts share one byte: the first is multiplied by a factor and the
            // second is added.
            bytes.Add((byte)(PaneManagerContextEditor.SaveLine(1642636) * int.Parse(parts[PaneManagerContextEditor.SaveLine(1642640)]) + int.Parse(parts[PaneManagerContextEditor.SaveLine(1642644)])));
            for (int i = PaneManagerContextEditor.SaveLine(1642648); i < parts.Length; i += PaneManagerContextEditor.SaveLine(1642676))
            {
                // All groups of this part are inserted at the same index, so groups computed later
                // (the higher-order ones) end up in front, and the bytes come out most-significant
                // first.
                int position = bytes.Count;
                int number = int.Parse(parts[i]);
                byte flag = (byte)PaneManagerContextEditor.SaveLine(1642652);
                while (number > PaneManagerContextEditor.SaveLine(1642672))
                {
                    bytes.Insert(position, (byte)(flag + number % PaneManagerContextEditor.SaveLine(1642656)));
                    // Only the first, lowest-order group keeps the starting flag; once it is
                    // written, the flag switches so every higher group carries the other marker.
                    if (flag == PaneManagerContextEditor.SaveLine(1642660))
                    {
                        flag = (byte)PaneManagerContextEditor.SaveLine(1642664);
                    }
                    number /= PaneManagerContextEditor.SaveLine(1642668);
                }
                bytes.Insert(position, (byte)(flag + number));
            }
            // The header is built before the type byte is added, so it measures only the encoded
            // parts.
            byte[] header = HidePartition(bytes.Count);
            bytes.Insert(PaneManagerContextEditor.SaveLine(1642680), (byte)(int)lastPropStore);
            bytes.InsertRange(PaneManagerContextEditor.SaveLine(1642684), header);
            childVariable = bytes.ToArray();
            activeMessage = PaneManagerContextEditor.SaveLine(1642688) != 0;
        }

        internal ProjectProvider(byte[] value)
        {
            lastPropStore = (SelectionSerializer)PaneManagerContextEditor.SaveLine(1642692);
            StringBuilder builder = new StringBuilder();
            if (value != null && value.Length > PaneManagerContextEditor.SaveLine(1642696))
            {
                // Division and remainder split the first content byte back into two parts, undoing
                // the combination made in the string constructor.
                builder.AppendFormat(IconConverterContextEditor.NavigateXmlFile(188260), value[PaneManagerContextEditor.SaveLine(1642704)] / PaneManagerContextEditor.SaveLine(1642708), value[PaneManagerContextEditor.SaveLine(1642712)] % PaneManagerContextEditor.SaveLine(1642716));
                ulong number = (ulong)PaneManagerContextEditor.SaveLine(1642720);
                for (int i = PaneManagerContextEditor.SaveLine(1642724); i < value.Length; i += PaneManagerContextEditor.SaveLine(1642752))
                {
                    number += (ulong)(value[i] & PaneManagerContextEditor.SaveLine(1642728));
                    // When a byte's flag bits match, the part is finished: the accumulated value
                    // is appended and then reset. Otherwise the value keeps collecting and is
                    // shifted left before the next byte's bits are added.
                    if (((value[i] & PaneManagerContextEditor.SaveLine(1642732)) == PaneManagerContextEditor.SaveLine(1642736) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1642740))
                    {
                        builder.AppendFormat(IconConverterContextEditor.NavigateXmlFile(188275), number);
                        number = (ulong)PaneManagerContextEditor.SaveLine(1642744);
                    }
                    number <<= PaneManagerContextEditor.SaveLine(1642748);
                }
            }
            text = builder.ToString();
            byte[] header = HidePartition(value.Length);
            // The layout is the type byte, then the header, then the raw content copied unchanged
            // after the header.
            childVariable = new byte[PaneManagerContextEditor.SaveLine(1642756) + header.Length + value.Length];
            childVariable[PaneManagerContextEditor.SaveLine(1642760)] = (byte)(int)lastPropStore;
            Buffer.BlockCopy(header, PaneManagerContextEditor.SaveLine(1642764), childVariable, PaneManagerContextEditor.SaveLine(1642768), header.Length);
            Buffer.BlockCopy(value, PaneManagerContextEditor.SaveLine(1642772), childVariable, PaneManagerContextEditor.SaveLine(1642776) + header.Length, value.Length);
            activeMessage = PaneManagerContextEditor.SaveLine(1642780) != 0;
        }

        public string EditSymbol
        {
            get { return text; }
        }

        public string DetachStore
        {
            get { return AssemblyInvoker.SaveLine(EditSymbol); }
        }

        internal override int EditConfig()
        {
            // This is the length of the whole encoded array, including the type byte and header,
            // not just the content.
            return childVariable.Length;
        }

        public override string ToString()
        {
            return text;
        }
    }
}
