using System.Linq;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	/// <summary>
	/// Feature parameters with color values. 
	/// </summary>
	internal class Component : OtfTable
	{
		ushort[] valuesValue = null; // Color values

		internal Component() { }

		/// <summary>
		/// Gets or sets values.
		/// </summary>
		internal ushort[] ReduceResource
		{
			get
			{
				return valuesValue;
			}
			set
			{
				valuesValue = value;
			}
		}

		/// <summary>
		/// Reads color feature parameters table from OpenType font stream.
		/// </summary>
		/// <param name="stream">OpenType font stream.</param>
		/// <returns>Color feature parameters table.</returns>
		internal static Component EnableConfig(Stream stream)
		{
			Component table = new Component();

			ushort valuesCount = OtfTable.SortAspect(stream, ref table.isValid);

			// A zero count leaves the values null rather than an empty array.
			if (valuesCount > 0)
			{
				table.valuesValue = new ushort[valuesCount];
				OtfTable.FreePane(stream, table.valuesValue, ref table.isValid);
			}

			return table;
		}
	}
}
