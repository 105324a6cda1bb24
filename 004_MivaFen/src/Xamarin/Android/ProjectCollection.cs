/*
 * Holds a table with three ushort header fields, the third of which packs flag bits and a one-byte
 * selector. When that selector is 0, the table also holds a lookup of signed values keyed by pairs
 * of 16-bit ids; CleanQueue builds the lookup and RebuildDialog queries it using the same key
 * packing.
 */
using System.Collections.Generic;
using System.IO;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
	internal class ProjectCollection: OtfTable
	{

		private ushort rootSyncObject;
		private ushort syncObjectDisposed;
		private ushort reasonToken;

		private Dictionary<int, short> captionDisposed;


		internal ProjectCollection()
		{
			captionDisposed = new Dictionary<int, short>();
		}

		internal ushort ConnectToolbox
		{
			get { return reasonToken; }
		}

		internal bool ClearPane
		{
			get { return (reasonToken & 1) == 1; }
		}

		internal bool SearchImage
		{
			get { return (reasonToken & 2) == 2; }
		}

		internal bool EditPage
		{
			get { return (reasonToken & 4) == 4; }
		}

		internal bool Find
		{
			get { return (reasonToken & 8) == 8; }
		}

		internal bool DetachDialog
		{
			get { return false; }
		}

		internal bool EnableTreeNode
		{
			get { return false; }
		}

		/// <summary>
		/// High byte of reasonToken: for example, 0x0105 gives 1, while its low byte 0x05 makes
		/// ClearPane and EditPage true.
		/// </summary>
		internal byte SortDialog
		{
			get { return (byte)(reasonToken >> 8); }
		}

		internal Dictionary<int, short> SplitDevice
		{
			get { return captionDisposed; }
			set { captionDisposed = value; }
		}

		internal short RebuildDialog(int currentWindow, int managerLength)
		{
			// Packs the pair as (first << 16) | (second & 0xFFFF), so (3, 5) becomes 0x00030005,
			// the same key CleanQueue stores; a pair that was never stored returns 0.
			int currentClass = currentWindow << 16 | managerLength & 0xFFFF;
			if (captionDisposed.ContainsKey(currentClass))
				return captionDisposed[currentClass];
 
			return 0;
		}


		internal static ProjectCollection CleanQueue(Stream currentWindow, uint managerLength, ushort currentMessage)
		{
			long initialDefaults = currentWindow.Position;

			ProjectCollection instancesList = new ProjectCollection();

			if (managerLength > 0)
			{
				instancesList.IsValid = (initialDefaults + managerLength) <= currentWindow.Length;
			}

			instancesList.rootSyncObject = SelectSolution(currentWindow, ref instancesList.isValid);

			instancesList.syncObjectDisposed = SelectSolution(currentWindow, ref instancesList.isValid);

			instancesList.reasonToken = SelectSolution(currentWindow, ref instancesList.isValid);

			if (instancesList.SortDialog == 0)
			{
				// Caps the entry count at what syncObjectDisposed can hold after 14 bytes of
				// header at 6 bytes per entry; for example, 26 gives (26 - 14) / 6 = 2.
				ushort currentHeight = (ushort)((instancesList.syncObjectDisposed - 6 - 8) / 6);
				// read pair positioning data table

				ushort removeTimers = SelectSolution(currentWindow, ref instancesList.isValid);

				if (removeTimers > currentHeight)
					removeTimers = currentHeight;

				long isRegistered = currentWindow.Seek(6, SeekOrigin.Current);

				for (int currentTree = 0; currentTree < removeTimers; currentTree++)
				{
					ushort currentClass = SelectSolution(currentWindow, ref instancesList.isValid);
					ushort currentComponent = SelectSolution(currentWindow, ref instancesList.isValid);
					short reasonWindow = ShowEmulator(currentWindow, ref instancesList.isValid);
					// Rescales by 1000 / currentMessage and adds 0.5 before truncating; for
					// example, 100 with currentMessage 2048 gives 48.83 + 0.5, which truncates to
					// 49.
					reasonWindow = (short)(reasonWindow * 1000d / currentMessage + 0.5);
					instancesList.SplitDevice[(currentClass << 16) + currentComponent] = reasonWindow;
				}
			}

			return instancesList;
		}
	}
}
