/*
 * Reads three table kinds, each from a seekable stream positioned at the table's start.
 * MethodSerializer reads two counts and two offsets, then seeks to each offset to build a
 * dictionary of RegistryTree records keyed by their first field and an array of NodeOptions
 * records. PartitionEditor reads counts and an offset into a base-index array and a value array,
 * which RegisterPane combines for lookups. SymbolManager copies its raw bytes into memory, so
 * RebuildTemplate can later seek to any offset and read a length-prefixed block, optionally after
 * a header record.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
	internal class MethodSerializer : OtfTable
	{
		private ushort parentAddress;

		internal MethodSerializer()
		{
			this.tag = 1129270354;
			this.generatorID = new Dictionary<ushort, RegistryTree>();
		}

		internal Dictionary<ushort, RegistryTree> SplitPlugin
		{
			get
			{
				return this.generatorID;
			}
		}
		private Dictionary<ushort, RegistryTree> generatorID;

		internal NodeOptions[] CopyAssistant
		{
			get
			{
				return this.nodeID;
			}
		}
		private NodeOptions[] nodeID;

		/// <summary>
		/// Offsets in the header are relative to the table start saved here. Both lists are reached
		/// by seeking, so the stream ends after the last NodeOptions record.
		/// </summary>
		internal static MethodSerializer CopyTreeNode(Stream nodeInitialized, uint nextData)
		{
			long nodeSet = nodeInitialized.Position;

			var table = new MethodSerializer();
			if (nextData > 0)
			{
				table.IsValid = nodeSet + nextData <= nodeInitialized.Length;
			}

			table.parentAddress = OtfTable.ProcessEditor(nodeInitialized, ref table.isValid);

			ushort range = OtfTable.ProcessEditor(nodeInitialized, ref table.isValid);
			uint dataSet = OtfTable.JoinLine(nodeInitialized, ref table.isValid);
			uint menuSession = OtfTable.JoinLine(nodeInitialized, ref table.isValid);
			ushort paneActive = OtfTable.ProcessEditor(nodeInitialized, ref table.isValid);

			nodeInitialized.Seek(nodeSet + dataSet, SeekOrigin.Begin);
			for (int count = 0; count < range; count++)
			{
				var generatorSource = RegistryTree.CopyTreeNode(nodeInitialized, 0);
				// Keyed by the record's first field. A repeated key keeps only the last record
				// read, so SplitPlugin can hold fewer entries than the header count.
				table.generatorID[generatorSource.RegisterDirectory] = generatorSource;
			}

			table.nodeID = new NodeOptions[paneActive];
			nodeInitialized.Seek(nodeSet + menuSession, SeekOrigin.Begin);
			for (int count = 0; count < paneActive; count++)
			{
				table.nodeID[count] = NodeOptions.CopyTreeNode(nodeInitialized, 0);
			}

			return table;
		}
	}

	internal class RegistryTree : OtfTable
	{
		internal RegistryTree()
		{
		}

		internal ushort RegisterDirectory
		{
			get
			{
				return this.reason;
			}
		}
		private ushort reason;

		internal ushort ProcessLine
		{
			get
			{
				return this.nodeDisposed;
			}
		}
		private ushort nodeDisposed;

		internal ushort SearchStub
		{
			get
			{
				return this.firstGenerator;
			}
		}
		private ushort firstGenerator;

		/// <summary>
		/// Reads three consecutive fields without seeking, so consecutive calls walk a contiguous
		/// record array.
		/// </summary>
		internal static RegistryTree CopyTreeNode(Stream nodeInitialized, uint nextData)
		{
			var table = new RegistryTree();

			if (nextData > 0)
			{
				table.IsValid = nodeInitialized.Position + nextData <= nodeInitialized.Length;
			}

			table.reason = OtfTable.ProcessEditor(nodeInitialized, ref table.isValid);
			table.nodeDisposed = OtfTable.ProcessEditor(nodeInitialized, ref table.isValid);
			table.firstGenerator = OtfTable.ProcessEditor(nodeInitialized, ref table.isValid);

			return table;
		}
	}

	internal class PartitionEditor : OtfTable
	{
		private ushort parentAddress;
		private ushort lineAvailable;
		private ushort[] cancelHeader;

		internal PartitionEditor()
		{
			this.tag = 1129333068;
		}

		internal uint[] DisconnectWindow
		{
			get
			{
				return this.lockSet;
			}
		}
		private uint[] lockSet;

		/// <summary>
		/// After two header fields come two counts that size the base-index array and the value
		/// array, then the value array's offset from the table start. The base-index array is read
		/// in place right after the header; only the value array needs a seek.
		/// </summary>
		internal static PartitionEditor CopyTreeNode(Stream nodeInitialized, uint nextData)
		{
			long nodeSet = nodeInitialized.Position;
			var table = new PartitionEditor();

			if (nextData > 0)
			{
				table.IsValid = nodeSet + nextData <= nodeInitialized.Length;
			}

			table.parentAddress = OtfTable.ProcessEditor(nodeInitialized, ref table.isValid);
			table.lineAvailable = OtfTable.ProcessEditor(nodeInitialized, ref table.isValid);
			ushort tokenRequest = OtfTable.ProcessEditor(nodeInitialized, ref table.isValid);

			table.cancelHeader = new ushort[tokenRequest];
			ushort menuName = OtfTable.ProcessEditor(nodeInitialized, ref table.isValid);
			table.lockSet = new uint[menuName];

			uint enableGenerator = OtfTable.JoinLine(nodeInitialized, ref table.isValid);
			OtfTable.OpenDeployment(nodeInitialized, table.cancelHeader, ref table.isValid);

			nodeInitialized.Seek(nodeSet + enableGenerator, SeekOrigin.Begin);
			OtfTable.ExitStream(nodeInitialized, table.lockSet, ref table.isValid);

			return table;
		}

		/// <summary>
		/// Adds nextData to the base index for nodeInitialized; for example, base indexes {0, 4}
		/// make RegisterPane(1, 2) return lockSet[6]. An index past either array throws
		/// IndexOutOfRangeException.
		/// </summary>
		internal uint RegisterPane(int nodeInitialized, int nextData)
		{
			int index = this.cancelHeader[nodeInitialized] + nextData;
			return this.lockSet[index];
		}
	}

	internal class SymbolManager : OtfTable
	{
		private const int queryHeader = 4;
		private MemoryStream addressToken;

		internal SymbolManager()
		{
			this.tag = 1128416340;
		}

		/// <summary>
		/// Copies the table's bytes into tableData, capped at what the stream still holds, and
		/// wraps them in a MemoryStream; nextData 0 gives an empty copy. Read may return fewer
		/// bytes than requested, leaving the rest zero.
		/// </summary>
		internal static SymbolManager CopyTreeNode(Stream nodeInitialized, uint nextData)
		{
			long nodeSet = nodeInitialized.Position;

			var table = new SymbolManager();

			if (nextData > 0)
			{
				table.IsValid = nodeSet + nextData <= nodeInitialized.Length;
			}

			long available = Math.Max(0L, nodeInitialized.Length - nodeSet);
			table.tableData = new byte[Math.Min(nextData, available)];
			nodeInitialized.Read(table.tableData, 0, table.tableData.Length);
			table.addressToken = new MemoryStream(table.tableData);
			return table;
		}

		/// <summary>
		/// Seeks the in-memory copy to the offset, then acts on the kind value. Kind 17 reads a
		/// FileSerializer header and kind 18 a StoreToken header; each, like kind 19, then reads a
		/// length and that many bytes. Any other kind returns null with both out values null.
		/// </summary>
		internal byte[] RebuildTemplate(uint nodeInitialized, ushort nextData, out FileSerializer childId, out StoreToken sessionLength)
		{
			childId = null;
			sessionLength = null;

			byte[] bookmarkHeader = null;

			var listenerDevice = true;
			this.addressToken.Seek(nodeInitialized, SeekOrigin.Begin);

			switch (nextData)
			{
				case 17:
					childId = FileSerializer.CopyTreeNode(this.addressToken, 0);
					bookmarkHeader = this.CreateBlock(OtfTable.JoinLine(this.addressToken, ref listenerDevice));
					int boxParent = this.addressToken.Read(bookmarkHeader, 0, bookmarkHeader.Length);
					break;
				case 18:
					sessionLength = StoreToken.CopyTreeNode(this.addressToken, 0);
					bookmarkHeader = this.CreateBlock(OtfTable.JoinLine(this.addressToken, ref listenerDevice));
					int inputSource2 = this.addressToken.Read(bookmarkHeader, 0, bookmarkHeader.Length);
					break;
				case 19:
					bookmarkHeader = this.CreateBlock(OtfTable.JoinLine(this.addressToken, ref listenerDevice));
					int inputSource3 = this.addressToken.Read(bookmarkHeader, 0, bookmarkHeader.Length);
					break;
			}

			return bookmarkHeader;
		}

		/// <summary>
		/// Caps the requested length at the bytes left after the current position. An oversized
		/// length gives a shorter array, and an offset past the end gives an empty one, instead of
		/// a large allocation.
		/// </summary>
		private byte[] CreateBlock(uint length)
		{
			long available = Math.Max(0L, this.addressToken.Length - this.addressToken.Position);
			return new byte[Math.Min(length, available)];
		}
	}
}
