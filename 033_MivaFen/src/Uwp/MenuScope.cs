/*
 * Reads five single-byte values from a stream, in a fixed order, into a read-only record whose tag
 * is set at construction. The third and fourth bytes are reinterpreted as signed values. The
 * record is checked against the stream length only when a positive nextLine is given. Each read
 * can also clear the validity flag.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
	internal class MenuScope : OtfTable
	{
		private byte userDataPosition;

		private byte valuesToken;

		private sbyte wrapperPosition;

		private sbyte nodeLength;

		private byte nodeCollection;

		internal MenuScope()
		{
			this.tag = 0x43424C43; // "CBLC"
		}

		internal byte NavigateView
		{
			get
			{
				return userDataPosition;
			}
		}

		internal byte ShowForm
		{
			get
			{
				return valuesToken;
			}
		}

		internal sbyte InsertLine
		{
			get
			{
				return wrapperPosition;
			}
		}

		internal sbyte FreeAssembly
		{
			get
			{
				return nodeLength;
			}
		}

		internal byte ProcessDeployment
		{
			get
			{
				return nodeCollection;
			}
		}

		internal static MenuScope Join(Stream activeCategory, uint nextLine)
		{
			long a = activeCategory.Position;

			MenuScope b = new MenuScope();

			if (nextLine > 0)
			{
				b.IsValid = (a + nextLine) <= activeCategory.Length;
			}

			b.userDataPosition = OtfTable.GenerateActivity(activeCategory, ref b.isValid);
			b.valuesToken = OtfTable.GenerateActivity(activeCategory, ref b.isValid);
			// The cast keeps the bit pattern, so a stored 0xFF becomes -1 and 0x80 becomes -128.
			b.wrapperPosition = (sbyte)OtfTable.GenerateActivity(activeCategory, ref b.isValid);
			b.nodeLength = (sbyte)OtfTable.GenerateActivity(activeCategory, ref b.isValid);
			b.nodeCollection = OtfTable.GenerateActivity(activeCategory, ref b.isValid);
			
			return b;
		}
	}
}
