/*
 * Reads five single bytes from the current stream position and reinterprets the third and fourth
 * as signed. All five are exposed through read-only properties.
 */
using MivaFen.Graphics.Fonts.Otf;
using System.IO;

namespace MivaFen.Xamarin.Android
{
	internal class PluginSite : OtfTable
	{
		#region PluginSite

		private byte firstByte;
		private byte secondByte;
		private sbyte firstSignedByte;
		private sbyte secondSignedByte;
		private byte lastByte;

		internal PluginSite() : base()
		{
			tag = 0x43424C43; // 'CBLC'
		}

		internal byte HideAssembly
		{
			get
			{
				return firstByte;
			}
		}

		internal byte CloseSymbol
		{
			get
			{
				return secondByte;
			}
		}

		internal sbyte ConnectGroup
		{
			get
			{
				return firstSignedByte;
			}
		}

		internal sbyte AddDialog
		{
			get
			{
				return secondSignedByte;
			}
		}

		internal byte ConnectConnection
		{
			get
			{
				return lastByte;
			}
		}

		internal static PluginSite CleanQueue(Stream stream, uint length)
		{
			long offset = stream.Position;

			PluginSite table = new PluginSite();

			// A length of 0 skips the bounds check against the stream end.
			if (length > 0)
			{
				table.IsValid = (offset + length) <= stream.Length;
			}

			table.firstByte = OtfTable.ReduceBitmap(stream, ref table.isValid);
			table.secondByte = OtfTable.ReduceBitmap(stream, ref table.isValid);
			// The cast keeps the bit pattern, so a byte of 200 becomes -56.
			table.firstSignedByte = (sbyte)OtfTable.ReduceBitmap(stream, ref table.isValid);
			table.secondSignedByte = (sbyte)OtfTable.ReduceBitmap(stream, ref table.isValid);
			table.lastByte = OtfTable.ReduceBitmap(stream, ref table.isValid);

			return table;
		}

		#endregion
	}
}
