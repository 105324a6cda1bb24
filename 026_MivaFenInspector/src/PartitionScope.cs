/*
 * Parses a header of three unsigned 16-bit values, then colorToken DialogList records. Each record
 * locates a byte run at position + uriHandle + its own offset; that run is decoded to text and
 * kept under the record's TestDomain key. Three chosen keys fill logCollection, addressToken and
 * userDataCount, and any field without a match keeps its constructor value. BatchBuildActivity and
 * TestDisk then return the first of the three strings that differs from that value, checking them
 * in different orders.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace MivaFen.Inspector
{
	internal class PartitionScope : ViewCollection
	{
		private string logCollection;

		private string addressToken;

		private string userDataCount;

		private ushort cancelSet;

		private ushort colorToken;

		private ushort uriHandle;

		private DialogList[] keywordsSet;

		internal string RemoveBookmark
		{
			get
			{
				return logCollection;
			}
			set
			{
				logCollection = value;
			}
		}

		internal string ListPackage
		{
			get
			{
				return addressToken;
			}
			set
			{
				addressToken = value;
			}
		}

		internal string FreeXmlFile
		{
			get
			{
				return userDataCount;
			}
			set
			{
				userDataCount = value;
			}
		}

		internal ushort TestAssembly
		{
			get
			{
				return cancelSet;
			}
			set
			{
				cancelSet = value;
			}
		}

		internal ushort EditServer
		{
			get
			{
				return colorToken;
			}
			set
			{
				colorToken = value;
			}
		}

		internal ushort JoinMenuItem
		{
			get
			{
				return uriHandle;
			}
			set
			{
				uriHandle = value;
			}
		}

		internal DialogList[] DeployDrive
		{
			get
			{
				return keywordsSet;
			}
			set
			{
				keywordsSet = value;
			}
		}

		/// <summary>
		/// All three strings start as the same NavigateXmlFile(2526) value, which both fallback
		/// methods treat as unset.
		/// </summary>
		internal PartitionScope()
		{
			dataLength = PaneManagerContextEditor.SaveLine(1626990);
			userDataCount = IconConverterContextEditor.NavigateXmlFile(2526);
			logCollection = IconConverterContextEditor.NavigateXmlFile(2526);
			addressToken = IconConverterContextEditor.NavigateXmlFile(2526);
		}

		/// <summary>
		/// Prefers addressToken, then logCollection, then userDataCount; if all three are unset, it
		/// returns the default value.
		/// </summary>
		internal string BatchBuildActivity()
		{
			string text = addressToken;
			if (text == IconConverterContextEditor.NavigateXmlFile(2526))
			{
				text = logCollection;
			}
			if (text == IconConverterContextEditor.NavigateXmlFile(2526))
			{
				text = userDataCount;
			}
			return text;
		}

		/// <summary>
		/// Uses the same fallback as BatchBuildActivity but checks logCollection first, then
		/// addressToken.
		/// </summary>
		internal string TestDisk()
		{
			string text = logCollection;
			if (text == IconConverterContextEditor.NavigateXmlFile(2526))
			{
				text = addressToken;
			}
			if (text == IconConverterContextEditor.NavigateXmlFile(2526))
			{
				text = userDataCount;
			}
			return text;
		}

		internal static PartitionScope QuotePackage(Stream lineAvailable, uint managerInitialized)
		{
			long position = lineAvailable.Position;
			PartitionScope partitionScope = new PartitionScope();
			if (managerInitialized > (uint)PaneManagerContextEditor.SaveLine(1626882))
			{
				partitionScope.BatchBuild = ((position + managerInitialized > lineAvailable.Length) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1626886);
			}
			partitionScope.cancelSet = UpdateAddin(lineAvailable, ref partitionScope.uriToken);
			partitionScope.colorToken = UpdateAddin(lineAvailable, ref partitionScope.uriToken);
			partitionScope.uriHandle = UpdateAddin(lineAvailable, ref partitionScope.uriToken);
			// colorToken also serves as the record count; when it is 0, the array is empty and
			// both loops are skipped.
			partitionScope.keywordsSet = new DialogList[partitionScope.colorToken];
			for (int i = PaneManagerContextEditor.SaveLine(1626890); i < partitionScope.colorToken; i += PaneManagerContextEditor.SaveLine(1626898))
			{
				partitionScope.keywordsSet[i] = DialogList.QuotePackage(lineAvailable, PaneManagerContextEditor.SaveLine(1626894));
			}
			Dictionary<int, string> dictionary = new Dictionary<int, string>();
			for (int j = PaneManagerContextEditor.SaveLine(1626902); j < partitionScope.colorToken; j += PaneManagerContextEditor.SaveLine(1626962))
			{
				int servername = partitionScope.keywordsSet[j].EnableServer;
				int enableInitial = partitionScope.keywordsSet[j].TestDomain;
				int contactDisabled = partitionScope.keywordsSet[j].ConnectCondition;
				int disableAction = partitionScope.keywordsSet[j].ExtractDialog;
				// This seeks away from the record list, so every record must already have been
				// parsed by the previous loop.
				long num = lineAvailable.Seek(position + partitionScope.uriHandle + disableAction, (SeekOrigin)PaneManagerContextEditor.SaveLine(1626906));
				byte[] array = new byte[contactDisabled];
				lineAvailable.Read(array, PaneManagerContextEditor.SaveLine(1626910), contactDisabled);
				// Records whose TestDomain fails this SaveLine-based test are skipped, after their
				// bytes have already been read.
				if ((byte)((!(enableInitial != PaneManagerContextEditor.SaveLine(1626914) && enableInitial != PaneManagerContextEditor.SaveLine(1626918))) ? PaneManagerContextEditor.SaveLine(1626926) : ((enableInitial == PaneManagerContextEditor.SaveLine(1626922)) ? 1 : 0)) == 0)
				{
					continue;
				}
				string value;
				// servername chooses the decoder. If this test passes and the byte count divides
				// evenly by SaveLine(1626938), the bytes are decoded as big-endian UTF-16; in
				// every other case TreeNodeQueue.AddAssembly.PublishReference converts them.
				if ((byte)((servername == 0) ? PaneManagerContextEditor.SaveLine(1626934) : ((servername == PaneManagerContextEditor.SaveLine(1626930)) ? 1 : 0)) != 0)
				{
					value = (contactDisabled % PaneManagerContextEditor.SaveLine(1626938) == 0) ? Encoding.BigEndianUnicode.GetString(array, PaneManagerContextEditor.SaveLine(1626946), array.Length) : TreeNodeQueue.AddAssembly.PublishReference(array, PaneManagerContextEditor.SaveLine(1626942), array.Length);
				}
				else
				{
					value = TreeNodeQueue.AddAssembly.PublishReference(array, PaneManagerContextEditor.SaveLine(1626950), array.Length);
				}
				// Whether a repeated key replaces its earlier text depends on whether
				// SaveLine(1626954) matches the ContainsKey result.
				if ((dictionary.ContainsKey(enableInitial) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1626954))
				{
					dictionary[enableInitial] = value;
				}
				// The loop stops early once the dictionary holds SaveLine(1626958) entries, so
				// later records are never read.
				if (dictionary.Count == PaneManagerContextEditor.SaveLine(1626958))
				{
					break;
				}
			}
			// Each matched text has every occurrence of the NavigateXmlFile(179418) text removed
			// before it is stored.
			if (dictionary.ContainsKey(PaneManagerContextEditor.SaveLine(1626966)))
			{
				partitionScope.logCollection = dictionary[PaneManagerContextEditor.SaveLine(1626970)].Replace(IconConverterContextEditor.NavigateXmlFile(179418), "");
			}
			if (dictionary.ContainsKey(PaneManagerContextEditor.SaveLine(1626974)))
			{
				partitionScope.addressToken = dictionary[PaneManagerContextEditor.SaveLine(1626978)].Replace(IconConverterContextEditor.NavigateXmlFile(179418), "");
			}
			if (dictionary.ContainsKey(PaneManagerContextEditor.SaveLine(1626982)))
			{
				partitionScope.userDataCount = dictionary[PaneManagerContextEditor.SaveLine(1626986)].Replace(IconConverterContextEditor.NavigateXmlFile(179418), "");
			}
			return partitionScope;
		}
	}
}
