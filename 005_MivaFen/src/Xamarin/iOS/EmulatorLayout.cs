/*
 * Converts attribute and style values of an XML node tree, which its own comments call Svg, into
 * PDF drawing objects: colours, pens, brushes, gradient shadings, images, matrices and
 * elliptical-arc parameters. Most property reads go through JoinCommand, which climbs from a node
 * to the root and merges attributes, inline Style and document Css entries. Reference values are
 * turned into target nodes by four resolvers (UpdateFile, CheckConnection, SavePartition,
 * QuoteTemplate), which search the children of each ancestor and of their container children.
 * Numbers pass through RemoveReference, colours through AttachMenu, and gradient stops become
 * PdfFunction objects in FreePane. All members are static and share no fields. UpdateFile and
 * QuoteTemplate write attributes onto the nodes they find, so the tree they leave behind depends
 * on which calls ran first.
 */
using System;
using System.Collections.Generic;
using System.IO;

using MivaFen.Graphics;
using MivaFen.Core;

using MivaFen.PdfFunctions;
using MivaFen.Core.Xml;
using System.Globalization;

namespace MivaFen.Xamarin.iOS
{
	/// <summary>
	/// Represents SVG/XML helper methods.
	/// </summary>
	internal class EmulatorLayout
	{
		/// <summary>
		/// Reads the reference from node's own attribute `name`, with no inheritance or style
		/// lookup, and trims it. It then climbs from node's parent toward the root. At each
		/// ancestor it scans the children whose name equals the CheckConnection(84042) string, and
		/// within them it looks for a child whose hrefAttr value equals the reference. It returns
		/// null when the attribute is absent or nothing matches. On a hit, two attributes present
		/// on node are written onto the found node itself, so that node keeps the values of
		/// whichever caller wrote last.
		/// </summary>
		internal static XmlNode UpdateFile(XmlNode node, XmlName name)
		{
			XmlNode returnValue = null;

			// Each candidate's value for this attribute is compared with the reference. A
			// candidate that lacks it leaves id null, and so it never equals a non-null reference.
			XmlName hrefAttr = new XmlName(ComponentService.CheckConnection(85003));

			string href = null;

			if (node.Attributes.TryGetValue(name, out href))
			{
				// When the value starts with the CheckConnection(85008) prefix, the first four
				// characters and the last character are cut. For a 10-character value,
				// Substring(4, 5) keeps characters 4 through 8.
				if (href.StartsWith(ComponentService.CheckConnection(85008)))
				{
					href = href.Substring(4, href.Length - 5);
				}

				// One leading character is then dropped when it matches the CheckConnection(65932)
				// marker. A value that had the prefix and one that did not can therefore reduce to
				// the same identifier before the comparison.
				if (href.StartsWith(ComponentService.CheckConnection(65932)))
				{
					href = href.Substring(1);
				}

				XmlNode parentNode = node.ParentNode;

				// Each pass moves one level up. The walk ends at the root, whose ParentNode is
				// null, so the nearest ancestor that holds a match is the one used.
				while (parentNode != null)
				{
					for (int i = 0; i < parentNode.ChildNodes.Count; i++)
					{
						if (parentNode.ChildNodes[i].Name.Value == ComponentService.CheckConnection(84042))
						{
							XmlNode defsNode = parentNode.ChildNodes[i];

							for (int j = 0; j < defsNode.ChildNodes.Count; j++)
							{
								string id = null;

								defsNode.ChildNodes[j].Attributes.TryGetValue(hrefAttr, out id);

								if (id == href)
								{
									returnValue = defsNode.ChildNodes[j];
									// This break only leaves the j loop. The outer for loop keeps
									// scanning later children of the same ancestor, and a later
									// match found there replaces returnValue.
									break;
								}
							}
						}
					}

					// Once anything has matched at this level, no higher ancestor is searched.
					if (returnValue != null)
					{
						break;
					}

					parentNode = parentNode.ParentNode;
				}
			}

			XmlName offsetAttribute = new XmlName(ComponentService.CheckConnection(85017));

			// The found node's attribute is set from the referencing node only when a target
			// exists and node carries the attribute. A value already on the target is overwritten.
			if (returnValue != null && node.Attributes.ContainsKey(offsetAttribute))
			{
				returnValue.Attributes[offsetAttribute] = node.Attributes[offsetAttribute];
			}

			XmlName extraAttribute = new XmlName(ComponentService.CheckConnection(84174));

			if (returnValue != null && node.Attributes.ContainsKey(extraAttribute))
			{
				returnValue.Attributes[extraAttribute] = node.Attributes[extraAttribute];
			}

			return returnValue;
		}

		/// <summary>
		/// Works like UpdateFile, but reads the reference through JoinCommand, so the value may
		/// come from an ancestor, from inline Style or from Css. A match may be a direct child of
		/// an ancestor named elementName, or a child named elementName inside a container child.
		/// Returns null when the resolved text is empty or no ancestor holds a match. Unlike
		/// UpdateFile, it writes nothing to the node it finds.
		/// </summary>
		internal static XmlNode CheckConnection(XmlNode node, XmlName name, string elementName)
		{
			XmlNode returnValue = null;

			XmlName hrefAttr = new XmlName(ComponentService.CheckConnection(85003));

			string href = JoinCommand(node, name);

			// JoinCommand returns an empty string rather than null when nothing is found, so this
			// single test covers both the absent case and the empty case.
			if (!string.IsNullOrEmpty(href))
			{
				if (href.StartsWith(ComponentService.CheckConnection(85008)))
				{
					href = href.Substring(4, href.Length - 5);
				}

				if (href.StartsWith(ComponentService.CheckConnection(65932)))
				{
					href = href.Substring(1);
				}

				XmlNode parentNode = node.ParentNode;

				while (parentNode != null)
				{
					for (int i = 0; i < parentNode.ChildNodes.Count; i++)
					{
						// At each position the direct-child test runs before the container test. A
						// direct-child hit leaves the i loop at once, which ends the scan of this
						// ancestor.
						if (parentNode.ChildNodes[i].Name.Value == elementName)
						{
							string id = null;
							parentNode.ChildNodes[i].Attributes.TryGetValue(hrefAttr, out id);

							if (id == href)
							{
								returnValue = parentNode.ChildNodes[i];
								break;
							}

						}

						if (parentNode.ChildNodes[i].Name.Value == ComponentService.CheckConnection(84042))
						{
							XmlNode defsNode = parentNode.ChildNodes[i];

							for (int j = 0; j < defsNode.ChildNodes.Count; j++)
							{
								string id = null;
								defsNode.ChildNodes[j].Attributes.TryGetValue(hrefAttr, out id);

								// Both the element name and the identifier must match. The break
								// here leaves only the j loop, so later children of the ancestor
								// are still scanned, and a later hit overwrites this one.
								if ((defsNode.ChildNodes[j].Name.Value == elementName) && (id == href))
								{
									returnValue = defsNode.ChildNodes[j];
									break;
								}
							}
						}
					}

					if (returnValue != null)
					{
						break;
					}

					parentNode = parentNode.ParentNode;
				}
			}

			return returnValue;
		}

		/// <summary>
		/// Resolves like CheckConnection, with a fixed element name, the CheckConnection(84051)
		/// string. The reference is read only from node's own attribute `name`, not from inherited
		/// or style values. Returns null when the attribute is missing or no ancestor holds a
		/// match. The found node is returned unchanged.
		/// </summary>
		internal static XmlNode SavePartition(XmlNode node, XmlName name)
		{
			XmlNode returnValue = null;

			XmlName hrefAttr = new XmlName(ComponentService.CheckConnection(85003));

			string href = null;

			if (node.Attributes.TryGetValue(name, out href))
			{
				if (href.StartsWith(ComponentService.CheckConnection(85008)))
				{
					href = href.Substring(4, href.Length - 5);
				}

				if (href.StartsWith(ComponentService.CheckConnection(65932)))
				{
					href = href.Substring(1);
				}

				XmlNode parentNode = node.ParentNode;

				while (parentNode != null)
				{
					for (int i = 0; i < parentNode.ChildNodes.Count; i++)
					{
						// A direct child with the fixed name and a matching identifier ends the
						// scan of this ancestor.
						if (parentNode.ChildNodes[i].Name.Value == ComponentService.CheckConnection(84051))
						{
							string id = null;
							parentNode.ChildNodes[i].Attributes.TryGetValue(hrefAttr, out id);

							if (id == href)
							{
								returnValue = parentNode.ChildNodes[i];
								break;
							}
						}

						if (parentNode.ChildNodes[i].Name.Value == ComponentService.CheckConnection(84042))
						{
							XmlNode defsNode = parentNode.ChildNodes[i];

							for (int j = 0; j < defsNode.ChildNodes.Count; j++)
							{
								string id = null;
								defsNode.ChildNodes[j].Attributes.TryGetValue(hrefAttr, out id);

								// Inside a container the name test comes first. The break after a
								// hit leaves only the j loop, so a later hit on this ancestor
								// replaces the earlier one.
								if (defsNode.ChildNodes[j].Name.Value == ComponentService.CheckConnection(84051))
								{
									if (id == href)
									{
										returnValue = defsNode.ChildNodes[j];
										break;
									}
								}
							}
						}
					}

					if (returnValue != null)
					{
						break;
					}

					parentNode = parentNode.ParentNode;
				}
			}

			return returnValue;
		}

		/// <summary>
		/// Reads a possibly inherited value through JoinCommand and returns 1 when the value is
		/// empty or does not parse. A trailing CheckConnection(85026) suffix divides the parsed
		/// number by 100. For example, "50" followed by that suffix gives 0.5, and a plain "0.5"
		/// also gives 0.5. Exactly one trailing character is cut before parsing.
		/// </summary>
		internal static double DeployResource(XmlNode node, XmlName name)
		{
			double returnValue = 1;

			string stringValue = JoinCommand(node, name);

			if (!string.IsNullOrEmpty(stringValue))
			{
				double divider = 1;

				if (stringValue.EndsWith(ComponentService.CheckConnection(85026)))
				{
					divider = 100;
					stringValue = stringValue.Substring(0, stringValue.Length - 1);
				}

				// Parsing uses the invariant culture with NumberStyles.Float. A decimal point and
				// an exponent such as 1e-1 are accepted. A comma decimal separator is not
				// accepted, so "0,5" falls back to 1.
				if (!double.TryParse(stringValue, NumberStyles.Float, CultureInfo.InvariantCulture, out returnValue))
				{
					returnValue = 1;
				}
				else
				{
					returnValue /= divider;
				}
			}

			return returnValue;
		}

		/// <summary>
		/// Builds a PdfImage from inline data held in node's own attribute `name`. The text must
		/// start with the CheckConnection(85029) prefix and contain a comma. The header, meaning
		/// the text before the first comma, must contain the CheckConnection(85038) marker.
		/// Everything after the comma is base64-decoded into a MemoryStream. The header then
		/// selects PNG or JPEG decoding, and with neither marker the result stays null. elementName
		/// is only passed on to the recursive call.
		/// </summary>
		internal static PdfImage ClearClient(XmlNode node, XmlName name, string elementName)
		{
			PdfImage returnValue = null;

			string href = null;

			if (node.Attributes.TryGetValue(name, out href))
			{
				if (href.StartsWith(ComponentService.CheckConnection(85029)))
				{
					int commaIndex = href.IndexOf(',');

					if (commaIndex != -1)
					{
						string headerString = href.Substring(0, commaIndex);

						string base64String = href.Substring(commaIndex + 1);

						if (headerString.IndexOf(ComponentService.CheckConnection(85038)) != -1)
						{
							// Convert.FromBase64String throws FormatException for text that is not
							// valid base64. Nothing in this method catches it, so the exception
							// reaches the caller.
							MemoryStream memoryStream = new MemoryStream(Convert.FromBase64String(base64String));

							if (headerString.IndexOf(ComponentService.CheckConnection(85051)) != -1)
							{
								returnValue = new PdfPngImage(memoryStream);
							}
							// This test is not an else branch of the PNG test. A header carrying
							// both kinds of marker therefore ends with the JPEG constructor's
							// result.
							if (headerString.IndexOf(ComponentService.CheckConnection(85070)) != -1 || headerString.IndexOf(ComponentService.CheckConnection(85089)) != -1)
							{
								returnValue = new PdfJpegImage(memoryStream);
							}
						}
					}
				}
			}

			// A mask is looked up only after an image was built. The same CheckConnection(85017)
			// string serves both as the attribute that holds the reference and as the element name
			// the target must have.
			if (returnValue != null)
			{
				XmlNode maskNode = CheckConnection(node, new XmlName(ComponentService.CheckConnection(85017)), ComponentService.CheckConnection(85017));

				if (maskNode != null)
				{
					if (maskNode.ChildNodes.Count > 0)
					{
						if (maskNode.ChildNodes[0].Name.Value == ComponentService.CheckConnection(70794))
						{
							// The first child of the mask node is decoded recursively with the
							// same attribute name. That call runs its own mask lookup as well, so
							// the mask image may itself receive a mask.
							PdfImage maskImage = ClearClient(maskNode.ChildNodes[0], name, elementName);

							if (maskImage != null)
							{
								// The mask is attached only when it has 8 bits per component and a
								// single colour component. Any other mask is ignored, and the
								// image is returned without one.
								if (maskImage.BitsPerComponent == 8)
								{
									if (maskImage.ColorSpace.ColorComponentCount == 1)
									{
										returnValue.Mask = new PdfSoftMask(maskImage);
									}
								}
							}
						}
					}
				}
			}

			return returnValue;
		}

		/// <summary>
		/// Resolves node's own attribute `name` to the nearest node named by either the
		/// CheckConnection(85119) or the CheckConnection(85148) string, searched like
		/// SavePartition. If that node carries a CheckConnection(84075) reference, the method
		/// recurses on it and returns the node at the end of the chain instead. If any link fails
		/// to resolve, the whole result becomes null.
		/// </summary>
		internal static XmlNode QuoteTemplate(XmlNode node, XmlName name)
		{
			XmlNode returnValue = null;

			XmlName hrefAttr = new XmlName(ComponentService.CheckConnection(85003));

			string href = null;

			if (node.Attributes.TryGetValue(name, out href))
			{
				if (href.StartsWith(ComponentService.CheckConnection(85008)))
				{
					href = href.Substring(4, href.Length - 5);
				}

				if (href.StartsWith(ComponentService.CheckConnection(65932)))
				{
					href = href.Substring(1);
				}

				XmlNode parentNode = node.ParentNode;

				while (parentNode != null)
				{
					for (int i = 0; i < parentNode.ChildNodes.Count; i++)
					{
						// A direct child with either accepted name and a matching identifier ends
						// the scan of this ancestor at once.
						if ((parentNode.ChildNodes[i].Name.Value == ComponentService.CheckConnection(85119)) || (parentNode.ChildNodes[i].Name.Value == ComponentService.CheckConnection(85148)))
						{
							string id = null;
							parentNode.ChildNodes[i].Attributes.TryGetValue(hrefAttr, out id);

							if (id == href)
							{
								returnValue = parentNode.ChildNodes[i];
								break;
							}
						}

						if (parentNode.ChildNodes[i].Name.Value == ComponentService.CheckConnection(84042))
						{
							XmlNode defsNode = parentNode.ChildNodes[i];

							for (int j = 0; j < defsNode.ChildNodes.Count; j++)
							{
								string id = null;
								defsNode.ChildNodes[j].Attributes.TryGetValue(hrefAttr, out id);

								// Inside a container, only children with one of the two accepted
								// names are compared. The break leaves just the j loop.
								if ((defsNode.ChildNodes[j].Name.Value == ComponentService.CheckConnection(85119)) || (defsNode.ChildNodes[j].Name.Value == ComponentService.CheckConnection(85148)))
								{
									if (id == href)
									{
										returnValue = defsNode.ChildNodes[j];
										break;
									}
								}
							}
						}
					}

					if (returnValue != null)
					{
						break;
					}

					parentNode = parentNode.ParentNode;
				}
			}

			// Follows the chain of references. The deeper call copies its own node's attributes
			// onto the last node first, and this level copies afterwards. The values of the first
			// node in the chain therefore win over those of intermediate nodes.
			if (returnValue != null)
			{
				XmlName xlinkhrefAttr = new XmlName(ComponentService.CheckConnection(84075));

				if (returnValue.Attributes.ContainsKey(xlinkhrefAttr))
				{
					XmlNode xlinkhrefNode = QuoteTemplate(returnValue, xlinkhrefAttr);

					if (xlinkhrefNode != null)
					{
						// The ten names are exactly the attributes that NavigateAssembly and
						// SearchTreeNode read. The stop children are not copied, so FreePane takes
						// its stops from the last node's children, and CloneActivator dispatches
						// on that node's name.
						OpenStream(returnValue, xlinkhrefNode, new string[] { ComponentService.CheckConnection(85177), ComponentService.CheckConnection(84481), ComponentService.CheckConnection(84486), ComponentService.CheckConnection(84491), ComponentService.CheckConnection(84496), ComponentService.CheckConnection(84468), ComponentService.CheckConnection(84473), ComponentService.CheckConnection(84478), ComponentService.CheckConnection(85204), ComponentService.CheckConnection(85209) });
					}

					returnValue = xlinkhrefNode;
				}
			}

			return returnValue;
		}

		/// <summary>
		/// Copies each listed attribute from sourceNode onto targetNode, overwriting any value the
		/// target already has. A name that is absent on the source leaves the target unchanged.
		/// </summary>
		private static void OpenStream(XmlNode sourceNode, XmlNode targetNode, string[] attributeNames)
		{
			for (int i = 0; i < attributeNames.Length; i++)
			{
				XmlName attr = new XmlName(attributeNames[i]);
				if (sourceNode.Attributes.ContainsKey(attr))
				{
					targetNode.Attributes[attr] = sourceNode.Attributes[attr];
				}
			}
		}

		/// <summary>
		/// Turns a paint reference into a pattern colour. QuoteTemplate resolves the reference; a
		/// node with the CheckConnection(85119) name becomes an axial shading, and one with the
		/// CheckConnection(85148) name becomes a radial shading. When nothing resolves, or the name
		/// matches neither, defaultColor is returned as is. ConnectPage passes null here, so an
		/// unresolved reference produces no pen or brush.
		/// </summary>
		internal static PdfColor CloneActivator(XmlNode node, XmlName name, PdfVisualRectangle reference, PdfColor defaultColor)
		{
			PdfColor returnValue = defaultColor;

			XmlNode referenceNode = QuoteTemplate(node, name);

			if (referenceNode != null)
			{
				if (referenceNode.Name.Value == ComponentService.CheckConnection(85119))
				{
					returnValue = NavigateAssembly(referenceNode, reference);
				}

				if (referenceNode.Name.Value == ComponentService.CheckConnection(85148))
				{
					returnValue = SearchTreeNode(referenceNode, reference);
				}
			}

			return returnValue;
		}

		/// <summary>
		/// Builds an axial shading from (x1, y1) to (x2, y2), which default to (0, 0) and (1, 0).
		/// Both ends are extended, so points past either end of the axis take the end colours.
		/// </summary>
		private static PdfColor NavigateAssembly(XmlNode linearGradientNode, PdfVisualRectangle reference)
		{
			double x1 = DisconnectFunction(linearGradientNode, new XmlName(ComponentService.CheckConnection(84481)), 0.0);
			double y1 = DisconnectFunction(linearGradientNode, new XmlName(ComponentService.CheckConnection(84486)), 0.0);

			double x2 = DisconnectFunction(linearGradientNode, new XmlName(ComponentService.CheckConnection(84491)), 1.0);
			double y2 = DisconnectFunction(linearGradientNode, new XmlName(ComponentService.CheckConnection(84496)), 0.0);

			// The TryGetValue below overwrites this initial value in every case. The fallback that
			// follows restores it when the attribute is absent.
			string typeString = ComponentService.CheckConnection(85214);

			if (!linearGradientNode.Attributes.TryGetValue(new XmlName(ComponentService.CheckConnection(85177)), out typeString))
			{
				typeString = ComponentService.CheckConnection(85214);
			}

			// When the attribute is absent or equals the CheckConnection(85214) string, the
			// coordinates are treated as fractions of the reference box. With Left 10, Width 200
			// and x2 = 1, x2 becomes 10 + 200 × 1 = 210. Any other value leaves the coordinates as
			// user-space numbers.
			if (typeString == ComponentService.CheckConnection(85214))
			{
				x1 = reference.Left + reference.Width * x1;
				y1 = reference.Top + reference.Height * y1;

				x2 = reference.Left + reference.Width * x2;
				y2 = reference.Top + reference.Height * y2;
			}

			PdfFunction function = FreePane(linearGradientNode);

			return new PdfPatternColor(new PdfPatternColorSpace(new PdfShadingPattern(new PdfAxialShading() { ExtendStart = true, ExtendEnd = true, ColorSpace = new PdfRgbColorSpace(), Function = function, StartPoint = new PdfPoint(x1, y1), EndPoint = new PdfPoint(x2, y2) })));
		}

		/// <summary>
		/// Builds a radial shading. The end circle is centred at (cx, cy) with radius r, and all
		/// three default to 0.5. The start circle has radius 0 and sits at the focal point (fx,
		/// fy). The focal default is the unscaled centre, and both are scaled together below, so
		/// the two points stay equal unless the focal attributes are set.
		/// </summary>
		private static PdfColor SearchTreeNode(XmlNode radialGradientNode, PdfVisualRectangle reference)
		{
			double cx = DisconnectFunction(radialGradientNode, new XmlName(ComponentService.CheckConnection(84468)), 0.5);
			double cy = DisconnectFunction(radialGradientNode, new XmlName(ComponentService.CheckConnection(84473)), 0.5);

			double r = DisconnectFunction(radialGradientNode, new XmlName(ComponentService.CheckConnection(84478)), 0.5);

			double fx = DisconnectFunction(radialGradientNode, new XmlName(ComponentService.CheckConnection(85204)), cx);
			double fy = DisconnectFunction(radialGradientNode, new XmlName(ComponentService.CheckConnection(85209)), cy);

			string typeString = ComponentService.CheckConnection(85214);

			if (!radialGradientNode.Attributes.TryGetValue(new XmlName(ComponentService.CheckConnection(85177)), out typeString))
			{
				typeString = ComponentService.CheckConnection(85214);
			}

			if (typeString == ComponentService.CheckConnection(85214))
			{
				cx = reference.Left + reference.Width * cx;
				cy = reference.Top + reference.Height * cy;

				// The radius scales by Width only. On a 200 × 100 box, r = 0.5 gives 100, so the
				// circle is not stretched to match the box height.
				r = reference.Width * r;
				fx = reference.Left + reference.Width * fx;
				fy = reference.Top + reference.Height * fy;
			}

			PdfFunction function = FreePane(radialGradientNode);

			return new PdfPatternColor(new PdfPatternColorSpace(new PdfShadingPattern(new PdfRadialShading() { ExtendStart = true, ExtendEnd = true, ColorSpace = new PdfRgbColorSpace(), Function = function, StartCircleCenter = new PdfPoint(fx, fy), StartCircleRadius = 0, EndCircleCenter = new PdfPoint(cx, cy), EndCircleRadius = r })));
		}

		/// <summary>
		/// Turns the children of a gradient node into a PDF function over the domain 0 to 1. Every
		/// child is treated as a stop. Stops at 0.2 and 0.8 are padded to 0, 0.2, 0.8, 1, giving
		/// three linear pieces with bounds 0.2 and 0.8. The node must have at least one child,
		/// because offsets[0] is read unconditionally.
		/// </summary>
		private static PdfFunction FreePane(XmlNode gradientNode)
		{
			PdfFunction returnValue = null;

			List<double> offsets = new List<double>();
			List<PdfColor> colors = new List<PdfColor>();
			bool offsetPercentage = false;
			for (int i = 0; i < gradientNode.ChildNodes.Count; i++)
			{
				XmlNode stopNode = gradientNode.ChildNodes[i];

				// The out flag reports whether the text carried the suffix that RemoveReference
				// marks as a percentage. RemoveReference leaves such values unscaled, so this
				// division is what turns 50 into 0.5.
				double offset = DisconnectFunction(stopNode, new XmlName(ComponentService.CheckConnection(85249)), 0.0, out offsetPercentage);

				if (offsetPercentage)
				{
					offset /= 100.0;
				}

				offsets.Add(offset);

				// The colour is read only from the stop's own attribute. Text that is absent or
				// not recognised gives black.
				PdfColor color = InsertToolbox(stopNode, new XmlName(ComponentService.CheckConnection(85262)), PdfRgbColor.Black);
				colors.Add(color);
			}

			// A first stop above 0 gets a copy of its colour placed at 0, and a last stop below 1
			// gets a copy placed at 1. The function then covers the whole domain with flat ends.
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

			// Exactly two offsets after padding occur with a single stop at 0 or at 1, or with two
			// stops at exactly 0 and 1. These cases need only one linear function. A single stop
			// at 0.5 becomes 0, 0.5, 1 and is stitched from two identical pieces.
			if (offsets.Count == 2)
			{
				PdfExponentialFunction function = new PdfExponentialFunction();
				function.Exponent = 1.0;
				function.Domain = new double[] { 0.0, 1.0 };
				// The colours' OpenContext values serve as the endpoint values C0 and C1. With
				// exponent 1, the function interpolates linearly between them.
				function.C0 = colors[0].OpenContext;
				function.C1 = colors[1].OpenContext;

				returnValue = function;
			}
			else
			{
				PdfStitchingFunction function = new PdfStitchingFunction();
				function.Domain = new double[] { 0.0, 1.0 };
				List<double> encodes = new List<double>();
				for (int i = 0; i < colors.Count - 1; i++)
				{
					PdfExponentialFunction exponentialFunction = new PdfExponentialFunction();
					exponentialFunction.Exponent = 1.0;
					exponentialFunction.Domain = new double[] { 0.0, 1.0 };
					exponentialFunction.C0 = colors[i].OpenContext;
					exponentialFunction.C1 = colors[i + 1].OpenContext;

					function.Functions.Add(exponentialFunction);
					// Each piece maps its sub-interval back onto 0 to 1 through an Encode pair of
					// 0 and 1. Encode therefore ends up with 2 × (stops − 1) entries.
					encodes.Add(0);
					encodes.Add(1);
				}

				function.Encode = encodes.ToArray();

				// Bounds holds only the interior breakpoints, one fewer than the number of pieces,
				// so the padded 0 and 1 are removed. This can happen after the pieces are built
				// because the loop above does not read offsets.
				offsets.RemoveAt(offsets.Count - 1);
				offsets.RemoveAt(0);

				function.Bounds = offsets.ToArray();

				returnValue = function;
			}

			return returnValue;
		}

		/// <summary>
		/// Gets pen and brush from xml node.
		/// </summary>
		/// <param name="node">Svg node.</param>
		/// <param name="strokeName">Stroke attribute name.</param>
		/// <param name="fillName">Fill attribute name.</param>
		/// <param name="reference">Reference bounds.</param>
		/// <param name="pen">Converted pen.</param>
		/// <param name="brush">Converted brush.</param>
		internal static void ConnectPage(XmlNode node, XmlName strokeName, XmlName fillName, PdfVisualRectangle reference, out PdfPen pen, out PdfBrush brush)
		{
			PdfColor penColor = null;

			// JoinCommand never returns null, so StartsWith and the Length tests below need no
			// null check, even for properties that are missing.
			string strokeValue = JoinCommand(node, strokeName);

			// A value starting with the CheckConnection(85283) prefix is passed to CloneActivator
			// as a paint reference under the attribute name strokeName. Any other value is parsed
			// as a colour with a null default, so a missing or unrecognised stroke produces no
			// pen.
			if (strokeValue.StartsWith(ComponentService.CheckConnection(85283)))
			{
				penColor = CloneActivator(node, strokeName, reference, null);
			}
			else
			{
				penColor = AttachMenu(strokeValue, null);
			}

			string strokeWidthstringValue = JoinCommand(node, new XmlName(ComponentService.CheckConnection(85290)));

			double strokeWidth = 1.0;

			// Width keeps its default of 1 only when no value is found. Values with unit suffixes
			// are converted by RemoveReference, and a zero width suppresses the pen further down.
			if (strokeWidthstringValue.Length > 0)
			{
				strokeWidth = RemoveReference(strokeWidthstringValue, strokeWidth);
			}

			string strokeLinecapString = JoinCommand(node, new XmlName(ComponentService.CheckConnection(85315)));

			PdfLineCap linecap = PdfLineCap.Flat;

			// Cap and join start at Flat and Miter. Text that is not recognised keeps these
			// starting values.
			if (strokeLinecapString.Length > 0)
			{
				linecap = RemovePlugin(strokeLinecapString, linecap);
			}

			string strokeLinejoinString = JoinCommand(node, new XmlName(ComponentService.CheckConnection(85344)));

			PdfLineJoin linejoin = PdfLineJoin.Miter;

			if (strokeLinejoinString.Length > 0)
			{
				linejoin = NavigateCommand(strokeLinejoinString, linejoin);
			}

			string strokeDashoffsetString = JoinCommand(node, new XmlName(ComponentService.CheckConnection(85375)));

			double dashOffset = 0;

			if (strokeDashoffsetString.Length > 0)
			{
				// A failed parse leaves dashOffset at 0, because TryParse writes 0 on failure.
				double.TryParse(strokeDashoffsetString, NumberStyles.Float, CultureInfo.InvariantCulture, out dashOffset);
			}

			string strokeDasharrayString = JoinCommand(node, new XmlName(ComponentService.CheckConnection(85410)));

			double[] dashPattern = null;

			if (strokeDasharrayString.Length > 0)
			{
				List<double> dashes = new List<double>(8);

				// Commas and spaces both separate entries. The empty pieces produced by "5, 3"
				// fail to parse and are skipped, so the result is {5, 3}. Entries are plain
				// numbers, with no unit handling. When nothing parses, the pattern is an empty
				// array rather than null.
				string[] dashComponents = strokeDasharrayString.Split(new char[] { ',', ' ' });
				double dashValue = 0;
				for (int i = 0; i < dashComponents.Length; i++)
				{
					if (double.TryParse(dashComponents[i], NumberStyles.Float, CultureInfo.InvariantCulture, out dashValue))
					{
						dashes.Add(dashValue);
					}
				}

				dashPattern = dashes.ToArray();
			}

			// Fill defaults to black. AttachMenu returns the black default for empty or
			// unrecognised text, so an element with no fill at all is painted black. Only text
			// matching the CheckConnection(84251) string gives null and therefore no brush.
			PdfColor fillColor = PdfRgbColor.Black;

			string fillstringValue = JoinCommand(node, fillName);

			if (fillstringValue.StartsWith(ComponentService.CheckConnection(85283)))
			{
				fillColor = CloneActivator(node, fillName, reference, null);
			}
			else
			{
				fillColor = AttachMenu(fillstringValue, PdfRgbColor.Black);
			}

			string fillOpacityString = JoinCommand(node, new XmlName(ComponentService.CheckConnection(84530)));

			double fillOpacity = 1.0;

			// An opacity that fails to parse counts as 1. Only an opacity of exactly 0 has an
			// effect in this method, which is to drop the brush.
			if (fillOpacityString.Length > 0)
			{
				if (!double.TryParse(fillOpacityString, NumberStyles.Float, CultureInfo.InvariantCulture, out fillOpacity))
				{
					fillOpacity = 1.0;
				}
			}

			if (fillOpacity == 0)
			{
				fillColor = null;
			}

			// Colours in the Pattern colour space are wrapped in PdfPatternBrush and
			// PdfPatternPen. All other colours use the plain PdfBrush and PdfPen.
			brush = (fillColor != null ? (fillColor.ColorSpace.Type != PdfColorSpaceType.Pattern ? new PdfBrush(fillColor) : new PdfPatternBrush(fillColor as PdfPatternColor)) : null);

			pen = (penColor != null && strokeWidth != 0 ? (penColor.ColorSpace.Type != PdfColorSpaceType.Pattern ? new PdfPen(penColor, strokeWidth) : new PdfPatternPen(penColor as PdfPatternColor, strokeWidth)) : null);

			// Cap, join and dash values are applied only when a pen exists. dashPattern is still
			// null here when no dash value was found.
			if (pen != null)
			{
				pen.LineCap = linecap;
				pen.LineJoin = linejoin;
				pen.DashOffset = dashOffset;
				pen.DashPattern = dashPattern;
			}
		}

		/// <summary>
		/// Converts Svg line cap string to PdfLineCap.
		/// </summary>
		/// <param name="lineCapString">Svg line cap string.</param>
		/// <param name="defaultLineCap">Default line cap.</param>
		/// <returns>PdfLineCap.</returns>
		internal static PdfLineCap RemovePlugin(string lineCapString, PdfLineCap defaultLineCap)
		{
			// Both the CheckConnection(85443) string and any unrecognised text keep the default
			// that was passed in. Only two exact strings change the result, to Round or Square.
			// Surrounding spaces or a different letter case are not recognised.
			if (lineCapString != ComponentService.CheckConnection(85443))
			{
				if (lineCapString == ComponentService.CheckConnection(85452))
				{
					defaultLineCap = PdfLineCap.Round;
				}
				else if (lineCapString == ComponentService.CheckConnection(85463))
				{
					defaultLineCap = PdfLineCap.Square;
				}
			}

			return defaultLineCap;
		}

		/// <summary>
		/// Converts Svg line join string to PdfLineJoin.
		/// </summary>
		/// <param name="lineJoinString">Svg line join string.</param>
		/// <param name="defaultLineJoin">Default line join.</param>
		/// <returns>PdfLineJoin.</returns>
		internal static PdfLineJoin NavigateCommand(string lineJoinString, PdfLineJoin defaultLineJoin)
		{
			// Follows the same scheme as RemovePlugin. The CheckConnection(85452) string selects
			// Round here as well, and one other exact string selects Bevel.
			if (lineJoinString != ComponentService.CheckConnection(85476))
			{
				if (lineJoinString == ComponentService.CheckConnection(85452))
				{
					defaultLineJoin = PdfLineJoin.Round;
				}
				else if (lineJoinString == ComponentService.CheckConnection(85487))
				{
					defaultLineJoin = PdfLineJoin.Bevel;
				}
			}

			return defaultLineJoin;
		}

		/// <summary>
		/// Parses svg value.
		/// </summary>
		/// <param name="stringValue">Svg value.</param>
		/// <param name="defaultValue">Default value.</param>
		/// <returns>Value.</returns>
		internal static double RemoveReference(string stringValue, double defaultValue)
		{
			bool e;
			return RemoveReference(stringValue, 0, out e);
		}

		/// <summary>
		/// Parses svg value.
		/// </summary>
		/// <param name="stringValue">Svg value.</param>
		/// <param name="defaultValue">Default value.</param>
		/// <param name="offsetPercentage">Specifies if value is offset percentage.</param>
		/// <returns>Value.</returns>
		internal static double RemoveReference(string stringValue, double defaultValue, out bool offsetPercentage)
		{
			// Strips a unit suffix and multiplies the number by that unit's scale. The suffix
			// flagged as a percentage is checked first; it is removed and only reported through
			// offsetPercentage, with scale 1. Then at most one of the other suffixes is stripped
			// by cutting two characters, with scales 28.346456692913385, 2.834645669291339, 72.0,
			// 1 and 1. For example, 0.5 followed by the suffix with scale 72.0 gives 36. Text that
			// does not parse yields 0.
			offsetPercentage = false;

			double convertedValue = defaultValue;

			double scale = 1;

			// Trimming first lets the suffix tests succeed even when the value has leading or
			// trailing spaces.
			stringValue = stringValue.Trim();

			if (stringValue.EndsWith(ComponentService.CheckConnection(85026)))
			{
				scale = 1;

				offsetPercentage = true;

				stringValue = stringValue.Substring(0, stringValue.Length - 1);
			}
			if (stringValue.EndsWith(ComponentService.CheckConnection(81453)))
			{
				scale = 28.346456692913385;

				stringValue = stringValue.Substring(0, stringValue.Length - 2);
			}
			else if (stringValue.EndsWith(ComponentService.CheckConnection(85498)))
			{
				scale = 2.834645669291339;

				stringValue = stringValue.Substring(0, stringValue.Length - 2);
			}
			else if (stringValue.EndsWith(ComponentService.CheckConnection(85503)))
			{
				scale = 72.0;

				stringValue = stringValue.Substring(0, stringValue.Length - 2);
			}
			else if (stringValue.EndsWith(ComponentService.CheckConnection(85508)))
			{
				scale = 1;

				stringValue = stringValue.Substring(0, stringValue.Length - 2);
			}
			else if (stringValue.EndsWith(ComponentService.CheckConnection(85513)) || stringValue.EndsWith(ComponentService.CheckConnection(85518)))
			{
				scale = 1;

				stringValue = stringValue.Substring(0, stringValue.Length - 2);
			}

			double.TryParse(stringValue, NumberStyles.Float, CultureInfo.InvariantCulture, out convertedValue);

			return convertedValue * scale;
		}

		/// <summary>
		/// Gets value from xml node.
		/// </summary>
		/// <param name="node">Xml node.</param>
		/// <param name="name">Name.</param>
		/// <param name="defaultValue">Default value.</param>
		/// <returns>Value.</returns>
		internal static double DisconnectFunction(XmlNode node, XmlName name, double defaultValue)
		{
			bool e = false;
			return DisconnectFunction(node, name, defaultValue, out e);
		}

		/// <summary>
		/// Gets value from xml node.
		/// </summary>
		/// <param name="node">Xml node.</param>
		/// <param name="name">Name.</param>
		/// <param name="defaultValue">Default value.</param>
		/// <param name="offsetPercentage">Specifies if value is offset percentage.</param>
		/// <returns>Value.</returns>
		internal static double DisconnectFunction(XmlNode node, XmlName name, double defaultValue, out bool offsetPercentage)
		{
			// Reads only node's own attribute, unlike JoinCommand, so inherited and style values
			// are not seen here. When the attribute is absent, defaultValue is returned and
			// offsetPercentage stays false.
			offsetPercentage = false;

			double returnValue = defaultValue;

			string valueString = null;

			if (node.Attributes.TryGetValue(name, out valueString))
			{
				returnValue = RemoveReference(valueString, defaultValue, out offsetPercentage);
			}

			return returnValue;
		}

		/// <summary>
		/// Parses svg value array.
		/// </summary>
		/// <param name="node">Xml node with attribute.</param>
		/// <param name="name">Xml name of attribute.</param>
		/// <param name="defaultValue">Default value.</param>
		/// <returns>Array of values.</returns>
		internal static double[] UpdatePartition(XmlNode node, XmlName name, double[] defaultValue)
		{
			// Splits on spaces and semicolons, so "1 2;3" gives the three values 1, 2 and 3. The
			// array length equals the number of pieces. Each piece goes through RemoveReference,
			// so unit suffixes are applied.
			double[] returnValue = defaultValue;

			string valueString = null;

			if (node.Attributes.TryGetValue(name, out valueString))
			{
				string[] values = valueString.Split(new char[] { ' ', ';' });

				returnValue = new double[values.Length];

				for (int i = 0; i < values.Length; i++)
				{
					returnValue[i] = RemoveReference(values[i], double.NaN);
				}
			}

			return returnValue;
		}

		/// <summary>
		/// Gets color value from xml node.
		/// </summary>
		/// <param name="node">Xml node.</param>
		/// <param name="name">Attribute name.</param>
		/// <param name="defaultValue">Default color value.</param>
		/// <returns>PdfColor.</returns>
		internal static PdfColor InsertToolbox(XmlNode node, XmlName name, PdfColor defaultValue)
		{
			// Reads node's own attribute only. An absent attribute returns defaultValue, and a
			// present one is parsed by AttachMenu with that same default.
			PdfColor returnValue = defaultValue;

			string valueString = null;

			if (node.Attributes.TryGetValue(name, out valueString))
			{
				returnValue = AttachMenu(valueString, returnValue);
			}

			return returnValue;
		}

		/// <summary>
		/// Parses svg color string.
		/// </summary>
		/// <param name="stringValue">Svg value.</param>
		/// <param name="defaultValue">Default value.</param>
		/// <returns>Color.</returns>
		internal static PdfColor AttachMenu(string stringValue, PdfColor defaultValue)
		{
			// Trims the text and then branches in order. The CheckConnection(84251) string gives
			// null, and empty text keeps defaultValue. A value starting with the
			// CheckConnection(65932) marker is read as hex, and one starting with the
			// CheckConnection(85523) prefix is read as three integers. Anything else is compared
			// for exact, case-sensitive equality with a chain of name strings, each mapped to one
			// RGB triple. Text that matches nothing returns defaultValue.
			PdfColor returnValue = defaultValue;

			stringValue = stringValue.Trim();

			if (stringValue == ComponentService.CheckConnection(84251))
			{
				returnValue = null;
			}
			else
			{
				if (stringValue != "")
				{
					if (stringValue.StartsWith(ComponentService.CheckConnection(65932)))
					{
						int r = 0, g = 0, b = 0;

						// A length of exactly 7 selects two hex digits per channel, taken from
						// characters 1–2, 3–4 and 5–6. Any other length uses one digit per
						// channel, repeated by r × 16 + r, so the digit a (10) becomes 170. A
						// channel whose digits do not parse becomes 0.
						int offset = (stringValue.Length == 7 ? 2 : 1);

						bool rParsed = int.TryParse(stringValue.Substring(1, offset), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out r);
						bool gParsed = int.TryParse(stringValue.Substring(1 + offset, offset), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out g);
						bool bParsed = int.TryParse(stringValue.Substring(1 + 2 * offset, offset), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out b);

						if (offset == 1)
						{
							r = r * 16 + r;
							g = g * 16 + g;
							b = b * 16 + b;
						}

						returnValue = new PdfRgbColor((byte)r, (byte)g, (byte)b);
					}
					else if (stringValue.StartsWith(ComponentService.CheckConnection(85523)))
					{
						// Drops the first three characters and removes the two strings
						// CheckConnection(30347) and CheckConnection(30350). The rest is split on
						// commas, with empty pieces discarded.
						stringValue = stringValue.Substring(3);

						stringValue = stringValue.Replace(ComponentService.CheckConnection(30347), "");
						stringValue = stringValue.Replace(ComponentService.CheckConnection(30350), "");

						string[] components = stringValue.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

						// A colour is produced only from exactly three components; any other count
						// keeps defaultValue. NumberStyles.Integer accepts surrounding spaces, and
						// an unparseable component becomes 0. The byte cast keeps the low eight
						// bits, so 300 becomes 44.
						if (components.Length == 3)
						{
							int r = 0, g = 0, b = 0;

							bool rParsed = int.TryParse(components[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out r);
							bool gParsed = int.TryParse(components[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out g);
							bool bParsed = int.TryParse(components[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out b);

							returnValue = new PdfRgbColor((byte)r, (byte)g, (byte)b);
						}
					}
					else if (stringValue == ComponentService.CheckConnection(85530))
					{
						// From here on, each branch maps one exact name string to a fixed triple,
						// and the first equal string wins. Some different strings share a triple,
						// such as CheckConnection(85940) and CheckConnection(85976). Adding a name
						// means adding one more else-if with its own string.
						returnValue = new PdfRgbColor(240, 248, 255);
					}
					else if (stringValue == ComponentService.CheckConnection(85549))
					{
						returnValue = new PdfRgbColor(250, 235, 215);
					}
					else if (stringValue == ComponentService.CheckConnection(85574))
					{
						returnValue = new PdfRgbColor(0, 255, 255);
					}
					else if (stringValue == ComponentService.CheckConnection(85583))
					{
						returnValue = new PdfRgbColor(127, 255, 212);
					}
					else if (stringValue == ComponentService.CheckConnection(85604))
					{
						returnValue = new PdfRgbColor(240, 255, 255);
					}
					else if (stringValue == ComponentService.CheckConnection(85615))
					{
						returnValue = new PdfRgbColor(245, 245, 220);
					}
					else if (stringValue == ComponentService.CheckConnection(85626))
					{
						returnValue = new PdfRgbColor(255, 228, 196);
					}
					else if (stringValue == ComponentService.CheckConnection(85639))
					{
						returnValue = new PdfRgbColor(0, 0, 0);
					}
					else if (stringValue == ComponentService.CheckConnection(85650))
					{
						returnValue = new PdfRgbColor(255, 235, 205);
					}
					else if (stringValue == ComponentService.CheckConnection(85679))
					{
						returnValue = new PdfRgbColor(0, 0, 255);
					}
					else if (stringValue == ComponentService.CheckConnection(85688))
					{
						returnValue = new PdfRgbColor(138, 43, 226);
					}
					else if (stringValue == ComponentService.CheckConnection(85709))
					{
						returnValue = new PdfRgbColor(165, 42, 42);
					}
					else if (stringValue == ComponentService.CheckConnection(85720))
					{
						returnValue = new PdfRgbColor(222, 184, 135);
					}
					else if (stringValue == ComponentService.CheckConnection(85739))
					{
						returnValue = new PdfRgbColor(95, 158, 160);
					}
					else if (stringValue == ComponentService.CheckConnection(85758))
					{
						returnValue = new PdfRgbColor(127, 255, 0);
					}
					else if (stringValue == ComponentService.CheckConnection(85779))
					{
						returnValue = new PdfRgbColor(210, 105, 30);
					}
					else if (stringValue == ComponentService.CheckConnection(85798))
					{
						returnValue = new PdfRgbColor(255, 127, 80);
					}
					else if (stringValue == ComponentService.CheckConnection(85809))
					{
						returnValue = new PdfRgbColor(100, 149, 237);
					}
					else if (stringValue == ComponentService.CheckConnection(85838))
					{
						returnValue = new PdfRgbColor(255, 248, 220);
					}
					else if (stringValue == ComponentService.CheckConnection(85855))
					{
						returnValue = new PdfRgbColor(220, 20, 60);
					}
					else if (stringValue == ComponentService.CheckConnection(85870))
					{
						returnValue = new PdfRgbColor(0, 255, 255);
					}
					else if (stringValue == ComponentService.CheckConnection(85879))
					{
						returnValue = new PdfRgbColor(0, 0, 139);
					}
					else if (stringValue == ComponentService.CheckConnection(85896))
					{
						returnValue = new PdfRgbColor(0, 139, 139);
					}
					else if (stringValue == ComponentService.CheckConnection(85913))
					{
						returnValue = new PdfRgbColor(184, 134, 11);
					}
					else if (stringValue == ComponentService.CheckConnection(85940))
					{
						returnValue = new PdfRgbColor(169, 169, 169);
					}
					else if (stringValue == ComponentService.CheckConnection(85957))
					{
						returnValue = new PdfRgbColor(0, 100, 0);
					}
					else if (stringValue == ComponentService.CheckConnection(85976))
					{
						returnValue = new PdfRgbColor(169, 169, 169);
					}
					else if (stringValue == ComponentService.CheckConnection(85993))
					{
						returnValue = new PdfRgbColor(189, 183, 107);
					}
					else if (stringValue == ComponentService.CheckConnection(86012))
					{
						returnValue = new PdfRgbColor(139, 0, 139);
					}
					else if (stringValue == ComponentService.CheckConnection(86035))
					{
						returnValue = new PdfRgbColor(85, 107, 47);
					}
					else if (stringValue == ComponentService.CheckConnection(86064))
					{
						returnValue = new PdfRgbColor(255, 140, 0);
					}
					else if (stringValue == ComponentService.CheckConnection(86085))
					{
						returnValue = new PdfRgbColor(153, 50, 204);
					}
					else if (stringValue == ComponentService.CheckConnection(86106))
					{
						returnValue = new PdfRgbColor(139, 0, 0);
					}
					else if (stringValue == ComponentService.CheckConnection(86121))
					{
						returnValue = new PdfRgbColor(233, 150, 122);
					}
					else if (stringValue == ComponentService.CheckConnection(86142))
					{
						returnValue = new PdfRgbColor(143, 188, 143);
					}
					else if (stringValue == ComponentService.CheckConnection(86167))
					{
						returnValue = new PdfRgbColor(72, 61, 139);
					}
					else if (stringValue == ComponentService.CheckConnection(86194))
					{
						returnValue = new PdfRgbColor(47, 79, 79);
					}
					else if (stringValue == ComponentService.CheckConnection(86221))
					{
						returnValue = new PdfRgbColor(47, 79, 79);
					}
					else if (stringValue == ComponentService.CheckConnection(86248))
					{
						returnValue = new PdfRgbColor(0, 206, 209);
					}
					else if (stringValue == ComponentService.CheckConnection(86275))
					{
						returnValue = new PdfRgbColor(148, 0, 211);
					}
					else if (stringValue == ComponentService.CheckConnection(86296))
					{
						returnValue = new PdfRgbColor(255, 20, 147);
					}
					else if (stringValue == ComponentService.CheckConnection(86313))
					{
						returnValue = new PdfRgbColor(0, 191, 255);
					}
					else if (stringValue == ComponentService.CheckConnection(86336))
					{
						returnValue = new PdfRgbColor(105, 105, 105);
					}
					else if (stringValue == ComponentService.CheckConnection(86351))
					{
						returnValue = new PdfRgbColor(105, 105, 105);
					}
					else if (stringValue == ComponentService.CheckConnection(86366))
					{
						returnValue = new PdfRgbColor(30, 144, 255);
					}
					else if (stringValue == ComponentService.CheckConnection(86387))
					{
						returnValue = new PdfRgbColor(178, 34, 34);
					}
					else if (stringValue == ComponentService.CheckConnection(86406))
					{
						returnValue = new PdfRgbColor(255, 250, 240);
					}
					else if (stringValue == ComponentService.CheckConnection(86429))
					{
						returnValue = new PdfRgbColor(34, 139, 34);
					}
					else if (stringValue == ComponentService.CheckConnection(86452))
					{
						returnValue = new PdfRgbColor(255, 0, 255);
					}
					else if (stringValue == ComponentService.CheckConnection(86467))
					{
						returnValue = new PdfRgbColor(220, 220, 220);
					}
					else if (stringValue == ComponentService.CheckConnection(86486))
					{
						returnValue = new PdfRgbColor(248, 248, 255);
					}
					else if (stringValue == ComponentService.CheckConnection(86507))
					{
						returnValue = new PdfRgbColor(255, 215, 0);
					}
					else if (stringValue == ComponentService.CheckConnection(86516))
					{
						returnValue = new PdfRgbColor(218, 165, 32);
					}
					else if (stringValue == ComponentService.CheckConnection(86535))
					{
						returnValue = new PdfRgbColor(128, 128, 128);
					}
					else if (stringValue == ComponentService.CheckConnection(86544))
					{
						returnValue = new PdfRgbColor(0, 128, 0);
					}
					else if (stringValue == ComponentService.CheckConnection(86555))
					{
						returnValue = new PdfRgbColor(173, 255, 47);
					}
					else if (stringValue == ComponentService.CheckConnection(86578))
					{
						returnValue = new PdfRgbColor(128, 128, 128);
					}
					else if (stringValue == ComponentService.CheckConnection(86587))
					{
						returnValue = new PdfRgbColor(240, 255, 240);
					}
					else if (stringValue == ComponentService.CheckConnection(86604))
					{
						returnValue = new PdfRgbColor(255, 105, 180);
					}
					else if (stringValue == ComponentService.CheckConnection(86619))
					{
						returnValue = new PdfRgbColor(205, 92, 92);
					}
					else if (stringValue == ComponentService.CheckConnection(86638))
					{
						returnValue = new PdfRgbColor(75, 0, 130);
					}
					else if (stringValue == ComponentService.CheckConnection(86651))
					{
						returnValue = new PdfRgbColor(255, 255, 240);
					}
					else if (stringValue == ComponentService.CheckConnection(86662))
					{
						returnValue = new PdfRgbColor(240, 230, 140);
					}
					else if (stringValue == ComponentService.CheckConnection(86673))
					{
						returnValue = new PdfRgbColor(230, 230, 250);
					}
					else if (stringValue == ComponentService.CheckConnection(86690))
					{
						returnValue = new PdfRgbColor(255, 240, 245);
					}
					else if (stringValue == ComponentService.CheckConnection(86717))
					{
						returnValue = new PdfRgbColor(124, 252, 0);
					}
					else if (stringValue == ComponentService.CheckConnection(86736))
					{
						returnValue = new PdfRgbColor(255, 250, 205);
					}
					else if (stringValue == ComponentService.CheckConnection(86761))
					{
						returnValue = new PdfRgbColor(173, 216, 230);
					}
					else if (stringValue == ComponentService.CheckConnection(86780))
					{
						returnValue = new PdfRgbColor(240, 128, 128);
					}
					else if (stringValue == ComponentService.CheckConnection(86801))
					{
						returnValue = new PdfRgbColor(224, 255, 255);
					}
					else if (stringValue == ComponentService.CheckConnection(86820))
					{
						returnValue = new PdfRgbColor(250, 250, 210);
					}
					else if (stringValue == ComponentService.CheckConnection(86861))
					{
						returnValue = new PdfRgbColor(211, 211, 211);
					}
					else if (stringValue == ComponentService.CheckConnection(86880))
					{
						returnValue = new PdfRgbColor(144, 238, 144);
					}
					else if (stringValue == ComponentService.CheckConnection(86901))
					{
						returnValue = new PdfRgbColor(211, 211, 211);
					}
					else if (stringValue == ComponentService.CheckConnection(86920))
					{
						returnValue = new PdfRgbColor(255, 182, 193);
					}
					else if (stringValue == ComponentService.CheckConnection(86939))
					{
						returnValue = new PdfRgbColor(255, 160, 122);
					}
					else if (stringValue == ComponentService.CheckConnection(86962))
					{
						returnValue = new PdfRgbColor(32, 178, 170);
					}
					else if (stringValue == ComponentService.CheckConnection(86989))
					{
						returnValue = new PdfRgbColor(135, 206, 250);
					}
					else if (stringValue == ComponentService.CheckConnection(87014))
					{
						returnValue = new PdfRgbColor(119, 136, 153);
					}
					else if (stringValue == ComponentService.CheckConnection(87043))
					{
						returnValue = new PdfRgbColor(119, 136, 153);
					}
					else if (stringValue == ComponentService.CheckConnection(87072))
					{
						returnValue = new PdfRgbColor(176, 196, 222);
					}
					else if (stringValue == ComponentService.CheckConnection(87101))
					{
						returnValue = new PdfRgbColor(255, 255, 224);
					}
					else if (stringValue == ComponentService.CheckConnection(87124))
					{
						returnValue = new PdfRgbColor(0, 255, 0);
					}
					else if (stringValue == ComponentService.CheckConnection(87133))
					{
						returnValue = new PdfRgbColor(50, 205, 50);
					}
					else if (stringValue == ComponentService.CheckConnection(87152))
					{
						returnValue = new PdfRgbColor(250, 240, 230);
					}
					else if (stringValue == ComponentService.CheckConnection(87163))
					{
						returnValue = new PdfRgbColor(255, 0, 255);
					}
					else if (stringValue == ComponentService.CheckConnection(87178))
					{
						returnValue = new PdfRgbColor(128, 0, 0);
					}
					else if (stringValue == ComponentService.CheckConnection(87191))
					{
						returnValue = new PdfRgbColor(102, 205, 170);
					}
					else if (stringValue == ComponentService.CheckConnection(87224))
					{
						returnValue = new PdfRgbColor(0, 0, 205);
					}
					else if (stringValue == ComponentService.CheckConnection(87245))
					{
						returnValue = new PdfRgbColor(186, 85, 211);
					}
					else if (stringValue == ComponentService.CheckConnection(87270))
					{
						returnValue = new PdfRgbColor(147, 112, 219);
					}
					else if (stringValue == ComponentService.CheckConnection(87295))
					{
						returnValue = new PdfRgbColor(60, 179, 113);
					}
					else if (stringValue == ComponentService.CheckConnection(87324))
					{
						returnValue = new PdfRgbColor(123, 104, 238);
					}
					else if (stringValue == ComponentService.CheckConnection(87355))
					{
						returnValue = new PdfRgbColor(0, 250, 154);
					}
					else if (stringValue == ComponentService.CheckConnection(87390))
					{
						returnValue = new PdfRgbColor(72, 209, 204);
					}
					else if (stringValue == ComponentService.CheckConnection(87421))
					{
						returnValue = new PdfRgbColor(199, 21, 133);
					}
					else if (stringValue == ComponentService.CheckConnection(87452))
					{
						returnValue = new PdfRgbColor(25, 25, 112);
					}
					else if (stringValue == ComponentService.CheckConnection(87477))
					{
						returnValue = new PdfRgbColor(245, 255, 250);
					}
					else if (stringValue == ComponentService.CheckConnection(87496))
					{
						returnValue = new PdfRgbColor(255, 228, 225);
					}
					else if (stringValue == ComponentService.CheckConnection(87515))
					{
						returnValue = new PdfRgbColor(255, 228, 181);
					}
					else if (stringValue == ComponentService.CheckConnection(87532))
					{
						returnValue = new PdfRgbColor(255, 222, 173);
					}
					else if (stringValue == ComponentService.CheckConnection(87555))
					{
						returnValue = new PdfRgbColor(0, 0, 128);
					}
					else if (stringValue == ComponentService.CheckConnection(87564))
					{
						returnValue = new PdfRgbColor(253, 245, 230);
					}
					else if (stringValue == ComponentService.CheckConnection(87579))
					{
						returnValue = new PdfRgbColor(128, 128, 0);
					}
					else if (stringValue == ComponentService.CheckConnection(87590))
					{
						returnValue = new PdfRgbColor(107, 142, 35);
					}
					else if (stringValue == ComponentService.CheckConnection(87609))
					{
						returnValue = new PdfRgbColor(255, 165, 0);
					}
					else if (stringValue == ComponentService.CheckConnection(87622))
					{
						returnValue = new PdfRgbColor(255, 69, 0);
					}
					else if (stringValue == ComponentService.CheckConnection(87641))
					{
						returnValue = new PdfRgbColor(218, 112, 214);
					}
					else if (stringValue == ComponentService.CheckConnection(87654))
					{
						returnValue = new PdfRgbColor(238, 232, 170);
					}
					else if (stringValue == ComponentService.CheckConnection(87681))
					{
						returnValue = new PdfRgbColor(152, 251, 152);
					}
					else if (stringValue == ComponentService.CheckConnection(87700))
					{
						returnValue = new PdfRgbColor(175, 238, 238);
					}
					else if (stringValue == ComponentService.CheckConnection(87727))
					{
						returnValue = new PdfRgbColor(219, 112, 147);
					}
					else if (stringValue == ComponentService.CheckConnection(87754))
					{
						returnValue = new PdfRgbColor(255, 239, 213);
					}
					else if (stringValue == ComponentService.CheckConnection(87775))
					{
						returnValue = new PdfRgbColor(255, 218, 185);
					}
					else if (stringValue == ComponentService.CheckConnection(87794))
					{
						returnValue = new PdfRgbColor(205, 133, 63);
					}
					else if (stringValue == ComponentService.CheckConnection(87803))
					{
						returnValue = new PdfRgbColor(255, 192, 203);
					}
					else if (stringValue == ComponentService.CheckConnection(87812))
					{
						returnValue = new PdfRgbColor(221, 160, 221);
					}
					else if (stringValue == ComponentService.CheckConnection(87821))
					{
						returnValue = new PdfRgbColor(176, 224, 230);
					}
					else if (stringValue == ComponentService.CheckConnection(87842))
					{
						returnValue = new PdfRgbColor(128, 0, 128);
					}
					else if (stringValue == ComponentService.CheckConnection(87855))
					{
						returnValue = new PdfRgbColor(255, 0, 0);
					}
					else if (stringValue == ComponentService.CheckConnection(87862))
					{
						returnValue = new PdfRgbColor(188, 143, 143);
					}
					else if (stringValue == ComponentService.CheckConnection(87881))
					{
						returnValue = new PdfRgbColor(65, 105, 225);
					}
					else if (stringValue == ComponentService.CheckConnection(87900))
					{
						returnValue = new PdfRgbColor(139, 69, 19);
					}
					else if (stringValue == ComponentService.CheckConnection(87923))
					{
						returnValue = new PdfRgbColor(250, 128, 114);
					}
					else if (stringValue == ComponentService.CheckConnection(87936))
					{
						returnValue = new PdfRgbColor(244, 164, 96);
					}
					else if (stringValue == ComponentService.CheckConnection(87957))
					{
						returnValue = new PdfRgbColor(46, 139, 87);
					}
					else if (stringValue == ComponentService.CheckConnection(87974))
					{
						returnValue = new PdfRgbColor(255, 245, 238);
					}
					else if (stringValue == ComponentService.CheckConnection(87991))
					{
						returnValue = new PdfRgbColor(160, 82, 45);
					}
					else if (stringValue == ComponentService.CheckConnection(88004))
					{
						returnValue = new PdfRgbColor(192, 192, 192);
					}
					else if (stringValue == ComponentService.CheckConnection(88017))
					{
						returnValue = new PdfRgbColor(135, 206, 235);
					}
					else if (stringValue == ComponentService.CheckConnection(88032))
					{
						returnValue = new PdfRgbColor(106, 90, 205);
					}
					else if (stringValue == ComponentService.CheckConnection(88051))
					{
						returnValue = new PdfRgbColor(112, 128, 144);
					}
					else if (stringValue == ComponentService.CheckConnection(88070))
					{
						returnValue = new PdfRgbColor(112, 128, 144);
					}
					else if (stringValue == ComponentService.CheckConnection(88089))
					{
						returnValue = new PdfRgbColor(255, 250, 250);
					}
					else if (stringValue == ComponentService.CheckConnection(88098))
					{
						returnValue = new PdfRgbColor(0, 255, 127);
					}
					else if (stringValue == ComponentService.CheckConnection(88121))
					{
						returnValue = new PdfRgbColor(70, 130, 180);
					}
					else if (stringValue == ComponentService.CheckConnection(88140))
					{
						returnValue = new PdfRgbColor(210, 180, 140);
					}
					else if (stringValue == ComponentService.CheckConnection(88147))
					{
						returnValue = new PdfRgbColor(0, 128, 128);
					}
					else if (stringValue == ComponentService.CheckConnection(88156))
					{
						returnValue = new PdfRgbColor(216, 191, 216);
					}
					else if (stringValue == ComponentService.CheckConnection(88171))
					{
						returnValue = new PdfRgbColor(255, 99, 71);
					}
					else if (stringValue == ComponentService.CheckConnection(88184))
					{
						returnValue = new PdfRgbColor(64, 224, 208);
					}
					else if (stringValue == ComponentService.CheckConnection(88203))
					{
						returnValue = new PdfRgbColor(238, 130, 238);
					}
					else if (stringValue == ComponentService.CheckConnection(88216))
					{
						returnValue = new PdfRgbColor(245, 222, 179);
					}
					else if (stringValue == ComponentService.CheckConnection(88227))
					{
						returnValue = new PdfRgbColor(255, 255, 255);
					}
					else if (stringValue == ComponentService.CheckConnection(88238))
					{
						returnValue = new PdfRgbColor(245, 245, 245);
					}
					else if (stringValue == ComponentService.CheckConnection(88259))
					{
						returnValue = new PdfRgbColor(255, 255, 0);
					}
					else if (stringValue == ComponentService.CheckConnection(88272))
					{
						// The chain has no final else, so a name that is not listed leaves
						// returnValue at defaultValue.
						returnValue = new PdfRgbColor(154, 205, 50);
					}
				}
			}

			return returnValue;
		}

		/// <summary>
		/// Parses a declaration list. It splits on semicolons and then each piece on colons,
		/// trimming the name and the value, so "a: 1; b: 2;" gives {a: 1, b: 2}. Pieces with an
		/// empty name, such as the one after a trailing semicolon, are skipped. A repeated name
		/// keeps its last value. Only the text between the first and second colon is used as the
		/// value.
		/// </summary>
		internal static Dictionary<string, string> DisposeStub(string style)
		{
			Dictionary<string, string> returnValue = new Dictionary<string, string>();

			string[] declarations = style.Split(new char[] { ';' });

			string name = "";

			for (int i = 0; i < declarations.Length; i++)
			{
				string[] components = declarations[i].Split(new char[] { ':' });

				name = components[0].Trim();

				if (name != "")
				{
					returnValue[name] = components[1].Trim();
				}
			}

			return returnValue;
		}

		/// <summary>
		/// Builds a matrix from the transform list in node's own attribute `name`, and returns null
		/// when that attribute is absent. Splitting on parentheses with empty entries removed
		/// leaves name and argument pieces in turn: "a(1) b(2 3)" becomes "a", "1", " b", "2 3".
		/// Even indexes are therefore names and the following odd index holds their arguments.
		/// Unrecognised names are skipped.
		/// </summary>
		internal static PdfMatrix ListAssistant(XmlNode node, XmlName name)
		{
			PdfMatrix returnValue = null;

			string transformValue = null;

			if (node.Attributes.TryGetValue(name, out transformValue))
			{
				returnValue = new PdfMatrix();

				string[] transformations = transformValue.Split(new char[] { '(', ')' }, StringSplitOptions.RemoveEmptyEntries);

				for (int i = 0; i < transformations.Length - 1; i += 2)
				{
					string transformName = transformations[i].Trim();

					if (transformName == ComponentService.CheckConnection(88295))
					{
						string[] components = transformations[i + 1].Trim().Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);

						// Values go through RemoveReference, so unit suffixes are honoured. A
						// missing second value translates by 0 on that axis.
						double x = RemoveReference(components[0], 0.0);
						double y = 0.0;

						if (components.Length > 1)
						{
							y = RemoveReference(components[1], 0.0);
						}

						returnValue.Translate(x, y);
					}
					else if (transformName == ComponentService.CheckConnection(88314))
					{
						string[] components = transformations[i + 1].Trim().Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);

						double angle = 0.0;

						// The angle is parsed as a plain number, with no unit handling. With three
						// values the rotation is about (rcx, rcy): translate there, rotate, then
						// translate back. With one or two values, the rotation is about the origin
						// and a second value is ignored.
						double.TryParse(components[0].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out angle);

						if (components.Length > 2)
						{
							double rcx = RemoveReference(components[1], 0.0);
							double rcy = RemoveReference(components[2], 0.0);

							returnValue.Translate(rcx, rcy);
							returnValue.Rotate(angle);
							returnValue.Translate(-rcx, -rcy);
						}
						else
						{
							returnValue.Rotate(angle);
						}
					}
					else if (transformName == ComponentService.CheckConnection(88327))
					{
						string[] components = transformations[i + 1].Trim().Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);

						double x = 1.0f;

						// TryParse overwrites the initial 1 and writes 0 on failure. A single
						// value scales both axes equally, so "2" gives Scale(2, 2).
						double.TryParse(components[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x);

						double y = x;

						if (components.Length > 1)
						{
							y = 1.0f;

							double.TryParse(components[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y);
						}

						returnValue.Scale(x, y);
					}
					else if (transformName == ComponentService.CheckConnection(88338))
					{
						string[] components = transformations[i + 1].Trim().Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);

						// Six values are required. They reach the PdfMatrix constructor in the
						// order they appear in the text, even though the local names do not follow
						// that order. The first and fourth values are plain numbers, and the
						// others go through RemoveReference, so they may carry units.
						double a = 1;
						double.TryParse(components[0], NumberStyles.Float, CultureInfo.InvariantCulture, out a);

						double c = RemoveReference(components[1], 0.0);
						double e = RemoveReference(components[2], 0.0);

						double b = 1;
						double.TryParse(components[3], NumberStyles.Float, CultureInfo.InvariantCulture, out b);

						double d = RemoveReference(components[4], 0.0);
						double f = RemoveReference(components[5], 0.0);

						returnValue.Multiply(new PdfMatrix(a, c, e, b, d, f));
					}
				}
			}

			return returnValue;
		}

		/// <summary>
		/// Finds the effective value of a property by climbing from node to the root. At each level
		/// it collects, in order, the node's own attribute, its Style entries, the Css rule for its
		/// class and the Css rule for its element name. A key that is already present is not
		/// replaced, so within one level an attribute beats Style, and Style beats either Css rule.
		/// The climb stops at the first level where the property is known. If no level has it, an
		/// empty string is returned.
		/// </summary>
		internal static string JoinCommand(XmlNode node, XmlName name)
		{
			string returnValue = "";

			Dictionary<string, string> styleValues = new Dictionary<string, string>();

			XmlName styleClass = new XmlName(ComponentService.CheckConnection(88351));

			XmlNode currentNode = node;
			while (currentNode != null)
			{
				// TryGetValue leaves returnValue null when the attribute is missing. The null
				// check after the loop turns that result into an empty string.
				if (currentNode.Attributes.TryGetValue(name, out returnValue))
				{
					styleValues[name.Value] = returnValue;
				}

				Dictionary<string, string> gradientStyle = currentNode.Style;

				if (gradientStyle != null)
				{
					foreach (KeyValuePair<string, string> entry in gradientStyle)
					{
						if (!styleValues.ContainsKey(entry.Key))
						{
							styleValues[entry.Key] = entry.Value;
						}
					}
				}

				// The class rule key is the CheckConnection(24301) string followed by the whole
				// class attribute value. A class attribute holding several names is therefore
				// looked up as a single key.
				if (currentNode.Document.Css != null)
				{
					string classValue = null;

					if (currentNode.Attributes.TryGetValue(styleClass, out classValue))
					{
						if (currentNode.Document.Css.ContainsKey(ComponentService.CheckConnection(24301) + classValue))
						{
							foreach (KeyValuePair<string, string> entry in currentNode.Document.Css[ComponentService.CheckConnection(24301) + classValue])
							{
								if (!styleValues.ContainsKey(entry.Key))
								{
									styleValues[entry.Key] = entry.Value;
								}
							}
						}
					}
					if (currentNode.Document.Css.ContainsKey(currentNode.Name.Value))
					{
						foreach (KeyValuePair<string, string> entry in currentNode.Document.Css[currentNode.Name.Value])
						{
							if (!styleValues.ContainsKey(entry.Key))
							{
								styleValues[entry.Key] = entry.Value;
							}
						}
					}
				}

				// The loop stops as soon as any source at this level supplied the property, so an
				// ancestor is consulted only when nearer levels have no value for it.
				if (styleValues.TryGetValue(name.Value, out returnValue))
				{
					break;
				}

				currentNode = currentNode.ParentNode;
			}

			if (returnValue == null)
			{
				returnValue = "";
			}

			return returnValue;
		}

		/// <summary>
		/// Gets arc information.
		/// </summary>
		/// <param name="point">Current point in user space.</param>
		/// <param name="point2">Destination point in user space.</param>
		/// <param name="radiusX">Arc radius along X-Axis.</param>
		/// <param name="radiusY">Arc radius along Y-Axis.</param>
		/// <param name="rotationAngle">Arc angle in degrees.</param>
		/// <param name="largeArcFlag">Large arc flag.</param>
		/// <param name="sweepFlag">Sweep flag.</param>
		/// <returns>Array with values radiusX, radiusY, centerX, centerY, startAngle, sweepAngle.</returns>
		internal static double[] OpenContext(PdfPoint point, PdfPoint point2, double radiusX, double radiusY, double rotationAngle, bool largeArcFlag, bool sweepFlag)
		{
			// Converts an arc given by its endpoints into centre form. The half-difference of the
			// endpoints is rotated by −rotationAngle into the ellipse's axes, and radii that are
			// too small are enlarged. For example, points (0,0) and (10,0) with both radii 2 and
			// sweepFlag false give x1b = −5 and lambda = 6.25. Both radii become 5, the centre is
			// (5, 0), the start angle is 180 and the sweep is −180. Identical endpoints lead to
			// NaN values.
			double[] arcInfo = new double[6];

			double x1 = point.X;
			double y1 = point.Y;
			double x2 = point2.X;
			double y2 = point2.Y;

			double x1a = (x1 - x2) / 2.0;
			double y1a = (y1 - y2) / 2.0;
			double angle = rotationAngle * Math.PI / 180.0;
			double cosAngle = Math.Cos(angle);
			double sinAngle = Math.Sin(angle);

			double x1b = (cosAngle * x1a + sinAngle * y1a);
			double y1b = (-sinAngle * x1a + cosAngle * y1a);

			radiusX = Math.Abs(radiusX);
			radiusY = Math.Abs(radiusY);

			double rx2 = radiusX * radiusX;
			double ry2 = radiusY * radiusY;
			double x1b2 = x1b * x1b;
			double y1b2 = y1b * y1b;

			double lambda = x1b2 / rx2 + y1b2 / ry2;

			// A lambda above 1 means the ellipse cannot reach both points. Scaling both radii by
			// √lambda makes them just large enough, after which the centre is the chord midpoint.
			if (lambda > 1.0)
			{
				radiusX = Math.Sqrt(lambda) * radiusX;
				radiusY = Math.Sqrt(lambda) * radiusY;
				rx2 = radiusX * radiusX;
				ry2 = radiusY * radiusY;
			}

			// Two centres are possible, and the sign picks one of them: equal flags take the
			// negative root.
			double sign = (largeArcFlag == sweepFlag ? -1 : 1);

			double a = (rx2 * ry2 - rx2 * y1b2 - ry2 * x1b2) / (rx2 * y1b2 + ry2 * x1b2);

			// Clamping at 0 absorbs small negative results from rounding when the radii were just
			// enlarged, so Math.Sqrt never receives a negative value.
			a = (a < 0 ? 0 : a);

			double c = sign * Math.Sqrt(a);

			double cxb = c * (radiusX * y1b / radiusY);
			double cyb = c * -(radiusY * x1b / radiusX);

			double cx = (x1 + x2) / 2 + (cosAngle * cxb - sinAngle * cyb);
			double cy = (y1 + y2) / 2 + (sinAngle * cxb + cosAngle * cyb);

			double vx = x1b - cxb;
			double vy = y1b - cyb;
			double ux = -x1b - cxb;
			double uy = -y1b - cyb;

			double y;

			y = Math.Sqrt((vx * vx + vy * vy));

			double x = vx;

			// The start angle is the signed angle of v from the x axis. It lies between −180 and
			// 180 degrees after the conversion below.
			double startAngle = (vy < 0 ? -1 : 1) * Math.Acos(x / y);

			startAngle = startAngle * 180.0 / Math.PI;

			y = Math.Sqrt((vx * vx + vy * vy) * (ux * ux + uy * uy));

			x = vx * ux + vy * uy;

			// The sign of the cross product of v and u gives the direction of travel, and Acos
			// gives the size of the angle between the two vectors.
			double sweepAngle = ((vx * uy - vy * ux < 0 ? -1 : 1) * Math.Acos(x / y));

			sweepAngle = sweepAngle * 180.0 / Math.PI;

			// A full turn is added or removed so that sweepFlag false gives a sweep of 0 or less
			// and sweepFlag true gives a sweep of 0 or more. In the example above, 180 becomes
			// −180.
			if (!sweepFlag && sweepAngle > 0)
			{
				sweepAngle -= 360;
			}
			else if (sweepFlag && sweepAngle < 0)
			{
				sweepAngle += 360;
			}

			// The % operator keeps the sign of its left operand. Both angles therefore stay within
			// −360 to 360 with their direction preserved.
			sweepAngle %= 360;
			startAngle %= 360;

			// The returned radii are the adjusted ones, which may be larger than the values passed
			// in.
			arcInfo[0] = radiusX;
			arcInfo[1] = radiusY;
			arcInfo[2] = cx;
			arcInfo[3] = cy;
			arcInfo[4] = startAngle;
			arcInfo[5] = sweepAngle;

			return arcInfo;
		}
	}
}
