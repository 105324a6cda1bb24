using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Text;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.LogicalStructure;
using MivaFen.Mono;

namespace MivaFen.Content
{
	/// <summary>
	/// Represents PDF path object items.
	/// </summary>
	public class PdfPathItem
	{
		/// <summary>
		/// Gets type of the path item.
		/// </summary>
		public PdfPathItemType Type
		{
			get { return type; }
		}

		/// <summary>
		/// Gets path nodes.
		/// </summary>
		public PdfPoint[] Points
		{
			get { return points; }
			internal set { points = value; }
		}

		internal PdfPathItem(PdfPathItemType type)
		{
			this.type = type;
		}

		/// <summary>
		/// Copies each point so the clone does not share its array with the source item.
		/// </summary>
		internal PdfPathItem(PdfPathItem cloneItem)
		{
			this.type = cloneItem.Type;

			if (cloneItem.Points != null)
			{
				this.points = new PdfPoint[cloneItem.Points.Length];

				for (int i = 0; i < this.points.Length; i++)
					this.points[i] = new PdfPoint(cloneItem.Points[i].X, cloneItem.Points[i].Y);
			}
		}

		/// <summary>
		/// Gets PDF path item string representation.
		/// </summary>
		public override string ToString()
		{
			// An item type not listed below returns null.
			string str = null;

			switch (type)
			{
				case PdfPathItemType.MoveTo:
					// Invariant culture keeps the decimal point as "." so the text stays valid
					// content-stream syntax under any locale.
					str = string.Format(CultureInfo.InvariantCulture, "{0} {1} m", this.points[0].X, this.points[0].Y);
					break;
				case PdfPathItemType.LineTo:
					str = string.Format(CultureInfo.InvariantCulture, "{0} {1} l", this.points[0].X, this.points[0].Y);
					break;
				case PdfPathItemType.Rectangle:
					// The "re" form takes width and height, so they are derived from the two
					// stored corners. For example, corners (10, 20) and (40, 60) give "10 20 30 40
					// re".
					str = string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3} re", this.points[0].X, this.points[0].Y, this.points[1].X - this.points[0].X, this.points[1].Y - this.points[0].Y);
					break;
				case PdfPathItemType.CCurveTo:
					str = string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3} {4} {5} c", this.points[0].X, this.points[0].Y, this.points[1].X, this.points[1].Y, this.points[2].X, this.points[2].Y);
					break;
				case PdfPathItemType.VCurveTo:
					// The "v" and "y" forms carry two points, because one control point is implied
					// by the current point or the end point.
					str = string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3} v", this.points[0].X, this.points[0].Y, this.points[1].X, this.points[1].Y);
					break;
				case PdfPathItemType.YCurveTo:
					str = string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3} y", this.points[0].X, this.points[0].Y, this.points[1].X, this.points[1].Y);
					break;
				case PdfPathItemType.CloseSubpath:
					str = "h";
					break;
			}

			return str;
		}

		private PdfPathItemType type;
		private PdfPoint[] points;
	}

	/// <summary>
	/// Represents collection of PDF path items.
	/// </summary>
	public class PdfPathItemCollection : ReadOnlyCollection<PdfPathItem>
	{
		internal PdfPathItemCollection(IList<PdfPathItem> list)
			: base(list)
		{ }
	}

	/// <summary>
	/// Represent PDF path visual object.
	/// </summary>
	public class PdfPathVisualObject : PdfVisualObject
	{
		/// <summary>
		/// Gets path nodes collection.
		/// </summary>
		public PdfPathItemCollection PathItems
		{
			get { return pathObjectNodes; }
			internal set { pathObjectNodes = value; }
		}

		/// <summary>
		/// Gets the fill mode of this path object.
		/// </summary>
		public PdfFillMode FillMode
		{
			get { return fillMode; }
			internal set { fillMode = value; }
		}

		/// <summary>
		/// Gets pen of this path object.
		/// </summary>
		public PdfPen Pen
		{
			get { return pen; }
			internal set { pen = value; }
		}

		/// <summary>
		/// Gets brush of this path object.
		/// </summary>
		public PdfBrush Brush
		{
			get { return brush; }
			internal set { brush = value; }
		}

		/// <summary>
		/// Gets the value indicating whether this path is used to define clipping region.
		/// </summary>
		public bool IsClippingPath
		{
			get { return isClip; }
			internal set { isClip = value; }
		}

		/// <summary>
		/// Gets visual object bounds in device space.
		/// </summary>
		public override PdfVisualRectangle VisualBounds
		{
			get
			{
				double x1 = double.MaxValue;
				double y1 = double.MaxValue;
				double x2 = double.MinValue;
				double y2 = double.MinValue;

				// An empty path, or one whose only item carries no points (a lone close-subpath),
				// yields a zero-size rectangle at the origin; otherwise the MaxValue/MinValue
				// seeds would leak into the result as an inverted rectangle.
				if (pathObjectNodes.Count == 0 || (pathObjectNodes.Count == 1 && pathObjectNodes[0].Points == null))
				{ 					
					x1 = y1 = x2 = y2 = 0;
				}
				else
				{
					// Items without points are skipped, so a close-subpath item never affects the
					// bounds.
					for (int i = 0; i < pathObjectNodes.Count; i++)
					{
						PdfPoint[] points = pathObjectNodes[i].Points;

						if (points != null)
						{
							for (int j = 0; j < points.Length; j++)
							{
								if (x1 > points[j].X)
									x1 = points[j].X;

								if (y1 > points[j].Y)
									y1 = points[j].Y;

								if (x2 < points[j].X)
									x2 = points[j].X;

								if (y2 < points[j].Y)
									y2 = points[j].Y;
							}
						}
					}
				}

				// The pen width is scaled by the CTM scale factors so half the stroke is added on
				// each side in device units. For example, width 2 with scale 1.5 widens each edge
				// by 1.5.
				if (pen != null)
				{
					double sx, sy;
					ctm.GetScaleFactor(out sx, out sy);

					double penWidthX = pen.Width * sx;
					double penWidthY = pen.Width * sy;

					x1 = x1 - (penWidthX / 2);
					y1 = y1 - (penWidthY / 2);
					x2 = x2 + (penWidthX / 2);
					y2 = y2 + (penWidthY / 2);
				}

				return new PdfVisualRectangle(x1, y1, x2 - x1, y2 - y1);
			}
		}

		/// <summary>
		/// Gets string representation of this path object.
		/// </summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();

			for (int i = 0; i < pathObjectNodes.Count; i++)
			{
				// Each item is written on its own line, giving the textual drawing steps in their
				// original order.
				sb.Append(pathObjectNodes[i].ToString() + "\r\n");
			}

			return sb.ToString();
		}

		internal PdfPathVisualObject(PdfContentStreamContainer owner)
			: base(owner)
		{ }

		private PdfPathItemCollection pathObjectNodes;

		private PdfFillMode fillMode;
		private PdfPen pen;
		private PdfBrush brush;
		private bool isClip;
	}

	/// <summary>
	/// Represents a PDF text visual object.
	/// </summary>
	public class PdfTextVisualObject : PdfVisualObject
	{
		/// <summary>
		/// Gets text fragment.
		/// </summary>
		public PdfTextFragment TextFragment
		{
			get { return textFragment; }
		}

		/// <summary>
		/// Gets text rendering mode.
		/// </summary>
		public PdfTextRenderingMode RenderingMode
		{
			get { return renderingMode; }
			internal set { renderingMode = value; }
		}

		/// <summary>
		/// Gets character spacing.
		/// </summary>
		public double CharacterSpacing
		{
			get { return characterSpacing; }
			internal set { characterSpacing = value; }
		}

		/// <summary>
		/// Gets word spacing.
		/// </summary>
		public double WordSpacing
		{
			get { return wordSpacing; }
			internal set { wordSpacing = value; }
		}

		/// <summary>
		/// Gets horizontal scaling.
		/// </summary>
		public double HorizontalScaling
		{
			get { return horizontalScaling; }
			internal set { horizontalScaling = value; }
		}

		/// <summary>
		/// Gets text leading.
		/// </summary>
		public double TextLeading
		{
			get { return textLeading; }
			internal set { textLeading = value; }
		}

		/// <summary>
		/// Gets text rise.
		/// </summary>
		public double TextRise
		{
			get { return textRise; }
			internal set { textRise = value; }
		}

		/// <summary>
		/// Gets text matrix.
		/// </summary>
		public PdfMatrix TextMatrix
		{
			get { return textMatrix; }
			internal set { textMatrix = value; }
		}

		/// <summary>
		/// Gets visual object bounds in device space.
		/// </summary>
		public override PdfVisualRectangle VisualBounds
		{
			// Bounds are derived from the corners of the text fragment.
			get { return SymbolResolver.Register(textFragment.FragmentCorners); }
		}

		private string path;

		internal string ReduceResource
		{
			get { return path; }
			set { path = value; }
		}

		internal PdfCosDictionary Enable
		{
			get { return loopInitializer; }
			set { loopInitializer = value; }
		}

		/// <summary>
		/// Gets string representation of text object.
		/// </summary>
		public override string ToString()
		{
			// A text object without a fragment renders as an empty string.
			if (textFragment == null)
				return string.Empty;
			else
				return textFragment.ToString();
		}

		internal PdfTextVisualObject(PdfTextFragment textFragment, PdfContentStreamContainer owner)
			: base(owner)
		{
			this.textFragment = textFragment;
			this.type = PdfVisualObjectType.Text;
		}

		private PdfTextFragment textFragment;
		private PdfTextRenderingMode renderingMode;
		private double characterSpacing;
		private double wordSpacing;
		private double horizontalScaling;
		private double textLeading;
		private double textRise;
		private PdfMatrix textMatrix;
		private PdfCosDictionary loopInitializer;
	}

	/// <summary>
	/// Represents a PDF visual object.
	/// </summary>
	public abstract class PdfVisualObject
	{
		/// <summary>
		/// Gets visual object type.
		/// </summary>
		public PdfVisualObjectType Type
		{
			get { return type; }
		}

		/// <summary>
		/// Gets current transformation matrix at the time visual object was created.
		/// </summary>
		public PdfMatrix CTM
		{
			get { return ctm; }
			internal set { ctm = value; }
		}

		/// <summary>
		/// Gets visual object bounds in device space.
		/// </summary>
		public virtual PdfVisualRectangle VisualBounds
		{
			get { return new PdfVisualRectangle(); }
		}

		/// <summary>
		/// Gets graphics state at the time the visual object was created.
		/// </summary>
		public PdfVisualObjectGraphicsState GraphicsState
		{
			get { return graphicsState; }
			internal set { graphicsState = value; }
		}

		/// <summary>
		/// Gets value of MCID attribute of parent marked content sequence. 
		/// The value is -1 if MCID is not defined.
		/// </summary>
		public int MarkedContentIdentifier
		{
			get { return mcid; }
			internal set { mcid = value; }
		}

		/// <summary>
		/// Gets parent structure element.
		/// </summary>
		public PdfStructureElement StructureElement
		{
			get
			{
				// The structure element is resolved lazily and cached; a failed lookup leaves the
				// field null, so the search is repeated on every access.
				if (parentStructureElement == null)
				{
					PdfContentStreamContainer container = owner;

					// Walks up to the outermost container, which is expected to be a page, because
					// the document and its structure tree are reached only through the page.
					while (container.ResolveDisk != null)
						container = container.ResolveDisk;

					PdfPage page = container as PdfPage;

					PdfStructureTree structTree = page.Document.StructureTree;
					if (structTree != null)
					{
						// The lookup key into the parent tree comes from the owning container,
						// while the MCID of this object selects the entry inside the returned
						// array.
						int mcid = owner.AddWindow;
						
						Partition parentTree = structTree.UncheckNode;
						if (parentTree != null && mcid != -1)
						{
							PdfCosObject parentElementCosObject = parentTree.AddOutline(mcid);

							PdfCosDictionary parentElementCosDictionary = parentElementCosObject as PdfCosDictionary;
							PdfCosArray parentElementCosArray = parentElementCosObject as PdfCosArray;

							// When the parent tree entry is an array, it is indexed by this
							// object's own MCID; an index outside the array leaves the dictionary
							// null and no element is found.
							if (parentElementCosArray != null && this.mcid >= 0)
							{
								if (this.mcid < parentElementCosArray.Length)
									parentElementCosDictionary = parentElementCosArray[this.mcid] as PdfCosDictionary;
							}

							if (parentElementCosDictionary != null)
							{
								page.Document.SplitSymbol.TryGetValue(parentElementCosDictionary, out parentStructureElement);
							}
						}
					}
				}

				return parentStructureElement;
			}
		}

		/// <summary>
		/// Gets parent optional content group.
		/// </summary>
		public Graphics.OptionalContent.PdfOptionalContentBase OptionalContentGroup
		{
			get { return optionalContentGroup; }
			internal set { optionalContentGroup = value; }
		}

		internal PdfVisualObject(PdfContentStreamContainer owner)
		{
			this.owner = owner;
			// -1 marks that no MCID is defined until one is assigned.
			mcid = -1;
		}

		protected PdfContentStreamContainer owner;
		protected PdfVisualObjectType type;
		protected PdfMatrix ctm;
		private PdfVisualObjectGraphicsState graphicsState;
		private int mcid;
		private MivaFen.LogicalStructure.PdfStructureElement parentStructureElement;
		private Graphics.OptionalContent.PdfOptionalContentBase optionalContentGroup;
	}

	/// <summary>
	/// Represents collection of visual objects.
	/// </summary>
	public class PdfVisualObjectCollection : ReadOnlyCollection<PdfVisualObject>
	{
		internal PdfVisualObjectCollection(IList<PdfVisualObject> list)
			: base(list)
		{ }
	}
}
