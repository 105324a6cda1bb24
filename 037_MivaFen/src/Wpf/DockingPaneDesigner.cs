/*
 * Turns PDF interactive form dictionaries into field objects and draws their appearances into page
 * content. Field dictionaries are walked through their Kids and Parent links. ChangeGroup recurses
 * down Kids and hands each terminal dictionary to HideActivity, which classifies it through
 * BatchBuildForm; the other helpers look up inherited values, fonts and names by climbing Parent
 * chains. ExtractIcon and Build find or substitute fonts, and Build caches its replacements in a
 * dictionary the caller owns. SelectGroup and ToggleStore get a normal appearance through
 * ExitView, append drawing operators to the end of a content stream and register the appearance as
 * an XObject in the page resources.
 */
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Forms;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using System;
using System.IO;
using System.Collections.Generic;

namespace MivaFen.Wpf
{
	class DockingPaneDesigner
	{
		public DockingPaneDesigner()
		{
		}

		/// <summary>
		/// Returns the dictionary to treat as the field's widget annotation. A dictionary is used
		/// as is when it has no Kids, its value under ViewDomain(510) equals ViewDomain(13321), and
		/// its ViewDomain(23240) value is empty. Otherwise a new Annot/Widget dictionary is
		/// created, linked to the field by Parent and appended to Kids, and it takes over a fixed
		/// set of keys from the field.
		/// </summary>
		internal static PdfCosDictionary OrderMemory(PdfCosDictionary valuesEnabled)
		{
			string fieldType = valuesEnabled.ListMemory(AssemblyDesigner.ViewDomain(510), string.Empty);
			string name = valuesEnabled.ListMemory(AssemblyDesigner.ViewDomain(23240), string.Empty);

			PdfCosDictionaryContainer widgetDictionary = null;
			PdfCosArray kidsArray = valuesEnabled[PdfNames.Kids] as PdfCosArray;

			if (kidsArray == null && fieldType == AssemblyDesigner.ViewDomain(13321) && name == string.Empty)
			{
				widgetDictionary = valuesEnabled as PdfCosDictionaryContainer;
			}
			else
			{
				// An existing Kids array is kept and the new widget is appended to it.
				if (kidsArray == null)
				{
					// The Kids array is created and attached on first use, so later calls append
					// to the same array.
					kidsArray = new PdfCosArray();
					valuesEnabled[PdfNames.Kids] = kidsArray;
				}

				widgetDictionary = new PdfCosDictionaryContainer();
				widgetDictionary[PdfNames.Type] = PdfNames.Annot;
				widgetDictionary[PdfNames.Subtype] = PdfNames.Widget;
				// The Parent back-link lets lookups such as SearchTextFile and ExtractIcon climb
				// from the widget to the field.
				widgetDictionary[PdfNames.Parent] = valuesEnabled;

				kidsArray.Add(widgetDictionary);

				// Each call moves one key from the field to the widget, and only if the key is
				// present; keys the field lacks stay absent on both.
				ViewDomain(AssemblyDesigner.ViewDomain(23810), valuesEnabled, widgetDictionary);
				ViewDomain(AssemblyDesigner.ViewDomain(510), valuesEnabled, widgetDictionary);
				ViewDomain(AssemblyDesigner.ViewDomain(23821), valuesEnabled, widgetDictionary);
				ViewDomain(AssemblyDesigner.ViewDomain(23832), valuesEnabled, widgetDictionary);
				ViewDomain(AssemblyDesigner.ViewDomain(13687), valuesEnabled, widgetDictionary);
				ViewDomain(AssemblyDesigner.ViewDomain(23839), valuesEnabled, widgetDictionary);
				ViewDomain(AssemblyDesigner.ViewDomain(23846), valuesEnabled, widgetDictionary);
				ViewDomain(AssemblyDesigner.ViewDomain(534), valuesEnabled, widgetDictionary);
				ViewDomain(AssemblyDesigner.ViewDomain(23853), valuesEnabled, widgetDictionary);
				ViewDomain(AssemblyDesigner.ViewDomain(23860), valuesEnabled, widgetDictionary);
				ViewDomain(AssemblyDesigner.ViewDomain(986), valuesEnabled, widgetDictionary);
			}

			return widgetDictionary;
		}

		/// <summary>
		/// Moves the entry named valuesEnabled from optionsCollection to currentMessage: the source
		/// entry is set to null, then the value is written to the target. A missing source entry
		/// leaves the target untouched, so an existing value there is kept.
		/// </summary>
		private static void ViewDomain(string valuesEnabled, PdfCosDictionary optionsCollection, PdfCosDictionary currentMessage)
		{
			PdfCosObject value = optionsCollection[valuesEnabled];
			if (value != null)
			{
				optionsCollection[valuesEnabled] = null;
				currentMessage[valuesEnabled] = value;
			}
		}

		/// <summary>
		/// Resolves an inheritable string under ViewDomain(23867): the dictionary's own value, or
		/// else the first non-empty value found while climbing Parent links. Returns empty when no
		/// dictionary in the chain has one. Example: a widget and its parent without the value,
		/// under a grandparent holding "x", return "x".
		/// </summary>
		internal static string SearchTextFile(PdfCosDictionary valuesEnabled)
		{
			var parent = valuesEnabled[PdfNames.Parent] as PdfCosDictionary;
			string name = valuesEnabled.ListMemory(AssemblyDesigner.ViewDomain(23867), string.Empty);
			while (name == string.Empty && parent != null)
			{
				name = parent.ListMemory(AssemblyDesigner.ViewDomain(23867), string.Empty);
				// cannot happen but to ensure parser does not hang in case given file has error
				if (object.ReferenceEquals(parent, parent[PdfNames.Parent]))
				{
					// Stops when a dictionary names itself as Parent; otherwise parent would never
					// change and the loop would not end.
					break;
				}
				parent = parent[PdfNames.Parent] as PdfCosDictionary;
			}
			return name;
		}

		/// <summary>
		/// Finds the font dictionary for the resource name optionsCollection. The widget's own
		/// normal-appearance font resources are checked first. Then, for the requested name and two
		/// fallback names in turn, DR font resources are searched up the Parent chain. If nothing
		/// is found, six listed names get a new standard Type1 font dictionary with WinAnsi
		/// encoding, and any other name returns null.
		/// </summary>
		internal static PdfCosDictionary ExtractIcon(PdfCosDictionary valuesEnabled, string optionsCollection)
		{
			PdfCosDictionary fontDictionary = null;

			PdfCosDictionary apDictionary = valuesEnabled[PdfNames.AP] as PdfCosDictionary;
			if (apDictionary != null)
			{
				PdfCosDictionary nDictionary = apDictionary[PdfNames.N] as PdfCosDictionary;
				if (nDictionary != null)
				{
					PdfCosDictionary resourcesDictionary = nDictionary[PdfNames.Resources] as PdfCosDictionary;
					if (resourcesDictionary != null)
					{
						PdfCosDictionary xobjectsDictionary = resourcesDictionary[PdfNames.Font] as PdfCosDictionary;
						if (xobjectsDictionary != null)
						{
							fontDictionary = xobjectsDictionary[optionsCollection] as PdfCosDictionary;
						}
					}
				}
			}

			// Order matters: the requested name is tried through the whole Parent chain before
			// either fallback is tried.
			string[] possibleFonts = new string[] { optionsCollection, AssemblyDesigner.ViewDomain(23874), AssemblyDesigner.ViewDomain(23885) };
			int fontIndex = 0;
			bool drFont = false;
			do
			{
				PdfCosDictionary obj = valuesEnabled;
				// When the appearance lookup already succeeded, this search is skipped and the
				// loop exits on its first pass.
				if (fontDictionary == null)
				{
				// Each candidate name gets a fresh visited set. The walk stops when a Parent link
				// returns to a dictionary already seen, so cyclic chains end.
				HashSet<PdfCosDictionary> searchedObjects = new HashSet<PdfCosDictionary>();
				while (obj != null)
				{
					bool r = searchedObjects.Add(obj);
					var drDictionary = obj[PdfNames.DR] as PdfCosDictionary;
					if (drDictionary != null)
					{
						var xobjDictionary = drDictionary[PdfNames.Font] as PdfCosDictionary;
						if (xobjDictionary != null)
						{
							fontDictionary = xobjDictionary.CopyAspect(possibleFonts[fontIndex], null);
						}
					}

					if (fontDictionary != null)
					{
						break;
					}
					obj = obj[PdfNames.Parent] as PdfCosDictionary;
					// drFont turns true as soon as any walk moves past the starting dictionary and
					// stays true for later candidates. A font found in the widget's own DR on the
					// first pass, or in its appearance, leaves it false.
					drFont = true;
					if (searchedObjects.Contains(obj))
					{
						break;
					}
				}
				}
				if (fontDictionary != null)
				{
					break;
				}

				fontIndex++;
			} while (fontIndex != possibleFonts.Length);

			if (fontDictionary == null)
			{
				// The first four names map to Helvetica and the next two to Courier. These new
				// dictionaries are not registered in any DR.
				if (optionsCollection == AssemblyDesigner.ViewDomain(23906) || optionsCollection == AssemblyDesigner.ViewDomain(23919) ||
					optionsCollection == AssemblyDesigner.ViewDomain(23874) || optionsCollection == AssemblyDesigner.ViewDomain(23885))
				{
					fontDictionary = new PdfCosDictionaryContainer();
					fontDictionary[PdfNames.Type] = PdfNames.Font;
					fontDictionary[PdfNames.Subtype] = PdfNames.Type1;
					fontDictionary[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
					fontDictionary[PdfNames.BaseFont] = PdfNames.Helvetica;
				}
				else if (optionsCollection == AssemblyDesigner.ViewDomain(23936) || optionsCollection == AssemblyDesigner.ViewDomain(23947))
				{
					fontDictionary = new PdfCosDictionaryContainer();
					fontDictionary[PdfNames.Type] = PdfNames.Font;
					fontDictionary[PdfNames.Subtype] = PdfNames.Type1;
					fontDictionary[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
					fontDictionary[PdfNames.BaseFont] = PdfNames.Courier;
				}
			}
			else
			{
				// A font reached through an ancestor is registered in the widget's own DR font
				// dictionary under the requested name, creating DR and its Font entry if needed.
				// Example: the requested name is missing everywhere but the first fallback is
				// found in the parent's DR; that font is then stored in the widget's DR under the
				// requested name.
				if (drFont)
				{
				PdfCosDictionary drDictionary = valuesEnabled[PdfNames.DR] as PdfCosDictionary;
				if (drDictionary == null)
				{
					drDictionary = new PdfCosDictionary();
					valuesEnabled[PdfNames.DR] = drDictionary;
				}
				PdfCosDictionary xobjDictionary = drDictionary[PdfNames.Font] as PdfCosDictionary;
				if (xobjDictionary == null)
				{
					xobjDictionary = new PdfCosDictionary();
					drDictionary[PdfNames.Font] = xobjDictionary;
				}
					xobjDictionary[optionsCollection] = fontDictionary;
				}
			}

			return fontDictionary;
		}

		/// <summary>
		/// Produces a standalone field dictionary that holds inherited values and a fully qualified
		/// name, stopping the upward walk at optionsCollection. Returns null for null input, or
		/// when neither the dictionary nor any walked ancestor has a value under ViewDomain(23240).
		/// </summary>
		internal static PdfCosDictionary AddDatabase(PdfCosDictionary valuesEnabled, PdfCosDictionary optionsCollection)
		{
			if (valuesEnabled == null) return null;
			var clone = new PdfCosDictionaryContainer(valuesEnabled);

			// Parent is cleared on the result; only an unnamed ancestor sets it again below.
			clone[PdfNames.Parent] = null;

			var name = valuesEnabled.ListMemory(AssemblyDesigner.ViewDomain(23575), string.Empty);
			var fieldType = valuesEnabled.ListMemory(AssemblyDesigner.ViewDomain(23240), string.Empty);

			var parent = valuesEnabled[PdfNames.Parent] as PdfCosDictionary;
			HashSet<PdfCosDictionary> searchedObjects = new HashSet<PdfCosDictionary>();
			while (parent != null)
			{
				bool r = searchedObjects.Add(parent);
				// optionsCollection itself is excluded, so its name and keys are never merged, and
				// a form root passed here stays out of the qualified name.
				if (object.ReferenceEquals(parent, optionsCollection))
				{
					break;
				}

				// The nearest ancestor with a non-empty type wins, because later ancestors are
				// consulted only while the type is still empty.
				if (fieldType == string.Empty)
				{
					fieldType = parent.ListMemory(AssemblyDesigner.ViewDomain(23240), string.Empty);
				}

				string parentName = parent.ListMemory(AssemblyDesigner.ViewDomain(23575), string.Empty);
				// An unnamed ancestor gets a fresh GUID as its name segment, so two calls give
				// different qualified names for the same field.
				if (parentName == string.Empty)
				{
					parentName = Guid.NewGuid().ToString();
					clone[PdfNames.Parent] = new PdfCosString(parentName);
				}

				// Names are prefixed as the walk climbs. Example: a widget c under b under a, with
				// optionsCollection above a, gives a+sep+b+sep+c, where sep is ViewDomain(23964).
				// An unnamed widget simply takes its parent's name.
				name = name != string.Empty ? parentName + AssemblyDesigner.ViewDomain(23964) + name : parentName;

				// Ancestor keys only fill gaps, so the nearest definition of each key is kept; the
				// two keys compared below are never copied.
				foreach (string key in parent.Keys)
				{
					if (key != AssemblyDesigner.ViewDomain(23967) && key != AssemblyDesigner.ViewDomain(23978))
					{
						if (clone[key] == null)
						{
							clone[key] = parent[key].ProcessBookmark();
						}
						else if (key == AssemblyDesigner.ViewDomain(23839) || parent[PdfNames.AA] != null)
						{
							// This branch runs for a key the result already has, when that key is
							// ViewDomain(23839) or the ancestor has an AA dictionary. The
							// ancestor's AA entries are copied into the result's AA, replacing
							// same-named entries. If the merge leaves AA empty, AA is not set.
							var targetAction = clone[PdfNames.AA] as PdfCosDictionary;
							if (targetAction == null)
							{
								targetAction = new PdfCosDictionary();
							}
							var action = parent[PdfNames.AA] as PdfCosDictionary;
							foreach (string key2 in action.Keys)
							{
								targetAction[key2] = action[key2].ProcessBookmark();
							}

							if (targetAction.Count > 0)
							{
								clone[PdfNames.AA] = targetAction;
							}
						}
					}
				}

				parent = parent[PdfNames.Parent] as PdfCosDictionary;
				// A revisited ancestor ends the walk, which stops cyclic Parent links.
				if (searchedObjects.Contains(parent))
				{
					parent = null;
				}
			}

			// The qualified name is written under T only for typed fields.
			if (fieldType != string.Empty)
			{
				clone[PdfNames.T] = new PdfCosString(name);
			}
			else
			{
				clone = null;
			}

			return clone;
		}

		/// <summary>
		/// Adds PdfField objects for the field dictionaries in valuesEnabled to optionsCollection,
		/// descending through Kids. Entries that are not dictionaries are skipped. Only the first
		/// kid is inspected to decide whether the Kids are widgets or sub-fields.
		/// </summary>
		internal static void ChangeGroup(PdfCosArray valuesEnabled, PdfFieldCollection optionsCollection, bool currentMessage)
		{
			for (var i = 0; i < valuesEnabled.Length; ++i)
			{
				var widget = valuesEnabled[i] as PdfCosDictionary;
				if (widget != null)
				{
					var kidsArray = widget[PdfNames.Kids] as PdfCosArray;
					bool removeRedundant = kidsArray != null && kidsArray.Length != 0;
					if (removeRedundant)
					{
						var kidWidget = kidsArray[0] as PdfCosDictionary;
						if (kidWidget != null)
						{
							var fieldType = kidWidget.ListMemory(AssemblyDesigner.ViewDomain(510), string.Empty);
							var name = kidWidget.ListMemory(AssemblyDesigner.ViewDomain(23575), string.Empty);

							// The test here is a first kid whose ViewDomain(510) value equals
							// ViewDomain(13321) and which has no ViewDomain(23575) value. Such a
							// kid makes this dictionary itself a field instead of recursing into
							// its Kids.
							if (fieldType == AssemblyDesigner.ViewDomain(13321) && name.Length == 0)
							{
								removeRedundant = false;
							}
						}
						else
						{
							// A first kid that is not a dictionary also stops recursion.
							removeRedundant = false;
						}
					}

					if (removeRedundant)
					{
						ChangeGroup(kidsArray, optionsCollection, currentMessage);
					}
					else
					{
						// The false and currentMessage arguments are passed on unchanged to the
						// field constructor.
						PdfField outputField = HideActivity(widget, false, currentMessage);
						optionsCollection.HideActivity(outputField);
					}
				}
			}
		}

		/// <summary>
		/// Builds the ancestor chain described by a dotted name stored under ViewDomain(23575) and
		/// returns its root. Example: "a.b.c" sets T to c on the dictionary, creates parent b with
		/// Kids [dictionary], then root a with Kids [b]; the root gets no Parent. A name without
		/// dots returns the dictionary itself, with T set to the whole name.
		/// </summary>
		internal static PdfCosDictionary CloneXmlFile(PdfCosDictionary valuesEnabled)
		{
			string[] parts = valuesEnabled.ListMemory(AssemblyDesigner.ViewDomain(23575), string.Empty).Split(new char[] { '.' });

			var kidDictionary = valuesEnabled;
			// The last segment names the original dictionary, which stays the leaf.
			valuesEnabled[PdfNames.T] = new PdfCosString(parts[parts.Length - 1]);

			for (var i = parts.Length - 2; i >= 0; --i)
			{
				PdfCosDictionaryContainer parentDictionary = new PdfCosDictionaryContainer();
				parentDictionary[PdfNames.T] = new PdfCosString(parts[i]);

				// Each new ancestor's Kids array holds only this one child, and any earlier Parent
				// on the child is replaced.
				kidDictionary[PdfNames.Parent] = parentDictionary;

				PdfCosArray kidsArray = new PdfCosArray();
				kidsArray.Add(kidDictionary);
				parentDictionary[PdfNames.Kids] = kidsArray;

				kidDictionary = parentDictionary;
			}

			return kidDictionary;
		}

		/// <summary>
		/// Creates the typed PdfField for a field dictionary. Name, type and flags are read under
		/// ViewDomain(23575), ViewDomain(23240) and ViewDomain(23993), with flags defaulting to 0.
		/// If they classify as Unknown and Parent is a dictionary, all three are read again from
		/// the parent, so the parent's name replaces the widget's. A type that is still Unknown
		/// yields a plain PdfField.
		/// </summary>
		internal static PdfField HideActivity(PdfCosDictionary valuesEnabled, bool optionsCollection, bool currentMessage)
		{
			var name = valuesEnabled.ListMemory(AssemblyDesigner.ViewDomain(23575), string.Empty);
			var fieldType = valuesEnabled.ListMemory(AssemblyDesigner.ViewDomain(23240), string.Empty);

			int flags = valuesEnabled.OpenPlugin(AssemblyDesigner.ViewDomain(23993), 0);

			PdfFieldType type = BatchBuildForm(fieldType, flags);

			if (type == PdfFieldType.Unknown)
			{
				// inheritable attributes
				if (valuesEnabled[PdfNames.Parent] != null)
				{
					var parent = valuesEnabled[PdfNames.Parent] as PdfCosDictionary;
					if (parent != null)
					{
						name = parent.ListMemory(AssemblyDesigner.ViewDomain(23575), string.Empty);
						fieldType = parent.ListMemory(AssemblyDesigner.ViewDomain(23240), string.Empty);
						flags = parent.OpenPlugin(AssemblyDesigner.ViewDomain(23993), 0);

						type = BatchBuildForm(fieldType, flags);
					}
				}
			}

			// Each occurrence of ViewDomain(24000) in the name is replaced by ViewDomain(24003). A
			// name that is still empty gets a GUID, so every field has a non-empty name.
			name = name.Replace(AssemblyDesigner.ViewDomain(24000), AssemblyDesigner.ViewDomain(24003));
			if (name == string.Empty)
			{
				Guid id = Guid.NewGuid();
				name = id.ToString();
			}

			PdfField result = null;
			switch (type)
			{
				case PdfFieldType.TextBox:
					result = new PdfTextBoxField(name, valuesEnabled, optionsCollection, currentMessage);
					break;
				case PdfFieldType.PushButton:
					result = new PdfPushButtonField(name, valuesEnabled, optionsCollection, currentMessage);
					break;
				case PdfFieldType.CheckBox:
					result = new PdfCheckBoxField(name, valuesEnabled, optionsCollection, currentMessage);
					break;
				case PdfFieldType.RadioButton:
					result = new PdfRadioButtonField(name, valuesEnabled, optionsCollection, currentMessage);
					break;
				case PdfFieldType.ComboBox:
					result = new PdfComboBoxField(name, valuesEnabled, optionsCollection, currentMessage);
					break;
				case PdfFieldType.ListBox:
					result = new PdfListBoxField(name, valuesEnabled, optionsCollection, currentMessage);
					break;
				case PdfFieldType.Signature:
					result = new PdfSignatureField(name, valuesEnabled, optionsCollection, currentMessage);
					break;
				case PdfFieldType.Unknown:
					result = new PdfField(name, valuesEnabled, optionsCollection, currentMessage);
					break;
			}

			return result;
		}

		/// <summary>
		/// Maps a type string and flag bits to PdfFieldType. Each test is separate, so when several
		/// match, the last one wins. For the ViewDomain(24013) type, bit 65536 chooses PushButton;
		/// otherwise bit 32768 chooses RadioButton over CheckBox. For ViewDomain(24022), bit 131072
		/// chooses ComboBox over ListBox. Example: flags 49152 (32768 + 16384) with type
		/// ViewDomain(24013) give RadioButton.
		/// </summary>
		private static PdfFieldType BatchBuildForm(string valuesEnabled, int optionsCollection)
		{
			PdfFieldType type = PdfFieldType.Unknown;
			if (valuesEnabled == AssemblyDesigner.ViewDomain(24006))
			{
				type = PdfFieldType.TextBox;
			}
			if (valuesEnabled == AssemblyDesigner.ViewDomain(24013) && (optionsCollection & 65536) == 65536)
			{
				type = PdfFieldType.PushButton;
			}
			if (valuesEnabled == AssemblyDesigner.ViewDomain(24013) && (optionsCollection & 65536) != 65536 && (optionsCollection & 32768) != 32768)
			{
				type = PdfFieldType.CheckBox;
			}
			if (valuesEnabled == AssemblyDesigner.ViewDomain(24013) && (optionsCollection & 65536) != 65536 && (optionsCollection & 32768) == 32768)
			{
				type = PdfFieldType.RadioButton;
			}
			if (valuesEnabled == AssemblyDesigner.ViewDomain(24022) && (optionsCollection & 131072) == 131072)
			{
				type = PdfFieldType.ComboBox;
			}
			if (valuesEnabled == AssemblyDesigner.ViewDomain(24022) && (optionsCollection & 131072) != 131072)
			{
				type = PdfFieldType.ListBox;
			}
			if (valuesEnabled == AssemblyDesigner.ViewDomain(24029))
			{
				type = PdfFieldType.Signature;
			}
			return type;
		}

		/// <summary>
		/// Returns a substitute font for the mode that
		/// DiskSerializer.OrderMemory(optionsCollection) chooses. The input font comes back
		/// unchanged for a null or empty string, mode 0 or an unlisted mode. Substitutes are cached
		/// in currentMessage under string keys, so repeated calls with the same dictionary reuse
		/// one font object per key.
		/// </summary>
		internal static PdfFont Build(PdfFont valuesEnabled, string optionsCollection, Dictionary<string, Object> currentMessage)
		{
			PdfFont result = valuesEnabled;

			if (!string.IsNullOrEmpty(optionsCollection))
			{
				int fontIndex = DiskSerializer.OrderMemory(optionsCollection);

				switch (fontIndex)
				{
					case 0:
						{
							break;
						}
					case 1:
						{
							// Mode 1 turns a standard font into a TrueType font loaded by
							// OtfParser.CloneXmlFile, choosing the name by face. Faces other than
							// the three listed keep the initial ViewDomain(24038) name.
							PdfStandardFont sf = valuesEnabled as PdfStandardFont;
							if (sf != null)
							{
								string name = AssemblyDesigner.ViewDomain(24038);

								PdfStandardFontFace fontFace = sf.FontFace;
								switch (fontFace)
								{
									case PdfStandardFontFace.Helvetica:
										name = AssemblyDesigner.ViewDomain(24038);
										break;
									case PdfStandardFontFace.Courier:
										name = AssemblyDesigner.ViewDomain(24049);
										break;
									case PdfStandardFontFace.TimesRoman:
										name = AssemblyDesigner.ViewDomain(24072);
										break;
								}

								// A cached font is reused as is and keeps the size from the call
								// that created it, because Size is set only at creation.
								if (currentMessage.ContainsKey(AssemblyDesigner.ViewDomain(24103) + name))
								{
									result = currentMessage[AssemblyDesigner.ViewDomain(24103) + name] as PdfTrueTypeFont;
									break;
								}

								Stream docFontStream = OtfParser.CloneXmlFile(name, 0);
								// When no stream is returned, the original font is returned and
								// nothing is cached.
								if (docFontStream != null)
								{
									result = new PdfTrueTypeFont(docFontStream, 0, 10d, true, true, null);
									result.Size = valuesEnabled.Size;
									docFontStream = null;
									currentMessage[AssemblyDesigner.ViewDomain(24103) + name] = result;
								}
								break;
							}

							PdfTrueTypeFont ttf = valuesEnabled as PdfTrueTypeFont;
							// Only TrueType fonts whose ExtractPath is true are replaced, using
							// ReplaceAssistant, and the result is cached by TestProcess.
							if (ttf != null && ttf.ExtractPath)
							{
								if (currentMessage.ContainsKey(AssemblyDesigner.ViewDomain(24103) + ttf.TestProcess))
								{
									result = currentMessage[AssemblyDesigner.ViewDomain(24103) + ttf.TestProcess] as PdfTrueTypeFont;
									break;
								}

								result = ttf.ReplaceAssistant();
								currentMessage[AssemblyDesigner.ViewDomain(24103) + ttf.TestProcess] = result;
							}
							break;
						}
					case 3:
						{
							// Modes 2, 3 and 4 keep a font whose PrintNode is a DeviceDictionary.
							// Otherwise each mode shares one ToolbarTable through the cache, built
							// from a MenuAttribute value and the size of the first font seen.
							if (valuesEnabled.PrintNode != null)
							{
								var t = valuesEnabled.PrintNode as DeviceDictionary;
								if (t != null)
								{
									result = valuesEnabled;
									break;
								}
							}

							if (currentMessage.ContainsKey(AssemblyDesigner.ViewDomain(24114)))
							{
								result = currentMessage[AssemblyDesigner.ViewDomain(24114)] as ToolbarTable;
								break;
							}
							result = new ToolbarTable(MenuAttribute.nextUrl, valuesEnabled.Size);
							currentMessage[AssemblyDesigner.ViewDomain(24114)] = result;
							break;
						}
					case 4:
						{
							if (valuesEnabled.PrintNode != null && (valuesEnabled.PrintNode as DeviceDictionary) != null)
							{
								result = valuesEnabled;
								break;
							}
							if (currentMessage.ContainsKey(AssemblyDesigner.ViewDomain(24159)))
							{
								result = currentMessage[AssemblyDesigner.ViewDomain(24159)] as ToolbarTable;
							}
							else
							{
								result = new ToolbarTable(MenuAttribute.activeCategory, valuesEnabled.Size);
								currentMessage[AssemblyDesigner.ViewDomain(24159)] = result;
							}
							break;
						}
					case 2:
						{
							if (valuesEnabled.PrintNode != null)
							{
								var t = valuesEnabled.PrintNode as DeviceDictionary;
								if (t != null)
								{
									result = valuesEnabled;
									break;
								}
							}

							if (currentMessage.ContainsKey(AssemblyDesigner.ViewDomain(24206)))
							{
								result = currentMessage[AssemblyDesigner.ViewDomain(24206)] as ToolbarTable;
								break;
							}
							result = new ToolbarTable(MenuAttribute.urlLength, valuesEnabled.Size);
							currentMessage[AssemblyDesigner.ViewDomain(24206)] = result;
							break;
						}
					default:
						{
							break;
						}
				}
			}

			return result;
		}

		/// <summary>
		/// Returns the normal appearance stream of a widget dictionary, or null. If AP is missing
		/// and an annotation is given, annotation.Select(currentMessage) runs and AP is read again.
		/// The result's Subtype is set to Form so it can be referenced as a form XObject.
		/// </summary>
		internal static PdfCosStream ExitView(MivaFen.Annotations.PdfAnnotation valuesEnabled, PdfCosDictionary optionsCollection, bool currentMessage)
		{
			PdfCosStream result = null;

			PdfCosDictionary apDict = optionsCollection[PdfNames.AP] as PdfCosDictionary;
			if (apDict == null && valuesEnabled != null)
			{
				valuesEnabled.Select(currentMessage);
				apDict = optionsCollection[PdfNames.AP] as PdfCosDictionary;
			}

			if (apDict != null)
			{
				PdfCosDictionary nDict = apDict[PdfNames.N] as PdfCosDictionary;

				string asKey = optionsCollection.GetKeyValueAsString(PdfNames.AS, string.Empty);
				// With AS set, N is treated as a dictionary of states and the entry for that state
				// is taken. Without AS, N itself must be the stream, or the result is null.
				if (asKey != string.Empty && nDict != null)
				{
					nDict = nDict[asKey] as PdfCosDictionary;
				}

				result = nDict as PdfCosStream;
			}

			if (result != null)
			{
				result[PdfNames.Subtype] = PdfNames.Form;
			}

			return result;
		}

		/// <summary>
		/// Appends to the content stream currentMessage the drawing of a widget's appearance,
		/// scaled into its Rect and referenced by name as an XObject in the page resources. With
		/// currentLog set, a textbox that has an empty value and neither BG nor BC in MK is not
		/// drawn.
		/// </summary>
		internal static void SelectGroup(PdfAnnotation valuesEnabled, PdfCosDictionary optionsCollection, Stream currentMessage, bool currentLog, bool firstId)
		{
			if (currentLog)
			{
				string fieldTypeFlag = string.Empty;
				bool parent = false;
				// The type comes from the dictionary or, failing that, from its Parent. The parent
				// flag records that a Parent dictionary exists, so the value can also be inherited
				// from it.
				if (optionsCollection[PdfNames.FT] != null)
				{
					fieldTypeFlag = optionsCollection.GetKeyValueAsString(PdfNames.FT, string.Empty);
				}
				else
				{
					var parentDict = optionsCollection[PdfNames.Parent] as PdfCosDictionary;
					if (parentDict != null)
					{
						fieldTypeFlag = parentDict.GetKeyValueAsString(PdfNames.FT, string.Empty);
						parent = true;
					}
				}

				if (fieldTypeFlag == AssemblyDesigner.ViewDomain(24006))
				{
					// textbox
					string value = string.Empty;
					if (optionsCollection[PdfNames.V] != null)
					{
						value = optionsCollection.GetKeyValueAsString(PdfNames.V, string.Empty);
						if (value == string.Empty && parent)
						{
							value = (optionsCollection[PdfNames.Parent] as PdfCosDictionary).GetKeyValueAsString(PdfNames.V, string.Empty);
						}
					}
					else if (parent)
					{
						value = (optionsCollection[PdfNames.Parent] as PdfCosDictionary).GetKeyValueAsString(PdfNames.V, string.Empty);
					}

					// An empty textbox is still drawn when MK has a background or border color
					// array.
					if (value == string.Empty)
					{
						var mk = optionsCollection[PdfNames.MK] as PdfCosDictionary;
						if (mk == null)
						{
							return;
						}

						var bg = mk[PdfNames.BG] as PdfCosArray;
						var bc = mk[PdfNames.BC] as PdfCosArray;

						if (bg == null && bc == null)
						{
							return;
						}
					}
				}
			}

			PdfCosArray azviPosArray = optionsCollection[PdfNames.Rect] as PdfCosArray;
			// Rect must hold exactly four numbers. Its corners may come in any order, which Min
			// and Abs normalize.
			if (azviPosArray == null || azviPosArray.Length != 4)
			{
				return;
			}

			double x1 = azviPosArray.GetElementAsNumber(0);
			double y1 = azviPosArray.GetElementAsNumber(1);

			double x2 = azviPosArray.GetElementAsNumber(2);
			double y2 = azviPosArray.GetElementAsNumber(3);

			// Example: Rect [300 250 100 200] gives tx 100, ty 200, width 200 and height 50.
			double tx = Math.Min(x1, x2);
			double ty = Math.Min(y1, y2);

			double width = Math.Abs(x2 - x1);
			double height = Math.Abs(y2 - y1);

			PdfCosStream formDict = ExitView(valuesEnabled, optionsCollection, true);

			// A rect with zero width or height, or a missing appearance, draws nothing.
			if (formDict != null && width > 0 && height > 0)
			{
				PdfCosDictionary pageDict = optionsCollection[PdfNames.P] as PdfCosDictionary;
				// Resources may be inherited, so the page's Parent chain is searched and the
				// nearest ancestor's dictionary is used and modified. A new dictionary is put on
				// the page only when none exists.
				PdfCosDictionary resourcesDict = pageDict[PdfNames.Resources] as PdfCosDictionary;
				if (resourcesDict == null)
				{
					var temp = pageDict;
					var r = temp[PdfNames.Resources] as PdfCosDictionary;
					while (r == null)
					{
						temp = temp[PdfNames.Parent] as PdfCosDictionary;
						if (temp == null)
						{
							break;
						}
						r = temp[PdfNames.Resources] as PdfCosDictionary;
					}
					if (r == null)
					{
						resourcesDict = new PdfCosDictionary();
						pageDict[PdfNames.Resources] = resourcesDict;
					}
					else
					{
						resourcesDict = r;
					}
				}

				PdfCosDictionary xobjectsDict = resourcesDict[PdfNames.XObject] as PdfCosDictionary;
				if (xobjectsDict == null)
				{
					xobjectsDict = new PdfCosDictionary();
					resourcesDict[PdfNames.XObject] = xobjectsDict;
				}

				double[] matrix = null;
				PdfMatrix transformationMatrix = new PdfMatrix();

				var matrixArray = formDict[PdfNames.Matrix] as PdfCosArray;
				if (matrixArray != null)
				{
					// A Matrix with fewer than six numbers is padded with zeros and written back,
					// so the stored form matches the matrix used here.
					matrix = matrixArray.CleanStore();
					if (matrix.Length < 6)
					{
						var matrix1 = new double[6];
						Array.Copy(matrix, matrix1, matrix.Length);
						matrix = matrix1;
						formDict[PdfNames.Matrix] = new PdfCosArray(matrix);
					}

					transformationMatrix = new PdfMatrix(matrix[0], matrix[1], matrix[2], matrix[3], matrix[4], matrix[5]);
				}

				PdfCosArray boundingBoxArray = formDict[PdfNames.BBox] as PdfCosArray;
				if (boundingBoxArray == null)
				{
					// A missing BBox defaults to the unit square and is stored on the form.
					boundingBoxArray = new PdfCosArray(new double[] { 0, 0, 1, 1 });
					formDict[PdfNames.BBox] = boundingBoxArray;
				}

				double[] bBox = boundingBoxArray.CleanStore();
				// transform bBox, since form can be rotated inside and draw outside of rect
				bBox = transformationMatrix.TransformRectangle(bBox[0], bBox[1], bBox[2], bBox[3]);

				// The scale maps the transformed bbox width and height onto the rect, and a
				// zero-size side yields scale 0 instead of dividing by zero. Example: rect width
				// 200 and height 50 with bbox [10 5 110 30] give a = 2 and d = 2.
				double a = bBox[2] == bBox[0] ? 0 : width / (bBox[2] - bBox[0]);
				double d = bBox[3] == bBox[1] ? 0 : height / (bBox[3] - bBox[1]);

				// The offsets move the bbox origin onto the rect corner. With tx 100 and ty 200, e
				// = 100 - 10*2 = 80 and f = 200 - 5*2 = 190, so point (10,5) lands on (100,200).
				double e = tx - bBox[0] * a;
				double f = ty - bBox[1] * d;

				// Output is always appended at the end of the stream, whatever its current
				// position.
				currentMessage.Seek(0, SeekOrigin.End);
				MethodQueue.ViewDomain(currentMessage, AssemblyDesigner.ViewDomain(24269));

				// fit field bbox into rect
				MethodQueue.SearchTextFile(currentMessage, new double[] { a, 0, 0, d, e, f });

				MethodQueue.ViewDomain(currentMessage, AssemblyDesigner.ViewDomain(24274));

				Int32 i = 1;
				// The first unused name ViewDomain(24283) + n, counting from 1, is taken; if 1 and
				// 2 are in use, 3 is used.
				while (xobjectsDict[AssemblyDesigner.ViewDomain(24283) + i.ToString()] != null)
				{
					i++;
				}

				MethodQueue.ViewDomain(currentMessage, AssemblyDesigner.ViewDomain(24283) + i.ToString() + AssemblyDesigner.ViewDomain(24290));
				// The form is registered under the same name that the written operator refers to.
				xobjectsDict[AssemblyDesigner.ViewDomain(24283) + i.ToString()] = formDict;
			}
		}

		/// <summary>
		/// Works like SelectGroup, except that firstId controls two things. ExitView is called with
		/// !firstId. When firstId is set and the form has a colorHandle entry, its decoded content
		/// is written inline instead of through an XObject. Both paths then write the
		/// ViewDomain(24321) text.
		/// </summary>
		internal static void ToggleStore(PdfAnnotation valuesEnabled, PdfCosDictionary optionsCollection, Stream currentMessage, bool currentLog, bool firstId)
		{
			if (currentLog)
			{
				string fieldTypeFlag = string.Empty;
				bool parent = false;
				if (optionsCollection[PdfNames.FT] != null)
				{
					fieldTypeFlag = optionsCollection.GetKeyValueAsString(PdfNames.FT, string.Empty);
				}
				else
				{
					var parentDict = optionsCollection[PdfNames.Parent] as PdfCosDictionary;
					if (parentDict != null)
					{
						fieldTypeFlag = parentDict.GetKeyValueAsString(PdfNames.FT, string.Empty);
						parent = true;
					}
				}

				if (fieldTypeFlag == AssemblyDesigner.ViewDomain(24006))
				{
					// textbox
					string value = string.Empty;
					if (optionsCollection[PdfNames.V] != null)
					{
						value = optionsCollection.GetKeyValueAsString(PdfNames.V, string.Empty);
						if (value == string.Empty && parent)
						{
							value = (optionsCollection[PdfNames.Parent] as PdfCosDictionary).GetKeyValueAsString(PdfNames.V, string.Empty);
						}
					}
					else if (parent)
					{
						value = (optionsCollection[PdfNames.Parent] as PdfCosDictionary).GetKeyValueAsString(PdfNames.V, string.Empty);
					}

					if (value == string.Empty)
					{
						var mk = optionsCollection[PdfNames.MK] as PdfCosDictionary;
						if (mk == null)
						{
							return;
						}

						var bg = mk[PdfNames.BG] as PdfCosArray;
						var bc = mk[PdfNames.BC] as PdfCosArray;

						if (bg == null && bc == null)
						{
							return;
						}
					}
				}
			}

			PdfCosArray azviPosArray = optionsCollection[PdfNames.Rect] as PdfCosArray;
			if (azviPosArray == null || azviPosArray.Length != 4)
			{
				return;
			}

			double x1 = azviPosArray.GetElementAsNumber(0);
			double y1 = azviPosArray.GetElementAsNumber(1);

			double x2 = azviPosArray.GetElementAsNumber(2);
			double y2 = azviPosArray.GetElementAsNumber(3);

			double tx = Math.Min(x1, x2);
			double ty = Math.Min(y1, y2);

			double width = Math.Abs(x2 - x1);
			double height = Math.Abs(y2 - y1);

			PdfCosStream formDict = ExitView(valuesEnabled, optionsCollection, !firstId);

			if (formDict != null && width > 0 && height > 0)
			{
				PdfCosDictionary pageDict = optionsCollection[PdfNames.P] as PdfCosDictionary;
				PdfCosDictionary resourcesDict = pageDict[PdfNames.Resources] as PdfCosDictionary;
				if (resourcesDict == null)
				{
					var temp = pageDict;
					var r = temp[PdfNames.Resources] as PdfCosDictionary;
					while (r == null)
					{
						temp = temp[PdfNames.Parent] as PdfCosDictionary;
						if (temp == null)
						{
							break;
						}
						r = temp[PdfNames.Resources] as PdfCosDictionary;
					}
					if (r == null)
					{
						resourcesDict = new PdfCosDictionary();
						pageDict[PdfNames.Resources] = resourcesDict;
					}
					else
					{
						resourcesDict = r;
					}
				}

				PdfCosDictionary xobjectsDict = resourcesDict[PdfNames.XObject] as PdfCosDictionary;
				if (xobjectsDict == null)
				{
					xobjectsDict = new PdfCosDictionary();
					resourcesDict[PdfNames.XObject] = xobjectsDict;
				}

				double[] matrix = null;
				PdfMatrix transformationMatrix = new PdfMatrix();

				var matrixArray = formDict[PdfNames.Matrix] as PdfCosArray;
				if (matrixArray != null)
				{
					matrix = matrixArray.CleanStore();
					if (matrix.Length < 6)
					{
						var matrix1 = new double[6];
						Array.Copy(matrix, matrix1, matrix.Length);
						matrix = matrix1;
						formDict[PdfNames.Matrix] = new PdfCosArray(matrix);
					}

					transformationMatrix = new PdfMatrix(matrix[0], matrix[1], matrix[2], matrix[3], matrix[4], matrix[5]);
				}

				PdfCosArray boundingBoxArray = formDict[PdfNames.BBox] as PdfCosArray;
				if (boundingBoxArray == null)
				{
					boundingBoxArray = new PdfCosArray(new double[] { 0, 0, 1, 1 });
					formDict[PdfNames.BBox] = boundingBoxArray;
				}

				double[] bBox = boundingBoxArray.CleanStore();
				// transform bBox, since form can be rotated inside and draw outside of rect
				bBox = transformationMatrix.TransformRectangle(bBox[0], bBox[1], bBox[2], bBox[3]);

				double a = bBox[2] == bBox[0] ? 0 : width / (bBox[2] - bBox[0]);
				double d = bBox[3] == bBox[1] ? 0 : height / (bBox[3] - bBox[1]);

				double e = tx - bBox[0] * a;
				double f = ty - bBox[1] * d;

				currentMessage.Seek(0, SeekOrigin.End);
				MethodQueue.ViewDomain(currentMessage, AssemblyDesigner.ViewDomain(24269));

				// fit field bbox into rect
				MethodQueue.SearchTextFile(currentMessage, new double[] { a, 0, 0, d, e, f });

				MethodQueue.ViewDomain(currentMessage, AssemblyDesigner.ViewDomain(24274));

				bool contentWritten = false;
				if (firstId)
				{
					if (formDict[PdfCustomNames.colorHandle] != null)
					{
						// The form's own matrix is written before its content only when
						// transformationMatrix.HideActivity is false.
						if (!transformationMatrix.HideActivity)
						{
							MethodQueue.SearchTextFile(currentMessage, new double[] { transformationMatrix.M11,
								transformationMatrix.M12, transformationMatrix.M21, transformationMatrix.M22,
								transformationMatrix.TX, transformationMatrix.TY });
							MethodQueue.ViewDomain(currentMessage, AssemblyDesigner.ViewDomain(24303));
						}

						formDict.DecodedStream.WriteTo(currentMessage);

						// Fonts from the form's Resources are copied into the page's Font
						// dictionary, replacing page entries with the same names, because the
						// inline content now resolves its fonts from the page resources.
						PdfCosDictionary fontDict = resourcesDict[PdfNames.Font] as PdfCosDictionary;
						if (fontDict == null)
						{
							fontDict = new PdfCosDictionary();
							resourcesDict[PdfNames.Font] = fontDict;
						}
						PdfCosDictionary fontDict1 = (formDict[PdfNames.Resources] as PdfCosDictionary)[PdfNames.Font] as PdfCosDictionary;
						foreach (string fontName in fontDict1.Keys)
						{
							fontDict[fontName] = fontDict1[fontName];
						}

						contentWritten = true;
					}
				}

				// Otherwise the form is registered under the first free ViewDomain(24283) + n
				// name, as in SelectGroup, but with the ViewDomain(24312) suffix text.
				if (!contentWritten)
				{
					Int32 i = 1;

					while (xobjectsDict[AssemblyDesigner.ViewDomain(24283) + i.ToString()] != null)
					{
						i++;
					}

					MethodQueue.ViewDomain(currentMessage, AssemblyDesigner.ViewDomain(24283) + i.ToString() + AssemblyDesigner.ViewDomain(24312));
					xobjectsDict[AssemblyDesigner.ViewDomain(24283) + i.ToString()] = formDict;
				}

				MethodQueue.ViewDomain(currentMessage, AssemblyDesigner.ViewDomain(24321));

			}
		}
	}
}
