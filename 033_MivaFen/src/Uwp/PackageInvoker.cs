/*
 * Reads a small header of two ushorts and a uint. ResourceCollection.Join reads this header first
 * and chooses its subtype from UpdateSolution. VectorAttribute.TestServer returns PrintNetwork as
 * its second result and adds QuoteIcon to the offset it computes.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
	internal class PackageInvoker : OtfTable
	{
		private ushort parentName;

		private ushort urlAvailable;

		private uint variableEnabled;

		internal PackageInvoker()
		{
		}

		internal ushort UpdateSolution
		{
			get
			{
				return parentName;
			}
		}

		internal ushort PrintNetwork
		{
			get
			{
				return urlAvailable;
			}
		}

		internal uint QuoteIcon
		{
			get
			{
				return variableEnabled;
			}
		}

		internal static PackageInvoker Join(Stream activeCategory, uint nextLine)
		{
			long a = activeCategory.Position;

			PackageInvoker b = new PackageInvoker();

			// Only a positive nextLine triggers the bounds check; ResourceCollection.Join passes
			// 0.
			if (nextLine > 0)
			{
				b.IsValid = (a + nextLine) <= activeCategory.Length;
			}

			b.parentName = OtfTable.SortTemplate(activeCategory, ref b.isValid);
			b.urlAvailable = OtfTable.SortTemplate(activeCategory, ref b.isValid);
			b.variableEnabled = ReduceOptions(activeCategory, ref b.isValid);
			
			return b;
		}
	}
}
