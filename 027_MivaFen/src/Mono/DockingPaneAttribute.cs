/*
 * Walks a PDF content stream while keeping a stack of graphics states, and collects the images it
 * draws, both image XObjects and inline images, into one list. Save, restore and matrix operators
 * keep the current transformation up to date, so each image's placement can be mapped from the
 * unit square. Form XObjects are parsed by a nested instance that starts from the outer state and
 * the form's own matrix, and its images are appended here in drawing order. The DetachIcon flag
 * decides whether image XObjects are fully decoded or only have header entries read, and it is
 * passed down to nested parsers.
 */
using System;
using System.Collections.Generic;

using MivaFen;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Content;
using MivaFen.Imaging;

namespace MivaFen.Mono
{
	internal class DockingPaneAttribute:PdfContentParser
	{
		/// <summary>
		/// When true, image XObjects go through PdfImageDecoder. When false, only bit depth, color
		/// space and the image-mask flag are read from the stream dictionary.
		/// </summary>
		private bool nodeAvailable;
		/// <summary>
		/// Images in the order they are drawn, with those found inside form XObjects appended at
		/// the point where the form is drawn.
		/// </summary>
		private List<PdfVisualImage> colorCount;

		internal DockingPaneAttribute(PdfContentStreamContainer syncObjectHandle, byte[] firstNode)
			:base(syncObjectHandle, firstNode)
		{
			colorCount = new List<PdfVisualImage>();
		}

		internal DockingPaneAttribute(PdfContentStreamContainer syncObjectHandle, PdfGraphicsState firstNode, byte[] nodeInstance)
			:base(syncObjectHandle, firstNode, nodeInstance)
		{
			colorCount = new List<PdfVisualImage>();
		}

		internal bool DetachIcon
		{
			get { return this.nodeAvailable; }
			set { this.nodeAvailable = value; }
		}

		internal List<PdfVisualImage> SortProject
		{
			get { return colorCount; }
		}

		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{
			if (op == PdfContentStreamOperatorType.SaveGraphicsState)
			{
				// The new top is a copy of the current one, so later changes do not alter the
				// saved state.
				PdfGraphicsState state = new PdfGraphicsState();
				state.UpdateFromGraphicsState(graphicsState.Peek());
				graphicsState.Push(state);
				return;
			}
			else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
			{
				// The bottom state is never popped, because every other operator calls Peek and
				// needs a state to be there. An unbalanced restore is ignored.
				if (graphicsState.Count > 1)
				{
					PdfGraphicsState state = graphicsState.Pop();
				}
				return;
			}
			else if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
			{
				// Matrix values are read from indices 1 through 6, so fewer than seven operands
				// are skipped.
				if (doubleOperands == null || doubleOperands.Length < 7)
				{
					return;
				}
				var ctm = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
				graphicsState.Peek().CTM.Multiply(ctm);
				return;
			}
			else if (op == PdfContentStreamOperatorType.DisplayXObject)
			{
				if (objectOperands == null || objectOperands.Count == 0)
				{
					return;
				}
				PdfCosName name = objectOperands[0] as PdfCosName;
				if (name == null)
				{
					return;
				}
				// The name is resolved in the current context's XObject resources. Anything that
				// is not a stream is ignored.
				PdfCosStream xobject = PdfContentStreamContainer.InsertEmulator(context as PdfCosDictionary, PdfNames.XObject, name) as PdfCosStream;
				if (xobject != null)
				{
					PdfGraphicsState effectState = graphicsState.Peek();

					string subType = xobject.ViewCommand("Subtype", "");
					if (subType == "Image")
					{
						PdfVisualImage image = null;
						if (nodeAvailable)
						{
							image = PdfImageDecoder.Decode(xobject, false, true, false, null);
						}
						else
						{
							image = new PdfVisualImage();
							image.BitsPerComponent = xobject.ChangeConnection(PdfNames.BitsPerComponent, 0);

							PdfCosObject colorSpace = xobject[PdfNames.ColorSpace];
							if (colorSpace != null)
							{
								image.ColorSpace = PdfColorSpace.CreateFromCosColorSpace(colorSpace);
							}

							image.IsImageMask = xobject.GetKeyValueAsBool(PdfNames.ImageMask, false);
						}

						image.CosStream = xobject;

						image.ImageID = name.Value;

						// The unit square is mapped through the current matrix to get the image's
						// placement. For example, a matrix [200 0 0 100 50 50] maps (1,1) to
						// (250,150).
						PdfPoint[] corners = new PdfPoint[] { new PdfPoint(0, 0), new PdfPoint(1, 0), new PdfPoint(1, 1), new PdfPoint(0, 1) };

						effectState.CTM.TransformPoints(corners);
						image.ImageCorners = corners;

						image.Width = xobject.ChangeConnection("Width", 0);
						image.Height = xobject.ChangeConnection("Height", 0);

						if (image.DisplayWidth != 0)
						{
							// Pixels times 72 divided by the display size. For example, 600 pixels
							// shown across 200 units gives 216.
							image.DpiX = image.Width * 72d / image.DisplayWidth;
						}
						if (image.DisplayHeight != 0)
						{
							image.DpiY = image.Height * 72d / image.DisplayHeight;
						}
						if (image.Mask != null)
						{
						image.Mask.DisplayWidth = image.DisplayWidth;
						image.Mask.DisplayHeight = image.DisplayHeight;
						image.ImageCorners = corners;

							if (image.Mask.DisplayWidth != 0)
							{
								image.Mask.DpiX = image.Mask.Width * 72d / image.Mask.DisplayWidth;
							}
							if (image.Mask.DisplayHeight != 0)
							{
								image.Mask.DpiY = image.Mask.Height * 72d / image.Mask.DisplayHeight;
							}
						}

						colorCount.Add(image);
					}
					else if (subType == "Form")
					{
						// A form already on the current nesting path is skipped, which stops a
						// form that draws itself from recursing forever.
						if (ancestors.Contains(xobject))
						{
							return;
						}

						bool result = ancestors.Add(xobject);

						// The form matrix is applied to a copy of the state, so the caller's top
						// state stays unchanged.
						PdfCosArray matrix = xobject[PdfNames.Matrix] as PdfCosArray;
						if (matrix != null)
						{
							PdfMatrix ctm = new PdfMatrix(matrix.UnregisterSymbol());
							effectState = PdfGraphicsState.Create(effectState);
							effectState.CTM.Multiply(ctm);
						}

						DockingPaneAttribute subParser = new DockingPaneAttribute(contentStreamContainer, effectState, workBuffer);
						// Parent points to the calling context only while the form is being
						// parsed, and is cleared again afterwards.
						xobject[PdfNames.Parent] = context as PdfCosDictionary;
						subParser.Context = xobject;
						subParser.DetachIcon = nodeAvailable;

						subParser.ParseContent(xobject.DecodedStream, false, true, ancestors);
						xobject[PdfNames.Parent] = null;

						for (int i = 0; i < subParser.SortProject.Count; i++)
						{
							colorCount.Add(subParser.SortProject[i]);
						}

						// Removing the form once it is done lets a later, non-nested use of the
						// same form still be parsed.
						ancestors.Remove(xobject);
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginImage)
			{
				// Inline images have no ImageID, and their placement comes from the current matrix
				// only.
				PdfCosDictionary imageDict = firstLine.DisposeMethod(this.workBuffer, 0L, 0);
				PdfVisualImage image = new PdfVisualImage();
				image.ImageID = null;

				PdfPoint[] corners = new PdfPoint[] { new PdfPoint(0, 0), new PdfPoint(1, 0), new PdfPoint(1, 1), new PdfPoint(0, 1) };
				graphicsState.Peek().CTM.TransformPoints(corners);
				image.ImageCorners = corners;

				image.Width = imageDict.ChangeConnection("Width", 0);
				// Inline image dictionaries may use the abbreviated keys W, H, CS and BPC, so each
				// full key falls back to its short form.
				if (image.Width == 0)
				{
					image.Width = imageDict.ChangeConnection("W", 0);
				}
				image.Height = imageDict.ChangeConnection("Height", 0);
				if (image.Height == 0)
				{
					image.Height = imageDict.ChangeConnection("H", 0);
				}

				if (image.DisplayWidth != 0)
				{
					image.DpiX = image.Width * 72d / image.DisplayWidth;
				}
				if (image.DisplayHeight != 0)
				{
					image.DpiY = image.Height * 72d / image.DisplayHeight;
				}

				// One byte after the image dictionary is always consumed. If that byte is a
				// carriage return followed by a line feed, the line feed is consumed too, so both
				// CR and CRLF are skipped.
				if (firstLine.DeployDatabase.ReadByte() == 0x0D)
				{
					if (firstLine.DeployDatabase.Peek() == 0x0A)
					{
						int nextByte = firstLine.DeployDatabase.ReadByte();
					}
				}
				// When inline decoding returns null, color space and bit depth are taken directly
				// from the dictionary instead.
				PdfVisualImage inlineImage = HandleInlineImage(new PdfContentStreamContainer(context as PdfCosDictionaryContainer), imageDict, nodeAvailable, null);
				if (inlineImage != null)
				{
					image.ImageStream = inlineImage.ImageStream;
					image.ColorSpace = inlineImage.ColorSpace;
					image.BitsPerComponent = inlineImage.BitsPerComponent;
				}
				else
				{
					PdfCosObject colorSpace = imageDict[PdfNames.ColorSpace];
					if (colorSpace == null)
					{
						colorSpace = imageDict["CS"];
					}

					if (colorSpace != null)
					{
						image.ColorSpace = PdfColorSpace.CreateFromCosColorSpace(colorSpace);
					}

					image.BitsPerComponent = imageDict.ChangeConnection(PdfNames.BitsPerComponent, 0);
					if (image.BitsPerComponent == 0)
					{
						image.BitsPerComponent = imageDict.ChangeConnection("BPC", 0);
					}
				}

				colorCount.Add(image);
			}
		}
	}
}
