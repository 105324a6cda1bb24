/*
 * Builds and drives the incremental segment parser in AspectStack, and provides big-endian integer
 * readers. Each DisconnectProject call appends a chunk to the context buffer, then runs a state
 * machine over StreamScope values. It reads a 9- or 13-byte header, then segment headers through
 * StreamAttribute.FreeQueue and segment bodies through ExtractSelection, until the end state. When
 * bytes run short it returns 0 and keeps its position, so the next chunk resumes parsing there.
 */
using System;
using System.Collections.Generic;
namespace MivaFen.Uwp
{
  internal class ReferenceSettings
{
    public ReferenceSettings()
		{
		}
		internal static AspectStack JoinTemplate(SymbolEventArgs options, AspectStack globalContext)
		{
			AspectStack context = new AspectStack();
			context.activeCategory = options;
			context.nextLine = globalContext;
			// With the activeCategory flag set, parsing starts at the header-per-segment state and
			// skips the leading header; without it, parsing starts by reading the header.
			context.captionMap = ((options & SymbolEventArgs.activeCategory) == SymbolEventArgs.activeCategory ? StreamScope.nextLine : StreamScope.activeCategory);
			context.manager = null;
			context.userDataLength = 0;
			context.generatorHeader = 16;
			context.lockToken = new List<StreamAttribute>(context.generatorHeader);
			context.captionLength = 0;
			context.messageCount = 0;
			context.childOutput = 4;
			// Four PartitionDictionary entries are created up front, each reset to
			// PaneContext.activeCategory with a zero count and no list.
			context.pathID = new List<PartitionDictionary>(context.childOutput);

			for (int i = 0; i < context.childOutput; i++)
			{
				context.pathID.Add(new PartitionDictionary());
				context.pathID[i].activeCategory = PaneContext.activeCategory;
				context.pathID[i].nextLine = 0;
				context.pathID[i].lockToken = null;
			}
			return context;
		}
		internal static int LoadDrive(byte[] data)
		{
			return LoadDrive(data, 0);
		}
		internal static int LoadDrive(byte[] data, int offset)
		{
			// Reads four bytes big-endian. Near the end, missing low bytes are zero: {1,2,3} at
			// offset 1 gives 0x02030000, and an offset at or past the end gives 0.
			if ((offset + 4) < data.Length)
			{
				return (data[offset] << 24) | (data[offset + 1] << 16) | (data[offset + 2] << 8) | (data[offset + 3] << 0);
			}
			else if (offset >= data.Length)
			{
				return 0;
			}
			int result = 0;

			for (int i = 0; i < data.Length - offset; i++)
			{
				// The subtraction binds tighter than the shift, so byte i is shifted left by
				// (3-i)*8.
				result |= data[offset + i] << (3 - i << 3);
			}
			return result;
		}
		internal static int IncreaseFunction(byte[] data)
		{
			return IncreaseFunction(data, 0);
		}
		internal static int IncreaseFunction(byte[] data, int offset)
		{
			// Two bytes big-endian, so {0x12,0x34} gives 0x1234.
			return (data[offset] << 8) | data[offset + 1];
		}
		internal static int DisconnectProject(AspectStack context, byte[] data)
		{
			int length = data.Length;
			int initialSize = 1024;
			// On the first call the buffer is 1024 doubled until it holds the chunk, and always at
			// least 2048: 500 bytes gives 2048, 3000 gives 4096.
			if (context.manager == null)
			{
				int size = initialSize;

				do
				{
					size <<= 1;
				} while (size < length);
				context.manager = new byte[size];
				context.idToken = size;
				context.userDataToken = 0;
				context.lastReason = 0;
			}
			else if ((long)context.lastReason + length > context.idToken)
			{
				if ((long)context.userDataToken <= (context.idToken >> 1) && (long)context.lastReason - context.userDataToken + length <= context.idToken)
				{
					Buffer.BlockCopy(context.manager, (int)context.userDataToken, context.manager, 0, (int)(context.lastReason - context.userDataToken));
				}
				else
				{
					byte[] buffer = null;
					int newSize = initialSize;

					do
					{
						newSize <<= 1;
					} while (newSize < (long)context.lastReason - context.userDataToken + length);
					buffer = new byte[newSize];
					Buffer.BlockCopy(context.manager, (int)context.userDataToken, buffer, 0, (int)(context.lastReason - context.userDataToken));
					context.manager = buffer;
					context.idToken = newSize;
				}
				// Positions are rebased so that unread data now starts at index 0.
				context.lastReason -= context.userDataToken;
				context.userDataToken = 0;
			}
			Buffer.BlockCopy(data, 0, context.manager, (int)context.lastReason, length);
			context.lastReason += (uint)length;

			for (bool running = true; running;)
			{
				StreamAttribute segment;
				int headerLength = 0;

				switch (context.captionMap)
				{
					case StreamScope.activeCategory:
						// The header needs 9 bytes, with a flag byte at offset 8. When flag 0x02
						// is clear, a 4-byte value follows, making the header 13 bytes.
						if (context.lastReason - context.userDataToken < 9)
						{
							return 0;
						}
						context.idAvailable = context.manager[context.userDataToken + 8];
						if ((context.idAvailable & 0x02) == 0)
						{
							if (context.lastReason - context.userDataToken < 13)
							{
								return 0;
							}
							context.managerHandle = LoadDrive(context.manager, (int)context.userDataToken + 9);
							context.userDataToken += 13;
						}
						else
						{
							context.managerHandle = 0;
							context.userDataToken += 9;
						}
						// Flag 0x01 selects the nextLine state, where headers and bodies
						// alternate. Otherwise the idToken state reads every header first, until
						// one whose low 6 bits equal 51.
						if ((context.idAvailable & 0x01) != 0)
						{
							context.captionMap = StreamScope.nextLine;
						}
						else
						{
							context.captionMap = StreamScope.idToken;
							break;
						}
						continue;

					case StreamScope.nextLine:
					case StreamScope.idToken:
						segment = StreamAttribute.FreeQueue(context, context.manager, (int)context.userDataToken, (int)(context.lastReason - context.userDataToken), ref headerLength);
						// A null header ends the call with 0 and leaves the read position
						// unchanged, so the header is tried again with more data.
						if (segment == null)
						{
							return 0;
						}
						context.userDataToken += (uint)headerLength;
						context.lockToken.Add(segment);
						context.userDataLength++;
						if (context.captionMap == StreamScope.idToken)
						{
							if ((segment.nextLine & 0x3F) == 51)
							{
								context.captionMap = StreamScope.userDataToken;
							}
						}
						else
						{
							context.captionMap = StreamScope.manager;
							break;
						}
						continue;

					case StreamScope.manager:
					case StreamScope.userDataToken:
						// Bodies are handled in header order, and each waits until all
						// segment.idToken bytes are buffered.
						segment = context.lockToken[context.captionLength];
						if (segment.idToken > context.lastReason - context.userDataToken)
						{
							return 0;
						}
						int result = StreamAttribute.ExtractSelection(context, segment, context.manager, (int)context.userDataToken);
						context.userDataToken += segment.idToken;
						context.captionLength++;
						if (context.captionMap == StreamScope.userDataToken)
						{
							// In the all-headers-first mode, parsing ends once every parsed header
							// has a processed body.
							if (context.captionLength == context.userDataLength)
							{
								context.captionMap = StreamScope.lastReason;
							}
						}
						else
						{
							context.captionMap = StreamScope.nextLine;
						}
						// A negative result moves to the end state and is returned, after the
						// position and counters have already advanced.
						if (result < 0)
						{
							context.captionMap = StreamScope.lastReason;
							return result;
						}
						break;

					case StreamScope.lastReason:
						running = false;
						break;
				}
			}
			return 0;
		}
	}
}
