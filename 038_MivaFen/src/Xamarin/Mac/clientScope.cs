/*
 * Walks a PDF content stream and records one PdfVisualImage per image it draws, in drawing order,
 * in the list exposed as ShowContext. HandleOperator mirrors the graphics-state stack and current
 * transformation matrix so that each image's placed corners can be computed. Named XObjects found
 * in the context's resources either become image records or are parsed as nested content by a new
 * ClientScope, whose images are appended here. Inline images are read from the parser's buffer.
 * BuildNode chooses between fully decoding XObject images and reading only their metadata.
 */
using System;
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Imaging;

namespace MivaFen.Xamarin.Mac
{
	internal class ClientScope : PdfContentParser
	{
		/// <summary>
		/// When true, XObject images go through PdfImageDecoder.Decode; the flag is also passed to
		/// nested scopes and to inline-image handling.
		/// </summary>
		private bool rootLine;

		/// <summary>
		/// Collected images in drawing order, including those gathered by nested scopes.
		/// </summary>
		private List<PdfVisualImage> messageHandle;

		internal bool BuildNode
		{
			get
			{
				return rootLine;
			}
			set
			{
				rootLine = value;
			}
		}

		internal List<PdfVisualImage> ShowContext
		{
			get
			{
				return messageHandle;
			}
		}

		internal ClientScope(PdfContentStreamContainer previousFilter, byte[] firstValues)
			: base(previousFilter, firstValues)
		{
			messageHandle = new List<PdfVisualImage>();
		}

		internal ClientScope(PdfContentStreamContainer previousFilter, PdfGraphicsState firstValues, byte[] lockHandle)
			: base(previousFilter, firstValues, lockHandle)
		{
			messageHandle = new List<PdfVisualImage>();
		}

		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{
			if (op == PdfContentStreamOperatorType.SaveGraphicsState)
			{
				// Pushes a new state updated from the top one, so the matching restore drops only
				// what changed after this point.
				PdfGraphicsState pdfGraphicsState = new PdfGraphicsState();
				pdfGraphicsState.UpdateFromGraphicsState(graphicsState.Peek());
				graphicsState.Push(pdfGraphicsState);
			}
			else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
			{
				graphicsState.Pop();
			}
			else if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
			{
				// The six matrix values are read from indices 1 through 6 of doubleOperands and
				// multiplied into the top state's CTM.
				PdfMatrix pdfMatrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
				graphicsState.Peek().CTM.Multiply(pdfMatrix);
			}
			else if (op == PdfContentStreamOperatorType.DisplayXObject)
			{
				PdfCosName pdfCosName = objectOperands[0] as PdfCosName;
				PdfCosStream pdfCosStream = PdfContentStreamContainer.ExtractFunction(context as PdfCosDictionary, PdfNames.XObject, pdfCosName) as PdfCosStream;
				// A name with no matching stream in the resources is skipped.
				if (pdfCosStream == null)
				{
					return;
				}
				PdfGraphicsState pdfGraphicsState2 = graphicsState.Peek();
				string text = pdfCosStream.OrderAssistant(MemoryContext.AttachToolbar(439), "");
				if (text == MemoryContext.AttachToolbar(12840))
				{
					PdfVisualImage pdfVisualImage = null;
					if (rootLine)
					{
						pdfVisualImage = PdfImageDecoder.Decode(pdfCosStream, false, true, false, null);
					}
					else
					{
						// Without BuildNode, only bit depth, color space and the image-mask flag
						// are read, and no pixel data is decoded.
						pdfVisualImage = new PdfVisualImage();
						pdfVisualImage.BitsPerComponent = pdfCosStream.ExtractControl(PdfNames.BitsPerComponent, 0);
						PdfCosObject pdfCosObject = pdfCosStream[PdfNames.ColorSpace];
						if (pdfCosObject != null)
						{
							pdfVisualImage.ColorSpace = PdfColorSpace.CreateFromCosColorSpace(pdfCosObject);
						}
						pdfVisualImage.IsImageMask = pdfCosStream.GetKeyValueAsBool(PdfNames.ImageMask, false);
					}
					pdfVisualImage.CosStream = pdfCosStream;
					pdfVisualImage.ImageID = pdfCosName.Value;
					// Unit-square corners mapped through the CTM give the image's placed corners;
					// for example, a CTM scaling by 200 and 100 maps (1,1) to (200,100).
					PdfPoint[] array = new PdfPoint[4]
					{
						new PdfPoint(0.0, 0.0),
						new PdfPoint(1.0, 0.0),
						new PdfPoint(1.0, 1.0),
						new PdfPoint(0.0, 1.0)
					};
					pdfGraphicsState2.CTM.TransformPoints(array);
					pdfVisualImage.ImageCorners = array;
					pdfVisualImage.Width = pdfCosStream.ExtractControl(MemoryContext.AttachToolbar(25679), 0);
					pdfVisualImage.Height = pdfCosStream.ExtractControl(MemoryContext.AttachToolbar(25692), 0);
					// Pixels per inch come from the pixel size over the display size in
					// 72-per-inch units, with a guard against division by zero; for example, 600
					// pixels over 300 units gives 144.
					if (pdfVisualImage.DisplayWidth != 0.0)
					{
						pdfVisualImage.DpiX = pdfVisualImage.Width * 72 / pdfVisualImage.DisplayWidth;
					}
					if (pdfVisualImage.DisplayHeight != 0.0)
					{
						pdfVisualImage.DpiY = pdfVisualImage.Height * 72 / pdfVisualImage.DisplayHeight;
					}
					// The mask takes the image's display size and the same corners array object.
					if (pdfVisualImage.Mask != null)
					{
						pdfVisualImage.Mask.DisplayWidth = pdfVisualImage.DisplayWidth;
						pdfVisualImage.Mask.DisplayHeight = pdfVisualImage.DisplayHeight;
						pdfVisualImage.Mask.ImageCorners = array;
						if (pdfVisualImage.Mask.DisplayWidth != 0.0)
						{
							pdfVisualImage.Mask.DpiX = pdfVisualImage.Mask.Width * 72 / pdfVisualImage.Mask.DisplayWidth;
						}
						if (pdfVisualImage.Mask.DisplayHeight != 0.0)
						{
							pdfVisualImage.Mask.DpiY = pdfVisualImage.Mask.Height * 72 / pdfVisualImage.Mask.DisplayHeight;
						}
					}
					messageHandle.Add(pdfVisualImage);
				}
				else
				{
					// Only the other subtype is parsed as nested content, and a stream already in
					// ancestors is skipped so that a stream drawing itself cannot recurse without
					// end.
					if (!(text == MemoryContext.AttachToolbar(14871)) || ancestors.Contains(pdfCosStream))
					{
						return;
					}
					// The stream is added before the nested parse and removed after it, so only
					// the current chain is guarded and sibling branches may still draw the same
					// stream.
					ancestors.Add(pdfCosStream);
					PdfCosArray pdfCosArray = pdfCosStream[PdfNames.Matrix] as PdfCosArray;
					if (pdfCosArray != null)
					{
						PdfMatrix matrix = new PdfMatrix(pdfCosArray.ShowGroup());
						// With a Matrix, it is multiplied into the state returned by
						// PdfGraphicsState.Create; without one, the nested scope receives the
						// current top state object itself.
						pdfGraphicsState2 = PdfGraphicsState.Create(pdfGraphicsState2);
						pdfGraphicsState2.CTM.Multiply(matrix);
					}
					ClientScope clientScope = new ClientScope(contentStreamContainer, pdfGraphicsState2, workBuffer);
					// Parent points at the current context only while the nested stream is parsed
					// and is cleared afterward.
					pdfCosStream[PdfNames.Parent] = context as PdfCosDictionary;
					clientScope.Context = pdfCosStream;
					clientScope.BuildNode = rootLine;
					clientScope.ParseContent(pdfCosStream.DecodedStream, false, true, ancestors);
					pdfCosStream[PdfNames.Parent] = null;
					for (int i = 0; i < clientScope.ShowContext.Count; i++)
					{
						messageHandle.Add(clientScope.ShowContext[i]);
					}
					ancestors.Remove(pdfCosStream);
				}
			}
			else
			{
				// Apart from BeginImage, every operator not handled above is ignored.
				if (op != PdfContentStreamOperatorType.BeginImage)
				{
					return;
				}
				// For an inline image the dictionary is parsed from workBuffer, and ImageID stays
				// null because there is no resource name.
				PdfCosDictionary pdfCosDictionary = nameMap.InsertNetwork(workBuffer, 0L, 0);
				PdfVisualImage pdfVisualImage2 = new PdfVisualImage();
				pdfVisualImage2.ImageID = null;
				PdfPoint[] array2 = new PdfPoint[4]
				{
					new PdfPoint(0.0, 0.0),
					new PdfPoint(1.0, 0.0),
					new PdfPoint(1.0, 1.0),
					new PdfPoint(0.0, 1.0)
				};
				graphicsState.Peek().CTM.TransformPoints(array2);
				pdfVisualImage2.ImageCorners = array2;
				pdfVisualImage2.Width = pdfCosDictionary.ExtractControl(MemoryContext.AttachToolbar(25679), 0);
				// A zero width means the first key gave nothing, so a second key is tried; height,
				// color space and bit depth use the same fallback.
				if (pdfVisualImage2.Width == 0)
				{
					pdfVisualImage2.Width = pdfCosDictionary.ExtractControl(MemoryContext.AttachToolbar(13143), 0);
				}
				pdfVisualImage2.Height = pdfCosDictionary.ExtractControl(MemoryContext.AttachToolbar(25692), 0);
				if (pdfVisualImage2.Height == 0)
				{
					pdfVisualImage2.Height = pdfCosDictionary.ExtractControl(MemoryContext.AttachToolbar(26430), 0);
				}
				if (pdfVisualImage2.DisplayWidth != 0.0)
				{
					pdfVisualImage2.DpiX = pdfVisualImage2.Width * 72 / pdfVisualImage2.DisplayWidth;
				}
				if (pdfVisualImage2.DisplayHeight != 0.0)
				{
					pdfVisualImage2.DpiY = pdfVisualImage2.Height * 72 / pdfVisualImage2.DisplayHeight;
				}
				// One byte is always consumed, and a carriage return followed by a line feed also
				// consumes the line feed.
				if (nameMap.UnregisterConfig.ReadByte() == 13 && nameMap.UnregisterConfig.Peek() == 10)
				{
					nameMap.UnregisterConfig.ReadByte();
				}
				// A non-null result from HandleInlineImage supplies the stream, color space and
				// bit depth; otherwise these come from the dictionary.
				PdfVisualImage pdfVisualImage3 = HandleInlineImage(new PdfContentStreamContainer(context as PdfCosDictionaryContainer), pdfCosDictionary, rootLine, null);
				if (pdfVisualImage3 != null)
				{
					pdfVisualImage2.ImageStream = pdfVisualImage3.ImageStream;
					pdfVisualImage2.ColorSpace = pdfVisualImage3.ColorSpace;
					pdfVisualImage2.BitsPerComponent = pdfVisualImage3.BitsPerComponent;
				}
				else
				{
					PdfCosObject pdfCosObject2 = pdfCosDictionary[PdfNames.ColorSpace];
					if (pdfCosObject2 == null)
					{
						pdfCosObject2 = pdfCosDictionary[MemoryContext.AttachToolbar(452307)];
					}
					if (pdfCosObject2 != null)
					{
						pdfVisualImage2.ColorSpace = PdfColorSpace.CreateFromCosColorSpace(pdfCosObject2);
					}
					pdfVisualImage2.BitsPerComponent = pdfCosDictionary.ExtractControl(PdfNames.BitsPerComponent, 0);
					if (pdfVisualImage2.BitsPerComponent == 0)
					{
						pdfVisualImage2.BitsPerComponent = pdfCosDictionary.ExtractControl(MemoryContext.AttachToolbar(622697), 0);
					}
				}
				messageHandle.Add(pdfVisualImage2);
			}
		}
	}
}
