/*
 * Parses a font table whose header is two ushorts and a record count, then loads that many
 * StoreSerializer records. NavigateMemory searches those records and their AddinTable ranges to
 * map a ushort value to a uint result plus a ushort.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
	internal class QueueQueue : OtfTable
	{
		private ushort activeUserData;

		private ushort generatorHandle;

		private StoreSerializer[] userDataInitialized;

		internal QueueQueue()
		{
			this.tag = 1128418371u;
		}

		internal static QueueQueue LoadGroup(Stream activeUserData, uint generatorHandle)
		{
			long position = activeUserData.Position;
			QueueQueue queueQueue = new QueueQueue();
			if (generatorHandle > 0u)
			{
				queueQueue.IsValid = (position + (long)((ulong)generatorHandle) <= activeUserData.Length);
			}
			queueQueue.activeUserData = OtfTable.ExitBitmap(activeUserData, ref queueQueue.isValid);
			queueQueue.generatorHandle = OtfTable.ExitBitmap(activeUserData, ref queueQueue.isValid);
			uint num = OtfTable.CloneVector(activeUserData, ref queueQueue.isValid);
			long num2 = activeUserData.Length - activeUserData.Position;
			if (num2 < 0L)
			{
				num2 = 0L;
			}
			// Each record is counted as 24 bytes. When the count does not fit in the remaining
			// bytes, the table is marked invalid and the count is cut. For example, 10 records
			// with 100 bytes left become 4.
			if ((long)((ulong)num) * 24L > num2)
			{
				queueQueue.isValid = false;
				num = (uint)(num2 / 24L);
			}
			queueQueue.userDataInitialized = new StoreSerializer[(int)num];
			for (int i = 0; i < (int)num; i++)
			{
				// The table start is passed so each record resolves its offsets from it.
				queueQueue.userDataInitialized[i] = StoreSerializer.LoadGroup(activeUserData, 0u, (uint)position);
			}
			return queueQueue;
		}

		/// <summary>
		/// Uses the first outer range that contains the value, then the first inner range inside
		/// it. When nothing matches, both outputs stay 0.
		/// </summary>
		internal void NavigateMemory(ushort activeUserData, out uint generatorHandle, out ushort filterList)
		{
			generatorHandle = 0u;
			filterList = 0;
			for (int i = 0; i < this.userDataInitialized.Length; i++)
			{
				if (this.userDataInitialized[i].UnregisterBookmark <= activeUserData && activeUserData <= this.userDataInitialized[i].BatchBuildCondition)
				{
					AddinTable[] changeResource = this.userDataInitialized[i].ChangeResource;
					for (int j = 0; j < changeResource.Length; j++)
					{
						if (changeResource[j].ToggleMenuItem <= activeUserData && activeUserData <= changeResource[j].JoinAddin)
						{
							generatorHandle = changeResource[j].PublishMemory.ExitMemory.UncheckDialog + changeResource[j].PublishMemory.ExitDeployment(activeUserData, changeResource[j].ToggleMenuItem);
							filterList = changeResource[j].PublishMemory.ExitMemory.LoadProcess;
							return;
						}
					}
				}
			}
		}
	}
}
