/*
 * Static helpers that reshape, read and draw interactive-form dictionaries. AddFields walks a Kids
 * tree down to terminal fields. For each one, CreateField builds a typed PdfField, and
 * GetFieldType picks the type from /FT and /Ff; when a node's own entries give no type, its
 * parent's are used. SplitFieldAndWidget, ExpandDottedName and CopyWithInheritedEntries
 * restructure or flatten field dictionaries. GetDefaultAppearance and FindFontDictionary resolve
 * /DA and fonts up the Parent chain. GetSubstituteFont swaps fonts through a cache that the caller
 * owns, and DrawAppearance, via GetAppearanceStream, appends a clipped, scaled XObject call to
 * page content and registers the stream in the page resources.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Forms;
using MivaFen;
using MivaFen.Annotations;

namespace MivaFen.NetCore
{
    /// <summary>
    /// Every member is static and works only on the dictionaries, streams and cache passed in, so
    /// no instance or shared setup is needed before calling.
    /// </summary>
    class FormFieldHelper
    {
        /// <summary>
        /// Bits of the /Ff field-flags integer tested by GetFieldType: 32768 is 1&lt;&lt;15
        /// (radio), 65536 is 1&lt;&lt;16 (push button) and 131072 is 1&lt;&lt;17 (combo box). Any
        /// other bits set in /Ff do not affect the chosen type.
        /// </summary>
        private const int RadioFlag = 32768;
        private const int PushButtonFlag = 65536;
        private const int ComboFlag = 131072;

        /// <summary>
        /// Turns a dictionary into a field/widget pair and returns the widget. Only a dictionary
        /// with no Kids, /Subtype /Widget and no /FT counts as already being a plain widget, and it
        /// is returned itself. Anything else keeps its field keys while a new child annotation
        /// takes the widget keys. For example, a merged text field with /FT /Tx, /Subtype /Widget
        /// and /Rect ends up as a field holding /FT and Kids, plus a child holding /Subtype and
        /// /Rect.
        /// </summary>
        internal static PdfCosDictionary SplitFieldAndWidget(PdfCosDictionary dictionary)
        {
            string Subtype = dictionary.GetKeyValueAsString(CharacterConstants.SOLIDUS + "Subtype", "");
            string T = dictionary.GetKeyValueAsString(CharacterConstants.SOLIDUS + "FT", "");
            PdfCosDictionaryContainer widget = null;

            PdfCosArray kids = dictionary[PdfNames.Kids] as PdfCosArray;
            if (kids == null && Subtype == CharacterConstants.SOLIDUS + "Widget" && T == "")
            {
                widget = dictionary as PdfCosDictionaryContainer;
            }
            else
            {
                // A Kids array is created only when the dictionary has none, so earlier children
                // stay reachable from it.
                if (kids == null)
                {
                    kids = new PdfCosArray();
                    dictionary[PdfNames.Kids] = kids;
                }

                // The new widget gets /Type /Annot and /Subtype /Widget as defaults and is linked
                // both ways: up through /Parent and down through the field's Kids entry.
                widget = new PdfCosDictionaryContainer();
                widget[PdfNames.Type] = PdfNames.Annot;
                widget[PdfNames.Subtype] = PdfNames.Widget;
                widget[PdfNames.Parent] = dictionary; // set field as parent of widget

                kids.Add(widget);

                // These moves run after the defaults are set, so a /Type or /Subtype already on
                // the field replaces the widget's default. If the field lacks one, the default
                // stays, and any other key the field lacks is simply skipped.
                MoveEntry(CharacterConstants.SOLIDUS + "Type", dictionary, widget);
                MoveEntry(CharacterConstants.SOLIDUS + "Subtype", dictionary, widget);
                MoveEntry(CharacterConstants.SOLIDUS + "Rect", dictionary, widget);
                MoveEntry(CharacterConstants.SOLIDUS + "AP", dictionary, widget);
                MoveEntry(CharacterConstants.SOLIDUS + "AA", dictionary, widget);
                MoveEntry(CharacterConstants.SOLIDUS + "AS", dictionary, widget);
                MoveEntry(CharacterConstants.SOLIDUS + "F", dictionary, widget);
                MoveEntry(CharacterConstants.SOLIDUS + "MK", dictionary, widget);
                MoveEntry(CharacterConstants.SOLIDUS + "BS", dictionary, widget);
                MoveEntry(CharacterConstants.SOLIDUS + "P", dictionary, widget);
            }

            return widget;
        }

        /// <summary>
        /// Moves one entry: the value is read, cleared on the source, then set on the target. A
        /// missing key leaves both dictionaries untouched, so a value already on the target is
        /// never replaced with null.
        /// </summary>
        private static void MoveEntry(string key, PdfCosDictionary dictionary, PdfCosDictionary widget)
        {
            PdfCosObject a = dictionary[key];
            if (a != null)
            {
                dictionary[key] = null;
                widget[key] = a;
            }
        }

        /// <summary>
        /// Returns the nearest non-empty /DA, starting at the dictionary itself and then climbing
        /// /Parent, so a widget picks up its field's or an ancestor's default appearance. A /DA
        /// that is present but empty is skipped like a missing one. When no dictionary in the chain
        /// has a non-empty /DA, an empty string is returned.
        /// </summary>
        internal static string GetDefaultAppearance(PdfCosDictionary dict)
        {
            PdfCosDictionary parent = dict[PdfNames.Parent] as PdfCosDictionary;
            string DA = dict.GetKeyValueAsString(CharacterConstants.SOLIDUS + "DA", "");
            while (DA == "" && parent != null)
            {
                DA = parent.GetKeyValueAsString(CharacterConstants.SOLIDUS + "DA", "");
                parent = parent[PdfNames.Parent] as PdfCosDictionary;
            }
            return DA;
        }

        /// <summary>
        /// Resolves a font resource in three stages. It first checks the widget's own normal
        /// appearance resources (/AP /N /Resources /Font). It then searches /DR /Font on the
        /// dictionary and each ancestor. Finally, for a few known names, it builds a fresh standard
        /// Type 1 font. Returns null when none of these yields a dictionary.
        /// </summary>
        internal static PdfCosDictionary FindFontDictionary(PdfCosDictionary dictionary, string fontName)
        {
            PdfCosDictionary d = null;

            PdfCosDictionary ap = dictionary[PdfNames.AP] as PdfCosDictionary;
            if (ap != null)
            {
                PdfCosDictionary n = ap[PdfNames.N] as PdfCosDictionary;
                if (n != null)
                {
                    PdfCosDictionary resources = n[PdfNames.Resources] as PdfCosDictionary;
                    if (resources != null)
                    {
                        PdfCosDictionary font = resources[PdfNames.Font] as PdfCosDictionary;
                        if (font != null)
                        {
                            d = font[fontName] as PdfCosDictionary;
                        }
                    }
                }
            }

            // Candidate names for the /DR search. Each name is looked up across the whole Parent
            // chain before the next is tried, so the requested font on a distant ancestor beats
            // /Helv on the widget itself. For example, a request for /ZaDb that no /DR holds falls
            // through to the first /Helv found.
            string[] fontsArr = new string[] 
            { 
                fontName,
                "/Helv", 
                "/Helvetica" 
            };
            for (int i = 0; i < fontsArr.Length; i++)
            {
                // The walk restarts at the dictionary for each candidate name; the check below
                // skips it entirely once an earlier stage or name has found a font.
                PdfCosDictionary dict = dictionary;
                if (d == null)
                {
                    while (dict != null)
                    {
                        PdfCosDictionary DR = dict[PdfNames.DR] as PdfCosDictionary;
                        if (DR != null)
                        {
                            PdfCosDictionary Font = DR[PdfNames.Font] as PdfCosDictionary;
                            if (Font != null)
                            {
                                d = Font.GetKeyValueAsDictionary(fontsArr[i], null);
                            }
                        }
                        if (d != null) { break; }

                        dict = dict[PdfNames.Parent] as PdfCosDictionary;
                    }
                }

                if (d != null) { break; }
            }

            // set standard font
            if (d == null)
            {
                // Only Arial, Helvetica and Courier aliases get a built font, as Helvetica or
                // Courier with WinAnsiEncoding. The dictionary is new on every call and is not
                // added to any resources; an unlisted name such as /ZaDb still returns null.
                switch (fontName)
                {
                    case "/Arial":
                    case "/ArialMT":
                    case "/Helv":
                    case "/Helvetica":
                        {
                            d = new PdfCosDictionaryContainer();

                            d[PdfNames.Type] = PdfNames.Font;
                            d[PdfNames.Subtype] = PdfNames.Type1;
                            d[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
                            d[PdfNames.BaseFont] = PdfNames.Helvetica;
                        }
                        break;

                    case "/Cour":
                    case "/Courier":
                        {
                            d = new PdfCosDictionaryContainer();

                            d[PdfNames.Type] = PdfNames.Font;
                            d[PdfNames.Subtype] = PdfNames.Type1;
                            d[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
                            d[PdfNames.BaseFont] = PdfNames.Courier;
                        }
                        break;
                }
            }

            return d;
        }

        /// <summary>
        /// Makes a detached copy of a widget or field that carries everything it would inherit,
        /// with /T set to the fully qualified name and /Parent cleared. Ancestors are climbed while
        /// they have a /T; the first one without a /T can still supply /FT, but it ends the walk
        /// before its other keys are merged. Example: an unnamed widget under field "city" (/FT
        /// /Tx), under "addr", under an unnamed root, gives /T "addr.city" and /FT /Tx. Returns
        /// null for null input or when no /FT turns up.
        /// </summary>
        internal static PdfCosDictionary CopyWithInheritedEntries(PdfCosDictionary dictionary)
        {
            if (dictionary == null) { return null; }

            PdfCosDictionaryContainer widget = new PdfCosDictionaryContainer(dictionary);
            widget[PdfNames.Parent] = null;

            string T = dictionary.GetKeyValueAsString("/T", "");
            string FT = dictionary.GetKeyValueAsString(CharacterConstants.SOLIDUS + "FT", "");
            PdfCosDictionary parent = dictionary[PdfNames.Parent] as PdfCosDictionary;

            while (parent != null)
            {
                if (FT == "")
                {
                    FT = parent.GetKeyValueAsString(CharacterConstants.SOLIDUS + "FT", "");
                }

                string parentName = parent.GetKeyValueAsString("/T", "");
                if (parentName == "")
                {
                    break;
                }

                if (FT == "")
                {
                    FT = parent.GetKeyValueAsString(CharacterConstants.SOLIDUS + "FT", "");
                }
                // Ancestor names are prepended with a full stop. While the name so far is empty,
                // the ancestor's name is taken alone, so no leading dot appears.
                T = (T != "") ? parentName + CharacterConstants.FULL_STOP + T : parentName;

                IEnumerator<string> enumerator = ((IEnumerable<string>)parent.Keys).GetEnumerator();
                while (enumerator.MoveNext())
                {
                    string key = enumerator.Current;
                    // /Kids and /Parent are never copied, which keeps the copy out of the original
                    // tree.
                    if (key != "/Kids" &&
                        key != "/Parent")
                    {
                        // Nearer values win, so an ancestor fills in only the keys the copy does
                        // not already have. Values are taken with DeepCopy rather than shared
                        // with the ancestor.
                        if (widget[key] == null)
                        {
                            widget[key] = parent[key].DeepCopy();
                        }
                        else if (key == "/AA" || parent[PdfNames.AA] != null)
                        {
                            // Reached when the copy already holds this key and the ancestor has
                            // /AA. The ancestor's /AA triggers are deep-copied into the copy's
                            // /AA, replacing triggers of the same name, and this repeats for each
                            // such key of the ancestor. If the copy has no /AA, a new dictionary
                            // is used, and it is stored only if it ends up non-empty.
                            PdfCosDictionary widgetAction = widget[PdfNames.AA] as PdfCosDictionary;
                            if (widgetAction == null)
                            {
                                widgetAction = new PdfCosDictionary();
                            }

                            PdfCosDictionary parentAction = parent[PdfNames.AA] as PdfCosDictionary;

                            IEnumerator<string> enumerator2 = ((IEnumerable<string>)parentAction.Keys).GetEnumerator();
                            while (enumerator2.MoveNext())
                            {
                                string key2 = enumerator2.Current;
                                widgetAction[key2] = parentAction[key2].DeepCopy();
                            }

                            if (widgetAction.Count > 0) { widget[PdfNames.AA] = widgetAction; }
                        }
                    }
                }

                parent = parent[PdfNames.Parent] as PdfCosDictionary;
            }

            // /T is written only on a copy that is returned; without an /FT the whole copy is
            // dropped.
            if (FT != "")
            {
                widget[PdfNames.T] = new PdfCosString(T);
            }
            else { widget = null; }

            return widget;
        }

        /// <summary>
        /// Appends every terminal field under kids to fields, depth first and in array order. A
        /// node is terminal when its Kids is missing or empty, when its first kid is not a
        /// dictionary, or when its first kid is an unnamed /Widget; only the first kid is checked.
        /// Example: Kids [A], where A has Kids [B named "b"] and B has Kids [an unnamed widget],
        /// recurses into A and creates one field from B. Entries that are not dictionaries are
        /// skipped.
        /// </summary>
        internal static void AddFields(PdfCosArray kids, PdfFieldCollection fields)
        {
            for (int i = 0; i < kids.Length; i++)
            {
                PdfCosDictionary dictionary = kids[i] as PdfCosDictionary;
                if (dictionary != null)
                {
                    PdfCosArray k = dictionary[PdfNames.Kids] as PdfCosArray;
                    bool hasKids = (k != null && k.Length != 0);
                    if (hasKids)
                    {
                        PdfCosDictionary widgetTest = k[0] as PdfCosDictionary;
                        if (widgetTest != null)
                        {
                            string Subtype = widgetTest.GetKeyValueAsString(CharacterConstants.SOLIDUS + "Subtype", "");
                            string T = widgetTest.GetKeyValueAsString("/T", "");
                            if (Subtype == CharacterConstants.SOLIDUS + "Widget" && T.Length == 0)
                            {
                                hasKids = false;
                            }
                        }
                        else { hasKids = false; }
                    }

                    if (hasKids)
                    {
                        AddFields(k, fields);
                    }
                    else
                    {
                        PdfField field = CreateField(dictionary, false);
                        fields.AttachField(field);
                    }
                }
            }
        }

        /// <summary>
        /// Rewrites a node whose /T holds a dotted name into a chain of parents and returns the
        /// topmost node. With "a.b.c", the dictionary keeps /T "c", and new nodes "b" and "a" are
        /// built going up, each with a one-entry Kids pointing down. The dictionary's earlier
        /// /Parent is replaced, and empty segments, as in "a..b", become nodes with an empty /T. A
        /// name without a full stop returns the same dictionary, its /T set again to the same text.
        /// </summary>
        internal static PdfCosDictionary ExpandDottedName(PdfCosDictionary dictionary)
        {
            string name = dictionary.GetKeyValueAsString("/T", "");
            string[] arr = name.Split(new char[] { CharacterConstants.FULL_STOP });

            PdfCosDictionary d = dictionary;
            d[PdfNames.T] = new PdfCosString(arr[arr.Length - 1]);

            // Segments are walked from the second-last back to the first, so each new node becomes
            // the parent of the one built before it.
            for (int i = arr.Length - 2; i >= 0; i--)
            {
                PdfCosDictionaryContainer dict = new PdfCosDictionaryContainer();

                dict[PdfNames.T] = new PdfCosString(arr[i]);
                d[PdfNames.Parent] = dict;

                PdfCosArray kids = new PdfCosArray();
                kids.Add(d);
                dict[PdfNames.Kids] = kids;

                d = dict;
            }

            return d;
        }

        /// <summary>
        /// Builds a typed PdfField for one terminal dictionary. When the node's own /FT and /Ff
        /// give no known type and its /Parent is a dictionary, the parent's /T, /FT and /Ff are
        /// used instead; only one level up is tried. The parent's /T replaces the name even if it
        /// is empty. The field is still built on the original dictionary, and flateSet is passed
        /// through unchanged.
        /// </summary>
        internal static PdfField CreateField(PdfCosDictionary dictionary, bool flateSet)
        {
            string fieldName = dictionary.GetKeyValueAsString("/T", "");

            string type = dictionary.GetKeyValueAsString(CharacterConstants.SOLIDUS + "FT", "");
            int flagInt = dictionary.GetKeyValueAsInteger("/Ff", 0);

            PdfFieldType fieldType = GetFieldType(type, flagInt);
            if (fieldType == PdfFieldType.Unknown)
            {
                if (dictionary[PdfNames.Parent] != null)
                {
                    PdfCosDictionary parent = dictionary[PdfNames.Parent] as PdfCosDictionary;
                    if (parent != null)
                    {
                        fieldName = parent.GetKeyValueAsString("/T", "");
                        type = parent.GetKeyValueAsString(CharacterConstants.SOLIDUS + "FT", "");
                        flagInt = parent.GetKeyValueAsInteger("/Ff", 0);
                        fieldType = GetFieldType(type, flagInt);
                    }
                }
            }

            // An empty name becomes a new random GUID string, so each call for an unnamed field
            // yields a different name.
            if (fieldName == "")
            {
                Guid g = Guid.NewGuid();
                fieldName = g.ToString();
            }

            PdfField field = null;
            switch (fieldType)
            {
                case PdfFieldType.TextBox:
                    field = new PdfTextBoxField(fieldName, dictionary, flateSet);
                    break;

                case PdfFieldType.PushButton:
                    field = new PdfPushButtonField(fieldName, dictionary, flateSet);
                    break;

                case PdfFieldType.CheckBox:
                    field = new PdfCheckBoxField(fieldName, dictionary, flateSet);
                    break;

                case PdfFieldType.RadioButton:
                    field = new PdfRadioButtonField(fieldName, dictionary, flateSet);
                    break;

                case PdfFieldType.ComboBox:
                    field = new PdfComboBoxField(fieldName, dictionary, flateSet);
                    break;

                case PdfFieldType.ListBox:
                    field = new PdfListBoxField(fieldName, dictionary, flateSet);
                    break;

                case PdfFieldType.Signature:
                    field = new PdfSignatureField(fieldName, dictionary, flateSet);
                    break;

                // An unknown type gives a plain PdfField carrying only the name; the dictionary is
                // not passed to it.
                case PdfFieldType.Unknown:
                    field = new PdfField(fieldName);
                    break;
            }

            return field;
        }

        /// <summary>
        /// Maps /FT and /Ff to a field type. The checks are mutually exclusive, so their order does
        /// not matter. For /Btn the push-button bit wins: Ff 98304 (65536 + 32768) is a PushButton,
        /// 32768 alone is a RadioButton, and neither bit gives a CheckBox. For /Ch, bit 131072
        /// selects ComboBox and anything else ListBox. /Tx and /Sig ignore the flags, and any other
        /// /FT, including an empty one, is Unknown.
        /// </summary>
        private static PdfFieldType GetFieldType(string fieldType, int flag)
        {
            PdfFieldType res = PdfFieldType.Unknown;

            if (fieldType == "/Tx")
            {
                res = PdfFieldType.TextBox;
            }

            if (fieldType == "/Btn" && (flag & PushButtonFlag) == PushButtonFlag)
            {
                res = PdfFieldType.PushButton;
            }

            if (fieldType == "/Btn"
                && (flag & PushButtonFlag) != PushButtonFlag
                && (flag & RadioFlag) != RadioFlag)
            {
                res = PdfFieldType.CheckBox;
            }

            if (fieldType == "/Btn"
                && (flag & PushButtonFlag) != PushButtonFlag
                && (flag & RadioFlag) == RadioFlag)
            {
                res = PdfFieldType.RadioButton;
            }

            if (fieldType == "/Ch" && (flag & ComboFlag) == ComboFlag)
            {
                res = PdfFieldType.ComboBox;
            }

            if (fieldType == "/Ch" && (flag & ComboFlag) != ComboFlag)
            {
                res = PdfFieldType.ListBox;
            }

            if (fieldType == "/Sig")
            {
                res = PdfFieldType.Signature;
            }

            return res;
        }

        /// <summary>
        /// Picks a substitute font for drawing a field's text, based on the category that
        /// TextLayoutHelper.GetTextEncoding derives from the DA string. Index 0, any unlisted index, or
        /// an empty DA keep the given font. Every substitute is cached in fontLibrary under "Font:"
        /// plus a face name, so each face is loaded once per library instance.
        /// </summary>
        internal static PdfFont GetSubstituteFont(PdfFont font, string fieldDA, Dictionary<string, object> fontLibrary)
        {
            PdfFont adjustFont = font;

            if (string.IsNullOrEmpty(fieldDA) == false)
            {
                int fontIndex = TextLayoutHelper.GetTextEncoding(fieldDA);
                // A break inside any nested if below leaves this switch, so whatever adjustFont
                // holds at that point is what the method returns.
                switch (fontIndex)
                {
                    case 0:
                        break;

                    case 1: // support Helvetica and Courier
                        {
                            // Standard Type 1 faces map to an installed TrueType face: Helvetica
                            // to Arial, Courier to Courier New, TimesRoman to Times New Roman, and
                            // any other face to Arial.
                            PdfStandardFont standardFont = font as PdfStandardFont;
                            if (standardFont != null)
                            {
                                string fontTypeface = "Arial";
                                switch (standardFont.FontFace)
                                {
                                    case PdfStandardFontFace.Helvetica:
                                        {
                                            fontTypeface = "Arial";
                                        }
                                        break;

                                    case PdfStandardFontFace.Courier:
                                        {
                                            fontTypeface = "Courier New";
                                        }
                                        break;

                                    case PdfStandardFontFace.TimesRoman:
                                        {
                                            fontTypeface = "Times New Roman";
                                        }
                                        break;
                                }

                                // A cache hit returns the stored font as it is, with the Size it
                                // was given when first created.
                                if (fontLibrary.ContainsKey("Font:" + fontTypeface))
                                {
                                    adjustFont = fontLibrary["Font:" + fontTypeface] as PdfTrueTypeFont;
                                    break;
                                }

                                // If the face cannot be opened, the original font is kept and
                                // nothing is cached.
                                Stream fontStream = TrueTypeFontData.OpenInstalledFont(fontTypeface, 0);
                                if (fontStream == null) { break; }

                                // The font is created at size 10 and then given the requested
                                // font's size. The stream is not disposed here; only the local
                                // reference is cleared.
                                adjustFont = new PdfTrueTypeFont(fontStream, 10, true, true);
                                adjustFont.Size = font.Size;

                                fontStream = null;

                                fontLibrary["Font:" + fontTypeface] = adjustFont;

                                break;
                            }

                            PdfTrueTypeFont trueTypeFont = font as PdfTrueTypeFont;
                            // Only fonts flagged IsSimpleFont are replaced here, and they are
                            // cached by their TrimmedBaseFont key.
                            if (trueTypeFont != null && trueTypeFont.IsSimpleFont)
                            {
                                if (fontLibrary.ContainsKey("Font:" + trueTypeFont.TrimmedBaseFont))
                                {
                                    adjustFont = fontLibrary["Font:" + trueTypeFont.TrimmedBaseFont] as PdfTrueTypeFont;
                                    break;
                                }

                                // On a cache miss a subset copy is built and stored, so later
                                // requests with the same TrimmedBaseFont share it. Other font
                                // kinds, and TrueType fonts that are not simple, keep the given
                                // font.
                                adjustFont = trueTypeFont.CreateSubset();
                                fontLibrary["Font:" + trueTypeFont.TrimmedBaseFont] = adjustFont;
                            }

                            break;
                        }

                    case 3: // support Sino-Type Song Light
                        {
                            // A font that already carries a PdfUnicodeEncoding is kept as is, and
                            // no substitute is created for it.
                            if (font.Encoding != null && font.Encoding is PdfUnicodeEncoding)
                            {
                                adjustFont = font;
                                break;
                            }

                            // The cache key is fixed, so every later request gets the same font
                            // object, sized by the first request.
                            if (fontLibrary.ContainsKey("Font:SinoTypeSongLight"))
                            {
                                adjustFont = fontLibrary["Font:SinoTypeSongLight"] as PdfCjkStandardFont;
                                break;
                            }

                            adjustFont = new PdfCjkStandardFont(CjkStandardFontFace.SinoTypeSongLight, font.Size);
                            fontLibrary["Font:SinoTypeSongLight"] = adjustFont;

                            break;
                        }

                    case 4: // support Koz-Min-Pro-VI Regular
                        {
                            // Same steps as the case above, with its own cache key and face.
                            if (font.Encoding != null && font.Encoding is PdfUnicodeEncoding)
                            {
                                adjustFont = font;
                                break;
                            }

                            if (fontLibrary.ContainsKey("Font:KozMinProVIRegular"))
                            {
                                adjustFont = fontLibrary["Font:KozMinProVIRegular"] as PdfCjkStandardFont;
                                break;
                            }

                            adjustFont = new PdfCjkStandardFont(CjkStandardFontFace.KozMinProVIRegular, font.Size);
                            fontLibrary["Font:KozMinProVIRegular"] = adjustFont;

                            break;
                        }

                    case 2:
                        {
                            // Same steps as cases 3 and 4, written with if/else instead of early
                            // breaks; the outcome is the same.
                            if (font.Encoding != null && font.Encoding is PdfUnicodeEncoding)
                            {
                                adjustFont = font;
                                break;
                            }

                            if (fontLibrary.ContainsKey("Font:HanyangSystemsGothicMedium"))
                            {
                                adjustFont = fontLibrary["Font:HanyangSystemsGothicMedium"] as PdfCjkStandardFont;
                            }
                            else
                            {
                                adjustFont = new PdfCjkStandardFont(CjkStandardFontFace.HanyangSystemsGothicMedium, font.Size);
                                fontLibrary["Font:HanyangSystemsGothicMedium"] = adjustFont;
                            }
                        }

                        break;

                    default:
                        break;
                }
            }

            return adjustFont;
        }

        /// <summary>
        /// Returns the normal appearance stream of an annotation, or null. When /AP is missing and
        /// annotation is given, GenerateAppearance runs and /AP is read again from
        /// annotationDictionary, so both arguments must describe the same annotation. With a
        /// non-empty /AS, the stream is taken from /N under that state name, e.g. /AS /Yes selects
        /// /N /Yes. If the chosen entry is not a stream, the result is null.
        /// </summary>
        internal static PdfCosStream GetAppearanceStream(PdfAnnotation annotation, PdfCosDictionary annotationDictionary)
        {
            PdfCosStream storeData = null;

            PdfCosDictionary AP = annotationDictionary[PdfNames.AP] as PdfCosDictionary;
            if (AP == null && annotation != null)
            {
                annotation.GenerateAppearance();
                AP = annotationDictionary[PdfNames.AP] as PdfCosDictionary;
            }

            if (AP != null)
            {
                PdfCosDictionary n = AP[PdfNames.N] as PdfCosDictionary;
                string as_ = annotationDictionary.GetKeyValueAsString(PdfNames.AS, "");
                if (as_ != "" && n != null)
                {
                    n = n[as_] as PdfCosDictionary;
                }

                storeData = n as PdfCosStream;
            }

            return storeData;
        }

        /// <summary>
        /// Appends content that paints one widget's normal appearance inside its /Rect, and
        /// registers that appearance as an XObject on the page given by /P. Nothing is written when
        /// /Rect is not a four-entry array, the rectangle has zero width or height, no appearance
        /// stream is found, or /P is not a dictionary. With insertText set, a text field whose /V
        /// reads as an empty string is also skipped, unless its /MK has /BG or /BC.
        /// </summary>
        internal static void DrawAppearance(PdfAnnotation annotation, PdfCosDictionary annotationDictionary, Stream stream, bool insertText)
        {
            if (insertText)
            {
                // The field type comes from the widget itself or, for a separate widget, from its
                // immediate parent only.
                string knownFieldType = String.Empty;

                if (annotationDictionary[PdfNames.FT] != null)
                {
                    knownFieldType = annotationDictionary.GetKeyValueAsString(PdfNames.FT, "");
                }
                else
                {
                    PdfCosDictionary parentDictionary = annotationDictionary[PdfNames.Parent] as PdfCosDictionary;
                    if (parentDictionary != null)
                    {
                        knownFieldType = parentDictionary.GetKeyValueAsString(PdfNames.FT, "");
                    }
                }

                bool isExistTVal = knownFieldType == "/Tx";

                if (isExistTVal &&
                    annotationDictionary[PdfNames.V] != null &&
                    annotationDictionary.GetKeyValueAsString(PdfNames.V, "") == String.Empty)
                {
                    PdfCosDictionary mk = annotationDictionary[PdfNames.MK] as PdfCosDictionary;
                    // Without /MK there is neither /BG nor /BC, so the empty text field is skipped
                    // here too.
                    if (mk == null) { return; }

                    PdfCosArray BG = mk[PdfNames.BG] as PdfCosArray;
                    PdfCosArray BC = mk[PdfNames.BC] as PdfCosArray;

                    if (BG == null && BC == null)
                    {
                        // 1. text box case & empty content
                        // 2. not define both BC and BG
                        return;
                    }
                }
            }

            PdfCosArray firstRect = annotationDictionary[PdfNames.Rect] as PdfCosArray;
            if (firstRect == null || firstRect.Length != 4) { return; }

            double x0 = firstRect.GetElementAsNumber(0);
            double y0 = firstRect.GetElementAsNumber(1);
            double x1 = firstRect.GetElementAsNumber(2);
            double y1 = firstRect.GetElementAsNumber(3);

            // Rect corners may come in either order; Min and Abs normalise them. For example, [300
            // 250 100 200] gives origin (100, 200), width 200 and height 50.
            double minX0X1 = Math.Min(x0, x1);
            double minY0Y1 = Math.Min(y0, y1);

            double SecondWidth = Math.Abs(x1 - x0);
            double secondHeight = Math.Abs(y1 - y0);

            PdfCosStream storeData = GetAppearanceStream(annotation, annotationDictionary);
            PdfCosDictionary parent = annotationDictionary[PdfNames.P] as PdfCosDictionary;
            if (storeData != null && parent != null && SecondWidth > 0 && secondHeight > 0)
            {
                // adjust Form matrix and build-in cm operator
                double[] calcMatrix = null;
                // Identity unless the stream has a /Matrix.
                PdfMatrix matrix = new PdfMatrix();
                PdfCosArray M2C = storeData[PdfNames.Matrix] as PdfCosArray;
                if (M2C != null)
                {
                    calcMatrix = M2C.ToDoubleArray();
                    // A /Matrix shorter than six numbers is padded with zeros and written back to
                    // the stream, so the stored array matches the matrix used here.
                    if (calcMatrix.Length < 6)
                    {
                        double[] tempMArr = new double[6];
                        Array.Copy(calcMatrix, tempMArr, calcMatrix.Length);
                        calcMatrix = tempMArr;

                        storeData[PdfNames.Matrix] = new PdfCosArray(calcMatrix);
                    }

                    matrix = new PdfMatrix(calcMatrix[0], calcMatrix[1], calcMatrix[2], calcMatrix[3], calcMatrix[4], calcMatrix[5]);
                }

                PdfCosArray M3D = storeData[PdfNames.BBox] as PdfCosArray;
                // A stream without /BBox gets a unit box [0 0 1 1], which is also stored on the
                // stream.
                if (M3D == null)
                {
                    M3D = new PdfCosArray(new double[] { 0, 0, 1, 1 });
                    storeData[PdfNames.BBox] = M3D;
                }
                double[] secondRect = M3D.ToDoubleArray();

                // The BBox is mapped through the form matrix, and the scale factors stretch the
                // result onto the rectangle; a degenerate box gives a scale of 0 instead of a
                // division by zero. Example: Rect [100 200 300 250] with BBox [0 0 100 25] and an
                // identity matrix gives scaleX = 200 / 100 = 2 and scaleY = 50 / 25 = 2.
                secondRect = matrix.TransformRectangle(secondRect[0], secondRect[1], secondRect[2], secondRect[3]);
                double scaleX = (secondRect[2] == secondRect[0]) ? 0 : SecondWidth / (secondRect[2] - secondRect[0]);
                double scaleY = (secondRect[3] == secondRect[1]) ? 0 : secondHeight / (secondRect[3] - secondRect[1]);

                // The translation puts the transformed BBox's lower-left corner on the rectangle's
                // lower-left corner. In the example above, X = 100 - 0 * 2 = 100 and Y = 200 - 0 *
                // 2 = 200.
                double X = minX0X1 - secondRect[0] * scaleX;
                double Y = minY0Y1 - secondRect[1] * scaleY;

                // Output is appended at the end of the stream, which must support seeking.
                long position = stream.Seek(0, SeekOrigin.End);
                // The q/Q pair keeps the clip and cm from affecting content written later; the re
                // W n line clips to the widget rectangle before the form is painted.
                ContentStreamWriter.WriteText(stream, " q\n");

                ContentStreamWriter.WriteNumbers(stream, new double[] { minX0X1, minY0Y1, SecondWidth, secondHeight });
                ContentStreamWriter.WriteText(stream, " re W n\n");

                ContentStreamWriter.WriteNumbers(stream, new double[] { scaleX, 0, 0, scaleY, X, Y });
                ContentStreamWriter.WriteText(stream, " cm\n");

                // build-in "Do" operator
                string name = CharacterConstants.SOLIDUS + Guid.NewGuid().ToString().ToUpper();
                // The name is a solidus plus an upper-case new GUID, so each call registers the
                // appearance under a fresh key. The same stream drawn twice is therefore
                // registered under two names.
                ContentStreamWriter.WriteText(stream, name + " Do\n");
                ContentStreamWriter.WriteText(stream, " Q\n");

                // add to xobject of form properties
                PdfCosDictionary resources = parent[PdfNames.Resources] as PdfCosDictionary;
                // When the page has no /Resources of its own, the nearest ancestor's /Resources is
                // found through /Parent and reused. In that case the XObject lands in a dictionary
                // that other pages inheriting it also see. Only when no ancestor has one is a new
                // dictionary created on the page.
                if (resources == null)
                {
                    PdfCosDictionary dict = parent;
                    PdfCosDictionary sourceResources = dict[PdfNames.Resources] as PdfCosDictionary;

                    while (sourceResources == null)
                    {
                        dict = dict[PdfNames.Parent] as PdfCosDictionary;
                        if (dict == null) { break; }

                        sourceResources = dict[PdfNames.Resources] as PdfCosDictionary;
                    }

                    if (sourceResources == null)
                    {
                        resources = new PdfCosDictionary();
                        parent[PdfNames.Resources] = resources;
                    }
                    else { resources = sourceResources; }
                }

                PdfCosDictionary xobject = resources[PdfNames.XObject] as PdfCosDictionary;
                // A missing /XObject subdictionary is created in whichever resources dictionary
                // was chosen.
                if (xobject == null)
                {
                    xobject = new PdfCosDictionary();
                    resources[PdfNames.XObject] = xobject;
                }
                // The object stored is the stream from GetAppearanceStream, including any /Matrix
                // or /BBox written into it above.
                xobject[name] = storeData;
            }
        }
    }
}
