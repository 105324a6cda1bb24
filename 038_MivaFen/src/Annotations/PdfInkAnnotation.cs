/*
 * Models a free-hand ink annotation whose strokes live in the InkList entry of the annotation
 * dictionary as flat x,y number arrays, one array per stroke. Points reads that list back and
 * converts each point through DiskSet.GeneratePlugin when a page is attached, and the setter
 * writes it through SetInkPoints, which converts points back, recomputes Rect with a 25-unit
 * margin and rebuilds the appearance. Points assigned before a page exists are kept in inkPoints
 * and written once OnPageUpdated runs. UnregisterAddin renders the strokes into a compressed form
 * XObject under AP/N, and the XFDF members write and read the same strokes as "ink" elements.
 */
using System;
using System.Xml;
using MivaFen.Core.Cos;
using MivaFen.Core.Xml;
using MivaFen.Core;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen;
using MivaFen.Xamarin.Mac;
using System.Globalization;



namespace MivaFen.Annotations
{
	/// <summary>
	/// PDF ink annotation class.
	/// Represents a free-hand “scribble” composed of one or more disjoint paths.
	/// </summary>
	public class PdfInkAnnotation : PdfMarkupAnnotation
	{		
		/// <summary>
		/// Stroke settings drawn into the appearance; stays null for a loaded annotation that has
		/// neither BS nor C until Ink is set or XFDF color or width is read.
		/// </summary>
		PdfAnnotationBorder inkBorder;
		/// <summary>
		/// Initializes a new class instance.
		/// </summary>
		public PdfInkAnnotation()
			: base()
		{		
			// A new annotation starts with an empty stroke list, a 1x1 Rect at the origin and the
			// three-component color [1 0 0], so the dictionary is complete before any points
			// exist.
			this.DetachDialog[PdfNames.Subtype] = PdfNames.Ink;
			this.DetachDialog[PdfNames.InkList] = new PdfCosArray();
			this.DetachDialog[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 });
			this.DetachDialog[PdfNames.C] = new PdfCosArray(new double[] { 1, 0, 0 });
			this.annotationType = PdfAnnotationType.Ink;			

			// The border is always created here, unlike the loading constructor, so new
			// annotations can stroke as soon as a color and width are set.
			this.inkBorder = new PdfAnnotationBorder();
			this.inkBorder.PrintDockingPane = this;
		}
		
		internal PdfInkAnnotation(PdfCosDictionary dict)
			: base(dict)
		{			
			this.annotationType = PdfAnnotationType.Ink;			

			// A border object is created only if the dictionary has BS or C; with BS it is built
			// from those parameters, with only C it gets defaults.
			var bsParams = dict[PdfNames.BS] as PdfCosDictionary;
			if (bsParams != null || dict[PdfNames.C] != null)
			{
				inkBorder = bsParams != null ? new PdfAnnotationBorder(bsParams) : new PdfAnnotationBorder();
                inkBorder.PrintDockingPane = this;
			}
		}

		/// <summary>
		/// Points waiting to be written; the Points setter stores them here so OnPageUpdated can
		/// write them once a page is attached.
		/// </summary>
		private PdfPoint[][] inkPoints;
		/// <summary>
		/// Gets or sets array of ink point sets.
		/// </summary>
		public PdfPoint[][] Points
		{
			// Builds new arrays from InkList on every call, so editing the returned points changes
			// nothing until they are assigned back. Returns null when InkList is missing or empty;
			// a non-array entry leaves a null row, and an odd trailing number is dropped because
			// only Length / 2 pairs are read.
			get
			{
				PdfPoint[][] points = null;
				var inkList = DetachDialog[PdfNames.InkList] as PdfCosArray;
				if (inkList != null)
				{
					if (inkList.Length > 0)
					{
						points = new PdfPoint[inkList.Length][];
						for (int i = 0; i < points.Length; i++)
						{
							var curve = inkList[i] as PdfCosArray;
							if (curve != null)
							{
								points[i] = new PdfPoint[curve.Length / 2];
								for (int j = 0; j < points[i].Length; j++)
								{
									double x = curve.GetElementAsNumber(2 * j);
									double y = curve.GetElementAsNumber(2 * j + 1);
									if (this.Page != null)
									{
										points[i][j] = DiskSet.GeneratePlugin(new PdfPoint(x, y), Page);
									}
									else
									{
										points[i][j] = new PdfPoint(x, y);
									}
								}
							}
						}
					}
				}
				return points;
			}
			// Assigning null removes InkList at once; otherwise nothing is written until a page
			// exists, and then SetInkPoints also rewrites Rect and the appearance.
			set
			{
				this.inkPoints = value;
				if (value == null)
				{
					this.DetachDialog[PdfNames.InkList] = null;
					return;
				}

				if (this.page != null)
				{
					this.SetInkPoints(inkPoints);
				}
			}
		}
						
		/// <summary>
		/// Gets or sets ink annotation border options.
		/// </summary>
		public PdfAnnotationBorder Ink
		{
			get
			{
				return this.inkBorder;
			}
			set
			{
				this.inkBorder = value;
				if (this.inkBorder != null)
				{
					this.DetachDialog[PdfNames.BS] = inkBorder.JoinPlugin;
					this.inkBorder.PrintDockingPane = this;
					this.UnregisterAddin(true);
				}
				else
				{
					this.DetachDialog.BuildSolution("BS");
				}
			}
		}

		/// <summary>
		/// Gets or sets annotation bounding rectangle in the page device space.
		/// </summary>
		public override PdfVisualRectangle VisualRectangle
		{
			get
			{
				return base.VisualRectangle;
			}
			// Moves the strokes by the offset between the new and current corner instead of
			// storing the rectangle: current Left 100, Top 50 and new Left 130, Top 40 give a
			// shift of +30 in X and -10 in Y on every point. Rect is then recomputed from the
			// moved points.
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}
				
				double left = value.Left - this.VisualRectangle.Left;
				double top = value.Top - this.VisualRectangle.Top;
				
				PdfPoint[][] points = this.Points;
				// With no strokes there is nothing to shift, so the rectangle is passed to the
				// base class unchanged.
				if (points == null)
				{
					base.VisualRectangle = value;
					return;
				}
				for (int i = 0; i < points.Length; i++)
				{
					if (points[i] == null)
					{
						continue;
					}
					for (int j = 0; j < points[i].Length; j++)
					{
						points[i][j].X += left;
						points[i][j].Y += top;
					}
				}

				this.Points = points;
			}
		}

		/// <summary>
		/// Writes any points assigned while no page was attached, now that they can be converted
		/// against this page.
		/// </summary>
		protected override void OnPageUpdated(PdfPage page)
		{
			if (inkPoints != null)
			{
				this.SetInkPoints(inkPoints);
			}
		}

		/// <summary>
		/// Replaces InkList with a fresh array, skipping null or empty strokes and null points, and
		/// converts each point through DiskSet.DetachQueue with the page. The sentinels ±999999
		/// hold the bounds until the first point is seen. Points (10,20) and (50,80) give Rect [-15
		/// -5 75 105]. With no point written, Rect keeps its old value.
		/// </summary>
		private void SetInkPoints(PdfPoint[][] points)
		{
			double minX = 999999;
			double minY = 999999;

			double maxX = -999999;
			double maxY = -999999;

			bool isPointsSet = false;

			PdfCosArray inkList = new PdfCosArray();
			this.DetachDialog[PdfNames.InkList] = inkList;

			for (int i = 0; i < points.Length; i++)
			{
				if (points[i] != null && points[i].Length > 0)
				{
					PdfCosArray curve = new PdfCosArray();
					for (int j = 0; j < points[i].Length; j++)
					{
						if (points[i][j] != null)
						{
							PdfPoint tempPointBeforeCorrection = DiskSet.DetachQueue(points[i][j], page);
							curve.Add(new PdfCosNumber(tempPointBeforeCorrection.X));
							curve.Add(new PdfCosNumber(tempPointBeforeCorrection.Y));

							if (tempPointBeforeCorrection.X < minX)
							{
								minX = tempPointBeforeCorrection.X;
							}
							if (tempPointBeforeCorrection.X > maxX)
							{
								maxX = tempPointBeforeCorrection.X;
							}
							if (tempPointBeforeCorrection.Y < minY)
							{
								minY = tempPointBeforeCorrection.Y;
							}
							if (tempPointBeforeCorrection.Y > maxY)
							{
								maxY = tempPointBeforeCorrection.Y;
							}
							isPointsSet = true;
						}
					}
					inkList.Add(curve);
				}
			}

			if (isPointsSet)
			{
				this.DetachDialog[PdfNames.Rect] = new PdfCosArray(new double[] { minX - 25, minY - 25, maxX + 25, maxY + 25 });
			}
			// Regenerates the appearance so it matches the new strokes and Rect.
			this.UnregisterAddin(true);

		}

		/// <summary>
		/// Scans the stored InkList for its bounds without converting points. Only when the
		/// annotation has no AP entry, and the lowest or highest corner falls outside the current
		/// rectangle, is Rect widened to the bounds plus 25 on each side; a Rect that already
		/// contains the strokes is left alone.
		/// </summary>
		internal void ConnectAssistant()
		{
			double minX = 999999;
			double minY = 999999;

			double maxX = -999999;
			double maxY = -999999;

			bool isPointsSet = false;

			double x, y;

			var inkList = DetachDialog[PdfNames.InkList] as PdfCosArray;
			if (inkList != null)
			{
				if (inkList.Length > 0)
				{
					for (int i = 0; i < inkList.Length; i++)
					{
						var curve = inkList[i] as PdfCosArray;
						if (curve != null)
						{
							int count = curve.Length / 2;
							for (int j = 0; j < count; j++)
							{
								x = curve.GetElementAsNumber(2 * j);
								y = curve.GetElementAsNumber(2 * j + 1);
								if (x < minX)
								{
									minX = x;
								}
								if (x > maxX)
								{
									maxX = x;
								}
								if (y < minY)
								{
									minY = y;
								}
								if (y > maxY)
								{
									maxY = y;
								}
								isPointsSet = true;
							}
						}
					}
				}
			}

			if (cosAnnotation[PdfNames.AP] == null)
			{
				PdfStandardRectangle rect = this.LoadDialog;
				if (isPointsSet && (!rect.IsPointInRectangle(minX, minY) || !rect.IsPointInRectangle(maxX, maxY)))
				{					
					this.DetachDialog[PdfNames.Rect] = new PdfCosArray(new double[] { minX - 25, minY - 25, maxX + 25, maxY + 25 });
				}
			}			
		}

		/// <summary>
		/// Does nothing while isInitialization is set. Otherwise builds a form XObject from the
		/// current Rect, rotation, opacity, border and InkList, compresses it with Flate and
		/// installs it as the normal appearance, replacing any earlier AP.
		/// </summary>
		internal override void UnregisterAddin(bool seen)
		{
			if (this.isInitialization)
			{
				return;
			}

			PdfCosStream appearanceStreamDict = new PdfCosStream();

			appearanceStreamDict[PdfNames.Type] = PdfNames.XObject;
			appearanceStreamDict[PdfNames.Subtype] = PdfNames.Form;
			appearanceStreamDict[PdfNames.FormType] = new PdfCosNumber(1);
			PdfCosArray procSet = new PdfCosArray();
			procSet.Add(PdfNames.PDF);
			PdfCosDictionary resources = new PdfCosDictionary();
			resources[PdfNames.ProcSet] = procSet;			
			string extGStateResName = string.Empty;

			// Opacity in [0, 1) adds an ExtGState named GS0 that sets both stroke (CA) and fill
			// (ca) alpha, and starts the content with "GS0 gs"; an opacity of 1 writes no graphics
			// state.
			if (this.Opacity < 1 && this.Opacity >= 0)
			{
				var extGStateDictObject = new PdfCosDictionaryContainer();
				extGStateDictObject[PdfNames.Type] = PdfNames.ExtGState;
				extGStateDictObject[PdfNames.CA] = new PdfCosNumber(this.Opacity);
				extGStateDictObject[PdfNames.ca] = new PdfCosNumber(this.Opacity);

				var extGState = new PdfCosDictionary();
				extGState["GS0"] = extGStateDictObject;
				resources[PdfNames.ExtGState] = extGState;

				extGStateResName = "GS0 gs\x0020";
			}

			appearanceStreamDict[PdfNames.Resources] = resources;

			appearanceStreamDict.InternalStream = new PdfBlockStream();
			Resource.DetachQueue(appearanceStreamDict.InternalStream, extGStateResName);

			PdfStandardRectangle rect = this.LoadDialog;
			double width = rect.Width;
			double height = rect.Height;
			int rotation = this.Rotation;
			// For quarter-turn rotations the box sides are swapped and a scale is written first. A
			// 200 by 100 Rect gives width 100, height 200, k 2 and p 0.5, so the content begins
			// with [0.5 0 0 2 0 0] cm.
			if (rotation == 90 || rotation == -90 || rotation == 270 || rotation == -270)
			{
				width = rect.Height;
				height = rect.Width;

				double k = rect.Width / width;
				double p = rect.Height / height;

				Resource.ExtractWindow(appearanceStreamDict.InternalStream, new double[] { p, 0, 0, k, 0, 0 });
				Resource.DetachQueue(appearanceStreamDict.InternalStream, " cm");
			}

			double[] bbox = new double[] { 0, 0, width, height };
			appearanceStreamDict[PdfNames.BBox] = new PdfCosArray(bbox);

			// The form Matrix comes from the box and the rotation, so the appearance turns with
			// the annotation.
			double[] matrix = DirectoryDictionary.ExtractWindow(bbox, rotation);
			appearanceStreamDict[PdfNames.Matrix] = new PdfCosArray(matrix);

			double strokeWidth = inkBorder != null ? inkBorder.Width : 0;
				
			// Without a border or color, or with zero width, nothing is stroked. An empty, compressed
			// appearance is still installed.
			if (inkBorder != null && inkBorder.Color != null && strokeWidth > 0)
			{
				// The border color is written into the content through doubleBuffer before the
				// width operator.
				int colorIndex = inkBorder.Color.AllocateReference(doubleBuffer, 0);
				Resource.GeneratePlugin(appearanceStreamDict.InternalStream, doubleBuffer, 0, colorIndex, true);
					
				Resource.ExtractWindow(appearanceStreamDict.InternalStream, new double[] { strokeWidth });

				Resource.DetachQueue(appearanceStreamDict.InternalStream, " w\x0020");
				Resource.DetachQueue(appearanceStreamDict.InternalStream, FileCollection.DetachQueue(634999));

				if (this.inkBorder.Style == PdfAnnotationBorderStyle.Dashed)
				{
					double[] dashPattern = inkBorder.DashPattern;
					if (dashPattern == null)
					{
						// Dashed borders without their own pattern use dash and gap of three
						// stroke widths: width 2 gives [6 6] 0 d.
						dashPattern = new double[] { 3 * strokeWidth, 3 * strokeWidth };
					}
					Resource.DetachQueue(appearanceStreamDict.InternalStream, "[");
					Resource.ExtractWindow(appearanceStreamDict.InternalStream, dashPattern);
					Resource.DetachQueue(appearanceStreamDict.InternalStream, "] 0 d\x0020");
				}					
				PdfCosArray inkList = DetachDialog[PdfNames.InkList] as PdfCosArray;
				if (inkList != null)
				{						
					for (int i = 0; i < inkList.Length; i++)
					{
						PdfCosArray curve = inkList[i] as PdfCosArray;
						if (curve != null)
						{
							if (curve.Length > 0)
							{
								double[] points = curve.SelectDialog();
								if (points.Length > 1)
								{
									// Coordinates are made relative to the Rect lower-left corner
									// because the BBox starts at 0,0.
									double x = points[0] - rect.LLX;
									double y = points[1] - rect.LLY;
									Resource.ExtractWindow(appearanceStreamDict.InternalStream, new double[] { x, y });
									Resource.DetachQueue(appearanceStreamDict.InternalStream, " m\x0020");
								}
								for (int j = 2; j < points.Length; j += 2)
								{
									double x = points[j] - rect.LLX;
									double y = points[j + 1] - rect.LLY;

									Resource.ExtractWindow(appearanceStreamDict.InternalStream, new double[] { x, y });
									Resource.DetachQueue(appearanceStreamDict.InternalStream, " l\x0020");
								}
								// A stroke is painted with S only when it has at least two points;
								// a lone point produces a move with no stroke.
								if (points.Length > 3)
								{
									Resource.DetachQueue(appearanceStreamDict.InternalStream, "S ");														
								}
							}
						}
					}						
				}
			}			
			// The stream is compressed whether or not anything was drawn, and FlateDecode is
			// declared to match.
			appearanceStreamDict.InternalStream = Filter.BuildActivity(appearanceStreamDict.InternalStream);
			appearanceStreamDict[PdfNames.Filter] = PdfNames.FlateDecode;
				
			PdfCosDictionary apDictContainer = new PdfCosDictionary();
			apDictContainer[PdfNames.N] = appearanceStreamDict;
			this.DetachDialog[PdfNames.AP] = apDictContainer;
			this.appearance = new PdfAnnotationAppearance(appearanceStreamDict);									
		}
				
		/// <summary>
		/// Lazily creates and attaches the border for code paths that may meet an annotation loaded
		/// without one.
		/// </summary>
		private PdfAnnotationBorder GetOrCreateInkBorder()
		{
			if (this.inkBorder == null)
			{
				this.inkBorder = new PdfAnnotationBorder();
				this.inkBorder.PrintDockingPane = this;
			}
			return this.inkBorder;
		}

		#region XFDF
        protected override bool WriteXFDFStartElement(XmlWriter xtw)
        {
			xtw.WriteStartElement("ink");
            return true;
        }

        /// <summary>
        /// Color and width are written only when a border exists; width always uses three decimals
        /// with invariant culture, so 1.5 becomes "1.500".
        /// </summary>
        protected override void WriteXFDFAttributes(XmlWriter xtw)
        {
            base.WriteXFDFAttributes(xtw);

			PdfColor color = this.inkBorder != null ? this.inkBorder.Color : null;
			if (color != null)
			{
				xtw.WriteAttributeString("color", color.ToRgbColor().EnableMemory());
			}
			if (this.inkBorder != null)
			{
				xtw.WriteAttributeString("width", string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.000}", this.inkBorder.Width));
			}
		}

		/// <summary>
		/// Each InkList stroke becomes a gesture element holding "x,y;" pairs, so a stroke [10 20.5
		/// 30 40] is written as "10.000,20.500;30.000,40.000;". Non-array entries are skipped and
		/// an empty InkList writes no inklist element.
		/// </summary>
		protected override void WriteXFDFChildNodes(XmlWriter xtw, int pageNumber)
        {
            base.WriteXFDFChildNodes(xtw, pageNumber);
			PdfCosArray inkList = DetachDialog[PdfNames.InkList] as PdfCosArray;
			if (inkList != null)
			{
				if (inkList.Length > 0)
				{
					xtw.WriteStartElement("inklist");
					for (int i = 0; i < inkList.Length; i++)
					{
						PdfCosArray curve = inkList[i] as PdfCosArray;
						if (curve != null)
						{
							double[] points = curve.SelectDialog();
							xtw.WriteStartElement("gesture");
							for (int j = 0; j < (points.Length/2); j++)
							{
								xtw.WriteString(string.Format(CultureInfo.InvariantCulture, "{0:0.000},{1:0.000};", points[2*j], points[2*j + 1]));
							}
							xtw.WriteEndElement();
						}
					}
					xtw.WriteEndElement();
				}
			}
		}

		override internal void InsertDatabase(MivaFen.Core.Xml.XmlNode node, XmlNameCache nameCache)
		{
			base.InsertDatabase(node, nameCache);

			string value;
			if (node.Attributes.TryGetValue(nameCache.GetName("color"), out value))
			{
				// Creates the border when the annotation was loaded without BS or C.
				GetOrCreateInkBorder().Color = PdfRgbColor.CloseResource(value);
			}

			if (node.Attributes.TryGetValue(nameCache.GetName("width"), out value))
			{				
				double width;
				// A width that does not parse becomes 0, because TryParse sets its output to 0
				// when it fails.
				double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out width);
				GetOrCreateInkBorder().Width = width;
			}
			
			// InkList is replaced only when an inklist element is present; Rect and the appearance
			// are not recomputed here.
			MivaFen.Core.Xml.XmlNode inkList = node.SelectSingleNode(new string[] { "inklist" });
			if (inkList != null)
			{
                var result = new PdfCosArray();
				this.DetachDialog[PdfNames.InkList] = result;
                
                var patterns = inkList.ChildNodes;
                for (int i = 0; i < patterns.Count; i++)
				{
                    // Each child element is read as one stroke; empty segments between ';' are
                    // dropped, and a missing or unparseable coordinate is stored as 0, so "5,;7,8"
                    // yields the numbers 5 0 7 8.
                    var Points = patterns[i].Content.Split(new[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
					var element = new PdfCosArray();
					for (int j = 0; j < Points.Length; j++)
					{
                        double x = 0, y = 0;
                        var values = Points[j].Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                        if (values.Length > 0)
                        {
                            double.TryParse(values[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x);
                        }
                        if (values.Length > 1)
                        {
                            double.TryParse(values[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y);
                        }

						element.Add(new PdfCosNumber(x));
						element.Add(new PdfCosNumber(y));						
					}
					result.Add(element);
				}
			}
		}
		#endregion
	}
}
