#if WPF_RENDERING || NET45

using System;
using System.IO;

namespace MivaFen.Wpf
{
	internal class DialogTable
	{
		private StoreCollection codec;
		private bool noMoreInput;
		private FileInfo flushMode;
		private AssistantInfo mode;
		private TreeNodeTree level;
		private byte[] workBuffer;
		private Stream baseStream;
		private AddinStream strategy;
		private int bufferSize = 16384;

		internal DialogTable(Stream stream, AssistantInfo mode, TreeNodeTree level)
		{
			flushMode = FileInfo.handlerHeader;
			baseStream = stream;
			this.mode = mode;
			this.level = level;
			Codec.uriMap = 0;
		}

		private StoreCollection Codec
		{
			get
			{
				if (codec == null)
				{
					codec = new StoreCollection();
					if (mode == AssistantInfo.timerID)
					{
						int result = codec.OpenToolbar(true);
					}
					else
					{
						codec.uriHeader = strategy;
						int result = codec.CopyDevice(level, true);
					}
				}
				return codec;
			}
		}

		private byte[] WorkBuffer
		{
			get
			{
				if (workBuffer == null)
				{
					workBuffer = new byte[bufferSize];
				}
				return workBuffer;
			}
		}

		internal int ShowDockingPane(byte[] buffer, int offset, int count)
		{
			if (count == 0)
			{
				return 0;
			}
			if (noMoreInput && (int)mode == 0)
			{
				return 0;
			}
			if (buffer == null)
			{
				throw new ArgumentNullException(MemoryInfo.BatchBuildMethod(76466));
			}
			if (count < 0)
			{
				throw new ArgumentOutOfRangeException(MemoryInfo.BatchBuildMethod(507486));
			}
			if (offset < buffer.GetLowerBound(0))
			{
				throw new ArgumentOutOfRangeException(MemoryInfo.BatchBuildMethod(85007));
			}
			if (offset + count > buffer.GetLength(0))
			{
				throw new ArgumentOutOfRangeException(MemoryInfo.BatchBuildMethod(507486));
			}

			int result = 0;
			codec.messageToken = buffer;
			codec.firstVersion = offset;
			codec.outputInstance = count;
			codec.handlerHeader = WorkBuffer;
			do
			{
				if (codec.uriMap == 0 && !noMoreInput)
				{
					codec.timerID = 0;
					codec.uriMap = baseStream.Read(workBuffer, 0, workBuffer.Length);
					if (codec.uriMap == 0)
					{
						noMoreInput = true;
					}
				}

				result = (int)mode == 0 ? codec.CloneDevice(flushMode) : codec.SaveQueue(flushMode);
				if (noMoreInput && result == -5)
				{
					return 0;
				}
				if (result != 0 && result != 1)
				{
					return 0;
				}

				if ((noMoreInput || result == 1) && codec.outputInstance == count)
				{
					break;
				}
			} while (codec.outputInstance > 0 && (!noMoreInput && result == 0));
			if (codec.outputInstance > 0)
			{
				if (noMoreInput && (int)mode == 0)
				{
					result = codec.CloneDevice(FileInfo.messageToken);
					if (result != 0 && result != 1)
					{
						return 0;
					}
				}

			}
			result = count - codec.outputInstance;
			return result;
		}

		internal int GenerateMenuItem(byte[] buffer, int offset, int count)
		{
			if (count == 0)
			{
				return 0;
			}
			Codec.handlerHeader = buffer;
			codec.timerID = offset;
			codec.uriMap = count;
			bool done = false;
			do
			{
				codec.messageToken = WorkBuffer;
				codec.firstVersion = 0;
				codec.outputInstance = workBuffer.Length;
				int result = (int)mode == 0 ? codec.CloneDevice(flushMode) : codec.SaveQueue(flushMode);
				if (result != 0 && result != 1)
				{
					return 0;
				}
				baseStream.Write(workBuffer, 0, workBuffer.Length - codec.outputInstance);
				done = codec.uriMap == 0 && codec.outputInstance != 0 || workBuffer.Length - codec.outputInstance == 0;
			} while (!done);
			return codec.uriMap;
		}

		internal void EditToolbar()
		{
			if (codec == null)
			{
				return;
			}

			bool done = false;
			do
			{
				codec.messageToken = WorkBuffer;
				codec.firstVersion = 0;
				codec.outputInstance = workBuffer.Length;
				int result = (int)mode == 0 ? codec.CloneDevice(FileInfo.messageToken) : codec.SaveQueue(FileInfo.messageToken);
				if (result != 1 && result != 0)
				{
					return;
				}
				if (workBuffer.Length - codec.outputInstance > 0)
				{
					baseStream.Write(workBuffer, 0, workBuffer.Length - codec.outputInstance);
				}
				done = codec.uriMap == 0 && codec.outputInstance != 0 || workBuffer.Length - codec.outputInstance == 0;
			} while (!done);
		}

		internal void DeletePath()
		{
			if (Codec == null)
			{
				return;
			}
			if ((int)mode == 0)
			{
				int result = codec.BuildPartition();
			}
			else
			{
				codec.ToggleAspect();
			}
			codec = null;
		}
	}
}
#endif
