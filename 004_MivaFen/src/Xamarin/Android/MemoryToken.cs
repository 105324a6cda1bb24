/*
 * Reads two consecutive values with OtfTable.DeployActivator into double properties. When a
 * positive length is given, it first checks that length bytes remain in the stream.
 */
using MivaFen.Graphics.Fonts.Otf;
using System.IO;

namespace MivaFen.Xamarin.Android
{
	internal class MemoryToken : OtfTable
	{
		#region MemoryToken

		private double firstValue;
		private double secondValue;

		internal MemoryToken()
		{ }

		internal double SelectLine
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

		internal double IncreaseBookmark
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

		internal static MemoryToken CleanQueue(Stream stream, int length)
		{
			MemoryToken table = new MemoryToken();

			// A length of 0 or less skips the bounds check.
			if (length > 0)
			{
				table.IsValid = (stream.Position + length) <= stream.Length;
			}

			table.firstValue = OtfTable.DeployActivator(stream, ref table.isValid);
			table.secondValue = OtfTable.DeployActivator(stream, ref table.isValid);

			return table;
		}

		#endregion
	}
}
