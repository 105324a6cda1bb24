/*
 * Builds and maintains a free-text markup annotation whose properties read and write entries in
 * UpdateQueue; most setters then call CleanContext(true), which rebuilds the normal appearance
 * from the rectangle, rotation, opacity, border, interior colour, font, text colour and Contents.
 * Font and text colour are also kept as an operator string under DA, built by
 * BuildDefaultAppearance and parsed back from the string XmlFileSerializer.EnableClient returns
 * for UpdateQueue. CleanContext draws in a fixed order: opacity state, border (whose width becomes
 * the text margins), the CheckEditor/EnableXmlFile step, interior fill, then the laid-out text
 * lines. XFDF export writes colour, width, rotation, DA and DS, and AddConfig reads the same names
 * back through the property setters.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Xml;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Xml;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Uwp;

namespace MivaFen.Annotations
{
	public class PdfFreeTextAnnotation : PdfMarkupAnnotation
	{
		//___variables___________________________________________________________________________________

		protected PdfFont appearanceFont;

		//___constructors________________________________________________________________________________

		public PdfFreeTextAnnotation()
		{
			UpdateQueue[PdfNames.Subtype] = PdfNames.FreeText;
			// Seeds DA before Font is assigned below; the Font setter then rewrites DA through
			// UpdateDefaultAppearance, passing the TextColor read at that moment.
			UpdateQueue[PdfNames.DA] = new PdfCosString("/Courier 12 Tf 0 0 0 rg");
			BorderColor = new PdfRgbColor(0, 0, 0);
			BorderWidth = 1;
			Font = new PdfStandardFont(PdfStandardFontFace.Courier, 12);
			annotationType = PdfAnnotationType.FreeText;
		}

		internal PdfFreeTextAnnotation(PdfCosDictionary annotationDictionary) : base(annotationDictionary)
		{
			// RebuildDeployment recovers the font and size from the existing dictionary's operator
			// string, so Font is usable without being set again.
			annotationType = PdfAnnotationType.FreeText;
			RebuildDeployment();
		}

		//___public_properties___________________________________________________________________________

		public override string Contents
		{
			get
			{
				return base.Contents;
			}

			set
			{
				// Unchanged text leaves the dictionary alone and skips regenerating the
				// appearance.
				if (value != Contents)
				{
					// A null value stores null under the Contents key rather than an empty string.
					if (value != null) UpdateQueue[PdfNames.Contents] = new PdfCosString(value);
					else UpdateQueue[PdfNames.Contents] = null;
					CleanContext(true);
				}
			}
		}

		public PdfFont AppearanceFont
		{
			get
			{
				return appearanceFont;
			}

			// Setting this does not call CleanContext, so it takes effect at the next
			// regeneration.
			set
			{
				appearanceFont = value;
			}
		}

		private PdfTextDirection textDirection;
		public PdfTextDirection TextDirection
		{
			get
			{
				return textDirection;
			}

			// Like AppearanceFont, this is only read during the next CleanContext, which uses it
			// for line alignment and layout.
			set
			{
				textDirection = value;
			}
		}

		public PdfColor InteriorColor
		{
			get
            {
				PdfColor color = null;
				// Only the component count picks the colour type; lengths other than 1, 3 or 4
				// give null.
				PdfCosArray colorArray = UpdateQueue[PdfNames.C] as PdfCosArray;
				if (colorArray != null)
                {
					double[] components = colorArray.DisableDeployment();
					switch (components.Length)
                    {
						case 1:
							color = new PdfGrayColor(components[0]);
							break;
						case 3:
							// Components are scaled to bytes with rounding: 0.5 becomes 255 * 0.5
							// + 0.5 = 128.
							color = new PdfRgbColor((byte)(255 * components[0] + 0.5), (byte)(255 * components[1] + 0.5), (byte)(255 * components[2] + 0.5));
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
				if (value != null)
				{
					// Only Gray, RGB and CMYK can be stored as a plain component array, so other
					// spaces are rejected before anything is written.
					if (value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk) throw new ArgumentOutOfRangeException("InteriorColor", "InteriorColor must be Gray, RGB or CMYK.");
					double[] components = value.RebuildAssembly;
					UpdateQueue[PdfNames.C] = new PdfCosArray(components);
				}
				else UpdateQueue[PdfNames.C] = null;
				// The appearance is rebuilt even when the value did not change, so the fill is
				// redrawn every time.
				CleanContext(true);
			}
		}

		public PdfColor BorderColor
		{
			get
			{
				PdfColor color = null;
				PdfCosDictionary borderStyle = UpdateQueue[PdfNames.BS] as PdfCosDictionary;
				if (borderStyle != null)
				{
					// The border colour lives inside the BS dictionary under BC, not at the
					// annotation's top level.
					PdfCosArray colorArray = borderStyle[PdfNames.BC] as PdfCosArray;
					if (colorArray != null)
					{
						double[] components = colorArray.DisableDeployment();
						switch (components.Length)
						{
							case 1:
								color = new PdfGrayColor(components[0]);
								break;
							case 3:
								color = new PdfRgbColor((byte)(255 * components[0] + 0.5), (byte)(255 * components[1] + 0.5), (byte)(255 * components[2] + 0.5));
								break;
							case 4:
								color = new PdfCmykColor(components[0], components[1], components[2], components[3]);
								break;
						}
					}
				}
				return color;
			}

			set
			{
				PdfCosDictionary borderStyle = UpdateQueue[PdfNames.BS] as PdfCosDictionary;
				// The BS dictionary is created lazily, and its S entry is set only when it is
				// first created here.
				if (borderStyle == null)
				{
					borderStyle = new PdfCosDictionary();
					UpdateQueue[PdfNames.BS] = borderStyle;
					borderStyle[PdfNames.S] = PdfNames.S;
				}
				if (value != null)
				{
					if (value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk) throw new ArgumentOutOfRangeException("BorderColor", "BorderColor must be Gray, RGB or CMYK.");
					double[] components = value.RebuildAssembly;
					borderStyle[PdfNames.BC] = new PdfCosArray(components);
				}
				else borderStyle[PdfNames.BC] = null;
				CleanContext(true);
			}
		}

		public double BorderWidth
		{
			get
			{
				// Without a BS dictionary the width reads as 1.
				double width = 1;
				PdfCosDictionary borderStyle = UpdateQueue[PdfNames.BS] as PdfCosDictionary;
				if (borderStyle != null) width = borderStyle.CleanContext("/W", 1);
				return width;
			}

			set
			{
				// Zero is accepted; DrawBorder skips drawing and the text margins drop to zero.
				if (value < 0) throw new ArgumentOutOfRangeException("BorderWidth");
				// Only a changed width is written and triggers regeneration.
				if (value != BorderWidth)
				{
					PdfCosDictionary borderStyle = UpdateQueue[PdfNames.BS] as PdfCosDictionary;
					if (borderStyle == null)
					{
						borderStyle = new PdfCosDictionary();
						UpdateQueue[PdfNames.BS] = borderStyle;
						borderStyle[PdfNames.S] = PdfNames.S;
					}
					borderStyle[PdfNames.W] = new PdfCosNumber(value);
					CleanContext(true);
				}
			}
		}

		private PdfFont font;
		public PdfFont Font
		{
			get
			{
				return font;
			}

			set
			{
				// The same font object is written into DA and DR by UpdateDefaultAppearance before
				// the appearance is redrawn.
				font = value;
				UpdateDefaultAppearance(font, TextColor);
				CleanContext(true);
			}
		}

		public PdfColor TextColor
		{
			get
			{
				PdfColor color = null;
				string appearanceString = XmlFileSerializer.EnableClient(UpdateQueue);
				if (appearanceString != "")
				{
					// Tokens are split on spaces and line breaks so operators on separate lines
					// are still found.
					string[] tokens = appearanceString.Split(new char[] { ' ', '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
					// Scans backwards so the last colour operator in the string decides the
					// colour; the loop stops at the first operator that yields a colour.
					for (int i = tokens.Length - 1; i >= 0; i--)
					{
						switch (tokens[i])
						{
							case "g":
								// The operand sits just before its operator, e.g. "0.5 g" gives
								// gray 0.5; a failed parse leaves 0.
								double.TryParse(tokens[i - 1], NumberStyles.Integer | NumberStyles.Float | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out double gray);
								color = new PdfGrayColor(gray);
								break;
							case "rg":
								double.TryParse(tokens[i - 3], NumberStyles.Integer | NumberStyles.Float | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out double red);
								double.TryParse(tokens[i - 2], NumberStyles.Integer | NumberStyles.Float | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out double green);
								double.TryParse(tokens[i - 1], NumberStyles.Integer | NumberStyles.Float | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out double blue);
								// For "/Helv 10 Tf 0 0 1 rg" this gives red 0, green 0, blue 255 +
								// 0.5 truncated to 255.
								color = new PdfRgbColor((byte)(red * 255 + 0.5), (byte)(green * 255 + 0.5), (byte)(blue * 255 + 0.5));
								break;
							case "k":
								double.TryParse(tokens[i - 4], NumberStyles.Integer | NumberStyles.Float | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out double cyan);
								double.TryParse(tokens[i - 3], NumberStyles.Integer | NumberStyles.Float | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out double magenta);
								double.TryParse(tokens[i - 2], NumberStyles.Integer | NumberStyles.Float | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out double yellow);
								double.TryParse(tokens[i - 1], NumberStyles.Integer | NumberStyles.Float | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out double black);
								color = new PdfCmykColor(cyan, magenta, yellow, black);
								break;
							case "sc":
								List<double> values = new List<double>();
								// Collects every number directly before sc until a non-numeric
								// token such as "Tf" stops the walk, so "/F 10 Tf 0.5 sc" yields
								// one value.
								for (int j = i - 1; j >= 0; j--)
								{
									double value = 0;
									if (!double.TryParse(tokens[j], NumberStyles.Integer | NumberStyles.Float | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out value)) break;
									values.Insert(0, value);
								}
								// A count other than 1, 3 or 4 leaves color null and the outer
								// scan continues toward the start of the string.
								switch (values.Count)
								{
									case 1:
										color = new PdfGrayColor(values[0]);
										break;
									case 3:
										color = new PdfRgbColor((byte)(values[0] * 255 + 0.5), (byte)(values[1] * 255 + 0.5), (byte)(values[2] * 255 + 0.5));
										break;
									case 4:
										color = new PdfCmykColor(values[0], values[1], values[2], values[3]);
										break;
								}
								break;
							default:
								break;
						}
						if (color != null) break;
					}
				}
				return color;
			}

			set
			{
				if (value != null)
				{
					// Null is allowed and drops the colour part from DA; other colour spaces are
					// rejected.
					if (value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk) throw new ArgumentOutOfRangeException("TextColor", "TextColor must be Gray, RGB or CMYK.");
				}
				UpdateDefaultAppearance(font, value);
				CleanContext(true);
			}
		}

		//___internal_properties_________________________________________________________________________

		internal override PdfStandardRectangle AllocateView
		{
			get
			{
				return base.AllocateView;
			}

			// Changing the rectangle resizes the appearance box, so it is regenerated after the
			// base stores it.
			set
			{
				base.AllocateView = value;
				CleanContext(true);
			}
		}

		//___internal_methods____________________________________________________________________________

		internal override void RebuildDeployment()
		{
			base.RebuildDeployment();

			string fontName = "";
			double fontSize = 0;
			string appearanceString = XmlFileSerializer.EnableClient(UpdateQueue);
			if (appearanceString != "")
			{
				// Splitting on '/' as well as spaces strips the slash from the font name; it is
				// put back when fontName is built.
				string[] tokens = appearanceString.Split(new char[] { ' ', '/' }, StringSplitOptions.RemoveEmptyEntries);
				// The loop does not break, so when several Tf operators appear the earliest one in
				// the string wins.
				for (int i = tokens.Length - 1; i >= 0; i--)
				{
					if (tokens[i] == "Tf")
					{
						if (i - 2 >= 0)
						{
							// For "/Helv 10 Tf 0 g" the tokens are Helv, 10, Tf, 0, g, giving
							// fontName "/Helv" and fontSize 10.
							fontName = "/" + tokens[i - 2];
						}
						double.TryParse(tokens[i - 1], NumberStyles.Integer | NumberStyles.Float | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out fontSize);
					}
				}
			}
			if (fontName != "")
			{
				// The name including its slash is looked up through XmlFileSerializer.ToggleView;
				// if nothing is found, font keeps its previous value.
				PdfCosDictionary fontDictionary = XmlFileSerializer.ToggleView(UpdateQueue, fontName);
				if (fontDictionary != null)
				{
					font = PdfFont.CheckIcon(fontDictionary);
					// Size comes from the Tf operand, not from the font dictionary.
					if (font != null) font.Size = fontSize;
				}
			}
		}

		private void UpdateDefaultAppearance(PdfFont textFont, PdfColor textColor)
		{
			string appearanceString = BuildDefaultAppearance(textFont, textColor);
			UpdateQueue[PdfNames.DA] = new PdfCosString(appearanceString);
			if (textFont != null)
			{
				PdfCosDictionary resources = UpdateQueue[PdfNames.DR] as PdfCosDictionary;
				if (resources == null)
				{
					resources = new PdfCosDictionary();
					UpdateQueue[PdfNames.DR] = resources;
				}
				PdfCosDictionary fonts = new PdfCosDictionary();
				// DR's font dictionary is replaced by a new one holding only this font, keyed by
				// its SortWindow name, so earlier fonts are dropped.
				fonts[textFont.SortWindow] = textFont.CosFont;
				resources[PdfNames.Font] = fonts;
			}
		}

		private string BuildDefaultAppearance(PdfFont textFont, PdfColor textColor)
		{
			string fontPart = "";
			if (textFont != null)
			{
				// The format trims trailing zeros, so a size of 12 is written "12" and 10.5 as
				// "10.5".
				fontPart = string.Format(CultureInfo.InvariantCulture, "{0} {1:0.######} Tf ", textFont.SortWindow, textFont.Size);
			}
			string colorPart = "";
			if (textColor != null)
			{
				double[] components = textColor.RebuildAssembly;
				// Only 1, 3 or 4 components produce a colour operator (g, rg or k); any other
				// count leaves colorPart empty.
				switch (components.Length)
				{
					case 1:
						colorPart = string.Format(CultureInfo.InvariantCulture, "{0:0.######} g ", components[0]);
						break;
					case 3:
						colorPart = string.Format(CultureInfo.InvariantCulture, "{0:0.######} {1:0.######} {2:0.######} rg ", components[0], components[1], components[2]);
						break;
					case 4:
						colorPart = string.Format(CultureInfo.InvariantCulture, "{0:0.######} {1:0.######} {2:0.######} {3:0.######} k ", components[0], components[1], components[2], components[3]);
						break;
				}
			}
			// Either part may be empty; both null yields "", and both present gives e.g. "<name>
			// 12 Tf 0 0 0 rg " with a trailing space.
			return fontPart + colorPart;
		}

		internal override void CleanContext(bool forceUpdate)
		{
			// Skipped while isInitialization is set, so property setters run during setup do not
			// draw.
			if (isInitialization) return;
			if (AllocateView.ToggleView) return;
			PdfStandardRectangle rectangle = AllocateView;
			int rotation = Rotation;
			double width = rectangle.Width;
			double height = rectangle.Height;
			// At quarter turns the box is drawn in unrotated space, so a 200 by 50 rectangle at 90
			// degrees gets a 50 by 200 appearance.
			switch (rotation)
			{
				case 90:
				case 270:
				case -90:
				case -270:
					double temp = width;
					width = height;
					height = temp;
					break;
			}
			NormalAppearance = new PdfAnnotationAppearance(width, height);
			NormalAppearance.Graphics.CloseConnection();
			// The matrix from ExitAssistant is stored on the appearance stream so the rotated box
			// maps back onto the rectangle.
			PdfCosArray matrix = ExitAssistant();
			appearance.ContentStreamContainer[PdfNames.Matrix] = matrix;
			PdfCosDictionary resources = appearance.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
			if (resources == null)
			{
				resources = new PdfCosDictionary();
				appearance.ContentStreamContainer[PdfNames.Resources] = resources;
			}
			// The ProcSet array is rebuilt on every regeneration, replacing any previous one.
			PdfCosArray procSet = new PdfCosArray();
			procSet.Add(PdfNames.PDF);
			procSet.Add(PdfNames.Text);
			procSet.Add(PdfNames.ImageC);
			procSet.Add(PdfNames.ImageB);
			procSet.Add(PdfNames.ImageI);
			resources[PdfNames.ProcSet] = procSet;

			// Fully opaque (1) or out-of-range values add no graphics state; e.g. 0.5 writes a
			// state named /Opacity with both CA and ca set to 0.5.
			if (Opacity < 1 && Opacity >= 0)
			{
				PdfCosDictionaryContainer opacityState = new PdfCosDictionaryContainer();
				opacityState[PdfNames.Type] = PdfNames.ExtGState;
				opacityState[PdfNames.CA] = new PdfCosNumber(Opacity);
				opacityState[PdfNames.ca] = new PdfCosNumber(Opacity);
				PdfCosDictionary extGStates = new PdfCosDictionary();
				extGStates["/Opacity"] = opacityState;
				resources[PdfNames.ExtGState] = extGStates;
				// The gs operator is emitted before any drawing so the border, fill and text all
				// use the reduced opacity.
				ControlFactory.UnregisterClient(appearance.Graphics.Allocate.InternalStream, "/Opacity gs\r\n");
			}

			// The returned insets (left, bottom, right, top) keep the later steps inside the
			// border stroke.
			double[] margins = DrawBorder(appearance, false);
			// With a 100 by 40 box and border width 1, this passes x 1, y 1, width 98, height 38.
			SolutionCollection.CheckEditor(appearance.Graphics.Allocate.InternalStream, margins[0], margins[1], width - margins[0] - margins[2], height - margins[1] - margins[3], 0);
			SolutionCollection.EnableXmlFile(appearance.Graphics.Allocate.InternalStream);

			PdfColor interiorColor = InteriorColor;
			// The fill is issued after the border and the CheckEditor/EnableXmlFile step.
			if (interiorColor != null) FillInterior(appearance, interiorColor);

			// Without a font the appearance holds only border and fill, and DA is not rewritten.
			if (Font == null) return;
			PdfCosDictionary defaultResources = UpdateQueue[PdfNames.DR] as PdfCosDictionary;
			if (defaultResources == null)
			{
				defaultResources = new PdfCosDictionary();
				UpdateQueue[PdfNames.DR] = defaultResources;
			}
			PdfCosDictionary defaultFonts = new PdfCosDictionary();
			// DR's font dictionary is replaced so it lists only the current Font.
			defaultResources[PdfNames.Font] = defaultFonts;
			defaultFonts[Font.SortWindow] = Font.CosFont;
			string defaultAppearance = BuildDefaultAppearance(Font, TextColor);
			UpdateQueue[PdfNames.DA] = new PdfCosString(defaultAppearance);
			string text = Contents;
			PdfFont layoutFont = appearanceFont;
			if (layoutFont == null)
			{
				layoutFont = Font;
				// A TrueType font that is not the Unicode variant is swapped for the result of
				// UncheckConnection when GenerateServer reports false for this text.
				if (layoutFont is PdfTrueTypeFont trueTypeFont && !(trueTypeFont is PdfUnicodeTrueTypeFont))
				{
					if (trueTypeFont.SplitAssistant.GenerateServer(text) == false) layoutFont = trueTypeFont.UncheckConnection();
				}
			}
			// EditToolbar receives the text before layout, and layoutFont is then added to the
			// stream's own font resources.
			layoutFont.EditToolbar(text);
			VectorDictionary layout = VectorDictionary.ReduceComponent(text, layoutFont, textDirection);
			PdfCosDictionary fontResources = resources[PdfNames.Font] as PdfCosDictionary;
			if (fontResources == null)
			{
				fontResources = new PdfCosDictionary();
				resources[PdfNames.Font] = fontResources;
			}
			fontResources[layoutFont.SortWindow] = layoutFont.CosFont;
			// The text is wrapped in a marked-content section and a text object; the closing ET
			// and EMC are emitted after the loop.
			ControlFactory.UnregisterClient(appearance.Graphics.Allocate.InternalStream, "/Tx BMC\nBT\n");
			string textAppearance = BuildDefaultAppearance(layoutFont, TextColor);
			ControlFactory.UnregisterClient(appearance.Graphics.Allocate.InternalStream, textAppearance);
			ControlFactory.UnregisterClient(appearance.Graphics.Allocate.InternalStream, "\n");
			double top = 0;
			// Lines advance by 1.2 times the font size, e.g. 14.4 for a 12-point font.
			double lineSpacing = 1.2f;
			PdfStringLayoutOptions options = new PdfStringLayoutOptions();
			options.Width = width;
			options.TextDirection = textDirection;
			PdfTextLineCollection lines = layout.Allocate(options);
			// The first baseline sits one font size below the top: height 40 and size 12 give 28;
			// a negative result is replaced by 1.
			top = height - layoutFont.Size;
			if (top < 0) top = 1;
			double lineY = top;
			double lineX = margins[0] * 2;
			double previousX = 0;
			for (int i = 0; i < lines.Count; i++)
			{
				// Left-to-right lines start at twice the left margin but at least 2; right-to-left
				// lines end 2 units inside the right margin, using each line's ExtractResource.
				lineX = (textDirection == PdfTextDirection.LeftToRight) ? Math.Max(margins[0] * 2, 2) : (width - (margins[2] + 2) - lines[i].ExtractResource);
				// Td offsets are relative to the previous line start, hence lineX - previousX; for
				// left-to-right text this is 0 after the first line.
				ControlFactory.EnableClient(appearance.Graphics.Allocate.InternalStream, new double[] { lineX - previousX, lineY });
				ControlFactory.UnregisterClient(appearance.Graphics.Allocate.InternalStream, "Td\n");
				lines[i].RemoveProject(appearance.Graphics.Allocate.InternalStream, appearance.Graphics.HideRegistry, appearance.Graphics.RebuildActivity, 0);
				previousX = lineX;
				// After the first absolute move, every Td moves down by one line spacing rather
				// than to an absolute position.
				lineY = -layoutFont.Size * lineSpacing;
			}
			ControlFactory.UnregisterClient(appearance.Graphics.Allocate.InternalStream, "ET\nEMC\n");
			appearance.Graphics.CompressAndClose();
		}

		private double[] DrawBorder(PdfAnnotationAppearance targetAppearance, bool reserved)
		{
			PdfColor color = BorderColor;
			double width = BorderWidth;
			double left = 0;
			double bottom = 0;
			double right = 0;
			double top = 0;
			if (color != null)
			{
				if (width > 0)
				{
					double appearanceWidth = targetAppearance.Width;
					double appearanceHeight = targetAppearance.Height;
					// The path runs along the centre of the stroke, width/2 in from each edge, so
					// a stroke of width 2 on 100 by 40 uses corners (1,1) and (99,39) and stays
					// inside the box.
					SolutionCollection.ConnectDrive(targetAppearance.Graphics.Allocate.InternalStream, width / 2, width / 2);
					SolutionCollection.BatchBuildDatabase(targetAppearance.Graphics.Allocate.InternalStream, appearanceWidth - (width / 2), width / 2);
					SolutionCollection.BatchBuildDatabase(targetAppearance.Graphics.Allocate.InternalStream, appearanceWidth - (width / 2), appearanceHeight - (width / 2));
					SolutionCollection.BatchBuildDatabase(targetAppearance.Graphics.Allocate.InternalStream, width / 2, appearanceHeight - (width / 2));
					SolutionCollection.CloneIcon(targetAppearance.Graphics.Allocate.InternalStream);
					SolutionCollection.DisconnectBookmark(targetAppearance.Graphics.Allocate.InternalStream, color.ColorSpace.ShowPlugin);
					// Components are copied into the shared doubleBuffer, and componentCount tells
					// CloneProcess how many to read.
					int componentCount = color.UncheckAssembly(doubleBuffer, 0);
					SolutionCollection.CloneProcess(targetAppearance.Graphics.Allocate.InternalStream, color.ColorSpace, doubleBuffer, 0, componentCount);
					SolutionCollection.UnregisterStub(targetAppearance.Graphics.Allocate.InternalStream, width);
					SolutionCollection.SortWindow(targetAppearance.Graphics.Allocate.InternalStream);
					// Each inset equals the full stroke width, so text and the CheckEditor area
					// begin past the line.
					double inset = width;
					top = inset;
					right = inset;
					bottom = inset;
					left = inset;
				}
			}
			// With no colour or a zero width, nothing is drawn and all four insets are 0.
			return new double[] { left, bottom, right, top };
		}

		private void FillInterior(PdfAnnotationAppearance targetAppearance, PdfColor color)
		{
			double width = targetAppearance.Width;
			double height = targetAppearance.Height;
			// The fill covers the whole box from (0,0) to (width,height), including the area under
			// the border.
			SolutionCollection.ConnectDrive(targetAppearance.Graphics.Allocate.InternalStream, 0, 0);
			SolutionCollection.BatchBuildDatabase(targetAppearance.Graphics.Allocate.InternalStream, width, 0);
			SolutionCollection.BatchBuildDatabase(targetAppearance.Graphics.Allocate.InternalStream, width, height);
			SolutionCollection.BatchBuildDatabase(targetAppearance.Graphics.Allocate.InternalStream, 0, height);
			SolutionCollection.CloneIcon(targetAppearance.Graphics.Allocate.InternalStream);
			SolutionCollection.PublishReference(targetAppearance.Graphics.Allocate.InternalStream, color.ColorSpace.ShowPlugin);
			// Uses the same doubleBuffer scratch as DrawBorder; the two run one after another, so
			// the buffer is not shared at once.
			int componentCount = color.UncheckAssembly(doubleBuffer, 0);
			SolutionCollection.ClearPlugin(targetAppearance.Graphics.Allocate.InternalStream, color.ColorSpace, doubleBuffer, 0, componentCount);
			SolutionCollection.InsertCommand(targetAppearance.Graphics.Allocate.InternalStream);
		}

		protected override bool WriteXFDFStartElement(XmlWriter xtw)
		{
			xtw.WriteStartElement("freetext");
			return true;
		}

		protected override void WriteXFDFAttributes(XmlWriter xtw)
		{
			base.WriteXFDFAttributes(xtw);

			PdfColor interiorColor = InteriorColor;
			// The interior colour is always exported as RGB via ToRgbColor, so Gray and CMYK
			// values are converted on export.
			if (interiorColor != null) xtw.WriteAttributeString("color", interiorColor.ToRgbColor().CleanServer());
			// The width is written with up to six decimals; 2.4 is written as "2.4".
			xtw.WriteAttributeString("width", string.Format(CultureInfo.InvariantCulture, "{0:0.######}", BorderWidth));
			// Rotation is formatted with the current culture's integer formatting.
			xtw.WriteAttributeString("rotation", Rotation.ToString());
		}

		protected override void WriteXFDFChildNodes(XmlWriter xtw, int pageNumber)
		{
			base.WriteXFDFChildNodes(xtw, pageNumber);

			// Both child elements are always written, holding an empty string when DA or DS is
			// missing.
			xtw.WriteStartElement("defaultappearance");
			string defaultAppearance = UpdateQueue.GetKeyValueAsString(PdfNames.DA, "");
			xtw.WriteString(defaultAppearance);
			xtw.WriteEndElement();

			xtw.WriteStartElement("defaultstyle");
			string defaultStyle = UpdateQueue.GetKeyValueAsString(PdfNames.DS, "");
			xtw.WriteString(defaultStyle);
			xtw.WriteEndElement();
		}

		internal override void AddConfig(MivaFen.Core.Xml.XmlNode node, XmlNameCache nameCache)
		{
			base.AddConfig(node, nameCache);

			// Values go through the property setters, so each one is validated and triggers
			// CleanContext.
			if (node.Attributes.TryGetValue(nameCache.GetName("color"), out string color))
			{
				InteriorColor = PdfRgbColor.EnableXmlFile(color);
			}

			if (node.Attributes.TryGetValue(nameCache.GetName("width"), out string width))
			{
				// A failed parse leaves 0, which sets a border width of zero.
				double.TryParse(width, NumberStyles.Integer | NumberStyles.Float | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out double borderWidth);
				BorderWidth = borderWidth;
			}

			if (node.Attributes.TryGetValue(nameCache.GetName("rotation"), out string rotation))
			{
				// With AllowDecimalPoint, "90.0" parses as 90, while "90.5" fails and gives
				// rotation 0.
				int.TryParse(rotation, NumberStyles.Integer | NumberStyles.Float | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out int rotationValue);
				Rotation = rotationValue;
			}

			// DA and DS are stored verbatim after the attributes are applied, without regenerating
			// the appearance.
			for (int i = 0; i < node.ChildNodes.Count; i++)
			{
				if (node.ChildNodes[i].Name.Value == "defaultappearance") UpdateQueue[PdfNames.DA] = new PdfCosString(node.ChildNodes[i].Content);
				if (node.ChildNodes[i].Name.Value == "defaultstyle") UpdateQueue[PdfNames.DS] = new PdfCosString(node.ChildNodes[i].Content);
			}
		}
	}
}
