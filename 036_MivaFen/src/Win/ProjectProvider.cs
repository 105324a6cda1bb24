using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using System.IO;
using System;

namespace MivaFen.Win
{
	/// <summary>
	/// Placement record with format, horizontal and vertical displacement.
	/// </summary>
	internal class ProjectProvider : OtfTable
	{ 
		// PosFormat = 1 or PosFormat = 2	
		private ushort formatValue = 0;
		private short xPlacementValue = 0;
		private short yPlacementValue = 0;

		// PosFormat = 2
		private ushort deviceValue = 0;

		/// <summary>
		/// Initializes value record.
		/// </summary>
		public ProjectProvider()
		{
		}

		/// <summary>
		/// Gets X placement.
		/// Only valid when PosFormat = 1, 2.
		/// </summary>
		internal short ReducePane
		{
			get
			{
				return xPlacementValue;
			}
		}

		/// <summary>
		/// Gets Y placement. 
		/// Only valid when PosFormat = 1, 2.
		/// </summary>
		internal short LoadProcess
		{
			get
			{
				return yPlacementValue;
			}
		}

		/// <summary>
		/// Reads positioning value record from OpenType font stream.
		/// </summary>
		/// <param name="stream">OpenType font stream.</param>
		/// <returns>Record.</returns>
		internal static ProjectProvider EnableConfig(Stream stream)
		{
			ProjectProvider record = new ProjectProvider();

			// Format is read first since it decides how many fields follow.
			record.formatValue = OtfTable.SortAspect(stream, ref record.isValid);

			record.xPlacementValue = OtfTable.BatchBuildAction(stream, ref record.isValid);
			record.yPlacementValue = OtfTable.BatchBuildAction(stream, ref record.isValid);

			if (record.formatValue == 2)
			{
				record.deviceValue = OtfTable.SortAspect(stream, ref record.isValid);
			}

			// Format 3 reads two device offsets only to move the stream past them; their values
			// are not kept.
			if (record.formatValue == 3)
			{
				ushort deviceTableOffset1 = OtfTable.SortAspect(stream, ref record.isValid);
				ushort deviceTableOffset2 = OtfTable.SortAspect(stream, ref record.isValid);
			}

			return record;
		}

		/// <summary>
		/// Adjusts glyph origin based upon coordinate format of this record.
		/// </summary>
		/// <param name="font">Current font.</param>
		/// <param name="x">Horizontal nudge.</param>
		/// <param name="y">Vertical nudge.</param>
		internal void ListDrive(OtfFont font, out double x, out double y)
		{
			// Every supported format returns the raw placement values; any format other than 1, 2
			// or 3 throws.
			switch (formatValue)
			{
				case 1:
					{
						x = (double)xPlacementValue;
						y = (double)yPlacementValue;
						return;
					}
				case 2:
					{
						x = (double)xPlacementValue;
						y = (double)yPlacementValue;
						return;
					}
				case 3:
					{
						x = (double)xPlacementValue;
						y = (double)yPlacementValue;
						return;
					}
				default:
					{
						throw new NotSupportedException();
					}
			}
		}
	}
}
