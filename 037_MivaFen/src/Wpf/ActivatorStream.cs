/*
 * Turns PDF form field dictionaries into typed PdfField objects and paints widget appearances into
 * page content. NavigateMemory walks a field array recursively, and for each leaf DisablePackage
 * reads the name, type string and flags, uses GetFieldType to pick a type, and builds the matching
 * field class. Other helpers split a field from its widget (AttachAssembly with MoveKey), resolve
 * or rebuild dotted names (UncheckActivity, UnregisterBuilder, CloneSelection) and look up fonts
 * (BatchBuildTemplate, and UncheckBookmark with a cache the caller owns). Change and PrintToolbar
 * both take the stream from ListMenu, scale it to the widget Rect and draw it into a content
 * stream, registering it in the page's XObject resources.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using MivaFen.Core.Cos;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Forms;

namespace MivaFen.Wpf
{
	/// <summary>
	/// Stateless: every member is static and works only on the dictionaries, streams and cache
	/// passed in, so the members need no call order among themselves.
	/// </summary>
	internal class ActivatorStream
	{
		/// <summary>
		/// Returns the widget dictionary for a field. Unless the field has no Kids array, its V
		/// string equals "Tx" and its T string is empty, a new Widget annotation is created, linked
		/// back to the field through Parent, and placed as the only entry of a fresh Kids array,
		/// and the listed keys are moved onto it. In that one remaining case the field itself is
		/// returned, cast with as to PdfCosDictionaryContainer, which gives null for a dictionary
		/// of another type.
		/// </summary>
		internal static PdfCosDictionary AttachAssembly(PdfCosDictionary field)
		{
			string fieldType = field.SortWindow("V","");
			string fieldName = field.SortWindow("T","");


			PdfCosDictionaryContainer widget = null;

			PdfCosArray kids = field[PdfNames.Kids] as PdfCosArray;
			if (kids != null || fieldType != "Tx" || fieldName != "")
			{
				kids = new PdfCosArray();
				field[PdfNames.Kids] = kids;

				widget = new PdfCosDictionaryContainer();
				widget[PdfNames.Type] = PdfNames.Annot;
				widget[PdfNames.Subtype] = PdfNames.Widget;
				widget[PdfNames.Parent] = field;
				kids.Add(widget);
				

				// Each moved key is cleared on the field, so afterwards only the widget carries
				// it; keys the field lacks are skipped.
				MoveKey("MK", field, widget);
				MoveKey("V", field, widget);
				MoveKey("DefaultValue", field, widget);
				MoveKey("OC", field, widget);
				MoveKey("Rect", field, widget);
				MoveKey("StructParent", field, widget);
				MoveKey("BS", field, widget);
				MoveKey("P", field, widget);
				MoveKey("TU", field, widget);
				MoveKey("TM", field, widget);
				MoveKey("Opt", field, widget);
				
			}
			else
			{
				widget = field as PdfCosDictionaryContainer;
			}

			return widget;
		}

		/// <summary>
		/// Moves only a present value, so callers can pass keys the source may not have; an absent
		/// key leaves both dictionaries as they were.
		/// </summary>
		private static void MoveKey(string key, PdfCosDictionary source, PdfCosDictionary target)
		{
			
			PdfCosObject value = source[key];
			if (value != null)
			{
				source[key] = null;
				target[key] = value;
			}
		}

		/// <summary>
		/// Returns the first non-empty T string found on the field or, failing that, on its
		/// ancestors in Parent order, or "" if none has one. Example: a widget with no T under a
		/// parent whose T is "name" returns "name".
		/// </summary>
		internal static string UncheckActivity(PdfCosDictionary field)
		{
			PdfCosDictionary parent = field[PdfNames.Parent] as PdfCosDictionary;

			string fieldName = field.SortWindow("T", "");

			while( fieldName == "" && parent != null)
			{
				fieldName = parent.SortWindow("T", "");
				// A dictionary that names itself as its own Parent would make the walk endless, so
				// the loop stops there after reading its T.
				if (parent == parent[PdfNames.Parent])
					break;

				parent = parent[PdfNames.Parent] as PdfCosDictionary;
			}

			return fieldName;
		}
		
		/// <summary>
		/// Finds the font dictionary for fontName, first in the field's normal appearance resources
		/// and then in the DR font dictionaries of the field and its ancestors. If nothing is
		/// found, a few known names get a new Type1 font dictionary. A font found above the field
		/// is copied into the field's own DR, so later lookups find it locally.
		/// </summary>
		internal static PdfCosDictionary BatchBuildTemplate(PdfCosDictionary field, string fontName)
		{
			PdfCosDictionary font = null;

			PdfCosDictionary appearance = field[PdfNames.AP] as PdfCosDictionary;

			if (appearance != null)
			{
				PdfCosDictionary normal = appearance[PdfNames.N] as PdfCosDictionary;
				if (normal != null)
				{
					PdfCosDictionary resources = normal[PdfNames.Resources] as PdfCosDictionary;
					if (resources != null)
					{
						PdfCosDictionary fonts = resources[PdfNames.Font] as PdfCosDictionary;
						if (fonts != null)
						{
							font = fonts[fontName] as PdfCosDictionary;
						}
					}
				}
			}

			// Lookup order for the DR walk: the requested name first, then two fallback names. The
			// first candidate that any dictionary in the chain yields wins.
			string[] candidateNames = new string[] { fontName, "HeBi","HeBo"};

			int candidateIndex = 0;
			bool inherited = false;

			// For each candidate the walk restarts at the field itself and climbs until a DR Font
			// lookup returns a dictionary.
			do
			{
				PdfCosDictionary current = field;
				if (font == null)
				{
					

					while (current != null)
					{
						PdfCosDictionary defaultResources = current[PdfNames.DR] as PdfCosDictionary;
						if (defaultResources != null)
						{
							PdfCosDictionary fonts = defaultResources[PdfNames.Font] as PdfCosDictionary;
							if (fonts != null)
							{
								font = fonts.DisconnectTreeNode(candidateNames[candidateIndex],null);
							}
						}
						

						if (font != null)
							break;

						// Stops on a self-referencing Parent so the climb cannot loop forever.
						if (current[PdfNames.Parent] == current)
							break;

						current = current[PdfNames.Parent] as PdfCosDictionary;

						// Marks that the search has moved above the field; this later decides
						// whether the result is copied into the field's DR.
						inherited = true;
					}
				}
				

				if (font != null)
					break;

				candidateIndex++;

			} while (candidateIndex != candidateNames.Length);

			// Fallback when every lookup failed: these four names get a Helvetica Type1 font with
			// WinAnsiEncoding, and TiIt and TiBo below get Courier. Any other unresolved name
			// returns null.
			if (font == null && (fontName == "Tiro" || fontName == "SPECIAL" || fontName == "HeBi" || fontName == "HeBo"))
			{
				font = new PdfCosDictionaryContainer();
				font[PdfNames.Type] = PdfNames.Font;
				font[PdfNames.Subtype] = PdfNames.Type1;
				font[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
				font[PdfNames.BaseFont] = PdfNames.Helvetica;
			}
			else if (font == null && (fontName == "TiIt" || fontName == "TiBo"))
			{
				font = new PdfCosDictionaryContainer();
				font[PdfNames.Type] = PdfNames.Font;
				font[PdfNames.Subtype] = PdfNames.Type1;
				font[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
				font[PdfNames.BaseFont] = PdfNames.Courier;
			}
			else if (font != null && inherited)
			{
				
				// Copies the inherited font into the field's own DR/Font, creating both
				// dictionaries when they are absent. It is stored under the requested fontName
				// even when it was matched under a fallback name such as HeBi.
				PdfCosDictionary defaultResources = field[PdfNames.DR] as PdfCosDictionary;
				if (defaultResources == null)
				{
					defaultResources = new PdfCosDictionary();
					field[PdfNames.DR] = defaultResources;
				}
				

				PdfCosDictionary fonts = defaultResources[PdfNames.Font] as PdfCosDictionary;
				if (fonts == null)
				{
					fonts = new PdfCosDictionary();
					defaultResources[PdfNames.Font] = fonts;
				}
				

				fonts[fontName] = font;
			}

			return font;
		}

		/// <summary>
		/// Builds a standalone copy of a field that includes entries inherited from its ancestors
		/// up to, but not including, root. Returns null for a null field, and also when neither the
		/// field nor any walked ancestor has a non-empty V string, so only fields that carry a
		/// value are cloned.
		/// </summary>
		internal static PdfCosDictionary CloneSelection(PdfCosDictionary field, PdfCosDictionary root)
		{
			if (field == null)
				return null;

			PdfCosDictionaryContainer clone = new PdfCosDictionaryContainer(field);

			// Detaches the copy from the tree; Parent is set again below only when an ancestor has
			// no T.
			clone[PdfNames.Parent] = null;

			

			string fullName = field.SortWindow("T", "");
			string fieldValue = field.SortWindow("V", "");
			PdfCosDictionary nextAncestor;
			// The walk ends at root, at the top of the tree, or at a dictionary that is its own
			// Parent (see the end of the loop).
			for (PdfCosDictionary ancestor = field[PdfNames.Parent] as PdfCosDictionary; ancestor != null; ancestor = nextAncestor)
			{
				if (ancestor == root)
					break;

				

				// The nearest non-empty V wins; once one is found, the V strings of higher
				// ancestors are ignored.
				if (fieldValue == "")
					fieldValue = ancestor.SortWindow("V" , "");

				


				string ancestorName = ancestor.SortWindow("T", "");
				// An unnamed ancestor gets a fresh GUID as its name segment, and the clone's
				// Parent is set to that GUID string, so an unnamed level yields a different full
				// name on each call.
				if (ancestorName == "")
				{
					System.Guid uniqueId = System.Guid.NewGuid();
					ancestorName = uniqueId.ToString();
					clone[PdfNames.Parent] = new PdfCosString(ancestorName);
				}

				// Prepends each ancestor's name. Example: T "city" under "address" under "form",
				// with root above "form", gives "form.address.city". An empty field T starts with
				// just the ancestor name.
				fullName = fullName != "" ? ancestorName + "." + fullName : ancestorName;

				

				// Ancestor keys fill only the gaps in the clone, so the nearest definition wins.
				// "P", "Kids" and "Parent" are never inherited because they describe tree position,
				// not field behaviour.
				foreach (string key in ancestor.Keys)
				{
					if (key != "P" && key != "Kids" && key != "Parent")
					{
						if (clone[key] == null)
						{
							clone[key] = ancestor[key].UncheckNode();
						}
						else if (key == "AA" || ancestor[PdfNames.AA] != null)
						{
							PdfCosDictionary mergedActions = clone[PdfNames.AA] as PdfCosDictionary;
							if (mergedActions == null)
								mergedActions = new PdfCosDictionary();

							PdfCosDictionary ancestorActions = ancestor[PdfNames.AA] as PdfCosDictionary;
							foreach (string actionKey in ancestorActions.Keys)
								mergedActions[actionKey] = ancestorActions[actionKey].UncheckNode();

							if (mergedActions.Count > 0)
								clone[PdfNames.AA] = mergedActions;
						}
					}
				}

				// A self-parented ancestor yields null here, which ends the loop.
				PdfCosDictionary ancestorParent = ancestor[PdfNames.Parent] as PdfCosDictionary;
				nextAncestor = ancestor != ancestorParent ? ancestorParent : null;
			}

			// The dotted full name replaces T only on a clone that is kept.
			if (fieldValue != "" )
				clone[PdfNames.T] = new PdfCosString(fullName);
			else
				clone = null;

			return clone;
		}
		

		

		/// <summary>
		/// Recursively visits every dictionary in fieldArray and adds one PdfField per leaf to
		/// fields; entries that are not dictionaries are skipped. A dictionary counts as a parent
		/// of fields when its Kids array is non-empty and its first kid is a dictionary. The
		/// exception is a first kid with V "Tx" and an empty T, in which case the dictionary itself
		/// is made a field.
		/// </summary>
		internal static void NavigateMemory(PdfCosArray fieldArray, PdfFieldCollection fields, bool isImported)
		{	
			for (int index = 0; index < fieldArray.Length; index++)
			{
				PdfCosDictionary fieldDictionary = fieldArray[index] as PdfCosDictionary;
				bool hasChildFields = false;

				if (fieldDictionary != null)
				{
					PdfCosArray kids = fieldDictionary[PdfNames.Kids] as PdfCosArray;

					hasChildFields = kids != null && kids.Length > 0;
					if (hasChildFields)
					{
						// Only the first kid is inspected, and the decision applies to the whole
						// Kids array.
						PdfCosDictionary firstKid = kids[0] as PdfCosDictionary;
						if (firstKid != null)
						{
							string kidType = firstKid.SortWindow("V","");
							string kidName = firstKid.SortWindow( "T","");

							if (kidType == "Tx")
							{
								if (kidName.Length == 0)
									hasChildFields = false;
							}
						}
						else
						{
							hasChildFields = false;
						}
					}

					if (hasChildFields)
					{
						NavigateMemory(kids, fields, isImported);
					}
					else
					{
						// Leaves are built with isNew false, and isImported is passed unchanged
						// through every recursion level.
						PdfField field = DisablePackage(fieldDictionary, false, isImported);
						fields.DisablePackage(field);
					}
				}
			}
		}

		/// <summary>
		/// Expands a dotted T into a chain of new parent dictionaries and returns the top one.
		/// Example: T "a.b.c" leaves T "c" on the field, adds a parent with T "b" and Kids [field],
		/// then one with T "a" and Kids [that parent], and returns the "a" dictionary. A T with no
		/// dots returns the field itself with its T rewritten to the same string. The top
		/// dictionary has no Parent.
		/// </summary>
		internal static PdfCosDictionary UnregisterBuilder(PdfCosDictionary field)
		{
			string[] nameParts = field.SortWindow("T","").Split(new char[] { '.' });

			PdfCosDictionary current = field;
			field[PdfNames.T] = new PdfCosString(nameParts[nameParts.Length - 1]);

			// Runs from the second-last part back to the first, so each new dictionary becomes the
			// parent of the one made before it.
			for (int index = nameParts.Length - 2; index >= 0; index--)
			{
				PdfCosDictionaryContainer parent = new PdfCosDictionaryContainer();
				parent[PdfNames.T] = new PdfCosString(nameParts[index]);
				current[PdfNames.Parent] = parent;

				PdfCosArray kids = new PdfCosArray();
				kids.Add(current);
				parent[PdfNames.Kids] = kids;

				current = parent;
			}

			return current;
		}

		/// <summary>
		/// Creates the PdfField subclass that matches the dictionary's type and flags. The name
		/// comes from T, the type string from the key "Tx", and the flags from Ff, with 0 when it
		/// is absent. If these give Unknown and Parent is a dictionary, all three are read again
		/// from the parent, the name included.
		/// </summary>
		internal static PdfField DisablePackage(PdfCosDictionary fieldDictionary, bool isNew, bool isImported)
		{
			string fieldName = fieldDictionary.SortWindow("T","");
			string fieldTypeName = fieldDictionary.SortWindow("Tx","");
			int fieldFlags = fieldDictionary.AttachRegistry("Ff",0);

			PdfFieldType fieldType = GetFieldType(fieldTypeName, fieldFlags);

			if (fieldType == PdfFieldType.Unknown)
			{
				if (fieldDictionary[PdfNames.Parent] != null)
				{
					PdfCosDictionary parent = fieldDictionary[PdfNames.Parent] as PdfCosDictionary;
					if (parent != null)
					{
						fieldName = parent.SortWindow("T", "");
						fieldTypeName = parent.SortWindow("Tx","");
						fieldFlags = parent.AttachRegistry("Ff" , 0);

						fieldType = GetFieldType(fieldTypeName, fieldFlags);
					}
				}
			}

			// Each backslash in the name is replaced by the text \005C, so "a\b" becomes
			// "a\005Cb".
			fieldName = fieldName.Replace(@"\", "\\005C");

			// An empty name gets a new GUID string, so nameless fields still get distinct names.
			if (fieldName == "")
			{
				System.Guid uniqueId = System.Guid.NewGuid();
				fieldName = uniqueId.ToString();
			}

			PdfField field = null;

			// Every PdfFieldType value that GetFieldType can return has a case here, so field is
			// non-null on return.
			switch (fieldType)
			{
				case PdfFieldType.TextBox: field = new PdfTextBoxField(fieldName, fieldDictionary, isNew, isImported); break;
				case PdfFieldType.PushButton: field = new PdfPushButtonField(fieldName, fieldDictionary, isNew, isImported); break;
				case PdfFieldType.CheckBox: field = new PdfCheckBoxField(fieldName, fieldDictionary, isNew, isImported); break;
				case PdfFieldType.RadioButton: field = new PdfRadioButtonField(fieldName, fieldDictionary, isNew, isImported); break;
				case PdfFieldType.ComboBox: field = new PdfComboBoxField(fieldName, fieldDictionary, isNew, isImported); break;
				case PdfFieldType.ListBox: field = new PdfListBoxField(fieldName, fieldDictionary, isNew, isImported); break;
				case PdfFieldType.Signature: field = new PdfSignatureField(fieldName, fieldDictionary, isNew, isImported); break;
				case PdfFieldType.Unknown: field = new PdfField(fieldName, fieldDictionary, isNew, isImported); break;
			}

			return field;
		}

		/// <summary>
		/// Maps a type name and Ff flag bits to a PdfFieldType; names other than Tx, Btn, Ch and
		/// Sig give Unknown. For Btn, bit 1&lt;&lt;16 (65536) means PushButton whatever the other
		/// bits are. Otherwise bit 1&lt;&lt;15 (32768) picks RadioButton, and its absence picks
		/// CheckBox. For Ch, bit 1&lt;&lt;17 (131072) picks ComboBox, else ListBox. Example: Btn
		/// with Ff 32768 is RadioButton, and with 98304 (both bits set) it is PushButton.
		/// </summary>
		private static PdfFieldType GetFieldType(string fieldTypeName, int fieldFlags)
		{
			PdfFieldType fieldType = PdfFieldType.Unknown;

			if (fieldTypeName == "Tx")
				fieldType = PdfFieldType.TextBox;

			// The three Btn conditions exclude one another, so at most one of them assigns.
			if (fieldTypeName == "Btn" && (fieldFlags & (1 << 16)) == (1 << 16))
				fieldType = PdfFieldType.PushButton;

			if (fieldTypeName == "Btn" && (fieldFlags & (1 << 16)) != (1 << 16) && (fieldFlags & (1 << 15)) != (1 << 15))
				fieldType = PdfFieldType.CheckBox;

			if (fieldTypeName == "Btn" && (fieldFlags & (1 << 16)) != (1 << 16) && (fieldFlags & (1 << 15)) == (1 << 15))
				fieldType = PdfFieldType.RadioButton;

			if (fieldTypeName == "Ch" && (fieldFlags & (1 << 17)) == (1 << 17))
				fieldType = PdfFieldType.ComboBox;

			if (fieldTypeName == "Ch" && (fieldFlags & (1 << 17)) != (1 << 17))
				fieldType = PdfFieldType.ListBox;

			if (fieldTypeName == "Sig")
				fieldType = PdfFieldType.Signature;

			return fieldType;
		}

		/// <summary>
		/// Returns a replacement for font, chosen by the kind that ConnectionInvoker.AttachAssembly
		/// reports for fontName. It returns font itself for an empty name, an unmatched kind, or a
		/// case that finds nothing. Replacements are stored in fontCache under "#StandardFont#"
		/// keys, so calls that share one cache reuse one object per key, and a cached font keeps
		/// the size it was created with.
		/// </summary>
		internal static PdfFont UncheckBookmark(PdfFont font, string fontName, 
			System.Collections.Generic.Dictionary<string, object> fontCache)
		{
			PdfFont result = font;

			if (!string.IsNullOrEmpty(fontName))
			{
				int fontKind = ConnectionInvoker.AttachAssembly(fontName);

			switch (fontKind)
			{
				case 1:
					PdfStandardFont standardFont = font as PdfStandardFont;
					if (standardFont != null)
					{
						// Helvetica is also the fallback for any other face value. Courier maps to
						// the key "#StandardFont#CourierNew", which is distinct from the
						// "#StandardFont#Courier" key used by case 3.
						string faceName = "Helvetica";
						switch (standardFont.FontFace)
						{
							case PdfStandardFontFace.Helvetica: faceName = "Helvetica"; break;
							case PdfStandardFontFace.Courier: faceName = "CourierNew"; break;
							case PdfStandardFontFace.TimesRoman: faceName = "TimesNewRoman"; break;
						}

						if (fontCache.ContainsKey("#StandardFont#" + faceName))
						{
							// The as cast yields null if an entry of another type sits under this
							// key.
							result = fontCache["#StandardFont#" + faceName] as PdfTrueTypeFont;
						}
						else
						{
							// When no stream comes back, result stays the original font and
							// nothing is cached, so the lookup is tried again on the next call.
							Stream fontStream = OtfParser.UnregisterBuilder(faceName, 0);
							if (fontStream != null)
							{
								result = new PdfTrueTypeFont(fontStream, 0, 10, true, true, null);
								result.Size = font.Size;
								fontStream = null;
								fontCache["#StandardFont#" + faceName] = result;
							}

							
						}
					}
					else
					{
						PdfTrueTypeFont trueTypeFont = font as PdfTrueTypeFont;
						if (trueTypeFont != null)
						{
							// Only TrueType fonts whose FormatTextFile is true are copied with
							// UncheckNode and cached by their CopyDockingPane value; other fonts
							// are returned unchanged.
							if (trueTypeFont.FormatTextFile)
							{
								if (fontCache.ContainsKey("#StandardFont#" + trueTypeFont.CopyDockingPane))
								{
									result = fontCache["#StandardFont#" + trueTypeFont.CopyDockingPane] as PdfTrueTypeFont;
								}
								else
								{
									result = trueTypeFont.UncheckNode();
									fontCache["#StandardFont#" + trueTypeFont.CopyDockingPane] = result;
								}
							}
							
						}
						
					}
					
					break;

				case 3:
					// A font whose CleanDirectory is a PageHelper is kept as it is. A null or
					// other CleanDirectory gets the shared Courier-keyed NetworkSet built with
					// OptionsType.reasonID.
					if (font.CleanDirectory != null)
					{
						if (font.CleanDirectory is PageHelper)
						{
							result = font;
						}
						else
						{
							if (fontCache.ContainsKey("#StandardFont#Courier"))
							{
								result = fontCache["#StandardFont#Courier"] as NetworkSet;
							}
							else
							{
								result = new NetworkSet(OptionsType.reasonID, font.Size);
								fontCache["#StandardFont#Courier"] = result;
							}
						}
					}
					else
					{
						if (fontCache.ContainsKey("#StandardFont#Courier"))
						{
							result = fontCache["#StandardFont#Courier"] as NetworkSet;
						}
						else
						{
							result = new NetworkSet(OptionsType.reasonID, font.Size);
							fontCache["#StandardFont#Courier"] = result;
						}
					}

					break;

				case 4:

					// Same rule as case 3, with the TimesRoman key and OptionsType.pathSet.
					if (font.CleanDirectory != null)
					{
						if (font.CleanDirectory is PageHelper)
						{
							result = font;
						}
						else
						{
							if (fontCache.ContainsKey("#StandardFont#TimesRoman"))
							{
								result = fontCache["#StandardFont#TimesRoman"] as NetworkSet;
							}
							else
							{
								result = new NetworkSet(OptionsType.pathSet, font.Size);
								fontCache["#StandardFont#TimesRoman"] = result;
							}
						}
					}
					else
					{
						if (fontCache.ContainsKey("#StandardFont#TimesRoman"))
						{
							result = fontCache["#StandardFont#TimesRoman"] as NetworkSet;
						}
						else
						{
							result = new NetworkSet(OptionsType.pathSet, font.Size);
							fontCache["#StandardFont#TimesRoman"] = result;
						}
					}

					break;
				case 2:
					// Same rule again, with its own key and OptionsType.reasonPosition.
					if (font.CleanDirectory != null)
					{
						if (font.CleanDirectory is PageHelper)
						{
							result = font;
						}
						else
						{
							if (fontCache.ContainsKey("#StandardFont#HanyangSystemsGothicMedium"))
							{
								result = fontCache["#StandardFont#HanyangSystemsGothicMedium"] as NetworkSet;
							}
							else
							{
								result = new NetworkSet(OptionsType.reasonPosition, font.Size);
								fontCache["#StandardFont#HanyangSystemsGothicMedium"] = result;
							}
						}
					}
					else
					{
						if (fontCache.ContainsKey("#StandardFont#HanyangSystemsGothicMedium"))
						{
							result = fontCache["#StandardFont#HanyangSystemsGothicMedium"] as NetworkSet;
						}
						else
						{
							result = new NetworkSet(OptionsType.reasonPosition, font.Size);
							fontCache["#StandardFont#HanyangSystemsGothicMedium"] = result;
						}
					}

					break;

				default:
					break;
			}
			}

			return result;
		}

		/// <summary>
		/// Returns the normal appearance stream of a widget, or null. If the widget has no AP
		/// dictionary and an annotation is given, annotation.SortWindow(regenerate) is called and
		/// AP is read again. When AS is non-empty, the N entry named by AS is used, so a check box
		/// with AS "Off" picks N/Off; otherwise N itself must be a stream.
		/// </summary>
		internal static PdfCosStream ListMenu(PdfAnnotation annotation, PdfCosDictionary widget, bool regenerate)
		{
			PdfCosStream appearanceStream = null;

			PdfCosDictionary appearance = widget[PdfNames.AP] as PdfCosDictionary;

			if (appearance == null && annotation != null)
			{
				annotation.SortWindow(regenerate);
				appearance = widget[PdfNames.AP] as PdfCosDictionary;
			}

			if (appearance != null)
			{
				PdfCosDictionary normal = appearance[PdfNames.N] as PdfCosDictionary;
				string appearanceState = widget.GetKeyValueAsString(PdfNames.AS, "");

				if (appearanceState != "" && normal != null)
					normal = normal[appearanceState] as PdfCosDictionary;

				appearanceStream = normal as PdfCosStream;
			}

			// Subtype Form is set on the result before Change and PrintToolbar register it in the
			// XObject resources.
			if (appearanceStream != null)
				appearanceStream[PdfNames.Subtype] = PdfNames.Form;

			return appearanceStream;
		}

		/// <summary>
		/// Paints a widget's appearance into content as an XObject scaled to the widget Rect,
		/// passing true as regenerate to ListMenu. With skipEmpty, a text field (FT Tx on the
		/// widget, or on its parent when the widget has no FT) with an empty value is skipped
		/// unless its MK has a BG or BC array. Nothing is written when Rect does not hold exactly
		/// four numbers, when no appearance stream is found, or when the width or height is zero.
		/// </summary>
		internal static void Change(PdfAnnotation annotation, PdfCosDictionary widget, Stream content, bool skipEmpty, bool flattenText)
		{
			if (skipEmpty)
			{
				string fieldType = "";

				bool typeFromParent = false;

				if (widget[PdfNames.FT] != null)
				{
					fieldType = widget.GetKeyValueAsString(PdfNames.FT, "");
				}
				else
				{
					PdfCosDictionary parent = widget[PdfNames.Parent] as PdfCosDictionary;
					if (parent != null)
					{
						fieldType = parent.GetKeyValueAsString(PdfNames.FT, "");
						typeFromParent = true;
					}
				}

				// The parent's V is consulted only when FT came from the parent, so a widget with
				// its own FT never uses its parent's value.
				if (fieldType == "Tx")
				{
					string fieldValue = "";
					if (widget[PdfNames.V] != null)
					{
						fieldValue = widget.GetKeyValueAsString(PdfNames.V, "");
						if (fieldValue == "" && typeFromParent)
							fieldValue = ((widget[PdfNames.Parent] as PdfCosDictionary).GetKeyValueAsString(PdfNames.V, ""));
					}
					else if (typeFromParent)
					{
						fieldValue = (widget[PdfNames.Parent] as PdfCosDictionary).GetKeyValueAsString(PdfNames.V, "");
					}

					// An empty text field is drawn only when it has a background or border colour
					// to show.
					if (fieldValue == "")
					{
						PdfCosDictionary characteristics = widget[PdfNames.MK] as PdfCosDictionary;
						if (characteristics == null)
							return;

						PdfCosArray backgroundColor = characteristics[PdfNames.BG] as PdfCosArray;
						PdfCosArray borderColor = characteristics[PdfNames.BC] as PdfCosArray;

						if (backgroundColor == null && borderColor == null)
							return;
					}
				}
			}

			PdfCosArray rect = widget[PdfNames.Rect] as PdfCosArray;
			if (rect == null || rect.Length != 4)
				return;

			double RectLLx = rect.GetElementAsNumber(0);
			double RectLLy = rect.GetElementAsNumber(1);
			double RectURx = rect.GetElementAsNumber(2);
			double RectURy = rect.GetElementAsNumber(3);

			// Rect corners may come in either order, and min and abs normalise them. Example: [200
			// 700 100 650] gives left 100, bottom 650, width 100, height 50.
			double left = Math.Min(RectLLx, RectURx);
			double bottom = Math.Min(RectLLy, RectURy);

			double width = Math.Abs(RectURx - RectLLx);
			double height = Math.Abs(RectURy - RectLLy);

			PdfCosStream appearanceStream = ListMenu(annotation, widget, true);

			if (appearanceStream != null && width > 0 && height > 0)
			{
				PdfCosDictionary page = widget[PdfNames.P] as PdfCosDictionary;

				// Page Resources may be inherited through the Parent chain. The nearest ancestor's
				// dictionary is used and modified in place, and a new one is put on the page only
				// when no ancestor has one.
				PdfCosDictionary pageResources = page[PdfNames.Resources] as PdfCosDictionary;
				if (pageResources == null)
				{
					PdfCosDictionary node = page;
					PdfCosDictionary inheritedResources = node[PdfNames.Resources] as PdfCosDictionary;
					while (inheritedResources == null)
					{
						node = node[PdfNames.Parent] as PdfCosDictionary;
						if (node == null)
							break;

						inheritedResources = node[PdfNames.Resources] as PdfCosDictionary;
					}

					if (inheritedResources == null)
					{
						pageResources = new PdfCosDictionary();
						page[PdfNames.Resources] = pageResources;
					}
					else
					{
						pageResources = inheritedResources;
					}
				}

				PdfCosDictionary xObjects = pageResources[PdfNames.XObject] as PdfCosDictionary;
				if (xObjects == null)
				{
					xObjects = new PdfCosDictionary();
					pageResources[PdfNames.XObject] = xObjects;
				}

				double[] matrixValues = null;
				PdfMatrix matrix = new PdfMatrix();

				PdfCosArray matrixArray = appearanceStream[PdfNames.Matrix] as PdfCosArray;
				if (matrixArray != null)
				{
					// A Matrix shorter than six numbers is zero-padded and written back, e.g. [1 0
					// 0 1] becomes [1 0 0 1 0 0]. Without a Matrix the default PdfMatrix is used.
					matrixValues = matrixArray.FreeStub();
					if (matrixValues.Length < 6)
					{
						double[] paddedValues = new double[6];
						Array.Copy(matrixValues, paddedValues, matrixValues.Length);
						matrixValues = paddedValues;
						appearanceStream[PdfNames.Matrix] = new PdfCosArray(matrixValues);
					}

					matrix = new PdfMatrix(matrixValues[0], matrixValues[1], matrixValues[2], matrixValues[3], matrixValues[4], matrixValues[5]);
				}

				PdfCosArray boundingBox = appearanceStream[PdfNames.BBox] as PdfCosArray;
				if (boundingBox == null)
				{
					// A missing BBox is set to the unit square and stored on the stream.
					boundingBox = new PdfCosArray(new double[] { 0, 0, 1, 1 });
					appearanceStream[PdfNames.BBox] = boundingBox;
				}

				double[] box = boundingBox.FreeStub();
				box = matrix.TransformRectangle(box[0], box[1], box[2], box[3]);

				// The scale maps the transformed BBox onto the Rect, and the offset moves its
				// lower-left corner onto the Rect's. Example: a box transformed to [0 0 50 20] and
				// a Rect at 10,20 sized 100 by 40 give scales 2 and 2 and offsets 10 and 20. A
				// zero-width or zero-height box gives scale 0 on that axis.
				double scaleX = (box[2] - box[0] == 0) ? (0) : (width / (box[2] - box[0]));
				double scaleY = (box[3] - box[1] == 0) ? (0) : (height / (box[3] - box[1]));
				double offsetX = left - box[0] * scaleX;
				double offsetY = bottom - box[1] * scaleY;

				// Output goes after any existing content, and the q ... Q pair keeps this cm
				// scaling from reaching later operators.
				content.Seek(0 , SeekOrigin.End);
				NetworkDictionary.CloseTeltanex(content, "q ");
				NetworkDictionary.UncheckActivity(content, new double[] { scaleX, 0, 0, scaleY, 
					offsetX, offsetY });
				NetworkDictionary.CloseTeltanex(content, " cm ");

				// Picks the first unused name among IX1, IX2, ... in the XObject dictionary, so
				// existing entries are never overwritten.
				int xObjectIndex = 1;
				string xObjectName ="IX" + xObjectIndex.ToString();
				while (xObjects[xObjectName] != null)
				{
					xObjectIndex ++;
					xObjectName = "IX" + xObjectIndex.ToString();
				}

				NetworkDictionary.CloseTeltanex(content, xObjectName + " Do Q ");

				xObjects[xObjectName] = appearanceStream;

				
			}
		}

		/// <summary>
		/// Same filtering, placement and scaling as Change, but ListMenu gets !flattenText as
		/// regenerate. With flattenText, a stream carrying PdfCustomNames.queryCache is written
		/// inline into content instead of being referenced as an XObject. Without that entry, or
		/// without flattenText, the stream is drawn by name as in Change.
		/// </summary>
		internal static void PrintToolbar(PdfAnnotation annotation, PdfCosDictionary widget, Stream content, bool skipEmpty, bool flattenText)
		{
			if (skipEmpty)
			{
				string fieldType = "";

				bool typeFromParent = false;

				if (widget[PdfNames.FT] != null)
				{
					fieldType = widget.GetKeyValueAsString(PdfNames.FT, "");
				}
				else
				{
					PdfCosDictionary parent = widget[PdfNames.Parent] as PdfCosDictionary;
					if (parent != null)
					{
						fieldType = parent.GetKeyValueAsString(PdfNames.FT, "");
						typeFromParent = true;
					}
				}

				if (fieldType == "Tx")
				{
					string fieldValue = "";
					if (widget[PdfNames.V] != null)
					{
						fieldValue = widget.GetKeyValueAsString(PdfNames.V, "");
						if (fieldValue == "" && typeFromParent)
							fieldValue = ((widget[PdfNames.Parent] as PdfCosDictionary).GetKeyValueAsString(PdfNames.V, ""));
					}
					else if (typeFromParent)
					{
						fieldValue = (widget[PdfNames.Parent] as PdfCosDictionary).GetKeyValueAsString(PdfNames.V, "");
					}

					if (fieldValue == "")
					{
						PdfCosDictionary characteristics = widget[PdfNames.MK] as PdfCosDictionary;
						if (characteristics == null)
							return;

						PdfCosArray backgroundColor = characteristics[PdfNames.BG] as PdfCosArray;
						PdfCosArray borderColor = characteristics[PdfNames.BC] as PdfCosArray;

						if (backgroundColor == null && borderColor == null)
							return;
					}
				}
			}

			PdfCosArray rect = widget[PdfNames.Rect] as PdfCosArray;
			if (rect == null || rect.Length != 4)
				return;

			double RectLLx = rect.GetElementAsNumber(0);
			double RectLLy = rect.GetElementAsNumber(1);
			double RectURx = rect.GetElementAsNumber(2);
			double RectURy = rect.GetElementAsNumber(3);

			double left = Math.Min(RectLLx, RectURx);
			double bottom = Math.Min(RectLLy, RectURy);

			double width = Math.Abs(RectURx - RectLLx);
			double height = Math.Abs(RectURy - RectLLy);

			// A missing appearance is regenerated only when text is not being flattened.
			PdfCosStream appearanceStream = ListMenu(annotation, widget, !flattenText);

			if (appearanceStream != null && width > 0 && height > 0)
			{
				PdfCosDictionary page = widget[PdfNames.P] as PdfCosDictionary;

				PdfCosDictionary pageResources = page[PdfNames.Resources] as PdfCosDictionary;
				if (pageResources == null)
				{
					PdfCosDictionary node = page;
					PdfCosDictionary inheritedResources = node[PdfNames.Resources] as PdfCosDictionary;
					while (inheritedResources == null)
					{
						node = node[PdfNames.Parent] as PdfCosDictionary;
						if (node == null)
							break;

						inheritedResources = node[PdfNames.Resources] as PdfCosDictionary;
					}

					if (inheritedResources == null)
					{
						pageResources = new PdfCosDictionary();
						page[PdfNames.Resources] = pageResources;
					}
					else
					{
						pageResources = inheritedResources;
					}
				}

				PdfCosDictionary xObjects = pageResources[PdfNames.XObject] as PdfCosDictionary;
				if (xObjects == null)
				{
					xObjects = new PdfCosDictionary();
					pageResources[PdfNames.XObject] = xObjects;
				}

				double[] matrixValues = null;
				PdfMatrix matrix = new PdfMatrix();

				PdfCosArray matrixArray = appearanceStream[PdfNames.Matrix] as PdfCosArray;
				if (matrixArray != null)
				{
					matrixValues = matrixArray.FreeStub();
					if (matrixValues.Length < 6)
					{
						double[] paddedValues = new double[6];
						Array.Copy(matrixValues, paddedValues, matrixValues.Length);
						matrixValues = paddedValues;
						appearanceStream[PdfNames.Matrix] = new PdfCosArray(matrixValues);
					}

					matrix = new PdfMatrix(matrixValues[0], matrixValues[1], matrixValues[2], matrixValues[3], matrixValues[4], matrixValues[5]);
				}

				PdfCosArray boundingBox = appearanceStream[PdfNames.BBox] as PdfCosArray;
				if (boundingBox == null)
				{
					boundingBox = new PdfCosArray(new double[] { 0, 0, 1, 1 });
					appearanceStream[PdfNames.BBox] = boundingBox;
				}

				double[] box = boundingBox.FreeStub();
				box = matrix.TransformRectangle(box[0], box[1], box[2], box[3]);

				double scaleX = (box[2] - box[0] == 0) ? (0) : (width / (box[2] - box[0]));
				double scaleY = (box[3] - box[1] == 0) ? (0) : (height / (box[3] - box[1]));
				double offsetX = left - box[0] * scaleX;
				double offsetY = bottom - box[1] * scaleY;

				content.Seek(0, SeekOrigin.End);
				NetworkDictionary.CloseTeltanex(content, "q ");
				NetworkDictionary.UncheckActivity(content, new double[] { scaleX, 0, 0, scaleY, 
					offsetX, offsetY });
				NetworkDictionary.CloseTeltanex(content, " cm ");

				if (flattenText)
				{
					// Inline path: the appearance Matrix is applied with a second cm unless
					// matrix.DisablePackage is true, and then the stream's decoded bytes are
					// copied after the operators already written.
					if (appearanceStream[PdfCustomNames.queryCache] != null)
					{
						if (!matrix.DisablePackage)
						{
							NetworkDictionary.UncheckActivity(content, new double[] { matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.TX, matrix.TY });
							NetworkDictionary.CloseTeltanex(content, " cm ");
						}
						

						appearanceStream.DecodedStream.WriteTo(content);

						// Inlined content names its fonts through resources, so the appearance's
						// Font entries are copied into the page's Font resources, replacing page
						// entries of the same name. Other appearance resources are not copied.
						PdfCosDictionary pageFonts = pageResources[PdfNames.Font] as PdfCosDictionary;
						if (pageFonts == null)
						{
							pageFonts = new PdfCosDictionary();
							pageResources[PdfNames.Font] = pageFonts;
						}

						PdfCosDictionary appearanceFonts = (appearanceStream[PdfNames.Resources] as PdfCosDictionary)[PdfNames.Font] as PdfCosDictionary;
						foreach (string fontKey in appearanceFonts.Keys)
							pageFonts[fontKey] = appearanceFonts[fontKey];
					}
					else
					{
						int xObjectIndex = 1;
						string xObjectName = "IX" + xObjectIndex.ToString();
						while (xObjects[xObjectName] != null)
						{
							xObjectIndex++;
							xObjectName = "IX" + xObjectIndex.ToString();
						}

						NetworkDictionary.CloseTeltanex(content, xObjectName + " Do ");

						xObjects[xObjectName] = appearanceStream;
					}
				}
				else
				{
					int xObjectIndex = 1;
					string xObjectName = "IX" + xObjectIndex.ToString();
					while (xObjects[xObjectName] != null)
					{
						xObjectIndex++;
						xObjectName = "IX" + xObjectIndex.ToString();
					}

					NetworkDictionary.CloseTeltanex(content, xObjectName + " Do ");

					xObjects[xObjectName] = appearanceStream;
				}

				// Closes the q written above on all three paths. Do is written without Q here so
				// this single Q also covers the inlined case.
				NetworkDictionary.CloseTeltanex(content, "Q ");

			

				
			}


		}
	}
}
