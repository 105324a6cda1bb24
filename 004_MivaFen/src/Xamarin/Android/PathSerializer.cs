/*
 * Walks a PDF content stream's operators, keeping a stack of graphics states, and collects the
 * images drawn along the way, both image XObjects and inline images, each with its corner points
 * on the page and its resolution. Form XObjects are parsed by a nested parser of the same type
 * that starts from the current state and shares the list of open forms; its images are appended to
 * this parser's list. Callers set EnableRegistry, run the parse inherited from the base class,
 * then read DeployConnection.
 */
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Imaging;

namespace MivaFen.Xamarin.Android
{
	internal class PathSerializer : PdfContentParser
	{
		/// <summary>
		/// When true, image XObjects are fully decoded; when false only header fields are copied.
		/// It is also passed to inline image handling and to nested parsers.
		/// </summary>
		private bool decodeImages;
		private List<PdfVisualImage> images;
		/// <summary>
		/// Forms currently being parsed, innermost last; nested parsers get this same list
		/// instance, so the check covers the whole chain.
		/// </summary>
		private List<PdfCosStream> openForms;

		internal PathSerializer(PdfContentStreamContainer container, byte[] buffer) : base(container, buffer)
		{
			images = new List<PdfVisualImage>();
			openForms = new List<PdfCosStream>();
		}

		internal PathSerializer(PdfContentStreamContainer container, PdfGraphicsState state, byte[] buffer) : base(container, state, buffer)
		{
			images = new List<PdfVisualImage>();
			openForms = new List<PdfCosStream>();
		}

		/// <summary>
		/// Compares by reference, so it tests whether this exact stream object is already on the
		/// open chain.
		/// </summary>
		private bool IsFormOpen(PdfCosStream form)
		{
			for (int i = 0; i < openForms.Count; i++)
			{
				if (ReferenceEquals(openForms[i], form))
				{
					return true;
				}
			}

			return false;
		}

		internal bool EnableRegistry
		{
			get
			{
				return decodeImages;
			}

			set
			{
				decodeImages = value;
			}
		}

		internal List<PdfVisualImage> DeployConnection
		{
			get
			{
				return images;
			}
		}

		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
		{
			// q: the new top is built from the current top, so later changes before the matching Q
			// touch only the new state.
			if (op == PdfContentStreamOperatorType.SaveGraphicsState)
			{
				var newState = new PdfGraphicsState();
				newState.UpdateFromGraphicsState(graphicsState.Peek());
				graphicsState.Push(newState);
				return; 
			}

			if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
			{
				// The bottom state is never popped, so a Q without its q cannot empty the stack
				// that later operators Peek.
				if (graphicsState.Count > 1)
				{
					var unused = graphicsState.Pop();
				}
				return;
			}

			if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
			{
				var m = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
				var ctm = graphicsState.Peek().CTM;
				ctm.Multiply(m);
				return; 
			}

			if (op == PdfContentStreamOperatorType.DisplayXObject)
			{
				var name = objectOperands[0] as PdfCosName;
				// Looks the name up in the XObject resources of the current context; anything that
				// is not a stream gives null and the operator is ignored.
				var dict = PdfContentStreamContainer.ReplaceAddin(context as PdfCosDictionary, PdfNames.XObject, name) as PdfCosStream;

				if (dict != null)
				{
					var state = graphicsState.Peek();
					var subtype = dict.ToggleDrive("Subtype", "");

					if (subtype == "Image")
					{
						PdfVisualImage image = null;

						if (decodeImages)
						{
							image = PdfImageDecoder.Decode(dict, false, true, false, null);
						}
						else
						{
							image = new PdfVisualImage();
							image.BitsPerComponent = dict.ClosePage(PdfNames.BitsPerComponent, 0);
							var colorSpace = dict[PdfNames.ColorSpace];

							if (colorSpace != null)
							{
								image.ColorSpace = PdfColorSpace.CreateFromCosColorSpace(colorSpace);
							}

							image.IsImageMask = dict.GetKeyValueAsBool(PdfNames.ImageMask, false);
							image.CosStream = dict;
						}

						image.ImageID = name.Value;
						// Images fill the unit square in user space, so mapping its corners
						// through the CTM gives the placed shape; a CTM scaling by 200 and 100 and
						// moving by (50, 60) sends (1, 1) to (250, 160).
						var imageCorners = new PdfPoint[] { new PdfPoint(0, 0), new PdfPoint(1, 0), new PdfPoint(1, 1), new PdfPoint(0, 1) };
						state.CTM.TransformPoints(imageCorners);
						image.ImageCorners = imageCorners;
						image.Width = dict.ClosePage("Width", 0);
						image.Height = dict.ClosePage("Height", 0);

						// Pixels per inch at 72 points per inch: 600 pixels shown over 200 points
						// gives 216; a zero display size leaves DPI untouched.
						if (image.DisplayWidth != 0)
						{
							image.DpiX = image.Width * 72 / image.DisplayWidth;
						}

						if (image.DisplayHeight != 0)
						{
							image.DpiY = image.Height * 72 / image.DisplayHeight;
						}

						// The mask takes the parent's placement, so its DPI is its own pixel size
						// over the parent's display size.
						if (image.Mask != null)
						{
							image.Mask.DisplayWidth = image.DisplayWidth;
							image.Mask.DisplayHeight = image.DisplayHeight;
							image.Mask.ImageCorners = imageCorners;

							if (image.Mask.DisplayWidth != 0)
							{
								image.Mask.DpiX = image.Mask.Width * 72 / image.Mask.DisplayWidth;
							}

							if (image.Mask.DisplayHeight != 0)
							{
								image.Mask.DpiY = image.Mask.Height * 72 / image.Mask.DisplayHeight;
							}
						}

						images.Add(image);
					}
					else if (subtype == "Form" && !IsFormOpen(dict))
					{
						var matrix = dict[PdfNames.Matrix] as PdfCosArray;

						if (matrix != null)
						{
							var m = new PdfMatrix(matrix.UncheckDeployment());
							state = PdfGraphicsState.Create(state);
							state.CTM.Multiply(m);
						}

						var parser = new PathSerializer(contentStreamContainer, state, workBuffer);
						// Parent links the form to the invoking context only while its content is
						// parsed and is set back to null afterwards.
						dict[PdfNames.Parent] = context as PdfCosDictionary;
						parser.Context = dict;
						parser.EnableRegistry = decodeImages;
						parser.openForms = openForms;
						// Pushed before parsing and popped in finally, so an exception from the
						// nested parse still leaves the shared list as it was.
						openForms.Add(dict);

						try
						{
							parser.ParseContent(dict.DecodedStream, false, true);
						}
						finally
						{
							openForms.RemoveAt(openForms.Count - 1);
						}

						dict[PdfNames.Parent] = null;

						for (int i = 0; i < parser.DeployConnection.Count; i++)
						{
							images.Add(parser.DeployConnection[i]);
						}
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginImage)
			{
				var dict = timerInitialized.FreeFunction(workBuffer, 0, 0);
				var image = new PdfVisualImage();
				image.ImageID = null;
				var imageCorners = new PdfPoint[] { new PdfPoint(0, 0), new PdfPoint(1, 0), new PdfPoint(1, 1), new PdfPoint(0, 1) };
				var state = graphicsState.Peek();
				state.CTM.TransformPoints(imageCorners);
				image.ImageCorners = imageCorners;
				// Inline images may use the abbreviated keys W, H, CS and BPC; the full key is
				// tried first and a zero or missing value falls back to the short one.
				image.Width = dict.ClosePage("Width", 0);

				if (image.Width == 0)
				{
					image.Width = dict.ClosePage("W", 0);
				}

				image.Height = dict.ClosePage("Height", 0);

				if (image.Height == 0)
				{
					image.Height = dict.ClosePage("H", 0);
				}

				if (image.DisplayWidth != 0)
				{
					image.DpiX = image.Width * 72 / image.DisplayWidth;
				}

				if (image.DisplayHeight != 0)
				{
					image.DpiY = image.Height * 72 / image.DisplayHeight;
				}

				// One separator byte precedes the image data; when it is CR followed by LF both
				// are consumed so the data starts at the right byte.
				int c = timerInitialized.ExtractControl.ReadByte();

				if (c == '\r')
				{
					if (timerInitialized.ExtractControl.Peek() == '\n')
					{
						c = timerInitialized.ExtractControl.ReadByte();
					}
				}

				// With no image data returned, color space and bit depth come from the dictionary
				// instead, again with short-key fallbacks.
				PdfVisualImage imageData = HandleInlineImage(new PdfContentStreamContainer(context as PdfCosDictionaryContainer), dict, decodeImages, null);

				if (imageData != null)
				{
					image.ImageStream = imageData.ImageStream;
					image.ColorSpace = imageData.ColorSpace; 
					image.BitsPerComponent = imageData.BitsPerComponent;
				}
				else
				{
					var colorSpace = dict[PdfNames.ColorSpace];
					if (colorSpace == null)
					{
						colorSpace = dict["CS"];
					}
					if (colorSpace != null)
					{
						image.ColorSpace = PdfColorSpace.CreateFromCosColorSpace(colorSpace);
					}

					image.BitsPerComponent = dict.ClosePage(PdfNames.BitsPerComponent, 0);

					if (image.BitsPerComponent == 0)
					{
						image.BitsPerComponent = dict.ClosePage("BPC", 0);
					}
				}

				images.Add(image);
			}
		}
	}
}
