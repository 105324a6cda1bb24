/*
 * Draws onto a byte surface with four bytes per destination pixel, through the inherited
 * activeVariable's DisableSolution. ProcessMemory unpacks packed colors into a 32768-pixel working
 * buffer in red, green, blue, alpha order and forwards it. ExtractReference forwards scanline
 * spans, and EnableQueue forwards a rectangle from another byte surface row by row with an
 * optional gray mask. Positions are row-major pixel indices relative to a surface's bounds,
 * multiplied by 4 to give byte offsets.
 */
using System.Linq;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
		internal class ProcessSettings : BookmarkQueue
		{
				internal ProcessSettings(PdfByteRenderingSurface activeName)
				{
						this.activeName = activeName;
						// The buffer holds 32768 four-byte pixels, so a longer ProcessMemory run
						// would not fit.
						this.keywordsDisposed = new byte[4 * 32768];
				}

				internal override void ExtractReference(MenuDictionary activeName)
				{
						int boundsY1 = activeName.TestEmulator;
						int int1 = activeName.DeletePlugin();

						for (int i = 1; i <= int1; i++)
						{
								ImageInvoker lubByte = activeName.timerSet[i];
								// Example: a row 3 below Y1 and an x 7 past X1, with lockCount 50,
								// give the byte offset (3 * 50 + 7) * 4 = 628.
								activeVariable.DisableSolution(this.activeName.Bitmap, ((boundsY1 - this.activeName.Bounds.Y1) * this.activeName.lockCount + (lubByte.activeName - this.activeName.Bounds.X1)) * 4, lubByte.keywordsDisposed, activeName.queryCollection, activeName.address, lubByte.filterID);
						}
				}

				internal override void ProcessMemory(int activeName, int keywordsDisposed, int filterID, int[] cancelCollection, int handlerCollection, byte[] activeVariable, int lockCount)
				{
						// transform color data from the color array into the working buffer

						for (int i = 0; i < filterID; i++)
						{
								// Alpha is taken from bits 24 to 31 and stored in the last byte of
								// the pixel.
								this.keywordsDisposed[(4 * i) + 3] = (byte)((cancelCollection[handlerCollection + i] >> 24) & 0xFF);
								this.keywordsDisposed[(4 * i) + 0] = (byte)((cancelCollection[handlerCollection + i] >> 16) & 0xFF);
								this.keywordsDisposed[(4 * i) + 1] = (byte)((cancelCollection[handlerCollection + i] >> 8) & 0xFF);
								this.keywordsDisposed[(4 * i) + 2] = (byte)(cancelCollection[handlerCollection + i] & 0xFF);
						}

						// render updated color data

						this.activeVariable.DisableSolution(this.activeName.Bitmap, ((keywordsDisposed - this.activeName.Bounds.Y1) * this.activeName.lockCount + (activeName - this.activeName.Bounds.X1)) * 4, filterID, this.keywordsDisposed, 0, activeVariable, lockCount);
				}

				internal override void EnableQueue(PdfRenderingSurface activeName, int keywordsDisposed, int filterID, int cancelCollection, int handlerCollection, int activeVariable, int lockCount, IMaskRenderingSurface lockID, int valuesHandle)
				{
						// improve speed by using direct surface access
						byte[] array2D_1 = (activeName as PdfByteRenderingSurface).Bitmap;
						int tmp_mask_start_idx = keywordsDisposed;

						int tmp_keywordsDisposed = activeName.lockCount;
						byte[] array2D_2;

						// Without a mask, one row of 255 bytes serves every line, because both the
						// row step and the start index are zero.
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
								// A mask that is not a PdfGray8RenderingSurface makes the cast
								// null, and reading Bitmap then throws.
								array2D_2 = (lockID as PdfGray8RenderingSurface).Bitmap;
						}

						for (int j = 0; j < handlerCollection; j++)
						{
								// Both offsets subtract their own surface's bounds before being
								// multiplied by 4. The mask index moves one source row length per
								// line, starting from the source x.
								this.activeVariable.DisableSolution(this.activeName.Bitmap, ((j + lockCount - this.activeName.Bounds.Y1) * this.activeName.lockCount + (activeVariable - this.activeName.Bounds.X1)) * 4, cancelCollection, array2D_1, ((j + filterID - activeName.Bounds.Y1) * activeName.lockCount + (keywordsDisposed - activeName.Bounds.X1)) * 4, array2D_2, j * tmp_keywordsDisposed + tmp_mask_start_idx);
						}

				}

				private PdfByteRenderingSurface activeName;
				private byte[] keywordsDisposed;
				/// <summary>
				/// This constant equals 32768, the pixel capacity of the working buffer.
				/// </summary>
				private const int filterID = 65536 / 2;
		}
}
