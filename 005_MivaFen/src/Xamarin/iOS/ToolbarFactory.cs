/*
 * Static helpers for an incremental segment parser. BatchBuildLine creates the parse context,
 * NavigateProcess and DisconnectForm read big-endian integers, and ResolveServer appends incoming
 * bytes and then runs a state machine as far as the buffered data allows. The context carries
 * everything between calls: the buffer (childId), its capacity (sessionLength), the read position
 * (containerSet), the filled end (syncObjectSet) and the current state (userDataHeader). Chunks
 * must therefore be fed in arrival order to the same context.
 */
namespace MivaFen.Xamarin.iOS
{
	using System;
	using System.Collections.Generic;

	internal class ToolbarFactory
	{
		internal static ImageEventArgs BatchBuildLine(BookmarkToken options, ImageEventArgs globalContext)
		{
			ImageEventArgs result = new ImageEventArgs();
			result.nodeInitialized = options;
			result.nextData = globalContext;
			// When the BookmarkToken nodeInitialized flag is absent, parsing starts at the header
			// state. When the flag is present it starts at nextData and skips the header.
			result.userDataHeader = (((options & BookmarkToken.nodeInitialized) != BookmarkToken.nodeInitialized) == true ? EditorFactory.nodeInitialized : EditorFactory.nextData);
			result.childId = null;
			result.parentSession = 0;
			result.parentAddress = 16;
			// Room is reserved for 16 segments and 4 PackageScope entries; the segment list grows
			// as needed.
			result.filterAvailable = new System.Collections.Generic.List<ProjectManager>(result.parentAddress);
			result.valuesList = 0;
			result.childNames = 0;
			result.logID = 4;
			result.rootNames = new System.Collections.Generic.List<PackageScope>(result.logID);
			for (int i = 0; (i < result.logID); i++)
			{
				result.rootNames.Add(new PackageScope());
				result.rootNames[i].nodeInitialized = StubProvider.nodeInitialized;
				result.rootNames[i].nextData = 0;
				result.rootNames[i].filterAvailable = null;
			}
			return result;
		}
		
		internal static int NavigateProcess(byte[] data)
		{
			return ToolbarFactory.NavigateProcess(data, 0);
		}
		
		internal static int NavigateProcess(byte[] data, int offset)
		{
			// The fast path needs offset + 4 < Length, so a value ending exactly on the last byte
			// goes through the loop instead, which gives the same result.
			if ((offset + 4) < data.Length)
			{
				return ((((int)(data[offset])) << 24) | (((int)(data[(offset + 1)])) << 16) | (((int)(data[(offset + 2)])) << 8) | ((int)(data[(offset + 3)])));
			}
			if ((offset >= data.Length))
			{
				return 0;
			}
			int result = 0;
			// A short tail is padded with zero low bytes. The final bytes 0xAA and 0xBB give
			// 0xAABB0000.
			for (int i = 0; (i < (data.Length - offset)); i++)
			{
				result |= (((int)(data[(offset + i)])) << (((3 - i) << 3)));
			}
			return result;
		}
		
		internal static int DisconnectForm(byte[] data)
		{
			return ToolbarFactory.DisconnectForm(data, 0);
		}
		
		internal static int DisconnectForm(byte[] data, int offset)
		{
			// There is no bounds check, so offset + 1 must lie inside data.
			return (((int)(data[offset])) << 8) | ((int)(data[(offset + 1)]));
		}
		
		internal static int ResolveServer(ImageEventArgs context, byte[] data)
		{
			int num = data.Length;
			const int num2 = 1024;
			if (context.childId == null)
			{
				// The first allocation doubles from 1024 until it covers the input. Even a tiny
				// chunk gets 2048 bytes, and 3000 bytes gets 4096.
				int num3 = num2;
				do
				{
					num3 = (num3 << 1);
				}
				while ((num3 < num));
				context.childId = new byte[num3];
				context.sessionLength = num3;
				context.containerSet = 0;
				context.syncObjectSet = 0;
			}
			else
			{
				if ((context.syncObjectSet + num) > context.sessionLength)
				{
					// If the unread bytes plus the new chunk fit and no more than half the buffer
					// has been consumed, the unread bytes are shifted to the front in place.
					// Otherwise a larger power-of-two buffer is allocated. Both paths rebase
					// containerSet to 0.
					if ((context.containerSet <= (context.sessionLength >> 1)) && ((context.syncObjectSet - context.containerSet) + num) <= context.sessionLength)
					{
						System.Buffer.BlockCopy(context.childId, (int)context.containerSet, context.childId, 0, (int)(context.syncObjectSet - context.containerSet));
					}
					else
					{
						byte[] array = null;
						int num4 = num2;

						do
						{
							num4 <<= 1;
						}
						while (num4 < (context.syncObjectSet - context.containerSet) + num);

						array = new byte[num4];
						System.Buffer.BlockCopy(context.childId, (int)context.containerSet, array, 0, (int)(context.syncObjectSet - context.containerSet));
						context.childId = array;
						context.sessionLength = num4;
					}
					context.syncObjectSet -= context.containerSet;
					context.containerSet = 0;
				}
			}
			System.Buffer.BlockCopy(data, 0, context.childId, (int)context.syncObjectSet, num);
			context.syncObjectSet += (uint)(num);
			while (true)
			{
				int consumed = 0;
				switch (context.userDataHeader)
				{
				case EditorFactory.nodeInitialized:
					// The header needs 9 bytes to reach the flag at offset 8. Returning 0 keeps
					// the state, so the next call retries with more data.
					if ((context.syncObjectSet - context.containerSet) < 9)
					{
						return 0;
					}
					context.valuesEnabled = context.childId[(int)context.containerSet + 8];
					// Flag bit 1 clear means a big-endian value follows at offset 9, for a 13-byte
					// header. Flag bit 1 set means a 9-byte header with parentCancel 0.
					if ((context.valuesEnabled & 2) == 0)
					{
						if ((context.syncObjectSet - context.containerSet) < 13)
						{
							return 0;
						}
						context.parentCancel = ToolbarFactory.NavigateProcess(context.childId, (int)context.containerSet + 9);
						context.containerSet += 13;
					}
					else
					{
						context.parentCancel = 0;
						context.containerSet += 9;
					}
					// Bit 0 selects the mode. In the first mode headers and bodies alternate
					// (nextData, then childId). In the second mode all headers are read first
					// (sessionLength) and then all bodies (containerSet).
					if ((context.valuesEnabled & 1) != 0)
					{
						context.userDataHeader = EditorFactory.nextData;
						// A break leaves only the switch, so the loop runs the new state
						// immediately.
						break;
					}
					context.userDataHeader = EditorFactory.sessionLength;
					continue;
				case EditorFactory.nextData:
				case EditorFactory.sessionLength:
					{
						ProjectManager segment = ProjectManager.SplitBookmark(context, context.childId, (int)context.containerSet, (int)(context.syncObjectSet - context.containerSet), ref consumed);
						// A null result means the header is still incomplete. Nothing is consumed,
						// so it is parsed again on the next call.
						if (segment == null)
						{
							return 0;
						}
						context.containerSet += (uint)(consumed);
						context.filterAvailable.Add(segment);
						context.parentSession++;
						if (context.userDataHeader == EditorFactory.sessionLength)
						{
							// A header whose low six bits of nextData equal 51 ends the run of
							// headers.
							if ((segment.nextData & 63) == 51)
							{
								context.userDataHeader = EditorFactory.containerSet;
							}
						}
						else
						{
							context.userDataHeader = EditorFactory.childId;
							continue;
						}
						break;
					}
				case EditorFactory.childId:
				case EditorFactory.containerSet:
					{
						// Bodies are paired with headers in order through valuesList, and each
						// body waits until all of its sessionLength bytes are buffered.
						ProjectManager segment = context.filterAvailable[context.valuesList];
						if ((segment.sessionLength > (context.syncObjectSet - context.containerSet)))
						{
							return 0;
						}
						int code = ProjectManager.DisableDrive(context, segment, context.childId, (int)context.containerSet);
						context.containerSet += segment.sessionLength;
						context.valuesList++;
						if ((context.userDataHeader == EditorFactory.containerSet))
						{
							if (context.valuesList == context.parentSession)
							{
								context.userDataHeader = EditorFactory.syncObjectSet;
							}
						}
						else
						{
							context.userDataHeader = EditorFactory.nextData;
						}
						// A negative code from DisableDrive sends the parser to the final state
						// and is returned. The body's bytes have already been consumed.
						if (code < 0)
						{
							context.userDataHeader = EditorFactory.syncObjectSet;
							return code;
						}
						break;
					}
				case EditorFactory.syncObjectSet:
					// The final state discards any remaining buffered bytes and returns 0 on every
					// later call.
					if (context.containerSet != context.syncObjectSet)
					{
						context.containerSet = context.syncObjectSet;
					}
					return 0;
				default:
					continue;
				}
			}
		}
	}
}
