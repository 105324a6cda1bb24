using System;
using System.Collections.Generic;
using System.Globalization;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Xml;
using MivaFen.Xamarin.Android;

// in some projects Double and Single are ambigious
using Double = System.Double;
using Single = System.Single;

namespace MivaFen.Graphics.Svg
{
	/// <summary>
	/// Represents an external file with the SVG (Scalable Vector Graphics) format.
	/// </summary>
	public partial class PdfSvgDrawing : PdfFormXObject
	{
		/// <summary>
		/// True once RenderSvgDrawing has run, so callers can tell whether the content stream is
		/// already filled.
		/// </summary>
		internal bool ProcessPage
		{
			get
			{
				return firstMessage;
			}
		}

		/// <summary>
		/// Renders SVG drawing.
		/// </summary>
		public void RenderSvgDrawing()
		{
			// The drawing is rendered only once; later calls do nothing, so content is never
			// emitted twice into the same stream.
			if (!firstMessage)
			{
				firstMessage = true;

				RenderRootNode(urlList.Root);
			}
		}

		/// <summary>
		/// Sets the bounding box of the drawing and applies the viewBox if it exists.
		/// </summary>
		/// <param name="svgNode">Root node of the drawing.</param>
		private void RenderRootNode(XmlNode svgNode)
		{
			double vbx = 0.0;
			double vby = 0.0;
			double vbw = 0.0;
			double vbh = 0.0;

			bool isWRelative = false;
			bool isHRelative = false;

			// Width and height default to 0 when absent, and the out flag reports a percentage
			// value.
			double w = DriveOptions.SaveSymbol(svgNode, variableCollection.GetName(LineSite.SplitServer(76285)), 0.0, out isWRelative);
			double h = DriveOptions.SaveSymbol(svgNode, variableCollection.GetName(LineSite.SplitServer(76296)), 0.0, out isHRelative);

			string viewBoxStr = string.Empty;
			// Only viewBoxStr is used afterwards, so a missing attribute shows up as a null
			// string.
			bool hasViewBox = svgNode.Attributes.TryGetValue(variableCollection.GetName(LineSite.SplitServer(82177)), out viewBoxStr);

			if (viewBoxStr != null)
			{
				string[] viewBoxArr = viewBoxStr.Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);

				// Fewer than four numbers leave all view box values at 0, which makes the size
				// fallbacks below yield 0 and suppresses drawing.
				if (viewBoxArr.Length >= 4)
				{
					bool isValidVbx = double.TryParse(viewBoxArr[0], NumberStyles.Float, CultureInfo.InvariantCulture, out vbx);
					bool isValidVbw = double.TryParse(viewBoxArr[2], NumberStyles.Float, CultureInfo.InvariantCulture, out vbw);

					bool isValidVby = double.TryParse(viewBoxArr[1], NumberStyles.Float, CultureInfo.InvariantCulture, out vby);
					bool isValidVbh = double.TryParse(viewBoxArr[3], NumberStyles.Float, CultureInfo.InvariantCulture, out vbh);
				}
			}

			if (w <= 0)
			{
				// A missing or non-positive width takes the view box extent, computed as the third
				// number minus the first.
				w = vbw - vbx;
			}
			else if (isWRelative)
			{
				// A percentage width is taken of the view box extent, e.g. 50 with an extent of
				// 200 gives 100.
				w = w * (vbw - vbx) / 100;
			}

			if (h <= 0)
			{
				h = vbh - vby;
			}
			else if (isHRelative)
			{
				h = h * (vbh - vby) / 100;
			}

			// Without a positive width and height no bounding box or content stream is created,
			// and nothing is rendered.
			if (w > 0 && h > 0)
			{
				PdfCosArray bBoxArr = new PdfCosArray(new double[] { 0, 0, w, h });

				contentStreamContainer[PdfNames.BBox] = bBoxArr;

				// A fresh stream is attached before ExtractContext and any drawing, so all output
				// lands in this form's content.
				Graphics.BuildTextFile.InternalStream = new PdfBlockStream();

				Partition.ExtractContext(Graphics.BuildTextFile.InternalStream, 0, 0, w, h, 0);

				PdfGraphics targetGraphics = Graphics;

				// When the view box has a positive extent, the children are drawn into a nested
				// form sized to the view box instead of directly into Graphics.
				if (vbw - vbx > 0 && vbh - vby > 0)
				{
					// scale the viewBox to fit into the drawing size
					double scale = Math.Min(w / (vbw - vbx), h / (vbh - vby));
					// A uniform scale keeps the aspect ratio, e.g. 100x50 over a 200x200 view box
					// gives min(0.5, 0.25) = 0.25. The scale is set before the form is drawn so it
					// applies to the form.
					Graphics.ScaleTransform(scale, scale);

					PdfFormXObject vbg = new PdfFormXObject(
						vbw - vbx,
						vbh - vby);

					Graphics.DrawFormXObject(vbg, 0, 0, vbg.Width, vbg.Height);

					// Children now draw in view box units into the nested form.
					targetGraphics = vbg.Graphics;
				}

				int i = 0;

				while (i < svgNode.ChildNodes.Count)
				{
					RenderNode(targetGraphics, svgNode.ChildNodes[i]);

					i++;
				}
			}
		}

		/// <summary>
		/// Traverses the SVG drawing node, interprets the drawing directives
		/// and converts them into PDF ones.
		/// </summary>
		/// <param name="graphics">Graphics object to convert the shapes to</param>
		/// <param name="node">Node to process</param>
		private void RenderNode(PdfGraphics graphics, XmlNode node)
		{
			// only process actual xml node elements
			if (node.Type == XmlNodeType.Text)
			{
				// Text nodes carry no drawing of their own; text content is read through
				// RenderText on the element instead.
				return;
			}

			// skip nodes that are not rendered directly
			if (node.Name.Value == LineSite.SplitServer(82192) || node.Name.Value == LineSite.SplitServer(82201))
			{
				// These elements only supply definitions reached by reference, so drawing them in
				// place would duplicate them.
				return;
			}

			// a referencing node is replaced by the node it refers to
			if (node.Name.Value == LineSite.SplitServer(82218))
			{
				// The referenced node is rendered in place of the referencing one; a lookup that
				// yields null skips the node entirely.
				node = DriveOptions.DetachSymbol(node, variableCollection.GetName(LineSite.SplitServer(82225)));
			}

			if (node != null)
			{
				// prepare the node and store the state
				BeginNode(graphics, node);

				// render the node
				DrawNode(graphics, node);

				int i = 0;

				// render the childs of the node
				while (i < node.ChildNodes.Count)
				{
					// Children are rendered after the node itself and before EndNode, so they
					// inherit its saved transform and clip.
					RenderNode(graphics, node.ChildNodes[i]);

					i++;
				}

				// restore the node
				EndNode(graphics, node);
			}
		}

		/// <summary>
		/// Prepares the graphics state for the node.
		/// </summary>
		/// <param name="graphics">Graphics object to draw the node.</param>
		/// <param name="node">Node to prepare.</param>
		private void BeginNode(PdfGraphics graphics, XmlNode node)
		{
			// LocalName is compared here, while RenderNode and ApplyClipPath compare Name.Value.
			string nodeName = node.Name.LocalName;

			if (nodeName == LineSite.SplitServer(82115))
			{
				BeginSvg(graphics, node);
			}
			else if (nodeName == LineSite.SplitServer(68032))
			{
				BeginGroup(graphics, node);
			}
			else if (nodeName == LineSite.SplitServer(82246))
			{
				BeginRectangle(graphics, node);
			}
			else if (nodeName == LineSite.SplitServer(82255))
			{
				BeginCircle(graphics, node);
			}
			else if (nodeName == LineSite.SplitServer(82268))
			{
				BeginEllipse(graphics, node);
			}
			else if (nodeName == LineSite.SplitServer(82283))
			{
				BeginLine(graphics, node);
			}
			else if (nodeName == LineSite.SplitServer(82292) || nodeName == LineSite.SplitServer(82309))
			{
				BeginPolyline(graphics, node);
			}
			else if (nodeName == LineSite.SplitServer(75694))
			{
				BeginPath(graphics, node);
			}
			else if (nodeName == LineSite.SplitServer(66546))
			{
				BeginText(graphics, node);
			}
		}

		/// <summary>
		/// Draws the content of the node.
		/// </summary>
		/// <param name="graphics">Graphics object to draw the node.</param>
		/// <param name="node">Node to draw.</param>
		private void DrawNode(PdfGraphics graphics, XmlNode node)
		{
			string nodeName = node.Name.LocalName;

			if (nodeName == LineSite.SplitServer(82115))
			{
				// The save for this node happens in BeginSvg, so the viewport clip and scaling set
				// here are undone by EndSvg.
				RenderNestedSvg(graphics, node);
			}
			else if (nodeName == LineSite.SplitServer(82246))
			{
				RenderRectangle(graphics, node);
			}
			else if (nodeName == LineSite.SplitServer(82255))
			{
				RenderCircle(graphics, node);
			}
			else if (nodeName == LineSite.SplitServer(82268))
			{
				RenderEllipse(graphics, node);
			}
			else if (nodeName == LineSite.SplitServer(82283))
			{
				RenderLine(graphics, node);
			}
			else if (nodeName == LineSite.SplitServer(82292))
			{
				// False leaves the figure open; the next branch passes true to close it.
				RenderPolyline(graphics, node, false);
			}
			else if (nodeName == LineSite.SplitServer(82309))
			{
				RenderPolyline(graphics, node, true);
			}
			else if (nodeName == LineSite.SplitServer(75694))
			{
				RenderPath(graphics, node);
			}
			else if (nodeName == LineSite.SplitServer(66546))
			{
				RenderText(graphics, node);
			}
		}

		/// <summary>
		/// Restores the graphics state after the node.
		/// </summary>
		/// <param name="graphics">Graphics object to draw the node.</param>
		/// <param name="node">Node to restore.</param>
		private void EndNode(PdfGraphics graphics, XmlNode node)
		{
			string nodeName = node.Name.LocalName;

			if (nodeName == LineSite.SplitServer(82115))
			{
				EndSvg(graphics, node);
			}
			else if (nodeName == LineSite.SplitServer(68032))
			{
				// Begin and End must stay paired: each group saves unconditionally and restores
				// unconditionally.
				EndGroup(graphics, node);
			}
			else if (nodeName == LineSite.SplitServer(82246))
			{
				EndRectangle(graphics, node);
			}
			else if (nodeName == LineSite.SplitServer(82255))
			{
				EndCircle(graphics, node);
			}
			else if (nodeName == LineSite.SplitServer(82268))
			{
				EndEllipse(graphics, node);
			}
			else if (nodeName == LineSite.SplitServer(82283))
			{
				EndLine(graphics, node);
			}
			else if (nodeName == LineSite.SplitServer(82292) || nodeName == LineSite.SplitServer(82309))
			{
				EndPolyline(graphics, node);
			}
			else if (nodeName == LineSite.SplitServer(75694))
			{
				EndPath(graphics, node);
			}
			else if (nodeName == LineSite.SplitServer(66546))
			{
				EndText(graphics, node);
			}
		}

		/// <summary>
		/// Saves the state and applies the transform and clip path of a group node.
		/// </summary>
		/// <param name="graphics">Graphics object to draw the node.</param>
		/// <param name="node">Node to render.</param>
		private void BeginGroup(PdfGraphics graphics, XmlNode node)
		{
			// The save happens before the transform and clip so that EndGroup can undo both.
			graphics.SaveGraphicsState();

			PdfMatrix transform = DriveOptions.FindDockingPane(node, variableCollection.GetName(LineSite.SplitServer(82324)));

			if (transform != null)
			{
				// The transform is applied before the clip, so the clip path is interpreted in the
				// group's transformed coordinates.
				graphics.MultiplyTransform(transform.M11, transform.M12, transform.M21, transform.M22, transform.TX, transform.TY);
			}

			XmlNode clipPathNode = DriveOptions.SplitServer(node, variableCollection.GetName(LineSite.SplitServer(82343)));

			if (clipPathNode != null)
			{
				ApplyClipPath(graphics, node, clipPathNode);
			}
		}

		/// <summary>
		/// Restores the state saved for a group node.
		/// </summary>
		/// <param name="graphics">Graphics object to draw the node.</param>
		/// <param name="node">Node to restore.</param>
		private void EndGroup(PdfGraphics graphics, XmlNode node)
		{
			graphics.RestoreGraphicsState();
		}

		/// <summary>
		/// Saves the state and applies the clip path of a nested drawing node.
		/// </summary>
		/// <param name="graphics">Graphics object to draw the node.</param>
		/// <param name="node">Node to render.</param>
		private void BeginSvg(PdfGraphics graphics, XmlNode node)
		{
			// Always saves, matching the unconditional restore in EndSvg.
			graphics.SaveGraphicsState();

			XmlNode clipPathNode = DriveOptions.SplitServer(node, variableCollection.GetName(LineSite.SplitServer(82343)));

			if (clipPathNode != null)
			{
				ApplyClipPath(graphics, node, clipPathNode);
			}
		}

		/// <summary>
		/// Sets up the viewport of a nested drawing node.
		/// </summary>
		/// <param name="graphics">Graphics object to draw the node.</param>
		/// <param name="node">Node to render.</param>
		private void RenderNestedSvg(PdfGraphics graphics, XmlNode node)
		{
			double w = DriveOptions.SaveSymbol(node, variableCollection.GetName(LineSite.SplitServer(76285)), 0.0);
			double h = DriveOptions.SaveSymbol(node, variableCollection.GetName(LineSite.SplitServer(76296)), 0.0);

			// set clip region to the size of the viewport to honor the preserveAspectRatio
			PdfPath clipPath = new PdfPath();

			// The clip uses viewport units because it is set before any view box scaling below.
			clipPath.AddRectangle(0, 0, w, h);

			graphics.SetClip(clipPath);

			// attempt to apply view box transformation
			string viewBoxStr = string.Empty;

			bool hasViewBox = node.Attributes.TryGetValue(variableCollection.GetName(LineSite.SplitServer(82177)), out viewBoxStr);

			if (viewBoxStr != null)
			{
				string[] viewBoxArr = viewBoxStr.Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);

				double x = 0;
				double y = 0;
				double xr = 0;
				double yr = 0;

				if (viewBoxArr.Length >= 4)
				{
					bool isVBXValid = double.TryParse(viewBoxArr[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x);
					bool isVBYValid = double.TryParse(viewBoxArr[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y);
					bool isVBWValid = double.TryParse(viewBoxArr[2], NumberStyles.Float, CultureInfo.InvariantCulture, out xr);
					bool isVBHValid = double.TryParse(viewBoxArr[3], NumberStyles.Float, CultureInfo.InvariantCulture, out yr);
				}

				// A view box with a non-positive extent skips all scaling, and the children draw
				// unscaled in viewport units.
				if (xr - x > 0 && yr - y > 0)
				{
					double vbw = xr - x;
					double vbh = yr - y;

					// calculate initial scaling
					bool isNotAdjusted = true;

					// apply preserveAspectRatio
					string preserveAspectRatioStr = string.Empty;

					// Only the string is inspected; when the attribute is absent it is null and
					// the plain non-uniform scaling applies.
					bool hasPreserveAspectRatio = node.Attributes.TryGetValue(variableCollection.GetName(LineSite.SplitServer(82362)), out preserveAspectRatioStr);

					if (preserveAspectRatioStr != null)
					{
						string[] preserveAspectRatioArr = preserveAspectRatioStr.Split(new char[] { ' ' });

						// get the aspect ratio values
						string aspectRatio = LineSite.SplitServer(82401);
						string aspectRatioXAlign = LineSite.SplitServer(82410);

						// With three tokens the first one is ignored, the second is the alignment
						// and the third selects the scaling mode.
						if (preserveAspectRatioArr.Length >= 3)
						{
							aspectRatio = preserveAspectRatioArr[1].Trim();
							aspectRatioXAlign = preserveAspectRatioArr[2].Trim();
						}
						else if (preserveAspectRatioArr.Length == 2)
						{
							// With two tokens, a leading keyword that matches is dropped;
							// otherwise the tokens are read as alignment and mode.
							if (preserveAspectRatioArr[0].Trim() == LineSite.SplitServer(82419))
							{
								aspectRatio = preserveAspectRatioArr[1].Trim();
							}
							else
							{
								aspectRatio = preserveAspectRatioArr[0].Trim();
								aspectRatioXAlign = preserveAspectRatioArr[1].Trim();
							}
						}
						else if (preserveAspectRatioArr.Length == 1)
						{
							aspectRatio = preserveAspectRatioArr[0].Trim();
						}

						// viewBox needs to be scaled proportionally
						if (aspectRatio != LineSite.SplitServer(82401))
						{
							if (aspectRatio != "")
							{
								isNotAdjusted = false;

								double clipAspectRatio = (w / h);
								double vbAspectRatio = vbw / vbh;

								double clipVBScaleX = (w / vbw);
								double clipVBScaleY = (h / vbh);

								// A view box relatively wider than the viewport leaves spare room
								// vertically under the smaller scale, and horizontal overflow
								// under the larger one.
								if (vbAspectRatio > clipAspectRatio)
								{
									// The default mode fits the whole view box using the smaller
									// scale; any other mode fills the viewport using the larger
									// scale.
									if (aspectRatioXAlign == LineSite.SplitServer(82410))
									{
										double scale = Math.Min(clipVBScaleX, clipVBScaleY);

										// align vertically
										if (aspectRatio == LineSite.SplitServer(82481) ||
											aspectRatio == LineSite.SplitServer(82498) ||
											aspectRatio == LineSite.SplitServer(82515))
										{
											// Centering shifts by half the leftover height, e.g.
											// h=100, scale 0.5, vbh=120 gives (100-60)/2 = 20.
											graphics.TranslateTransform(0, (h - (scale * vbh)) / 2);
										}
										else if (aspectRatio == LineSite.SplitServer(82532) ||
											aspectRatio == LineSite.SplitServer(82549) ||
											aspectRatio == LineSite.SplitServer(82566))
										{
											graphics.TranslateTransform(0, (h - (scale * vbh)));
										}

										// The translation comes before the scale, so the offsets
										// above are in viewport units rather than view box units.
										graphics.ScaleTransform(scale, scale);
									}
									else
									{
										double scale = Math.Max(clipVBScaleX, clipVBScaleY);

										// align horizontally
										if (aspectRatio == LineSite.SplitServer(82447) ||
											aspectRatio == LineSite.SplitServer(82498) ||
											aspectRatio == LineSite.SplitServer(82549))
										{
											graphics.TranslateTransform((w - (scale * vbw)) / 2, 0);
										}
										else if (aspectRatio == LineSite.SplitServer(82464) ||
											aspectRatio == LineSite.SplitServer(82515) ||
											aspectRatio == LineSite.SplitServer(82566))
										{
											graphics.TranslateTransform((w - (scale * vbw)), 0);
										}

										// With the larger scale the leftover is negative, so the
										// shift moves the content left and the clip cuts the
										// overflow.
										graphics.ScaleTransform(scale, scale);
									}
								}
								else
								{
									if (aspectRatioXAlign == LineSite.SplitServer(82410))
									{
										double scale = Math.Min(clipVBScaleX, clipVBScaleY);

										// align horizontally
										if (aspectRatio == LineSite.SplitServer(82447) ||
											aspectRatio == LineSite.SplitServer(82498) ||
											aspectRatio == LineSite.SplitServer(82549))
										{
											graphics.TranslateTransform((w - (scale * vbw)) / 2, 0);
										}
										else if (aspectRatio == LineSite.SplitServer(82464) ||
											aspectRatio == LineSite.SplitServer(82515) ||
											aspectRatio == LineSite.SplitServer(82566))
										{
											graphics.TranslateTransform((w - (scale * vbw)), 0);
										}

										graphics.ScaleTransform(scale, scale);
									}
									else
									{
										double scale = Math.Max(clipVBScaleX, clipVBScaleY);

										// align vertically
										if (aspectRatio == LineSite.SplitServer(82481) ||
											aspectRatio == LineSite.SplitServer(82498) ||
											aspectRatio == LineSite.SplitServer(82515))
										{
											graphics.TranslateTransform(0, (h - (scale * vbh)) / 2);
										}
										else if (aspectRatio == LineSite.SplitServer(82532) ||
											aspectRatio == LineSite.SplitServer(82549) ||
											aspectRatio == LineSite.SplitServer(82566))
										{
											graphics.TranslateTransform(0, (h - (scale * vbh)));
										}

										graphics.ScaleTransform(scale, scale);
									}
								}
							}
						}
					}

					// apply the initial scaling; not preserving aspect ratio.
					if (isNotAdjusted)
					{
						// Non-uniform scaling stretches the view box to the viewport on each axis
						// independently, e.g. 200x100 over 100x100 gives 0.5 by 1.
						double scaleX = w / (xr - x);
						double scaleY = h / (yr - y);

						graphics.ScaleTransform(scaleX, scaleY);
					}
				}
			}
		}

		/// <summary>
		/// Restores the state saved for a nested drawing node.
		/// </summary>
		/// <param name="graphics">Graphics object to draw the node.</param>
		/// <param name="node">Node to restore.</param>
		private void EndSvg(PdfGraphics graphics, XmlNode node)
		{
			// Undoes the save from BeginSvg, and with it the clip and scaling from
			// RenderNestedSvg.
			graphics.RestoreGraphicsState();
		}

		/// <summary>
		/// Prepares the rect node.
		/// </summary>
		/// <param name="graphics">Graphics object to draw the node.</param>
		/// <param name="node">Node to prepare.</param>
		private void BeginRectangle(PdfGraphics graphics, XmlNode node)
		{
			// Saves state only when the node has a transform or clip; EndRectangle restores only
			// in that case.
			BeginElement(graphics, node);
		}

		/// <summary>
		/// Renders the rect node.
		/// </summary>
		/// <param name="graphics">Graphics object to draw the node.</param>
		/// <param name="node">Node to render.</param>
		private void RenderRectangle(PdfGraphics graphics, XmlNode node)
		{
			double x = DriveOptions.SaveSymbol(node, variableCollection.GetName(LineSite.SplitServer(68083)), 0.0);
			double y = DriveOptions.SaveSymbol(node, variableCollection.GetName(LineSite.SplitServer(68086)), 0.0);

			double w = DriveOptions.SaveSymbol(node, variableCollection.GetName(LineSite.SplitServer(76285)), 0.0);
			double h = DriveOptions.SaveSymbol(node, variableCollection.GetName(LineSite.SplitServer(76296)), 0.0);

			double rx = DriveOptions.SaveSymbol(node, variableCollection.GetName(LineSite.SplitServer(82583)), 0.0);
			double ry = DriveOptions.SaveSymbol(node, variableCollection.GetName(LineSite.SplitServer(82588)), 0.0);

			PdfPen pen = null;
			PdfBrush brush = null;

			// Pen and brush are resolved against the shape's bounds, so bounds-relative paints
			// size to the rectangle.
			DriveOptions.AttachIcon(
				node,
				variableCollection.GetName(LineSite.SplitServer(82593)),
				variableCollection.GetName(LineSite.SplitServer(82606)),
				new PdfVisualRectangle(x, y, w, h),
				out pen,
				out brush);

			// Zero or negative width or height draws nothing, but BeginElement and EndElement
			// still run.
			if (w > 0 && h > 0)
			{
				if (rx > 0 || ry > 0)
				{
					// if only one of the radius is provided
					// the other must be the same to make a round corner
					if (rx <= 0)
					{
						// A single given radius is used for both corners' axes, e.g. only ry=5
						// gives rx=5.
						rx = ry;
					}

					if (ry <= 0)
					{
						ry = rx;
					}

					// make sure the rx is not greater than half the width
					if (rx > (w / 2))
					{
						// Radii are capped at half the side, e.g. rx=30 with w=40 becomes 20.
						rx = w / 2;
					}

					if (ry > (h / 2))
					{
						ry = h / 2;
					}

					// The round rectangle call takes the corner ellipse's width and height, so the
					// radii are doubled.
					graphics.DrawRoundRectangle(
						pen,
						brush,
						x, y,
						w, h,
						rx * 2, ry * 2);
				}
				else
				{
					graphics.DrawRectangle(
						pen,
						brush,
						x, y,
						w, h);
				}
			}
		}

		/// <summary>
		/// Restores the state after the rect node.
		/// </summary>
		/// <param name="graphics">Graphics object to draw the node.</param>
		/// <param name="node">Node to restore.</param>
		private void EndRectangle(PdfGraphics graphics, XmlNode node)
		{
			EndElement(graphics, node);
		}

		/// <summary>
		/// Prepares the circle node.
		/// </summary>
		/// <param name="graphics">Graphics object to draw the node.</param>
		/// <param name="node">Node to prepare.</param>
		private void BeginCircle(PdfGraphics graphics, XmlNode node)
		{
			BeginElement(graphics, node);
		}

		/// <summary>
		/// Renders the circle node.
		/// </summary>
		/// <param name="graphics">Graphics object to draw the node.</param>
		/// <param name="node">Node to render.</param>
		private void RenderCircle(PdfGraphics graphics, XmlNode node)
		{
			double cx = DriveOptions.SaveSymbol(node, variableCollection.GetName(LineSite.SplitServer(82615)), 0.0);
			double cy = DriveOptions.SaveSymbol(node, variableCollection.GetName(LineSite.SplitServer(82620)), 0.0);

			double r = DriveOptions.SaveSymbol(node, variableCollection.GetName(LineSite.SplitServer(68065)), 0.0);

			PdfPen pen = null;
			PdfBrush brush = null;

			// The bounds are the circle's square, from (cx-r, cy-r) with side 2r.
			DriveOptions.AttachIcon(
				node,
				variableCollection.GetName(LineSite.SplitServer(82593)),
				variableCollection.GetName(LineSite.SplitServer(82606)),
				new PdfVisualRectangle(cx - r, cy - r, 2 * r, 2 * r),
				out pen,
				out brush);

			// A zero or negative radius draws nothing.
			if (r > 0)
			{
				graphics.DrawEllipse(
					pen,
					brush,
					cx - r, cy - r,
					2 * r, 2 * r);
			}
		}

		/// <summary>
		/// Restores the state after the circle node.
		/// </summary>
		/// <param name="graphics">Graphics object to draw the node.</param>
		/// <param name="node">Node to restore.</param>
		private void EndCircle(PdfGraphics graphics, XmlNode node)
		{
			EndElement(graphics, node);
		}

		/// <summary>
		/// Prepares the ellipse node.
		/// </summary>
		/// <param name="graphics">Graphics object to draw the node.</param>
		/// <param name="node">Node to prepare.</param>
		private void BeginEllipse(PdfGraphics graphics, XmlNode node)
		{
			BeginElement(graphics, node);
		}

		/// <summary>
		/// Renders the ellipse node.
		/// </summary>
		/// <param name="graphics">Graphics object to draw the node.</param>
		/// <param name="node">Node to render.</param>
		private void RenderEllipse(PdfGraphics graphics, XmlNode node)
		{
			double cx = DriveOptions.SaveSymbol(node, variableCollection.GetName(LineSite.SplitServer(82615)), 0.0);
			double cy = DriveOptions.SaveSymbol(node, variableCollection.GetName(LineSite.SplitServer(82620)), 0.0);

			double rx = DriveOptions.SaveSymbol(node, variableCollection.GetName(LineSite.SplitServer(82583)), 0.0);
			double ry = DriveOptions.SaveSymbol(node, variableCollection.GetName(LineSite.SplitServer(82588)), 0.0);

			PdfPen pen = null;
			PdfBrush brush = null;

			DriveOptions.AttachIcon(
				node,
				variableCollection.GetName(LineSite.SplitServer(82593)),
				variableCollection.GetName(LineSite.SplitServer(82606)),
				new PdfVisualRectangle(cx - rx, cy - ry, 2 * rx, 2 * ry),
				out pen,
				out brush);

			// Only rx is checked; ry is passed through as given.
			if (rx > 0)
			{
				graphics.DrawEllipse(
					pen,
					brush,
					cx - rx, cy - ry,
					2 * rx, 2 * ry);
			}
		}

		/// <summary>
		/// Restores the state after the ellipse node.
		/// </summary>
		/// <param name="graphics">Graphics object to draw the node.</param>
		/// <param name="node">Node to restore.</param>
		private void EndEllipse(PdfGraphics graphics, XmlNode node)
		{
			EndElement(graphics, node);
		}

		/// <summary>
		/// Prepares the line node.
		/// </summary>
		/// <param name="graphics">Graphics object to draw the node.</param>
		/// <param name="node">Node to prepare.</param>
		private void BeginLine(PdfGraphics graphics, XmlNode node)
		{
			BeginElement(graphics, node);
		}

		/// <summary>
		/// Renders the line node.
		/// </summary>
		/// <param name="graphics">Graphics object to draw the node.</param>
		/// <param name="node">Node to render.</param>
		private void RenderLine(PdfGraphics graphics, XmlNode node)
		{
			double x1 = DriveOptions.SaveSymbol(node, variableCollection.GetName(LineSite.SplitServer(82625)), 0.0);
			double y1 = DriveOptions.SaveSymbol(node, variableCollection.GetName(LineSite.SplitServer(82630)), 0.0);

			double x2 = DriveOptions.SaveSymbol(node, variableCollection.GetName(LineSite.SplitServer(82635)), 0.0);
			double y2 = DriveOptions.SaveSymbol(node, variableCollection.GetName(LineSite.SplitServer(82640)), 0.0);

			// Normalised bounds from the two end points so that the paint rectangle has
			// non-negative size whatever the line's direction.
			double x = Math.Min(x1, x2);
			double right = Math.Max(x1, x2);

			double y = Math.Min(y1, y2);
			double bottom = Math.Max(y1, y2);

			PdfPen pen = null;
			PdfBrush brush = null;

			DriveOptions.AttachIcon(
				node,
				variableCollection.GetName(LineSite.SplitServer(82593)),
				variableCollection.GetName(LineSite.SplitServer(82606)),
				new PdfVisualRectangle(x, y, right - x, bottom - y),
				out pen,
				out brush);

			// The line itself is drawn from the original end points, not from the normalised ones.
			graphics.DrawLine(pen, x1, y1, x2, y2);
		}

		/// <summary>
		/// Restores the state after the line node.
		/// </summary>
		/// <param name="graphics">Graphics object to draw the node.</param>
		/// <param name="node">Node to restore.</param>
		private void EndLine(PdfGraphics graphics, XmlNode node)
		{
			EndElement(graphics, node);
		}

		/// <summary>
		/// Prepares the polyline or polygon node.
		/// </summary>
		/// <param name="graphics">Graphics object to draw the node.</param>
		/// <param name="node">Node to prepare.</param>
		private void BeginPolyline(PdfGraphics graphics, XmlNode node)
		{
			BeginElement(graphics, node);
		}

		/// <summary>
		/// Renders the polyline or polygon node.
		/// </summary>
		/// <param name="graphics">Graphics object to draw the node.</param>
		/// <param name="node">Node to render.</param>
		/// <param name="isClosed">True to close the figure.</param>
		private void RenderPolyline(PdfGraphics graphics, XmlNode node, bool isClosed)
		{
			PdfPath path = new PdfPath();

			string dataStr = string.Empty;

			if (node.Attributes.ContainsKey(variableCollection.GetName(LineSite.SplitServer(73296))))
			{
				dataStr = node.Attributes[variableCollection.GetName(LineSite.SplitServer(73296))];
			}

			// Points are separated by whitespace, and each point's x and y by a comma; a missing
			// attribute yields no points.
			string[] points = dataStr.Split(new char[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);

			bool isFirst = true;

			for (int i = 0; i < points.Length; i++)
			{
				string[] pointArr = points[i].Split(new char[] { ',' });

				double x = 0.0;
				bool isXValid = double.TryParse(
					pointArr[0],
					NumberStyles.Float,
					CultureInfo.InvariantCulture,
					out x);

				// A point without a comma gets y = 0, and an unparsable x stays 0.
				double y = 0;

				if (pointArr.Length > 1)
				{
					double.TryParse(
						pointArr[1],
						NumberStyles.Float,
						CultureInfo.InvariantCulture,
						out y);
				}

				if (isFirst)
				{
					// The first point starts the figure; every later one adds a straight segment.
					path.StartSubpath(x, y);

					isFirst = false;
				}
				else
				{
					path.AddLineTo(x, y);
				}
			}

			if (isClosed)
			{
				// Closing adds the segment back to the start, which is what makes a polygon
				// instead of a polyline.
				path.CloseSubpath();
			}

			PdfPen pen = null;
			PdfBrush brush = null;

			DriveOptions.AttachIcon(
				node,
				variableCollection.GetName(LineSite.SplitServer(82593)),
				variableCollection.GetName(LineSite.SplitServer(82606)),
				path.GenerateWindow,
				out pen,
				out brush);

			graphics.DrawPath(pen, brush, path);
		}

		/// <summary>
		/// Restores the state after the polyline or polygon node.
		/// </summary>
		/// <param name="graphics">Graphics object to draw the node.</param>
		/// <param name="node">Node to restore.</param>
		private void EndPolyline(PdfGraphics graphics, XmlNode node)
		{
			EndElement(graphics, node);
		}

		/// <summary>
		/// Prepares the path node.
		/// </summary>
		/// <param name="graphics">Graphics object to draw the node.</param>
		/// <param name="node">Node to prepare.</param>
		private void BeginPath(PdfGraphics graphics, XmlNode node)
		{
			BeginElement(graphics, node);
		}

		/// <summary>
		/// Renders the path node.
		/// </summary>
		/// <param name="graphics">Graphics object to draw the node.</param>
		/// <param name="node">Node to render.</param>
		private void RenderPath(PdfGraphics graphics, XmlNode node)
		{
			string dStr = string.Empty;

			if (node.Attributes.ContainsKey(variableCollection.GetName(LineSite.SplitServer(68023))))
			{
				dStr = node.Attributes[variableCollection.GetName(LineSite.SplitServer(68023))];
			}

			// An empty or missing data attribute draws nothing.
			if (dStr.Length == 0)
			{
				return;
			}

			PdfPath dPath = new PdfPath();
			ParsePathData(dPath, dStr);

			PdfPen pen = null;
			PdfBrush brush = null;

			DriveOptions.AttachIcon(
				node,
				variableCollection.GetName(LineSite.SplitServer(82593)),
				variableCollection.GetName(LineSite.SplitServer(82606)),
				dPath.GenerateWindow,
				out pen,
				out brush);

			graphics.DrawPath(pen, brush, dPath);
		}

		/// <summary>
		/// Converts the XML path data to PDF path.
		/// </summary>
		/// <param name="path">Path that receives the figures.</param>
		/// <param name="pathData">Path data to parse.</param>
		private void ParsePathData(PdfPath path, string pathData)
		{
			// Hand-written tokenizer: numbers are collected until a command letter arrives, then
			// the previous command is applied with them.
			char command = '\0';

			// Number buffer grows by doubling when full; it is checked before each character so
			// the next write always fits.
			double[] points = new double[1024];
			int currPoint = 0;

			bool isNumber = false;
			double number = 0.0;
			int sign = 1;

			double floor = 1;
			bool isDecimal = false;

			int i = 0;

			while (i < pathData.Length)
			{
				if (currPoint >= points.Length)
				{
					Array.Resize(ref points, points.Length * 2);
				}

				// A command letter flushes the pending number and runs the previous command; the
				// letter's own numbers are collected afterwards.
				if (pathData[i] == 'M' ||
					pathData[i] == 'm' ||

					pathData[i] == 'L' ||
					pathData[i] == 'l' ||

					pathData[i] == 'H' ||
					pathData[i] == 'h' ||

					pathData[i] == 'V' ||
					pathData[i] == 'v' ||

					pathData[i] == 'C' ||
					pathData[i] == 'c' ||

					pathData[i] == 'S' ||
					pathData[i] == 's' ||

					pathData[i] == 'Q' ||
					pathData[i] == 'q' ||

					pathData[i] == 'T' ||
					pathData[i] == 't' ||

					pathData[i] == 'A' ||
					pathData[i] == 'a')
				{
					if (isNumber)
					{
						points[currPoint] = sign * number / floor;
						currPoint++;

						number = 0.0;
						sign = 1;
						floor = 1;
						isDecimal = false;
					}

					isNumber = false;
					// On the very first letter, command is still '\0' and ApplyPathCommand matches
					// nothing.
					ApplyPathCommand(path, command, points, currPoint);

					command = pathData[i];
					currPoint = 0;
				}

				if (pathData[i] == 'Z' ||
					pathData[i] == 'z')
				{
					if (isNumber)
					{
						points[currPoint] = sign * number / floor;
						currPoint++;

						number = 0.0;
						sign = 1;
						floor = 1;
						isDecimal = false;
					}

					isNumber = false;
					// Close flushes and applies the pending command first, so its last segment
					// exists before the subpath is closed.
					ApplyPathCommand(path, command, points, currPoint);

					currPoint = 0;
					// Resetting to '\0' means numbers after a close with no new letter are
					// ignored.
					command = '\0';

					path.CloseSubpath();
				}

				if (pathData[i] == ' ' ||
					pathData[i] == ',' ||
					pathData[i] == '\t' ||
					pathData[i] == '\n' ||
					pathData[i] == '\r')
				{
					if (isNumber)
					{
						points[currPoint] = sign * number / floor;
						currPoint++;

						number = 0.0;
						sign = 1;
						floor = 1;
						isDecimal = false;
					}

					isNumber = false;
				}

				if (pathData[i] >= '0' && pathData[i] <= '9')
				{
					isNumber = true;
					// Digits accumulate as an integer, and floor counts the decimal places, e.g.
					// "3.25" gives 325 / 100 = 3.25.
					number = number * 10 + (pathData[i] - '0');

					if (isDecimal)
					{
						floor = floor * 10;
					}
				}

				// A minus sign ends any number in progress, so "10-5" yields 10 and -5 without a
				// separator.
				if (pathData[i] == '-')
				{
					if (isNumber)
					{
						points[currPoint] = sign * number / floor;
						currPoint++;

						number = 0.0;
						sign = 1;
						floor = 1;
						isDecimal = false;
					}

					isNumber = false;
					sign = -1;
				}

				if (pathData[i] == '.')
				{
					isDecimal = true;
				}

				i++;
			}

			// Flush the number that ends the data, since no separator follows it.
			if (isNumber)
			{
				if (currPoint >= points.Length)
				{
					Array.Resize(ref points, points.Length * 2);
				}

				points[currPoint] = sign * number / floor;
				currPoint++;

				number = 0;
				sign = 1;
				floor = 1;
				isDecimal = false;
			}

			// The final command is applied only if it collected numbers.
			if (currPoint > 0)
			{
				ApplyPathCommand(path, command, points, currPoint);
			}
		}

		/// <summary>
		/// Applies the path command.
		/// </summary>
		/// <param name="path">Path that receives the figures.</param>
		/// <param name="command">Path command.</param>
		/// <param name="points">Numbers of the command.</param>
		/// <param name="pointCount">Count of numbers of the command.</param>
		private void ApplyPathCommand(PdfPath path, char command, double[] points, int pointCount)
		{
			// Uppercase letters take absolute coordinates and lowercase letters relative ones;
			// repeated number groups repeat the command.
			switch (command)
			{
				case 'M':
					// Pairs are consumed while two numbers remain, and a trailing odd number is
					// ignored.
					for (int r = 0; r < pointCount - 1; r += 2)
					{
						if (r == 0)
							path.StartSubpath(points[r], points[r + 1]);
						else
							path.AddLineTo(points[r], points[r + 1]);
					}
					break;
				case 'm':
					for (int r = 0; r < pointCount - 1; r += 2)
					{
						if (r == 0)
							path.CloneAction(points[r], points[r + 1]);
						else
							path.AttachControl(points[r], points[r + 1]);
					}
					break;
				case 'L':
					for (int r = 0; r < pointCount - 1; r += 2)
					{
						path.AddLineTo(points[r], points[r + 1]);
					}
					break;
				case 'l':
					for (int r = 0; r < pointCount - 1; r += 2)
					{
						path.AttachControl(points[r], points[r + 1]);
					}
					break;
				case 'H':
					for (int r = 0; r < pointCount; r++)
					{
						// The horizontal form keeps the current y for AddLineTo.
						path.AddLineTo(points[r], path.AttachIcon.Y);
					}
					break;
				case 'h':
					for (int r = 0; r < pointCount; r++)
					{
						path.AttachControl(points[r], 0);
					}
					break;
				case 'V':
					for (int r = 0; r < pointCount; r++)
					{
						path.AddLineTo(path.AttachIcon.X, points[r]);
					}
					break;
				case 'v':
					for (int r = 0; r < pointCount; r++)
					{
						path.AttachControl(0, points[r]);
					}
					break;
				case 'C':
					// Cubic curves take six numbers each, and an incomplete group at the end is
					// dropped.
					for (int r = 0; r < pointCount - 5; r += 6)
					{
						path.AddBezierTo(points[r], points[r + 1], points[r + 2], points[r + 3], points[r + 4], points[r + 5]);
					}
					break;
				case 'c':
					for (int r = 0; r < pointCount - 5; r += 6)
					{
						path.ExtractContext(points[r], points[r + 1], points[r + 2], points[r + 3], points[r + 4], points[r + 5]);
					}
					break;
				case 'S':
					// Smooth curves take four numbers each.
					for (int r = 0; r < pointCount - 3; r += 4)
					{
						path.FindDockingPane(points[r], points[r + 1], points[r + 2], points[r + 3]);
					}
					break;
				case 's':
					for (int r = 0; r < pointCount - 3; r += 4)
					{
						path.CleanDirectory(points[r], points[r + 1], points[r + 2], points[r + 3]);
					}
					break;
				case 'Q':
					for (int r = 0; r < pointCount - 3; r += 4)
					{
						path.RegisterMemory(points[r], points[r + 1], points[r + 2], points[r + 3]);
					}
					break;
				case 'q':
					for (int r = 0; r < pointCount - 3; r += 4)
					{
						path.DeployAction(points[r], points[r + 1], points[r + 2], points[r + 3]);
					}
					break;
				case 'T':
					for (int r = 0; r < pointCount - 1; r += 2)
					{
						path.AddGroup(points[r], points[r + 1]);
					}
					break;
				case 't':
					for (int r = 0; r < pointCount - 1; r += 2)
					{
						path.SortNode(points[r], points[r + 1]);
					}
					break;
				case 'A':
				case 'a':
					{
						double[] ellipseParams = null;
						double[] ellipsePoints = null;
						PdfPoint endPoint = null;

						// Arcs take seven numbers each; leftovers beyond a whole multiple are
						// ignored.
						int arcCount = pointCount / 7;

						for (int r = 0; r < arcCount; r++)
						{
							double a = points[7 * r];
							double b = points[7 * r + 1];
							double c = points[7 * r + 2];
							// The large-arc and sweep flags are true for any non-zero value.
							bool isL = points[7 * r + 3] != 0;
							bool isS = points[7 * r + 4] != 0;
							double x = points[7 * r + 5];
							double y = points[7 * r + 6];

							// A zero radius turns the arc into a straight line to the end point.
							if (a == 0 || b == 0)
							{
								path.AddLineTo(x, y);
							}
							else
							{
								// draw the arc
								endPoint = new PdfPoint(x, y);

								if (command == 'a')
								{
									// The relative end point is made absolute by adding the
									// current point before the arc parameters are computed.
									endPoint.X = path.AttachIcon.X + endPoint.X;
									endPoint.Y = path.AttachIcon.Y + endPoint.Y;
								}

								ellipseParams = DriveOptions.RegisterMemory(
									path.AttachIcon,
									endPoint,
									a, b, c,
									isL, isS);

								// get the rect bounds for the ellipse
								x = (ellipseParams[2] - ellipseParams[0]);
								y = (ellipseParams[3] - ellipseParams[1]);

								// Indices 0 and 1 are doubled to give the ellipse box's size, and
								// indices 2 and 3 are subtracted, as x and y above, to give its
								// corner.
								double w = (ellipseParams[0]) * 2;
								double h = (ellipseParams[1]) * 2;

								double dx = -(ellipseParams[4]);
								double dy = -(ellipseParams[5]);

								ellipsePoints = Partition.AttachControl(x, y, w, h, dx, dy);

								// now rotate the ellipse about it's center
								PdfMatrix translateMatrix = new PdfMatrix();

								// Rotation by angle c happens about the ellipse center: translate
								// the center to the origin, rotate, then translate back.
								translateMatrix.Translate(-ellipseParams[2], -ellipseParams[3]);
								translateMatrix.TransformPoints(ellipsePoints);

								PdfMatrix rotateMatrix = new PdfMatrix();

								rotateMatrix.Rotate(c);
								rotateMatrix.TransformPoints(ellipsePoints);

								PdfMatrix restoreMatrix = new PdfMatrix();

								restoreMatrix.Translate(ellipseParams[2], ellipseParams[3]);
								restoreMatrix.TransformPoints(ellipsePoints);

								// The points come in groups of eight: a line to the segment start,
								// then three Bezier points.
								for (int i = 0; i < ellipsePoints.Length; i += 8)
								{
									path.AddLineTo(ellipsePoints[i], ellipsePoints[i + 1]);
									path.AddBezierTo(ellipsePoints[i + 2], ellipsePoints[i + 3], ellipsePoints[i + 4], ellipsePoints[i + 5], ellipsePoints[i + 6], ellipsePoints[i + 7]);
								}
							}
						}
					}
					break;
			}
		}

		/// <summary>
		/// Restores the state after the path node.
		/// </summary>
		/// <param name="graphics">Graphics object to draw the node.</param>
		/// <param name="node">Node to restore.</param>
		private void EndPath(PdfGraphics graphics, XmlNode node)
		{
			EndElement(graphics, node);
		}

		/// <summary>
		/// Prepares the text node.
		/// </summary>
		/// <param name="graphics">Graphics object to draw the node.</param>
		/// <param name="node">Node to prepare.</param>
		private void BeginText(PdfGraphics graphics, XmlNode node)
		{
			BeginElement(graphics, node);
		}

		/// <summary>
		/// Renders the text node.
		/// </summary>
		/// <param name="graphics">Graphics object to draw the node.</param>
		/// <param name="node">Node with the text and style definition</param>
		private void RenderText(PdfGraphics graphics, XmlNode node)
		{
			double x = DriveOptions.SaveSymbol(node, variableCollection.GetName(LineSite.SplitServer(68083)), 0.0);
			double y = DriveOptions.SaveSymbol(node, variableCollection.GetName(LineSite.SplitServer(68086)), 0.0);

			PdfSize size = new PdfSize(0.0, 0.0);

			int i = 0;

			// Each span starts where the previous one ended; x and y advance by the size it
			// returns.
			while (i < node.ChildNodes.Count)
			{
				size = RenderTextSpan(graphics, node.ChildNodes[i], x, y);

				x += size.Width;
				y += size.Height;

				i++;
			}
		}

		/// <summary>
		/// Restores the state after the text node.
		/// </summary>
		/// <param name="graphics">Graphics object to draw the node.</param>
		/// <param name="node">Node to restore.</param>
		private void EndText(PdfGraphics graphics, XmlNode node)
		{
			EndElement(graphics, node);
		}

		/// <summary>
		/// Renders a part of a text node.
		/// </summary>
		/// <param name="graphics">Graphics object to draw the node.</param>
		/// <param name="node">Node to render.</param>
		/// <param name="x">Current horizontal position.</param>
		/// <param name="y">Current vertical position.</param>
		/// <returns>Offset of the position after the rendered text.</returns>
		private PdfSize RenderTextSpan(PdfGraphics graphics, XmlNode node, double x, double y)
		{
			// The state is saved only when the span has a transform.
			PdfMatrix transform = DriveOptions.FindDockingPane(node, variableCollection.GetName(LineSite.SplitServer(82324)));

			if (transform != null)
			{
				graphics.SaveGraphicsState();
				graphics.MultiplyTransform(transform.M11, transform.M12, transform.M21, transform.M22, transform.TX, transform.TY);
			}

			PdfSize size = new PdfSize(0.0, 0.0);

			// A span's own x and y replace the running position; dx and dy then shift it.
			x = DriveOptions.SaveSymbol(node, variableCollection.GetName(LineSite.SplitServer(68083)), x);
			y = DriveOptions.SaveSymbol(node, variableCollection.GetName(LineSite.SplitServer(68086)), y);

			double dx = DriveOptions.SaveSymbol(node, variableCollection.GetName(LineSite.SplitServer(82645)), 0.0);
			double dy = DriveOptions.SaveSymbol(node, variableCollection.GetName(LineSite.SplitServer(82650)), 0.0);

			x = x + dx;
			y = y + dy;

			string content = DriveOptions.CleanDirectory(node, variableCollection.GetName(LineSite.SplitServer(82655)));

			double fontSize = 0;

			// Without content the font size stays 0, and nothing is drawn, leaving a zero offset.
			if (content.Length > 0)
			{
				fontSize = DriveOptions.GenerateWindow(content, fontSize);
			}

			if (fontSize > 0)
			{
				PdfStringHorizontalAlign horizontalAlign = PdfStringHorizontalAlign.Left;

				PdfStringVerticalAlign verticalAlign = PdfStringVerticalAlign.Bottom;

				string textAnchor = DriveOptions.CleanDirectory(node, variableCollection.GetName(LineSite.SplitServer(82674)));

				if (textAnchor == LineSite.SplitServer(82697))
				{
					horizontalAlign = PdfStringHorizontalAlign.Left;
				}
				else if (textAnchor == LineSite.SplitServer(82708))
				{
					horizontalAlign = PdfStringHorizontalAlign.Center;
				}
				else if (textAnchor == LineSite.SplitServer(82721))
				{
					horizontalAlign = PdfStringHorizontalAlign.Right;
				}

				// A regular, bold, italic or bold-italic font is chosen from shared instances, so
				// the size and decoration changes below must be undone afterwards.
				PdfFont font = propStoreInstance;

				string fontStyle = DriveOptions.CleanDirectory(node, variableCollection.GetName(LineSite.SplitServer(82728)));

				bool isItalic = fontStyle == LineSite.SplitServer(82749) || fontStyle == LineSite.SplitServer(82762);

				string fontWeight = DriveOptions.CleanDirectory(node, variableCollection.GetName(LineSite.SplitServer(82777)));

				bool isBold = (fontWeight == LineSite.SplitServer(82800) || fontWeight == LineSite.SplitServer(82809) || fontWeight == LineSite.SplitServer(82822) || fontWeight == LineSite.SplitServer(82829) || fontWeight == LineSite.SplitServer(82836) || fontWeight == LineSite.SplitServer(82843));

				if (isBold && isItalic)
				{
					font = pathHandle;
				}
				else if (isBold)
				{
					font = managerInstance;
				}
				else if (isItalic)
				{
					font = reasonLength;
				}

				double originalFontSize = font.Size;

				font.Size = fontSize;

				string textDecoration = DriveOptions.CleanDirectory(node, variableCollection.GetName(LineSite.SplitServer(82850)));

				if (textDecoration == LineSite.SplitServer(82881))
				{
					font.Underline = true;
				}
				else if (textDecoration == LineSite.SplitServer(82900))
				{
					font.Strikethrough = true;
				}

				PdfPen pen = null;
				PdfBrush brush = null;

				DriveOptions.AttachIcon(
					node,
					variableCollection.GetName(LineSite.SplitServer(82593)),
					variableCollection.GetName(LineSite.SplitServer(82606)),
					new PdfVisualRectangle(x, y, font.CloseNetwork(node.Content), fontSize),
					out pen,
					out brush);

				PdfStringLayoutOptions sfl = new PdfStringLayoutOptions();
				sfl.X = x;
				sfl.Y = y;
				sfl.HorizontalAlign = horizontalAlign;
				sfl.VerticalAlign = verticalAlign;

				PdfStringAppearanceOptions sfa = new PdfStringAppearanceOptions();

				sfa.Font = font;
				sfa.Brush = brush;
				sfa.Pen = pen;

				graphics.DrawString(node.Content + LineSite.SplitServer(16939), sfa, sfl);

				// The advance is measured on the same string that is drawn, including the appended
				// suffix.
				double length = font.CloseNetwork(node.Content + LineSite.SplitServer(16939));

				size.Width = dx + length;
				size.Height = dy;

				// Restores the shared font so that the next span starts from its original size and
				// no decoration.
				font.Size = originalFontSize;
				font.Underline = false;
				font.Strikethrough = false;
			}

			// Restores only if a save was made above for the same attribute.
			if (node.Attributes.ContainsKey(variableCollection.GetName(LineSite.SplitServer(82324))))
			{
				graphics.RestoreGraphicsState();
			}

			return size;
		}

		/// <summary>
		/// Saves the state when the node has a transform or a clip path and applies them.
		/// </summary>
		/// <param name="graphics">Graphics object to draw the node.</param>
		/// <param name="node">Node to prepare.</param>
		private void BeginElement(PdfGraphics graphics, XmlNode node)
		{
			PdfMatrix transform = DriveOptions.FindDockingPane(node, variableCollection.GetName(LineSite.SplitServer(82324)));

			XmlNode clipPathNode = DriveOptions.SplitServer(node, variableCollection.GetName(LineSite.SplitServer(82343)));

			// Saves at most once per node and records it, so EndElement restores exactly when a
			// save happened.
			if (transform != null || clipPathNode != null)
			{
				graphics.SaveGraphicsState();

				urlPosition[node] = true;
			}

			// The transform precedes the clip so the clip is placed in the element's transformed
			// space.
			if (transform != null)
			{
				graphics.MultiplyTransform(transform.M11, transform.M12, transform.M21, transform.M22, transform.TX, transform.TY);
			}

			if (clipPathNode != null)
			{
				ApplyClipPath(graphics, node, clipPathNode);
			}
		}

		/// <summary>
		/// Restores the state saved for the node, if any.
		/// </summary>
		/// <param name="graphics">Graphics object to draw the node.</param>
		/// <param name="node">Node to restore.</param>
		private void EndElement(PdfGraphics graphics, XmlNode node)
		{
			if (urlPosition.ContainsKey(node))
			{
				graphics.RestoreGraphicsState();
				// The entry is removed so that a later visit of the same node starts with no
				// record.
				urlPosition.Remove(node);
			}
		}

		/// <summary>
		/// Applies the clip path node as the clip path.
		/// </summary>
		/// <param name="graphics">Graphics object to draw the node.</param>
		/// <param name="node">Node that refers to the clip path.</param>
		/// <param name="clipPathNode">Clip path node.</param>
		private void ApplyClipPath(PdfGraphics graphics, XmlNode node, XmlNode clipPathNode)
		{
			XmlNode clipNode = null;

			PdfPath clipPath = new PdfPath();

			int i = 0;

			// Path and rect children are merged into one clip path; other children are ignored.
			while (i < clipPathNode.ChildNodes.Count)
			{
				clipNode = clipPathNode.ChildNodes[i];

				if (clipNode.Name.Value == LineSite.SplitServer(75694))
				{
					string dataStr = null;
					clipNode.Attributes.TryGetValue(variableCollection.GetName(LineSite.SplitServer(68023)), out dataStr);

					if (dataStr != null)
					{
						ParsePathData(clipPath, dataStr);
					}
				}

				if (clipNode.Name.Value == LineSite.SplitServer(82246))
				{
					double x = DriveOptions.SaveSymbol(clipNode, variableCollection.GetName(LineSite.SplitServer(68083)), 0);
					double y = DriveOptions.SaveSymbol(clipNode, variableCollection.GetName(LineSite.SplitServer(68086)), 0);

					double w = DriveOptions.SaveSymbol(clipNode, variableCollection.GetName(LineSite.SplitServer(76285)), 0.0);
					double h = DriveOptions.SaveSymbol(clipNode, variableCollection.GetName(LineSite.SplitServer(76296)), 0.0);

					double rx = DriveOptions.SaveSymbol(clipNode, variableCollection.GetName(LineSite.SplitServer(82583)), 0.0);
					double ry = DriveOptions.SaveSymbol(clipNode, variableCollection.GetName(LineSite.SplitServer(82588)), 0.0);

					// Clip rects follow the same radius rules as drawn rectangles: one radius
					// copies to the other, and each is capped at half the side.
					if (w > 0 && h > 0)
					{
						if (rx > 0 || ry > 0)
						{
							// if only one of the radius is provided
							// the other must be the same to make a round corner
							if (rx <= 0)
							{
								rx = ry;
							}

							if (ry <= 0)
							{
								ry = rx;
							}

							// make sure the rx is not greater than half the width
							if (rx > (w / 2))
							{
								rx = w / 2;
							}

							if (ry > (h / 2))
							{
								ry = h / 2;
							}

							clipPath.AddRoundRectangle(
								x,
								y,
								w,
								h,
								rx * 2,
								ry * 2);
						}
						else
						{
							clipPath.AddRectangle(x, y, w, h);
						}
					}
				}

				i++;
			}

			string clipFillRule = null;

			bool hasClipFillRule = clipPathNode.Attributes.TryGetValue(variableCollection.GetName(LineSite.SplitServer(82925)), out clipFillRule);

			// The clip path's own fill rule takes precedence, with the referring node's style as
			// the fallback.
			if (clipFillRule == null)
			{
				clipFillRule = DriveOptions.CleanDirectory(node, variableCollection.GetName(LineSite.SplitServer(82925)));
			}

			// Only the matching value selects even-odd (Alternate) filling; anything else,
			// including none, uses nonzero.
			graphics.SetClip(clipPath, (clipFillRule == LineSite.SplitServer(82944) ? PdfFillMode.Alternate : PdfFillMode.Nonzero));
		}
	}
}
