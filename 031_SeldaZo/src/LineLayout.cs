/*
 * Draws onto a byte surface as gray-plus-alpha pixels, where gray is the unweighted mean of red,
 * green and blue. ExtractReference forwards the span runs of a scanline. ProcessMemory converts a
 * run of packed colors into the shared working buffer before forwarding it. EnableQueue forwards a
 * rectangle from another byte surface row by row, with an optional gray mask. All three pass the
 * destination to the inherited activeVariable's EnableMenuItem as a row-major index relative to
 * the surface bounds, using lockCount as the row length.
 */
using System.Linq;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
		internal class LineLayout : BookmarkQueue
		{
				internal LineLayout(PdfByteRenderingSurface activeName)
				{
						this.activeName = activeName;
						// The working buffer holds 16384 gray/alpha pairs, so ProcessMemory must
						// not be given a longer run.
						this.keywordsDisposed = new byte[2 * 16384];
				}

				internal override int FormatAssistant(int activeName)
				{
						// red(8), green(8), blue(8), alpha(8) -> gray(8), alpha(8)

						byte a = (byte)((activeName >> 24) & 0xFF);
						byte r = (byte)((activeName >> 16) & 0xFF);
						byte g = (byte)((activeName >> 8) & 0xFF);
						byte b = (byte)(activeName & 0xFF);

						// Example: 0x80FF0000 gives a = 0x80, r = 255, g = 0, b = 0 and gray = 85,
						// so the result is 0x8055.
						byte gray = (byte)((r + g + b) / 3);

						return (a << 8) | (gray);

				}

				internal override void ExtractReference(MenuDictionary activeName)
				{
						int boundsY1 = activeName.TestEmulator;
						int int1 = activeName.DeletePlugin();

						// Spans are read from index 1 up to and including the count returned by
						// DeletePlugin.
						for (int i = 1; i <= int1; i++)
						{
								ImageInvoker lubByte = activeName.timerSet[i];
								// Example: at row 12, on a surface whose bounds start at (10, 5)
								// with lockCount 100, a span at x 20 gives (12 - 5) * 100 + (20 -
								// 10) = 710.
								activeVariable.EnableMenuItem(this.activeName.Bitmap, (boundsY1 - this.activeName.Bounds.Y1) * this.activeName.lockCount + (lubByte.activeName - this.activeName.Bounds.X1), lubByte.keywordsDisposed, activeName.queryCollection, activeName.address, lubByte.filterID);
						}
				}

				internal override void ProcessMemory(int activeName, int keywordsDisposed, int filterID, int[] cancelCollection, int handlerCollection, byte[] activeVariable, int lockCount)
				{
						// transform color data from the color array into the working buffer

						for (int i = 0; i < filterID; i++)
						{
								byte a = (byte)((cancelCollection[handlerCollection + i] >> 24) & 0xFF);
								byte r = (byte)((cancelCollection[handlerCollection + i] >> 16) & 0xFF);
								byte g = (byte)((cancelCollection[handlerCollection + i] >> 8) & 0xFF);
								byte b = (byte)(cancelCollection[handlerCollection + i] & 0xFF);

								// Each input pixel fills two bytes at 2 * i, gray first and alpha
								// second.
								this.keywordsDisposed[2 * i] = (byte)((r + g + b) / 3);
								this.keywordsDisposed[(2 * i) + 1] = a;
						}

						// render updated color data

						this.activeVariable.EnableMenuItem(this.activeName.Bitmap, (keywordsDisposed - this.activeName.Bounds.Y1) * this.activeName.lockCount + (activeName - this.activeName.Bounds.X1), filterID, this.keywordsDisposed, 0, activeVariable, lockCount);
				}

				internal override void EnableQueue(PdfRenderingSurface activeName, int keywordsDisposed, int filterID, int cancelCollection, int handlerCollection, int activeVariable, int lockCount, IMaskRenderingSurface lockID, int valuesHandle)
				{
						// improve speed by using direct surface access
						byte[] array2D_1 = (activeName as PdfByteRenderingSurface).Bitmap;
						int tmp_mask_start_idx = keywordsDisposed;

						int tmp_keywordsDisposed = activeName.lockCount;
						byte[] array2D_2;

						// Without a mask, a single row of 255 bytes serves every line, because
						// both the row step and the start index are set to zero.
						if (lockID == null)
						{
								valuesHandle = 0;
								tmp_mask_start_idx = 0;
								tmp_keywordsDisposed = 0;
								array2D_2 = new byte[activeName.lockCount];

								for (int i = 0; i < activeName.lockCount; i++)
								{
										array2D_2[i] = 255;
								}
						}
						else
						{
								// A mask of any other type makes the cast yield null, and reading
								// Bitmap then throws.
								array2D_2 = (lockID as PdfGray8RenderingSurface).Bitmap;
						}

						for (int j = 0; j < handlerCollection; j++)
						{
								// The source offset counts two bytes per pixel. The mask index
								// advances by one source row length per line, starting from the
								// source x.
								this.activeVariable.EnableMenuItem(this.activeName.Bitmap, (j + lockCount - this.activeName.Bounds.Y1) * this.activeName.lockCount + (activeVariable - this.activeName.Bounds.X1), cancelCollection, array2D_1, ((j + filterID - activeName.Bounds.Y1) * activeName.lockCount + keywordsDisposed) * 2, array2D_2, j * tmp_keywordsDisposed + tmp_mask_start_idx);
						}
				}

				private PdfByteRenderingSurface activeName;
				private byte[] keywordsDisposed;
				/// <summary>
				/// This constant equals 16384, the pixel capacity of the working buffer.
				/// </summary>
				private const int filterID = 65536 / 4;
		}
}
