/*
 * Parses a font table header with its fixed-size records, and a family of subtables picked by a
 * leading format record. BuilderSite.UnregisterDomain reads the header fields in file order. It
 * then reads one 8-byte record for each entry counted by parentFont, capping that count at what
 * the stream can hold. SelectionSettings.UnregisterDomain reads a PluginLoader record, sends it to
 * one of five subtype parsers by its BuildAssembly value, and attaches the record to the result.
 * EditorSerializer is one such subtype and answers RebuildSymbol lookups from ushort pairs.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
	#region Nested Types

	internal class BuilderSite : OtfTable
	{
		#region Instance Fields

		private uint firstOutput;

		private uint parentFont;

		private AssistantLayout optionsInstance;

		private AssistantLayout nameCollection;

		private ushort versionCount;

		private ushort valuesHandle;

		private byte childPath;

		private byte parentKeywords;

		private byte logMap;

		private byte lockHandle;

		/// <summary>
		/// One parsed record per counted entry; this is shorter than parentFont when the stream
		/// cannot hold them all.
		/// </summary>
		private AddinType[] propStoreInitialized;

		#endregion

		#region Constructors

		internal BuilderSite()
		{
		}

		#endregion

		#region Instance Properties

		internal ushort CopySymbol
		{
			get { return versionCount; }
		}

		internal ushort SelectPane
		{
			get { return valuesHandle; }
		}

		internal AddinType[] EditGroup
		{
			get { return propStoreInitialized; }
		}

		#endregion

		#region Static Methods

		/// <summary>
		/// Reads from the current stream position. childReason is the expected table length and is
		/// checked only when non-zero. uriLength is the absolute base that the record offset is
		/// added to. Every reader call takes table.isValid by reference, so each read can clear it,
		/// and parsing still continues with whatever values came back.
		/// </summary>
		internal static BuilderSite UnregisterDomain(Stream rootSyncObject, uint childReason, uint uriLength)
		{
			long position = rootSyncObject.Position;

			var table = new BuilderSite();

			if (childReason > 0)
			{
				table.IsValid = position + childReason <= rootSyncObject.Length;
			}

			uint twoCharBMPMappingTableOffset = OtfTable.SplitForm(rootSyncObject, ref table.isValid);

			table.firstOutput = OtfTable.SplitForm(rootSyncObject, ref table.isValid);
			table.parentFont = OtfTable.SplitForm(rootSyncObject, ref table.isValid);

			uint languageGroupsOffset = OtfTable.SplitForm(rootSyncObject, ref table.isValid);

			table.optionsInstance = AssistantLayout.UnregisterDomain(rootSyncObject, 0);
			table.nameCollection = AssistantLayout.UnregisterDomain(rootSyncObject, 0);

			table.versionCount = OtfTable.EnableProject(rootSyncObject, ref table.isValid);
			table.valuesHandle = OtfTable.EnableProject(rootSyncObject, ref table.isValid);
			table.childPath = OtfTable.OrderAddin(rootSyncObject, ref table.isValid);
			table.parentKeywords = OtfTable.OrderAddin(rootSyncObject, ref table.isValid);
			table.logMap = OtfTable.OrderAddin(rootSyncObject, ref table.isValid);
			table.lockHandle = OtfTable.OrderAddin(rootSyncObject, ref table.isValid);

			// Each record is 8 bytes. For example, uriLength 100, offset 12 and a 140-byte stream
			// leave (140 - 112) / 8 = 3 records. A parentFont of 5 is therefore cut to 3 and the
			// table is marked invalid.
			long recordsStart = (long)uriLength + twoCharBMPMappingTableOffset;
			long recordsAvailable = rootSyncObject.Length > recordsStart ? (rootSyncObject.Length - recordsStart) / 8 : 0;
			uint recordCount = table.parentFont;

			if (recordCount > recordsAvailable)
			{
				table.isValid = false;
				recordCount = (uint)recordsAvailable;
			}

			rootSyncObject.Seek(uriLength + twoCharBMPMappingTableOffset, SeekOrigin.Begin);

			table.propStoreInitialized = new AddinType[recordCount];

			for (uint i = 0; i < recordCount; i++)
			{
				long seekPosition = rootSyncObject.Seek(uriLength + twoCharBMPMappingTableOffset + (i * 8), SeekOrigin.Begin);
				// Every record gets the same base, uriLength plus the record offset, for resolving
				// its own relative offsets.
				table.propStoreInitialized[i] = AddinType.UnregisterDomain(rootSyncObject, 0, uriLength + twoCharBMPMappingTableOffset);
			}

			return table;
		}

		#endregion
	}

	internal class SelectionSettings : OtfTable
	{
		#region Instance Fields

		protected PluginLoader userDataPosition;

		#endregion

		#region Constructors

		internal SelectionSettings()
		{
		}

		#endregion

		#region Instance Properties

		internal PluginLoader QuoteDisk
		{
			get { return userDataPosition; }
		}

		#endregion

		#region Static Methods

		/// <summary>
		/// Returns null when BuildAssembly is not 1 to 5, so callers must allow for that. Only the
		/// ClientHelper and NodeManager parsers receive childReason.
		/// </summary>
		internal static SelectionSettings UnregisterDomain(Stream rootSyncObject, uint childReason)
		{
			SelectionSettings table = null;
			var encodingRecord = PluginLoader.UnregisterDomain(rootSyncObject, 0);

			switch (encodingRecord.BuildAssembly)
			{
				case 1:
					table = ClientHelper.UnregisterDomain(rootSyncObject, childReason);
					break;
				case 2:
					table = DockingPane.UnregisterDomain(rootSyncObject);
					break;
				case 3:
					table = NodeManager.UnregisterDomain(rootSyncObject, childReason);
					break;
				case 4:
					table = EditorSerializer.UnregisterDomain(rootSyncObject);
					break;
				case 5:
					table = SelectionType.UnregisterDomain(rootSyncObject);
					break;
			}

			if (table != null)
			{
				table.userDataPosition = encodingRecord;
			}

			return table;
		}

		#endregion

		#region Instance Methods

		/// <summary>
		/// Default for subtypes that do not override it: every code maps to 0.
		/// </summary>
		internal virtual uint RebuildSymbol(ushort charCode, ushort selector)
		{
			return 0;
		}

		#endregion
	}

	internal class EditorSerializer : SelectionSettings
	{
		#region Instance Fields

		/// <summary>
		/// The key is the first ushort of each pair and the value is the second; a repeated key
		/// keeps the later value.
		/// </summary>
		private Dictionary<ushort, ushort> handlerID;

		#endregion

		#region Constructors

		internal EditorSerializer()
			: base()
		{
		}

		#endregion

		#region Static Methods

		internal static EditorSerializer UnregisterDomain(Stream rootSyncObject)
		{
			var table = new EditorSerializer();

			uint formatOffset = OtfTable.SplitForm(rootSyncObject, ref table.isValid);

			long available = rootSyncObject.Length - rootSyncObject.Position;
			// The stored count is one less than the number of pairs, so 2 means 3 pairs, or 12
			// bytes. If fewer bytes remain, the count drops to the whole 4-byte pairs that fit and
			// the table is marked invalid.
			long pairCount = (long)formatOffset + 1;

			if (pairCount * 4 > available)
			{
				table.isValid = false;
				pairCount = available > 0 ? available / 4 : 0;
			}

			ushort[] glyphIdArray = new ushort[pairCount * 2];
			OtfTable.AllocateDomain(rootSyncObject, glyphIdArray, ref table.isValid);

			table.handlerID = new Dictionary<ushort, ushort>();

			for (int i = 0; i < glyphIdArray.Length; i += 2)
			{
				table.handlerID[glyphIdArray[i]] = glyphIdArray[i + 1];
			}

			return table;
		}

		#endregion

		#region Instance Methods

		/// <summary>
		/// selector is ignored. An absent code yields 0, the same result the base class gives.
		/// </summary>
		internal override uint RebuildSymbol(ushort charCode, ushort selector)
		{
			if (!handlerID.ContainsKey(charCode))
			{
				return 0;
			}

			return handlerID[charCode];
		}

		#endregion
	}

	#endregion
}
