using System;
#if __UNIFIED__
using AppKit;
#else
using MonoMac.AppKit;
#endif
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class DialogHelper
	{
		private int _left;
		private int _right;
		private int _lineEntryArraySize;
		private int _y;
		private int _numberOfLineEntries;
		private int _offset;
		private IMaskRenderingSurface _maskRenderingSurface;
		internal bool UseSaturation;
		internal GroupHelper MaskData;
		internal byte[] DrawPixels;
		internal EmulatorStack[] DrawLines;
		internal int Counter;

		internal int Y
		{
			get { return _y; }
		}

		internal DialogHelper()
		{
			_left = 0;
			_right = 0;
			_lineEntryArraySize = 2147483632;
			DrawPixels = null;
			DrawLines = null;
			_numberOfLineEntries = 0;
			_offset = 0;
		}

		internal void PrepareLine(int left, int right, IMaskRenderingSurface maskRenderingSurface)
		{
			_maskRenderingSurface = maskRenderingSurface;
			_offset = 0;

			if ((right - left + 2) > _right)
			{
				DrawPixels = maskRenderingSurface != null ? null : new byte[right - left + 2];
				EmulatorStack[] lines = new EmulatorStack[right - left + 2];
				if (DrawLines == null)
				{
					DrawLines = lines; //NOTE: When called first time. - allocate line nodes only.
				}
				else
				{
					Array.Copy(DrawLines, lines, DrawLines.Length);
					DrawLines = lines;
				}

				for (int i = _right; i < right - left + 2; i++)
				{
					DrawLines[i] = new EmulatorStack();
				}

				_right = right - left + 2;
			}
			else if(DrawPixels == null && maskRenderingSurface == null)
			{
				DrawPixels = new byte[right - left + 2];
			}

			_lineEntryArraySize = 2147483632;
			_left = left;
			_numberOfLineEntries = 0;
		}

		internal void Plot(int X, int A)
		{
			if (UseSaturation) A = 255;
			X -= _left;

			if (_maskRenderingSurface != null)
			{
				int pixelNumber = _maskRenderingSurface.GetIndexForPixel(X, _y, _maskRenderingSurface.MaskBounds.X1 - _left,
				                                                         _maskRenderingSurface.MaskBounds.Y1,
				                                                         _maskRenderingSurface.MaskBounds.Width);
				_maskRenderingSurface.GetMaskLine(X, _y)[pixelNumber] = (byte)A;
			}
			else
			{
				DrawPixels[_offset + X] = (byte)A;
			}

			if (X == _lineEntryArraySize + 1)
			{
				DrawLines[_numberOfLineEntries].PixelCount++;
			}
			else
			{
				_numberOfLineEntries++;

				DrawLines[_numberOfLineEntries].Left = X + _left;
				DrawLines[_numberOfLineEntries].PixelCount = 1;
				DrawLines[_numberOfLineEntries].StackOffset = X;
			}

			_lineEntryArraySize = X;
		}

		internal void DrawLine(int left, int count, int cc)
		{
			if(UseSaturation) cc = 255;
			left -= _left;

			if (_maskRenderingSurface != null)
			{
				int pixelNumber = _maskRenderingSurface.GetIndexForPixel(left, _y, _maskRenderingSurface.MaskBounds.X1 - _left,
				                                                         _maskRenderingSurface.MaskBounds.Y1,
				                                                         _maskRenderingSurface.MaskBounds.Width);
				IconSerializer.MemorySetByte(_maskRenderingSurface.GetMaskLine(left, _y), pixelNumber, (byte)cc, count);
			}
			else
			{
				IconSerializer.MemorySetByte(DrawPixels, _offset + left, (byte)cc, count);
			}

			if (left == _lineEntryArraySize + 1)
			{
				DrawLines[_numberOfLineEntries].PixelCount += count;
			}
			else
			{
				_numberOfLineEntries++;

				DrawLines[_numberOfLineEntries].Left = left + _left;
				DrawLines[_numberOfLineEntries].PixelCount = count;
				DrawLines[_numberOfLineEntries].StackOffset = left;
			}

			_lineEntryArraySize = left + count - 1;
		}

		internal void Step(int y)
		{
			_y = y;

			if (MaskData != null)
			{
				int pixelNumber;
				byte[] maskLine;
				int maskPixelNumber;
				byte[] maskData;
				EmulatorStack stack;
				
				if (_maskRenderingSurface != null)
				{
					for (int n = 1; n <= NumberOfStacks(); n++)
					{
						pixelNumber = _maskRenderingSurface.GetIndexForPixel(DrawLines[n].Left, y, _maskRenderingSurface.MaskBounds.X1,
						                                                     _maskRenderingSurface.MaskBounds.Y1,
						                                                     _maskRenderingSurface.MaskBounds.Width);
						maskLine = _maskRenderingSurface.GetMaskLine(DrawLines[n].Left, y);
						maskPixelNumber = MaskData.GetIndex(DrawLines[n].Left, y);
						maskData = MaskData.GetData(y);
						stack = DrawLines[n];
						for (int i = 0; i < stack.PixelCount; i++)
						{
							maskLine[pixelNumber + i] =
								(byte)((255 + (maskLine[pixelNumber + i]) * maskData[maskPixelNumber + i] >> 8));
						}
					}
				}
				else
				{
					for (int n = 1; n <= NumberOfStacks(); n++)
					{
						maskPixelNumber = MaskData.GetIndex(DrawLines[n].Left, y);
						maskData = MaskData.GetData(y);
						
						stack = DrawLines[n];
						for (int i = 0; i < stack.PixelCount; i++)
						{
							int index = _offset + stack.StackOffset + i;
							DrawPixels[index] =
								(byte)((255 + (DrawPixels[index]) * maskData[maskPixelNumber + i] >> 8));
						}
					}
				}
			}
		}

		internal void Reset(int y)
		{
			_lineEntryArraySize = 2147483632;
			_numberOfLineEntries = 0;
			_y = y;
		}

		internal int NumberOfStacks()
		{
			return _numberOfLineEntries;
		}
	}
}
