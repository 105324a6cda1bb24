/*
 * Reads an anchor record: a format word and a signed x and y, plus extra words for formats 2 and
 * 3. Read failures are collected in the inherited isValid flag. UncheckPackage later reports the
 * stored x and y as doubles, and the two properties expose them directly.
 */
namespace MivaFen.Xamarin.Android
{
	internal class DeviceAttribute : Graphics.Fonts.Otf.OtfTable
	{
		private ushort anchorFormat;
		private short xCoordinate;
		private short yCoordinate;
		private ushort anchorPoint;

		public DeviceAttribute()
		{

		}

		internal short OpenSymbol
		{
			get { return xCoordinate; }
		}

		internal short ReplacePage
		{
			get { return yCoordinate; }
		}

		internal static DeviceAttribute UnregisterAssembly(System.IO.Stream stream)
		{
			DeviceAttribute anchor = new DeviceAttribute();

			anchor.anchorFormat = Graphics.Fonts.Otf.OtfTable.ToggleEmulator(stream, ref anchor.isValid);
			// Coordinates are kept as short, so negative values survive.
			anchor.xCoordinate = Graphics.Fonts.Otf.OtfTable.CloseGroup(stream, ref anchor.isValid);
			anchor.yCoordinate = Graphics.Fonts.Otf.OtfTable.CloseGroup(stream, ref anchor.isValid);

			if (anchor.anchorFormat == 2)
			{
				anchor.anchorPoint = Graphics.Fonts.Otf.OtfTable.ToggleEmulator(stream, ref anchor.isValid);
			}

			if (anchor.anchorFormat == 3)
			{
				ushort xDeviceOffset = Graphics.Fonts.Otf.OtfTable.ToggleEmulator(stream, ref anchor.isValid);
				ushort yDeviceOffset = Graphics.Fonts.Otf.OtfTable.ToggleEmulator(stream, ref anchor.isValid);
			}

			return anchor;
		}

		/// <summary>
		/// For formats 1 to 3 the stored x and y are returned unchanged. Any other format throws
		/// NotImplementedException, including 0, the value left when the record was never parsed.
		/// </summary>
		internal void UncheckPackage(Graphics.Fonts.Otf.OtfFont font, out double x, out double y)
		{
			switch (anchorFormat)
			{
				case 1:
					x = xCoordinate;
					y = yCoordinate;
					break;
				case 2:
					x = xCoordinate;
					y = yCoordinate;
					break;
				case 3:
					x = xCoordinate;
					y = yCoordinate;
					break;
				default:
					throw new System.NotImplementedException();
			}
		}
	}
}
