/*
 * Reads bit fields from a current stream and, once that stream is exhausted, carries on from a
 * second follow-up stream. ReplaceComponent must be called in order: the first call sets the
 * current stream and later calls set the follow-up. AttachDrive keeps its own buffered byte and
 * unread-bit count in this class's private fields. Members inherited from the base, such as
 * ExitAssistant, DisposeMethod and ToggleDatabase, work on the base's separate fields of the same
 * names, not on these.
 */
#pragma warning disable 1591

namespace MivaFen.Inspector
{
	using System;
	using System.IO;

	internal class AddinEditor : ContextStack
	{
		internal AddinEditor()
		{
		}

		public AddinEditor(Stream lineAvailable)
			: base(lineAvailable)
		{
		}

		/// <summary>
		/// While no current stream is set, the argument becomes the current one and any follow-up
		/// is cleared; after that, each call only replaces the follow-up stream.
		/// </summary>
		internal override void ReplaceComponent(System.IO.Stream lineAvailable)
		{
			if (lastPropStore == null)
			{
				lastPropStore = lineAvailable;
				this.lineAvailable = null;
			}
			else
			{
				this.lineAvailable = lineAvailable;
			}
		}

		/// <summary>
		/// Reads a bit sequence as an integer and advances the current position within this stream by the number of bits read.
		/// </summary>
		/// <param name="count">The number of bits to read.</param>
		/// <returns>The value read from this stream.</returns>
		public override int AttachDrive(int count)
		{
			Int32 _result;

			// Fast path: the request is served from the buffered value alone, shifting away the
			// bits that stay unread and masking the result to count bits.
			if ((count > managerInitialized ? 1 : 0) == PaneManagerContextEditor.SaveLine(1669221))
			{
				managerInitialized -= count;
				_result = (activeMessage >> (managerInitialized & PaneManagerContextEditor.SaveLine(1669225))) & ((PaneManagerContextEditor.SaveLine(1669229) << (count & PaneManagerContextEditor.SaveLine(1669233))) - PaneManagerContextEditor.SaveLine(1669237));
			}
			else
			{
				// Bits still reachable from the current stream: its unread bytes scaled per byte,
				// plus the bits left in the buffer.
				Int64 length = (lastPropStore.Length - lastPropStore.Position) * PaneManagerContextEditor.SaveLine(1669241) + managerInitialized;
				// Depending on whether the request fits in the current stream and whether a
				// follow-up stream exists, the read can return a fixed value without consuming
				// anything.
				if ((count <= length ? PaneManagerContextEditor.SaveLine(1669245) : (this.lineAvailable == null ? 1 : 0)) != 0)
				{
					_result = PaneManagerContextEditor.SaveLine(1669249);
				}
				else
				{
					// The leftover buffered bits become the high part of the result, and the
					// buffer is emptied before whole bytes are read.
					_result = activeMessage & ((PaneManagerContextEditor.SaveLine(1669253) << (managerInitialized & PaneManagerContextEditor.SaveLine(1669257))) - PaneManagerContextEditor.SaveLine(1669261));
					count -= managerInitialized;
					managerInitialized = PaneManagerContextEditor.SaveLine(1669265);

					while (count > PaneManagerContextEditor.SaveLine(1669281))
					{
						Int32 nextByte = lastPropStore.ReadByte();
						// When ReadByte yields the value checked here, reading moves to the
						// follow-up stream, which is consumed once and then cleared.
						if (nextByte == PaneManagerContextEditor.SaveLine(1669269))
						{
							lastPropStore = this.lineAvailable;
							this.lineAvailable = null;
							nextByte = lastPropStore.ReadByte();
						}
						_result = (_result << PaneManagerContextEditor.SaveLine(1669273)) | (Byte)nextByte;
						count -= PaneManagerContextEditor.SaveLine(1669277);
					}

					// A final partial byte is loaded into the buffer; only its top bits are
					// appended, and the rest stay there for the next call.
					if (count > PaneManagerContextEditor.SaveLine(1669285))
					{
						activeMessage = lastPropStore.ReadByte();
						if (activeMessage == PaneManagerContextEditor.SaveLine(1669289))
						{
							lastPropStore = this.lineAvailable;
							this.lineAvailable = null;
							activeMessage = lastPropStore.ReadByte();
						}
						managerInitialized = (PaneManagerContextEditor.SaveLine(1669293) - count);
						_result = (_result << (count & PaneManagerContextEditor.SaveLine(1669297))) | (activeMessage >> (managerInitialized & PaneManagerContextEditor.SaveLine(1669301)));
					}
				}
			}

			return _result;
		}

		#region Fields

		/// <summary>
		/// Follow-up stream that reading moves to when the current stream runs out.
		/// </summary>
		private System.IO.Stream lineAvailable;
		/// <summary>
		/// Number of unread bits left in activeMessage.
		/// </summary>
		private int managerInitialized;
		private int activeMessage;

		#endregion Fields
	}
}

#pragma warning restore 1591
