/*
 * Parses a byte stream that arrives in arbitrary chunks into segments. CreateContext builds the
 * context with its starting state and empty segment and page lists. DataIn appends each chunk to a
 * growable buffer and runs a state machine over the file header, segment headers and segment
 * bodies, handing them to Jbig2Segment. When a step lacks bytes, DataIn returns 0, and the saved
 * State and ReadIndex resume it on the next call.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.NetCore
{
	internal class Jbig2Parser
	{
		public Jbig2Parser()
		{
		}

		internal static Jbig2Context CreateContext(Jbig2Options options, Jbig2Context globalContext)
		{
			Jbig2Context context = new Jbig2Context();
			context.Options = options;
			context.GlobalContext = globalContext;
			// Embedded data has no file header, so parsing starts at a segment header.
			context.State = (((options & Jbig2Options.Embedded) != Jbig2Options.Embedded) ? Jbig2FileState.FileHeader : Jbig2FileState.SequentialHeader);
			context.Buffer = null;
			context.SegmentCount = 0;
			context.MaxSegmentCount = 16;
			context.Segments = new List<Jbig2Segment>(context.MaxSegmentCount);
			context.SegmentIndex = 0;
			context.CurrentPage = 0;
			context.MaxPageIndex = 4;
			context.Pages = new List<Jbig2Page>(context.MaxPageIndex);
			// Four page slots are created up front, each Free with no number and no image.
			for (int i = 0; i < context.MaxPageIndex; i++)
			{
				context.Pages.Add(new Jbig2Page());
				context.Pages[i].State = Jbig2PageState.Free;
				context.Pages[i].Number = 0;
				context.Pages[i].Image = null;
			}
			return context;
		}

		internal static int GetInt32(byte[] data)
		{
			return Jbig2Parser.GetInt32(data, 0);
		}

		internal static int GetInt32(byte[] data, int offset)
		{
			// The comparison is strict, so a value that ends exactly at the array end goes through
			// the loop, which gives the same result.
			if (offset + 4 < data.Length)
			{
				return ((int)data[offset] << 24 | (int)data[offset + 1] << 16 | (int)data[offset + 2] << 8 | (int)data[offset + 3]);
			}
			if (offset >= data.Length)
			{
				return 0;
			}
			int result = 0;
			// For a short tail the missing low bytes read as zero; for example, final bytes 0xAA
			// 0xBB give 0xAABB0000.
			for (int l = 0; l < data.Length - offset; l++)
			{
				result |= (int)data[offset + l] << (3 - l << 3);
			}
			return result;
		}

		internal static int GetUInt16(byte[] data)
		{
			return Jbig2Parser.GetUInt16(data, 0);
		}

		internal static int GetUInt16(byte[] data, int offset)
		{
			return (int)data[offset] << 8 | (int)data[offset + 1];
		}

		internal static int DataIn(Jbig2Context context, byte[] data)
		{
			int length = data.Length;
			int blockSize = 1024;
			// Sizes start at 2048 because the loop doubles at least once; a first chunk of 3000
			// bytes gets 4096.
			if (context.Buffer == null)
			{
				int size = blockSize;
				do
				{
					size <<= 1;
				}
				while (size < length);
				context.Buffer = new byte[size];
				context.BufferSize = size;
				context.ReadIndex = 0u;
				context.WriteIndex = 0u;
			}
			else
			{
				if (context.WriteIndex + (long)length > (long)((ulong)context.BufferSize))
				{
					// Compacts in place when at most half the buffer has been consumed and the
					// unread plus new bytes fit; otherwise it allocates the next doubled size and
					// copies only the unread bytes.
					if (context.ReadIndex <= context.BufferSize >> 1 && context.WriteIndex - context.ReadIndex + (long)length <= (long)((ulong)context.BufferSize))
					{
						Buffer.BlockCopy(context.Buffer, (int)context.ReadIndex, context.Buffer, 0, (int)(context.WriteIndex - context.ReadIndex));
					}
					else
					{
						byte[] buffer = null;
						int size = blockSize;
						do
						{
							size <<= 1;
						}
						while (size < context.WriteIndex - context.ReadIndex + (long)length);
						buffer = new byte[size];
						Buffer.BlockCopy(context.Buffer, (int)context.ReadIndex, buffer, 0, (int)(context.WriteIndex - context.ReadIndex));
						context.Buffer = buffer;
						context.BufferSize = size;
					}
					// Both branches moved the unread data to index 0, so both indexes are rebased.
					context.WriteIndex -= context.ReadIndex;
					context.ReadIndex = 0u;
				}
			}
			Buffer.BlockCopy(data, 0, context.Buffer, (int)context.WriteIndex, length);
			context.WriteIndex += (uint)length;
			while (true)
			{
				int consumed = 0;
				switch (context.State)
				{
				case Jbig2FileState.FileHeader:
				{
					if (context.WriteIndex - context.ReadIndex < 9u)
					{
						return 0;
					}
					// The first eight bytes are skipped unread. When flag value 2 is clear, a
					// four-byte page count follows, which makes the header 13 bytes.
					context.FileHeaderFlags = context.Buffer[(int)context.ReadIndex + 8];
					if ((context.FileHeaderFlags & 2) == 0)
					{
						if (context.WriteIndex - context.ReadIndex < 13u)
						{
							return 0;
						}
						context.PageCount = Jbig2Parser.GetInt32(context.Buffer, (int)context.ReadIndex + 9);
						context.ReadIndex += 13u;
					}
					else
					{
						context.PageCount = 0;
						context.ReadIndex += 9u;
					}
					// With flag value 1 set, headers and bodies alternate one by one; otherwise
					// all headers are read before any body.
					if ((context.FileHeaderFlags & 1) != 0)
					{
						context.State = Jbig2FileState.SequentialHeader;
						break;
					}
					context.State = Jbig2FileState.RandomHeaders;
					break;
				}
				case Jbig2FileState.SequentialHeader:
				case Jbig2FileState.RandomHeaders:
				{
					Jbig2Segment segment = Jbig2Segment.ParseSegmentHeader(context, context.Buffer, (int)context.ReadIndex, (int)(context.WriteIndex - context.ReadIndex), ref consumed);
					if (segment == null)
					{
						return 0;
					}
					context.ReadIndex += (uint)consumed;
					context.Segments.Add(segment);
					context.SegmentCount++;
					if (context.State == Jbig2FileState.RandomHeaders)
					{
						// In random mode, header reading ends at a segment whose low six flag bits
						// equal 51; bodies are then taken in header order through SegmentIndex.
						if ((segment.Flags & 63) == 51)
						{
							context.State = Jbig2FileState.RandomBodies;
						}
						break;
					}
					context.State = Jbig2FileState.SequentialBody;
					break;
				}
				case Jbig2FileState.SequentialBody:
				case Jbig2FileState.RandomBodies:
				{
					Jbig2Segment segment = context.Segments[context.SegmentIndex];
					// A body is parsed only after all DataLength bytes of it are buffered.
					if (segment.DataLength > context.WriteIndex - context.ReadIndex)
					{
						return 0;
					}
					int code = Jbig2Segment.ParseSegment(context, segment, context.Buffer, (int)context.ReadIndex);
					// ReadIndex moves past the body even when parsing failed; a negative code
					// stops any further parsing and is returned to the caller.
					context.ReadIndex += segment.DataLength;
					context.SegmentIndex++;
					if (context.State == Jbig2FileState.RandomBodies)
					{
						if (context.SegmentIndex == context.SegmentCount)
						{
							context.State = Jbig2FileState.EndOfFile;
						}
					}
					else
					{
						context.State = Jbig2FileState.SequentialHeader;
					}
					if (code < 0)
					{
						context.State = Jbig2FileState.EndOfFile;
						return code;
					}
					break;
				}
				case Jbig2FileState.EndOfFile:
					// Any bytes after the end are discarded.
					if (context.ReadIndex == context.WriteIndex)
					{
						return 0;
					}
					context.ReadIndex = context.WriteIndex;
					return 0;
				}
			}
		}
	}
}
