/*
 * Adapts a Stream to an ActivityTree codec, which is created lazily and set up for one of two
 * StubType modes. DisposeMenuItem is the read path: it refills a 16 KiB work buffer from the base
 * stream and lets the codec fill the caller's buffer. ProcessBookmark is the write path: the
 * caller's bytes are the codec input, and each round of output goes from the work buffer to the
 * base stream. PublishIcon drains the remaining output with ActionOptions.childManager, and
 * InsertResource ends the codec and drops it.
 */
using System;
using System.IO;

namespace MivaFen.Xamarin.Mac
{
	internal class AspectCollection
	{
		private ActivityTree codec;
		private bool endOfInput;
		private ActionOptions flushMode;
		private StubType mode;
		private AddinEditor level;
		private byte[] workBuffer;
		private Stream baseStream;
		private EmulatorInvoker strategy;
		private int bufferSize = 16384;

		internal AspectCollection(Stream stream, StubType mode, AddinEditor level)
		{
			// Ordinary read and write calls pass this mode. Only PublishIcon and the final
			// end-of-input step pass ActionOptions.childManager.
			this.flushMode = ActionOptions.previousFilter;
			this.baseStream = stream;
			this.mode = mode;
			this.level = level;
			// Reading the Codec property here creates the codec, and DisposeMenuItem later uses
			// the codec field directly.
			this.Codec.lockHandle = 0;
		}

		/// <summary>
		/// Built on first use. StubType.firstValues calls OrderBuilder, and any other mode hands
		/// strategy and level to ChangeDrive.
		/// </summary>
		private ActivityTree Codec
		{
			get
			{
				if (this.codec == null)
				{
					this.codec = new ActivityTree();
					if (this.mode == StubType.firstValues)
					{
						this.codec.OrderBuilder(true);
					}
					else
					{
						this.codec.previousNames = this.strategy;
						this.codec.ChangeDrive(this.level, true);
					}
				}

				return this.codec;
			}
		}

		private byte[] WorkBuffer
		{
			get
			{
				if (this.workBuffer == null)
				{
					this.workBuffer = new byte[this.bufferSize];
				}

				return this.workBuffer;
			}
		}

		internal int DisposeMenuItem(byte[] buffer, int offset, int count)
		{
			// A zero count returns before the argument checks, so a null buffer with count 0 still
			// yields 0.
			if (count == 0)
			{
				return 0;
			}

			if (this.endOfInput && this.mode == StubType.previousFilter)
			{
				return 0;
			}

			if (buffer == null)
			{
				throw new ArgumentNullException(MemoryContext.AttachToolbar(73528));
			}

			if (count < 0)
			{
				throw new ArgumentOutOfRangeException(MemoryContext.AttachToolbar(507064));
			}

			if (offset < buffer.GetLowerBound(0))
			{
				throw new ArgumentOutOfRangeException(MemoryContext.AttachToolbar(85565));
			}

			if (offset + count > buffer.GetLength(0))
			{
				throw new ArgumentOutOfRangeException(MemoryContext.AttachToolbar(507064));
			}

			int result = 0;
			// The caller's array becomes the codec's output window. urlPosition is read back as
			// the space left in it.
			this.codec.childManager = buffer;
			this.codec.variableDisposed = offset;
			this.codec.urlPosition = count;
			this.codec.previousFilter = this.WorkBuffer;

			do
			{
				// The work buffer is refilled only after the codec has used up its input. A
				// zero-byte read marks the end of input for good.
				if (this.codec.lockHandle == 0 && !this.endOfInput)
				{
					this.codec.firstValues = 0;
					this.codec.lockHandle = this.baseStream.Read(this.workBuffer, 0, this.workBuffer.Length);
					if (this.codec.lockHandle == 0)
					{
						this.endOfInput = true;
					}
				}

				result = (this.mode == StubType.previousFilter) ? this.codec.ChangeMenu(this.flushMode) : this.codec.OrderServer(this.flushMode);

				// Only results 0 and 1 let decoding go on. At end of input, -5 ends the call with
				// 0, and so does any other value.
				if (this.endOfInput && result == -5)
				{
					return 0;
				}

				if (result != 0 && result != 1)
				{
					return 0;
				}

				// Stops when nothing has been produced this call and either the input has ended or
				// the codec returned 1.
				if ((this.endOfInput || result == 1) && this.codec.urlPosition == count)
				{
					break;
				}
			}
			while (this.codec.urlPosition > 0 && !this.endOfInput && result == 0);

			if (this.codec.urlPosition > 0)
			{
				// At end of input in StubType.previousFilter mode, one more ChangeMenu call with
				// ActionOptions.childManager lets the codec emit what it still holds.
				if (this.endOfInput && this.mode == StubType.previousFilter)
				{
					result = this.codec.ChangeMenu(ActionOptions.childManager);
					if (result != 0 && result != 1)
					{
						return 0;
					}
				}
			}

			// Bytes produced. For example, count 100 with urlPosition 40 left gives 60.
			result = count - this.codec.urlPosition;
			return result;
		}

		internal int ProcessBookmark(byte[] buffer, int offset, int count)
		{
			if (count == 0)
			{
				return 0;
			}

			this.Codec.previousFilter = buffer;
			this.codec.firstValues = offset;
			this.codec.lockHandle = count;

			bool done = false;
			do
			{
				this.codec.childManager = this.WorkBuffer;
				this.codec.variableDisposed = 0;
				this.codec.urlPosition = this.workBuffer.Length;

				int result = (this.mode == StubType.previousFilter) ? this.codec.ChangeMenu(this.flushMode) : this.codec.OrderServer(this.flushMode);
				if (result != 0 && result != 1)
				{
					return 0;
				}

				// Writes only the part of the work buffer the codec filled.
				this.baseStream.Write(this.workBuffer, 0, this.workBuffer.Length - this.codec.urlPosition);

				// Done once all input is taken while output room remains, or once a round produced
				// nothing.
				done = (this.codec.lockHandle == 0 && this.codec.urlPosition != 0) || (this.workBuffer.Length - this.codec.urlPosition == 0);
			}
			while (!done);

			// Returns the codec's lockHandle as left after the loop.
			return this.codec.lockHandle;
		}

		internal void PublishIcon()
		{
			if (this.codec == null)
			{
				return;
			}

			bool done = false;
			do
			{
				this.codec.childManager = this.WorkBuffer;
				this.codec.variableDisposed = 0;
				this.codec.urlPosition = this.workBuffer.Length;

				// Repeats with ActionOptions.childManager until a round yields no output or the
				// codec keeps input with room to spare.
				int result = (this.mode == StubType.previousFilter) ? this.codec.ChangeMenu(ActionOptions.childManager) : this.codec.OrderServer(ActionOptions.childManager);
				if (result != 1 && result != 0)
				{
					return;
				}

				if (this.workBuffer.Length - this.codec.urlPosition > 0)
				{
					this.baseStream.Write(this.workBuffer, 0, this.workBuffer.Length - this.codec.urlPosition);
				}

				done = (this.codec.lockHandle == 0 && this.codec.urlPosition != 0) || (this.workBuffer.Length - this.codec.urlPosition == 0);
			}
			while (!done);
		}

		internal void InsertResource()
		{
			if (this.Codec == null)
			{
				return;
			}

			if (this.mode == StubType.previousFilter)
			{
				this.codec.GeneratePlugin();
			}
			else
			{
				this.codec.ResolveConnection();
			}

			// The next Codec access builds a fresh codec.
			this.codec = null;
		}
	}
}
