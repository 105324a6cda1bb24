using System.IO;

namespace MivaFen.Inspector
{
	internal partial class CcittFaxDecoder
	{
		/// <summary>
		/// Decodes the fax-coded rows of input into output (the one-argument form and the strip
		/// reader call it), row by row with the helpers of CcittFaxDecoder.RowDecoding.cs, and tells whether it
		/// reached the end of the data. The run-length and mode code tables and the constants the
		/// helpers use are hidden-table values in this part, so it throws that the table is not
		/// shipped.
		/// </summary>
		internal bool Decode(Stream input, Stream output)
		{
			throw HiddenTable.NotShipped();
		}
	}
}
