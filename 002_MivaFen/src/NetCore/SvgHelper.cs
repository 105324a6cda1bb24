/*
 * Turns SVG element data held in an XmlNode tree into PDF drawing objects: colors, gradient
 * shadings, pens and brushes, images, transformation matrices and elliptical-arc center
 * parameters. Most property values come through GetStyleProperty, which walks from a node up
 * through its ancestors and merges inline style, attributes and document CSS rules;
 * GetStrokeAndFill and the gradient and mask lookups read through it. The reference lookups strip
 * a url(#...) wrapper and search each ancestor's children and defs for a matching id, nearest
 * ancestor first. Gradient paint flows from FindGradient through StopsOf to CreateAxialShading or
 * CreateRadialShading and CreateStopsFunction, giving a pattern color that GetStrokeAndFill wraps
 * in a pattern pen or brush. FindReferencedNode and FindGradient write attributes onto the nodes
 * they find, so those changes stay in the shared tree for every later lookup.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using MivaFen.Core.Xml;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;

namespace MivaFen.NetCore
{
	/// <summary>
	/// Holds no state of its own: every member is static and works only on the nodes and strings
	/// passed in, apart from the attribute writes that some lookups make on found nodes.
	/// </summary>
	internal class SvgHelper
	{
		#region Methods

		/// <summary>
		/// Reads the reference straight from the attribute, with no style cascade, and looks for a
		/// matching id only inside defs elements, accepting any element name. The search starts at
		/// the parent, so a defs that is a child of the node itself is not seen. When a target is
		/// found, the referring node's mask and transform attributes are copied onto it before it
		/// is returned.
		/// </summary>
		internal static XmlNode FindReferencedNode(XmlNode node, XmlName attrName)
		{
			XmlNode result = null;

			XmlName idname = new XmlName("id");
			string id = null;

			if (node.Attributes.TryGetValue(attrName, out id) == true)
			{
				if (id.StartsWith("url(") == true)
				{
					// Drops the four-character "url(" prefix and the final character, the closing
					// parenthesis. For example "url(#g1)" has length 8, so Substring(4, 3) leaves
					// "#g1", and the next step leaves "g1".
					id = id.Substring(4, id.Length - 5);
				}
				if (id.StartsWith("#") == true)
				{
					id = id.Substring(1);
				}

				// Each pass scans one ancestor's children, starting with the parent and moving
				// toward the root. A match at a nearer level ends the walk, so an id in a nearer
				// defs shadows the same id further up.
				for (XmlNode parent = node.ParentNode; parent != null; parent = parent.ParentNode)
				{
					for (int iChild = 0; iChild < parent.ChildNodes.Count; iChild++)
					{
						if (parent.ChildNodes[iChild].Name.Value == "defs")
						{
							XmlNode defs = parent.ChildNodes[iChild];
							for (int i = 0; i < defs.ChildNodes.Count; i++)
							{
								string childId = null;
								defs.ChildNodes[i].Attributes.TryGetValue(idname, out childId);
								if (childId == id)
								{
									result = defs.ChildNodes[i];
									// This break leaves only the loop over the defs children. The
									// scan of the ancestor's other children goes on, so when a
									// later defs sibling holds the same id, its element replaces
									// this result.
									break;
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

			XmlName maskname = new XmlName("mask");
			// The copied values overwrite any mask or transform already on the target. Because the
			// target is a shared node, every later reader of it sees them too, including other
			// references to the same element.
			if ((result != null) && (node.Attributes.ContainsKey(maskname) == true))
			{
				result.Attributes[maskname] = node.Attributes[maskname];
			}

			XmlName transformname = new XmlName("transform");
			if ((result != null) && (node.Attributes.ContainsKey(transformname) == true))
			{
				result.Attributes[transformname] = node.Attributes[transformname];
			}
			return result;
		}


		/// <summary>
		/// Like FindClipPath, but for any element name. The reference is read through the style
		/// cascade, so it may come from a style attribute or a CSS rule as well as a plain
		/// attribute. Matches are checked among ancestors' direct children and inside their defs.
		/// </summary>
		internal static XmlNode FindReferencedElement(XmlNode node, XmlName attrName, string nodeName)
		{
			XmlNode result = null;

			XmlName idname = new XmlName("id");
			// GetStyleProperty returns "" rather than null when the property is absent, so the
			// emptiness test covers both a missing reference and an empty one. Unlike
			// FindReferencedNode, the reference can come from a style attribute, an ancestor or a
			// CSS rule.
			string id = GetStyleProperty(node, attrName);
			if (string.IsNullOrEmpty(id) == false)
			{
				if (id.StartsWith("url(") == true)
				{
					id = id.Substring(4, id.Length - 5);
				}
				if (id.StartsWith("#") == true)
				{
					id = id.Substring(1);
				}

				for (XmlNode parent = node.ParentNode; parent != null; parent = parent.ParentNode)
				{
					for (int iChild = 0; iChild < parent.ChildNodes.Count; iChild++)
					{
						// A direct child with the wanted name and id matches at once, and the
						// break below ends the scan of this ancestor's children.
						if (parent.ChildNodes[iChild].Name.Value == nodeName)
						{
							string childId = null;
							parent.ChildNodes[iChild].Attributes.TryGetValue(idname, out childId);
							if (childId == id)
							{
								result = parent.ChildNodes[iChild];
								break;
							}
						}

						if (parent.ChildNodes[iChild].Name.Value == "defs")
						{
							XmlNode defs = parent.ChildNodes[iChild];
							for (int i = 0; i < defs.ChildNodes.Count; i++)
							{
								string childId = null;
								defs.ChildNodes[i].Attributes.TryGetValue(idname, out childId);
								// Inside defs, both the element name and the id must match. The
								// break that follows leaves only the defs loop, so a later sibling
								// can still replace this result at the same level.
								if (defs.ChildNodes[i].Name.Value == nodeName)
								{
									if (childId == id)
									{
										result = defs.ChildNodes[i];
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
		/// Works like FindReferencedElement with the name fixed to clipPath, except that the
		/// reference comes from the node's own attribute only, with no style cascade and no
		/// inheritance from ancestors.
		/// </summary>
		internal static XmlNode FindClipPath(XmlNode node, XmlName attrName)
		{
			XmlNode result = null;

			XmlName idname = new XmlName("id");
			string id = null;
			// With no such attribute the method returns null without searching.
			if (node.Attributes.TryGetValue(attrName, out id) == true)
			{
				if (id.StartsWith("url(") == true)
				{
					id = id.Substring(4, id.Length - 5);
				}
				if (id.StartsWith("#") == true)
				{
					id = id.Substring(1);
				}

				for (XmlNode parent = node.ParentNode; parent != null; parent = parent.ParentNode)
				{
					for (int iChild = 0; iChild < parent.ChildNodes.Count; iChild++)
					{
						if (parent.ChildNodes[iChild].Name.Value == "clipPath")
						{
							string childId = null;
							parent.ChildNodes[iChild].Attributes.TryGetValue(idname, out childId);
							if (childId == id)
							{
								result = parent.ChildNodes[iChild];
								break;
							}
						}

						if (parent.ChildNodes[iChild].Name.Value == "defs")
						{
							XmlNode defs = parent.ChildNodes[iChild];
							for (int i = 0; i < defs.ChildNodes.Count; i++)
							{
								string childId = null;
								defs.ChildNodes[i].Attributes.TryGetValue(idname, out childId);
								if (defs.ChildNodes[i].Name.Value == "clipPath")
								{
									if (childId == id)
									{
										result = defs.ChildNodes[i];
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
		/// Produces an image from either a data URI or a local file path. Values beginning with
		/// "http" get no image. Only PNG and JPEG are recognised, and anything else gives null.
		/// When an image loads, a mask found through the style cascade can add a soft mask from the
		/// first child of the mask element.
		/// </summary>
		internal static PdfImage LoadImage(XmlNode node, XmlName attrName, string systemPath)
		{
			PdfImage result = null;

			XmlName idname = new XmlName("id");
			string id = null;
			if (node.Attributes.TryGetValue(attrName, out id) == true)
			{
				if (id.StartsWith("data") == true)
				{
					// The URI is split at its first comma. For "data:image/png;base64,AAAA" the
					// header part is "data:image/png;base64" and the payload is everything after
					// the comma. A data URI with no comma gives no image.
					int ibase64 = id.IndexOf(',');
					if (ibase64 != -1)
					{
						string mime = id.Substring(0, ibase64);
						string base64 = id.Substring(ibase64 + 1);
						// Only base64 payloads are decoded. The format comes from a substring test
						// on the header, so an image type other than png, jpg or jpeg leaves
						// result null.
						if (mime.IndexOf("base64") != -1)
						{
							// Convert.FromBase64String throws FormatException on text that is not
							// valid base64, and nothing here catches it.
							MemoryStream ms = new MemoryStream(System.Convert.FromBase64String(base64));
							if (mime.IndexOf("image/png") != -1)
							{
								result = new PdfPngImage(ms);
							}
							if ((mime.IndexOf("image/jpg") != -1) ||
								(mime.IndexOf("image/jpeg") != -1))
							{
								result = new PdfJpegImage(ms);
							}
						}
					}
				}

				else if (id.StartsWith("http") == false)
				{
					if (systemPath != null)
					{
						// Plain string concatenation, so systemPath must already end with a
						// directory separator. For example "/srv/img/" plus "a.png" gives
						// "/srv/img/a.png". The combined path must then resolve inside the base
						// directory, or no file is read.
						id = systemPath + id;
						if (IsInsideBasePath(systemPath, id) == false)
						{
							id = null;
						}
					}
					// With no systemPath, the value is used as given, and a relative path resolves
					// against the process's current directory. The extension tests are
					// case-sensitive, so a name ending ".PNG" gives no image even when the file
					// exists.
					if ((id != null) && (File.Exists(id) == true))
					{
						MemoryStream ms = new MemoryStream(File.ReadAllBytes(id));
						if (id.EndsWith(".png") == true)
						{
							result = new PdfPngImage(ms);
						}
						if ((id.EndsWith(".jpg") == true) ||
							(id.EndsWith(".jpeg") == true))
						{
							result = new PdfJpegImage(ms);
						}
					}
				}

			}

			// The mask reference is read through the cascade, so it may come from an ancestor or
			// from a mask attribute that FindReferencedNode copied onto this node. Only a mask
			// whose first child is an image element is used.
			if (result != null)
			{
				XmlNode maskNode = FindReferencedElement(node, new XmlName("mask"), "mask");
				if (maskNode != null)
				{
					if (maskNode.ChildNodes.Count > 0)
					{
						if (maskNode.ChildNodes[0].Name.Value == "image")
						{
							// Loads the mask image with the same attribute name and base path, so
							// it follows the same data-URI and containment rules as the main
							// image.
							PdfImage smask = LoadImage(maskNode.ChildNodes[0], attrName, systemPath);
							if (smask != null)
							{
								// The mask is kept only when it is 8 bits per component with a
								// single color component, that is, grayscale. Any other mask image
								// is dropped, and the main image is returned without a mask.
								if (smask.BitsPerComponent == 8)
								{
									if (smask.ColorSpace.ColorComponentCount == 1)
									{
										result.Mask = new PdfSoftMask(smask);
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
		/// Decides whether path, after full resolution, lies under basePath's directory. An empty
		/// base means the current directory. A base with no trailing separator is treated as a file
		/// name, and its containing directory becomes the root: "/srv/img" gives the root "/srv/".
		/// Any exception from path resolution gives false.
		/// </summary>
		private static bool IsInsideBasePath(string basePath, string path)
		{
			try
			{
				string root = Path.GetFullPath(basePath.Length == 0 ? "." + Path.DirectorySeparatorChar : basePath);
				if ((root.EndsWith(Path.DirectorySeparatorChar.ToString()) == false) &&
					(root.EndsWith(Path.AltDirectorySeparatorChar.ToString()) == false))
				{
					root = Path.GetDirectoryName(root) ?? root;
				}
				if ((root.EndsWith(Path.DirectorySeparatorChar.ToString()) == false) &&
					(root.EndsWith(Path.AltDirectorySeparatorChar.ToString()) == false))
				{
					// The trailing separator stops a sibling directory that shares a prefix from
					// passing. For example root "/srv/img/" rejects "/srv/imgs/a.png", which the
					// bare "/srv/img" prefix would accept.
					root = root + Path.DirectorySeparatorChar;
				}
				string fullPath = Path.GetFullPath(path);
				// GetFullPath resolves ".." segments before the comparison. For example, with root
				// "/srv/img/", "/srv/img/../x.png" becomes "/srv/x.png" and fails. The comparison
				// is ordinal, so it is case-sensitive.
				return fullPath.StartsWith(root, StringComparison.Ordinal);
			}
			catch (Exception)
			{
				return false;
			}
		}


		/// <summary>
		/// Finds the linear or radial gradient that the property names, read through the style
		/// cascade, by searching ancestors' direct children and their defs. It then follows one
		/// xlink:href step, which may itself recurse through further href steps via the same
		/// method.
		/// </summary>
		internal static XmlNode FindGradient(XmlNode node, XmlName attrName)
		{
			XmlNode result = null;

			XmlName idname = new XmlName("id");
			string id = GetStyleProperty(node, attrName);
			if (string.IsNullOrEmpty(id) == false)
			{
				if (id.StartsWith("url(") == true)
				{
					id = id.Substring(4, id.Length - 5);
				}
				if (id.StartsWith("#") == true)
				{
					id = id.Substring(1);
				}

				for (XmlNode parent = node.ParentNode; parent != null; parent = parent.ParentNode)
				{
					for (int iChild = 0; iChild < parent.ChildNodes.Count; iChild++)
					{
						if ((parent.ChildNodes[iChild].Name.Value == "linearGradient") ||
							(parent.ChildNodes[iChild].Name.Value == "radialGradient"))
						{
							string childId = null;
							parent.ChildNodes[iChild].Attributes.TryGetValue(idname, out childId);
							// A direct child match ends this ancestor's scan. A match inside defs
							// only ends the defs loop, so a later sibling may still replace it.
							if (childId == id)
							{
								result = parent.ChildNodes[iChild];
								break;
							}
						}

						if (parent.ChildNodes[iChild].Name.Value == "defs")
						{
							XmlNode defs = parent.ChildNodes[iChild];
							for (int i = 0; i < defs.ChildNodes.Count; i++)
							{
								string childId = null;
								defs.ChildNodes[i].Attributes.TryGetValue(idname, out childId);
								if ((defs.ChildNodes[i].Name.Value == "linearGradient") ||
									(defs.ChildNodes[i].Name.Value == "radialGradient"))
								{
									if (childId == id)
									{
										result = defs.ChildNodes[i];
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
				// A gradient that references another one of its own kind takes its stops from the
				// referenced gradient. The referencing node's geometry and units attributes are
				// copied onto the referenced node, and the referenced node is returned. A gradient
				// that references the other kind stays itself and only borrows the stops.
				XmlName hrefName = new XmlName("xlink:href");
				if (result.Attributes.ContainsKey(hrefName) == true)
				{
					// The href value is read from the found gradient through the cascade, and the
					// search starts from that gradient's parent. The recursive call resolves any
					// further href the target has.
					XmlNode href = FindGradient(result, hrefName);
					if (href != null && href.Name.Value == result.Name.Value)
					{
						// The referencing gradient's coordinates and units overwrite those on the
						// referenced node, which stays changed for later lookups that reach it.
						// Only attributes present on the referencing gradient are copied.
						CopyAttributes(result, href, new string[] { "gradientUnits", "x1", "y1", "x2", "y2", "cx", "cy", "r", "fx", "fy" });
					}
					// An href that cannot be resolved makes the whole result null, so the caller
					// gets no gradient. When the href points to the other gradient kind, result
					// keeps the referencing gradient, and StopsOf later takes the stops from the
					// target.
					if (href == null || href.Name.Value == result.Name.Value)
					{
						result = href;
					}
				}
			}

			return result;
		}

		/// <summary>
		/// The node holding the stops: the gradient itself, or, when it has none, the gradient it
		/// references.
		/// </summary>
		private static XmlNode StopsOf(XmlNode gradient)
		{
			XmlName hrefName = new XmlName("xlink:href");
			// The href is consulted only when the gradient has no child nodes at all. Any child,
			// stop or not, makes the gradient its own stop source.
			XmlNode href = (gradient.ChildNodes.Count == 0 && gradient.Attributes.ContainsKey(hrefName) == true) ? FindGradient(gradient, hrefName) : null;
			return href ?? gradient;
		}

		private static void CopyAttributes(XmlNode source, XmlNode target, string[] filter)
		{
			// Only names present on the source are copied. A name missing on the source leaves the
			// target's value, if any, untouched.
			for (int i = 0; i < filter.Length; i++)
			{
				XmlName n = new XmlName(filter[i]);
				if (source.Attributes.ContainsKey(n) == true)
				{
					target.Attributes[n] = source.Attributes[n];
				}
			}
		}


		internal static PdfColor GetGradientColor(XmlNode node, XmlName attrName, PdfVisualRectangle boundingBox, PdfColor defaultValue)
		{
			PdfColor result = defaultValue;

			XmlNode gradient = FindGradient(node, attrName);
			// The stop count check matters because CreateStopsFunction indexes its first offset
			// and fails on an empty stop list. A gradient without stops leaves defaultValue, which
			// GetStrokeAndFill passes as null, meaning no paint.
			if (gradient != null && StopsOf(gradient).ChildNodes.Count > 0)
			{
				if (gradient.Name.Value == "linearGradient")
				{
					result = CreateAxialShading(gradient, boundingBox);
				}
				if (gradient.Name.Value == "radialGradient")
				{
					result = CreateRadialShading(gradient, boundingBox);
				}
			}

			return result;
		}


		/// <summary>
		/// Builds an axial shading from x1,y1,x2,y2. The defaults are 0,0 to 1,0.
		/// </summary>
		private static PdfColor CreateAxialShading(XmlNode node, PdfVisualRectangle boundingBox)
		{
			// ReadFraction turns "50%" into 0.5, while a plain number or a default passes through
			// unchanged.
			double x1 = ReadFraction(node, new XmlName("x1"), 0);
			double y1 = ReadFraction(node, new XmlName("y1"), 0);
			double x2 = ReadFraction(node, new XmlName("x2"), 1);
			double y2 = ReadFraction(node, new XmlName("y2"), 0);

			string gradientUnits = "objectBoundingBox";
			// TryGetValue overwrites gradientUnits even when it fails, so the default has to be
			// set again here.
			if (node.Attributes.TryGetValue(new XmlName("gradientUnits"), out gradientUnits) == false)
			{
				gradientUnits = "objectBoundingBox";
			}

			// Any value other than objectBoundingBox, such as userSpaceOnUse, keeps the
			// coordinates as written. Bounding-box units scale them to the box: with Left 10, Top
			// 20, Width 100 and Height 50, the defaults 0,0 to 1,0 become 10,20 to 110,20.
			if (gradientUnits == "objectBoundingBox")
			{
				x1 = boundingBox.Left + boundingBox.Width * x1;
				y1 = boundingBox.Top + boundingBox.Height * y1;

				x2 = boundingBox.Left + boundingBox.Width * x2;
				y2 = boundingBox.Top + boundingBox.Height * y2;
			}

			PdfFunction function = CreateStopsFunction(node);

			// ExtendStart and ExtendEnd make the first and last stop colors continue past the axis
			// ends. The stop colors must have three components to match the RGB color space;
			// ParseColor yields RGB colors for every value it recognises.
			return new PdfPatternColor(new PdfPatternColorSpace(new PdfShadingPattern(new PdfAxialShading()
			{
				ExtendStart = true,
				ExtendEnd = true,
				ColorSpace = new PdfRgbColorSpace(),
				Function = function,
				StartPoint = new PdfPoint(x1, y1),
				EndPoint = new PdfPoint(x2, y2),
			})));
		}


		/// <summary>
		/// Reads a length attribute, turning a percentage such as "50%" into 0.5.
		/// </summary>
		private static double ReadFraction(XmlNode node, XmlName attrName, double defaultValue)
		{
			bool isPercents;
			double value = GetLength(node, attrName, defaultValue, out isPercents);
			return isPercents == true ? value / 100.0 : value;
		}


		/// <summary>
		/// Center and radius default to 0.5 of the box. The focus defaults to the center as read,
		/// still in fraction form, so it lands on the center after mapping.
		/// </summary>
		private static PdfColor CreateRadialShading(XmlNode node, PdfVisualRectangle boundingBox)
		{
			double cx = ReadFraction(node, new XmlName("cx"), 0.5);
			double cy = ReadFraction(node, new XmlName("cy"), 0.5);
			double r = ReadFraction(node, new XmlName("r"), 0.5);

			double fx = ReadFraction(node, new XmlName("fx"), cx);
			double fy = ReadFraction(node, new XmlName("fy"), cy);

			string gradientUnits = "objectBoundingBox";
			if (node.Attributes.TryGetValue(new XmlName("gradientUnits"), out gradientUnits) == false)
			{
				gradientUnits = "objectBoundingBox";
			}

			if (gradientUnits == "objectBoundingBox")
			{
				cx = boundingBox.Left + boundingBox.Width * cx;
				cy = boundingBox.Top + boundingBox.Height * cy;
				// The radius scales by the box width alone. For example, with Width 200, Height
				// 100 and r 0.5, the end circle radius is 100.
				r = boundingBox.Width * r;
				fx = boundingBox.Left + boundingBox.Width * fx;
				fy = boundingBox.Top + boundingBox.Height * fy;
			}

			PdfFunction function = CreateStopsFunction(node);

			// The shading runs from a zero-radius circle at the focus out to the full circle at
			// the center.
			return new PdfPatternColor(new PdfPatternColorSpace(new PdfShadingPattern(new PdfRadialShading()
			{
				ExtendStart = true,
				ExtendEnd = true,
				ColorSpace = new PdfRgbColorSpace(),
				Function = function,
				StartCircleCenter = new PdfPoint(fx, fy),
				StartCircleRadius = 0,
				EndCircleCenter = new PdfPoint(cx, cy),
				EndCircleRadius = r,
			})));
		}


		/// <summary>
		/// Builds the PDF color function from the stop list: one linear interpolation for two
		/// stops, otherwise a stitching function with one linear piece per pair of neighbouring
		/// stops. Every child of the stop source is read as a stop, in document order, without
		/// checking the element name. The stop list must not be empty, and GetGradientColor checks
		/// this before any call reaches here.
		/// </summary>
		private static PdfFunction CreateStopsFunction(XmlNode node)
		{
			PdfFunction function = null;
			node = StopsOf(node);

			List<double> bounds = new List<double>();
			List<PdfColor> colors = new List<PdfColor>();
			bool offsetIsInPercents = false;
			for (int i = 0; i < node.ChildNodes.Count; i++)
			{
				XmlNode stop = node.ChildNodes[i];

				// GetLength resets the percent flag on every call, so a percent offset on one stop
				// does not carry over to the next.
				double offset = GetLength(stop, new XmlName("offset"), 0, out offsetIsInPercents);
				if (offsetIsInPercents == true)
				{
					offset = offset / 100.0;
				}
				bounds.Add(offset);

				// The stop color goes through the cascade, so a stop-color set in style, on an
				// ancestor or in CSS applies. A stop with no color becomes black.
				PdfColor color = ParseColor(GetStyleProperty(stop, new XmlName("stop-color")), PdfRgbColor.Black);

				colors.Add(color);
			}

			// Padding makes the function cover the whole 0..1 domain. Offsets 0.2 and 0.7 with
			// colors A and B become 0, 0.2, 0.7, 1 with A, A, B, B, so the color stays flat before
			// the first stop and after the last.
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

			// After padding, exactly two bounds mean a single span from 0 to 1, so one exponential
			// function with exponent 1 blends the two colors linearly.
			if (bounds.Count == 2)
			{
				function = new PdfExponentialFunction()
				{
					Exponent = 1,
					Domain = new double[] { 0, 1 },
					C0 = colors[0].Components,
					C1 = colors[1].Components,
				};
			}
			else
			{
				PdfStitchingFunction stitching = new PdfStitchingFunction();
				stitching.Domain = new double[] { 0, 1 };
				List<double> encoding = new List<double>();
				// Each piece maps its own sub-interval onto 0..1 through the Encode pair 0 1. For
				// four bounds this gives three pieces and Encode 0,1,0,1,0,1.
				for (int i = 0; i < colors.Count - 1; i++)
				{
					PdfExponentialFunction exponential = new PdfExponentialFunction();
					exponential.Exponent = 1;
					exponential.Domain = new double[] { 0, 1 };
					exponential.C0 = colors[i].Components;
					exponential.C1 = colors[i + 1].Components;
					stitching.Functions.Add(exponential);
					encoding.Add(0);
					encoding.Add(1);
				}
				stitching.Encode = encoding.ToArray();

				// PDF stitching bounds list only the interior breakpoints, so the 0 and 1 ends are
				// removed. For 0, 0.2, 0.7, 1 the bounds become 0.2, 0.7.
				bounds.RemoveAt(bounds.Count - 1);
				bounds.RemoveAt(0);
				stitching.Bounds = bounds.ToArray();
				function = stitching;
			}
			return function;
		}


		/// <summary>
		/// Resolves stroke and fill for one element through the style cascade. The stroke defaults
		/// to none, because ParseColor is given null, while the fill defaults to black. A url value
		/// switches to a gradient pattern; an unresolved gradient gives no paint. A stroke width of
		/// zero gives no pen, and a fill-opacity of exactly zero gives no brush.
		/// </summary>
		internal static void GetStrokeAndFill(XmlNode node, XmlName strokeColor, XmlName fillColor, PdfVisualRectangle boundingBox, out PdfPen stroke, out PdfBrush fill)
		{
			PdfColor strokePattern = null;

			string strokeColorStr = GetStyleProperty(node, strokeColor);
			if (strokeColorStr.StartsWith("url") == true)
			{
				strokePattern = GetGradientColor(node, strokeColor, boundingBox, null);
			}
			else
			{
				strokePattern = ParseColor(strokeColorStr, null);
			}

			//Stroke width
			string strokeWidthStr = GetStyleProperty(node, new XmlName("stroke-width"));
			double strokeWidth = 1.0;
			if (strokeWidthStr.Length > 0)
			{
				// A width that does not parse falls back to the default passed in, so it stays
				// 1.0.
				strokeWidth = ParseLength(strokeWidthStr, strokeWidth);
			}

			//Stroke Line Cap
			string strokeLineCapStr = GetStyleProperty(node, new XmlName("stroke-linecap"));
			PdfLineCap strokeLineCap = PdfLineCap.Flat;
			if (strokeLineCapStr.Length > 0)
			{
				strokeLineCap = ParseLineCap(strokeLineCapStr, strokeLineCap);
			}

			//Stroke Line Join
			string strokeLineJoinStr = GetStyleProperty(node, new XmlName("stroke-linejoin"));
			PdfLineJoin strokeLineJoin = PdfLineJoin.Miter;
			if (strokeLineJoinStr.Length > 0)
			{
				strokeLineJoin = ParseLineJoin(strokeLineJoinStr, strokeLineJoin);
			}

			//Stroke dash offset
			string strokeDashOffsetStr = GetStyleProperty(node, new XmlName("stroke-dashoffset"));
			double strokeDashOffset = 0;
			if (strokeDashOffsetStr.Length > 0)
			{
				// double.TryParse sets the output to 0 when parsing fails, so an unreadable offset
				// counts as zero.
				double.TryParse(strokeDashOffsetStr, NumberStyles.Float, CultureInfo.InvariantCulture, out strokeDashOffset);
			}

			//Stroke dash array
			string strokeDashArrayStr = GetStyleProperty(node, new XmlName("stroke-dasharray"));
			double[] strokeDashArray = null;
			if (strokeDashArrayStr.Length > 0)
			{
				List<double> values = new List<double>(8);
				// Entries are split on commas only, and entries that fail to parse are dropped.
				// For example "5,x,3" gives the dash array 5, 3.
				string[] strValues = strokeDashArrayStr.Split(',');
				double dbl = 0;
				for (int i = 0; i < strValues.Length; i++)
				{
					if (double.TryParse(strValues[i], NumberStyles.Float, CultureInfo.InvariantCulture, out dbl) == true)
					{
						values.Add(dbl);
					}
				}
				strokeDashArray = values.ToArray();
			}

			//Fill color
			PdfColor fillPattern = PdfRgbColor.Black;
			string fillColorStr = GetStyleProperty(node, fillColor);
			if (fillColorStr.StartsWith("url") == true)
			{
				fillPattern = GetGradientColor(node, fillColor, boundingBox, null);
			}
			else
			{
				fillPattern = ParseColor(fillColorStr, PdfRgbColor.Black);
			}

			string fillColorOpacity = GetStyleProperty(node, new XmlName("fill-opacity"));
			double fillColorOpacityValue = 1;
			if (fillColorOpacity.Length > 0)
			{
				// A failed TryParse leaves 0, and without resetting to 1 an unreadable opacity
				// would remove the fill. Values other than zero are not used anywhere else here.
				if (double.TryParse(fillColorOpacity, NumberStyles.Float, CultureInfo.InvariantCulture, out fillColorOpacityValue) == false)
				{
					fillColorOpacityValue = 1;
				}
			}
			if (fillColorOpacityValue == 0)
			{
				fillPattern = null;
			}

			//Output fill
			fill = fillPattern == null ? null : fillPattern.ColorSpace.Type != PdfColorSpaceType.Pattern ? new PdfBrush(fillPattern) : new PdfPatternBrush(fillPattern as PdfPatternColor);

			//Output pen
			stroke = strokePattern == null || strokeWidth == 0 ? null : strokePattern.ColorSpace.Type != PdfColorSpaceType.Pattern ? new PdfPen(strokePattern, strokeWidth) : new PdfPatternPen(strokePattern as PdfPatternColor, strokeWidth);
			// Cap, join and dash settings are applied only when a pen exists. An element with no
			// stroke color or with zero width gets none of them.
			if (stroke != null)
			{
				stroke.LineCap = strokeLineCap;
				stroke.LineJoin = strokeLineJoin;
				stroke.DashOffset = strokeDashOffset;
				stroke.DashPattern = strokeDashArray;
			}
		}


		internal static PdfLineCap ParseLineCap(string strLineCap, PdfLineCap defaultValue)
		{
			// The match is exact and case-sensitive. Any other text returns defaultValue
			// unchanged.
			switch (strLineCap)
			{
				case "butt":
					defaultValue = PdfLineCap.Flat;
					break;

				case "round":
					defaultValue = PdfLineCap.Round;
					break;

				case "square":
					defaultValue = PdfLineCap.Square;
					break;
			}

			return defaultValue;
		}


		internal static PdfLineJoin ParseLineJoin(string strLineJoin, PdfLineJoin defaultValue)
		{
			// The match is exact and case-sensitive. Any other text returns defaultValue
			// unchanged.
			switch (strLineJoin)
			{
				case "miter":
					defaultValue = PdfLineJoin.Miter;
					break;

				case "round":
					defaultValue = PdfLineJoin.Round;
					break;

				case "bevel":
					defaultValue = PdfLineJoin.Bevel;
					break;
			}

			return defaultValue;
		}


		internal static double ParseLength(string str, double defaultValue)
		{
			bool ignore;
			// The percent flag is discarded, so "50%" returns 50, not a fraction.
			return ParseLength(str, defaultValue, out ignore);
		}


		/// <summary>
		/// Parses a length into points. 1in is 72, 1pc is 12, 1cm is 72/2.54 ≈ 28.35 and 1mm is one tenth of
		/// that. pt, px and em keep their numbers. For example, "2.5cm" gives about 70.87.
		/// </summary>
		internal static double ParseLength(string str, double relativeTo, out bool isPercents)
		{
			isPercents = false;
			double value = relativeTo;
			double unitFactor = 1;

			str = str.Trim();

			// The percent sign is removed before the unit suffix is checked. The returned number
			// is not divided by 100; callers that want a fraction divide it themselves.
			if (str.EndsWith("%") == true)
			{
				isPercents = true;
				str = str.Substring(0, str.Length - 1);
			}

			// A recognised unit sets the factor, and unitless text, pt, px and em keep a factor of
			// 1. For example "2in" becomes 2 times 72, which is 144.
			if (str.EndsWith("cm") == true)
			{
				unitFactor = 28.346456692913385;
				str = str.Substring(0, str.Length - 2);
			}
			else if (str.EndsWith("mm") == true)
			{
				unitFactor = 2.834645669291339;
				str = str.Substring(0, str.Length - 2);
			}
			else if (str.EndsWith("in") == true)
			{
				unitFactor = 72.0;
				str = str.Substring(0, str.Length - 2);
			}
			else if (str.EndsWith("pc") == true)
			{
				unitFactor = 12.0;
				str = str.Substring(0, str.Length - 2);
			}
			else if ((str.EndsWith("pt") == true) ||
					 (str.EndsWith("px") == true) ||
					 (str.EndsWith("em") == true))
			{
				str = str.Substring(0, str.Length - 2);
			}

			// Text that does not parse, such as a length in an unknown unit, yields relativeTo.
			bool parsed = double.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
			return parsed ? value * unitFactor : relativeTo;
		}


		/// <summary>
		/// Reads the attribute on this node only, not through the style cascade or from ancestors.
		/// </summary>
		internal static double GetLength(XmlNode node, XmlName attrName, double defaultValue)
		{
			bool isPercents;
			return GetLength(node, attrName, defaultValue, out isPercents);
		}


		internal static double GetLength(XmlNode node, XmlName attrName, double defaultValue, out bool isPercents)
		{
			isPercents = false;
			double result = defaultValue;
			string str = null;
			// A missing attribute returns defaultValue as is, with isPercents false. ReadFraction
			// therefore does not divide a default by 100.
			if (node.Attributes.TryGetValue(attrName, out str) == true)
			{
				result = ParseLength(str, defaultValue, out isPercents);
			}
			return result;
		}


		internal static PdfColor GetColor(XmlNode node, XmlName attrName, PdfColor defaultValue)
		{
			PdfColor result = defaultValue;
			string str = null;
			// Reads the node's own attribute only. A missing attribute keeps defaultValue, and
			// "none" gives null.
			if (node.Attributes.TryGetValue(attrName, out str) == true)
			{
				result = ParseColor(str, result);
			}
			return result;
		}


		internal static PdfColor ParseColor(string str, PdfColor defaultValue)
		{
			PdfColor result = defaultValue;
			str = str.Trim();
			// "none" gives null whatever the default is, which callers read as no paint. An empty
			// or blank string keeps defaultValue.
			if (str == "none")
			{
				result = null;
			}
			else if (str != "")
			{
				//SVG Colors. http://www.w3schools.com/cssref/css_colornames.asp

				if (str.StartsWith("#") == true)
				{
					int red = 0;
					int green = 0;
					int blue = 0;
					// Exactly seven characters means two hex digits per channel; any other length
					// reads one digit per channel. One digit is doubled by multiplying by 16 and
					// adding itself: "#f80" gives 255, 136, 0, the same as "#ff8800".
					int digits = str.Length == 7 ? 2 : 1;
					bool redHex = int.TryParse(str.Substring(1, digits), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out red);
					bool greenHex = int.TryParse(str.Substring(1 + digits, digits), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out green);
					bool blueHex = int.TryParse(str.Substring(1 + 2 * digits, digits), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out blue);
					if (digits == 1)
					{
						red = red * 16 + red;
						green = green * 16 + green;
						blue = blue * 16 + blue;
					}
					result = new PdfRgbColor((byte)red, (byte)green, (byte)blue);
				}

				else if (str.StartsWith("rgb") == true)
				{
					// Drops "rgb" and the parentheses, then splits on commas. Exactly three parts
					// are needed, so four parts, as in an rgba value, leave defaultValue. Spaces
					// around each number are allowed by NumberStyles.Integer, and a part that
					// fails to parse becomes 0.
					str = str.Substring(3);
					str = str.Replace("(", "");
					str = str.Replace(")", "");
					string[] rgb = str.Split(new string[] { ",", }, StringSplitOptions.RemoveEmptyEntries);
					if (rgb.Length == 3)
					{
						int red = 0;
						int green = 0;
						int blue = 0;
						bool redInt = int.TryParse(rgb[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out red);
						bool greenInt = int.TryParse(rgb[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out green);
						bool blueInt = int.TryParse(rgb[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out blue);
						result = new PdfRgbColor((byte)red, (byte)green, (byte)blue);
					}
				}

				else if (str == "aliceblue")
				{
					result = new PdfRgbColor(240, 248, 255);
				}
				else if (str == "antiquewhite")
				{
					result = new PdfRgbColor(250, 235, 215);
				}
				else if (str == "aqua")
				{
					result = new PdfRgbColor(0, 255, 255);
				}
				else if (str == "aquamarine")
				{
					result = new PdfRgbColor(127, 255, 212);
				}
				else if (str == "azure")
				{
					result = new PdfRgbColor(240, 255, 255);
				}
				else if (str == "beige")
				{
					result = new PdfRgbColor(245, 245, 220);
				}
				else if (str == "bisque")
				{
					result = new PdfRgbColor(255, 228, 196);
				}
				else if (str == "black")
				{
					result = new PdfRgbColor(0, 0, 0);
				}
				else if (str == "blanchedalmond")
				{
					result = new PdfRgbColor(255, 235, 205);
				}
				else if (str == "blue")
				{
					result = new PdfRgbColor(0, 0, 255);
				}
				else if (str == "blueviolet")
				{
					result = new PdfRgbColor(138, 43, 226);
				}
				else if (str == "brown")
				{
					result = new PdfRgbColor(165, 42, 42);
				}
				else if (str == "burlywood")
				{
					result = new PdfRgbColor(222, 184, 135);
				}
				else if (str == "cadetblue")
				{
					result = new PdfRgbColor(95, 158, 160);
				}
				else if (str == "chartreuse")
				{
					result = new PdfRgbColor(127, 255, 0);
				}
				else if (str == "chocolate")
				{
					result = new PdfRgbColor(210, 105, 30);
				}
				else if (str == "coral")
				{
					result = new PdfRgbColor(255, 127, 80);
				}
				else if (str == "cornflowerblue")
				{
					result = new PdfRgbColor(100, 149, 237);
				}
				else if (str == "cornsilk")
				{
					result = new PdfRgbColor(255, 248, 220);
				}
				else if (str == "crimson")
				{
					result = new PdfRgbColor(220, 20, 60);
				}
				else if (str == "cyan")
				{
					result = new PdfRgbColor(0, 255, 255);
				}
				else if (str == "darkblue")
				{
					result = new PdfRgbColor(0, 0, 139);
				}
				else if (str == "darkcyan")
				{
					result = new PdfRgbColor(0, 139, 139);
				}
				else if (str == "darkgoldenrod")
				{
					result = new PdfRgbColor(184, 134, 11);
				}
				else if (str == "darkgray")
				{
					result = new PdfRgbColor(169, 169, 169);
				}
				else if (str == "darkgreen")
				{
					result = new PdfRgbColor(0, 100, 0);
				}
				else if (str == "darkgrey")
				{
					result = new PdfRgbColor(169, 169, 169);
				}
				else if (str == "darkkhaki")
				{
					result = new PdfRgbColor(189, 183, 107);
				}
				else if (str == "darkmagenta")
				{
					result = new PdfRgbColor(139, 0, 139);
				}
				else if (str == "darkolivegreen")
				{
					result = new PdfRgbColor(85, 107, 47);
				}
				else if (str == "darkorange")
				{
					result = new PdfRgbColor(255, 140, 0);
				}
				else if (str == "darkorchid")
				{
					result = new PdfRgbColor(153, 50, 204);
				}
				else if (str == "darkred")
				{
					result = new PdfRgbColor(139, 0, 0);
				}
				else if (str == "darksalmon")
				{
					result = new PdfRgbColor(233, 150, 122);
				}
				else if (str == "darkseagreen")
				{
					result = new PdfRgbColor(143, 188, 143);
				}
				else if (str == "darkslateblue")
				{
					result = new PdfRgbColor(72, 61, 139);
				}
				else if (str == "darkslategray")
				{
					result = new PdfRgbColor(47, 79, 79);
				}
				else if (str == "darkslategrey")
				{
					result = new PdfRgbColor(47, 79, 79);
				}
				else if (str == "darkturquoise")
				{
					result = new PdfRgbColor(0, 206, 209);
				}
				else if (str == "darkviolet")
				{
					result = new PdfRgbColor(148, 0, 211);
				}
				else if (str == "deeppink")
				{
					result = new PdfRgbColor(255, 20, 147);
				}
				else if (str == "deepskyblue")
				{
					result = new PdfRgbColor(0, 191, 255);
				}
				else if (str == "dimgray")
				{
					result = new PdfRgbColor(105, 105, 105);
				}
				else if (str == "dimgrey")
				{
					result = new PdfRgbColor(105, 105, 105);
				}
				else if (str == "dodgerblue")
				{
					result = new PdfRgbColor(30, 144, 255);
				}
				else if (str == "firebrick")
				{
					result = new PdfRgbColor(178, 34, 34);
				}
				else if (str == "floralwhite")
				{
					result = new PdfRgbColor(255, 250, 240);
				}
				else if (str == "forestgreen")
				{
					result = new PdfRgbColor(34, 139, 34);
				}
				else if (str == "fuchsia")
				{
					result = new PdfRgbColor(255, 0, 255);
				}
				else if (str == "gainsboro")
				{
					result = new PdfRgbColor(220, 220, 220);
				}
				else if (str == "ghostwhite")
				{
					result = new PdfRgbColor(248, 248, 255);
				}
				else if (str == "gold")
				{
					result = new PdfRgbColor(255, 215, 0);
				}
				else if (str == "goldenrod")
				{
					result = new PdfRgbColor(218, 165, 32);
				}
				else if (str == "gray")
				{
					result = new PdfRgbColor(128, 128, 128);
				}
				else if (str == "green")
				{
					result = new PdfRgbColor(0, 128, 0);
				}
				else if (str == "greenyellow")
				{
					result = new PdfRgbColor(173, 255, 47);
				}
				else if (str == "grey")
				{
					result = new PdfRgbColor(128, 128, 128);
				}
				else if (str == "honeydew")
				{
					result = new PdfRgbColor(240, 255, 240);
				}
				else if (str == "hotpink")
				{
					result = new PdfRgbColor(255, 105, 180);
				}
				else if (str == "indianred")
				{
					result = new PdfRgbColor(205, 92, 92);
				}
				else if (str == "indigo")
				{
					result = new PdfRgbColor(75, 0, 130);
				}
				else if (str == "ivory")
				{
					result = new PdfRgbColor(255, 255, 240);
				}
				else if (str == "khaki")
				{
					result = new PdfRgbColor(240, 230, 140);
				}
				else if (str == "lavender")
				{
					result = new PdfRgbColor(230, 230, 250);
				}
				else if (str == "lavenderblush")
				{
					result = new PdfRgbColor(255, 240, 245);
				}
				else if (str == "lawngreen")
				{
					result = new PdfRgbColor(124, 252, 0);
				}
				else if (str == "lemonchiffon")
				{
					result = new PdfRgbColor(255, 250, 205);
				}
				else if (str == "lightblue")
				{
					result = new PdfRgbColor(173, 216, 230);
				}
				else if (str == "lightcoral")
				{
					result = new PdfRgbColor(240, 128, 128);
				}
				else if (str == "lightcyan")
				{
					result = new PdfRgbColor(224, 255, 255);
				}
				else if (str == "lightgoldenrodyellow")
				{
					result = new PdfRgbColor(250, 250, 210);
				}
				else if (str == "lightgray")
				{
					result = new PdfRgbColor(211, 211, 211);
				}
				else if (str == "lightgreen")
				{
					result = new PdfRgbColor(144, 238, 144);
				}
				else if (str == "lightgrey")
				{
					result = new PdfRgbColor(211, 211, 211);
				}
				else if (str == "lightpink")
				{
					result = new PdfRgbColor(255, 182, 193);
				}
				else if (str == "lightsalmon")
				{
					result = new PdfRgbColor(255, 160, 122);
				}
				else if (str == "lightseagreen")
				{
					result = new PdfRgbColor(32, 178, 170);
				}
				else if (str == "lightskyblue")
				{
					result = new PdfRgbColor(135, 206, 250);
				}
				else if (str == "lightslategray")
				{
					result = new PdfRgbColor(119, 136, 153);
				}
				else if (str == "lightslategrey")
				{
					result = new PdfRgbColor(119, 136, 153);
				}
				else if (str == "lightsteelblue")
				{
					result = new PdfRgbColor(176, 196, 222);
				}
				else if (str == "lightyellow")
				{
					result = new PdfRgbColor(255, 255, 224);
				}
				else if (str == "lime")
				{
					result = new PdfRgbColor(0, 255, 0);
				}
				else if (str == "limegreen")
				{
					result = new PdfRgbColor(50, 205, 50);
				}
				else if (str == "linen")
				{
					result = new PdfRgbColor(250, 240, 230);
				}
				else if (str == "magenta")
				{
					result = new PdfRgbColor(255, 0, 255);
				}
				else if (str == "maroon")
				{
					result = new PdfRgbColor(128, 0, 0);
				}
				else if (str == "mediumaquamarine")
				{
					result = new PdfRgbColor(102, 205, 170);
				}
				else if (str == "mediumblue")
				{
					result = new PdfRgbColor(0, 0, 205);
				}
				else if (str == "mediumorchid")
				{
					result = new PdfRgbColor(186, 85, 211);
				}
				else if (str == "mediumpurple")
				{
					result = new PdfRgbColor(147, 112, 219);
				}
				else if (str == "mediumseagreen")
				{
					result = new PdfRgbColor(60, 179, 113);
				}
				else if (str == "mediumslateblue")
				{
					result = new PdfRgbColor(123, 104, 238);
				}
				else if (str == "mediumspringgreen")
				{
					result = new PdfRgbColor(0, 250, 154);
				}
				else if (str == "mediumturquoise")
				{
					result = new PdfRgbColor(72, 209, 204);
				}
				else if (str == "mediumvioletred")
				{
					result = new PdfRgbColor(199, 21, 133);
				}
				else if (str == "midnightblue")
				{
					result = new PdfRgbColor(25, 25, 112);
				}
				else if (str == "mintcream")
				{
					result = new PdfRgbColor(245, 255, 250);
				}
				else if (str == "mistyrose")
				{
					result = new PdfRgbColor(255, 228, 225);
				}
				else if (str == "moccasin")
				{
					result = new PdfRgbColor(255, 228, 181);
				}
				else if (str == "navajowhite")
				{
					result = new PdfRgbColor(255, 222, 173);
				}
				else if (str == "navy")
				{
					result = new PdfRgbColor(0, 0, 128);
				}
				else if (str == "oldlace")
				{
					result = new PdfRgbColor(253, 245, 230);
				}
				else if (str == "olive")
				{
					result = new PdfRgbColor(128, 128, 0);
				}
				else if (str == "olivedrab")
				{
					result = new PdfRgbColor(107, 142, 35);
				}
				else if (str == "orange")
				{
					result = new PdfRgbColor(255, 165, 0);
				}
				else if (str == "orangered")
				{
					result = new PdfRgbColor(255, 69, 0);
				}
				else if (str == "orchid")
				{
					result = new PdfRgbColor(218, 112, 214);
				}
				else if (str == "palegoldenrod")
				{
					result = new PdfRgbColor(238, 232, 170);
				}
				else if (str == "palegreen")
				{
					result = new PdfRgbColor(152, 251, 152);
				}
				else if (str == "paleturquoise")
				{
					result = new PdfRgbColor(175, 238, 238);
				}
				else if (str == "palevioletred")
				{
					result = new PdfRgbColor(219, 112, 147);
				}
				else if (str == "papayawhip")
				{
					result = new PdfRgbColor(255, 239, 213);
				}
				else if (str == "peachpuff")
				{
					result = new PdfRgbColor(255, 218, 185);
				}
				else if (str == "peru")
				{
					result = new PdfRgbColor(205, 133, 63);
				}
				else if (str == "pink")
				{
					result = new PdfRgbColor(255, 192, 203);
				}
				else if (str == "plum")
				{
					result = new PdfRgbColor(221, 160, 221);
				}
				else if (str == "powderblue")
				{
					result = new PdfRgbColor(176, 224, 230);
				}
				else if (str == "purple")
				{
					result = new PdfRgbColor(128, 0, 128);
				}
				else if (str == "red")
				{
					result = new PdfRgbColor(255, 0, 0);
				}
				else if (str == "rosybrown")
				{
					result = new PdfRgbColor(188, 143, 143);
				}
				else if (str == "royalblue")
				{
					result = new PdfRgbColor(65, 105, 225);
				}
				else if (str == "saddlebrown")
				{
					result = new PdfRgbColor(139, 69, 19);
				}
				else if (str == "salmon")
				{
					result = new PdfRgbColor(250, 128, 114);
				}
				else if (str == "sandybrown")
				{
					result = new PdfRgbColor(244, 164, 96);
				}
				else if (str == "seagreen")
				{
					result = new PdfRgbColor(46, 139, 87);
				}
				else if (str == "seashell")
				{
					result = new PdfRgbColor(255, 245, 238);
				}
				else if (str == "sienna")
				{
					result = new PdfRgbColor(160, 82, 45);
				}
				else if (str == "silver")
				{
					result = new PdfRgbColor(192, 192, 192);
				}
				else if (str == "skyblue")
				{
					result = new PdfRgbColor(135, 206, 235);
				}
				else if (str == "slateblue")
				{
					result = new PdfRgbColor(106, 90, 205);
				}
				else if (str == "slategray")
				{
					result = new PdfRgbColor(112, 128, 144);
				}
				else if (str == "slategrey")
				{
					result = new PdfRgbColor(112, 128, 144);
				}
				else if (str == "snow")
				{
					result = new PdfRgbColor(255, 250, 250);
				}
				else if (str == "springgreen")
				{
					result = new PdfRgbColor(0, 255, 127);
				}
				else if (str == "steelblue")
				{
					result = new PdfRgbColor(70, 130, 180);
				}
				else if (str == "tan")
				{
					result = new PdfRgbColor(210, 180, 140);
				}
				else if (str == "teal")
				{
					result = new PdfRgbColor(0, 128, 128);
				}
				else if (str == "thistle")
				{
					result = new PdfRgbColor(216, 191, 216);
				}
				else if (str == "tomato")
				{
					result = new PdfRgbColor(255, 99, 71);
				}
				else if (str == "turquoise")
				{
					result = new PdfRgbColor(64, 224, 208);
				}
				else if (str == "violet")
				{
					result = new PdfRgbColor(238, 130, 238);
				}
				else if (str == "wheat")
				{
					result = new PdfRgbColor(245, 222, 179);
				}
				else if (str == "white")
				{
					result = new PdfRgbColor(255, 255, 255);
				}
				else if (str == "whitesmoke")
				{
					result = new PdfRgbColor(245, 245, 245);
				}
				else if (str == "yellow")
				{
					result = new PdfRgbColor(255, 255, 0);
				}
				else if (str == "yellowgreen")
				{
					result = new PdfRgbColor(154, 205, 50);
				}
			}

			return result;
		}


		internal static Dictionary<string, string> ParseStyle(string str)
		{
			Dictionary<string, string> result = new Dictionary<string, string>();
			// Splits declarations on ';' and each declaration on ':'. For example "fill:red;
			// stroke:blue;" gives fill=red and stroke=blue.
			string[] styles = str.Split(';');

			string attr = "";
			for (int i = 0; i < styles.Length; i++)
			{
				string[] item = styles[i].Split(':');
				attr = item[0].Trim();
				// Empty segments, such as the one after a trailing ';', have an empty key and are
				// skipped. A repeated key keeps the last value.
				if (attr != "")
				{
					result[attr] = item[1].Trim();
				}
			}
			return result;
		}

		internal static PdfMatrix GetTransform(XmlNode node, XmlName attrName)
		{
			PdfMatrix result = null;
			string list = null;
			// Returns null when the attribute is absent, so callers can tell "no transform" from
			// an identity matrix.
			if (node.Attributes.TryGetValue(attrName, out list) == true)
			{
				result = new PdfMatrix();

				// Splitting on parentheses gives alternating name and argument tokens. For example
				// "translate(10,20) rotate(45)" gives "translate", "10,20", " rotate", "45", and
				// the names are trimmed before comparison.
				string[] transforms = list.Split(new char[] { '(', ')', }, StringSplitOptions.RemoveEmptyEntries);

				// Steps by two over name and argument pairs. A trailing token with no argument
				// token after it is ignored, and unrecognised names are skipped.
				for (int i = 0; i < transforms.Length - 1; i += 2)
				{
					string functionType = transforms[i].Trim();
					if (functionType == "translate")
					{
						string[] parts = transforms[i + 1].Trim().Split(new char[] { ' ', ',', }, StringSplitOptions.RemoveEmptyEntries);
						double tx = 0;
						bool isTx = double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out tx);
						double ty = 0;
						// With a single argument, ty stays 0.
						if (parts.Length > 1)
						{
							bool isTy = double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out ty);
						}
						result.Translate(tx, ty);
					}
					else if (functionType == "rotate")
					{
						string[] parts = transforms[i + 1].Trim().Split(new char[] { ' ', ',', }, StringSplitOptions.RemoveEmptyEntries);
						double angle = 0;
						bool isAngle = double.TryParse(parts[0].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out angle);
						// A rotation about a point needs all three numbers. It moves the point to
						// the origin, rotates, and moves back. With only one or two numbers, only
						// the angle is used.
						if (parts.Length > 2)
						{
							double rcx = 0;
							double rcy = 0;
							double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out rcx);
							double.TryParse(parts[2], NumberStyles.Float, CultureInfo.InvariantCulture, out rcy);
							result.Translate(rcx, rcy);
							result.Rotate(angle);
							result.Translate(-rcx, -rcy);
						}
						else
						{
							result.Rotate(angle);
						}
					}
					else if (functionType == "scale")
					{
						string[] parts = transforms[i + 1].Trim().Split(new char[] { ' ', ',', }, StringSplitOptions.RemoveEmptyEntries);
						double sx = 0;
						bool isSx = double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out sx);
						// With a single argument, scaling is uniform.
						double sy = sx;
						if (parts.Length > 1)
						{
							bool isSy = double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out sy);
						}
						result.Scale(sx, sy);
					}
					else if (functionType == "matrix")
					{
						// The six SVG matrix numbers are passed to PdfMatrix in the order written.
						string[] parts = transforms[i + 1].Trim().Split(new char[] { ' ', ',', }, StringSplitOptions.RemoveEmptyEntries);
						double m1 = 0;
						bool is1 = double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out m1);
						double m2 = 0;
						bool is2 = double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out m2);
						double m3 = 0;
						bool is3 = double.TryParse(parts[2], NumberStyles.Float, CultureInfo.InvariantCulture, out m3);
						double m4 = 0;
						bool is4 = double.TryParse(parts[3], NumberStyles.Float, CultureInfo.InvariantCulture, out m4);
						double m5 = 0;
						bool is5 = double.TryParse(parts[4], NumberStyles.Float, CultureInfo.InvariantCulture, out m5);
						double m6 = 0;
						bool is6 = double.TryParse(parts[5], NumberStyles.Float, CultureInfo.InvariantCulture, out m6);
						result.Multiply(new PdfMatrix(m1, m2, m3, m4, m5, m6));
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Resolves a presentation property through the cascade. For each node from this one
		/// upward, the inline style wins over an explicit attribute. The attribute, then the class rule
		/// from the document CSS, then the element-name rule only fill in keys not already set. The walk
		/// stops at the first level where the property is found, and the result is never null; ""
		/// means not found.
		/// </summary>
		internal static string GetStyleProperty(XmlNode node, XmlName attrName)
		{
			string result = "";

			//Collect cascade styles to be updated
			Dictionary<string, string> styles = new Dictionary<string, string>();

			XmlName classname = new XmlName("class");

			// The walk starts at the node itself. Because keys are only added when missing, values
			// from nearer nodes win over those from farther ones.
			for (XmlNode parent = node; parent != null; parent = parent.ParentNode)
			{
				if (parent.Style != null)
				{
					foreach (var item in parent.Style)
					{
						if (styles.ContainsKey(item.Key) == false)
						{
							styles[item.Key] = item.Value;
						}
					}
				}

				// The plain attribute only fills the key when no inline style on this node or a
				// nearer node already set it. TryGetValue also writes result here, which can leave
				// it null after a miss.
				if (styles.ContainsKey(attrName.Value) == false && parent.Attributes.TryGetValue(attrName, out result) == true)
				{
					styles[attrName.Value] = result;
				}

				if (parent.Document.Css != null)
				{
					string cssClassname = null;
					// The whole class attribute value is used as a single key. Only a CSS rule
					// named "." plus that exact value applies.
					if (parent.Attributes.TryGetValue(classname, out cssClassname) == true)
					{
						if (parent.Document.Css.ContainsKey("." + cssClassname) == true)
						{
							foreach (var item in parent.Document.Css["." + cssClassname])
							{
								if (styles.ContainsKey(item.Key) == false)
								{
									styles[item.Key] = item.Value;
								}
							}
						}
					}

					if (parent.Document.Css.ContainsKey(parent.Name.Value) == true)
					{
						foreach (var item in parent.Document.Css[parent.Name.Value])
						{
							if (styles.ContainsKey(item.Key) == false)
							{
								styles[item.Key] = item.Value;
							}
						}
					}
				}

				//If we got what we wanted there is no reason to go to the document up
				if (styles.TryGetValue(attrName.Value, out result) == true)
				{
					break;
				}
			}
			// After a miss at the root, result can hold null from the last TryGetValue. It is
			// turned into "" so callers can call string methods on it without a check.
			if (result == null)
			{
				result = "";
			}
			return result;
		}

		/// <summary>
		/// Converts an SVG endpoint arc into center form. The result is rx, ry, the center x and y,
		/// the start angle and the sweep angle, with both angles in degrees. Radii are made
		/// positive and scaled up when too small to reach both points. For example, A=(0,0),
		/// B=(2,0), rx=ry=1, phi 0, bigArc false and positiveSweep true give 1, 1, 1, 0, 180, 180.
		/// </summary>
		internal static double[] ArcToCenter(PdfPoint pointA, PdfPoint pointB, double rx, double ry, double phiDeg, bool bigArc, bool positiveSweep)
		{
			double[] result = new double[6];

			double x1 = pointA.X;
			double y1 = pointA.Y;
			double x2 = pointB.X;
			double y2 = pointB.Y;

			// See: http://www.w3.org/TR/SVG/implnote.html#ArcImplementationNotes
			double dx = (x1 - x2) / 2.0;
			double dy = (y1 - y2) / 2.0;
			double phiRad = phiDeg * Math.PI / 180.0;
			double halfCos = Math.Cos(phiRad);
			double halfSin = Math.Sin(phiRad);
			// Rotates the half-difference of the endpoints by minus phi into the ellipse's own
			// axes, giving the primed midpoint coordinates.
			double xn = halfCos * dx + halfSin * dy;
			double yn = -halfSin * dx + halfCos * dy;

			rx = Math.Abs(rx);
			ry = Math.Abs(ry);
			double rx2 = rx * rx;
			double ry2 = ry * ry;
			double xn2 = xn * xn;
			double yn2 = yn * yn;

			double lamda = xn2 / rx2 + yn2 / ry2;
			// The radii are too small to span the endpoints, so both are scaled by the square root
			// of lambda. For example, A=(0,0), B=(4,0) and rx=ry=1 give lambda 4, so the radii
			// become 2.
			if (lamda > 1)
			{
				rx = Math.Sqrt(lamda) * rx;
				ry = Math.Sqrt(lamda) * ry;
				rx2 = rx * rx;
				ry2 = ry * ry;
			}

			// Of the two possible centers, the sign chooses one: minus when the large-arc flag
			// equals the sweep flag, plus otherwise.
			double isPosSwep = (bigArc == positiveSweep) ? -1.0 : 1.0;
			double inBase = (rx2 * ry2 - rx2 * yn2 - ry2 * xn2) / (rx2 * yn2 + ry2 * xn2);
			// Rounding, or radii just scaled up to fit exactly, can make the radicand slightly
			// negative. Clamping it to 0 avoids a NaN from the square root and puts the center at
			// the chord midpoint.
			inBase = inBase < 0 ? 0 : inBase;
			inBase = isPosSwep * Math.Sqrt(inBase);

			double euclidX = inBase * (rx * yn / ry);
			double euclidY = inBase * (-(ry * xn / rx));

			double cx = (x1 + x2) / 2.0;
			double cy = (y1 + y2) / 2.0;

			// Rotates the primed center back by phi and adds the chord midpoint, giving the center
			// in user coordinates.
			double cWireX = cx + (halfCos * euclidX - halfSin * euclidY);
			double cWireY = cy + (halfSin * euclidX + halfCos * euclidY);

			double segmentVectorX = (xn - euclidX) / rx;
			double segmentVectorY = (yn - euclidY) / ry;
			double abcissaVectorX = (-xn - euclidX) / rx;
			double abcissaVectorY = (-yn - euclidY) / ry;

			double vectorsLenght = Math.Sqrt(segmentVectorX * segmentVectorX + segmentVectorY * segmentVectorY);
			// The dot product with the unit x axis is just the x component.
			double vectorsScalarProduct = segmentVectorX;
			// The start angle is measured from the x axis to ((xn - cx') / rx, (yn - cy') / ry). The
			// arc cosine gives 0..180 degrees, and the sign of the y component extends this to -180..180.
			double vectorsProductModule = ((segmentVectorY < 0 ? -1.0 : 1.0) * Math.Acos(vectorsScalarProduct / vectorsLenght));
			double theta1 = vectorsProductModule * 180.0 / Math.PI;

			vectorsLenght = Math.Sqrt((segmentVectorX * segmentVectorX + segmentVectorY * segmentVectorY) * (abcissaVectorX * abcissaVectorX + abcissaVectorY * abcissaVectorY));
			vectorsScalarProduct = segmentVectorX * abcissaVectorX + segmentVectorY * abcissaVectorY;
			// The sign of the cross product gives the direction from the start vector to the end
			// vector, and the arc cosine gives the magnitude, 0 to 180 degrees.
			vectorsProductModule = ((segmentVectorX * abcissaVectorY - segmentVectorY * abcissaVectorX < 0 ? -1.0 : 1.0) * Math.Acos(vectorsScalarProduct / vectorsLenght));
			double deltaTheta = vectorsProductModule * 180.0 / Math.PI;
			// Forces the sweep sign to match the sweep flag: negative for a negative sweep,
			// positive for a positive one.
			if ((positiveSweep == false) && (deltaTheta > 0))
			{
				deltaTheta -= 360.0;
			}
			else if ((positiveSweep == true) && (deltaTheta < 0))
			{
				deltaTheta += 360;
			}
			// C# % keeps the sign of the left operand, so both angles stay within -360..360 with
			// their signs kept.
			deltaTheta = deltaTheta % 360.0;
			theta1 = theta1 % 360.0;

			result[0] = rx;
			result[1] = ry;
			result[2] = cWireX;
			result[3] = cWireY;
			result[4] = theta1;
			result[5] = deltaTheta;

			return result;
		}

		#endregion
	}
}
