/*
 * Blends a source color into a run of destination pixels in place. Color uses the premultiplied
 * difference blend and alpha uses source-over. Each of the four overloads walks handlerLength
 * pixels and skips any pixel whose mask byte is 0. It scales the source by the mask when the mask
 * is below 255, and skips the write if the scaled source alpha is 0. The overloads differ only in
 * storage: packed ints with alpha in the top byte, or four bytes per pixel with alpha last, and
 * either a per-pixel source array or one constant color.
 */
using System;

namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// Has no fields, so it keeps no state between runs.
	/// </summary>
	internal class MemoryScope : DockingPaneStack
	{
		public MemoryScope()
		{
		}

		/// <summary>
		/// Per-pixel source on packed ints: source k is nextCategory[queryID + k], its mask
		/// activeHandler[wrapperMap + k], and previousKeywords[timerHandle + k] is overwritten.
		/// Each array needs handlerLength entries past its offset, or the loop throws after earlier
		/// pixels were already written.
		/// </summary>
		internal override void ReduceTreeNode(int[] previousKeywords, int timerHandle, int handlerLength, int[] nextCategory, int queryID, byte[] activeHandler, int wrapperMap)
		{
			// workFile, operandBuffer, uiEngine and designerCase hold source alpha and colors;
			// iconFactory, xdescriptorMenu, displayBuffer and ImageCanvas hold the destination
			// ones, paired by position in the pixel.
			byte ImageCanvas;
			byte displayBuffer;
			byte iconFactory;
			byte xdescriptorMenu;
			byte workFile;
			byte designerCase;
			byte uiEngine;
			byte operandBuffer;
			for (int k = 0; k < handlerLength; k++)
			{
				// A mask of 0 means no coverage, so the destination is left untouched.
				if (activeHandler[wrapperMap + k] != 0)
				{
					// The uint cast makes the shift logical, so an alpha of 255 stored in a
					// negative int still unpacks as 255.
					workFile = (byte)(((uint)nextCategory[queryID + k] >> 24) & 255);
					operandBuffer = (byte)(((uint)nextCategory[queryID + k] >> 16) & 255);
					uiEngine = (byte)(((uint)nextCategory[queryID + k] >> 8) & 255);
					designerCase = (byte)((uint)nextCategory[queryID + k] & 255);
					if (activeHandler[wrapperMap + k] < 255)
					{
						// (c * m + 255) >> 8 approximates c * m / 255, since + binds tighter than
						// >>. For example, c = 200 and m = 128 gives (25600 + 255) >> 8 = 100.
						operandBuffer = (byte)(operandBuffer * (uint)activeHandler[wrapperMap + k] + 255 >> 8);
						uiEngine = (byte)(uiEngine * (uint)activeHandler[wrapperMap + k] + 255 >> 8);
						designerCase = (byte)(designerCase * (uint)activeHandler[wrapperMap + k] + 255 >> 8);
						workFile = (byte)(workFile * (uint)activeHandler[wrapperMap + k] + 255 >> 8);
					}
					// A fully transparent source cannot change the destination, so its read and
					// write are skipped.
					if (workFile != 0)
					{
						iconFactory = (byte)(((uint)previousKeywords[timerHandle + k] >> 24) & 255);
						xdescriptorMenu = (byte)(((uint)previousKeywords[timerHandle + k] >> 16) & 255);
						displayBuffer = (byte)(((uint)previousKeywords[timerHandle + k] >> 8) & 255);
						ImageCanvas = (byte)((uint)previousKeywords[timerHandle + k] & 255);
						// Computes Sc + Dc - 2 * min(Sc * Da, Dc * Sa) / 255. With both alphas
						// 255, Sc = 200 and Dc = 50, the min is 12750, (25500 + 255) >> 8 = 100,
						// and the result is 150.
						xdescriptorMenu = (byte)(operandBuffer + xdescriptorMenu
							- (2 * Math.Min(operandBuffer * iconFactory, xdescriptorMenu * workFile) + 255 >> 8));
						displayBuffer = (byte)(uiEngine + displayBuffer
							- (2 * Math.Min(uiEngine * iconFactory, displayBuffer * workFile) + 255 >> 8));
						ImageCanvas = (byte)(designerCase + ImageCanvas
							- (2 * Math.Min(designerCase * iconFactory, ImageCanvas * workFile) + 255 >> 8));
						// Source-over alpha, Sa + Da - Sa * Da / 255. It must come after the color
						// lines, which read the old destination alpha in iconFactory.
						iconFactory = (byte)(workFile + iconFactory
							- (workFile * iconFactory + 255 >> 8));
						// Alpha goes back into the top byte; an alpha of 255 makes the int
						// negative, which the uint casts on read undo.
						previousKeywords[timerHandle + k] =
							(iconFactory << 24) +
							(xdescriptorMenu << 16) +
							(displayBuffer << 8) +
							ImageCanvas;
					}
				}
			}
		}

		/// <summary>
		/// Constant source: nextCategory is one packed color used for every pixel,
		/// queryID[activeHandler + k] is the mask.
		/// </summary>
		internal override void ReduceTreeNode(int[] previousKeywords, int timerHandle, int handlerLength, int nextCategory, byte[] queryID, int activeHandler)
		{
			byte ImageCanvas;
			byte displayBuffer;
			byte iconFactory;
			byte xdescriptorMenu;
			byte workFile;
			byte designerCase;
			byte uiEngine;
			byte operandBuffer;
			for (int k = 0; k < handlerLength; k++)
			{
				if (queryID[activeHandler + k] != 0)
				{
					// The color is unpacked again for each covered pixel because the mask scaling
					// below overwrites these locals.
					workFile = (byte)(((uint)nextCategory >> 24) & 255);
					operandBuffer = (byte)(((uint)nextCategory >> 16) & 255);
					uiEngine = (byte)(((uint)nextCategory >> 8) & 255);
					designerCase = (byte)((uint)nextCategory & 255);
					if (queryID[activeHandler + k] < 255)
					{
						operandBuffer = (byte)(operandBuffer * (uint)queryID[activeHandler + k] + 255 >> 8);
						uiEngine = (byte)(uiEngine * (uint)queryID[activeHandler + k] + 255 >> 8);
						designerCase = (byte)(designerCase * (uint)queryID[activeHandler + k] + 255 >> 8);
						workFile = (byte)(workFile * (uint)queryID[activeHandler + k] + 255 >> 8);
					}
					// This is zero only when the packed alpha is zero, since a nonzero component
					// times a nonzero mask rounds up to at least 1.
					if (workFile != 0)
					{
						iconFactory = (byte)(((uint)previousKeywords[timerHandle + k] >> 24) & 255);
						xdescriptorMenu = (byte)(((uint)previousKeywords[timerHandle + k] >> 16) & 255);
						displayBuffer = (byte)(((uint)previousKeywords[timerHandle + k] >> 8) & 255);
						ImageCanvas = (byte)((uint)previousKeywords[timerHandle + k] & 255);
						xdescriptorMenu = (byte)(operandBuffer + xdescriptorMenu
							- (2 * Math.Min(operandBuffer * iconFactory, xdescriptorMenu * workFile) + 255 >> 8));
						displayBuffer = (byte)(uiEngine + displayBuffer
							- (2 * Math.Min(uiEngine * iconFactory, displayBuffer * workFile) + 255 >> 8));
						ImageCanvas = (byte)(designerCase + ImageCanvas
							- (2 * Math.Min(designerCase * iconFactory, ImageCanvas * workFile) + 255 >> 8));
						iconFactory = (byte)(workFile + iconFactory
							- (workFile * iconFactory + 255 >> 8));
						previousKeywords[timerHandle + k] =
							(iconFactory << 24) +
							(xdescriptorMenu << 16) +
							(displayBuffer << 8) +
							ImageCanvas;
					}
				}
			}
		}

		/// <summary>
		/// Four bytes per pixel at offset 4 * k, three color bytes then alpha in byte 3, for both
		/// source and destination; the mask stays one byte per pixel.
		/// </summary>
		internal override void ReduceTreeNode(byte[] previousKeywords, int timerHandle, int handlerLength, byte[] nextCategory, int queryID, byte[] activeHandler, int wrapperMap)
		{
			byte ImageCanvas;
			byte displayBuffer;
			byte iconFactory;
			byte xdescriptorMenu;
			byte workFile;
			byte designerCase;
			byte uiEngine;
			byte operandBuffer;

			for (int k = 0; k < handlerLength; k++)
			{
				if (activeHandler[wrapperMap + k] != 0)
				{
					// Byte 0 pairs with the bits 16 to 23 channel of the packed overloads.
					operandBuffer = nextCategory[queryID + 4 * k];
					uiEngine = nextCategory[queryID + 4 * k + 1];
					designerCase = nextCategory[queryID + 4 * k + 2];
					workFile = nextCategory[queryID + 4 * k + 3];
					if (activeHandler[wrapperMap + k] < 255)
					{
						operandBuffer = (byte)(operandBuffer * (uint)activeHandler[wrapperMap + k] + 255 >> 8);
						uiEngine = (byte)(uiEngine * (uint)activeHandler[wrapperMap + k] + 255 >> 8);
						designerCase = (byte)(designerCase * (uint)activeHandler[wrapperMap + k] + 255 >> 8);
						workFile = (byte)(workFile * (uint)activeHandler[wrapperMap + k] + 255 >> 8);
					}
					if (workFile != 0)
					{
						xdescriptorMenu = previousKeywords[timerHandle + 4 * k];
						displayBuffer = previousKeywords[timerHandle + 4 * k + 1];
						ImageCanvas = previousKeywords[timerHandle + 4 * k + 2];
						iconFactory = previousKeywords[timerHandle + 4 * k + 3];
						xdescriptorMenu = (byte)(operandBuffer + xdescriptorMenu
							- (2 * Math.Min(operandBuffer * iconFactory, xdescriptorMenu * workFile) + 255 >> 8));
						displayBuffer = (byte)(uiEngine + displayBuffer
							- (2 * Math.Min(uiEngine * iconFactory, displayBuffer * workFile) + 255 >> 8));
						ImageCanvas = (byte)(designerCase + ImageCanvas
							- (2 * Math.Min(designerCase * iconFactory, ImageCanvas * workFile) + 255 >> 8));
						iconFactory = (byte)(workFile + iconFactory
							- (workFile * iconFactory + 255 >> 8));
						previousKeywords[timerHandle + 4 * k] = xdescriptorMenu;
						previousKeywords[timerHandle + 4 * k + 1] = displayBuffer;
						previousKeywords[timerHandle + 4 * k + 2] = ImageCanvas;
						previousKeywords[timerHandle + 4 * k + 3] = iconFactory;
					}
				}
			}
		}

		/// <summary>
		/// Mixed layout: the destination is four bytes per pixel, while the constant source is a
		/// packed int whose bits 16 to 23 go to destination byte 0.
		/// </summary>
		internal override void ReduceTreeNode(byte[] previousKeywords, int timerHandle, int handlerLength, int nextCategory, byte[] queryID, int activeHandler)
		{
			byte ImageCanvas;
			byte displayBuffer;
			byte iconFactory;
			byte xdescriptorMenu;
			byte workFile;
			byte designerCase;
			byte uiEngine;
			byte operandBuffer;

			for (int k = 0; k < handlerLength; k++)
			{
				if (queryID[activeHandler + k] != 0)
				{
					workFile = (byte)(((uint)nextCategory >> 24) & 255);
					operandBuffer = (byte)(((uint)nextCategory >> 16) & 255);
					uiEngine = (byte)(((uint)nextCategory >> 8) & 255);
					designerCase = (byte)((uint)nextCategory & 255);
					if (queryID[activeHandler + k] < 255)
					{
						operandBuffer = (byte)(operandBuffer * (uint)queryID[activeHandler + k] + 255 >> 8);
						uiEngine = (byte)(uiEngine * (uint)queryID[activeHandler + k] + 255 >> 8);
						designerCase = (byte)(designerCase * (uint)queryID[activeHandler + k] + 255 >> 8);
						workFile = (byte)(workFile * (uint)queryID[activeHandler + k] + 255 >> 8);
					}
					if (workFile != 0)
					{
						xdescriptorMenu = previousKeywords[timerHandle + 4 * k];
						displayBuffer = previousKeywords[timerHandle + 4 * k + 1];
						ImageCanvas = previousKeywords[timerHandle + 4 * k + 2];
						iconFactory = previousKeywords[timerHandle + 4 * k + 3];
						xdescriptorMenu = (byte)(operandBuffer + xdescriptorMenu
							- (2 * Math.Min(operandBuffer * iconFactory, xdescriptorMenu * workFile) + 255 >> 8));
						displayBuffer = (byte)(uiEngine + displayBuffer
							- (2 * Math.Min(uiEngine * iconFactory, displayBuffer * workFile) + 255 >> 8));
						ImageCanvas = (byte)(designerCase + ImageCanvas
							- (2 * Math.Min(designerCase * iconFactory, ImageCanvas * workFile) + 255 >> 8));
						iconFactory = (byte)(workFile + iconFactory
							- (workFile * iconFactory + 255 >> 8));
						previousKeywords[timerHandle + 4 * k] = xdescriptorMenu;
						previousKeywords[timerHandle + 4 * k + 1] = displayBuffer;
						previousKeywords[timerHandle + 4 * k + 2] = ImageCanvas;
						previousKeywords[timerHandle + 4 * k + 3] = iconFactory;
					}
				}
			}
		}
	}
}
