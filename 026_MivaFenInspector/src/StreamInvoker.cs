/*
 * Turns style attributes of XML nodes into paint, mask and text-state objects for the inspector.
 * EditSymbol is the main entry point. It reads style properties through SvgHelper and sends values
 * starting with "stream" to EditConfig, which finds the referenced node with OrderPartition and
 * builds a shading from its coordinates and child stops; other values are parsed as colors by
 * DetachStore. The small parsers (JoinEmulator, CopyLine, ReplaceTextFile, HidePartition) share
 * one rule: a missing or unparsable value gives the caller's fallback. ProcessMenu reads a
 * key/value text-state attribute, PublishReference splits a delimited record string, and
 * DisableAssistant converts an arc given by endpoints and radii into center, radii and angles. The
 * methods are static and keep no state, but OrderPartition writes attributes onto the node it
 * finds.
 */
using ActiproSoftware.SyntaxEditor;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Nodes;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using MivaFen.Core.Xml;

namespace MivaFen.Inspector
{
	internal partial class StreamInvoker
	{
		/// <summary>
		/// Resolves the node named by lineAvailable's managerInitialized attribute, or returns null
		/// when the attribute is absent or nothing matches. The reference text is normalized first.
		/// Then each ancestor, from the nearest parent upward, is searched for "objects" children
		/// whose own children have a matching "dimension" attribute.
		/// </summary>
		internal static XmlNode OrderPartition(XmlNode lineAvailable, XmlName managerInitialized)
		{
			XmlNode result = null;
			XmlName idName = new XmlName("dimension");

			string reference = null;
			if (lineAvailable.Attributes.TryGetValue(managerInitialized, out reference))
			{
				// Strips a "(ref ...)" wrapper by dropping the first five characters and the last
				// one; for "(ref x)", of length 7, Substring(5, 1) leaves "x".
				if (reference.StartsWith("(ref"))
				{
					reference = reference.Substring(5, reference.Length - 6);
				}

				// A leading slash is dropped next, so "(ref /x)" and "/x" both resolve to "x".
				if (reference.StartsWith("/"))
				{
					reference = reference.Substring(1);
				}
				var parent = lineAvailable.ParentNode;
				// Walks outward one ancestor at a time, so a match under a nearer ancestor wins
				// over one further up.
				for (; parent != null; parent = parent.ParentNode)
				{
					// The break below only leaves the inner loop, so if one ancestor has several
					// "objects" children that each match, the later match replaces the earlier
					// result.
					for (int i = 0; i < parent.ChildNodes.Count; i++)
					{
						if (parent.ChildNodes[i].Name.Value == "objects")
						{
							var objects = parent.ChildNodes[i];
							for (int j = 0; j < objects.ChildNodes.Count; j++)
							{
								string id = null;
								// A child without a "dimension" attribute leaves id null, which
								// never equals the non-null reference.
								objects.ChildNodes[j].Attributes.TryGetValue(idName, out id);
								if (id == reference)
								{
									result = objects.ChildNodes[j];
									break;
								}
							}
						}
					}
					// Stops climbing as soon as any ancestor has produced a match.
					if (result != null)
					{
						break;
					}
				}
			}

			// Copies the referencing node's encoding-data onto the found node. Since that target
			// is shared, later readers see the value from whichever node resolved it last.
			XmlName encodingName = new XmlName("encoding-data");
			if (result != null && lineAvailable.Attributes.ContainsKey(encodingName))
			{
				result.Attributes[encodingName] = lineAvailable.Attributes[encodingName];
			}

			// The same copy is made for cross-reference; nothing is copied when no target was
			// found.
			XmlName crossReferenceName = new XmlName("cross-reference");
			if (result != null && lineAvailable.Attributes.ContainsKey(crossReferenceName))
			{
				result.Attributes[crossReferenceName] = lineAvailable.Attributes[crossReferenceName];
			}

			return result;
		}

		/// <summary>
		/// Reads a style property as a number and returns 0 when it is empty, missing or
		/// unparsable. A trailing "mm" is removed and the number is scaled by 0.1, so "25mm" gives
		/// 2.5 while "25" gives 25.
		/// </summary>
		internal static double RebuildAddin(XmlNode lineAvailable, XmlName managerInitialized)
		{
			double result = 0.0;

			string text = MivaFen.NetCore.SvgHelper.GetStyleProperty(lineAvailable, managerInitialized);

			if (!String.IsNullOrEmpty(text))
			{
				double scale = 1;
				if (text.EndsWith("mm"))
				{
					scale = 0.1;
					text = text.Substring(0, text.Length - 2);
				}

				// Parsing uses the invariant culture, so a dot is the decimal separator whatever
				// the machine's locale.
				if (!Double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out result))
				{
					result = 0.0;
				}
				else
				{
					result = result * scale;
				}
			}
			return result;
		}

		/// <summary>
		/// Copies each named attribute from lineAvailable to managerInitialized when the source has
		/// it. Names absent on the source leave any existing destination value untouched, and an
		/// empty name array copies nothing.
		/// </summary>
		private static void ToggleDatabase(XmlNode lineAvailable, XmlNode managerInitialized, string[] activeMessage)
		{
			for (int i = 0; i < activeMessage.Length; i++)
			{
				XmlName name = new XmlName(activeMessage[i]);
				if (lineAvailable.Attributes.ContainsKey(name))
				{
					managerInitialized.Attributes[name] = lineAvailable.Attributes[name];
				}
			}
		}

		/// <summary>
		/// Resolves a "stream" style reference into a paint, choosing the builder by the referenced
		/// node's element name: "stream-marked" goes to RemoveProcess and "content-stream" to
		/// DisposeMethod. A missing target or any other name returns lastPropStore unchanged; the
		/// callers in this class pass null there.
		/// </summary>
		internal static MenuType EditConfig(XmlNode lineAvailable, XmlName managerInitialized, NetworkScope activeMessage, MenuType lastPropStore)
		{
			MenuType result = lastPropStore;

            // OrderPartition may modify the target it returns, because it copies encoding-data and
            // cross-reference onto it.
            XmlNode target = OrderPartition(lineAvailable, managerInitialized);
			if (target != null)
			{
				if (target.Name.Value == "stream-marked")
				{
					result = RemoveProcess(target, activeMessage);
				}

				if (target.Name.Value == "content-stream")
				{
					result = DisposeMethod(target, activeMessage);
				}
			}
			return result;
		}

		/// <summary>
		/// Builds a paint from a "stream-marked" node. It reads two points from the merchant-x/y
		/// and merchant-mx/my attributes, each defaulting to 0, and a color function from the
		/// node's children. The result is a ControlScope wrapped in PathQueue, then EditorProvider,
		/// then ToolboxLoader.
		/// </summary>
		private static MenuType RemoveProcess(XmlNode lineAvailable, NetworkScope managerInitialized)
		{
			double startX = CopyLine(lineAvailable, new XmlName("merchant-x"), 0.0);
			double startY = CopyLine(lineAvailable, new XmlName("merchant-y"), 0.0);
			double endX = CopyLine(lineAvailable, new XmlName("merchant-mx"), 0.0);
			double endY = CopyLine(lineAvailable, new XmlName("merchant-my"), 0.0);

			string unit = "millimeter";
			// When the unit attribute is missing, the default is restored, so an absent unit
			// behaves like "millimeter"; any other unit keeps the raw attribute values.
			if (!lineAvailable.Attributes.TryGetValue(new XmlName("unit"), out unit))
			{
				unit = "millimeter";
			}

			// Maps each raw value to an offset plus a factor times the value; with
			// ReplaceComponent 10, a start x of 0.5 becomes 10 + 10 * 0.5 = 15. The end point
			// keeps the same offsets but takes ToggleDatabase and EditConfig as its factors.
			if (unit == "millimeter")
			{
				startX = managerInitialized.ReplaceComponent + managerInitialized.ReplaceComponent * startX;
				startY = managerInitialized.AttachDrive + managerInitialized.AttachDrive * startY;
				endX = managerInitialized.ReplaceComponent + managerInitialized.ToggleDatabase * endX;
				endY = managerInitialized.AttachDrive + managerInitialized.EditConfig * endY;
			}

			// The color function comes from the node's children and does not depend on the unit
			// mapping above.
			ResourceSerializer function = ExitAssistant(lineAvailable);

			ControlScope shading = new ControlScope();
			// Both flags are set to false and a fresh PartitionLayout is attached before the
			// function and the two points.
			shading.AttachNetwork = false;
			shading.ReduceDialog = false;
			shading.ProcessMenu = new PartitionLayout();
			shading.ToggleDatabase = function;
			shading.EditConfig = new ActionList(startX, startY);
			shading.RemoveProcess = new ActionList(endX, endY);

			PathQueue pattern = new PathQueue(shading);

			EditorProvider provider = new EditorProvider(pattern);

			ToolboxLoader color = new ToolboxLoader(provider);

			return color;
		}

		/// <summary>
		/// Builds a paint from a "content-stream" node. It reads a center point, a size and a
		/// stretch pair, plus the same child-derived color function, and wraps a ProcessProvider in
		/// PathQueue, EditorProvider and ToolboxLoader.
		/// </summary>
		private static MenuType DisposeMethod(XmlNode lineAvailable, NetworkScope managerInitialized)
		{
			double centerX = CopyLine(lineAvailable, new XmlName("merchant-left-x"), 0.0);
			double centerY = CopyLine(lineAvailable, new XmlName("merchant-left-y"), 0.0);

			double size = CopyLine(lineAvailable, new XmlName("merchant-size"), 0.0);

			double stretchX = CopyLine(lineAvailable, new XmlName("merchant-stretch-x"), 0.0);
			double stretchY = CopyLine(lineAvailable, new XmlName("merchant-stretch-y"), 0.0);

			string unit = "millimeter";
			if (!lineAvailable.Attributes.TryGetValue(new XmlName("unit"), out unit))
			{
				unit = "millimeter";
			}

			// In millimeter mode, the center, the size and stretchX are mapped as offset plus
			// factor times value. stretchY is passed through unchanged, as is every value when
			// another unit is named.
			if (unit == "millimeter")
			{
				centerX = managerInitialized.ReplaceComponent + managerInitialized.ReplaceComponent * centerX;
				centerY = managerInitialized.AttachDrive + managerInitialized.AttachDrive * centerY;
				size = managerInitialized.ReplaceComponent + managerInitialized.ToggleDatabase * size;
				stretchX = managerInitialized.AttachDrive + managerInitialized.EditConfig * stretchX;
			}

			ResourceSerializer function = ExitAssistant(lineAvailable);

			ProcessProvider shading = new ProcessProvider();
			shading.AttachNetwork = false;
			shading.ReduceDialog = false;
			shading.ProcessMenu = new PartitionLayout();
			shading.ToggleDatabase = function;
			shading.CopyLine = new ActionList(stretchX, stretchY);
			// ReplaceTextFile is fixed at 0, while DetachStore receives the mapped size.
			shading.ReplaceTextFile = 0.0;
			shading.HidePartition = new ActionList(centerX, centerY);
			shading.DetachStore = size;

			PathQueue pattern = new PathQueue(shading);

			EditorProvider provider = new EditorProvider(pattern);

			ToolboxLoader color = new ToolboxLoader(provider);

			return color;
		}

		/// <summary>
		/// Builds the color function with one stop per child element: its merchant-position and its
		/// merchant-gray color. The stop list is padded to cover 0 to 1. Two stops give a single
		/// FormCollection; more give a DomainAttribute that stitches one FormCollection per
		/// adjacent pair.
		/// </summary>
		private static ResourceSerializer ExitAssistant(XmlNode lineAvailable)
		{
			ResourceSerializer result = null;

			List<double> positions = new List<double>();
			List<MenuType> colors = new List<MenuType>();

			bool isPercent = false;
			// isPercent is overwritten for each child, so a stop's percent flag applies only to
			// its own position.
			for (int i = 0; i < lineAvailable.ChildNodes.Count; i += 1)
			{
				XmlNode child = lineAvailable.ChildNodes[i];

				double position = CopyLine(child, new XmlName("merchant-position"), 0.0, out isPercent);
				// Positions flagged as percentages are divided by 100 here.
				if (isPercent)
				{
					position = position / 100;
				}

				positions.Add(position);

				// A child without merchant-gray gets PackageSerializer.AttachCommand as its color.
				MenuType color = HidePartition(child, new XmlName("merchant-gray"), PackageSerializer.AttachCommand);
				colors.Add(color);
			}

			// If the first stop starts after 0, a stop at 0 repeating the first color is inserted,
			// so the range starts flat.
			if (positions[0] > 0)
			{
				positions.Insert(0, 0.0);
				colors.Insert(0, colors[0]);
			}

			// Likewise, a stop at 1 repeating the last color is appended when the last position is
			// below 1. Stops at 0.25 (color A) and 0.75 (color B) become positions 0, 0.25, 0.75,
			// 1 with colors A, A, B, B.
			if (positions[positions.Count - 1] < 1)
			{
				positions.Add(1.0);
				colors.Add(colors[colors.Count - 1]);
			}

			// Exactly two stops need no stitching: one FormCollection runs from the first color's
			// FreeView to the second's over ReduceDialog {1.0}.
			if (positions.Count == 2)
			{
				result = new FormCollection()
				{
					ExitAssistant = 0.0,
					ReduceDialog = new double[]
					{
					1.0
					},
					RemoveProcess = colors[0].FreeView,
					DisposeMethod = colors[1].FreeView
				};
			}
			else
			{
				DomainAttribute stitching = new DomainAttribute()
				{
					ReduceDialog = new double[]
					{
						1.0
					}
				};

				List<double> encode = new List<double>();

				// Builds one segment per adjacent color pair; the A, A, B, B example yields three
				// segments: A to A, A to B and B to B.
				for (int i = 0; i < colors.Count - 1; i += 1)
				{
					FormCollection segment = new FormCollection()
					{
						ExitAssistant = 0.0,
						ReduceDialog = new double[]
						{
						1.0
						},
						RemoveProcess = colors[i].FreeView,
						DisposeMethod = colors[i + 1].FreeView
					};

					stitching.ExitToolbar.Add(segment);

					// Each segment gets the encode range 0 to 1, so three segments give 0, 1, 0,
					// 1, 0, 1.
					encode.Add(0.0);
					encode.Add(1.0);
				}

				stitching.DisableAssistant = encode.ToArray();

				// The bounds are only the inner positions: removing the two ends of 0, 0.25, 0.75,
				// 1 leaves 0.25 and 0.75, one fewer than the segment count.
				positions.RemoveAt(positions.Count - 1);
				positions.RemoveAt(0);
				stitching.EditBuilder = positions.ToArray();
				
				result = stitching;
			}

			return result;
		}

		/// <summary>
		/// Reads a node's paint styles into two outputs, or null for each. childVariable gets a
		/// DockingPaneStack or RegistryAttribute for the color, carrying its filter, domain,
		/// predictor and decode settings. messageCollection gets a FormFactory or BuilderFactory
		/// for the mask. managerInitialized names the color property, activeMessage names the mask
		/// property, and lastPropStore maps stream coordinates.
		/// </summary>
		internal static void EditSymbol(XmlNode lineAvailable, XmlName managerInitialized, XmlName activeMessage, NetworkScope lastPropStore, out DockingPaneStack childVariable, out FormFactory messageCollection)
		{
			MenuType color = null;
			string colorText = MivaFen.NetCore.SvgHelper.GetStyleProperty(lineAvailable, managerInitialized);
			// A value starting with "stream" is a reference resolved through EditConfig. Anything
			// else is parsed as color text with a null fallback, so an unknown name gives no
			// color.
			if (colorText.StartsWith("stream"))
			{
				color = EditConfig(lineAvailable, managerInitialized, lastPropStore, null);
			}
			else
			{
				color = DetachStore(colorText, null);
			}

			string colorSpaceText = MivaFen.NetCore.SvgHelper.GetStyleProperty(lineAvailable, new XmlName("color-space"));
			double colorSpace = 0.0;
			// Color-space goes through JoinEmulator with 0 as fallback, so a trailing percent sign
			// is accepted and dropped. A result of 0 means no color output is built below.
			if (colorSpaceText.Length > 0)
			{
				colorSpace = JoinEmulator(colorSpaceText, colorSpace);
			}

			string filterText = MivaFen.NetCore.SvgHelper.GetStyleProperty(lineAvailable, new XmlName("filter"));
			// Filter and domain start from their lineAvailable members and change only when the
			// text is a name that AttachNetwork or ReduceDialog recognizes.
			FunctionSettings filter = FunctionSettings.lineAvailable;
			if (filterText.Length > 0)
			{
				filter = AttachNetwork(filterText, filter);
			}

			string domainText = MivaFen.NetCore.SvgHelper.GetStyleProperty(lineAvailable, new XmlName("filter-domain"));
			DomainCollection domain = DomainCollection.lineAvailable;
			if (domainText.Length > 0)
			{
				domain = ReduceDialog(domainText, domain);
			}

			string predictorText = MivaFen.NetCore.SvgHelper.GetStyleProperty(lineAvailable, new XmlName("predictor"));
			double predictor = 0.0;
			if (predictorText.Length > 0)
			{
				// A predictor that fails to parse leaves 0, because TryParse writes 0 on failure.
				double.TryParse(predictorText, NumberStyles.Float, CultureInfo.InvariantCulture, out predictor);
			}

			// decode stays null when the property is empty. Otherwise the text is split on commas
			// and spaces and the tokens are parsed, skipping any that fail, including empty ones;
			// "0 1,,x 2" gives 0, 1, 2.
			string decodeText = MivaFen.NetCore.SvgHelper.GetStyleProperty(lineAvailable, new XmlName("decode"));
			double[] decode = null;
			if (decodeText.Length > 0)
			{
				List<double> values = new List<double>(16);
				string[] parts = decodeText.Split(new[] { ',', ' ' });
				double value = 0.0;
				for (int i = 0; i < parts.Length; i++)
				{
					if (double.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out value))
					{
						values.Add(value);
					}
				}
				decode = values.ToArray();
			}

			// The mask defaults to PackageSerializer.AttachCommand and, unlike the color, also
			// falls back to it when its text is not a known color.
			MenuType mask = PackageSerializer.AttachCommand;
			string maskText = MivaFen.NetCore.SvgHelper.GetStyleProperty(lineAvailable, activeMessage);
			if (maskText.StartsWith("stream"))
			{
				mask = EditConfig(lineAvailable, activeMessage, lastPropStore, null);
			}
			else
			{
				mask = DetachStore(maskText, PackageSerializer.AttachCommand);
			}

			// compression-factor decides whether the mask survives. A missing or empty value, or
			// an explicit 0, leaves 0 and the mask is dropped below; text that does not parse
			// becomes 100 and the mask is kept.
			string factorText = MivaFen.NetCore.SvgHelper.GetStyleProperty(lineAvailable, new XmlName("compression-factor"));
			double factor = 0.0;
			if (factorText.Length > 0)
			{
				if (!double.TryParse(factorText, NumberStyles.Float, CultureInfo.InvariantCulture, out factor))
				{
					factor = 100.0;
				}
			}

			if (factor == 0.0f)
			{
				mask = null;
			}

			// The wrapper depends on the mask's EditBuilder.ResolveNetwork. When it equals
			// PaneLoader.managerInitialized, the mask is cast to ToolboxLoader and given to a
			// BuilderFactory; otherwise a FormFactory is built.
			messageCollection = mask != null ? (mask.EditBuilder.ResolveNetwork != PaneLoader.managerInitialized ? new FormFactory(mask) : new BuilderFactory(mask as ToolboxLoader)) : null;

			// The color output exists only when a color was resolved and the color space is
			// nonzero. The same ResolveNetwork test chooses between DockingPaneStack and
			// RegistryAttribute.
			childVariable = color != null && colorSpace != 0.0 ? (color.EditBuilder.ResolveNetwork != PaneLoader.managerInitialized ? new DockingPaneStack(color, colorSpace) : new RegistryAttribute(color as ToolboxLoader, colorSpace)) : null;
			if (childVariable != null)
			{
				// Filter, domain, predictor and decode are attached only when the color output
				// exists, so they are dropped when childVariable is null.
				childVariable.EditSymbol = filter;
				childVariable.ExitAssistant = domain;
				childVariable.AttachNetwork = predictor;
				childVariable.ReduceDialog = decode;
			}
		}

		/// <summary>
		/// Maps a filter name to a FunctionSettings value: "/FlateDecode" gives lineAvailable and
		/// "/DCTDecode" gives managerInitialized. Any other text, including a different letter
		/// case, returns the passed default.
		/// </summary>
		internal static FunctionSettings AttachNetwork(string lineAvailable, FunctionSettings managerInitialized)
		{
			string name = lineAvailable;
			switch (name)
			{
				case ("/FlateDecode"):
					{
						managerInitialized = FunctionSettings.lineAvailable;
						break;
					}
				case ("/DCTDecode"):
					{
						managerInitialized = FunctionSettings.managerInitialized;
						break;
					}
			}

			return managerInitialized;
		}

		/// <summary>
		/// Maps "/AsciiHexDecode" to DomainCollection.lineAvailable; any other text returns the
		/// passed default unchanged.
		/// </summary>
		internal static DomainCollection ReduceDialog(string lineAvailable, DomainCollection managerInitialized)
		{
			string name = lineAvailable;
			switch (name)
			{
				case ("/AsciiHexDecode"):
					{
						managerInitialized = DomainCollection.lineAvailable;
						break;
					}
			}

			return managerInitialized;
		}

		/// <summary>
		/// An overload that discards the percent flag, so "50%" and "50" both return 50.
		/// </summary>
		internal static double JoinEmulator(string lineAvailable, double managerInitialized)
		{
			bool isPercent;
			return JoinEmulator(lineAvailable, managerInitialized, out isPercent);
		}

		/// <summary>
		/// Parses a number that may end in "%"; the flag tells the caller the value is relative.
		/// Text that does not parse gives the fallback.
		/// </summary>
		internal static double JoinEmulator(string lineAvailable, double managerInitialized, out bool activeMessage)
		{
			// Surrounding whitespace is removed before the percent check, so " 12.5% " gives 12.5
			// with the flag set.
			string text = lineAvailable.Trim();
			activeMessage = text.EndsWith("%");
			if (activeMessage)
			{
				text = text.Substring(0, text.Length - 1);
			}

			double result;
			// On a parse failure the fallback is returned, but the percent flag keeps its value,
			// so "abc%" returns the fallback with the flag true.
			if (!Double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out result))
			{
				result = managerInitialized;
			}
			return result;
		}

		/// <summary>
		/// Reads a numeric attribute without reporting the percent flag.
		/// </summary>
		internal static double CopyLine(XmlNode lineAvailable, XmlName managerInitialized, double activeMessage)
		{
			bool isPercent = false;
			return CopyLine(lineAvailable, managerInitialized, activeMessage, out isPercent);
		}

		/// <summary>
		/// Reads a numeric attribute through JoinEmulator; when the attribute is absent, the
		/// fallback is returned and the flag stays false.
		/// </summary>
		internal static double CopyLine(XmlNode lineAvailable, XmlName managerInitialized, double activeMessage, out bool lastPropStore)
		{
			lastPropStore = false;

			double result = activeMessage;

			string text = null;
			if (lineAvailable.Attributes.TryGetValue(managerInitialized, out text))
			{
				result = JoinEmulator(text, activeMessage, out lastPropStore);
			}

			return result;
		}

		/// <summary>
		/// Reads a list of numbers from an attribute split on commas and spaces, or returns
		/// activeMessage, which may be null, when the attribute is absent. A token that fails to
		/// parse becomes 0 rather than being dropped, so "1, 2" splits into "1", "" and "2" and
		/// yields 1, 0, 2.
		/// </summary>
		internal static double[] ReplaceTextFile(XmlNode lineAvailable, XmlName managerInitialized, double[] activeMessage)
		{
			double[] result = activeMessage;

			string text = null;
			if (lineAvailable.Attributes.TryGetValue(managerInitialized, out text))
			{
				string[] parts = text.Split(new[] { ',', ' ' });
				result = new double[parts.Length];
				for (int i = 0; i < parts.Length; i += 1)
				{
					result[i] = JoinEmulator(parts[i], 0.0);
				}
			}

			return result;
		}

		/// <summary>
		/// Reads an attribute as a color. A missing attribute returns activeMessage; a present one
		/// is parsed by DetachStore with the same value as fallback.
		/// </summary>
		internal static MenuType HidePartition(XmlNode lineAvailable, XmlName managerInitialized, MenuType activeMessage)
		{
			MenuType result = activeMessage;

			string text = null;
			if (lineAvailable.Attributes.TryGetValue(managerInitialized, out text))
			{
				result = DetachStore(text, result);
			}

			return result;
		}

		/// <summary>
		/// Parses color text after trimming it. "/Indexed" yields null and an empty string keeps
		/// managerInitialized. A "[" prefix is read as decimal digit groups and a "§" prefix as a
		/// comma list; any other text is looked up as a color name.
		/// </summary>
		internal static MenuType DetachStore(string lineAvailable, MenuType managerInitialized)
		{
			MenuType color = managerInitialized;

			lineAvailable = lineAvailable.Trim();
			switch (lineAvailable)
			{
				case ("/Indexed"):
					{
						color = null;
						break;
					}
				case (""):
					{
						break;
					}
				default:
					{
						if (lineAvailable.StartsWith("["))
						{
							int red = 0;
							int green = 0;
							int blue = 0;

							// Text exactly 11 characters long is read as two-digit groups,
							// anything else as one-digit groups; each group starts right after the
							// bracket.
							int digits = lineAvailable.Length == 11 ? 2 : 1;

							string redText = lineAvailable.Substring(1, digits);
							// A group that does not parse leaves its channel at 0, since TryParse
							// writes 0 on failure.
							int.TryParse(redText, NumberStyles.Integer, CultureInfo.InvariantCulture, out red);
							string greenText = lineAvailable.Substring(1 + digits, digits);
							int.TryParse(greenText, NumberStyles.Integer, CultureInfo.InvariantCulture, out green);
							string blueText = lineAvailable.Substring(1 + 2 * digits, digits);
							int.TryParse(blueText, NumberStyles.Integer, CultureInfo.InvariantCulture, out blue);

							// One-digit groups are widened by repeating the digit: "[123]" reads
							// 1, 2 and 3 and becomes 11, 22 and 33.
							if (digits == 1)
							{
								red = red * 10 + red;
								green = green * 10 + green;
								blue = blue * 10 + blue;
							}

							color = new PackageSerializer((byte)red, (byte)green, (byte)blue);
						}
						else if (lineAvailable.StartsWith("§"))
						{
							// The first eight characters are dropped, then brackets and quotes are
							// removed before splitting on commas; empty entries are discarded.
							lineAvailable = lineAvailable.Substring(8);

							lineAvailable = lineAvailable.Replace("]", "");
							lineAvailable = lineAvailable.Replace("'", "");
							string[] parts = lineAvailable.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
							// Only exactly three parts produce a color; any other count keeps the
							// fallback.
							if (parts.Length == 3)
							{
								int red = 0;
								int green = 0;
								int blue = 0;
								int.TryParse(parts[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out red);
								int.TryParse(parts[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out green);
								int.TryParse(parts[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out blue);
								color = new PackageSerializer((byte)red, (byte)green, (byte)blue);
							}
						}
						else
						{
							// Color names map to fixed RGB triples. Matching is case-sensitive, so
							// "Red" matches nothing and keeps the fallback. The gray and grey
							// spellings give the same values.
							switch (lineAvailable)
							{
								case ("aliceblue"):
									{
										color = new PackageSerializer(240, 248, 255);
										break;
									}
								case ("antiquewhite"):
									{
										color = new PackageSerializer(250, 235, 215);
										break;
									}
								case ("aqua"):
									{
										color = new PackageSerializer(0, 255, 255);
										break;
									}
								case ("aquamarine"):
									{
										color = new PackageSerializer(127, 255, 212);
										break;
									}
								case ("azure"):
									{
										color = new PackageSerializer(240, 255, 255);
										break;
									}
								case ("beige"):
									{
										color = new PackageSerializer(245, 245, 220);
										break;
									}
								case ("bisque"):
									{
										color = new PackageSerializer(255, 228, 196);
										break;
									}
								case ("black"):
									{
										color = new PackageSerializer(0, 0, 0);
										break;
									}
								case ("blanchedalmond"):
									{
										color = new PackageSerializer(255, 235, 205);
										break;
									}
								case ("blue"):
									{
										color = new PackageSerializer(0, 0, 255);
										break;
									}
								case ("blueviolet"):
									{
										color = new PackageSerializer(138, 43, 226);
										break;
									}
								case ("brown"):
									{
										color = new PackageSerializer(165, 42, 42);
										break;
									}
								case ("burlywood"):
									{
										color = new PackageSerializer(222, 184, 135);
										break;
									}
								case ("cadetblue"):
									{
										color = new PackageSerializer(95, 158, 160);
										break;
									}
								case ("chartreuse"):
									{
										color = new PackageSerializer(127, 255, 0);
										break;
									}
								case ("chocolate"):
									{
										color = new PackageSerializer(210, 105, 30);
										break;
									}
								case ("coral"):
									{
										color = new PackageSerializer(255, 127, 80);
										break;
									}
								case ("cornflowerblue"):
									{
										color = new PackageSerializer(100, 149, 237);
										break;
									}
								case ("cornsilk"):
									{
										color = new PackageSerializer(255, 248, 220);
										break;
									}
								case ("crimson"):
									{
										color = new PackageSerializer(220, 20, 60);
										break;
									}
								case ("cyan"):
									{
										color = new PackageSerializer(0, 255, 255);
										break;
									}
								case ("darkblue"):
									{
										color = new PackageSerializer(0, 0, 139);
										break;
									}
								case ("darkcyan"):
									{
										color = new PackageSerializer(0, 139, 139);
										break;
									}
								case ("darkgoldenrod"):
									{
										color = new PackageSerializer(184, 134, 11);
										break;
									}
								case ("darkgray"):
									{
										color = new PackageSerializer(169, 169, 169);
										break;
									}
								case ("darkgreen"):
									{
										color = new PackageSerializer(0, 100, 0);
										break;
									}
								case ("darkgrey"):
									{
										color = new PackageSerializer(169, 169, 169);
										break;
									}
								case ("darkkhaki"):
									{
										color = new PackageSerializer(189, 183, 107);
										break;
									}
								case ("darkmagenta"):
									{
										color = new PackageSerializer(139, 0, 139);
										break;
									}
								case ("darkolivegreen"):
									{
										color = new PackageSerializer(85, 107, 47);
										break;
									}
								case ("darkorange"):
									{
										color = new PackageSerializer(255, 140, 0);
										break;
									}
								case ("darkorchid"):
									{
										color = new PackageSerializer(153, 50, 204);
										break;
									}
								case ("darkred"):
									{
										color = new PackageSerializer(139, 0, 0);
										break;
									}
								case ("darksalmon"):
									{
										color = new PackageSerializer(233, 150, 122);
										break;
									}
								case ("darkseagreen"):
									{
										color = new PackageSerializer(143, 188, 139);
										break;
									}
								case ("darkslateblue"):
									{
										color = new PackageSerializer(72, 61, 139);
										break;
									}
								case ("darkslategray"):
									{
										color = new PackageSerializer(47, 79, 79);
										break;
									}
								case ("darkslategrey"):
									{
										color = new PackageSerializer(47, 79, 79);
										break;
									}
								case ("darkturquoise"):
									{
										color = new PackageSerializer(0, 206, 209);
										break;
									}
								case ("darkviolet"):
									{
										color = new PackageSerializer(148, 0, 211);
										break;
									}
								case ("deeppink"):
									{
										color = new PackageSerializer(255, 20, 147);
										break;
									}
								case ("deepskyblue"):
									{
										color = new PackageSerializer(0, 191, 255);
										break;
									}
								case ("dimgray"):
									{
										color = new PackageSerializer(105, 105, 105);
										break;
									}
								case ("dimgrey"):
									{
										color = new PackageSerializer(105, 105, 105);
										break;
									}
								case ("dodgerblue"):
									{
										color = new PackageSerializer(30, 144, 255);
										break;
									}
								case ("firebrick"):
									{
										color = new PackageSerializer(178, 34, 34);
										break;
									}
								case ("floralwhite"):
									{
										color = new PackageSerializer(255, 250, 240);
										break;
									}
								case ("forestgreen"):
									{
										color = new PackageSerializer(34, 139, 34);
										break;
									}
								case ("fuchsia"):
									{
										color = new PackageSerializer(255, 0, 255);
										break;
									}
								case ("gainsboro"):
									{
										color = new PackageSerializer(220, 220, 220);
										break;
									}
								case ("ghostwhite"):
									{
										color = new PackageSerializer(248, 248, 255);
										break;
									}
								case ("gold"):
									{
										color = new PackageSerializer(255, 215, 0);
										break;
									}
								case ("goldenrod"):
									{
										color = new PackageSerializer(218, 165, 32);
										break;
									}
								case ("gray"):
									{
										color = new PackageSerializer(128, 128, 128);
										break;
									}
								case ("green"):
									{
										color = new PackageSerializer(0, 128, 0);
										break;
									}
								case ("greenyellow"):
									{
										color = new PackageSerializer(173, 255, 47);
										break;
									}
								case ("grey"):
									{
										color = new PackageSerializer(128, 128, 128);
										break;
									}
								case ("honeydew"):
									{
										color = new PackageSerializer(240, 255, 240);
										break;
									}
								case ("hotpink"):
									{
										color = new PackageSerializer(255, 105, 180);
										break;
									}
								case ("indianred"):
									{
										color = new PackageSerializer(205, 92, 92);
										break;
									}
								case ("indigo"):
									{
										color = new PackageSerializer(75, 0, 130);
										break;
									}
								case ("ivory"):
									{
										color = new PackageSerializer(255, 255, 240);
										break;
									}
								case ("khaki"):
									{
										color = new PackageSerializer(240, 230, 140);
										break;
									}
								case ("lavender"):
									{
										color = new PackageSerializer(230, 230, 250);
										break;
									}
								case ("lavenderblush"):
									{
										color = new PackageSerializer(255, 240, 245);
										break;
									}
								case ("lawngreen"):
									{
										color = new PackageSerializer(124, 252, 0);
										break;
									}
								case ("lemonchiffon"):
									{
										color = new PackageSerializer(255, 250, 205);
										break;
									}
								case ("lightblue"):
									{
										color = new PackageSerializer(173, 216, 230);
										break;
									}
								case ("lightcoral"):
									{
										color = new PackageSerializer(240, 128, 128);
										break;
									}
								case ("lightcyan"):
									{
										color = new PackageSerializer(224, 255, 255);
										break;
									}
								case ("lightgoldenrodyellow"):
									{
										color = new PackageSerializer(250, 250, 210);
										break;
									}
								case ("lightgray"):
									{
										color = new PackageSerializer(211, 211, 211);
										break;
									}
								case ("lightgreen"):
									{
										color = new PackageSerializer(144, 238, 144);
										break;
									}
								case ("lightgrey"):
									{
										color = new PackageSerializer(211, 211, 211);
										break;
									}
								case ("lightpink"):
									{
										color = new PackageSerializer(255, 182, 193);
										break;
									}
								case ("lightsalmon"):
									{
										color = new PackageSerializer(255, 160, 122);
										break;
									}
								case ("lightseagreen"):
									{
										color = new PackageSerializer(32, 178, 170);
										break;
									}
								case ("lightskyblue"):
									{
										color = new PackageSerializer(135, 206, 250);
										break;
									}
								case ("lightslategray"):
									{
										color = new PackageSerializer(119, 136, 153);
										break;
									}
								case ("lightslategrey"):
									{
										color = new PackageSerializer(119, 136, 153);
										break;
									}
								case ("lightsteelblue"):
									{
										color = new PackageSerializer(176, 196, 222);
										break;
									}
								case ("lightyellow"):
									{
										color = new PackageSerializer(255, 255, 224);
										break;
									}
								case ("lime"):
									{
										color = new PackageSerializer(0, 255, 0);
										break;
									}
								case ("limegreen"):
									{
										color = new PackageSerializer(50, 205, 50);
										break;
									}
								case ("linen"):
									{
										color = new PackageSerializer(250, 240, 230);
										break;
									}
								case ("magenta"):
									{
										color = new PackageSerializer(255, 0, 255);
										break;
									}
								case ("maroon"):
									{
										color = new PackageSerializer(128, 0, 0);
										break;
									}
								case ("mediumaquamarine"):
									{
										color = new PackageSerializer(102, 205, 170);
										break;
									}
								case ("mediumblue"):
									{
										color = new PackageSerializer(0, 0, 205);
										break;
									}
								case ("mediumorchid"):
									{
										color = new PackageSerializer(186, 85, 211);
										break;
									}
								case ("mediumpurple"):
									{
										color = new PackageSerializer(147, 112, 219);
										break;
									}
								case ("mediumseagreen"):
									{
										color = new PackageSerializer(60, 179, 113);
										break;
									}
								case ("mediumslateblue"):
									{
										color = new PackageSerializer(123, 104, 238);
										break;
									}
								case ("mediumspringgreen"):
									{
										color = new PackageSerializer(0, 250, 154);
										break;
									}
								case ("mediumturquoise"):
									{
										color = new PackageSerializer(72, 209, 204);
										break;
									}
								case ("mediumvioletred"):
									{
										color = new PackageSerializer(199, 21, 133);
										break;
									}
								case ("midnightblue"):
									{
										color = new PackageSerializer(25, 25, 112);
										break;
									}
								case ("mintcream"):
									{
										color = new PackageSerializer(245, 255, 250);
										break;
									}
								case ("mistyrose"):
									{
										color = new PackageSerializer(255, 228, 225);
										break;
									}
								case ("moccasin"):
									{
										color = new PackageSerializer(255, 228, 181);
										break;
									}
								case ("navajowhite"):
									{
										color = new PackageSerializer(255, 222, 173);
										break;
									}
								case ("navy"):
									{
										color = new PackageSerializer(0, 0, 128);
										break;
									}
								case ("oldlace"):
									{
										color = new PackageSerializer(253, 245, 230);
										break;
									}
								case ("olive"):
									{
										color = new PackageSerializer(128, 128, 0);
										break;
									}
								case ("olivedrab"):
									{
										color = new PackageSerializer(107, 142, 35);
										break;
									}
								case ("orange"):
									{
										color = new PackageSerializer(255, 165, 0);
										break;
									}
								case ("orangered"):
									{
										color = new PackageSerializer(255, 69, 0);
										break;
									}
								case ("orchid"):
									{
										color = new PackageSerializer(218, 112, 214);
										break;
									}
								case ("palegoldenrod"):
									{
										color = new PackageSerializer(238, 232, 170);
										break;
									}
								case ("palegreen"):
									{
										color = new PackageSerializer(152, 251, 152);
										break;
									}
								case ("paleturquoise"):
									{
										color = new PackageSerializer(175, 238, 238);
										break;
									}
								case ("palevioletred"):
									{
										color = new PackageSerializer(219, 112, 147);
										break;
									}
								case ("papayawhip"):
									{
										color = new PackageSerializer(255, 239, 213);
										break;
									}
								case ("peachpuff"):
									{
										color = new PackageSerializer(255, 218, 185);
										break;
									}
								case ("peru"):
									{
										color = new PackageSerializer(205, 133, 63);
										break;
									}
								case ("pink"):
									{
										color = new PackageSerializer(255, 192, 203);
										break;
									}
								case ("plum"):
									{
										color = new PackageSerializer(221, 160, 221);
										break;
									}
								case ("powderblue"):
									{
										color = new PackageSerializer(176, 224, 230);
										break;
									}
								case ("purple"):
									{
										color = new PackageSerializer(128, 0, 128);
										break;
									}
								case ("red"):
									{
										color = new PackageSerializer(255, 0, 0);
										break;
									}
								case ("rosybrown"):
									{
										color = new PackageSerializer(188, 143, 143);
										break;
									}
								case ("royalblue"):
									{
										color = new PackageSerializer(65, 105, 225);
										break;
									}
								case ("saddlebrown"):
									{
										color = new PackageSerializer(139, 69, 19);
										break;
									}
								case ("salmon"):
									{
										color = new PackageSerializer(250, 128, 114);
										break;
									}
								case ("sandybrown"):
									{
										color = new PackageSerializer(244, 164, 96);
										break;
									}
								case ("seagreen"):
									{
										color = new PackageSerializer(46, 139, 87);
										break;
									}
								case ("seashell"):
									{
										color = new PackageSerializer(255, 245, 238);
										break;
									}
								case ("sienna"):
									{
										color = new PackageSerializer(160, 82, 45);
										break;
									}
								case ("silver"):
									{
										color = new PackageSerializer(192, 192, 192);
										break;
									}
								case ("skyblue"):
									{
										color = new PackageSerializer(135, 206, 235);
										break;
									}
								case ("slateblue"):
									{
										color = new PackageSerializer(106, 90, 205);
										break;
									}
								case ("slategray"):
									{
										color = new PackageSerializer(112, 128, 144);
										break;
									}
								case ("slategrey"):
									{
										color = new PackageSerializer(112, 128, 144);
										break;
									}
								case ("snow"):
									{
										color = new PackageSerializer(255, 250, 250);
										break;
									}
								case ("springgreen"):
									{
										color = new PackageSerializer(0, 255, 127);
										break;
									}
								case ("steelblue"):
									{
										color = new PackageSerializer(70, 130, 180);
										break;
									}
								case ("tan"):
									{
										color = new PackageSerializer(210, 180, 140);
										break;
									}
								case ("teal"):
									{
										color = new PackageSerializer(0, 128, 128);
										break;
									}
								case ("thistle"):
									{
										color = new PackageSerializer(216, 191, 216);
										break;
									}
								case ("tomato"):
									{
										color = new PackageSerializer(255, 99, 71);
										break;
									}
								case ("turquoise"):
									{
										color = new PackageSerializer(64, 224, 208);
										break;
									}
								case ("violet"):
									{
										color = new PackageSerializer(238, 130, 238);
										break;
									}
								case ("wheat"):
									{
										color = new PackageSerializer(245, 222, 179);
										break;
									}
								case ("white"):
									{
										color = new PackageSerializer(255, 255, 255);
										break;
									}
								case ("whitesmoke"):
									{
										color = new PackageSerializer(245, 245, 245);
										break;
									}
								case ("yellow"):
									{
										color = new PackageSerializer(255, 255, 0);
										break;
									}
								case ("yellowgreen"):
									{
										color = new PackageSerializer(154, 205, 50);
										break;
									}
							}
						}
						break;
					}
			}

			return color;
		}

		/// <summary>
		/// Builds a dictionary from text split on backticks, reading every seventh entry starting
		/// with the first. Each entry read is split on '|', and its trimmed first field becomes the
		/// key for its trimmed third field; for "a | x | b", the key "a" maps to "b". Blank keys
		/// are skipped, and a repeated key keeps the last value.
		/// </summary>
		internal static Dictionary<string, string> PublishReference(string lineAvailable)
		{
			Dictionary<string, string> result = new Dictionary<string, string>();

			string text = lineAvailable;
			string[] entries = text.Split(new[] { '`' });

			string key = "";
			for (int i = 0; i < entries.Length; i += 7)
			{
				string entry = entries[i];
				string[] parts = entry.Split(new[] { '|' });
				key = parts[0].Trim();
				if (key != "")
				{
					result[key] = parts[2].Trim();
				}
			}

			return result;
		}

		/// <summary>
		/// Parses a text-state attribute into an ActionEventArgs, or returns null when the
		/// attribute is absent. The text is split on '{' and spaces and read as pairs: a key at an
		/// even index and its value in the next part. Each recognized key calls one setter on the
		/// result.
		/// </summary>
		internal static ActionEventArgs ProcessMenu(XmlNode lineAvailable, XmlName managerInitialized)
		{
			ActionEventArgs result = null;
			string text = null;
			if (lineAvailable.Attributes.TryGetValue(managerInitialized, out text))
			{
				result = new ActionEventArgs();

				string[] parts = text.Split(new[] { '{', ' ' }, StringSplitOptions.None);
				// The bound of Length - 3 stops the walk before the final parts; with four parts,
				// only the pair at index 0 is read. Unknown keys are skipped.
				for (int i = 0; i < parts.Length - 3; i += 2)
				{
					string key = parts[i].Trim();

					if (key == "baseline-move")
					{
						string valueText = parts[i + 1].Trim();
						// The value is split again on commas and spaces. Both offsets go through
						// JoinEmulator, so a percent sign is dropped and unparsable text gives 0;
						// a missing second number leaves moveY at 0.
						string[] values = valueText.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
						double moveX = JoinEmulator(values[0], 0.0);
						double moveY = 0.0;
						if (values.Length > 1)
						{
							moveY = JoinEmulator(values[1], 0.0);
						}

						result.PublishReference(moveX, moveY);
					}
					else if (key == "font-size")
					{
						string valueText = parts[i + 1].Trim();
						string[] values = valueText.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
						double fontSize = 0.0;
						// An unparsable font size leaves 0.
						double.TryParse(values[0].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out fontSize);

						result.ProcessMenu(fontSize);
					}
					else if (key == "text-scale")
					{
						string valueText = parts[i + 1].Trim();
						string[] values = valueText.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
						double scaleX = 0.0;

						double.TryParse(values[0], NumberStyles.Float, CultureInfo.InvariantCulture, out scaleX);

						// A single scale value applies to both axes, so "2" gives 2, 2, while
						// "2,3" gives 2, 3.
						double scaleY = scaleX;

						if (values.Length > 1)
						{
							scaleY = 0.0;
							double.TryParse(values[1], NumberStyles.Float, CultureInfo.InvariantCulture, out scaleY);
						}

						result.SelectMenuItem(scaleX, scaleY);
					}
					else if (key == "text-rise")
					{
						string valueText = parts[i + 1].Trim();
						string[] values = valueText.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
						// Reads six numbers. The first and fourth are parsed plainly and stay 0 on
						// failure; the other four go through JoinEmulator, so they accept a
						// percent sign. The six values form a nested ActionEventArgs passed to
						// DetachStore.
						double first = 0.0;

						double.TryParse(values[0], NumberStyles.Float, CultureInfo.InvariantCulture, out first);

						double second = JoinEmulator(values[1], 0.0);
						double third = JoinEmulator(values[2], 0.0);

						double fourth = 0.0;
						double.TryParse(values[3], NumberStyles.Float, CultureInfo.InvariantCulture, out fourth);

						double fifth = JoinEmulator(values[4], 0.0);
						double sixth = JoinEmulator(values[5], 0.0);

						result.DetachStore(new ActionEventArgs(first, second, third, fourth, fifth, sixth));
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Converts an elliptical arc given by its endpoints into center form. The inputs are the
		/// start and end points, radii activeMessage and lastPropStore, a rotation childVariable in
		/// degrees, and two flags. The result holds the radii after any enlargement, the center and
		/// the start and sweep angles in degrees.
		/// </summary>
		internal static double[] DisableAssistant(ActionList lineAvailable, ActionList managerInitialized, double activeMessage, double lastPropStore, double childVariable, bool messageCollection, bool activeManager)
		{
			double[] result = new double[6];

			double startX = lineAvailable.SaveLine;
			double startY = lineAvailable.RebuildAddin;

			double endX = managerInitialized.SaveLine;
			double endY = managerInitialized.RebuildAddin;
			// Half the chord, measured from end to start, is rotated by the negative of the
			// ellipse rotation into the ellipse's own axes as (x1, y1).
			double halfDx = (startX - endX) / 2.0;
			double halfDy = (startY - endY) / 2.0;

			double angle = childVariable * (2.0 * 3.141592653589793238462643383279) / 360.0;

			double cos = Math.Cos(angle);
			double sin = Math.Sin(angle);

			double x1 = cos * halfDx + sin * halfDy;
			double y1 = -sin * halfDx + cos * halfDy;

			// Negative radii are used by their magnitude.
			activeMessage = Math.Abs(activeMessage);
			lastPropStore = Math.Abs(lastPropStore);

			double rxSquared = activeMessage * activeMessage;
			double rySquared = lastPropStore * lastPropStore;

			double x1Squared = x1 * x1;
			double y1Squared = y1 * y1;

			// lambda measures whether the radii can span the chord; above 1, both radii are scaled
			// by its square root so the arc just fits. For endpoints 4 apart with radii 1, x1 is
			// 2, lambda is 4 and both radii become 2.
			double lambda = x1Squared / rxSquared + y1Squared / rySquared;

			if (lambda > 1)
			{
				activeMessage = Math.Sqrt(lambda) * activeMessage;
				lastPropStore = Math.Sqrt(lambda) * lastPropStore;
				rxSquared = activeMessage * activeMessage;
				rySquared = lastPropStore * lastPropStore;
			}

			// The center can lie on either side of the chord: equal flags pick -1 and unequal
			// flags pick +1.
			double sign = messageCollection == activeManager ? -1 : 1;
			double factor = (rxSquared * rySquared - rxSquared * y1Squared - rySquared * x1Squared) / (rxSquared * y1Squared + rySquared * x1Squared);

			// Negative values, such as tiny negatives left after the radii are enlarged, are
			// clamped to 0 so the square root stays defined.
			factor = factor < 0.0 ? 0.0 : factor;
			double coefficient = sign * Math.Sqrt(factor);
			double cx1 = coefficient * (activeMessage * y1 / lastPropStore);
			double cy1 = coefficient * -(lastPropStore * x1 / activeMessage);

			// The center offset is rotated back by the ellipse rotation and shifted by the chord
			// midpoint.
			double midX = (startX + endX) / 2.0;
			double midY = (startY + endY) / 2.0;
			double centerX = midX + (cos * cx1 - sin * cy1);
			double centerY = midY + (sin * cx1 + cos * cy1);
			// u runs from the center to the start point and v from the center to the end point,
			// both in ellipse axes without dividing by the radii.
			double ux = (x1 - cx1);
			double uy = (y1 - cy1);
			double vx = (-x1 - cx1);
			double vy = (-y1 - cy1);
			double length = Math.Sqrt(ux * ux + uy * uy);
			// The start angle is measured from the positive x axis, so its dot product with (1, 0)
			// is just ux, and its sign comes from uy.
			double dot = ux;
			sign = uy < 0.0 ? -1 : 1;
			double startAngle = sign * Math.Acos(dot / length);
			startAngle = startAngle * 360.0 / (2.0 * 3.141592653589793238462643383279);
			length = Math.Sqrt((ux * ux + uy * uy) * (vx * vx + vy * vy));
			dot = ux * vx + uy * vy;
			// The sweep takes its sign from the cross product of u and v.
			sign = (ux * vy - uy * vx) < 0.0 ? -1 : 1;
			double sweepAngle = sign * Math.Acos(dot / length);
			sweepAngle = sweepAngle * 360.0 / (2.0 * 3.141592653589793238462643383279);

			// The sweep flag fixes the direction: with activeManager false, a positive sweep has
			// 360 subtracted; with it true, a negative sweep has 360 added. For example, start
			// (0,0), end (2,0), radii 1, rotation 0 and both flags false give center (1, 0), start
			// angle 180, and sweep 180 turned into -180.
			if (!activeManager && sweepAngle > 0.0)
			{
				sweepAngle = sweepAngle - 360.0;
			}
			else if (activeManager && sweepAngle < 0.0)
			{
				sweepAngle = sweepAngle + 360.0;
			}

			// The remainder keeps the sign of the dividend, so -180 stays -180 rather than
			// becoming 180.
			sweepAngle = sweepAngle % 360.0;
			startAngle = startAngle % 360.0;
			// Output order: radius x, radius y, center x, center y, start angle, sweep angle.
			result[0] = activeMessage;
			result[1] = lastPropStore;
			result[2] = centerX;
			result[3] = centerY;
			result[4] = startAngle;
			result[5] = sweepAngle;

			return result;
		}
	}
}
