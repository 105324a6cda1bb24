/*
 * Converts SVG markup held in MivaFen XmlNode trees into PDF drawing objects: colours, gradient
 * shadings, pens, brushes, transformation matrices, embedded images and arc parameters. Style
 * values are resolved by DeployVector, which walks from a node up through its ancestors and merges
 * attributes, inline style and document CSS; some readers use it, while others read a single
 * attribute directly. References written as url(#id) or #id are resolved by scanning the
 * ancestors' defs blocks and, except in RemovePane, their direct children, nearest ancestor first.
 * PublishView ties the pieces together: it resolves stroke and fill through ToggleCommand or, for
 * url(...) values, through NavigateBitmap, which builds axial or radial shadings whose colour
 * functions come from TestQueue. Lengths are parsed by JoinTextFile, which scales unit suffixes
 * and reports percentages to its callers.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using MivaFen.Core.Xml;

using MivaFen.Graphics;
using MivaFen.PdfFunctions;

namespace MivaFen.Xamarin.Mac
{
	/// <summary>
	/// Holds only static helpers and no state, so its methods can be called in any order;
	/// RemovePane and DisableForm write attributes onto the definition nodes they find, and those
	/// changes stay in the tree.
	/// </summary>
	internal class BitmapType
	{
		/// <summary>
		/// Looks up the id named by the nextSession attribute, searching only inside defs elements
		/// of the ancestors, nearest first, and matching any element name. When a node is found,
		/// the gradientUnits and gradientTransform values present on lineMap are written onto it,
		/// so the shared definition itself changes and later users of it see those values. Returns
		/// null when the attribute is missing or no id matches.
		/// </summary>
		internal static XmlNode RemovePane(XmlNode lineMap, XmlName nextSession)
		{
			XmlNode result = null;

			XmlName nodeIdName = new XmlName("id");

			string id = null;

			if (lineMap.Attributes.TryGetValue(nextSession, out id))
			{
				// Strips the url( wrapper by dropping four leading characters and one trailing
				// character: "url(#g1)" has length 8, and Substring(4, 3) gives "#g1". The hash is
				// removed next, leaving "g1".
				if (id.StartsWith("url("))
				{
					id = id.Substring(4, id.Length - 5);
				}

				if (id.StartsWith("#"))
				{
					id = id.Substring(1);
				}

				// The search starts at the parent, so the node's own children are never examined.
				var currentNode = lineMap.ParentNode;

				while (currentNode != null)
				{
					for (int i = 0; i < currentNode.ChildNodes.Count; i++)
					{
						if (currentNode.ChildNodes[i].Name.Value == "defs")
						{
							XmlNode defsNode = currentNode.ChildNodes[i];

							for (int j = 0; j < defsNode.ChildNodes.Count; j++)
							{
								string testId = null;
								// Children without an id leave testId null, so they can never
								// match a non-null id.
								defsNode.ChildNodes[j].Attributes.TryGetValue(nodeIdName, out testId);
								if (testId == id)
								{
									result = defsNode.ChildNodes[j];
									// This break leaves only the loop over this defs block; the
									// scan of the ancestor's remaining children goes on, so a
									// later defs block under the same ancestor with the same id
									// replaces this result.
									break;
								}
							}
						}
					}

					// Climbing stops once any match is found at this level, so a nearer ancestor's
					// definition shadows one with the same id higher up.
					if (result != null)
					{
						break;
					}
					else
					{
						currentNode = currentNode.ParentNode;
					}
				}
			}

			XmlName attrNameX1 = new XmlName("gradientUnits");
			if (result != null && lineMap.Attributes.ContainsKey(attrNameX1))
			{
				result.Attributes[attrNameX1] = lineMap.Attributes[attrNameX1];
			}

			XmlName attrNameX = new XmlName("gradientTransform");
			if (result != null && lineMap.Attributes.ContainsKey(attrNameX))
			{
				result.Attributes[attrNameX] = lineMap.Attributes[attrNameX];
			}

			return result;
		}

		/// <summary>
		/// Works like RemovePane, but the reference comes from DeployVector, so it may be inherited
		/// or set through CSS. The match must also be an element named nextAddress, either a direct
		/// child of an ancestor or a child of its defs. Nothing is copied onto the result, and an
		/// empty resolved value returns null without any search.
		/// </summary>
		internal static XmlNode CloneOptions(XmlNode lineMap, XmlName nextSession, string nextAddress)
		{
			XmlNode result = null;

			XmlName nodeIdName = new XmlName("id");

			string id = DeployVector(lineMap, nextSession);

			if (!String.IsNullOrEmpty(id))
			{
				if (id.StartsWith("url("))
				{
					id = id.Substring(4, id.Length - 5);
				}

				if (id.StartsWith("#"))
				{
					id = id.Substring(1);
				}

				var currentNode = lineMap.ParentNode;

				while (currentNode != null)
				{
					for (int i = 0; i < currentNode.ChildNodes.Count; i++)
					{
						if (currentNode.ChildNodes[i].Name.Value == nextAddress)
						{
							string testId = null;
							currentNode.ChildNodes[i].Attributes.TryGetValue(nodeIdName, out testId);

							if (testId == id)
							{
								result = currentNode.ChildNodes[i];
								// This break exits the children loop, so the defs check below is
								// skipped for this child and later children of this ancestor are
								// not examined.
								break;
							}
						}

						if (currentNode.ChildNodes[i].Name.Value == "defs")
						{
							XmlNode defsNode = currentNode.ChildNodes[i];

							for (int j = 0; j < defsNode.ChildNodes.Count; j++)
							{
								string testId = null;
								defsNode.ChildNodes[j].Attributes.TryGetValue(nodeIdName, out testId);

								// The id is read before the name check, but only elements named
								// nextAddress can match.
								if (defsNode.ChildNodes[j].Name.Value == nextAddress)
								{
									if (testId == id)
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
					else
					{
						currentNode = currentNode.ParentNode;
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Runs the same search as CloneOptions with the element name fixed to pattern. The
		/// reference is read straight from the nextSession attribute of lineMap, so it is not
		/// inherited from ancestors or taken from CSS. Returns null when the attribute is absent or
		/// no pattern matches.
		/// </summary>
		internal static XmlNode CloneDialog(XmlNode lineMap, XmlName nextSession)
		{
			XmlNode result = null;

			XmlName nodeIdName = new XmlName("id");

			string id = null;
			if (lineMap.Attributes.TryGetValue(nextSession, out id))
			{
				if (id.StartsWith("url("))
				{
					id = id.Substring(4, id.Length - 5);
				}

				if (id.StartsWith("#"))
				{
					id = id.Substring(1);
				}

				var currentNode = lineMap.ParentNode;
				while (currentNode != null)
				{
					for (int i = 0; i < currentNode.ChildNodes.Count; i++)
					{
						if (currentNode.ChildNodes[i].Name.Value == "pattern")
						{
							string testId = null;
							currentNode.ChildNodes[i].Attributes.TryGetValue(nodeIdName, out testId);

							if (testId == id)
							{
								result = currentNode.ChildNodes[i];
								break;
							}
						}

						if (currentNode.ChildNodes[i].Name.Value == "defs")
						{
							XmlNode defsNode = currentNode.ChildNodes[i];

							for (int j = 0; j < defsNode.ChildNodes.Count; j++)
							{
								string testId = null;
								defsNode.ChildNodes[j].Attributes.TryGetValue(nodeIdName, out testId);

								// This break only leaves the defs loop, so a later matching child
								// of the same ancestor can still replace the result.
								if (defsNode.ChildNodes[j].Name.Value == "pattern" && testId == id)
								{
									result = defsNode.ChildNodes[j];
									break;
								}
							}
						}
					}

					if (result != null)
					{
						break;
					}
					else
					{
						currentNode = currentNode.ParentNode;
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Reads an opacity-like value through DeployVector, so it may be inherited. A trailing
		/// percent sign divides by 100: "40%" gives 0.4, and "0.4" also gives 0.4. Missing or
		/// unparseable text gives 1.
		/// </summary>
		internal static double SplitCommand(XmlNode lineMap, XmlName nextSession)
		{
			double result = 1;

			string opacity = DeployVector(lineMap, nextSession);

			if (!String.IsNullOrEmpty(opacity))
			{
				double transparencyMultiplier = 1;

				if (opacity.EndsWith("%"))
				{
					transparencyMultiplier = 100;
					opacity = opacity.Substring(0, opacity.Length - 1);
				}

				// TryParse writes 0 into result on failure, which is why the value is reset to 1
				// afterwards.
				if (!double.TryParse(opacity, NumberStyles.Float, CultureInfo.InvariantCulture, out result))
				{
					result = 1;
				}
				else
				{
					result = result / transparencyMultiplier;
				}
			}

			return result;
		}

		/// <summary>
		/// Builds a PDF image from a data URI held in the nextSession attribute. Only base64
		/// payloads whose media type mentions png, jpg or jpeg produce an image; anything else
		/// returns null. For "data:image/png;base64,AAAA" the text before the first comma is the
		/// spec checked for ";base64" and "/png", and the text after it is decoded.
		/// </summary>
		internal static PdfImage SaveMethod(XmlNode lineMap, XmlName nextSession, string nextAddress)
		{
			PdfImage result = null;

			string embed = null;

			if (lineMap.Attributes.TryGetValue(nextSession, out embed))
			{
				if (embed.StartsWith("data:image/"))
				{
					int delimeterIndex = embed.IndexOf(',');

					if (delimeterIndex != -1)
					{
						string spec = embed.Substring(0, delimeterIndex);
						string data = embed.Substring(delimeterIndex + 1);

						if (spec.IndexOf(";base64") != -1)
						{
							// Convert.FromBase64String throws FormatException on malformed base64,
							// and this method does not catch it.
							byte[] imageBytes = Convert.FromBase64String(data);
							System.IO.MemoryStream ms = new System.IO.MemoryStream(imageBytes);

							if (spec.IndexOf("/png") != -1)
							{
								result = new PdfPngImage(ms);
							}

							// Both checks run independently, so a spec that names both png and
							// jpeg ends with the JPEG image.
							if (spec.IndexOf("/jpg") != -1 || spec.IndexOf("/jpeg") != -1)
							{
								result = new PdfJpegImage(ms);
							}
						}
					}
				}
			}

			if (result != null)
			{
				// Looks for a style element whose id equals the style property resolved for
				// lineMap; when its first child is named mask, that child supplies a soft mask.
				XmlNode styleNode = CloneOptions(lineMap, new XmlName("style"), "style");

				if (styleNode != null)
				{
					if (styleNode.ChildNodes.Count > 0)
					{
						if (styleNode.ChildNodes[0].Name.Value == "mask")
						{
							// This same method decodes the mask element with the same attribute
							// name, so the mask must carry its own data URI, and its own style
							// lookup may recurse again.
							PdfImage mask = BitmapType.SaveMethod(styleNode.ChildNodes[0], nextSession, nextAddress);

							if (mask != null)
							{
								// Only an 8-bit, single-component image becomes a soft mask; any
								// other mask image is dropped, and the main image is returned
								// without one.
								if (mask.BitsPerComponent == 8)
								{
									if (mask.ColorSpace.ColorComponentCount == 1)
									{
										result.Mask = new PdfSoftMask(mask);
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
		/// Resolves a reference to a linearGradient or radialGradient, searching the direct
		/// children and defs entries of each ancestor from the nearest up. If the found gradient
		/// has an href, its target is resolved recursively and returned instead, after RebuildNode
		/// copies the referencing gradient's units and geometry onto it.
		/// </summary>
		internal static XmlNode DisableForm(XmlNode lineMap, XmlName nextSession)
		{
			XmlNode result = null;

			XmlName nodeIdName = new XmlName("id");

			string id = null;
			if (lineMap.Attributes.TryGetValue(nextSession, out id))
			{
				if (id.StartsWith("url("))
				{
					id = id.Substring(4, id.Length - 5);
				}

				if (id.StartsWith("#"))
				{
					id = id.Substring(1);
				}

				var currentNode = lineMap.ParentNode;
				while (currentNode != null)
				{
					for (int i = 0; i < currentNode.ChildNodes.Count; i++)
					{
						if ((currentNode.ChildNodes[i].Name.Value == "linearGradient") || (currentNode.ChildNodes[i].Name.Value == "radialGradient"))
						{
							string testId = null;
							currentNode.ChildNodes[i].Attributes.TryGetValue(nodeIdName, out testId);

							if (testId == id)
							{
								result = currentNode.ChildNodes[i];
								break;
							}
						}

						if (currentNode.ChildNodes[i].Name.Value == "defs")
						{
							XmlNode defsNode = currentNode.ChildNodes[i];

							for (int j = 0; j < defsNode.ChildNodes.Count; j++)
							{
								string testId = null;
								defsNode.ChildNodes[j].Attributes.TryGetValue(nodeIdName, out testId);

								if ((defsNode.ChildNodes[j].Name.Value == "linearGradient") || (defsNode.ChildNodes[j].Name.Value == "radialGradient"))
								{
									if (testId == id)
									{
										result = defsNode.ChildNodes[j];
										// Only the defs loop ends here; later children of the same
										// ancestor are still scanned and may replace the match.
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
					else
					{
						currentNode = currentNode.ParentNode;
					}
				}
			}

			if (result != null)
			{
				// The attribute name is plain href with no namespace. The link is followed through
				// DisableForm itself, so a chain of hrefs is walked to its end and the last
				// gradient is returned.
				XmlName xlinkReference = new XmlName("href");

				if (result.Attributes.ContainsKey(xlinkReference))
				{
					XmlNode linkedNode = DisableForm(result, xlinkReference);

					if (linkedNode != null)
					{
						// The copy goes onto the shared target node, so stops come from the target
						// while coordinates present on the referencing gradient override its own.
						// In a chain, the outermost gradient's values are copied last and win.
						RebuildNode(result, linkedNode, new string[] { 
							"gradientUnits", "x1", "y1", "x2", "y2", "cx", "cy", "r", "fx", "fy" });
					}

					// This is assigned even when linkedNode is null, so an unresolved href makes
					// the whole lookup return null.
					result = linkedNode;
				}
			}

			return result;
		}

		/// <summary>
		/// Copies each listed attribute present on lineMap onto nextSession, overwriting existing
		/// values; attributes missing from lineMap leave nextSession's value untouched.
		/// </summary>
		static private void RebuildNode(XmlNode lineMap, XmlNode nextSession, string[] nextAddress)
		{
			for (int i = 0; i < nextAddress.Length; i++)
			{
				XmlName attrNameX = new XmlName(nextAddress[i]);
				if (lineMap.Attributes.ContainsKey(attrNameX))
				{
					nextSession.Attributes[attrNameX] = lineMap.Attributes[attrNameX];
				}
			}
		}

		/// <summary>
		/// Returns rootOutput unchanged when no gradient resolves or the node is neither kind.
		/// PublishView passes null, so an unresolved url(...) paint means no paint.
		/// </summary>
		internal static PdfColor NavigateBitmap(XmlNode lineMap, XmlName nextSession, PdfVisualRectangle nextAddress, PdfColor rootOutput)
		{
			PdfColor result = rootOutput;

			XmlNode gradientNode = DisableForm(lineMap, nextSession);

			if (gradientNode != null)
			{
				if (gradientNode.Name.Value == "linearGradient")
				{
					result = DisconnectQueue(gradientNode, nextAddress);
				}

				if (gradientNode.Name.Value == "radialGradient")
				{
					result = DisconnectDevice(gradientNode, nextAddress);
				}
			}

			return result;
		}

		/// <summary>
		/// Builds an axial shading from (x1,y1) to (x2,y2); the coordinates default to 0,0 and 1,1
		/// and accept fractions or percentages. With objectBoundingBox units they are mapped onto
		/// nextSession. For a box with Left 10, Top 20, Width 100 and Height 50, the defaults give
		/// a start of (10,20) and an end of (110,70). Any other units value leaves the numbers as
		/// given.
		/// </summary>
		static private PdfColor DisconnectQueue(XmlNode lineMap, PdfVisualRectangle nextSession)
		{
			double x1 = ReadFraction(lineMap, new XmlName("x1"), 0);
			double y1 = ReadFraction(lineMap, new XmlName("y1"), 0);
			double x2 = ReadFraction(lineMap, new XmlName("x2"), 1);
			double y2 = ReadFraction(lineMap, new XmlName("y2"), 1);

			string gradientUnits = "objectBoundingBox";

			// The fallback is applied again when the attribute is absent, because the out argument
			// replaces the initial value.
			if (!lineMap.Attributes.TryGetValue(new XmlName("gradientUnits"), out gradientUnits))
			{
				gradientUnits = "objectBoundingBox";
			}

			if (gradientUnits == "objectBoundingBox")
			{
				x1 = nextSession.Left + (nextSession.Width * x1);
				y1 = nextSession.Top + (nextSession.Height * y1);
				x2 = nextSession.Left + (nextSession.Width * x2);
				y2 = nextSession.Top + (nextSession.Height * y2);
			}

			PdfFunction fromFile = TestQueue(lineMap);

			// Both extends are on, so the area beyond either end keeps the end stop's colour; the
			// shading always uses an RGB colour space.
			PdfAxialShading axial = new PdfAxialShading()
			{
				ExtendStart = true,
				ExtendEnd = true,
				ColorSpace = new PdfRgbColorSpace(),
				Function = fromFile,
				StartPoint = new PdfPoint(x1, y1),
				EndPoint = new PdfPoint(x2, y2)
			};

			PdfPattern pattern = new PdfShadingPattern(axial);

			return new PdfPatternColor(new PdfPatternColorSpace(pattern));
		}

		/// <summary>
		/// Builds a radial shading from a zero-radius circle at the focal point (fx,fy) to a circle
		/// of radius r at (cx,cy). The defaults are centre 0.5,0.5 and radius 0.5, and the focal
		/// point defaults to the centre. In box units the radius is scaled by Width only: a box at
		/// 0,0 sized 200 by 100 with the defaults gives centre (100,50) and radius 100.
		/// </summary>
		static private PdfColor DisconnectDevice(XmlNode lineMap, PdfVisualRectangle nextSession)
		{
			double cx = ReadFraction(lineMap, new XmlName("cx"), 0.5);
			double cy = ReadFraction(lineMap, new XmlName("cy"), 0.5);
			double r = ReadFraction(lineMap, new XmlName("r"), 0.5);
			// The focal defaults are the raw cx and cy, read before any box mapping, so they go
			// through the same mapping and land on the mapped centre.
			double fx = ReadFraction(lineMap, new XmlName("fx"), cx);
			double fy = ReadFraction(lineMap, new XmlName("fy"), cy);

			string gradientUnits = "objectBoundingBox";

			if (!lineMap.Attributes.TryGetValue(new XmlName("gradientUnits"), out gradientUnits))
			{
				gradientUnits = "objectBoundingBox";
			}

			if (gradientUnits == "objectBoundingBox")
			{
				cx = nextSession.Left + (nextSession.Width * cx);
				cy = nextSession.Top + (nextSession.Height * cy);
				r = nextSession.Width * r;
				fx = nextSession.Left + (nextSession.Width * fx);
				fy = nextSession.Top + (nextSession.Height * fy);
			}

			PdfFunction fromFile = TestQueue(lineMap);

			PdfRadialShading radial = new PdfRadialShading()
			{
				ExtendStart = true,
				ExtendEnd = true,
				ColorSpace = new PdfRgbColorSpace(),
				Function = fromFile,
				StartCircleCenter = new PdfPoint(fx, fy),
				StartCircleRadius = 0,
				EndCircleCenter = new PdfPoint(cx, cy),
				EndCircleRadius = r
			};

			PdfPattern pattern = new PdfShadingPattern(radial);

			return new PdfPatternColor(new PdfPatternColorSpace(pattern));
		}

		/// <summary>
		/// Reads a gradient coordinate, turning a percentage such as "50%" into 0.5.
		/// </summary>
		static private double ReadFraction(XmlNode lineMap, XmlName nextSession, double nextAddress)
		{
			bool percentage;
			// A missing attribute returns nextAddress with the flag cleared, so a default is never
			// divided by 100.
			double value = UnregisterStub(lineMap, nextSession, nextAddress, out percentage);
			return percentage ? value / 100d : value;
		}

		/// <summary>
		/// Builds the colour function for a gradient by treating every child of lineMap as a stop,
		/// with its offset and its stop-color read straight from its attributes (black by default).
		/// Offsets are used in document order, without sorting or clamping. The result maps 0..1 to
		/// RGB components, either as one linear exponential function or as a stitching function
		/// with one linear piece per gap between stops.
		/// </summary>
		static private PdfFunction TestQueue(XmlNode lineMap)
		{
			PdfFunction result = null;

			List<double> bounds = new List<double>();
			List<PdfColor> colors = new List<PdfColor>();

			bool isParesent = false;
			for (int i = 0; i < lineMap.ChildNodes.Count; i++)
			{
				XmlNode stopNode = lineMap.ChildNodes[i];

				// JoinTextFile has already dropped the percent sign without scaling, so "40%"
				// comes back as 40 with the flag set and becomes 0.4 here.
				double offset = UnregisterStub(stopNode, new XmlName("offset"), 0, out isParesent);

				if (isParesent)
				{
					offset = offset / 100d;
				}

				bounds.Add(offset);

				PdfColor color = JoinAspect(stopNode, new XmlName("stop-color"), PdfRgbColor.Black);
				colors.Add(color);
			}

			// Pads the ends so the function covers the whole 0..1 domain: stops at 0.2 and 0.7
			// become bounds 0, 0.2, 0.7 and 1, with the first colour repeated at 0 and the last at
			// 1. The gradient needs at least one child, because bounds[0] is indexed directly.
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

			// Exactly two bounds after padding means a single segment, as with stops at exactly 0
			// and 1, or a single stop at 0 or at 1; a single stop at 0.5 gives three bounds
			// instead.
			if (bounds.Count == 2)
			{
				PdfExponentialFunction exponential = new PdfExponentialFunction();
				exponential.Exponent = 1;
				exponential.Domain = new double[] { 0, 1 };
				exponential.C0 = colors[0].FormatToolbar;
				exponential.C1 = colors[1].FormatToolbar;
				result = exponential;
			}
			else
			{
				PdfStitchingFunction stitching = new PdfStitchingFunction();

				stitching.Domain = new double[] { 0, 1 };

				List<double> encode = new List<double>();

				// Each pair of neighbouring colours gets one linear piece, which covers its own
				// 0..1 range because Encode repeats 0,1 for it; three pieces give Encode
				// 0,1,0,1,0,1.
				for (int i = 0; i < colors.Count - 1; i++)
				{
					PdfExponentialFunction exponential = new PdfExponentialFunction();
					exponential.Exponent = 1;
					exponential.Domain = new double[] { 0, 1 };
					exponential.C0 = colors[i].FormatToolbar;
					exponential.C1 = colors[i + 1].FormatToolbar;
					stitching.Functions.Add(exponential);

					encode.Add(0);
					encode.Add(1);
				}

				stitching.Encode = encode.ToArray();

				// Stitching bounds hold only the interior split points, so the padded 0 and 1 are
				// dropped: 0, 0.2, 0.7, 1 becomes 0.2, 0.7, one fewer than the three functions.
				bounds.RemoveAt(bounds.Count - 1);
				bounds.RemoveAt(0);
				stitching.Bounds = bounds.ToArray();

				result = stitching;
			}

			return result;
		}

		/// <summary>
		/// Resolves the stroke and fill of lineMap into a pen (querySet) and a brush
		/// (propStoreSet), reading nextSession as the stroke property and nextAddress as the fill
		/// property through DeployVector. Each output is null when its paint resolves to null. The
		/// pen is also null when the stroke width is 0, and the brush when fill-opacity is 0. Fill
		/// falls back to black, and stroke falls back to none.
		/// </summary>
		internal static void PublishView(XmlNode lineMap, XmlName nextSession, XmlName nextAddress, PdfVisualRectangle rootOutput, out PdfPen querySet, out PdfBrush propStoreSet)
		{
			PdfColor stroke = null;

			string strokeValue = DeployVector(lineMap, nextSession);

			// DeployVector returns an empty string, not null, when nothing is set, so StartsWith
			// here needs no null check.
			if (strokeValue.StartsWith("url("))
			{
				// Gradient paint gets null as its fallback, so a url(...) that resolves to no
				// gradient leaves no stroke.
				stroke = NavigateBitmap(lineMap, nextSession, rootOutput, null);
			}
			else
			{
				stroke = ToggleCommand(strokeValue, null);
			}

			// Stroke width is inherited like the paint. "2mm" becomes about 5.67 through
			// JoinTextFile, and a value that does not parse gives 0, which removes the pen below.
			string strokeWidthValue = DeployVector(lineMap, new XmlName("stroke-width"));

			double strokeWidth = 1;

			if (strokeWidthValue.Length > 0)
			{
				strokeWidth = JoinTextFile(strokeWidthValue, strokeWidth);
			}

			string strokeLineCapValue = DeployVector(lineMap, new XmlName("stroke-linecap"));
			PdfLineCap strokeLineCap = PdfLineCap.Flat;

			if (strokeLineCapValue.Length > 0)
			{
				// Unknown keywords keep Flat.
				strokeLineCap = ExtractProcess(strokeLineCapValue, strokeLineCap);
			}

			string strokeLineJoinValue = DeployVector(lineMap, new XmlName("stroke-linejoin"));
			PdfLineJoin strokeLineJoin = PdfLineJoin.Miter;

			if (strokeLineJoinValue.Length > 0)
			{
				// Unknown keywords keep Miter.
				strokeLineJoin = NavigateStore(strokeLineJoinValue, strokeLineJoin);
			}

			string strokeDashOffsetValue = DeployVector(lineMap, new XmlName("stroke-dashoffset"));
			double strokeDashOffset = 0;

			if (strokeDashOffsetValue.Length > 0)
			{
				// An unparseable offset ends as 0, because TryParse writes 0 on failure.
				double.TryParse(strokeDashOffsetValue, NumberStyles.Float, CultureInfo.InvariantCulture, out strokeDashOffset);
			}

			string strokeDashArrayValue = DeployVector(lineMap, new XmlName("stroke-dasharray"));
			double[] strokeDashArray = null;

			if (strokeDashArrayValue.Length > 0)
			{
				List<double> array = new List<double>(8);

				// Splitting on both comma and space leaves an empty token in "5, 3"; it fails to
				// parse and is skipped, giving 5 and 3. Unparseable entries are dropped one by one
				// rather than failing the whole list.
				string[] strs = strokeDashArrayValue.Split(new char[] { ',', ' ' });

				double arrayValue = 0;

				for (int i = 0; i < strs.Length; i++)
				{
					if (double.TryParse(strs[i], NumberStyles.Float, CultureInfo.InvariantCulture, out arrayValue))
					{
						array.Add(arrayValue);
					}
				}

				// A value with no numbers gives an empty array rather than null.
				strokeDashArray = array.ToArray();
			}

			PdfColor fill = PdfRgbColor.Black;

			// Values other than url(...) go to ToggleCommand with black as the fallback, so an
			// empty or unknown keyword gives black and "none" gives null.
			string fillValue = DeployVector(lineMap, nextAddress);

			if (fillValue.StartsWith("url("))
			{
				fill = NavigateBitmap(lineMap, nextAddress, rootOutput, null);
			}
			else
			{
				fill = ToggleCommand(fillValue, PdfRgbColor.Black);
			}

			string fillOpacityValue = DeployVector(lineMap, new XmlName("fill-opacity"));
			double fillOpacity = 1;

			if (fillOpacityValue.Length > 0)
			{
				// Failed parses restore 1. Only an exact 0 has an effect below, where it drops the
				// fill.
				if (!double.TryParse(fillOpacityValue, NumberStyles.Float, CultureInfo.InvariantCulture, out fillOpacity))
				{
					fillOpacity = 1;
				}
			}

			if (fillOpacity == 0)
			{
				fill = null;
			}

			// Pattern colours from gradients need a pattern brush; any other colour space gets a
			// plain brush.
			propStoreSet = fill != null ?
					fill.ColorSpace.Type != PdfColorSpaceType.Pattern ?
							new PdfBrush(fill) : new PdfPatternBrush(fill as PdfPatternColor)
					: null;

			// The pen uses the same split, and a width of 0 counts as no stroke.
			querySet = stroke != null && strokeWidth != 0 ?
					stroke.ColorSpace.Type != PdfColorSpaceType.Pattern ?
							new PdfPen(stroke, strokeWidth) : new PdfPatternPen(stroke as PdfPatternColor, strokeWidth)
					: null;

			// Cap, join and dash settings are set only when a pen exists; a missing
			// stroke-dasharray sets DashPattern to null.
			if (querySet != null)
			{
				querySet.LineCap = strokeLineCap;
				querySet.LineJoin = strokeLineJoin;
				querySet.DashOffset = strokeDashOffset;
				querySet.DashPattern = strokeDashArray;
			}
		}

		/// <summary>
		/// Maps a stroke-linecap keyword to a PdfLineCap; any other text, including "butt", returns
		/// nextSession unchanged.
		/// </summary>
		internal static PdfLineCap ExtractProcess(string lineMap, PdfLineCap nextSession)
		{
			switch (lineMap)
			{
				case "round":
					nextSession = PdfLineCap.Round;
					break;
				case "square":
					nextSession = PdfLineCap.Square;
					break;
			}
			return nextSession;
		}

		/// <summary>
		/// Maps a stroke-linejoin keyword to a PdfLineJoin; any other text, including "miter",
		/// returns nextSession unchanged.
		/// </summary>
		internal static PdfLineJoin NavigateStore(string lineMap, PdfLineJoin nextSession)
		{
			switch (lineMap)
			{
				case "bevel":
					nextSession = PdfLineJoin.Bevel;
					break;
				case "round":
					nextSession = PdfLineJoin.Round;
					break;
			}
			return nextSession;
		}

		static internal double JoinTextFile(string lineMap, double nextSession)
		{
			bool percentage;
			// The percentage flag is discarded, so "50%" returns 50, not 0.5.
			return JoinTextFile(lineMap, 0, out percentage);
		}

		/// <summary>
		/// Converts a trimmed length string to a number, scaled by its unit suffix. A trailing "%"
		/// is removed without scaling and sets nextAddress, leaving callers to divide. mm and cm
		/// use 72/25.4 and 72/2.54, in is 72, and pt, px and pc are taken as written: "10mm" gives
		/// about 28.35, "2in" gives 144 and "12px" gives 12. Other suffixes, such as em, make the
		/// parse fail.
		/// </summary>
		static internal double JoinTextFile(string lineMap, double nextSession, out bool nextAddress)
		{
			nextAddress = false;

			double result = nextSession;

			double multiplier = 1;

			lineMap = lineMap.Trim();

			// The percent sign is stripped first, so "50%" parses as 50; a unit suffix before it
			// can still be stripped afterwards.
			if (lineMap.EndsWith("%"))
			{
				multiplier = 1;

				nextAddress = true;

				lineMap = lineMap.Substring(0, lineMap.Length - 1);
			}

			if (lineMap.EndsWith("mm"))
			{
				multiplier = 2.834645669291339;

				lineMap = lineMap.Substring(0, lineMap.Length - 2);
			}
			else if (lineMap.EndsWith("cm"))
			{
				multiplier = 28.346456692913385;

				lineMap = lineMap.Substring(0, lineMap.Length - 2);
			}
			else if (lineMap.EndsWith("in"))
			{
				multiplier = 72;

				lineMap = lineMap.Substring(0, lineMap.Length - 2);
			}
			else if (lineMap.EndsWith("pt"))
			{
				multiplier = 1;

				lineMap = lineMap.Substring(0, lineMap.Length - 2);
			}
			else if (lineMap.EndsWith("px") || lineMap.EndsWith("pc"))
			{
				multiplier = 1;

				lineMap = lineMap.Substring(0, lineMap.Length - 2);
			}

			// double.TryParse writes 0 when it fails, so text that is not a number ends as 0.
			double.TryParse(lineMap, NumberStyles.Float, CultureInfo.InvariantCulture, out result);

			result = result * multiplier;

			return result;
		}

		/// <summary>
		/// Reads a length from one attribute of lineMap only, with no inheritance or CSS, and
		/// returns nextAddress when the attribute is missing.
		/// </summary>
		static internal double UnregisterStub(XmlNode lineMap, XmlName nextSession, double nextAddress)
		{
			bool percentage = false;
			return UnregisterStub(lineMap, nextSession, nextAddress, out percentage);
		}

		/// <summary>
		/// Like the overload above, but rootOutput reports whether the value ended in "%"; it stays
		/// false when the attribute is missing, and the default is returned untouched.
		/// </summary>
		static internal double UnregisterStub(XmlNode lineMap, XmlName nextSession, double nextAddress, out bool rootOutput)
		{
			rootOutput = false;

			double result = nextAddress;

			string value = null;

			if (lineMap.Attributes.TryGetValue(nextSession, out value))
			{
				result = JoinTextFile(value, nextAddress, out rootOutput);
			}

			return result;
		}

		/// <summary>
		/// Reads a list of lengths from one attribute, split on spaces and semicolons; a missing
		/// attribute returns the nextAddress array itself. Each token goes through JoinTextFile, so
		/// "0 0 100 50" gives four numbers, while a doubled space adds an empty token that becomes
		/// 0.
		/// </summary>
		static internal double[] InsertProject(XmlNode lineMap, XmlName nextSession, double[] nextAddress)
		{
			double[] result = nextAddress;

			string value = null;

			if (lineMap.Attributes.TryGetValue(nextSession, out value))
			{
				string[] strs = value.Split(new char[] { ' ', ';' });

				result = new double[strs.Length];

				for (int i = 0; i < strs.Length; i++)
				{
					result[i] = JoinTextFile(strs[i], double.NaN);
				}
			}

			return result;
		}

		/// <summary>
		/// Reads a colour from one attribute of lineMap only; a missing attribute returns
		/// nextAddress, and "none" returns null.
		/// </summary>
		internal static PdfColor JoinAspect(XmlNode lineMap, XmlName nextSession, PdfColor nextAddress)
		{
			PdfColor result = nextAddress;

			string value = null;

			if (lineMap.Attributes.TryGetValue(nextSession, out value))
			{
				result = ToggleCommand(value, result);
			}

			return result;
		}

		/// <summary>
		/// Parses a paint value into an RGB colour. "none" gives null, while empty and unrecognised
		/// text keep nextSession. Recognised forms are hex, rgb(...) and the named keywords below.
		/// </summary>
		internal static PdfColor ToggleCommand(string lineMap, PdfColor nextSession)
		{
			PdfColor result = nextSession;

			lineMap = lineMap.Trim();

			switch (lineMap)
			{
				case "none":
					result = null;
					break;

				default:

					if (lineMap == "")
					{
						break;
					}
					else if (lineMap.StartsWith("#"))
					{
						int red = 0, green = 0, blue = 0;

						// Seven characters means two hex digits per channel; any other length
						// reads one digit per channel. "#fa0" gives f, a and 0, widened below to
						// 255, 170 and 0, while "#ff8800" gives 255, 136 and 0.
						int step = lineMap.Length == 7 ? 2 : 1;

						int.TryParse(lineMap.Substring(1, step), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out red);
						int.TryParse(lineMap.Substring(1 + step, step), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out green);
						int.TryParse(lineMap.Substring(1 + 2 * step, step), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out blue);

						// A single hex digit is repeated by multiplying by 17: a becomes 10*16+10
						// = 170.
						if (step == 1)
						{
							red = red * 16 + red;
							green = green * 16 + green;
							blue = blue * 16 + blue;
						}

						result = new PdfRgbColor((byte)red, (byte)green, (byte)blue);
					}
					else if (lineMap.StartsWith("rgb"))
					{
						// "rgb(10, 20, 30)" loses "rgb" and both parentheses, leaving "10, 20,
						// 30", which splits on commas into three parts; NumberStyles.Integer
						// accepts the surrounding spaces.
						lineMap = lineMap.Substring(3);

						lineMap = lineMap.Replace("(", "");
						lineMap = lineMap.Replace(")", "");

						string[] strs = lineMap.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

						// Any count other than three keeps the fallback; parts that do not parse
						// as integers, such as percentages, become 0.
						if (strs.Length == 3)
						{
							int red = 0, green = 0, blue = 0;

							int.TryParse(strs[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out red);
							int.TryParse(strs[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out green);
							int.TryParse(strs[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out blue);

							result = new PdfRgbColor((byte)red, (byte)green, (byte)blue);
						}
					}
					else if (lineMap == "aliceblue")
					{
						// Each keyword below maps to one fixed RGB triple. Names are matched
						// exactly and case-sensitively after trimming, and a name not listed falls
						// through with the fallback kept.
						result = new PdfRgbColor(240, 248, 255);
					}
					else if (lineMap == "antiquewhite")
					{
						result = new PdfRgbColor(250, 235, 215);
					}
					else if (lineMap == "aqua")
					{
						result = new PdfRgbColor(0, 255, 255);
					}
					else if (lineMap == "aquamarine")
					{
						result = new PdfRgbColor(127, 255, 212);
					}
					else if (lineMap == "azure")
					{
						result = new PdfRgbColor(240, 255, 255);
					}
					else if (lineMap == "beige")
					{
						result = new PdfRgbColor(245, 245, 220);
					}
					else if (lineMap == "bisque")
					{
						result = new PdfRgbColor(255, 228, 196);
					}
					else if (lineMap == "black")
					{
						result = new PdfRgbColor(0, 0, 0);
					}
					else if (lineMap == "blanchedalmond")
					{
						result = new PdfRgbColor(255, 235, 205);
					}
					else if (lineMap == "blue")
					{
						result = new PdfRgbColor(0, 0, 255);
					}
					else if (lineMap == "blueviolet")
					{
						result = new PdfRgbColor(138, 43, 226);
					}
					else if (lineMap == "brown")
					{
						result = new PdfRgbColor(165, 42, 42);
					}
					else if (lineMap == "burlywood")
					{
						result = new PdfRgbColor(222, 184, 135);
					}
					else if (lineMap == "cadetblue")
					{
						result = new PdfRgbColor(95, 158, 160);
					}
					else if (lineMap == "chartreuse")
					{
						result = new PdfRgbColor(127, 255, 0);
					}
					else if (lineMap == "chocolate")
					{
						result = new PdfRgbColor(210, 105, 30);
					}
					else if (lineMap == "coral")
					{
						result = new PdfRgbColor(255, 127, 80);
					}
					else if (lineMap == "cornflowerblue")
					{
						result = new PdfRgbColor(100, 149, 237);
					}
					else if (lineMap == "cornsilk")
					{
						result = new PdfRgbColor(255, 248, 220);
					}
					else if (lineMap == "crimson")
					{
						result = new PdfRgbColor(220, 20, 60);
					}
					else if (lineMap == "cyan")
					{
						result = new PdfRgbColor(0, 255, 255);
					}
					else if (lineMap == "darkblue")
					{
						result = new PdfRgbColor(0, 0, 139);
					}
					else if (lineMap == "darkcyan")
					{
						result = new PdfRgbColor(0, 139, 139);
					}
					else if (lineMap == "darkgoldenrod")
					{
						result = new PdfRgbColor(184, 134, 11);
					}
					else if (lineMap == "darkgray")
					{
						result = new PdfRgbColor(169, 169, 169);
					}
					else if (lineMap == "darkgreen")
					{
						result = new PdfRgbColor(0, 100, 0);
					}
					else if (lineMap == "darkgrey")
					{
						result = new PdfRgbColor(169, 169, 169);
					}
					else if (lineMap == "darkkhaki")
					{
						result = new PdfRgbColor(189, 183, 107);
					}
					else if (lineMap == "darkmagenta")
					{
						result = new PdfRgbColor(139, 0, 139);
					}
					else if (lineMap == "darkolivegreen")
					{
						result = new PdfRgbColor(85, 107, 47);
					}
					else if (lineMap == "darkorange")
					{
						result = new PdfRgbColor(255, 140, 0);
					}
					else if (lineMap == "darkorchid")
					{
						result = new PdfRgbColor(153, 50, 204);
					}
					else if (lineMap == "darkred")
					{
						result = new PdfRgbColor(139, 0, 0);
					}
					else if (lineMap == "darksalmon")
					{
						result = new PdfRgbColor(233, 150, 122);
					}
					else if (lineMap == "darkseagreen")
					{
						result = new PdfRgbColor(143, 188, 143);
					}
					else if (lineMap == "darkslateblue")
					{
						result = new PdfRgbColor(72, 61, 139);
					}
					else if (lineMap == "darkslategray")
					{
						result = new PdfRgbColor(47, 79, 79);
					}
					else if (lineMap == "darkslategrey")
					{
						result = new PdfRgbColor(47, 79, 79);
					}
					else if (lineMap == "darkturquoise")
					{
						result = new PdfRgbColor(0, 206, 209);
					}
					else if (lineMap == "darkviolet")
					{
						result = new PdfRgbColor(148, 0, 211);
					}
					else if (lineMap == "deeppink")
					{
						result = new PdfRgbColor(255, 20, 147);
					}
					else if (lineMap == "deepskyblue")
					{
						result = new PdfRgbColor(0, 191, 255);
					}
					else if (lineMap == "dimgray")
					{
						result = new PdfRgbColor(105, 105, 105);
					}
					else if (lineMap == "dimgrey")
					{
						result = new PdfRgbColor(105, 105, 105);
					}
					else if (lineMap == "dodgerblue")
					{
						result = new PdfRgbColor(30, 144, 255);
					}
					else if (lineMap == "firebrick")
					{
						result = new PdfRgbColor(178, 34, 34);
					}
					else if (lineMap == "floralwhite")
					{
						result = new PdfRgbColor(255, 250, 240);
					}
					else if (lineMap == "forestgreen")
					{
						result = new PdfRgbColor(34, 139, 34);
					}
					else if (lineMap == "fuchsia")
					{
						result = new PdfRgbColor(255, 0, 255);
					}
					else if (lineMap == "gainsboro")
					{
						result = new PdfRgbColor(220, 220, 220);
					}
					else if (lineMap == "ghostwhite")
					{
						result = new PdfRgbColor(248, 248, 255);
					}
					else if (lineMap == "gold")
					{
						result = new PdfRgbColor(255, 215, 0);
					}
					else if (lineMap == "goldenrod")
					{
						result = new PdfRgbColor(218, 165, 32);
					}
					else if (lineMap == "gray")
					{
						result = new PdfRgbColor(128, 128, 128);
					}
					else if (lineMap == "green")
					{
						result = new PdfRgbColor(0, 128, 0);
					}
					else if (lineMap == "greenyellow")
					{
						result = new PdfRgbColor(173, 255, 47);
					}
					else if (lineMap == "grey")
					{
						result = new PdfRgbColor(128, 128, 128);
					}
					else if (lineMap == "honeydew")
					{
						result = new PdfRgbColor(240, 255, 240);
					}
					else if (lineMap == "hotpink")
					{
						result = new PdfRgbColor(255, 105, 180);
					}
					else if (lineMap == "indianred")
					{
						result = new PdfRgbColor(205, 92, 92);
					}
					else if (lineMap == "indigo")
					{
						result = new PdfRgbColor(75, 0, 130);
					}
					else if (lineMap == "ivory")
					{
						result = new PdfRgbColor(255, 255, 240);
					}
					else if (lineMap == "khaki")
					{
						result = new PdfRgbColor(240, 230, 140);
					}
					else if (lineMap == "lavender")
					{
						result = new PdfRgbColor(230, 230, 250);
					}
					else if (lineMap == "lavenderblush")
					{
						result = new PdfRgbColor(255, 240, 245);
					}
					else if (lineMap == "lawngreen")
					{
						result = new PdfRgbColor(124, 252, 0);
					}
					else if (lineMap == "lemonchiffon")
					{
						result = new PdfRgbColor(255, 250, 205);
					}
					else if (lineMap == "lightblue")
					{
						result = new PdfRgbColor(173, 216, 230);
					}
					else if (lineMap == "lightcoral")
					{
						result = new PdfRgbColor(240, 128, 128);
					}
					else if (lineMap == "lightcyan")
					{
						result = new PdfRgbColor(224, 255, 255);
					}
					else if (lineMap == "lightgoldenrodyellow")
					{
						result = new PdfRgbColor(250, 250, 210);
					}
					else if (lineMap == "lightgray")
					{
						result = new PdfRgbColor(211, 211, 211);
					}
					else if (lineMap == "lightgreen")
					{
						result = new PdfRgbColor(144, 238, 144);
					}
					else if (lineMap == "lightgrey")
					{
						result = new PdfRgbColor(211, 211, 211);
					}
					else if (lineMap == "lightpink")
					{
						result = new PdfRgbColor(255, 182, 193);
					}
					else if (lineMap == "lightsalmon")
					{
						result = new PdfRgbColor(255, 160, 122);
					}
					else if (lineMap == "lightseagreen")
					{
						result = new PdfRgbColor(32, 178, 170);
					}
					else if (lineMap == "lightskyblue")
					{
						result = new PdfRgbColor(135, 206, 250);
					}
					else if (lineMap == "lightslategray")
					{
						result = new PdfRgbColor(119, 136, 153);
					}
					else if (lineMap == "lightslategrey")
					{
						result = new PdfRgbColor(119, 136, 153);
					}
					else if (lineMap == "lightsteelblue")
					{
						result = new PdfRgbColor(176, 196, 222);
					}
					else if (lineMap == "lightyellow")
					{
						result = new PdfRgbColor(255, 255, 224);
					}
					else if (lineMap == "lime")
					{
						result = new PdfRgbColor(0, 255, 0);
					}
					else if (lineMap == "limegreen")
					{
						result = new PdfRgbColor(50, 205, 50);
					}
					else if (lineMap == "linen")
					{
						result = new PdfRgbColor(250, 240, 230);
					}
					else if (lineMap == "magenta")
					{
						result = new PdfRgbColor(255, 0, 255);
					}
					else if (lineMap == "maroon")
					{
						result = new PdfRgbColor(128, 0, 0);
					}
					else if (lineMap == "mediumaquamarine")
					{
						result = new PdfRgbColor(102, 205, 170);
					}
					else if (lineMap == "mediumblue")
					{
						result = new PdfRgbColor(0, 0, 205);
					}
					else if (lineMap == "mediumorchid")
					{
						result = new PdfRgbColor(186, 85, 211);
					}
					else if (lineMap == "mediumpurple")
					{
						result = new PdfRgbColor(147, 112, 219);
					}
					else if (lineMap == "mediumseagreen")
					{
						result = new PdfRgbColor(60, 179, 113);
					}
					else if (lineMap == "mediumslateblue")
					{
						result = new PdfRgbColor(123, 104, 238);
					}
					else if (lineMap == "mediumspringgreen")
					{
						result = new PdfRgbColor(0, 250, 154);
					}
					else if (lineMap == "mediumturquoise")
					{
						result = new PdfRgbColor(72, 209, 204);
					}
					else if (lineMap == "mediumvioletred")
					{
						result = new PdfRgbColor(199, 21, 133);
					}
					else if (lineMap == "midnightblue")
					{
						result = new PdfRgbColor(25, 25, 112);
					}
					else if (lineMap == "mintcream")
					{
						result = new PdfRgbColor(245, 255, 250);
					}
					else if (lineMap == "mistyrose")
					{
						result = new PdfRgbColor(255, 228, 225);
					}
					else if (lineMap == "moccasin")
					{
						result = new PdfRgbColor(255, 228, 181);
					}
					else if (lineMap == "navajowhite")
					{
						result = new PdfRgbColor(255, 222, 173);
					}
					else if (lineMap == "navy")
					{
						result = new PdfRgbColor(0, 0, 128);
					}
					else if (lineMap == "oldlace")
					{
						result = new PdfRgbColor(253, 245, 230);
					}
					else if (lineMap == "olive")
					{
						result = new PdfRgbColor(128, 128, 0);
					}
					else if (lineMap == "olivedrab")
					{
						result = new PdfRgbColor(107, 142, 35);
					}
					else if (lineMap == "orange")
					{
						result = new PdfRgbColor(255, 165, 0);
					}
					else if (lineMap == "orangered")
					{
						result = new PdfRgbColor(255, 69, 0);
					}
					else if (lineMap == "orchid")
					{
						result = new PdfRgbColor(218, 112, 214);
					}
					else if (lineMap == "palegoldenrod")
					{
						result = new PdfRgbColor(238, 232, 170);
					}
					else if (lineMap == "palegreen")
					{
						result = new PdfRgbColor(152, 251, 152);
					}
					else if (lineMap == "paleturquoise")
					{
						result = new PdfRgbColor(175, 238, 238);
					}
					else if (lineMap == "palevioletred")
					{
						result = new PdfRgbColor(219, 112, 147);
					}
					else if (lineMap == "papayawhip")
					{
						result = new PdfRgbColor(255, 239, 213);
					}
					else if (lineMap == "peachpuff")
					{
						result = new PdfRgbColor(255, 218, 185);
					}
					else if (lineMap == "peru")
					{
						result = new PdfRgbColor(205, 133, 63);
					}
					else if (lineMap == "pink")
					{
						result = new PdfRgbColor(255, 192, 203);
					}
					else if (lineMap == "plum")
					{
						result = new PdfRgbColor(221, 160, 221);
					}
					else if (lineMap == "powderblue")
					{
						result = new PdfRgbColor(176, 224, 230);
					}
					else if (lineMap == "purple")
					{
						result = new PdfRgbColor(128, 0, 128);
					}
					else if (lineMap == "red")
					{
						result = new PdfRgbColor(255, 0, 0);
					}
					else if (lineMap == "rosybrown")
					{
						result = new PdfRgbColor(188, 143, 143);
					}
					else if (lineMap == "royalblue")
					{
						result = new PdfRgbColor(65, 105, 225);
					}
					else if (lineMap == "saddlebrown")
					{
						result = new PdfRgbColor(139, 69, 19);
					}
					else if (lineMap == "salmon")
					{
						result = new PdfRgbColor(250, 128, 114);
					}
					else if (lineMap == "sandybrown")
					{
						result = new PdfRgbColor(244, 164, 96);
					}
					else if (lineMap == "seagreen")
					{
						result = new PdfRgbColor(46, 139, 87);
					}
					else if (lineMap == "seashell")
					{
						result = new PdfRgbColor(255, 245, 238);
					}
					else if (lineMap == "sienna")
					{
						result = new PdfRgbColor(160, 82, 45);
					}
					else if (lineMap == "silver")
					{
						result = new PdfRgbColor(192, 192, 192);
					}
					else if (lineMap == "skyblue")
					{
						result = new PdfRgbColor(135, 206, 235);
					}
					else if (lineMap == "slateblue")
					{
						result = new PdfRgbColor(106, 90, 205);
					}
					else if (lineMap == "slategray")
					{
						result = new PdfRgbColor(112, 128, 144);
					}
					else if (lineMap == "slategrey")
					{
						result = new PdfRgbColor(112, 128, 144);
					}
					else if (lineMap == "snow")
					{
						result = new PdfRgbColor(255, 250, 250);
					}
					else if (lineMap == "springgreen")
					{
						result = new PdfRgbColor(0, 255, 127);
					}
					else if (lineMap == "steelblue")
					{
						result = new PdfRgbColor(70, 130, 180);
					}
					else if (lineMap == "tan")
					{
						result = new PdfRgbColor(210, 180, 140);
					}
					else if (lineMap == "teal")
					{
						result = new PdfRgbColor(0, 128, 128);
					}
					else if (lineMap == "thistle")
					{
						result = new PdfRgbColor(216, 191, 216);
					}
					else if (lineMap == "tomato")
					{
						result = new PdfRgbColor(255, 99, 71);
					}
					else if (lineMap == "turquoise")
					{
						result = new PdfRgbColor(64, 224, 208);
					}
					else if (lineMap == "violet")
					{
						result = new PdfRgbColor(238, 130, 238);
					}
					else if (lineMap == "wheat")
					{
						result = new PdfRgbColor(245, 222, 179);
					}
					else if (lineMap == "white")
					{
						result = new PdfRgbColor(255, 255, 255);
					}
					else if (lineMap == "whitesmoke")
					{
						result = new PdfRgbColor(245, 245, 245);
					}
					else if (lineMap == "yellow")
					{
						result = new PdfRgbColor(255, 255, 0);
					}
					else if (lineMap == "yellowgreen")
					{
						result = new PdfRgbColor(154, 205, 50);
					}
					break;
			}

			return result;
		}

		/// <summary>
		/// Splits a CSS declaration string such as "fill: red; stroke: blue" into name-value pairs,
		/// trimming both. Entries without a colon or with an empty name are skipped, a repeated
		/// name keeps its last value, and only the text between the first and second colon is kept
		/// as the value.
		/// </summary>
		static internal Dictionary<string, string> OrderFile(string lineMap)
		{
			Dictionary<string, string> result = new Dictionary<string, string>();
			string[] strs = lineMap.Split(new char[] { ';' });
			string key = "";
			for (int i = 0; i < strs.Length; i++)
			{
				string[] strs2 = strs[i].Split(new char[] { ':' });
				key = strs2[0].Trim();
				if (key != "" && strs2.Length > 1)
				{
					result[key] = strs2[1].Trim();
				}
			}
			return result;
		}

		/// <summary>
		/// Parses a transform list from the nextSession attribute into a PdfMatrix, or returns null
		/// when the attribute is missing. Splitting on parentheses gives alternating names and
		/// argument lists: "translate(10,20) scale(2)" yields "translate", "10,20", " scale" and
		/// "2", handled in pairs. Operations are applied to one matrix in the order written, and
		/// unknown names are skipped.
		/// </summary>
		internal static PdfMatrix TestImage(XmlNode lineMap, XmlName nextSession)
		{
			PdfMatrix result = null;

			string value = null;

			if (lineMap.Attributes.TryGetValue(nextSession, out value))
			{
				result = new PdfMatrix();

				string[] strs = value.Split(new char[] { '(', ')' }, StringSplitOptions.RemoveEmptyEntries);

				// Stepping by two and stopping before the last item means a trailing name without
				// arguments is ignored.
				for (int i = 0; i < strs.Length - 1; i += 2)
				{
					string cm = strs[i].Trim();

					if (cm == "translate")
					{
						string[] strs2 = strs[i + 1].Trim().Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);

						// Translate offsets accept units through JoinTextFile, and a missing y is
						// 0.
						double x = JoinTextFile(strs2[0], 0);

						double y = 0;

						if (strs2.Length > 1)
						{
							y = JoinTextFile(strs2[1], 0);
						}

						result.Translate(x, y);
					}
					else if (cm == "rotate")
					{
						string[] strs2 = strs[i + 1].Trim().Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);

						double r = 0;

						// Only the first argument, the angle, is read; further arguments have no
						// effect.
						double.TryParse(strs2[0].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out r);

						result.Rotate(r);
					}
					else if (cm == "scale")
					{
						string[] strs2 = strs[i + 1].Trim().Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);

						double scx = 1;

						double.TryParse(strs2[0], NumberStyles.Float, CultureInfo.InvariantCulture, out scx);

						// One argument scales both axes equally, so scale(2) gives 2 and 2.
						double scy = scx;

						if (strs2.Length > 1)
						{
							scy = 1;

							double.TryParse(strs2[1], NumberStyles.Float, CultureInfo.InvariantCulture, out scy);
						}

						result.Scale(scx, scy);
					}
					else if (cm == "matrix")
					{
						// All six arguments must be present, since indexes 0 to 5 are read. a and
						// d are parsed as plain numbers, while the others go through JoinTextFile
						// and so accept unit suffixes.
						string[] strs2 = strs[i + 1].Trim().Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);

						double a = 1;

						double.TryParse(strs2[0], NumberStyles.Float, CultureInfo.InvariantCulture, out a);

						double b = JoinTextFile(strs2[1], 0);

						double c = JoinTextFile(strs2[2], 0);

						double d = 1;

						double.TryParse(strs2[3], NumberStyles.Float, CultureInfo.InvariantCulture, out d);

						double e = JoinTextFile(strs2[4], 0);

						double f = JoinTextFile(strs2[5], 0);

						result.Multiply(new PdfMatrix(a, b, c, d, e, f));
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Resolves a style property for lineMap and returns "" when nothing sets it. Each node
		/// from lineMap up to the root adds its own attribute, then its inline Style entries, then
		/// the CSS rules for its class and for its element name. Earlier sources win, because later
		/// ones only fill keys that are still missing. The walk stops at the first node that
		/// supplies the property, so nearer nodes beat ancestors.
		/// </summary>
		static internal string DeployVector(XmlNode lineMap, XmlName nextSession)
		{
			string result = "";

			Dictionary<string, string> gather = new Dictionary<string, string>();

			XmlName classSet = new XmlName("class");

			var currentNode = lineMap;
			while (currentNode != null)
			{
				// When a new ancestor is reached, gather never holds the requested key yet, so
				// this write cannot overwrite a nearer value. Other keys gathered along the way
				// are kept but never returned.
				if (currentNode.Attributes.TryGetValue(nextSession, out result))
				{
					gather[nextSession.Value] = result;
				}

				if (currentNode.Style != null)
				{
					foreach (var cssPair in currentNode.Style)
					{
						if (!gather.ContainsKey(cssPair.Key))
						{
							gather[cssPair.Key] = cssPair.Value;
						}
					}
				}

				if (currentNode.Document.Css != null)
				{
					string classSetV = null;

					if (currentNode.Attributes.TryGetValue(classSet, out classSetV))
					{
						// The whole class attribute is used as one selector, so class="a b" looks
						// up ".a b" rather than ".a" and ".b".
						if (currentNode.Document.Css.ContainsKey("." + classSetV))
						{
							foreach (var cssPair in currentNode.Document.Css["." + classSetV])
							{
								if (!gather.ContainsKey(cssPair.Key))
								{
									gather[cssPair.Key] = cssPair.Value;
								}
							}
						}
					}

					if (currentNode.Document.Css.ContainsKey(currentNode.Name.Value))
					{
						foreach (var cssPair in currentNode.Document.Css[currentNode.Name.Value])
						{
							if (!gather.ContainsKey(cssPair.Key))
							{
								gather[cssPair.Key] = cssPair.Value;
							}
						}
					}
				}

				// TryGetValue sets result to null when the key is absent, which is why null is
				// mapped back to "" after the loop.
				if (gather.TryGetValue(nextSession.Value, out result))
				{
					break;
				}

				currentNode = currentNode.ParentNode;
			}

			if (result == null)
			{
				result = "";
			}

			return result;
		}

		/// <summary>
		/// Converts an elliptical arc given by its endpoints into centre form. Inputs are the start
		/// point lineMap, the end point nextSession, the radii nextAddress and rootOutput, the
		/// rotation querySet in degrees, and the flags propStoreSet and rootCaption. The output is
		/// radius x, radius y, centre x, centre y, start angle and sweep, with both angles in
		/// degrees. From (0,0) to (2,0) with both radii 1, rotation 0, propStoreSet false and
		/// rootCaption true, the result is 1, 1, 1, 0, 180, 180.
		/// </summary>
		internal static double[] DisableDisk(PdfPoint lineMap, PdfPoint nextSession, double nextAddress, double rootOutput, double querySet, bool propStoreSet, bool rootCaption)
		{
			double[] result = new double[6];
			double x1 = lineMap.X, y1 = lineMap.Y;
			double x2 = nextSession.X, y2 = nextSession.Y;

			// Half the difference of the endpoints, rotated by minus the ellipse angle, puts the
			// chord midpoint at the origin in the ellipse's own axes.
			double x1Prime = (x1 - x2) / 2;
			double y1Prime = (y1 - y2) / 2;

			double anglerad = querySet * Math.PI / 180.0;

			double cosAngle = Math.Cos(anglerad);
			double sinAngle = Math.Sin(anglerad);

			double rotatedX = cosAngle * x1Prime + sinAngle * y1Prime;
			double rotatedY = -sinAngle * x1Prime + cosAngle * y1Prime;

			double radiusX = Math.Abs(nextAddress);
			double radiusY = Math.Abs(rootOutput);

			// This sets into a variable that I can work with for adjusting the radius's.
			double radiusXSquared = radiusX * radiusX;
			double radiusYSquared = radiusY * radiusY;

			double x1PrimeSquared = rotatedX * rotatedX;
			double y1PrimeSquared = rotatedY * rotatedY;

			// A v1 above 1 means the radii are too small to reach both endpoints, so both are
			// scaled by its square root until the ellipse just fits: a half-chord of 1 with radii
			// 0.5 gives v1 = 4 and radii of 1.
			double v1 = x1PrimeSquared / radiusXSquared + y1PrimeSquared / radiusYSquared;

			if (v1 > 1)
			{
				double v23 = Math.Sqrt(v1);

				radiusX = v23 * radiusX;
				radiusY = v23 * radiusY;

				radiusXSquared = radiusX * radiusX;
				radiusYSquared = radiusY * radiusY;
			}

			// Equal flags put the centre on one side of the chord and different flags on the
			// other, which picks one of the two fitting ellipses.
			double sign = rootCaption == propStoreSet ? -1 : 1;

			double v2 = radiusXSquared * radiusYSquared - radiusXSquared * y1PrimeSquared - radiusYSquared * x1PrimeSquared;
			double v3 = radiusXSquared * y1PrimeSquared + radiusYSquared * x1PrimeSquared;

			double v4 = v2 / v3;

			// Rounding can make the ratio slightly negative when the ellipse just fits, so it is
			// clamped to 0 before the square root.
			v4 = v4 < 0 ? 0 : v4;

			double coeff = sign * Math.Sqrt(v4);

			double cxPrime = coeff * (radiusX * rotatedY / radiusY);
			double cyPrime = coeff * -(radiusY * (rotatedX / radiusX));

			double sx2 = (x1 + x2) / 2.0;
			double sy2 = (y1 + y2) / 2.0;

			// The centre is rotated back by the ellipse angle and moved from the origin to the
			// chord midpoint.
			double centerX = sx2 + (cosAngle * cxPrime - sinAngle * cyPrime);
			double centerY = sy2 + (sinAngle * cxPrime + cosAngle * cyPrime);

			double ux = rotatedX - cxPrime;
			double uy = rotatedY - cyPrime;

			double vx = -rotatedX - cxPrime;
			double vy = -rotatedY - cyPrime;

			double length;
			// The start angle is that of the vector from the centre to the start point in rotated
			// coordinates; the sign of uy extends Acos's 0 to 180 range to the full circle.
			double ux2 = ((uy < 0 ? -1 : 1) * Math.Acos(ux / Math.Sqrt(ux * ux + uy * uy)));

			ux2 = ux2 * (180.0 / Math.PI);


			length = Math.Sqrt((ux * ux + uy * uy) * (vx * vx + vy * vy));
			double v5 = ux * vx + uy * vy;
			// The cross product's sign gives the sweep direction, and Acos of the normalised dot
			// product gives its size.
			double angleBetween = ((ux * vy - uy * vx < 0 ? -1 : 1) * Math.Acos(v5 / length));

			angleBetween = angleBetween * (180.0 / Math.PI);


			// if deltaTheta > 0 and fS == 0, set deltaTheta = deltaTheta - 360
			// if deltaTheta < 0 and fS == 1, set deltaTheta = deltaTheta + 360
			if (!rootCaption && angleBetween > 0)
			{
				angleBetween -= 360;
			}
			else if (rootCaption && angleBetween < 0)
			{
				angleBetween += 360;
			}

			// The C# remainder keeps the sign of the dividend, so -180 stays -180 and 270 stays
			// 270.
			angleBetween %= 360;
			ux2 %= 360;

			// Callers read the six values by position in this order.
			result[0] = radiusX;
			result[1] = radiusY;
			result[2] = centerX;
			result[3] = centerY;
			result[4] = ux2;
			result[5] = angleBetween;

			return result;
		}
	}
}
