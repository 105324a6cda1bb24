/*
 * Parses glyph substitution lookups and applies them to arrays of glyph ids. CommandCollection
 * reads a lookup header through ContextConverter, then one subtable per offset, with the parser
 * chosen by the lookup type. BuilderSet replaces single glyphs, either by a delta or from an
 * array. ServerDictionary matches a run of coverage sets and then applies other lookups, taken
 * from GenerateDevice.CleanConfig.TestActivity, at stored positions in the run. The code treats a
 * DriveToken DisableEmulator result of -1 as not covered and any other value as a coverage index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Graphics.Fonts.Otf;
using System.IO;

namespace MivaFen.Xamarin.Android
{
	#region Nested Types

	internal class ServerDictionary : ComponentTree
	{
		#region Instance Fields

		/// <summary>
		/// One coverage set per position in the matched run; an entry stays null when its offset is
		/// zero.
		/// </summary>
		private DriveToken[] idCollection;

		/// <summary>
		/// Flat pairs of (position in the matched span, lookup index), two ints per entry.
		/// </summary>
		private int[] nodeMap;

		#endregion

		#region Constructors

		internal ServerDictionary()
			: base()
		{
		}

		#endregion

		#region Instance Properties

		internal DriveToken[] ExitDeployment
		{
			get { return idCollection; }
		}

		internal int[] BuildSymbol
		{
			get { return nodeMap; }
		}

		#endregion

		#region Static Methods

		/// <summary>
		/// Coverage offsets are relative to where this table starts. The offsets and the pair list
		/// are read before any seek, because each seek moves the stream away from them.
		/// </summary>
		internal static ServerDictionary AddPartition(Stream rootSyncObject)
		{
			long position = rootSyncObject.Position;

			var table = new ServerDictionary();

			table.addressSet = OtfTable.EnableProject(rootSyncObject, ref table.isValid);

			ushort numBackgroundDataSets = OtfTable.EnableProject(rootSyncObject, ref table.isValid);

			ushort numLocations = OtfTable.EnableProject(rootSyncObject, ref table.isValid);

			ushort[] backgroundDataSetsOffset = new ushort[numBackgroundDataSets];
			OtfTable.AllocateDomain(rootSyncObject, backgroundDataSetsOffset, ref table.isValid);

			table.idCollection = new DriveToken[numBackgroundDataSets];

			table.nodeMap = new int[numLocations * 2];
			OtfTable.AllocateDomain(rootSyncObject, table.nodeMap, ref table.isValid);

			for (int i = 0; i < backgroundDataSetsOffset.Length; i++)
			{
				if (backgroundDataSetsOffset[i] > 0)
				{
					long seekPosition = rootSyncObject.Seek(position + backgroundDataSetsOffset[i], SeekOrigin.Begin);
					table.idCollection[i] = DriveToken.UnregisterDomain(rootSyncObject);
				}
			}

			return table;
		}

		#endregion

		#region Instance Methods

		/// <summary>
		/// Only the first coverage set decides, since a match must start with a glyph it covers.
		/// </summary>
		internal override bool CheckRegistry(int glyphIndex)
		{
			return idCollection[0].CheckRegistry(glyphIndex);
		}

		/// <summary>
		/// Scans left to right. At each position it tries the whole run of sets; on a match it
		/// emits the rewritten span and skips past it, otherwise it copies the glyph. Example with
		/// two sets on [10, 20, 30]: if 10 and 20 are covered, [10, 20] is rewritten and emitted
		/// and i moves to 2. Then 30 matches only the first set, the input ends, and 30 is copied
		/// unchanged.
		/// </summary>
		internal override ushort[] ChangeCondition(params ushort[] glyphIndicies)
		{
			var results = new List<ushort>(glyphIndicies.Length);

			for (int i = 0; i < glyphIndicies.Length; i++)
			{
				bool substituted = false;

				int j = 0;

				for (int k = i; k < glyphIndicies.Length && j < idCollection.Length; k++, j++)
				{
					if (idCollection[j].DisableEmulator(glyphIndicies[k]) == -1)
					{
						break;
					}
				}

				// j reaches the set count only when every set matched. Running off the end of the
				// input stops j short, so a partial match at the tail is never substituted.
				if (j == idCollection.Length)
				{
					j = 0;

					ushort[] span = new ushort[idCollection.Length];
					Array.Copy(glyphIndicies, i, span, 0, span.Length);

					for (; j < nodeMap.Length; j += 2)
					{
						int sequenceIndex = nodeMap[j];

						int lookupIndex = nodeMap[j + 1];

						// Pairs are applied in stored order to the span being rewritten, so a
						// later pair at the same position sees the earlier result.
						int substituteGlyph = span[sequenceIndex];

						substituteGlyph = (ushort)(GenerateDevice.CleanConfig.TestActivity[lookupIndex] as CommandCollection).Connect(substituteGlyph);

						span[sequenceIndex] = (ushort)substituteGlyph;
					}

					results.AddRange(span);

					substituted = true;

					// Minus one because the loop's i++ supplies the final step.
					i = i + idCollection.Length - 1;
				}

				if (!substituted)
				{
					results.Add(glyphIndicies[i]);
				}
			}

			return results.ToArray();
		}

		public override string ToString()
		{
			return string.Format("Support for Multiple Scripts");
		}

		#endregion
	}

	internal class ReferenceScope : OtfTable
	{
		#region Instance Fields

		private int logAvailable;

		private int[] namesLength;

		#endregion

		#region Constructors

		public ReferenceScope()
		{
		}

		#endregion

		#region Instance Properties

		internal int InsertReference
		{
			get { return logAvailable; }
			set { logAvailable = value; }
		}

		internal int[] FormatDrive
		{
			get { return namesLength; }
			set { namesLength = value; }
		}

		#endregion

		#region Static Methods

		internal static ReferenceScope UnregisterDomain(Stream rootSyncObject)
		{
			var table = new ReferenceScope();

			// The first ushort is kept, widened to int. The second is a node count whose list
			// stores one value fewer, so a count of 4 reads 3 ints.
			table.logAvailable = OtfTable.EnableProject(rootSyncObject, ref table.isValid);

			ushort nodeCount = OtfTable.EnableProject(rootSyncObject, ref table.isValid);

			table.namesLength = new int[nodeCount - 1];
			OtfTable.AllocateDomain(rootSyncObject, table.namesLength, ref table.isValid);

			return table;
		}

		#endregion
	}

	internal class CommandCollection : ContextConverter
	{
		#region Instance Fields

		/// <summary>
		/// One parsed subtable per offset in pathCache, all of the lookup's single type.
		/// </summary>
		private Menu[] cancelList;

		#endregion

		#region Constructors

		internal CommandCollection()
		{
		}

		#endregion

		#region Instance Properties

		internal Menu[] OrderAspect
		{
			get { return cancelList; }
			set { cancelList = value; }
		}

		#endregion

		#region Static Methods

		/// <summary>
		/// When childReason is positive, it is the expected length and is checked against the
		/// stream. uriLength is passed unchanged to the type 5, 6 and 7 parsers.
		/// </summary>
		internal static CommandCollection UnregisterDomain(Stream rootSyncObject, int childReason, ResourceService uriLength)
		{
			long position = rootSyncObject.Position;

			var table = new CommandCollection();

			if (childReason > 0)
			{
				table.IsValid = (position + childReason) <= rootSyncObject.Length;
			}

			// ReplaceTemplate fills the inherited queryCount and pathCache. Below, these serve as
			// the lookup type and as the subtable offsets from this table's start.
			ContextConverter.ReplaceTemplate(table, rootSyncObject);

			ushort numIntercharLevels = 0;

			table.cancelList = new Menu[table.pathCache.Length];

			for (int i = 0; i < table.pathCache.Length; i++)
			{
				rootSyncObject.Seek(position + table.pathCache[i], SeekOrigin.Begin);

				switch (table.queryCount)
				{
					case 1:
						table.cancelList[i] = BuilderSet.UnregisterDomain(rootSyncObject);
						break;
					case 2:
						table.cancelList[i] = RegistryResolver.UnregisterDomain(rootSyncObject);
						break;
					case 3:
						table.cancelList[i] = StreamLayout.UnregisterDomain(rootSyncObject);
						break;
					case 4:
						table.cancelList[i] = PartitionResolver.UnregisterDomain(rootSyncObject);
						break;
					case 5:
						table.cancelList[i] = ComponentTree.UnregisterDomain(rootSyncObject, uriLength);
						break;
					case 6:
						table.cancelList[i] = ImageAttribute.UnregisterDomain(rootSyncObject, uriLength);
						break;
					case 7:
						table.cancelList[i] = TreeNodeSite.UnregisterDomain(rootSyncObject, uriLength, out numIntercharLevels);
						break;
					case 8:
						throw new NotSupportedException();
				}

				// Type 7 subtables record the value TreeNodeSite reports through its out
				// parameter; every other subtable records the lookup type itself.
				table.cancelList[i].LoadStream = table.queryCount == 7 ? numIntercharLevels : table.queryCount;
			}

			return table;
		}

		#endregion

		#region Instance Methods

		/// <summary>
		/// True for type 8, or for type 7 when its first subtable recorded 8. An empty type 7
		/// lookup gives false.
		/// </summary>
		internal override bool DisposeConnection()
		{
			if (queryCount == 7)
			{
				if (cancelList.Length == 0)
				{
					return false;
				}
				return cancelList[0].LoadStream == 8;
			}
			else
			{
				return queryCount == 8;
			}
		}

		internal override bool CheckRegistry(int glyphIndex)
		{
			bool match = false;

			for (int i = 0; i < cancelList.Length; i++)
			{
				match = cancelList[i].CheckRegistry(glyphIndex);

				if (match)
				{
					break;
				}
			}

			return match;
		}

		/// <summary>
		/// Only the first subtable that covers the glyph is applied. A glyph that no subtable
		/// covers comes back unchanged.
		/// </summary>
		internal int Connect(int rootSyncObject)
		{
			int substituteGlyph = rootSyncObject;

			for (int i = 0; i < cancelList.Length; i++)
			{
				if (cancelList[i].CheckRegistry(substituteGlyph))
				{
					substituteGlyph = cancelList[i].Connect(substituteGlyph);
					break;
				}
			}

			return substituteGlyph;
		}

		/// <summary>
		/// Unlike Connect, this runs every subtable in order, each on the output of the one before.
		/// BuilderSet subtables overwrite the array they are given, so the caller's array can
		/// change.
		/// </summary>
		internal ushort[] ChangeCondition(ushort[] glyphIndices)
		{
			ushort[] substitutedGlyphIndices = glyphIndices;

			for (int i = 0; i < cancelList.Length; i++)
			{
				substitutedGlyphIndices = cancelList[i].ChangeCondition(substitutedGlyphIndices);
			}

			return substitutedGlyphIndices;
		}

		public override string ToString()
		{
			string result = "Script-fixed positioning";

			switch (queryCount)
			{
				case 1:
					result = "Single substitution";
					break;
				case 2:
					result = "Multiple substitution";
					break;
				case 3:
					result = "Alternate substitution";
					break;
				case 4:
					result = "Ligature substitution";
					break;
				case 5:
					result = "Chaining contextual substitution";
					break;
				case 6:
					result = "Extension substitution";
					break;
				case 7:
					result = "Reverse chaining contextual single substitution";
					break;
				case 8:
					result = "RESERVED";
					break;
			}

			return result;
		}

		#endregion
	}

	internal class BuilderSet : Menu
	{
		#region Instance Fields

		/// <summary>
		/// Subtable format, 1 or 2. Any other value marks the table invalid and makes Connect
		/// return glyphs unchanged.
		/// </summary>
		private ushort addressSet;

		/// <summary>
		/// Coverage offset from the subtable start; when it is zero, no coverage is read.
		/// </summary>
		private ushort cancelSet;

		private DriveToken parentFilter;

		private short childUri;

		private ushort queryCache;

		private int[] keywordsInitialized;

		#endregion

		#region Constructors

		public BuilderSet()
		{ }

		#endregion

		#region Instance Properties

		internal ushort OrderAssistant
		{
			get { return addressSet; }
			set { addressSet = value; }
		}

		internal ushort ExitDockingPane
		{
			get { return cancelSet; }
			set { cancelSet = value; }
		}

		internal DriveToken InsertVector
		{
			get { return parentFilter; }
			set { parentFilter = value; }
		}

		internal short DisposeEmulator
		{
			get { return childUri; }
			set { childUri = value; }
		}

		internal ushort BatchBuildDrive
		{
			get { return queryCache; }
			set { queryCache = value; }
		}

		internal int[] UnregisterToolbar
		{
			get { return keywordsInitialized; }
			set { keywordsInitialized = value; }
		}

		#endregion

		#region Static Methods

		internal static BuilderSet UnregisterDomain(Stream rootSyncObject)
		{
			long position = rootSyncObject.Position;

			var table = new BuilderSet();

			table.addressSet = OtfTable.EnableProject(rootSyncObject, ref table.isValid);
			table.cancelSet = OtfTable.EnableProject(rootSyncObject, ref table.isValid);

			switch (table.addressSet)
			{
				case 1:
					table.childUri = OtfTable.EditTextFile(rootSyncObject, ref table.isValid);
					break;
				case 2:
					table.queryCache = OtfTable.EnableProject(rootSyncObject, ref table.isValid);
					table.keywordsInitialized = new int[table.queryCache];
					OtfTable.AllocateDomain(rootSyncObject, table.keywordsInitialized, ref table.isValid);
					break;
				default:
					table.isValid = false;
					break;
			}

			if (table.cancelSet > 0)
			{
				long seekPosition = rootSyncObject.Seek(position + table.cancelSet, SeekOrigin.Begin);
				table.parentFilter = DriveToken.UnregisterDomain(rootSyncObject);
			}

			return table;
		}

		#endregion

		#region Instance Methods

		internal override bool CheckRegistry(int glyphIndex)
		{
			return parentFilter.CheckRegistry(glyphIndex);
		}

		/// <summary>
		/// Format 1 adds the signed delta to a covered glyph, so 50 with a delta of -3 becomes 47.
		/// Format 2 returns the array entry at the coverage index, so index 2 gives the third
		/// entry. An index past the end of the array leaves the glyph as it is.
		/// </summary>
		internal override int Connect(int rootSyncObject)
		{
			int substituteGlyph = rootSyncObject;

			switch (addressSet)
			{
				case 1:
					if (parentFilter != null && parentFilter.DisableEmulator(rootSyncObject) >= 0)
						substituteGlyph = rootSyncObject + childUri;
					break;
				case 2:
					if (parentFilter != null)
					{
						int coverageIndex = parentFilter.DisableEmulator(rootSyncObject);
						if (coverageIndex >= 0 && coverageIndex < keywordsInitialized.Length)
							substituteGlyph = keywordsInitialized[coverageIndex];
					}

					break;
			}

			return substituteGlyph;
		}

		/// <summary>
		/// Rewrites the given array in place and returns that same array, with each result
		/// truncated to ushort.
		/// </summary>
		internal override ushort[] ChangeCondition(params ushort[] glyphIndices)
		{
			for (int i = 0; i < glyphIndices.Length; i++)
			{
				glyphIndices[i] = (ushort)Connect(glyphIndices[i]);
			}

			return glyphIndices;
		}

		public override string ToString()
		{
			return string.Format("Partial match-fixed rotation");
		}

		#endregion
	}

	#endregion
}
