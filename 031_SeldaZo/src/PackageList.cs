/*
 * Draws onto a strip surface, where each row is its own byte array, with three bytes per
 * destination pixel. ProcessMemory unpacks packed colors into a 65536-pixel working buffer in red,
 * green, blue, alpha order before handing them on. ExtractReference hands on scanline spans, and
 * EnableQueue copies a rectangle from another strip surface with an optional gray strip mask. Each
 * of the three picks the destination row by subtracting Bounds.Y1 and passes a byte offset within
 * that row to the inherited activeVariable's LoadImage.
 */
using System.Linq;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
		internal class PackageList : BookmarkQueue
		{
				internal PackageList(PdfStripRenderingSurface<byte> activeName)
				{
						this.activeName = activeName;
						this.keywordsDisposed = new byte[4 * 65536];
				}

				internal override void ExtractReference(MenuDictionary activeName)
				{
						int boundsY1 = activeName.TestEmulator;
						int int1 = activeName.DeletePlugin();

						for (int i = 1; i <= int1; i++)
						{
								ImageInvoker lubByte = activeName.timerSet[i];
								// Inside the chosen row only x is made relative to the bounds.
								// Example: x 25 with X1 20 gives byte 15.
								activeVariable.LoadImage(this.activeName.Bitmap[boundsY1 - this.activeName.Bounds.Y1], 3 * (lubByte.activeName - this.activeName.Bounds.X1), lubByte.keywordsDisposed, activeName.queryCollection, activeName.address, lubByte.filterID);
						}
				}

				internal override void ProcessMemory(int activeName, int keywordsDisposed, int filterID, int[] cancelCollection, int handlerCollection, byte[] activeVariable, int lockCount)
				{
						// transform color data from the color array into the working buffer

						for (int i = 0; i < filterID; i++)
						{
								// Red, green and blue are stored at bytes 0 to 2 and alpha at byte
								// 3.
								this.keywordsDisposed[(4 * i) + 3] = (byte)((cancelCollection[handlerCollection + i] >> 24) & 0xFF);
								this.keywordsDisposed[(4 * i) + 0] = (byte)((cancelCollection[handlerCollection + i] >> 16) & 0xFF);
								this.keywordsDisposed[(4 * i) + 1] = (byte)((cancelCollection[handlerCollection + i] >> 8) & 0xFF);
								this.keywordsDisposed[(4 * i) + 2] = (byte)(cancelCollection[handlerCollection + i] & 0xFF);
						}

						// render updated color data

						this.activeVariable.LoadImage(this.activeName.Bitmap[keywordsDisposed - this.activeName.Bounds.Y1], 3 * (activeName - this.activeName.Bounds.X1), filterID, this.keywordsDisposed, 0, activeVariable, lockCount);
				}

				internal override void EnableQueue(PdfRenderingSurface activeName, int keywordsDisposed, int filterID, int cancelCollection, int handlerCollection, int activeVariable, int lockCount, IMaskRenderingSurface lockID, int valuesHandle)
				{
						// improve speed by using direct surface access
						byte[][] array2D_1 = (activeName as PdfStripRenderingSurface<byte>).Bitmap;
						int tmp_keywordsDisposed = keywordsDisposed;

						int tmp_mask_start_idx = 0;
						byte[][] array2D_2;

						// Without a mask, the row multiplier stays 0, so every line reads the
						// single row of 255 bytes from offset 0.
						if (lockID == null)
						{
								valuesHandle = 0;
								tmp_keywordsDisposed = 0;
								array2D_2 = new byte[1][];
								array2D_2[0] = new byte[activeName.lockCount];

								for (int i = 0; i < activeName.lockCount; i++)
								{
										array2D_2[0][i] = 255;
								}
						}
						else
						{
								// With a mask, line j reads mask row j, starting at the source x.
								tmp_mask_start_idx = 1;
								// A mask of any other type makes the cast null, and reading Bitmap
								// then throws.
								array2D_2 = (lockID as PdfGray8StripRenderingSurface).Bitmap;
						}

						byte[][] array2D_3 = this.activeName.Bitmap;

						for (int j = 0; j < handlerCollection; j++)
						{
								// Source rows are read at four bytes per pixel from the source x.
								this.activeVariable.LoadImage(array2D_3[j + lockCount - this.activeName.Bounds.Y1], 3 * (activeVariable - this.activeName.Bounds.X1), cancelCollection, array2D_1[j + filterID - activeName.Bounds.Y1], 4 * keywordsDisposed, array2D_2[j * tmp_mask_start_idx], tmp_keywordsDisposed);
						}
				}

				private PdfStripRenderingSurface<byte> activeName;
				private byte[] keywordsDisposed;
				/// <summary>
				/// This constant equals 65536, the pixel capacity of the working buffer.
				/// </summary>
				private const int filterID = 65536;
		}
}
