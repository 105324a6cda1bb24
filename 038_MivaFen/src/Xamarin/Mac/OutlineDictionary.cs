/*
 * Reads twelve consecutive single-byte values. The first ten are kept as fields, and all but one
 * of them are reinterpreted as signed. The class sets its tag in the constructor and stores the
 * values but exposes none of them.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
	internal class OutlineDictionary : OtfTable
	{
		private sbyte subscriptXSize;
		private sbyte subscriptYSize;
		private byte subscriptXOffset;
		private sbyte subscriptYOffset;
		private sbyte superscriptXSize;
		private sbyte superscriptYSize;
		private sbyte superscriptXOffset;
		private sbyte superscriptYOffset;
		private sbyte strikeoutSize;
		private sbyte strikeoutPosition;

		internal OutlineDictionary()
		{
			tag = 0x43424C43; // 'CBLC'
		}

		internal static OutlineDictionary CloseDockingPane(Stream fontStream, uint expectedTableLength)
		{
			long tableStartPosition = fontStream.Position;
			OutlineDictionary table = new OutlineDictionary();

			if (expectedTableLength > 0)
			{
				table.IsValid = tableStartPosition + expectedTableLength <= fontStream.Length;
			}
			// The cast to sbyte reinterprets the byte's high bit as a sign, so a read of 200
			// becomes -56.
			table.subscriptXSize = (sbyte)UncheckSolution(fontStream, ref table.isValid);
			table.subscriptYSize = (sbyte)UncheckSolution(fontStream, ref table.isValid);
			// This one value is kept unsigned, so a read of 200 stays 200.
			table.subscriptXOffset = UncheckSolution(fontStream, ref table.isValid);
			table.subscriptYOffset = (sbyte)UncheckSolution(fontStream, ref table.isValid);
			table.superscriptXSize = (sbyte)UncheckSolution(fontStream, ref table.isValid);
			table.superscriptYSize = (sbyte)UncheckSolution(fontStream, ref table.isValid);
			table.superscriptXOffset = (sbyte)UncheckSolution(fontStream, ref table.isValid);
			table.superscriptYOffset = (sbyte)UncheckSolution(fontStream, ref table.isValid);
			table.strikeoutSize = (sbyte)UncheckSolution(fontStream, ref table.isValid);
			table.strikeoutPosition = (sbyte)UncheckSolution(fontStream, ref table.isValid);
			
			// The last two values are still read, so the stream position and the isValid result
			// take these bytes into account.
			var familyClass = UncheckSolution(fontStream, ref table.isValid);
			var familySubClass = UncheckSolution(fontStream, ref table.isValid);			

			return table;
		}
	}
}
