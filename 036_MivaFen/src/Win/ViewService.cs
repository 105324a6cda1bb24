using System.Linq;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	/// <summary>
	/// Name record of the OpenType naming table.
	/// </summary>
	internal class ViewService : OtfTable
	{
		ushort platformIdValue = 0;
		ushort encodingIdValue = 0;
		ushort languageIdValue = 0;
		ushort nameIdValue = 0;
		ushort lengthValue = 0;
		ushort offsetValue = 0;

		internal ViewService()
		{
		}


		/// <summary>
		/// Gets or sets platform identifier.
		/// </summary>
		internal ushort DisconnectServer
		{
			get
			{
				return platformIdValue;
			}
			set
			{
				platformIdValue = value;
			}
		}

		/// <summary>
		/// Gets or sets encoding identifier.
		/// </summary>
		internal ushort BatchBuildCommand
		{
			get
			{
				return encodingIdValue;
			}
			set
			{
				encodingIdValue = value;
			}
		}

		/// <summary>
		/// Gets or sets language identifier.
		/// </summary>
		internal ushort OpenVector
		{
			get
			{
				return languageIdValue;
			}
			set
			{
				languageIdValue = value;
			}
		}

		/// <summary>
		/// Gets or sets name identifier.
		/// </summary>
		internal ushort DisposeSymbol
		{
			get
			{
				return nameIdValue;
			}
			set
			{
				nameIdValue = value;
			}
		}

		/// <summary>
		/// Gets or sets string length.
		/// </summary>
		internal ushort OpenView
		{
			get
			{
				return lengthValue;
			}
			set
			{
				lengthValue = value;
			}
		}

		/// <summary>
		/// Gets or sets string offset.
		/// </summary>
		internal ushort LoadBookmark
		{
			get
			{
				return offsetValue;
			}
			set
			{
				offsetValue = value;
			}
		}

		/// <summary>
		/// Reads name record from OpenType font stream.
		/// </summary>
		/// <param name="stream">OpenType font stream.</param>
		/// <param name="length">Name record length.</param>
		/// <returns>Name record.</returns>
		internal static ViewService EnableConfig(Stream stream, int length)
		{
			// Name records are six big-endian 16-bit fields, 12 bytes, read in file order.
			long position = stream.Position;

			ViewService table = new ViewService();

			if (length > 0)
			{
				table.IsValid = position + length <= stream.Length;
			}

			table.platformIdValue = OtfTable.SortAspect(stream, ref table.isValid);
			table.encodingIdValue = OtfTable.SortAspect(stream, ref table.isValid);
			table.languageIdValue = OtfTable.SortAspect(stream, ref table.isValid);
			table.nameIdValue = OtfTable.SortAspect(stream, ref table.isValid);
			table.lengthValue = OtfTable.SortAspect(stream, ref table.isValid);
			table.offsetValue = OtfTable.SortAspect(stream, ref table.isValid);

			return table;
		}
	}
}
