/*
 * Reads two double values, one after the other, via DisposeConfig and keeps them as a read-write
 * pair. Unlike most parsers here, it takes its expected length as an int.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
	internal class StoreScope : OtfTable
	{
		private double xMin;
		private double xMax;

		internal StoreScope()
		{
		}

		internal double PublishMemory
		{
			get
			{
				return xMin;
			}
			set
			{
				xMin = value;
			}
		}

		internal double UncheckPartition
		{
			get
			{
				return xMax;
			}
			set
			{
				xMax = value;
			}
		}

		internal static StoreScope CloseDockingPane(Stream fontStream, int expectedTableLength)
		{
			StoreScope table = new StoreScope();

			if (expectedTableLength > 0)
			{
				// This check runs only for a positive length. Zero or negative skips it.
				table.IsValid = fontStream.Position + expectedTableLength <= fontStream.Length;
			}

			// The first value read is exposed as PublishMemory, and the second as
			// UncheckPartition.
			table.xMin = DisposeConfig(fontStream, ref table.isValid);
			table.xMax = DisposeConfig(fontStream, ref table.isValid);

			return table;
		}
	}
}
