/*
 * Draws onto a byte surface whose destination offsets count three bytes per pixel. ProcessMemory
 * unpacks packed colors into the working buffer in red, green, blue, alpha order and forwards that
 * buffer with the target offset. ExtractReference forwards scanline spans, and EnableQueue
 * forwards a rectangle from another byte surface row by row with an optional gray mask. All three
 * end in the inherited activeVariable's LoadImage.
 */
using System.Linq;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
		internal class PackageContext : BookmarkQueue
		{
				internal PackageContext(PdfByteRenderingSurface activeName)
				{
						this.activeName = activeName;
						// The buffer has room for 16384 pixels of four bytes each, so a
						// ProcessMemory run must stay within that count.
						this.keywordsDisposed = new byte[4 * 16384];
				}

				internal override void ExtractReference(MenuDictionary activeName)
				{
						int boundsY1 = activeName.TestEmulator;
						int int1 = activeName.DeletePlugin();

						for (int i = 1; i <= int1; i++)
						{
								ImageInvoker lubByte = activeName.timerSet[i];
								// The row-major pixel index is multiplied by 3 to give a byte
								// offset.
								activeVariable.LoadImage(this.activeName.Bitmap, ((boundsY1 - this.activeName.Bounds.Y1) * this.activeName.lockCount + (lubByte.activeName - this.activeName.Bounds.X1)) * 3, lubByte.keywordsDisposed, activeName.queryCollection, activeName.address, lubByte.filterID);
						}
				}

				internal override void ProcessMemory(int activeName, int keywordsDisposed, int filterID, int[] cancelCollection, int handlerCollection, byte[] activeVariable, int lockCount)
				{
						// transform color data from the color array into the working buffer

						for (int i = 0; i < filterID; i++)
						{
								// Alpha from bits 24 to 31 is stored last, and red, green and blue
								// go to bytes 0 to 2. Example: 0x80102030 becomes 0x10, 0x20,
								// 0x30, 0x80.
								this.keywordsDisposed[(4 * i) + 3] = (byte)((cancelCollection[handlerCollection + i] >> 24) & 0xFF);
								this.keywordsDisposed[(4 * i) + 0] = (byte)((cancelCollection[handlerCollection + i] >> 16) & 0xFF);
								this.keywordsDisposed[(4 * i) + 1] = (byte)((cancelCollection[handlerCollection + i] >> 8) & 0xFF);
								this.keywordsDisposed[(4 * i) + 2] = (byte)(cancelCollection[handlerCollection + i] & 0xFF);
						}

						// render updated color data

						this.activeVariable.LoadImage(this.activeName.Bitmap, ((keywordsDisposed - this.activeName.Bounds.Y1) * this.activeName.lockCount + (activeName - this.activeName.Bounds.X1)) * 3, filterID, this.keywordsDisposed, 0, activeVariable, lockCount);
				}

				internal override void EnableQueue(PdfRenderingSurface activeName, int keywordsDisposed, int filterID, int cancelCollection, int handlerCollection, int activeVariable, int lockCount, IMaskRenderingSurface lockID, int valuesHandle)
				{
						// improve speed by using direct surface access
						byte[] array2D_1 = (activeName as PdfByteRenderingSurface).Bitmap;
						int tmp_mask_start_idx = keywordsDisposed;

						int tmp_keywordsDisposed = activeName.lockCount;
						byte[] array2D_2;

						// With no mask, a single opaque row is shared by all lines, because both
						// the row step and the start index become zero.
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
								// Source offsets count four bytes per pixel, and destination
								// offsets count three.
								this.activeVariable.LoadImage(this.activeName.Bitmap, ((j + lockCount - this.activeName.Bounds.Y1) * this.activeName.lockCount + (activeVariable - this.activeName.Bounds.X1)) * 3, cancelCollection, array2D_1, ((j + filterID - activeName.Bounds.Y1) * activeName.lockCount + keywordsDisposed) * 4, array2D_2, j * tmp_keywordsDisposed + tmp_mask_start_idx);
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
