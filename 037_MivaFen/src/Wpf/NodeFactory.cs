/*
 * Walks a PDF content stream and collects a PdfVisualImage for each image XObject and inline image
 * it draws. HandleOperator keeps a graphics-state stack whose top CTM maps the unit square to page
 * coordinates, so each image records its four placed corners and a DPI derived from pixel size
 * against display size. Form XObjects are parsed by a child NodeFactory that starts from the
 * current state and shares workBuffer and the ancestors set, and its images are appended to this
 * list. CopyDisk picks full pixel decoding over reading dictionary keys only, and it is passed on
 * to child parsers.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Content;
using MivaFen.Content.Processor;
using MivaFen.Graphics;
using MivaFen.Graphics.Images;
using MivaFen.Graphics.Operators;
using MivaFen.Imaging;

namespace MivaFen.Wpf
{
	internal class NodeFactory : PdfContentParser
	{
		/// <summary>
		/// When true, image XObjects go through PdfImageDecoder.Decode and inline images pass true
		/// to HandleInlineImage, instead of only reading their dictionary keys.
		/// </summary>
		private bool optionsCache;
		/// <summary>
		/// Collects images in drawing order, including those found inside nested forms.
		/// </summary>
		private List<PdfVisualImage> rootManager;

		internal NodeFactory(PdfContentStreamContainer handlerHeader, byte[] timerID)
			: base(handlerHeader, timerID)
		{
			rootManager = new List<PdfVisualImage>();
		}

		internal NodeFactory(PdfContentStreamContainer handlerHeader, PdfGraphicsState timerID, byte[] uriMap)
			: base(handlerHeader, timerID, uriMap)
		{
			rootManager = new List<PdfVisualImage>();
		}

		internal bool CopyDisk
		{
			get { return optionsCache; }
			set { optionsCache = value; }
		}

		/// <summary>
		/// Exposes the live list, not a copy, so a parent parser can read a child's results after
		/// ParseContent returns.
		/// </summary>
		internal List<PdfVisualImage> SelectDrive
		{
			get { return rootManager; }
		}

		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{
			if (op == PdfContentStreamOperatorType.SaveGraphicsState)
			{
				var item = new PdfGraphicsState();
				// The new state copies the current top, so later matrix changes apply only until
				// the matching restore.
				item.UpdateFromGraphicsState(graphicsState.Peek());
				graphicsState.Push(item);
			}
			else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
			{
				// do nothing yet
				if (graphicsState.Count > 1)
				{
					PdfGraphicsState gsState = graphicsState.Pop();
				}
			}
			else if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
			{
				// At least seven operands are required, and indexes 1 through 6 become the matrix,
				// which is multiplied into the top state's CTM.
				if (doubleOperands != null && doubleOperands.Length > 6)
				{
					var m = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					graphicsState.Peek().CTM.Multiply(m);
				}
			}
			else if (op == PdfContentStreamOperatorType.DisplayXObject)
			{
				var xRoot = objectOperands != null && objectOperands.Count > 0 ? objectOperands[0] as PdfCosName : null;

				var xObjectDict = xRoot != null ? PdfContentStreamContainer.DeleteDialog(context as PdfCosDictionary, PdfNames.XObject, xRoot) as PdfCosStream : null;

				if (xObjectDict != null)
				{
					var gsState = graphicsState.Peek();

					var subtype = xObjectDict.DetachIcon(PdfNames.Subtype, "");

					// Other subtypes, and a missing Subtype entry, fall through, so nothing is
					// recorded for them.
					if (subtype == PdfNames.Image)
					{
						PdfVisualImage image = null;

						if (optionsCache)
						{
							image = PdfImageDecoder.Decode(xObjectDict, false, true, false, null);
						}
						else
						{
							image = new PdfVisualImage();
							// Without decoding, only BitsPerComponent, ColorSpace and ImageMask
							// are filled in from the stream dictionary.
							image.BitsPerComponent = xObjectDict.AddQueue(PdfNames.BitsPerComponent, 0);

							var csObject = xObjectDict[PdfNames.ColorSpace];

							if (csObject != null)
							{
								image.ColorSpace = PdfColorSpace.CreateFromCosColorSpace(csObject);
							}

							image.IsImageMask = xObjectDict.GetKeyValueAsBool(PdfNames.ImageMask, false);
						}

						image.CosStream = xObjectDict;

						image.ImageID = xRoot.Value;

						// An image occupies the unit square in its own space, so transforming
						// these corners by the CTM gives where it lands on the page.
						var points = new PdfPoint[]
									 {
										 new PdfPoint(0, 0),
										 new PdfPoint(1, 0),
										 new PdfPoint(1, 1),
										 new PdfPoint(0, 1)
									 };

						gsState.CTM.TransformPoints(points);
						image.ImageCorners = points;

						image.Width = xObjectDict.AddQueue(PdfNames.Width, 0);
						image.Height = xObjectDict.AddQueue(PdfNames.Height, 0);

						if (image.DisplayWidth != 0)
						{
							// For example, a Width of 600 pixels with a DisplayWidth of 144 gives
							// 600*72/144 = 300. The zero check stops a division by zero for a
							// degenerate placement.
							image.DpiX = image.Width*72/image.DisplayWidth;
						}
						if (image.DisplayHeight != 0)
						{
							image.DpiY = image.Height*72/image.DisplayHeight;
						}

						if (image.Mask != null)
						{
							// The mask gets the same corners and display size as its image, so its
							// DPI comes from its own pixel size.
							image.Mask.DisplayWidth = image.DisplayWidth;
							image.Mask.DisplayHeight = image.DisplayHeight;

							image.Mask.ImageCorners = points;

							if (image.Mask.DisplayWidth != 0)
							{
								image.Mask.DpiX = image.Mask.Width*72/image.Mask.DisplayWidth;
							}
							if (image.Mask.DisplayHeight != 0)
							{
								image.Mask.DpiY = image.Mask.Height*72/image.Mask.DisplayHeight;
							}
						}

						rootManager.Add(image);
					}
					else if (subtype == PdfNames.Form)
					{
						// A form that is already being parsed up the call chain is skipped, which
						// stops a self-referencing form from recursing forever.
						if (ancestors.Contains(xObjectDict))
						{
							return;
						}

						var flag = ancestors.Add(xObjectDict);

						var matrix = xObjectDict[PdfNames.Matrix] as PdfCosArray;

						if (matrix != null)
						{
							var m = new PdfMatrix(matrix.CloneView());

							// A fresh state is made before the form Matrix is applied, so the CTM
							// of the caller's state stays as it was.
							gsState = PdfGraphicsState.Create(gsState);

							gsState.CTM.Multiply(m);
						}

						var cs = new NodeFactory(contentStreamContainer, gsState, workBuffer);

						// Parent is set only while the child parses and cleared afterwards, so the
						// form dictionary is not left changed.
						xObjectDict[PdfNames.Parent] = context as PdfCosDictionary;

						cs.Context = xObjectDict;
						cs.CopyDisk = optionsCache;

						cs.ParseContent(xObjectDict.DecodedStream, false, true, ancestors);

						xObjectDict[PdfNames.Parent] = null;

						for (int i = 0; i < cs.SelectDrive.Count; i++)
						{
							rootManager.Add(cs.SelectDrive[i]);
						}

						// Removing the form after its parse lets the same form be drawn again
						// later in the stream while still blocking cycles.
						ancestors.Remove(xObjectDict);
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginImage)
			{
				var iDict = outputList.CheckBuilder(workBuffer, 0, 0);

				var imgRef = new PdfVisualImage();

				imgRef.ImageID = null;

				var pts = new PdfPoint[]
						  {
							  new PdfPoint(0, 0),
							  new PdfPoint(1, 0),
							  new PdfPoint(1, 1),
							  new PdfPoint(0, 1)
						  };

				graphicsState.Peek().CTM.TransformPoints(pts);
				imgRef.ImageCorners = pts;

				imgRef.Width = iDict.AddQueue(PdfNames.Width, 0);

				// check if w key abbr
				if (imgRef.Width == 0)
				{
					imgRef.Width = iDict.AddQueue(PdfNames.W, 0);
				}

				imgRef.Height = iDict.AddQueue(PdfNames.Height, 0);

				// check if h key abbr
				if (imgRef.Height == 0)
				{
					imgRef.Height = iDict.AddQueue(PdfNames.H, 0);
				}

				if (imgRef.DisplayWidth != 0)
				{
					imgRef.DpiX = imgRef.Width*72/imgRef.DisplayWidth;
				}
				if (imgRef.DisplayHeight != 0)
				{
					imgRef.DpiY = imgRef.Height*72/imgRef.DisplayHeight;
				}

				// after ID operator, we have a single white-space char followed by sequence
				// of bytes making binary data, which must be skipped

				// so skip single white-space char
				if (outputList.AttachEmulator.ReadByte() == '\r') // handle Mac scenario
				{
					if (outputList.AttachEmulator.Peek() == '\n')
					{
						outputList.AttachEmulator.ReadByte();
					}
				}

				var nImage = base.HandleInlineImage(new PdfContentStreamContainer(context as PdfCosDictionaryContainer), iDict, optionsCache, null);
				if (nImage != null)
				{
					imgRef.ImageStream = nImage.ImageStream;
					imgRef.ColorSpace = nImage.ColorSpace;
					imgRef.BitsPerComponent = nImage.BitsPerComponent;
				}
				else
				{
					var cs = iDict[PdfNames.ColorSpace];

					if (cs == null)
					{
						cs = iDict[PdfNamesProxy.CS];
					}
						
					if (cs != null)
					{
						imgRef.ColorSpace = PdfColorSpace.CreateFromCosColorSpace(cs);
					}

					imgRef.BitsPerComponent = iDict.AddQueue(PdfNames.BitsPerComponent, 0);

					if (imgRef.BitsPerComponent == 0)
					{
						imgRef.BitsPerComponent = iDict.AddQueue(PdfNamesProxy.BPC, 0);
					}
				}

				rootManager.Add(imgRef);
			}
		}
	}
}
