/*
 * Turns attribute values of a XAML-style XmlNode tree into PDF drawing objects: solid and gradient
 * colors, pens and brushes, images with optional soft masks, transformation matrices, lengths with
 * units, and the center form of an elliptical arc. A named reference ("{x:Reference Name}" or
 * "#Name") is resolved by walking up the parent chain. At each level it scans the ancestor's
 * children and its FlowDocument.Resources block for a node whose x:Name matches. ToggleQueue finds
 * the effective value of a property through attributes, inline styles and document CSS, and
 * ShowDockingPane, BatchBuildMethod and AttachEmulator read through it. All members are static and
 * keep no state between calls, but some lookups copy attributes onto the nodes they resolve, so
 * they change the tree itself.
 */
using System;
using System.IO;
using System.Collections.Generic;
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Core.Xml;
using MivaFen.PdfFunctions;
using System.Globalization;

//Needs to be fully qualified to avoid ambiguity
using Point = MivaFen.Graphics.PdfPoint;

namespace MivaFen.Wpf
{
	/// <summary>
	/// Stateless helpers: callers pass a node and the attribute to read, and get back a resolved
	/// node, a parsed value or a PDF object.
	/// </summary>
	internal class ConditionInfo
	{
		/// <summary>
		/// Resolves the reference stored directly in refAttributeName to a node inside some
		/// ancestor's FlowDocument.Resources, with no style or CSS lookup. Only the x:Name is
		/// compared, not the element type. Returns null when the attribute is missing or nothing
		/// matches.
		/// </summary>
		internal static XmlNode ConnectTemplate(XmlNode element, XmlName refAttributeName)
		{
			XmlNode refNode = null;
			XmlName idName = new XmlName("x:Name");

			string id = null;
			if (element.Attributes.TryGetValue(refAttributeName, out id))
			{
				// Strips the markup-extension wrapper. The first 12 characters are "{x:Reference"
				// and the last one is the closing brace, so "{x:Reference Foo}" becomes " Foo",
				// and Trim then gives "Foo".
				if (id.StartsWith("{x:Reference"))
					id = id.Substring(12, id.Length - 13).Trim();
				// A leading "#" names the same resource, and both forms can combine: "{x:Reference
				// #Foo}" ends up as "Foo".
				if (id.StartsWith("#"))
					id = id.Substring(1);

				// The search starts at the parent, not the element itself, and moves outward one
				// level at a time, so the nearest enclosing level that defines the name wins.
				XmlNode ancestor = element.ParentNode;
				while (ancestor != null)
				{
					for (int j = 0; j < ancestor.ChildNodes.Count; j++)
					{
						if (ancestor.ChildNodes[j].Name.Value == "FlowDocument.Resources")
						{
							XmlNode resources = ancestor.ChildNodes[j];
							for (int k = 0; k < resources.ChildNodes.Count; k++)
							{
								string name = null;
								// A resource without an x:Name leaves name null, so it never
								// matches the non-null id.
								bool result = resources.ChildNodes[k].Attributes.TryGetValue(idName, out name);
								if (name == id)
								{
									refNode = resources.ChildNodes[k];
									break;
								}
							}
						}
					}

					// Climbing stops at the first ancestor level that produced a match.
					if (refNode != null)
						break;

					ancestor = ancestor.ParentNode;
				}
			}

			// The referencing element's "Children" and "Plain" values are written onto the
			// resource node in place. They stay there for every later lookup of the same resource,
			// including lookups from elements that do not set these attributes.
			XmlName childrenName = new XmlName("Children");
			if (refNode != null && element.Attributes.ContainsKey(childrenName))
				refNode.Attributes[childrenName] = element.Attributes[childrenName];

			XmlName disableThumbnail = new XmlName("Plain");
			if (refNode != null && element.Attributes.ContainsKey(disableThumbnail))
				refNode.Attributes[disableThumbnail] = element.Attributes[disableThumbnail];

			return refNode;
		}

		/// <summary>
		/// Works like ConnectTemplate, but the reference text comes from ToggleQueue, so it can be
		/// inherited from an ancestor, an inline style or a CSS rule. A candidate must also have
		/// the element name elementName. Both direct children of each ancestor and the entries of
		/// its FlowDocument.Resources are searched. LoadDisk calls this with "Children" as both the
		/// attribute and the element name.
		/// </summary>
		internal static XmlNode BatchBuildMethod(XmlNode element, XmlName refAttributeName, string elementName)
		{
			XmlNode refNode = null;
			XmlName idName = new XmlName("x:Name");

			string id = ConditionInfo.ToggleQueue(element, refAttributeName);
			// ToggleQueue returns "" rather than null when nothing is found, so this emptiness
			// check alone decides whether to search.
			if (!string.IsNullOrEmpty(id))
			{
				if (id.StartsWith("{x:Reference"))
					id = id.Substring(12, id.Length - 13).Trim();
				if (id.StartsWith("#"))
					id = id.Substring(1);

				XmlNode ancestor = element.ParentNode;
				while (ancestor != null)
				{
					for (int j = 0; j < ancestor.ChildNodes.Count; j++)
					{
						XmlNode child = ancestor.ChildNodes[j];
						// A matching sibling directly under the ancestor ends the scan of that
						// ancestor at once.
						if (child.Name.Value == elementName)
						{
							string name = null;
							child.Attributes.TryGetValue(idName, out name);
							if (name == id)
							{
								refNode = child;
								break;
							}
						}

						// Resource entries must match both the element name and the x:Name, so a
						// resource of another type with the same x:Name is skipped.
						if (child.Name.Value == "FlowDocument.Resources")
						{
							for (int k = 0; k < child.ChildNodes.Count; k++)
							{
								XmlNode resource = child.ChildNodes[k];
								string name = null;
								resource.Attributes.TryGetValue(idName, out name);
								if (resource.Name.Value == elementName && name == id)
								{
									refNode = resource;
									break;
								}
							}
						}
					}

					if (refNode != null)
						break;

					ancestor = ancestor.ParentNode;
				}
			}

			return refNode;
		}

		/// <summary>
		/// Same search as BatchBuildMethod, with two differences: the id is read only from the
		/// element's own attribute, and the required element name comes from
		/// MemoryInfo.BatchBuildMethod instead of a parameter.
		/// </summary>
		internal static XmlNode GenerateIcon(XmlNode element, XmlName refAttributeName)
		{
			XmlNode refNode = null;
			XmlName idName = new XmlName("x:Name");
			// The element name is fetched once per call and compared against both sibling and
			// resource node names below.
			string nodeName = MemoryInfo.BatchBuildMethod(83771);

			string id = null;
			if (element.Attributes.TryGetValue(refAttributeName, out id))
			{
				if (id.StartsWith("{x:Reference"))
					id = id.Substring(12, id.Length - 13).Trim();
				if (id.StartsWith("#"))
					id = id.Substring(1);

				XmlNode ancestor = element.ParentNode;
				while (ancestor != null)
				{
					for (int j = 0; j < ancestor.ChildNodes.Count; j++)
					{
						XmlNode child = ancestor.ChildNodes[j];
						if (child.Name.Value == nodeName)
						{
							string name = null;
							child.Attributes.TryGetValue(idName, out name);
							if (name == id)
							{
								refNode = child;
								break;
							}
						}

						if (child.Name.Value == "FlowDocument.Resources")
						{
							for (int k = 0; k < child.ChildNodes.Count; k++)
							{
								XmlNode resource = child.ChildNodes[k];
								string name = null;
								resource.Attributes.TryGetValue(idName, out name);
								if (resource.Name.Value == nodeName && name == id)
								{
									refNode = resource;
									break;
								}
							}
						}
					}

					if (refNode != null)
						break;

					ancestor = ancestor.ParentNode;
				}
			}

			return refNode;
		}

		/// <summary>
		/// Reads a scale factor through ToggleQueue and returns 1.0 when the value is missing or
		/// cannot be parsed. A trailing "%" divides by 100: "50%" gives 0.5, "150%" gives 1.5, and
		/// a plain "2" gives 2.
		/// </summary>
		internal static double AttachEmulator(XmlNode element, XmlName refAttributeName)
		{
			double defaultSize = 1.0;
			string size = ConditionInfo.ToggleQueue(element, refAttributeName);
			if (!string.IsNullOrEmpty(size))
			{
				double sizeFactor = 1.0;
				if (size.EndsWith("%"))
				{
					sizeFactor = 100;
					size = size.Substring(0, size.Length - 1);
				}

				// On failure TryParse writes 0 into defaultSize, so the else branch has to restore
				// 1.0. The invariant culture keeps "0.5" valid whatever the machine locale.
				if (double.TryParse(size, NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out defaultSize))
				{
					defaultSize /= sizeFactor;
				}
				else
				{
					defaultSize = 1.0;
				}
			}

			return defaultSize;
		}

		/// <summary>
		/// Loads a PNG or JPEG from an inline base64 data URI or from a file on disk. Returns null
		/// for http: addresses, unknown formats, missing files and paths outside uriMap. A loaded
		/// image can then receive a soft mask from a referenced ImageBrush.
		/// </summary>
		internal static PdfImage LoadDisk(XmlNode element, XmlName refAttributeName, string uriMap)
		{
			PdfImage img = null;

			string uri = null;
			if (element.Attributes.TryGetValue(refAttributeName, out uri))
			{
				if (uri.StartsWith("data:image/"))
				{
					// Everything before the first comma is the header, for example
					// "data:image/png;base64", and the rest is the encoded payload. A data URI
					// without a comma loads nothing.
					int imgSepIndex = uri.IndexOf(',');
					if (imgSepIndex != -1)
					{
						string part1 = uri.Substring(0, imgSepIndex);
						string part2 = uri.Substring(imgSepIndex + 1);

						// Only base64 payloads are decoded. The format comes from substring tests
						// on the header, and both tests run, so a header matching both ends up as
						// JPEG.
						if (part1.IndexOf("base64") != -1)
						{
							MemoryStream str = new MemoryStream(Convert.FromBase64String(part2));
							if (part1.IndexOf("png") != -1)
							{
								img = new PdfPngImage(str);
							}
							if (part1.IndexOf("jpeg") != -1 || part1.IndexOf("jpg") != -1)
							{
								img = new PdfJpegImage(str);
							}
						}
					}
				}
				else if (!uri.StartsWith("http:"))
				{
					// uriMap is prepended as plain text, so it must already end with a separator
					// to form a proper path. A null uriMap leaves the path unchanged and
					// unchecked. An empty one is prepended but also skips the folder check.
					bool insideBase = true;
					if (uriMap != null)
					{
						uri = uriMap + uri;
						if (uriMap.Length > 0)
							insideBase = ConditionInfo.IsInsideFolder(uriMap, uri);
					}

					// The folder check runs before File.Exists, so a path that resolves outside
					// uriMap, for instance through "..", is treated as if the file did not exist.
					if (insideBase && File.Exists(uri))
					{
						MemoryStream str = new MemoryStream(File.ReadAllBytes(uri));
						// The extension tests are case-sensitive, so "photo.PNG" is read from disk
						// but produces no image.
						if (uri.EndsWith(".png"))
						{
							img = new PdfPngImage(str);
						}
						if (uri.EndsWith(".jpg") || uri.EndsWith(".jpeg"))
						{
							img = new PdfJpegImage(str);
						}
					}
				}
			}

			if (img != null)
			{
				// The mask comes through a "Children" reference that must resolve to a node named
				// "Children". That node's first child must be an ImageBrush, which is loaded by
				// recursing with the same attribute name and uriMap.
				XmlNode source2 = ConditionInfo.BatchBuildMethod(element, new XmlName("Children"), "Children");
				if (source2 != null)
				{
					if (source2.ChildNodes.Count > 0)
					{
						if (source2.ChildNodes[0].Name.Value == "ImageBrush")
						{
							PdfImage child = LoadDisk(source2.ChildNodes[0], refAttributeName, uriMap);
							if (child != null)
							{
								// Only an 8-bit image with one color component becomes a
								// PdfSoftMask. Any other mask image is loaded and then dropped,
								// leaving img without a mask.
								if (child.BitsPerComponent == 8)
								{
									if (child.ColorSpace.ColorComponentCount == 1)
									{
										img.Mask = new PdfSoftMask(child);
									}
								}
							}
						}
					}
				}
			}

			return img;
		}

		/// <summary>
		/// Reports whether path lies under folder once Path.GetFullPath has normalized both.
		/// Appending a separator to the base stops "C:\img" from matching "C:\img2\a.png". The
		/// comparison ignores case. Any exception, such as one from a path with invalid characters,
		/// gives false.
		/// </summary>
		private static bool IsInsideFolder(string folder, string path)
		{
			try
			{
				string baseDir = Path.GetFullPath(folder);
				if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()) && !baseDir.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
					baseDir += Path.DirectorySeparatorChar;
				string fullPath = Path.GetFullPath(path);
				return fullPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase);
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Resolves a reference to a LinearGradientBrush or RadialGradientBrush, nearest ancestor
		/// first. It checks the direct children of each ancestor and the entries of its
		/// FlowDocument.Resources. Returns null when the attribute is missing or no gradient has
		/// that x:Name.
		/// </summary>
		internal static XmlNode ConnectPath(XmlNode element, XmlName refAttributeName)
		{
			XmlNode refNode = null;
			XmlName idName = new XmlName("x:Name");

			string id = null;
			if (element.Attributes.TryGetValue(refAttributeName, out id))
			{
				if (id.StartsWith("{x:Reference"))
					id = id.Substring(12, id.Length - 13).Trim();
				if (id.StartsWith("#"))
					id = id.Substring(1);

				XmlNode ancestor = element.ParentNode;
				while (ancestor != null)
				{
					for (int j = 0; j < ancestor.ChildNodes.Count; j++)
					{
						if (ancestor.ChildNodes[j].Name.Value == "LinearGradientBrush" || ancestor.ChildNodes[j].Name.Value == "RadialGradientBrush")
						{
							string name = null;
							bool result = ancestor.ChildNodes[j].Attributes.TryGetValue(idName, out name);
							if (name == id)
							{
								refNode = ancestor.ChildNodes[j];
								break;
							}
						}

						if (ancestor.ChildNodes[j].Name.Value == "FlowDocument.Resources")
						{
							XmlNode resources = (XmlNode)ancestor.ChildNodes[j];
							for (int k = 0; k < resources.ChildNodes.Count; k++)
							{
								string name = null;
								bool result = resources.ChildNodes[k].Attributes.TryGetValue(idName, out name);

								if (resources.ChildNodes[k].Name.Value == "LinearGradientBrush" || resources.ChildNodes[k].Name.Value == "RadialGradientBrush")
								{
									if (name == id)
									{
										refNode = resources.ChildNodes[k];
										break;
									}
								}
							}
						}
					}

					if (refNode != null)
						break;

					ancestor = ancestor.ParentNode;
				}
			}

			// A found gradient whose Transform attribute names another gradient is replaced by
			// that target. ConnectPath recurses on the target, copies the referring brush's
			// geometry attributes over it and returns it. In a chain A→B→C, C is returned with B's
			// values copied first and A's last, so the outermost brush wins. The gradient stops
			// always come from the returned node.
			if (refNode != null)
			{
				XmlName transformName = new XmlName("Transform");

				if (refNode.Attributes.ContainsKey(transformName))
				{
					XmlNode transform = ConnectPath(refNode, transformName);
					if (transform != null)
					{
						SelectActivator(refNode, transform, new String[] { "MappingMode", "StartPointX", "StartPointY", "EndPointX", "EndPointY", "FocalX", "FocalY", "RadiusX", "CenterX", "CenterY" });
					}
					// refNode takes the recursive result even when it is null, so a Transform
					// naming a missing gradient makes the whole lookup return null.
					refNode = transform;
				}
			}

			return refNode;
		}

		/// <summary>
		/// Copies each attribute named in uriMap that is present on element onto connected,
		/// overwriting any value already there. Names absent on element leave connected unchanged.
		/// </summary>
		private static void SelectActivator(XmlNode element, XmlNode connected, string[] uriMap)
		{
			for (int i = 0; i < uriMap.Length; i++)
			{
				XmlName attributeName = new XmlName(uriMap[i]);
				if (element.Attributes.ContainsKey(attributeName))
				{
					connected.Attributes[attributeName] = element.Attributes[attributeName];
				}
			}
		}

		/// <summary>
		/// Turns a gradient reference into a PDF pattern color fitted to the bounding box uriMap.
		/// reasonHeader is returned unchanged when the reference does not resolve or resolves to
		/// another element type.
		/// </summary>
		internal static PdfColor CheckBuilder(XmlNode element, XmlName refAttributeName, PdfVisualRectangle uriMap, PdfColor reasonHeader)
		{
			PdfColor retVal = reasonHeader;

			XmlNode refNode = ConditionInfo.ConnectPath(element, refAttributeName);
			if (refNode != null)
			{
				if (refNode.Name.Value == "LinearGradientBrush")
				{
					retVal = ConditionInfo.CloseConnection(refNode, uriMap);
				}

				if (refNode.Name.Value == "RadialGradientBrush")
				{
					retVal = ConditionInfo.SelectAssistant(refNode, uriMap);
				}
			}

			return retVal;
		}

		/// <summary>
		/// Builds an axial shading from the StartPoint and EndPoint attributes, which default to
		/// (0,0) and (1,1), a diagonal across the box. Values go through OpenDevice, so unit
		/// suffixes are honored. ExtendStart and ExtendEnd carry the end colors beyond both end
		/// points.
		/// </summary>
		private static PdfColor CloseConnection(XmlNode element, PdfVisualRectangle container)
		{
			double startPointX = ConditionInfo.OpenDevice(element, new XmlName("StartPointX"), 0.0);
			double startPointY = ConditionInfo.OpenDevice(element, new XmlName("StartPointY"), 0.0);

			double endPointX = ConditionInfo.OpenDevice(element, new XmlName("EndPointX"), 1.0);
			double endPointY = ConditionInfo.OpenDevice(element, new XmlName("EndPointY"), 1.0);

			string units = "RelativeToBoundingBox";
			// TryGetValue sets units to null when MappingMode is absent, so the default has to be
			// assigned again.
			if (!element.Attributes.TryGetValue(new XmlName("MappingMode"), out units))
				units = "RelativeToBoundingBox";

			// In this mode the points are fractions of the container. For Left 10, Top 20, Width
			// 100 and Height 50, the default end point (1,1) maps to (110,70). Any other
			// MappingMode value treats the numbers as absolute coordinates.
			if (units == "RelativeToBoundingBox")
			{
				startPointX = container.Left + container.Width * startPointX;
				startPointY = container.Top + container.Height * startPointY;

				endPointX = container.Left + container.Width * endPointX;
				endPointY = container.Top + container.Height * endPointY;
			}

			PdfPatternColor retVal = new PdfPatternColor(
				new PdfPatternColorSpace(
					new PdfShadingPattern(
						new PdfAxialShading
						{
							ExtendStart = true,
							ExtendEnd = true,
							ColorSpace = PdfRgbColorSpace.Instance,
							Function = ConditionInfo.ReplaceFile(element),
							StartPoint = new PdfPoint(startPointX, startPointY),
							EndPoint = new PdfPoint(endPointX, endPointY)
						}
					)
				)
			);

			return retVal;
		}

		/// <summary>
		/// Builds a radial shading. The inner circle has radius 0 at the focal point (default 0,0).
		/// The outer circle is centered at CenterX/CenterY (default 1,1) with radius RadiusX
		/// (default 0.5). Only RadiusX is read, so the outer shape is a circle.
		/// </summary>
		private static PdfColor SelectAssistant(XmlNode element, PdfVisualRectangle container)
		{
			double focalX = ConditionInfo.OpenDevice(element, new XmlName("FocalX"), 0.0);
			double focalY = ConditionInfo.OpenDevice(element, new XmlName("FocalY"), 0.0);
			double radX = ConditionInfo.OpenDevice(element, new XmlName("RadiusX"), 0.5);
			double cenX = ConditionInfo.OpenDevice(element, new XmlName("CenterX"), 1.0);
			double cenY = ConditionInfo.OpenDevice(element, new XmlName("CenterY"), 1.0);

			string units = "RelativeToBoundingBox";
			if (!element.Attributes.TryGetValue(new XmlName("MappingMode"), out units))
				units = "RelativeToBoundingBox";

			// In relative mode the radius goes through the same formula as the x coordinates, left
			// offset included. With Left 10 and Width 100, the default 0.5 becomes 10 + 100 × 0.5
			// = 60.
			if (units == "RelativeToBoundingBox")
			{
				focalX = container.Left + container.Width * focalX;
				focalY = container.Top + container.Height * focalY;

				radX = container.Left + container.Width * radX;
				cenX = container.Left + container.Width * cenX;
				cenY = container.Top + container.Height * cenY;
			}

			PdfPatternColor retVal = new PdfPatternColor(
				new PdfPatternColorSpace(
					new PdfShadingPattern(
						new PdfRadialShading
						{
							ExtendStart = true,
							ExtendEnd = true,
							ColorSpace = PdfRgbColorSpace.Instance,
							Function = ConditionInfo.ReplaceFile(element),

							StartCircleCenter = new PdfPoint(focalX, focalY),
							StartCircleRadius = 0,

							EndCircleCenter = new PdfPoint(cenX, cenY),
							EndCircleRadius = radX
						}
					)
				)
			);

			return retVal;
		}

		/// <summary>
		/// Converts a brush's gradient-stop children into a PDF function over the domain 0..1 that
		/// yields a color. Each child contributes one Offset and one Color, with black when Color
		/// is missing. Stops are taken in document order, so they must already be listed by
		/// ascending offset.
		/// </summary>
		private static PdfFunction ReplaceFile(XmlNode element)
		{
			PdfFunction result = null;

			List<double> offsets = new List<double>();
			List<PdfColor> subcolors = new List<PdfColor>();

			bool isSpecified = false;
			for (int i = 0; i < element.ChildNodes.Count; i++)
			{
				XmlNode child = element.ChildNodes[i];

				// The out flag is set only when the Offset text ended in "%", so "50%" becomes 0.5
				// while "0.5" is kept as is. A missing Offset counts as 0.
				double offsetValue = ConditionInfo.OpenDevice(child, new XmlName("Offset"), 0.0, out isSpecified);
				if (isSpecified)
				{
					offsetValue = offsetValue / 100.0;
				}
				offsets.Add(offsetValue);

				PdfColor color = ConditionInfo.SaveQueue(child, new XmlName("Color"), PdfRgbColor.Black);
				subcolors.Add(color);
			}

			// Pads the stop list to cover the whole domain by repeating the edge colors. Red at
			// 0.2 and blue at 0.8 become offsets 0, 0.2, 0.8, 1 with colors red, red, blue, blue.
			if (offsets[0] > 0)
			{
				offsets.Insert(0, 0.0);
				subcolors.Insert(0, subcolors[0]);
			}
			if (offsets[offsets.Count - 1] < 1.0)
			{
				offsets.Add(1.0);
				subcolors.Add(subcolors[subcolors.Count - 1]);
			}

			// Exactly two stops, given or after padding, become a single exponential function with
			// exponent 1. It interpolates linearly between the HideDialog values of the two
			// colors.
			if (offsets.Count == 2)
			{
				PdfExponentialFunction exponentialFunction = new PdfExponentialFunction();
				exponentialFunction.Exponent = 1;
				exponentialFunction.Domain = new double[] { 0.0, 1.0 };
				exponentialFunction.C0 = subcolors[0].HideDialog;
				exponentialFunction.C1 = subcolors[1].HideDialog;
				result = exponentialFunction;
			}
			else
			{
				// Otherwise each neighboring pair of colors gets its own linear function, and a
				// stitching function picks one by position. The four-stop example gives three
				// functions, with Encode 0,1,0,1,0,1 so each piece runs over its full range.
				PdfStitchingFunction simpleStrip = new PdfStitchingFunction();
				simpleStrip.Domain = new double[] { 0.0, 1.0 };

				List<double> encode = new List<double>();
				for (int i = 0; i < subcolors.Count - 1; ++i)
				{
					PdfExponentialFunction exponentialFunction = new PdfExponentialFunction();
					exponentialFunction.Exponent = 1;
					exponentialFunction.Domain = new double[] { 0.0, 1.0 };
					exponentialFunction.C0 = subcolors[i].HideDialog;
					exponentialFunction.C1 = subcolors[i + 1].HideDialog;

					simpleStrip.Functions.Add(exponentialFunction);
					encode.Add(0.0);
					encode.Add(1.0);
				}
				simpleStrip.Encode = encode.ToArray();

				// skip offsets[0] and offsets[offsets.Count - 1]
				//Because they are 0 and 1
				offsets.RemoveAt(offsets.Count - 1);
				offsets.RemoveAt(0);
				// Bounds must have one entry fewer than Functions, and the two removals give
				// exactly that. The example's bounds are 0.2 and 0.8.
				simpleStrip.Bounds = offsets.ToArray();
				result = simpleStrip;
			}

			return result;
		}

		/// <summary>
		/// Builds a shape's pen and brush from its stroke and fill attributes plus StrokeThickness,
		/// StrokeEndLineCap, StrokeLineJoin, StrokeDashOffset, StrokeDashArray and Opacity. Every
		/// value is read through ToggleQueue, so styles and CSS apply. Either output may be null:
		/// the pen when there is no usable stroke color or the thickness is 0, the brush when the
		/// fill is "Transparent", a fill reference does not resolve, or Opacity is 0.
		/// </summary>
		internal static void ShowDockingPane(
			XmlNode element,
			XmlName strokeAttributeName,
			XmlName refAttributeName,
			PdfVisualRectangle container,
			out PdfPen pen,
			out PdfBrush brush)
		{
			PdfColor strokeColor = null;
			string strokeStr = ConditionInfo.ToggleQueue(element, strokeAttributeName);
			// ToggleQueue gives "" for a missing value, so StartsWith always has a string to test.
			// A reference goes to the gradient path. Anything else is parsed as a color with null
			// as fallback, so a missing or unknown stroke gives no pen.
			if (strokeStr.StartsWith("{x:Reference"))
			{
				strokeColor = ConditionInfo.CheckBuilder(element, strokeAttributeName, container, null);
			}
			else
			{
				strokeColor = ConditionInfo.ToggleAspect(strokeStr, null);
			}
			// The thickness goes through DeletePath, so "2pt" or "0.5mm" are accepted. Unparsable
			// text gives 0, and a missing value keeps 1.0.
			string straightText = ConditionInfo.ToggleQueue(element, new XmlName("StrokeThickness"));
			double strokeAlpha = 1.0;
			if (straightText.Length > 0)
			{
				strokeAlpha = ConditionInfo.DeletePath(straightText, strokeAlpha);
			}

			string rightText = ConditionInfo.ToggleQueue(element, new XmlName("StrokeEndLineCap"));
			// A missing or unrecognized name keeps Flat, and the join below likewise keeps Miter.
			PdfLineCap stroke = PdfLineCap.Flat;
			if (rightText.Length > 0)
			{
				stroke = ConditionInfo.GenerateMenuItem(rightText, stroke);
			}

			string sourceDocument = ConditionInfo.ToggleQueue(element, new XmlName("StrokeLineJoin"));
			PdfLineJoin join = PdfLineJoin.Miter;
			if (sourceDocument.Length > 0)
			{
				join = ConditionInfo.EditToolbar(sourceDocument, join);
			}

			string offsetString = ConditionInfo.ToggleQueue(element, new XmlName("StrokeDashOffset"));
			double offset = 0.0;
			if (offsetString.Length > 0)
			{
				// A failed parse leaves 0, the same as the default.
				double.TryParse(offsetString, NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out offset);
			}

			string dashPatternStr = ConditionInfo.ToggleQueue(element, new XmlName("StrokeDashArray"));
			double[] dashPattern = null;
			if (dashPatternStr.Length > 0)
			{
				List<double> numbers = new List<double>(8);
				// Commas and spaces both separate, so "4, 2" splits into "4", "" and "2". The
				// empty piece fails TryParse and is skipped, giving [4, 2]. Text containing no
				// numbers yields an empty array, not null.
				string[] numStrs = dashPatternStr.Split(new char[] { ',', ' ' });
				double num = 0.0;
				for (int i = 0; i < numStrs.Length; i++)
				{
					if (double.TryParse(numStrs[i], NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out num))
					{
						numbers.Add(num);
					}
				}
				dashPattern = numbers.ToArray();
			}

			PdfColor fillColor = PdfRgbColor.Black;
			string fillStr = ConditionInfo.ToggleQueue(element, refAttributeName);
			if (fillStr.StartsWith("{x:Reference"))
			{
				// A fill reference that does not resolve returns the null fallback, so no brush is
				// built.
				fillColor = ConditionInfo.CheckBuilder(element, refAttributeName, container, null);
			}
			else
			{
				// A missing fill gives "", and ToggleAspect returns its fallback for that, so an
				// unfilled shape is painted black unless its fill is "Transparent".
				fillColor = ConditionInfo.ToggleAspect(fillStr, PdfRgbColor.Black);
			}

			string fillOpacityStr = ConditionInfo.ToggleQueue(element, new XmlName("Opacity"));
			double fillAlpha = 1.0;
			if (fillOpacityStr.Length > 0)
			{
				if (!double.TryParse(fillOpacityStr, NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out fillAlpha))
				{
					fillAlpha = 1.0;
				}
			}

			// Only an opacity of exactly 0 has an effect, and it removes the brush. Other values
			// are parsed but applied to neither color.
			if (fillAlpha == 0.0)
			{
				fillColor = null;
			}

			// Pattern colors, which are the gradients from CheckBuilder, need the pattern variants
			// of brush and pen. Plain colors use PdfBrush and PdfPen.
			brush = fillColor != null ? (fillColor.ColorSpace.Type != PdfColorSpaceType.Pattern ? new PdfBrush(fillColor) : new PdfPatternBrush(fillColor as PdfPatternColor)) : null;

			// Convert.ToBoolean is false only for exactly 0, so a zero thickness produces no pen
			// even when a stroke color exists.
			pen = strokeColor != null ? Convert.ToBoolean(strokeAlpha) ? (strokeColor.ColorSpace.Type != PdfColorSpaceType.Pattern ? new PdfPen(strokeColor, strokeAlpha) : new PdfPatternPen(strokeColor as PdfPatternColor, strokeAlpha)) : null : null;
			// Cap, join and dash settings are applied only to a pen that exists. dashPattern stays
			// null when StrokeDashArray is absent.
			if (pen != null)
			{
				pen.LineCap = stroke;
				pen.LineJoin = join;
				pen.DashOffset = offset;
				pen.DashPattern = dashPattern;
			}
		}

		/// <summary>
		/// Maps a line-cap name to PdfLineCap. Only "Square" and "Round" change the result. "Flat",
		/// any other text and any different casing return the fallback the caller passed in.
		/// </summary>
		internal static PdfLineCap GenerateMenuItem(string lineCap, PdfLineCap result)
		{
			switch (lineCap)
			{
				case "Square":
					result = PdfLineCap.Square;
					break;
				case "Round":
					result = PdfLineCap.Round;
					break;
				case "Flat":
					break;
				default:
					break;
			}

			return result;
		}

		/// <summary>
		/// Uses the same scheme for joins: "Round" and "Bevel" are recognized, and "Miter" or
		/// anything else returns the given fallback.
		/// </summary>
		internal static PdfLineJoin EditToolbar(string lineJoin, PdfLineJoin result)
		{
			switch (lineJoin)
			{
				case "Round":
					result = PdfLineJoin.Round;
					break;
				case "Bevel":
					result = PdfLineJoin.Bevel;
					break;
				case "Miter":
					break;
				default:
					break;
			}

			return result;
		}

		/// <summary>
		/// Delegates to the three-argument overload with 0 as the starting value and discards the
		/// percent flag. Because TryParse overwrites the value, text that fails to parse gives 0 in
		/// either overload.
		/// </summary>
		internal static double DeletePath(string val, double defaultValue)
		{
			bool witespace = false;
			return DeletePath(val, 0, out witespace);
		}

		/// <summary>
		/// Parses a length with an optional unit suffix into points, 72 to the inch, and sets
		/// witespace when the text ended in "%". The percent sign only raises the flag and does not
		/// scale the number, so "50%" returns 50 and callers divide.
		/// </summary>
		internal static double DeletePath(string val, double defaultValue, out bool witespace)
		{
			witespace = false;
			double d = defaultValue;
			double mul = 1;
			val = val.Trim();

			if (val.EndsWith("%"))
			{
				mul = 1;
				witespace = true;
				val = val.Substring(0, val.Length - 1);
			}

			// At most one unit suffix is removed, and only after "%". "1in" is 72, "2.54cm" is
			// 2.54 × 72 / 2.54 = 72, and "10mm" is about 28.35. "pt", "px" and "pc" all keep the
			// number unchanged.
			if (val.EndsWith("in"))
			{
				mul = 72;
				val = val.Substring(0, val.Length - 2);
			}
			else if (val.EndsWith("cm"))
			{
				mul = 72 / 2.54;
				val = val.Substring(0, val.Length - 2);
			}
			else if (val.EndsWith("mm"))
			{
				mul = 72 / 2.54 / 10;
				val = val.Substring(0, val.Length - 2);
			}
			else if (val.EndsWith("pt"))
			{
				mul = 1;
				val = val.Substring(0, val.Length - 2);
			}
			else if (val.EndsWith("px") || val.EndsWith("pc"))
			{
				mul = 1;
				val = val.Substring(0, val.Length - 2);
			}

			//Ignore parse failures
			double.TryParse(val, NumberStyles.Float, CultureInfo.InvariantCulture, out d);

			// d is 0 after a failed parse, so a bad value returns 0 whatever the unit.
			return d * mul;
		}

		/// <summary>
		/// Reads a length attribute in points and drops the percent flag.
		/// </summary>
		internal static double OpenDevice(XmlNode element, XmlName refAttributeName, double defaultValue)
		{
			bool witespace = false;
			return OpenDevice(element, refAttributeName, defaultValue, out witespace);
		}

		/// <summary>
		/// The default is used only when the attribute is missing. A present but unparsable value
		/// becomes 0 through DeletePath. witespace reports whether the text was a percentage.
		/// </summary>
		internal static double OpenDevice(XmlNode element, XmlName refAttributeName, double defaultValue, out bool witespace)
		{
			witespace = false;
			double res = defaultValue;
			string val = null;
			if (element.Attributes.TryGetValue(refAttributeName, out val))
			{
				res = DeletePath(val, defaultValue, out witespace);
			}
			return res;
		}

		/// <summary>
		/// Parses a list of lengths separated by spaces or semicolons. An absent attribute returns
		/// the defaultValue array itself, not a new one. Otherwise there is one entry per piece,
		/// and an empty piece from doubled separators or a bad number becomes 0.
		/// </summary>
		internal static double[] OpenToolbar(XmlNode element, XmlName refAttributeName, double[] defaultValue)
		{
			double[] res = defaultValue;
			string val = null;
			if (element.Attributes.TryGetValue(refAttributeName, out val))
			{
				string[] parts = val.Split(new char[] { ' ', ';' });

				res = new double[parts.Length];
				for (int i = 0; i < parts.Length; i++)
				{
					res[i] = DeletePath(parts[i], double.NaN);
				}
			}
			return res;
		}

		/// <summary>
		/// Reads a color attribute. An absent attribute or an unrecognized value returns
		/// defaultValue, while "Transparent" returns null.
		/// </summary>
		internal static PdfColor SaveQueue(XmlNode element, XmlName refAttributeName, PdfColor defaultValue)
		{
			PdfColor res = defaultValue;
			string val = null;
			if (element.Attributes.TryGetValue(refAttributeName, out val))
			{
				res = ToggleAspect(val, res);
			}
			return res;
		}

		/// <summary>
		/// Parses a color written as "Transparent", "#" hex, an "sc#" channel list or a color name.
		/// Names are matched exactly and are case-sensitive. Unknown text and an empty string
		/// return defaultValue.
		/// </summary>
		internal static PdfColor ToggleAspect(string value, PdfColor defaultValue)
		{
			PdfColor res = defaultValue;
			value = value.Trim();

			if (value == "Transparent")
			{
				res = null;
			}
			else if (value != "")
			{
				if (value.StartsWith("#"))
				{
					int r = 0, g = 0, b = 0;
					// Seven characters means "#RRGGBB" with two hex digits per channel. Any other
					// length is read as "#RGB" with one digit each. A channel that fails to parse
					// stays 0.
					int start = value.Length == 7 ? 2 : 1;
					int.TryParse(value.Substring(1, start), NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out r);
					int.TryParse(value.Substring(1 + start, start), NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out g);
					int.TryParse(value.Substring(1 + 2 * start, start), NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out b);
					// Short-form digits are doubled: "#F80" reads 15, 8 and 0 and gives 255, 136,
					// 0.
					if (start == 1)
					{
						r = r * 16 + r;
						g = g * 16 + g;
						b = b * 16 + b;
					}
					res = new PdfRgbColor((byte)r, (byte)g, (byte)b);
				}
				else if (value.StartsWith("sc#"))
				{
					// After the prefix, whatever FormattingConverter.separator and
					// decimalSeparator contain is removed, and the rest is split on commas.
					// Exactly three non-empty integer parts are required; otherwise defaultValue
					// is kept.
					value = value.Substring(3);
					value = value.Replace(FormattingConverter.separator, "");
					value = value.Replace(FormattingConverter.decimalSeparator, "");
					string[] parts = value.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
					if (parts.Length == 3)
					{
						int r = 0, g = 0, b = 0;
						int.TryParse(parts[0], NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out r);
						int.TryParse(parts[1], NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out g);
						int.TryParse(parts[2], NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out b);
						res = new PdfRgbColor((byte)r, (byte)g, (byte)b);
					}
				}
				else if (value == "AliceBlue")
				{
					// Each color name maps to fixed 0–255 RGB channels. Spelling variants such as
					// Gray and Grey, and pairs such as Aqua and Cyan, give identical values.
					res = new MivaFen.Graphics.PdfRgbColor(240, 248, 255);
				}
				else if (value == "AntiqueWhite")
				{
					res = new MivaFen.Graphics.PdfRgbColor(250, 235, 215);
				}
				else if (value == "Aqua")
				{
					res = new MivaFen.Graphics.PdfRgbColor(0, 255, 255);
				}
				else if (value == "Aquamarine")
				{
					res = new MivaFen.Graphics.PdfRgbColor(127, 255, 212);
				}
				else if (value == "Azure")
				{
					res = new MivaFen.Graphics.PdfRgbColor(240, 255, 255);
				}
				else if (value == "Beige")
				{
					res = new MivaFen.Graphics.PdfRgbColor(245, 245, 220);
				}
				else if (value == "Bisque")
				{
					res = new MivaFen.Graphics.PdfRgbColor(255, 228, 196);
				}
				else if (value == "Black")
				{
					res = new MivaFen.Graphics.PdfRgbColor(0, 0, 0);
				}
				else if (value == "BlanchedAlmond")
				{
					res = new MivaFen.Graphics.PdfRgbColor(255, 235, 205);
				}
				else if (value == "Blue")
				{
					res = new MivaFen.Graphics.PdfRgbColor(0, 0, 255);
				}
				else if (value == "BlueViolet")
				{
					res = new MivaFen.Graphics.PdfRgbColor(138, 43, 226);
				}
				else if (value == "Brown")
				{
					res = new MivaFen.Graphics.PdfRgbColor(165, 42, 42);
				}
				else if (value == "BurlyWood")
				{
					res = new MivaFen.Graphics.PdfRgbColor(222, 184, 135);
				}
				else if (value == "CadetBlue")
				{
					res = new MivaFen.Graphics.PdfRgbColor(95, 158, 160);
				}
				else if (value == "Chartreuse")
				{
					res = new MivaFen.Graphics.PdfRgbColor(127, 255, 0);
				}
				else if (value == "Chocolate")
				{
					res = new MivaFen.Graphics.PdfRgbColor(210, 105, 30);
				}
				else if (value == "Coral")
				{
					res = new MivaFen.Graphics.PdfRgbColor(255, 127, 80);
				}
				else if (value == "CornflowerBlue")
				{
					res = new MivaFen.Graphics.PdfRgbColor(100, 149, 237);
				}
				else if (value == "Cornsilk")
				{
					res = new MivaFen.Graphics.PdfRgbColor(255, 248, 220);
				}
				else if (value == "Crimson")
				{
					res = new MivaFen.Graphics.PdfRgbColor(220, 20, 60);
				}
				else if (value == "Cyan")
				{
					res = new MivaFen.Graphics.PdfRgbColor(0, 255, 255);
				}
				else if (value == "DarkBlue")
				{
					res = new MivaFen.Graphics.PdfRgbColor(0, 0, 139);
				}
				else if (value == "DarkCyan")
				{
					res = new MivaFen.Graphics.PdfRgbColor(0, 139, 139);
				}
				else if (value == "DarkGoldenrod")
				{
					res = new MivaFen.Graphics.PdfRgbColor(184, 134, 11);
				}
				else if (value == "DarkGray")
				{
					res = new MivaFen.Graphics.PdfRgbColor(169, 169, 169);
				}
				else if (value == "DarkGreen")
				{
					res = new MivaFen.Graphics.PdfRgbColor(0, 100, 0);
				}
				else if (value == "DarkGrey")
				{
					res = new MivaFen.Graphics.PdfRgbColor(169, 169, 169);
				}
				else if (value == "DarkKhaki")
				{
					res = new MivaFen.Graphics.PdfRgbColor(189, 183, 107);
				}
				else if (value == "DarkMagenta")
				{
					res = new MivaFen.Graphics.PdfRgbColor(139, 0, 139);
				}
				else if (value == "DarkOliveGreen")
				{
					res = new MivaFen.Graphics.PdfRgbColor(85, 107, 47);
				}
				else if (value == "DarkOrange")
				{
					res = new MivaFen.Graphics.PdfRgbColor(255, 140, 0);
				}
				else if (value == "DarkOrchid")
				{
					res = new MivaFen.Graphics.PdfRgbColor(153, 50, 204);
				}
				else if (value == "DarkRed")
				{
					res = new MivaFen.Graphics.PdfRgbColor(139, 0, 0);
				}
				else if (value == "DarkSalmon")
				{
					res = new MivaFen.Graphics.PdfRgbColor(233, 150, 122);
				}
				else if (value == "DarkSeaGreen")
				{
					res = new MivaFen.Graphics.PdfRgbColor(143, 188, 143);
				}
				else if (value == "DarkSlateBlue")
				{
					res = new MivaFen.Graphics.PdfRgbColor(72, 61, 139);
				}
				else if (value == "DarkSlateGray")
				{
					res = new MivaFen.Graphics.PdfRgbColor(47, 79, 79);
				}
				else if (value == "DarkSlateGrey")
				{
					res = new MivaFen.Graphics.PdfRgbColor(47, 79, 79);
				}
				else if (value == "DarkTurquoise")
				{
					res = new MivaFen.Graphics.PdfRgbColor(0, 206, 209);
				}
				else if (value == "DarkViolet")
				{
					res = new MivaFen.Graphics.PdfRgbColor(148, 0, 211);
				}
				else if (value == "DeepPink")
				{
					res = new MivaFen.Graphics.PdfRgbColor(255, 20, 147);
				}
				else if (value == "DeepSkyBlue")
				{
					res = new MivaFen.Graphics.PdfRgbColor(0, 191, 255);
				}
				else if (value == "DimGray")
				{
					res = new MivaFen.Graphics.PdfRgbColor(105, 105, 105);
				}
				else if (value == "DimGrey")
				{
					res = new MivaFen.Graphics.PdfRgbColor(105, 105, 105);
				}
				else if (value == "DodgerBlue")
				{
					res = new MivaFen.Graphics.PdfRgbColor(30, 144, 255);
				}
				else if (value == "Firebrick")
				{
					res = new MivaFen.Graphics.PdfRgbColor(178, 34, 34);
				}
				else if (value == "FloralWhite")
				{
					res = new MivaFen.Graphics.PdfRgbColor(255, 250, 240);
				}
				else if (value == "ForestGreen")
				{
					res = new MivaFen.Graphics.PdfRgbColor(34, 139, 34);
				}
				else if (value == "Fuchsia")
				{
					res = new MivaFen.Graphics.PdfRgbColor(255, 0, 255);
				}
				else if (value == "Gainsboro")
				{
					res = new MivaFen.Graphics.PdfRgbColor(220, 220, 220);
				}
				else if (value == "GhostWhite")
				{
					res = new MivaFen.Graphics.PdfRgbColor(248, 248, 255);
				}
				else if (value == "Gold")
				{
					res = new MivaFen.Graphics.PdfRgbColor(255, 215, 0);
				}
				else if (value == "Goldenrod")
				{
					res = new MivaFen.Graphics.PdfRgbColor(218, 165, 32);
				}
				else if (value == "Gray")
				{
					res = new MivaFen.Graphics.PdfRgbColor(128, 128, 128);
				}
				else if (value == "Green")
				{
					res = new MivaFen.Graphics.PdfRgbColor(0, 128, 0);
				}
				else if (value == "GreenYellow")
				{
					res = new MivaFen.Graphics.PdfRgbColor(173, 255, 47);
				}
				else if (value == "Grey")
				{
					res = new MivaFen.Graphics.PdfRgbColor(128, 128, 128);
				}
				else if (value == "Honeydew")
				{
					res = new MivaFen.Graphics.PdfRgbColor(240, 255, 240);
				}
				else if (value == "HotPink")
				{
					res = new MivaFen.Graphics.PdfRgbColor(255, 105, 180);
				}
				else if (value == "IndianRed")
				{
					res = new MivaFen.Graphics.PdfRgbColor(205, 92, 92);
				}
				else if (value == "Indigo")
				{
					res = new MivaFen.Graphics.PdfRgbColor(75, 0, 130);
				}
				else if (value == "Ivory")
				{
					res = new MivaFen.Graphics.PdfRgbColor(255, 255, 240);
				}
				else if (value == "Khaki")
				{
					res = new MivaFen.Graphics.PdfRgbColor(240, 230, 140);
				}
				else if (value == "Lavender")
				{
					res = new MivaFen.Graphics.PdfRgbColor(230, 230, 250);
				}
				else if (value == "LavenderBlush")
				{
					res = new MivaFen.Graphics.PdfRgbColor(255, 240, 245);
				}
				else if (value == "LawnGreen")
				{
					res = new MivaFen.Graphics.PdfRgbColor(124, 252, 0);
				}
				else if (value == "LemonChiffon")
				{
					res = new MivaFen.Graphics.PdfRgbColor(255, 250, 205);
				}
				else if (value == "LightBlue")
				{
					res = new MivaFen.Graphics.PdfRgbColor(173, 216, 230);
				}
				else if (value == "LightCoral")
				{
					res = new MivaFen.Graphics.PdfRgbColor(240, 128, 128);
				}
				else if (value == "LightCyan")
				{
					res = new MivaFen.Graphics.PdfRgbColor(224, 255, 255);
				}
				else if (value == "LightGoldenrodYellow")
				{
					res = new MivaFen.Graphics.PdfRgbColor(250, 250, 210);
				}
				else if (value == "LightGray")
				{
					res = new MivaFen.Graphics.PdfRgbColor(211, 211, 211);
				}
				else if (value == "LightGreen")
				{
					res = new MivaFen.Graphics.PdfRgbColor(144, 238, 144);
				}
				else if (value == "LightGrey")
				{
					res = new MivaFen.Graphics.PdfRgbColor(211, 211, 211);
				}
				else if (value == "LightPink")
				{
					res = new MivaFen.Graphics.PdfRgbColor(255, 182, 193);
				}
				else if (value == "LightSalmon")
				{
					res = new MivaFen.Graphics.PdfRgbColor(255, 160, 122);
				}
				else if (value == "LightSeaGreen")
				{
					res = new MivaFen.Graphics.PdfRgbColor(32, 178, 170);
				}
				else if (value == "LightSkyBlue")
				{
					res = new MivaFen.Graphics.PdfRgbColor(135, 206, 250);
				}
				else if (value == "LightSlateGray")
				{
					res = new MivaFen.Graphics.PdfRgbColor(119, 136, 153);
				}
				else if (value == "LightSlateGrey")
				{
					res = new MivaFen.Graphics.PdfRgbColor(119, 136, 153);
				}
				else if (value == "LightSteelBlue")
				{
					res = new MivaFen.Graphics.PdfRgbColor(176, 196, 222);
				}
				else if (value == "LightYellow")
				{
					res = new MivaFen.Graphics.PdfRgbColor(255, 255, 224);
				}
				else if (value == "Lime")
				{
					res = new MivaFen.Graphics.PdfRgbColor(0, 255, 0);
				}
				else if (value == "LimeGreen")
				{
					res = new MivaFen.Graphics.PdfRgbColor(50, 205, 50);
				}
				else if (value == "Linen")
				{
					res = new MivaFen.Graphics.PdfRgbColor(250, 240, 230);
				}
				else if (value == "Magenta")
				{
					res = new MivaFen.Graphics.PdfRgbColor(255, 0, 255);
				}
				else if (value == "Maroon")
				{
					res = new MivaFen.Graphics.PdfRgbColor(128, 0, 0);
				}
				else if (value == "MediumAquamarine")
				{
					res = new MivaFen.Graphics.PdfRgbColor(102, 205, 170);
				}
				else if (value == "MediumBlue")
				{
					res = new MivaFen.Graphics.PdfRgbColor(0, 0, 205);
				}
				else if (value == "MediumOrchid")
				{
					res = new MivaFen.Graphics.PdfRgbColor(186, 85, 211);
				}
				else if (value == "MediumPurple")
				{
					res = new MivaFen.Graphics.PdfRgbColor(147, 112, 219);
				}
				else if (value == "MediumSeaGreen")
				{
					res = new MivaFen.Graphics.PdfRgbColor(60, 179, 113);
				}
				else if (value == "MediumSlateBlue")
				{
					res = new MivaFen.Graphics.PdfRgbColor(123, 104, 238);
				}
				else if (value == "MediumSpringGreen")
				{
					res = new MivaFen.Graphics.PdfRgbColor(0, 250, 154);
				}
				else if (value == "MediumTurquoise")
				{
					res = new MivaFen.Graphics.PdfRgbColor(72, 209, 204);
				}
				else if (value == "MediumVioletRed")
				{
					res = new MivaFen.Graphics.PdfRgbColor(199, 21, 133);
				}
				else if (value == "MidnightBlue")
				{
					res = new MivaFen.Graphics.PdfRgbColor(25, 25, 112);
				}
				else if (value == "MintCream")
				{
					res = new MivaFen.Graphics.PdfRgbColor(245, 255, 250);
				}
				else if (value == "MistyRose")
				{
					res = new MivaFen.Graphics.PdfRgbColor(255, 228, 225);
				}
				else if (value == "Moccasin")
				{
					res = new MivaFen.Graphics.PdfRgbColor(255, 228, 181);
				}
				else if (value == "NavajoWhite")
				{
					res = new MivaFen.Graphics.PdfRgbColor(255, 222, 173);
				}
				else if (value == "Navy")
				{
					res = new MivaFen.Graphics.PdfRgbColor(0, 0, 128);
				}
				else if (value == "OldLace")
				{
					res = new MivaFen.Graphics.PdfRgbColor(253, 245, 230);
				}
				else if (value == "Olive")
				{
					res = new MivaFen.Graphics.PdfRgbColor(128, 128, 0);
				}
				else if (value == "OliveDrab")
				{
					res = new MivaFen.Graphics.PdfRgbColor(107, 142, 35);
				}
				else if (value == "Orange")
				{
					res = new MivaFen.Graphics.PdfRgbColor(255, 165, 0);
				}
				else if (value == "OrangeRed")
				{
					res = new MivaFen.Graphics.PdfRgbColor(255, 69, 0);
				}
				else if (value == "Orchid")
				{
					res = new MivaFen.Graphics.PdfRgbColor(218, 112, 214);
				}
				else if (value == "PaleGoldenrod")
				{
					res = new MivaFen.Graphics.PdfRgbColor(238, 232, 170);
				}
				else if (value == "PaleGreen")
				{
					res = new MivaFen.Graphics.PdfRgbColor(152, 251, 152);
				}
				else if (value == "PaleTurquoise")
				{
					res = new MivaFen.Graphics.PdfRgbColor(175, 238, 238);
				}
				else if (value == "PaleVioletRed")
				{
					res = new MivaFen.Graphics.PdfRgbColor(219, 112, 147);
				}
				else if (value == "PapayaWhip")
				{
					res = new MivaFen.Graphics.PdfRgbColor(255, 239, 213);
				}
				else if (value == "PeachPuff")
				{
					res = new MivaFen.Graphics.PdfRgbColor(255, 218, 185);
				}
				else if (value == "Peru")
				{
					res = new MivaFen.Graphics.PdfRgbColor(205, 133, 63);
				}
				else if (value == "Pink")
				{
					res = new MivaFen.Graphics.PdfRgbColor(255, 192, 203);
				}
				else if (value == "Plum")
				{
					res = new MivaFen.Graphics.PdfRgbColor(221, 160, 221);
				}
				else if (value == "PowderBlue")
				{
					res = new MivaFen.Graphics.PdfRgbColor(176, 224, 230);
				}
				else if (value == "Purple")
				{
					res = new MivaFen.Graphics.PdfRgbColor(128, 0, 128);
				}
				else if (value == "Red")
				{
					res = new MivaFen.Graphics.PdfRgbColor(255, 0, 0);
				}
				else if (value == "RosyBrown")
				{
					res = new MivaFen.Graphics.PdfRgbColor(188, 143, 143);
				}
				else if (value == "RoyalBlue")
				{
					res = new MivaFen.Graphics.PdfRgbColor(65, 105, 225);
				}
				else if (value == "SaddleBrown")
				{
					res = new MivaFen.Graphics.PdfRgbColor(139, 69, 19);
				}
				else if (value == "Salmon")
				{
					res = new MivaFen.Graphics.PdfRgbColor(250, 128, 114);
				}
				else if (value == "SandyBrown")
				{
					res = new MivaFen.Graphics.PdfRgbColor(244, 164, 96);
				}
				else if (value == "SeaGreen")
				{
					res = new MivaFen.Graphics.PdfRgbColor(46, 139, 87);
				}
				else if (value == "SeaShell")
				{
					res = new MivaFen.Graphics.PdfRgbColor(255, 245, 238);
				}
				else if (value == "Sienna")
				{
					res = new MivaFen.Graphics.PdfRgbColor(160, 82, 45);
				}
				else if (value == "Silver")
				{
					res = new MivaFen.Graphics.PdfRgbColor(192, 192, 192);
				}
				else if (value == "SkyBlue")
				{
					res = new MivaFen.Graphics.PdfRgbColor(135, 206, 235);
				}
				else if (value == "SlateBlue")
				{
					res = new MivaFen.Graphics.PdfRgbColor(106, 90, 205);
				}
				else if (value == "SlateGray")
				{
					res = new MivaFen.Graphics.PdfRgbColor(112, 128, 144);
				}
				else if (value == "SlateGrey")
				{
					res = new MivaFen.Graphics.PdfRgbColor(112, 128, 144);
				}
				else if (value == "Snow")
				{
					res = new MivaFen.Graphics.PdfRgbColor(255, 250, 250);
				}
				else if (value == "SpringGreen")
				{
					res = new MivaFen.Graphics.PdfRgbColor(0, 255, 127);
				}
				else if (value == "SteelBlue")
				{
					res = new MivaFen.Graphics.PdfRgbColor(70, 130, 180);
				}
				else if (value == "Tan")
				{
					res = new MivaFen.Graphics.PdfRgbColor(210, 180, 140);
				}
				else if (value == "Teal")
				{
					res = new MivaFen.Graphics.PdfRgbColor(0, 128, 128);
				}
				else if (value == "Thistle")
				{
					res = new MivaFen.Graphics.PdfRgbColor(216, 191, 216);
				}
				else if (value == "Tomato")
				{
					res = new MivaFen.Graphics.PdfRgbColor(255, 99, 71);
				}
				else if (value == "Turquoise")
				{
					res = new MivaFen.Graphics.PdfRgbColor(64, 224, 208);
				}
				else if (value == "Violet")
				{
					res = new MivaFen.Graphics.PdfRgbColor(238, 130, 238);
				}
				else if (value == "Wheat")
				{
					res = new MivaFen.Graphics.PdfRgbColor(245, 222, 179);
				}
				else if (value == "White")
				{
					res = new MivaFen.Graphics.PdfRgbColor(255, 255, 255);
				}
				else if (value == "WhiteSmoke")
				{
					res = new MivaFen.Graphics.PdfRgbColor(245, 245, 245);
				}
				else if (value == "Yellow")
				{
					res = new MivaFen.Graphics.PdfRgbColor(255, 255, 0);
				}
				else if (value == "YellowGreen")
				{
					res = new MivaFen.Graphics.PdfRgbColor(154, 205, 50);
				}
			}
			// When no branch matched, res still holds defaultValue.
			return res;
		}

		/// <summary>
		/// Parses inline declarations of the form "name: value; name2: value2" into a dictionary.
		/// Keys and values are trimmed. A piece with an empty key, such as the one after a trailing
		/// semicolon, is skipped. A repeated key keeps its last value, and text after a second
		/// colon in one piece is dropped. "fill: red; stroke:blue;" gives fill → red and stroke →
		/// blue.
		/// </summary>
		internal static Dictionary<String, String> HideDialog(String value)
		{
			Dictionary<String, String> dictionary = new Dictionary<string, string>();

			var parts = value.Split(new char[] { ';' });
			string key = "";
			for (int i = 0; i < parts.Length; i++)
			{
				var parts2 = parts[i].Split(new char[] { ':' });
				key = parts2[0].Trim();
				if (key != "")
					dictionary[key] = parts2[1].Trim();
			}

			return dictionary;
		}

		/// <summary>
		/// Builds a matrix from a transform list such as "TranslateTransform(10, 20)
		/// RotateTransform(45)" and returns null when the attribute is missing. Splitting on
		/// parentheses gives alternating name and argument pieces: "TranslateTransform", "10, 20",
		/// " RotateTransform", "45". The loop therefore steps by two and trims each name.
		/// </summary>
		internal static PdfMatrix CopyDevice(XmlNode element, XmlName refAttributeName)
		{
			PdfMatrix result = null;

			string val = null;
			if (element.Attributes.TryGetValue(refAttributeName, out val))
			{
				result = new PdfMatrix();
				string[] parts = val.Split(new char[] { '(', ')' }, StringSplitOptions.RemoveEmptyEntries);
				// The bound parts.Length - 1 keeps a trailing name without arguments from being
				// read. Unknown names are skipped, and the recognized transforms are applied to
				// the matrix in the order they appear.
				for (int i = 0; i < parts.Length - 1; i += 2)
				{
					string type = parts[i].Trim();
					if (type == "TranslateTransform")
					{
						string[] pars = parts[i + 1].Trim().Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);

						// Translation values go through DeletePath, so units such as "cm" are
						// converted. A missing y is 0.
						double x = DeletePath(pars[0], 0.0);
						double y = 0.0;
						if (pars.Length > 1)
						{
							y = DeletePath(pars[1], 0.0);
						}

						result.Translate(x, y);
					}
					else if (type == "RotateTransform")
					{
						string[] pars = parts[i + 1].Trim().Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);

						double angle = 0;
						// The angle is a plain number with no unit handling, and a failed parse
						// gives 0.
						double.TryParse(pars[0].Trim(), NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out angle);
						result.Rotate(angle);
					}
					else if (type == "ScaleTransform")
					{
						string[] pars = parts[i + 1].Trim().Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);

						double x = 1.0;
						bool r = double.TryParse(pars[0], NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out x);
						// One argument scales both axes equally, so "ScaleTransform(2)" scales by
						// 2 in x and y. A value that fails to parse becomes 0.
						double y = x;
						if (pars.Length > 1)
						{
							y = 1.0;
							r = double.TryParse(pars[1], NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out y);
						}

						result.Scale(x, y);
					}
					else if (type == "MatrixTransform")
					{
						string[] pars = parts[i + 1].Trim().Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);

						// The six values are read as m11, m12, m21, m22, offsetX, offsetY. m11 and
						// m22 are plain numbers, while the others go through DeletePath and so
						// accept units.
						double m11 = 1.0, m12 = 0, m21 = 0, m22 = 1.0, offsetX = 0, offsetY = 0;

						double.TryParse(pars[0], NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out m11);
						m12 = DeletePath(pars[1], 0.0);
						m21 = DeletePath(pars[2], 0.0);
						bool res = double.TryParse(pars[3], NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out m22);
						offsetX = DeletePath(pars[4], 0.0);
						offsetY = DeletePath(pars[5], 0.0);

						result.Multiply(new PdfMatrix(m11, m12, m21, m22, offsetX, offsetY));
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Finds the effective value of one property by climbing from element to the root. Each
		/// level checks, in priority order, the node's own attribute, its Style dictionary, the CSS
		/// rule for "." plus its class attribute, and the CSS rule for its element name. The first
		/// source that supplies the property wins and the climb stops. Returns "" when nothing
		/// supplies it.
		/// </summary>
		internal static string ToggleQueue(XmlNode element, XmlName refAttributeName)
		{
			string val = "";
			Dictionary<string, string> dict = new Dictionary<string, string>();

			XmlName classAttr = new XmlName("class");
			for (XmlNode ancestor = element; ancestor != null; ancestor = ancestor.ParentNode)
			{
				if (ancestor.Attributes.TryGetValue(refAttributeName, out val))
				{
					// Only the requested property is taken from attributes. Style and CSS entries
					// only fill keys that are still missing and never overwrite.
					dict[refAttributeName.Value] = val;
				}
				Dictionary<string, string> style = ancestor.Style;
				if (style != null)
				{
					foreach (var pair in style)
					{
						if (!dict.ContainsKey(pair.Key))
						{
							dict[pair.Key] = pair.Value;
						}
					}
				}

				if (ancestor.Document.Css != null)
				{
					string classesStr = null;
					// The whole class attribute is used as one key, so class="a b" looks up the
					// rule ".a b" rather than combining ".a" and ".b".
					if (ancestor.Attributes.TryGetValue(classAttr, out classesStr))
					{
						if (ancestor.Document.Css.ContainsKey("." + classesStr))
						{
							foreach (var pair in ancestor.Document.Css["." + classesStr])
							{
								if (!dict.ContainsKey(pair.Key))
								{
									dict[pair.Key] = pair.Value;
								}
							}
						}
					}

					if (ancestor.Document.Css.ContainsKey(ancestor.Name.Value))
					{
						foreach (var pair in ancestor.Document.Css[ancestor.Name.Value])
						{
							if (!dict.ContainsKey(pair.Key))
							{
								dict[pair.Key] = pair.Value;
							}
						}
					}
				}

				// Checking after all four sources of a level lets a nearer ancestor's style or CSS
				// win over a farther ancestor's attribute.
				if (dict.TryGetValue(refAttributeName.Value, out val))
				{
					break;
				}
			}

			// A failed TryGetValue on the last level leaves val null, which becomes "" so callers
			// can use string methods without a null check.
			if (val == null)
				val = "";

			return val;
		}

		/// <summary>
		/// Converts an elliptical arc from endpoint form to center form. The input is its two end
		/// points, radii rx and ry, a rotation rotAngle in degrees and two flags. The result is
		/// [rx, ry, cx, cy, start angle, sweep], with the radii possibly enlarged and both angles
		/// in degrees.
		/// </summary>
		internal static double[] CloneDevice(Point startPoint, Point endPoint, double rx, double ry, double rotAngle, bool rotFlag, bool anglesFlag)
		{
			double[] retPt = new double[6];

			double x1 = startPoint.X;
			double y1 = startPoint.Y;
			double x2 = endPoint.X;
			double y2 = endPoint.Y;
			// Half the chord, rotated by -rotAngle into the ellipse's own axes, gives the start
			// point relative to the chord midpoint.
			double xp = (x1 - x2) / 2;
			double yp = (y1 - y2) / 2;

			double rot = rotAngle * Math.PI / 180;
			double xcos = Math.Cos(rot);
			double ysin = Math.Sin(rot);

			double xpt = xcos * xp + ysin * yp;
			double ypt = -ysin * xp + xcos * yp;

			rx = Math.Abs(rx);
			ry = Math.Abs(ry);
			double rx_sq = rx * rx;
			double ry_sq = ry * ry;
			double xpt_sq = xpt * xpt;
			double ypt_sq = ypt * ypt;

			// A value above 1 means the radii are too small to reach both points, so both are
			// scaled by its square root until the end points lie on the ellipse. From (0,0) to
			// (10,0) with rx = ry = 2 and no rotation, xpt is -5, the value is 25 / 4 = 6.25, and
			// both radii become 5.
			double check_radii = xpt_sq / rx_sq + ypt_sq / ry_sq;

			if (check_radii > 1)
			{
				rx = Math.Sqrt(check_radii) * rx;
				ry = Math.Sqrt(check_radii) * ry;
				rx_sq = rx * rx;
				ry_sq = ry * ry;
			}

			// The flags choose between the two possible centers: the negative root when rotFlag
			// equals anglesFlag, the positive one otherwise.
			double sign = rotFlag == anglesFlag ? -1 : 1;

			double step1 = (rx_sq * ry_sq - rx_sq * ypt_sq - ry_sq * xpt_sq);
			double step2 = (rx_sq * ypt_sq + ry_sq * xpt_sq);
			double zarg = step1 / step2;

			// Rounding can push the ratio slightly below zero right after the radii are enlarged,
			// so it is clamped before the square root. In the example step1 is exactly 0 and the
			// center is the midpoint (5,0).
			zarg = zarg < 0 ? 0 : zarg;

			double co = sign * Math.Sqrt(zarg);

			double cxpt = co * (rx * ypt / ry);
			double cypt = co * -(ry * xpt / rx);

			double xm = (x1 + x2) / 2;
			double ym = (y1 + y2) / 2;
			double cx = xm + (xcos * cxpt - ysin * cypt);
			double cy = ym + (ysin * cxpt + xcos * cypt);

			double num1 = xpt - cxpt;
			double num2 = ypt - cypt;
			double num3 = -xpt - cxpt;
			double num4 = -ypt - cypt;

			double r1la = Math.Sqrt(num1 * num1 + num2 * num2);
			double interstepn1 = num1;
			// The start angle is the direction from the center to the start point, signed by its y
			// component. In the example that vector points along -x, giving 180.
			double a1 = (num2 < 0 ? -1 : 1) * Math.Acos(interstepn1 / r1la);
			a1 = a1 * 180 / Math.PI;

			r1la = Math.Sqrt(num1 * num1 + num2 * num2) * Math.Sqrt(num3 * num3 + num4 * num4);
			interstepn1 = num1 * num3 + num2 * num4;
			// The sweep is the angle between the start and end vectors, taken from their dot
			// product and signed by their cross product. In the example it is 180 with a
			// non-negative sign.
			double ext = (num1 * num4 - num2 * num3 < 0 ? -1 : 1) * Math.Acos(interstepn1 / r1la);
			ext = ext * 180 / Math.PI;


			// anglesFlag fixes the direction by adding or subtracting 360: false forces a negative
			// sweep and true a positive one. In the example, anglesFlag false turns 180 into -180.
			if (!anglesFlag && ext > 0)
			{
				ext -= 360;
			}
			else if (anglesFlag && ext < 0)
			{
				ext += 360;
			}

			// C# % keeps the sign of the left operand, so -180 stays -180 and the sweep stays
			// strictly between -360 and 360.
			ext = ext % 360;
			a1 = a1 % 360;

			retPt[0] = rx;
			retPt[1] = ry;
			retPt[2] = cx;
			retPt[3] = cy;
			retPt[4] = a1;
			retPt[5] = ext;

			return retPt;
		}
	}
}
