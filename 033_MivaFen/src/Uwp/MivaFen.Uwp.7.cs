/*
 * Keeps small records of ushort values and decodes byte strings into text through a code-to-text
 * table. ConnectionService is filled by CleanServer calls, and SortImage looks codes up there, so
 * the table must be filled before decoding. ShowPlugin and BuildAction read a byte array as a mix
 * of one-byte and two-byte codes. ShowPlugin returns one PdfTextGlyph per code, and BuildAction
 * returns the joined text. ReferenceLayout carries a start, length, VectorTree and size, and
 * RemoveProject orders layouts by their start.
 */
using MivaFen.Content;
using MivaFen.Uwp;
using System.Collections.Generic;
using System.Text;

namespace MivaFen.Uwp
{
    /// <summary>
    /// Stores three ushort values given at construction, each readable and writable through its own
    /// property.
    /// </summary>
    internal class ProjectAttribute
    {
        private ushort firstValue;

        private ushort secondValue;

        private ushort thirdValue;

        internal ProjectAttribute(ushort firstValue, ushort secondValue, ushort thirdValue)
        {
            this.firstValue = firstValue;
            this.secondValue = secondValue;
            this.thirdValue = thirdValue;
        }

        internal ushort CloseConnection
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

        internal ushort HideRegistry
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

        internal ushort RebuildActivity
        {
            get
            {
                return thirdValue;
            }
            set
            {
                thirdValue = value;
            }
        }


    }

    /// <summary>
    /// Describes a range by its start and length, with an attached VectorTree and a separate size;
    /// the parameterless constructor leaves the numbers at zero and the tree null.
    /// </summary>
    internal class ReferenceLayout
    {
        private ushort start;

        private ushort length;

        private VectorTree tree;

        private ushort size;

        internal ReferenceLayout()
        {
        }

        internal ReferenceLayout(ushort start, ushort length, VectorTree tree, ushort size)
        {
            this.start = start;
            this.length = length;
            this.tree = tree;
            this.size = size;
        }

        internal ushort HideRegistry
        {
            get
            {
                return start;
            }
            set
            {
                start = value;
            }
        }

        internal ushort RebuildActivity
        {
            get
            {
                return length;
            }
            set
            {
                length = value;
            }
        }

        /// <summary>
        /// Gives the end of the range, one past its last position: start 10 with length 5 gives 15.
        /// The sum is cast back to ushort, so 65530 + 10 wraps to 4.
        /// </summary>
        internal ushort RegisterView
        {
            get
            {
                return (ushort)(start + length);
            }
        }

        internal VectorTree ExtractResource
        {
            get
            {
                return tree;
            }
            set
            {
                tree = value;
            }
        }

        internal ushort Allocate
        {
            get
            {
                return size;
            }
            set
            {
                size = value;
            }
        }

        /// <summary>
        /// Suits List.Sort: the result is negative when left starts earlier, zero on equal starts
        /// and positive otherwise. The ushorts are widened to int before subtracting, so the
        /// difference cannot overflow.
        /// </summary>
        internal static int RemoveProject(ReferenceLayout left, ReferenceLayout right)
        {
            return left.HideRegistry - right.HideRegistry;
        }

    }

    internal class ConnectionService : SymbolStream
    {
        /// <summary>
        /// A later CleanServer call with the same code replaces the earlier text.
        /// </summary>
        private Dictionary<int, string> codeToText;

        internal ConnectionService()
        {
            codeToText = new Dictionary<int, string>();
        }

        internal override void CleanServer(int code, string text)
        {
            codeToText[code] = text;
        }

        /// <summary>
        /// Reverse lookup from a character is not done here; it returns -1 for every input.
        /// </summary>
        internal override int ReduceComponent(char character)
        {
            return -1;
        }

        /// <summary>
        /// An unregistered code gives an empty array rather than null, so callers can wrap or
        /// append the result without checks.
        /// </summary>
        internal override char[] SortImage(int code)
        {
            string text = "";
            if (!codeToText.TryGetValue(code, out text))
            {
                return "".ToCharArray();
            }
            return text.ToCharArray();
        }

        /// <summary>
        /// Produces no bytes: this overload returns null, and the buffer overload below writes
        /// nothing and returns 0.
        /// </summary>
        internal override byte[] UncheckAssembly(string text)
        {
            return null;
        }

        internal override int UncheckAssembly(string text, byte[] buffer, int offset)
        {
            return 0;
        }

        internal override string RebuildAssembly(byte[] buffer, int offset, int count)
        {
            return null;
        }

        /// <summary>
        /// A byte below 128 is a one-byte code. A byte of 128 or more starts a big-endian two-byte
        /// code, so 0x81 0x40 gives 129 * 256 + 64 = 33088. Each glyph holds its code and the table
        /// text for it, and two-byte glyphs also set Allocate to 2.
        /// </summary>
        internal virtual List<PdfTextGlyph> ShowPlugin(byte[] bytes)
        {
            List<PdfTextGlyph> list = new List<PdfTextGlyph>();
            for (int i = 0; i < bytes.Length; i++)
            {
                PdfTextGlyph pdfTextGlyph = new PdfTextGlyph();
                if (bytes[i] < 128)
                {
                    pdfTextGlyph.RegisterView = bytes[i];
                    pdfTextGlyph.Text = new string(SortImage(bytes[i]));
                }
                else
                {
                    // A lead byte in the last position has no second byte, so it is dropped.
                    if (i + 1 >= bytes.Length)
                    {
                        break;
                    }
                    pdfTextGlyph.RegisterView = bytes[i] * 256 + bytes[i + 1];
                    pdfTextGlyph.Allocate = 2;
                    pdfTextGlyph.Text = new string(SortImage(pdfTextGlyph.RegisterView));
                    // Skips the trail byte already consumed.
                    i++;
                }
                list.Add(pdfTextGlyph);
            }
            return list;
        }

        /// <summary>
        /// Walks the bytes the same way as ShowPlugin but only joins the looked-up text. Codes
        /// missing from the table add nothing, so the result can be empty.
        /// </summary>
        internal virtual string BuildAction(byte[] bytes)
        {
            StringBuilder stringBuilder = new StringBuilder();
            for (int i = 0; i < bytes.Length; i++)
            {
                if (bytes[i] < 128)
                {
                    stringBuilder.Append(SortImage(bytes[i]));
                }
                else
                {
                    if (i + 1 >= bytes.Length)
                    {
                        break;
                    }
                    stringBuilder.Append(SortImage(bytes[i] * 256 + bytes[i + 1]));
                    i++;
                }
            }
            return stringBuilder.ToString();
        }
    }
}
