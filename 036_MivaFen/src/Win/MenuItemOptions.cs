/*
 * Turns SVG-style XML nodes into PDF drawing objects: it resolves url(#id) references, reads
 * lengths, colors, transforms and cascaded style values, builds gradient shading patterns, loads
 * images with optional soft masks, assembles pens and brushes, and converts arc endpoints to
 * center form. BatchBuildDatabase is the main path: it reads each property through UpdateTemplate,
 * then either parses a plain color with ChangePlugin or follows a url reference through
 * FindTemplate, DisconnectMemory, SelectDisk or FindComponent, and ReduceGroup. Every method is
 * static and keeps no state between calls. The XML tree is shared, though: InsertMethod and
 * DisconnectMemory write attributes onto referenced definition nodes, and later lookups see those
 * changes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using MivaFen.Graphics;

namespace MivaFen.Win
{
	/// <summary>
	/// All members are static helpers with no fields, so there is nothing to initialise before use.
	/// Each call depends only on its arguments and on the current XML tree, including attributes
	/// that earlier calls copied onto definition nodes.
	/// </summary>
	internal class MenuItemOptions
	{
		// Find component XmlNode of defination
		internal static MivaFen.Core.Xml.XmlNode InsertMethod(MivaFen.Core.Xml.XmlNode node, MivaFen.Core.Xml.XmlName attributeName)
		{
			// Finds the element whose id is named by attributeName on node, walking from the
			// parent up to the root. At each ancestor it searches only the direct children of its
			// defs children, and it accepts any element type. It returns null when the attribute
			// is missing or nothing matches. When a match is found, node's transform and
			// gradientTransform values are written onto that shared definition, so every later
			// user of the definition sees them.
			MivaFen.Core.Xml.XmlNode result = null;

			MivaFen.Core.Xml.XmlName idAttr = new MivaFen.Core.Xml.XmlName("id");

			// Get template id.
			string template = null;
			// When the attribute is absent, template stays null, the search is skipped and the
			// method returns null.
			if (node.Attributes.TryGetValue(attributeName, out template))
			{
				// Strips the url wrapper. For "url(#grad1)", Substring(4, Length - 5) drops "url("
				// and the closing ")" to give "#grad1", and the next step gives "grad1". A value
				// that starts with "url" must be at least five characters long, or Substring
				// throws.
				if (template.StartsWith("url"))
				{
					template = template.Substring(4, template.Length - 5);
				}

				// Both "#id" and a bare id are accepted, because a value without "#" is compared
				// as it stands.
				if (template.StartsWith("#"))
				{
					template = template.Substring(1);
				}

				// Find template node.
				for (MivaFen.Core.Xml.XmlNode parent = node.ParentNode; parent != null; parent = parent.ParentNode)
				{
					// Every child of the ancestor is visited, but only children named defs are
					// searched, and only one level into them.
					for (int i = 0; i < parent.ChildNodes.Count; i++)
					{
						if (parent.ChildNodes[i].Name.Value == "defs")
						{
							MivaFen.Core.Xml.XmlNode defsNode = parent.ChildNodes[i];

							for (int j = 0; j < defsNode.ChildNodes.Count; j++)
							{
								string id = null;
								// TryGetValue leaves id null when the child has no id attribute.
								// Template is non-null here, so such children never match.
								defsNode.ChildNodes[j].Attributes.TryGetValue(idAttr, out id);

								if (id == template)
								{
									result = defsNode.ChildNodes[j];
									// This break only leaves the j loop over the defs content. The
									// i loop goes on, so a later defs child of the same ancestor
									// holding the same id replaces this result.
									break;
								}
							}
						}
					}

					// Stops at the nearest ancestor that produced a match, so a closer definition
					// hides one with the same id further up.
					if (result != null)
					{
						break;
					}
				}
			}

			// Apply other reference attributes to template definition node.
			MivaFen.Core.Xml.XmlName gradientTransformAttr = new MivaFen.Core.Xml.XmlName("gradientTransform");

			// Copies only when both a match and the attribute exist, and overwrites any value the
			// definition already had.
			if (result != null && node.Attributes.ContainsKey(gradientTransformAttr))
			{
				result.Attributes[gradientTransformAttr] = node.Attributes[gradientTransformAttr];
			}

			MivaFen.Core.Xml.XmlName transformAttr = new MivaFen.Core.Xml.XmlName("transform");

			if (result != null && node.Attributes.ContainsKey(transformAttr))
			{
				result.Attributes[transformAttr] = node.Attributes[transformAttr];
			}

			return result;
		}

		// Find component XmlNode of defination
		internal static MivaFen.Core.Xml.XmlNode ConnectActivity(MivaFen.Core.Xml.XmlNode node, MivaFen.Core.Xml.XmlName attributeName, string elementName)
		{
			// Resolves the reference through UpdateTemplate, so the id can come from an ancestor,
			// inline style or CSS rather than only from node itself. Only elements whose name
			// equals elementName can match, whether they are direct children of an ancestor or
			// children of a defs element under it. Unlike InsertMethod, no attributes are copied.
			// SelectSolution uses this with "mask" to find an image's mask.
			MivaFen.Core.Xml.XmlNode result = null;

			MivaFen.Core.Xml.XmlName idAttr = new MivaFen.Core.Xml.XmlName("id");

			// UpdateTemplate returns "" rather than null when nothing is found, which is why
			// IsNullOrEmpty guards the parsing below.
			string template = UpdateTemplate(node, attributeName);

			if (!string.IsNullOrEmpty(template))
			{
				if (template.StartsWith("url"))
				{
					template = template.Substring(4, template.Length - 5);
				}

				if (template.StartsWith("#"))
				{
					template = template.Substring(1);
				}

				// Find template node.
				for (MivaFen.Core.Xml.XmlNode parent = node.ParentNode; parent != null; parent = parent.ParentNode)
				{
					for (int i = 0; i < parent.ChildNodes.Count; i++)
					{
						// A direct child with the wanted name is checked before defs content. Its
						// break ends the i loop, so the scan of this ancestor stops at the first
						// such hit.
						if (parent.ChildNodes[i].Name.Value == elementName)
						{
							string id = null;
							parent.ChildNodes[i].Attributes.TryGetValue(idAttr, out id);

							if (id == template)
							{
								result = parent.ChildNodes[i];
								break;
							}
						}

						// In the same child position, a defs element is searched after the
						// direct-name check. A match inside defs breaks only the j loop, so later
						// siblings are still examined and can replace the result.
						if (parent.ChildNodes[i].Name.Value == "defs")
						{
							MivaFen.Core.Xml.XmlNode defsNode = parent.ChildNodes[i];

							for (int j = 0; j < defsNode.ChildNodes.Count; j++)
							{
								string id = null;
								defsNode.ChildNodes[j].Attributes.TryGetValue(idAttr, out id);

								// The id is read before the name is checked. Only a node whose
								// name and id both agree becomes the result.
								if (defsNode.ChildNodes[j].Name.Value == elementName)
								{
									if (id == template)
									{
										result = defsNode.ChildNodes[j];
										break;
									}
								}
							}
						}
					}

					// The climb ends at the first ancestor whose scan set a result.
					if (result != null)
					{
						break;
					}
				}
			}

			return result;
		}

		// Find component XmlNode of defination
		internal static MivaFen.Core.Xml.XmlNode RegisterClient(MivaFen.Core.Xml.XmlNode node, MivaFen.Core.Xml.XmlName attributeName)
		{
			// Uses the same two-level search as ConnectActivity, fixed to filter elements. The
			// reference is read only from node's own attribute, without UpdateTemplate, so
			// inherited or CSS values are not considered.
			MivaFen.Core.Xml.XmlNode result = null;

			MivaFen.Core.Xml.XmlName idAttr = new MivaFen.Core.Xml.XmlName("id");

			// Get template id.
			string template = null;
			// A missing attribute leaves template null and the method returns null.
			if (node.Attributes.TryGetValue(attributeName, out template))
			{
				if (template.StartsWith("url"))
				{
					template = template.Substring(4, template.Length - 5);
				}

				if (template.StartsWith("#"))
				{
					template = template.Substring(1);
				}

				// Find template node.
				for (MivaFen.Core.Xml.XmlNode parent = node.ParentNode; parent != null; parent = parent.ParentNode)
				{
					for (int i = 0; i < parent.ChildNodes.Count; i++)
					{
						// A filter that is a direct child of an ancestor is accepted as well as
						// one inside defs, and the first direct hit ends the scan of that
						// ancestor.
						if (parent.ChildNodes[i].Name.Value == "filter")
						{
							string id = null;
							parent.ChildNodes[i].Attributes.TryGetValue(idAttr, out id);

							if (id == template)
							{
								result = parent.ChildNodes[i];
								break;
							}
						}

						if (parent.ChildNodes[i].Name.Value == "defs")
						{
							MivaFen.Core.Xml.XmlNode defsNode = parent.ChildNodes[i];

							for (int j = 0; j < defsNode.ChildNodes.Count; j++)
							{
								string id = null;
								defsNode.ChildNodes[j].Attributes.TryGetValue(idAttr, out id);

								if (defsNode.ChildNodes[j].Name.Value == "filter")
								{
									if (id == template)
									{
										result = defsNode.ChildNodes[j];
										break;
									}
								}
							}
						}
					}

					if (result != null)
					{
						break;
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Reads a number or percentage through UpdateTemplate and returns 1 when the value is
		/// missing, empty or not numeric.
		/// </summary>
		internal static double OrderDockingPane(MivaFen.Core.Xml.XmlNode node, MivaFen.Core.Xml.XmlName attributeName)
		{
			double result = 1;

			string value = UpdateTemplate(node, attributeName);

			if (!string.IsNullOrEmpty(value))
			{
				// mult divides the parsed number. It stays 1 for plain values, so "0.3" gives 0.3.
				double mult = 1;

				// Check for percentage.
				if (value.EndsWith("%"))
				{
					// A trailing "%" sets the divisor to 100 and strips the sign, so "50%" parses
					// 50 and returns 0.5.
					mult = 100;
					value = value.Substring(0, value.Length - 1);
				}

				// If parsing fails we will return default value.
				if (!double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out result))
				{
					// TryParse writes 0 into result on failure, so the default of 1 has to be set
					// again explicitly.
					result = 1;
				}
				else
				{
					result /= mult;
				}
			}

			return result;
		}

		/// <summary>
		/// Builds a PdfImage from an inline data URI or a file path held in attributeName. It
		/// returns null for references starting with "#", for missing files, for unrecognised types
		/// and for non-base64 data. A created image can receive a soft mask taken from a referenced
		/// mask element.
		/// </summary>
		internal static PdfImage SelectSolution(MivaFen.Core.Xml.XmlNode node, MivaFen.Core.Xml.XmlName attributeName, string basePath)
		{
			PdfImage result = null;

			// Get value.
			string value = null;
			// Only node's own attribute is read, with no inheritance.
			if (node.Attributes.TryGetValue(attributeName, out value))
			{
				// Check for image type - png, jpeg, ... currently only some versions of jpg and png images supported.
				if (value.StartsWith("data:"))
				{
					// Splits a data URI at its first comma: the header holds the media type and
					// encoding, the content holds the payload.
					int commaIndex = value.IndexOf(',');

					if (commaIndex != -1)
					{
						string header = value.Substring(0, commaIndex);
						string content = value.Substring(commaIndex + 1);

						// Only base64 payloads are decoded. Convert.FromBase64String throws
						// FormatException on malformed text.
						if (header.IndexOf("base64") != -1)
						{
							// Convert base64 string to bytes.
							byte[] data = Convert.FromBase64String(content);

							// Create memory stream to reffer to image buffer.
							MemoryStream bufferStream = new MemoryStream(data);

							// Check image type and construct pdf image
							if (header.IndexOf("image/png") != -1)
							{
								// The png and jpeg checks are separate ifs rather than else-if. A
								// header such as "data:image/png;base64" takes this branch, and a
								// header matching both would end with the jpeg image.
								result = new PdfPngImage(bufferStream);
							}

							// Both the "image/jpg" and "image/jpeg" spellings select the JPEG
							// decoder.
							if (header.IndexOf("image/jpg") != -1 || header.IndexOf("image/jpeg") != -1)
							{
								result = new PdfJpegImage(bufferStream);
							}
						}
					}
				}
				else
				{
					// Check for path.
					if (!value.StartsWith("#"))
					{
						// Update path if base is specified.
						if (basePath != null)
						{
							// basePath is joined by plain concatenation, so it must already end
							// with a directory separator for the path to be correct.
							value = basePath + value;
						}

						// Check if file exists.
						if (File.Exists(value))
						{
							// Read bytes from file.
							byte[] data = File.ReadAllBytes(value);

							// Create memory stream.
							MemoryStream bufferStream = new MemoryStream(data);

							// Check file type and create image.
							// Check for png.
							if (value.EndsWith(".png"))
							{
								// The extension test is case-sensitive: ".png" matches, ".PNG"
								// does not, and an unmatched extension leaves result null even
								// though the file was read.
								result = new PdfPngImage(bufferStream);
							}

							// ".jpg" and ".jpeg" both create a JPEG image from the same buffer.
							if (value.EndsWith(".jpg") || value.EndsWith(".jpeg"))
							{
								result = new PdfJpegImage(bufferStream);
							}
						}
					}
				}
			}

			if (result != null)
			{
				// Check for mask reference.
				MivaFen.Core.Xml.XmlNode maskRefNode = ConnectActivity(node, new MivaFen.Core.Xml.XmlName("mask"), "mask");

				// The mask reference is resolved with UpdateTemplate on node and must point to an
				// element named mask.
				if (maskRefNode != null)
				{
					if (maskRefNode.ChildNodes.Count > 0)
					{
						// The mask element's first child must itself be named mask. Its image is
						// loaded recursively with the same attributeName and basePath, which also
						// runs that child's own mask lookup.
						if (maskRefNode.ChildNodes[0].Name.Value == "mask")
						{
							PdfImage maskImage = SelectSolution(maskRefNode.ChildNodes[0], attributeName, basePath);

							if (maskImage != null)
							{
								// Only 8-bit, single-component images become soft masks. Any other
								// mask image is silently ignored and the main image is returned
								// unmasked.
								if (maskImage.BitsPerComponent == 8)
								{
									if (maskImage.ColorSpace.ColorComponentCount == 1)
									{
										result.Mask = new PdfSoftMask(maskImage);
									}
								}
							}
						}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Resolves a paint reference to a linearGradient or radialGradient and then follows that
		/// gradient's XLink href chain. It returns the gradient at the end of the chain, whose
		/// child stops supply the colors, or null when any link fails to resolve.
		/// </summary>
		internal static MivaFen.Core.Xml.XmlNode DisconnectMemory(MivaFen.Core.Xml.XmlNode node, MivaFen.Core.Xml.XmlName attributeName)
		{
			// The search shape matches ConnectActivity, except that either gradient element name
			// is accepted and the reference comes from node's own attribute.
			MivaFen.Core.Xml.XmlNode result = null;

			MivaFen.Core.Xml.XmlName idAttr = new MivaFen.Core.Xml.XmlName("id");

			// Get template id.
			string template = null;
			if (node.Attributes.TryGetValue(attributeName, out template))
			{
				if (template.StartsWith("url"))
				{
					template = template.Substring(4, template.Length - 5);
				}

				if (template.StartsWith("#"))
				{
					template = template.Substring(1);
				}

				// Find template node.
				for (MivaFen.Core.Xml.XmlNode parent = node.ParentNode; parent != null; parent = parent.ParentNode)
				{
					for (int i = 0; i < parent.ChildNodes.Count; i++)
					{
						// A gradient that is a direct child of an ancestor is checked first. Its
						// break ends the scan of this ancestor.
						if (parent.ChildNodes[i].Name.Value == "linearGradient" || parent.ChildNodes[i].Name.Value == "radialGradient")
						{
							string id = null;
							parent.ChildNodes[i].Attributes.TryGetValue(idAttr, out id);

							if (id == template)
							{
								result = parent.ChildNodes[i];
								break;
							}
						}

						// A gradient inside defs found here only breaks the inner loop, so later
						// children of the same ancestor can still replace it.
						if (parent.ChildNodes[i].Name.Value == "defs")
						{
							MivaFen.Core.Xml.XmlNode defsNode = parent.ChildNodes[i];

							for (int j = 0; j < defsNode.ChildNodes.Count; j++)
							{
								string id = null;
								defsNode.ChildNodes[j].Attributes.TryGetValue(idAttr, out id);

								if (defsNode.ChildNodes[j].Name.Value == "linearGradient" || defsNode.ChildNodes[j].Name.Value == "radialGradient")
								{
									if (id == template)
									{
										result = defsNode.ChildNodes[j];
										break;
									}
								}
							}
						}
					}

					if (result != null)
					{
						break;
					}
				}
			}

			if (result != null)
			{
				// Check unkown shading.
				MivaFen.Core.Xml.XmlName hrefAttr = new MivaFen.Core.Xml.XmlName("http://www.w3.org/1999/xlink:href");

				// A gradient that inherits through the XLink href attribute is replaced by the
				// gradient it points to, resolved by the same method starting from the referencing
				// gradient's position in the tree.
				if (result.Attributes.ContainsKey(hrefAttr))
				{
					// Recursion follows a chain such as A → B → C until it reaches a gradient
					// without href, and the deepest gradient comes back.
					MivaFen.Core.Xml.XmlNode unknown = DisconnectMemory(result, hrefAttr);

					if (unknown != null)
					{
						// Geometry and unit attributes set on the referencing gradient are written
						// onto the referenced one, overwriting it, so the returned node carries
						// the referencing gradient's coordinates together with the referenced
						// gradient's stops.
						GenerateToolbar(result, unknown,
							new string[]{"gradientUnits", 
								"x1",
								"y1",
								"x2",
								"y2",
								"cx",
								"cy",
								"r",
								"fx",
								"fy"});
					}

					// result takes the referenced node even when it is null, so a gradient whose
					// href cannot be resolved yields no paint at all.
					result = unknown;
				}
			}

			return result;
		}

		/// <summary>
		/// Copies each listed attribute that source has onto target, overwriting target's value.
		/// Names absent from source leave target unchanged. The target node in the shared tree is
		/// modified in place.
		/// </summary>
		private static void GenerateToolbar(MivaFen.Core.Xml.XmlNode source, MivaFen.Core.Xml.XmlNode target, string[] attributeNames)
		{
			for (int i = 0; i < attributeNames.Length; i++)
			{
				MivaFen.Core.Xml.XmlName attribute = new MivaFen.Core.Xml.XmlName(attributeNames[i]);

				if (source.Attributes.ContainsKey(attribute))
				{
					target.Attributes[attribute] = source.Attributes[attribute];
				}
			}
		}

		/// <summary>
		/// Returns a gradient pattern color for the reference in attributeName, or defaultColor
		/// when the reference does not resolve or names another element type.
		/// </summary>
		internal static PdfColor FindTemplate(MivaFen.Core.Xml.XmlNode node, MivaFen.Core.Xml.XmlName attributeName, PdfVisualRectangle bounds, PdfColor defaultColor)
		{
			PdfColor result = defaultColor;

			// DisconnectMemory has already followed href chains, so the node here carries the
			// final stops and the merged geometry.
			MivaFen.Core.Xml.XmlNode gradientNode = DisconnectMemory(node, attributeName);

			if (gradientNode != null)
			{
				// The two name checks are mutually exclusive, so at most one builder runs.
				if (gradientNode.Name.Value == "linearGradient")
				{
					result = SelectDisk(gradientNode, bounds);
				}

				if (gradientNode.Name.Value == "radialGradient")
				{
					result = FindComponent(gradientNode, bounds);
				}
			}

			return result;
		}

		/// <summary>
		/// Builds an axial shading pattern from a linearGradient. Coordinates are read as raw
		/// attributes on the gradient node and converted by AllocatePartition.
		/// </summary>
		private static PdfColor SelectDisk(MivaFen.Core.Xml.XmlNode node, PdfVisualRectangle bounds)
		{
			// The defaults x1=0, y1=0, x2=1, y2=0 give a horizontal gradient across the shape from
			// left to right.
			double x1 = OrderEditor(node, new MivaFen.Core.Xml.XmlName("x1"), 0);
			double y1 = OrderEditor(node, new MivaFen.Core.Xml.XmlName("y1"), 0);

			double x2 = OrderEditor(node, new MivaFen.Core.Xml.XmlName("x2"), 1);
			double y2 = OrderEditor(node, new MivaFen.Core.Xml.XmlName("y2"), 0);

			string value = "objectBoundingBox";
			// TryGetValue sets value to null when the attribute is missing, so the default has to
			// be assigned again.
			if (!node.Attributes.TryGetValue(new MivaFen.Core.Xml.XmlName("gradientUnits"), out value))
			{
				value = "objectBoundingBox";
			}

			// In bounding-box units the coordinates are fractions of bounds. With Left 10 and
			// Width 200, x1=0.25 maps to 60 and x2=1 maps to 210. Any other gradientUnits value
			// leaves the coordinates as given.
			if (value == "objectBoundingBox")
			{
				x1 = bounds.Left + bounds.Width * x1;
				y1 = bounds.Top + bounds.Height * y1;

				x2 = bounds.Left + bounds.Width * x2;
				y2 = bounds.Top + bounds.Height * y2;
			}

			// Create linear gradient.
			MivaFen.PdfFunctions.PdfFunction func = ReduceGroup(node);

			// Both ends are extended, so areas before the start point and past the end point keep
			// the first and last colors. The colors are treated as RGB components.
			PdfColor result = new PdfPatternColor(
				new PdfPatternColorSpace(
					new PdfShadingPattern(
						new PdfAxialShading()
						{
							ExtendStart = true,
							ExtendEnd = true,
							ColorSpace = PdfRgbColorSpace.Instance,
							Function = func,
							StartPoint = new PdfPoint(x1, y1),
							EndPoint = new PdfPoint(x2, y2),
						})));

			return result;
		}

		/// <summary>
		/// Builds a radial shading pattern from a radialGradient. The shading goes from a
		/// zero-radius circle at the focus to a circle of radius r at the center.
		/// </summary>
		private static PdfColor FindComponent(MivaFen.Core.Xml.XmlNode node, PdfVisualRectangle bounds)
		{
			// Read gradient attributes.
			double cx = OrderEditor(node, new MivaFen.Core.Xml.XmlName("cx"), 0.5);
			// cx, cy and r default to 0.5, which is a circle centered in the box and touching its
			// sides.
			double cy = OrderEditor(node, new MivaFen.Core.Xml.XmlName("cy"), 0.5);
			double r = OrderEditor(node, new MivaFen.Core.Xml.XmlName("r"), 0.5);
			// The focus defaults to the center values already read, before any unit mapping, so an
			// unset focus lands on the mapped center.
			double fx = OrderEditor(node, new MivaFen.Core.Xml.XmlName("fx"), cx);
			double fy = OrderEditor(node, new MivaFen.Core.Xml.XmlName("fy"), cy);

			// Check gradient units.
			string value = "objectBoundingBox";
			// A missing gradientUnits makes TryGetValue set null, so the bounding-box default is
			// restored.
			if (!node.Attributes.TryGetValue(new MivaFen.Core.Xml.XmlName("gradientUnits"), out value))
			{
				value = "objectBoundingBox";
			}

			if (value == "objectBoundingBox")
			{
				cx = bounds.Left + bounds.Width * cx;
				cy = bounds.Top + bounds.Height * cy;

				// The radius is scaled by width only. For a 200×100 box, r=0.5 gives 100, so on
				// non-square boxes the circle extends beyond the shorter side.
				r = bounds.Width * r;

				fx = bounds.Left + bounds.Width * fx;
				fy = bounds.Top + bounds.Height * fy;
			}

			// Create radial gradient.
			MivaFen.PdfFunctions.PdfFunction func = ReduceGroup(node);

			// The start circle has radius 0 at the focus and the end circle has radius r at the
			// center. Extension keeps the outer color past r.
			PdfColor result = new PdfPatternColor(
				new PdfPatternColorSpace(
					new PdfShadingPattern(
						new PdfRadialShading()
						{
							ExtendStart = true,
							ExtendEnd = true,
							ColorSpace = PdfRgbColorSpace.Instance,
							Function = func,
							StartCircleCenter = new PdfPoint(fx, fy),
							StartCircleRadius = 0,
							EndCircleCenter = new PdfPoint(cx, cy),
							EndCircleRadius = r
						})));

			return result;
		}

		/// <summary>
		/// Converts a gradient's child nodes into a PDF color function over the domain 0 to 1: one
		/// linear function for two stops, or a stitching function of linear pieces for more.
		/// </summary>
		private static MivaFen.PdfFunctions.PdfFunction ReduceGroup(MivaFen.Core.Xml.XmlNode node)
		{
			// Every child is treated as a stop whatever its name. At least one child is needed,
			// because stops[0] is read after the loop.
			MivaFen.PdfFunctions.PdfFunction result = null;

			// Find number of stops and colors.
			List<double> stops = new List<double>();
			// stops and colors stay index-aligned throughout, including the padding inserts below.
			List<PdfColor> colors = new List<PdfColor>();

			// isPercentage is overwritten by each OrderEditor call, so it always describes the
			// current stop's offset.
			bool isPercentage = false;

			for (int i = 0; i < node.ChildNodes.Count; i++)
			{
				MivaFen.Core.Xml.XmlNode stopNode = node.ChildNodes[i];

				// Read offset.
				double offset = OrderEditor(stopNode, new MivaFen.Core.Xml.XmlName("offset"), 0, out isPercentage);

				// If percentage used recalculate to value between 0 and 1.
				if (isPercentage)
				{
					// A percentage offset is scaled to a fraction: "40%" parses to 40 and becomes
					// 0.4.
					offset /= 100;
				}

				stops.Add(offset);

				// Find style attribute color value.
				PdfColor stopcolor = ConnectMemory(stopNode, new MivaFen.Core.Xml.XmlName("stop-color"), PdfRgbColor.Black);

				// stop-color is read as a raw attribute with black as the default. Style-based
				// stop colors are not consulted.
				colors.Add(stopcolor);
			}

			// Padding makes the stops cover 0 to 1 by repeating the end colors. Offsets 0.2 and
			// 0.8 become 0, 0.2, 0.8, 1 with colors c0, c0, c1, c1.
			if (stops[0] > 0)
			{
				stops.Insert(0, 0);
				colors.Insert(0, colors[0]);
			}

			// The same padding at the top end. A single stop at 0.5 becomes three stops, 0, 0.5
			// and 1, all in one color.
			if (stops[stops.Count - 1] < 1)
			{
				stops.Add(1);
				colors.Add(colors[colors.Count - 1]);
			}

			// Use a stitching function if more than two stops are used.
			if (stops.Count == 2)
			{
				// Exactly two stops need one linear interpolation: Exponent 1 blends linearly from
				// C0 to C1 over the domain.
				MivaFen.PdfFunctions.PdfExponentialFunction func = new MivaFen.PdfFunctions.PdfExponentialFunction();
				func.Exponent = 1;
				func.Domain = new double[] { 0, 1 };
				func.C0 = colors[0].ChangePlugin;
				func.C1 = colors[1].ChangePlugin;

				result = func;
			}
			else
			{
				// With more stops, each adjacent pair gets its own sub-function, and the stitching
				// function picks one by where the input falls between the bounds.
				MivaFen.PdfFunctions.PdfStitchingFunction func = new MivaFen.PdfFunctions.PdfStitchingFunction();
				func.Domain = new double[] { 0, 1 };

				// Each segment is encoded as 0 to 1, so every sub-function sees the full range of
				// its own domain.
				List<double> encode = new List<double>();

				// n colors give n-1 segments. Four colors give three functions and the encode
				// array 0,1,0,1,0,1.
				for (int i = 0; i < colors.Count - 1; i++)
				{
					MivaFen.PdfFunctions.PdfExponentialFunction func2 = new MivaFen.PdfFunctions.PdfExponentialFunction();
					func2.Exponent = 1;
					func2.Domain = new double[] { 0, 1 };
					func2.C0 = colors[i].ChangePlugin;
					func2.C1 = colors[i + 1].ChangePlugin;

					func.Functions.Add(func2);

					encode.Add(0);
					encode.Add(1);
				}

				func.Encode = encode.ToArray();

				// Update bounds - for n functions we need exactly n-1 bounds.
				stops.RemoveAt(stops.Count - 1);
				// Removing the first and last entries leaves the interior offsets as bounds. Stops
				// 0, 0.2, 0.8, 1 give bounds 0.2 and 0.8 for three functions.
				stops.RemoveAt(0);

				func.Bounds = stops.ToArray();

				result = func;
			}

			return result;
		}

		/// <summary>
		/// Resolves stroke and fill properties through UpdateTemplate, so inherited, inline-style
		/// and CSS values all count. It outputs a pen and a brush, either of which may be null.
		/// bounds is needed only when a gradient reference has to be mapped onto the shape.
		/// </summary>
		internal static void BatchBuildDatabase(MivaFen.Core.Xml.XmlNode node, MivaFen.Core.Xml.XmlName strokeAttributeName, MivaFen.Core.Xml.XmlName fillAttributeName, PdfVisualRectangle bounds, out PdfPen pen, out PdfBrush brush)
		{
			// The stroke has no default color: a missing stroke, an unresolvable url reference or
			// "none" all give null, and then no pen.
			PdfColor stroke = null;
			string value = UpdateTemplate(node, strokeAttributeName);

			// UpdateTemplate never returns null, so StartsWith is safe even when the property is
			// absent.
			if (value.StartsWith("url"))
			{
				stroke = FindTemplate(node, strokeAttributeName, bounds, null);
			}
			else
			{
				// Use path to find color.
				stroke = ChangePlugin(value, null);
			}

			// Read stroke with attribute.
			double linewidth = 1;
			// stroke-width defaults to 1 and accepts units through AllocatePartition. "2mm"
			// becomes about 5.67 points.
			string strokewidthattr = UpdateTemplate(node, new MivaFen.Core.Xml.XmlName("stroke-width"));

			if (strokewidthattr.Length > 0)
			{
				linewidth = AllocatePartition(strokewidthattr, linewidth);
			}

			// The cap stays Flat unless the value is exactly "round" or "square".
			PdfLineCap cap = PdfLineCap.Flat;
			string strokelineattr = UpdateTemplate(node, new MivaFen.Core.Xml.XmlName("stroke-linecap"));

			if (strokelineattr.Length > 0)
			{
				cap = OpenRegistry(strokelineattr, cap);
			}

			// The join stays Miter unless the value is exactly "round" or "bevel".
			PdfLineJoin join = PdfLineJoin.Miter;
			string strokejoinattr = UpdateTemplate(node, new MivaFen.Core.Xml.XmlName("stroke-linejoin"));

			if (strokejoinattr.Length > 0)
			{
				join = DisconnectFile(strokejoinattr, join);
			}

			double dashphase = 0;
			string strokedashoffsetattr = UpdateTemplate(node, new MivaFen.Core.Xml.XmlName("stroke-dashoffset"));

			if (strokedashoffsetattr.Length > 0)
			{
				// TryParse writes 0 on failure, which matches the default phase.
				double.TryParse(strokedashoffsetattr, NumberStyles.Float, CultureInfo.InvariantCulture, out dashphase);
			}

			double[] dasharray = null;
			string strokedasharrayattr = UpdateTemplate(node, new MivaFen.Core.Xml.XmlName("stroke-dasharray"));

			if (strokedasharrayattr.Length > 0)
			{
				// Splitting on commas and spaces produces empty pieces for "5, 3". Those fail
				// TryParse and are skipped, giving the array 5, 3.
				List<double> values = new List<double>(8);

				string[] valuestrings = strokedasharrayattr.Split(new char[] { ',', ' ' });

				double dvalue = 0;

				for (int i = 0; i < valuestrings.Length; i++)
				{
					if (double.TryParse(valuestrings[i], NumberStyles.Float, CultureInfo.InvariantCulture, out dvalue))
					{
						values.Add(dvalue);
					}
				}

				// A dash array whose pieces are all unparsable becomes an empty array rather than
				// null.
				dasharray = values.ToArray();
			}

			// Fill defaults to black: an absent or empty fill keeps black, "none" gives null, and
			// an unresolvable url reference gives null.
			PdfColor fill = PdfRgbColor.Black;
			string fillattr = UpdateTemplate(node, fillAttributeName);

			if (fillattr.StartsWith("url"))
			{
				fill = FindTemplate(node, fillAttributeName, bounds, null);
			}
			else
			{
				// Use path to find color.
				fill = ChangePlugin(fillattr, PdfRgbColor.Black);
			}

			// Overwrite fill color with fill-opacity value.
			double fillopacity = 1;
			// fill-opacity is read only to decide whether to drop the fill, and unparsable text
			// counts as 1.
			string fillopacityattr = UpdateTemplate(node, new MivaFen.Core.Xml.XmlName("fill-opacity"));

			if (fillopacityattr.Length > 0)
			{
				if (!double.TryParse(fillopacityattr, NumberStyles.Float, CultureInfo.InvariantCulture, out fillopacity))
				{
					fillopacity = 1;
				}
			}

			// Only an opacity of exactly 0 has an effect here: it removes the brush. Other values
			// leave the fill color as it is.
			if (fillopacity == 0)
			{
				fill = null;
			}

			// A pattern-space color such as a gradient needs the pattern brush type, while
			// ordinary colors use PdfBrush. No brush is made when fill is null.
			brush = fill != null ? (fill.ColorSpace.Type != PdfColorSpaceType.Pattern ? new PdfBrush(fill) : new PdfPatternBrush(fill as PdfPatternColor)) : null;
			// No pen is made when there is no stroke color or when the width is 0. Pattern colors
			// get a PdfPatternPen.
			pen = stroke != null && linewidth != 0 ? (stroke.ColorSpace.Type != PdfColorSpaceType.Pattern ? new PdfPen(stroke, linewidth) : new PdfPatternPen(stroke as PdfPatternColor, linewidth)) : null;

			// Cap, join and dash settings go only to a pen that exists. A null dash array is
			// passed through as it is.
			if (pen != null)
			{
				pen.LineCap = cap;
				pen.LineJoin = join;
				pen.DashOffset = dashphase;
				pen.DashPattern = dasharray;
			}
		}

		/// <summary>
		/// Maps a stroke-linecap keyword. The match is exact and case-sensitive, so "butt" or any
		/// other text returns defaultCap.
		/// </summary>
		internal static PdfLineCap OpenRegistry(string value, PdfLineCap defaultCap)
		{
			if (value == "round")
			{
				defaultCap = PdfLineCap.Round;
			}
			else if (value == "square")
			{
				defaultCap = PdfLineCap.Square;
			}

			return defaultCap;
		}

		/// <summary>
		/// Maps a stroke-linejoin keyword with an exact match. "miter" or unknown text returns
		/// defaultJoin.
		/// </summary>
		internal static PdfLineJoin DisconnectFile(string value, PdfLineJoin defaultJoin)
		{
			if (value == "round")
			{
				defaultJoin = PdfLineJoin.Round;
			}
			else if (value == "bevel")
			{
				defaultJoin = PdfLineJoin.Bevel;
			}

			return defaultJoin;
		}

		/// <summary>
		/// Convenience overload for callers that do not need to know whether the value was a
		/// percentage.
		/// </summary>
		internal static double AllocatePartition(string value, double defaultValue)
		{
			// Delegates to the three-argument overload and discards the percentage flag.
			bool isPercentage; return AllocatePartition(value, 0d, out isPercentage);
		}

		/// <summary>
		/// Converts a length string to points: it trims, strips a unit suffix, parses the rest with
		/// the invariant culture, and multiplies by the unit factor.
		/// </summary>
		internal static double AllocatePartition(string value, double defaultValue, out bool isPercentage)
		{
			isPercentage = false;

			double result = defaultValue;
			// mult is the points-per-unit factor, and stays 1 for unitless numbers.
			double mult = 1;

			// Sanitize.
			value = value.Trim();

			// We need some kind of multiplier.
			if (value.EndsWith("%"))
			{
				// A percentage is only flagged and stripped, not divided: "40%" returns 40 with
				// isPercentage true, and the caller decides what 100% means, as ReduceGroup does.
				mult = 1;
				isPercentage = true;
				value = value.Substring(0, value.Length - 1);
			}
			if (value.EndsWith("cm"))
			{
				// Centimetres use 72/2.54 points each, so "2cm" returns about 56.69.
				mult = 28.346456692913385d;
				value = value.Substring(0, value.Length - 2);
			}
			else if (value.EndsWith("mm"))
			{
				// Millimetres use one tenth of the centimetre factor, so "10mm" returns about
				// 28.35.
				mult = 2.834645669291339d;
				value = value.Substring(0, value.Length - 2);
			}
			else if (value.EndsWith("pt"))
			{
				// "pt" and "pc" both keep a factor of 1, so the number is used as written.
				mult = 1d;
				value = value.Substring(0, value.Length - 2);
			}
			else if (value.EndsWith("pc"))
			{
				mult = 1d;
				value = value.Substring(0, value.Length - 2);
			}
			else if (value.EndsWith("px") || value.EndsWith("x"))
			{
				// Pixels map one to one onto points, so "12px" returns 12.
				mult = 1;
				value = value.Substring(0, value.Length - 2);
			}

			// Try to parse whatever is left in number.
			double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out result);

			// NumberStyles.Float allows a sign, a decimal point and an exponent, so "1.5e2"
			// returns 150 before scaling.
			return result * mult;
		}

		/// <summary>
		/// Overload that drops the percentage flag. The SelectDisk and FindComponent coordinates
		/// use it, so a percentage such as "50%" reaches them as 50.
		/// </summary>
		internal static double OrderEditor(MivaFen.Core.Xml.XmlNode node, MivaFen.Core.Xml.XmlName attributeName, double defaultValue)
		{
			bool isPercentage = false; return OrderEditor(node, attributeName, defaultValue, out isPercentage);
		}

		/// <summary>
		/// Reads a length from node's own attribute only, with no inheritance or CSS. A missing
		/// attribute returns defaultValue with isPercentage false.
		/// </summary>
		internal static double OrderEditor(MivaFen.Core.Xml.XmlNode node, MivaFen.Core.Xml.XmlName attributeName, double defaultValue, out bool isPercentage)
		{
			// Init.
			isPercentage = false;
			double result = defaultValue;

			// Get value.
			string value = null;
			// Only when the attribute exists does AllocatePartition run and set the percentage
			// flag.
			if (node.Attributes.TryGetValue(attributeName, out value))
			{
				// Use conversion function for float, double etc. values.
				result = AllocatePartition(value, defaultValue, out isPercentage);
			}

			return result;
		}

		/// <summary>
		/// Parses a list of lengths separated by spaces or semicolons. A missing attribute returns
		/// the very array passed as defaultValue.
		/// </summary>
		internal static double[] IncreaseSelection(MivaFen.Core.Xml.XmlNode node, MivaFen.Core.Xml.XmlName attributeName, double[] defaultValue)
		{
			// Init.
			double[] result = defaultValue;

			// Get value.
			string value = null;
			if (node.Attributes.TryGetValue(attributeName, out value))
			{
				// Repeated separators produce empty pieces, and these still take a slot in the
				// result, so "10  20" yields three entries.
				string[] valuearray = value.Split(new char[] { ' ', ';' });

				result = new double[valuearray.Length];

				for (int i = 0; i < valuearray.Length; i++)
				{
					// Every piece goes through AllocatePartition, so units are accepted: "1cm;2"
					// gives about 28.35 and 2.
					result[i] = AllocatePartition(valuearray[i], double.NaN);
				}
			}

			return result;
		}

		/// <summary>
		/// Reads a color from node's own attribute. A missing attribute returns defaultColor
		/// unchanged, and "none" returns null.
		/// </summary>
		internal static PdfColor ConnectMemory(MivaFen.Core.Xml.XmlNode node, MivaFen.Core.Xml.XmlName attributeName, PdfColor defaultColor)
		{
			PdfColor result = defaultColor;

			// Get value.
			string value = null;
			if (node.Attributes.TryGetValue(attributeName, out value))
			{
				result = ChangePlugin(value, result);
			}

			return result;
		}

		/// <summary>
		/// Parses an SVG color string: "none", "#rgb", "#rrggbb", "rgb(r,g,b)" or a lowercase
		/// keyword. Empty or unrecognised text returns defaultColor.
		/// </summary>
		internal static PdfColor ChangePlugin(string value, PdfColor defaultColor)
		{
			// BASED ON SVG AND W3C
			PdfColor result = defaultColor;

			// Sanitize.
			value = value.Trim();

			// Parse color based on SVG - SVG only supports rgb colors.
			// 
			// Available color indentifiers:
			//  aliceblue                 Hex Code: #F0F8FF
			//  antiquewhite    			Hex Code: #FAEBD7
			//  aqua                 		Hex Code: #00FFFF
			//  aquamarine                  Hex Code: #7FFFD4
			//  azure                 		Hex Code: #F0FFFF
			//  beige                 		Hex Code: #F5F5DC
			//  bisque                  	Hex Code: #FFE4C4
			//  black                 		Hex Code: #000000
			//  blanchedalmond          	Hex Code: #FFEBCD
			//  blue                 		Hex Code: #0000FF
			//  blueviolet                  Hex Code: #8A2BE2
			//  brown                 		Hex Code: #A52A2A
			//  burlywood               	Hex Code: #DEB887
			//  cadetblue                	Hex Code: #5F9EA0
			//  chartreuse              	Hex Code: #7FFF00
			//  chocolate                  	Hex Code: #D2691E
			//  coral                 		Hex Code: #FF7F50
			//  cornflowerblue          	Hex Code: #6495ED
			//  cornsilk                	Hex Code: #FFF8DC
			//  crimson                 	Hex Code: #DC143C
			//  cyan                 		Hex Code: #00FFFF
			//  darkblue                 	Hex Code: #00008B
			//  darkcyan                 	Hex Code: #008B8B
			//  darkgoldenrod              	Hex Code: #B8860B
			//  darkgray                	Hex Code: #A9A9A9
			//  darkgreen                  	Hex Code: #006400
			//  darkkhaki                	Hex Code: #BDB76B
			//  darkmagenta               	Hex Code: #8B008B
			//  darkolivegreen          	Hex Code: #556B2F
			//  darkorange                 	Hex Code: #FF8C00
			//  darkorchid                 	Hex Code: #9932CC
			//  darkred                 	Hex Code: #8B0000
			//  darksalmon                 	Hex Code: #E9967A
			//  darkseagreen            	Hex Code: #8FBC8F
			//  darkslateblue           	Hex Code: #483D8B
			//  darkslategray           	Hex Code: #2F4F4F
			//  darkslategray           	Hex Code: #2F4F4F
			//  darkturquoise               Hex Code: #00CED1
			//  darkviolet                  Hex Code: #9400D3
			//  deeppink                 	Hex Code: #FF1493
			//  deepskyblue                 Hex Code: #00BFFF
			//  dimgray                 	Hex Code: #696969
			//  dimgray                 	Hex Code: #696969
			//  dodgerblue                  Hex Code: #1E90FF
			//  firebrick                 	Hex Code: #B22222
			//  floralwhite                 Hex Code: #FFFAF0
			//  forestgreen                 Hex Code: #228B22
			//  fuchsia                 	Hex Code: #FF00FF
			//  gainsboro               	Hex Code: #DCDCDC
			//  ghostwhite                  Hex Code: #F8F8FF
			//  gold                 		Hex Code: #FFD700
			//  goldenrod               	Hex Code: #DAA520
			//  gray                 		Hex Code: #808080
			//  green                 		Hex Code: #008000
			//  greenyellow                 Hex Code: #ADFF2F
			//  grey                 		Hex Code: #808080
			//  honeydew                 	Hex Code: #F0FFF0
			//  hotpink                 	Hex Code: #FF69B4
			//  indianred                	Hex Code: #CD5C5C
			//  indigo                 		Hex Code: #4B0082
			//  ivory                 		Hex Code: #FFFFF0
			//  khaki                 		Hex Code: #F0E68C
			//  lavender                 	Hex Code: #E6E6FA
			//  lavenderblush               Hex Code: #FFF0F5
			//  lawngreen                 	Hex Code: #7CFC00
			//  lemonchiffon                Hex Code: #FFFACD
			//  lightblue                 	Hex Code: #ADD8E6
			//  lightcoral                 	Hex Code: #F08080
			//  lightcyan                 	Hex Code: #E0FFFF
			//  lightgoldenrodyellow 		Hex Code: #FAFAD2
			//  lightgray                   Hex Code: #D3D3D3
			//  lightgreen                 	Hex Code: #90EE90
			//  lightgrey                 	Hex Code: #D3D3D3
			//  lightpink                 	Hex Code: #FFB6C1
			//  lightsalmon                	Hex Code: #FFA07A
			//  lightseagreen               Hex Code: #20B2AA
			//  lightskyblue                Hex Code: #87CEFA
			//  lightslategray         		Hex Code: #778899
			//  lightslategray         		Hex Code: #778899
			//  lightsteelblue             	Hex Code: #B0C4DE
			//  lightyellow                 Hex Code: #FFFFE0
			//  lime                 		Hex Code: #00FF00
			//  limegreen                 	Hex Code: #32CD32
			//  linen                 		Hex Code: #FAF0E6
			//  magenta                 	Hex Code: #FF00FF
			//  maroon                 		Hex Code: #800000
			//  mediumaquamarine          	Hex Code: #66CDAA
			//  mediumblue                 	Hex Code: #0000CD
			//  mediumorchid               	Hex Code: #BA55D3
			//  mediumpurple               	Hex Code: #9370DB
			//  mediumseagreen             	Hex Code: #3CB371
			//  mediumslateblue           	Hex Code: #7B68EE
			//  mediumspringgreen        	Hex Code: #00FA9A
			//  mediumturquoise          	Hex Code: #48D1CC
			//  mediumvioletred           	Hex Code: #C71585
			//  midnightblue             	Hex Code: #191970
			//  mintcream                 	Hex Code: #F5FFFA
			//  mistyrose                 	Hex Code: #FFE4E1
			//  moccasin                 	Hex Code: #FFE4B5
			//  navajowhite               	Hex Code: #FFDEAD
			//  navy                 		Hex Code: #000080
			//  oldlace                 	Hex Code: #FDF5E6
			//  olive                 		Hex Code: #808000
			//  olivedrab                 	Hex Code: #6B8E23
			//  orange                 		Hex Code: #FFA500
			//  orangered                 	Hex Code: #FF4500
			//  orchid                 		Hex Code: #DA70D6
			//  palegoldenrod               Hex Code: #EEE8AA
			//  palegreen                 	Hex Code: #98FB98
			//  paleturquoise               Hex Code: #AFEEEE
			//  palevioletred          		Hex Code: #DB7093
			//  papayawhip                 	Hex Code: #FFEFD5
			//  peachpuff                 	Hex Code: #FFDAB9
			//  peru                 		Hex Code: #CD853F
			//  pink                 		Hex Code: #FFC0CB
			//  plum                 		Hex Code: #DDA0DD
			//  powderblue                	Hex Code: #B0E0E6
			//  purple                 		Hex Code: #800080
			//  red                 		Hex Code: #FF0000
			//  rosybrown                 	Hex Code: #BC8F8F
			//  royalblue                 	Hex Code: #4169E1
			//  saddlebrown               	Hex Code: #8B4513
			//  salmon                 		Hex Code: #FA8072
			//  sandybrown                 	Hex Code: #F4A460
			//  seagreen                 	Hex Code: #2E8B57
			//  seashell                 	Hex Code: #FFF5EE
			//  sienna                 		Hex Code: #A0522D
			//  silver                 		Hex Code: #C0C0C0
			//  skyblue                 	Hex Code: #87CEEB
			//  slateblue                	Hex Code: #6A5ACD
			//  slategray               	Hex Code: #708090
			//  slategray               	Hex Code: #708090
			//  snow                 		Hex Code: #FFFAFA
			//  springgreen                	Hex Code: #00FF7F
			//  steelblue                 	Hex Code: #4682B4
			//  tan                 		Hex Code: #D2B48C
			//  teal                 		Hex Code: #008080
			//  thistle                 	Hex Code: #D8BFD8
			//  tomato                 		Hex Code: #FF6347
			//  turquoise                 	Hex Code: #40E0D0
			//  violet                 		Hex Code: #EE82EE
			//  wheat                 		Hex Code: #F5DEB3
			//  white                 		Hex Code: #FFFFFF
			//  whitesmoke                 	Hex Code: #F5F5F5
			//  yellow                 		Hex Code: #FFFF00
			//  yellowgreen               	Hex Code: #9ACD32

			if (value == "none")
			{
				// An explicit null tells BatchBuildDatabase to make no pen or brush, unlike an
				// unknown value, which falls back to the default.
				result = null;
			}
			else if (value != "")
			{
				// USE PATH AND HTML FORMATS.
				if (value.StartsWith("#"))
				{
					// Only a seven-character value such as "#1a2b3c" uses two hex digits per
					// channel. Every other length reads one digit per channel, which is the "#fff"
					// form.
					int r = 0;
					int g = 0;
					int b = 0;

					// Check for short format - #FFF - relevant for pdf file, but not for svg file.
					int len = value.Length == 7 ? 2 : 1;

					// Parse values.
					int.TryParse(value.Substring(1, len), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out r);
					// Each channel is parsed separately, and a digit that is not valid hex leaves
					// that channel at 0.
					int.TryParse(value.Substring(1 + len, len), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out g);
					int.TryParse(value.Substring(1 + 2 * len, len), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out b);

					// Apply format multiplier.
					if (len == 1)
					{
						// Short form doubles each digit by multiplying by 17: "#F80" gives r =
						// 15×16+15 = 255, g = 8×16+8 = 136, b = 0.
						r = r * 16 + r;
						g = g * 16 + g;
						b = b * 16 + b;
					}

					// Channel values come from at most two hex digits here, so the byte casts stay
					// within 0 to 255.
					result = new PdfRgbColor((byte)r, (byte)g, (byte)b);
				}
				else if (value.StartsWith("rgb"))
				{
					// Sanitize.
					value = value.Substring(3);
					// "rgb(255, 128, 0)" becomes "(255, 128, 0)" after dropping "rgb", then "255,
					// 128, 0" once the parentheses are removed.
					value = value.Replace("(", "");
					value = value.Replace(")", "");

					// Splitting on commas keeps the leading spaces, which NumberStyles.Integer
					// allows, so " 128" parses to 128.
					string[] valuearray = value.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

					// Anything other than exactly three components leaves the default color in
					// place.
					if (valuearray.Length == 3)
					{
						int r = 0;
						int g = 0;
						int b = 0;

						// A component that does not parse as an integer, a percentage for example,
						// becomes 0.
						int.TryParse(valuearray[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out r);
						int.TryParse(valuearray[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out g);
						int.TryParse(valuearray[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out b);

						result = new PdfRgbColor((byte)r, (byte)g, (byte)b);
					}
				}
				// USE PATH REFERENCG FORMAT.
				// aliceblue	240, 248, 255	F0F8FF
				else if (value == "aliceblue")
				{
					// Keywords are matched exactly and case-sensitively, so "AliceBlue" falls
					// through to the default color.
					result = new PdfRgbColor(240, 248, 255);
				}
				// antiquewhite	250, 235, 215	FAEBD7
				else if (value == "antiquewhite")
				{
					result = new PdfRgbColor(250, 235, 215);
				}
				// aqua			0, 255, 255		00FFFF
				else if (value == "aqua")
				{
					result = new PdfRgbColor(0, 255, 255);
				}
				// aquamarine	127, 255, 212	7FFFD4
				else if (value == "aquamarine")
				{
					result = new PdfRgbColor(127, 255, 212);
				}
				// azure		240, 255, 255	F0FFFF
				else if (value == "azure")
				{
					result = new PdfRgbColor(240, 255, 255);
				}
				// beige		245, 245, 220	F5F5DC
				else if (value == "beige")
				{
					result = new PdfRgbColor(245, 245, 220);
				}
				// bisque		255, 228, 196	FFE4C4
				else if (value == "bisque")
				{
					result = new PdfRgbColor(255, 228, 196);
				}
				// black		0, 0, 0			000000
				else if (value == "black")
				{
					result = new PdfRgbColor(0, 0, 0);
				}
				// blanchedalmond	255, 235, 205	FFEBCD
				else if (value == "blanchedalmond")
				{
					result = new PdfRgbColor(255, 235, 205);
				}
				// blue			0, 0, 255		0000FF
				else if (value == "blue")
				{
					result = new PdfRgbColor(0, 0, 255);
				}
				// blueviolet	138, 43, 226	8A2BE2
				else if (value == "blueviolet")
				{
					result = new PdfRgbColor(138, 43, 226);
				}
				// brown		165, 42, 42		A52A2A
				else if (value == "brown")
				{
					result = new PdfRgbColor(165, 42, 42);
				}
				// burlywood	222, 184, 135	DEB887
				else if (value == "burlywood")
				{
					result = new PdfRgbColor(222, 184, 135);
				}
				// cadetblue	95, 158, 160	5F9EA0
				else if (value == "cadetblue")
				{
					result = new PdfRgbColor(95, 158, 160);
				}
				// chartreuse	127, 255, 0		7FFF00
				else if (value == "chartreuse")
				{
					result = new PdfRgbColor(127, 255, 0);
				}
				// chocolate	210, 105, 30	D2691E
				else if (value == "chocolate")
				{
					result = new PdfRgbColor(210, 105, 30);
				}
				// coral		255, 127, 80	FF7F50
				else if (value == "coral")
				{
					result = new PdfRgbColor(255, 127, 80);
				}
				// cornflowerblue	100, 149, 237	6495ED
				else if (value == "cornflowerblue")
				{
					result = new PdfRgbColor(100, 149, 237);
				}
				// cornsilk		255, 248, 220	FFF8DC
				else if (value == "cornsilk")
				{
					result = new PdfRgbColor(255, 248, 220);
				}
				// crimson		220, 20, 60		DC143C
				else if (value == "crimson")
				{
					result = new PdfRgbColor(220, 20, 60);
				}
				// cyan			0, 255, 255		00FFFF
				else if (value == "cyan")
				{
					// cyan and aqua give the same color, as do magenta and fuchsia, and each gray
					// spelling matches its grey form.
					result = new PdfRgbColor(0, 255, 255);
				}
				// darkblue		0, 0, 139		00008B
				else if (value == "darkblue")
				{
					result = new PdfRgbColor(0, 0, 139);
				}
				// darkcyan		0, 139, 139		008B8B
				else if (value == "darkcyan")
				{
					result = new PdfRgbColor(0, 139, 139);
				}
				// darkgoldenrod	184, 134, 11	B8860B
				else if (value == "darkgoldenrod")
				{
					result = new PdfRgbColor(184, 134, 11);
				}
				// darkgray		169, 169, 169	A9A9A9
				else if (value == "darkgray")
				{
					result = new PdfRgbColor(169, 169, 169);
				}
				// darkgreen	0, 100, 0		006400
				else if (value == "darkgreen")
				{
					result = new PdfRgbColor(0, 100, 0);
				}
				// darkgrey		169, 169, 169	A9A9A9
				else if (value == "darkgrey")
				{
					// The grey spellings are matched as separate keywords and give the same values
					// as their gray counterparts.
					result = new PdfRgbColor(169, 169, 169);
				}
				// darkkhaki	189, 183, 107	BDB76B
				else if (value == "darkkhaki")
				{
					result = new PdfRgbColor(189, 183, 107);
				}
				// darkmagenta	139, 0, 139		8B008B
				else if (value == "darkmagenta")
				{
					result = new PdfRgbColor(139, 0, 139);
				}
				// darkolivegreen	85, 107, 47		556B2F
				else if (value == "darkolivegreen")
				{
					result = new PdfRgbColor(85, 107, 47);
				}
				// darkorange	255, 140, 0		FF8C00
				else if (value == "darkorange")
				{
					result = new PdfRgbColor(255, 140, 0);
				}
				// darkorchid	153, 50, 204	9932CC
				else if (value == "darkorchid")
				{
					result = new PdfRgbColor(153, 50, 204);
				}
				// darkred		139, 0, 0		8B0000
				else if (value == "darkred")
				{
					result = new PdfRgbColor(139, 0, 0);
				}
				// darksalmon	233, 150, 122	E9967A
				else if (value == "darksalmon")
				{
					result = new PdfRgbColor(233, 150, 122);
				}
				// darkseagreen	143, 188, 143	8FBC8F
				else if (value == "darkseagreen")
				{
					result = new PdfRgbColor(143, 188, 143);
				}
				// darkslateblue	72, 61, 139		483D8B
				else if (value == "darkslateblue")
				{
					result = new PdfRgbColor(72, 61, 139);
				}
				// darkslategray	47, 79, 79		2F4F4F
				else if (value == "darkslategray")
				{
					result = new PdfRgbColor(47, 79, 79);
				}
				// darkslategrey	47, 79, 79		2F4F4F
				else if (value == "darkslategrey")
				{
					result = new PdfRgbColor(47, 79, 79);
				}
				// darkturquoise	0, 206, 209		00CED1
				else if (value == "darkturquoise")
				{
					result = new PdfRgbColor(0, 206, 209);
				}
				// darkviolet	148, 0, 211		9400D3
				else if (value == "darkviolet")
				{
					result = new PdfRgbColor(148, 0, 211);
				}
				// deeppink		255, 20, 147	FF1493
				else if (value == "deeppink")
				{
					result = new PdfRgbColor(255, 20, 147);
				}
				// deepskyblue	0, 191, 255		00BFFF
				else if (value == "deepskyblue")
				{
					result = new PdfRgbColor(0, 191, 255);
				}
				// dimgray		105, 105, 105	696969
				else if (value == "dimgray")
				{
					result = new PdfRgbColor(105, 105, 105);
				}
				// dimgrey		105, 105, 105	696969
				else if (value == "dimgrey")
				{
					result = new PdfRgbColor(105, 105, 105);
				}
				// dodgerblue	30, 144, 255	1E90FF
				else if (value == "dodgerblue")
				{
					result = new PdfRgbColor(30, 144, 255);
				}
				// firebrick	178, 34, 34		B22222
				else if (value == "firebrick")
				{
					result = new PdfRgbColor(178, 34, 34);
				}
				// floralwhite	255, 250, 240	FFFAF0
				else if (value == "floralwhite")
				{
					result = new PdfRgbColor(255, 250, 240);
				}
				// forestgreen	34, 139, 34		228B22
				else if (value == "forestgreen")
				{
					result = new PdfRgbColor(34, 139, 34);
				}
				// fuchsia		255, 0, 255		FF00FF
				else if (value == "fuchsia")
				{
					result = new PdfRgbColor(255, 0, 255);
				}
				// gainsboro	220, 220, 220	DCDCDC
				else if (value == "gainsboro")
				{
					result = new PdfRgbColor(220, 220, 220);
				}
				// ghostwhite	248, 248, 255	F8F8FF
				else if (value == "ghostwhite")
				{
					result = new PdfRgbColor(248, 248, 255);
				}
				// gold			255, 215, 0		FFD700
				else if (value == "gold")
				{
					result = new PdfRgbColor(255, 215, 0);
				}
				// goldenrod	218, 165, 32	DAA520
				else if (value == "goldenrod")
				{
					result = new PdfRgbColor(218, 165, 32);
				}
				// gray			128, 128, 128	808080
				else if (value == "gray")
				{
					result = new PdfRgbColor(128, 128, 128);
				}
				// green		0, 128, 0		008000
				else if (value == "green")
				{
					result = new PdfRgbColor(0, 128, 0);
				}
				// greenyellow	173, 255, 47	ADFF2F
				else if (value == "greenyellow")
				{
					result = new PdfRgbColor(173, 255, 47);
				}
				// grey			128, 128, 128	808080
				else if (value == "grey")
				{
					result = new PdfRgbColor(128, 128, 128);
				}
				// honeydew		240, 255, 240	F0FFF0
				else if (value == "honeydew")
				{
					result = new PdfRgbColor(240, 255, 240);
				}
				// hotpink		255, 105, 180	FF69B4
				else if (value == "hotpink")
				{
					result = new PdfRgbColor(255, 105, 180);
				}
				// indianred	205, 92, 92		CD5C5C
				else if (value == "indianred")
				{
					result = new PdfRgbColor(205, 92, 92);
				}
				// indigo		75, 0, 130		4B0082
				else if (value == "indigo")
				{
					result = new PdfRgbColor(75, 0, 130);
				}
				// ivory		255, 255, 240	FFFFF0
				else if (value == "ivory")
				{
					result = new PdfRgbColor(255, 255, 240);
				}
				// khaki		240, 230, 140	F0E68C
				else if (value == "khaki")
				{
					result = new PdfRgbColor(240, 230, 140);
				}
				// lavender		230, 230, 250	E6E6FA
				else if (value == "lavender")
				{
					result = new PdfRgbColor(230, 230, 250);
				}
				// lavenderblush	255, 240, 245	FFF0F5
				else if (value == "lavenderblush")
				{
					result = new PdfRgbColor(255, 240, 245);
				}
				// lawngreen	124, 252, 0		7CFC00
				else if (value == "lawngreen")
				{
					result = new PdfRgbColor(124, 252, 0);
				}
				// lemonchiffon	255, 250, 205	FFFACD
				else if (value == "lemonchiffon")
				{
					result = new PdfRgbColor(255, 250, 205);
				}
				// lightblue	173, 216, 230	ADD8E6
				else if (value == "lightblue")
				{
					result = new PdfRgbColor(173, 216, 230);
				}
				// lightcoral	240, 128, 128	F08080
				else if (value == "lightcoral")
				{
					result = new PdfRgbColor(240, 128, 128);
				}
				// lightcyan	224, 255, 255	E0FFFF
				else if (value == "lightcyan")
				{
					result = new PdfRgbColor(224, 255, 255);
				}
				// lightgoldenrodyellow	250, 250, 210	FAFAD2
				else if (value == "lightgoldenrodyellow")
				{
					result = new PdfRgbColor(250, 250, 210);
				}
				// lightgray	211, 211, 211	D3D3D3
				else if (value == "lightgray")
				{
					result = new PdfRgbColor(211, 211, 211);
				}
				// lightgreen	144, 238, 144	90EE90
				else if (value == "lightgreen")
				{
					result = new PdfRgbColor(144, 238, 144);
				}
				// lightgrey	211, 211, 211	D3D3D3
				else if (value == "lightgrey")
				{
					result = new PdfRgbColor(211, 211, 211);
				}
				// lightpink	255, 182, 193	FFB6C1
				else if (value == "lightpink")
				{
					result = new PdfRgbColor(255, 182, 193);
				}
				// lightsalmon	255, 160, 122	FFA07A
				else if (value == "lightsalmon")
				{
					result = new PdfRgbColor(255, 160, 122);
				}
				// lightseagreen	32, 178, 170	20B2AA
				else if (value == "lightseagreen")
				{
					result = new PdfRgbColor(32, 178, 170);
				}
				// lightskyblue	135, 206, 250	87CEFA
				else if (value == "lightskyblue")
				{
					result = new PdfRgbColor(135, 206, 250);
				}
				// lightslategray	119, 136, 153	778899
				else if (value == "lightslategray")
				{
					result = new PdfRgbColor(119, 136, 153);
				}
				// lightslategrey	119, 136, 153	778899
				else if (value == "lightslategrey")
				{
					result = new PdfRgbColor(119, 136, 153);
				}
				// lightsteelblue	176, 196, 222	B0C4DE
				else if (value == "lightsteelblue")
				{
					result = new PdfRgbColor(176, 196, 222);
				}
				// lightyellow	255, 255, 224	FFFFE0
				else if (value == "lightyellow")
				{
					result = new PdfRgbColor(255, 255, 224);
				}
				// lime			0, 255, 0		00FF00
				else if (value == "lime")
				{
					result = new PdfRgbColor(0, 255, 0);
				}
				// limegreen	50, 205, 50		32CD32
				else if (value == "limegreen")
				{
					result = new PdfRgbColor(50, 205, 50);
				}
				// linen		250, 240, 230	FAF0E6
				else if (value == "linen")
				{
					result = new PdfRgbColor(250, 240, 230);
				}
				// magenta		255, 0, 255		FF00FF
				else if (value == "magenta")
				{
					result = new PdfRgbColor(255, 0, 255);
				}
				// maroon		128, 0, 0		800000
				else if (value == "maroon")
				{
					result = new PdfRgbColor(128, 0, 0);
				}
				// mediumaquamarine	102, 205, 170	66CDAA
				else if (value == "mediumaquamarine")
				{
					result = new PdfRgbColor(102, 205, 170);
				}
				// mediumblue	0, 0, 205		0000CD
				else if (value == "mediumblue")
				{
					result = new PdfRgbColor(0, 0, 205);
				}
				// mediumorchid	186, 85, 211	BA55D3
				else if (value == "mediumorchid")
				{
					result = new PdfRgbColor(186, 85, 211);
				}
				// mediumpurple	147, 112, 219	9370DB
				else if (value == "mediumpurple")
				{
					result = new PdfRgbColor(147, 112, 219);
				}
				// mediumseagreen	60, 179, 113	3CB371
				else if (value == "mediumseagreen")
				{
					result = new PdfRgbColor(60, 179, 113);
				}
				// mediumslateblue	123, 104, 238	7B68EE
				else if (value == "mediumslateblue")
				{
					result = new PdfRgbColor(123, 104, 238);
				}
				// mediumspringgreen	0, 250, 154		00FA9A
				else if (value == "mediumspringgreen")
				{
					result = new PdfRgbColor(0, 250, 154);
				}
				// mediumturquoise	72, 209, 204	48D1CC
				else if (value == "mediumturquoise")
				{
					result = new PdfRgbColor(72, 209, 204);
				}
				// mediumvioletred	199, 21, 133	C71585
				else if (value == "mediumvioletred")
				{
					result = new PdfRgbColor(199, 21, 133);
				}
				// midnightblue	25, 25, 112		191970
				else if (value == "midnightblue")
				{
					result = new PdfRgbColor(25, 25, 112);
				}
				// mintcream	245, 255, 250	F5FFFA
				else if (value == "mintcream")
				{
					result = new PdfRgbColor(245, 255, 250);
				}
				// mistyrose	255, 228, 225	FFE4E1
				else if (value == "mistyrose")
				{
					result = new PdfRgbColor(255, 228, 225);
				}
				// moccasin		255, 228, 181	FFE4B5
				else if (value == "moccasin")
				{
					result = new PdfRgbColor(255, 228, 181);
				}
				// navajowhite	255, 222, 173	FFDEAD
				else if (value == "navajowhite")
				{
					result = new PdfRgbColor(255, 222, 173);
				}
				// navy			0, 0, 128		000080
				else if (value == "navy")
				{
					result = new PdfRgbColor(0, 0, 128);
				}
				// oldlace		253, 245, 230	FDF5E6
				else if (value == "oldlace")
				{
					result = new PdfRgbColor(253, 245, 230);
				}
				// olive		128, 128, 0		808000
				else if (value == "olive")
				{
					result = new PdfRgbColor(128, 128, 0);
				}
				// olivedrab	107, 142, 35	6B8E23
				else if (value == "olivedrab")
				{
					result = new PdfRgbColor(107, 142, 35);
				}
				// orange		255, 165, 0		FFA500
				else if (value == "orange")
				{
					result = new PdfRgbColor(255, 165, 0);
				}
				// orangered	255, 69, 0		FF4500
				else if (value == "orangered")
				{
					result = new PdfRgbColor(255, 69, 0);
				}
				// orchid		218, 112, 214	DA70D6
				else if (value == "orchid")
				{
					result = new PdfRgbColor(218, 112, 214);
				}
				// palegoldenrod	238, 232, 170	EEE8AA
				else if (value == "palegoldenrod")
				{
					result = new PdfRgbColor(238, 232, 170);
				}
				// palegreen	152, 251, 152	98FB98
				else if (value == "palegreen")
				{
					result = new PdfRgbColor(152, 251, 152);
				}
				// paleturquoise	175, 238, 238	AFEEEE
				else if (value == "paleturquoise")
				{
					result = new PdfRgbColor(175, 238, 238);
				}
				// palevioletred	219, 112, 147	DB7093
				else if (value == "palevioletred")
				{
					result = new PdfRgbColor(219, 112, 147);
				}
				// papayawhip	255, 239, 213	FFEFD5
				else if (value == "papayawhip")
				{
					result = new PdfRgbColor(255, 239, 213);
				}
				// peachpuff	255, 218, 185	FFDAB9
				else if (value == "peachpuff")
				{
					result = new PdfRgbColor(255, 218, 185);
				}
				// peru			205, 133, 63	CD853F
				else if (value == "peru")
				{
					result = new PdfRgbColor(205, 133, 63);
				}
				// pink			255, 192, 203	FFC0CB
				else if (value == "pink")
				{
					result = new PdfRgbColor(255, 192, 203);
				}
				// plum			221, 160, 221	DDA0DD
				else if (value == "plum")
				{
					result = new PdfRgbColor(221, 160, 221);
				}
				// powderblue	176, 224, 230	B0E0E6
				else if (value == "powderblue")
				{
					result = new PdfRgbColor(176, 224, 230);
				}
				// purple		128, 0, 128		800080
				else if (value == "purple")
				{
					result = new PdfRgbColor(128, 0, 128);
				}
				// red			255, 0, 0		FF0000
				else if (value == "red")
				{
					result = new PdfRgbColor(255, 0, 0);
				}
				// rosybrown	188, 143, 143	BC8F8F
				else if (value == "rosybrown")
				{
					result = new PdfRgbColor(188, 143, 143);
				}
				// royalblue	65, 105, 225	4169E1
				else if (value == "royalblue")
				{
					result = new PdfRgbColor(65, 105, 225);
				}
				// saddlebrown	139, 69, 19		8B4513
				else if (value == "saddlebrown")
				{
					result = new PdfRgbColor(139, 69, 19);
				}
				// salmon		250, 128, 114	FA8072
				else if (value == "salmon")
				{
					result = new PdfRgbColor(250, 128, 114);
				}
				// sandybrown	244, 164, 96	F4A460
				else if (value == "sandybrown")
				{
					result = new PdfRgbColor(244, 164, 96);
				}
				// seagreen		46, 139, 87		2E8B57
				else if (value == "seagreen")
				{
					result = new PdfRgbColor(46, 139, 87);
				}
				// seashell		255, 245, 238	FFF5EE
				else if (value == "seashell")
				{
					result = new PdfRgbColor(255, 245, 238);
				}
				// sienna		160, 82, 45		A0522D
				else if (value == "sienna")
				{
					result = new PdfRgbColor(160, 82, 45);
				}
				// silver		192, 192, 192	C0C0C0
				else if (value == "silver")
				{
					result = new PdfRgbColor(192, 192, 192);
				}
				// skyblue		135, 206, 235	87CEEB
				else if (value == "skyblue")
				{
					result = new PdfRgbColor(135, 206, 235);
				}
				// slateblue	106, 90, 205	6A5ACD
				else if (value == "slateblue")
				{
					result = new PdfRgbColor(106, 90, 205);
				}
				// slategray	112, 128, 144	708090
				else if (value == "slategray")
				{
					result = new PdfRgbColor(112, 128, 144);
				}
				// slategrey	112, 128, 144	708090
				else if (value == "slategrey")
				{
					result = new PdfRgbColor(112, 128, 144);
				}
				// snow			255, 250, 250	FFFAFA
				else if (value == "snow")
				{
					result = new PdfRgbColor(255, 250, 250);
				}
				// springgreen		0, 255, 127		00FF7F
				else if (value == "springgreen")
				{
					result = new PdfRgbColor(0, 255, 127);
				}
				// steelblue	70, 130, 180	4682B4
				else if (value == "steelblue")
				{
					result = new PdfRgbColor(70, 130, 180);
				}
				// tan			210, 180, 140	D2B48C
				else if (value == "tan")
				{
					result = new PdfRgbColor(210, 180, 140);
				}
				// teal			0, 128, 128		008080
				else if (value == "teal")
				{
					result = new PdfRgbColor(0, 128, 128);
				}
				// thistle		216, 191, 216	D8BFD8
				else if (value == "thistle")
				{
					result = new PdfRgbColor(216, 191, 216);
				}
				// tomato		255, 99, 71		FF6347
				else if (value == "tomato")
				{
					result = new PdfRgbColor(255, 99, 71);
				}
				// turquoise	64, 224, 208	40E0D0
				else if (value == "turquoise")
				{
					result = new PdfRgbColor(64, 224, 208);
				}
				// violet		238, 130, 238	EE82EE
				else if (value == "violet")
				{
					result = new PdfRgbColor(238, 130, 238);
				}
				// wheat		245, 222, 179	F5DEB3
				else if (value == "wheat")
				{
					result = new PdfRgbColor(245, 222, 179);
				}
				// white		255, 255, 255	FFFFFF
				else if (value == "white")
				{
					result = new PdfRgbColor(255, 255, 255);
				}
				// whitesmoke	245, 245, 245	F5F5F5
				else if (value == "whitesmoke")
				{
					result = new PdfRgbColor(245, 245, 245);
				}
				// yellow		255, 255, 0		FFFF00
				else if (value == "yellow")
				{
					result = new PdfRgbColor(255, 255, 0);
				}
				// yellowgreen	154, 205, 50	9ACD32
				else if (value == "yellowgreen")
				{
					result = new PdfRgbColor(154, 205, 50);
				}
			}

			return result;
		}

		/// <summary>
		/// Parses inline style text such as "fill:red; stroke:blue" into a name-to-value map,
		/// trimming both sides.
		/// </summary>
		internal static Dictionary<string, string> EditDatabase(string value)
		{
			Dictionary<string, string> result = new Dictionary<string, string>();

			// A trailing ";" produces an empty segment, which the empty-name check skips.
			string[] valuearray = value.Split(new char[] { ';' });

			string name = "";

			for (int i = 0; i < valuearray.Length; i++)
			{
				// Every segment with a non-empty name is expected to contain a colon, because
				// attrvalue[1] is read. Text after a second colon in the same segment is dropped.
				string[] attrvalue = valuearray[i].Split(new char[] { ':' });

				name = attrvalue[0].Trim();

				if (name != "")
				{
					// A repeated property name replaces the earlier value, so the last declaration
					// wins.
					result[name] = attrvalue[1].Trim();
				}
			}

			return result;
		}

		/// <summary>
		/// Builds a PdfMatrix from an SVG transform list in attributeName. Returns null when the
		/// attribute is absent, and a fresh matrix when no keyword is recognised.
		/// </summary>
		internal static PdfMatrix DisposeSymbol(MivaFen.Core.Xml.XmlNode node, MivaFen.Core.Xml.XmlName attributeName)
		{
			PdfMatrix result = null;

			// Get value.
			string value = null;
			if (node.Attributes.TryGetValue(attributeName, out value))
			{
				result = new PdfMatrix();

				// Splitting on parentheses alternates names and arguments: "translate(10,20)
				// rotate(45)" gives "translate", "10,20", " rotate", "45".
				string[] valuearray = value.Split(new char[] { '(', ')' }, StringSplitOptions.RemoveEmptyEntries);

				// Entries are taken in pairs, and an unpaired trailing entry such as whitespace
				// after the last ")" is skipped by the Length - 1 bound.
				for (int i = 0; i < valuearray.Length - 1; i += 2)
				{
					// The names are trimmed because the split keeps the spaces between transforms.
					// Keywords other than the four below are skipped.
					string key = valuearray[i].Trim();

					if (key == "translate")
					{
						string[] dualvalue = valuearray[i + 1].Trim().Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);

						// Translation values accept units through AllocatePartition. A single
						// value leaves ty at 0.
						double tx = AllocatePartition(dualvalue[0], 0);
						double ty = 0;

						if (dualvalue.Length > 1)
						{
							ty = AllocatePartition(dualvalue[1], 0);
						}

						// Each transform is applied to the same matrix in textual order.
						result.Translate(tx, ty);
					}
					else if (key == "rotate")
					{
						string[] dualvalue = valuearray[i + 1].Trim().Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);

						double angle = 0;
						double.TryParse(dualvalue[0].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out angle);
						// Only the angle, in degrees, is read. Any further arguments are not used.
						result.Rotate(angle);
					}
					else if (key == "scale")
					{
						string[] dualvalue = valuearray[i + 1].Trim().Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);

						double sizex = 1;
						double.TryParse(dualvalue[0], NumberStyles.Float, CultureInfo.InvariantCulture, out sizex);

						// A single scale factor applies to both axes, so scale(2) gives 2 and 2.
						double sizey = sizex;

						if (dualvalue.Length > 1)
						{
							sizey = 1;
							double.TryParse(dualvalue[1], NumberStyles.Float, CultureInfo.InvariantCulture, out sizey);
						}

						result.Scale(sizex, sizey);
					}
					else if (key == "matrix")
					{
						// matrix(a b c d e f) needs six numbers. The b, c, e and f values go
						// through AllocatePartition, so they accept units.
						string[] dualvalue = valuearray[i + 1].Trim().Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);

						double a = 1;
						double.TryParse(dualvalue[0], NumberStyles.Float, CultureInfo.InvariantCulture, out a);

						double b = AllocatePartition(dualvalue[1], 0);
						double c = AllocatePartition(dualvalue[2], 0);

						double d = 1;
						double.TryParse(dualvalue[3], NumberStyles.Float, CultureInfo.InvariantCulture, out d);

						double e = AllocatePartition(dualvalue[4], 0);
						double f = AllocatePartition(dualvalue[5], 0);

						// The parsed six values are combined into the running matrix like the
						// other transforms.
						result.Multiply(new PdfMatrix(a, b, c, d, e, f));
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Looks up a presentation property with cascading. It walks from node up through its
		/// ancestors, and the first ancestor that supplies the property ends the walk. It returns
		/// "" when nothing defines the property, so callers can use Length and StartsWith without
		/// null checks.
		/// </summary>
		internal static string UpdateTemplate(MivaFen.Core.Xml.XmlNode node, MivaFen.Core.Xml.XmlName attributeName)
		{
			string result = "";

			// The map collects properties across levels, but since the walk stops as soon as the
			// wanted key appears, the returned value always comes from a single level.
			Dictionary<string, string> dictionary = new Dictionary<string, string>();

			MivaFen.Core.Xml.XmlName classAttrName = new MivaFen.Core.Xml.XmlName("class");

			for (MivaFen.Core.Xml.XmlNode n = node; n != null; n = n.ParentNode)
			{
				// At one level the plain attribute is stored unconditionally, so it beats that
				// node's inline style and CSS, which fill only keys still missing.
				if (n.Attributes.TryGetValue(attributeName, out result))
				{
					dictionary[attributeName.Value] = result;
				}

				// Precedence within a level runs attribute, then inline style, then class rule,
				// then element-name rule.
				Dictionary<string, string> style = n.Style;
				if (style != null)
				{
					foreach (KeyValuePair<string, string> kvp in style)
					{
						if (!dictionary.ContainsKey(kvp.Key))
						{
							dictionary[kvp.Key] = kvp.Value;
						}
					}
				}

				// Document.Css is keyed by ".classname" and by element name.
				if (n.Document.Css != null)
				{
					string classname = null;
					// The class attribute is used as one key, so "a b" looks up ".a b" rather than
					// each class separately.
					if (n.Attributes.TryGetValue(classAttrName, out classname))
					{
						if (n.Document.Css.ContainsKey("." + classname))
						{
							foreach (KeyValuePair<string, string> kvp in n.Document.Css["." + classname])
							{
								if (!dictionary.ContainsKey(kvp.Key))
								{
									dictionary[kvp.Key] = kvp.Value;
								}
							}
						}
					}

					// Rules keyed by the element's own name, such as "rect", apply after class
					// rules and never override them.
					if (n.Document.Css.ContainsKey(n.Name.Value))
					{
						foreach (KeyValuePair<string, string> kvp in n.Document.Css[n.Name.Value])
						{
							if (!dictionary.ContainsKey(kvp.Key))
							{
								dictionary[kvp.Key] = kvp.Value;
							}
						}
					}
				}

				// A hit at this level ends the walk, so the nearest definition wins. For a path
				// with no fill inside a group with fill="red", the result is "red".
				if (dictionary.TryGetValue(attributeName.Value, out result))
				{
					break;
				}
			}

			// The last TryGetValue can leave result null, which is normalised here to "".
			if (result == null)
			{
				result = "";
			}

			return result;
		}

		// p1 - x1, y1
		// p2 - x2, y2
		// angle - angle between coordinate systems
		internal static double[] FindSolution(PdfPoint startPoint, PdfPoint endPoint, double radiusX, double radiusY, double angle, bool largeArc, bool sweep)
		{
			// Converts an SVG elliptical arc from endpoint form to center form. It returns radius
			// x, radius y, center x, center y, the start angle in degrees and the sweep angle in
			// degrees. Radii too small to join the points are enlarged.
			double[] result = new double[6];

			double x1 = startPoint.X;
			double y1 = startPoint.Y;

			double x2 = endPoint.X;
			double y2 = endPoint.Y;

			// Half the difference of the endpoints puts the midpoint at the origin.
			double x11 = (x1 - x2) / 2;
			double y11 = (y1 - y2) / 2;

			// Convert angle to radians.
			double angleInRad = angle * Math.PI / 180;

			double cosAngle = Math.Cos(angleInRad);
			double sinAngle = Math.Sin(angleInRad);

			// Rotating by minus the ellipse angle aligns the ellipse axes with x and y.
			double x11p = cosAngle * x11 + sinAngle * y11;
			double y11p = -sinAngle * x11 + cosAngle * y11;

			// Negative radii are treated as their magnitudes.
			radiusX = Math.Abs(radiusX);
			radiusY = Math.Abs(radiusY);

			double rxsq = radiusX * radiusX;
			double rysq = radiusY * radiusY;
			double x11psq = x11p * x11p;
			double y11psq = y11p * y11p;

			// A sum above 1 means the ellipse cannot reach both points, so both radii are scaled
			// by its square root. From (0,0) to (10,0) with radii 1 the sum is 25, and the radii
			// become 5.
			double radiiCheck = x11psq / rxsq + y11psq / rysq;
			if (radiiCheck > 1)
			{
				radiusX = Math.Sqrt(radiiCheck) * radiusX;

				radiusY = Math.Sqrt(radiiCheck) * radiusY;

				rxsq = radiusX * radiusX;

				rysq = radiusY * radiusY;
			}

			// Of the two possible centers, largeArc and sweep together pick one. Equal flags take
			// the negative root.
			double coefSign = largeArc == sweep ? -1.0 : 1.0;
			double coefSquare = ((rxsq * rysq) - (rxsq * y11psq) - (rysq * x11psq)) / ((rxsq * y11psq) + (rysq * x11psq));
			// Clamping to zero covers the exact-fit case and rounding noise, such as after the
			// radii were enlarged. For the example above the value is 0, so the center is the
			// midpoint (5,0).
			coefSquare = coefSquare < 0 ? 0.0 : coefSquare;
			double coef = coefSign * Math.Sqrt(coefSquare);

			// The center is first found in the rotated, midpoint-centred frame.
			double cxp = coef * ((radiusX * y11p) / radiusY);
			double cyp = coef * -((radiusY * x11p) / radiusX);

			double xmid = (x1 + x2) / 2;
			double ymid = (y1 + y2) / 2;

			// Rotating back and adding the midpoint gives the center in the original coordinates.
			double cx = xmid + (cosAngle * cxp - sinAngle * cyp);
			double cy = ymid + (sinAngle * cxp + cosAngle * cyp);

			result[0] = radiusX;
			result[1] = radiusY;
			result[2] = cx;
			result[3] = cy;

			// These are the vectors from the center to the start and end points, divided by the
			// radii so they lie on a unit circle.
			double ux = (x11p - cxp) / radiusX;
			double uy = (y11p - cyp) / radiusY;
			double vx = (-x11p - cxp) / radiusX;
			double vy = (-y11p - cyp) / radiusY;

			// Start angle of the first vector.
			double n = Math.Sqrt(ux * ux + uy * uy);
			double p = ux;
			double sign = (uy < 0) ? -1.0 : 1.0;
			// Acos gives 0 to 180 degrees, and the sign of uy extends this to the full circle. In
			// the example, u is (-1,0), so the start angle is 180.
			double fphi = sign * Math.Acos(p / n);
			fphi = fphi * 180.0 / Math.PI;

			// Sweep angle between the two vectors.
			n = Math.Sqrt((ux * ux + uy * uy) * (vx * vx + vy * vy));
			p = ux * vx + uy * vy;
			// The sign of the cross product of u and v gives the turning direction.
			sign = (ux * vy - uy * vx < 0) ? -1.0 : 1.0;
			double du = sign * Math.Acos(p / n);

			du = du * 180.0 / Math.PI;

			// The sweep flag fixes the direction: false forces a non-positive sweep and true a
			// non-negative one. In the example du is 180, and with sweep false it becomes -180.
			if (!sweep && du > 0)
			{
				du -= 360;
			}
			else
			{
				if (sweep && du < 0)
				{
					du += 360;
				}
			}
			// C# % keeps the sign of the dividend, so both angles stay strictly between -360 and
			// 360.
			du = du % 360;
			fphi = fphi % 360;

			result[4] = fphi;
			result[5] = du;

			return result;
		}
	}
}
