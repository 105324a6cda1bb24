/*
 * Represents a PDF redaction annotation by keeping its colours, border width and overlay form in
 * the annotation dictionary held in DetachIcon, and by rebuilding appearance streams from those
 * values. Setters for BorderColor, OverlayInteriorColor, BorderWidth and ResolveQueue call
 * ToggleAssembly, which writes a new normal appearance and asks CopyActivator for the overlay
 * stream. The overlay stream is shared by the rollover and down appearances. The XFDF methods
 * write these same properties as a "redact" element and read them back through the property
 * setters, so reading XFDF also regenerates the appearance.
 */
using System;
using System.Text;
using System.Xml;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Xml;
using MivaFen.Core.Filters;
using MivaFen.Core.Parser;
using MivaFen.Core.ContentStreams;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Actions;
using MivaFen.Mono;
using System.Globalization;

namespace MivaFen.Annotations
{
	/// <summary>
	/// Defines redaction (PDF 1.7) annotation. 
	/// </summary>
	public class PdfRedactionAnnotation : PdfMarkupAnnotation
	{		

		/// <summary>
		/// Overlay form stored under the RO key; CopyActivator draws it scaled into the annotation
		/// rectangle instead of a plain filled rectangle when it is set.
		/// </summary>
		PdfFormXObject currentWindow;

		/// <summary>
		/// Creates new instance of the <see cref="PdfRedactionAnnotation"/> class with default properties.
		/// </summary>
		public PdfRedactionAnnotation()
		{
			// The defaults give a unit rectangle with black border and interior, and
			// ToggleAssembly then builds an appearance from them straight away.
			this.DetachIcon[PdfNames.Subtype] = PdfNames.Redact;
			this.DetachIcon[PdfNames.Rect] = new PdfCosArray(0.0, 0.0, 1.0, 1.0);
			this.DetachIcon[PdfNames.C] = new PdfCosArray(new double[] { 0, 0, 0 });
			this.DetachIcon[PdfNames.IC] = new PdfCosArray(new double[] { 0, 0, 0 });
			this.annotationType = PdfAnnotationType.Redaction;
			ToggleAssembly(true);
		}

		/// <summary>
		/// Wraps an annotation dictionary that already exists. It does not rebuild the appearance;
		/// it only picks up an RO stream if one is present.
		/// </summary>
		internal PdfRedactionAnnotation(PdfCosDictionary syncObjectHandle) : base(syncObjectHandle)
		{
			this.annotationType = PdfAnnotationType.Redaction;

			PdfCosStream os = syncObjectHandle[PdfNames.RO] as PdfCosStream;
			if (os != null)
			{
				this.currentWindow = new PdfFormXObject(os);
				os.IncreasePackage = false;
			}
		}

		/// <summary>
		/// Get or set OverlayInteriorColor.
		/// </summary>
		public PdfRgbColor OverlayInteriorColor
		{
			get
			{
				PdfRgbColor col = null;

				// A one-component value is spread to grey RGB, and three or four components use
				// the first three as RGB. Any other length gives null, as does a missing array.
				// Each component is scaled to a byte with rounding, so 0.5 gives (byte)(127.5 +
				// 0.5) = 128.
				PdfCosArray ic = DetachIcon[PdfNames.IC] as PdfCosArray;
				if (ic != null)
				{
					double[] colVal = ic.UnregisterSymbol();
					switch (colVal.Length)
					{
						case 1:
							col = new PdfRgbColor((byte)((255 * colVal[0]) + 0.5), (byte)((255 * colVal[0]) + 0.5), (byte)((255 * colVal[0]) + 0.5));
							break;
						case 3:
						case 4:
							col = new PdfRgbColor((byte)((255 * colVal[0]) + 0.5), (byte)((255 * colVal[1]) + 0.5), (byte)((255 * colVal[2]) + 0.5));
							break;
					}
				}

				return col;
			}
			set
			{
				// The appearance is only rebuilt when the value differs from what the getter
				// reports. Null writes a null IC entry.
				if (OverlayInteriorColor != value)
				{
					if (value != null)
					{
						double[] listBuilder = value.ListBuilder;
						DetachIcon[PdfNames.IC] = new PdfCosArray(listBuilder);
					}
					else
					{
						DetachIcon[PdfNames.IC] = null;
					}

					ToggleAssembly(true);
				}
			}
		}

		
		/// <summary>
		/// Get or set <see cref="PdfStrokingColor"/> used to draw border of the annotation.
		/// </summary>
		/// <exception cref="ArgumentOutOfRangeException">
		/// The value of a property is not valid.
		/// </exception>
		public PdfColor BorderColor
		{
			get
			{		
				PdfColor col = null;

				// The component count picks the colour model: one component gives grey, three give
				// RGB and four give CMYK. The RGB branch rounds each component to a byte in the
				// same way as OverlayInteriorColor.
				PdfCosArray lineColor = DetachIcon[PdfNames.C] as PdfCosArray;
				if (lineColor != null)
				{
					double[] colVal = lineColor.UnregisterSymbol();
					switch (colVal.Length)
					{
						case 1:
							col = new PdfGrayColor(colVal[0]);
							break;
						case 3:
							col = new PdfRgbColor((byte)((255 * colVal[0]) + 0.5), (byte)((255 * colVal[1]) + 0.5), (byte)((255 * colVal[2]) + 0.5));
							break;
						case 4:
							col = new PdfCmykColor(colVal[0], colVal[1], colVal[2], colVal[3]);
							break;
					}
				}

				return col;
			}
			set
			{
				if (value != null)
				{
					// Only grey, RGB and CMYK are accepted, because the getter can only rebuild
					// those three from the component count.
					if (value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
					{
						throw new ArgumentOutOfRangeException("BorderColor", "Color used in border must be gray, rgb or cmyk color.");
					}

					double[] listBuilder = value.ListBuilder;
					DetachIcon[PdfNames.C] = new PdfCosArray(listBuilder);
				}
				else
				{
					DetachIcon[PdfNames.C] = null;
				}
				// Unlike the other setters, this one rebuilds the appearance even when the colour
				// has not changed.
				ToggleAssembly(true);
			}
		}

		/// <summary>
		/// Gets or sets border width.
		/// </summary>
		/// <exception cref="ArgumentOutOfRangeException">
		/// The value of a property is not valid.
		/// </exception>
		public double BorderWidth
		{
			get
			{
				double val = 1.0;
				PdfCosDictionary bs = DetachIcon[PdfNames.BS] as PdfCosDictionary;
				if (bs != null)
				{
					// W in the BS dictionary defaults to 1.0, and 1.0 is also returned when BS is
					// missing.
					val = bs.ToggleAssembly("W", 1.0);
				}

				return val;
			}
			set
			{
				if (value < 0)
				{
					throw new ArgumentOutOfRangeException("value");
				}

				// Writing the current width is a no-op. A new BS dictionary is created with style
				// S before W is stored.
				if (value != this.BorderWidth)
				{
					PdfCosDictionary bs = DetachIcon[PdfNames.BS] as PdfCosDictionary;
					if (bs == null)
					{
						bs = new PdfCosDictionary();
						DetachIcon[PdfNames.BS] = bs;
						bs[PdfNames.S] = PdfNames.S;
					}
					bs[PdfNames.W] = new PdfCosNumber(value);

					ToggleAssembly(true);
				}
			}
		}

		/// <summary>
		/// Gets or sets the form XObject drawn over the redacted area.
		/// </summary>
		public PdfFormXObject OverlayAppearance
		{
			get { return this.currentWindow; }
			set
			{
				// This writes only the RO entry; the rollover and down streams reflect the new
				// form the next time ToggleAssembly runs.
				this.currentWindow = value;
				if (this.currentWindow != null)
				{
					this.DetachIcon[PdfNames.RO] = this.currentWindow.ContentStreamContainer;
				}
				else
				{
					this.DetachIcon[PdfNames.RO] = null;
				}
				
			}
				
			
		}
	
		internal override PdfStandardRectangle ResolveQueue
		{
			get
			{
				return base.ResolveQueue;
			}

			set
			{
				// Changing the rectangle changes the BBox, the matrix and the rectangle path, so
				// the appearance is rebuilt.
				base.ResolveQueue = value;
				this.ToggleAssembly(true);
			}
		}

		internal override void ToggleAssembly(bool syncObjectHandle)
		{
			// While isInitialization is set, no appearance is built and the dictionary keeps
			// whatever AP it has.
			if (this.isInitialization)
			{
				return;
			}

			PdfCosStream body = new PdfCosStream();
			body[PdfNames.Type] = PdfNames.XObject;
			body[PdfNames.Subtype] = PdfNames.Form;
			body[PdfNames.FormType] = new PdfCosNumber(1);

			PdfCosArray procSet = new PdfCosArray();
			procSet.Add(PdfNames.PDF);
			PdfCosDictionary resources = new PdfCosDictionary();
			resources[PdfNames.ProcSet] = procSet;

			string strExtGSt = "";
			// Opacity in [0, 1) adds an ExtGState named Extend with the same value for stroke (CA)
			// and fill (ca). An opacity of 1 or more, or a negative one, adds no state.
			if (this.Opacity < 1.0 && this.Opacity >= 0) {			
				PdfCosDictionaryContainer gs = new PdfCosDictionaryContainer();
				gs[PdfNames.Type] = PdfNames.ExtGState;
				gs[PdfNames.CA] = new PdfCosNumber(this.Opacity);
				gs[PdfNames.ca] = new PdfCosNumber(this.Opacity);

				PdfCosDictionary gsResource = new PdfCosDictionary();
				gsResource["Extend"]  = gs; 
				resources[PdfNames.ExtGState] = gsResource;

				strExtGSt = "/Extend gs\n"; 
			}

			body[PdfNames.Resources] = resources;

			PdfStandardRectangle rect = this.ResolveQueue;

			double width = rect.Width;
			double height = rect.Height;
			int rotation = this.Rotation;
			// At a quarter or three-quarter turn the form is built in unrotated axes, so width and
			// height swap. For example, a 100 x 50 rectangle at 90 degrees gets BBox 0 0 50 100,
			// and the matrix from VectorLoader turns it back.
			if (rotation == 90 || rotation == -90 || rotation == 270 || rotation == -270)
			{
				width = rect.Height;
				height = rect.Width;
			}

			double[] boundary = new double[] { 0.0, 0.0, width, height };
			body[PdfNames.BBox] = new PdfCosArray(boundary);
			double[] transformArray = VectorLoader.Register(boundary, rotation);
			body[PdfNames.Matrix] = new PdfCosArray(transformArray);

			body.InternalStream = new PdfBlockStream();
			BookmarkInvoker.CloneDirectory(body.InternalStream, strExtGSt);

			double borderWidth = this.BorderWidth;

			string[] colTabs = { "", "f\n", "B\n", "S\n" };
			int colTabIndex = 0;

			if (this.BorderColor != null && borderWidth > 0)
			{
				// DisableDevice writes the colour's components into doubleBuffer and returns how
				// many it wrote; BatchBuildTeltanex then emits them with the flag set to true.
				int bufferMigration = this.BorderColor.DisableDevice(this.doubleBuffer, 0);
				BookmarkInvoker.BatchBuildTeltanex(body.InternalStream, this.doubleBuffer, 0, bufferMigration, true);

				// Border colour plus positive width selects "S", stroke only.
				colTabIndex = 3;
			}

			if (borderWidth > 0)
			{
				BookmarkInvoker.Register(body.InternalStream, borderWidth);
				BookmarkInvoker.CloneDirectory(body.InternalStream, " w\n");
			}

			// The path is inset by half the line width so that a stroke centred on it stays inside
			// the BBox. For example, width 100, height 50 and border 2 give "1 1 98 48 re". With
			// no border colour, colTabs[0] adds no painting operator after the path.
			BookmarkInvoker.Register(body.InternalStream, borderWidth / 2.0, borderWidth / 2.0, width - borderWidth, height - borderWidth);
			BookmarkInvoker.CloneDirectory(body.InternalStream, " re\n");
			BookmarkInvoker.CloneDirectory(body.InternalStream, colTabs[colTabIndex] + "\nQ\n");

			// The stream passes through Filter.UncheckNode while the Filter entry names
			// FlateDecode, so the two must stay in step.
			body.InternalStream = Filter.UncheckNode(body.InternalStream);

			body[PdfNames.Filter] = PdfNames.FlateDecode;

			
			PdfCosDictionary dict = new PdfCosDictionary();
			
			dict[PdfNames.N] = body;
			
			// One overlay stream object fills both R and D, so rollover and pressed states show
			// the redaction overlay while N shows the outlined area.
			PdfCosStream bodyOn = CopyActivator();

			dict[PdfNames.R] = bodyOn;
			dict[PdfNames.D] = bodyOn;

			this.DetachIcon[PdfNames.AP] = dict;
			this.appearance = new PdfAnnotationAppearance(body);
		}

		/// <summary>
		/// Builds the overlay form with the same BBox, rotation handling and matrix as the normal
		/// appearance, but with no opacity state.
		/// </summary>
		internal PdfCosStream CopyActivator()
		{
			PdfCosStream body = new PdfCosStream();
			body[PdfNames.Type] = PdfNames.XObject;
			body[PdfNames.Subtype] = PdfNames.Form;
			body[PdfNames.FormType] = new PdfCosNumber(1);

			PdfCosArray procSet = new PdfCosArray();
			procSet.Add(PdfNames.PDF);
			PdfCosDictionary resources = new PdfCosDictionary();
			resources[PdfNames.ProcSet] = procSet;

			body[PdfNames.Resources] = resources;

			PdfStandardRectangle rect = this.ResolveQueue;

			double width = rect.Width;
			double height = rect.Height;
			int rotation = this.Rotation;
			if (rotation == 90 || rotation == -90 || rotation == 270 || rotation == -270)
			{
				width = rect.Height;
				height = rect.Width;
			}

			double[] boundary = new double[] { 0.0, 0.0, width, height };
			body[PdfNames.BBox] = new PdfCosArray(boundary);
			double[] transformArray = VectorLoader.Register(boundary, rotation);
			body[PdfNames.Matrix] = new PdfCosArray(transformArray);

			body.InternalStream = new PdfBlockStream();

			if (this.currentWindow != null)
			{
				PdfCosDictionary xObjectCosDictionary = new PdfCosDictionary();
				resources[PdfNames.XObject] = xObjectCosDictionary;
				xObjectCosDictionary["Subjoin"] = this.currentWindow.ContentStreamContainer;
				// The overlay form is stretched to fill the rectangle: a 200 x 100 area with a 100
				// x 50 form gives "2 0 0 2 0 0 cm". A form with zero width or height makes the
				// scale infinite.
				BookmarkInvoker.Register(body.InternalStream, width / (this.currentWindow.Width), 0, 0, height / this.currentWindow.Height, 0, 0);
				BookmarkInvoker.CloneDirectory(body.InternalStream, " cm\n");
				BookmarkInvoker.CloneDirectory(body.InternalStream, "/Subjoin Do\nQ\n");
			}
			else
			{
				// Without an overlay form the rectangle covers the whole BBox (zero inset). It is
				// filled with "f" only when an interior colour exists; otherwise no painting
				// operator follows.
				double borderWidth = 0;

				string[] colTabs = { "", "f\n", "B\n", "S\n" };
				int colTabIndex = 0;

				if (this.OverlayInteriorColor != null)
				{
					int bufferMigration = this.OverlayInteriorColor.DisableDevice(this.doubleBuffer, 0);
					BookmarkInvoker.BatchBuildTeltanex(body.InternalStream, this.doubleBuffer, 0, bufferMigration, false);

					++colTabIndex;
				}

				BookmarkInvoker.Register(body.InternalStream, borderWidth / 2.0, borderWidth / 2.0, width - borderWidth, height - borderWidth);
				BookmarkInvoker.CloneDirectory(body.InternalStream, " re\n");
				BookmarkInvoker.CloneDirectory(body.InternalStream, colTabs[colTabIndex] + "\nQ\n");
			}

			body.InternalStream = Filter.UncheckNode(body.InternalStream);

			body[PdfNames.Filter] = PdfNames.FlateDecode;

			return body;
		}

		protected override bool WriteXFDFStartElement(XmlWriter xtw)
		{
			// Returning true reports that a start element was written for this annotation.
			xtw.WriteStartElement("redact");
			return true;
		}
			

		protected override void WriteXFDFAttributes(XmlWriter xtw)
		{
			base.WriteXFDFAttributes(xtw);

			PdfColor col = this.BorderColor;
			if (col != null)
			{
				// Both colours are converted to RGB before NavigateLine, so a CMYK or grey border
				// is written as its RGB equivalent.
				xtw.WriteAttributeString("color", col.ToRgbColor().NavigateLine());
			}

			PdfColor interiorCol = this.OverlayInteriorColor;
			if (interiorCol != null)
			{
				xtw.WriteAttributeString("overlaycolor", interiorCol.ToRgbColor().NavigateLine());
			}

			// Invariant culture keeps the decimal point as "." whatever the current locale, to
			// match the invariant parse in UnregisterActivator.
			xtw.WriteAttributeString("width", string.Format(CultureInfo.InvariantCulture, "{0}", this.BorderWidth));
		}

		protected override void WriteXFDFChildNodes(XmlWriter xtw, int pageNumber)
		{
			base.WriteXFDFChildNodes(xtw, pageNumber);

			xtw.WriteStartElement("defaultcontent");
			// The DA string is written as is; an empty element is written when DA is missing.
			string strDefaultAppearance = this.DetachIcon.GetKeyValueAsString(PdfNames.DA, "");
			xtw.WriteString(strDefaultAppearance);
			xtw.WriteEndElement();

			if (this.OverlayAppearance != null) {
				// These are the stored bytes of the overlay stream, not decoded content, so the
				// filter attribute records how to read them.
				byte[] btys = (this.OverlayAppearance.ContentStreamContainer as PdfCosStream).InternalStream.ToArray();

				xtw.WriteStartElement("picture");
				xtw.WriteAttributeString("mode", "Hexadecimal");
				xtw.WriteAttributeString("type", "Contents");
				xtw.WriteAttributeString("length", btys.Length.ToString());

				string strFilter = "";
				PdfCosName filter = this.OverlayAppearance.ContentStreamContainer[PdfNames.Filter] as PdfCosName;
				if (filter != null)
				{
					// A single filter name is written without a separator, while an array gives a
					// comma after every name. For example, [/FlateDecode] gives "FlateDecode,".
					strFilter = filter.Value.Substring(1); //remove '/' character from begin of string;
				}
				else
				{
					PdfCosArray filters = this.OverlayAppearance.ContentStreamContainer[PdfNames.Filter] as PdfCosArray;
					if (filters != null)
					{
						for (int i = 0; i < filters.Length; ++i)
						{
							filter = filters[i] as PdfCosName;
							if (filter != null)
							{
								strFilter = strFilter + filter.Value.Substring(1) + ","; //remove '/' character from begin of string;
							}
						}
					}
				}

				xtw.WriteAttributeString("filter", strFilter);

				StringBuilder sb = new StringBuilder();
				// The bytes are written as hex text, which matches the mode attribute and the hex
				// parsing of type Contents in UnregisterActivator.
				ControlContext.DisconnectFile(btys, 0, btys.Length, sb);
				xtw.WriteString(sb.ToString());

				xtw.WriteEndElement();
			}
		}

		internal override void UnregisterActivator(XmlNode syncObjectHandle, XmlNameCache firstNode)
		{
			base.UnregisterActivator(syncObjectHandle, firstNode);
			string strVal;
			// Attributes are applied through the public setters, so each one present rebuilds the
			// appearance.
			if (syncObjectHandle.Attributes.TryGetValue(firstNode.GetName("color"), out strVal))
			{
				this.BorderColor = PdfRgbColor.TestAction(strVal);
			}

			if (syncObjectHandle.Attributes.TryGetValue(firstNode.GetName("overlaycolor"), out strVal))
			{
				this.OverlayInteriorColor = PdfRgbColor.TestAction(strVal);
			}

			if (syncObjectHandle.Attributes.TryGetValue(firstNode.GetName("width"), out strVal))
			{
				double temp1;
				// The parse result is ignored; a width that does not parse leaves temp1 at 0, so
				// BorderWidth becomes 0. A negative number is passed on and throws from the
				// setter.
				bool res = Double.TryParse(strVal, NumberStyles.Float, CultureInfo.InvariantCulture, out temp1);
				this.BorderWidth = temp1;
			}

			for (int i = 0; i < syncObjectHandle.ChildNodes.Count; ++i)
			{
				if (syncObjectHandle.ChildNodes[i].Name.Value == "defaultcontent")
				{
					this.DetachIcon[PdfNames.DA] = new PdfCosString(syncObjectHandle.ChildNodes[i].Content);
				}

				// Both "picture" and "page" children are read as overlay data.
				if (syncObjectHandle.ChildNodes[i].Name.Value == "picture" || syncObjectHandle.ChildNodes[i].Name.Value == "page")
				{
					XmlNode xn = syncObjectHandle.ChildNodes[i];
					string strType;
					bool resT = xn.Attributes.TryGetValue(firstNode.GetName("type"), out strType);
					string strMode;
					bool resM = xn.Attributes.TryGetValue(firstNode.GetName("mode"), out strMode);
					string strValue = xn.Content;
					byte[] imageBytes = null;
					if (strType == "Contents")
					{
						// Closing-tag text and spaces are stripped before hex pairs are read. An
						// odd trailing digit is dropped: "0A1" gives one byte, 0x0A. A pair that
						// does not parse leaves that byte at 0.
						strValue = strValue.Replace("</picture>", "");
						strValue = strValue.Replace("</page>", "");
						strValue = strValue.Replace(" ", "");
						imageBytes = new byte[strValue.Length / 2];
						for (int j = 0; j < imageBytes.Length; ++j)
						{
							bool res = Byte.TryParse(strValue.Substring(2 * j, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out imageBytes[j]);
						}
					}
					else if (strType == "base64")
					{
						// Content with type base64 is handed to ControlContext.DeployDatabase. A
						// type other than Contents or base64 leaves imageBytes null, so no overlay
						// is set.
						imageBytes = ControlContext.DeployDatabase(strValue);
					}

					if (imageBytes != null)
					{
						// The overlay is sized to the current rectangle, and the raw bytes are
						// written at the start of its stream.
						PdfAnnotationAppearance appearance = new PdfAnnotationAppearance(this.ResolveQueue.Width, this.ResolveQueue.Height);
						(appearance.ContentStreamContainer as PdfCosStream).InternalStream.Position = 0;
						(appearance.ContentStreamContainer as PdfCosStream).InternalStream.Write(imageBytes, 0, imageBytes.Length);
						this.OverlayAppearance = appearance;

						string strFilter;
						// Only FlateDecode is recognised in the list. Other names and the empty
						// entry after a trailing comma are skipped, which can leave an empty
						// Filter array.
						if (xn.Attributes.TryGetValue(firstNode.GetName("filter"), out strFilter))
						{
							PdfCosArray filterValue = new PdfCosArray();
							string[] filters = strFilter.Split(new char[] { ',' });
							for (int j = 0; j < filters.Length; ++j)
							{
								if (filters[j] == PdfNames.FlateDecode.Value.Substring(1))
								{
									filterValue.Add(PdfNames.FlateDecode);
								}
							}

							appearance.ContentStreamContainer[PdfNames.Filter] = filterValue;
						}
					}
				}


			}


		}


	}
}
