/*
 * Models a rubber stamp annotation whose appearance is built from its name, color, opacity and
 * rotation. The public constructor writes a Stamp subtype, a default Name, a 1 by 1 Rect and an
 * RGB red C entry. The StampName, Color, Opacity and InsertOptions setters call UpdateAssistant
 * only when the name is a standard stamp name. UpdateAssistant builds a form, sets its BBox and
 * Matrix for the rotation, and stores it as the AP N entry. The XFDF methods write color, name and
 * rotation as attributes, and AddDirectory reads them back and restores a base64 appearance from
 * matching child nodes.
 */
namespace MivaFen.Annotations
{
	using MivaFen.Graphics;
	using MivaFen.Core.Cos;
	using MivaFen.Core;
	using MivaFen;
	using System;
	using System.Xml;
	using MivaFen.Core.Xml;
	using System.Globalization;
	
	public class PdfRubberStampAnnotation : PdfMarkupAnnotation
	{
		public PdfRubberStampAnnotation()
		{
			OrderMenu[PdfNames.Subtype] = PdfNames.Stamp;
			OrderMenu[PdfNames.Name] = PdfNames.Draft;
			OrderMenu[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 });
			OrderMenu[PdfNames.C] = new PdfCosArray(new double[] { 1, 0, 0 });
			annotationType = PdfAnnotationType.RubberStamp;
		}
		
		internal PdfRubberStampAnnotation(PdfCosDictionary dictionary) : base(dictionary)
		{
			annotationType = PdfAnnotationType.RubberStamp;
		}
		
		public string StampName
		{
			get
			{
				// Reads the Name entry, with a fixed default, and drops its first character before
				// passing it to BuildPage.
				return MivaFen.Xamarin.iOS.ImageSettings.BuildPage(OrderMenu.ReplaceContext(MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(24452), MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(131)).Substring(1));
			}
			set
			{
				if(value == null || value == "")
				{
					throw new ArgumentNullException(MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(636215));
				}
				// The value is stored with a fixed prefix, which the getter strips again.
				OrderMenu[PdfNames.Name] = PdfNames.GetMatchingName(MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(131) + value);
				// For a standard name the color is set and the rectangle is resized to the name's
				// display size, keeping Left and Top; other names change only the Name entry.
				if(PdfRubberStampAnnotationName.IsStandardName(value))
				{
					Color = PdfRubberStampAnnotationName.GetDisplayColorForStandardName(value);
					PdfSize size = MivaFen.Xamarin.iOS.ComponentAttribute.EditAspect(PdfRubberStampAnnotationName.GetDisplayNameForStandardName(value));
					if(visualRectangle != null)
					{
						visualRectangle = new PdfVisualRectangle(visualRectangle.Left,visualRectangle.Top, size.Width, size.Height);
						if(page != null)
						{
							base.InsertOptions = MivaFen.Xamarin.iOS.FormProvider.ResolveServer(visualRectangle, page);
						}
					}
					UpdateAssistant(true);
				}
			}
		}
		
		public override double Opacity
		{
			get
			{
				return base.Opacity;
			}
			set
			{
				// Unchanged values do nothing; a change regenerates the appearance only for
				// standard stamp names.
				if(Opacity != value)
				{
					base.Opacity = value;
					if(PdfRubberStampAnnotationName.IsStandardName(StampName))
					{
						UpdateAssistant(true);
					}
				}
			}
		}
		
		public PdfColor Color
		{
			get
			{
				PdfColor color = null;
				PdfCosArray colorArray = OrderMenu[PdfNames.C] as PdfCosArray;
				if(colorArray != null)
				{
					double[] components = colorArray.PublishToolbox();
					// Arrays of 1, 3 or 4 components become gray, RGB or CMYK; any other length
					// yields null. RGB parts are rounded to bytes, e.g. 0.5 gives (byte)(127.5 +
					// 0.5) = 128.
					switch(components.Length)
					{
						case 1:
							color = new PdfGrayColor(components[0]);
							break;
						case 3:
							color = new PdfRgbColor((byte)(255d * components[0] + 0.5), (byte)(255d * components[1] + 0.5), (byte)(255d * components[2] + 0.5));
							break;
						case 4:
							color = new PdfCmykColor(components[0], components[1], components[2], components[3]);
							break;
					}
				}
				return color;
			}
			set
			{
				if(value != null)
				{
					// Only gray, RGB and CMYK colors are accepted; any other color space throws.
					if(value.ColorSpace.Type != PdfColorSpaceType.Gray)
					{
						if(value.ColorSpace.Type != PdfColorSpaceType.Rgb)
						{
							if(value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
							{
								throw new ArgumentOutOfRangeException(MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(76260), MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(636284));
							}
						}
					}
					double[] components = value.ViewTreeNode;
					OrderMenu[PdfNames.C] = new PdfCosArray(components);
				}
				else
				{
					// Null removes the C entry, so UpdateAssistant then builds an empty 10 by 10
					// form.
					OrderMenu[PdfNames.C] = null;
				}
				if(PdfRubberStampAnnotationName.IsStandardName(StampName))
				{
					UpdateAssistant(true);
				}
			}
		}
		
		internal override PdfStandardRectangle InsertOptions
		{
			get
			{
				return base.InsertOptions;
			}
			set
			{
				base.InsertOptions = value;
				if(PdfRubberStampAnnotationName.IsStandardName(StampName))
				{
					UpdateAssistant(true);
				}
			}
		}
		
		internal override void UpdateAssistant(bool force)
		{
			// No appearance is built while the annotation is still initializing.
			if(isInitialization)
			{
				return;
			}
			hasStandardAppearance = true;
			// A null StampName falls back to a fixed name when looking up the display name.
			string displayName = PdfRubberStampAnnotationName.GetDisplayNameForStandardName(StampName ?? MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(18973));
			PdfFormXObject form;
			if(Color != null)
			{
				form = MivaFen.Xamarin.iOS.ComponentAttribute.ResolveServer(displayName, Color.ToRgbColor(), Opacity);
			}
			else
			{
				form = new PdfFormXObject(10 , 10);
			}
			double[] bbox = { 0, 0, form.Width, form.Height };
			// Quarter turns swap width and height, e.g. a 150 by 50 form at 90 degrees gets the
			// bbox 0, 0, 50, 150.
			if(Rotation == 90 || Rotation == -90 || Rotation == 270 || Rotation == -270)
			{
				double swap = bbox[2];
				bbox[2] = bbox[3];
				bbox[3] = swap;
			}
			form.CosDictionary[PdfNames.BBox] = new PdfCosArray(bbox);
			// The form's Matrix is derived from the bbox and the rotation so the drawing lands
			// inside the rotated box.
			double[] matrix = MivaFen.Xamarin.iOS.FileManager.DisconnectForm(bbox, Rotation);
			form.CosDictionary[PdfNames.Matrix] = new PdfCosArray(matrix);
			PdfCosDictionary appearanceDictionary = new PdfCosDictionary();
			appearanceDictionary[PdfNames.N] = form.CosDictionary;
			OrderMenu[PdfNames.AP] = appearanceDictionary;
			// The appearance wraps the same stream now referenced by AP N, so both views stay in
			// step.
			appearance = new PdfAnnotationAppearance(form.ContentStreamContainer as PdfCosStream);
		}
		
		protected override bool WriteXFDFStartElement(XmlWriter xtw)
		{
			xtw.WriteStartElement(MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(626322));
			return true;
		}
		
		protected override void WriteXFDFAttributes(XmlWriter xtw)
		{
			base.WriteXFDFAttributes(xtw);
			if(Color != null)
			{
				// The color is always written as RGB, so gray and CMYK colors are converted first.
				xtw.WriteAttributeString(MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(626663), Color.ToRgbColor().FreeAddin());
			}
			xtw.WriteAttributeString(MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(627073), StampName);
			xtw.WriteAttributeString(MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(634850), Rotation.ToString());
		}
		
		protected override void WriteXFDFChildNodes(XmlWriter xtw, int pageNumber)
		{
			base.WriteXFDFChildNodes(xtw, pageNumber);
		}
		
		internal override void AddDirectory(MivaFen.Core.Xml.XmlNode node, XmlNameCache nameCache)
		{
			base.AddDirectory(node, nameCache);
			string colorValue;
			if(node.Attributes.TryGetValue(nameCache.GetName(MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(626663)), out colorValue))
			{
				Color = PdfRgbColor.InsertWindow(colorValue);
			}
			string nameValue;
			if(node.Attributes.TryGetValue(nameCache.GetName(MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(627073)), out nameValue))
			{
				StampName = nameValue;
			}
			string rotationValue;
			int rotation;
			if(node.Attributes.TryGetValue(nameCache.GetName(MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(634850)), out rotationValue))
			{
				// An unparsable rotation leaves rotation at 0, so Rotation is then set to 0.
				int.TryParse(rotationValue,NumberStyles.Float,CultureInfo.InvariantCulture, out rotation);
				Rotation = rotation;
			}
			// Each matching child holds base64 appearance content; its bytes are written at the
			// start of a new appearance sized from InsertOptions, and the last matching child
			// wins.
			for(int i = 0; i < node.ChildNodes.Count; ++i)
			{
				if(node.ChildNodes[i].Name.Value == MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(636370))
				{
					byte[] data = System.Convert.FromBase64String(node.ChildNodes[i].Content);
					PdfAnnotationAppearance normal = new PdfAnnotationAppearance(InsertOptions.Width,InsertOptions.Height);
					(normal.ContentStreamContainer as PdfCosStream).InternalStream.Position = 0;
					(normal.ContentStreamContainer as PdfCosStream).InternalStream.Write(data, 0, data.Length);
					NormalAppearance = normal;
				}
			}
		}
	}
}
