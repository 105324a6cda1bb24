#if NETFX40 || NET20 || NET40

using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Win
{
	internal class CommandOptions : MenuItemEditor
	{
		StoreHelper handlerHandle;
		protected byte[] wrapperMap;
		protected int rootUrl;
		protected int urlHandle;
		protected int previousNode = 14;

		internal CommandOptions(PdfVisualImage lastFont, StreamDesigner lastPath, FormStream wrapperCount, byte propStoreHeader, StoreHelper handlerHandle)
			: base(lastFont, lastPath, wrapperCount, propStoreHeader)
		{
			userData = 4;
			rootUrl = lastFont.Width;
			urlHandle = lastFont.Height;
			this.handlerHandle = handlerHandle;
			wrapperMap = ((PdfImageStream)lastFont.ImageStream).Strips[0];
		}

		internal override void DisconnectPartition(int[] lastFont, int lastPath, int wrapperCount, int propStoreHeader, int handlerHandle)
		{
			parentId.GenerateToolbar(wrapperCount + cancelList, propStoreHeader + nextNames, handlerHandle);
			int[] color = new int[4];
			int pos = 0;
			int pivot = lastPath;

			uint nbits = pathSet.ReduceGroup;
			int scale = (int)nbits << 8;
			int rem = ((int)nbits * lockEnabled >> 1);
			int offseth = ((int)nbits *versionEnabled>> 1);
			short[] filterMenu = pathSet.BatchBuildDatabase;
			int[] mem = new int[handlerHandle];
			if (this.handlerHandle != null) this.handlerHandle.DisconnectPartition(mem, 0, wrapperCount, propStoreHeader, handlerHandle);
			do
			{
				parentId.FindComponent(ref wrapperCount, ref propStoreHeader);
				wrapperCount += messageSet - rem;
				propStoreHeader += versionHandle - offseth;
				color[0] = color[1] = color[2] = color[3] =8192;
				int intx = (int)propStoreHeader >> 8;
				int fractx = (255 - (propStoreHeader & 255)) * lastManager >> 8;
				int spos = 0;
				int inty = (int)wrapperCount >> 8;
				int fracty = (255 - (wrapperCount & 255)) * userDataCollection >> 8;
				int kp = fracty, xi = inty, jp = intx;
				for (int row = jp; ; row++)
				{
					int yr = row;
					if (yr < 0) yr = 0;
					else if (yr >= urlHandle) yr = urlHandle - 1;
					int factorx = filterMenu[fractx];
					fracty = kp;
					for (int col = xi; ; col++)
					{
						int a = col;
						if (a < 0) a = 0;
						else if (a >= rootUrl) a = rootUrl - 1;
						pos = ((urlHandle - yr - 1) * rootUrl + a) * userData;
						int factor = (factorx * filterMenu[fracty] + 8192) >> previousNode;
						color[0] += wrapperMap[pos] * factor;
						color[1] += wrapperMap[(pos + 1)] * factor;
						color[2] += wrapperMap[(pos + 2)] * factor;
						color[3] += wrapperMap[(pos + 3)] * factor;
						spos += factor;
						if ((fracty += userDataCollection) >= scale) break;
					}
					if ((fractx += lastManager) >= scale) break;
				}
				color[0] /= spos;
				color[1] /= spos;
				color[2] /= spos;
				color[3] /= spos;
				if (color[0] < 0) color[0] = 0;
				if (color[1] < 0) color[1] = 0;
				if (color[2] < 0) color[2] = 0;
				if (color[3] < 0) color[3] = 0;
				if (color[3] > 255) color[3] = 255;
				if (color[0] > 255) color[0] = 255;
				if (color[1] > 255) color[1] = 255;
				if (color[2] > 255) color[2] = 255;
				lastFont[lastPath] = (color[3] * outputAvailable + 255 >> 8 << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
				lastPath++;
				parentId = StreamDesigner.SelectDisk(parentId);
			} while (--handlerHandle > 0);
			if (this.handlerHandle != null)
				for (int i = 0; i < mem.Length; i++)
					lastFont[pivot + i] = (lastFont[pivot + i] & 16777215) + ((mem[i] & 255) * outputAvailable + 255 >> 8 << 24);
		}
	}
}

#endif
