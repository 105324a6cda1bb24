/*
 * Parses six consecutive ushort values into a table that exposes each one as a read-write
 * property. PrintComponent reads them in a fixed order, ListXmlFile first and BatchBuildDatabase
 * last, so the order of the reads must match the stream layout. No seeking takes place, and the
 * stream ends just after the last value read.
 */
using System.IO;

using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics;

namespace MivaFen.Win
{
	internal class ProjectService:OtfTable
	{
		#region fields

		private ushort idInstance;
		private ushort outputPosition;
		private ushort queryAvailable;
		private ushort generatorHeader;
		private ushort windowAvailable;
		private ushort nameCollection;

		#endregion

		#region implementation

		#region constructors

		internal ProjectService() { }

		#endregion

		#region properties

		internal ushort ListXmlFile { get { return idInstance; } set { idInstance = value; } }
		internal ushort RemoveActivator { get { return outputPosition; } set { outputPosition = value; } }
		internal ushort SelectPartition { get { return queryAvailable; } set { queryAvailable = value; } }
		internal ushort ExtractLine { get { return generatorHeader; } set { generatorHeader = value; } }
		internal ushort ChangeRegistry { get { return windowAvailable; } set { windowAvailable = value; } }
		internal ushort BatchBuildDatabase { get { return nameCollection; } set { nameCollection = value; } }

		#endregion

		#region methods

		internal static ProjectService PrintComponent(Stream activeMessage, int nextReason)
		{
			// offset serves only the bounds check; for example, a start of 100 with nextReason 12
			// needs a stream of at least 112 bytes.
			var offset = activeMessage.Position;

			var table = new ProjectService();

			if(nextReason > 0)
				table.IsValid = offset + nextReason <= activeMessage.Length;

			// All six reads share table.isValid, and none is skipped after a failure, so one bad
			// read flags the whole table.
			table.idInstance = OtfTable.SearchNetwork(activeMessage, ref table.isValid);
			table.outputPosition = OtfTable.SearchNetwork(activeMessage, ref table.isValid);
			table.queryAvailable = OtfTable.SearchNetwork(activeMessage, ref table.isValid);
			table.generatorHeader = OtfTable.SearchNetwork(activeMessage, ref table.isValid);
			table.windowAvailable = OtfTable.SearchNetwork(activeMessage, ref table.isValid);
			table.nameCollection = OtfTable.SearchNetwork(activeMessage, ref table.isValid);

			return table;
		}

		#endregion

		#endregion
	}
}
