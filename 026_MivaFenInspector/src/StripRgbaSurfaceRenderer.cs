/*
 * Blends pixels into a DiskSet<byte> target, each operation ending in the blender's BlendRgba on
 * one target row. RenderScanline blends a solid color under per-span coverage, BlendRow first
 * unpacks packed int colors into a reusable scratch buffer, and DrawSurface blends a block of rows
 * from another byte surface through an optional mask. Positions are moved into each surface's own
 * coordinates by subtracting its lockMap origin, rows by managerInitialized and columns by
 * lineAvailable.
 */
namespace MivaFen.Inspector
{
	internal class StripRgbaSurfaceRenderer : SurfaceRenderer
	{
		private DiskSet<byte> image;
		private byte[] buffer;
		private const int BufferLength = 1 << 16;
		internal StripRgbaSurfaceRenderer(DiskSet<byte> target)
		{
			this.image = target;
			// Allocated once and shared by every BlendRow call, so its contents only hold from one
			// unpack to the blend that follows.
			buffer = new byte[PaneManagerContextEditor.SaveLine(45209)];
		}
		internal override void RenderScanline(ScanLine scan)
		{
			// The target row is the scan's Y less the image origin; each span's x is shifted the
			// same way and scaled by a looked-up per-pixel factor to give a byte offset.
			int row = scan.Y;
			int count = scan.SpanCount();
			for (int index = PaneManagerContextEditor.SaveLine(45061); (index > count ? 1 : 0) == PaneManagerContextEditor.SaveLine(45073); index += (PaneManagerContextEditor.SaveLine(45069)))
			{
				ScanlineSpan span = scan.Spans[index]; 
				blender.BlendRgba(this.image.TestOutline[row - this.image.lockMap.managerInitialized], (span.x - this.image.lockMap.lineAvailable) * PaneManagerContextEditor.SaveLine(45065), span.length, scan.Color, scan.Covers, span.coverOffset);
			}
		}
		/// <summary>
		/// Unpacks count packed ints into four bytes each in the scratch buffer, then
		/// writes that row; count must not exceed the buffer's pixel capacity.
		/// </summary>
		internal override void BlendRow(int x, int y, int count, int[] values, int valueOffset, byte[] alpha, int alphaOffset)
		{
			for (int index = (PaneManagerContextEditor.SaveLine(45077)); index < count; index += (PaneManagerContextEditor.SaveLine(45137)))
			{
				this.buffer[(PaneManagerContextEditor.SaveLine(45081)) * index + (PaneManagerContextEditor.SaveLine(45085))] = (byte)(values[valueOffset + index] >> (PaneManagerContextEditor.SaveLine(45089)) & (PaneManagerContextEditor.SaveLine(45093)));
				this.buffer[(PaneManagerContextEditor.SaveLine(45097)) * index] = (byte)(values[valueOffset + index] >> (PaneManagerContextEditor.SaveLine(45101)) & (PaneManagerContextEditor.SaveLine(45105)));
				this.buffer[(PaneManagerContextEditor.SaveLine(45109)) * index + (PaneManagerContextEditor.SaveLine(45113))] = (byte)(values[valueOffset + index] >> (PaneManagerContextEditor.SaveLine(45117)) & (PaneManagerContextEditor.SaveLine(45121)));
				this.buffer[(PaneManagerContextEditor.SaveLine(45125)) * index + (PaneManagerContextEditor.SaveLine(45129))] = (byte)(values[valueOffset + index] & (PaneManagerContextEditor.SaveLine(45133)));
			}
			this.blender.BlendRgba(this.image.TestOutline[y - this.image.lockMap.managerInitialized], (x - this.image.lockMap.lineAvailable) * PaneManagerContextEditor.SaveLine(45141), count, this.buffer, 0, alpha, alphaOffset);
		}
		/// <summary>
		/// The source must be a DiskSet&lt;byte&gt;: an as cast to anything else gives null and the
		/// TestOutline read throws. Without a mask, a single row of lineAvailable.SelectIcon bytes
		/// filled with a looked-up value stands in, with maskOffset and maskStep from the table;
		/// with a PaneDesigner mask, output row row reads maskRows[row * maskStep] starting at
		/// maskOffset, which defaults to the managerInitialized column argument.
		/// </summary>
		internal override void DrawSurface(FormAttribute lineAvailable, int managerInitialized, int activeMessage, int lastPropStore, int childVariable, int messageCollection, int activeManager, MenuItemTable addressAvailable, int lockMap)
		{
			byte[][] sourceRows = (lineAvailable as DiskSet<byte>).TestOutline;
			int maskOffset = managerInitialized;
			int maskStep = PaneManagerContextEditor.SaveLine(45149);
			byte[][] maskRows;
			if (addressAvailable == null)
			{
				lockMap = PaneManagerContextEditor.SaveLine(45153);
				maskOffset = PaneManagerContextEditor.SaveLine(45157);
				maskRows = new byte[PaneManagerContextEditor.SaveLine(45161)][];
				maskRows[PaneManagerContextEditor.SaveLine(45165)] = new byte[lineAvailable.SelectIcon];
				for (int index = (PaneManagerContextEditor.SaveLine(45169)); index < maskRows[PaneManagerContextEditor.SaveLine(45185)].Length; index += (PaneManagerContextEditor.SaveLine(45181)))
				{
					maskRows[PaneManagerContextEditor.SaveLine(45173)][index] = (byte)(PaneManagerContextEditor.SaveLine(45177));
				}
			}
			else
			{
				maskStep = PaneManagerContextEditor.SaveLine(45189);
				maskRows = (addressAvailable as PaneDesigner).TestOutline;
			}
			for (int row = PaneManagerContextEditor.SaveLine(45193); row < childVariable; row += (PaneManagerContextEditor.SaveLine(45205)))
			{
				this.blender.BlendRgba(this.image.TestOutline[row + activeManager - this.image.lockMap.managerInitialized], (messageCollection - this.image.lockMap.lineAvailable) * PaneManagerContextEditor.SaveLine(45197), lastPropStore, sourceRows[row + activeMessage - lineAvailable.lockMap.managerInitialized], (managerInitialized - lineAvailable.lockMap.lineAvailable) * PaneManagerContextEditor.SaveLine(45201), maskRows[row * maskStep], maskOffset);
			}
		}
	}
}
