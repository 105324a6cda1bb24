/*
 * Reads a table of 12-byte entries that follows the fixed header and builds one OptionsTable per
 * entry. It keeps those elements in the dictionary and can later write the table and each
 * element's bytes back to a stream. The constructor fills the entry list in file order before
 * resolving any element, and AddOutline replays that same order. Data blocks go right after the
 * table with no gaps.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace MivaFen.Mono
{
	internal class ActivatorStream : Dictionary<object, object>
	{
		private class SelectionService
		{
			/// <summary>
			/// Size in bytes of one table entry; AddOutline advances its table cursor by this
			/// amount.
			/// </summary>
			internal static readonly int syncObjectHandle = 12;

			internal readonly int firstNode;

			internal readonly int nodeInstance;

			internal readonly int handlerID;

			internal SelectionService(int syncObjectHandle, int firstNode, int nodeInstance)
			{
				handlerID = syncObjectHandle;
				this.nodeInstance = firstNode;
				this.firstNode = nodeInstance;
			}
		}

		private static readonly int syncObjectHandle;

		private static readonly int firstNode;

		private readonly List<object> handlerID = new List<object>(10);

		private readonly int nodeInstance;

		static ActivatorStream()
		{
			// The entry count sits right after the 44-byte block that TextFileSite copies, and the
			// entries start 4 bytes later.
			syncObjectHandle = TextFileSite.propStoreCollection;
			firstNode = syncObjectHandle + 4;
		}

		protected internal ActivatorStream(byte[] syncObjectHandle)
		{
			nodeInstance = ActivityHelper.ResolveToolbox(syncObjectHandle, ActivatorStream.syncObjectHandle);
			// Long arithmetic keeps a large count from overflowing; a count of 3, for example,
			// needs firstNode + 36 bytes.
			if (nodeInstance < 0 || (long)firstNode + (long)nodeInstance * 12 > syncObjectHandle.Length)
			{
				throw new ArgumentException("Tag count exceeds the profile data.");
			}
			int num = firstNode;
			for (int i = 0; i < nodeInstance; i++)
			{
				int lineProperty = ActivityHelper.ResolveToolbox(syncObjectHandle, num);
				int fieldIdentifierGet = ActivityHelper.ResolveToolbox(syncObjectHandle, num + 4);
				int fontHandle = ActivityHelper.ResolveToolbox(syncObjectHandle, num + 8);
				handlerID.Add(new SelectionService(lineProperty, fieldIdentifierGet, fontHandle));
				num += 12;
			}
			global::System.Collections.IEnumerator enumerator = handlerID.GetEnumerator();
			while (enumerator.MoveNext())
			{
				SelectionService selectionService = (SelectionService)enumerator.Current;
				// The entry's first, second and third values are passed in that order. The result
				// is keyed by its colorCount, so a repeated key keeps only the last element.
				OptionsTable optionsTable = OptionsTable.PublishActivator(selectionService.handlerID, syncObjectHandle, selectionService.nodeInstance, selectionService.firstNode);
				base[optionsTable.colorCount] = optionsTable;
			}
		}

		internal static ActivatorStream ListPage(byte[] syncObjectHandle)
		{
			return new ActivatorStream(syncObjectHandle);
		}

		internal virtual void AddOutline(Stream syncObjectHandle)
		{
			int count = handlerID.Count;
			int num = TextFileSite.propStoreCollection;
			int num2 = num + 4;
			// Data starts right after the table: with 2 entries, num3 = num2 + 24.
			int num3 = num2 + 3 * count * 4;
			syncObjectHandle.Seek(num, SeekOrigin.Begin);
			new BinaryWriter(syncObjectHandle).Write(count);
			int num4 = num2;
			int num5 = num3;
			global::System.Collections.IEnumerator enumerator = handlerID.GetEnumerator();
			while (enumerator.MoveNext())
			{
				SelectionService selectionService = (SelectionService)enumerator.Current;
				// Looked up by the entry's first value, which must match a key the constructor
				// stored, or the indexer throws.
				OptionsTable optionsTable = (OptionsTable)base[selectionService.handlerID];
				syncObjectHandle.Seek(num4, SeekOrigin.Begin);
				new BinaryWriter(syncObjectHandle).Write(optionsTable.colorCount);
				new BinaryWriter(syncObjectHandle).Write(num5);
				new BinaryWriter(syncObjectHandle).Write(optionsTable.managerToken);
				num4 += SelectionService.syncObjectHandle;
				syncObjectHandle.Seek(num5, SeekOrigin.Begin);
				// Copies managerToken bytes from handlerPosition, starting at firstPath, then
				// advances the data cursor by the same count.
				syncObjectHandle.Write(optionsTable.handlerPosition, optionsTable.firstPath, optionsTable.managerToken);
				num5 += optionsTable.managerToken;
			}
		}
	}
}
