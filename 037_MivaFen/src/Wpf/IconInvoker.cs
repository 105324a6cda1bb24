/*
 * Walks a content stream and records each drawn image as a PdfVisualImage, covering both image
 * XObjects and inline images. It follows q, Q and cm so it can map each image's unit square
 * through the current transformation matrix into four corner points. For other XObjects whose
 * subtype matches, it applies their Matrix and parses them with a nested IconInvoker, appending
 * its results and guarding against cycles through the ancestors set. DisposeActivator decides
 * whether images are fully decoded or only described by their dictionary values.
 */
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Imaging;

namespace MivaFen.Wpf
{
	/// <summary>
	/// Content parser that extracts images from a content stream.
	/// </summary>
	internal class IconInvoker : PdfContentParser
	{
		/// <summary>
		/// When true, image XObjects go through PdfImageDecoder and inline images are decoded by
		/// HandleInlineImage. Otherwise only size, bit depth, color space and mask flag are read.
		/// </summary>
		private          bool                          decodeImages;
		/// <summary>
		/// Images in drawing order, with those from nested XObjects appended where the XObject is
		/// drawn.
		/// </summary>
		private readonly List<PdfVisualImage> images;

		/// <summary>
		/// Creates instance of IconInvoker.
		/// </summary>
		internal IconInvoker(PdfContentStreamContainer container, byte[] buffer) : base(container, buffer)
		{
			images = new List<PdfVisualImage>();
		} // IconInvoker


		/// <summary>
		/// Used for nested XObjects so the child starts from the caller's graphics state rather
		/// than a new one.
		/// </summary>
		internal IconInvoker(PdfContentStreamContainer container, PdfGraphicsState state, byte[] buffer) : base(container, state, buffer)
		{
			images = new List<PdfVisualImage>();
		} // IconInvoker


		internal bool DisposeActivator
		{
			get
			{
				return decodeImages;
			}
			set
			{
				decodeImages = value;
			}
		} // DisposeActivator


		/// <summary>
		/// Gets extracted images.
		/// </summary>
		internal List<PdfVisualImage> RemoveAssistant
		{
			get
			{
				return images;
			}
		} // RemoveAssistant



		/// <summary>
		/// Handles content stream operator.
		/// </summary>
		/// <param name="op">Operator type.</param>
		/// <param name="doubleOperands">Double operands.</param>
		/// <param name="objectOperands">Object operands.</param>
		/// <param name="ancestors">Ancestors.</param>
		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{
			// q pushes a new state filled from the current top, so changes made before the
			// matching Q do not affect the outer state.
			if (op == PdfContentStreamOperatorType.SaveGraphicsState)
			{
				var graphicsState = new PdfGraphicsState();
				graphicsState.UpdateFromGraphicsState(this.graphicsState.Peek());
				this.graphicsState.Push(graphicsState);
			} // if
			else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
			{
				this.graphicsState.Pop();
			} // else if
			else if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
			{
				// The six matrix values are read from indices 1 through 6 of doubleOperands and
				// multiplied into the current CTM.
				var matrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5],
					doubleOperands[6]);
				graphicsState.Peek().CTM.Multiply(matrix);
			} // else if
			else if (op == PdfContentStreamOperatorType.DisplayXObject)
			{
				// ReSharper disable once SuspiciousTypeConversion.Global
				var xObjectName   = objectOperands[0] as PdfCosName;
				var xObjectStream = PdfContentStreamContainer.OpenEmulator(context as PdfCosDictionary, PdfNames.XObject, xObjectName) as PdfCosStream;
				if (xObjectStream != null)
				{
					// The current top state supplies the CTM used for corners, and the starting
					// state for nested XObjects.
					var gs  = graphicsState.Peek();
					string subtype = xObjectStream.ReduceStore(FunctionContext.SearchEditor(510), "");
					if (subtype == FunctionContext.SearchEditor(13389))
					{
						PdfVisualImage image = null;
						// Full decoding produces pixel data. The else branch only copies bit
						// depth, color space and the image mask flag, with 0 or false when a key
						// is absent.
						if (decodeImages)
						{
							image = PdfImageDecoder.Decode(xObjectStream, false, true, false, null);
						} // if
						else
						{
							image                = new PdfVisualImage();
							image.BitsPerComponent = xObjectStream.GenerateIcon(PdfNames.BitsPerComponent, 0);
							// ReSharper disable once SuspiciousTypeConversion.Global
							var csObj = xObjectStream[PdfNames.ColorSpace];
							if (csObj != null)
							{
								// ReSharper disable once SuspiciousTypeConversion.Global
								image.ColorSpace = PdfColorSpace.CreateFromCosColorSpace(csObj);
							} // if
							image.IsImageMask = xObjectStream.GetKeyValueAsBool(PdfNames.ImageMask, false);
						} // else
						image.CosStream = xObjectStream;
						image.ImageID   = xObjectName.Value;
						// The image occupies the unit square in its own space, so transforming
						// these four points by the CTM gives where it lands on the page.
						var corners = new[]
						{
							new PdfPoint(0, 0), new PdfPoint(1, 0), new PdfPoint(1, 1), new PdfPoint(0, 1)
						};
						gs.CTM.TransformPoints(corners);
						image.ImageCorners = corners;
						image.Width        = xObjectStream.GenerateIcon(FunctionContext.SearchEditor(24812), 0);
						image.Height       = xObjectStream.GenerateIcon(FunctionContext.SearchEditor(24825), 0);
						// DPI is pixels per 72 display units, for example 600 * 72 / 144 = 300. A
						// zero display size skips the division and leaves DPI unset.
						if (image.DisplayWidth != 0)
						{
							image.DpiX = image.Width * 72 / image.DisplayWidth;
						} // if
						if (image.DisplayHeight != 0)
						{
							image.DpiY = image.Height * 72 / image.DisplayHeight;
						} // if
						// The mask is given the image's display size and corners, but its DPI
						// comes from its own pixel size.
						if (image.Mask != null)
						{
							image.Mask.DisplayWidth  = image.DisplayWidth;
							image.Mask.DisplayHeight = image.DisplayHeight;
							image.Mask.ImageCorners  = corners;
							if (image.Mask.DisplayWidth != 0)
							{
								image.Mask.DpiX = image.Mask.Width * 72 / image.Mask.DisplayWidth;
							} // if
							if (image.Mask.DisplayHeight != 0)
							{
								image.Mask.DpiY = image.Mask.Height * 72 / image.Mask.DisplayHeight;
							} // if
						} // if
						images.Add(image);
					} // if
					else if (subtype == FunctionContext.SearchEditor(14802))
					{
						// This XObject is already being parsed further up the chain, so entering
						// it again would loop without end.
						if (ancestors.Contains(xObjectStream))
						{
							return;
						}
						ancestors.Add(xObjectStream);
						// ReSharper disable once SuspiciousTypeConversion.Global
						var matrix = xObjectStream[PdfNames.Matrix] as PdfCosArray;
						// A Matrix entry is combined with the state from PdfGraphicsState.Create
						// rather than with the current top. Without it, the child receives the
						// current top state as it is.
						if (matrix != null)
						{
							var mtx = new PdfMatrix(matrix.AllocateBuilder());
							gs = PdfGraphicsState.Create(gs);
							gs.CTM.Multiply(mtx);
						} // if
						var analyzer = new IconInvoker(contentStreamContainer, gs, workBuffer);
						// Parent is linked only for the nested parse so resource lookups can reach
						// the enclosing context, then unlinked.
						xObjectStream[PdfNames.Parent] = context as PdfCosDictionary;
						analyzer.Context = xObjectStream;
						analyzer.DisposeActivator = decodeImages;
						analyzer.ParseContent(xObjectStream.DecodedStream, false, true, ancestors);
						xObjectStream[PdfNames.Parent] = null;
						for (int i = 0; i < analyzer.RemoveAssistant.Count; i++)
						{
							images.Add(analyzer.RemoveAssistant[i]);
						} // for
						// Removed after the nested parse so a later, separate use of the same
						// XObject is processed again.
						ancestors.Remove(xObjectStream);
					} // else if
				} // if
			} // else if
			else if (op == PdfContentStreamOperatorType.BeginImage)
			{
				// ReSharper disable once SuspiciousTypeConversion.Global
				var imgDict = parentFilter.PublishComponent(workBuffer, 0, 0);
				// Inline images have no resource name, hence the null ImageID; their corners come
				// from the current CTM just like XObjects.
				var image   = new PdfVisualImage();
				image.ImageID = null;
				var corners = new[]
				{
					new PdfPoint(0, 0), new PdfPoint(1, 0), new PdfPoint(1, 1), new PdfPoint(0, 1)
				};
				graphicsState.Peek().CTM.TransformPoints(corners);
				image.ImageCorners = corners;
				// Each size is looked up under a second key when the first gives 0.
				image.Width        = imgDict.GenerateIcon(FunctionContext.SearchEditor(24812), 0);
				if (image.Width == 0)
				{
					image.Width = imgDict.GenerateIcon(FunctionContext.SearchEditor(13692), 0);
				}
				image.Height = imgDict.GenerateIcon(FunctionContext.SearchEditor(24825), 0);
				if (image.Height == 0)
				{
					image.Height = imgDict.GenerateIcon(FunctionContext.SearchEditor(26062), 0);
				}
				if (image.DisplayWidth != 0)
				{
					image.DpiX = image.Width * 72 / image.DisplayWidth;
				} // if
				if (image.DisplayHeight != 0)
				{
					image.DpiY = image.Height * 72 / image.DisplayHeight;
				} // if
	            // Consumes the whitespace byte after the dictionary, and an LF when it follows a
	            // CR, so HandleInlineImage starts at the image data.
	            if (parentFilter.CopyAddin.ReadByte() == '\r')
	            {
	                if (parentFilter.CopyAddin.Peek() == '\n')
	                {
	                    parentFilter.CopyAddin.ReadByte();
	                }
	            }
				// When HandleInlineImage returns null, the metadata is taken from the inline
				// dictionary instead, with an alternate key tried for color space and bit depth.
				var inlineImage = HandleInlineImage(new PdfContentStreamContainer(context as PdfCosDictionaryContainer), imgDict, decodeImages, null); 
				if (inlineImage != null)
				{
					image.ImageStream    = inlineImage.ImageStream;
					image.ColorSpace     = inlineImage.ColorSpace;
					image.BitsPerComponent = inlineImage.BitsPerComponent;
				} // if
				else
				{
					// ReSharper disable once SuspiciousTypeConversion.Global
					PdfCosObject csObj = imgDict[PdfNames.ColorSpace];
					if (csObj == null)
					{
						// ReSharper disable once SuspiciousTypeConversion.Global
						csObj = imgDict[FunctionContext.SearchEditor(453827)];
					}
					if (csObj != null)
					{
						image.ColorSpace = PdfColorSpace.CreateFromCosColorSpace(csObj);
					} // if
					image.BitsPerComponent = imgDict.GenerateIcon(PdfNames.BitsPerComponent, 0);
					if (image.BitsPerComponent == 0)
					{
						image.BitsPerComponent = imgDict.GenerateIcon(FunctionContext.SearchEditor(610986), 0);
					}
				} // else
				// Inline images are recorded even when decoding returned nothing.
				images.Add(image);
			} // else if
		} // HandleOperator
	} // IconInvoker
}
