/*
 * Builds and wraps PDF form XObject streams and gives them a PdfGraphics that draws into the
 * stream's own content. The public size constructor and the image constructor build a new stream
 * dictionary with Type, Subtype, BBox and a Resources dictionary, attach a fresh block stream and
 * clip drawing to the box. The image constructor then draws the image with a rotation or flip
 * chosen by its orientation. The wrapping constructor keeps an existing stream's content and reads
 * any transparency group from it. The Measure, PointData, TransparencyGroup and Matrix properties
 * write straight through to the stream dictionary.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Win;

namespace MivaFen.Graphics
{
	public class PdfFormXObject : PdfContentStreamContainer
	{
		/// <summary>
		/// Created in every constructor and bound to this container; its ContentStream is this
		/// object's own stream, so drawing calls append to the form's content.
		/// </summary>
		private PdfGraphics graphics;
		private MivaFen.Spatial.PdfMeasure pdfMeasure;
		private MivaFen.Spatial.PdfPointData pdfPointData;
		private PdfGroupXObject pdfGroupXObject;
		/// <summary>
		/// Held only in this field; nothing here writes it into the stream dictionary.
		/// </summary>
		private MivaFen.LogicalStructure.PdfStructureElement structureElement;

		/// <summary>
		/// The box is [0 0 width height]. For 200 by 100 the box and the initial clip are both
		/// 0,0,200,100.
		/// </summary>
		public PdfFormXObject(double width, double height)
			:
			base(new PdfCosStream())
		{
			contentStreamContainer[PdfNames.Type] = PdfNames.XObject;
			contentStreamContainer[PdfNames.Subtype] = PdfNames.Form;

			PdfCosArray bboxArray = new PdfCosArray(new double[] { 0, 0, width, height });
			contentStreamContainer[PdfNames.BBox] = bboxArray;

			PdfCosArray procSetArray = new PdfCosArray();
			procSetArray.Add(new PdfCosName("PDF"));
			procSetArray.Add(new PdfCosName("Text"));
			procSetArray.Add(new PdfCosName("ImageB"));
			procSetArray.Add(new PdfCosName("ImageC"));
			PdfCosDictionary resourcesDictionary = new PdfCosDictionary();
			resourcesDictionary[PdfNames.ProcSet] = procSetArray;
			contentStreamContainer[PdfNames.Resources] = resourcesDictionary;

			// The graphics object is created before its ContentStream is assigned, and the block
			// stream must be attached before the clip is written into it.
			this.graphics = new PdfGraphics(this);
			this.graphics.ContentStream = this.contentStreamContainer as PdfCosStream;
			this.graphics.ContentStream.InternalStream = new PdfBlockStream();
			// Writes a clip to the box as the first content, so anything drawn later outside
			// 0..width by 0..height is cut off.
			ContentStreamWriter.WriteClipRectangle(graphics.ContentStream.InternalStream, 0, 0, width, height, 0);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public PdfFormXObject(PdfCosStream cosFormXObject)
			:
			base(cosFormXObject)
		{
			contentStreamContainer[PdfNames.Subtype] = PdfNames.Form;
			// to prevent sync of form.
			contentStreamContainer.SyncEnabled = false;
			this.graphics = new PdfGraphics(this);
			// Unlike the other constructors, this one keeps the existing internal stream, so the
			// form's current content is preserved and nothing new is written to it here.
			this.graphics.ContentStream = this.contentStreamContainer as PdfCosStream;

			// A Group entry that is present but is not a dictionary is ignored, and
			// TransparencyGroup stays null.
			PdfCosDictionary groupDictionary = contentStreamContainer[PdfNames.Group] as PdfCosDictionary;
			if (groupDictionary != null)
			{
				pdfGroupXObject = PdfGroupXObject.FromCosDictionary(groupDictionary);
			}
		}

		internal PdfFormXObject(PdfImage pdfImage)
			:
			base(new PdfCosStream())
		{
			contentStreamContainer[PdfNames.Type] = PdfNames.XObject;
			contentStreamContainer[PdfNames.Subtype] = PdfNames.Form;

			// Uses the image's logical size, not its pixel count, for the box and for the draw
			// size.
			double width = pdfImage.LogicalWidth;
			double height = pdfImage.LogicalHeight;

			PdfCosArray bboxArray = new PdfCosArray(new double[] { 0, 0, width, height });
			contentStreamContainer[PdfNames.BBox] = bboxArray;

			PdfCosArray procSetArray = new PdfCosArray();
			procSetArray.Add(new PdfCosName("PDF"));
			procSetArray.Add(new PdfCosName("Text"));
			procSetArray.Add(new PdfCosName("ImageB"));
			procSetArray.Add(new PdfCosName("ImageC"));
			PdfCosDictionary resourcesDictionary = new PdfCosDictionary();
			resourcesDictionary[PdfNames.ProcSet] = procSetArray;
			contentStreamContainer[PdfNames.Resources] = resourcesDictionary;

			this.graphics = new PdfGraphics(this);
			this.graphics.ContentStream = this.contentStreamContainer as PdfCosStream;
			this.graphics.ContentStream.InternalStream = new PdfBlockStream();
			ContentStreamWriter.WriteClipRectangle(graphics.ContentStream.InternalStream, 0, 0, width, height, 0);

			PdfImageOrientation orientation = pdfImage.Orientation;
			// The image is drawn as TopLeft while the switch supplies the rotation or flip itself.
			// The caller's orientation value is put back once the draw is done.
			pdfImage.Orientation = PdfImageOrientation.TopLeft;
			switch (orientation)
			{
				case PdfImageOrientation.TopLeft:
					PdfSize normal = graphics.DrawImage(pdfImage, 0, 0, width, height);
					break;
				case PdfImageOrientation.TopRight:
					PdfSize mirrorUp = graphics.DrawImage(pdfImage, 0, 0, width, height, 0, PdfFlipDirection.HorizontalFlip);
					break;
				case PdfImageOrientation.BottomRight:
					// Rotating 180 degrees about the point (width, height) puts the turned image
					// back inside the 0..width by 0..height box.
					PdfSize rotate180 = graphics.DrawImage(pdfImage, width, height, width, height, 180);
					break;
				case PdfImageOrientation.BottomLeft:
					PdfSize mirrorDown = graphics.DrawImage(pdfImage, 0, 0, width, height, 0, PdfFlipDirection.VerticalFlip);
					break;
				case PdfImageOrientation.LeftTop:
					PdfSize roateCCWMirrorUp = graphics.DrawImage(pdfImage, width, 0, width, height, -90, PdfFlipDirection.HorizontalFlip);
					break;
				case PdfImageOrientation.RightTop:
					// The quarter-turn cases RightTop and LeftBottom pass height and width swapped
					// as the draw size, while the mirrored quarter-turn cases keep width then
					// height.
					PdfSize roateCCW = graphics.DrawImage(pdfImage, width, 0, height, width, -90);
					break;
				case PdfImageOrientation.RightBottom:
					PdfSize roateCWMirrorDown = graphics.DrawImage(pdfImage, 0, height, width, height, 90, PdfFlipDirection.HorizontalFlip);
					break;
				case PdfImageOrientation.LeftBottom:
					PdfSize roateCW = graphics.DrawImage(pdfImage, 0, height, height, width, 90);
					break;
				default:
					// Orientations not listed above are drawn unchanged, the same as TopLeft.
					PdfSize n = graphics.DrawImage(pdfImage, 0, 0, width, height);
					break;
			}
			pdfImage.Orientation = orientation;
		}

		internal override void InitializeCoordinateSystem()
		{
			// The two transforms are concatenated: translate by Height, then flip y. A point y in
			// the new space ends up at Height - y. With Height 100, y = 10 lands at 90, so the
			// origin is at the top-left and y grows downward.
			ContentStreamWriter.WriteTransform(graphics.ContentStream.InternalStream, 1, 0, 0, 1, 0, Height);
			ContentStreamWriter.WriteTransform(graphics.ContentStream.InternalStream, 1, 0, 0, -1, 0, 0);
		}

		internal override void InitializeClipping()
		{
			// Passes the third and fourth BBox entries as width and height. These equal the size
			// when the box starts at 0,0, as the constructors here create it. For [0 0 200 100]
			// the clip is 0,0,200,100.
			PdfCosArray bboxArray = contentStreamContainer[PdfNames.BBox] as PdfCosArray;
			double x = bboxArray.GetElementAsNumber(0);
			double y = bboxArray.GetElementAsNumber(1);
			double width = bboxArray.GetElementAsNumber(2);
			double height = bboxArray.GetElementAsNumber(3);
			ContentStreamWriter.WriteClipRectangle(graphics.ContentStream.InternalStream, x, y, width, height, 0);
		}

		/// <summary>
		/// Returns null if Resources, Properties, a key equal to the tag name, a dictionary value
		/// for it, or a Type of "OCG" is missing. Otherwise it wraps the entry and sets its
		/// DefaultState to On.
		/// </summary>
		internal override MivaFen.Graphics.OptionalContent.PdfOptionalContentBase GetOptionalContent(string resourceTagName)
		{
			MivaFen.Graphics.OptionalContent.PdfOptionalContentGroup result = null;
			PdfCosDictionary resources = ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
			if (resources != null)
			{
				PdfCosDictionary propertiesDictionary = resources[PdfNames.Properties] as PdfCosDictionary;
				if (propertiesDictionary != null)
				{
					// Dictionary keys are unique, so at most one entry can match even though the
					// loop goes on to the end.
					foreach (string resourceName in propertiesDictionary.Keys)
					{
						if (resourceName == resourceTagName)
						{
							PdfCosDictionaryContainer layerDictionary = propertiesDictionary[resourceName] as PdfCosDictionaryContainer;
							if (layerDictionary != null)
							{
								if (layerDictionary.GetKeyValueAsString(PdfNames.Type, string.Empty) == "OCG")
								{
									result = new MivaFen.Graphics.OptionalContent.PdfOptionalContentGroup(layerDictionary as PdfCosDictionary);
									result.DefaultState = MivaFen.Graphics.OptionalContent.PdfOptionalContentGroupDefaultState.On;
								}
							}
						}
					}
				}
			}

			return result;
		}

		public PdfCosDictionary CosDictionary
		{
			get
			{
				return contentStreamContainer;
			}
		}

		/// <summary>
		/// Taken from the BBox difference, not from the size passed in. For [10 20 110 70], Width
		/// is 100 and Height is 50. A BBox array must be present.
		/// </summary>
		public virtual double Width
		{
			get
			{
				PdfCosArray bboxArray = contentStreamContainer[PdfNames.BBox] as PdfCosArray;
				double left = bboxArray.GetElementAsNumber(0);
				double right = bboxArray.GetElementAsNumber(2);
				return right - left;
			}
		}

		public virtual double Height
		{
			get
			{
				PdfCosArray bboxArray = contentStreamContainer[PdfNames.BBox] as PdfCosArray;
				double bottom = bboxArray.GetElementAsNumber(1);
				double top = bboxArray.GetElementAsNumber(3);
				return top - bottom;
			}
		}

		public PdfGraphics Graphics
		{
			get
			{
				return this.graphics;
			}
		}

		public MivaFen.Spatial.PdfMeasure Measure
		{
			get
			{
				return pdfMeasure;
			}
			// Keeps the field and the Measure entry in step; null writes null to the entry.
			set
			{
				pdfMeasure = value;
				if (pdfMeasure != null)
				{
					contentStreamContainer[PdfNames.Measure] = pdfMeasure.InternalDictionary;
				}
				else
				{
					contentStreamContainer[PdfNames.Measure] = null;
				}
			}
		}

		public MivaFen.Spatial.PdfPointData PointData
		{
			get
			{
				return pdfPointData;
			}
			set
			{
				pdfPointData = value;
				if (pdfPointData != null)
				{
					contentStreamContainer[PdfNames.PtData] = pdfPointData.InternalDictionary;
				}
				else
				{
					contentStreamContainer[PdfNames.PtData] = null;
				}
			}
		}
		
		/// <summary>
		/// Also set by the wrapping constructor from an existing Group entry; setting it replaces
		/// or nulls the Group entry.
		/// </summary>
		public PdfGroupXObject TransparencyGroup
		{
			get
			{
				return this.pdfGroupXObject;
			}
			set
			{
				this.pdfGroupXObject = value;
				if (this.pdfGroupXObject != null)
				{
					contentStreamContainer[PdfNames.Group] = this.pdfGroupXObject.InternalDictionary;
				}
				else
				{
					contentStreamContainer[PdfNames.Group] = null;
				}
			}
		}

		/// <summary>
		/// The getter returns null when the entry is missing or does not hold exactly six numbers.
		/// </summary>
		public PdfMatrix Matrix
		{
			get
			{
				PdfMatrix result = null;
				PdfCosArray matrix = this.contentStreamContainer[PdfNames.Matrix] as PdfCosArray;
				if (matrix != null)
				{
					if (matrix.Length == 6)
					{
						result = new PdfMatrix(matrix.ToDoubleArray());
					}
				}
				return result;
			}
			set
			{
				if (value != null)
				{
					// Stored in the order M11 M12 M21 M22 TX TY, which is the a b c d e f order of
					// a PDF matrix array.
					contentStreamContainer[PdfNames.Matrix] = new PdfCosArray(new double[] 
									{
										value.M11,
										value.M12,
										value.M21,
										value.M22,
										value.TX,
										value.TY
									});
				}
				else
				{
					contentStreamContainer[PdfNames.Matrix] = null;
				}
			}
		}

		public MivaFen.LogicalStructure.PdfStructureElement StructureElement
		{
			get
			{
				return structureElement;
			}
			set
			{
				structureElement = value;
			}
		}
	}
}
