/*
 * Drives a CommandFactory to completion and sends each produced scanline to a QueueTree painter.
 * FreePage paints spans through painter.DisconnectPage. UncheckAction first has a
 * PartitionDictionary shader fill the firstTimer color array for each span and then paints those
 * per-pixel colors.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class TreeNodeInfo
	{
		/// <summary>
		/// Shared color buffer that the shader writes from index 0 for each span; it must hold the
		/// widest span's count.
		/// </summary>
		internal int[] firstTimer;

		internal TreeNodeInfo(int[] colors)
		{
			firstTimer = colors;
		}

		internal void FreePage(CommandFactory rasterizer, MemoryStream scanline, QueueTree painter, bool aliased)
		{
			if (rasterizer.UncheckMenuItem())
			{
				// The scanline is set up from the cell store's colorEnabled and lineLength before
				// rows are pulled; nothing is painted when UncheckMenuItem returns false.
				scanline.DisconnectActivator(rasterizer.activeColor.colorEnabled, rasterizer.activeColor.lineLength, null);
				while (rasterizer.PrintMethod(scanline, aliased))
				{
					painter.DisconnectPage(scanline);
				}
			}
		}

		internal void UncheckAction(CommandFactory rasterizer, MemoryStream scanline, QueueTree painter, PartitionDictionary shader)
		{
			if (rasterizer.UncheckMenuItem())
			{
				scanline.DisconnectActivator(rasterizer.activeColor.colorEnabled, rasterizer.activeColor.lineLength, null);
				// shader.ClearFile runs once before the first row, and these rows are always
				// rasterized with aliased false.
				shader.ClearFile();
				while (rasterizer.PrintMethod(scanline, false))
				{
					OpenDomain(scanline, painter, shader);
				}
			}
		}

		internal void OpenDomain(MemoryStream scanline, QueueTree painter, PartitionDictionary shader)
		{
			int y = scanline.UnregisterXmlFile;
			for (int spanCount = scanline.PublishWindow(), i = 1; i <= spanCount; i++)
			{
				// The span's x, pixel count and coverage offset come from firstTimer, versionMap
				// and outputToken. Each span overwrites the buffer before DisconnectView reads it,
				// so the two calls must stay in this order.
				shader.AddImage(firstTimer, 0, scanline.firstNode[i].firstTimer, y, scanline.firstNode[i].versionMap);
				painter.DisconnectView(scanline.firstNode[i].firstTimer, y, scanline.firstNode[i].versionMap, firstTimer, 0, scanline.timerInstance, scanline.firstNode[i].outputToken);
			}
		}
	}
}
