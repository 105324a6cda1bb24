/*
 * Holds parallel per-index arrays: a byte array, two int arrays and an EmulatorEditor array, plus
 * a DirectoryScope and a bool. One constructor fills them from the first entries of a VectorTree
 * array. The other copies a slice out of existing arrays. JoinEmulator uses the second constructor
 * to split one serializer into parts: each index whose byte is above a threshold gets its own
 * part, and each stretch of other indices between them is grouped into one part. Every part gets
 * this serializer's DirectoryScope.
 */
using System.Collections.Generic;

namespace MivaFen.Inspector
{
	internal class PaneSerializer
	{
		private DirectoryScope lineAvailable;
		private byte[] managerInitialized;
		private int[] activeMessage;
		private int[] lastPropStore;
		private EmulatorEditor[] childVariable;
		private bool messageCollection;

		/// <summary>
		/// Takes fields from the first activeMessage entries: CopyLine goes to RemoveProcess,
		/// JoinEmulator to DisposeMethod, and ReduceDialog to the byte array. Both input arrays
		/// must have at least that many entries.
		/// </summary>
		internal PaneSerializer(VectorTree[] lineAvailable, EmulatorEditor[] managerInitialized, int activeMessage)
		{
			this.lineAvailable = (DirectoryScope)PaneManagerContextEditor.SaveLine(1401906);
			this.lastPropStore = new int[activeMessage];
			this.activeMessage = new int[activeMessage];
			this.managerInitialized = new byte[activeMessage];
			for (int index = PaneManagerContextEditor.SaveLine(1401910); index < this.lastPropStore.Length; index += PaneManagerContextEditor.SaveLine(1401914))
			{
				this.activeMessage[index] = lineAvailable[index].CopyLine;
				this.lastPropStore[index] = lineAvailable[index].JoinEmulator;
				this.managerInitialized[index] = lineAvailable[index].ReduceDialog;
			}
			this.childVariable = new EmulatorEditor[activeMessage];
			// Array.Copy copies references, so this serializer shares its EmulatorEditor objects
			// with the caller's array.
			System.Array.Copy((System.Array)managerInitialized, PaneManagerContextEditor.SaveLine(1401918), (System.Array)this.childVariable, PaneManagerContextEditor.SaveLine(1401922), activeMessage);
		}

		/// <summary>
		/// Copies messageCollection entries from each source array, starting at index
		/// childVariable. For example, start 3 and length 2 take entries 3 and 4 of each source.
		/// </summary>
		internal PaneSerializer(int[] lineAvailable, int[] managerInitialized, byte[] activeMessage, EmulatorEditor[] lastPropStore, int childVariable, int messageCollection)
		{
			this.lineAvailable = (DirectoryScope)PaneManagerContextEditor.SaveLine(1401926);
			this.activeMessage = new int[messageCollection];
			this.lastPropStore = new int[messageCollection];
			this.managerInitialized = new byte[messageCollection];
			System.Array.Copy((System.Array)lineAvailable, childVariable, (System.Array)this.activeMessage, PaneManagerContextEditor.SaveLine(1401930), messageCollection);
			System.Array.Copy((System.Array)managerInitialized, childVariable, (System.Array)this.lastPropStore, PaneManagerContextEditor.SaveLine(1401934), messageCollection);
			System.Array.Copy((System.Array)activeMessage, childVariable, (System.Array)this.managerInitialized, PaneManagerContextEditor.SaveLine(1401938), messageCollection);
			this.childVariable = new EmulatorEditor[messageCollection];
			System.Array.Copy((System.Array)lastPropStore, childVariable, (System.Array)this.childVariable, PaneManagerContextEditor.SaveLine(1401942), messageCollection);
		}

		internal DirectoryScope ToggleDatabase
		{
			get
			{
				return lineAvailable;
			}
			set
			{
				lineAvailable = value;
			}
		}

		internal byte[] EditConfig
		{
			get
			{
				return managerInitialized;
			}
		}

		internal int[] RemoveProcess
		{
			get
			{
				return activeMessage;
			}
		}

		internal int[] DisposeMethod
		{
			get
			{
				return lastPropStore;
			}
		}

		internal EmulatorEditor[] ExitAssistant
		{
			get
			{
				return childVariable;
			}
		}

		internal double EditSymbol
		{
			get
			{
				// Starts from a looked-up value and adds every editor's RemoveProcess value to it.
				double total = PaneManagerContextEditor.AttachDrive(1401826);
				for (int index = PaneManagerContextEditor.SaveLine(1401834); index < childVariable.Length; index += PaneManagerContextEditor.SaveLine(1401838))
				{
					total += childVariable[index].RemoveProcess;
				}
				return total;
			}
		}

		internal bool AttachNetwork
		{
			get
			{
				// If the byte array's length equals a looked-up count, one looked-up entry is
				// compared with a threshold; any other length gives a fixed looked-up answer.
				return (managerInitialized.Length != PaneManagerContextEditor.SaveLine(1401842) ? PaneManagerContextEditor.SaveLine(1401854) != 0 : managerInitialized[PaneManagerContextEditor.SaveLine(1401846)] > (uint)PaneManagerContextEditor.SaveLine(1401850));
			}
		}

		internal bool ReduceDialog
		{
			get
			{
				return messageCollection;
			}
			set
			{
				messageCollection = value;
			}
		}

		/// <summary>
		/// Scans the byte array once. The pending stretch is kept as a start index and a length,
		/// and each part is built as a slice with the second constructor.
		/// </summary>
		internal System.Collections.Generic.List<PaneSerializer> JoinEmulator()
		{
			System.Collections.Generic.List<PaneSerializer> parts = new System.Collections.Generic.List<PaneSerializer>();
			int start = PaneManagerContextEditor.SaveLine(1401858);
			int length = PaneManagerContextEditor.SaveLine(1401862);
			int index = PaneManagerContextEditor.SaveLine(1401866);
			PaneSerializer part;
			while (index < lastPropStore.Length)
			{
				// An index above the threshold first ends any pending stretch, so parts stay in
				// index order.
				if (this.managerInitialized[index] > (uint)PaneManagerContextEditor.SaveLine(1401870))
				{
					if (length > PaneManagerContextEditor.SaveLine(1401874))
					{
						part = new PaneSerializer(this.activeMessage, this.lastPropStore, this.managerInitialized, this.childVariable, start, length);
						// Stretch parts copy the ReduceDialog flag; the single-index part built
						// below copies only the DirectoryScope.
						part.ReduceDialog = messageCollection;
						part.lineAvailable = lineAvailable;
						parts.Add(part);
						length = PaneManagerContextEditor.SaveLine(1401878);
					}
					part = new PaneSerializer(this.activeMessage, this.lastPropStore, this.managerInitialized, this.childVariable, index, PaneManagerContextEditor.SaveLine(1401882));
					part.lineAvailable = lineAvailable;
					parts.Add(part);
				}
				else
				{
					// A stretch begins at the first low index found after the length has been
					// reset.
					if (length == PaneManagerContextEditor.SaveLine(1401886))
						start = index;
					length += PaneManagerContextEditor.SaveLine(1401890);
				}
				index += PaneManagerContextEditor.SaveLine(1401894);
			}
			// Adds the stretch left open when the scan reached the end of the array.
			if (length > PaneManagerContextEditor.SaveLine(1401898))
			{
				part = new PaneSerializer(this.activeMessage, this.lastPropStore, this.managerInitialized, this.childVariable, start, length);
				part.ReduceDialog = messageCollection;
				part.lineAvailable = lineAvailable;
				parts.Add(part);
				length = PaneManagerContextEditor.SaveLine(1401902);
			}
			return parts;
		}
	}
}
