/*
 * Parses a ushort count followed by that many ActivitySerializer pairs, read back to back from the
 * current position. BuildMethod exposes the count and CopyFunction the array. Setting either one
 * leaves the other unchanged.
 */
using System.IO;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	internal class MemorySite:OtfTable
	{
		#region fields

		private ushort queryInstance;
		private ActivitySerializer[] uri;

		#endregion

		#region implementation

		#region constructors

		internal MemorySite() { }

		#endregion

		#region properties

		internal ushort BuildMethod
		{
			get { return queryInstance; }
			set { queryInstance = value; }
		}

		internal ActivitySerializer[] CopyFunction
		{
			get { return uri; }
			set { uri = value; }
		}

		#endregion

		#region methods

		internal static MemorySite PrintComponent(Stream activeMessage, int nextReason)
		{
			var table = new MemorySite();

			if(nextReason > 0)
				table.IsValid = activeMessage.Position + nextReason <= activeMessage.Length;

			table.queryInstance = OtfTable.SearchNetwork(activeMessage, ref table.isValid);
			// A count of zero gives an empty array. Each element is parsed with length 0, so it
			// skips its own bounds check.
			table.uri = new ActivitySerializer[table.queryInstance];

			for(var i = 0; i < table.queryInstance; i++)
				table.uri[i] = ActivitySerializer.PrintComponent(activeMessage, 0);

			return table;
		}

		#endregion

		#endregion
	}
}
