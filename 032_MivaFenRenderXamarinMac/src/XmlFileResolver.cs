/*
 * Keeps a gray surface with an alpha byte after each gray byte, two bytes per pixel: even indices
 * hold gray and odd indices hold alpha. The Gray8 and RGBA surfaces produce it when copying or
 * converting, and its methods change only their own half of each byte pair.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;
using System.ComponentModel;
namespace MivaFen.Render.Xamarin.Mac
{
	internal class XmlFileResolver : PdfStripRenderingSurface<byte>
	{
		internal XmlFileResolver(int width, int height) : this(0, 0, width, height)
		{
		}
		internal XmlFileResolver() : this(0, 0, 0, 0)
		{
		}
		internal XmlFileResolver(int x, int y, int width, int height) : this(null, x, y, width, height)
		{
		}
		/// <summary>
		/// pixelSize 2 sets the step in Clear and SetColorForOpaquePixels and the size check in
		/// AllocateResource.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal XmlFileResolver(byte[][] bitmap, int x, int y, int width, int height) : base(bitmap, x, y, width, height)
		{
			type = PdfRenderingSurfaceType.Gray8;
			pixelSize = 2;
			if (bitmap == null)
				TestStub(x, y, width, height);
			hasAlphaChannel = true;
			channelCount = 1;
		}
		/// <summary>
		/// Creates count DeploymentTree objects bound to this surface and stores them in
		/// parentManager.
		/// </summary>
		internal override void ListDatabase(int count)
		{
			StubScope[] lines = new DeploymentTree[count];
			parentManager = lines;
			for (int i = 0; i < count; i++)
				parentManager[i] = new DeploymentTree(this);
		}
		internal override void TestStub(int x, int y, int width, int height)
		{
			base.TestStub(x, y, width, height);
		}
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			// Gray becomes the integer mean of r, g and b, and alpha takes a as given.
			var c = (byte)((r + g + b) / 3);
			foreach (var line in Bitmap)
			{
				var i = 0;
				while (i < line.Length)
				{
					line[i] = c;
					line[i + 1] = a;
					i += pixelSize;
				}
			}
		}
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public override void SetColorForOpaquePixels(int argb)
		{
			var r = (byte)((argb & 0xff0000) >> 16);
			var g = (byte)((argb & 0xff00) >> 8);
			var b = (byte)(argb & 0xff);
			var c = (byte)((r + g + b) / 3);
			foreach (var line in Bitmap)
			{
				var j = 0;
				while (j < line.Length)
				{
					// Only pixels with nonzero alpha are recoloured, so any partly covered pixel
					// counts as opaque here. The top byte of argb is not used.
					if (line[j + 1] != 0)
						line[j] = c;
					j += pixelSize;
				}
			}
		}
		internal override void DisconnectPlugin()
		{
		}
		internal override bool AllocateResource(int width, int height)
		{
			var lines = (byte[][])Bitmap;
			return !(lines.Length < height) && !(lines[0].Length < width * pixelSize);
		}
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			var newSurface = new XmlFileResolver(x, y, width, height);
			if (copyData)
			{
				var pixels = (byte[][])Bitmap;
				var newPixels = (byte[][])newSurface.Bitmap;
				for (int i = 0; i < height; i++)
					Array.Copy(pixels[y - Bounds.Y1 + i], (x - Bounds.X1) * 2, newPixels[i], 0, width * 2);
			}
			return newSurface;
		}
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public override void AdjustAlpha(byte alpha)
		{
			foreach (var line in Bitmap)
			{
				for (int i = 0; i < line.Length; i+=2)
					line[i + 1] = (byte)((255 + line[i + 1] * alpha) >> 8);
			}
		}
	}
}
