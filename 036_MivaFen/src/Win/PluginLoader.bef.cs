/*
 * Parses two consecutive ushort values and exposes them through the read-only properties
 * DisconnectClient and InsertBitmap.
 */
using System;
using System.IO;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	internal class PluginLoader:OtfTable
	{
		private ushort currentId;
		private ushort previousReason;

		internal PluginLoader() { }

		#region properties

		internal ushort DisconnectClient { get { return currentId; } }
		internal ushort InsertBitmap { get { return previousReason; } }

		#endregion

		#region implementation

		internal static PluginLoader PrintComponent(Stream activeMessage, UInt32 nextReason)
		{
			var header = new PluginLoader();

			// A positive length only marks the header invalid when the end would fall past the
			// stream's end; both values are read either way.
			if(nextReason > 0)
				header.IsValid = activeMessage.Position + nextReason <= activeMessage.Length;

			header.currentId = OtfTable.SearchNetwork(activeMessage, ref header.isValid);
			header.previousReason = OtfTable.SearchNetwork(activeMessage, ref header.isValid);

			return header;
		}

		#endregion
	}
}
