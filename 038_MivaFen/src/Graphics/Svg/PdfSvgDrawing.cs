/*
 * Reads an XML drawing from a file or stream and replays its element tree as vector drawing
 * commands into this PDF form XObject. Rendering happens once: the first call sizes the form from
 * the root's dimensions and four-number box, may scale into a nested form, and then walks the
 * children recursively. Each element goes through an open step (state, transform, clip, alpha), a
 * draw step, its children, and a close step that pops what the open step pushed. savedStates is
 * the only record linking open and close for shape elements. Path data uses SVG-style command
 * letters and is tokenised by hand before being dispatched per command.
 */
namespace MivaFen.Graphics.Svg
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.IO;

	using MivaFen.Core;
	using MivaFen.Core.Cos;
	using MivaFen.Core.Xml;
	using MivaFen.Xamarin.Mac;

	/// <summary>
	/// Created at a placeholder 1×1 size; RenderRoot later writes the real bounding box. The
	/// instance keeps the parsed document, the default fonts and the bookkeeping for one render
	/// pass.
	/// </summary>
	public class PdfSvgDrawing : PdfFormXObject
	{
		/// <summary>
		/// Parsed document; Create rejects it unless its root has the expected local name.
		/// </summary>
		private XmlDocument svgDocument;
		/// <summary>
		/// Supplies the name keys used for every attribute lookup on nodes.
		/// </summary>
		private XmlNameCache nameCache;
		/// <summary>
		/// Set by the first InsertDatabase call so that later calls draw nothing; ClearOutline
		/// reports it.
		/// </summary>
		private bool isRendered;

		/// <summary>
		/// Nodes for which SaveElementState pushed a graphics state. RestoreElementState pops only
		/// for nodes found here, which keeps pushes and pops paired when an element needed no state
		/// change.
		/// </summary>
		private Dictionary<XmlNode, bool> savedStates;
		/// <summary>
		/// Directory of the source file plus a looked-up suffix, or null for stream input. It is
		/// passed to PrintDockingPane when an image element is resolved.
		/// </summary>
		private string baseFolder;

		/// <summary>
		/// Default fonts, 10 pt Helvetica variants set in Create. SelectFont hands out these shared
		/// instances and RenderTextSpan changes their Size and decoration temporarily.
		/// </summary>
		private PdfFont regularFont;
		private PdfFont boldFont;
		private PdfFont italicFont;
		private PdfFont boldItalicFont;

		/// <summary>
		/// The 1×1 base size is only a placeholder until RenderRoot sets BBox from the drawing.
		/// </summary>
		public PdfSvgDrawing(string fileName)
			: base(1, 1)
		{
			// The file is opened read-only with shared read access. Create loads the whole XML
			// while the stream is open, and the stream is disposed when the using block ends.
			using(FileStream stream = new FileStream(fileName, FileMode.Open,
													 FileAccess.Read, FileShare.Read))
			{
				this.baseFolder = Path.GetDirectoryName(fileName) + 
								  FileCollection.DetachQueue(70212);
				this.Create(stream);
			}
		}

		/// <summary>
		/// The caller keeps ownership of the stream; it is read by Create but not disposed here.
		/// </summary>
		public PdfSvgDrawing(Stream stream)
			: base(1, 1)
		{
			this.Create(stream);
			// With no base folder, image references are resolved with a null folder.
			this.baseFolder = null;
		}

		/// <summary>
		/// Returns whether rendering has already started, not whether anything was drawn.
		/// </summary>
		internal bool ClearOutline
		{
			get
			{
				return this.isRendered;
			}
		}
 
		/// <summary>
		/// Resets the four default fonts, loads the XML and prepares empty render state. It throws
		/// ArgumentException when the document has no root or the root's local name differs from
		/// the required one.
		/// </summary>
		private void Create(Stream stream) 
		{
			this.regularFont = new PdfStandardFont(PdfStandardFontFace.Helvetica, 10);
			this.boldFont = new PdfStandardFont(PdfStandardFontFace.HelveticaBold, 10);
			this.italicFont = new PdfStandardFont(PdfStandardFontFace.HelveticaItalic, 10);
			this.boldItalicFont = new PdfStandardFont(PdfStandardFontFace.HelveticaBoldItalic, 10);

			this.isRendered = false;

			this.svgDocument = new XmlDocument();
			this.svgDocument.Load(stream);
			this.nameCache = new XmlNameCache();
			this.savedStates = new Dictionary<XmlNode, bool>();

			// The same local name is matched again in OpenElement, DrawElement and CloseElement
			// for nested elements of this kind.
			if(this.svgDocument.Root == null || 
			   this.svgDocument.Root.Name.LocalName != FileCollection.DetachQueue(84281))
			{
				throw new ArgumentException(FileCollection.DetachQueue(84288));
			}
		}

		/// <summary>
		/// Setting this after construction and before rendering changes the font used for non-bold,
		/// non-italic text. The value must be non-null by then, because RenderTextSpan reads and
		/// writes its Size.
		/// </summary>
		public PdfFont DefaultRegularFont
		{
			get
			{
				return this.regularFont;
			}
			set
			{
				this.regularFont = value;
			}
		}

		/// <summary>
		/// Used by SelectFont when only the bold test matches; same non-null requirement as the
		/// regular font.
		/// </summary>
		public PdfFont DefaultBoldFont
		{
			get
			{
				return this.boldFont;
			}
			set
			{
				this.boldFont = value;
			}
		}

		/// <summary>
		/// Used by SelectFont when only the italic test matches.
		/// </summary>
		public PdfFont DefaultItalicFont
		{
			get
			{
				return this.italicFont;
			}
			set
			{
				this.italicFont = value;
			}
		}

		/// <summary>
		/// Used by SelectFont when both the bold and the italic tests match.
		/// </summary>
		public PdfFont DefaultBoldItalicFont
		{
			get
			{
				return this.boldItalicFont;
			}
			set
			{
				this.boldItalicFont = value;
			}
		}

		/// <summary>
		/// Passes -1, so the drawing is produced only when RenderRoot computes a positive width and
		/// height.
		/// </summary>
		public void RenderSvgDrawing()
		{
			this.InsertDatabase(-1);
		}

		/// <summary>
		/// Only the first call draws. A count greater than zero makes RenderRoot render the
		/// children even when the computed size is not positive.
		/// </summary>
		internal void InsertDatabase(int count)
		{
			if(this.isRendered == false)
			{
				this.isRendered = true;
				this.RenderRoot(this.svgDocument.Root, count);
			}
		}

		/// <summary>
		/// Computes the form size from the root's width and height and its four-number list, writes
		/// BBox, and maps the list's extent onto that size with a uniform scale. It then renders
		/// each child of the root. The root's own transform and clip are not applied here, because
		/// the root never passes through OpenElement.
		/// </summary>
		private void RenderRoot(XmlNode root, int count)
		{
			double viewBoxLeft = 0;
			double viewBoxRight = 0;
			double viewBoxTop = 0;
			double viewBoxBottom = 0;
			bool widthIsPercent = false;
			bool heightIsPercent = false;

			// ToggleForm returns 0 when it gives no value; the out flag tells whether the value
			// was a percentage.
			double width = BuilderResolver.ToggleForm(root, 
								this.nameCache.GetName(
								FileCollection.DetachQueue(75042)), 0, out widthIsPercent);

			double height = BuilderResolver.ToggleForm(root, 
								this.nameCache.GetName(
								FileCollection.DetachQueue(75053)), 0, out heightIsPercent);
			// TryGetValue sets viewBox to null when the attribute is missing, so the null check
			// below skips parsing.
			string viewBox = "";
			root.Attributes.TryGetValue(
				this.nameCache.GetName(FileCollection.DetachQueue(84343)), out viewBox);
			if(viewBox != null)
			{
				// Spaces and commas both separate numbers, and empty entries are dropped. With
				// fewer than four numbers, all four box values stay 0 and the extents below are 0.
				string[] values = viewBox.Split(new char[] { ' ', ',' }, 
									StringSplitOptions.RemoveEmptyEntries);
				if(values.Length >= 4)
				{
					// The third and fourth numbers are stored as right and bottom; the extents
					// below are their differences from the first two.
					viewBoxLeft = BuilderResolver.TestStub(values[0], 0);
					viewBoxTop = BuilderResolver.TestStub(values[1], 0);
					viewBoxRight = BuilderResolver.TestStub(values[2], 0);
					viewBoxBottom = BuilderResolver.TestStub(values[3], 0);
				}
			}

			// A non-positive width falls back to the box's horizontal extent, and a percentage is
			// taken of that extent. For example, 50% with the list "0 0 200 100" gives 50 * (200 -
			// 0) / 100 = 100.
			if(width <= 0)
			{
				width = viewBoxRight - viewBoxLeft;
			}
			else if(widthIsPercent == true)
			{
				width = width * (viewBoxRight - viewBoxLeft) / 100;
			}
			// Same rule for height: with the list "0 0 200 100", a missing height becomes 100 - 0
			// = 100.
			if(height <= 0)
			{
				height = viewBoxBottom - viewBoxTop;
			}
			else if(heightIsPercent == true)
			{
				height = height * (viewBoxBottom - viewBoxTop) / 100;
			}

			// With neither a positive size nor a positive count, nothing is drawn and BBox keeps
			// its placeholder value.
			if((width > 0 && height > 0) || count > 0)
			{
				PdfGraphics graphics;
				PdfSize size;
				PdfCosArray bBox;
				// BBox is written and a fresh content stream is installed only when the size is
				// positive. A forced render with count > 0 and no size draws into the existing
				// stream.
				if(width > 0 && height > 0)
				{
					bBox = new PdfCosArray(new double[] { 0, 0, width, height });
					this.contentStreamContainer[PdfNames.BBox] = bBox;

					this.Graphics.ProcessLine.InternalStream = new PdfBlockStream();
					DirectoryDictionary.TestStub(this.Graphics.ProcessLine.InternalStream, 
												 0, 0, width, height, 0);
				}

				// Default case: children draw straight into this form at the computed size, which
				// also serves as the reference for percentages.
				graphics = this.Graphics;
				size = new PdfSize(width, height);
				double scaleByRatio;
				PdfFormXObject clipFormXObject;

				// Uniform scaling picks the smaller of the two ratios so the whole box fits. For
				// example, width 200 and height 100 with extents 400×400 give min(0.5, 0.25) =
				// 0.25.
				if(viewBoxRight - viewBoxLeft > 0 && viewBoxBottom - viewBoxTop > 0)
				{
					scaleByRatio = Math.Min(width / (viewBoxRight - viewBoxLeft), 
											height / (viewBoxBottom - viewBoxTop));
					this.Graphics.ScaleTransform(scaleByRatio, scaleByRatio);

					// Children draw into a nested form sized to the box extent. Drawing that form
					// at the origin under the scale confines them to its area, and percentages
					// then resolve against the extent rather than the output size.
					clipFormXObject = new PdfFormXObject(viewBoxRight - viewBoxLeft, 
														 viewBoxBottom - viewBoxTop);
					this.Graphics.DrawFormXObject(clipFormXObject, 0, 0,
												  clipFormXObject.Width, clipFormXObject.Height);
					graphics = clipFormXObject.Graphics;
					size = new PdfSize(clipFormXObject.Width, clipFormXObject.Height);
				}

				// The size passed down is the reference for percentage coordinates in the whole
				// subtree, unless a nested viewport element replaces it.
				for(int i = 0; i < root.ChildNodes.Count; i++)
				{
					this.RenderNode(graphics, root.ChildNodes[i], size);
				}
			}
		}

		/// <summary>
		/// Recursive walk over the tree. Text nodes are skipped, and two element names are skipped
		/// together with their subtrees. One name is replaced by the node GeneratePlugin returns
		/// for a looked-up attribute; when that result is null, the subtree is dropped.
		/// </summary>
		private void RenderNode(PdfGraphics graphics, XmlNode node, PdfSize size)
		{
			if(node.Type == XmlNodeType.Text)
			{
				return;
			}

			if(node.Name.Value == FileCollection.DetachQueue(84358) || 
			   node.Name.Value == FileCollection.DetachQueue(84367))
			{
				return;
			}

			if(node.Name.Value == FileCollection.DetachQueue(84384))
			{
				node = BuilderResolver.GeneratePlugin(node, 
							this.nameCache.GetName(FileCollection.DetachQueue(84391)));
			}

			// Open, draw, children and close run in this order so that any state pushed in the
			// open step still applies to the element's own drawing and to its descendants.
			if(node != null)
			{
				this.OpenElement(graphics, node);
				// The returned size changes only for the element that goes through ApplyViewport,
				// and it becomes the percentage reference for that element's children.
				size = this.DrawElement(graphics, node, size);
				for(int i = 0; i < node.ChildNodes.Count; i++)
				{
					this.RenderNode(graphics, node.ChildNodes[i], size);
				}
				this.CloseElement(graphics, node);
			}
		}

		/// <summary>
		/// Dispatches by local name to a Begin method. Unknown names open nothing, but their
		/// children are still rendered by RenderNode. Two names share BeginPolyline.
		/// </summary>
		private void OpenElement(PdfGraphics graphics, XmlNode node)
		{
			string name = node.Name.LocalName;
			if(name == FileCollection.DetachQueue(84281))
			{
				this.BeginSvg(graphics, node);
			}
			else if(name == FileCollection.DetachQueue(81837))
			{
				this.BeginGroup(graphics, node);
			}
			else if(name == FileCollection.DetachQueue(84412))
			{
				this.BeginRectangle(graphics, node);
			}
			else if(name == FileCollection.DetachQueue(84421))
			{
				this.BeginCircle(graphics, node);
			}
			else if(name == FileCollection.DetachQueue(84434))
			{
				this.BeginEllipse(graphics, node);
			}
			else if(name == FileCollection.DetachQueue(84449))
			{
				this.BeginLine(graphics, node);
			}
			else if(name == FileCollection.DetachQueue(84458) || 
					name == FileCollection.DetachQueue(84475))
			{
				this.BeginPolyline(graphics, node);
			}
			else if(name == FileCollection.DetachQueue(74456))
			{
				this.BeginPath(graphics, node);
			}
			else if(name == FileCollection.DetachQueue(71110))
			{
				this.BeginImage(graphics, node);
			}
			else if(name == FileCollection.DetachQueue(68857))
			{
				this.BeginText(graphics, node);
			}
		}

		/// <summary>
		/// Dispatches by local name to the drawing method and returns the size for the children.
		/// The group name has no draw step, and the two polyline names differ only in whether the
		/// path is closed.
		/// </summary>
		private PdfSize DrawElement(PdfGraphics graphics, XmlNode node, PdfSize size)
		{
			string name = node.Name.LocalName;
			if(name == FileCollection.DetachQueue(84281))
			{
				size = this.ApplyViewport(graphics, node);
			}
			else if(name == FileCollection.DetachQueue(84412))
			{
				this.RenderRectangle(graphics, node, size);
			}
			else if(name == FileCollection.DetachQueue(84421))
			{
				this.RenderCircle(graphics, node);
			}
			else if(name == FileCollection.DetachQueue(84434))
			{
				this.RenderEllipse(graphics, node);
			}
			else if(name == FileCollection.DetachQueue(84449))
			{
				this.RenderLine(graphics, node);
			}
			else if(name == FileCollection.DetachQueue(84458))
			{
				this.RenderPolyline(graphics, node, false);
			}
			else if(name == FileCollection.DetachQueue(84475))
			{
				this.RenderPolyline(graphics, node, true);
			}
			else if(name == FileCollection.DetachQueue(74456))
			{
				this.RenderPath(graphics, node);
			}
			else if(name == FileCollection.DetachQueue(71110))
			{
				this.RenderImage(graphics, node);
			}
			else if(name == FileCollection.DetachQueue(68857))
			{
				this.RenderText(graphics, node, size);
			}

			return size;
		}

		/// <summary>
		/// Mirrors OpenElement name for name, so each Begin method that may push a state is paired
		/// with the End method that may pop it.
		/// </summary>
		private void CloseElement(PdfGraphics graphics, XmlNode node)
		{
			string name = node.Name.LocalName;
			if(name == FileCollection.DetachQueue(84281))
			{
				this.EndSvg(graphics, node);
			}
			else if(name == FileCollection.DetachQueue(81837))
			{
				this.EndGroup(graphics, node);
			}
			else if(name == FileCollection.DetachQueue(84412))
			{
				this.EndRectangle(graphics, node);
			}
			else if(name == FileCollection.DetachQueue(84421))
			{
				this.EndCircle(graphics, node);
			}
			else if(name == FileCollection.DetachQueue(84434))
			{
				this.EndEllipse(graphics, node);
			}
			else if(name == FileCollection.DetachQueue(84449))
			{
				this.EndLine(graphics, node);
			}
			else if(name == FileCollection.DetachQueue(84458) || 
					name == FileCollection.DetachQueue(84475))
			{
				this.EndPolyline(graphics, node);
			}
			else if(name == FileCollection.DetachQueue(74456))
			{
				this.EndPath(graphics, node);
			}
			else if(name == FileCollection.DetachQueue(71110))
			{
				this.EndImage(graphics, node);
			}
			else if(name == FileCollection.DetachQueue(68857))
			{
				this.EndText(graphics, node);
			}
		}

		/// <summary>
		/// Unlike SaveElementState, this always pushes a state, so EndGroup can pop without
		/// checking savedStates. Opacity attributes are not handled for groups.
		/// </summary>
		private void BeginGroup(PdfGraphics graphics, XmlNode node)
		{
			graphics.SaveGraphicsState();

			PdfMatrix transform = BuilderResolver.NavigateConnection(node, 
								this.nameCache.GetName(FileCollection.DetachQueue(84490)));
			// The transform is applied before the clip, so the clip geometry is interpreted in the
			// group's transformed coordinates.
			if(transform != null)
			{
				graphics.MultiplyTransform(transform.M11, transform.M12,
										   transform.M21, transform.M22, transform.TX, transform.TY);
			}

			XmlNode clip = BuilderResolver.ExtractWindow(node,
					   this.nameCache.GetName(FileCollection.DetachQueue(84509)));
			if(clip != null)
			{
				this.ApplyClipPath(graphics, node, clip);
			}
		}

		/// <summary>
		/// Pops the state that BeginGroup always pushed, which undoes its transform and clip.
		/// </summary>
		private void EndGroup(PdfGraphics graphics, XmlNode node)
		{
			graphics.RestoreGraphicsState();
		}

		/// <summary>
		/// The pushed state also holds the clip and transform that ApplyViewport sets in the draw
		/// step. EndSvg pops all of them together.
		/// </summary>
		private void BeginSvg(PdfGraphics graphics, XmlNode node)
		{
			graphics.SaveGraphicsState();

			XmlNode clip = BuilderResolver.ExtractWindow(node,
					   this.nameCache.GetName(FileCollection.DetachQueue(84509)));
			if(clip != null)
			{
				this.ApplyClipPath(graphics, node, clip);
			}
		}

		/// <summary>
		/// Clips to the element's width×height, then maps its four-number box into that area. The
		/// mapping is either a non-uniform stretch or a uniform scale with alignment offsets,
		/// chosen by the aspect-ratio attribute. The returned size is the viewport's, not the
		/// box's.
		/// </summary>
		private PdfSize ApplyViewport(PdfGraphics graphics, XmlNode node)
		{
			double width = BuilderResolver.ToggleForm(node, 
								this.nameCache.GetName(
								FileCollection.DetachQueue(75042)), 0);
			double height = BuilderResolver.ToggleForm(node, 
								this.nameCache.GetName(
								FileCollection.DetachQueue(75053)), 0);

			// The clip is set before any scaling, so it stays in the parent's units.
			PdfPath path = new PdfPath();
			path.AddRectangle(0, 0, width, height);
			graphics.SetClip(path);
			// A missing attribute leaves viewBox null and skips all scaling; only the clip
			// remains.
			string viewBox = "";
			node.Attributes.TryGetValue(this.nameCache.GetName(
										FileCollection.DetachQueue(84343)), out viewBox);
			if(viewBox != null)
			{
				string[] values = viewBox.Split(new char[] { ' ', ',' }, 
												StringSplitOptions.RemoveEmptyEntries);
				if(values.Length >= 4)
				{
					double left = 0;
					// TryParse yields 0 when a token is not a number, so a malformed token behaves
					// like 0.
					double.TryParse(values[0], NumberStyles.Float,
									CultureInfo.InvariantCulture, out left);

					double top = 0;
					double.TryParse(values[1], NumberStyles.Float,
									CultureInfo.InvariantCulture, out top);

					double right = 0;
					double.TryParse(values[2], NumberStyles.Float,
									CultureInfo.InvariantCulture, out right);
					double bottom = 0;
					double.TryParse(values[3], NumberStyles.Float,
									CultureInfo.InvariantCulture, out bottom);

					// A box with zero or negative extent is ignored; the content is then only
					// clipped, not scaled.
					if(right - left > 0 && bottom - top > 0)
					{
						double viewBoxWidth = right - left;
						double viewBoxHeight = bottom - top;
						bool stretch = true;
						// When the attribute is absent, stretch stays true and the box is scaled
						// independently on each axis.
						string aspectRatio = "";
						node.Attributes.TryGetValue(this.nameCache.GetName(
							FileCollection.DetachQueue(84528)), out aspectRatio);
						if(aspectRatio != null)
						{
							// The value is split on single spaces without removing empty entries,
							// so repeated spaces add empty tokens and change which branch below
							// applies.
							string[] parts = aspectRatio.Split(new char[] { ' ' });
							string align = FileCollection.DetachQueue(84567);
							string meetOrSlice = FileCollection.DetachQueue(84576);
							// With three or more tokens, the first is skipped and the second and
							// third are used. With two tokens, a first token equal to the
							// looked-up keyword is skipped; otherwise the tokens are read as align
							// and meet-or-slice.
							if(parts.Length >= 3)
							{
								align = parts[1].Trim();
								meetOrSlice = parts[2].Trim();
							}
							else if(parts.Length == 2)
							{
								if(parts[0].Trim() == FileCollection.DetachQueue(84585))
								{
									align = parts[1].Trim();
								}
								else
								{
									align = parts[0].Trim();
									meetOrSlice = parts[1].Trim();
								}
							}
							else if(parts.Length == 1)
							{
								align = parts[0].Trim();
							}

							// An align equal to the default value, or an empty align, keeps the
							// non-uniform stretch.
							if(align != FileCollection.DetachQueue(84567))
							{
								if(align != "")
								{
									stretch = false;
									double viewportRatio = width / height;
									double viewBoxRatio = viewBoxWidth / viewBoxHeight;
									double scaleX = width / viewBoxWidth;
									double scaleY = height / viewBoxHeight;

									// The box is relatively wider than the viewport. The default
									// meet-or-slice value fits it whole, leaving vertical slack;
									// any other value fills the viewport and overflows
									// horizontally.
									if(viewBoxRatio > viewportRatio)
									{
										// Fit case. For a 200×100 viewport and a 400×100 box,
										// scaleX is 0.5 and scaleY is 1, so the scale is 0.5. The
										// scaled height is 50, which leaves 50 of slack; centring
										// moves the content down by 25.
										if(meetOrSlice == FileCollection.DetachQueue(84576))
										{
											double scale = Math.Min(scaleX, scaleY);
											if(align == FileCollection.DetachQueue(84647) ||
											   align == FileCollection.DetachQueue(84664) ||
											   align == FileCollection.DetachQueue(84681))
											{
												// The offsets are applied before the scale, so they
												// are in viewport units.
												graphics.TranslateTransform(0, (height - 
													scale * viewBoxHeight) / 2);
											}
											else if(align == FileCollection.DetachQueue(84698) ||
													align == FileCollection.DetachQueue(84715) ||
													align == FileCollection.DetachQueue(84732))
											{
												graphics.TranslateTransform(0, height - 
													scale * viewBoxHeight);
											}
											graphics.ScaleTransform(scale, scale);
										}
										else
										{
											// Fill case. The larger scale overflows the width, so
											// width - scale * boxWidth is negative and the content
											// shifts left to centre it or align its far edge.
											double scale = Math.Max(scaleX, scaleY);
											if(align == FileCollection.DetachQueue(84613) ||
											   align == FileCollection.DetachQueue(84664) ||
											   align == FileCollection.DetachQueue(84715))
											{
												graphics.TranslateTransform((width - 
													scale * viewBoxWidth) / 2, 0);
											}
											else if(align == FileCollection.DetachQueue(84630) ||
													align == FileCollection.DetachQueue(84681) ||
													align == FileCollection.DetachQueue(84732))
											{
												graphics.TranslateTransform(width -
													scale * viewBoxWidth, 0);
											}
											graphics.ScaleTransform(scale, scale);
										}
									}
									else
									{
										if(meetOrSlice == FileCollection.DetachQueue(84576))
										{
											double scale = Math.Min(scaleX, scaleY);
											if(align == FileCollection.DetachQueue(84613) ||
											   align == FileCollection.DetachQueue(84664) ||
											   align == FileCollection.DetachQueue(84715))
											{
												graphics.TranslateTransform((width -
													scale * viewBoxWidth) / 2, 0);
											}
											else if(align == FileCollection.DetachQueue(84630) ||
													align == FileCollection.DetachQueue(84681) ||
													align == FileCollection.DetachQueue(84732))
											{
												graphics.TranslateTransform(width -
													scale * viewBoxWidth, 0);
											}
											graphics.ScaleTransform(scale, scale);
										}
										else
										{
											double scale = Math.Max(scaleX, scaleY);
											if(align == FileCollection.DetachQueue(84647) ||
											   align == FileCollection.DetachQueue(84664) ||
											   align == FileCollection.DetachQueue(84681))
											{
												graphics.TranslateTransform(0, (height - 
													scale * viewBoxHeight) / 2);
											}
											else if(align == FileCollection.DetachQueue(84698) ||
													align == FileCollection.DetachQueue(84715) ||
													align == FileCollection.DetachQueue(84732))
											{
												graphics.TranslateTransform(0, height - 
													scale * viewBoxHeight);
											}
											graphics.ScaleTransform(scale, scale);
										}
									}
								}
							}
						}

						// Non-uniform mapping. For a 200×100 viewport and the box "0 0 100 100",
						// the scale is 2 horizontally and 1 vertically.
						if(stretch == true)
						{
							graphics.ScaleTransform(width / (right - left), 
													height / (bottom - top));
						}
					}
				}
			}

			// Descendants resolve percentages against this viewport size even though they draw in
			// box units after the scaling above.
			return new PdfSize(width, height);
		}

		/// <summary>
		/// Pops the state from BeginSvg, which removes the viewport clip and scaling for the
		/// following siblings.
		/// </summary>
		private void EndSvg(PdfGraphics graphics, XmlNode node)
		{
			graphics.RestoreGraphicsState();
		}

		/// <summary>
		/// Shape Begin and End methods delegate to SaveElementState and RestoreElementState, which
		/// push a state only when the element needs one.
		/// </summary>
		private void BeginRectangle(PdfGraphics graphics, XmlNode node)
		{
			this.SaveElementState(graphics, node);
		}

		/// <summary>
		/// Percentage x and width resolve against the reference width, and percentage y and height
		/// against the reference height. For example, x = 10% with a width of 300 gives 30. Corner
		/// radii are read without a percent flag.
		/// </summary>
		private void RenderRectangle(PdfGraphics graphics, XmlNode node, 
									 PdfSize size)
		{
			bool xIsPercent = false;
			double x = BuilderResolver.ToggleForm(node, 
								this.nameCache.GetName(
								FileCollection.DetachQueue(84749)), 0, out xIsPercent);
			if(xIsPercent == true)
			{
				x = x * size.Width / 100;
			}
			bool yIsPercent = false;
			double y = BuilderResolver.ToggleForm(node, 
								this.nameCache.GetName(
								FileCollection.DetachQueue(81981)), 0, out yIsPercent);
			if(yIsPercent == true)
			{
				y = y * size.Height / 100;
			}

			bool widthIsPercent = false;
			double width = BuilderResolver.ToggleForm(node, 
								this.nameCache.GetName(
								FileCollection.DetachQueue(75042)), 0, out widthIsPercent);
			if(widthIsPercent == true)
			{
				width = width * size.Width / 100;
			}
			bool heightIsPercent = false;
			double height = BuilderResolver.ToggleForm(node, 
								this.nameCache.GetName(
								FileCollection.DetachQueue(75053)), 0, out heightIsPercent);
			if(heightIsPercent == true)
			{
				height = height * size.Height / 100;
			}

			// With a default of 0, a missing radius means square corners unless the other radius
			// is given.
			double rx = BuilderResolver.ToggleForm(node,
							this.nameCache.GetName(
							FileCollection.DetachQueue(84752)), 0);
			double ry = BuilderResolver.ToggleForm(node,
							this.nameCache.GetName(
							FileCollection.DetachQueue(84757)), 0);

			PdfPen penNew = null;
			PdfBrush brushNew = null;
			// DisconnectPlugin fills penNew and brushNew from two looked-up attributes, given the
			// shape's bounding rectangle.
			BuilderResolver.DisconnectPlugin(node,
				this.nameCache.GetName(FileCollection.DetachQueue(84762)),
				this.nameCache.GetName(FileCollection.DetachQueue(84775)),
				new PdfVisualRectangle(x, y, width, height), out penNew, out brushNew);

			// A zero or negative width or height draws nothing, although pen and brush are still
			// resolved.
			if(width > 0 && height > 0)
			{
				// A missing radius copies the other one, and each radius is clamped to half the
				// side it runs along. For example, width 40, height 20 and rx 30 give ry 30, then
				// rx 20 and ry 10, passed on as corner diameters 40 and 20.
				if(rx > 0 || ry > 0)
				{
					if(rx <= 0)
					{
						rx = ry;
					}
					if(ry <= 0)
					{
						ry = rx;
					}

					if(rx > width / 2)
					{
						rx = width / 2;
					}
					if(ry > height / 2)
					{
						ry = height / 2;
					}

					graphics.DrawRoundRectangle(penNew, brushNew, x, y,
												width, height, rx * 2, ry * 2);
					return;
				}

				graphics.DrawRectangle(penNew, brushNew, x, y, width, height);
			}
		}

		private void EndRectangle(PdfGraphics graphics, XmlNode node)
		{
			this.RestoreElementState(graphics, node);
		}

		private void BeginCircle(PdfGraphics graphics, XmlNode node)
		{
			this.SaveElementState(graphics, node);
		}

		/// <summary>
		/// Centre and radius are read without percentages. The bounds handed to DisconnectPlugin
		/// are the 2r square around the centre.
		/// </summary>
		private void RenderCircle(PdfGraphics graphics, XmlNode node)
		{
			double x = BuilderResolver.ToggleForm(node,
						   this.nameCache.GetName(
							FileCollection.DetachQueue(84784)), 0);
			double y = BuilderResolver.ToggleForm(node,
						   this.nameCache.GetName(
							FileCollection.DetachQueue(84789)), 0);
			double radius = BuilderResolver.ToggleForm(node, 
								this.nameCache.GetName(
								FileCollection.DetachQueue(84794)), 0);

			PdfPen penNew = null;
			PdfBrush brushNew = null;
			BuilderResolver.DisconnectPlugin(node,
				this.nameCache.GetName(FileCollection.DetachQueue(84762)),
				this.nameCache.GetName(FileCollection.DetachQueue(84775)),
				new PdfVisualRectangle(x - radius, y - radius, 
				2 * radius, 2 * radius), out penNew, out brushNew);
			// A radius of 0 or less draws nothing.
			if(radius > 0)
			{
				graphics.DrawEllipse(penNew, brushNew, x - radius,
									 y - radius, 2 * radius, 2 * radius);
			}
		}

		private void EndCircle(PdfGraphics graphics, XmlNode node)
		{
			this.RestoreElementState(graphics, node);
		}

		private void BeginEllipse(PdfGraphics graphics, XmlNode node)
		{
			this.SaveElementState(graphics, node);
		}

		/// <summary>
		/// The bounds are the 2·r_x by 2·r_y box centred on (x, y).
		/// </summary>
		private void RenderEllipse(PdfGraphics graphics, XmlNode node)
		{
			double x = BuilderResolver.ToggleForm(node, 
							this.nameCache.GetName(
							FileCollection.DetachQueue(84784)), 0);
			double y = BuilderResolver.ToggleForm(node, 
							this.nameCache.GetName(
							FileCollection.DetachQueue(84789)), 0);
			double r_x = BuilderResolver.ToggleForm(node, 
							this.nameCache.GetName(
							FileCollection.DetachQueue(84752)), 0);
			double r_y = BuilderResolver.ToggleForm(node, 
							this.nameCache.GetName(
							FileCollection.DetachQueue(84757)), 0);

			PdfPen penNew = null;
			PdfBrush brushNew = null;
			BuilderResolver.DisconnectPlugin(node,
				this.nameCache.GetName(FileCollection.DetachQueue(84762)),
				this.nameCache.GetName(FileCollection.DetachQueue(84775)),
				new PdfVisualRectangle(x - r_x, y - r_y, 2 * r_x, 2 * r_y), out penNew,
																			out brushNew);
			// Whether the ellipse is drawn depends only on r_x being positive.
			if(r_x > 0)
			{
				graphics.DrawEllipse(penNew, brushNew, x - r_x, y - r_y, 2 * r_x, 2 * r_y);
			}
		}

		private void EndEllipse(PdfGraphics graphics, XmlNode node)
		{
			this.RestoreElementState(graphics, node);
		}

		private void BeginLine(PdfGraphics graphics, XmlNode node)
		{
			this.SaveElementState(graphics, node);
		}

		/// <summary>
		/// Endpoints are read without percentages; a missing coordinate is 0.
		/// </summary>
		private void RenderLine(PdfGraphics graphics, XmlNode node)
		{
			double x1 = BuilderResolver.ToggleForm(node,
							  this.nameCache.GetName(
							   FileCollection.DetachQueue(84797)), 0);
			double y1 = BuilderResolver.ToggleForm(node,
							  this.nameCache.GetName(
							   FileCollection.DetachQueue(84802)), 0);

			double x2 = BuilderResolver.ToggleForm(node,
							  this.nameCache.GetName(
							   FileCollection.DetachQueue(84807)), 0);
			double y2 = BuilderResolver.ToggleForm(node,
							  this.nameCache.GetName(
							   FileCollection.DetachQueue(84812)), 0);

			// Min and max normalise the bounds, so reversed endpoints still give a box with
			// non-negative width and height.
			double left = Math.Min(x1, x2);
			double right = Math.Max(x1, x2);

			double top = Math.Min(y1, y2);
			double bottom = Math.Max(y1, y2);

			PdfPen penNew = null;
			PdfBrush brushNew = null;
			BuilderResolver.DisconnectPlugin(node,
				this.nameCache.GetName(FileCollection.DetachQueue(84762)),
				this.nameCache.GetName(FileCollection.DetachQueue(84775)),
				new PdfVisualRectangle(left, top, right - left, bottom - top), 
				out penNew, out brushNew);

			// Only the pen is used; the resolved brush plays no part for a line.
			graphics.DrawLine(penNew, x1, y1, x2, y2);
		}

		private void EndLine(PdfGraphics graphics, XmlNode node)
		{
			this.RestoreElementState(graphics, node);
		}

		private void BeginPolyline(PdfGraphics graphics, XmlNode node)
		{
			this.SaveElementState(graphics, node);
		}

		/// <summary>
		/// Builds one subpath from the points attribute and closes it for the closed variant. A
		/// missing attribute gives an empty path, and DrawPath is still called with it.
		/// </summary>
		private void RenderPolyline(PdfGraphics graphics, XmlNode node,
									bool closed)
		{
			PdfPath path = new PdfPath();
			string points = "";
			if(node.Attributes.ContainsKey(this.nameCache.GetName(
											   FileCollection.DetachQueue(72065))) == true)
			{
				points = node.Attributes[
					this.nameCache.GetName(FileCollection.DetachQueue(72065))];
			}
			// Tokens are separated by whitespace and each is expected to hold "x,y". For example,
			// "10,20 30,40" gives two points, while "10 20" gives (10,0) and (20,0).
			string[] pairs = points.Split(
								 new char[] { ' ', '\t', '\r', '\n' },
								 StringSplitOptions.RemoveEmptyEntries);

			bool first = true;
			for(int i = 0; i < pairs.Length; i++)
			{
				// An unparseable coordinate becomes 0, and a token without a comma gets y = 0.
				string[] coordinates = pairs[i].Split(new char[] { ',' });
				double x = 0;
				double.TryParse(coordinates[0], NumberStyles.Float,
								CultureInfo.InvariantCulture, out x);
				double y = 0;
				if(coordinates.Length > 1)
				{
					double.TryParse(coordinates[1], NumberStyles.Float, 
									CultureInfo.InvariantCulture, out y);
				}
				if(first == true)
				{
					path.StartSubpath(x, y);
					first = false;
				}
				else
				{
					path.AddLineTo(x, y);
				}
			}

			// Closing adds the segment back to the first point; an open polyline keeps its ends
			// apart.
			if(closed == true)
			{
				path.CloseSubpath();
			}

			PdfPen penNew = null;
			PdfBrush brushNew = null;
			// Pen and brush are resolved against the built path's DisconnectCommand value, which
			// stands in for a bounding rectangle.
			BuilderResolver.DisconnectPlugin(node,
				this.nameCache.GetName(FileCollection.DetachQueue(84762)),
				this.nameCache.GetName(FileCollection.DetachQueue(84775)),
				path.DisconnectCommand, out penNew, out brushNew);
			graphics.DrawPath(penNew, brushNew, path);
		}

		private void EndPolyline(PdfGraphics graphics, XmlNode node)
		{
			this.RestoreElementState(graphics, node);
		}

		private void BeginPath(PdfGraphics graphics, XmlNode node)
		{
			this.SaveElementState(graphics, node);
		}

		/// <summary>
		/// Reads two opacity values, parses the path data and draws it. When either opacity is
		/// below 1, the draw is wrapped in a state with the matching alphas. This comes on top of
		/// any alpha that SaveElementState already set in BeginPath.
		/// </summary>
		private void RenderPath(PdfGraphics graphics, XmlNode node)
		{
			string strokeOpacity = BuilderResolver.CloseResource(node, 
										this.nameCache.GetName(
										FileCollection.DetachQueue(84817)));
			// 1 means opaque, so when the value is empty no transparency state is created.
			double strokeTransparency = 1;
			if(strokeOpacity.Length > 0)
			{
				bool isPercent = false;
				strokeTransparency = BuilderResolver.TestStub(strokeOpacity, 
										strokeTransparency, out isPercent);
				// A percentage is scaled down, so "50%" becomes 0.5.
				if(isPercent == true)
				{
					strokeTransparency = strokeTransparency / 100;
				}
			}

			string fillOpacity = BuilderResolver.CloseResource(node,
									 this.nameCache.GetName(
									 FileCollection.DetachQueue(84846)));
			double fillTransparency = 1;
			if(fillOpacity.Length > 0)
			{
				bool isPercent = false;
				fillTransparency = BuilderResolver.TestStub(fillOpacity, 
									  fillTransparency, out isPercent);
				if(isPercent == true)
				{
					fillTransparency = fillTransparency / 100;
				}
			}

			PdfExtendedGraphicState graphicState = null;
			// The alpha state is created only when one value is below 1. The other alpha is still
			// set, at its default of 1.
			if(strokeTransparency < 1 || fillTransparency < 1)
			{
				graphicState = new PdfExtendedGraphicState();
				graphicState.StrokeAlpha = strokeTransparency;
				graphicState.FillAlpha = fillTransparency;
			}

			string pathData = "";
			if(node.Attributes.ContainsKey(this.nameCache.GetName(
											   FileCollection.DetachQueue(81784))) == true)
			{
				pathData = node.Attributes[
					this.nameCache.GetName(FileCollection.DetachQueue(81784))];
			}
			// Empty or missing path data returns before anything is drawn.
			if(pathData.Length == 0)
			{
				return;
			}
			PdfPath path = new PdfPath();
			this.ParsePathData(path, pathData);

			PdfPen penNew = null;
			PdfBrush brushNew = null;
			BuilderResolver.DisconnectPlugin(node,
				this.nameCache.GetName(FileCollection.DetachQueue(84762)),
				this.nameCache.GetName(FileCollection.DetachQueue(84775)),
				path.DisconnectCommand, out penNew, out brushNew);
			// The extra state is pushed only around DrawPath, so the alpha does not leak to
			// sibling elements.
			if(graphicState != null)
			{
				graphics.SaveGraphicsState();
				graphics.SetExtendedGraphicState(graphicState);
			}
			graphics.DrawPath(penNew, brushNew, path);
			if(graphicState != null)
			{
				graphics.RestoreGraphicsState();
			}
		}

		/// <summary>
		/// Single-pass tokeniser. Digits accumulate into number as an integer, with divisor
		/// counting the digits after the decimal point. Separators, signs, a second point and
		/// command letters end a number. Values collected for a command are handed to
		/// AppendPathCommand when the next command letter, a close, or the end of the data arrives.
		/// </summary>
		private void ParsePathData(PdfPath path, string data)
		{
			char command = '\0';
			// The buffer starts at 65536 values and grows by doubling, so one command may carry
			// any number of values.
			double[] values = new double[1 << 16];

			int count = 0;
			bool hasDigits = false;
			bool hasExponent = false;

			double mantissa = 0;
			double number = 0;

			int sign = 1;
			double divisor = 1;
			bool hasDecimalPoint = false;
			for(int i = 0; i < data.Length; i++)
			{
				switch(data[i])
				{
					// Finishes the pending number, then emits the previous command with its
					// values. The initial '\0' command matches no case in AppendPathCommand, so
					// numbers before the first letter are discarded.
					case 'M':
					case 'm':
					case 'L':
					case 'l':
					case 'H':
					case 'h':
					case 'V':
					case 'v':
					case 'C':
					case 'c':
					case 'S':
					case 's':
					case 'Q':
					case 'q':
					case 'T':
					case 't':
					case 'A':
					case 'a':
						// For example, "12.5" accumulates number 125 with divisor 10, which gives
						// 12.5.
						if(hasDigits == true)
						{
							number = sign * number / divisor;
							if(hasExponent == true)
							{
								number = mantissa * Math.Pow(10, number);
							}

							EnsureValueCapacity(ref values, count);
							values[count] = number;
							count++;
							number = 0;
							sign = 1;
							divisor = 1;
							hasDecimalPoint = false;
						}
						hasDigits = false;
						hasExponent = false;
						this.AppendPathCommand(path, command, values, count);

						// The new letter's values are collected from here on; count restarts at
						// zero.
						command = data[i];
						count = 0;
						break;
					// Emits the pending command, then closes the subpath. The command resets to
					// '\0', so numbers after a close that have no new letter are dropped.
					case 'Z':
					case 'z':
						if(hasDigits == true)
						{
							number = sign * number / divisor;
							if(hasExponent == true)
							{
								number = mantissa * Math.Pow(10, number);
							}
							EnsureValueCapacity(ref values, count);
							values[count] = number;
							count++;
							number = 0;
							sign = 1;
							divisor = 1;
							hasDecimalPoint = false;
						}
						hasDigits = false;
						hasExponent = false;
						this.AppendPathCommand(path, command, values, count);

						count = 0;
						command = '\0';
						path.CloseSubpath();
						break;
					// Whitespace and commas only end the current number; they never emit a
					// command.
					case ' ':
					case ',':
					case '\t':
					case '\n':
					case '\r':
						if(hasDigits == true)
						{
							number = sign * number / divisor;
							if(hasExponent == true)
							{
								number = mantissa * Math.Pow(10, number);
							}
							EnsureValueCapacity(ref values, count);
							values[count] = number;
							count++;
							number = 0;
							sign = 1;
							divisor = 1;
							hasDecimalPoint = false;
						}
						hasDigits = false;
						hasExponent = false;
						break;
					case '0':
					case '1':
					case '2':
					case '3':
					case '4':
					case '5':
					case '6':
					case '7':
					case '8':
					case '9':
						hasDigits = true;
						// Every digit, including those after the point, goes into number, and the
						// point position is kept only through divisor.
						number = number * 10 + (data[i] - '0');
						if(hasDecimalPoint == true)
						{
							divisor = divisor * 10;
						}
						break;
					// A minus sign after digits starts a new number, so "10-5" yields 10 and -5.
					// Directly after 'e' no digits are pending, so the minus only sets the
					// exponent's sign.
					case '-':
						if(hasDigits == true && hasExponent == false)
						{
							EnsureValueCapacity(ref values, count);
							values[count] = sign * number / divisor;
							count++;

							number = 0;
							sign = 1;
							divisor = 1;
							hasDecimalPoint = false;
						}
						hasDigits = false;
						sign = -1;
						break;
					// Stores the value so far as the mantissa, and later digits form the exponent.
					// For example, "1.5e3" gives 1.5 * 10^3 = 1500, and "2e-2" gives 2 * 10^-2 =
					// 0.02.
					case 'e':
						if(hasDigits == true)
						{
							mantissa = sign * number / divisor;
							number = 0;
							sign = 1;
							divisor = 1;
							hasDecimalPoint = false;
						}
						hasDigits = false;
						hasExponent = true;
						break;
					// A second decimal point starts a new number, so "0.5.25" yields 0.5 and 0.25.
					// hasDecimalPoint stays true because the new number began at that point.
					case '.':
						if((hasDigits == true && hasExponent == false) & 
							hasDecimalPoint == true)
						{
							EnsureValueCapacity(ref values, count);
							values[count] = sign * number / divisor;
							count++;
							number = 0;
							sign = 1;
							divisor = 1;
						}
						hasDecimalPoint = true;
						hasDigits = false;
						break;
				}
			}

			// A number at the very end of the data has no trailing separator, so it is finished
			// here.
			if(hasDigits == true)
			{
				number = sign * number / divisor;
				if(hasExponent == true)
				{
					number = mantissa * Math.Pow(10, number);
				}
				EnsureValueCapacity(ref values, count);
				values[count] = number;
				count++;
				number = 0;
				sign = 1;
				divisor = 1;
				hasDecimalPoint = false;
			}

			// The last command is emitted only if it collected values; a trailing letter with no
			// numbers adds nothing.
			if(count > 0)
			{
				this.AppendPathCommand(path, command, values, count);
			}
		}

		/// <summary>
		/// The array is passed by ref because Array.Resize replaces it with a larger copy. It
		/// doubles as soon as count reaches the current length.
		/// </summary>
		private static void EnsureValueCapacity(ref double[] values, int count)
		{
			if(count >= values.Length)
			{
				Array.Resize(ref values, values.Length * 2);
			}
		}

		/// <summary>
		/// Consumes values in fixed-size groups per command and repeats the command for each
		/// complete group. A leftover partial group is ignored; for example, 'C' with 8 values
		/// draws one curve and drops the last two values. Lowercase letters go to separate PdfPath
		/// members from uppercase ones.
		/// </summary>
		private void AppendPathCommand(PdfPath path, char command,
									   double[] values, int count)
		{
			switch(command)
			{
				// The first pair starts a subpath and any further pairs become straight segments.
				// Fewer than two values do nothing.
				case 'M':
					if(count > 1)
					{
						path.StartSubpath(values[0], values[1]);
					}
					for(int i = 2; i < count - 1; i += 2)
					{
						path.AddLineTo(values[i], values[i + 1]);
					}
					break;
				case 'm':
					if(count > 1)
					{
						path.ListDatabase(values[0], values[1]);
					}
					for(int i = 2; i < count - 1; i += 2)
					{
						path.PrintActivity(values[i], values[i + 1]);
					}
					break;
				case 'L':
					for(int i = 0; i < count - 1; i += 2)
					{
						path.AddLineTo(values[i], values[i + 1]);
					}
					break;
				case 'l':
					for(int i = 0; i < count - 1; i += 2)
					{
						path.PrintActivity(values[i], values[i + 1]);
					}
					break;
				// Absolute horizontal lines keep the current Y from path.BuildActivity; the
				// relative form passes 0 for the other axis.
				case 'H':
					for(int i = 0; i < count; i++)
					{
						path.AddLineTo(values[i], path.BuildActivity.Y);
					}
					break;
				case 'h':
					for(int i = 0; i < count; i++)
					{
						path.PrintActivity(values[i], 0);
					}
					break;
				// Absolute vertical lines keep the current X from path.BuildActivity; the relative
				// form passes 0 for the other axis.
				case 'V':
					for(int i = 0; i < count; i++)
					{
						path.AddLineTo(path.BuildActivity.X, values[i]);
					}
					break;
				case 'v':
					for(int i = 0; i < count; i++)
					{
						path.PrintActivity(0, values[i]);
					}
					break;
				// Groups of six values; 'S' and 'Q' use four and 'T' uses two.
				case 'C':
					for(int i = 0; i < count - 5; i += 6)
					{
						path.AddBezierTo(values[i], values[i + 1],
							values[i + 2], values[i + 3],
							values[i + 4], values[i + 5]);
					}
					break;
				case 'c':
					for(int i = 0; i < count - 5; i += 6)
					{
						path.TestStub(values[i], values[i + 1],
							values[i + 2], values[i + 3],
							values[i + 4], values[i + 5]);
					}
					break;
				case 'S':
					for(int i = 0; i < count - 3; i += 4)
					{
						path.ToggleForm(values[i], values[i + 1], 
							values[i + 2], values[i + 3]);
					}
					break;
				case 's':
					for(int i = 0; i < count - 3; i += 4)
					{
						path.AllocateResource(values[i], values[i + 1], 
							values[i + 2], values[i + 3]);
					}
					break;
				case 'Q':
					for(int i = 0; i < count - 3; i += 4)
					{
						path.AllocateReference(values[i], values[i + 1], 
							values[i + 2], values[i + 3]);
					}
					break;
				case 'q':
					for(int i = 0; i < count - 3; i += 4)
					{
						path.EnableMemory(values[i], values[i + 1], 
							values[i + 2], values[i + 3]);
					}
					break;
				case 'T':
					for(int i = 0; i < count - 1; i += 2)
					{
						path.BatchBuildTemplate(values[i], values[i + 1]);
					}
					break;
				case 't':
					for(int i = 0; i < count - 1; i += 2)
					{
						path.NavigateConnection(values[i], values[i + 1]);
					}
					break;
				// Each arc uses seven values: two radii, a rotation, two flags, and the end point.
				// The arc is converted into a line followed by cubic curves.
				case 'A':
				case 'a':
					double rx = 0;
					double ry = 0;
					double angle = 0;
					bool largeArc = false;
					bool sweep = false;
					double x = 0;
					double y = 0;
					PdfPoint endPoint = null;
					// Integer division drops a partial trailing group; for example, 10 values give
					// one arc.
					int arcCount = count / 7;
					for(int i = 0; i < arcCount; i++)
					{
						rx = values[7 * i];
						ry = values[7 * i + 1];
						angle = values[7 * i + 2];
						// Any non-zero flag value counts as set.
						largeArc = values[7 * i + 3] == 0 ? false : true;
						sweep = values[7 * i + 4] == 0 ? false : true;
						x = values[7 * i + 5];
						y = values[7 * i + 6];

						// A zero radius degrades the arc to a straight line to the given point.
						if(rx == 0 || ry == 0)
						{
							path.AddLineTo(x, y);
							continue;
						}

						endPoint = new PdfPoint(x, y);
						// For the relative form, only the end point is offset by the current point
						// before the arc is computed.
						if(command == 'a')
						{
							endPoint.X = path.BuildActivity.X + endPoint.X;
							endPoint.Y = path.BuildActivity.Y + endPoint.Y;
						}

						// ProcessMenu gives six numbers derived from the current point, the end
						// point, the radii, the angle and the flags. Elements 2 and 3 serve as the
						// pivot for the rotation below.
						double[] arcParameters = BuilderResolver.ProcessMenu(
												path.BuildActivity,
												endPoint, rx, ry, angle, largeArc, sweep);
						double[] points = DirectoryDictionary.PrintActivity(
									arcParameters[2] - arcParameters[0],
									arcParameters[3] - arcParameters[1],
									arcParameters[0] * 2,
									arcParameters[1] * 2,
									-arcParameters[4],
									-arcParameters[5]);

						// The points are moved to the pivot, rotated by the arc angle, and moved
						// back, so the rotation is about the pivot rather than the origin.
						PdfMatrix translateBefore = new PdfMatrix();
						translateBefore.Translate(-arcParameters[2], -arcParameters[3]);
						translateBefore.TransformPoints(points);
						PdfMatrix rotateMatrix = new PdfMatrix();
						rotateMatrix.Rotate(angle);
						rotateMatrix.TransformPoints(points);
						PdfMatrix translateAfter = new PdfMatrix();
						translateAfter.Translate(arcParameters[2], arcParameters[3]);
						translateAfter.TransformPoints(points);

						// The flat point array is read in runs of eight values: a line to the
						// first pair, then a cubic curve through the next three pairs.
						for(int j = 0; j < points.Length; j += 8)
						{
							path.AddLineTo(points[j], points[j + 1]);
							path.AddBezierTo(points[j + 2], points[j + 3],
								points[j + 4], points[j + 5], points[j + 6], points[j + 7]);
						}
					}

					break;
			}
		}

		private void EndPath(PdfGraphics graphics, XmlNode node)
		{
			this.RestoreElementState(graphics, node);
		}

		private void BeginImage(PdfGraphics graphics, XmlNode node)
		{
			this.SaveElementState(graphics, node);
		}

		/// <summary>
		/// Draws an image into a width×height canvas (default 1×1) clipped to that canvas. The
		/// aspect-ratio attribute either stretches the image or scales it uniformly with alignment
		/// offsets. Its own save and restore keep the clip and offsets from reaching siblings.
		/// </summary>
		private void RenderImage(PdfGraphics graphics, XmlNode node)
		{
			double canvasWidth = BuilderResolver.ToggleForm(node,
					   this.nameCache.GetName(
						FileCollection.DetachQueue(75042)), 1);
			double canvasHeight = BuilderResolver.ToggleForm(node,
						   this.nameCache.GetName(
							FileCollection.DetachQueue(75053)), 1);

			double destWidth = canvasWidth;
			double destHeight = canvasHeight;

			// This state is separate from the one SaveElementState may have pushed in BeginImage;
			// both are popped.
			graphics.SaveGraphicsState();

			PdfPath path = new PdfPath();
			path.AddRectangle(0, 0, canvasWidth, canvasHeight);
			graphics.SetClip(path);
			PdfImage pdfImage = BuilderResolver.PrintDockingPane(node,
												 this.nameCache.GetName(
												 FileCollection.DetachQueue(84391)), this.baseFolder);
			// When no image is resolved, only the clip is set and then undone, and nothing is
			// drawn.
			if(pdfImage != null)
			{
				double imageWidth = pdfImage.Width;
				double imageHeight = pdfImage.Height;

				string aspectRatio = null;
				node.Attributes.TryGetValue(
					this.nameCache.GetName(FileCollection.DetachQueue(84528)), out aspectRatio);
				// A missing attribute leaves the destination equal to the canvas, so the image
				// stretches to fill it.
				if(aspectRatio != null)
				{
					string[] parts = aspectRatio.Split(new char[] { ' ' });
					string align = FileCollection.DetachQueue(84567);
					string meetOrSlice = FileCollection.DetachQueue(84576);
					if(parts.Length >= 3)
					{
						align = parts[1].Trim();
						meetOrSlice = parts[2].Trim();
					}
					else if(parts.Length == 2)
					{
						if(parts[0].Trim() == FileCollection.DetachQueue(84585))
						{
							align = parts[1].Trim();
						}
						else
						{
							align = parts[0].Trim();
							meetOrSlice = parts[1].Trim();
						}
					}
					else if(parts.Length == 1)
					{
						align = parts[0].Trim();
					}

					// The tokens are split exactly as in ApplyViewport. The default align value,
					// or an empty one, keeps the stretch.
					if(align != FileCollection.DetachQueue(84567))
					{
						if(align != "")
						{
							double imageRatio = imageWidth / imageHeight;
							double canvasRatio = canvasWidth / canvasHeight;
							// The default meet-or-slice value fits the whole image inside the
							// canvas; any other value fills the canvas and lets the clip cut off
							// the overflow.
							if(meetOrSlice == FileCollection.DetachQueue(84576))
							{
								// The canvas is relatively wider, so the image fills the height
								// and leaves horizontal slack. For example, a 200×100 canvas and a
								// 100×100 image give a 100×100 destination, and centring shifts it
								// by 50.
								if(canvasRatio > imageRatio)
								{
									destHeight = canvasHeight;
									destWidth = destHeight * imageRatio;

									if(align == FileCollection.DetachQueue(84613) ||
									   align == FileCollection.DetachQueue(84664) ||
									   align == FileCollection.DetachQueue(84715))
									{
										graphics.TranslateTransform(
											(canvasWidth - destWidth) / 2, 0);
									}
									else if(align == FileCollection.DetachQueue(84630) ||
											align == FileCollection.DetachQueue(84681) ||
											align == FileCollection.DetachQueue(84732))
									{
										graphics.TranslateTransform(
											canvasWidth - destWidth, 0);
									}
								}
								else
								{
									destWidth = canvasWidth;
									destHeight = destWidth / imageRatio;

									if(align == FileCollection.DetachQueue(84647) ||
									   align == FileCollection.DetachQueue(84664) ||
									   align == FileCollection.DetachQueue(84681))
									{
										graphics.TranslateTransform(0, 
											(canvasHeight - destHeight) / 2);
									}
									else if(align == FileCollection.DetachQueue(84698) ||
											align == FileCollection.DetachQueue(84715) ||
											align == FileCollection.DetachQueue(84732))
									{
										graphics.TranslateTransform(0, 
											canvasHeight - destHeight);
									}
								}
							}
							else
							{
								// Fill mode. When the image is relatively wider, it is sized to
								// the height and overflows horizontally, so the offsets are
								// negative.
								if(canvasRatio < imageRatio)
								{
									destHeight = canvasHeight;
									destWidth = destHeight * imageRatio;

									if(align == FileCollection.DetachQueue(84613) ||
									   align == FileCollection.DetachQueue(84664) ||
									   align == FileCollection.DetachQueue(84715))
									{
										graphics.TranslateTransform(
											(canvasWidth - destWidth) / 2, 0);
									}
									else if(align == FileCollection.DetachQueue(84630) ||
											align == FileCollection.DetachQueue(84681) ||
											align == FileCollection.DetachQueue(84732))
									{
										graphics.TranslateTransform(
											canvasWidth - destWidth, 0);
									}
								}
								else
								{
									destWidth = canvasWidth;
									destHeight = destWidth / imageRatio;

									if(align == FileCollection.DetachQueue(84647) ||
									   align == FileCollection.DetachQueue(84664) ||
									   align == FileCollection.DetachQueue(84681))
									{
										graphics.TranslateTransform(0, 
											(canvasHeight - destHeight) / 2);
									}
									else if(align == FileCollection.DetachQueue(84698) ||
											align == FileCollection.DetachQueue(84715) ||
											align == FileCollection.DetachQueue(84732))
									{
										graphics.TranslateTransform(0, 
											canvasHeight - destHeight);
									}
								}
							}
						}
					}
				}
				// The image is drawn at the origin; all positioning comes from the translations
				// above.
				graphics.DrawImage(pdfImage, 0, 0, destWidth, destHeight);
			}

			graphics.RestoreGraphicsState();
		}

		private void EndImage(PdfGraphics graphics, XmlNode node)
		{
			this.RestoreElementState(graphics, node);
		}

		private void BeginText(PdfGraphics graphics, XmlNode node)
		{
			this.SaveElementState(graphics, node);
		}

		/// <summary>
		/// Resolves the start position, with percentages taken of the reference size. Each child of
		/// the text element is drawn as a span starting where the previous one ended.
		/// </summary>
		private void RenderText(PdfGraphics graphics, XmlNode node,
								PdfSize size)
		{
			bool xIsPercent = false;
			double x = BuilderResolver.ToggleForm(node,
						   this.nameCache.GetName(FileCollection.DetachQueue(84749)), 0,
						   out xIsPercent);
			if(xIsPercent == true)
			{
				x = x * size.Width / 100;
			}

			bool yIsPercent = false;
			double y = BuilderResolver.ToggleForm(node,
						   this.nameCache.GetName(FileCollection.DetachQueue(81981)), 0,
						   out yIsPercent);
			if(yIsPercent == true)
			{
				y = y * size.Height / 100;
			}

			PdfSize spanSize = new PdfSize(0, 0);

			for(int i = 0; i < node.ChildNodes.Count; i++)
			{
				spanSize = this.RenderTextSpan(graphics,
					node.ChildNodes[i], x, y);
				// The position advances by the span's returned size, which is its dx plus the text
				// width horizontally and its dy vertically. For example, a span at x = 10 with dx
				// 0 and width 30 moves the next span to x = 40.
				x += spanSize.Width;
				y += spanSize.Height;
			}
		}

		private void EndText(PdfGraphics graphics, XmlNode node)
		{
			this.RestoreElementState(graphics, node);
		}

		/// <summary>
		/// Draws one child's text at (x, y) plus its offsets, using font, alignment and decoration
		/// read through CloseResource. It returns how far the caller should move for the next span.
		/// When the size is 0 or less, nothing is drawn and a zero size is returned.
		/// </summary>
		private PdfSize RenderTextSpan(PdfGraphics graphics, XmlNode node,
									   double x, double y)
		{
			PdfMatrix transform = BuilderResolver.NavigateConnection(node, 
									this.nameCache.GetName(
									FileCollection.DetachQueue(84490)));
			// The span's transform gets its own pushed state, which is popped at the end.
			if(transform != null)
			{
				graphics.SaveGraphicsState();

				graphics.MultiplyTransform(transform.M11, transform.M12,
										   transform.M21, transform.M22, transform.TX, transform.TY);
			}

			PdfSize spanSize = new PdfSize(0, 0);
			// A list of a single value replaces the inherited x, and an empty list is ignored. Two
			// or more values are passed on as per-position values through the layout options.
			double[] xPositions = BuilderResolver.AllocateResource(node, 
								 this.nameCache.GetName(
								 FileCollection.DetachQueue(84749)), null);
			if(xPositions != null)
			{
				if(xPositions.Length == 0)
				{
					xPositions = null;
				}
				else if(xPositions.Length == 1)
				{
					x = xPositions[0];
					xPositions = null;
				}
			}

			// The inherited y is the fallback, so a span without its own y continues on the same
			// baseline.
			y = BuilderResolver.ToggleForm(node, 
								this.nameCache.GetName(
								FileCollection.DetachQueue(81981)), y);
			double dx = BuilderResolver.ToggleForm(node, 
									 this.nameCache.GetName(
									 FileCollection.DetachQueue(84871)), 0);
			double dy = BuilderResolver.ToggleForm(node, 
									 this.nameCache.GetName(
									 FileCollection.DetachQueue(84876)), 0);

			// dx and dy shift only this span, but they also add to the returned advance.
			x = x + dx;
			y = y + dy;

			string fontSizeString = BuilderResolver.CloseResource(node, 
									this.nameCache.GetName(
									FileCollection.DetachQueue(84881)));
			double size = 0;
			if(fontSizeString.Length > 0)
			{
				size = BuilderResolver.TestStub(fontSizeString, size);
			}

			// A missing or non-positive font size draws nothing, and the next span starts at the
			// same place.
			if(size > 0)
			{
				PdfStringHorizontalAlign horizontalAlign = PdfStringHorizontalAlign.Left;
				string horizontal = BuilderResolver.CloseResource(node,
									 this.nameCache.GetName(FileCollection.DetachQueue(84900)));
				if(horizontal == FileCollection.DetachQueue(84923))
				{
					horizontalAlign = PdfStringHorizontalAlign.Left;
				}
				else if(horizontal == FileCollection.DetachQueue(84934))
				{
					horizontalAlign = PdfStringHorizontalAlign.Center;
				}
				else if(horizontal == FileCollection.DetachQueue(84947))
				{
					horizontalAlign = PdfStringHorizontalAlign.Right;
				}

				PdfStringVerticalAlign verticalAlign = PdfStringVerticalAlign.Bottom;
				string vertical = BuilderResolver.CloseResource(node,
									 this.nameCache.GetName(FileCollection.DetachQueue(84954)));
				// When the first vertical-alignment attribute is empty, a second attribute is
				// consulted.
				if(vertical == "")
				{
					vertical = BuilderResolver.CloseResource(node,
									 this.nameCache.GetName(FileCollection.DetachQueue(84989)));
				}
				if(vertical == FileCollection.DetachQueue(85026))
				{
					verticalAlign = PdfStringVerticalAlign.Bottom;
				}
				else if(vertical == FileCollection.DetachQueue(84934) ||
						vertical == FileCollection.DetachQueue(85043))
				{
					verticalAlign = PdfStringVerticalAlign.Middle;
				}
				else if(vertical == FileCollection.DetachQueue(85058))
				{
					verticalAlign = PdfStringVerticalAlign.Top;
				}

				// SelectFont returns a shared default font. Its size is saved here and restored
				// after drawing, so the change does not affect later spans.
				PdfFont font = this.SelectFont(node);
				double fontSize = font.Size;
				font.Size = size;

				string textDecoration = BuilderResolver.CloseResource(node,
										this.nameCache.GetName(
										FileCollection.DetachQueue(85073)));
				if(textDecoration == FileCollection.DetachQueue(85104))
				{
					font.Underline = true;
				}
				else if(textDecoration == FileCollection.DetachQueue(85123))
				{
					font.Strikethrough = true;
				}

				PdfPen penNew = null;
				PdfBrush brushNew = null;
				// The bounds use the content's measured width without the appended suffix, with
				// the font size as the height.
				BuilderResolver.DisconnectPlugin(node,
					this.nameCache.GetName(FileCollection.DetachQueue(84762)),
					this.nameCache.GetName(FileCollection.DetachQueue(84775)),
					new PdfVisualRectangle(x, y, 
					font.BuildConnection(node.Content), size),
					out penNew, out brushNew);

				PdfStringLayoutOptions layoutOptions = new PdfStringLayoutOptions();
				layoutOptions.X = x;
				layoutOptions.DisconnectPlugin = xPositions;
				layoutOptions.Y = y;
				layoutOptions.HorizontalAlign = horizontalAlign;
				layoutOptions.VerticalAlign = verticalAlign;

				PdfStringAppearanceOptions appearanceOptions =
					new PdfStringAppearanceOptions();
				appearanceOptions.Font = font;
				appearanceOptions.Brush = brushNew;
				appearanceOptions.Pen = penNew;

				// The suffix is appended both when drawing and when measuring, so the advance
				// includes it.
				graphics.DrawString(node.Content + FileCollection.DetachQueue(18973), 
									appearanceOptions, layoutOptions);

				double textWidth = font.BuildConnection(node.Content + 
									   FileCollection.DetachQueue(18973));

				spanSize.Width = dx + textWidth;
				spanSize.Height = dy;

				// Underline and strikethrough are reset to false, not to their earlier values, so
				// any decoration set on a default font beforehand is cleared.
				font.Size = fontSize;
				font.Underline = false;
				font.Strikethrough = false;
			}
			if(transform != null)
			{
				graphics.RestoreGraphicsState();
			}

			return spanSize;
		}

		/// <summary>
		/// Reads the transform, clip and two opacities, and pushes a graphics state only when at
		/// least one of them changes something. It records the node so RestoreElementState pops
		/// exactly once. When an opacity value is 1, a shared attribute is read as a fallback.
		/// </summary>
		private void SaveElementState(PdfGraphics graphics, XmlNode node)
		{
			PdfMatrix transform = BuilderResolver.NavigateConnection(node,
								this.nameCache.GetName(FileCollection.DetachQueue(84490)));
			XmlNode clip = BuilderResolver.ExtractWindow(node,
					   this.nameCache.GetName(FileCollection.DetachQueue(84509)));

			double strokeAlpha = BuilderResolver.JoinPlugin(node,
				this.nameCache.GetName(FileCollection.DetachQueue(84817)));
			if(strokeAlpha == 1)
			{
				strokeAlpha = BuilderResolver.JoinPlugin(node,
					this.nameCache.GetName(FileCollection.DetachQueue(85148)));
			}

			double fillAlpha = BuilderResolver.JoinPlugin(node,
				this.nameCache.GetName(FileCollection.DetachQueue(84846)));
			if(fillAlpha == 1)
			{
				fillAlpha = BuilderResolver.JoinPlugin(node,
					this.nameCache.GetName(FileCollection.DetachQueue(85148)));
			}

			// Elements that need no change push nothing and are not recorded, which keeps the
			// graphics state stack balanced.
			if(transform != null || clip != null || strokeAlpha != 1 || fillAlpha != 1)
			{
				graphics.SaveGraphicsState();
				this.savedStates[node] = true;
			}

			// Only alphas other than 1 are set on the new state; the other alpha keeps the state's
			// default.
			if(strokeAlpha != 1 || fillAlpha != 1)
			{
				PdfExtendedGraphicState graphicState = new PdfExtendedGraphicState();
				if(strokeAlpha != 1)
				{
					graphicState.StrokeAlpha = strokeAlpha;
				}
				if(fillAlpha != 1)
				{
					graphicState.FillAlpha = fillAlpha;
				}
				graphics.SetExtendedGraphicState(graphicState);
			}

			// The alpha is set first and the clip last, so the clip is interpreted in the
			// element's transformed coordinates.
			if(transform != null)
			{
				graphics.MultiplyTransform(transform.M11, transform.M12,
										   transform.M21, transform.M22, transform.TX, transform.TY);
			}

			if(clip != null)
			{
				this.ApplyClipPath(graphics, node, clip);
			}
		}

		/// <summary>
		/// Pops only if SaveElementState pushed for this node. Removing the entry keeps the
		/// dictionary limited to elements that are still open.
		/// </summary>
		private void RestoreElementState(PdfGraphics graphics, XmlNode node)
		{
			if(this.savedStates.ContainsKey(node) == true)
			{
				graphics.RestoreGraphicsState();
				this.savedStates.Remove(node);
			}
		}

		/// <summary>
		/// Builds one clip path from the clip node's children and applies it with a fill rule.
		/// Path-data children are parsed into the same path, so several of them accumulate.
		/// Rectangle children follow RenderRectangle's radius rules but ignore percentages and
		/// their own transforms. Other children are ignored.
		/// </summary>
		private void ApplyClipPath(PdfGraphics graphics, XmlNode node, 
								   XmlNode clip)
		{
			XmlNode child = null;
			PdfPath path = new PdfPath();

			for(int i = 0; i < clip.ChildNodes.Count; i++)
			{
				child = clip.ChildNodes[i];
				if(child.Name.Value == FileCollection.DetachQueue(74456))
				{
					string pathData = null;
					child.Attributes.TryGetValue(
						this.nameCache.GetName(
						FileCollection.DetachQueue(81784)), out pathData);
					if(pathData != null)
					{
						this.ParsePathData(path, pathData);
					}
				}
				if(child.Name.Value == FileCollection.DetachQueue(84412))
				{
					double x = BuilderResolver.ToggleForm(child,
								   this.nameCache.GetName(FileCollection.DetachQueue(84749)), 0);
					double y = BuilderResolver.ToggleForm(child,
								   this.nameCache.GetName(FileCollection.DetachQueue(81981)), 0);
					double width = BuilderResolver.ToggleForm(child,
								   this.nameCache.GetName(FileCollection.DetachQueue(75042)), 0);
					double height = BuilderResolver.ToggleForm(child,
								   this.nameCache.GetName(FileCollection.DetachQueue(75053)), 0);
					double rX = BuilderResolver.ToggleForm(child,
								   this.nameCache.GetName(FileCollection.DetachQueue(84752)), 0);
					double rY = BuilderResolver.ToggleForm(child,
								   this.nameCache.GetName(FileCollection.DetachQueue(84757)), 0);

					// A zero or negative width or height contributes nothing to the clip.
					if(width > 0 && height > 0)
					{
						if(rX > 0 || rY > 0)
						{
							if(rX <= 0)
							{
								rX = rY;
							}
							if(rY <= 0)
							{
								rY = rX;
							}
							if(rX > width / 2)
							{
								rX = width / 2;
							}
							if(rY > height / 2)
							{
								rY = height / 2;
							}

							path.AddRoundRectangle(x, y, width, height,
												   rX * 2, rY * 2);
						}
						else
						{
							path.AddRectangle(x, y, width, height);
						}
					}
				}
			}
			// The rule on the clip node takes precedence. When it is missing, CloseResource on the
			// clipped element supplies one.
			string clipRule = null;
			clip.Attributes.TryGetValue(
				this.nameCache.GetName(FileCollection.DetachQueue(85163)), 
				out clipRule);
			if(clipRule == null)
			{
				clipRule = BuilderResolver.CloseResource(node,
					this.nameCache.GetName(FileCollection.DetachQueue(85163)));
			}
			// Only one specific value selects NonZero; anything else, including an empty value,
			// clips with EvenOdd.
			graphics.SetClip(path,
							 clipRule == FileCollection.DetachQueue(85182)
									? PdfFillMode.NonZero
									: PdfFillMode.EvenOdd);
		}

		/// <summary>
		/// Returns one of the four shared default fonts based on the style and weight values,
		/// falling back to the regular font. The caller receives the instance itself, so any change
		/// it makes is visible to other spans unless it is undone.
		/// </summary>
		private PdfFont SelectFont(XmlNode node)
		{
			PdfFont output = this.regularFont;
			string fontStyle = BuilderResolver.CloseResource(node,
						  this.nameCache.GetName(FileCollection.DetachQueue(85197)));
			// Either of two style values counts as italic.
			bool isItalic = (fontStyle == FileCollection.DetachQueue(85218) || 
							 fontStyle == FileCollection.DetachQueue(85231));
			string fontWeight = BuilderResolver.CloseResource(node,
							this.nameCache.GetName(FileCollection.DetachQueue(85246)));
			// Any one of six weight values counts as bold; every other value, including an empty
			// one, does not.
			bool isBold = (fontWeight == FileCollection.DetachQueue(85269) || 
						   fontWeight == FileCollection.DetachQueue(85278) ||
						   fontWeight == FileCollection.DetachQueue(85291) || 
						   fontWeight == FileCollection.DetachQueue(85298) ||
						   fontWeight == FileCollection.DetachQueue(85305) ||
						   fontWeight == FileCollection.DetachQueue(85312));

			if(isBold == true && isItalic == true)
			{
				output = this.boldItalicFont;
			}
			else if(isBold == true)
			{
				output = this.boldFont;
			}
			else if(isItalic == true)
			{
				output = this.italicFont;
			}

			return output;
		}
	}
}
