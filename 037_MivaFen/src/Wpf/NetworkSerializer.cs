/*
 * Buffers data into fixed-size blocks for the CommandSet block transform, with ViewDictionary
 * handling padding of the last block. TestCondition must run first to set the mode and reset
 * state. DeployTextFile is then called for each chunk, and InsertPartition once to finish. The
 * flushSource flag set by TestCondition picks the final step: when true, padding is added and the
 * last block is transformed; when false, the last block is transformed and its padding stripped.
 */
using System;

namespace MivaFen.Wpf
{
	internal class NetworkSerializer
	{
		internal NetworkSerializer()
		{
			this.componentSets = new CommandSet();
			this.recordNodes = new ViewDictionary();
			// The staging buffer is exactly one block long, as reported by CommandSet.
			this.tableFlag = new byte[this.componentSets.DeployTextFile()];
			this.bufferCount = 0;
		}

		internal void TestCondition(bool closeConnection, byte[] openEnv, byte[] parameter)
		{
			this.flushSource = closeConnection;
			this.CopyNetwork();

			this.componentSets.PublishConnection(closeConnection, openEnv, parameter);
		}

		/// <summary>
		/// Returns an upper bound on output for the given input plus what is buffered, rounded up
		/// to whole blocks. When the total is already a multiple and padding is added, one extra
		/// block is counted. With 16-byte blocks, 5 buffered plus 27 gives 48 when padding and 32
		/// otherwise, while 5 plus 30 gives 48 either way.
		/// </summary>
		internal int FindStub(int destinationByteCount)
		{
			int byteCount = (destinationByteCount + this.bufferCount);

			int blockSizeCount = (byteCount % this.tableFlag.Length);

			if (blockSizeCount == 0)
			{
				if (this.flushSource)
				{
					return byteCount + this.tableFlag.Length;
				}

				return byteCount;
			}

			return (byteCount - blockSizeCount) + this.tableFlag.Length;
		}

		/// <summary>
		/// Returns the bytes a DeployTextFile call will emit: whole blocks only. When the total is
		/// an exact multiple, one block is held back for InsertPartition. With 16-byte blocks, 32
		/// gives 16 and 35 gives 32.
		/// </summary>
		internal int PublishConnection(int destinationByteCount)
		{
			int byteCount = (destinationByteCount + this.bufferCount);

			int blockSizeCount = (byteCount % this.tableFlag.Length);

			if (blockSizeCount == 0)
			{
				return byteCount - this.tableFlag.Length;
			}
			
			return (byteCount - blockSizeCount);
		}

		internal int LoadEditor()
		{
			return this.componentSets.DeployTextFile();
		}

		internal int DeployTextFile(byte[] sourceBytes, int sourceOffset, int destinationByteCount, byte[] buffer, int destinationOffset)
		{
			if (destinationByteCount < 0)
			{
				throw new ArgumentException(ActivatorDictionary.CopyFunction(486928));
			}

			int adaptersSizeCount = (int)this.LoadEditor();

			int fillCount = (int)this.PublishConnection(destinationByteCount);

			if (fillCount > 0)
			{
				if ((destinationOffset + fillCount) > buffer.Length)
				{
					throw new ArgumentException(ActivatorDictionary.CopyFunction(486881));
				}
			}

			int resultCount = 0;
			int blockSizeRemainCount = (this.tableFlag.Length - this.bufferCount);

			// The buffer is flushed only when the input exceeds its free space. Input that exactly
			// fills it stays buffered, so a full block is left for the finishing step.
			if (destinationByteCount > blockSizeRemainCount)
			{
				Array.Copy(sourceBytes, sourceOffset, this.tableFlag, (int)this.bufferCount, blockSizeRemainCount);

				resultCount += this.componentSets.InsertPartition(this.tableFlag, 0, buffer, destinationOffset);
				
				this.bufferCount = 0;
				destinationByteCount -= blockSizeRemainCount;
				sourceOffset += blockSizeRemainCount;

				// The test is strictly greater than one block, which again leaves the last full
				// block for the buffer.
				while (destinationByteCount > this.tableFlag.Length)
				{
					resultCount += this.componentSets.InsertPartition(sourceBytes, sourceOffset, buffer, destinationOffset + resultCount);
					destinationByteCount -= adaptersSizeCount;
					sourceOffset += adaptersSizeCount;
				}
			}

			Array.Copy(sourceBytes, sourceOffset, this.tableFlag, (int)this.bufferCount, destinationByteCount);
			this.bufferCount += destinationByteCount;

			return resultCount;
		}

		internal int InsertPartition(byte[] destinationBytes, int destinationOffset)
		{
			int adaptersSizeCount = (int)this.componentSets.DeployTextFile();
			int resultCount = 0;

			if (this.flushSource)
			{
				// A full buffer produces two blocks here, the data block and a padding block, so
				// twice the block size must fit.
				if (this.bufferCount == adaptersSizeCount)
				{
					if ((destinationOffset + (2 * adaptersSizeCount)) > destinationBytes.Length)
					{
						this.CopyNetwork();
						throw new ArgumentException(ActivatorDictionary.CopyFunction(486881));
					}
					else
					{
						resultCount = this.componentSets.InsertPartition(this.tableFlag, 0, destinationBytes, destinationOffset);
						this.bufferCount = 0;
					}
				}

				// Pads from bufferCount to the end of the block, which fills a whole block when
				// the buffer is empty.
				this.recordNodes.InsertAssistant(this.tableFlag, (int)this.bufferCount);
				resultCount += this.componentSets.InsertPartition(this.tableFlag, 0, destinationBytes, destinationOffset + resultCount);

				this.CopyNetwork();
			}
			else
			{
				// Without padding, only a single complete buffered block is accepted. Any other
				// amount resets the state and returns 0.
				if (this.bufferCount == adaptersSizeCount)
				{
					resultCount = (int)this.componentSets.InsertPartition(this.tableFlag, 0, this.tableFlag, 0);
					this.bufferCount = 0;
				}
				else
				{
					// incorrect block size
					this.CopyNetwork();

					return 0;
				}

				try
				{
					// strip padding
					resultCount -= this.recordNodes.CopyFunction(this.tableFlag);
					Array.Copy(this.tableFlag, 0, destinationBytes, destinationOffset, resultCount);
				}
				finally
				{
					this.CopyNetwork();
				}
			}

			return resultCount;
		}

		/// <summary>
		/// Wipes the buffered bytes and resets the transform so leftover data does not carry into
		/// the next use.
		/// </summary>
		internal void CopyNetwork()
		{
			Array.Clear(this.tableFlag, 0, this.tableFlag.Length);
			this.bufferCount = 0;
			this.componentSets.CopyNetwork();
		}

		private bool flushSource;
		private byte[] tableFlag;
		private int bufferCount;
		private ViewDictionary recordNodes;
		private CommandSet componentSets;
	}
}
