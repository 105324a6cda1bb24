/*
 * Decodes a stream that arrives in chunks. RemoveDevice builds a ConnectionEditor with its start
 * state and four EmulatorManager slots. ViewConnection appends each chunk to that editor's buffer
 * and runs a state machine over the unread bytes: a header, then items read by
 * MemorySerializer.ToggleView and payloads handled by MemorySerializer.SplitDomain. Items and
 * payloads alternate one by one, or all items come first and then all payloads. All parsing state
 * stays in the editor between calls.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Xamarin.Android
{
#pragma warning disable
	using System;
	using System.Collections.Generic;
	internal class QueueCollection
	{


		internal static ConnectionEditor RemoveDevice(
			AspectHelper matrix,
			ConnectionEditor address)
		{
			ConnectionEditor decoder = new ConnectionEditor();
			decoder.currentWindow = matrix;
			decoder.managerLength = address;

			// Parsing starts at the header unless every bit of AspectHelper.currentWindow is set
			// in matrix; in that case it starts directly with items.
			decoder.keywords = ((matrix & AspectHelper.currentWindow) != AspectHelper.currentWindow)
			? DirectoryManager.currentWindow
			: DirectoryManager.managerLength;

			decoder.currentMessage = null;

			decoder.categoryCollection = 0;
			decoder.rootSyncObject = 16;
			// Holds each parsed item: urlInstance indexes the next item whose payload is due, and
			// categoryCollection counts the items.
			decoder.activeValues = new List<MemorySerializer>(
			decoder.rootSyncObject);

			decoder.urlInstance = 0;
			decoder.generatorMap = 0;

			decoder.lastSyncObject = 4;
			decoder.valuesCollection = new List<EmulatorManager>(
			decoder.lastSyncObject);

			for (int i = 0; i < decoder.lastSyncObject; ++i)
			{
				decoder.valuesCollection.Add(new EmulatorManager());
				decoder.valuesCollection[i].currentWindow =
				NetworkEditor.currentWindow;
				decoder.valuesCollection[i].managerLength = 0;
				decoder.valuesCollection[i].activeValues = null;
			}

			return decoder;
		}

		internal static int SelectSymbol(byte[] offset)
		{
			return SelectSymbol(offset, 0);
		}
		internal static int SelectSymbol(
		byte[] offset,
		int index)
		{
			// Reads four bytes big-endian. At or past the end it returns 0; with one to three
			// bytes left, the missing low bytes count as zero, so {0x12, 0x34} gives 0x12340000.
			if (index + 3 < offset.Length)
			{
				return (offset[index] << 24) |
				(offset[index + 1] << 16) |
				(offset[index + 2] << 8) |
				(offset[index + 3]);
			}
			else if (index >= offset.Length)
			{
				return 0;
			}

			int buf = 0;

			for (int i = 0; i < offset.Length - index; ++i)
			{
				buf |= offset[index + i] << ((3 - i) << 3);
			}

			return buf;
		}

		internal static int ResolvePage(byte[] offset)
		{
			return ResolvePage(offset, 0);
		}
		internal static int ResolvePage(
		byte[] offset,
		int index)
		{
			return (offset[index] << 8) | (offset[index + 1]);
		}

		internal static int ViewConnection(
			ConnectionEditor matrix,
			byte[] address)
		{
			// Local variables.
			int length = address.Length;
			// currentMessage is the buffer, caption its size, colorSet the read position and
			// generatorCount the write end.
			int minNewArraySize = 1024;

			// Initialize and resize the buffer if necessary.
			if (matrix.currentMessage == null)
			{
				int newArraySize = minNewArraySize;
				// The size doubles before the test, so the first buffer is at least 2048 bytes; a
				// 3000-byte chunk gives 4096.
				do
					newArraySize <<= 1;
				while (newArraySize < length);

				matrix.currentMessage = new byte[newArraySize];
				matrix.caption = newArraySize;

				matrix.colorSet = 0;
				matrix.generatorCount = 0;
			}
			// Resize the array.
			else if (matrix.generatorCount + length > matrix.caption)
			{
				// Unread bytes move to the front in place when the read position lies in the first
				// half and they fit with the chunk; otherwise they go into a larger power-of-two
				// buffer.
				if ((matrix.colorSet <= (matrix.caption >> 1)) &&
				((matrix.generatorCount - matrix.colorSet) + length <= matrix.caption))
				{
					Array.Copy(matrix.currentMessage, (int)matrix.colorSet,
					matrix.currentMessage, 0,
					(int)(matrix.generatorCount - matrix.colorSet));
				}
				else
				{
					byte[] buffer = null;

					int newArraySize2 = minNewArraySize;
					do
					{
						newArraySize2 <<= 1;
					}
					while (newArraySize2 < ((matrix.generatorCount - matrix.colorSet) + length));

					buffer = new byte[newArraySize2];

					Array.Copy(matrix.currentMessage, (int)matrix.colorSet,
					buffer, 0,
					(int)(matrix.generatorCount - matrix.colorSet));

					matrix.currentMessage = buffer;
					matrix.caption = newArraySize2;
				}

				matrix.generatorCount -= matrix.colorSet;
				matrix.colorSet = 0;

			}

			Array.Copy(address, 0, matrix.currentMessage, (int)matrix.generatorCount, length);

			matrix.generatorCount += (uint)length;

			// The loop ends only on a return: 0 means more bytes are needed or parsing is over,
			// and a negative value is passed on from SplitDomain.
			while (true)
			{
				MemorySerializer memorySerializer;

				int consumed = 0;

				switch (matrix.keywords)
				{
					case DirectoryManager.currentWindow:
						if ((matrix.generatorCount - matrix.colorSet) < 8 + 1)
							return 0;

						// Byte 8 holds flags. If bit 0x02 is clear, a 32-bit value follows, making
						// the header 13 bytes instead of 9. Bit 0x01 selects alternating items and
						// payloads.
						matrix.idCollection = matrix.currentMessage[(int)matrix.colorSet + 8];

						if ((matrix.idCollection & 0x02) == 0)
						{
							if ((matrix.generatorCount - matrix.colorSet) < 13)
								return 0;

							matrix.versionCount = SelectSymbol(matrix.currentMessage, (int)matrix.colorSet + 9);
							matrix.colorSet += 13;
						}
						else
						{
							matrix.versionCount = 0;
							matrix.colorSet += 9;
						}

						if ((matrix.idCollection & 0x01) != 0)
							matrix.keywords = DirectoryManager.managerLength;
						else
							matrix.keywords = DirectoryManager.caption;
						break;
					case DirectoryManager.managerLength:
					case DirectoryManager.caption:
						memorySerializer = MemorySerializer.ToggleView(
						matrix,
						matrix.currentMessage,
						(int)matrix.colorSet,
						(int)(matrix.generatorCount - matrix.colorSet),
						ref consumed);

						// Null means too few bytes; the state and read position stay as they are,
						// so the item is read again after the next chunk.
						if (memorySerializer == null)
							return 0;

						matrix.colorSet += (uint)consumed;

						matrix.activeValues.Add(memorySerializer);

						++matrix.categoryCollection;

						if (matrix.keywords == DirectoryManager.caption)
						{
							// An item whose low six bits equal 0x33 ends the item list and starts
							// the payload phase.
							if ((memorySerializer.managerLength & 0x3f) == 0x33)
							{
								matrix.keywords = DirectoryManager.colorSet;
							}
						}
						else
						{
							matrix.keywords = DirectoryManager.currentMessage;
						}

						break;
					case DirectoryManager.currentMessage:
					case DirectoryManager.colorSet:
						memorySerializer = matrix.activeValues[matrix.urlInstance];

						if (memorySerializer.caption > (matrix.generatorCount - matrix.colorSet))
							return 0;

						int processed = MemorySerializer.SplitDomain(
						matrix,
						memorySerializer,
						matrix.currentMessage,
						(int)matrix.colorSet);

						matrix.colorSet += memorySerializer.caption;

						++matrix.urlInstance;

						if (matrix.keywords == DirectoryManager.colorSet)
						{
							// After the payload of the last item, the end state is reached and
							// later calls parse nothing.
							if (matrix.urlInstance == matrix.categoryCollection)
							{
								matrix.keywords = DirectoryManager.generatorCount;
							}
						}
						else
						{
							matrix.keywords = DirectoryManager.managerLength;
						}

						// A negative result ends parsing for good; by this point the read position
						// has already moved past the payload.
						if (processed < 0)
						{
							matrix.keywords = DirectoryManager.generatorCount;
							return processed;
						}

						break;
					case DirectoryManager.generatorCount:
						// Nothing more is parsed once the end has been reached.
						return 0;
				}
			}
		}
	}
}
