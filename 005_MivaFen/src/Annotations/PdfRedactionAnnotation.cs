/*
 * Builds and maintains a PDF redaction annotation by writing its entries into the annotation
 * dictionary and regenerating appearance streams from them. The public constructor seeds default
 * entries, while the internal one wraps a loaded dictionary and only picks up its RO overlay
 * stream. The color, width and rectangle setters write to the dictionary and then call
 * UpdateAssistant. UpdateAssistant rebuilds the normal appearance as a compressed form XObject,
 * and FindMenuItem builds one more form that serves as both the rollover and down appearances. The
 * XFDF writers export colors, width, the DA string and the overlay bytes, and AddDirectory reads
 * them back through the same setters, so imported values can trigger rebuilds.
 */
using System;
using System.Xml;
using MivaFen.Core;
using System.Globalization;
using MivaFen.GlobalSettings;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Core.Xml;
using MivaFen.Graphics;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Annotations
{
	/// <summary>
	/// Represents a redaction annotation.
	/// </summary>	
	public class PdfRedactionAnnotation : PdfMarkupAnnotation
	{
		/// <summary>
		/// Form XObject behind the RO entry; the OverlayAppearance setter keeps this field and the
		/// dictionary entry in step, and FindMenuItem draws it when it is set.
		/// </summary>
		private PdfFormXObject rootWrapper;

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfRedactionAnnotation"/> class.
		/// </summary>
		public PdfRedactionAnnotation()
		{
			this.OrderMenu[PdfNames.Subtype] = PdfNames.Redact;
			// The defaults are a 1 by 1 rectangle at the origin and three zero components for C
			// and IC, so both color getters report black through their three-component branch.
			this.OrderMenu[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 });
			this.OrderMenu[PdfNames.C] = new PdfCosArray(new double[3]);
			this.OrderMenu[PdfNames.IC] = new PdfCosArray(new double[3]);
			this.annotationType = PdfAnnotationType.Redaction;
			// The appearance is built straight away, unless isInitialization makes UpdateAssistant
			// return early.
			this.UpdateAssistant(true);
		}

		/// <summary>
		/// Wraps a dictionary that already exists, and no appearance is regenerated here, so any AP
		/// entry it holds stays as it was.
		/// </summary>
		internal PdfRedactionAnnotation(PdfCosDictionary nodeInitialized) : base(nodeInitialized)
		{
			this.annotationType = PdfAnnotationType.Redaction;
			// The overlay is wrapped only when RO is a stream; any other object type leaves
			// rootWrapper null.
			PdfCosStream stream = nodeInitialized[PdfNames.RO] as PdfCosStream;
			if (stream != null)
			{
				this.rootWrapper = new PdfFormXObject(stream);
				stream.SplitCommand = false;
			}
		}

		/// <summary>
		/// Gets or sets the color to use when overlay is drawn.
		/// </summary>
		/// <value>The overlay color.</value>		
		public PdfRgbColor OverlayInteriorColor
		{
            // Each component in the 0 to 1 range becomes a byte through 255 * v + 0.5, so 0.5
            // gives 128. A single gray component is copied to all three channels, four components
            // use only the first three, and any other length returns null.
            get
			{
				PdfRgbColor result = null;
				PdfCosArray array = this.OrderMenu[PdfNames.IC] as PdfCosArray;
				if (array != null)
				{
					double[] values = array.PublishToolbox();					
					switch (values.Length)
					{
					case 1:
						result = new PdfRgbColor((byte)(255.0 * values[0] + 0.5), (byte)(255.0 * values[0] + 0.5), (byte)(255.0 * values[0] + 0.5));
						break;
					case 3:
					case 4:
						result = new PdfRgbColor((byte)(255.0 * values[0] + 0.5), (byte)(255.0 * values[1] + 0.5), (byte)(255.0 * values[2] + 0.5));
						break;
					}
				}
				return result;
			}
            set
			{
				// The dictionary is changed and the appearance rebuilt only when the new value
				// compares unequal to a freshly read color.
				if (this.OverlayInteriorColor != value)
				{
					if (value != null)
					{
						double[] valuesNodes = value.ViewTreeNode;
						this.OrderMenu[PdfNames.IC] = new PdfCosArray(valuesNodes);
					}
					else
					{
						// After null is stored, the getter returns null and FindMenuItem writes no
						// fill color.
						this.OrderMenu[PdfNames.IC] = null;
					}
					this.UpdateAssistant(true);
				}
			}
		}

		/// <summary>
		/// Gets or sets border color.
		/// </summary>
		/// <value>The border color.</value>		
		public PdfColor BorderColor
		{
            // Unlike OverlayInteriorColor, this getter keeps the array's color space: one
            // component gives gray, three give RGB rounded to bytes, four give CMYK.
            get
			{
				PdfColor result = null;
				PdfCosArray array = this.OrderMenu[PdfNames.C] as PdfCosArray;
				if (array != null)
				{
					double[] values = array.PublishToolbox();
					switch (values.Length)
					{
					case 1:
						result = new PdfGrayColor(values[0]);
						break;
					case 3:
						result = new PdfRgbColor((byte)(255.0 * values[0] + 0.5), (byte)(255.0 * values[1] + 0.5), (byte)(255.0 * values[2] + 0.5));
						break;
					case 4:
						result = new PdfCmykColor(values[0], values[1], values[2], values[3]);
						break;
					}					
				}
				return result;
			}
            set
			{
				if (value != null)
				{
					// Only gray, RGB and CMYK colors are accepted; any other color space throws
					// before the dictionary is touched.
					if (value.ColorSpace.Type != PdfColorSpaceType.Gray)
					{
						if (value.ColorSpace.Type != PdfColorSpaceType.Rgb)
						{
							if (value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
							{
								throw new ArgumentOutOfRangeException(SelectionResolver.NavigateProcess(135149), SelectionResolver.NavigateProcess(135172));
							}
						}
					}
					double[] valuesNodes = value.ViewTreeNode;
					this.OrderMenu[PdfNames.C] = new PdfCosArray(valuesNodes);
				}
				else
				{
					this.OrderMenu[PdfNames.C] = null;
				}				
				// This setter rebuilds on every assignment, even when the value does not change.
				this.UpdateAssistant(true);
			}
		}

		/// <summary>
		/// Gets or sets border width.
		/// </summary>
		public double BorderWidth
		{
            get
			{
				// With no BS dictionary the width is 1, and the lookup on BS falls back to 1 as
				// well.
				double result = 1;
				PdfCosDictionary bs = this.OrderMenu[PdfNames.BS] as PdfCosDictionary;
				if (bs != null)
				{
					result = bs.UpdateAssistant(SelectionResolver.NavigateProcess(13143), 1);
				}
				return result;
			}
            set
			{
				// Negative widths throw. Zero is allowed and leaves the border unstroked in
				// UpdateAssistant.
				if (value < 0.0)
				{
					throw new ArgumentOutOfRangeException(SelectionResolver.NavigateProcess(135249));
				}
				if (value != this.BorderWidth)
				{
					PdfCosDictionary bs = this.OrderMenu[PdfNames.BS] as PdfCosDictionary;
					// BS is created only when missing, and its S entry is set only then; an
					// existing BS keeps its style and gets only a new W.
					if (bs == null)
					{
						bs = new PdfCosDictionary();
						this.OrderMenu[PdfNames.BS] = bs;						
						bs[PdfNames.S] = PdfNames.S;
					}
					bs[PdfNames.W] = new PdfCosNumber(value);
					this.UpdateAssistant(true);
				}
			}
		}
		
		/// <summary>
		/// Gets or sets overlay appearance.
		/// </summary>
		/// <value>The overlay appearance.</value>
		/// <remarks>Size of form XObject <see cref="PdfFormXObject"/> should match <see cref="PdfAnnotation.InsertOptions"/></remarks>		
		public PdfFormXObject OverlayAppearance
		{
            get
			{
				return this.rootWrapper;
			}
            // Only RO changes here; the R and D appearances show the new form the next time
            // UpdateAssistant runs.
            set
			{
				this.rootWrapper = value;
				if (this.rootWrapper != null)
				{
					this.OrderMenu[PdfNames.RO] = this.rootWrapper.ContentStreamContainer;					
				}				
				else
				{
					this.OrderMenu[PdfNames.RO] = null;
				}
			}
		}


		/// <summary>
		/// Overridden so that moving or resizing the annotation rebuilds its appearance.
		/// </summary>
		internal override PdfStandardRectangle InsertOptions
		{
            get
			{
				return base.InsertOptions;
			}
            set
			{
				base.InsertOptions = value;
				this.UpdateAssistant(true);
			}
		}

        /// <summary>
        /// Returns without change while isInitialization is set. Otherwise it writes a new form
        /// stream, places it under N in a new AP dictionary, and also rebuilds R and D through
        /// FindMenuItem.
        /// </summary>
        internal override void UpdateAssistant(bool nodeInitialized)
		{
			if (this.isInitialization)
			{
				return;
			}
			PdfCosStream pdfCosStream = new PdfCosStream();
			pdfCosStream[PdfNames.Type] = PdfNames.XObject;
			pdfCosStream[PdfNames.Subtype] = PdfNames.Form;
			pdfCosStream[PdfNames.FormType] = new PdfCosNumber(1);
			PdfCosArray cosArray = new PdfCosArray();
			cosArray.Add(PdfNames.PDF);
			PdfCosDictionary pdfCosDictionary = new PdfCosDictionary();
			pdfCosDictionary[PdfNames.ProcSet] = cosArray;
			string text = "";
			// Opacity in the range 0 to just below 1 adds an ExtGState resource whose CA and ca
			// equal the opacity, and sets a prefix that is written first; an opacity of 1 or
			// outside that range leaves the prefix empty.
			if (this.Opacity < 1.0 && this.Opacity >= 0.0)
			{
				PdfCosDictionaryContainer pdfCosDictionaryContainer = new PdfCosDictionaryContainer();
				pdfCosDictionaryContainer[PdfNames.Type] = PdfNames.ExtGState;
				pdfCosDictionaryContainer[PdfNames.CA] = new PdfCosNumber(this.Opacity);
				pdfCosDictionaryContainer[PdfNames.ca] = new PdfCosNumber(this.Opacity);
				PdfCosDictionary pdfCosDictionary2 = new PdfCosDictionary();
				pdfCosDictionary2[SelectionResolver.NavigateProcess(626590)] = pdfCosDictionaryContainer;
				pdfCosDictionary[PdfNames.ExtGState] = pdfCosDictionary2;				
				text = SelectionResolver.NavigateProcess(626607);
			}
			pdfCosStream[PdfNames.Resources] = pdfCosDictionary;
			PdfStandardRectangle insertOptions = this.InsertOptions;
			double num = insertOptions.Width;
			double num2 = insertOptions.Height;
			// For a quarter-turn rotation the box sides swap: a 100 by 50 rectangle with Rotation
			// 90 gives BBox 0 0 50 100, and the Matrix is derived from that box and the rotation.
			switch (this.Rotation)
			{
			case 90:
			case -90:
			case 270:
			case -270:
				num = insertOptions.Height;
				num2 = insertOptions.Width;
				break;
			}
			double[] values = new double[]
			{
				0.0, 
				0.0, 
				num, 
				num2
			};
			pdfCosStream[PdfNames.BBox] = new PdfCosArray(values);
			double[] values2 = FileManager.DisconnectForm(values, this.Rotation);
			pdfCosStream[PdfNames.Matrix] = new PdfCosArray(values2);
			pdfCosStream.InternalStream = new PdfBlockStream();			
			NodeEditor.NavigateProcess(pdfCosStream.InternalStream, text);
			double borderWidth = this.BorderWidth;
			string[] array = new string[]
			{
				"",
				SelectionResolver.NavigateProcess(14903),
				SelectionResolver.NavigateProcess(81899),
				SelectionResolver.NavigateProcess(12252)
			};
			// num3 picks the suffix written after the rectangle. It stays 0, the empty entry,
			// unless a border color is present and the width is positive, in which case it is 2.
			int num3 = 0;
			if (this.BorderColor != null && borderWidth > 0.0)
			{
				int num4 = this.BorderColor.ChangeResource(doubleBuffer, 0);				
				NodeEditor.BatchBuildLine(pdfCosStream.InternalStream, doubleBuffer, 0, num4, true);
				num3 = 2;
			}
			// The line width and its operator are written only for a positive width.
			if (borderWidth > 0.0)
			{
				NodeEditor.DisconnectForm(pdfCosStream.InternalStream, new double[]
				{
					borderWidth
				});				
				NodeEditor.NavigateProcess(pdfCosStream.InternalStream, SelectionResolver.NavigateProcess(25135));
			}
			// The rectangle is inset by half the border width, so a stroke centered on it stays
			// inside the BBox. Width 4 on a 100 by 50 box gives 2, 2, 96, 46.
			NodeEditor.DisconnectForm(pdfCosStream.InternalStream, new double[]
			{
				borderWidth / 2.0,
				borderWidth / 2.0,
				num - borderWidth,
				num2 - borderWidth
			});			
			NodeEditor.NavigateProcess(pdfCosStream.InternalStream, SelectionResolver.NavigateProcess(635886));			
			NodeEditor.NavigateProcess(pdfCosStream.InternalStream, array[num3] + SelectionResolver.NavigateProcess(25235));
			// The content is compressed and Filter is set to FlateDecode so that readers can
			// decode the stream.
			pdfCosStream.InternalStream = Filter.BatchBuildTreeNode(pdfCosStream.InternalStream);
			pdfCosStream[PdfNames.Filter] = PdfNames.FlateDecode;
			PdfCosDictionary pdfCosDictionary3 = new PdfCosDictionary();
			pdfCosDictionary3[PdfNames.N] = pdfCosStream;
			// R and D point to the same stream object from FindMenuItem.
			PdfCosStream value = this.FindMenuItem();
			pdfCosDictionary3[PdfNames.R] = value;
			pdfCosDictionary3[PdfNames.D] = value;			
			this.OrderMenu[PdfNames.AP] = pdfCosDictionary3;
			// The cached appearance wraps the N stream, not the overlay form.
			this.appearance = new PdfAnnotationAppearance(pdfCosStream);
		}

		/// <summary>
		/// Builds the same BBox and Matrix as UpdateAssistant, but without any ExtGState resource,
		/// and compresses the result the same way.
		/// </summary>
		internal PdfCosStream FindMenuItem()
		{
			PdfCosStream pdfCosStream = new PdfCosStream();
			pdfCosStream[PdfNames.Type] = PdfNames.XObject;
			pdfCosStream[PdfNames.Subtype] = PdfNames.Form;
			pdfCosStream[PdfNames.FormType] = new PdfCosNumber(1);
			PdfCosArray cosArray = new PdfCosArray();
			cosArray.Add(PdfNames.PDF);
			PdfCosDictionary cosDictionary = new PdfCosDictionary();
			cosDictionary[PdfNames.ProcSet] = cosArray;
			pdfCosStream[PdfNames.Resources] = cosDictionary;
			PdfStandardRectangle insertOptions = this.InsertOptions;
			double num = insertOptions.Width;
			double num2 = insertOptions.Height;
			switch (this.Rotation)
			{
			case 90:
			case -90:
			case 270:
			case -270:
				num = insertOptions.Height;
				num2 = insertOptions.Width;
				break;
			}
			double[] values = new double[]
			{
				0.0, 
				0.0, 
				num, 
				num2
			};
			pdfCosStream[PdfNames.BBox] = new PdfCosArray(values);
			double[] values2 = FileManager.DisconnectForm(values, this.Rotation);
			pdfCosStream[PdfNames.Matrix] = new PdfCosArray(values2);
			pdfCosStream.InternalStream = new PdfBlockStream();
			// When an overlay form is set, it is registered in a new XObject resource and drawn
			// under a scale that stretches it to the box. A 200 by 100 overlay in a 100 by 50 box
			// gives 0.5 and 0.5.
			if (this.rootWrapper != null)
			{
				PdfCosDictionary pdfCosDictionary = new PdfCosDictionary();
				cosDictionary[PdfNames.XObject] = pdfCosDictionary;
				pdfCosDictionary[SelectionResolver.NavigateProcess(635893)] = this.rootWrapper.ContentStreamContainer;				
				NodeEditor.DisconnectForm(pdfCosStream.InternalStream, new double[]
				{
					num / this.rootWrapper.Width,
					0,
					0,
					num2 / this.rootWrapper.Height,
					0,
					0
				});				
				NodeEditor.NavigateProcess(pdfCosStream.InternalStream, SelectionResolver.NavigateProcess(635930));
			}
			else
			{
				// num3 is zero, so the rectangle covers the whole box. num5 moves to suffix 1 only
				// when an interior color was written.
				double num3 = 0;
				string[] array = new string[]
				{
					"",
					SelectionResolver.NavigateProcess(14903),
					SelectionResolver.NavigateProcess(81899),
					SelectionResolver.NavigateProcess(12252)
				};
				int num5 = 0;
				if (this.OverlayInteriorColor != null)
				{
					int num6 = this.OverlayInteriorColor.ChangeResource(doubleBuffer, 0);					
					NodeEditor.BatchBuildLine(pdfCosStream.InternalStream, doubleBuffer, 0, num6, false);
					num5++;
				}
				NodeEditor.DisconnectForm(pdfCosStream.InternalStream, new double[]
				{
					num3 / 2.0,
					num3 / 2.0,
					num - num3,
					num2 - num3
				});
				NodeEditor.NavigateProcess(pdfCosStream.InternalStream, SelectionResolver.NavigateProcess(635886));				
				NodeEditor.NavigateProcess(pdfCosStream.InternalStream, array[num5] + SelectionResolver.NavigateProcess(25235));
			}
			pdfCosStream.InternalStream = Filter.BatchBuildTreeNode(pdfCosStream.InternalStream);
			pdfCosStream[PdfNames.Filter] = PdfNames.FlateDecode;
			return pdfCosStream;
		}
		
        /// <summary>
        /// Returning true tells the base writer that this override has opened the element.
        /// </summary>
        protected override bool WriteXFDFStartElement(XmlWriter xtw)
		{
			xtw.WriteStartElement(SelectionResolver.NavigateProcess(626389));
			return true;
		}
		
        protected override void WriteXFDFAttributes(XmlWriter xtw) 
		{
			base.WriteXFDFAttributes(xtw);
			// Colors are always exported as RGB through ToRgbColor, so a gray or CMYK border color
			// is converted on output.
			var color = this.BorderColor;
			if (color != null)
			{				
				xtw.WriteAttributeString(SelectionResolver.NavigateProcess(626663), color.ToRgbColor().FreeAddin());
			}			
			PdfColor interiorColor = this.OverlayInteriorColor;
			if (interiorColor != null)
			{				
				xtw.WriteAttributeString(SelectionResolver.NavigateProcess(626634), interiorColor.ToRgbColor().FreeAddin());
			}			
			// The width is always written, formatted with the invariant culture so the decimal
			// separator does not depend on locale.
			xtw.WriteAttributeString(SelectionResolver.NavigateProcess(75042), String.Format(CultureInfo.InvariantCulture, SelectionResolver.NavigateProcess(626674), BorderWidth));
		}
		
        protected override void WriteXFDFChildNodes(XmlWriter xtw, int pageNumber)
		{
			base.WriteXFDFChildNodes(xtw, pageNumber);
			xtw.WriteStartElement(SelectionResolver.NavigateProcess(634867));
			// The DA child is always written and holds an empty string when the dictionary has no
			// DA.
			string stringValue = this.OrderMenu.GetKeyValueAsString(PdfNames.DA, "");
			xtw.WriteString(stringValue);			
			xtw.WriteEndElement();			
			if (this.OverlayAppearance != null)
			{
				// The stream bytes are taken as stored, so they may still be compressed; the
				// filter attribute written below tells a reader how to decode them.
				byte[] array = (this.OverlayAppearance.ContentStreamContainer as PdfCosStream).InternalStream.ToArray();
				xtw.WriteStartElement(SelectionResolver.NavigateProcess(85345));
				xtw.WriteAttributeString(SelectionResolver.NavigateProcess(627150), SelectionResolver.NavigateProcess(487131));				
				xtw.WriteAttributeString(SelectionResolver.NavigateProcess(627159), SelectionResolver.NavigateProcess(627176));
				// The length attribute is the byte count before any text encoding.
				xtw.WriteAttributeString(SelectionResolver.NavigateProcess(627183), array.Length.ToString());
				string text = "";
				PdfCosName pdfCosName = this.OverlayAppearance.ContentStreamContainer[PdfNames.Filter] as PdfCosName;
				if (pdfCosName != null)
				{
					// The first character of each filter name is dropped, and names from an array
					// are joined, each followed by a separator.
					text = pdfCosName.Value.Substring(1);
				}
				else
				{
					PdfCosArray pdfCosArray = this.OverlayAppearance.ContentStreamContainer[PdfNames.Filter] as PdfCosArray;
					if (pdfCosArray != null)
					{
						for (int i = 0; i < pdfCosArray.Length; i++)
						{
							pdfCosName = (pdfCosArray[i] as PdfCosName);
							if (pdfCosName != null)
							{
								text = text + pdfCosName.Value.Substring(1) + SelectionResolver.NavigateProcess(68811);
							}
						}
					}
				}
				xtw.WriteAttributeString(SelectionResolver.NavigateProcess(627196), text);
				var builder = new System.Text.StringBuilder();
				ConditionTable.BuildPage(array, 0, array.Length, builder);
				xtw.WriteString(builder.ToString());				
				xtw.WriteEndElement();
			}
		}
		
        internal override void AddDirectory(XmlNode nodeInitialized, XmlNameCache nextData)
		{
			// The base attributes are read first, and each value found is then applied through its
			// property setter, so the checks and rebuilds in those setters apply.
			base.AddDirectory(nodeInitialized, nextData);
			string text;
			if (nodeInitialized.Attributes.TryGetValue(nextData.GetName(SelectionResolver.NavigateProcess(626663)), out text))
			{
				this.BorderColor = PdfRgbColor.InsertWindow(text);
			}
			string fromName;
			if (nodeInitialized.Attributes.TryGetValue(nextData.GetName(SelectionResolver.NavigateProcess(626634)), out fromName))
			{
				this.OverlayInteriorColor = PdfRgbColor.InsertWindow(fromName);
			}
			string s;
			if (nodeInitialized.Attributes.TryGetValue(nextData.GetName(SelectionResolver.NavigateProcess(75042)), out s))
			{
				double widthAndHeight;
				// If parsing fails, the width is 0, which the setter accepts; a negative value
				// throws.
				double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out widthAndHeight);
				this.BorderWidth = widthAndHeight;
			}
			for (int i = 0; i < nodeInitialized.ChildNodes.Count; i++)
			{
				if (nodeInitialized.ChildNodes[i].Name.Value == SelectionResolver.NavigateProcess(634867))
				{
					this.OrderMenu[PdfNames.DA] = new PdfCosString(nodeInitialized.ChildNodes[i].Content);
				}
				// Two element names are accepted for the overlay appearance.
				if (nodeInitialized.ChildNodes[i].Name.Value == SelectionResolver.NavigateProcess(85345) || nodeInitialized.ChildNodes[i].Name.Value == SelectionResolver.NavigateProcess(635981))
				{
					XmlNode xmlNode = nodeInitialized.ChildNodes[i];
					string text2;
					bool flag = xmlNode.Attributes.TryGetValue(nextData.GetName(SelectionResolver.NavigateProcess(627150)), out text2);
					string text3;
					bool flag2 = xmlNode.Attributes.TryGetValue(nextData.GetName(SelectionResolver.NavigateProcess(627159)), out text3);
					string content = xmlNode.Content;
					byte[] array = null;
					// In the first encoding, three strings are removed and the rest is read as hex
					// pairs. With an odd length the last character is ignored, and a pair that
					// fails to parse leaves its byte as 0.
					if (text3 == SelectionResolver.NavigateProcess(627176))
					{
						content = content.Replace(SelectionResolver.NavigateProcess(25235), "");
						content = content.Replace(SelectionResolver.NavigateProcess(75000), "");
						content = content.Replace(SelectionResolver.NavigateProcess(18973), "");
						array = new byte[content.Length / 2];
						for (int j = 0; j < array.Length; j++)
						{
							bool flag3 = byte.TryParse(content.Substring(2 * j, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out array[j]);
						}
					}
					else if (text3 == SelectionResolver.NavigateProcess(627218))
					{
						// Any encoding other than the two handled values leaves array null, and
						// the element is then ignored.
						array = ConditionTable.ResolveServer(content);
					}
					if (array != null)
					{
						// The new form is sized to the current rectangle, so the rectangle has to
						// be read before this element for the sizes to match.
						PdfAnnotationAppearance pdfAnnotationAppearance = new PdfAnnotationAppearance(this.InsertOptions.Width, this.InsertOptions.Height);
						(pdfAnnotationAppearance.ContentStreamContainer as PdfCosStream).InternalStream.Position = 0L;
						(pdfAnnotationAppearance.ContentStreamContainer as PdfCosStream).InternalStream.Write(array, 0, array.Length);
						// Assigning through the setter also stores the form's stream under RO.
						this.OverlayAppearance = pdfAnnotationAppearance;
						string value;
						// Only tokens equal to one name become FlateDecode. Filter is still set to
						// the array when no token matches, and it is left untouched when the
						// attribute is absent.
						if (xmlNode.Attributes.TryGetValue(nextData.GetName(SelectionResolver.NavigateProcess(627196)), out value))
						{
							PdfCosArray pdfCosArray = new PdfCosArray();
							string[] array2 = value.Split(new char[]
							{
								','
							});
							foreach (string text4 in array2)
							{
								if (text4 == SelectionResolver.NavigateProcess(627229))
								{
									pdfCosArray.Add(PdfNames.FlateDecode);
								}
							}
							pdfAnnotationAppearance.ContentStreamContainer[PdfNames.Filter] = pdfCosArray;
						}
					}
				}
			}
		}
	}
}
