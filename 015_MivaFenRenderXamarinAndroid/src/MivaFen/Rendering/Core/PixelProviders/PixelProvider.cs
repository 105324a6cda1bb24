/*
 * Base for reading single pixel values from an image, plus the factory that picks a subclass by
 * color space. Subclasses override UnregisterPane to read a pixel at x and y. ReduceActivator sets
 * isMask on the chosen provider after construction, which is why subclass constructors do not have
 * to.
 */
using System;
using System.ComponentModel;
using MivaFen.Content;
using MivaFen.Graphics;
using MivaFen.Render.Xamarin.Android;


namespace MivaFen.Rendering.Core.PixelProviders
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract partial class PixelProvider
	{
		protected bool isMask;
		protected PdfVisualImage image;

		protected PixelProvider(PdfVisualImage image)
		{
			this.image = image;
			this.isMask = false;
		}

		internal bool PrintComponent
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
		/// Splits a linear index into column and row using the image width: width 10 and index 25
		/// give x 5 and y 2.
		/// </summary>
		internal void RebuildAddin(int index, byte[] data, int offset)
		{
			int x = index % this.image.Width;
			int y = index / this.image.Width;
			AttachCondition(x, y, data, offset);
		}

		/// <summary>
		/// A null color space counts as DeviceGray. An ICC space is replaced by its alternate, and
		/// an alternate that is itself ICC is resolved by component count: 1 gray, 3 RGB, 4 CMYK.
		/// Lab uses the RGB provider. Types with no case throw NotSupportedException.
		/// </summary>
		internal static PixelProvider ReduceActivator(PdfVisualImage image, bool isMask)
		{
			PixelProvider provider = null;
			PdfColorSpaceType colorSpaceType = PdfColorSpaceType.DeviceGray;
			if(image.ColorSpace != null)
			{
				colorSpaceType = image.ColorSpace.Type;
				if(colorSpaceType == PdfColorSpaceType.Icc)
				{
					PdfIccColorSpace iccColorSpace = image.ColorSpace as PdfIccColorSpace;
					colorSpaceType = iccColorSpace.AlternateColorSpace.Type;
					if(colorSpaceType == PdfColorSpaceType.Icc)
					{
						switch(iccColorSpace.ColorComponents)
						{
							case 1:
								colorSpaceType = PdfColorSpaceType.DeviceGray;
								break;
							case 3:
								colorSpaceType = PdfColorSpaceType.DeviceRgb;
								break;
							case 4:
								colorSpaceType = PdfColorSpaceType.DeviceCmyk;
								break;
						}
					}
				}
			}

			switch(colorSpaceType)
			{
				case PdfColorSpaceType.DeviceRgb:
				case PdfColorSpaceType.CalRgb:
					provider = new ReferenceInvoker(image);
					break;
				case PdfColorSpaceType.DeviceCmyk:
					provider = new ProcessAttribute(image);
					break;
				case PdfColorSpaceType.DeviceGray:
				case PdfColorSpaceType.CalGray:
					provider = new ClientResolver(image, isMask);
					break;
				case PdfColorSpaceType.Indexed:
					provider = new NetworkStack(image);
					break;
				case PdfColorSpaceType.Separation:
					provider = new SelectionManager(image);
					break;
				case PdfColorSpaceType.DeviceN:
					provider = new TextFileInfo(image);
					break;
				case PdfColorSpaceType.Lab:
					provider = new ReferenceInvoker(image);
					break;
				case PdfColorSpaceType.Icc:
					break;
				default:
					throw new NotSupportedException(GroupTable.IncreaseToolbox(3947));
			}

			provider.isMask = isMask;
			return provider;
		}
	}
}
