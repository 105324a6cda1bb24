/*
 * Decodes input supplied in chunks of any size into blocks. ReduceResource builds the
 * OptionsSerializer state, including the block list that PublishStub appends to. Each PublishStub
 * call adds a chunk to the state's growable buffer, then drives a state machine held in
 * namesDisposed through a stream header, block headers read by OutlineList.ChangeDialog and
 * payloads passed to OutlineList.GenerateRegistry. Unread bytes lie between rootFilter and
 * activeFont and carry over to the next call.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Wpf
{
	internal class OutlineResolver
	{
		public OutlineResolver()
		{
		}

		internal static OptionsSerializer ReduceResource(ActivityLayout options, OptionsSerializer owner)
		{
			OptionsSerializer state = new OptionsSerializer();
			state.firstFont = options;
			state.categoryMap = owner;
			// Starts at ConditionScope value 1 when options has every bit of
			// ActivityLayout.firstFont set, else at value 0.
			state.namesDisposed = (ConditionScope) (((uint)options & (uint)  ActivityLayout.firstFont) == (uint)  ActivityLayout.firstFont ? 1 : 0);
			state.fontInstance = null;
			state.childValues = 0;
			state.pathInstance = 16;
			state.nextId = new System.Collections.Generic.List<OutlineList>(state.pathInstance);
			state.variableID = 0;
			state.fontCount = 0;
			state.activeSyncObject = 4;
			state.propStore = new System.Collections.Generic.List<TextFileSite>(state.activeSyncObject);
			for (int i = 0; i < state.activeSyncObject; i++)
			{
				state.propStore.Add(new TextFileSite());
				state.propStore[i].firstFont = StubLayout.firstFont;
				state.propStore[i].categoryMap = 0;
				state.propStore[i].nextId = null;
			}

			return state;
		}

		internal static int DisconnectOutline(byte[] buffer)
		{
			return DisconnectOutline (buffer, 0);
	    }

		internal static int DisconnectOutline(byte[] buffer, int offset)
	    {
			// With four or more bytes left this is a big-endian read, so 01 02 03 04 gives
			// 0x01020304; a shorter tail fills the high bytes and zeroes the rest, so a final AB
			// CD gives 0xABCD0000.
			if (offset + 4 < buffer.Length)
			{
				return (((int) buffer[offset]) << 24 | (int) buffer[offset + 1] << 16 | (int) buffer[offset + 2] << 8 |
						(int) buffer[offset + 3]);
		    }
		    else if (offset >= buffer.Length)
				return (0);
		    else
		    {
				int result = 0;
				for (int index = 0; index < buffer.Length - offset; index++)
					result |= ((int) buffer[offset + index] << ((3 - index) << 3));
				return result;
		    }
		}

		internal static int HideAddin(byte[] buffer)
		{
			return OutlineResolver.HideAddin (buffer, 0);
		}

		internal static int HideAddin(byte[] buffer, int offset)
		{
			// No bounds check: offset + 1 must be inside buffer; 12 34 gives 0x1234.
			return ((int) buffer[offset]) << 8 | (int) buffer[offset + 1];
		}

		internal static int PublishStub(OptionsSerializer state, byte[] data)
		{
			int length = data.Length;
			int minSize = 1024;

			if (state.fontInstance == null)
			{
				// Doubles at least once, so a first 5000-byte chunk gets 8192 and the smallest
				// buffer is 2048.
				int size = minSize;

				do
					size = size << 1;
				while (size < length);

				state.fontInstance = new byte[size];
				state.childNode = size;
				state.rootFilter = 0;
				state.activeFont = 0;
			}
			else if (((state.activeFont) + length) > state.childNode)
			{
				// Slide unread bytes to the front when the read position is in the first half and
				// the chunk then fits; otherwise copy them into a larger power-of-two buffer.
				if (state.rootFilter <= state.childNode >> 1 && ((state.activeFont - state.rootFilter) + length) <= state.childNode)
					Buffer.BlockCopy(state.fontInstance, (int) state.rootFilter, state.fontInstance, 0, ((int) (state.activeFont - state.rootFilter)));
				else
				{
					byte[] newBuffer = null;
					int newSize = minSize;

					do
						newSize = (int) newSize << 1;
					while (newSize < ((state.activeFont - state.rootFilter) + length));
					newBuffer = new byte[newSize];
					Buffer.BlockCopy(state.fontInstance, (int) state.rootFilter, newBuffer, 0, ((int) (state.activeFont - state.rootFilter)));
					state.fontInstance = newBuffer;
					state.childNode = newSize;
				}
				state.activeFont = state.activeFont - state.rootFilter;
				state.rootFilter = 0;
			}

			Buffer.BlockCopy(data, 0, state.fontInstance, (int) (state.activeFont), length);
			(state.activeFont) += (uint) length;

			int consumed;

			// A break leaves only the switch, so the next state runs at once; the call ends only
			// on a return.
			while (true)
			{
				consumed = 0;
				switch (state.namesDisposed)
				{
					case ConditionScope.firstFont:
						// Header: byte 8 holds flags; bit 2 clear means four more big-endian bytes
						// follow, read into cancelToken.
						if (((state.activeFont) - state.rootFilter) < 9)
							return (0);

						state.outputDisposed = (byte) state.fontInstance[((int) state.rootFilter) + 8];
						if ((state.outputDisposed & 2) == 0)
						{
							if (((state.activeFont) - state.rootFilter) < 13)
								return (0);

							state.cancelToken = ((int) (OutlineResolver.DisconnectOutline(state.fontInstance, ((int) state.rootFilter) + 9)));

							state.rootFilter = state.rootFilter + 13;
						}
						else
						{
							state.cancelToken = 0;
							state.rootFilter = state.rootFilter + 9;
						}

						// Flag bit 1 interleaves each block header with its payload; otherwise all
						// headers come before any payload.
						if ((state.outputDisposed & 1) != 0)
							state.namesDisposed = ConditionScope.categoryMap;
						else
						{
							state.namesDisposed = ConditionScope.childNode;
							continue;
						}

						break;

					case ConditionScope.categoryMap:
					case ConditionScope.childNode:
						// Null means an incomplete header: nothing is consumed until more data
						// arrives.
						OutlineList block = OutlineList.ChangeDialog(state, state.fontInstance, ((int) state.rootFilter), (int) ((state.activeFont) - state.rootFilter), ref consumed);
						if (block == null)
							return (0);

						state.rootFilter = state.rootFilter + (uint) consumed;
						state.nextId.Add(block);
						(state.childValues)++;

						if (state.namesDisposed == ConditionScope.childNode)
						{
							// Headers-first mode ends at the block whose low six bits of
							// categoryMap equal 51.
							if ((block.categoryMap & 63) == 51)
								state.namesDisposed = ConditionScope.rootFilter;
						}
						else
						{
							state.namesDisposed = ConditionScope.fontInstance;
							continue;
						}

						break;

					case ConditionScope.fontInstance:
					case ConditionScope.rootFilter:
						block = state.nextId[state.variableID];
						// Payloads follow header order and wait until all block.childNode bytes
						// are buffered.
						if ((ulong) block.childNode > (state.activeFont) - state.rootFilter)
							return (0);

						int result = OutlineList.GenerateRegistry(state, block, state.fontInstance, ((int) state.rootFilter));
						(state.rootFilter) += (uint) block.childNode;
						++(state.variableID);

						if (state.namesDisposed == ConditionScope.rootFilter)
						{
							if (state.variableID == state.childValues)
								state.namesDisposed = ConditionScope.activeFont;
						}
						else
							state.namesDisposed = ConditionScope.categoryMap;

						// A negative result parks the machine in the final state and is returned.
						if (result < 0)
						{
							state.namesDisposed = ConditionScope.activeFont;
							return (result);
						}

						break;

					case ConditionScope.activeFont:
						// The final state drops any unread bytes; it always returns 0.
						if ((state.rootFilter) == (state.activeFont))
							return (0);
						state.rootFilter = state.activeFont;
						return (0);
				}
			}
		}
	}
}
