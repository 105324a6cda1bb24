/*
 * Parses a header of three unsigned 16-bit values. When the byte derived from the third value
 * matches SaveLine(1626762), it also parses a table of short values keyed by pairs and stores it
 * in DisposePlugin. The bool properties test bits of that third value (parentHandler), and
 * PublishDevice looks up a pair in the table and returns a SaveLine default when the pair is
 * absent.
 */
using System.Collections.Generic;
using System.IO;

namespace MivaFen.Inspector
{
	internal class EmulatorSet : ViewCollection
	{
		private ushort cancelSet;

		private ushort syncObjectCache;

		private ushort parentHandler;

		private Dictionary<int, short> parentContainer;

		internal ushort FindActivator => parentHandler;

		/// <summary>
		/// Each flag masks parentHandler with one SaveLine value and compares the result with
		/// another SaveLine value or with zero; nothing is cached.
		/// </summary>
		internal bool FindFunction => (parentHandler & PaneManagerContextEditor.SaveLine(1626698)) == PaneManagerContextEditor.SaveLine(1626702);

		internal bool JoinActivator => (parentHandler & PaneManagerContextEditor.SaveLine(1626706)) == PaneManagerContextEditor.SaveLine(1626710);

		internal bool BuildMethod => (parentHandler & PaneManagerContextEditor.SaveLine(1626714)) == PaneManagerContextEditor.SaveLine(1626718);

		internal bool RemoveTemplate => (parentHandler & PaneManagerContextEditor.SaveLine(1626722)) == PaneManagerContextEditor.SaveLine(1626726);

		internal bool FindStub => (parentHandler & PaneManagerContextEditor.SaveLine(1626730)) != 0;

		internal bool UncheckStub => (parentHandler & PaneManagerContextEditor.SaveLine(1626734)) != 0;

		/// <summary>
		/// The value is shifted right and then truncated to a byte, so only 8 bits starting at the
		/// shift position remain.
		/// </summary>
		internal byte AddWindow => (byte)(parentHandler >> PaneManagerContextEditor.SaveLine(1626738));

		internal Dictionary<int, short> DisposePlugin
		{
			get
			{
				return parentContainer;
			}
			set
			{
				parentContainer = value;
			}
		}

		internal EmulatorSet()
		{
			parentContainer = new Dictionary<int, short>();
		}

		internal short PublishDevice(int lineAvailable, int managerInitialized)
		{
			// The key is the first value shifted left, OR'ed with the masked second value.
			int key = (lineAvailable << PaneManagerContextEditor.SaveLine(1626742)) | (managerInitialized & PaneManagerContextEditor.SaveLine(1626746));
			if (parentContainer.ContainsKey(key))
			{
				return parentContainer[key];
			}
			// A missing pair returns this default instead of throwing.
			return (short)PaneManagerContextEditor.SaveLine(1626750);
		}

		internal static EmulatorSet QuotePackage(Stream lineAvailable, uint managerInitialized, ushort activeMessage)
		{
			long position = lineAvailable.Position;
			EmulatorSet emulatorSet = new EmulatorSet();
			if (managerInitialized > (uint)PaneManagerContextEditor.SaveLine(1626754))
			{
				emulatorSet.BatchBuild = ((position + managerInitialized > lineAvailable.Length) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1626758);
			}
			emulatorSet.cancelSet = UpdateAddin(lineAvailable, ref emulatorSet.uriToken);
			emulatorSet.syncObjectCache = UpdateAddin(lineAvailable, ref emulatorSet.uriToken);
			emulatorSet.parentHandler = UpdateAddin(lineAvailable, ref emulatorSet.uriToken);
			if (emulatorSet.AddWindow == PaneManagerContextEditor.SaveLine(1626762))
			{
				// Sets an upper bound on the entry count from syncObjectCache. Example: if this
				// gives 10 and the stream declares 25 entries, only 10 are read.
				ushort num = (ushort)((emulatorSet.syncObjectCache - PaneManagerContextEditor.SaveLine(1626766) - PaneManagerContextEditor.SaveLine(1626770)) / PaneManagerContextEditor.SaveLine(1626774));
				ushort num2 = UpdateAddin(lineAvailable, ref emulatorSet.uriToken);
				if (num2 > num)
				{
					num2 = num;
				}
				long num3 = lineAvailable.Seek(PaneManagerContextEditor.SaveLine(1626778), (SeekOrigin)PaneManagerContextEditor.SaveLine(1626782));
				for (int i = PaneManagerContextEditor.SaveLine(1626786); i < num2; i += PaneManagerContextEditor.SaveLine(1626810))
				{
					ushort num4 = UpdateAddin(lineAvailable, ref emulatorSet.uriToken);
					ushort num5 = UpdateAddin(lineAvailable, ref emulatorSet.uriToken);
					short num6 = ShowNetwork(lineAvailable, ref emulatorSet.uriToken);
					// Each stored value is rescaled by AttachDrive(1626790) / activeMessage,
					// offset by AttachDrive(1626798), and then truncated to short.
					num6 = (short)(((num6 * PaneManagerContextEditor.AttachDrive(1626790)) / activeMessage) + PaneManagerContextEditor.AttachDrive(1626798));
					// Because this uses the indexer, a repeated pair overwrites the earlier value
					// instead of throwing.
					emulatorSet.DisposePlugin[(num4 << PaneManagerContextEditor.SaveLine(1626806)) + num5] = num6;
				}
			}
			return emulatorSet;
		}
	}
}
