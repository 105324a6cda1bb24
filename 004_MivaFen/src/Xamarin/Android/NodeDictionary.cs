/*
 * Converts attribute and style text from an XML tree into PDF drawing objects: lengths with unit
 * suffixes, colours, dash patterns, transform matrices, pens and brushes, gradient shadings and
 * embedded images. Lookups by id climb from a node's parent through each ancestor, scanning that
 * ancestor's children and the children of definition-container elements, and several of them then
 * copy attributes from the referencing node onto the node they find, so found nodes are changed in
 * place. Property values come from SaveSelection, which merges attributes, inline style and
 * document CSS rules up the ancestor chain. SplitDomain builds on it to produce a pen and a brush,
 * and hands gradient values to ToggleView, which resolves a gradient and its links, then builds an
 * axial or radial shading whose colour function HideDockingPane derives from the stop children.
 * OpenContext is separate geometry that turns an arc given by its endpoints into centre, radii and
 * angles.
 */
namespace MivaFen.Xamarin.Android
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Security;
	using System.Globalization;

	using MivaFen;
	using MivaFen.Core.Xml;
	using MivaFen.Graphics;
	using MivaFen.PdfFunctions;

	/// <summary>
	/// Holds only static helpers; nothing reads or writes shared fields, so the methods can be
	/// called in any order and from separate renderers without coordination.
	/// </summary>
	internal class NodeDictionary
	{
		public NodeDictionary()
		{
		}

		/// <summary>
		/// Resolves the node whose id equals the reference held in the node's own attribute,
		/// looking only inside definition-container children of each ancestor, never at the
		/// ancestors' direct children. Returns null when the attribute is absent or nothing
		/// matches. On a match, two attributes are copied from the calling node onto the target,
		/// which mutates that shared target for every later user of it.
		/// </summary>
		internal static XmlNode RemoveDevice(XmlNode node, XmlName attributeName)
		{
			XmlNode target = null;
			XmlName idName = new XmlName(ReferenceFactory.SelectSymbol(84689));

			string reference = null;
			if ((node.Attributes.TryGetValue(attributeName, out reference)))
			{
				// With the prefix symbol present, the first four characters and the last one are
				// dropped; a 10-character reference keeps characters 4 through 8.
				if ((reference.StartsWith(ReferenceFactory.SelectSymbol(84694))))
				{
					reference = reference.Substring(4, reference.Length - 5);
				}

				// A single leading marker character is then removed, so the rest can be compared
				// directly with id attribute values.
				if ((reference.StartsWith(ReferenceFactory.SelectSymbol(66248))))
				{
					reference = reference.Substring(1);
				}

				// The nearest ancestor is searched first, so a definition under a closer ancestor
				// wins over one further up; the outer loop ends after the first ancestor that
				// yields a match.
				for (XmlNode parent = node.ParentNode; parent != null; parent = parent.ParentNode)
				{
					for (int i = 0; i < parent.ChildNodes.Count; i++)
					{
						if (parent.ChildNodes[i].Name.Value == ReferenceFactory.SelectSymbol(83719))
						{
							XmlNode definitions = parent.ChildNodes[i];
							for (int j = 0; j < definitions.ChildNodes.Count; j++)
							{
								string id = null;
								definitions.ChildNodes[j].Attributes.TryGetValue(idName, out id);
								if ((id == reference))
								{
									target = definitions.ChildNodes[j];
									// This break leaves only the inner loop, so if a later
									// container under the same ancestor also holds a matching id,
									// that later node replaces the earlier match.
									break;
								}
							}
						}
					}

					if (target != null)
					{
						break;
					}
				}
			}

			// The copies run only after a match and only for attributes the calling node actually
			// carries; existing values on the target are overwritten.
			XmlName maskName = new XmlName(ReferenceFactory.SelectSymbol(84703));
			if ((target != null) && (node.Attributes.ContainsKey(maskName)))
			{
				target.Attributes[maskName] = node.Attributes[maskName];
			}

			XmlName extraName = new XmlName(ReferenceFactory.SelectSymbol(83854));
			if ((target != null) && (node.Attributes.ContainsKey(extraName)))
			{
				target.Attributes[extraName] = node.Attributes[extraName];
			}

			return target;
		}

		/// <summary>
		/// Finds the element named elementName whose id matches the reference, either as a direct
		/// child of an ancestor or inside a definition container. Unlike RemoveDevice, the
		/// reference is read through SaveSelection, so it may come from inline style, CSS or an
		/// ancestor, and an empty result returns null without searching.
		/// </summary>
		internal static XmlNode SelectSymbol(XmlNode node, XmlName attributeName, string elementName)
		{
			XmlNode target = null;
			XmlName idName = new XmlName(ReferenceFactory.SelectSymbol(84689));
			string reference = SaveSelection(node, attributeName);

			if (!(string.IsNullOrEmpty(reference)))
			{
				if ((reference.StartsWith(ReferenceFactory.SelectSymbol(84694))))
				{
					reference = reference.Substring(4, reference.Length - 5);
				}

				if ((reference.StartsWith(ReferenceFactory.SelectSymbol(66248))))
				{
					reference = reference.Substring(1);
				}

				for (XmlNode parent = node.ParentNode; parent != null; parent = parent.ParentNode)
				{
					for (int i = 0; i < parent.ChildNodes.Count; i++)
					{
						// A direct child needs both the requested element name and the matching
						// id.
						if (parent.ChildNodes[i].Name.Value == elementName)
						{
							string id = null;
							parent.ChildNodes[i].Attributes.TryGetValue(idName, out id);
							if ((id == reference))
							{
								target = parent.ChildNodes[i];
								// This break ends the scan of this ancestor's children, while the
								// one inside the container loop below leaves only that loop, so a
								// later direct child or container can still replace a container
								// match.
								break;
							}
						}

						if (parent.ChildNodes[i].Name.Value == ReferenceFactory.SelectSymbol(83719))
						{
							XmlNode definitions = parent.ChildNodes[i];
							for (int j = 0; j < definitions.ChildNodes.Count; j++)
							{
								string id = null;
								definitions.ChildNodes[j].Attributes.TryGetValue(idName, out id);
								if (definitions.ChildNodes[j].Name.Value == elementName)
								{
									if ((id == reference))
									{
										target = definitions.ChildNodes[j];
										break;
									}
								}
							}
						}
					}

					if (target != null)
					{
						break;
					}
				}
			}

			return target;
		}

		/// <summary>
		/// Same two-level id search as SelectSymbol, but the element name is fixed and the
		/// reference is read only from the node's own attribute, with no style or inherited lookup.
		/// </summary>
		internal static XmlNode ResolvePage(XmlNode node, XmlName attributeName)
		{
			XmlNode target = null;
			XmlName idName = new XmlName(ReferenceFactory.SelectSymbol(84689));

			string reference = null;
			if ((node.Attributes.TryGetValue(attributeName, out reference)))
			{
				if ((reference.StartsWith(ReferenceFactory.SelectSymbol(84694))))
				{
					reference = reference.Substring(4, reference.Length - 5);
				}

				if ((reference.StartsWith(ReferenceFactory.SelectSymbol(66248))))
				{
					reference = reference.Substring(1);
				}

				for (XmlNode parent = node.ParentNode; parent != null; parent = parent.ParentNode)
				{
					for (int i = 0; i < parent.ChildNodes.Count; i++)
					{
						if (parent.ChildNodes[i].Name.Value == ReferenceFactory.SelectSymbol(83728))
						{
							string id = null;
							parent.ChildNodes[i].Attributes.TryGetValue(idName, out id);
							if ((id == reference))
							{
								target = parent.ChildNodes[i];
								break;
							}
						}

						if (parent.ChildNodes[i].Name.Value == ReferenceFactory.SelectSymbol(83719))
						{
							XmlNode definitions = parent.ChildNodes[i];
							for (int j = 0; j < definitions.ChildNodes.Count; j++)
							{
								string id = null;
								definitions.ChildNodes[j].Attributes.TryGetValue(idName, out id);
								// Inside a container, name and id must both match before the child
								// is taken.
								if (definitions.ChildNodes[j].Name.Value == ReferenceFactory.SelectSymbol(83728) && id == reference)
								{
									target = definitions.ChildNodes[j];
									break;
								}
							}
						}
					}

					if (target != null)
					{
						break;
					}
				}
			}

			return target;
		}

		/// <summary>
		/// Reads a numeric property through SaveSelection and returns 1 when it is missing, empty
		/// or unparsable. A trailing suffix symbol divides the number by 100, so "50" with that
		/// suffix gives 0.5, while a plain "0.3" stays 0.3.
		/// </summary>
		internal static double ViewConnection(XmlNode node, XmlName attributeName)
		{
			double value = 1;
			string text = SaveSelection(node, attributeName);
			if ((!(string.IsNullOrEmpty(text))))
			{
				double divisor = 1;
				if ((text.EndsWith(ReferenceFactory.SelectSymbol(84712))))
				{
					divisor = 100;
					text = text.Substring(0, text.Length - 1);
				}

				// A failed parse resets the value to 1 rather than leaving the 0 that TryParse
				// writes.
				if ((!(double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value))))
				{
					value = 1;
				}
				else
				{
					value /= divisor;
				}
			}

			return value;
		}

		/// <summary>
		/// Decodes an image embedded in the attribute text. The text must start with the prefix
		/// symbol and contain a comma; the header before the first comma selects the decoder and
		/// the payload after it is Base64. Returns null when any of these checks fails, then tries
		/// to attach a soft mask from a referenced mask element.
		/// </summary>
		internal static PdfImage IncreaseControl(XmlNode node, XmlName attributeName, string elementName)
		{
			PdfImage image = null;

			string source = null;
			if ((node.Attributes.TryGetValue(attributeName, out source)))
			{
				if ((source.StartsWith(ReferenceFactory.SelectSymbol(84715))))
				{
					// Only the first comma separates header from payload, so commas in the payload
					// stay in the data.
					int separator = source.IndexOf(',');
					if (separator != -1)
					{
						string header = source.Substring(0, separator);
						string data = source.Substring(separator + 1);

						// Decoding happens only when the header contains the checked symbol;
						// Convert.FromBase64String throws a FormatException on a payload that is
						// not valid Base64.
						if (header.IndexOf(ReferenceFactory.SelectSymbol(84724)) != -1)
						{
							byte[] imageBytes = Convert.FromBase64String(data);

							MemoryStream imageStream = new MemoryStream(imageBytes);

							// Both header checks run in turn, so if a header contains more than
							// one checked symbol, the PdfJpegImage made second replaces the
							// PdfPngImage; with neither present the image stays null.
							if (header.IndexOf(ReferenceFactory.SelectSymbol(84737)) != -1)
							{
								image = new PdfPngImage(imageStream);
							}
							if (header.IndexOf(ReferenceFactory.SelectSymbol(84756)) != -1 || header.IndexOf(ReferenceFactory.SelectSymbol(84775)) != -1)
							{
								image = new PdfJpegImage(imageStream);
							}
						}
					}
				}
			}

			if ((image != null))
			{
				// The same symbol serves as the attribute holding the mask reference and as the
				// required element name of the mask node.
				XmlNode mask = SelectSymbol(node, new XmlName(ReferenceFactory.SelectSymbol(84703)), ReferenceFactory.SelectSymbol(84703));
				if ((mask != null))
				{
					if ((mask.ChildNodes.Count > 0))
					{
						if ((mask.ChildNodes[0].Name.Value == ReferenceFactory.SelectSymbol(74136)))
						{
							// The mask's first child is decoded recursively with the same
							// attributeName, and that call will in turn look for a mask of its
							// own.
							PdfImage maskImage = IncreaseControl(mask.ChildNodes[0], attributeName, elementName);
							if (maskImage != null)
							{
								// Only an 8-bit image with one colour component becomes a
								// PdfSoftMask; any other decoded mask is ignored and the image is
								// returned without one.
								if (maskImage.BitsPerComponent == 8)
								{
									if (maskImage.ColorSpace.ColorComponentCount == 1)
									{
										image.Mask = new PdfSoftMask(maskImage);
									}
								}
							}
						}
					}
				}
			}

			return image;
		}

		/// <summary>
		/// Resolves a gradient element of either of two names by id, using the same ancestor and
		/// container search as SelectSymbol. If the found gradient carries a link attribute, the
		/// link is followed recursively, the listed attributes are copied from the referencing
		/// gradient onto the linked one, and the linked node is returned, so its stop children are
		/// what get drawn.
		/// </summary>
		internal static XmlNode ViewQueue(XmlNode node, XmlName attributeName)
		{
			XmlNode gradient = null;
			XmlName idName = new XmlName(ReferenceFactory.SelectSymbol(84689));

			string reference = null;
			if ((node.Attributes.TryGetValue(attributeName, out reference)))
			{
				if ((reference.StartsWith(ReferenceFactory.SelectSymbol(84694))))
				{
					reference = reference.Substring(4, reference.Length - 5);
				}

				if ((reference.StartsWith(ReferenceFactory.SelectSymbol(66248))))
				{
					reference = reference.Substring(1);
				}

				for (XmlNode parent = node.ParentNode; parent != null; parent = parent.ParentNode)
				{
					for (int i = 0; i < parent.ChildNodes.Count; i++)
					{
						// A direct child counts only when its name is one of the two gradient
						// names.
						if (parent.ChildNodes[i].Name.Value == ReferenceFactory.SelectSymbol(84805) || parent.ChildNodes[i].Name.Value == ReferenceFactory.SelectSymbol(84834))
						{
							string id = null;
							parent.ChildNodes[i].Attributes.TryGetValue(idName, out id);
							if ((id == reference))
							{
								gradient = parent.ChildNodes[i];
								break;
							}
						}

						if (parent.ChildNodes[i].Name.Value == ReferenceFactory.SelectSymbol(83719))
						{
							XmlNode definitions = parent.ChildNodes[i];
							for (int j = 0; j < definitions.ChildNodes.Count; j++)
							{
								string id = null;
								definitions.ChildNodes[j].Attributes.TryGetValue(idName, out id);
								if ((definitions.ChildNodes[j].Name.Value == ReferenceFactory.SelectSymbol(84805) || definitions.ChildNodes[j].Name.Value == ReferenceFactory.SelectSymbol(84834)))
								{
									if (id == reference)
									{
										gradient = definitions.ChildNodes[j];
										break;
									}
								}
							}
						}
					}

					if (gradient != null)
					{
						break;
					}
				}
			}

			if (gradient != null)
			{
				XmlName linkName = new XmlName(ReferenceFactory.SelectSymbol(83752));
				// When a link attribute exists but cannot be resolved, the result becomes null
				// even though the referencing gradient itself was found.
				if (gradient.Attributes.ContainsKey(linkName))
				{
					// For a chain A → B → C, the inner call copies B's attributes onto C, then
					// this level copies A's onto C, so the nearest referencer's values win.
					XmlNode linkedGradient = ViewQueue(gradient, linkName);
					if (linkedGradient != null)
					{
						ConnectStub(gradient, linkedGradient, new string[]{ ReferenceFactory.SelectSymbol(84863), ReferenceFactory.SelectSymbol(84164), ReferenceFactory.SelectSymbol(84169), ReferenceFactory.SelectSymbol(84174), ReferenceFactory.SelectSymbol(84179), ReferenceFactory.SelectSymbol(84151), ReferenceFactory.SelectSymbol(84156), ReferenceFactory.SelectSymbol(84161), ReferenceFactory.SelectSymbol(84890), ReferenceFactory.SelectSymbol(84895) });
					}

					gradient = linkedGradient;
				}
			}

			return gradient;
		}

		/// <summary>
		/// Copies each listed attribute from source to target only when source has it; target
		/// values for other names are kept.
		/// </summary>
		private static void ConnectStub(XmlNode source, XmlNode target, string[] attributeNames)
		{
			for (int i = 0; i < attributeNames.Length; i++)
			{
				XmlName name = new XmlName(attributeNames[i]);
				if ((source.Attributes.ContainsKey(name)))
				{
					target.Attributes[name] = source.Attributes[name];
				}
			}
		}

		/// <summary>
		/// Returns defaultColor unless the reference resolves to a gradient with at least one
		/// child; that child check also ensures HideDockingPane sees at least one stop.
		/// </summary>
		internal static PdfColor ToggleView(XmlNode node, XmlName attributeName, PdfVisualRectangle bounds, PdfColor defaultColor)
		{
			PdfColor color = defaultColor;

			XmlNode gradient = ViewQueue(node, attributeName);
			if (gradient != null && gradient.ChildNodes.Count > 0)
			{
				// The element name picks the shading kind: the first name gives an axial shading,
				// the second a radial one.
				if (gradient.Name.Value == ReferenceFactory.SelectSymbol(84805))
				{
					color = CloneLine(gradient, bounds);
				}
				if (gradient.Name.Value == ReferenceFactory.SelectSymbol(84834))
				{
					color = ReduceSymbol(gradient, bounds);
				}
			}

			return color;
		}

		/// <summary>
		/// Builds an axial shading pattern from four coordinates, defaulting to (0,0) to (1,0).
		/// Returns a pattern colour rather than a plain colour, which SplitDomain later turns into
		/// a pattern pen or brush.
		/// </summary>
		private static PdfColor CloneLine(XmlNode gradient, PdfVisualRectangle bounds)
		{
			double x1 = JoinFile(gradient, new XmlName(ReferenceFactory.SelectSymbol(84164)), 0);
			double y1 = JoinFile(gradient, new XmlName(ReferenceFactory.SelectSymbol(84169)), 0);
			double x2 = JoinFile(gradient, new XmlName(ReferenceFactory.SelectSymbol(84174)), 1);
			double y2 = JoinFile(gradient, new XmlName(ReferenceFactory.SelectSymbol(84179)), 0);

			// TryGetValue overwrites units even when the attribute is absent, which is why the
			// default is assigned again below.
			string units = ReferenceFactory.SelectSymbol(84900);
			if ((!(gradient.Attributes.TryGetValue(new XmlName(ReferenceFactory.SelectSymbol(84863)), out units))))
			{
				units = ReferenceFactory.SelectSymbol(84900);
			}

			// Only the default units symbol treats coordinates as fractions of bounds; with Left
			// 10, Top 20, Width 200, Height 100 the defaults become start (10,20) and end
			// (210,20), a horizontal run along the top edge. Any other units value leaves the
			// coordinates as given.
			if (units == ReferenceFactory.SelectSymbol(84900))
			{
				x1 = bounds.Left + bounds.Width * x1;
				y1 = bounds.Top + bounds.Height * y1;
				x2 = bounds.Left + bounds.Width * x2;
				y2 = bounds.Top + bounds.Height * y2;
			}

			PdfFunction function = HideDockingPane(gradient);

			PdfAxialShading shading = new PdfAxialShading();
			// Extending both ends fills the area beyond the end points with the end colours
			// instead of leaving it unpainted.
			shading.ExtendStart = true;
			shading.ExtendEnd = true;
			shading.ColorSpace = PdfRgbColorSpace.Instance;
			shading.Function = function;

			shading.StartPoint = new PdfPoint(x1, y1);
			shading.EndPoint = new PdfPoint(x2, y2);

			PdfShadingPattern pattern = new PdfShadingPattern(shading);
			PdfPatternColorSpace patternColorSpace = new PdfPatternColorSpace(pattern);

			PdfPatternColor patternColor = new PdfPatternColor(patternColorSpace);

			return patternColor;
		}

		/// <summary>
		/// Builds a radial shading pattern that grows from a zero-radius circle at the focus point
		/// to a circle of the given radius at the centre.
		/// </summary>
		private static PdfColor ReduceSymbol(XmlNode gradient, PdfVisualRectangle bounds)
		{
			double centerX = JoinFile(gradient, new XmlName(ReferenceFactory.SelectSymbol(84151)), 0);
			double centerY = JoinFile(gradient, new XmlName(ReferenceFactory.SelectSymbol(84156)), 0);
			double radius = JoinFile(gradient, new XmlName(ReferenceFactory.SelectSymbol(84161)), 0.5);
			double focusX = JoinFile(gradient, new XmlName(ReferenceFactory.SelectSymbol(84890)), 1);
			double focusY = JoinFile(gradient, new XmlName(ReferenceFactory.SelectSymbol(84895)), 1);

			string units = ReferenceFactory.SelectSymbol(84900);
			if ((!(gradient.Attributes.TryGetValue(new XmlName(ReferenceFactory.SelectSymbol(84863)), out units))))
			{
				units = ReferenceFactory.SelectSymbol(84900);
			}

			if (units == ReferenceFactory.SelectSymbol(84900))
			{
				centerX = bounds.Left + bounds.Width * centerX;
				centerY = bounds.Top + bounds.Height * centerY;
				// The radius scales by width only, so with Width 200 and Height 100 the default
				// 0.5 gives 100 in both directions.
				radius = bounds.Width * radius;
				focusX = bounds.Left + bounds.Width * focusX;
				focusY = bounds.Top + bounds.Height * focusY;
			}

			PdfFunction function = HideDockingPane(gradient);

			PdfRadialShading shading = new PdfRadialShading();
			shading.ExtendStart = true;
			shading.ExtendEnd = true;
			shading.ColorSpace = PdfRgbColorSpace.Instance;
			shading.Function = function;

			shading.StartCircleCenter = new PdfPoint(focusX, focusY);
			shading.StartCircleRadius = 0;
			shading.EndCircleCenter = new PdfPoint(centerX, centerY);
			shading.EndCircleRadius = radius;

			PdfShadingPattern pattern = new PdfShadingPattern(shading);
			PdfPatternColorSpace patternColorSpace = new PdfPatternColorSpace(pattern);

			PdfPatternColor patternColor = new PdfPatternColor(patternColorSpace);

			return patternColor;
		}

		private static PdfFunction HideDockingPane(XmlNode gradient)
		{
			PdfFunction function = null;

			// The two lists stay parallel: entry i of offsets belongs to entry i of colors.
			var offsets = new List<double>();
			var colors = new List<PdfColor>();

			for (int i = 0; i < gradient.ChildNodes.Count; i++)
			{
				XmlNode stop = gradient.ChildNodes[i];

				bool isPercent = false;

				// Here a percentage offset is divided by 100, so "50" with the percent suffix
				// becomes 0.5; other JoinFile callers do not divide.
				double offset = JoinFile(stop, new XmlName(ReferenceFactory.SelectSymbol(84935)), 0, out isPercent);
				if ((isPercent))
				{
					offset /= 100;
				}

				offsets.Add(offset);

				// A stop without a colour attribute is black.
				PdfColor stopColor = ToggleDisk(stop, new XmlName(ReferenceFactory.SelectSymbol(84948)), PdfRgbColor.Black);

				colors.Add(stopColor);
			}

			// Padding copies the first and last colours out to 0 and 1 so the function covers the
			// whole domain; stops at 0.2 red and 0.8 blue become offsets [0,0.2,0.8,1] with
			// colours [red,red,blue,blue].
			if (offsets[0] > 0)
			{
				offsets.Insert(0, 0);
				colors.Insert(0, colors[0]);
			}

			if (offsets[offsets.Count - 1] < 1)
			{
				offsets.Add(1);
				colors.Add(colors[colors.Count - 1]);
			}

			// With exactly two entries a single exponential function with exponent 1, a straight
			// linear blend from C0 to C1, is enough.
			if (offsets.Count == 2)
			{
				PdfExponentialFunction exponentialFunction = new PdfExponentialFunction();
				exponentialFunction.Exponent = 1;
				exponentialFunction.Domain = new double[]{ 0, 1 };
				exponentialFunction.C0 = colors[0].SaveSelection;
				exponentialFunction.C1 = colors[1].SaveSelection;
				function = exponentialFunction;
			}
			else
			{
				PdfStitchingFunction stitchingFunction = new PdfStitchingFunction();
				stitchingFunction.Domain = new double[]{ 0, 1 };

				var encode = new List<double>();
				// Each neighbouring colour pair gets its own linear sub-function; the padded
				// example above yields three of them.
				for (int i = 0; i < colors.Count - 1; i++)
				{
					PdfExponentialFunction exponentialFunction = new PdfExponentialFunction();
					exponentialFunction.Exponent = 1;
					exponentialFunction.Domain = new double[]{ 0, 1 };
					exponentialFunction.C0 = colors[i].SaveSelection;
					exponentialFunction.C1 = colors[i + 1].SaveSelection;
					stitchingFunction.Functions.Add(exponentialFunction);

					// Each Encode pair [0,1] maps a sub-function's slice of the domain onto that
					// function's full [0,1] input.
					encode.Add(0);
					encode.Add(1);
				}

				stitchingFunction.Encode = encode.ToArray();

				// Bounds are the interior offsets only, so n colours give n-1 sub-functions and
				// n-2 bounds; the example above yields [0.2,0.8].
				offsets.RemoveAt(offsets.Count - 1);
				offsets.RemoveAt(0);
				stitchingFunction.Bounds = offsets.ToArray();

				function = stitchingFunction;
			}

			return function;
		}

		/// <summary>
		/// Resolves stroke and fill properties through SaveSelection and returns a pen and a brush,
		/// either of which may be null. Gradient references produce pattern pens and brushes; line
		/// cap, join and dash settings are read for every call but applied only when a pen is
		/// created.
		/// </summary>
		internal static void SplitDomain(XmlNode node, XmlName strokeName, XmlName fillName, PdfVisualRectangle bounds, out PdfPen pen, out PdfBrush brush)
		{
			PdfColor strokeColor = null;
			string strokeValue = SaveSelection(node, strokeName);
			// A stroke value beginning with this symbol is treated as a gradient reference; any
			// other text is parsed as a colour with a null default.
			if (strokeValue.StartsWith(ReferenceFactory.SelectSymbol(84969)))
			{
				strokeColor = ToggleView(node, strokeName, bounds, null);
			}
			else
			{
				// An absent stroke reaches SelectNode as the empty string and keeps the null
				// default, so no pen is produced.
				strokeColor = SelectNode(strokeValue, null);
			}

			string strokeWidthValue = SaveSelection(node, new XmlName(ReferenceFactory.SelectSymbol(84976)));
			double strokeWidth = 1.0;
			// An unparsable width yields 0 from NavigateTextFile, which later suppresses the pen.
			if (strokeWidthValue.Length > 0)
			{
				strokeWidth = NavigateTextFile(strokeWidthValue, strokeWidth);
			}

			string lineCapValue = SaveSelection(node, new XmlName(ReferenceFactory.SelectSymbol(85001)));
			PdfLineCap lineCap = PdfLineCap.Flat;
			if (lineCapValue.Length > 0)
			{
				lineCap = ToggleStore(lineCapValue, lineCap);
			}

			string lineJoinValue = SaveSelection(node, new XmlName(ReferenceFactory.SelectSymbol(85030)));
			PdfLineJoin lineJoin = PdfLineJoin.Miter;
			if (lineJoinValue.Length > 0)
			{
				lineJoin = TestDisk(lineJoinValue, lineJoin);
			}

			string dashOffsetValue = SaveSelection(node, new XmlName(ReferenceFactory.SelectSymbol(85061)));
			double dashOffset = 0;
			if (dashOffsetValue.Length > 0)
			{
				// An unparsable offset leaves 0, the value TryParse writes on failure.
				double.TryParse(dashOffsetValue, NumberStyles.Float, CultureInfo.InvariantCulture, out dashOffset);
			}

			string dashPatternValue = SaveSelection(node, new XmlName(ReferenceFactory.SelectSymbol(85096)));
			double[] dashPattern = null;
			if (dashPatternValue.Length > 0)
			{
				var dashes = new List<double>(8);
				// Splitting on both comma and space leaves empty parts that fail to parse and are
				// skipped: "5, 3" splits to ["5","","3"] and gives [5,3].
				string[] dashParts = dashPatternValue.Split(new char[]{ ',', ' ' });
				double dash = 0;
				for (int i = 0; i < dashParts.Length; i++)
				{
					if ((double.TryParse(dashParts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out dash)))
					{
						dashes.Add(dash);
					}
				}

				dashPattern = dashes.ToArray();
			}

			// Fill defaults to black, so an absent fill still paints black, while the no-colour
			// value from SelectNode yields null and no brush.
			PdfColor fillColor = PdfRgbColor.Black;
			string fillValue = SaveSelection(node, fillName);
			if (fillValue.StartsWith(ReferenceFactory.SelectSymbol(84969)))
			{
				fillColor = ToggleView(node, fillName, bounds, null);
			}
			else
			{
				fillColor = SelectNode(fillValue, PdfRgbColor.Black);
			}

			string opacityValue = SaveSelection(node, new XmlName(ReferenceFactory.SelectSymbol(84213)));
			double opacity = 1;
			if (opacityValue.Length > 0)
			{
				if ((!(double.TryParse(opacityValue, NumberStyles.Float, CultureInfo.InvariantCulture, out opacity))))
				{
					opacity = 1;
				}
			}

			// Only an exact zero opacity removes the brush; any other value is not applied to the
			// brush in this method.
			if (opacity == 0)
			{
				fillColor = null;
			}

			if ((fillColor != null))
			{
				if ((fillColor.ColorSpace.Type != PdfColorSpaceType.Pattern))
				{
					brush = new PdfBrush(fillColor);
				}
				else
				{
					brush = new PdfPatternBrush(fillColor as PdfPatternColor);
				}
			}
			else
				brush = null;

			// A pen needs both a colour and a non-zero width.
			if ((strokeColor != null) && strokeWidth != 0)
			{
				if ((strokeColor.ColorSpace.Type != PdfColorSpaceType.Pattern))
				{
					pen = new PdfPen(strokeColor, strokeWidth);
				}
				else
				{
					pen = new PdfPatternPen(strokeColor as PdfPatternColor, strokeWidth);
				}
			}
			else
				pen = null;

			if ((pen != null))
			{
				pen.LineCap = lineCap;
				pen.LineJoin = lineJoin;
				pen.DashOffset = dashOffset;
				pen.DashPattern = dashPattern;
			}
		}

		internal static PdfLineCap ToggleStore(string value, PdfLineCap lineCap)
		{
			// The first symbol keeps the incoming value explicitly; unrecognised text keeps it
			// too, so the caller's default survives bad input.
			if (value != ReferenceFactory.SelectSymbol(85129))
			{
				if (value == ReferenceFactory.SelectSymbol(85138))
				{
					lineCap = PdfLineCap.Round;
				}
				else if (value == ReferenceFactory.SelectSymbol(85149))
				{
					lineCap = PdfLineCap.Square;
				}
			}

			return lineCap;
		}

		internal static PdfLineJoin TestDisk(string value, PdfLineJoin lineJoin)
		{
			// Mirrors ToggleStore: the first symbol and unknown text keep the given join, and the
			// rounding symbol is shared with the cap parser.
			if (value != ReferenceFactory.SelectSymbol(85162))
			{
				if (value == ReferenceFactory.SelectSymbol(85138))
				{
					lineJoin = PdfLineJoin.Round;
				}
				else if (value == ReferenceFactory.SelectSymbol(85173))
				{
					lineJoin = PdfLineJoin.Bevel;
				}
			}

			return lineJoin;
		}

		internal static double NavigateTextFile(string value, double defaultValue)
		{
			// Forwards 0 as the default and drops the percent flag, so the defaultValue passed
			// here does not affect the result.
			bool isPercent;

			return NavigateTextFile(value, 0, out isPercent);
		}

		/// <summary>
		/// Parses a length with an optional percent marker and an optional two-character unit
		/// suffix and returns number × scale.
		/// </summary>
		internal static double NavigateTextFile(string value, double defaultValue, out bool isPercent)
		{
			isPercent = false;
			double length = defaultValue;
			double scale = 1;

			// Trimming first lets suffix checks work on values padded with spaces such as " 12 ".
			value = value.Trim();

			// The percent marker is removed and reported through isPercent, but the scale stays 1;
			// callers decide whether to divide by 100.
			if (value.EndsWith(ReferenceFactory.SelectSymbol(84712)))
			{
				scale = 1;
				isPercent = true;
				value = value.Substring(0, value.Length - 1);
			}

			// Only the first matching suffix applies. Three suffixes carry fixed factors and the
			// other three only strip their two characters, so 2 followed by the suffix checked
			// third gives 144.
			if (value.EndsWith(ReferenceFactory.SelectSymbol(85184)))
			{
				scale = 28.346456692913385;
				value = value.Substring(0, value.Length - 2);
			}
			else if (value.EndsWith(ReferenceFactory.SelectSymbol(85189)))
			{
				scale = 2.834645669291339;
				value = value.Substring(0, value.Length - 2);
			}
			else if (value.EndsWith(ReferenceFactory.SelectSymbol(85194)))
			{
				scale = 72.0;
				value = value.Substring(0, value.Length - 2);
			}
			else if (value.EndsWith(ReferenceFactory.SelectSymbol(85199)))
			{
				scale = 1;
				value = value.Substring(0, value.Length - 2);
			}
			else if (value.EndsWith(ReferenceFactory.SelectSymbol(85204)))
			{
				scale = 1;
				value = value.Substring(0, value.Length - 2);
			}
			else if (value.EndsWith(ReferenceFactory.SelectSymbol(85209)))
			{
				scale = 1;
				value = value.Substring(0, value.Length - 2);
			}

			// An unparsable number gives 0, because TryParse writes 0 on failure and replaces the
			// default assigned above.
			double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out length);

			return length * scale;
		}

		internal static double JoinFile(XmlNode node, XmlName attributeName, double defaultValue)
		{
			bool isPercent = false;

			return JoinFile(node, attributeName, defaultValue, out isPercent);
		}

		/// <summary>
		/// The default is returned only when the attribute is missing; a present but unparsable
		/// value gives 0 through NavigateTextFile.
		/// </summary>
		internal static double JoinFile(XmlNode node, XmlName attributeName, double defaultValue, out bool isPercent)
		{
			isPercent = false;
			double length = defaultValue;

			string value = null;
			if ((node.Attributes.TryGetValue(attributeName, out value)))
			{
				length = NavigateTextFile(value, defaultValue, out isPercent);
			}

			return length;
		}

		/// <summary>
		/// Parses a list of lengths separated by spaces or semicolons; "1 2;3" gives [1,2,3]. A
		/// missing attribute returns the caller's defaultValues array itself rather than a copy.
		/// </summary>
		internal static double[] ProcessXmlFile(XmlNode node, XmlName attributeName, double[] defaultValues)
		{
			double[] lengths = defaultValues;

			string value = null;
			if ((node.Attributes.TryGetValue(attributeName, out value)))
			{
				string[] parts = value.Split(new char[]{ ' ', ';' });

				// Doubled separators create empty parts that parse to 0, so each separator adds an
				// entry and the array length follows the separator count.
				lengths = new double[parts.Length];
				for (int i = 0; i < parts.Length; i++)
				{
					lengths[i] = NavigateTextFile(parts[i], double.NaN);
				}
			}

			return lengths;
		}

		/// <summary>
		/// Missing attribute keeps defaultColor; otherwise the text goes to SelectNode with that
		/// default.
		/// </summary>
		internal static PdfColor ToggleDisk(XmlNode node, XmlName attributeName, PdfColor defaultColor)
		{
			PdfColor color = defaultColor;

			string value = null;
			if ((node.Attributes.TryGetValue(attributeName, out value)))
			{
				color = SelectNode(value, color);
			}

			return color;
		}

		/// <summary>
		/// Turns colour text into a PdfRgbColor: the no-colour symbol gives null, empty text keeps
		/// the default, and hex, functional and named forms are recognised. Unrecognised text also
		/// keeps the default.
		/// </summary>
		internal static PdfColor SelectNode(string value, PdfColor defaultColor)
		{
			PdfColor color = defaultColor;

			value = value.Trim();
			// The no-colour symbol returns null whatever default the caller supplied.
			if (value == ReferenceFactory.SelectSymbol(83931))
			{
				color = null;
			}
			else if (value != "")
			{
				if ((value.StartsWith(ReferenceFactory.SelectSymbol(66248))))
				{
					int red = 0;
					int green = 0;
					int blue = 0;

					// Seven characters mean two hex digits per channel; any other length takes one
					// digit per channel.
					int digits = (value.Length == 7 ? 2 : 1);

					int.TryParse(value.Substring(1, digits), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out red);
					int.TryParse(value.Substring(1 + digits, digits), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out green);
					int.TryParse(value.Substring(1 + 2 * digits, digits), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out blue);
					// A single digit is doubled into both nibbles, so the marker followed by "f08"
					// gives (255, 0, 136). Invalid hex digits leave a channel at 0.
					if (digits == 1)
					{
						red = red * 16 + red;
						green = green * 16 + green;
						blue = blue * 16 + blue;
					}

					color = new PdfRgbColor((byte)red, (byte)green, (byte)blue);
				}
				else if (value.StartsWith(ReferenceFactory.SelectSymbol(85214)))
				{
					// The functional form drops its first three characters and two further
					// symbols, then needs exactly three comma-separated integers; any other count
					// keeps the default, and an unparsable component becomes 0.
					value = value.Substring(3);

					value = value.Replace(ReferenceFactory.SelectSymbol(30663), "");
					value = value.Replace(ReferenceFactory.SelectSymbol(30666), "");

					string[] components = value.Split(new char[]{ ',' }, StringSplitOptions.RemoveEmptyEntries);
					if ((components.Length == 3))
					{
						int red = 0;
						int green = 0;
						int blue = 0;

						int.TryParse(components[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out red);
						int.TryParse(components[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out green);
						int.TryParse(components[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out blue);

						color = new PdfRgbColor((byte)red, (byte)green, (byte)blue);
					}
				}
				else if (value == ReferenceFactory.SelectSymbol(85221))
				{
					// From here on each symbol maps to one fixed RGB triple; several symbols share
					// a triple, and text matching none of them falls through to the default.
					color = new PdfRgbColor(240, 248, 255);
				}
				else if (value == ReferenceFactory.SelectSymbol(85240))
				{
					color = new PdfRgbColor(250, 235, 215);
				}
				else if (value == ReferenceFactory.SelectSymbol(85265))
				{
					color = new PdfRgbColor(0, 255, 255);
				}
				else if (value == ReferenceFactory.SelectSymbol(85274))
				{
					color = new PdfRgbColor(127, 255, 212);
				}
				else if (value == ReferenceFactory.SelectSymbol(85295))
				{
					color = new PdfRgbColor(240, 255, 255);
				}
				else if (value == ReferenceFactory.SelectSymbol(85306))
				{
					color = new PdfRgbColor(245, 245, 220);
				}
				else if (value == ReferenceFactory.SelectSymbol(85317))
				{
					color = new PdfRgbColor(255, 228, 196);
				}
				else if (value == ReferenceFactory.SelectSymbol(85330))
				{
					color = new PdfRgbColor(0, 0, 0);
				}
				else if (value == ReferenceFactory.SelectSymbol(85341))
				{
					color = new PdfRgbColor(255, 235, 205);
				}
				else if (value == ReferenceFactory.SelectSymbol(85370))
				{
					color = new PdfRgbColor(0, 0, 255);
				}
				else if (value == ReferenceFactory.SelectSymbol(85379))
				{
					color = new PdfRgbColor(138, 43, 226);
				}
				else if (value == ReferenceFactory.SelectSymbol(85400))
				{
					color = new PdfRgbColor(165, 42, 42);
				}
				else if (value == ReferenceFactory.SelectSymbol(85411))
				{
					color = new PdfRgbColor(222, 184, 135);
				}
				else if (value == ReferenceFactory.SelectSymbol(85430))
				{
					color = new PdfRgbColor(95, 158, 160);
				}
				else if (value == ReferenceFactory.SelectSymbol(85449))
				{
					color = new PdfRgbColor(127, 255, 0);
				}
				else if (value == ReferenceFactory.SelectSymbol(85470))
				{
					color = new PdfRgbColor(210, 105, 30);
				}
				else if (value == ReferenceFactory.SelectSymbol(85489))
				{
					color = new PdfRgbColor(255, 127, 80);
				}
				else if (value == ReferenceFactory.SelectSymbol(85500))
				{
					color = new PdfRgbColor(100, 149, 237);
				}
				else if (value == ReferenceFactory.SelectSymbol(85529))
				{
					color = new PdfRgbColor(255, 248, 220);
				}
				else if (value == ReferenceFactory.SelectSymbol(85546))
				{
					color = new PdfRgbColor(220, 20, 60);
				}
				else if (value == ReferenceFactory.SelectSymbol(85561))
				{
					color = new PdfRgbColor(0, 255, 255);
				}
				else if (value == ReferenceFactory.SelectSymbol(85570))
				{
					color = new PdfRgbColor(0, 0, 139);
				}
				else if (value == ReferenceFactory.SelectSymbol(85587))
				{
					color = new PdfRgbColor(0, 139, 139);
				}
				else if (value == ReferenceFactory.SelectSymbol(85604))
				{
					color = new PdfRgbColor(184, 134, 11);
				}
				else if (value == ReferenceFactory.SelectSymbol(85631))
				{
					color = new PdfRgbColor(169, 169, 169);
				}
				else if (value == ReferenceFactory.SelectSymbol(85648))
				{
					color = new PdfRgbColor(0, 100, 0);
				}
				else if (value == ReferenceFactory.SelectSymbol(85667))
				{
					color = new PdfRgbColor(169, 169, 169);
				}
				else if (value == ReferenceFactory.SelectSymbol(85684))
				{
					color = new PdfRgbColor(189, 183, 107);
				}
				else if (value == ReferenceFactory.SelectSymbol(85703))
				{
					color = new PdfRgbColor(139, 0, 139);
				}
				else if (value == ReferenceFactory.SelectSymbol(85726))
				{
					color = new PdfRgbColor(85, 107, 47);
				}
				else if (value == ReferenceFactory.SelectSymbol(85755))
				{
					color = new PdfRgbColor(255, 140, 0);
				}
				else if (value == ReferenceFactory.SelectSymbol(85776))
				{
					color = new PdfRgbColor(153, 50, 204);
				}
				else if (value == ReferenceFactory.SelectSymbol(85797))
				{
					color = new PdfRgbColor(139, 0, 0);
				}
				else if (value == ReferenceFactory.SelectSymbol(85812))
				{
					color = new PdfRgbColor(233, 150, 122);
				}
				else if (value == ReferenceFactory.SelectSymbol(85833))
				{
					color = new PdfRgbColor(143, 188, 143);
				}
				else if (value == ReferenceFactory.SelectSymbol(85858))
				{
					color = new PdfRgbColor(72, 61, 139);
				}
				else if (value == ReferenceFactory.SelectSymbol(85885))
				{
					color = new PdfRgbColor(47, 79, 79);
				}
				else if (value == ReferenceFactory.SelectSymbol(85912))
				{
					color = new PdfRgbColor(47, 79, 79);
				}
				else if (value == ReferenceFactory.SelectSymbol(85939))
				{
					color = new PdfRgbColor(0, 206, 209);
				}
				else if (value == ReferenceFactory.SelectSymbol(85966))
				{
					color = new PdfRgbColor(148, 0, 211);
				}
				else if (value == ReferenceFactory.SelectSymbol(85987))
				{
					color = new PdfRgbColor(255, 20, 147);
				}
				else if (value == ReferenceFactory.SelectSymbol(86004))
				{
					color = new PdfRgbColor(0, 191, 255);
				}
				else if (value == ReferenceFactory.SelectSymbol(86027))
				{
					color = new PdfRgbColor(105, 105, 105);
				}
				else if (value == ReferenceFactory.SelectSymbol(86042))
				{
					color = new PdfRgbColor(105, 105, 105);
				}
				else if (value == ReferenceFactory.SelectSymbol(86057))
				{
					color = new PdfRgbColor(30, 144, 255);
				}
				else if (value == ReferenceFactory.SelectSymbol(86078))
				{
					color = new PdfRgbColor(178, 34, 34);
				}
				else if (value == ReferenceFactory.SelectSymbol(86097))
				{
					color = new PdfRgbColor(255, 250, 240);
				}
				else if (value == ReferenceFactory.SelectSymbol(86120))
				{
					color = new PdfRgbColor(34, 139, 34);
				}
				else if (value == ReferenceFactory.SelectSymbol(86143))
				{
					color = new PdfRgbColor(255, 0, 255);
				}
				else if (value == ReferenceFactory.SelectSymbol(86158))
				{
					color = new PdfRgbColor(220, 220, 220);
				}
				else if (value == ReferenceFactory.SelectSymbol(86177))
				{
					color = new PdfRgbColor(248, 248, 255);
				}
				else if (value == ReferenceFactory.SelectSymbol(86198))
				{
					color = new PdfRgbColor(255, 215, 0);
				}
				else if (value == ReferenceFactory.SelectSymbol(86207))
				{
					color = new PdfRgbColor(218, 165, 32);
				}
				else if (value == ReferenceFactory.SelectSymbol(86226))
				{
					color = new PdfRgbColor(128, 128, 128);
				}
				else if (value == ReferenceFactory.SelectSymbol(86235))
				{
					color = new PdfRgbColor(0, 128, 0);
				}
				else if (value == ReferenceFactory.SelectSymbol(86246))
				{
					color = new PdfRgbColor(173, 255, 47);
				}
				else if (value == ReferenceFactory.SelectSymbol(86269))
				{
					color = new PdfRgbColor(128, 128, 128);
				}
				else if (value == ReferenceFactory.SelectSymbol(86278))
				{
					color = new PdfRgbColor(240, 255, 240);
				}
				else if (value == ReferenceFactory.SelectSymbol(86295))
				{
					color = new PdfRgbColor(255, 105, 180);
				}
				else if (value == ReferenceFactory.SelectSymbol(86310))
				{
					color = new PdfRgbColor(205, 92, 92);
				}
				else if (value == ReferenceFactory.SelectSymbol(86329))
				{
					color = new PdfRgbColor(75, 0, 130);
				}
				else if (value == ReferenceFactory.SelectSymbol(86342))
				{
					color = new PdfRgbColor(255, 255, 240);
				}
				else if (value == ReferenceFactory.SelectSymbol(86353))
				{
					color = new PdfRgbColor(240, 230, 140);
				}
				else if (value == ReferenceFactory.SelectSymbol(86364))
				{
					color = new PdfRgbColor(230, 230, 250);
				}
				else if (value == ReferenceFactory.SelectSymbol(86381))
				{
					color = new PdfRgbColor(255, 240, 245);
				}
				else if (value == ReferenceFactory.SelectSymbol(86408))
				{
					color = new PdfRgbColor(124, 252, 0);
				}
				else if (value == ReferenceFactory.SelectSymbol(86427))
				{
					color = new PdfRgbColor(255, 250, 205);
				}
				else if (value == ReferenceFactory.SelectSymbol(86452))
				{
					color = new PdfRgbColor(173, 216, 230);
				}
				else if (value == ReferenceFactory.SelectSymbol(86471))
				{
					color = new PdfRgbColor(240, 128, 128);
				}
				else if (value == ReferenceFactory.SelectSymbol(86492))
				{
					color = new PdfRgbColor(224, 255, 255);
				}
				else if (value == ReferenceFactory.SelectSymbol(86511))
				{
					color = new PdfRgbColor(250, 250, 210);
				}
				else if (value == ReferenceFactory.SelectSymbol(86552))
				{
					color = new PdfRgbColor(211, 211, 211);
				}
				else if (value == ReferenceFactory.SelectSymbol(86571))
				{
					color = new PdfRgbColor(144, 238, 144);
				}
				else if (value == ReferenceFactory.SelectSymbol(86592))
				{
					color = new PdfRgbColor(211, 211, 211);
				}
				else if (value == ReferenceFactory.SelectSymbol(86611))
				{
					color = new PdfRgbColor(255, 182, 193);
				}
				else if (value == ReferenceFactory.SelectSymbol(86630))
				{
					color = new PdfRgbColor(255, 160, 122);
				}
				else if (value == ReferenceFactory.SelectSymbol(86653))
				{
					color = new PdfRgbColor(32, 178, 170);
				}
				else if (value == ReferenceFactory.SelectSymbol(86680))
				{
					color = new PdfRgbColor(135, 206, 250);
				}
				else if (value == ReferenceFactory.SelectSymbol(86705))
				{
					color = new PdfRgbColor(119, 136, 153);
				}
				else if (value == ReferenceFactory.SelectSymbol(86734))
				{
					color = new PdfRgbColor(119, 136, 153);
				}
				else if (value == ReferenceFactory.SelectSymbol(86763))
				{
					color = new PdfRgbColor(176, 196, 222);
				}
				else if (value == ReferenceFactory.SelectSymbol(86792))
				{
					color = new PdfRgbColor(255, 255, 224);
				}
				else if (value == ReferenceFactory.SelectSymbol(86815))
				{
					color = new PdfRgbColor(0, 255, 0);
				}
				else if (value == ReferenceFactory.SelectSymbol(86824))
				{
					color = new PdfRgbColor(50, 205, 50);
				}
				else if (value == ReferenceFactory.SelectSymbol(86843))
				{
					color = new PdfRgbColor(250, 240, 230);
				}
				else if (value == ReferenceFactory.SelectSymbol(86854))
				{
					color = new PdfRgbColor(255, 0, 255);
				}
				else if (value == ReferenceFactory.SelectSymbol(86869))
				{
					color = new PdfRgbColor(128, 0, 0);
				}
				else if (value == ReferenceFactory.SelectSymbol(86882))
				{
					color = new PdfRgbColor(102, 205, 170);
				}
				else if (value == ReferenceFactory.SelectSymbol(86915))
				{
					color = new PdfRgbColor(0, 0, 205);
				}
				else if (value == ReferenceFactory.SelectSymbol(86936))
				{
					color = new PdfRgbColor(186, 85, 211);
				}
				else if (value == ReferenceFactory.SelectSymbol(86961))
				{
					color = new PdfRgbColor(147, 112, 219);
				}
				else if (value == ReferenceFactory.SelectSymbol(86986))
				{
					color = new PdfRgbColor(60, 179, 113);
				}
				else if (value == ReferenceFactory.SelectSymbol(87015))
				{
					color = new PdfRgbColor(123, 104, 238);
				}
				else if (value == ReferenceFactory.SelectSymbol(87046))
				{
					color = new PdfRgbColor(0, 250, 154);
				}
				else if (value == ReferenceFactory.SelectSymbol(87081))
				{
					color = new PdfRgbColor(72, 209, 204);
				}
				else if (value == ReferenceFactory.SelectSymbol(87112))
				{
					color = new PdfRgbColor(199, 21, 133);
				}
				else if (value == ReferenceFactory.SelectSymbol(87143))
				{
					color = new PdfRgbColor(25, 25, 112);
				}
				else if (value == ReferenceFactory.SelectSymbol(87168))
				{
					color = new PdfRgbColor(245, 255, 250);
				}
				else if (value == ReferenceFactory.SelectSymbol(87187))
				{
					color = new PdfRgbColor(255, 228, 225);
				}
				else if (value == ReferenceFactory.SelectSymbol(87206))
				{
					color = new PdfRgbColor(255, 228, 181);
				}
				else if (value == ReferenceFactory.SelectSymbol(87223))
				{
					color = new PdfRgbColor(255, 222, 173);
				}
				else if (value == ReferenceFactory.SelectSymbol(87246))
				{
					color = new PdfRgbColor(0, 0, 128);
				}
				else if (value == ReferenceFactory.SelectSymbol(87255))
				{
					color = new PdfRgbColor(253, 245, 230);
				}
				else if (value == ReferenceFactory.SelectSymbol(87270))
				{
					color = new PdfRgbColor(128, 128, 0);
				}
				else if (value == ReferenceFactory.SelectSymbol(87281))
				{
					color = new PdfRgbColor(107, 142, 35);
				}
				else if (value == ReferenceFactory.SelectSymbol(87300))
				{
					color = new PdfRgbColor(255, 165, 0);
				}
				else if (value == ReferenceFactory.SelectSymbol(87313))
				{
					color = new PdfRgbColor(255, 69, 0);
				}
				else if (value == ReferenceFactory.SelectSymbol(87332))
				{
					color = new PdfRgbColor(218, 112, 214);
				}
				else if (value == ReferenceFactory.SelectSymbol(87345))
				{
					color = new PdfRgbColor(238, 232, 170);
				}
				else if (value == ReferenceFactory.SelectSymbol(87372))
				{
					color = new PdfRgbColor(152, 251, 152);
				}
				else if (value == ReferenceFactory.SelectSymbol(87391))
				{
					color = new PdfRgbColor(175, 238, 238);
				}
				else if (value == ReferenceFactory.SelectSymbol(87418))
				{
					color = new PdfRgbColor(219, 112, 147);
				}
				else if (value == ReferenceFactory.SelectSymbol(87445))
				{
					color = new PdfRgbColor(255, 239, 213);
				}
				else if (value == ReferenceFactory.SelectSymbol(87466))
				{
					color = new PdfRgbColor(255, 218, 185);
				}
				else if (value == ReferenceFactory.SelectSymbol(87485))
				{
					color = new PdfRgbColor(205, 133, 63);
				}
				else if (value == ReferenceFactory.SelectSymbol(87494))
				{
					color = new PdfRgbColor(255, 192, 203);
				}
				else if (value == ReferenceFactory.SelectSymbol(87503))
				{
					color = new PdfRgbColor(221, 160, 221);
				}
				else if (value == ReferenceFactory.SelectSymbol(87512))
				{
					color = new PdfRgbColor(176, 224, 230);
				}
				else if (value == ReferenceFactory.SelectSymbol(87533))
				{
					color = new PdfRgbColor(128, 0, 128);
				}
				else if (value == ReferenceFactory.SelectSymbol(87546))
				{
					color = new PdfRgbColor(255, 0, 0);
				}
				else if (value == ReferenceFactory.SelectSymbol(87553))
				{
					color = new PdfRgbColor(188, 143, 143);
				}
				else if (value == ReferenceFactory.SelectSymbol(87572))
				{
					color = new PdfRgbColor(65, 105, 225);
				}
				else if (value == ReferenceFactory.SelectSymbol(87591))
				{
					color = new PdfRgbColor(139, 69, 19);
				}
				else if (value == ReferenceFactory.SelectSymbol(87614))
				{
					color = new PdfRgbColor(250, 128, 114);
				}
				else if (value == ReferenceFactory.SelectSymbol(87627))
				{
					color = new PdfRgbColor(244, 164, 96);
				}
				else if (value == ReferenceFactory.SelectSymbol(87648))
				{
					color = new PdfRgbColor(46, 139, 87);
				}
				else if (value == ReferenceFactory.SelectSymbol(87665))
				{
					color = new PdfRgbColor(255, 245, 238);
				}
				else if (value == ReferenceFactory.SelectSymbol(87682))
				{
					color = new PdfRgbColor(160, 82, 45);
				}
				else if (value == ReferenceFactory.SelectSymbol(87695))
				{
					color = new PdfRgbColor(192, 192, 192);
				}
				else if (value == ReferenceFactory.SelectSymbol(87708))
				{
					color = new PdfRgbColor(135, 206, 235);
				}
				else if (value == ReferenceFactory.SelectSymbol(87723))
				{
					color = new PdfRgbColor(106, 90, 205);
				}
				else if (value == ReferenceFactory.SelectSymbol(87742))
				{
					color = new PdfRgbColor(112, 128, 144);
				}
				else if (value == ReferenceFactory.SelectSymbol(87761))
				{
					color = new PdfRgbColor(112, 128, 144);
				}
				else if (value == ReferenceFactory.SelectSymbol(87780))
				{
					color = new PdfRgbColor(255, 250, 250);
				}
				else if (value == ReferenceFactory.SelectSymbol(87789))
				{
					color = new PdfRgbColor(0, 255, 127);
				}
				else if (value == ReferenceFactory.SelectSymbol(87812))
				{
					color = new PdfRgbColor(70, 130, 180);
				}
				else if (value == ReferenceFactory.SelectSymbol(87831))
				{
					color = new PdfRgbColor(210, 180, 140);
				}
				else if (value == ReferenceFactory.SelectSymbol(87838))
				{
					color = new PdfRgbColor(0, 128, 128);
				}
				else if (value == ReferenceFactory.SelectSymbol(87847))
				{
					color = new PdfRgbColor(216, 191, 216);
				}
				else if (value == ReferenceFactory.SelectSymbol(87862))
				{
					color = new PdfRgbColor(255, 99, 71);
				}
				else if (value == ReferenceFactory.SelectSymbol(87875))
				{
					color = new PdfRgbColor(64, 224, 208);
				}
				else if (value == ReferenceFactory.SelectSymbol(87894))
				{
					color = new PdfRgbColor(238, 130, 238);
				}
				else if (value == ReferenceFactory.SelectSymbol(87907))
				{
					color = new PdfRgbColor(245, 222, 179);
				}
				else if (value == ReferenceFactory.SelectSymbol(87918))
				{
					color = new PdfRgbColor(255, 255, 255);
				}
				else if (value == ReferenceFactory.SelectSymbol(87929))
				{
					color = new PdfRgbColor(245, 245, 245);
				}
				else if (value == ReferenceFactory.SelectSymbol(87950))
				{
					color = new PdfRgbColor(255, 255, 0);
				}
				else if (value == ReferenceFactory.SelectSymbol(87963))
				{
					color = new PdfRgbColor(154, 205, 50);
				}
			}

			return color;
		}

		/// <summary>
		/// Parses declarations of the form "a: 1; b:2;" into {a:"1", b:"2"}, trimming keys and
		/// values. A trailing empty piece is skipped because its key is empty, and a repeated key
		/// keeps its last value.
		/// </summary>
		internal static Dictionary<string, string> SelectForm(string style)
		{
			var properties = new Dictionary<string, string>();

			string[] declarations = style.Split(new char[]{ ';' });
			string key = "";

			for (int i = 0; i < declarations.Length; i++)
			{
				string[] pair = declarations[i].Split(new char[]{ ':' });

				key = pair[0].Trim();
				if (key != "")
				{
					// Only the text between the first and second colon is kept, so "a:b:c" stores
					// "b" for key a.
					properties[key] = pair[1].Trim();
				}
			}

			return properties;
		}

		/// <summary>
		/// Builds a matrix from a list of operations, each a name followed by arguments in
		/// parentheses. A missing attribute returns null; a present one returns a newly constructed
		/// matrix that each recognised operation modifies in the order written.
		/// </summary>
		internal static PdfMatrix NavigateClient(XmlNode node, XmlName attributeName)
		{
			PdfMatrix matrix = null;

			string value = null;
			if ((node.Attributes.TryGetValue(attributeName, out value)))
			{
				matrix = new PdfMatrix();

				// Splitting on both parentheses and removing empty entries turns "op1(1 2) op2(3)"
				// into ["op1","1 2"," op2","3"], so even indices hold names and odd ones their
				// arguments.
				string[] parts = value.Split(new char[]{ '(', ')' }, StringSplitOptions.RemoveEmptyEntries);
				for (int i = 0; i < parts.Length - 1; i += 2)
				{
					string operation = parts[i].Trim();
					if (operation == ReferenceFactory.SelectSymbol(87986))
					{
						// Translation needs only the x argument; y defaults to 0, and both may
						// carry unit suffixes.
						string[] arguments = parts[i + 1].Trim().Split(new char[]{ ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);

						double offsetX = NavigateTextFile(arguments[0], 0);
						double offsetY = 0;
						if ((arguments.Length > 1))
						{
							offsetY = NavigateTextFile(arguments[1], 0);
						}

						matrix.Translate(offsetX, offsetY);
					}
					else if (operation == ReferenceFactory.SelectSymbol(88005))
					{
						string[] arguments = parts[i + 1].Trim().Split(new char[]{ ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);

						double angle = 0;
						// The angle is a plain number handed to Rotate unchanged.
						double.TryParse(arguments[0].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out angle);

						matrix.Rotate(angle);
					}
					else if (operation == ReferenceFactory.SelectSymbol(88018))
					{
						string[] arguments = parts[i + 1].Trim().Split(new char[]{ ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);

						double scaleX = 1;
						double.TryParse(arguments[0], NumberStyles.Float, CultureInfo.InvariantCulture, out scaleX);

						// A single argument scales both axes equally; a second one sets y, and an
						// unparsable second argument gives 0.
						double scaleY = scaleX;
						if ((arguments.Length > 1))
						{
							scaleY = 1;
							double.TryParse(arguments[1], NumberStyles.Float, CultureInfo.InvariantCulture, out scaleY);
						}

						matrix.Scale(scaleX, scaleY);
					}
					else if (operation == ReferenceFactory.SelectSymbol(88029))
					{
						// The six arguments form a full matrix; entries 1, 2, 4 and 5 go through
						// NavigateTextFile and may carry unit suffixes, while 0 and 3 are plain
						// numbers.
						string[] arguments = parts[i + 1].Trim().Split(new char[]{ ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);

						double m11 = 1;
						double.TryParse(arguments[0], NumberStyles.Float, CultureInfo.InvariantCulture, out m11);

						double m12 = NavigateTextFile(arguments[1], 0);
						double m21 = NavigateTextFile(arguments[2], 0);

						double m22 = 1;
						double.TryParse(arguments[3], NumberStyles.Float, CultureInfo.InvariantCulture, out m22);

						double dx = NavigateTextFile(arguments[4], 0);
						double dy = NavigateTextFile(arguments[5], 0);

						matrix.Multiply(new PdfMatrix(m11, m12, m21, m22, dx, dy));
					}
				}
			}

			return matrix;
		}

		/// <summary>
		/// Looks up a property value for a node, walking up the ancestors until one supplies it.
		/// Returns "" when no node, inline style or CSS rule provides the name.
		/// </summary>
		internal static string SaveSelection(XmlNode node, XmlName attributeName)
		{
			string value = "";

			var properties = new Dictionary<string, string>();

			XmlName classAttributeName = new XmlName(ReferenceFactory.SelectSymbol(88042));

			// On each node the direct attribute is recorded first, then inline style, then class
			// rules, then element-name rules, each filling only keys not yet set, so that is the
			// precedence within a node.
			for (XmlNode current = node; current != null; current = current.ParentNode)
			{
				if ((current.Attributes.TryGetValue(attributeName, out value)))
				{
					properties[attributeName.Value] = value;
				}

				// Every style key is collected, not just the requested one, so a key gathered from
				// an inner node keeps priority over the same key on an outer node.
				Dictionary<string, string> style = current.Style;
				if (style != null)
				{
					foreach (KeyValuePair<string, string> property in style)
					{
						if ((!(properties.ContainsKey(property.Key))))
						{
							properties[property.Key] = property.Value;
						}
					}
				}

				if (current.Document.Css != null)
				{
					string className = null;
					if ((current.Attributes.TryGetValue(classAttributeName, out className)))
					{
						// Class rules are keyed by a prefix symbol followed by the class
						// attribute's value.
						if ((current.Document.Css.ContainsKey(ReferenceFactory.SelectSymbol(23964) + className)))
						{
							Dictionary<string, string> classRules = current.Document.Css[ReferenceFactory.SelectSymbol(23964) + className];
							foreach (KeyValuePair<string, string> property in classRules)
							{
								if ((!(properties.ContainsKey(property.Key))))
								{
									properties[property.Key] = property.Value;
								}
							}
						}
					}

					if ((current.Document.Css.ContainsKey(current.Name.Value)))
					{
						Dictionary<string, string> elementRules = current.Document.Css[current.Name.Value];
						foreach (KeyValuePair<string, string> property in elementRules)
						{
							if ((!(properties.ContainsKey(property.Key))))
							{
								properties[property.Key] = property.Value;
							}
						}
					}
				}

				// The walk stops at the first node where the requested key has been gathered, so
				// outer ancestors are not read once a value is found.
				if (properties.TryGetValue(attributeName.Value, out value))
				{
					break;
				}
			}

			// TryGetValue may leave null after a miss, and callers call string methods on the
			// result without checks, so null is turned into "".
			if (value == null)
			{
				value = "";
			}

			return value;
		}

		/// <summary>
		/// Converts an arc given by start and end points, radii, rotation in degrees and the two
		/// flags into a six-entry array: radiusX, radiusY, centreX, centreY, start angle and sweep
		/// angle, both in degrees. Example: start (0,0), end (2,0), radii 1 and 1, rotation 0,
		/// largeArc false, sweep true give [1,1,1,0,180,180].
		/// </summary>
		internal static double[] OpenContext(PdfPoint startPoint, PdfPoint endPoint, double radiusX, double radiusY, double rotation, bool largeArc, bool sweep)
		{
			var arc = new double[6];

			double startX = startPoint.X;
			double startY = startPoint.Y;

			double endX = endPoint.X;
			double endY = endPoint.Y;

			// Half the start-to-end difference, rotated by the negative rotation, puts the problem
			// in the ellipse's own axes; the example gives (-1,0).
			double halfDeltaX = (startX - endX) / 2;
			double halfDeltaY = (startY - endY) / 2;

			double angle = rotation * Math.PI / 180;

			double cos = Math.Cos(angle);
			double sin = Math.Sin(angle);

			double rotatedX = cos * halfDeltaX + sin * halfDeltaY;
			double rotatedY = -sin * halfDeltaX + cos * halfDeltaY;

			// Negative radii are accepted and treated as positive.
			radiusX = Math.Abs(radiusX);
			radiusY = Math.Abs(radiusY);

			double radiusXSquared = radiusX * radiusX;
			double radiusYSquared = radiusY * radiusY;

			double rotatedXSquared = rotatedX * rotatedX;
			double rotatedYSquared = rotatedY * rotatedY;

			// A lambda above 1 means the ellipse cannot reach both points, so both radii grow by
			// √lambda; the example has lambda 1 and keeps its radii.
			double lambda = rotatedXSquared / radiusXSquared + rotatedYSquared / radiusYSquared;
			if (lambda > 1)
			{
				radiusX = Math.Sqrt(lambda) * radiusX;
				radiusY = Math.Sqrt(lambda) * radiusY;

				radiusXSquared = radiusX * radiusX;
				radiusYSquared = radiusY * radiusY;
			}

			// Equal flags choose the negative root, which selects which of the two candidate
			// centres is used; the example has unequal flags, so the sign is +1.
			double sign = (largeArc == sweep ? -1 : 1);

			double radicand = (radiusXSquared * radiusYSquared - radiusXSquared * rotatedYSquared - radiusYSquared * rotatedXSquared) / (radiusXSquared * rotatedYSquared + radiusYSquared * rotatedXSquared);
			// Rounding can push the radicand slightly below zero when the radii were just scaled
			// up; clamping keeps Sqrt from returning NaN. The example's radicand is exactly 0.
			radicand = (radicand < 0 ? 0 : radicand);

			double coefficient = sign * Math.Sqrt(radicand);

			// The centre is first found in the rotated frame, then rotated back and offset from
			// the midpoint; the example gives centre (0,0) + (1,0) = (1,0).
			double rotatedCenterX = coefficient * (radiusX * rotatedY / radiusY);
			double rotatedCenterY = coefficient * -(radiusY * rotatedX / radiusX);

			double middleX = (startX + endX) / 2;
			double middleY = (startY + endY) / 2;

			double centerX = middleX + (cos * rotatedCenterX - sin * rotatedCenterY);
			double centerY = middleY + (sin * rotatedCenterX + cos * rotatedCenterY);

			double startVectorX = rotatedX - rotatedCenterX;
			double startVectorY = rotatedY - rotatedCenterY;

			double endVectorX = -rotatedX - rotatedCenterX;
			double endVectorY = -rotatedY - rotatedCenterY;

			double dotProduct;
			// The start angle is measured from the x axis by acos, with the sign taken from the
			// vector's y; the example vector (-1,0) gives 180.
			double magnitude = Math.Sqrt(startVectorX * startVectorX + startVectorY * startVectorY);
			dotProduct = startVectorX;
			sign = (startVectorY < 0 ? -1 : 1);
			double startAngle = sign * Math.Acos(dotProduct / magnitude);
			startAngle = startAngle * 180 / Math.PI;

			// The sweep is the angle between start and end vectors, signed by their cross product;
			// the example vectors (-1,0) and (1,0) give 180.
			magnitude = Math.Sqrt((startVectorX * startVectorX + startVectorY * startVectorY) * (endVectorX * endVectorX + endVectorY * endVectorY));
			dotProduct = startVectorX * endVectorX + startVectorY * endVectorY;
			sign = (startVectorX * endVectorY - startVectorY * endVectorX < 0 ? -1 : 1);
			double sweepAngle = sign * Math.Acos(dotProduct / magnitude);
			sweepAngle = sweepAngle * 180 / Math.PI;
			// The sweep is adjusted by 360 so its sign matches the sweep flag: negative when
			// false, positive when true.
			if ((!(sweep) && sweepAngle > 0))
			{
				sweepAngle -= 360;
			}
			else if (sweep && sweepAngle < 0)
			{
				sweepAngle += 360;
			}

			// The remainder keeps both angles within (-360, 360) while keeping their sign.
			sweepAngle %= 360.0;
			startAngle %= 360.0;

			arc[0] = radiusX;
			arc[1] = radiusY;
			arc[2] = centerX;
			arc[3] = centerY;
			arc[4] = startAngle;
			arc[5] = sweepAngle;

			return arc;
		}
	}
}
