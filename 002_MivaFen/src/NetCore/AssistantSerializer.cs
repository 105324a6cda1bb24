using System;
using System.Collections.Generic;

namespace MivaFen.NetCore
{
	internal class AssistantSerializer
	{
		public AssistantSerializer()
		{
		}

		internal static GroupContext ReducePage(BitmapCollection options, GroupContext globalContext)
		{
			GroupContext context = new GroupContext();
			context.syncObjectToken = options;
			context.optionsList = globalContext;
			context.sessionCollection = (((options & BitmapCollection.syncObjectToken) != BitmapCollection.syncObjectToken) ? WindowStack.syncObjectToken : WindowStack.optionsList);
			context.lockToken = null;
			context.activeGenerator = 0;
			context.valuesInstance = 16;
			context.childMessage = new List<Jbig2Segment>(context.valuesInstance);
			context.filterCollection = 0;
			context.currentPath = 0;
			context.propStoreSet = 4;
			context.parentSyncObject = new List<QueueConverter>(context.propStoreSet);
			for (int i = 0; i < context.propStoreSet; i++)
			{
				context.parentSyncObject.Add(new QueueConverter());
				context.parentSyncObject[i].syncObjectToken = AspectDesigner.syncObjectToken;
				context.parentSyncObject[i].optionsList = 0;
				context.parentSyncObject[i].childMessage = null;
			}
			return context;
		}

		internal static int OpenDomain(byte[] data)
		{
			return AssistantSerializer.OpenDomain(data, 0);
		}

		internal static int OpenDomain(byte[] data, int offset)
		{
			if (offset + 4 < data.Length)
			{
				return ((int)data[offset] << 24 | (int)data[offset + 1] << 16 | (int)data[offset + 2] << 8 | (int)data[offset + 3]);
			}
			if (offset >= data.Length)
			{
				return 0;
			}
			int result = 0;
			for (int l = 0; l < data.Length - offset; l++)
			{
				result |= (int)data[offset + l] << (3 - l << 3);
			}
			return result;
		}

		internal static int ListSelection(byte[] data)
		{
			return AssistantSerializer.ListSelection(data, 0);
		}

		internal static int ListSelection(byte[] data, int offset)
		{
			return (int)data[offset] << 8 | (int)data[offset + 1];
		}

		internal static int SelectStore(GroupContext context, byte[] data)
		{
			int length = data.Length;
			int blockSize = 1024;
			if (context.lockToken == null)
			{
				int size = blockSize;
				do
				{
					size <<= 1;
				}
				while (size < length);
				context.lockToken = new byte[size];
				context.timerSet = size;
				context.wrapperToken = 0u;
				context.windowToken = 0u;
			}
			else
			{
				if (context.windowToken + (long)length > (long)((ulong)context.timerSet))
				{
					if (context.wrapperToken <= context.timerSet >> 1 && context.windowToken - context.wrapperToken + (long)length <= (long)((ulong)context.timerSet))
					{
						Buffer.BlockCopy(context.lockToken, (int)context.wrapperToken, context.lockToken, 0, (int)(context.windowToken - context.wrapperToken));
					}
					else
					{
						byte[] buffer = null;
						int size = blockSize;
						do
						{
							size <<= 1;
						}
						while (size < context.windowToken - context.wrapperToken + (long)length);
						buffer = new byte[size];
						Buffer.BlockCopy(context.lockToken, (int)context.wrapperToken, buffer, 0, (int)(context.windowToken - context.wrapperToken));
						context.lockToken = buffer;
						context.timerSet = size;
					}
					context.windowToken -= context.wrapperToken;
					context.wrapperToken = 0u;
				}
			}
			Buffer.BlockCopy(data, 0, context.lockToken, (int)context.windowToken, length);
			context.windowToken += (uint)length;
			while (true)
			{
				int consumed = 0;
				switch (context.sessionCollection)
				{
				case WindowStack.syncObjectToken:
				{
					if (context.windowToken - context.wrapperToken < 9u)
					{
						return 0;
					}
					context.nodeToken = context.lockToken[(int)context.wrapperToken + 8];
					if ((context.nodeToken & 2) == 0)
					{
						if (context.windowToken - context.wrapperToken < 13u)
						{
							return 0;
						}
						context.previousColor = AssistantSerializer.OpenDomain(context.lockToken, (int)context.wrapperToken + 9);
						context.wrapperToken += 13u;
					}
					else
					{
						context.previousColor = 0;
						context.wrapperToken += 9u;
					}
					if ((context.nodeToken & 1) != 0)
					{
						context.sessionCollection = WindowStack.optionsList;
						break;
					}
					context.sessionCollection = WindowStack.timerSet;
					break;
				}
				case WindowStack.optionsList:
				case WindowStack.timerSet:
				{
					Jbig2Segment segment = Jbig2Segment.ShowFile(context, context.lockToken, (int)context.wrapperToken, (int)(context.windowToken - context.wrapperToken), ref consumed);
					if (segment == null)
					{
						return 0;
					}
					context.wrapperToken += (uint)consumed;
					context.childMessage.Add(segment);
					context.activeGenerator++;
					if (context.sessionCollection == WindowStack.timerSet)
					{
						if ((segment.optionsList & 63) == 51)
						{
							context.sessionCollection = WindowStack.wrapperToken;
						}
						break;
					}
					context.sessionCollection = WindowStack.lockToken;
					break;
				}
				case WindowStack.lockToken:
				case WindowStack.wrapperToken:
				{
					Jbig2Segment segment = context.childMessage[context.filterCollection];
					if (segment.timerSet > context.windowToken - context.wrapperToken)
					{
						return 0;
					}
					int code = Jbig2Segment.UpdateFile(context, segment, context.lockToken, (int)context.wrapperToken);
					context.wrapperToken += segment.timerSet;
					context.filterCollection++;
					if (context.sessionCollection == WindowStack.wrapperToken)
					{
						if (context.filterCollection == context.activeGenerator)
						{
							context.sessionCollection = WindowStack.windowToken;
						}
					}
					else
					{
						context.sessionCollection = WindowStack.optionsList;
					}
					if (code < 0)
					{
						context.sessionCollection = WindowStack.windowToken;
						return code;
					}
					break;
				}
				case WindowStack.windowToken:
					if (context.wrapperToken == context.windowToken)
					{
						return 0;
					}
					context.wrapperToken = context.windowToken;
					return 0;
				}
			}
		}
	}
}
