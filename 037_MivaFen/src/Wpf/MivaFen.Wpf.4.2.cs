/*
 * Defines a formatted text block that keeps one extra character through copying and slicing, and a
 * font table read from a stream as a count followed by that many records.
 */
using System;
using System.IO;
using MivaFen.Graphics;
using MivaFen.Graphics.FormattedContent;
using MivaFen.Graphics.Fonts.Otf;



namespace MivaFen.Wpf
{

    internal class LineManager : PdfFormattedTextBlock
    {
        private char character;

		internal LineManager()
			: base("")
		{
		}

		internal LineManager(string text)
			: base(text)
		{
		}

		internal LineManager(string text, PdfFont font)
			: base(text, font)
		{
		}



		internal LineManager(LineManager source)
		    : base(source)
		{
		    character = source.character;
		}

        internal char SelectOutline
        {
			get { return character; }
			set { this.character = value; }
        }


		/// <summary>
		/// Copies through the copy constructor so the stored character carries over, then keeps
		/// only the requested slice; a range outside Text makes Substring throw.
		/// </summary>
		internal override PdfFormattedTextBlock NavigateBuilder(int startIndex, int length)
		{
			LineManager q = new LineManager(this);
			q.Text = Text.Substring(startIndex, length);
			return q;
		}

    }
    internal class NetworkInvoker : OtfTable
    {
        private UInt16 recordCount;

        private NodeAttribute[] records;

        internal NetworkInvoker()
        {

        }

        internal UInt16 DisposeDrive
        {
            get { return recordCount; }
            set { recordCount = value; }
        }

        internal NodeAttribute[] ExtractQueue
        {
            get { return records; }
            set { records = value; }
        }

        internal static NetworkInvoker ReplaceProcess(Stream stream, int tableLength)
        {
            NetworkInvoker a = new NetworkInvoker();
            if (tableLength > 0)
            {
                // With a positive length, the table counts as valid only if it fits in what
                // remains of the stream; a zero or negative length skips this check.
                a.IsValid = (stream.Position + tableLength <= stream.Length);
            }

            a.recordCount = SelectForm(stream, ref a.isValid);
            a.records = new NodeAttribute[a.recordCount];
            int i;
            // A count of zero leaves an empty array; each record is read with length 0, so its own
            // bounds check is skipped.
            for (i = 0; i <= a.recordCount - 1; i++)
            {
                a.records[i] = NodeAttribute.ReplaceProcess(stream, 0);
            }

            return a;
        }

    }
}
