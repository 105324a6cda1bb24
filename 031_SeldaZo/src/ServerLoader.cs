/*
 * Draws onto an OutlineSerializer, whose Bitmap holds one byte array per row, with two bytes per
 * pixel: gray, then alpha. FormatAssistant and ProcessMemory both turn a packed 32-bit color into
 * the unweighted mean of red, green and blue plus its alpha. ProcessMemory fills a 65536-pixel
 * working buffer this way before forwarding it. ExtractReference forwards scanline spans, and
 * EnableQueue copies a rectangle from another OutlineSerializer with an optional gray strip mask.
 * The three drawing methods end in the inherited activeVariable's CloseAssistant, with the row
 * chosen by subtracting Bounds.Y1.
 */
using System.Linq;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
		internal class ServerLoader : BookmarkQueue
		{
				internal ServerLoader(OutlineSerializer activeName)
				{
						this.activeName = activeName;
						// The buffer holds gray/alpha pairs for up to 65536 pixels.
						this.keywordsDisposed = new byte[2 * 65536];
				}

				internal override int FormatAssistant(int activeName)
				{
						// red(8), green(8), blue(8), alpha(8) -> gray(8), alpha(8)

						byte a = (byte)((activeName >> 24) & 0xFF);
						byte r = (byte)((activeName >> 16) & 0xFF);
						byte g = (byte)((activeName >> 8) & 0xFF);
						byte b = (byte)(activeName & 0xFF);

						// Integer division truncates: r 10, g 10 and b 11 give gray 10.
						byte gray = (byte)((r + g + b) / 3);

						// Alpha fills bits 8 to 15 and gray fills bits 0 to 7, so the result fits
						// in 16 bits.
						return (a << 8) | (gray);

				}

				internal override void ExtractReference(MenuDictionary activeName)
				{
						int boundsY1 = activeName.TestEmulator;
						int int1 = activeName.DeletePlugin();

						for (int i = 1; i <= int1; i++)
						{
								ImageInvoker lubByte = activeName.timerSet[i];
								// The byte offset within the row is 2 * (x - X1). Example: x 30
								// with X1 10 gives 40.
								activeVariable.CloseAssistant(this.activeName.Bitmap[boundsY1 - this.activeName.Bounds.Y1], 2 * (lubByte.activeName - this.activeName.Bounds.X1), lubByte.keywordsDisposed, activeName.queryCollection, activeName.address, lubByte.filterID);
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

								// Each input pixel fills two bytes at 2 * i, gray first.
								this.keywordsDisposed[(2 * i) + 0] = (byte)((r + g + b) / 3);
								this.keywordsDisposed[(2 * i) + 1] = a;
						}

						// render updated color data

						byte[][] array2D = this.activeName.Bitmap;
						// The working buffer was filled from index 0, so it is read from
						// offset 0.
						this.activeVariable.CloseAssistant(array2D[keywordsDisposed - this.activeName.Bounds.Y1], 2 * (activeName - this.activeName.Bounds.X1), filterID, this.keywordsDisposed, 0, activeVariable, lockCount);
				}

				internal override void EnableQueue(PdfRenderingSurface activeName, int keywordsDisposed, int filterID, int cancelCollection, int handlerCollection, int activeVariable, int lockCount, IMaskRenderingSurface lockID, int valuesHandle)
				{
						// improve speed by using direct surface access
						byte[][] array2D_1 = (activeName as OutlineSerializer).Bitmap;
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
								// With a mask, the multiplier 1 selects mask row j for line j. A
								// mask that is not a PdfGray8StripRenderingSurface makes the cast
								// null, and reading Bitmap then throws.
								tmp_mask_start_idx = 1;
								array2D_2 = (lockID as PdfGray8StripRenderingSurface).Bitmap;
						}

						byte[][] array2D_3 = this.activeName.Bitmap;

						for (int j = 0; j < handlerCollection; j++)
						{
								// Source rows are indexed from the source surface's Y1 and read at
								// two bytes per pixel from the source x.
								this.activeVariable.CloseAssistant(array2D_3[j + lockCount - this.activeName.Bounds.Y1], 2 * (activeVariable - this.activeName.Bounds.X1), cancelCollection, array2D_1[j + filterID - activeName.Bounds.Y1], 2 * keywordsDisposed, array2D_2[j * tmp_mask_start_idx], tmp_keywordsDisposed);
						}
				}

				private OutlineSerializer activeName;
				private byte[] keywordsDisposed;
				/// <summary>
				/// This constant equals 65536, the pixel capacity of the working buffer.
				/// </summary>
				private const int filterID = 65536;
		}
}
