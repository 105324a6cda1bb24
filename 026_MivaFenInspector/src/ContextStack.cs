/*
 * Reads bit fields from a stream, keeping one buffered byte (activeMessage) and the count of its
 * unread bits (managerInitialized). AttachDrive serves each request first from the buffer and then
 * from whole bytes of the stream. Earlier-read bits land in higher positions of the result.
 * DisposeMethod loads a fresh byte and ExitAssistant empties the buffer. ToggleDatabase,
 * EditConfig and RemoveProcess report on the stream and buffer state. The stream field is
 * protected so subclasses can replace it, while the buffer fields stay private to this class.
 */
#pragma warning disable 1591

namespace MivaFen.Inspector
{
	using System;
	using System.ComponentModel;
	using System.IO;

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ContextStack
	{
		/// <summary>
		/// Leaves the stream null, so any member that reads lastPropStore throws until
		/// ReplaceComponent supplies one.
		/// </summary>
		internal ContextStack()
		{
		}

		public ContextStack(System.IO.Stream lineAvailable)
		{
			lastPropStore = lineAvailable;
		}

		/// <summary>
		/// Gets a quantity of remaining bits under the position within this stream.
		/// </summary>
		internal Int64 ToggleDatabase
		{
			get
			{
				// Unread bytes scaled per byte, plus the bits still held in the buffer.
				return (lastPropStore.Length - lastPropStore.Position) * PaneManagerContextEditor.SaveLine(1669305) + managerInitialized;
			}
		}

		public bool EditConfig
		{
			get
			{
				// When the buffer holds bits and activeMessage differs from the value compared
				// here, the result is a fixed value; otherwise it is true exactly when the stream
				// position has reached its length.
				return ((managerInitialized != 0 && activeMessage != PaneManagerContextEditor.SaveLine(1669309)) ? PaneManagerContextEditor.SaveLine(1669313) : (lastPropStore.Position == lastPropStore.Length ? 1 : 0)) != 0;
			}
		}

		public bool RemoveProcess
		{
			get
			{
				// With an empty buffer the result is a fixed value; otherwise it depends on
				// comparing activeMessage with the value checked here.
				return (managerInitialized == 0 ? PaneManagerContextEditor.SaveLine(1669325) : (activeMessage == PaneManagerContextEditor.SaveLine(1669317) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1669321) ? 1 : 0) != 0;
			}
		}

		#region Methods

		internal virtual void ReplaceComponent(System.IO.Stream lineAvailable)
		{
			this.lastPropStore = lineAvailable;
		}

		/// <summary>
		/// Reads a bit sequence as an integer and advances the current position within this stream by the number of bits read.
		/// </summary>
		/// <param name="count">The number of bits to read.</param>
		/// <returns>The value read from this stream.</returns>
		public virtual int AttachDrive(int count)
		{
			Int32 result;

			// Fast path: the request fits in the buffered bits, so only shifting and masking of
			// activeMessage are needed.
			if ((count > managerInitialized ? 1 : 0) == PaneManagerContextEditor.SaveLine(1669329))
			{
				managerInitialized -= count;
				result = (activeMessage >> (managerInitialized & PaneManagerContextEditor.SaveLine(1669333))) & ((PaneManagerContextEditor.SaveLine(1669337) << (count & PaneManagerContextEditor.SaveLine(1669341))) - PaneManagerContextEditor.SaveLine(1669345));
			}
			else
			{
				// The remaining buffered bits form the high part of the result; count then covers
				// only what must still come from the stream.
				result = activeMessage & ((PaneManagerContextEditor.SaveLine(1669349) << (managerInitialized & PaneManagerContextEditor.SaveLine(1669353))) - PaneManagerContextEditor.SaveLine(1669357));
				count -= managerInitialized;
				managerInitialized = PaneManagerContextEditor.SaveLine(1669361);

				while (count > PaneManagerContextEditor.SaveLine(1669373))
				{
					// Each whole byte shifts the result left and is ORed in, so earlier bytes hold
					// higher-order bits.
					result = (result << PaneManagerContextEditor.SaveLine(1669365)) | ((Byte)lastPropStore.ReadByte());
					count -= PaneManagerContextEditor.SaveLine(1669369);
				}

				if (count > PaneManagerContextEditor.SaveLine(1669377))
				{
					// Loads the next byte into the buffer; managerInitialized becomes the bits
					// left over after taking count of them.
					activeMessage = lastPropStore.ReadByte();
					managerInitialized = PaneManagerContextEditor.SaveLine(1669381) - count;
					result = (result << (count & PaneManagerContextEditor.SaveLine(1669385))) | (activeMessage >> (managerInitialized & PaneManagerContextEditor.SaveLine(1669389)));
				}
			}

			return result;
		}

		/// <summary>
		/// Reads the next byte from the underlying stream.
		/// </summary>
		public void DisposeMethod()
		{
			// The new unread-bit count is one of two fixed values, chosen by comparing the byte
			// just read, which ReadByte gives as -1 at stream end.
			activeMessage = lastPropStore.ReadByte();
			this.managerInitialized = activeMessage < PaneManagerContextEditor.SaveLine(1669393) ? PaneManagerContextEditor.SaveLine(1669397) : PaneManagerContextEditor.SaveLine(1669401);
		}

		/// <summary>
		/// Resyncronizes this object.
		/// </summary>
		public void ExitAssistant()
		{
			// Empties the buffer, so the next AttachDrive call starts on a byte boundary of the
			// stream.
			this.managerInitialized = PaneManagerContextEditor.SaveLine(1669405);
			activeMessage = PaneManagerContextEditor.SaveLine(1669409);
		}

		#endregion Methods

		#region Fields

		protected System.IO.Stream lastPropStore;
		private int managerInitialized;
		private int activeMessage;

		#endregion Fields
	}
}

#pragma warning restore 1591
