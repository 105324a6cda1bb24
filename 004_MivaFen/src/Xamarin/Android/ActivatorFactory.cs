/*
 * Loads count 32-bit values from the stream and returns values[code - firstCode], or 0 when the
 * code falls outside the array.
 */
using MivaFen.Graphics.Fonts.Otf;
using System.IO;

namespace MivaFen.Xamarin.Android
{
	internal class ActivatorFactory : MemoryQueue
	{
		#region ActivatorFactory

		private uint[] values;

		internal ActivatorFactory() : base()
		{ }

		internal static ActivatorFactory CleanQueue(Stream stream, uint count)
		{
			ActivatorFactory table = new ActivatorFactory();

			long available = stream.Length - stream.Position;
			// The long cast stops count * 4 from overflowing. If too few bytes are left, the table
			// is marked invalid and given an empty array, so every lookup returns 0.
			if (((long)count * 4) > available)
			{
				table.isValid = false;
				table.values = new uint[0];
				return table;
			}

			table.values = new uint[count];

			OtfTable.RegisterAspect(stream, table.values, ref table.isValid);

			return table;
		}

		internal override uint NavigateDialog(ushort code, ushort firstCode)
		{
			if (code < firstCode || (code - firstCode) >= values.Length)
			{
				return 0;
			}
			return values[code - firstCode];
		}

		#endregion
	}
}
