/*
 * Reads a record of two ushorts and a uint length, followed by that many raw bytes, and exposes
 * each part as a settable property. The length is checked against what is left in the stream
 * before the byte array is allocated.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
	internal class NodeToken : OtfTable
	{
		private ushort dataSet;

		private ushort parentLog;
		
		private uint nextKeywords;

		private byte[] lineAvailable;
		
		internal NodeToken()
		{
		}

		internal ushort UnregisterAspect
		{
			get
			{
				return dataSet;
			}
			set
			{
				dataSet = value;
			}
		}

		internal ushort UpdateStub
		{
			get
			{
				return parentLog;
			}
			set
			{
				parentLog = value;
			}
		}

		internal uint QuoteAction
		{
			get
			{
				return nextKeywords;
			}
			set
			{
				nextKeywords = value;
			}
		}

		internal byte[] InsertResource
		{
			get
			{
				return lineAvailable;
			}
			set
			{
				lineAvailable = value;
			}
		}

		internal static NodeToken Join(Stream activeCategory, int nextLine)
		{
			NodeToken a = new NodeToken();

			if (nextLine > 0)
			{
				a.IsValid = (activeCategory.Position + nextLine) <= activeCategory.Length;
			}

			a.dataSet = OtfTable.SortTemplate(activeCategory, ref a.isValid);
			a.parentLog = OtfTable.SortTemplate(activeCategory, ref a.isValid);
			a.nextKeywords = OtfTable.ReduceOptions(activeCategory, ref a.isValid);

			// A length larger than the remaining bytes marks the record invalid and yields an
			// empty array instead of allocating the declared size. For example, a declared length
			// of 4000 with 10 bytes left gives an empty array.
			if (a.nextKeywords > activeCategory.Length - activeCategory.Position)
			{
				a.isValid = false;
				a.lineAvailable = new byte[0];
			}
			else
			{
				a.lineAvailable = new byte[a.nextKeywords];
				// NavigateAssistant fills the buffer from the current stream position and can
				// clear isValid.
				OtfTable.NavigateAssistant(activeCategory, a.lineAvailable, ref a.isValid);
			}
			
			return a;
		}
	}
}
