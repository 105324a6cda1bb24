/*
 * Builds or wraps a PDF form XObject, a content stream whose dictionary holds the form's BBox,
 * resources and optional Matrix, Measure, PtData and Group entries. The public size constructor
 * and the internal image constructor create a fresh stream with an empty body. The second public
 * constructor wraps an existing stream and reads back its transparency group. The image
 * constructor also draws the image so that its stored orientation is undone. Width and Height are
 * recomputed from the BBox on every read, and the property setters write their value straight into
 * the stream dictionary, writing null when cleared.
 */
using System;
using System.ComponentModel;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics.OptionalContent;
using MivaFen.LogicalStructure;
using MivaFen.Spatial;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Graphics
{
	public class PdfFormXObject : PdfContentStreamContainer
	{

        /// <summary>
        /// Bound to this form's own stream through ProcessLine, so anything drawn with it becomes
        /// the form's content.
        /// </summary>
        private PdfGraphics graphics;
		private PdfMeasure measure;
		private PdfPointData pointData;
		private PdfGroupXObject transparencyGroup;
		private PdfStructureElement structureElement;

		/// <summary>
		/// Initializes a new instance of the <see cref="MivaFen.Graphics.PdfFormXObject"/> class. 
		/// </summary>
		/// <param name="width">Width of the form.</param>
		/// <param name="height">Height of the form.</param>
		public PdfFormXObject(Double width, Double height) : base(new PdfCosStream())
		{
			contentStreamContainer[PdfNames.Type] = PdfNames.XObject;
			contentStreamContainer[PdfNames.Subtype] = PdfNames.Form;

			// The origin is fixed at 0,0, so Width and Height later return exactly the numbers
			// passed in; width 200 and height 100 give [0 0 200 100].
			PdfCosArray boundingBox = new PdfCosArray(new Double[] { 0, 0, width, height });
			contentStreamContainer[PdfNames.BBox] = boundingBox;

			// Four procedure set names, read from FileCollection, are stored under the ProcSet
			// resource.
			PdfCosArray procedures = new PdfCosArray();
			procedures.Add(new PdfCosName(FileCollection.DetachQueue(71934)));
			procedures.Add(new PdfCosName(FileCollection.DetachQueue(16870)));
			procedures.Add(new PdfCosName(FileCollection.DetachQueue(25629)));
			procedures.Add(new PdfCosName(FileCollection.DetachQueue(25644)));

			PdfCosDictionary resources = new PdfCosDictionary();
			resources[PdfNames.ProcSet] = procedures;
			contentStreamContainer[PdfNames.Resources] = resources;
		    
			// The graphics object is created only after the dictionary is filled, then pointed at
			// the same stream and given an empty body.
			graphics = new PdfGraphics(this);
		    graphics.ProcessLine = contentStreamContainer as PdfCosStream;
		    
			graphics.ProcessLine.InternalStream = new PdfBlockStream();
			// ViewMemory repeats this call, reading its four numbers from the stored BBox.
			DirectoryDictionary.TestStub(graphics.ProcessLine.InternalStream, 0, 0, width, height, 0);
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="MivaFen.Graphics.PdfFormXObject"/> class. 
		/// </summary>
		/// <param name="cosFormXObject">PdfCosStream that represents the form XObject.</param>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public PdfFormXObject(PdfCosStream cosFormXObject) : base(cosFormXObject)
		{
			// Only Subtype is forced here; any Type entry already in the stream is kept as it is.
			contentStreamContainer[PdfNames.Subtype] = PdfNames.Form;
			contentStreamContainer.ShowAspect = false;
		    
			graphics = new PdfGraphics(this);
		    graphics.ProcessLine = contentStreamContainer as PdfCosStream;
			
		    // A Group entry that is not a dictionary is ignored, leaving transparencyGroup null.
		    var group = contentStreamContainer[PdfNames.Group] as PdfCosDictionary;
		    if (group != null)
		    {
		        transparencyGroup = PdfGroupXObject.ExtractWindow(group);
		    }
		}

		internal PdfFormXObject(PdfImage image) : base(new PdfCosStream())
		{
			contentStreamContainer[PdfNames.Type] = PdfNames.XObject;
			contentStreamContainer[PdfNames.Subtype] = PdfNames.Form;

			// The form is sized from the image's logical size, so the BBox becomes [0 0
			// LogicalWidth LogicalHeight].
			double width = image.LogicalWidth;
			double height = image.LogicalHeight;

			PdfCosArray boundingBox = new PdfCosArray(new Double[] { 0, 0, width, height });
			contentStreamContainer[PdfNames.BBox] = boundingBox;

			PdfCosArray procedures = new PdfCosArray();
			procedures.Add(new PdfCosName(FileCollection.DetachQueue(71934)));
			procedures.Add(new PdfCosName(FileCollection.DetachQueue(16870)));
			procedures.Add(new PdfCosName(FileCollection.DetachQueue(25629)));
			procedures.Add(new PdfCosName(FileCollection.DetachQueue(25644)));

			PdfCosDictionary resources = new PdfCosDictionary();
			resources[PdfNames.ProcSet] = procedures;
			contentStreamContainer[PdfNames.Resources] = resources;
		    
			graphics = new PdfGraphics(this);
		    graphics.ProcessLine = contentStreamContainer as PdfCosStream;
		    
			graphics.ProcessLine.InternalStream = new PdfBlockStream();
			DirectoryDictionary.TestStub(graphics.ProcessLine.InternalStream, 0, 0, width, height, 0);

			// The orientation is saved and set to TopLeft while drawing, because the switch below
			// applies the correction itself; the saved value is put back at the end.
			PdfImageOrientation orientation = image.Orientation;

			image.Orientation = PdfImageOrientation.TopLeft;

			// Each case picks a drawing origin, a rotation and a flip. With width 300 and height
			// 200, BottomRight draws from (300, 200) turned 180 degrees, while RightTop draws from
			// (300, 0) turned -90 degrees with the two size arguments swapped to 200 by 300.
			// TopLeft and unknown values both draw plainly.
			switch (orientation)
			{
				case PdfImageOrientation.TopLeft:
					{
						PdfSize imageSize = graphics.DrawImage(image, 0, 0, width, height);

					}
					break;
				case PdfImageOrientation.TopRight:
					{
						PdfSize imageSize = graphics.DrawImage(image, 0, 0, width, height, 0, PdfFlipDirection.HorizontalFlip);

					}
					break;
				case PdfImageOrientation.BottomRight:
					{
						PdfSize imageSize = graphics.DrawImage(image, width, height, width, height, 180);

					}
					break;
				case PdfImageOrientation.BottomLeft:
					{
                        graphics.DrawImage(image, 0, 0, width, height, 0, PdfFlipDirection.VerticalFlip);

					}
					break;
				case PdfImageOrientation.LeftTop:
					{
                        graphics.DrawImage(image, width, 0, width, height, -90, PdfFlipDirection.HorizontalFlip);

					}
					break;
				case PdfImageOrientation.RightTop:
					{
					    PdfSize imageSize = graphics.DrawImage(image, width, 0, height, width, -90);
					}
					break;
				case PdfImageOrientation.RightBottom:
					{
                        PdfSize imageSize = graphics.DrawImage(image, 0, height, width, height, 90, PdfFlipDirection.HorizontalFlip);
					}
					break;
				case PdfImageOrientation.LeftBottom:
					{
                        PdfSize imageSize = graphics.DrawImage(image, 0, height, height, width, 90);
					}
					break;
				default:
					{
                        PdfSize imageSize = graphics.DrawImage(image, 0, 0, width, height);
					}
					break;
			}

			image.Orientation = orientation;
		}

		internal override void QuoteNode()
		{
			// The translation by Height and then the y flip combine so that a point (x, y) ends at
			// (x, Height - y); with Height 100, y 30 lands at 70.
			DirectoryDictionary.NavigateConnection(graphics.ProcessLine.InternalStream, 1, 0, 0, 1, 0, Height);
			DirectoryDictionary.NavigateConnection(graphics.ProcessLine.InternalStream, 1, 0, 0, -1, 0, 0);
		}

		internal override void ViewMemory()
		{
            // Unlike the constructors, this reads all four BBox numbers, so a nonzero origin is
            // kept.
            var boundingBox = contentStreamContainer[PdfNames.BBox] as PdfCosArray;
            double x = (boundingBox.GetElementAsNumber(0));
            double y = (boundingBox.GetElementAsNumber(1));
            double width = (boundingBox.GetElementAsNumber(2));
            double height = (boundingBox.GetElementAsNumber(3));
			DirectoryDictionary.TestStub(graphics.ProcessLine.InternalStream, x, y, width, height, 0);
		}

		/// <summary>
		/// Looks up propertyName in Resources then Properties, and returns a group only when that
		/// entry is a dictionary whose Type matches the expected name. The returned group has its
		/// default state set to On. In every other case it returns null.
		/// </summary>
		internal override PdfOptionalContentBase DisposeXmlFile(String propertyName)
		{
			PdfOptionalContentGroup group = null;
		    var resources = ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
		    if (resources != null)
		    {
		        var properties = resources[PdfNames.Properties] as PdfCosDictionary;
		        if (properties != null)
		        {
		            foreach (string key in properties.Keys)
		            {
		                if (key == propertyName)
		                {
		                    var container = properties[key] as PdfCosDictionaryContainer;
		                    if (container != null)
		                    {
		                        if (container.GetKeyValueAsString(PdfNames.Type, "") == FileCollection.DetachQueue(12739))
		                        {
		                            group = new PdfOptionalContentGroup((PdfCosDictionary)container);
		                            group.DefaultState = PdfOptionalContentGroupDefaultState.On;
		                        }
		                    }
		                }
		            }
		        }
		    }
		    return group;
		}
		

		/// <summary>
		/// This is the stream's own dictionary, so editing it changes the form directly.
		/// </summary>
		public PdfCosDictionary CosDictionary
		{
			get
			{
				return contentStreamContainer;
			}
		}
		
		/// <summary>
		/// The width is BBox[2] minus BBox[0]; for [10 20 110 70] this gives 100.
		/// </summary>
		public virtual Double Width
		{
			get
			{
                var boundingBox = contentStreamContainer[PdfNames.BBox] as PdfCosArray;
				double x = (boundingBox.GetElementAsNumber(0));
				return (boundingBox.GetElementAsNumber(2)) - x;
			}
		}
		
		/// <summary>
		/// The height is BBox[3] minus BBox[1]; for [10 20 110 70] this gives 50.
		/// </summary>
		public virtual Double Height
		{
			get
			{
                var boundingBox = contentStreamContainer[PdfNames.BBox] as PdfCosArray;
				double y = (boundingBox.GetElementAsNumber(1));
				return (boundingBox.GetElementAsNumber(3)) - y;
			}
		}
		
		public PdfGraphics Graphics
		{
			get
			{
				return graphics;
			}
		}
		
		/// <summary>
		/// The setter keeps the field and the Measure entry in step, and assigning null writes null
		/// to the entry.
		/// </summary>
		public PdfMeasure Measure
		{
			get
			{
				return measure;
			}
			set
			{
				measure = value;

				if (measure != null)
				{
					contentStreamContainer[PdfNames.Measure] = measure.ProcessLine;
				}
				else
				{
					contentStreamContainer[PdfNames.Measure] = null;
				}
			}
		}

		public PdfPointData PointData
		{
			get
			{
				return pointData;
			}
			set
			{
				pointData = value;

				if (pointData != null)
				{
					contentStreamContainer[PdfNames.PtData] = pointData.DetachQueue;
				}
				else
				{
					contentStreamContainer[PdfNames.PtData] = null;
				}
			}
		}

		/// <summary>
		/// Filled by the wrapping constructor when the stream already has a Group dictionary.
		/// Setting it rewrites the Group entry, or writes null to it.
		/// </summary>
		public PdfGroupXObject TransparencyGroup
		{
			get
			{
				return transparencyGroup;
			}
			set
			{
				transparencyGroup = value;

				if (transparencyGroup != null)
				{
					contentStreamContainer[PdfNames.Group] = transparencyGroup.DetachQueue;
				}
				else
				{
					contentStreamContainer[PdfNames.Group] = null;
				}
			}
		}

		/// <summary>
		/// The getter returns null unless Matrix is an array of exactly six entries. The setter
		/// writes M11, M12, M21, M22, TX and TY in the same order.
		/// </summary>
		public PdfMatrix Matrix
		{
			get
			{
				PdfMatrix matrix = null;

                var matrixArray = contentStreamContainer[PdfNames.Matrix] as PdfCosArray;
				if (matrixArray != null)
				{
					if (matrixArray.Length == 6)
					{
						matrix = new PdfMatrix(matrixArray.SelectDialog());
					}
				}

				return matrix;
			}
			set
			{
				if (value != null)
				{
					contentStreamContainer[PdfNames.Matrix] = new PdfCosArray(new Double[] { value.M11, value.M12, value.M21, value.M22, value.TX, value.TY });

				}
				else
				{
					contentStreamContainer[PdfNames.Matrix] = null;
				}
			}
		}		

		/// <summary>
		/// This value is kept only in the field; nothing is written to the stream dictionary.
		/// </summary>
		public PdfStructureElement StructureElement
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
