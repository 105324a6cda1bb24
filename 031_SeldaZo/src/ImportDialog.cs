/*
 * Samples image pixels along a horizontal span mapped through a transform matrix. ToolbarLoader
 * turns the span's transformed end points into per-axis steppers in fixed point with 8 fraction
 * bits, and the two MethodFactory subclasses read the current position for each output pixel,
 * clamp it to the image and pack the stored bytes into one int. EmulatorToken keeps a list of
 * ProjectSerializer items and prunes it with their ExtractReference checks. ImageAttribute does a
 * bounds-checked table lookup.
 */
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Graphics;

namespace SeldaZo
{
	class ToolbarLoader
	{
		private const int FractionBits = 8;
		/// <summary>
		/// Equal to 1 &lt;&lt; FractionBits: coordinates are kept times 256, so 3.5 becomes 896,
		/// and a right shift by 8 gives back 3.
		/// </summary>
		private const int FixedScale = 256;

		private PdfMatrix matrix;
		private PluginQueue xStepper;
		private PluginQueue yStepper;

		internal ToolbarLoader(PdfMatrix matrix)
		{
			this.matrix = matrix;
		}

		private ToolbarLoader(PdfMatrix matrix, double x, double y, int length)
			:this(matrix)
		{
			ExtractReference(x, y, length);
		}

		internal PdfMatrix RebuildStore
		{
			get
			{
				return matrix;
			}
		}

		/// <summary>
		/// Transforms (x, y) and (x + length, y), rounds each to fixed point by adding 0.5 before
		/// truncating, and starts one stepper per axis covering length steps between them; for
		/// example, a = 2.0 becomes 512.
		/// </summary>
		internal void ExtractReference(double x, double y, int length)
		{
			double a = x;
			double b = y;
			matrix.TransformPoint(ref a, ref b);
			int x0 = (int)(a * FixedScale + 0.5);
			int y0 = (int)(b * FixedScale + 0.5);
			a = x + length;
			b = y;
			matrix.TransformPoint(ref a, ref b);
			int x1 = (int)(a * FixedScale + 0.5);
			int y1 = (int)(b * FixedScale + 0.5);
			xStepper = new PluginQueue(x0, x1, length);
			yStepper = new PluginQueue(y0, y1, length);
		}

		/// <summary>
		/// The new steppers start from the current stepped positions, so the next span carries on
		/// from where the last one stopped.
		/// </summary>
		internal void ProcessMemory(double x, double y, int length)
		{
			matrix.TransformPoint(ref x, ref y);
			xStepper = new PluginQueue(xStepper.EnableQueue, (int)(x * FixedScale + 0.5), length);
			yStepper = new PluginQueue(yStepper.EnableQueue, (int)(y * FixedScale + 0.5), length);
		}

		/// <summary>
		/// Replaces both steppers in place and returns the same instance; AttachPartition calls it
		/// once per pixel after that pixel is read.
		/// </summary>
		public static ToolbarLoader EnableQueue(ToolbarLoader loader)
		{
			loader.xStepper = PluginQueue.FormatAssistant(loader.xStepper);
			loader.yStepper = PluginQueue.FormatAssistant(loader.yStepper);
			return loader;
		}

		/// <summary>
		/// The values are in fixed point, so callers shift them right by 8 to get pixel indices.
		/// </summary>
		internal void FormatAssistant(ref int x, ref int y)
		{
			x = xStepper.EnableQueue;
			y = yStepper.EnableQueue;
		}
	}

	class AssistantToken : MethodFactory
	{
		internal AssistantToken(PdfVisualImage image, ToolbarLoader loader, byte alpha)
			:base(image, loader, alpha)
		{
			optionsLength = 4;
		}

		internal override void AttachPartition(int[] pixels, int offset, int x, int y, int count)
		{
			// The span starts at (x, y) shifted by the base-class offsets, and count is used as
			// the step length.
			lastFont.ExtractReference(x + parentSyncObject, y + versionInstance, count);
			byte[] s = (childManager.ImageStream as PdfImageStream).Strips[0];
			int imageWidth = childManager.Width;
			int imageHeight = childManager.Height;
			// A do-while always writes at least one pixel, even when count is zero.
			do
			{
				int px = 0;
				int py = 0;
				lastFont.FormatAssistant(ref px, ref py);
				int x0 = px >> 8;
				int y0 = py >> 8;
				// Clamping makes any position outside the image repeat the edge pixel rather than
				// read past the strip.
				if (x0 < 0)
					x0 = 0;
				if (x0 >= imageWidth)
					x0 = imageWidth - 1;
				if (y0 < 0)
					y0 = 0;
				if (y0 >= imageHeight)
					y0 = imageHeight - 1;
				// Rows are stored bottom-up: with width 10, height 5, x0 2, y0 0 and 4 bytes per
				// pixel, s0 = ((5-0-1)*10+2)*4 = 168.
				int s0 = ((childManager.Height - y0 - 1) * imageWidth + x0) * optionsLength;
				// Byte 3 goes to the top byte, and bytes 0, 1 and 2 fill the next three bytes
				// down.
				pixels[offset] = (s[s0 + 3] << 24) + (s[s0 + 0] << 16) + (s[s0 + 1] << 8) + s[s0 + 2];
			  offset++;
				lastFont = ToolbarLoader.EnableQueue(lastFont);
        count--;
			} while (count > 0);
		}
	}

	class MenuCollection : MethodFactory
	{
		internal MenuCollection(PdfVisualImage image, ToolbarLoader loader, byte alpha)
			: base(image, loader, alpha)
		{
			optionsLength = 3;
		}

		internal override void AttachPartition(int[] pixels, int offset, int x, int y, int count)
		{
			lastFont.ExtractReference(x + parentSyncObject, y + versionInstance, count);
			byte[] s = (childManager.ImageStream as PdfImageStream).Strips[0];
			int imageWidth = childManager.Width;
			int imageHeight = childManager.Height;
			do
			{
				int px = 0;
				int py = 0;
				lastFont.FormatAssistant(ref px, ref py);
				int x0 = px >> 8;
				int y0 = py >> 8;
				if (x0 < 0)
					x0 = 0;
				if (x0 >= imageWidth)
					x0 = imageWidth - 1;
				if (y0 < 0)
					y0 = 0;
				if (y0 >= imageHeight)
					y0 = imageHeight - 1;
				int s0 = ((childManager.Height - y0 - 1) * imageWidth + x0) * optionsLength;
				// Three-byte pixels carry no fourth byte, so the top byte comes from lineToken.
				pixels[offset] = (lineToken << 24) + (s[s0 + 0] << 16) + (s[s0 + 1] << 8) + s[s0 + 2];
			  offset++;
				lastFont = ToolbarLoader.EnableQueue(lastFont);
        count--;
			} while (count > 0);
		}
	}

	class ImageEditor : ProjectSerializer
	{
		internal int handlerCollection;
		internal ImageEditor activeVariable;

		internal ImageEditor(double x, double y, int value)
			: base(x, y)
		{
			handlerCollection = value;
		}
	}

	class EmulatorToken
	{
		internal List<ProjectSerializer> activeName;

		internal EmulatorToken()
		{
			activeName = new List<ProjectSerializer>();
		}

		/// <summary>
		/// Before appending, drops the current last item if its predecessor's ExtractReference
		/// rejects it, so only the newest item has not yet been checked.
		/// </summary>
		internal void EnableMenuItem(ProjectSerializer item)
		{
		  int count = activeName.Count;
			if (count > 1)
			{
				if (!activeName[count - 2].ExtractReference(activeName[count - 1]))
					activeName.RemoveAt(count - 1);
			}
			
			activeName.Add(item);
		}

		/// <summary>
		/// Replaces the last item, or adds it when the list is empty.
		/// </summary>
		internal void CloseAssistant(ProjectSerializer item)
		{
			if (activeName.Count > 0)
			{
				activeName[activeName.Count - 1] = item;
				return;
			}
			
			activeName.Add(item);
		}
				
		/// <summary>
		/// Each failed check removes the item before the last one: [A,B,C] with B rejecting C
		/// becomes [A,C]. When closed, trailing items are dropped while they reject the first item.
		/// </summary>
		internal void LoadImage(bool closed)
		{
			ProjectSerializer a;
			int count = activeName.Count;
			while (count > 1)
			{
				if (activeName[count - 2].ExtractReference(activeName[count - 1]))
					break;
				a = activeName[count - 1];
				activeName.RemoveAt(count - 1);
				count = activeName.Count;
				activeName[count - 1] = a;
			}
			if (closed)
			{
				for (; count > 1; count = activeName.Count)
				{
					if (activeName[count - 1].ExtractReference(activeName[0]))
		  			break;
					activeName.RemoveAt(count - 1);	
				}
			}			
		}
	}

	class ImageAttribute
	{
		internal uint activeName;
		internal ushort[] keywordsDisposed;
		internal ushort[] filterID;
		internal uint cancelCollection;

		public ImageAttribute()
		{
		}

		/// <summary>
		/// Codes above cancelCollection return 0 instead of indexing filterID.
		/// </summary>
		internal ushort ResolveNode(ushort code)
		{
			ushort a = 0;
			
			if (code <= cancelCollection)
				a = filterID[code];

			return a;
		}
	}
}
