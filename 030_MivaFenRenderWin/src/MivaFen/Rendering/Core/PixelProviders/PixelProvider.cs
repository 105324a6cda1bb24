/*
 * Defines the base for per-color-space pixel readers and a factory that picks one for an image.
 * Callers fetch a single pixel by coordinates or by linear index, or a run along a row, into a
 * byte buffer whose layout each reader sets.
 */
using System;
using System.ComponentModel;
using MivaFen.Content;
using MivaFen.Graphics;
using MivaFen.Render.Win;

namespace MivaFen.Rendering.Core.PixelProviders
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class PixelProvider
	{
		protected PixelProvider(PdfVisualImage image)
		{
			this.image = image;
			this.isMask = false;
		}

		internal bool BuildRegistry
		{
			get
			{
				return this.isMask;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfVisualImage Image
		{
			get
			{
				return this.image;
			}
			set
			{
				this.image = value;
			}
		}

		/// <summary>
		/// Both read methods throw NotSupportedException unless a reader overrides them.
		/// </summary>
		internal virtual void LoadTextFile(int x, int y, byte[] buffer, int offset)
		{
			throw new NotSupportedException();
		}

		internal virtual void QuoteVector(int x, int y, int count, byte[] buffer, int offset)
		{
			throw new NotSupportedException();
		}

		internal void ResolveXmlFile(int index, byte[] buffer, int offset)
		{
			// Splits a row-major index using the image width, so width 100 and index 250 give x 50
			// and y 2.
			int x = index % this.image.Width;
			int y = index / this.image.Width;
			this.LoadTextFile(x, y, buffer, offset);
		}

		internal static PixelProvider BatchBuildFunction(PdfVisualImage image, bool isMask)
		{
			PixelProvider pixelProvider = null;
			PdfColorSpaceType colorSpaceType = PdfColorSpaceType.DeviceGray;
			// A missing color space is treated as gray; an ICC space falls back to its alternate,
			// and an ICC alternate is resolved by component count: 1 gives gray, 3 gives RGB, 4
			// gives CMYK.
			if (image.ColorSpace != null)
			{
				colorSpaceType = image.ColorSpace.Type;
				if (colorSpaceType == PdfColorSpaceType.ICCBased)
				{
					PdfIccColorSpace iccColorSpace = image.ColorSpace as PdfIccColorSpace;
					colorSpaceType = iccColorSpace.AlternateColorSpace.Type;
					if (colorSpaceType == PdfColorSpaceType.ICCBased)
					{
						int colorComponents = iccColorSpace.ColorComponents;
						if (colorComponents != 1)
						{
							if (colorComponents != 3)
							{
								if (colorComponents == 4)
								{
									colorSpaceType = PdfColorSpaceType.DeviceCMYK;
								}
							}
							else
							{
								colorSpaceType = PdfColorSpaceType.DeviceRGB;
							}
						}
						else
						{
							colorSpaceType = PdfColorSpaceType.DeviceGray;
						}
					}
				}
			}
			switch (colorSpaceType)
			{
			case PdfColorSpaceType.DeviceRGB:
			case PdfColorSpaceType.CalRGB:
				pixelProvider = new MenuStack(image);
				break;
			case PdfColorSpaceType.DeviceCMYK:
				pixelProvider = new DockingPaneSerializer(image);
				break;
			case PdfColorSpaceType.DeviceGray:
			case PdfColorSpaceType.CalGray:
				pixelProvider = new ConditionFactory(image, isMask);
				break;
			case PdfColorSpaceType.Indexed:
				pixelProvider = new OutlineManager(image);
				break;
			case PdfColorSpaceType.Separation:
				pixelProvider = new MenuItemSerializer(image);
				break;
			case PdfColorSpaceType.DeviceN:
				pixelProvider = new ToolbarInfo(image);
				break;
			case PdfColorSpaceType.ICCBased:
				break;
			// Any color space type without a case throws NotImplementedException.
			default:
				throw new NotImplementedException(TeltanexHelper.InsertSolution(1506));
			}
			// The mask flag is stored on every constructed reader, not only on the gray one that
			// also receives it in its constructor.
			pixelProvider.isMask = isMask;
			return pixelProvider;
		}

		protected bool isMask;

		protected PdfVisualImage image;
	}
}
