/*
 * Resolves attribute values from a parsed XML markup tree into the Pdf drawing objects: colours,
 * gradient shadings, pens and brushes, images with optional soft masks, transform matrices and
 * elliptical arc parameters. Most lookups start at an element and climb its ParentNode chain. Some
 * climb to inherit an attribute through UncheckAssembly, which layers direct attributes, inline
 * Style entries and the document's Css. Others climb to find a named resource node among an
 * ancestor's children or inside an se:StateGroupsManager child. Gradient colours flow from
 * QuoteEmulator through SelectDatabase to ClearView or AddPackage, which build their colour
 * function with PublishTreeNode, while number and colour text goes through UnregisterActivator and
 * InsertToolbox using the invariant culture. AllocatePlugin and SelectDatabase write attributes
 * onto the nodes they find, so results over a shared tree depend on the order of calls.
 */
using MivaFen.Core.Xml;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using MivaFen.Graphics;
using MivaFen;

namespace MivaFen.Wpf
{
	/// <subject>Contexts</subject>
	/// <summary>
	/// Represents a class that provides methods to work with Avalon context.
	/// </summary>
	class TemplateContext
	{
		/// <summary>
		/// Returns component by se:StateGroup.
		/// </summary>
		/// <param name="element">The element.</param>
		/// <param name="name">The attribute name.</param>
		internal static XmlNode AllocatePlugin(XmlNode element, XmlName name)
		{
			// Stays null unless a match is found; a null result also skips the attribute copying
			// at the end.
			XmlNode node = null;

			// Candidates are matched on this namespaced Name attribute, not on the attribute
			// passed in as name.
			XmlName seName = new XmlName("{http://schemas.microsoft.com/expression/blend/2008}Name");

			string seNameValue = null;

			// The reference is read only from the element's own attributes, never inherited; a
			// missing attribute skips the search and returns null.
			if (element.Attributes.TryGetValue(name, out seNameValue))
			{
				// A value with this prefix loses its first four characters and its last character
				// before it is compared.
				if (seNameValue.StartsWith("{x:Static se:StateGroupsManager."))
				{
					seNameValue = seNameValue.Substring(4, seNameValue.Length - 5);
				}

				// A leading # is dropped, so "#Panel" is compared as "Panel".
				if (seNameValue.StartsWith("#"))
				{
					seNameValue = seNameValue.Substring(1);
				}

				// Get relative node.
				XmlNode relativeNode = element.ParentNode;
				// Climbs from the parent towards the root. The first ancestor level that yields a
				// match ends the climb, so a nearer resource hides a farther one with the same
				// name.
				while (relativeNode != null)
				{
					// At this level only children named se:StateGroupsManager are examined, and
					// the candidates are their own children, never the level's direct children.
					for (int i = 0; i < relativeNode.ChildNodes.Count; i++)
					{
						if (relativeNode.ChildNodes[i].Name.Value == "se:StateGroupsManager")
						{
							XmlNode StateGroupsManagerNode = relativeNode.ChildNodes[i];
							for (int j = 0; j < StateGroupsManagerNode.ChildNodes.Count ; j++)
							{
								string seNameTempValue = null;
								bool seNameTempValueFound = StateGroupsManagerNode.ChildNodes[j].Attributes.TryGetValue(seName, out seNameTempValue);

								if (seNameTempValue == seNameValue)
								{
									node = StateGroupsManagerNode.ChildNodes[j];
									// This break leaves only the j loop and the scan of the level
									// goes on. If several se:StateGroupsManager children of one
									// ancestor hold a match, the last one scanned is kept.
									break;
								}
							}
						}
					}

					// A match at this level stops the climb before the grandparent is examined.
					if (node != null)
					{
						break;
					}

					relativeNode = relativeNode.ParentNode;
				}
			}

			XmlName irColor = new XmlName("se:IRColor");
			// Copies se:IRColor from the referring element onto the found node, overwriting any
			// value there; the found node is shared, so later readers see the last referrer's
			// value.
			if (node != null && element.Attributes.ContainsKey(irColor))
			{
				node.Attributes[irColor] = element.Attributes[irColor];
			}

			XmlName isDarkColor = new XmlName("se:IsDarkColor");
			// se:IsDarkColor is copied in the same way and under the same condition.
			if (node != null && element.Attributes.ContainsKey(isDarkColor))
			{
				node.Attributes[isDarkColor] = element.Attributes[isDarkColor];
			}

			return node;
		}

		/// <summary>
		/// Finds a node whose element name is nodeName and whose namespaced Name equals the
		/// reference held in attribute name. Each ancestor level is searched both among its direct
		/// children and among the children of any se:StateGroupsManager child. Unlike
		/// AllocatePlugin, the reference is read through UncheckAssembly, so it may come from an
		/// ancestor, a Style entry or the Css, and nothing is copied onto the result. Returns null
		/// for an empty or unmatched reference.
		/// </summary>
		internal static XmlNode RegisterTemplate(XmlNode element, XmlName name, string nodeName)
		{
			XmlNode childNode = null;

			XmlName seName = new XmlName("{http://schemas.microsoft.com/expression/blend/2008}Name");

			// UncheckAssembly returns an empty string rather than null when nothing supplies the
			// attribute; the next check turns that into a null result.
			string seNameValue = UncheckAssembly(element, name);
			if(!string.IsNullOrEmpty(seNameValue))
			{
				// The same prefix and # trimming as in AllocatePlugin is applied before matching.
				if (seNameValue.StartsWith("{x:Static se:StateGroupsManager."))
				{
					seNameValue = seNameValue.Substring(4, seNameValue.Length - 5);
				}

				if (seNameValue.StartsWith("#"))
				{
					seNameValue = seNameValue.Substring(1);
				}

				// Get relative node.
				XmlNode relativeNode = element.ParentNode;
				while (relativeNode != null)
				{
					for (int i = 0; i < relativeNode.ChildNodes.Count; i++)
					{
						// A direct child qualifies only when both its element name and its Name
						// attribute match.
						if (relativeNode.ChildNodes[i].Name.Value == nodeName)
						{
							string seNameTempValueFound = null;
							bool seNameTempValueFound1 = relativeNode.ChildNodes[i].Attributes.TryGetValue(seName, out seNameTempValueFound);
							if (seNameTempValueFound == seNameValue)
							{
								childNode = relativeNode.ChildNodes[i];
								// This break ends the scan of the whole level, so a direct child
								// found here is returned even if a later sibling would also match.
								break;
							}
						}
						
						// Entries one level inside an se:StateGroupsManager child are candidates
						// too, tested by element name and Name in the same way.
						if (relativeNode.ChildNodes[i].Name.Value == "se:StateGroupsManager")
						{
							XmlNode StateGroupsManagerNode = relativeNode.ChildNodes[i];
							for (int j = 0; j < StateGroupsManagerNode.ChildNodes.Count ; j++)
							{
								string seNameTempValue = null;
								bool seNameTempValueFound = StateGroupsManagerNode.ChildNodes[j].Attributes.TryGetValue(seName, out seNameTempValue);

								if (StateGroupsManagerNode.ChildNodes[j].Name.Value == nodeName)
								{
									if (seNameTempValue == seNameValue)
									{
										childNode = StateGroupsManagerNode.ChildNodes[j];
										// This break leaves only the j loop, so a later direct
										// child or manager entry on the same level can still
										// replace childNode.
										break;
									}
								}
							}
						}
					}

					// Stops climbing as soon as any level produced a node.
					if (childNode != null)
					{
						break;
					}

					relativeNode = relativeNode.ParentNode;
				}
			}

			return childNode;
		}

		/// <summary>
		/// Returns child visual state of se:VisualStateManager node.
		/// </summary>
		/// <param name="element">The element.</param>
		/// <param name="name">The attribute name.</param>
		internal static XmlNode UnregisterPane(XmlNode element, XmlName name)
		{
			XmlNode node = null;
			XmlName seName = new XmlName("{http://schemas.microsoft.com/expression/blend/2008}Name");

			string seNameValue = null;

			// Works like RegisterTemplate with the node name fixed to se:VisualState, except that
			// the reference is read only from the element's own attribute and not through
			// UncheckAssembly.
			if (element.Attributes.TryGetValue(name, out seNameValue))
			{
				if (seNameValue.StartsWith("{x:Static se:StateGroupsManager."))
				{
					seNameValue = seNameValue.Substring(4, seNameValue.Length - 5);
				}

				if (seNameValue.StartsWith("#"))
				{
					seNameValue = seNameValue.Substring(1);
				}

				// Get relative node.
				XmlNode relativeNode = element.ParentNode;
				while (relativeNode != null)
				{
					for (int i = 0; i < relativeNode.ChildNodes.Count; i++)
					{
						// A direct se:VisualState child with the matching Name ends the scan of
						// this level at the break below.
						if(relativeNode.ChildNodes[i].Name.Value == "se:VisualState")
						{
							string seNameTempValueFound = null;
							bool seNameTempValueFound1 = relativeNode.ChildNodes[i].Attributes.TryGetValue(seName, out seNameTempValueFound);
							if (seNameTempValueFound == seNameValue)
							{
								node = relativeNode.ChildNodes[i];
								break;
							}
						}
							
						// se:VisualState entries inside an se:StateGroupsManager child are also
						// candidates, but their break leaves only the j loop.
						if (relativeNode.ChildNodes[i].Name.Value == "se:StateGroupsManager")
						{
							XmlNode StateGroupsManagerNode = relativeNode.ChildNodes[i];

							for (int j = 0; j < StateGroupsManagerNode.ChildNodes.Count ; j++)
							{
								string seNameTempValue = null;
								bool seNameTempValueFound = StateGroupsManagerNode.ChildNodes[j].Attributes.TryGetValue(seName, out seNameTempValue);

								if (StateGroupsManagerNode.ChildNodes[j].Name.Value == "se:VisualState")
								{
									if (seNameTempValue == seNameValue)
									{
										node = StateGroupsManagerNode.ChildNodes[j];
										break;
									}
								}
							}
						}
					}

					// The nearest ancestor level with a match wins; higher levels are not
					// examined.
					if (node != null)
					{
						break;
					}

					relativeNode = relativeNode.ParentNode;
				}
			}

			return node;
		}

		/// <summary>
		/// Returns the numeric value of the attribute, with percentages divided by 100.
		/// </summary>
		/// <param name="element">The element.</param>
		/// <param name="name">The attribute name.</param>
		internal static double DisposeMemory(XmlNode element, XmlName name)
		{
			// 1 is returned when the value is missing, empty or fails to parse.
			double value = 1;

			// The value is resolved through UncheckAssembly, so it may be inherited or come from a
			// style.
			string valueString = UncheckAssembly(element, name);
			if(!string.IsNullOrEmpty(valueString))
			{
				double d = 1;
				// A trailing % sets the divisor to 100: "40%" parses 40 and returns 0.4, while
				// "0.4" returns 0.4 directly.
				if (valueString.EndsWith("%"))
				{
					d = 100;
					valueString = valueString.Substring(0, valueString.Length - 1);
				}

				// Parsing uses the invariant culture, so a decimal comma as in "0,5" fails and the
				// result falls back to 1.
				if (!Double.TryParse(valueString, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
				{
					value = 1;
				}
				else
				{
					value /= d;
				}
			}

			return value;
		}

		/// <summary>
		/// Loads the image referenced by the attribute.
		/// </summary>
		/// <param name="element">The element.</param>
		/// <param name="name">The name.</param>
		/// <param name="basePath">The base path of image files.</param>
		internal static PdfImage CloseDomain(XmlNode element, XmlName name, string basePath)
		{
			// Stays null when the attribute is missing, the format is not recognised or the file
			// does not exist.
			PdfImage image = null;

			XmlName seName = new XmlName("{http://schemas.microsoft.com/expression/blend/2008}Name");

			string uri = null;
			if (element.Attributes.TryGetValue(name, out uri))
			{
				// For inline data, the text before the first comma is the type label and the rest
				// is base64. A value with no comma yields no image.
				if (uri.StartsWith("{x:Static se:Imager.Create64}"))
				{
					int index = uri.IndexOf(",");
					if (index != -1)
					{
						string imageType = uri.Substring(0, index);
						string byteValue = uri.Substring(index + 1);

						// Convert.FromBase64String throws FormatException on malformed data, and
						// nothing in this method catches it.
						var stream = new MemoryStream(Convert.FromBase64String(byteValue));
						// The label is searched for PNG and then for JPEG; if both appear, the
						// JPEG decoder runs second and its image is kept.
						if (imageType.IndexOf("PNG") != -1)
						{
							image = new PdfPngImage(stream);
						}
						if (imageType.IndexOf("JPEG") != -1)
						{
							image = new PdfJpegImage(stream);
						}
					}	
				}
				else if (!uri.StartsWith("<"))
				{
					// basePath is prepended as is, with no separator added: "img/" plus "a.png"
					// gives "img/a.png".
					if(basePath != null)
					{
						uri = basePath + uri;
					}

					// The whole file is read into memory. The extension tests are case-sensitive,
					// so "A.PNG" matches neither decoder and the result is null.
					if (File.Exists(uri))
					{
						var stream = new MemoryStream(File.ReadAllBytes(uri));

						if (uri.EndsWith(".png"))
						{
							image = new PdfPngImage(stream);
						}

						if (uri.EndsWith(".jpeg") || uri.EndsWith(".jpg"))
						{
							image = new PdfJpegImage(stream);
						}
					}
				}
			}

			if(image != null)
			{
				// Only a loaded image looks for a mask. RegisterTemplate finds an se:IRColor node
				// named by the inherited se:IRColor attribute, and if that node's first child is
				// se:Mask, the mask is loaded recursively through the same attribute name and
				// basePath.
				XmlNode source = RegisterTemplate(element, new XmlName("se:IRColor"), "se:IRColor");
				if (source != null)
				{
					if (source.ChildNodes.Count > 0)
					{
						if (source.ChildNodes[0].Name.Value == "se:Mask")
						{
							var maskImage = CloseDomain(source.ChildNodes[0], name, basePath);
							if (maskImage != null)
							{
								// The mask is attached only when it is an 8-bit image with a
								// single colour component; any other mask is dropped and the image
								// is returned without one.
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
		/// Returns the gradient node referenced by the attribute.
		/// </summary>
		/// <param name="element">The element.</param>
		/// <param name="attributeName">The attribute name.</param>
		internal static XmlNode SelectDatabase(XmlNode element, XmlName attributeName)
		{
			// Null when the attribute is missing or no se:Theme or se:Class with that Name is
			// found on any ancestor level.
			XmlNode response = null;

			XmlName seName = new XmlName("{http://schemas.microsoft.com/expression/blend/2008}Name");

			string name = null;
			if (element.Attributes.TryGetValue(attributeName, out name))
			{
				// The same prefix and # trimming as in AllocatePlugin is applied to the reference.
				if (name.StartsWith("{x:Static se:StateGroupsManager."))
				{
					name = name.Substring(4, name.Length - 5);
				}

				if (name.StartsWith("#"))
				{
					name = name.Substring(1);
				}

				// Get relative node.
				XmlNode relativeNode = element.ParentNode;
				while (relativeNode != null)
				{
					for (int i = 0; i < relativeNode.ChildNodes.Count; i++)
					{
						// A direct se:Theme or se:Class child with the matching Name ends the scan
						// of this level at the break below.
						if (relativeNode.ChildNodes[i].Name.Value == "se:Theme" || relativeNode.ChildNodes[i].Name.Value == "se:Class")
						{
							string seNameTempValueFound = null;
							bool seNameTempValueFound1 = relativeNode.ChildNodes[i].Attributes.TryGetValue(seName, out seNameTempValueFound);
							if (seNameTempValueFound == name)
							{
								response = relativeNode.ChildNodes[i];
								break;
							}
						}

						// Theme and class nodes inside an se:StateGroupsManager child are also
						// candidates; their break leaves only the j loop, so a later match on the
						// same level replaces response.
						if (relativeNode.ChildNodes[i].Name.Value == "se:StateGroupsManager")
						{
							XmlNode ThemesManagerNode = relativeNode.ChildNodes[i];

							for (int j = 0; j < ThemesManagerNode.ChildNodes.Count ; j++)
							{
								string seNameTempValue = null;
								bool seNameTempValueFound = ThemesManagerNode.ChildNodes[j].Attributes.TryGetValue(seName, out seNameTempValue);

								if (ThemesManagerNode.ChildNodes[j].Name.Value == "se:Theme" || ThemesManagerNode.ChildNodes[j].Name.Value == "se:Class")
								{
									if (seNameTempValue == name)
									{
										response = ThemesManagerNode.ChildNodes[j];
										break;
									}
								}
							}
						}
					}

					// The nearest ancestor level with a match wins.
					if (response != null)
					{
						break;
					}

					relativeNode = relativeNode.ParentNode;
				}
			}

			// A se:BasedOn attribute is followed recursively, so chains of any length resolve to
			// their final base. If the BasedOn reference does not resolve, response becomes null.
			if(response != null)
			{
				XmlName basedOn = new XmlName("se:BasedOn");
				if (response.Attributes.ContainsKey(basedOn))
				{
					XmlNode basedOnResponse = SelectDatabase(response, basedOn);
					if (basedOnResponse != null)
					{
						// The listed unit and geometry attributes present on the referring node
						// are written onto the base node, which is returned instead. Its children
						// therefore supply the gradient stops. Because the base node is shared,
						// two nodes based on it leave it with the values of whichever was resolved
						// last.
						PublishPartition(response, basedOnResponse, new string[]{
							"{http://schemas.microsoft.com/expression/blend/2008}UnitType", 
							"{http://schemas.microsoft.com/expression/blend/2008}StartPointX",
							"{http://schemas.microsoft.com/expression/blend/2008}StartPointY",
							"{http://schemas.microsoft.com/expression/blend/2008}EndPointX",
							"{http://schemas.microsoft.com/expression/blend/2008}EndPointY",
							"{http://schemas.microsoft.com/expression/blend/2008}CenterX",
							"{http://schemas.microsoft.com/expression/blend/2008}CenterY",
							"{http://schemas.microsoft.com/expression/blend/2008}RadiusX",
							"{http://schemas.microsoft.com/expression/blend/2008}OriginX",
							"{http://schemas.microsoft.com/expression/blend/2008}OriginY"});
					}
					response = basedOnResponse;
				}
			}

			return response;
		}

		/// <summary>
		/// Copies each listed attribute from from onto to when from has it, overwriting any value
		/// already on to; attributes missing on from leave to unchanged.
		/// </summary>
		private static void PublishPartition(XmlNode from, XmlNode to, string[] keys)
		{
			for(int i = 0; i < keys.Length; i++)
			{
				XmlName key = new XmlName(keys[i]);
				if (from.Attributes.ContainsKey(key))
				{
					to.Attributes[key] = from.Attributes[key];
				}
			}
		}

		/// <summary>
		/// Returns the gradient color referenced by the attribute.
		/// </summary>
		/// <param name="element">The element.</param>
		/// <param name="name">The attribute name.</param>
		/// <param name="bounds">The bounds of the element.</param>
		/// <param name="defaultColor">The color used when no gradient is found.</param>
		internal static PdfColor QuoteEmulator(XmlNode element, XmlName name, PdfVisualRectangle bounds, PdfColor defaultColor)
		{
			// defaultColor is returned when no node is found. IncreaseFile passes null, so an
			// unresolved reference there means no colour at all.
			PdfColor color = defaultColor;

			XmlNode childNode = SelectDatabase(element, name);

			if (childNode != null)
			{
				// se:Theme nodes become axial shadings and se:Class nodes radial ones; any other
				// node name keeps defaultColor.
				if (childNode.Name.Value == "se:Theme")
				{
					color = ClearView(childNode, bounds);
				}

				if (childNode.Name.Value == "se:Class")
				{
					color = AddPackage(childNode, bounds);
				}
			}

			return color;
		}

		/// <summary>
		/// Builds an axial shading along StartPoint to EndPoint, which default to (0,0) and (1,1).
		/// In bounding-box units these are fractions of bounds: with Left 10, Top 20, Width 100 and
		/// Height 50, the defaults map to (10,20) and (110,70). Both ends are extended, so the end
		/// colours continue beyond the axis.
		/// </summary>
		private static PdfColor ClearView(XmlNode element, PdfVisualRectangle bounds)
		{
			double startX = UnregisterMethod(element, new XmlName("{http://schemas.microsoft.com/expression/blend/2008}StartPointX"), 0);
			double startY = UnregisterMethod(element, new XmlName("{http://schemas.microsoft.com/expression/blend/2008}StartPointY"), 0);
			double endX = UnregisterMethod(element, new XmlName("{http://schemas.microsoft.com/expression/blend/2008}EndPointX"), 1);
			double endY = UnregisterMethod(element, new XmlName("{http://schemas.microsoft.com/expression/blend/2008}EndPointY"), 1);

			string unitType = "{http://schemas.microsoft.com/winfx/2006/xaml/presentation}ObjectBoundingBox";
			// An out parameter is always assigned, so a failed TryGetValue overwrites the initial
			// default, and the default has to be set again here.
			if (!element.Attributes.TryGetValue(new XmlName("{http://schemas.microsoft.com/expression/blend/2008}UnitType"), out unitType))
			{
				unitType = "{http://schemas.microsoft.com/winfx/2006/xaml/presentation}ObjectBoundingBox";
			}

			// Any other unit type leaves the coordinates as absolute values.
			if(unitType == "{http://schemas.microsoft.com/winfx/2006/xaml/presentation}ObjectBoundingBox")
			{
				startX = bounds.Left + bounds.Width * startX;
				startY = bounds.Top + bounds.Height * startY;
				endX = bounds.Left + bounds.Width * endX;
				endY = bounds.Top + bounds.Height * endY;
			}

			// The colour function is built from the stop children of this node.
			PdfFunctions.PdfFunction function = PublishTreeNode(element);

			return new PdfPatternColor(new PdfPatternColorSpace(new PdfShadingPattern(new PdfAxialShading { ExtendStart = true, ExtendEnd = true, ColorSpace = new PdfRgbColorSpace(), Function = function, StartPoint = new PdfPoint(startX, startY), EndPoint = new PdfPoint(endX, endY) })));
		}

		/// <summary>
		/// Builds a radial shading that grows from a zero-radius circle at the origin point to a
		/// circle of radius RadiusX around the centre point. The defaults are centre (0,0), radius
		/// 0.5 and origin (1,1). In bounding-box units the radius scales with the width only, so a
		/// width of 100 gives 50 whatever the height.
		/// </summary>
		private static PdfColor AddPackage(XmlNode element, PdfVisualRectangle bounds)
		{
			double centerX = UnregisterMethod(element, new XmlName("{http://schemas.microsoft.com/expression/blend/2008}CenterX"), 0);
			double centerY = UnregisterMethod(element, new XmlName("{http://schemas.microsoft.com/expression/blend/2008}CenterY"), 0);
			double radiusX = UnregisterMethod(element, new XmlName("{http://schemas.microsoft.com/expression/blend/2008}RadiusX"), 0.5);
			double originX = UnregisterMethod(element, new XmlName("{http://schemas.microsoft.com/expression/blend/2008}OriginX"), 1);
			double originY = UnregisterMethod(element, new XmlName("{http://schemas.microsoft.com/expression/blend/2008}OriginY"), 1);

			string unitType = "{http://schemas.microsoft.com/winfx/2006/xaml/presentation}ObjectBoundingBox";
			// The default unit type is restored after a failed TryGetValue, as in ClearView.
			if (!element.Attributes.TryGetValue(new XmlName("{http://schemas.microsoft.com/expression/blend/2008}UnitType"), out unitType))
			{
				unitType = "{http://schemas.microsoft.com/winfx/2006/xaml/presentation}ObjectBoundingBox";
			}

			if (unitType == "{http://schemas.microsoft.com/winfx/2006/xaml/presentation}ObjectBoundingBox")
			{
				centerX = bounds.Left + bounds.Width * centerX;
				centerY = bounds.Top + bounds.Height * centerY;
				radiusX = bounds.Width * radiusX;
				originX = bounds.Left + bounds.Width * originX;
				originY = bounds.Top + bounds.Height * originY;
			}

			PdfFunctions.PdfFunction function = PublishTreeNode(element);

			return new PdfPatternColor(new PdfPatternColorSpace(new PdfShadingPattern(new PdfRadialShading { ExtendStart = true, ExtendEnd = true, ColorSpace = new PdfRgbColorSpace(), Function = function, StartCircleCenter = new PdfPoint(originX, originY), StartCircleRadius = 0, EndCircleCenter = new PdfPoint(centerX, centerY), EndCircleRadius = radiusX })));
		}

		/// <summary>
		/// Turns the stop children of a gradient node into a function over the domain 0 to 1. Each
		/// child's Offset becomes a bound and its Color a colour, defaulting to 0 and black. Stops
		/// are taken in document order without sorting.
		/// </summary>
		private static PdfFunctions.PdfFunction PublishTreeNode(XmlNode element)
		{
			PdfFunctions.PdfFunction function = null;

			List<double> bounds = new List<double>();
			List<PdfColor> colors = new List<PdfColor>();

			bool offsetIsPercent = false;
			for (int i = 0; i < element.ChildNodes.Count; i++)
			{
				XmlNode node = element.ChildNodes[i];

				double offset = UnregisterMethod(node, new XmlName("{http://schemas.microsoft.com/winfx/2006/xaml/presentation}Offset"), 0, out offsetIsPercent);

				// UnregisterActivator only strips the %, so "50%" arrives as 50 and is scaled to
				// 0.5 here.
				if(offsetIsPercent)
				{
					offset /= 100;
				}

				bounds.Add(offset);

				PdfColor color = UnregisterTemplate(node, new XmlName("{http://schemas.microsoft.com/winfx/2006/xaml/presentation}Color"), PdfRgbColor.Black);
				colors.Add(color);
			}

			// The ends are padded so the function covers 0 to 1. A first stop at 0.25 gets a copy
			// of its colour inserted at 0, and a last stop below 1 gets a copy appended at 1.
			if(bounds[0] > 0)
			{
				bounds.Insert(0, 0);
				colors.Insert(0, colors[0]);
			}

			if(bounds[bounds.Count - 1] < 1)
			{
				bounds.Add(1);
				colors.Add(colors[colors.Count - 1]);
			}

			// Exactly two bounds, either stops at 0 and 1 or one stop after padding, need a single
			// linear segment from C0 to C1; each takes its colour's GenerateBuilder.
			if(bounds.Count == 2)
			{
				var exponentialFunction = new PdfFunctions.PdfExponentialFunction();
				exponentialFunction.Exponent = 1;
				exponentialFunction.Domain = new double[] {0, 1};
				exponentialFunction.C0 = colors[0].GenerateBuilder;
				exponentialFunction.C1 = colors[1].GenerateBuilder;
				function = exponentialFunction;
			}
			else
			{
				// Otherwise one linear segment is built per adjacent colour pair and stitched.
				// Stops 0.25 red and 0.75 blue pad to bounds [0, 0.25, 0.75, 1] and colours [red,
				// red, blue, blue]. That gives three segments, Encode [0,1, 0,1, 0,1] and Bounds
				// [0.25, 0.75].
				var stitchingFunction = new PdfFunctions.PdfStitchingFunction();
				stitchingFunction.Domain = new double[] { 0, 1};

				List<double> encode = new List<double>();
				for (int i = 0; i < colors.Count - 1; i++)
				{
					var exponentialFunction = new PdfFunctions.PdfExponentialFunction();
					exponentialFunction.Exponent = 1;
					exponentialFunction.Domain = new double[] { 0, 1 };
					exponentialFunction.C0 = colors[i].GenerateBuilder;
					exponentialFunction.C1 = colors[i + 1].GenerateBuilder;
					stitchingFunction.Functions.Add(exponentialFunction);

					// Each segment maps its part of the domain onto its own full 0 to 1 input.
					encode.Add(0);
					encode.Add(1);
				}

				stitchingFunction.Encode = encode.ToArray();

				// create bounds without first and last offsets
				bounds.RemoveAt(bounds.Count - 1);
				bounds.RemoveAt(0);

				// The stitching Bounds hold only the inner break points, one fewer than the number
				// of segments.
				stitchingFunction.Bounds = bounds.ToArray();
				function = stitchingFunction;
			}

			return function;
		}

		/// <summary>
		/// Creates the pen and the brush of the element.
		/// </summary>
		/// <param name="element">The element.</param>
		/// <param name="name">The stroke attribute name.</param>
		/// <param name="attributeName">The fill attribute name.</param>
		/// <param name="bounds">The bounds of the element.</param>
		/// <param name="pen">The created pen.</param>
		/// <param name="brush">The created brush.</param>
		internal static void IncreaseFile(XmlNode element, XmlName name, XmlName attributeName, PdfVisualRectangle bounds, out PdfPen pen, out PdfBrush brush)
		{
			// Stroke and fill are both read through UncheckAssembly, so they may be inherited or
			// styled. That method never returns null, so the string checks below need no null
			// test.
			PdfColor strokeColor = null;
			string strokeColorAttrValue = UncheckAssembly(element, name);
			// A value with the SystemColors static prefix is resolved as a named gradient through
			// QuoteEmulator with a null default. Any other value is parsed as a colour with a null
			// default, so a missing stroke gives no pen.
			if(strokeColorAttrValue.StartsWith("{x:Static se:SystemColors."))
			{
				strokeColor = QuoteEmulator(element, name, bounds, null);
			}
			else
			{
				strokeColor = InsertToolbox(strokeColorAttrValue, null);
			}

			string strokeThicknessAttrValue = UncheckAssembly(element, new XmlName("{http://schemas.microsoft.com/winfx/2006/xaml/presentation}StrokeThickness"));
			double strokeThickness = 1;
			// Thickness defaults to 1 and an explicit value goes through UnregisterActivator, so
			// "0.5in" becomes 36. A thickness of 0 suppresses the pen below.
			if(strokeThicknessAttrValue.Length > 0)
			{
				strokeThickness = UnregisterActivator(strokeThicknessAttrValue, strokeThickness);
			}

			string strokeLineCapAttrValue = UncheckAssembly(element, new XmlName("{http://schemas.microsoft.com/winfx/2006/xaml/presentation}StrokeEndLineCap"));
			// The cap defaults to flat and the join to miter; values the mappers do not recognise
			// keep these defaults.
			PdfLineCap strokeLineCap = PdfLineCap.Flat;
			if(strokeLineCapAttrValue.Length > 0)
			{
				strokeLineCap = CloneView(strokeLineCapAttrValue, strokeLineCap);
			}

			string strokeLineJoinAttrValue = UncheckAssembly(element, new XmlName("{http://schemas.microsoft.com/winfx/2006/xaml/presentation}StrokeLineJoin"));
			PdfLineJoin strokeLineJoin = PdfLineJoin.Miter;
			if (strokeLineJoinAttrValue.Length > 0)
			{
				strokeLineJoin = UncheckPage(strokeLineJoinAttrValue, strokeLineJoin);
			}

			string strokeDashOffsetAttrValue = UncheckAssembly(element, new XmlName("{http://schemas.microsoft.com/winfx/2006/xaml/presentation}StrokeDashOffset"));
			double strokeDashOffset = 0;
			// The dash offset stays 0 when the value is missing or does not parse.
			if(strokeDashOffsetAttrValue.Length > 0)
			{
				double.TryParse(strokeDashOffsetAttrValue, NumberStyles.Float, CultureInfo.InvariantCulture, out strokeDashOffset);
			}

			string strokeDashArrayAttrValue = UncheckAssembly(element, new XmlName("{http://schemas.microsoft.com/winfx/2006/xaml/presentation}StrokeDashArray"));
			double[] strokeDashArray = null;
			if(strokeDashArrayAttrValue.Length > 0)
			{
				List<double> pattern = new List<double>(8);
				// Entries are split on spaces and commas, and empty or unparsable pieces are
				// skipped, so "4, 2" gives [4, 2]. A missing attribute leaves the pattern null.
				string[] dashValues = strokeDashArrayAttrValue.Split(new char[]{' ', ','});
				double dashValue = 0;
				for (int i = 0; i < dashValues.Length; i++)
				{
					if(double.TryParse(dashValues[i], NumberStyles.Float, CultureInfo.InvariantCulture, out dashValue))
					{
						pattern.Add(dashValue);
					}
				}

				strokeDashArray = pattern.ToArray();
			}

			PdfColor fillColor = PdfRgbColor.Black;
			string fillColorAttrValue = UncheckAssembly(element, attributeName);
			// Fill defaults to black: an empty or unknown value keeps black, while "{x:Null}"
			// gives null and so no brush. The SystemColors prefix is routed to the gradient
			// lookup, as for the stroke.
			if (fillColorAttrValue.StartsWith("{x:Static se:SystemColors."))
			{
				fillColor = QuoteEmulator(element, attributeName, bounds, null);
			}
			else
			{
				fillColor = InsertToolbox(fillColorAttrValue, PdfRgbColor.Black);
			}

			string fillOpacityAttrValue = UncheckAssembly(element, new XmlName("{http://schemas.microsoft.com/winfx/2006/xaml/presentation}Opacity"));
			double fillOpacity = 1;
			if(fillOpacityAttrValue.Length > 0)
			{
				if(!double.TryParse(fillOpacityAttrValue, NumberStyles.Float, CultureInfo.InvariantCulture, out fillOpacity))
				{
					fillOpacity = 1;
				}
			}

			// An opacity of exactly 0 removes the fill entirely; an unparsable opacity counts as
			// 1.
			if(fillOpacity == 0)
			{
				fillColor = null;
			}

			// Pattern colours, as produced by gradients, need the pattern brush and pen types; all
			// other colours use the plain ones.
			brush = fillColor != null ? (fillColor.ColorSpace.Type != PdfColorSpaceType.Pattern ? new PdfBrush(fillColor) : new PdfPatternBrush(fillColor as PdfPatternColor)) : null;

			pen = strokeColor != null && strokeThickness != 0 ? (strokeColor.ColorSpace.Type != PdfColorSpaceType.Pattern ? new PdfPen(strokeColor, strokeThickness) : new PdfPatternPen(strokeColor as PdfPatternColor, strokeThickness)) : null;

			// Cap, join, offset and dash pattern are applied only when a pen was created.
			if (pen != null)
			{
				pen.LineCap = strokeLineCap;
				pen.LineJoin = strokeLineJoin;
				pen.DashOffset = strokeDashOffset;
				pen.DashPattern = strokeDashArray;
			}
		}

		/// <summary>
		/// Maps a LineCapValues static to a line cap, with None mapping to the flat cap. Any other
		/// string, including the empty one, returns defaultValue unchanged.
		/// </summary>
		internal static PdfLineCap CloneView(string value, PdfLineCap defaultValue)
		{
			switch(value)
			{
				case "{x:Static se:LineCapValues.None}":
					defaultValue = PdfLineCap.Flat;
					break;
				case "{x:Static se:LineCapValues.Round}":
					defaultValue = PdfLineCap.Round;
					break;
				case "{x:Static se:LineCapValues.Square}":
					defaultValue = PdfLineCap.Square;
					break;
			}

			return defaultValue;
		}

		/// <summary>
		/// Maps a LineJoinValues static to a line join; unrecognised strings return defaultValue
		/// unchanged.
		/// </summary>
		internal static PdfLineJoin UncheckPage(string value, PdfLineJoin defaultValue)
		{
			switch (value)
			{
				case "{x:Static se:LineJoinValues.Miter}":
					defaultValue = PdfLineJoin.Miter;
					break;
				case "{x:Static se:LineJoinValues.Round}":
					defaultValue = PdfLineJoin.Round;
					break;
				case "{x:Static se:LineJoinValues.Bevel}":
					defaultValue = PdfLineJoin.Bevel;
					break;
			}

			return defaultValue;
		}

		/// <summary>
		/// Delegates to the overload below and discards its percent flag.
		/// </summary>
		internal static double UnregisterActivator(string value, double defaultValue)
		{
			bool percent;
			return UnregisterActivator(value, 0, out percent);
		}

		/// <summary>
		/// Parses a number with an optional unit suffix and returns it scaled to points. "10pt" and
		/// "10px" give 10, "1in" gives 72 and "10mm" gives about 28.35. Whitespace is trimmed first
		/// and parsing uses the invariant culture.
		/// </summary>
		internal static double UnregisterActivator(string value, double defaultValue, out bool percent)
		{
			percent = false;
			double result = defaultValue;
			double d = 1;

			value = value.Trim();
			// A trailing % is stripped and reported through percent without scaling, leaving
			// callers to divide. The % test runs before the unit tests, so only a bare number
			// followed by % is recognised, as in "50%".
			if (value.EndsWith("%"))
			{
				d = 1;
				percent = true;
				value = value.Substring(0, value.Length - 1);
			}

			if (value.EndsWith("pt"))
			{
				d = 1;
				value = value.Substring(0, value.Length - 2);
			}
			else if (value.EndsWith("mm"))
			{
				d = 2.834645669291339;
				value = value.Substring(0, value.Length - 2);
			}
			else if (value.EndsWith("in"))
			{
				d = 72;
				value = value.Substring(0, value.Length - 2);
			}
			else if (value.EndsWith("px"))
			{
				d = 1;
				value = value.Substring(0, value.Length - 2);
			}
			else if( value.EndsWith("em") || value.EndsWith("cm"))
			{
				d = 1;
				value = value.Substring(0, value.Length - 2);
			}
			
			double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out result);

			return result * d;
		}

		/// <summary>
		/// Reads the element's own attribute, not an inherited one, as a length; a missing
		/// attribute returns defaultValue.
		/// </summary>
		internal static double UnregisterMethod(XmlNode element, XmlName name, double defaultValue)
		{
			bool percent = false;
			return UnregisterMethod(element, name, defaultValue, out percent);
		}

		/// <summary>
		/// Also reports whether the value ended in %, so callers such as PublishTreeNode can scale
		/// it; percent is false when the attribute is missing.
		/// </summary>
		internal static double UnregisterMethod(XmlNode element, XmlName name, double defaultValue, out bool percent)
		{
			percent = false;
			double value = defaultValue;
			string valueString = null;

			if (element.Attributes.TryGetValue(name, out valueString))
			{
				value = UnregisterActivator(valueString, defaultValue, out percent);
			}
			return value;
		}

		/// <summary>
		/// Parses a list of lengths split on spaces and semicolons, each through
		/// UnregisterActivator: "1 2;3in" gives [1, 2, 216]. A missing attribute returns the
		/// defaultValue array itself.
		/// </summary>
		internal static double[] JoinToolbar(XmlNode element, XmlName name, double[] defaultValue)
		{
			double[] value = defaultValue;
			string valueString = null;

			if (element.Attributes.TryGetValue(name, out valueString))
			{
				string[] valueStringArray = valueString.Split(new char[] { ' ' , ';'});
				value = new double[valueStringArray.Length];
				for( int i = 0; i < valueStringArray.Length; i++)
				{
					value[i] = UnregisterActivator(valueStringArray[i], double.NaN);
				}
			}
			return value;
		}

		/// <summary>
		/// Returns the color value of the attribute.
		/// </summary>
		/// <param name="element">The element.</param>
		/// <param name="name">The attribute name.</param>
		/// <param name="defaultValue">The color used when the attribute is missing.</param>
		internal static PdfColor UnregisterTemplate(XmlNode element, XmlName name, PdfColor defaultValue)
		{
			PdfColor value = defaultValue;

			string valueString = null;

			// The attribute is read from the element only. A missing attribute keeps defaultValue,
			// and a present one is parsed by InsertToolbox with the same default.
			if (element.Attributes.TryGetValue(name, out valueString))
			{
				value = InsertToolbox(valueString, value);
			}

			return value;
		}

		/// <summary>
		/// Parses a colour string into an RGB colour. It accepts {x:Null}, which returns null,
		/// #-prefixed hex, sc#-prefixed integer triples and a table of named SystemColors statics.
		/// An empty or unrecognised value returns defaultValue, and the input is trimmed first.
		/// </summary>
		internal static PdfColor InsertToolbox(string value, PdfColor defaultValue)
		{
			PdfColor color = defaultValue;
			value = value.Trim();
			if(value == "{x:Null}")
			{
				color = null;
			}
			else if(value != "")
			{
				if(value.StartsWith("#"))
				{
					int r = 0;
					int g = 0;
					int b = 0;
					
					// Seven characters, as in "#FF8800", read two hex digits per channel; any
					// other length reads one digit per channel, so "#F80" reads F, 8 and 0.
					int length = value.Length == 7 ? 2 : 1;

					int.TryParse(value.Substring(1, length), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out r);
					int.TryParse(value.Substring(1 + length, length), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out g);
					int.TryParse(value.Substring(1 + 2 * length, length), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out b);

					// Single digits are doubled into a byte: F becomes 15*16+15 = 255 and 8
					// becomes 136, so "#F80" gives the same colour as "#FF8800".
					if(length == 1)
					{
						r = r * 16 + r;
						g = g * 16 + g;
						b = b * 16 + b;
					}

					color = new PdfRgbColor((byte)r, (byte)g, (byte)b);
				}
				else if(value.StartsWith("sc#"))
				{
					// Brackets are removed and the rest is split on commas, so "sc#(10,20,30)"
					// yields 10, 20 and 30. Any count other than three keeps defaultValue.
					value = value.Substring(3);
					value = value.Replace("(", "");
					value = value.Replace(")", "");
					string[] values = value.Split(new char[]{','}, StringSplitOptions.RemoveEmptyEntries);
					
					if(values.Length == 3)
					{
						int r;
                        // Each part is parsed as an integer in the invariant culture, and a part
                        // that fails to parse gives 0.
                        bool rResult = int.TryParse(values[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out r);
						int g;
                        bool gResult = int.TryParse(values[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out g);
						int b;
                        bool bResult = int.TryParse(values[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out b);

						color = new PdfRgbColor((byte)r, (byte)g, (byte)b);
					}
				}
				else if( value == "{x:Static se:SystemColors.AliceBlue}")
				{
					// The named statics below are compared exactly and case-sensitively with the
					// trimmed value.
					color = new PdfRgbColor((byte)240, (byte)248, (byte)255);
				}
				else if (value == "{x:Static se:SystemColors.AntiqueWhite}")
				{
					color = new PdfRgbColor((byte)250, (byte)235, (byte)215);
				}
				else if (value == "{x:Static se:SystemColors.Aqua}")
				{
					color = new PdfRgbColor((byte)0, (byte)255, (byte)255);
				}
				else if (value == "{x:Static se:SystemColors.Aquamarine}")
				{
					color = new PdfRgbColor((byte)127, (byte)255, (byte)212);
				}
				else if (value == "{x:Static se:SystemColors.Azure}")
				{
					color = new PdfRgbColor((byte)240, (byte)255, (byte)255);
				}
				else if (value == "{x:Static se:SystemColors.Beige}")
				{
					color = new PdfRgbColor((byte)245, (byte)245, (byte)220);
				}
				else if (value == "{x:Static se:SystemColors.Bisque}")
				{
					color = new PdfRgbColor((byte)255, (byte)228, (byte)196);
				}
				else if (value == "{x:Static se:SystemColors.Black}")
				{
					color = new PdfRgbColor((byte)0, (byte)0, (byte)0);
				}
				else if (value == "{x:Static se:SystemColors.BlanchedAlmond}")
				{
					color = new PdfRgbColor((byte)255, (byte)235, (byte)205);
				}
				else if (value == "{x:Static se:SystemColors.Blue}")
				{
					color = new PdfRgbColor((byte)0, (byte)0, (byte)255);
				}
				else if (value == "{x:Static se:SystemColors.BlueViolet}")
				{
					color = new PdfRgbColor((byte)138, (byte)43, (byte)226);
				}
				else if (value == "{x:Static se:SystemColors.Brown}")
				{
					color = new PdfRgbColor((byte)165, (byte)42, (byte)42);
				}
				else if (value == "{x:Static se:SystemColors.BurlyWood}")
				{
					color = new PdfRgbColor((byte)222, (byte)184, (byte)135);
				}
				else if (value == "{x:Static se:SystemColors.CadetBlue}")
				{
					color = new PdfRgbColor((byte)95, (byte)158, (byte)160);
				}
				else if (value == "{x:Static se:SystemColors.Chartreuse}")
				{
					color = new PdfRgbColor((byte)127, (byte)255, (byte)0);
				}
				else if (value == "{x:Static se:SystemColors.Chocolate}")
				{
					color = new PdfRgbColor((byte)210, (byte)105, (byte)30);
				}
				else if (value == "{x:Static se:SystemColors.Coral}")
				{
					color = new PdfRgbColor((byte)255, (byte)127, (byte)80);
				}
				else if (value == "{x:Static se:SystemColors.CornflowerBlue}")
				{
					color = new PdfRgbColor((byte)100, (byte)149, (byte)237);
				}
				else if (value == "{x:Static se:SystemColors.Cornsilk}")
				{
					color = new PdfRgbColor((byte)255, (byte)248, (byte)220);
				}
				else if (value == "{x:Static se:SystemColors.Crimson}")
				{
					color = new PdfRgbColor((byte)220, (byte)20, (byte)60);
				}
				else if (value == "{x:Static se:SystemColors.Cyan}")
				{
					// Cyan gives the same triple as Aqua, and each Gray name shares its triple
					// with the matching Grey spelling.
					color = new PdfRgbColor((byte)0, (byte)255, (byte)255);
				}
				else if (value == "{x:Static se:SystemColors.DarkBlue}")
				{
					color = new PdfRgbColor((byte)0, (byte)0, (byte)139);
				}
				else if (value == "{x:Static se:SystemColors.DarkCyan}")
				{
					color = new PdfRgbColor((byte)0, (byte)139, (byte)139);
				}
				else if (value == "{x:Static se:SystemColors.DarkGoldenrod}")
				{
					color = new PdfRgbColor((byte)184, (byte)134, (byte)11);
				}
				else if (value == "{x:Static se:SystemColors.DarkGray}")
				{
					color = new PdfRgbColor((byte)169, (byte)169, (byte)169);
				}
				else if (value == "{x:Static se:SystemColors.DarkGreen}")
				{
					color = new PdfRgbColor((byte)0, (byte)100, (byte)0);
				}
				else if (value == "{x:Static se:SystemColors.DarkGrey}")
				{
					color = new PdfRgbColor((byte)169, (byte)169, (byte)169);
				}
				else if (value == "{x:Static se:SystemColors.DarkKhaki}")
				{
					color = new PdfRgbColor((byte)189, (byte)183, (byte)107);
				}
				else if (value == "{x:Static se:SystemColors.DarkMagenta}")
				{
					color = new PdfRgbColor((byte)139, (byte)0, (byte)139);
				}
				else if (value == "{x:Static se:SystemColors.DarkOliveGreen}")
				{
					color = new PdfRgbColor((byte)85, (byte)107, (byte)47);
				}
				else if (value == "{x:Static se:SystemColors.DarkOrange}")
				{
					color = new PdfRgbColor((byte)255, (byte)140, (byte)0);
				}
				else if (value == "{x:Static se:SystemColors.DarkOrchid}")
				{
					color = new PdfRgbColor((byte)153, (byte)50, (byte)204);
				}
				else if (value == "{x:Static se:SystemColors.DarkRed}")
				{
					color = new PdfRgbColor((byte)139, (byte)0, (byte)0);
				}
				else if (value == "{x:Static se:SystemColors.DarkSalmon}")
				{
					color = new PdfRgbColor((byte)233, (byte)150, (byte)122);
				}
				else if (value == "{x:Static se:SystemColors.DarkSeaGreen}")
				{
					color = new PdfRgbColor((byte)143, (byte)188, (byte)143);
				}
				else if (value == "{x:Static se:SystemColors.DarkSlateBlue}")
				{
					color = new PdfRgbColor((byte)72, (byte)61, (byte)139);
				}
				else if (value == "{x:Static se:SystemColors.DarkSlateGray}")
				{
					color = new PdfRgbColor((byte)47, (byte)79, (byte)79);
				}
				else if (value == "{x:Static se:SystemColors.DarkSlateGrey}")
				{
					color = new PdfRgbColor((byte)47, (byte)79, (byte)79);
				}
				else if (value == "{x:Static se:SystemColors.DarkTurquoise}")
				{
					color = new PdfRgbColor((byte)0, (byte)206, (byte)209);
				}
				else if (value == "{x:Static se:SystemColors.DarkViolet}")
				{
					color = new PdfRgbColor((byte)148, (byte)0, (byte)211);
				}
				else if (value == "{x:Static se:SystemColors.DeepPink}")
				{
					color = new PdfRgbColor((byte)255, (byte)20, (byte)147);
				}
				else if (value == "{x:Static se:SystemColors.DeepSkyBlue}")
				{
					color = new PdfRgbColor((byte)0, (byte)191, (byte)255);
				}
				else if (value == "{x:Static se:SystemColors.DimGray}")
				{
					color = new PdfRgbColor((byte)105, (byte)105, (byte)105);
				}
				else if (value == "{x:Static se:SystemColors.DimGrey}")
				{
					color = new PdfRgbColor((byte)105, (byte)105, (byte)105);
				}
				else if (value == "{x:Static se:SystemColors.DodgerBlue}")
				{
					color = new PdfRgbColor((byte)30, (byte)144, (byte)255);
				}
				else if (value == "{x:Static se:SystemColors.Firebrick}")
				{
					color = new PdfRgbColor((byte)178, (byte)34, (byte)34);
				}
				else if (value == "{x:Static se:SystemColors.FloralWhite}")
				{
					color = new PdfRgbColor((byte)255, (byte)250, (byte)240);
				}
				else if (value == "{x:Static se:SystemColors.ForestGreen}")
				{
					color = new PdfRgbColor((byte)34, (byte)139, (byte)34);
				}
				else if (value == "{x:Static se:SystemColors.Fuchsia}")
				{
					color = new PdfRgbColor((byte)255, (byte)0, (byte)255);
				}
				else if (value == "{x:Static se:SystemColors.Gainsboro}")
				{
					color = new PdfRgbColor((byte)220, (byte)220, (byte)220);
				}
				else if (value == "{x:Static se:SystemColors.GhostWhite}")
				{
					color = new PdfRgbColor((byte)248, (byte)248, (byte)255);
				}
				else if (value == "{x:Static se:SystemColors.Gold}")
				{
					color = new PdfRgbColor((byte)255, (byte)215, (byte)0);
				}
				else if (value == "{x:Static se:SystemColors.Goldenrod}")
				{
					color = new PdfRgbColor((byte)218, (byte)165, (byte)32);
				}
				else if (value == "{x:Static se:SystemColors.Gray}")
				{
					color = new PdfRgbColor((byte)128, (byte)128, (byte)128);
				}
				else if (value == "{x:Static se:SystemColors.Green}")
				{
					color = new PdfRgbColor((byte)0, (byte)128, (byte)0);
				}
				else if (value == "{x:Static se:SystemColors.GreenYellow}")
				{
					color = new PdfRgbColor((byte)173, (byte)255, (byte)47);
				}
				else if (value == "{x:Static se:SystemColors.Grey}")
				{
					color = new PdfRgbColor((byte)128, (byte)128, (byte)128);
				}
				else if (value == "{x:Static se:SystemColors.Honeydew}")
				{
					color = new PdfRgbColor((byte)240, (byte)255, (byte)240);
				}
				else if (value == "{x:Static se:SystemColors.HotPink}")
				{
					color = new PdfRgbColor((byte)255, (byte)105, (byte)180);
				}
				else if (value == "{x:Static se:SystemColors.IndianRed}")
				{
					color = new PdfRgbColor((byte)205, (byte)92, (byte)92);
				}
				else if (value == "{x:Static se:SystemColors.Indigo}")
				{
					color = new PdfRgbColor((byte)75, (byte)0, (byte)130);
				}
				else if (value == "{x:Static se:SystemColors.Ivory}")
				{
					color = new PdfRgbColor((byte)255, (byte)255, (byte)240);
				}
				else if (value == "{x:Static se:SystemColors.Khaki}")
				{
					color = new PdfRgbColor((byte)240, (byte)230, (byte)140);
				}
				else if (value == "{x:Static se:SystemColors.Lavender}")
				{
					color = new PdfRgbColor((byte)230, (byte)230, (byte)250);
				}
				else if (value == "{x:Static se:SystemColors.LavenderBlush}")
				{
					color = new PdfRgbColor((byte)255, (byte)240, (byte)245);
				}
				else if (value == "{x:Static se:SystemColors.LawnGreen}")
				{
					color = new PdfRgbColor((byte)124, (byte)252, (byte)0);
				}
				else if (value == "{x:Static se:SystemColors.LemonChiffon}")
				{
					color = new PdfRgbColor((byte)255, (byte)250, (byte)205);
				}
				else if (value == "{x:Static se:SystemColors.LightBlue}")
				{
					color = new PdfRgbColor((byte)173, (byte)216, (byte)230);
				}
				else if (value == "{x:Static se:SystemColors.LightCoral}")
				{
					color = new PdfRgbColor((byte)240, (byte)128, (byte)128);
				}
				else if (value == "{x:Static se:SystemColors.LightCyan}")
				{
					color = new PdfRgbColor((byte)224, (byte)255, (byte)255);
				}
				else if (value == "{x:Static se:SystemColors.LightGoldenrodYellow}")
				{
					color = new PdfRgbColor((byte)250, (byte)250, (byte)210);
				}
				else if (value == "{x:Static se:SystemColors.LightGray}")
				{
					color = new PdfRgbColor((byte)211, (byte)211, (byte)211);
				}
				else if (value == "{x:Static se:SystemColors.LightGreen}")
				{
					color = new PdfRgbColor((byte)144, (byte)238, (byte)144);
				}
				else if (value == "{x:Static se:SystemColors.LightGrey}")
				{
					color = new PdfRgbColor((byte)211, (byte)211, (byte)211);
				}
				else if (value == "{x:Static se:SystemColors.LightPink}")
				{
					color = new PdfRgbColor((byte)255, (byte)182, (byte)193);
				}
				else if (value == "{x:Static se:SystemColors.LightSalmon}")
				{
					color = new PdfRgbColor((byte)255, (byte)160, (byte)122);
				}
				else if (value == "{x:Static se:SystemColors.LightSeaGreen}")
				{
					color = new PdfRgbColor((byte)32, (byte)178, (byte)170);
				}
				else if (value == "{x:Static se:SystemColors.LightSkyBlue}")
				{
					color = new PdfRgbColor((byte)135, (byte)206, (byte)250);
				}
				else if (value == "{x:Static se:SystemColors.LightSlateGray}")
				{
					color = new PdfRgbColor((byte)119, (byte)136, (byte)153);
				}
				else if (value == "{x:Static se:SystemColors.LightSlateGrey}")
				{
					color = new PdfRgbColor((byte)119, (byte)136, (byte)153);
				}
				else if (value == "{x:Static se:SystemColors.LightSteelBlue}")
				{
					color = new PdfRgbColor((byte)176, (byte)196, (byte)222);
				}
				else if (value == "{x:Static se:SystemColors.LightYellow}")
				{
					color = new PdfRgbColor((byte)255, (byte)255, (byte)224);
				}
				else if (value == "{x:Static se:SystemColors.Lime}")
				{
					color = new PdfRgbColor((byte)0, (byte)255, (byte)0);
				}
				else if (value == "{x:Static se:SystemColors.LimeGreen}")
				{
					color = new PdfRgbColor((byte)50, (byte)205, (byte)50);
				}
				else if (value == "{x:Static se:SystemColors.Linen}")
				{
					color = new PdfRgbColor((byte)250, (byte)240, (byte)230);
				}
				else if (value == "{x:Static se:SystemColors.Magenta}")
				{
					// Magenta gives the same triple as Fuchsia.
					color = new PdfRgbColor((byte)255, (byte)0, (byte)255);
				}
				else if (value == "{x:Static se:SystemColors.Maroon}")
				{
					color = new PdfRgbColor((byte)128, (byte)0, (byte)0);
				}
				else if (value == "{x:Static se:SystemColors.MediumAquamarine}")
				{
					color = new PdfRgbColor((byte)102, (byte)205, (byte)170);
				}
				else if (value == "{x:Static se:SystemColors.MediumBlue}")
				{
					color = new PdfRgbColor((byte)0, (byte)0, (byte)205);
				}
				else if (value == "{x:Static se:SystemColors.MediumOrchid}")
				{
					color = new PdfRgbColor((byte)186, (byte)85, (byte)211);
				}
				else if (value == "{x:Static se:SystemColors.MediumPurple}")
				{
					color = new PdfRgbColor((byte)147, (byte)112, (byte)219);
				}
				else if (value == "{x:Static se:SystemColors.MediumSeaGreen}")
				{
					color = new PdfRgbColor((byte)60, (byte)179, (byte)113);
				}
				else if (value == "{x:Static se:SystemColors.MediumSlateBlue}")
				{
					color = new PdfRgbColor((byte)123, (byte)104, (byte)238);
				}
				else if (value == "{x:Static se:SystemColors.MediumSpringGreen}")
				{
					color = new PdfRgbColor((byte)0, (byte)250, (byte)154);
				}
				else if (value == "{x:Static se:SystemColors.MediumTurquoise}")
				{
					color = new PdfRgbColor((byte)72, (byte)209, (byte)204);
				}
				else if (value == "{x:Static se:SystemColors.MediumVioletRed}")
				{
					color = new PdfRgbColor((byte)199, (byte)21, (byte)133);
				}
				else if (value == "{x:Static se:SystemColors.MidnightBlue}")
				{
					color = new PdfRgbColor((byte)25, (byte)25, (byte)112);
				}
				else if (value == "{x:Static se:SystemColors.MintCream}")
				{
					color = new PdfRgbColor((byte)245, (byte)255, (byte)250);
				}
				else if (value == "{x:Static se:SystemColors.MistyRose}")
				{
					color = new PdfRgbColor((byte)255, (byte)228, (byte)225);
				}
				else if (value == "{x:Static se:SystemColors.Moccasin}")
				{
					color = new PdfRgbColor((byte)255, (byte)228, (byte)181);
				}
				else if (value == "{x:Static se:SystemColors.NavajoWhite}")
				{
					color = new PdfRgbColor((byte)255, (byte)222, (byte)173);
				}
				else if (value == "{x:Static se:SystemColors.Navy}")
				{
					color = new PdfRgbColor((byte)0, (byte)0, (byte)128);
				}
				else if (value == "{x:Static se:SystemColors.OldLace}")
				{
					color = new PdfRgbColor((byte)253, (byte)245, (byte)230);
				}
				else if (value == "{x:Static se:SystemColors.Olive}")
				{
					color = new PdfRgbColor((byte)128, (byte)128, (byte)0);
				}
				else if (value == "{x:Static se:SystemColors.OliveDrab}")
				{
					color = new PdfRgbColor((byte)107, (byte)142, (byte)35);
				}
				else if (value == "{x:Static se:SystemColors.Orange}")
				{
					color = new PdfRgbColor((byte)255, (byte)165, (byte)0);
				}
				else if (value == "{x:Static se:SystemColors.OrangeRed}")
				{
					color = new PdfRgbColor((byte)255, (byte)69, (byte)0);
				}
				else if (value == "{x:Static se:SystemColors.Orchid}")
				{
					color = new PdfRgbColor((byte)218, (byte)112, (byte)214);
				}
				else if (value == "{x:Static se:SystemColors.PaleGoldenrod}")
				{
					color = new PdfRgbColor((byte)238, (byte)232, (byte)170);
				}
				else if (value == "{x:Static se:SystemColors.PaleGreen}")
				{
					color = new PdfRgbColor((byte)152, (byte)251, (byte)152);
				}
				else if (value == "{x:Static se:SystemColors.PaleTurquoise}")
				{
					color = new PdfRgbColor((byte)175, (byte)238, (byte)238);
				}
				else if (value == "{x:Static se:SystemColors.PaleVioletRed}")
				{
					color = new PdfRgbColor((byte)219, (byte)112, (byte)147);
				}
				else if (value == "{x:Static se:SystemColors.PapayaWhip}")
				{
					color = new PdfRgbColor((byte)255, (byte)239, (byte)213);
				}
				else if (value == "{x:Static se:SystemColors.PeachPuff}")
				{
					color = new PdfRgbColor((byte)255, (byte)218, (byte)185);
				}
				else if (value == "{x:Static se:SystemColors.Peru}")
				{
					color = new PdfRgbColor((byte)205, (byte)133, (byte)63);
				}
				else if (value == "{x:Static se:SystemColors.Pink}")
				{
					color = new PdfRgbColor((byte)255, (byte)192, (byte)203);
				}
				else if (value == "{x:Static se:SystemColors.Plum}")
				{
					color = new PdfRgbColor((byte)221, (byte)160, (byte)221);
				}
				else if (value == "{x:Static se:SystemColors.PowderBlue}")
				{
					color = new PdfRgbColor((byte)176, (byte)224, (byte)230);
				}
				else if (value == "{x:Static se:SystemColors.Purple}")
				{
					color = new PdfRgbColor((byte)128, (byte)0, (byte)128);
				}
				else if (value == "{x:Static se:SystemColors.Red}")
				{
					color = new PdfRgbColor((byte)255, (byte)0, (byte)0);
				}
				else if (value == "{x:Static se:SystemColors.RosyBrown}")
				{
					color = new PdfRgbColor((byte)188, (byte)143, (byte)143);
				}
				else if (value == "{x:Static se:SystemColors.RoyalBlue}")
				{
					color = new PdfRgbColor((byte)65, (byte)105, (byte)225);
				}
				else if (value == "{x:Static se:SystemColors.SaddleBrown}")
				{
					color = new PdfRgbColor((byte)139, (byte)69, (byte)19);
				}
				else if (value == "{x:Static se:SystemColors.Salmon}")
				{
					color = new PdfRgbColor((byte)250, (byte)128, (byte)114);
				}
				else if (value == "{x:Static se:SystemColors.SandyBrown}")
				{
					color = new PdfRgbColor((byte)244, (byte)164, (byte)96);
				}
				else if (value == "{x:Static se:SystemColors.SeaGreen}")
				{
					color = new PdfRgbColor((byte)46, (byte)139, (byte)87);
				}
				else if (value == "{x:Static se:SystemColors.SeaShell}")
				{
					color = new PdfRgbColor((byte)255, (byte)245, (byte)238);
				}
				else if (value == "{x:Static se:SystemColors.Sienna}")
				{
					color = new PdfRgbColor((byte)160, (byte)82, (byte)45);
				}
				else if (value == "{x:Static se:SystemColors.Silver}")
				{
					color = new PdfRgbColor((byte)192, (byte)192, (byte)192);
				}
				else if (value == "{x:Static se:SystemColors.SkyBlue}")
				{
					color = new PdfRgbColor((byte)135, (byte)206, (byte)235);
				}
				else if (value == "{x:Static se:SystemColors.SlateBlue}")
				{
					color = new PdfRgbColor((byte)106, (byte)90, (byte)205);
				}
				else if (value == "{x:Static se:SystemColors.SlateGray}")
				{
					color = new PdfRgbColor((byte)112, (byte)128, (byte)144);
				}
				else if (value == "{x:Static se:SystemColors.SlateGrey}")
				{
					color = new PdfRgbColor((byte)112, (byte)128, (byte)144);
				}
				else if (value == "{x:Static se:SystemColors.Snow}")
				{
					color = new PdfRgbColor((byte)255, (byte)250, (byte)250);
				}
				else if (value == "{x:Static se:SystemColors.SpringGreen}")
				{
					color = new PdfRgbColor((byte)0, (byte)255, (byte)127);
				}
				else if (value == "{x:Static se:SystemColors.SteelBlue}")
				{
					color = new PdfRgbColor((byte)70, (byte)130, (byte)180);
				}
				else if (value == "{x:Static se:SystemColors.Tan}")
				{
					color = new PdfRgbColor((byte)210, (byte)180, (byte)140);
				}
				else if (value == "{x:Static se:SystemColors.Teal}")
				{
					color = new PdfRgbColor((byte)0, (byte)128, (byte)128);
				}
				else if (value == "{x:Static se:SystemColors.Thistle}")
				{
					color = new PdfRgbColor((byte)216, (byte)191, (byte)216);
				}
				else if (value == "{x:Static se:SystemColors.Tomato}")
				{
					color = new PdfRgbColor((byte)255, (byte)99, (byte)71);
				}
				else if (value == "{x:Static se:SystemColors.Turquoise}")
				{
					color = new PdfRgbColor((byte)64, (byte)224, (byte)208);
				}
				else if (value == "{x:Static se:SystemColors.Violet}")
				{
					color = new PdfRgbColor((byte)238, (byte)130, (byte)238);
				}
				else if (value == "{x:Static se:SystemColors.Wheat}")
				{
					color = new PdfRgbColor((byte)245, (byte)222, (byte)179);
				}
				else if (value == "{x:Static se:SystemColors.White}")
				{
					color = new PdfRgbColor((byte)255, (byte)255, (byte)255);
				}
				else if (value == "{x:Static se:SystemColors.WhiteSmoke}")
				{
					color = new PdfRgbColor((byte)245, (byte)245, (byte)245);
				}
				else if (value == "{x:Static se:SystemColors.Yellow}")
				{
					color = new PdfRgbColor((byte)255, (byte)255, (byte)0);
				}
				else if (value == "{x:Static se:SystemColors.YellowGreen}")
				{
					color = new PdfRgbColor((byte)154, (byte)205, (byte)50);
				}
			}

			// Any string that matched no form falls through with defaultValue.
			return color;
		}

		/// <summary>
		/// Splits a style string into a key-value map: "fill: red; stroke:blue;" gives fill=red and
		/// stroke=blue. Pairs are split on ';' and both sides are trimmed. Empty keys, such as the
		/// piece after a trailing ';', are skipped, and a repeated key keeps its last value.
		/// </summary>
		internal static Dictionary<string, string> GenerateBuilder(string value)
		{
			Dictionary<string, string> response = new Dictionary<string, string>();

			string[] styles = value.Split(new char[]{';'});
			string key = "";
			for (int i = 0; i < styles.Length; i++)
			{
				// Only the text between the first and second colon becomes the value, so "a:b:c"
				// maps a to b.
				string[] keyValue = styles[i].Split(new char[]{':'});
				key = keyValue[0].Trim();
				if (key != "")
				{
					response[key] = keyValue[1].Trim();
				}
			}
			return response;
		}

		/// <summary>
		/// Builds a matrix from a list such as "{x:Static se:MatrixTransform.Translate}(10,20)".
		/// Splitting on the brackets yields alternating name and argument strings, applied to the
		/// matrix in document order. Returns null when the attribute is missing, and the newly
		/// constructed matrix when no name is recognised.
		/// </summary>
		internal static PdfMatrix ToggleAssistant(XmlNode element, XmlName name)
		{
			PdfMatrix matrix = null;
			string transformAttrVal = null;
			if(element.Attributes.TryGetValue(name, out transformAttrVal))
			{
				matrix = new PdfMatrix();
				string[] transforms = transformAttrVal.Split(new char[] { '(', ')' }, StringSplitOptions.RemoveEmptyEntries);
				// Stepping by two while i is below Length - 1 pairs each name with the text after
				// it; a trailing name without arguments is ignored.
				for (int i = 0; i < transforms.Length - 1; i += 2)
				{
					string transform = transforms[i].Trim();
					if (transform == "{x:Static se:MatrixTransform.Translate}")
					{
						string[] args = transforms[i + 1].Trim().Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
						// Translate: y defaults to 0 when only one argument is given.
						double tx = UnregisterActivator(args[0], 0);
						double ty = 0;
						if(args.Length > 1)
						{
							ty = UnregisterActivator(args[1], 0);
						}

						matrix.Translate(tx, ty);
					}
					else if (transform == "{x:Static se:MatrixTransform.Rotate}")
					{
						string[] args = transforms[i + 1].Trim().Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
						double angle = 0;
                        // Rotate: the angle is parsed as a plain number, with no unit handling,
                        // and passed to Rotate as is.
                        bool angleParseResult = double.TryParse(args[0].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out angle);
						matrix.Rotate(angle);
					}
					else if (transform == "{x:Static se:MatrixTransform.Scale}")
					{
						string[] args = transforms[i + 1].Trim().Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
						double sx = 1;
                        bool sxParseResult = double.TryParse(args[0], NumberStyles.Float, CultureInfo.InvariantCulture, out sx);
						// Scale: a single argument scales both axes, so (2) acts like (2,2).
						double sy = sx;
						if( args.Length > 1)
						{
							sy = 1;
							bool syParseResult = double.TryParse(args[1], NumberStyles.Float, CultureInfo.InvariantCulture, out sy);
						}

						matrix.Scale(sx, sy);
					}
					else if (transform == "{x:Static se:MatrixTransform.Skew}")
					{
						string[] args = transforms[i + 1].Trim().Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);

						// The six arguments are read in the order m11, m21, m12, m22, tx, ty, so
						// at least six are expected; the resulting matrix is multiplied onto the
						// current one.
						double m11 = 1;
						bool m11ParseResult = double.TryParse(args[0], NumberStyles.Float, CultureInfo.InvariantCulture, out m11);
						double m21 = UnregisterActivator(args[1], 0);
						double m12 = UnregisterActivator(args[2], 0);
						double m22 = 1;
						bool m22ParseResult = double.TryParse(args[3], NumberStyles.Float, CultureInfo.InvariantCulture, out m22);

						double tx = UnregisterActivator(args[4], 0);
						double ty = UnregisterActivator(args[5], 0);

						matrix.Multiply(new PdfMatrix(m11, m21, m12, m22, tx, ty));
					}
				}
			}
			return matrix;
		}

		/// <summary>
		/// Resolves an attribute value with inheritance. At each node from element upward, the
		/// node's own attribute is recorded first, then its inline Style entries, then Css rules
		/// for "*." plus its se:Class value, and finally Css rules for its element name. The climb
		/// stops at the first node whose sources supply the key, and an empty string is returned
		/// when none does.
		/// </summary>
		internal static string UncheckAssembly(XmlNode element, XmlName name)
		{
			string value = "";

			Dictionary<string, string> response = new Dictionary<string, string>();

			XmlName className = new XmlName("se:Class");

			XmlNode node = element;
			while (node != null)
			{
				// The node's own attribute always takes the key at its level; Style and Css
				// entries below only fill keys still missing.
				if (node.Attributes.TryGetValue(name, out value))
				{
					response[name.Value] = value;
				}

				var localStyle = node.Style;
				if (localStyle != null)
				{
					foreach (var item in localStyle)
					{
						if (!response.ContainsKey(item.Key))
						{
							response[item.Key] = item.Value;
						}
					}
				}

				if(node.Document.Css != null)
				{
					string classNameValue = null;
					if(node.Attributes.TryGetValue(className, out classNameValue))
					{
						// Class rules are keyed as "*." plus the class name, so se:Class "big"
						// looks up "*.big".
						if (node.Document.Css.ContainsKey("*." + classNameValue))
						{
							foreach (var item in node.Document.Css["*." + classNameValue])
							{
								if (!response.ContainsKey(item.Key))
								{
									response[item.Key] = item.Value;
								}
							}
						}
					}
					
					if (node.Document.Css.ContainsKey(node.Name.Value))
					{
						foreach (var item in node.Document.Css[node.Name.Value])
						{
							if (!response.ContainsKey(item.Key))
							{
								response[item.Key] = item.Value;
							}
						}
					}
					
				}

				// Stopping at the first level that supplies the key lets a nearer ancestor
				// override a farther one.
				if (response.TryGetValue(name.Value, out value))
				{
					break;
				}

				node = node.ParentNode;
			}

			// When the whole chain lacks the key, the last TryGetValue leaves value null, and
			// callers get an empty string instead.
			if (value == null)
			{
				value = "";
			}

			return value;
		}

		/// <summary>
		/// Converts an elliptical arc, given by its end points, radii, rotation in degrees and the
		/// large-arc and sweep flags, into centre form. Returns [rx, ry, cx, cy, startAngle,
		/// sweepAngle] with the radii possibly enlarged and both angles in degrees.
		/// </summary>
		internal static double[] DeleteFunction(PdfPoint startPoint, PdfPoint endPoint, double radiusX, double radiusY, double rotation,
			bool largeArc, bool sweep)
		{
			double[] configuration = new double[6];
			double x1 = startPoint.X;
			double y1 = startPoint.Y;
			double x2 = endPoint.X;
			double y2 = endPoint.Y;

			double rx = radiusX;
			double ry = radiusY;
			var phi = rotation;

			double startangle, sweepangle;

			// Half the chord, once rotated by -phi below, gives the start point in the ellipse's
			// own axes relative to the chord midpoint.
			double x0 = (x1 - x2) / 2.0;
			double y0 = (y1 - y2) / 2.0;

			// rotation is in degrees and is converted to radians here.
			double cosPhi = Math.Cos((double)phi * (Math.PI / 180f));
			double sinPhi = Math.Sin((double)phi * (Math.PI / 180f));

			// Step 1 : Compute (x1', y1')
			double xx1 = cosPhi * x0 + sinPhi * y0;
			double yy1 = -sinPhi * x0 + cosPhi * y0;

			// Negative radii are used by their magnitude.
			rx = Math.Abs(rx);
			ry = Math.Abs(ry);

			double Prx = rx * rx;
			double Pry = ry * ry;
			double Px1 = xx1 * xx1;
			double Py1 = yy1 * yy1;

			// check that radii are large enough
			double radiiCheck = Px1 / Prx + Py1 / Pry;
			// Radii too small to span the chord are scaled up evenly until they just fit. From
			// (0,0) to (10,0) with rx = ry = 2 and no rotation, x1' is -5, the check gives 25/4 =
			// 6.25, and both radii become 2 * 2.5 = 5.
			if (radiiCheck > 1)
			{
				rx = Math.Sqrt(radiiCheck) * rx;
				ry = Math.Sqrt(radiiCheck) * ry;
				Prx = rx * rx;
				Pry = ry * ry;
			}

			// Step 2 : Compute (cx1, cy1)
			double sign = (largeArc == sweep) ? -1 : 1;
			double sq = ((Prx * Pry) - (Prx * Py1) - (Pry * Px1)) / ((Prx * Py1) + (Pry * Px1));
			// Rounding can leave the radicand slightly below zero after the radii were scaled to
			// fit, and clamping keeps Math.Sqrt from returning NaN. In the example it is exactly
			// 0, so the centre is the chord midpoint.
			sq = (sq < 0) ? 0 : sq;
			double coef = (sign * Math.Sqrt(sq));
			double cx1_ = coef * ((rx * yy1) / ry);
			double cy1_ = coef * -((ry * xx1) / rx);

			// Step 3 : Compute (cx, cy) from (cx1, cy1)
			double sx2 = (x1 + x2) / 2.0;
			double sy2 = (y1 + y2) / 2.0;
			// The centre is rotated back by phi and shifted by the chord midpoint, which gives
			// (5,0) in the example.
			double cx = sx2 + (cosPhi * cx1_ - sinPhi * cy1_);
			double cy = sy2 + (sinPhi * cx1_ + cosPhi * cy1_);

			// Step 4 : Compute the angles
			double ux = xx1 - cx1_;
			double uy = yy1 - cy1_;
			double vx = -xx1 - cx1_;
			double vy = -yy1 - cy1_;

			// Compute the angle start
			var n = Math.Sqrt((ux * ux) + (uy * uy));
			var p = ux; // (1 * ux) + (0 * uy)
			// The start angle is the signed angle from the x axis to u. In the example u = (-5,0),
			// so it is 180 degrees.
			sign = (uy < 0) ? -1.0 : 1.0;
			var v = p / n;
			startangle = sign * Math.Acos(v);
			startangle = startangle * 180.0 / Math.PI;

			// Compute the sweep angle
			n = Math.Sqrt((ux * ux + uy * uy) * (vx * vx + vy * vy));
			p = ux * vx + uy * vy;
			// The sweep is the signed angle from u to v, with its sign taken from their cross
			// product. In the example v = (5,0), which gives 180.
			sign = (ux * vy - uy * vx < 0) ? -1.0 : 1.0;
			v = p / n;
			sweepangle = sign * Math.Acos(v);
			sweepangle = sweepangle * 180.0 / Math.PI;
			// The sweep direction is forced to match the flag: a false flag gives a negative sweep
			// and a true flag a positive one. The example's 180 becomes -180 when sweep is false.
			if (!sweep && sweepangle > 0)
			{
				sweepangle -= 360;
			}
			else if (sweep && sweepangle < 0)
			{
				sweepangle += 360;
			}
			// The remainder keeps the sign of the angle, so both angles end up strictly between
			// -360 and 360.
			sweepangle %= 360;
			startangle %= 360;

			// Callers read the result by position in this fixed order.
			configuration[0] = rx;
			configuration[1] = ry;
			configuration[2] = cx;
			configuration[3] = cy;
			configuration[4] = startangle;
			configuration[5] = sweepangle;

			return configuration;
		}
	}
}
