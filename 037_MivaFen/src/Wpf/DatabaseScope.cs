/*
 * Converts SVG-style XML elements into PDF drawing objects. It resolves url(#id) references by
 * searching ancestors and their defs elements, computes inherited style properties, parses
 * lengths, colors, transforms and dash lists, builds gradient shadings and images with soft masks,
 * and converts elliptical arc endpoints into center form. ClosePage is the common property lookup
 * that ShowIcon, ShowStub and SortImage build on. ShowIcon turns the stroke and fill properties
 * into a pen and a brush, going through RemoveStream, OpenAssistant and SplitAddin when a color is
 * a gradient reference. The methods are static and keep no state, but PrintForm and OpenAssistant
 * write attributes onto the nodes they find, so later lookups of those same nodes see the changes.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core.Xml;
using System.IO;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;

namespace MivaFen.Wpf
{
	/// <summary>
	/// Holds only static helpers and no fields, so its methods can be called in any order.
	/// </summary>
	internal class DatabaseScope
	{

		/// <summary>
		/// Resolves the element whose id is named by the currentManager attribute, in either
		/// "url(#id)" or "#id" form, and copies the referencing node's width and height onto it.
		/// Only children of "defs" elements are searched. The search starts at the parent and
		/// climbs one ancestor at a time until it finds a match. Returns null when the attribute is
		/// missing or no id matches.
		/// </summary>
		internal static XmlNode PrintForm(XmlNode generator, XmlName currentManager)
		{
			XmlNode htmlDataPane = null;
			XmlName actorManager = new XmlName("id");
			string hostHassort = null;
			// The reference is read from the node's own attributes only, not through ClosePage, so
			// inherited or styled values are not considered here.
			if (generator.Attributes.TryGetValue(currentManager, out hostHassort))
			{
				if (hostHassort.StartsWith("url("))
				{
					// Strips the "url(" prefix and the closing character: "url(#a)" has length 7,
					// so Substring(4, 2) gives "#a".
					hostHassort = hostHassort.Substring(4, hostHassort.Length - 5);
				}
				if (hostHassort.StartsWith("#"))
				{
					// After this, "#a" becomes "a", the bare id compared with each candidate's id
					// attribute; a value without either prefix is used as is.
					hostHassort = hostHassort.Substring(1);
				}

				XmlNode supportClassify = generator.ParentNode;
				while (supportClassify != null)
				{
					// Every child of the current ancestor is examined, but only defs children are
					// searched; elements outside defs never match here.
					for (int i = 0; i < supportClassify.ChildNodes.Count; i++)
					{
						if (supportClassify.ChildNodes[i].Name.Value == "defs")
						{
							XmlNode role = supportClassify.ChildNodes[i];
							for (int j = 0; j < role.ChildNodes.Count; j++)
							{
								string value = null;
								// A candidate without an id leaves value null, which never equals
								// a non-null reference.
								role.ChildNodes[j].Attributes.TryGetValue(actorManager, out value);
								if (value == hostHassort)
								{
									htmlDataPane = role.ChildNodes[j];
									// This break leaves only the inner loop, so scanning continues
									// over later children of the same ancestor, and a later defs
									// match there replaces this one.
									break;
								}
							}
						}
					}

					// Climbing stops at the first ancestor level that produced a match, so closer
					// ancestors take precedence over outer ones.
					if (htmlDataPane != null)
					{
						break;
					}

					supportClassify = supportClassify.ParentNode;
				}
			}

			XmlName widthManager = new XmlName("width");

			if (htmlDataPane != null && generator.Attributes.ContainsKey(widthManager))
			{
				// Writes onto the shared referenced node, so every later use of that node sees
				// this width until another reference overwrites it.
				htmlDataPane.Attributes[widthManager] = generator.Attributes[widthManager];
			}

			XmlName heightManager = new XmlName("height");

			if (htmlDataPane != null && generator.Attributes.ContainsKey(heightManager))
			{
				// Same for height; a missing width or height on the referencing node leaves the
				// referenced value untouched.
				htmlDataPane.Attributes[heightManager] = generator.Attributes[heightManager];
			}

			return htmlDataPane;
		}

		/// <summary>
		/// Works like PrintForm, but the reference comes from ClosePage, so it may be inherited
		/// from an ancestor or supplied by inline style or CSS, and the match must also be an
		/// element named parentAddress. Candidates are both direct children of each ancestor and
		/// children of its defs elements. FindVector calls it with "mask" to locate mask elements.
		/// </summary>
		internal static XmlNode ShowStub(XmlNode generator, XmlName currentManager, string parentAddress)
		{
			XmlNode htmlDataPane = null;

			XmlName actorManager = new XmlName("id");

			string hostHassort = ClosePage(generator, currentManager);
			// ClosePage returns "" rather than null when the property is absent, so an empty
			// result means there is no reference and null is returned.
			if (!string.IsNullOrEmpty(hostHassort))
			{
				if (hostHassort.StartsWith("url("))
				{
					hostHassort = hostHassort.Substring(4, hostHassort.Length - 5);
				}
				if (hostHassort.StartsWith("#"))
				{
					hostHassort = hostHassort.Substring(1);
				}

				XmlNode supportClassify = generator.ParentNode;
				while (supportClassify != null)
				{
					for (int i = 0; i < supportClassify.ChildNodes.Count; i++)
					{
						// A direct child with the wanted element name and id ends the scan of this
						// ancestor immediately.
						if (supportClassify.ChildNodes[i].Name.Value == parentAddress)
						{
							string value = null;
							supportClassify.ChildNodes[i].Attributes.TryGetValue(actorManager, out value);


							if (value == hostHassort)
							{
								htmlDataPane = supportClassify.ChildNodes[i];
								break;
							}

						}

						// Children of any defs element at this level are also candidates; the
						// break below leaves only the j loop, so later children of the ancestor
						// can still replace a match found here.
						if (supportClassify.ChildNodes[i].Name.Value == "defs")
						{
							XmlNode role = supportClassify.ChildNodes[i];
							for (int j = 0; j < role.ChildNodes.Count; j++)
							{
								string value = null;
								role.ChildNodes[j].Attributes.TryGetValue(actorManager, out value);
								if (role.ChildNodes[j].Name.Value == parentAddress)
								{
									if (value == hostHassort)
									{
										htmlDataPane = role.ChildNodes[j];
										break;
									}
								}
							}
						}
					}

					// Stops at the nearest ancestor that contains a match.
					if (htmlDataPane != null)
					{
						break;
					}

					supportClassify = supportClassify.ParentNode;
				}
			}

			return htmlDataPane;
		}

		/// <summary>
		/// Finds a "path" element by the id referenced in the currentManager attribute, looking at
		/// direct children and defs children of each ancestor from the parent upward. Unlike
		/// ShowStub, it reads the reference from the node's own attributes, not through inherited
		/// style. Returns null when nothing matches.
		/// </summary>
		internal static XmlNode ConnectPath(XmlNode generator, XmlName currentManager)
		{
			XmlNode htmlDataPane = null;

			XmlName actorManager = new XmlName("id");

			string hostHassort = null;
			if (generator.Attributes.TryGetValue(currentManager, out hostHassort))
			{

				if (hostHassort.StartsWith("url("))
				{
					hostHassort = hostHassort.Substring(4, hostHassort.Length - 5);
				}
				if (hostHassort.StartsWith("#"))
				{
					hostHassort = hostHassort.Substring(1);
				}

				XmlNode supportClassify = generator.ParentNode;
				while (supportClassify != null)
				{
					for (int i = 0; i < supportClassify.ChildNodes.Count; i++)
					{
						if (supportClassify.ChildNodes[i].Name.Value == "path")
						{
							string value = null;
							supportClassify.ChildNodes[i].Attributes.TryGetValue(actorManager, out value);


							if (value == hostHassort)
							{
								htmlDataPane = supportClassify.ChildNodes[i];
								break;
							}

						}

						// Paths inside defs are found the same way; as in ShowStub, a later match
						// at the same level can replace one found here.
						if (supportClassify.ChildNodes[i].Name.Value == "defs")
						{
							XmlNode role = supportClassify.ChildNodes[i];
							for (int j = 0; j < role.ChildNodes.Count; j++)
							{
								string value = null;
								role.ChildNodes[j].Attributes.TryGetValue(actorManager, out value);
								if (role.ChildNodes[j].Name.Value == "path")
								{
									if (value == hostHassort)
									{
										htmlDataPane = role.ChildNodes[j];
										break;
									}
								}
							}
						}
					}

					if (htmlDataPane != null)
					{
						break;
					}

					supportClassify = supportClassify.ParentNode;
				}
			}

			return htmlDataPane;
		}

		/// <summary>
		/// Reads a property through ClosePage and returns it as a number, dividing by 100 when it
		/// ends with "%": "0.4" and "40%" both give 0.4. A missing, empty or unparseable value
		/// yields 1.
		/// </summary>
		internal static double SortImage(XmlNode generator, XmlName currentManager)
		{
			double sheetsPer = 1;

			string hostHassort = ClosePage(generator, currentManager);

			if (!string.IsNullOrEmpty(hostHassort))
			{
				double divider = 1;

				if (hostHassort.EndsWith("%"))
				{
					divider = 100;
					hostHassort = hostHassort.Substring(0, hostHassort.Length - 1);
				}

				// Parsing uses the invariant culture, so a "." decimal separator is expected
				// whatever the machine's locale.
				if (!double.TryParse(hostHassort, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out sheetsPer))
				{
					// TryParse writes 0 on failure, so the default has to be restored here.
					sheetsPer = 1;
				}
				else
				{
					sheetsPer = sheetsPer / divider;
				}

			}

			return sheetsPer;
		}

		/// <summary>
		/// Loads a PNG or JPEG image named by the currentManager attribute, either embedded as a
		/// base64 data URI or read from a local file. It attaches a soft mask when a mask element
		/// with a suitable grayscale image is found. Returns null for http URLs, missing files,
		/// other formats and non-base64 data URIs.
		/// </summary>
		internal static PdfImage FindVector(XmlNode generator, XmlName currentManager, string parentAddress)
		{
			PdfImage garageVector = null;
			XmlName referManager = new XmlName("id");

			string hostHassort = null;
			if (generator.Attributes.TryGetValue(currentManager, out hostHassort))
			{
				if (hostHassort.StartsWith("data:image/"))
				{
					// The data URI header with the media type and encoding lies before the first
					// comma, and the payload after it; a URI without a comma is ignored.
					int durationStatement = hostHassort.IndexOf(',');

					if (durationStatement != -1)
					{
						string thumb = hostHassort.Substring(0, durationStatement);
						string holdScheduledPosition = hostHassort.Substring(durationStatement + 1);

						if (thumb.IndexOf("base64") != -1)
						{
							// Convert.FromBase64String throws FormatException on a malformed
							// payload, and nothing here catches it.
							MemoryStream queueOfficeScope = new MemoryStream(Convert.FromBase64String(holdScheduledPosition));

							// The two checks are independent ifs, so a header that mentions both a
							// PNG and a JPEG type ends up with the JPEG image.
							if (thumb.IndexOf("image/png") != -1)
							{
								garageVector = new PdfPngImage(queueOfficeScope);
							}

							if (thumb.IndexOf("image/jpg") != -1 || thumb.IndexOf("image/jpeg") != -1)
							{
								garageVector = new PdfJpegImage(queueOfficeScope);
							}
						}
					}
				}
				else if (!hostHassort.StartsWith("http://"))
				{
					// The prefix is joined by plain string concatenation, so it must already end
					// with a path separator for "img.png" to land inside that folder.
					if (parentAddress != null)
					{
						hostHassort = parentAddress + hostHassort;
					}

					// A missing file leaves the result null rather than throwing.
					if (File.Exists(hostHassort))
					{
						MemoryStream contentInvolveCommand = new MemoryStream(File.ReadAllBytes(hostHassort));

						// Extension checks use the default case-sensitive comparison: ".PNG"
						// matches neither branch and yields null.
						if (hostHassort.EndsWith(".png"))
						{
							garageVector = new PdfPngImage(contentInvolveCommand);
						}

						if (hostHassort.EndsWith(".jpg") || hostHassort.EndsWith(".jpeg"))
						{
							garageVector = new PdfJpegImage(contentInvolveCommand);
						}
					}

				}
			}


			if (garageVector != null)
			{
				// The mask is looked up only after an image was loaded. The "mask" property may be
				// inherited or styled, and its target must be a "mask" element.
				XmlNode threadNoResolve = ShowStub(generator, new XmlName("mask"), "mask");

				if (threadNoResolve != null)
				{
					if (threadNoResolve.ChildNodes.Count > 0)
					{
						// Only the mask's first child is considered, and only when it is an image
						// element.
						if (threadNoResolve.ChildNodes[0].Name.Value == "image")
						{
							// The recursive call reuses the same attribute name and base path, so
							// the mask image's own mask property is resolved in the same way.
							PdfImage bestMask = FindVector(threadNoResolve.ChildNodes[0], currentManager, parentAddress);
							if (bestMask != null)
							{
								// Only a mask with 8 bits per component and a single color
								// component is accepted; any other image, such as an RGB PNG,
								// leaves the picture unmasked.
								if (bestMask.BitsPerComponent == 8)
								{
									if (bestMask.ColorSpace.ColorComponentCount == 1)
									{
										garageVector.Mask = new PdfSoftMask(bestMask);
									}
								}
							}
						}
					}
				}
			}


			return garageVector;
		}


		/// <summary>
		/// Finds the linearGradient or radialGradient whose id is referenced by the currentManager
		/// attribute, searching direct children and defs children of each ancestor. When the found
		/// gradient has an xlink:href, the method follows the chain recursively. It copies the
		/// listed geometry attributes from the referencing gradient onto the referenced one and
		/// returns the referenced one, so that gradient's child stops are the ones used.
		/// </summary>
		internal static XmlNode OpenAssistant(XmlNode generator, XmlName currentManager)
		{
			XmlNode htmlDataPane = null;
			XmlName actorManager = new XmlName("id");

			string hostHassort = null;
			if (generator.Attributes.TryGetValue(currentManager, out hostHassort))
			{
				if (hostHassort.StartsWith("url("))
				{
					hostHassort = hostHassort.Substring(4, hostHassort.Length - 5);
				}
				if (hostHassort.StartsWith("#"))
				{
					hostHassort = hostHassort.Substring(1);
				}

				XmlNode supportClassify = generator.ParentNode;
				while (supportClassify != null)
				{
					for (int i = 0; i < supportClassify.ChildNodes.Count; i++)
					{
						// Gradients directly under the ancestor are checked in child order, and a
						// match here ends the scan of this ancestor.
						if (supportClassify.ChildNodes[i].Name.Value == "linearGradient" || supportClassify.ChildNodes[i].Name.Value == "radialGradient")
						{
							string value = null;
							supportClassify.ChildNodes[i].Attributes.TryGetValue(actorManager, out value);


							if (value == hostHassort)
							{
								htmlDataPane = supportClassify.ChildNodes[i];
								break;
							}

						}

						if (supportClassify.ChildNodes[i].Name.Value == "defs")
						{
							XmlNode role = supportClassify.ChildNodes[i];
							for (int j = 0; j < role.ChildNodes.Count; j++)
							{
								string value = null;
								role.ChildNodes[j].Attributes.TryGetValue(actorManager, out value);
								if (role.ChildNodes[j].Name.Value == "linearGradient" || role.ChildNodes[j].Name.Value == "radialGradient")
								{
									if (value == hostHassort)
									{
										htmlDataPane = role.ChildNodes[j];
										break;
									}
								}
							}
						}
					}

					if (htmlDataPane != null)
					{
						break;
					}

					supportClassify = supportClassify.ParentNode;
				}
			}
			// Follows the href chain: for A pointing to B, the listed attributes present on A
			// overwrite those on B, and B is returned.
			if (htmlDataPane != null)
			{
				XmlName respondManager = new XmlName("xlink:href");
				if (htmlDataPane.Attributes.ContainsKey(respondManager))
				{
					// The recursive lookup starts at the found gradient's parent, so the href
					// target must be reachable from there.
					XmlNode notifyUse = OpenAssistant(htmlDataPane, respondManager);
					if (notifyUse != null)
					{

						RegisterSymbol(htmlDataPane, notifyUse, new string[] { "gradientUnits", "x1", "y1", "x2", "y2", "fx", "fy", "cx", "cx", "cy" });

					}
					// This is assigned even when the target was not found, so a gradient whose
					// href cannot be resolved yields null rather than itself.
					htmlDataPane = notifyUse;
				}

			}
			return htmlDataPane;
		}

		/// <summary>
		/// Copies each named attribute that exists on the first node onto the second, overwriting
		/// what is there. Names missing from the source leave the target unchanged. The second node
		/// is modified in place and is shared by every caller that reaches it.
		/// </summary>
		static void RegisterSymbol(XmlNode generator, XmlNode currentManager, string[] parentAddress)
		{
			for (int i = 0; i < parentAddress.Length; i++)
			{
				XmlName referManager = new XmlName(parentAddress[i]);
				if (generator.Attributes.ContainsKey(referManager))
				{
					currentManager.Attributes[referManager] = generator.Attributes[referManager];
				}
			}
		}

		/// <summary>
		/// Turns a gradient reference into a pattern color sized to the given bounding rectangle.
		/// Returns the supplied fallback unchanged when no gradient is found; ShowIcon passes null,
		/// which then yields no pen or brush.
		/// </summary>
		internal static PdfColor RemoveStream(XmlNode generator, XmlName currentManager, PdfVisualRectangle parentAddress, PdfColor syncObjectLength)
		{
			PdfColor contextBrush = syncObjectLength;

			XmlNode htmlDataPane = OpenAssistant(generator, currentManager);

			if (htmlDataPane != null)
			{
				if (htmlDataPane.Name.Value == "linearGradient")
				{
					contextBrush = SearchGroup(htmlDataPane, parentAddress);
				}

				if (htmlDataPane.Name.Value == "radialGradient")
				{
					contextBrush = HideCommand(htmlDataPane, parentAddress);
				}
			}

			return contextBrush;
		}

		/// <summary>
		/// Builds an axial shading from the x1, y1, x2 and y2 attributes of a linearGradient,
		/// defaulting to 0, 0, 1 and 1. In the default objectBoundingBox units each coordinate is a
		/// fraction of the rectangle: with Left 10 and Width 100, x2 = 1 gives 10 + 100 × 1 = 110.
		/// Any other units value leaves the coordinates unchanged.
		/// </summary>
		static PdfColor SearchGroup(XmlNode generator, PdfVisualRectangle currentManager)
		{
			double x1 = HideSolution(generator, new XmlName("x1"), 0);
			double y1 = HideSolution(generator, new XmlName("y1"), 0);
			double x2 = HideSolution(generator, new XmlName("x2"), 1);
			double y2 = HideSolution(generator, new XmlName("y2"), 1);

			string units = "objectBoundingBox";

			// TryGetValue sets units to null when the attribute is absent, so the default is
			// restored explicitly.
			if (!generator.Attributes.TryGetValue(new XmlName("gradientUnits"), out units))
			{
				units = "objectBoundingBox";
			}


			if (units == "objectBoundingBox")
			{
				x1 = currentManager.Left + currentManager.Width * x1;
				y1 = currentManager.Top + currentManager.Height * y1;
				x2 = currentManager.Left + currentManager.Width * x2;
				y2 = currentManager.Top + currentManager.Height * y2;
			}

			var _function = SplitAddin(generator);
			
			// ExtendStart and ExtendEnd make the end colors continue beyond the two points rather
			// than leaving the area outside unpainted.
			return new PdfPatternColor(new PdfPatternColorSpace(new PdfShadingPattern(new PdfAxialShading()
			{
				ExtendStart = true,
				ExtendEnd = true,
				ColorSpace = PdfRgbColorSpace.Instance,
				Function = _function,
				StartPoint = new PdfPoint(x1, y1),
				EndPoint = new PdfPoint(x2, y2)
			})));
		}

		/// <summary>
		/// Builds a radial shading from cx, cy and r, which default to 0.5, and the focus fx, fy,
		/// which defaults to the center. The start circle has radius 0 at the focus, and the end
		/// circle is centered at cx, cy with radius r, so colors spread outward from the focus.
		/// </summary>
		private static PdfColor HideCommand(XmlNode generator, PdfVisualRectangle currentManager)
		{
			double centerX = HideSolution(generator, new XmlName("cx"), 0.5);
			double centerY = HideSolution(generator, new XmlName("cy"), 0.5);
			double radius = HideSolution(generator, new XmlName("r"), 0.5);

			// The focus is read after the center so that the still-unscaled centerX and centerY
			// can serve as its defaults; both points are then mapped into the rectangle together.
			double focusX = HideSolution(generator, new XmlName("fx"), centerX);
			double focusY = HideSolution(generator, new XmlName("fy"), centerY);

			string units = "objectBoundingBox";

			if (!generator.Attributes.TryGetValue(new XmlName("gradientUnits"), out units))
			{
				units = "objectBoundingBox";
			}

			if (units == "objectBoundingBox")
			{
				focusX = currentManager.Left + currentManager.Width * focusX;
				focusY = currentManager.Top + currentManager.Height * focusY;
				// The radius scales by the rectangle's width only: with Width 200 and r 0.5 it
				// becomes 100, whatever the height.
				radius = currentManager.Width * radius;
				centerX = currentManager.Left + currentManager.Width * centerX;
				centerY = currentManager.Top + currentManager.Height * centerY;
			}

			var _function = SplitAddin(generator);

			return new PdfPatternColor(new PdfPatternColorSpace(new PdfShadingPattern(new PdfRadialShading()
			{
				ExtendStart = true,
				ExtendEnd = true,
				ColorSpace = PdfRgbColorSpace.Instance,
				Function = _function,
				StartCircleCenter = new PdfPoint(focusX, focusY),
				StartCircleRadius = 0,
				EndCircleCenter = new PdfPoint(centerX, centerY),
				EndCircleRadius = radius
			})));
		}

		/// <summary>
		/// Builds the shading function from the stop elements of a gradient.
		/// </summary>
		static PdfFunction SplitAddin(XmlNode generator)
		{
			// Each child element is treated as a stop, in document order, without checking its
			// name, and offsets are expected in ascending order. At least one child is required,
			// since bounds[0] below throws on an empty list.
			PdfFunction _function = null;

			List<double> bounds = new List<double>();
			List<PdfColor> colors = new List<PdfColor>();

			for (int i = 0; i < generator.ChildNodes.Count; i++)
			{
				var child = generator.ChildNodes[i];

				bool isPercent;

				// Offsets come from the stop's own attribute: "50%" gives 50 with the percent flag
				// set, then 0.5 after the division, and a missing offset counts as 0.
				var offset = HideSolution(child, new XmlName("offset"), 0, out isPercent);
				if (isPercent) offset /= 100d;


				bounds.Add(offset);

				// stop-color is read from the attribute only, not from inherited or inline style,
				// and defaults to black.
				var color = ConnectFile(child, new XmlName("stop-color"), PdfRgbColor.Black);
				colors.Add(color);
			}

			// Pads the stop list so it spans exactly 0 to 1, repeating the first and last colors:
			// stops at 0.2 and 0.8 become bounds [0, 0.2, 0.8, 1] with colors [c0, c0, c1, c1].
			if (bounds[0] > 0)
			{
				bounds.Insert(0, 0);
				colors.Insert(0, colors[0]);
			}
			if (bounds[bounds.Count - 1] < 1)
			{
				bounds.Add(1);
				colors.Add(colors[colors.Count - 1]);
			}

			// Two bounds means a single segment from 0 to 1, which one linear exponential function
			// with exponent 1 covers directly.
			if (bounds.Count == 2)
			{
				PdfExponentialFunction function1 = new PdfExponentialFunction();

				function1.Exponent = 1;
				function1.Domain = new double[] { 0, 1 };

				function1.C0 = colors[0].HideWindow;
				function1.C1 = colors[1].HideWindow;


				_function = function1;
			}
			else
			{
				// More bounds become a stitching function with one linear sub-function per
				// neighbouring pair of colors; the example above gives three segments.
				PdfStitchingFunction function2 = new PdfStitchingFunction();

				function2.Domain = new double[] { 0, 1 };




				List<double> encodes = new List<double>();

				for (int i = 0; i < colors.Count - 1; i++)
				{
					PdfExponentialFunction function1 = new PdfExponentialFunction();

					function1.Exponent = 1;
					function1.Domain = new double[] { 0, 1 };

					function1.C0 = colors[i].HideWindow;
					function1.C1 = colors[i + 1].HideWindow;

					function2.Functions.Add(function1);

					// Each sub-function is encoded over its full 0 to 1 input, so every segment
					// interpolates completely between its two colors; the example gives Encode [0,
					// 1, 0, 1, 0, 1].
					encodes.Add(0);
					encodes.Add(1);
				}

				function2.Encode = encodes.ToArray();

				// A stitching function takes only the interior break points, so the 0 and 1 ends
				// are dropped: [0, 0.2, 0.8, 1] becomes Bounds [0.2, 0.8], one fewer than the
				// number of sub-functions.
				bounds.RemoveAt(bounds.Count - 1);
				bounds.RemoveAt(0);

				function2.Bounds = bounds.ToArray();


				_function = function2;
			}


			return _function;
		}

		/// <summary>
		/// Builds the pen and brush for an element from its resolved style. The currentManager
		/// property gives the stroke color and parentAddress the fill. stroke-width,
		/// stroke-linecap, stroke-linejoin, stroke-dashoffset, stroke-dasharray and fill-opacity
		/// refine them. Each property goes through ClosePage, so it may come from the element, an
		/// ancestor, inline style or CSS. Either output is null when its color resolves to nothing.
		/// </summary>
		internal static void ShowIcon(XmlNode generator, XmlName currentManager, XmlName parentAddress, PdfVisualRectangle syncObjectLength, out PdfPen childName, out PdfBrush keywordsHandle)
		{
			PdfColor firstImage = null;

			string bitmapPerimeter = ClosePage(generator, currentManager);
			// A url(...) stroke is resolved as a gradient over the given rectangle. Otherwise a
			// plain color is parsed with a null fallback, so an absent stroke produces no pen.
			if (bitmapPerimeter.StartsWith("url("))
			{
				firstImage = RemoveStream(generator, currentManager, syncObjectLength, null);
			}
			else
			{
				firstImage = HideWindow(bitmapPerimeter, null);
			}

			string outlineView = ClosePage(generator, new XmlName("stroke-width"));
			double offsetWindow = 1;
			// An absent width stays 1; "0" gives 0, which suppresses the pen below.
			if (outlineView.Length > 0)
			{
				offsetWindow = CleanServer(outlineView, offsetWindow);
			}

			string lineCapacity = ClosePage(generator, new XmlName("stroke-linecap"));
			PdfLineCap coordinateForeign = PdfLineCap.Flat;
			if (lineCapacity.Length > 0)
			{
				coordinateForeign = ConnectVector(lineCapacity, coordinateForeign);
			}

			string lineShift = ClosePage(generator, new XmlName("stroke-linejoin"));
			PdfLineJoin authManual = PdfLineJoin.Miter;
			if (lineShift.Length > 0)
			{
				authManual = ResolveProject(lineShift, authManual);
			}

			string graphName = ClosePage(generator, new XmlName("stroke-dashoffset"));
			double uriProject = 0;
			if (graphName.Length > 0)
			{
				// A failed parse leaves the offset at 0.
				double.TryParse(graphName, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out uriProject);
			}



			string lineSelect = ClosePage(generator, new XmlName("stroke-dasharray"));
			double[] entryNode = null;
			if (lineSelect.Length > 0)
			{
				List<double> settings = new List<double>(8);
				// Splitting on both comma and space turns "5, 3" into "5", "" and "3". The empty
				// piece fails to parse and is skipped, giving [5, 3].
				string[] contextColor = lineSelect.Split(new char[] { ',', ' ' });
				double gutter = 0;
				for (int i = 0; i < contextColor.Length; i++)
				{
					if (double.TryParse(contextColor[i], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out gutter))
					{
						settings.Add(gutter);
					}
				}
				entryNode = settings.ToArray();
			}

			// Unlike the stroke, the fill falls back to black when the property is absent; "none"
			// still yields null through HideWindow.
			PdfColor point = PdfRgbColor.Black;
			string data = ClosePage(generator, parentAddress);
			if (data.StartsWith("url("))
			{
				point = RemoveStream(generator, parentAddress, syncObjectLength, null);
			}
			else
			{
				point = HideWindow(data, PdfRgbColor.Black);
			}


			string opacityMask = ClosePage(generator, new XmlName("fill-opacity"));
			double babyPrint = 1;
			if (opacityMask.Length > 0)
			{
				if (!double.TryParse(opacityMask, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out babyPrint))
				{
					babyPrint = 1;
				}
			}

			// Only an opacity of exactly 0 has an effect, removing the fill; other values are
			// parsed but not applied to the brush.
			if (babyPrint == 0)
			{
				point = null;
			}

			// Pattern colors, which come from gradients, need the pattern brush type; every other
			// color space uses a plain brush.
			keywordsHandle = point != null ? (point.ColorSpace.Type != PdfColorSpaceType.Pattern ? new PdfBrush(point) : new PdfPatternBrush(point as PdfPatternColor)) : null;


			// A pen is made only when there is a stroke color and a non-zero width, again choosing
			// the pattern variant for gradients.
			childName = firstImage != null ? (offsetWindow != 0 ? (firstImage.ColorSpace.Type != PdfColorSpaceType.Pattern ? new PdfPen(firstImage, offsetWindow) : new PdfPatternPen(firstImage as PdfPatternColor, offsetWindow)) : null) : null;


			// Cap, join and dash settings are applied only when a pen exists; a null dash array is
			// passed through unchanged.
			if (childName != null)
			{
				childName.LineCap = coordinateForeign;
				childName.LineJoin = authManual;
				childName.DashOffset = uriProject;
				childName.DashPattern = entryNode;
			}


		}



		/// <summary>
		/// Maps "round" and "square" to the matching cap and returns the given default for any
		/// other text. The comparison is exact, so "Round" keeps the default.
		/// </summary>
		internal static PdfLineCap ConnectVector(string generator, PdfLineCap currentManager)
		{
			if (generator == "round")
			{
				currentManager = PdfLineCap.Round;
			}
			else if (generator == "square")
			{
				currentManager = PdfLineCap.Square;
			}
			return currentManager;
		}

		/// <summary>
		/// Maps "round" and "bevel" to the matching join and returns the given default otherwise,
		/// with the same exact matching.
		/// </summary>
		internal static PdfLineJoin ResolveProject(string generator, PdfLineJoin currentManager)
		{
			if (generator == "round")
			{
				currentManager = PdfLineJoin.Round;
			}
			else if (generator == "bevel")
			{
				currentManager = PdfLineJoin.Bevel;
			}
			return currentManager;
		}

		/// <summary>
		/// Convenience overload that discards the percent flag; the other overload is called with 0
		/// as its fallback.
		/// </summary>
		internal static double CleanServer(string generator, double currentManager)
		{
			bool sheetsReceive;
			return CleanServer(generator, 0, out sheetsReceive);
		}


		/// <summary>
		/// Parses a length with an optional unit suffix and returns the number multiplied by the
		/// unit's factor; the out flag reports a trailing "%". "2cm" gives 2 × 28.346456692913385 ≈
		/// 56.69 and "5mm" about 14.17, while "12px", "12pt" and plain "12" all give 12. TryParse
		/// writes 0 on failure, so an unparseable number returns 0.
		/// </summary>
		internal static double CleanServer(string generator, double currentManager, out bool parentAddress)
		{
			parentAddress = false;

			double inputKey = currentManager;

			double spacingVertical = 1;


			generator = generator.Trim();

			// The percent sign is removed and flagged, but the value is not divided: "50%" returns
			// 50 with the flag true, and callers scale it themselves.
			if (generator.EndsWith("%"))
			{
				spacingVertical = 1;
				parentAddress = true;
				generator = generator.Substring(0, generator.Length - 1);
			}

			// Only one unit suffix is removed, and it is checked after the percent sign.
			if (generator.EndsWith("cm"))
			{
				spacingVertical = 28.346456692913385;
				generator = generator.Substring(0, generator.Length - 2);
			}
			else if (generator.EndsWith("mm"))
			{
				spacingVertical = 2.834645669291339;
				generator = generator.Substring(0, generator.Length - 2);
			}
			else if (generator.EndsWith("pt"))
			{
				spacingVertical = 1.0;
				generator = generator.Substring(0, generator.Length - 2);
			}
			else if (generator.EndsWith("px"))
			{
				spacingVertical = 1;
				generator = generator.Substring(0, generator.Length - 2);
			}
			else if (generator.EndsWith("em") || generator.EndsWith("rem"))
			{
				spacingVertical = 1;
				generator = generator.Substring(0, generator.Length - 2);
			}

			double.TryParse(generator, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out inputKey);

			return inputKey * spacingVertical;
		}

		/// <summary>
		/// Reads a numeric attribute directly from the node, discarding the percent flag.
		/// </summary>
		internal static double HideSolution(XmlNode generator, XmlName currentManager, double parentAddress)
		{
			bool symPercent;
			return HideSolution(generator, currentManager, parentAddress, out symPercent);
		}



		/// <summary>
		/// Returns the fallback when the attribute is absent. A present value goes through
		/// CleanServer, so units are converted and an unparseable value gives 0 rather than the
		/// fallback.
		/// </summary>
		internal static double HideSolution(XmlNode generator, XmlName currentManager, double parentAddress, out bool syncObjectLength)
		{
			syncObjectLength = false;

			double position = parentAddress;

			string shimConversion = null;
			if (generator.Attributes.TryGetValue(currentManager, out shimConversion))
			{
				position = CleanServer(shimConversion, parentAddress, out syncObjectLength);
			}

			return position;
		}


		/// <summary>
		/// Parses a list attribute separated by spaces or semicolons into one number per piece, and
		/// returns the default array unchanged when the attribute is absent. Repeated separators
		/// produce empty pieces, which enter the array as 0.
		/// </summary>
		internal static double[] OpenStream(XmlNode generator, XmlName currentManager, double[] parentAddress)
		{
			double[] contentArray = parentAddress;

			string processString = null;
			if (generator.Attributes.TryGetValue(currentManager, out processString))
			{
				string[] originalLink = processString.Split(new char[] { ' ', ';' });
				contentArray = new double[originalLink.Length];
				for (int i = 0; i < originalLink.Length; i++)
				{
					contentArray[i] = CleanServer(originalLink[i], double.NaN);
				}

			}
			return contentArray;

		}


		/// <summary>
		/// Reads a color attribute directly from the node and parses it with the given fallback;
		/// the value "none" yields null rather than the fallback.
		/// </summary>
		internal static PdfColor ConnectFile(XmlNode generator, XmlName currentManager, PdfColor parentAddress)
		{
			PdfColor inkMax = parentAddress;

			string styleBuffer = null;
			if (generator.Attributes.TryGetValue(currentManager, out styleBuffer))
			{
				inkMax = HideWindow(styleBuffer, inkMax);
			}

			return inkMax;
		}

		/// <summary>
		/// Parses a color in "#rgb", "#rrggbb", "rgb(r, g, b)" or named form into an RGB color.
		/// Surrounding whitespace is trimmed first. "none" gives null, and an empty string or
		/// unrecognized text gives the fallback. Name matching is exact and case-sensitive.
		/// </summary>
		internal static PdfColor HideWindow(string generator, PdfColor currentManager)
		{
			PdfColor contentColor = currentManager;
			generator = generator.Trim();
			if (generator == "none")
			{
				contentColor = null;
			}
			else if (generator != "")
			{
				if (generator.StartsWith("#"))
				{
					int statusMade = 0;

					int createdCommand = 0;

					int draftNotification = 0;

					// Seven characters means two hex digits per channel; any other length is read
					// as one digit per channel.
					int syncActivePart = generator.Length == 7 ? 2 : 1;

					// Each channel that fails to parse as hex becomes 0.
					int.TryParse(generator.Substring(1, syncActivePart), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out statusMade);

					int.TryParse(generator.Substring(1 + syncActivePart, syncActivePart), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out createdCommand);

					int.TryParse(generator.Substring(1 + 2 * syncActivePart, syncActivePart), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out draftNotification);

					// A single hex digit is doubled: "#f80" reads 15, 8, 0 and becomes 255, 136,
					// 0, the same as "#ff8800".
					if (syncActivePart == 1)
					{
						statusMade = statusMade * 16 + statusMade;
						createdCommand = createdCommand * 16 + createdCommand;
						draftNotification = draftNotification * 16 + draftNotification;
					}

					contentColor = new PdfRgbColor(((byte)statusMade), ((byte)createdCommand), ((byte)draftNotification));

				}
				else if (generator.StartsWith("rgb"))
				{
					// Removes "rgb" and both parentheses, so "rgb(255, 0, 0)" becomes "255, 0, 0"
					// before the split.
					generator = generator.Substring(3);

					generator = generator.Replace("(", "");
					generator = generator.Replace(")", "");

					string[] scheduleProperty = generator.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

					// Exactly three components are required; anything else, such as four values,
					// leaves the fallback.
					if (scheduleProperty.Length == 3)
					{
						int argumentFormat = 0;
						int doesRgb = 0;
						int searchGo = 0;

						// The Integer style permits surrounding spaces, so " 0" parses; a piece
						// that fails to parse, such as "50%", gives 0.
						bool prepareSub = int.TryParse(scheduleProperty[0], System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out argumentFormat);
						bool primaryDistinct = int.TryParse(scheduleProperty[1], System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out doesRgb);
						bool notifySearch = int.TryParse(scheduleProperty[2], System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out searchGo);
						contentColor = new PdfRgbColor(((byte)argumentFormat), ((byte)doesRgb), ((byte)searchGo));
					}
				}
				else if (generator == "aliceblue")
				{
					// Named colors follow, each assigning fixed RGB values; the gray and grey
					// spellings of a name give the same color.
					contentColor = new PdfRgbColor(((byte)240), ((byte)248), ((byte)255));
				}
				else if (generator == "antiquewhite")
				{
					contentColor = new PdfRgbColor(((byte)250), ((byte)235), ((byte)215));
				}
				else if (generator == "aqua")
				{
					contentColor = new PdfRgbColor(((byte)0), ((byte)255), ((byte)255));
				}
				else if (generator == "aquamarine")
				{
					contentColor = new PdfRgbColor(((byte)127), ((byte)255), ((byte)212));
				}
				else if (generator == "azure")
				{
					contentColor = new PdfRgbColor(((byte)240), ((byte)255), ((byte)255));
				}
				else if (generator == "beige")
				{
					contentColor = new PdfRgbColor(((byte)245), ((byte)245), ((byte)220));
				}
				else if (generator == "bisque")
				{
					contentColor = new PdfRgbColor(((byte)255), ((byte)228), ((byte)196));
				}
				else if (generator == "black")
				{
					contentColor = new PdfRgbColor(((byte)0), ((byte)0), ((byte)0));
				}
				else if (generator == "blanchedalmond")
				{
					contentColor = new PdfRgbColor(((byte)255), ((byte)235), ((byte)205));
				}
				else if (generator == "blue")
				{
					contentColor = new PdfRgbColor(((byte)0), ((byte)0), ((byte)255));
				}
				else if (generator == "blueviolet")
				{
					contentColor = new PdfRgbColor(((byte)138), ((byte)43), ((byte)226));
				}
				else if (generator == "brown")
				{
					contentColor = new PdfRgbColor(((byte)165), ((byte)42), ((byte)42));
				}
				else if (generator == "burlywood")
				{
					contentColor = new PdfRgbColor(((byte)222), ((byte)184), ((byte)135));
				}
				else if (generator == "cadetblue")
				{
					contentColor = new PdfRgbColor(((byte)95), ((byte)158), ((byte)160));
				}
				else if (generator == "chartreuse")
				{
					contentColor = new PdfRgbColor(((byte)127), ((byte)255), ((byte)0));
				}
				else if (generator == "chocolate")
				{
					contentColor = new PdfRgbColor(((byte)210), ((byte)105), ((byte)30));
				}
				else if (generator == "coral")
				{
					contentColor = new PdfRgbColor(((byte)255), ((byte)127), ((byte)80));
				}
				else if (generator == "cornflowerblue")
				{
					contentColor = new PdfRgbColor(((byte)100), ((byte)149), ((byte)237));
				}
				else if (generator == "cornsilk")
				{
					contentColor = new PdfRgbColor(((byte)255), ((byte)248), ((byte)220));
				}
				else if (generator == "crimson")
				{
					contentColor = new PdfRgbColor(((byte)220), ((byte)20), ((byte)60));
				}
				else if (generator == "cyan")
				{
					contentColor = new PdfRgbColor(((byte)0), ((byte)255), ((byte)255));
				}
				else if (generator == "darkblue")
				{
					contentColor = new PdfRgbColor(((byte)0), ((byte)0), ((byte)139));
				}
				else if (generator == "darkcyan")
				{
					contentColor = new PdfRgbColor(((byte)0), ((byte)139), ((byte)139));
				}
				else if (generator == "darkgoldenrod")
				{
					contentColor = new PdfRgbColor(((byte)184), ((byte)134), ((byte)11));
				}
				else if (generator == "darkgray")
				{
					contentColor = new PdfRgbColor(((byte)169), ((byte)169), ((byte)169));
				}
				else if (generator == "darkgreen")
				{
					contentColor = new PdfRgbColor(((byte)0), ((byte)100), ((byte)0));
				}
				else if (generator == "darkgrey")
				{
					contentColor = new PdfRgbColor(((byte)169), ((byte)169), ((byte)169));
				}
				else if (generator == "darkkhaki")
				{
					contentColor = new PdfRgbColor(((byte)189), ((byte)183), ((byte)107));
				}
				else if (generator == "darkmagenta")
				{
					contentColor = new PdfRgbColor(((byte)139), ((byte)0), ((byte)139));
				}
				else if (generator == "darkolivegreen")
				{
					contentColor = new PdfRgbColor(((byte)85), ((byte)107), ((byte)47));
				}
				else if (generator == "darkorange")
				{
					contentColor = new PdfRgbColor(((byte)255), ((byte)140), ((byte)0));
				}
				else if (generator == "darkorchid")
				{
					contentColor = new PdfRgbColor(((byte)153), ((byte)50), ((byte)204));
				}
				else if (generator == "darkred")
				{
					contentColor = new PdfRgbColor(((byte)139), ((byte)0), ((byte)0));
				}
				else if (generator == "darksalmon")
				{
					contentColor = new PdfRgbColor(((byte)233), ((byte)150), ((byte)122));
				}
				else if (generator == "darkseagreen")
				{
					contentColor = new PdfRgbColor(((byte)143), ((byte)188), ((byte)143));
				}
				else if (generator == "darkslateblue")
				{
					contentColor = new PdfRgbColor(((byte)72), ((byte)61), ((byte)139));
				}
				else if (generator == "darkslategray")
				{
					contentColor = new PdfRgbColor(((byte)47), ((byte)79), ((byte)79));
				}
				else if (generator == "darkslategrey")
				{
					contentColor = new PdfRgbColor(((byte)47), ((byte)79), ((byte)79));
				}
				else if (generator == "darkturquoise")
				{
					contentColor = new PdfRgbColor(((byte)0), ((byte)206), ((byte)209));
				}
				else if (generator == "darkviolet")
				{
					contentColor = new PdfRgbColor(((byte)148), ((byte)0), ((byte)211));
				}
				else if (generator == "deeppink")
				{
					contentColor = new PdfRgbColor(((byte)255), ((byte)20), ((byte)147));
				}
				else if (generator == "deepskyblue")
				{
					contentColor = new PdfRgbColor(((byte)0), ((byte)191), ((byte)255));
				}
				else if (generator == "dimgray")
				{
					contentColor = new PdfRgbColor(((byte)105), ((byte)105), ((byte)105));
				}
				else if (generator == "dimgrey")
				{
					contentColor = new PdfRgbColor(((byte)105), ((byte)105), ((byte)105));
				}
				else if (generator == "dodgerblue")
				{
					contentColor = new PdfRgbColor(((byte)30), ((byte)144), ((byte)255));
				}
				else if (generator == "firebrick")
				{
					contentColor = new PdfRgbColor(((byte)178), ((byte)34), ((byte)34));
				}
				else if (generator == "floralwhite")
				{
					contentColor = new PdfRgbColor(((byte)255), ((byte)250), ((byte)240));
				}
				else if (generator == "forestgreen")
				{
					contentColor = new PdfRgbColor(((byte)34), ((byte)139), ((byte)34));
				}
				else if (generator == "fuchsia")
				{
					contentColor = new PdfRgbColor(((byte)255), ((byte)0), ((byte)255));
				}
				else if (generator == "gainsboro")
				{
					contentColor = new PdfRgbColor(((byte)220), ((byte)220), ((byte)220));
				}
				else if (generator == "ghostwhite")
				{
					contentColor = new PdfRgbColor(((byte)248), ((byte)248), ((byte)255));
				}
				else if (generator == "gold")
				{
					contentColor = new PdfRgbColor(((byte)255), ((byte)215), ((byte)0));
				}
				else if (generator == "goldenrod")
				{
					contentColor = new PdfRgbColor(((byte)218), ((byte)165), ((byte)32));
				}
				else if (generator == "gray")
				{
					contentColor = new PdfRgbColor(((byte)128), ((byte)128), ((byte)128));
				}
				else if (generator == "green")
				{
					contentColor = new PdfRgbColor(((byte)0), ((byte)128), ((byte)0));
				}
				else if (generator == "greenyellow")
				{
					contentColor = new PdfRgbColor(((byte)173), ((byte)255), ((byte)47));
				}
				else if (generator == "grey")
				{
					contentColor = new PdfRgbColor(((byte)128), ((byte)128), ((byte)128));
				}
				else if (generator == "honeydew")
				{
					contentColor = new PdfRgbColor(((byte)240), ((byte)255), ((byte)240));
				}
				else if (generator == "hotpink")
				{
					contentColor = new PdfRgbColor(((byte)255), ((byte)105), ((byte)180));
				}
				else if (generator == "indianred")
				{
					contentColor = new PdfRgbColor(((byte)205), ((byte)92), ((byte)92));
				}
				else if (generator == "indigo")
				{
					contentColor = new PdfRgbColor(((byte)75), ((byte)0), ((byte)130));
				}
				else if (generator == "ivory")
				{
					contentColor = new PdfRgbColor(((byte)255), ((byte)255), ((byte)240));
				}
				else if (generator == "khaki")
				{
					contentColor = new PdfRgbColor(((byte)240), ((byte)230), ((byte)140));
				}
				else if (generator == "lavender")
				{
					contentColor = new PdfRgbColor(((byte)230), ((byte)230), ((byte)250));
				}
				else if (generator == "lavenderblush")
				{
					contentColor = new PdfRgbColor(((byte)255), ((byte)240), ((byte)245));
				}
				else if (generator == "lawngreen")
				{
					contentColor = new PdfRgbColor(((byte)124), ((byte)252), ((byte)0));
				}
				else if (generator == "lemonchiffon")
				{
					contentColor = new PdfRgbColor(((byte)255), ((byte)250), ((byte)205));
				}
				else if (generator == "lightblue")
				{
					contentColor = new PdfRgbColor(((byte)173), ((byte)216), ((byte)230));
				}
				else if (generator == "lightcoral")
				{
					contentColor = new PdfRgbColor(((byte)240), ((byte)128), ((byte)128));
				}
				else if (generator == "lightcyan")
				{
					contentColor = new PdfRgbColor(((byte)224), ((byte)255), ((byte)255));
				}
				else if (generator == "lightgoldenrodyellow")
				{
					contentColor = new PdfRgbColor(((byte)250), ((byte)250), ((byte)210));
				}
				else if (generator == "lightgray")
				{
					contentColor = new PdfRgbColor(((byte)211), ((byte)211), ((byte)211));
				}
				else if (generator == "lightgreen")
				{
					contentColor = new PdfRgbColor(((byte)144), ((byte)238), ((byte)144));
				}
				else if (generator == "lightgrey")
				{
					contentColor = new PdfRgbColor(((byte)211), ((byte)211), ((byte)211));
				}
				else if (generator == "lightpink")
				{
					contentColor = new PdfRgbColor(((byte)255), ((byte)182), ((byte)193));
				}
				else if (generator == "lightsalmon")
				{
					contentColor = new PdfRgbColor(((byte)255), ((byte)160), ((byte)122));
				}
				else if (generator == "lightseagreen")
				{
					contentColor = new PdfRgbColor(((byte)32), ((byte)178), ((byte)170));
				}
				else if (generator == "lightskyblue")
				{
					contentColor = new PdfRgbColor(((byte)135), ((byte)206), ((byte)250));
				}
				else if (generator == "lightslategray")
				{
					contentColor = new PdfRgbColor(((byte)119), ((byte)136), ((byte)153));
				}
				else if (generator == "lightslategrey")
				{
					contentColor = new PdfRgbColor(((byte)119), ((byte)136), ((byte)153));
				}
				else if (generator == "lightsteelblue")
				{
					contentColor = new PdfRgbColor(((byte)176), ((byte)196), ((byte)222));
				}
				else if (generator == "lightyellow")
				{
					contentColor = new PdfRgbColor(((byte)255), ((byte)255), ((byte)224));
				}
				else if (generator == "lime")
				{
					contentColor = new PdfRgbColor(((byte)0), ((byte)255), ((byte)0));
				}
				else if (generator == "limegreen")
				{
					contentColor = new PdfRgbColor(((byte)50), ((byte)205), ((byte)50));
				}
				else if (generator == "linen")
				{
					contentColor = new PdfRgbColor(((byte)250), ((byte)240), ((byte)230));
				}
				else if (generator == "magenta")
				{
					contentColor = new PdfRgbColor(((byte)255), ((byte)0), ((byte)255));
				}
				else if (generator == "maroon")
				{
					contentColor = new PdfRgbColor(((byte)128), ((byte)0), ((byte)0));
				}
				else if (generator == "mediumaquamarine")
				{
					contentColor = new PdfRgbColor(((byte)102), ((byte)205), ((byte)170));
				}
				else if (generator == "mediumblue")
				{
					contentColor = new PdfRgbColor(((byte)0), ((byte)0), ((byte)205));
				}
				else if (generator == "mediumorchid")
				{
					contentColor = new PdfRgbColor(((byte)186), ((byte)85), ((byte)211));
				}
				else if (generator == "mediumpurple")
				{
					contentColor = new PdfRgbColor(((byte)147), ((byte)112), ((byte)219));
				}
				else if (generator == "mediumseagreen")
				{
					contentColor = new PdfRgbColor(((byte)60), ((byte)179), ((byte)113));
				}
				else if (generator == "mediumslateblue")
				{
					contentColor = new PdfRgbColor(((byte)123), ((byte)104), ((byte)238));
				}
				else if (generator == "mediumspringgreen")
				{
					contentColor = new PdfRgbColor(((byte)0), ((byte)250), ((byte)154));
				}
				else if (generator == "mediumturquoise")
				{
					contentColor = new PdfRgbColor(((byte)72), ((byte)209), ((byte)204));
				}
				else if (generator == "mediumvioletred")
				{
					contentColor = new PdfRgbColor(((byte)199), ((byte)21), ((byte)133));
				}
				else if (generator == "midnightblue")
				{
					contentColor = new PdfRgbColor(((byte)25), ((byte)25), ((byte)112));
				}
				else if (generator == "mintcream")
				{
					contentColor = new PdfRgbColor(((byte)245), ((byte)255), ((byte)250));
				}
				else if (generator == "mistyrose")
				{
					contentColor = new PdfRgbColor(((byte)255), ((byte)228), ((byte)225));
				}
				else if (generator == "moccasin")
				{
					contentColor = new PdfRgbColor(((byte)255), ((byte)228), ((byte)181));
				}
				else if (generator == "navajowhite")
				{
					contentColor = new PdfRgbColor(((byte)255), ((byte)222), ((byte)173));
				}
				else if (generator == "navy")
				{
					contentColor = new PdfRgbColor(((byte)0), ((byte)0), ((byte)128));
				}
				else if (generator == "oldlace")
				{
					contentColor = new PdfRgbColor(((byte)253), ((byte)245), ((byte)230));
				}
				else if (generator == "olive")
				{
					contentColor = new PdfRgbColor(((byte)128), ((byte)128), ((byte)0));
				}
				else if (generator == "olivedrab")
				{
					contentColor = new PdfRgbColor(((byte)107), ((byte)142), ((byte)35));
				}
				else if (generator == "orange")
				{
					contentColor = new PdfRgbColor(((byte)255), ((byte)165), ((byte)0));
				}
				else if (generator == "orangered")
				{
					contentColor = new PdfRgbColor(((byte)255), ((byte)69), ((byte)0));
				}
				else if (generator == "orchid")
				{
					contentColor = new PdfRgbColor(((byte)218), ((byte)112), ((byte)214));
				}
				else if (generator == "palegoldenrod")
				{
					contentColor = new PdfRgbColor(((byte)238), ((byte)232), ((byte)170));
				}
				else if (generator == "palegreen")
				{
					contentColor = new PdfRgbColor(((byte)152), ((byte)251), ((byte)152));
				}
				else if (generator == "paleturquoise")
				{
					contentColor = new PdfRgbColor(((byte)175), ((byte)238), ((byte)238));
				}
				else if (generator == "palevioletred")
				{
					contentColor = new PdfRgbColor(((byte)219), ((byte)112), ((byte)147));
				}
				else if (generator == "papayawhip")
				{
					contentColor = new PdfRgbColor(((byte)255), ((byte)239), ((byte)213));
				}
				else if (generator == "peachpuff")
				{
					contentColor = new PdfRgbColor(((byte)255), ((byte)218), ((byte)185));
				}
				else if (generator == "peru")
				{
					contentColor = new PdfRgbColor(((byte)205), ((byte)133), ((byte)63));
				}
				else if (generator == "pink")
				{
					contentColor = new PdfRgbColor(((byte)255), ((byte)192), ((byte)203));
				}
				else if (generator == "plum")
				{
					contentColor = new PdfRgbColor(((byte)221), ((byte)160), ((byte)221));
				}
				else if (generator == "powderblue")
				{
					contentColor = new PdfRgbColor(((byte)176), ((byte)224), ((byte)230));
				}
				else if (generator == "purple")
				{
					contentColor = new PdfRgbColor(((byte)128), ((byte)0), ((byte)128));
				}
				else if (generator == "red")
				{
					contentColor = new PdfRgbColor(((byte)255), ((byte)0), ((byte)0));
				}
				else if (generator == "rosybrown")
				{
					contentColor = new PdfRgbColor(((byte)188), ((byte)143), ((byte)143));
				}
				else if (generator == "royalblue")
				{
					contentColor = new PdfRgbColor(((byte)65), ((byte)105), ((byte)225));
				}
				else if (generator == "saddlebrown")
				{
					contentColor = new PdfRgbColor(((byte)139), ((byte)69), ((byte)19));
				}
				else if (generator == "salmon")
				{
					contentColor = new PdfRgbColor(((byte)250), ((byte)128), ((byte)114));
				}
				else if (generator == "sandybrown")
				{
					contentColor = new PdfRgbColor(((byte)244), ((byte)164), ((byte)96));
				}
				else if (generator == "seagreen")
				{
					contentColor = new PdfRgbColor(((byte)46), ((byte)139), ((byte)87));
				}
				else if (generator == "seashell")
				{
					contentColor = new PdfRgbColor(((byte)255), ((byte)245), ((byte)238));
				}
				else if (generator == "sienna")
				{
					contentColor = new PdfRgbColor(((byte)160), ((byte)82), ((byte)45));
				}
				else if (generator == "silver")
				{
					contentColor = new PdfRgbColor(((byte)192), ((byte)192), ((byte)192));
				}
				else if (generator == "skyblue")
				{
					contentColor = new PdfRgbColor(((byte)135), ((byte)206), ((byte)235));
				}
				else if (generator == "slateblue")
				{
					contentColor = new PdfRgbColor(((byte)106), ((byte)90), ((byte)205));
				}
				else if (generator == "slategray")
				{
					contentColor = new PdfRgbColor(((byte)112), ((byte)128), ((byte)144));
				}
				else if (generator == "slategrey")
				{
					contentColor = new PdfRgbColor(((byte)112), ((byte)128), ((byte)144));
				}
				else if (generator == "snow")
				{
					contentColor = new PdfRgbColor(((byte)255), ((byte)250), ((byte)250));
				}
				else if (generator == "springgreen")
				{
					contentColor = new PdfRgbColor(((byte)0), ((byte)255), ((byte)127));
				}
				else if (generator == "steelblue")
				{
					contentColor = new PdfRgbColor(((byte)70), ((byte)130), ((byte)180));
				}
				else if (generator == "tan")
				{
					contentColor = new PdfRgbColor(((byte)210), ((byte)180), ((byte)140));
				}
				else if (generator == "teal")
				{
					contentColor = new PdfRgbColor(((byte)0), ((byte)128), ((byte)128));
				}
				else if (generator == "thistle")
				{
					contentColor = new PdfRgbColor(((byte)216), ((byte)191), ((byte)216));
				}
				else if (generator == "tomato")
				{
					contentColor = new PdfRgbColor(((byte)255), ((byte)99), ((byte)71));
				}
				else if (generator == "turquoise")
				{
					contentColor = new PdfRgbColor(((byte)64), ((byte)224), ((byte)208));
				}
				else if (generator == "violet")
				{
					contentColor = new PdfRgbColor(((byte)238), ((byte)130), ((byte)238));
				}
				else if (generator == "wheat")
				{
					contentColor = new PdfRgbColor(((byte)245), ((byte)222), ((byte)179));
				}
				else if (generator == "white")
				{
					contentColor = new PdfRgbColor(((byte)255), ((byte)255), ((byte)255));
				}
				else if (generator == "whitesmoke")
				{
					contentColor = new PdfRgbColor(((byte)245), ((byte)245), ((byte)245));
				}
				else if (generator == "yellow")
				{
					contentColor = new PdfRgbColor(((byte)255), ((byte)255), ((byte)0));
				}
				else if (generator == "yellowgreen")
				{
					contentColor = new PdfRgbColor(((byte)154), ((byte)205), ((byte)50));
				}
			}

			// The fallback survives only when none of the branches assigned a color.
			return contentColor;
		}

		/// <summary>
		/// Splits a declaration list such as "fill: red; stroke: blue" into a dictionary keyed by
		/// trimmed property name. Declarations without a colon or with an empty name are skipped,
		/// and a later duplicate replaces an earlier one. Only the text between the first and
		/// second colon is kept as the value.
		/// </summary>
		internal static Dictionary<string, string> NavigateBuilder(string generator)
		{
			Dictionary<string, string> builder = new Dictionary<string, string>();

			string[] buildCrossyStyle = generator.Split(new char[] { ';' });

			string hostHassort = "";

			for (int i = 0; i < buildCrossyStyle.Length; i++)
			{
				string[] element = buildCrossyStyle[i].Split(new char[] { ':' });
				hostHassort = element[0].Trim();
				if (hostHassort != "" && element.Length > 1)
				{
					builder[hostHassort] = element[1].Trim();
				}
			}
			return builder;
		}



		/// <summary>
		/// Parses a transform list into a single matrix, applying translate, rotate, scale and
		/// matrix operations in the order written and skipping unknown names. Returns null when the
		/// attribute is absent.
		/// </summary>
		internal static PdfMatrix ReduceControl(XmlNode generator, XmlName currentManager)
		{
			PdfMatrix originalMatrix = null;

			string matrixString = null;

			if (generator.Attributes.TryGetValue(currentManager, out matrixString))
			{
				originalMatrix = new PdfMatrix();

				// Splitting on both parentheses gives alternating name and argument pieces:
				// "translate(10,20) scale(2)" becomes "translate", "10,20", " scale" and "2",
				// which the loop walks in pairs.
				string[] brdComponents = matrixString.Split(new char[] { '(', ')' }, StringSplitOptions.RemoveEmptyEntries);

				// The bound Length - 1 ensures every name read has an argument piece after it; a
				// trailing name with no arguments is not visited.
				for (int i = 0; i < brdComponents.Length - 1; i += 2)
				{
					string node = brdComponents[i].Trim();
					if (node == "translate")
					{
						string[] _array3 = brdComponents[i + 1].Trim().Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
						// Translations go through CleanServer, so units such as "mm" are
						// converted; a missing y defaults to 0.
						var offsetX = CleanServer(_array3[0], 0);
						var offsetY = 0d;
						if (_array3.Length > 1)
						{
							offsetY = CleanServer(_array3[1], 0);
						}
						originalMatrix.Translate(offsetX, offsetY);
					}
					else if (node == "rotate")
					{
						string[] _array3 = brdComponents[i + 1].Trim().Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
						double sheetsPer = 0;
						// Only the angle is read; any further arguments in the piece are ignored.
						double.TryParse((_array3[0].Trim()), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out sheetsPer);
						originalMatrix.Rotate(sheetsPer);
					}
					else if (node == "scale")
					{
						string[] _array3 = brdComponents[i + 1].Trim().Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
						double scaleX = 1;
						double.TryParse(_array3[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out scaleX);

						// A single scale value applies to both axes.
						double scaleY = scaleX;
						if (_array3.Length > 1)
						{
							scaleY = 1;
							double.TryParse(_array3[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out scaleY);
						}
						originalMatrix.Scale(scaleX, scaleY);
					}
					else if (node == "matrix")
					{
						// Six numbers are required, and fewer make the indexing below throw. The
						// off-diagonal and translation terms go through CleanServer, while the
						// diagonal terms are parsed as plain numbers.
						string[] _array3 = brdComponents[i + 1].Trim().Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);

						double m11 = 1;
						double.TryParse(_array3[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out m11);

						var m12 = CleanServer(_array3[1], 0);
						var m21 = CleanServer(_array3[2], 0);

						double m22 = 1;
						double.TryParse(_array3[3], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out m22);

						var offsetX = CleanServer(_array3[4], 0);
						var offsetY = CleanServer(_array3[5], 0);

						originalMatrix.Multiply(new PdfMatrix(m11, m12, m21, m22, offsetX, offsetY));
					}
				}
			}

			return originalMatrix;
		}


		/// <summary>
		/// Returns the computed value of a style property as a string, or "" when no node on the
		/// path defines it. The search starts at the node and climbs through its ancestors. Each
		/// level contributes, in falling priority, its own attribute, its inline Style entries, the
		/// document CSS rule for its class and the rule for its element name. The first level that
		/// supplies the property ends the search.
		/// </summary>
		internal static string ClosePage(XmlNode generator, XmlName currentManager)
		{
			string inkMax = "";

			Dictionary<string, string> builder = new Dictionary<string, string>();

			XmlName deterMuse = new XmlName("class");
			XmlNode supportClassify = generator;
			while (supportClassify != null)
			{

				if (supportClassify.Attributes.TryGetValue(currentManager, out inkMax))
				{
					// The attribute is stored unconditionally, so at one level it wins over that
					// level's style and CSS; the sources below only fill keys not yet present.
					builder[currentManager.Value] = inkMax;
				}

				Dictionary<string, string> role = supportClassify.Style;

				if (role != null)
				{
					foreach (var pair in role)
					{
						if (!builder.ContainsKey(pair.Key))
						{
							builder[pair.Key] = pair.Value;
						}
					}
				}

				if (supportClassify.Document.Css != null)
				{
					string localAppTypical = null;

					if (supportClassify.Attributes.TryGetValue(deterMuse, out localAppTypical))
					{
						// Class rules are looked up under the class value joined to the fixed
						// prefix shown, as one key; a class attribute holding several names is not
						// split.
						if (supportClassify.Document.Css.ContainsKey(".xsplit" + localAppTypical))
						{
							foreach (var pair in supportClassify.Document.Css[".xsplit" + localAppTypical])
							{
								if (!builder.ContainsKey(pair.Key))
								{
									builder[pair.Key] = pair.Value;
								}
							}
						}
					}

					if (supportClassify.Document.Css.ContainsKey(supportClassify.Name.Value))
					{
						foreach (var pair in supportClassify.Document.Css[supportClassify.Name.Value])
						{
							if (!builder.ContainsKey(pair.Key))
							{
								builder[pair.Key] = pair.Value;
							}
						}
					}
				}


				// Entries gathered at deeper levels for other properties stay in the dictionary
				// but do not affect the result; only the requested key ends the loop.
				if (builder.TryGetValue(currentManager.Value, out inkMax))
				{
					break;
				}

				supportClassify = supportClassify.ParentNode;
			}

			// TryGetValue leaves null after a miss on the last level, so the empty string is
			// restored for callers that use StartsWith or Length on the result.
			if (inkMax == null)
			{
				inkMax = "";
			}

			return inkMax;
		}

		/// <summary>
		/// Converts an elliptical arc given by its endpoints into center form. The inputs are the
		/// start point, end point, radii, x-axis rotation in degrees, the large-arc flag and the
		/// sweep flag. The result is [rx, ry, cx, cy, start angle, sweep angle], with angles in
		/// degrees. Example: from (0, 0) to (2, 0) with radii 1 and 1 and rotation 0, the center is
		/// (1, 0) and the start angle 180. The sweep is -180 without the sweep flag, or 180 with
		/// it.
		/// </summary>
		internal static double[] SelectOutline(PdfPoint generator, PdfPoint currentManager, double parentAddress, double syncObjectLength, double childName, bool keywordsHandle, bool rootGenerator)
		{
			double[] structureList = new double[6];
			double startX = generator.X;
			double startY = generator.Y;

			double endX = currentManager.X;
			double endY = currentManager.Y;

			// Half the vector from end to start; it is rotated into the ellipse's own axes below
			// so that the ellipse can be treated as axis-aligned.
			double halfDx = (startX - endX) / 2d;
			double halfDy = (startY - endY) / 2d;

			double work = childName * Math.PI / 180d;

			double cosPhi = Math.Cos(work);
			double sinPhi = Math.Sin(work);

			double rotatedX = (cosPhi * halfDx + sinPhi * halfDy);
			double rotatedY = (-sinPhi * halfDx + cosPhi * halfDy);


			// Negative radii are treated as their absolute values.
			parentAddress = Math.Abs(parentAddress);
			syncObjectLength = Math.Abs(syncObjectLength);

			double radiusXSquared = parentAddress * parentAddress;
			double radiusYSquared = syncObjectLength * syncObjectLength;

			double rotatedXSquared = rotatedX * rotatedX;
			double rotatedYSquared = rotatedY * rotatedY;

			// A lambda above 1 means the radii are too small to reach both endpoints. Both radii
			// are then scaled by the square root of lambda, which makes the ellipse just fit, with
			// its center at the chord midpoint.
			double lambda = rotatedXSquared / radiusXSquared + (rotatedYSquared / radiusYSquared);
			if (lambda > 1)
			{
				parentAddress = Math.Sqrt(lambda) * parentAddress;
				syncObjectLength = Math.Sqrt(lambda) * syncObjectLength;

				radiusXSquared = parentAddress * parentAddress;
				radiusYSquared = syncObjectLength * syncObjectLength;
			}

			// The square-root term takes a negative sign when the large-arc and sweep flags are
			// equal, which chooses between the two possible centers.
			double memoryWx = (keywordsHandle == rootGenerator) ? -1 : 1;

			double radicand = ((radiusXSquared * radiusYSquared - radiusXSquared * rotatedYSquared - radiusYSquared * rotatedXSquared) / (radiusXSquared * rotatedYSquared + radiusYSquared * rotatedXSquared));

			// Clamping to 0 keeps Math.Sqrt from returning NaN and puts the center at the
			// midpoint.
			radicand = radicand < 0 ? 0 : radicand;

			double coeffTo = memoryWx * Math.Sqrt(radicand);

			double centerRotatedX = coeffTo * ((parentAddress * rotatedY) / syncObjectLength);
			double centerRotatedY = coeffTo * -((syncObjectLength * rotatedX) / parentAddress);

			double midX = (startX + endX) / 2d;
			double midY = (startY + endY) / 2d;

			// Rotates the center back from the ellipse's axes and shifts it by the chord midpoint
			// to get page coordinates.
			double cx = midX + (cosPhi * centerRotatedX - sinPhi * centerRotatedY);
			double cy = midY + (sinPhi * centerRotatedX + cosPhi * centerRotatedY);

			// Unit vectors from the center to the start point (tx, _ty) and to the end point (tx_,
			// _ty_), both in the ellipse's scaled frame.
			double tx = (rotatedX - centerRotatedX) / parentAddress;
			double _ty = (rotatedY - centerRotatedY) / syncObjectLength;

			double tx_ = (-rotatedX - centerRotatedX) / parentAddress;
			double _ty_ = (-rotatedY - centerRotatedY) / syncObjectLength;

			work = Math.Sqrt(tx * tx + _ty * _ty);
			var _u = tx;

			// The start angle is the angle of the start vector from the positive x axis. Its sign
			// comes from the y component, because Acos alone only gives 0 to 180.
			double _start_ = ((_ty < 0) ? -1.0 : 1.0) * Math.Acos(_u / work);
			_start_ = _start_ * 180.0 / Math.PI;

			work = Math.Sqrt((tx * tx + _ty * _ty) * (tx_ * tx_ + _ty_ * _ty_));

			_u = (tx * tx_ + _ty * _ty_);

			// The sweep is the angle between the two vectors, signed by their cross product.
			double _extend_ = ((tx * _ty_ - _ty * tx_ < 0) ? -1.0 : 1.0) * Math.Acos(_u / work);

			_extend_ = _extend_ * 180.0 / Math.PI;


			// Forces the sweep's sign to match the sweep flag: without the flag the sweep becomes
			// zero or negative, with it zero or positive.
			if (!rootGenerator && _extend_ > 0.0)
			{
				_extend_ -= 360.0;
			}
			else if (rootGenerator && _extend_ < 0.0)
			{
				_extend_ += 360.0;
			}

			// C# % keeps the sign of the dividend, so a negative angle stays negative; for
			// example, -190 % 360 is -190.
			_extend_ = _extend_ % 360.0;
			_start_ = _start_ % 360.0;

			// The radii written here are the possibly enlarged ones, so callers should draw with
			// these rather than with the values passed in.
			structureList[0] = parentAddress;
			structureList[1] = syncObjectLength;
			structureList[2] = cx;
			structureList[3] = cy;
			structureList[4] = _start_;
			structureList[5] = _extend_;
			return structureList;
		}
	}
}
