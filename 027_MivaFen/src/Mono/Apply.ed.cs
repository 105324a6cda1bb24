/*
 * Converts between a PDF form's dictionary graph and field objects, and draws field appearances
 * into page content. The static helpers split combined field and widget dictionaries and gather
 * inherited names, values and fonts by climbing Parent links; most of these climbs keep a visited
 * set so a cyclic tree still ends. The helpers also build PdfField subclasses from a type string
 * and flag bits, and swap fonts through a cache dictionary that the caller supplies and keeps
 * between calls. The two drawing methods get a widget's normal appearance stream, building it
 * through the annotation when AP is missing. They register the stream in the page's XObject
 * resources under a fresh key, or inline it, and append a transform and a reference to the end of
 * a content stream.
 */
namespace MivaFen.Mono {
	using System;
	using System.Collections.Generic;
	using System.Text;

	using System.IO;
	using System.Drawing;

	using MivaFen.Core;
	using MivaFen.Core.Cos;
	using MivaFen.Forms;
	using MivaFen.Graphics;
	using MivaFen.Graphics.Fonts.Otf;

	using MivaFen.Annotations;

	/// <summary>
	/// Holds only static helpers; the constructor does nothing and there is no instance state, so
	/// every method depends only on its arguments and the dictionaries it reads and changes.
	/// </summary>
	internal class IconStack {
		
		#region Constructors
		
		/// <summary>
		/// Initializes new instance of the <see cref="IconStack"/> class.
		/// </summary>
		public IconStack() {
		}
		
		#endregion Constructors
		
		/// <summary>
		/// Returns the widget annotation for a field dictionary, splitting the two when needed. A
		/// dictionary without Kids whose key-439 value equals entry 12772 and whose key-23751 value
		/// is empty serves as both field and widget and is returned itself. Otherwise a fresh
		/// Annot/Widget dictionary is created, linked back through Parent, placed as the only
		/// element of a new Kids array on the field, and given eleven keys moved over from the
		/// field.
		/// </summary>
		internal static PdfCosDictionary BatchBuildTeltanex(PdfCosDictionary syncObjectHandle) {
			string fieldName = syncObjectHandle.ViewCommand(ClientSettings.CloneDirectory(439), "");
			string partialFieldName = syncObjectHandle.ViewCommand(ClientSettings.CloneDirectory(23751), "");
			
			PdfCosDictionaryContainer widgetAnnotation = null;
			PdfCosArray kidsArray = syncObjectHandle[PdfNames.Kids] as PdfCosArray;
			if (kidsArray == null && fieldName == ClientSettings.CloneDirectory(12772) && partialFieldName == "") {
				// The as-cast gives null when the dictionary is a plain PdfCosDictionary rather
				// than a PdfCosDictionaryContainer, so callers can get null on this path.
				widgetAnnotation = syncObjectHandle as PdfCosDictionaryContainer;
			} else {
				// Any Kids array already on the field is replaced rather than appended to.
				kidsArray = new PdfCosArray();
				syncObjectHandle[PdfNames.Kids] = kidsArray;
				
				widgetAnnotation = new PdfCosDictionaryContainer();
				widgetAnnotation[PdfNames.Type] = PdfNames.Annot;
				widgetAnnotation[PdfNames.Subtype] = PdfNames.Widget;
				widgetAnnotation[PdfNames.Parent] = syncObjectHandle;
				
				kidsArray.Add(widgetAnnotation);
				
				// Each key is moved only when present, so fields lacking some of these keys are
				// handled the same way.
				CloneDirectory(ClientSettings.CloneDirectory(24321), syncObjectHandle, widgetAnnotation);
				CloneDirectory(ClientSettings.CloneDirectory(439), syncObjectHandle, widgetAnnotation);
				CloneDirectory(ClientSettings.CloneDirectory(24332), syncObjectHandle, widgetAnnotation);
				CloneDirectory(ClientSettings.CloneDirectory(24343), syncObjectHandle, widgetAnnotation);
				CloneDirectory(ClientSettings.CloneDirectory(13138), syncObjectHandle, widgetAnnotation);
				CloneDirectory(ClientSettings.CloneDirectory(24350), syncObjectHandle, widgetAnnotation);
				CloneDirectory(ClientSettings.CloneDirectory(24357), syncObjectHandle, widgetAnnotation);
				CloneDirectory(ClientSettings.CloneDirectory(463), syncObjectHandle, widgetAnnotation);
				CloneDirectory(ClientSettings.CloneDirectory(24364), syncObjectHandle, widgetAnnotation);
				CloneDirectory(ClientSettings.CloneDirectory(24371), syncObjectHandle, widgetAnnotation);
				CloneDirectory(ClientSettings.CloneDirectory(820), syncObjectHandle, widgetAnnotation);
			}
			
			return widgetAnnotation;
		}
		
		/// <summary>
		/// Moves one entry. When the source has a non-null value under the key, the source entry is
		/// set to null and the same value object is stored in the target. An absent key leaves both
		/// dictionaries unchanged.
		/// </summary>
		private static void CloneDirectory(string syncObjectHandle, PdfCosDictionary firstNode, PdfCosDictionary nodeInstance) {
			PdfCosObject value = firstNode[syncObjectHandle];
			if (value != null) {
				firstNode[syncObjectHandle] = null;
				nodeInstance[syncObjectHandle] = value;
			}
		}
		
		/// <summary>
		/// Returns the first non-empty value under key 24378, checking the dictionary itself and
		/// then each Parent in turn, or the empty string when the chain runs out. Example: empty on
		/// the field, empty on its parent and "x" on the grandparent gives "x".
		/// </summary>
		internal static string Register(PdfCosDictionary syncObjectHandle) {
			PdfCosDictionary parent = syncObjectHandle[PdfNames.Parent] as PdfCosDictionary;
			
			string partialFieldName = syncObjectHandle.ViewCommand(ClientSettings.CloneDirectory(24378), "");
			HashSet<PdfCosDictionary> knownItems = new HashSet<PdfCosDictionary>();
			// The loop also stops as soon as a value is found, so the nearest ancestor's value
			// wins.
			while (partialFieldName == "" && parent != null) {
				partialFieldName = parent.ViewCommand(ClientSettings.CloneDirectory(24378), "");
				// A direct self-reference is caught here. The visited set ends longer Parent
				// cycles.
				if (parent == parent[PdfNames.Parent] || !knownItems.Add(parent)) {
					break;
				}
				parent = parent[PdfNames.Parent] as PdfCosDictionary;
			}
			
			return partialFieldName;
		}
		
		/// <summary>
		/// Finds the font dictionary named by the second argument. It first tries the widget's
		/// normal appearance resources (AP, N, Resources, Font). Failing that, it tries the
		/// requested name and then two fallback names, in turn, in the DR Font dictionary of the
		/// starting dictionary and each Parent above it. A font found after climbing is stored in
		/// the starting dictionary's DR; when nothing is found, some names get a built-in Type1
		/// dictionary and any other name gives null.
		/// </summary>
		internal static PdfCosDictionary DeployDatabase(PdfCosDictionary syncObjectHandle, string firstNode) {
			PdfCosDictionary font = null;
			
			PdfCosDictionary appearanceDictionary = syncObjectHandle[PdfNames.AP] as PdfCosDictionary;
			if (appearanceDictionary != null) {
				PdfCosDictionary normalAppearance = appearanceDictionary[PdfNames.N] as PdfCosDictionary;
				if (normalAppearance != null) {
					PdfCosDictionary resources = normalAppearance[PdfNames.Resources] as PdfCosDictionary;
					if (resources != null) {
						PdfCosDictionary fontDictionary = resources[PdfNames.Font] as PdfCosDictionary;
						if (fontDictionary != null) {
							font = fontDictionary[firstNode] as PdfCosDictionary;
						}
					}
				}
			}
			
			// Look up the font and then the fallback fonts in the default resources up the field tree.
			string[] fonts = new string[] {firstNode, ClientSettings.CloneDirectory(24385), ClientSettings.CloneDirectory(24396)};
			// Index into fonts; the do-while tries at most three names and stops at the first hit.
			int fontIndex = 0;
			// Set once the climb moves past the starting dictionary and never reset between names.
			// After any climb, even a font later found on the starting dictionary leads to the
			// copy into DR below.
			bool useAcroFieldForm = false;
			do {
				// When the appearance lookup already succeeded, font is non-null and the loop
				// breaks on its first pass without climbing.
				PdfCosDictionary acroFieldFormParent = syncObjectHandle;
				if (font == null) {
					// Each candidate name gets a fresh visited set; the walk ends at the root,
					// when Parent is missing, or on returning to a dictionary already seen.
					HashSet<PdfCosDictionary> knownItems = new HashSet<PdfCosDictionary>();
					
					while (acroFieldFormParent != null) {
						knownItems.Add(acroFieldFormParent);
						
						PdfCosDictionary acroFieldForm = acroFieldFormParent[PdfNames.DR] as PdfCosDictionary;
						if (acroFieldForm != null) {
							PdfCosDictionary fontDictionary = acroFieldForm[PdfNames.Font] as PdfCosDictionary;
							if (fontDictionary != null) {
								// TestMenuItem gets null as its default, so a missing entry leaves
								// font null and the climb continues upward.
								font = fontDictionary.TestMenuItem(fonts[fontIndex], null);
							}
						}
						
						if (font != null) {
							break;
						}
						
						acroFieldFormParent = acroFieldFormParent[PdfNames.Parent] as PdfCosDictionary;
						useAcroFieldForm = true;
						
						if (knownItems.Contains(acroFieldFormParent)) {
							break;
						}
					};
				}
				
				if (font != null) {
					break;
				}
				
				// Moves to the next name; after the third, the loop ends with font still null.
				fontIndex = fontIndex + 1;
			} while (fontIndex != fonts.Length);
			
			// Only the requested name decides the built-in fallback, and the names compared
			// include the two fallback search names. Built-in dictionaries are returned but not
			// stored in DR.
			if (font == null) {
				if (firstNode == ClientSettings.CloneDirectory(24417) || firstNode == ClientSettings.CloneDirectory(24430) || firstNode == ClientSettings.CloneDirectory(24385) || firstNode == ClientSettings.CloneDirectory(24396)) {
					// Fall back to Helvetica.
					font = new PdfCosDictionaryContainer();
					font[PdfNames.Type] = PdfNames.Font;
					font[PdfNames.Subtype] = PdfNames.Type1;
					font[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
					font[PdfNames.BaseFont] = PdfNames.Helvetica;
				} else if (firstNode == ClientSettings.CloneDirectory(24447) || firstNode == ClientSettings.CloneDirectory(24458)) {
					// Fall back to Courier.
					font = new PdfCosDictionaryContainer();
					font[PdfNames.Type] = PdfNames.Font;
					font[PdfNames.Subtype] = PdfNames.Type1;
					font[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
					font[PdfNames.BaseFont] = PdfNames.Courier;
				}
			} else if (useAcroFieldForm) {
				// The font is stored under the requested name even when it was found under a
				// fallback name. DR and its Font dictionary are created on demand, so the next
				// lookup for that name hits on the starting dictionary.
				PdfCosDictionary acroFieldForm = syncObjectHandle[PdfNames.DR] as PdfCosDictionary;
				if (acroFieldForm == null) {
					acroFieldForm = new PdfCosDictionary();
					syncObjectHandle[PdfNames.DR] = acroFieldForm;
				} 
				
				PdfCosDictionary fontDictionary = acroFieldForm[PdfNames.Font] as PdfCosDictionary;
				if (fontDictionary == null) {
					fontDictionary = new PdfCosDictionary();
					acroFieldForm[PdfNames.Font] = fontDictionary;
				}
				
				fontDictionary[firstNode] = font;
			}
			
			return font;
		}
		
		/// <summary>
		/// Builds one stand-alone dictionary for a field from the field and its ancestors, stopping
		/// before the second argument. Parent is cleared, and a dotted full name is built from each
		/// level's key-24086 value. The key-23751 value and other inherited keys come from the
		/// nearest dictionary that has them. Returns null for a null field, or when no key-23751
		/// value appears anywhere on the walk.
		/// </summary>
		internal static PdfCosDictionary AddOutline(PdfCosDictionary syncObjectHandle, PdfCosDictionary firstNode) {
			if (syncObjectHandle == null) {
				return null;
			}
			
			// Parent is cleared at once, so the result keeps no link into the field tree apart
			// from the string set below for unnamed ancestors.
			PdfCosDictionaryContainer outlineItem = new PdfCosDictionaryContainer(syncObjectHandle);
			outlineItem[PdfNames.Parent] = null;
			
			string partialFieldName = syncObjectHandle.ViewCommand(ClientSettings.CloneDirectory(24086), "");
			string fieldName = syncObjectHandle.ViewCommand(ClientSettings.CloneDirectory(23751), "");
			
			PdfCosDictionary lineItem = syncObjectHandle[PdfNames.Parent] as PdfCosDictionary;
			HashSet<PdfCosDictionary> knownItems = new HashSet<PdfCosDictionary>();
			// Walks from the immediate Parent upward; reaching the stop dictionary, the root or a
			// repeat ends the walk.
			while (lineItem != null) {
				knownItems.Add(lineItem);
				if (lineItem == firstNode) {
					break;
				}
				
				if (fieldName == "") {
					fieldName = lineItem.ViewCommand(ClientSettings.CloneDirectory(23751), "");
				}
				
				string partialName = lineItem.ViewCommand(ClientSettings.CloneDirectory(24086), "");
				// An unnamed ancestor contributes a random GUID as its name part, and that GUID is
				// also stored under the result's Parent; with several unnamed ancestors, the last
				// one written remains.
				if (partialName == "") {
					partialName = Guid.NewGuid().ToString();
					outlineItem[PdfNames.Parent] = new PdfCosString(partialName);
				}
				
				// Ancestor names are prefixed, nearest first. Example: field "c", parent "b" and
				// grandparent "a" give "b", then "a" + sep + "b" + sep + "c", where sep is entry
				// 24475. An empty field name yields just the ancestor's name, with no trailing
				// separator.
				partialFieldName = partialFieldName != "" ? partialName + ClientSettings.CloneDirectory(24475) + partialFieldName : partialName;
				
				// Keys 24478 and 24489 are never inherited. Other keys are copied, after
				// ResolveDisk, only when the result lacks them, so values nearer the field take
				// precedence.
				foreach (string mandatoryField in lineItem.Keys) {
					if (mandatoryField != ClientSettings.CloneDirectory(24478) && mandatoryField != ClientSettings.CloneDirectory(24489)) {
						if (outlineItem[mandatoryField] == null) {
							outlineItem[mandatoryField] = lineItem[mandatoryField].ResolveDisk();
						} else if (mandatoryField == ClientSettings.CloneDirectory(24350) || lineItem[PdfNames.AA] != null) {
							PdfCosDictionary aa = outlineItem[PdfNames.AA] as PdfCosDictionary;
							if (aa == null) {
								aa = new PdfCosDictionary();
							}
							
							PdfCosDictionary otherAA = lineItem[PdfNames.AA] as PdfCosDictionary;
							foreach (string aaName in otherAA.Keys) {
								aa[aaName] = otherAA[aaName].ResolveDisk();
							}
							
							if (aa.Count > 0) {
								outlineItem[PdfNames.AA] = aa;
							}
						}
					}
				}
				
				lineItem = lineItem[PdfNames.Parent] as PdfCosDictionary;
				// Contains(null) is false, so reaching the root ends the loop through the while
				// condition instead.
				if (knownItems.Contains(lineItem)) {
					// Break endless loop with broken acro field trees.
					lineItem = null;
				}
			}
			
			if (fieldName != "") {
				outlineItem[PdfNames.T] = new PdfCosString(partialFieldName);
			} else {
				outlineItem = null;
			}
			
			return outlineItem;
		}
		
		/// <summary>
		/// Walks a Kids array recursively and passes one PdfField per terminal field to the
		/// collection's DisposeMethod. It descends into an element only when the element has a
		/// non-empty Kids array and that array's first entry is a dictionary not shaped like a bare
		/// widget (key 439 equal to entry 12772 with an empty key-24086 name). Any other element
		/// becomes a field itself, built with false and the passed flag.
		/// </summary>
		internal static void ListPage(PdfCosArray syncObjectHandle, PdfFieldCollection firstNode, bool nodeInstance) {
			for (int index = 0; index < syncObjectHandle.Length; index ++) {
				PdfCosDictionary kidElement = syncObjectHandle[index] as PdfCosDictionary;
				if (kidElement != null) {
					PdfCosArray kidsArray = kidElement[PdfNames.Kids] as PdfCosArray;
					bool fieldHasKids = kidsArray != null && kidsArray.Length != 0;
					if (fieldHasKids) {
						// Only the first kid decides how all of an element's kids are treated.
						PdfCosDictionary firstKidWidgetAnnotation = kidsArray[0] as PdfCosDictionary;
						if (firstKidWidgetAnnotation != null) {
							string partialFieldName = firstKidWidgetAnnotation.ViewCommand(ClientSettings.CloneDirectory(439), "");
							string fieldName = firstKidWidgetAnnotation.ViewCommand(ClientSettings.CloneDirectory(24086), "");							
							if (partialFieldName == ClientSettings.CloneDirectory(12772) && fieldName.Length == 0) {
								fieldHasKids = false;
							}
						} else {
							fieldHasKids = false;
						}
					}
					
					if (fieldHasKids) {
						ListPage(kidsArray, firstNode, nodeInstance);
					} else {
						PdfField field = DisposeMethod(kidElement, false, nodeInstance);
						firstNode.DisposeMethod(field);
					}
				}
			}
		}
		
		/// <summary>
		/// Splits the field's key-24086 name on '.' and stacks new parent dictionaries above the
		/// field, one per leading part, each with T and a one-element Kids array, then returns the
		/// topmost. Example: "a.b.c" sets the field's T to "c", creates "b" with Kids [field],
		/// creates "a" with Kids [b], and returns "a".
		/// </summary>
		internal static PdfCosDictionary DisconnectFile(PdfCosDictionary syncObjectHandle) {
			string[] fieldNameParts = syncObjectHandle.ViewCommand(ClientSettings.CloneDirectory(24086), "").Split('.');
			
			PdfCosDictionary fieldDictionary = syncObjectHandle;
			// Overwrites any existing T. A name without dots leaves the loop empty and returns the
			// field itself; an empty name gives T "", since Split yields one empty part.
			fieldDictionary[PdfNames.T] = new PdfCosString(fieldNameParts[fieldNameParts.Length - 1]);
			
			// Runs from the last parent part toward the first, so each new dictionary becomes the
			// Parent of the one built just before it.
			for (int index = fieldNameParts.Length - 2; index >= 0 ; index --) {
				PdfCosDictionaryContainer dictionary = new PdfCosDictionaryContainer();
				dictionary[PdfNames.T] = new PdfCosString(fieldNameParts[index]);
				fieldDictionary[PdfNames.Parent] = dictionary;
				
				PdfCosArray kids = new PdfCosArray();
				kids.Add(fieldDictionary);
				
				dictionary[PdfNames.Kids] = kids;
				fieldDictionary = dictionary;
			}
			
			return fieldDictionary;
		}
		
		/// <summary>
		/// Creates the PdfField subclass for a field dictionary. Its type comes from SelectTreeNode
		/// on the key-23751 value and the int under key 24504, default 0. When that gives Unknown
		/// and a Parent dictionary exists, name, type string and flags are all reread from the
		/// parent. Both bools pass unchanged to the field constructor.
		/// </summary>
		internal static PdfField DisposeMethod(PdfCosDictionary syncObjectHandle, bool firstNode, bool nodeInstance) {
			string partialFieldName = syncObjectHandle.ViewCommand(ClientSettings.CloneDirectory(24086), "");
			string fieldName = syncObjectHandle.ViewCommand(ClientSettings.CloneDirectory(23751), "");
			int flags = syncObjectHandle.ChangeConnection(ClientSettings.CloneDirectory(24504), 0);
			
			PdfFieldType fieldType = SelectTreeNode(fieldName, flags);
			if (fieldType == PdfFieldType.Unknown && syncObjectHandle[PdfNames.Parent] != null) {
				PdfCosDictionary parent = syncObjectHandle[PdfNames.Parent] as PdfCosDictionary;
				if (parent != null) {
					partialFieldName = parent.ViewCommand(ClientSettings.CloneDirectory(24086), "");
					fieldName = parent.ViewCommand(ClientSettings.CloneDirectory(23751), "");
					flags = parent.ChangeConnection(ClientSettings.CloneDirectory(24504), 0);
					fieldType = SelectTreeNode(fieldName, flags);
				}
			}
			
			// Every occurrence of entry 24511 in the name is replaced by entry 24514 before any
			// field is built.
			partialFieldName = partialFieldName.Replace(ClientSettings.CloneDirectory(24511), ClientSettings.CloneDirectory(24514));
			
			// Play nice with broken PDF's.
			if (partialFieldName == "") {
				// A random GUID gives each nameless field its own name.
				partialFieldName = Guid.NewGuid().ToString();
			}
			
			PdfField field = null;
			// SelectTreeNode returns only the eight values handled here, so field is non-null on
			// return.
			switch (fieldType) {
				case PdfFieldType.TextBox:
					field = new PdfTextBoxField(partialFieldName, syncObjectHandle, firstNode, nodeInstance);
					break;
				case PdfFieldType.PushButton:
					field = new PdfPushButtonField(partialFieldName, syncObjectHandle, firstNode, nodeInstance);
					break;
				case PdfFieldType.CheckBox:
					field = new PdfCheckBoxField(partialFieldName, syncObjectHandle, firstNode, nodeInstance);
					break;
				case PdfFieldType.RadioButton:
					field = new PdfRadioButtonField(partialFieldName, syncObjectHandle, firstNode, nodeInstance);
					break;
				case PdfFieldType.ComboBox:
					field = new PdfComboBoxField(partialFieldName, syncObjectHandle, firstNode, nodeInstance);
					break;
				case PdfFieldType.ListBox:
					field = new PdfListBoxField(partialFieldName, syncObjectHandle, firstNode, nodeInstance);
					break;
				case PdfFieldType.Signature:
					field = new PdfSignatureField(partialFieldName, syncObjectHandle, firstNode, nodeInstance);
					break;
				case PdfFieldType.Unknown:
					field = new PdfField(partialFieldName, syncObjectHandle, firstNode, nodeInstance);
					break;
			}
							
			return field;
		}
		
		/// <summary>
		/// Maps a type string and flag word to a PdfFieldType. Entry 24517 gives TextBox, and 24540
		/// gives Signature whatever the flags. For 24524, bit 65536 gives PushButton; with that bit
		/// clear, bit 32768 picks RadioButton, else CheckBox. For 24533, bit 131072 gives ComboBox,
		/// else ListBox. Any other string gives Unknown. Example: 24524 with 49152 (32768 + 16384)
		/// is RadioButton, and with 98304 (65536 + 32768) it is PushButton.
		/// </summary>
		private static PdfFieldType SelectTreeNode(string syncObjectHandle, int firstNode) {
			PdfFieldType fieldType = PdfFieldType.Unknown;
			if (syncObjectHandle == ClientSettings.CloneDirectory(24517)) {
				fieldType = PdfFieldType.TextBox;
			} 
			
			if (syncObjectHandle == ClientSettings.CloneDirectory(24524) && (firstNode & 65536) == 65536) {
				fieldType = PdfFieldType.PushButton;
			}
			
			if (syncObjectHandle == ClientSettings.CloneDirectory(24524) && (firstNode & 65536) != 65536 && (firstNode & 32768) != 32768) {
				fieldType = PdfFieldType.CheckBox;
			}
			
			if (syncObjectHandle == ClientSettings.CloneDirectory(24524) && (firstNode & 65536) != 65536 && (firstNode & 32768) == 32768) {
				fieldType = PdfFieldType.RadioButton;
			}
			
			if (syncObjectHandle == ClientSettings.CloneDirectory(24533) && (firstNode & 131072) == 131072) {
				fieldType = PdfFieldType.ComboBox;
			}
			
			if (syncObjectHandle == ClientSettings.CloneDirectory(24533) && (firstNode & 131072) != 131072) {
				fieldType = PdfFieldType.ListBox;
			}
			
			if (syncObjectHandle == ClientSettings.CloneDirectory(24540)) {
				fieldType = PdfFieldType.Signature;
			}
			
			return fieldType;
		}
		
		/// <summary>
		/// Returns a substitute for a font, chosen by the code RegistryOptions.BatchBuildTeltanex
		/// gives for the second argument. A null or empty string, or a code outside 1 to 4, returns
		/// the input font. Substitutes are kept in the caller's dictionary, so calls sharing it
		/// share one object per key, returned with the Size set when it was created.
		/// </summary>
		internal static PdfFont UncheckNode(PdfFont syncObjectHandle, string firstNode, Dictionary<string, object> nodeInstance) {
			PdfFont font = syncObjectHandle;
			
			if (!string.IsNullOrEmpty(firstNode)) {
				int method = RegistryOptions.BatchBuildTeltanex(firstNode);
				switch (method) {
					// Code 1 swaps a standard font for a TrueType font loaded by file name. It
					// swaps a TrueType font whose ExitActivity is true for its AllocateCondition
					// result. The cache key is entry 24614 plus the file name or EnableToolbox.
					case 1: {
						PdfStandardFont standardFont = syncObjectHandle as PdfStandardFont;
						if (standardFont != null) {
							string fileName = ClientSettings.CloneDirectory(24549);
							// Faces other than the three listed keep the default file name, the
							// same one Helvetica uses.
							switch (standardFont.FontFace) {
								case PdfStandardFontFace.Helvetica:
									fileName = ClientSettings.CloneDirectory(24549);
									break;
								case PdfStandardFontFace.Courier:
									fileName = ClientSettings.CloneDirectory(24560);
									break;
								case PdfStandardFontFace.TimesRoman:
									fileName = ClientSettings.CloneDirectory(24583);
									break;
							}
							
							if (nodeInstance.ContainsKey(ClientSettings.CloneDirectory(24614) + fileName)) {
								// Reuse the cached font object.
								font = nodeInstance[ClientSettings.CloneDirectory(24614) + fileName] as PdfTrueTypeFont;
							} else {
								// Load the font data and create an embedded font object.
								Stream fontStream = OtfParser.DeleteNode(fileName, 0);
								// When no stream comes back, nothing is cached and the original
								// standard font is returned.
								if (fontStream != null) {
									font = new PdfTrueTypeFont(fontStream, 0, 10.0, true, true, null);
									font.Size = syncObjectHandle.Size;									
									fontStream = null;
									
									// Store the font as a singleton to minimize font object allocation.
									nodeInstance[ClientSettings.CloneDirectory(24614) + fileName] = font;
								}
							}
						} else {
							PdfTrueTypeFont trueTypeFont = syncObjectHandle as PdfTrueTypeFont;
							// A TrueType font with ExitActivity false, or any other font type, is
							// returned unchanged.
							if (trueTypeFont != null && trueTypeFont.ExitActivity) {
								if (nodeInstance.ContainsKey(ClientSettings.CloneDirectory(24614) + trueTypeFont.EnableToolbox)) {
									// Reuse the cached font object.
									font = nodeInstance[ClientSettings.CloneDirectory(24614) + trueTypeFont.EnableToolbox] as PdfTrueTypeFont;
								} else {
									font = trueTypeFont.AllocateCondition();
									nodeInstance[ClientSettings.CloneDirectory(24614) + trueTypeFont.EnableToolbox] = font;
								}
							}
						}
						break;
					}
					
					case 3:  {			
						// Codes 2, 3 and 4 differ only in cache key and DriveConverter value. A
						// font whose CopyTreeNode is a ViewContext is kept; otherwise one
						// DockingPaneToken per code is shared through the cache.
						if (syncObjectHandle.CopyTreeNode != null && (syncObjectHandle.CopyTreeNode is ViewContext)) {
							font = syncObjectHandle;
						} else if (nodeInstance.ContainsKey(ClientSettings.CloneDirectory(24625))) {
							font = nodeInstance[ClientSettings.CloneDirectory(24625)] as DockingPaneToken;
						} else {
							// Create the substitute font once and cache it.
							font = new DockingPaneToken(DriveConverter.sessionMap, syncObjectHandle.Size);
							nodeInstance[ClientSettings.CloneDirectory(24625)] = font;
						}
						break;
					}
					
					case 4:  {			
						if (syncObjectHandle.CopyTreeNode != null && (syncObjectHandle.CopyTreeNode is ViewContext)) {
							font = syncObjectHandle;
						} else if (nodeInstance.ContainsKey(ClientSettings.CloneDirectory(24670))) {
							font = nodeInstance[ClientSettings.CloneDirectory(24670)] as DockingPaneToken;
						} else {
							// Create the substitute font once and cache it.
							font = new DockingPaneToken(DriveConverter.nodePosition, syncObjectHandle.Size);
							nodeInstance[ClientSettings.CloneDirectory(24670)] = font;
						}
						break;
					}
				
					case 2:  {
						if (syncObjectHandle.CopyTreeNode != null && (syncObjectHandle.CopyTreeNode is ViewContext)) {
							font = syncObjectHandle;
						} else if (nodeInstance.ContainsKey(ClientSettings.CloneDirectory(24717))) {
							font = nodeInstance[ClientSettings.CloneDirectory(24717)] as DockingPaneToken;
						} else {
							// Create the substitute font once and cache it.
							font = new DockingPaneToken(DriveConverter.rootTimer, syncObjectHandle.Size);
							nodeInstance[ClientSettings.CloneDirectory(24717)] = font;
						}
						break;
					}
				}
			}
			
			return font;
		}
		
		/// <summary>
		/// Returns the appearance stream to draw for an annotation dictionary. Without AP, and only
		/// when an annotation object is given, ToggleAssembly runs with the flag and AP is read
		/// again. A non-empty AS selects that state inside N. The result counts only as a
		/// PdfCosStream, whose Subtype is then set to Form in place; otherwise null is returned.
		/// </summary>
		internal static PdfCosStream DeleteNode(PdfAnnotation syncObjectHandle, PdfCosDictionary firstNode, bool nodeInstance) {
			PdfCosStream stream = null;
			
			PdfCosDictionary appearanceDictionary = firstNode[PdfNames.AP] as PdfCosDictionary;
			if (appearanceDictionary == null && syncObjectHandle != null) {
				syncObjectHandle.ToggleAssembly(nodeInstance);
				appearanceDictionary = firstNode[PdfNames.AP] as PdfCosDictionary;
			}
			
			if (appearanceDictionary != null) {
				PdfCosDictionary normalAppearance = appearanceDictionary[PdfNames.N] as PdfCosDictionary;
				string state = firstNode.GetKeyValueAsString(PdfNames.AS, "");
				if (state != "" && normalAppearance != null) {
					normalAppearance = normalAppearance[state] as PdfCosDictionary;
				}
				
				stream = normalAppearance as PdfCosStream;
			}
			
			if (stream != null) {
				stream[PdfNames.Subtype] = PdfNames.Form;
			}

			return stream;
		}
		
		/// <summary>
		/// Draws an annotation's appearance at its rectangle by adding it as a form XObject to the
		/// page resources and appending a reference to the content stream. With handlerID set, a
		/// field of type entry 24517 whose value is empty is skipped unless MK holds BG or BC.
		/// Nothing is written without a four-number Rect of non-zero area, an appearance stream or
		/// a P page.
		/// </summary>
		internal static void CloneTextFile(PdfAnnotation syncObjectHandle, PdfCosDictionary firstNode, Stream nodeInstance, bool handlerID, bool nodeID) {
			if (handlerID) {
				string entry = "";
				bool isKid = false;
				
				// Without its own FT, the parent's FT is used and the dictionary counts as a kid,
				// so the parent's V stands in for an empty or missing own V.
				if (firstNode[PdfNames.FT] != null) {
					entry = firstNode.GetKeyValueAsString(PdfNames.FT, "");
				} else {
					PdfCosDictionary parent = firstNode[PdfNames.Parent] as PdfCosDictionary;
					if (parent != null) {
						entry = parent.GetKeyValueAsString(PdfNames.FT, "");
						isKid = true;
					}
				}
				
				if (entry == ClientSettings.CloneDirectory(24517)) {
					string value = "";
					if (firstNode[PdfNames.V] != null) {
						value = firstNode.GetKeyValueAsString(PdfNames.V, "");
						if (value == "" & isKid) {
							value = (firstNode[PdfNames.Parent] as PdfCosDictionary).GetKeyValueAsString(PdfNames.V, "");
						}
					} else if (isKid) {
						value = (firstNode[PdfNames.Parent] as PdfCosDictionary).GetKeyValueAsString(PdfNames.V, "");
					}
					
					if (value == "") {
						PdfCosDictionary appCharacteristics = firstNode[PdfNames.MK] as PdfCosDictionary;
						if (appCharacteristics == null) {
							return;
						}
						
						PdfCosArray backgroundColor = appCharacteristics[PdfNames.BG] as PdfCosArray;
						PdfCosArray borderColor = appCharacteristics[PdfNames.BC] as PdfCosArray;
						
						if (backgroundColor == null && borderColor == null) {
							return;
						}
					}
				}
			}
			
			PdfCosArray rectangleArray = firstNode[PdfNames.Rect] as PdfCosArray;
			if (rectangleArray == null || rectangleArray.Length != 4) {
				return;
			}
			
			double x1 = rectangleArray.GetElementAsNumber(0);
			double y1 = rectangleArray.GetElementAsNumber(1);
			double x2 = rectangleArray.GetElementAsNumber(2);
			double y2 = rectangleArray.GetElementAsNumber(3);
			
			// Corners may come in either order; min and absolute difference normalize them.
			// Example: [210 120 10 20] gives left 10, bottom 20, width 200, height 100.
			double rectLeft = Math.Min(x1, x2);
			double rectBottom = Math.Min(y1, y2);
			double width = Math.Abs(x2 - x1);
			double height = Math.Abs(y2 - y1);
			
			// The appearance is requested here with true as DeleteNode's flag.
			PdfCosStream frmContent = DeleteNode(syncObjectHandle, firstNode, true);
			if (frmContent != null && width > 0 && height > 0) {
				PdfCosDictionary page = firstNode[PdfNames.P] as PdfCosDictionary;
				if (page == null) {
					return;
				}
				
				// Without page Resources, the page's Parent chain is searched for inherited
				// Resources, and that ancestor's dictionary is then changed. A new dictionary goes
				// on the page only when none exists.
				PdfCosDictionary resources = page[PdfNames.Resources] as PdfCosDictionary;
				if (resources == null) {
					PdfCosDictionary possibleResources = page;
					PdfCosDictionary testResources = possibleResources[PdfNames.Resources] as PdfCosDictionary;

					while (testResources == null) {
						possibleResources = possibleResources[PdfNames.Parent] as PdfCosDictionary;
						if (possibleResources == null) {
							break;
						}
						testResources = possibleResources[PdfNames.Resources] as PdfCosDictionary;
					}

					if (testResources == null) {
						resources = new PdfCosDictionary();
						page[PdfNames.Resources] = resources;
					} else {
						resources = testResources;
					}
				}
				
				PdfCosDictionary xobjectDictionary = resources[PdfNames.XObject] as PdfCosDictionary;  
				if (xobjectDictionary == null) {
					xobjectDictionary = new PdfCosDictionary();
					resources[PdfNames.XObject] = xobjectDictionary;
				}
				
				double[] matrixValues = null;
				PdfMatrix matrix = new PdfMatrix();
				// A Matrix shorter than six numbers is padded with zeros and written back to the
				// stream before being used to transform the box.
				PdfCosArray matrixArray = frmContent[PdfNames.Matrix] as PdfCosArray;
				if (matrixArray != null) {
					matrixValues = matrixArray.UnregisterSymbol();
					if (matrixValues.Length < 6) {
						double[] ctm = new double[6];
						Array.Copy(matrixValues, ctm, matrixValues.Length);
						matrixValues = ctm;
						
						frmContent[PdfNames.Matrix] = new PdfCosArray(matrixValues);
					}
					
					matrix = new PdfMatrix(matrixValues[0], matrixValues[1], matrixValues[2], matrixValues[3], matrixValues[4], matrixValues[5]);
				}
				
				PdfCosArray boundingBoxArray = frmContent[PdfNames.BBox] as PdfCosArray; 
				if (boundingBoxArray == null) {
					// A missing BBox is set to the unit square on the stream itself.
					boundingBoxArray = new PdfCosArray(new double[] {0, 0, 1, 1});
					frmContent[PdfNames.BBox] = boundingBoxArray;
				}
				
				double[] boudingBox = boundingBoxArray.UnregisterSymbol();
				boudingBox = matrix.TransformRectangle(boudingBox[0], boudingBox[1], boudingBox[2], boudingBox[3]);
				
				// The scales map the transformed box onto the rectangle; a zero-width or
				// zero-height box gives 0 rather than a division by zero. Example: box 0 0 100 50
				// onto a 200 by 100 rectangle at 10, 20 gives scales 2 and 2 and translations 10
				// and 20.
				double scaleX = boudingBox[2] == boudingBox[0] ? 0 : width / (boudingBox[2] - boudingBox[0]);
				double scaleY = boudingBox[3] == boudingBox[1] ? 0 : height / (boudingBox[3] - boudingBox[1]);
				
				double transX = rectLeft - boudingBox[0] * scaleX;
				double transY = rectBottom - boudingBox[1] * scaleY;
				
				// Output is appended after any existing content, whatever the stream's position
				// was before.
				nodeInstance.Seek(0, SeekOrigin.End);
				
				// Save ctm.
				BookmarkInvoker.CloneDirectory(nodeInstance, ClientSettings.CloneDirectory(24780));
				
				// Write the transformation that maps the form bounding box onto the annotation rectangle.
				BookmarkInvoker.Register(nodeInstance, new double[] {scaleX, 0, 0, scaleY, transX, transY});
				BookmarkInvoker.CloneDirectory(nodeInstance, ClientSettings.CloneDirectory(24785));
				
				// Find a unique key for the form xobject in the resources xobject dictionary.
				int xobjectIndex = 1;
				// Keys are tried as the prefix plus 1, 2, 3 and so on until one is unused; with
				// prefix+1 and prefix+2 taken, prefix+3 is chosen, so no existing entry is
				// overwritten.
				string xobjectKey = ClientSettings.CloneDirectory(24794) + xobjectIndex.ToString();
				while (xobjectDictionary[xobjectKey] != null) {
					xobjectIndex ++;
					xobjectKey = ClientSettings.CloneDirectory(24794) + xobjectIndex.ToString();
				}
				
				BookmarkInvoker.CloneDirectory(nodeInstance, xobjectKey + ClientSettings.CloneDirectory(24801));
				
				// Insert the form xobject into the page resources w/ the new key.
				xobjectDictionary[xobjectKey] = frmContent;
			}
		}
		
		/// <summary>
		/// Matches CloneTextFile up to the transformation, with two differences. DeleteNode gets
		/// the negation of nodeID. When nodeID is set and the stream has an optionsLength entry,
		/// the decoded content is written straight into the content stream rather than referenced
		/// as an XObject. Both paths finish by writing entry 24832.
		/// </summary>
		internal static void ReplaceGroup(PdfAnnotation syncObjectHandle, PdfCosDictionary firstNode, Stream nodeInstance, bool handlerID, bool nodeID) {
			if (handlerID) {
				string entry = "";
				bool isKid = false;
				
				if (firstNode[PdfNames.FT] != null) {
					entry = firstNode.GetKeyValueAsString(PdfNames.FT, "");
				} else {
					PdfCosDictionary parent = firstNode[PdfNames.Parent] as PdfCosDictionary;
					if (parent != null) {
						entry = parent.GetKeyValueAsString(PdfNames.FT, "");
						isKid = true;
					}
				}
				
				if (entry == ClientSettings.CloneDirectory(24517)) {
					string value = "";
					if (firstNode[PdfNames.V] != null) {
						value = firstNode.GetKeyValueAsString(PdfNames.V, "");
						if (value == "" & isKid) {
							value = (firstNode[PdfNames.Parent] as PdfCosDictionary).GetKeyValueAsString(PdfNames.V, "");
						}
					} else if (isKid) {
						value = (firstNode[PdfNames.Parent] as PdfCosDictionary).GetKeyValueAsString(PdfNames.V, "");
					}
					
					if (value == "") {
						PdfCosDictionary appCharacteristics = firstNode[PdfNames.MK] as PdfCosDictionary;
						if (appCharacteristics == null) {
							return;
						}
						
						PdfCosArray backgroundColor = appCharacteristics[PdfNames.BG] as PdfCosArray;
						PdfCosArray borderColor = appCharacteristics[PdfNames.BC] as PdfCosArray;
						
						if (backgroundColor == null && borderColor == null) {
							return;
						}
					}
				}
			}
			
			PdfCosArray rectangleArray = firstNode[PdfNames.Rect] as PdfCosArray;
			if (rectangleArray == null || rectangleArray.Length != 4) {
				return;
			}
			
			double x1 = rectangleArray.GetElementAsNumber(0);
			double y1 = rectangleArray.GetElementAsNumber(1);
			double x2 = rectangleArray.GetElementAsNumber(2);
			double y2 = rectangleArray.GetElementAsNumber(3);
			
			double rectLeft = Math.Min(x1, x2);
			double rectBottom = Math.Min(y1, y2);
			double width = Math.Abs(x2 - x1);
			double height = Math.Abs(y2 - y1);
			
			PdfCosStream frmContent = DeleteNode(syncObjectHandle, firstNode, !nodeID);
			if (frmContent != null && width > 0 && height > 0) {
				PdfCosDictionary page = firstNode[PdfNames.P] as PdfCosDictionary;
				if (page == null) {
					return;
				}
				
				PdfCosDictionary resources = page[PdfNames.Resources] as PdfCosDictionary;
				if (resources == null) {
					PdfCosDictionary possibleResources = page;
					PdfCosDictionary testResources = possibleResources[PdfNames.Resources] as PdfCosDictionary;

					while (testResources == null) {
						possibleResources = possibleResources[PdfNames.Parent] as PdfCosDictionary;
						if (possibleResources == null) {
							break;
						}
						testResources = possibleResources[PdfNames.Resources] as PdfCosDictionary;
					}

					if (testResources == null) {
						resources = new PdfCosDictionary();
						page[PdfNames.Resources] = resources;
					} else {
						resources = testResources;
					}
				}
				
				PdfCosDictionary xobjectDictionary = resources[PdfNames.XObject] as PdfCosDictionary;  
				if (xobjectDictionary == null) {
					xobjectDictionary = new PdfCosDictionary();
					resources[PdfNames.XObject] = xobjectDictionary;
				}
				
				double[] matrixValues = null;
				PdfMatrix matrix = new PdfMatrix();
				PdfCosArray matrixArray = frmContent[PdfNames.Matrix] as PdfCosArray;
				if (matrixArray != null) {
					matrixValues = matrixArray.UnregisterSymbol();
					if (matrixValues.Length < 6) {
						double[] ctm = new double[6];
						Array.Copy(matrixValues, ctm, matrixValues.Length);
						matrixValues = ctm;
						
						frmContent[PdfNames.Matrix] = new PdfCosArray(matrixValues);
					}
					
					matrix = new PdfMatrix(matrixValues[0], matrixValues[1], matrixValues[2], matrixValues[3], matrixValues[4], matrixValues[5]);
				}
				
				PdfCosArray boundingBoxArray = frmContent[PdfNames.BBox] as PdfCosArray; 
				if (boundingBoxArray == null) {
					boundingBoxArray = new PdfCosArray(new double[] {0, 0, 1, 1});
					frmContent[PdfNames.BBox] = boundingBoxArray;
				}
				
				double[] boudingBox = boundingBoxArray.UnregisterSymbol();
				boudingBox = matrix.TransformRectangle(boudingBox[0], boudingBox[1], boudingBox[2], boudingBox[3]);
				
				double scaleX = boudingBox[2] == boudingBox[0] ? 0 : width / (boudingBox[2] - boudingBox[0]);
				double scaleY = boudingBox[3] == boudingBox[1] ? 0 : height / (boudingBox[3] - boudingBox[1]);
				
				double transX = rectLeft - boudingBox[0] * scaleX;
				double transY = rectBottom - boudingBox[1] * scaleY;
				
				nodeInstance.Seek(0, SeekOrigin.End);

				// Save ctm.
				BookmarkInvoker.CloneDirectory(nodeInstance, ClientSettings.CloneDirectory(24780));
				
				// Write the transformation that maps the form bounding box onto the annotation rectangle.
				BookmarkInvoker.Register(nodeInstance, new double[] {scaleX, 0, 0, scaleY, transX, transY});
				
				BookmarkInvoker.CloneDirectory(nodeInstance, ClientSettings.CloneDirectory(24785));
				
				// The inline path writes the form Matrix only when matrix.DisposeMethod is false,
				// then the decoded content. It then copies the form's Font resources into the page
				// Font dictionary so font names used inline resolve; a page font with the same
				// name is overwritten.
				if (nodeID && frmContent[PdfCustomNames.optionsLength] != null) {
					if (!matrix.DisposeMethod) {
						BookmarkInvoker.Register(nodeInstance, new double[] {matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.TX, matrix.TY});
						BookmarkInvoker.CloneDirectory(nodeInstance, ClientSettings.CloneDirectory(24814));
					}
					
					frmContent.DecodedStream.WriteTo(nodeInstance);
					
					PdfCosDictionary fontDictionary = resources[PdfNames.Font] as PdfCosDictionary;
					if (fontDictionary == null) {
						fontDictionary = new PdfCosDictionary();
						resources[PdfNames.Font] = fontDictionary;
					}
					
					PdfCosDictionary frmResources = frmContent[PdfNames.Resources] as PdfCosDictionary;
					PdfCosDictionary frmFontDictionary = frmResources != null ? frmResources[PdfNames.Font] as PdfCosDictionary : null;
					if (frmFontDictionary != null) {
						foreach (string fontName in frmFontDictionary.Keys) {
							fontDictionary[fontName] = frmFontDictionary[fontName];
						}
					}
				} else {
					// Find a unique key for the form xobject in the resources xobject dictionary.
					int xobjectIndex = 1;
					// Same key search as in CloneTextFile, but the text written after the key is
					// entry 24823 rather than 24801.
					string xobjectKey = ClientSettings.CloneDirectory(24794) + xobjectIndex.ToString();
					while (xobjectDictionary[xobjectKey] != null) {
						xobjectIndex ++;
						xobjectKey = ClientSettings.CloneDirectory(24794) + xobjectIndex.ToString();
					}

					BookmarkInvoker.CloneDirectory(nodeInstance, xobjectKey + ClientSettings.CloneDirectory(24823));
					
					// Insert the form xobject into the page resources w/ the new key.
					xobjectDictionary[xobjectKey] = frmContent;
				}
				
				// Written on both paths, after either the inlined content or the XObject
				// reference.
				BookmarkInvoker.CloneDirectory(nodeInstance, ClientSettings.CloneDirectory(24832));
			}
		}
	}
}
