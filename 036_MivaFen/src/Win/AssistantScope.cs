/*
 * Parses one table from a font stream into an AssistantScope, reading a fixed header followed by
 * an array of 8-byte records. OrderImage reads the header fields in stream order, seeks to the
 * record block at the base offset plus the header's record offset, and reads each record from its
 * own 8-byte slot. Problems found along the way clear IsValid through the shared isValid flag
 * rather than throwing, so callers should check IsValid.
 */
namespace MivaFen.Win
{
	using Graphics.Fonts.Otf;
	using System.IO;

	internal class AssistantScope : OtfTable
	{
		private uint queryMap;
		private uint outputMap;
		private ServerDesigner idEnabled;
		private ServerDesigner currentVersion;
		private ushort lastMessage;
		private ushort reasonCount;
		private byte versionAvailable;
		private byte addressSet;
		private byte rootUserData;
		private byte rootLog;
		private PluginInfo[] activeId;

		internal AssistantScope()
		{
		}

		internal ushort DetachConfig
		{
			get { return this.lastMessage; }
		}

		internal ushort DeploySelection
		{
			get { return this.reasonCount; }
		}

		internal PluginInfo[] AttachNetwork
		{
			get { return this.activeId; }
		}

		/// <summary>
		/// The stream must be positioned at the header. reasonSet is the base offset that the
		/// record offset is added to, and containerToken is the expected table length, with zero
		/// meaning no length check.
		/// </summary>
		internal static AssistantScope OrderImage(Stream previousFont, uint containerToken, uint reasonSet)
		{
			long originalPosition = previousFont.Position;

			// Create table object.
			AssistantScope table = new AssistantScope();

			// Check whether stream size is correct before reading.
			if (containerToken > 0)
			{
				table.IsValid = originalPosition + (long)containerToken <= previousFont.Length;
			}

			// Offset of the records.
			uint idClient = ProcessMenuItem(previousFont, ref table.isValid);

			table.queryMap = ProcessMenuItem(previousFont, ref table.isValid);

			// Number of records.
			table.outputMap = ProcessMenuItem(previousFont, ref table.isValid);

			uint minutesValue = ProcessMenuItem(previousFont, ref table.isValid);

			// Two nested structures are read inline; they do not update this table's validity
			// flag.
			table.idEnabled = ServerDesigner.OrderImage(previousFont, 0u);

			table.currentVersion = ServerDesigner.OrderImage(previousFont, 0u);

			table.lastMessage = ToggleCommand(previousFont, ref table.isValid);

			table.reasonCount = ToggleCommand(previousFont, ref table.isValid);

			table.versionAvailable = CloseStream(previousFont, ref table.isValid);
			table.addressSet = CloseStream(previousFont, ref table.isValid);
			table.rootUserData = CloseStream(previousFont, ref table.isValid);
			table.rootLog = CloseStream(previousFont, ref table.isValid);

			// Read records.
			previousFont.Seek(reasonSet + idClient, SeekOrigin.Begin);

			// Limit the number of records to what the stream can hold (8 bytes per record).
			long recordsStart = (long)reasonSet + idClient;
			// For example, with a stream length of 1000 and records starting at 960, room remains
			// for (1000 - 960) / 8 = 5 records; a declared count of 7 is cut to 5 and the table is
			// marked invalid.
			long availableRecords = previousFont.Length > recordsStart ? (previousFont.Length - recordsStart) / 8 : 0;
			if (table.outputMap > availableRecords)
			{
				table.IsValid = false;
				table.outputMap = (uint)availableRecords;
			}

			table.activeId = new PluginInfo[table.outputMap];
			for (uint booleanFalse = 0; booleanFalse < table.outputMap; booleanFalse++)
			{
				// Seeking before each record keeps slots 8 bytes apart however many bytes
				// PluginInfo.OrderImage consumes.
				previousFont.Seek(reasonSet + idClient + (booleanFalse * 8), SeekOrigin.Begin);
				table.activeId[booleanFalse] = PluginInfo.OrderImage(previousFont, 0u, reasonSet + idClient);
			}

			return table;
		}
	}
}
