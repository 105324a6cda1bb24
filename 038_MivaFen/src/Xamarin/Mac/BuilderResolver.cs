/*
 * Converts SVG-style markup, held as XmlNode trees, into PDF drawing objects. References such as
 * url(#id) or #id are resolved by searching the referencing node's ancestors and their defs
 * children. Property values are read through CloseResource, which cascades through attributes,
 * inline styles and document CSS. Colors, lengths, transforms, gradients, embedded images and arc
 * parameters become PdfColor, PdfPen, PdfBrush, PdfMatrix, PdfImage or plain numbers. Paint flows
 * through DisconnectPlugin, then ConnectActivity, then ChangeNode, then ProcessLine or
 * BuildActivity, then DisconnectCommand, with EnableMemory parsing plain color strings. Nothing is
 * kept between calls, but some lookups write attributes into the tree they search.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using MivaFen.Core.Xml;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;

namespace MivaFen.Xamarin.Mac
{
    /// <summary>
    /// Holds only static helpers and no fields, so calls need no set-up or order; the only shared
    /// state is the XmlNode tree passed in, which GeneratePlugin and the gradient resolution
    /// modify.
    /// </summary>
    internal class BuilderResolver
    {
		/// <summary>
		/// Returns the element that nodeParam's nameSpace attribute points to, searching only
		/// inside defs children of its ancestors and matching on any element name, or null when the
		/// attribute is absent or no id matches.
		/// </summary>
		internal static XmlNode GeneratePlugin(XmlNode nodeParam, XmlName nameSpace)
		{
			XmlNode resNode = null;

			XmlName keyName = new XmlName("id");
			String stringValue = null;
			if (nodeParam.Attributes.TryGetValue(nameSpace, out stringValue))
			{
				// Strips a url( ) wrapper by dropping four leading and one trailing character,
				// then a leading hash, so "url(#clip1)" becomes "#clip1" and then "clip1"; spaces
				// inside the parentheses are kept.
				if (stringValue.StartsWith("url("))
				{
					stringValue = stringValue.Substring(4, stringValue.Length - 5);
				}
				if (stringValue.StartsWith("#"))
				{
					stringValue = stringValue.Substring(1);
				}
				// The search starts at the parent, not at nodeParam itself, so a defs child of the
				// referencing node is not seen.
				XmlNode parent = nodeParam.ParentNode;
				while (parent != null)
				{
					for (int i = 0; i < parent.ChildNodes.Count; i++)
					{
						if (parent.ChildNodes[i].Name.Value == "defs")
						{
							XmlNode n = parent.ChildNodes[i];
							for (int j = 0; j < n.ChildNodes.Count; j++)
							{
								String keyVal = null;
								n.ChildNodes[j].Attributes.TryGetValue(keyName, out keyVal);
								if (keyVal == stringValue)
								{
									resNode = n.ChildNodes[j];
									// This break leaves only the loop over the defs children, so
									// the scan over the ancestor's remaining children continues
									// and a later defs with the same id at the same level replaces
									// this match.
									break;
								}
							}
						}
					}
					// Climbing stops at the first ancestor level that yields a match, so
					// definitions nearer to the referencing node win over ones further up.
					if (resNode != null)
						break;
					parent = parent.ParentNode;
				}
			}

			XmlName nodeXmlnsName = new XmlName("xmlns");
			// The found node is shared by every reference to it, so copying the namespace
			// declarations here changes it for all later users too.
			if (resNode != null && nodeParam.Attributes.ContainsKey(nodeXmlnsName))
			{
				resNode.Attributes[nodeXmlnsName] = nodeParam.Attributes[nodeXmlnsName];
			}

			XmlName nodeXlinksName = new XmlName("xmlns:xlink");
			if (resNode != null && nodeParam.Attributes.ContainsKey(nodeXlinksName))
			{
				resNode.Attributes[nodeXlinksName] = nodeParam.Attributes[nodeXlinksName];
			}

			return resNode;
		}

		/// <summary>
		/// Like GeneratePlugin, but the reference is read through CloseResource and only elements
		/// named currentCategory match. They may sit directly under an ancestor or inside its defs.
		/// Returns null when the cascaded value is empty or nothing matches.
		/// </summary>
		internal static XmlNode DetachQueue(XmlNode nodeParam, XmlName nameSpace, string currentCategory)
		{
			XmlNode resNode = null;

			XmlName keyName = new XmlName("id");
			// CloseResource returns an empty string rather than null when nothing is set, which
			// the IsNullOrEmpty check below treats as no reference.
			String stringValue = CloseResource(nodeParam, nameSpace);
			if (!String.IsNullOrEmpty (stringValue))
			{
				if (stringValue.StartsWith("url("))
				{
					stringValue = stringValue.Substring(4, stringValue.Length - 5);
				}
				if (stringValue.StartsWith("#"))
				{
					stringValue = stringValue.Substring(1);
				}
				XmlNode parent = nodeParam.ParentNode;
				while (parent != null)
				{
					for (int i = 0; i < parent.ChildNodes.Count; i++)
					{
						// A direct child must match both the element name and the id; the break
						// here leaves the whole scan over this ancestor's children, unlike the one
						// inside defs.
						if (parent.ChildNodes [i].Name.Value == currentCategory)
						{
							String keyVal = null;
							parent.ChildNodes [i].Attributes.TryGetValue (keyName, out keyVal);
							if (keyVal == stringValue)
							{
								resNode = parent.ChildNodes [i];
								break;
							}
						}

						if (parent.ChildNodes[i].Name.Value == "defs")
						{
							XmlNode n = parent.ChildNodes[i];
							for (int j = 0; j < n.ChildNodes.Count; j++)
							{
								String keyVal = null;
								n.ChildNodes[j].Attributes.TryGetValue(keyName, out keyVal);
								// The id is read before the name check, but it only counts for
								// children whose name equals currentCategory.
								if(n.ChildNodes[j].Name.Value == currentCategory)
								{
									if (keyVal == stringValue)
									{
										resNode = n.ChildNodes[j];
										break;
									}
								}
							}
						}
					}
					if (resNode != null)
						break;
					parent = parent.ParentNode;
				}
			}

			return resNode;
		}

		/// <summary>
		/// Finds the marker element referenced by nodeParam's own nameSpace attribute, looking at
		/// marker elements directly under each ancestor and inside their defs; returns null when
		/// nothing matches.
		/// </summary>
		internal static XmlNode ExtractWindow(XmlNode nodeParam, XmlName nameSpace)
		{
			XmlNode resNode = null;

			XmlName keyName = new XmlName("id");
			String stringValue = null;
			if (nodeParam.Attributes.TryGetValue(nameSpace, out stringValue))
			{
				if (stringValue.StartsWith("url("))
				{
					stringValue = stringValue.Substring(4, stringValue.Length - 5);
				}
				if (stringValue.StartsWith("#"))
				{
					stringValue = stringValue.Substring(1);
				}
				XmlNode parent = nodeParam.ParentNode;
				while (parent != null)
				{
					for (int i = 0; i < parent.ChildNodes.Count; i++)
					{
						if (parent.ChildNodes[i].Name.Value == "marker")
						{
							String keyVal = null;
							parent.ChildNodes[i].Attributes.TryGetValue(keyName, out keyVal);
							if (keyVal == stringValue)
							{
								resNode = parent.ChildNodes[i];
								break;
							}
						}

						if (parent.ChildNodes[i].Name.Value == "defs")
						{
							XmlNode n = parent.ChildNodes[i];
							for (int j = 0; j < n.ChildNodes.Count; j++)
							{
								String keyVal = null;
								n.ChildNodes[j].Attributes.TryGetValue(keyName, out keyVal);
								if(n.ChildNodes[j].Name.Value == "marker")
								{
									if (keyVal == stringValue)
									{
										resNode = n.ChildNodes[j];
										break;
									}
								}
							}
						}
					}
					if (resNode != null)
						break;
					parent = parent.ParentNode;
				}
			}

			return resNode;
		}

		/// <summary>
		/// Reads a cascaded value as a number, turning a trailing percent into a fraction, and
		/// falls back to 1 when the value is missing or unparsable.
		/// </summary>
		internal static double JoinPlugin(XmlNode nodeParam, XmlName nameSpace)
		{
			double dlrVal = 1;
			String stringValue = CloseResource(nodeParam, nameSpace);

            if (!string.IsNullOrEmpty(stringValue))
			{
				double markerVal = 1;
				// For "50%" the divisor becomes 100 and the parsed 50 yields 0.5; a plain "0.3" is
				// divided by 1 and stays 0.3.
				if (stringValue.EndsWith("%"))
				{
					markerVal = 100;
					stringValue = stringValue.Substring(0, stringValue.Length - 1);
				}
				if (!double.TryParse(stringValue, NumberStyles.Float, CultureInfo.InvariantCulture, out dlrVal))
				{
					// A failed parse leaves TryParse's 0 in dlrVal, so the default of 1 has to be
					// restored here.
					dlrVal = 1;
				}
				else
				{
					dlrVal = dlrVal / markerVal;
				}
			}

			return dlrVal;
		}

		/// <summary>
		/// Builds a PDF image from an inline base64 data URI in nodeParam's nameSpace attribute,
		/// handling PNG and JPEG only, and attaches a soft mask when one is found. Returns null for
		/// any other kind of value.
		/// </summary>
		internal static PdfImage PrintDockingPane(XmlNode nodeParam, XmlName nameSpace, string currentCategory)
		{
			PdfImage retVal = null;

			XmlName keyName = new XmlName("id");
			String stringValue;
			if (nodeParam.Attributes.TryGetValue(nameSpace, out stringValue))
			{
				// For "data:image/png;base64,iVBO..." the part before the first comma,
				// "data:image/png;base64", describes the data and the rest is decoded from base64.
				if (stringValue.StartsWith("data:"))
				{
					int coronationPos = stringValue.IndexOf(",");
					if (coronationPos != -1)
					{
						String dataInfo = stringValue.Substring(0, coronationPos);
						String data = stringValue.Substring(coronationPos + 1);
						// Data URIs without the base64 marker are not decoded and leave retVal
						// null.
						if (dataInfo.IndexOf("base64") != -1)
						{
							MemoryStream memoryStream = new MemoryStream(Convert.FromBase64String(data));
							if (dataInfo.IndexOf("image/png") != -1)
							{
								retVal = new PdfPngImage(memoryStream);
							}
							// Both media-type checks run; if the header somehow contained both,
							// the JPEG image created here replaces the PNG one.
							if (dataInfo.IndexOf("image/jpg") != -1 || dataInfo.IndexOf("image/jpeg") != -1)
							{
								retVal = new PdfJpegImage(memoryStream);
							}
						}
					}
				}
			}

			if (retVal != null)
			{
				// The mask lookup only runs once an image exists; it looks for an element named
				// "xlink:href" whose id equals the cascaded xlink:href value, and expects its
				// first child to be an img node.
				XmlNode imgPath = DetachQueue(nodeParam, new XmlName("xlink:href"), "xlink:href");
				if (imgPath != null)
				{
					if (imgPath.ChildNodes.Count > 0)
					{
						if (imgPath.ChildNodes[0].Name.Value == "img")
						{
							// The mask image is built by the same method, so it too must be an
							// inline PNG or JPEG data URI.
							PdfImage maskImg = PrintDockingPane(imgPath.ChildNodes[0], nameSpace, currentCategory);
							if (maskImg != null)
							{
								// Only an 8-bit image with a single color component is used as a
								// soft mask; anything else is dropped silently and the image stays
								// unmasked.
								if (maskImg.BitsPerComponent == 8)
								{
									if (maskImg.ColorSpace.ColorComponentCount == 1)
									{
										retVal.Mask = new PdfSoftMask(maskImg);
									}
								}
							}
						}
					}
				}
			}

			return retVal;
		}

		/// <summary>
		/// Entry point for gradient lookup; starts a fresh visited set so each top-level call
		/// detects href loops on its own.
		/// </summary>
		internal static XmlNode ChangeNode(XmlNode nodeParam, XmlName nameSpace)
		{
			return ChangeNode(nodeParam, nameSpace, new HashSet<XmlNode>());
		}

		/// <summary>
		/// Finds the linearGradient or radialGradient referenced by nodeParam's nameSpace
		/// attribute, then follows xlink:href chains to the gradient that finally supplies the
		/// result.
		/// </summary>
		private static XmlNode ChangeNode(XmlNode nodeParam, XmlName nameSpace, HashSet<XmlNode> visitedNodes)
		{
			XmlNode resNode = null;

			XmlName keyName = new XmlName("id");
			String stringValue = null;
			if (nodeParam.Attributes.TryGetValue(nameSpace, out stringValue))
			{
				if (stringValue.StartsWith("url("))
				{
					stringValue = stringValue.Substring(4, stringValue.Length - 5);
				}
				if (stringValue.StartsWith("#"))
				{
					stringValue = stringValue.Substring(1);
				}
				XmlNode parent = nodeParam.ParentNode;
				while (parent != null)
				{
					for (int i = 0; i < parent.ChildNodes.Count; i++)
					{
						// Only gradient elements match, whether directly under an ancestor or
						// inside its defs; any other element with the same id is ignored.
						if (parent.ChildNodes[i].Name.Value == "linearGradient" || parent.ChildNodes[i].Name.Value == "radialGradient")
						{
							String keyVal = null;
							parent.ChildNodes[i].Attributes.TryGetValue(keyName, out keyVal);
							if (keyVal == stringValue)
							{
								resNode = parent.ChildNodes[i];
								break;
							}
						}

						if (parent.ChildNodes[i].Name.Value == "defs")
						{
							XmlNode n = parent.ChildNodes[i];
							for (int j = 0; j < n.ChildNodes.Count; j++)
							{
								String keyVal = null;
								n.ChildNodes[j].Attributes.TryGetValue(keyName, out keyVal);
								if (n.ChildNodes[j].Name.Value == "linearGradient" || n.ChildNodes[j].Name.Value == "radialGradient")
								{
									if (keyVal == stringValue)
									{
										resNode = n.ChildNodes[j];
										break;
									}
								}
							}
						}
					}

					if (resNode != null)
						break;

					parent = parent.ParentNode;
				}
			}

			if (resNode != null)
			{
				XmlName hrefName = new XmlName("xlink:href");
				// Add returns false for a node already seen, so a loop of hrefs such as A to B to
				// A stops at the repeated node and returns it instead of recursing forever.
				if (resNode.Attributes.ContainsKey(hrefName) && visitedNodes.Add(resNode))
				{
					XmlNode stopNode = ChangeNode(resNode, hrefName, visitedNodes);
					if (stopNode != null)
					{
						// The referencing gradient's own geometry and units are copied onto the
						// referenced one, overwriting its values, so the stops come from the end
						// of the chain while the geometry comes from nearer in it.
						PrintServer(resNode, stopNode, new String[] { "gradientUnits", "x1", "y1", "x2", "y2", "cx", "cy", "r", "fx", "fy" });
					}
					// If the href target cannot be found, stopNode is null and the whole lookup
					// returns null even though resNode itself was a gradient.
					resNode = stopNode;
				}
			}

			return resNode;
		}

		/// <summary>
		/// Copies each listed attribute from nodeParam to nodeVal, replacing what nodeVal had;
		/// names that nodeParam lacks leave nodeVal unchanged.
		/// </summary>
		private static void PrintServer(XmlNode nodeParam, XmlNode nodeVal, String[] propName)
		{
			for (int i = 0; i < propName.Length; i++)
			{
				XmlName keyName = new XmlName(propName[i]);
				if (nodeParam.Attributes.ContainsKey(keyName))
				{
					nodeVal.Attributes[keyName] = nodeParam.Attributes[keyName];
				}
			}
		}

		/// <summary>
		/// Resolves a url() paint reference into a shading pattern color sized to the given
		/// rectangle, returning sleepValue when no gradient is found, when it has no children, or
		/// when the found element is neither gradient kind.
		/// </summary>
		internal static PdfColor ConnectActivity(XmlNode nodeParam, XmlName nameSpace, PdfVisualRectangle currentCategory, PdfColor sleepValue)
		{
			PdfColor resColor = sleepValue;

			XmlNode gradientNode = ChangeNode(nodeParam, nameSpace);

			// DisconnectCommand reads the first stop without checking, so the child-count test
			// here is what keeps an empty gradient from reaching it.
			if (gradientNode != null && gradientNode.ChildNodes.Count > 0)
			{
				if (gradientNode.Name.Value == "linearGradient")
				{
					resColor = ProcessLine(gradientNode, currentCategory);
				}

				if (gradientNode.Name.Value == "radialGradient")
				{
					resColor = BuildActivity(gradientNode, currentCategory);
				}
			}

			return resColor;
		}

		/// <summary>
		/// Builds an axial shading between two points taken from x1, y1, x2 and y2, where the
		/// rectangle argument supplies the bounding box.
		/// </summary>
		private static PdfColor ProcessLine(XmlNode nodeParam, PdfVisualRectangle nameSpace)
		{
			// Missing coordinates default to 0,0 and 1,1, and a percentage such as "25%" becomes
			// 0.25 through ReadFraction.
			double x1 = ReadFraction(nodeParam, new XmlName("x1"), 0);
			double y1 = ReadFraction(nodeParam, new XmlName("y1"), 0);
			double x2 = ReadFraction(nodeParam, new XmlName("x2"), 1);
			double y2 = ReadFraction(nodeParam, new XmlName("y2"), 1);

			String gradientUnits = "objectBoundingBox";
			// TryGetValue sets the out value to null when the attribute is missing, so the default
			// has to be assigned again.
			if (!nodeParam.Attributes.TryGetValue(new XmlName("gradientUnits"), out gradientUnits))
			{
				gradientUnits = "objectBoundingBox";
			}

			// In bounding-box units the fractions are mapped onto the rectangle: with Left 10, Top
			// 20, Width 100 and Height 50, x2 = 1 gives 110 and y2 = 1 gives 70. Any other unit
			// value leaves the numbers as read.
			if (gradientUnits == "objectBoundingBox")
			{
				x1 = nameSpace.Left + nameSpace.Width * x1;
				y1 = nameSpace.Top + nameSpace.Height * y1;

				x2 = nameSpace.Left + nameSpace.Width * x2;
				y2 = nameSpace.Top + nameSpace.Height * y2;
			}

			PdfFunction pdfFunction = DisconnectCommand(nodeParam);

			// Both ends are extended, so areas before the start point and past the end point take
			// the first and last stop colors.
			return new PdfPatternColor(new PdfPatternColorSpace(new PdfShadingPattern(new PdfAxialShading()
			{
				ExtendStart = true,
				ExtendEnd = true,
				ColorSpace = PdfRgbColorSpace.Instance,
				Function = pdfFunction,
				StartPoint = new PdfPoint(x1, y1),
				EndPoint = new PdfPoint(x2, y2)
			})));
		}

		/// <summary>
		/// Builds a radial shading whose center and radius come from cx, cy and r and whose focus
		/// comes from fx and fy. Missing values default to 0, 0, 0.5, 1 and 1.
		/// </summary>
		private static PdfColor BuildActivity(XmlNode nodeParam, PdfVisualRectangle nameSpace)
		{
			double x1 = ReadFraction(nodeParam, new XmlName("cx"), 0);
			double y1 = ReadFraction(nodeParam, new XmlName("cy"), 0);
			double r = ReadFraction(nodeParam, new XmlName("r"), 0.5);

			double x2 = ReadFraction(nodeParam, new XmlName("fx"), 1);
			double y2 = ReadFraction(nodeParam, new XmlName("fy"), 1);

			String gradientUnits = "objectBoundingBox";
			if (!nodeParam.Attributes.TryGetValue(new XmlName("gradientUnits"), out gradientUnits))
			{
				gradientUnits = "objectBoundingBox";
			}

			if (gradientUnits == "objectBoundingBox")
			{
				x1 = nameSpace.Left + nameSpace.Width * x1;
				y1 = nameSpace.Top + nameSpace.Height * y1;
				// The radius is scaled by the width only, so a box 200 wide and 50 high turns r =
				// 0.5 into 100 regardless of the height.
				r = nameSpace.Width * r;

				x2 = nameSpace.Left + nameSpace.Width * x2;
				y2 = nameSpace.Top + nameSpace.Height * y2;
			}

			PdfFunction pdfFunction = DisconnectCommand(nodeParam);

			// The shading runs from a zero-radius circle at the focus point out to the full circle
			// at the center, so the first stop color sits at the focus.
			return new PdfPatternColor(new PdfPatternColorSpace(new PdfShadingPattern(new PdfRadialShading()
			{
				ExtendStart = true,
				ExtendEnd = true,
				ColorSpace = PdfRgbColorSpace.Instance,
				Function = pdfFunction,
				StartCircleCenter = new PdfPoint(x2, y2),
				StartCircleRadius = 0,
				EndCircleCenter = new PdfPoint(x1, y1),
				EndCircleRadius = r
			})));
		}

		/// <summary>
		/// Turns a gradient's child nodes into a PDF function over the domain 0 to 1. Two stops
		/// give one linear interpolation; more stops give a stitching function with one segment per
		/// adjacent pair. The node must have at least one child.
		/// </summary>
		private static PdfFunction DisconnectCommand(XmlNode nodeParam)
		{
			PdfFunction pdfFunction = null;

			List<double> bounds = new List<double>();
			List<PdfColor> pdfColors = new List<PdfColor>();

			bool percent = false;
			// Every child is treated as a stop, whatever its element name; its offset defaults to
			// 0 and its color to black.
			for (int i = 0; i < nodeParam.ChildNodes.Count; i++)
			{
				XmlNode stopNode = nodeParam.ChildNodes[i];

				double bound = ToggleForm(stopNode, new XmlName("offset"), 0, out percent);
				if (percent == true)
				{
					bound /= 100;
				}
				bounds.Add(bound);

				PdfColor pdfColor = AllocateReference(stopNode, new XmlName("stop-color"), PdfRgbColor.Black);
				pdfColors.Add(pdfColor);
			}

			// Stops are padded so the range always starts at 0 and ends at 1, repeating the first
			// or last color. Offsets 0.2 red and 0.8 blue become bounds 0, 0.2, 0.8, 1 with colors
			// red, red, blue, blue.
			if (bounds[0] > 0.00)
			{
				bounds.Insert(0, 0);
				pdfColors.Insert(0, pdfColors[0]);
			}

			if (bounds[bounds.Count - 1] < 1.00)
			{
				bounds.Add(1);
				pdfColors.Add(pdfColors[pdfColors.Count - 1]);
			}

			// A single stop at offset 0 also ends up here, after padding, as two entries of the
			// same color, giving a flat fill.
			if (bounds.Count == 2)
			{
				pdfFunction = new PdfExponentialFunction() { Exponent = 1, Domain = new double[] { 0, 1 }, C0 = pdfColors[0].Components, C1 = pdfColors[1].Components };
			}
			else
			{
				PdfStitchingFunction pdfStitchingFunction = new PdfStitchingFunction();
				pdfStitchingFunction.Domain = new Double[] { 0, 1 };

				List<double> encodeVals = new List<double>();

				// Each segment interpolates between neighbouring colors over its own 0 to 1 range,
				// so Encode holds one 0,1 pair per segment; the four entries above give three
				// segments and Encode 0,1,0,1,0,1.
				for (int i = 0; i < pdfColors.Count - 1; i++)
				{
					pdfStitchingFunction.Functions.Add(new PdfExponentialFunction() { Exponent = 1, Domain = new double[] { 0, 1 }, C0 = pdfColors[i].Components, C1 = pdfColors[i + 1].Components });
					encodeVals.Add(0);
					encodeVals.Add(1);
				}
				pdfStitchingFunction.Encode = encodeVals.ToArray();

				// A stitching function's Bounds list only the interior breakpoints, so the outer 0
				// and 1 are removed, leaving 0.2 and 0.8 in the example.
				bounds.RemoveAt(bounds.Count - 1);
				bounds.RemoveAt(0);
				pdfStitchingFunction.Bounds = bounds.ToArray();

				pdfFunction = pdfStitchingFunction;
			}

			return pdfFunction;
		}

		/// <summary>
		/// Resolves the cascaded stroke and fill of nodeParam into a pen and a brush, either of
		/// which may come back null. Gradients are sized to urlHandle. Stroke width, line cap, line
		/// join and dash settings are applied only to the pen.
		/// </summary>
		internal static void DisconnectPlugin(XmlNode nodeParam, XmlName queryHeader, XmlName currentCategory, PdfVisualRectangle urlHandle, out PdfPen lockHeader, out PdfBrush parentManager)
		{
			PdfColor stroke = null;

			// The stroke default is null, so an element with no stroke, "none", or an unrecognised
			// color value gets no pen.
			String stringValue = CloseResource(nodeParam, queryHeader);
			if (stringValue.StartsWith("url("))
			{
				stroke = ConnectActivity(nodeParam, queryHeader, urlHandle, (null));
			}
			else
			{
				stroke = EnableMemory(stringValue, (null));
			}


			String strokeWidthVal = CloseResource(nodeParam, new XmlName("stroke-width"));
			double strokeWidth = 1;
			// Widths go through TestStub, so "2mm" becomes about 5.67 and "3" stays 3; when no
			// width is set the default of 1 is kept.
			if (strokeWidthVal.Length > 0)
			{
				strokeWidth = TestStub(strokeWidthVal, strokeWidth);
			}

			String strokeLineCapVal = CloseResource(nodeParam, new XmlName("stroke-linecap"));
			PdfLineCap lineCap = PdfLineCap.Flat;
			if (strokeLineCapVal.Length > 0)
			{
				lineCap = ListDatabase(strokeLineCapVal, lineCap);
			}

			String strokeLineJoinVal = CloseResource(nodeParam, new XmlName("stroke-linejoin"));
			PdfLineJoin lineJoin = PdfLineJoin.Miter;
			if (strokeLineJoinVal.Length > 0)
			{
				lineJoin = PrintActivity(strokeLineJoinVal, lineJoin);
			}

			String strokeDashOffsetVal = CloseResource(nodeParam, new XmlName("stroke-dashoffset"));

			double dashOffset = 0;
			if (strokeDashOffsetVal.Length > 0)
			{
				// A dash offset that fails to parse comes back from TryParse as 0.
				double.TryParse(strokeDashOffsetVal, NumberStyles.Float, CultureInfo.InvariantCulture, out dashOffset);
			}

			String strokeDashArrayVal = CloseResource(nodeParam, new XmlName("stroke-dasharray"));

			double[] dashArray = null;
			if (strokeDashArrayVal.Length > 0)
			{
				List<double> dashArrayList = new List<double>(8);
				// Splitting on both comma and space leaves empty entries for input like "5, 3";
				// they fail to parse and are skipped, giving the array 5, 3.
				String[] strDashArrayList = strokeDashArrayVal.Split(new char[] { ',', ' ' });

				double dashArrayListEntryVal = 0;
				for (int i = 0; i < strDashArrayList.Length; i++)
				{
					if (double.TryParse(strDashArrayList[i], NumberStyles.Float, CultureInfo.InvariantCulture, out dashArrayListEntryVal))
					{
						dashArrayList.Add(dashArrayListEntryVal);
					}
				}
				dashArray = dashArrayList.ToArray();
			}

			// The fill default is black, so an element with no fill, or with an unrecognised name,
			// is painted black, while "none" gives null.
			PdfColor fill = PdfRgbColor.Black;
			String fillVal = CloseResource(nodeParam, currentCategory);

			if (fillVal.StartsWith("url("))
			{
				fill = ConnectActivity(nodeParam, currentCategory, urlHandle, (null));
			}
			else
			{
				fill = EnableMemory(fillVal, PdfRgbColor.Black);
			}

			String fillOpacityVal = CloseResource(nodeParam, new XmlName("fill-opacity"));

			double fillOpacity = 1;
			if (fillOpacityVal.Length > 0)
			{
				if (!double.TryParse(fillOpacityVal, NumberStyles.Float, CultureInfo.InvariantCulture, out fillOpacity))
				{
					fillOpacity = 1;
				}
			}

			// Only a fill opacity of exactly 0 has an effect, removing the brush; other opacity
			// values are read but not applied to the brush.
			if (fillOpacity == 0)
			{
				fill = (null);
			}

			// Gradient results carry a pattern color space and need the pattern brush and pen
			// types; plain colors use the ordinary ones.
			parentManager = fill != (null) ? (fill.ColorSpace.Type != PdfColorSpaceType.Pattern ? new PdfBrush(fill) : new PdfPatternBrush(fill as PdfPatternColor)) : null;
			// A stroke width of 0 suppresses the pen even when a stroke color is set.
			lockHeader = stroke != (null) && strokeWidth != 0 ? (stroke.ColorSpace.Type != PdfColorSpaceType.Pattern ? new PdfPen(stroke, strokeWidth) : new PdfPatternPen(stroke as PdfPatternColor, strokeWidth)) : null;

			if (lockHeader != null)
			{
				lockHeader.LineCap = lineCap;
				lockHeader.LineJoin = lineJoin;

				lockHeader.DashOffset = dashOffset;
				lockHeader.DashPattern = dashArray;
			}
		}

		/// <summary>
		/// Maps "round" and "square" to the matching cap and returns defValue for any other text,
		/// including case variants.
		/// </summary>
		internal static PdfLineCap ListDatabase(string linelinecap, PdfLineCap defValue)
		{
			if (linelinecap == "round")
			{
				defValue = PdfLineCap.Round;
			}
			else
			{
				if (linelinecap == "square")
				{
					defValue = PdfLineCap.Square;
				}
			}

			return defValue;
		}

		/// <summary>
		/// Maps "round" and "bevel" to the matching join and returns defValue for anything else.
		/// </summary>
		internal static PdfLineJoin PrintActivity(string linejoin, PdfLineJoin defValue)
		{
			if (linejoin == "round")
			{
				defValue = PdfLineJoin.Round;
			}
			else
			{
				if (linejoin == "bevel")
				{
					defValue = PdfLineJoin.Bevel;
				}
			}
			return defValue;
		}

		/// <summary>
		/// Convenience overload for callers that do not care whether the value was a percentage.
		/// </summary>
		internal static double TestStub(string strValue, double defValue)
		{
			bool percent;
			return TestStub(strValue, defValue, out percent);
		}

		/// <summary>
		/// Parses a length with an optional unit suffix and returns the number multiplied by the
		/// unit factor. A trailing percent sign only sets the percent flag and keeps factor 1, so
		/// callers such as ReadFraction divide by 100 themselves.
		/// </summary>
		internal static double TestStub(string strValue, double defValue, out bool percent)
		{
			percent = false;

			double resVal = defValue;
			double resFactor = 1;
			strValue = strValue.Trim();

			if (strValue.EndsWith("%"))
			{
				resFactor = 1;
				percent = true;

				strValue = strValue.Substring(0, strValue.Length - 1);
			}

			// Units are checked after the percent sign is removed. "10mm" becomes 10 times 2.8346,
			// about 28.35. "2cm" uses a factor ten times larger, about 56.69. "1in" gives 72. pt
			// and px keep factor 1.
			if (strValue.EndsWith("mm"))
			{
				resFactor = 2.834645669291339;
				strValue = strValue.Substring(0, strValue.Length - 2);
			}
			else if (strValue.EndsWith("cm"))
			{
				resFactor = 28.346456692913385;
				strValue = strValue.Substring(0, strValue.Length - 2);
			}
			else if (strValue.EndsWith("in"))
			{
				resFactor = 72;
				strValue = strValue.Substring(0, strValue.Length - 2);
			}
			else if (strValue.EndsWith("pt"))
			{
				resFactor = 1;
				strValue = strValue.Substring(0, strValue.Length - 2);
			}
			else if (strValue.EndsWith("px") || strValue.EndsWith("px"))
			{
				resFactor = 1;
				strValue = strValue.Substring(0, strValue.Length - 2);
			}

			// Any text still left that is not a plain invariant-culture number decides the result
			// through TryParse's output.
			double.TryParse(strValue, NumberStyles.Float, CultureInfo.InvariantCulture, out resVal);

			return resVal * resFactor;
		}

		/// <summary>
		/// Reads a numeric attribute and returns it as a fraction when written as a percentage, so
		/// "50%" gives 0.5 while "0.5" stays 0.5.
		/// </summary>
		private static double ReadFraction(XmlNode nodeParam, XmlName nameSpace, double defaultVal)
		{
			bool percent;
			double value = ToggleForm(nodeParam, nameSpace, defaultVal, out percent);
			return percent ? value / 100 : value;
		}

		internal static double ToggleForm(XmlNode nodeParam, XmlName nameSpace, double defaultVal)
		{
			bool percent = false;
			return ToggleForm(nodeParam, nameSpace, defaultVal, out percent);
		}

		/// <summary>
		/// Reads nodeParam's own attribute only, without the style and CSS cascade, and returns
		/// defaultVal with percent false when it is absent.
		/// </summary>
		internal static double ToggleForm(XmlNode nodeParam, XmlName nameSpace, double defaultVal, out bool percent)
		{
			percent = false;

			double resValue = defaultVal;
			String stringValue = null;
			if (nodeParam.Attributes.TryGetValue(nameSpace, out stringValue))
			{
				resValue = TestStub(stringValue, defaultVal, out percent);
			}
			return resValue;
		}

		/// <summary>
		/// Parses a list separated by spaces or semicolons into lengths. When the attribute is
		/// absent it returns the defaultValues array itself, not a copy.
		/// </summary>
		internal static double[] AllocateResource(XmlNode nodeParam, XmlName nameSpace, double[] defaultValues)
		{
			double[] resValues = defaultValues;
			string stringValues = null;
			if (nodeParam.Attributes.TryGetValue(nameSpace, out stringValues))
			{
				string[] strValues = stringValues.Split(new char[] { ' ', ';' });
				resValues = new double[strValues.Length];
				for (int i = 0; i < strValues.Length; i++)
				{
					resValues[i] = TestStub(strValues[i], double.NaN);
				}
			}
			return resValues;
		}

		/// <summary>
		/// Reads a color from nodeParam's own attribute through EnableMemory, keeping defaultVal
		/// when the attribute is absent.
		/// </summary>
		internal static PdfColor AllocateReference(XmlNode nodeParam, XmlName nameSpace, PdfColor defaultVal)
		{
			PdfColor retVal = defaultVal;
			String stringValues = null;
			if (nodeParam.Attributes.TryGetValue(nameSpace, out stringValues))
			{
				retVal = EnableMemory(stringValues, retVal);
			}
			return retVal;
		}

		/// <summary>
		/// Parses a color string in hex, rgb() or named form. It returns null for "none" and the
		/// incoming resColor for an empty string, an unmatched name, or an rgb() value without
		/// exactly three parts.
		/// </summary>
		internal static PdfColor EnableMemory(string colorString, PdfColor resColor)
		{
			PdfColor retColor = resColor;
			colorString = colorString.Trim();
			switch (colorString)
			{
				case "none":
					retColor = null;
					break;
				default:
					{
						if (colorString != "")
						{
							if (colorString.StartsWith("#"))
							{
								int redVal = 0;
								int greenVal = 0;
								int blueVal = 0;

								// A seven-character value uses two hex digits per channel; any
								// other length is read as one digit per channel.
								int rgbType = colorString.Length == 7 ? 2 : 1;

								Boolean convResult = int.TryParse(colorString.Substring(1, rgbType), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out redVal);
								convResult = int.TryParse(colorString.Substring(1 + rgbType, rgbType), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out greenVal);
								convResult = int.TryParse(colorString.Substring(1 + 2 * rgbType, rgbType), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out blueVal);

								if (rgbType == 1)
								{
									// A single hex digit is repeated to fill the byte, so "#f80"
									// gives 15*16+15 = 255, 0x88 = 136 and 0.
									redVal = redVal * 16 + redVal;
									greenVal = greenVal * 16 + greenVal;
									blueVal = blueVal * 16 + blueVal;
								}

								retColor = new PdfRgbColor((byte)redVal, (byte)greenVal, (byte)blueVal);
							}
							else if (colorString.StartsWith("rgb("))
							{
								// "rgb(255, 0, 128)" loses the "rgb" prefix and both parentheses,
								// then splits into three parts that parse to 255, 0 and 128, since
								// integer parsing allows the surrounding spaces.
								colorString = colorString.Substring(3);
								colorString = colorString.Replace("(", "");
								colorString = colorString.Replace(")", "");
								String[] cmp = colorString.Split(new Char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
								if (cmp.Length == 3)
								{
									int redVal = 0;
									int greenVal = 0;
									int blueVal = 0;

									bool convResult = int.TryParse(cmp[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out redVal);
									convResult = int.TryParse(cmp[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out greenVal);
									convResult = int.TryParse(cmp[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out blueVal);

									// The channels are cast to byte without clamping, so an input
									// of 300 becomes 44, and a part that fails to parse, such as a
									// percentage, becomes 0.
									retColor = new PdfRgbColor((byte)redVal, (byte)greenVal, (byte)blueVal);
								}
							}
							else
							{
								// Names are matched exactly as written below, in capitalised form,
								// and any other spelling keeps the incoming default.
								switch (colorString)
								{
									case "AliceBlue":
										retColor = new PdfRgbColor((byte)0xF0, (byte)0xF8, (byte)0xFF);//"#F0F8FF"
										break;
									case "AntiqueWhite":
										retColor = new PdfRgbColor((byte)0xFA, (byte)0xEB, (byte)0xD7);//"#FAEBD7"
										break;
									case "Aqua":
										retColor = new PdfRgbColor((byte)0x00, (byte)0xFF, (byte)0xFF);//"#00FFFF"
										break;
									case "Aquamarine":
										retColor = new PdfRgbColor((byte)0x7F, (byte)0xFF, (byte)0xD4);//"#7FFFD4"
										break;
									case "Azure":
										retColor = new PdfRgbColor((byte)0xF0, (byte)0xFF, (byte)0xFF);//"#F0FFFF"
										break;
									case "Beige":
										retColor = new PdfRgbColor((byte)0xF5, (byte)0xF5, (byte)0xDC);//"#F5F5DC"
										break;
									case "Bisque":
										retColor = new PdfRgbColor((byte)0xFF, (byte)0xE4, (byte)0xC4);//"#FFE4C4"
										break;
									case "Black":
										retColor = new PdfRgbColor((byte)0x00, (byte)0x00, (byte)0x00);//"#000000"
										break;
									case "BlanchedAlmond":
										retColor = new PdfRgbColor((byte)0xFF, (byte)0xEB, (byte)0xCD);//"#FFEBCD"
										break;
									case "Blue":
										retColor = new PdfRgbColor((byte)0x00, (byte)0x00, (byte)0xFF);//"#0000FF"
										break;
									case "BlueViolet":
										retColor = new PdfRgbColor((byte)0x8A, (byte)0x2B, (byte)0xE2);//"#8A2BE2"
										break;
									case "Brown":
										retColor = new PdfRgbColor((byte)0xA5, (byte)0x2A, (byte)0x2A);//"#A52A2A"
										break;
									case "BurlyWood":
										retColor = new PdfRgbColor((byte)0xDE, (byte)0xB8, (byte)0x87);//"#DEB887"
										break;
									case "CadetBlue":
										retColor = new PdfRgbColor((byte)0x5F, (byte)0x9E, (byte)0xA0);//"#5F9EA0"
										break;
									case "Chartreuse":
										retColor = new PdfRgbColor((byte)0x7F, (byte)0xFF, (byte)0x00);//"#7FFF00"
										break;
									case "Chocolate":
										retColor = new PdfRgbColor((byte)0xD2, (byte)0x69, (byte)0x1E);//"#D2691E"
										break;
									case "Coral":
										retColor = new PdfRgbColor((byte)0xFF, (byte)0x7F, (byte)0x50);//"#FF7F50"
										break;
									case "CornflowerBlue":
										retColor = new PdfRgbColor((byte)0x64, (byte)0x95, (byte)0xED);//"#6495ED"
										break;
									case "Cornsilk":
										retColor = new PdfRgbColor((byte)0xFF, (byte)0xF8, (byte)0xDC);//"#FFF8DC"
										break;
									case "Crimson":
										retColor = new PdfRgbColor((byte)0xDC, (byte)0x14, (byte)0x3C);//"#DC143C"
										break;
									case "Cyan":
										retColor = new PdfRgbColor((byte)0x00, (byte)0xFF, (byte)0xFF);//"#00FFFF"
										break;
									case "DarkBlue":
										retColor = new PdfRgbColor((byte)0x00, (byte)0x00, (byte)0x8B);//"#00008B"
										break;
									case "DarkCyan":
										retColor = new PdfRgbColor((byte)0x00, (byte)0x8B, (byte)0x8B);//"#008B8B"
										break;
									case "DarkGoldenrod":
										retColor = new PdfRgbColor((byte)0xB8, (byte)0x86, (byte)0x0B);//"#B8860B"
										break;
									case "DarkGray":
										retColor = new PdfRgbColor((byte)0xA9, (byte)0xA9, (byte)0xA9);//"#A9A9A9"
										break;
									case "DarkGreen":
										retColor = new PdfRgbColor((byte)0x00, (byte)0x64, (byte)0x00);//"#006400"
										break;
									case "DarkGrey":
										retColor = new PdfRgbColor((byte)0xA9, (byte)0xA9, (byte)0xA9);//"#A9A9A9"
										break;
									case "DarkKhaki":
										retColor = new PdfRgbColor((byte)0xBD, (byte)0xB7, (byte)0x6B);//"#BDB76B"
										break;
									case "DarkMagenta":
										retColor = new PdfRgbColor((byte)0x8B, (byte)0x00, (byte)0x8B);//"#8B008B"
										break;
									case "DarkOliveGreen":
										retColor = new PdfRgbColor((byte)0x55, (byte)0x6B, (byte)0x2F);//"#556B2F"
										break;
									case "DarkOrange":
										retColor = new PdfRgbColor((byte)0xFF, (byte)0x8C, (byte)0x00);//"#FF8C00"
										break;
									case "DarkOrchid":
										retColor = new PdfRgbColor((byte)0x99, (byte)0x32, (byte)0xCC);//"#9932CC"
										break;
									case "DarkRed":
										retColor = new PdfRgbColor((byte)0x8B, (byte)0x00, (byte)0x00);//"#8B0000"
										break;
									case "DarkSalmon":
										retColor = new PdfRgbColor((byte)0xE9, (byte)0x96, (byte)0x7A);//"#E9967A"
										break;
									case "DarkSeaGreen":
										retColor = new PdfRgbColor((byte)0x8F, (byte)0xBC, (byte)0x8F);//"#8FBC8F"
										break;
									case "DarkSlateBlue":
										retColor = new PdfRgbColor((byte)0x48, (byte)0x3D, (byte)0x8B);//"#483D8B"
										break;
									case "DarkSlateGray":
										retColor = new PdfRgbColor((byte)0x2F, (byte)0x4F, (byte)0x4F);//"#2F4F4F"
										break;
									case "DarkSlateGrey":
										retColor = new PdfRgbColor((byte)0x2F, (byte)0x4F, (byte)0x4F);//"#2F4F4F"
										break;
									case "DarkTurquoise":
										retColor = new PdfRgbColor((byte)0x00, (byte)0xCE, (byte)0xD1);//"#00CED1"
										break;
									case "DarkViolet":
										retColor = new PdfRgbColor((byte)0x94, (byte)0x00, (byte)0xD3);//"#9400D3"
										break;
									case "DeepPink":
										retColor = new PdfRgbColor((byte)0xFF, (byte)0x14, (byte)0x93);//"#FF1493"
										break;
									case "DeepSkyBlue":
										retColor = new PdfRgbColor((byte)0x00, (byte)0xBF, (byte)0xFF);//"#00BFFF"
										break;
									case "DimGray":
										retColor = new PdfRgbColor((byte)0x69, (byte)0x69, (byte)0x69);//"#696969"
										break;
									case "DimGrey":
										retColor = new PdfRgbColor((byte)0x69, (byte)0x69, (byte)0x69);//"#696969"
										break;
									case "DodgerBlue":
										retColor = new PdfRgbColor((byte)0x1E, (byte)0x90, (byte)0xFF);//"#1E90FF"
										break;
									case "Firebrick":
										retColor = new PdfRgbColor((byte)0xB2, (byte)0x22, (byte)0x22);//"#B22222"
										break;
									case "FloralWhite":
										retColor = new PdfRgbColor((byte)0xFF, (byte)0xFA, (byte)0xF0);//"#FFFAF0"
										break;
									case "ForestGreen":
										retColor = new PdfRgbColor((byte)0x22, (byte)0x8B, (byte)0x22);//"#228B22"
										break;
									case "Fuchsia":
										retColor = new PdfRgbColor((byte)0xFF, (byte)0x00, (byte)0xFF);//"#FF00FF"
										break;
									case "Gainsboro":
										retColor = new PdfRgbColor((byte)0xDC, (byte)0xDC, (byte)0xDC);//"#DCDCDC"
										break;
									case "GhostWhite":
										retColor = new PdfRgbColor((byte)0xF8, (byte)0xF8, (byte)0xFF);//"#F8F8FF"
										break;
									case "Gold":
										retColor = new PdfRgbColor((byte)0xFF, (byte)0xD7, (byte)0x00);//"#FFD700"
										break;
									case "Goldenrod":
										retColor = new PdfRgbColor((byte)0xDA, (byte)0xA5, (byte)0x20);//"#DAA520"
										break;
									case "Gray":
										retColor = new PdfRgbColor((byte)0x80, (byte)0x80, (byte)0x80);//"#808080"
										break;
									case "Green":
										retColor = new PdfRgbColor((byte)0x00, (byte)0x80, (byte)0x00);//"#008000"
										break;
									case "GreenYellow":
										retColor = new PdfRgbColor((byte)0xAD, (byte)0xFF, (byte)0x2F);//"#ADFF2F"
										break;
									case "Grey":
										retColor = new PdfRgbColor((byte)0x80, (byte)0x80, (byte)0x80);//"#808080"
										break;
									case "Honeydew":
										retColor = new PdfRgbColor((byte)0xF0, (byte)0xFF, (byte)0xF0);//"#F0FFF0"
										break;
									case "HotPink":
										retColor = new PdfRgbColor((byte)0xFF, (byte)0x69, (byte)0xB4);//"#FF69B4"
										break;
									case "IndianRed":
										retColor = new PdfRgbColor((byte)0xCD, (byte)0x5C, (byte)0x5C);//"#CD5C5C"
										break;
									case "Indigo":
										retColor = new PdfRgbColor((byte)0x4B, (byte)0x00, (byte)0x82);//"#4B0082"
										break;
									case "Ivory":
										retColor = new PdfRgbColor((byte)0xFF, (byte)0xFF, (byte)0xF0);//"#FFFFF0"
										break;
									case "Khaki":
										retColor = new PdfRgbColor((byte)0xF0, (byte)0xE6, (byte)0x8C);//"#F0E68C"
										break;
									case "Lavender":
										retColor = new PdfRgbColor((byte)0xE6, (byte)0xE6, (byte)0xFA);//"#E6E6FA"
										break;
									case "LavenderBlush":
										retColor = new PdfRgbColor((byte)0xFF, (byte)0xF0, (byte)0xF5);//"#FFF0F5"
										break;
									case "LawnGreen":
										retColor = new PdfRgbColor((byte)0x7C, (byte)0xFC, (byte)0x00);//"#7CFC00"
										break;
									case "LemonChiffon":
										retColor = new PdfRgbColor((byte)0xFF, (byte)0xFA, (byte)0xCD);//"#FFFACD"
										break;
									case "LightBlue":
										retColor = new PdfRgbColor((byte)0xAD, (byte)0xD8, (byte)0xE6);//"#ADD8E6"
										break;
									case "LightCoral":
										retColor = new PdfRgbColor((byte)0xF0, (byte)0x80, (byte)0x80);//"#F08080"
										break;
									case "LightCyan":
										retColor = new PdfRgbColor((byte)0xE0, (byte)0xFF, (byte)0xFF);//"#E0FFFF"
										break;
									case "LightGoldenrodYellow":
										retColor = new PdfRgbColor((byte)0xFA, (byte)0xFA, (byte)0xD2);//"#FAFAD2"
										break;
									case "LightGray":
										retColor = new PdfRgbColor((byte)0xD3, (byte)0xD3, (byte)0xD3);//"#D3D3D3"
										break;
									case "LightGreen":
										retColor = new PdfRgbColor((byte)0x90, (byte)0xEE, (byte)0x90);//"#90EE90"
										break;
									case "LightGrey":
										retColor = new PdfRgbColor((byte)0xD3, (byte)0xD3, (byte)0xD3);//"#D3D3D3"
										break;
									case "LightPink":
										retColor = new PdfRgbColor((byte)0xFF, (byte)0xB6, (byte)0xC1);//"#FFB6C1"
										break;
									case "LightSalmon":
										retColor = new PdfRgbColor((byte)0xFF, (byte)0xA0, (byte)0x7A);//"#FFA07A"
										break;
									case "LightSeaGreen":
										retColor = new PdfRgbColor((byte)0x20, (byte)0xB2, (byte)0xAA);//"#20B2AA"
										break;
									case "LightSkyBlue":
										retColor = new PdfRgbColor((byte)0x87, (byte)0xCE, (byte)0xFA);//"#87CEFA"
										break;
									case "LightSlateGray":
										retColor = new PdfRgbColor((byte)0x77, (byte)0x88, (byte)0x99);//"#778899"
										break;
									case "LightSlateGrey":
										retColor = new PdfRgbColor((byte)0x77, (byte)0x88, (byte)0x99);//"#778899"
										break;
									case "LightSteelBlue":
										retColor = new PdfRgbColor((byte)0xB0, (byte)0xC4, (byte)0xDE);//"#B0C4DE"
										break;
									case "LightYellow":
										retColor = new PdfRgbColor((byte)0xFF, (byte)0xFF, (byte)0xE0);//"#FFFFE0"
										break;
									case "Lime":
										retColor = new PdfRgbColor((byte)0x00, (byte)0xFF, (byte)0x00);//"#00FF00"
										break;
									case "LimeGreen":
										retColor = new PdfRgbColor((byte)0x32, (byte)0xCD, (byte)0x32);//"#32CD32"
										break;
									case "Linen":
										retColor = new PdfRgbColor((byte)0xFA, (byte)0xF0, (byte)0xE6);//"#FAF0E6"
										break;
									case "Magenta":
										retColor = new PdfRgbColor((byte)0xFF, (byte)0x00, (byte)0xFF);//"#FF00FF"
										break;
									case "Maroon":
										retColor = new PdfRgbColor((byte)0x80, (byte)0x00, (byte)0x00);//"#800000"
										break;
									case "MediumAquamarine":
										retColor = new PdfRgbColor((byte)0x66, (byte)0xCD, (byte)0xAA);//"#66CDAA"
										break;
									case "MediumBlue":
										retColor = new PdfRgbColor((byte)0x00, (byte)0x00, (byte)0xCD);//"#0000CD"
										break;
									case "MediumOrchid":
										retColor = new PdfRgbColor((byte)0xBA, (byte)0x55, (byte)0xD3);//"#BA55D3"
										break;
									case "MediumPurple":
										retColor = new PdfRgbColor((byte)0x93, (byte)0x70, (byte)0xDB);//"#9370DB"
										break;
									case "MediumSeaGreen":
										retColor = new PdfRgbColor((byte)0x3C, (byte)0xB3, (byte)0x71);//"#3CB371"
										break;
									case "MediumSlateBlue":
										retColor = new PdfRgbColor((byte)0x7B, (byte)0x68, (byte)0xEE);//"#7B68EE"
										break;
									case "MediumSpringGreen":
										retColor = new PdfRgbColor((byte)0x00, (byte)0xFA, (byte)0x9A);//"#00FA9A"
										break;
									case "MediumTurquoise":
										retColor = new PdfRgbColor((byte)0x48, (byte)0xD1, (byte)0xCC);//"#48D1CC"
										break;
									case "MediumVioletRed":
										retColor = new PdfRgbColor((byte)0xC7, (byte)0x15, (byte)0x85);//"#C71585"
										break;
									case "MidnightBlue":
										retColor = new PdfRgbColor((byte)0x19, (byte)0x19, (byte)0x70);//"#191970"
										break;
									case "MintCream":
										retColor = new PdfRgbColor((byte)0xF5, (byte)0xFF, (byte)0xFA);//"#F5FFFA"
										break;
									case "MistyRose":
										retColor = new PdfRgbColor((byte)0xFF, (byte)0xE4, (byte)0xE1);//"#FFE4E1"
										break;
									case "Moccasin":
										retColor = new PdfRgbColor((byte)0xFF, (byte)0xE4, (byte)0xB5);//"#FFE4B5"
										break;
									case "NavajoWhite":
										retColor = new PdfRgbColor((byte)0xFF, (byte)0xDE, (byte)0xAD);//"#FFDEAD"
										break;
									case "Navy":
										retColor = new PdfRgbColor((byte)0x00, (byte)0x00, (byte)0x80);//"#000080"
										break;
									case "OldLace":
										retColor = new PdfRgbColor((byte)0xFD, (byte)0xF5, (byte)0xE6);//"#FDF5E6"
										break;
									case "Olive":
										retColor = new PdfRgbColor((byte)0x80, (byte)0x80, (byte)0x00);//"#808000"
										break;
									case "OliveDrab":
										retColor = new PdfRgbColor((byte)0x6B, (byte)0x8E, (byte)0x23);//"#6B8E23"
										break;
									case "Orange":
										retColor = new PdfRgbColor((byte)0xFF, (byte)0xA5, (byte)0x00);//"#FFA500"
										break;
									case "OrangeRed":
										retColor = new PdfRgbColor((byte)0xFF, (byte)0x45, (byte)0x00);//"#FF4500"
										break;
									case "Orchid":
										retColor = new PdfRgbColor((byte)0xDA, (byte)0x70, (byte)0xD6);//"#DA70D6"
										break;
									case "PaleGoldenrod":
										retColor = new PdfRgbColor((byte)0xEE, (byte)0xE8, (byte)0xAA);//"#EEE8AA"
										break;
									case "PaleGreen":
										retColor = new PdfRgbColor((byte)0x98, (byte)0xFB, (byte)0x98);//"#98FB98"
										break;
									case "PaleTurquoise":
										retColor = new PdfRgbColor((byte)0xAF, (byte)0xEE, (byte)0xEE);//"#AFEEEE"
										break;
									case "PaleVioletRed":
										retColor = new PdfRgbColor((byte)0xDB, (byte)0x70, (byte)0x93);//"#DB7093"
										break;
									case "PapayaWhip":
										retColor = new PdfRgbColor((byte)0xFF, (byte)0xEF, (byte)0xD5);//"#FFEFD5"
										break;
									case "PeachPuff":
										retColor = new PdfRgbColor((byte)0xFF, (byte)0xDA, (byte)0xB9);//"#FFDAB9"
										break;
									case "Peru":
										retColor = new PdfRgbColor((byte)0xCD, (byte)0x85, (byte)0x3F);//"#CD853F"
										break;
									case "Pink":
										retColor = new PdfRgbColor((byte)0xFF, (byte)0xC0, (byte)0xCB);//"#FFC0CB"
										break;
									case "Plum":
										retColor = new PdfRgbColor((byte)0xDD, (byte)0xA0, (byte)0xDD);//"#DDA0DD"
										break;
									case "PowderBlue":
										retColor = new PdfRgbColor((byte)0xB0, (byte)0xE0, (byte)0xE6);//"#B0E0E6"
										break;
									case "Purple":
										retColor = new PdfRgbColor((byte)0x80, (byte)0x00, (byte)0x80);//"#800080"
										break;
									case "Red":
										retColor = new PdfRgbColor((byte)0xFF, (byte)0x00, (byte)0x00);//"#FF0000"
										break;
									case "RosyBrown":
										retColor = new PdfRgbColor((byte)0xBC, (byte)0x8F, (byte)0x8F);//"#BC8F8F"
										break;
									case "RoyalBlue":
										retColor = new PdfRgbColor((byte)0x41, (byte)0x69, (byte)0xE1);//"#4169E1"
										break;
									case "SaddleBrown":
										retColor = new PdfRgbColor((byte)0x8B, (byte)0x45, (byte)0x13);//"#8B4513"
										break;
									case "Salmon":
										retColor = new PdfRgbColor((byte)0xFA, (byte)0x80, (byte)0x72);//"#FA8072"
										break;
									case "SandyBrown":
										retColor = new PdfRgbColor((byte)0xF4, (byte)0xA4, (byte)0x60);//"#F4A460"
										break;
									case "SeaGreen":
										retColor = new PdfRgbColor((byte)0x2E, (byte)0x8B, (byte)0x57);//"#2E8B57"
										break;
									case "Seashell":
										retColor = new PdfRgbColor((byte)0xFF, (byte)0xF5, (byte)0xEE);//"#FFF5EE"
										break;
									case "Sienna":
										retColor = new PdfRgbColor((byte)0xA0, (byte)0x52, (byte)0x2D);//"#A0522D"
										break;
									case "Silver":
										retColor = new PdfRgbColor((byte)0xC0, (byte)0xC0, (byte)0xC0);//"#C0C0C0"
										break;
									case "SkyBlue":
										retColor = new PdfRgbColor((byte)0x87, (byte)0xCE, (byte)0xEB);//"#87CEEB"
										break;
									case "SlateBlue":
										retColor = new PdfRgbColor((byte)0x6A, (byte)0x5A, (byte)0xCD);//"#6A5ACD"
										break;
									case "SlateGray":
										retColor = new PdfRgbColor((byte)0x70, (byte)0x80, (byte)0x90);//"#708090"
										break;
									case "SlateGrey":
										retColor = new PdfRgbColor((byte)0x70, (byte)0x80, (byte)0x90);//"#708090"
										break;
									case "Snow":
										retColor = new PdfRgbColor((byte)0xFF, (byte)0xFA, (byte)0xFA);//"#FFFAFA"
										break;
									case "SpringGreen":
										retColor = new PdfRgbColor((byte)0x00, (byte)0xFF, (byte)0x7F);//"#00FF7F"
										break;
									case "SteelBlue":
										retColor = new PdfRgbColor((byte)0x46, (byte)0x82, (byte)0xB4);//"#4682B4"
										break;
									case "Tan":
										retColor = new PdfRgbColor((byte)0xD2, (byte)0xB4, (byte)0x8C);//"#D2B48C"
										break;
									case "Teal":
										retColor = new PdfRgbColor((byte)0x00, (byte)0x80, (byte)0x80);//"#008080"
										break;
									case "Thistle":
										retColor = new PdfRgbColor((byte)0xD8, (byte)0xBF, (byte)0xD8);//"#D8BFD8"
										break;
									case "Tomato":
										retColor = new PdfRgbColor((byte)0xFF, (byte)0x63, (byte)0x47);//"#FF6347"
										break;
									case "Turquoise":
										retColor = new PdfRgbColor((byte)0x40, (byte)0xE0, (byte)0xD0);//"#40E0D0"
										break;
									case "Violet":
										retColor = new PdfRgbColor((byte)0xEE, (byte)0x82, (byte)0xEE);//"#EE82EE"
										break;
									case "Wheat":
										retColor = new PdfRgbColor((byte)0xF5, (byte)0xDE, (byte)0xB3);//"#F5DEB3"
										break;
									case "White":
										retColor = new PdfRgbColor((byte)0xFF, (byte)0xFF, (byte)0xFF);//"#FFFFFF"
										break;
									case "WhiteSmoke":
										retColor = new PdfRgbColor((byte)0xF5, (byte)0xF5, (byte)0xF5);//"#F5F5F5"
										break;
									case "Yellow":
										retColor = new PdfRgbColor((byte)0xFF, (byte)0xFF, (byte)0x00);//"#FFFF00"
										break;
									case "YellowGreen":
										retColor = new PdfRgbColor((byte)0x9A, (byte)0xCD, (byte)0x32);//"#9ACD32"
										break;
								}
							}
						}
					}
					break;
			}

			return retColor;
		}

		/// <summary>
		/// Parses an inline style such as "fill:red; stroke:blue" into a dictionary of trimmed keys
		/// and values, where a later repeat of a key replaces the earlier value.
		/// </summary>
		internal static Dictionary<string, string> BatchBuildTemplate(string strStyle)
		{
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			String[] style = strStyle.Split(new char[] { ';' });
			String key = "";
			for (int i = 0; i < style.Length; i++)
			{
				String[] kvp = style[i].Split(new char[] { ':' });
				key = kvp[0].Trim();
				// Empty segments, such as the one after a trailing semicolon, give an empty key
				// and are skipped.
				if (key != "")
				{
					dictionary[key] = kvp[1].Trim();
				}
			}
			return dictionary;
		}

		/// <summary>
		/// Builds a matrix from a transform list, returning null when the attribute is absent.
		/// Recognised commands are applied in the order written, and any other command name is
		/// ignored.
		/// </summary>
		internal static PdfMatrix NavigateConnection(XmlNode nodeParam, XmlName nameSpace)
		{
			PdfMatrix transformMatrix = null;
			string stringValue = null;
			if (nodeParam.Attributes.TryGetValue(nameSpace, out stringValue))
			{
				transformMatrix = new PdfMatrix();

				// Splitting on parentheses alternates names and argument lists: "translate(10,20)
				// scale(2)" becomes "translate", "10,20", " scale", "2", and the names are trimmed
				// below.
				String[] transformSeq = stringValue.Split(new char[] { '(', ')' }, StringSplitOptions.RemoveEmptyEntries);

				// Entries are taken in name and argument pairs; a trailing name without arguments
				// is left unread.
				for (int i = 0; i < transformSeq.Length - 1; i += 2)
				{
					String transformCommand = transformSeq[i].Trim();
					if (transformCommand == "translate")
					{
						String[] transformParams = transformSeq[i + 1].Trim().Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);

						// Translation values go through TestStub, so they may carry units; a
						// missing y defaults to 0.
						double tx = TestStub(transformParams[0], 0);
						double ty = 0;
						if (transformParams.Length > 1)
						{
							ty = TestStub(transformParams[1], 0);
						}

						transformMatrix.Translate(tx, ty);
					}
					else if (transformCommand == "rotate")
					{
						String[] transformParams = transformSeq[i + 1].Trim().Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);

						double angle = 0;

						// Only the angle is read; any further rotate parameters are not used.
						Double.TryParse(transformParams[0].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out angle);

						transformMatrix.Rotate(angle);
					}
					else if (transformCommand == "scale")
					{
						String[] transformParams = transformSeq[i + 1].Trim().Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);

						double sx = 1;
						Double.TryParse(transformParams[0], NumberStyles.Float, CultureInfo.InvariantCulture, out sx);

						// With a single value the scale is uniform, so "scale(2)" scales both axes
						// by 2.
						double sy = sx;
						if (transformParams.Length > 1)
						{
							sy = 1;
							Double.TryParse(transformParams[1], NumberStyles.Float, CultureInfo.InvariantCulture, out sy);
						}

						transformMatrix.Scale(sx, sy);
					}
					else if (transformCommand == "matrix")
					{
						// Six values are read in order a, b, c, d, e, f; the second, third, fifth
						// and sixth go through TestStub and may carry units, while a and d are
						// plain numbers.
						String[] transformParams = transformSeq[i + 1].Trim().Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
						double a = 1;
						Double.TryParse(transformParams[0], NumberStyles.Float, CultureInfo.InvariantCulture, out a);

						double x = TestStub(transformParams[1], 0);

						double y = TestStub(transformParams[2], 0);

						double d = 1;
						Double.TryParse(transformParams[3], NumberStyles.Float, CultureInfo.InvariantCulture, out d);

						double tx = TestStub(transformParams[4], 0);
						double ty = TestStub(transformParams[5], 0);

						transformMatrix.Multiply(new PdfMatrix(a, x, y, d, tx, ty));
					}
				}
			}

			return transformMatrix;
		}

		/// <summary>
		/// Returns the effective value of a property for nodeParam, climbing ancestors until some
		/// level defines it. It returns an empty string when none does.
		/// </summary>
		internal static String CloseResource(XmlNode nodeParam, XmlName nameSpace)
		{
			string resStr = "";

			Dictionary<string, string> dictionary = new Dictionary<string, string>();

			XmlName classVal = new XmlName("class");
			XmlNode parent = nodeParam;
			while (parent != null)
			{
				// At each level the element's own attribute is written first and therefore wins
				// over that level's inline style and CSS, which only fill keys still missing.
				if (parent.Attributes.TryGetValue(nameSpace, out resStr))
				{
					dictionary[nameSpace.Value] = resStr;
				}

				Dictionary<string, string> style = parent.Style;
				if (style != null)
				{
					// Keys gathered at a lower level are never overwritten by ancestors, since
					// every later write checks ContainsKey first.
					foreach (KeyValuePair<string, string> kvp in style)
					{
						if (!dictionary.ContainsKey(kvp.Key))
						{
							dictionary[kvp.Key] = kvp.Value;
						}
					}
				}

				if (parent.Document.Css != null)
				{
					String classNameVal = null;
					if (parent.Attributes.TryGetValue(classVal, out classNameVal))
					{
						// Class rules are looked up by the whole class attribute prefixed with a
						// dot and are consulted before rules keyed by the element name.
						if (parent.Document.Css.ContainsKey("." + classNameVal))
						{
							foreach (KeyValuePair<string, string> kvp in parent.Document.Css["." + classNameVal])
							{
								if (!dictionary.ContainsKey(kvp.Key))
								{
									dictionary[kvp.Key] = kvp.Value;
								}
							}
						}
					}

					if (parent.Document.Css.ContainsKey(parent.Name.Value))
					{
						foreach (KeyValuePair<string, string> kvp in parent.Document.Css[parent.Name.Value])
						{
							if (!dictionary.ContainsKey(kvp.Key))
							{
								dictionary[kvp.Key] = kvp.Value;
							}
						}
					}
				}

				// The climb ends at the first level that produced the requested property, so the
				// nearest element that defines it wins.
				if (dictionary.TryGetValue(nameSpace.Value, out resStr))
					break;

				parent = parent.ParentNode;
			}

			// When the root is passed without a match, TryGetValue leaves resStr null, so it is
			// turned back into an empty string for callers that call string methods on the result.
			if (resStr == null)
				resStr = "";

			return resStr;
		}

		/// <summary>
		/// Converts an arc given by two endpoints, radii, an x-axis rotation in degrees and two
		/// flags into center form. It returns rx, ry, cx, cy, the start angle and the sweep, with
		/// the angles in degrees and the radii possibly enlarged.
		/// </summary>
		internal static double[] ProcessMenu(PdfPoint point1, PdfPoint point2, double rx, double ry, double angle, bool lrArc, bool clockwise)
		{
			double[] retVal = new double[6];

			double x1 = point1.X;
			double y1 = point1.Y;

			double x2 = point2.X;
			double y2 = point2.Y;

			// The midpoint offset is rotated into the ellipse's own axes; for points (0,0) and
			// (2,0) with no rotation this gives x1p = -1 and y1p = 0.
			double x1d = (x1 - x2) / 2;
			double y1d = (y1 - y2) / 2;

			double angleRad = angle * Math.PI / 180.0;

			double cosAngleRad = Math.Cos(angleRad);
			double sinAngleRad = Math.Sin(angleRad);

			double x1p = cosAngleRad * x1d + sinAngleRad * y1d;
			double y1p = (-sinAngleRad) * x1d + cosAngleRad * y1d;

			rx = Math.Abs(rx);
			ry = Math.Abs(ry);

			double rx2 = rx * rx;
			double ry2 = ry * ry;

			double x1p2 = x1p * x1p;
			double y1p2 = y1p * y1p;

			// When a exceeds 1 the radii cannot reach both points, so both are scaled up by
			// sqrt(a): radius 0.5 for the points above gives a = 4 and radius 1.
			double a = x1p2 / rx2 + y1p2 / ry2;
			if (a > 1)
			{
				rx = Math.Sqrt(a) * rx;
				ry = Math.Sqrt(a) * ry;

				rx2 = rx * rx;
				ry2 = ry * ry;
			}

			// The flags choose which of the two possible centers is used: equal flags flip the
			// sign of the center offset.
			double sign = (lrArc == clockwise ? -1 : 1);

			double b = (rx2 * ry2 - rx2 * y1p2 - ry2 * x1p2) / (rx2 * y1p2 + ry2 * x1p2);
			// Rounding can push b slightly below zero when the radii were just enlarged, and
			// clamping it keeps Math.Sqrt from returning NaN.
			if (b < 0)
			{
				b = 0;
			}

			double pm = sign * Math.Sqrt(b);

			double cxp = pm * (rx * y1p / ry);
			double cyp = pm * (-(ry * x1p / rx));

			double x2d = (x1 + x2) / 2;
			double y2d = (y1 + y2) / 2;

			// The center offset is rotated back and added to the midpoint; for the example b is 0,
			// so the center is (1,0).
			double cx = x2d + (cosAngleRad * cxp - sinAngleRad * cyp);
			double cy = y2d + (sinAngleRad * cxp + cosAngleRad * cyp);

			double ax = (x1p - cxp) / rx;
			double ay = (y1p - cyp) / ry;

			double bx = (-x1p - cxp) / rx;
			double by = (-y1p - cyp) / ry;

			double dot, mag;
			mag = Math.Sqrt(ax * ax + ay * ay);
			dot = ax;

			// The start angle is measured from the x axis in the ellipse's frame, with its sign
			// taken from the y component; in the example the start vector is (-1,0), giving 180
			// degrees.
			double sn = (ay < 0) ? -1.0 : 1.0;

			double startAngle = sn * Math.Acos(dot / mag);
			startAngle = startAngle * 180 / Math.PI;

			mag = Math.Sqrt((ax * ax + ay * ay) * (bx * bx + by * by));
			dot = ax * bx + ay * by;

			// The sign of the sweep comes from the cross product of the start and end vectors;
			// opposite vectors give a cross product of 0 and a positive 180 degrees.
			sn = (ax * by - ay * bx < 0) ? -1.0 : 1.0;

			double deltaAngle = sn * Math.Acos(dot / mag);
			deltaAngle = deltaAngle * 180 / Math.PI;

			// The sweep is then forced to the direction the clockwise flag asks for, so the
			// example's 180 stays 180 when clockwise and becomes -180 otherwise.
			if (!clockwise && deltaAngle > 0)
			{
				deltaAngle -= 360;
			}
			else if (clockwise && deltaAngle < 0)
			{
				deltaAngle += 360;
			}

			deltaAngle = deltaAngle % 360;
			startAngle = startAngle % 360;

			// Results are returned in a fixed order: rx, ry, cx, cy, start angle, sweep.
			retVal[0] = rx;
			retVal[1] = ry;

			retVal[2] = cx;
			retVal[3] = cy;

			retVal[4] = startAngle;
			retVal[5] = deltaAngle;

			return retVal;
		}
	}
}
