using System;
using System.Collections.Generic;
using System.IO;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Forms;
using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
    /// <summary>
    /// Represents device context used to perform renderings.
    /// </summary>
    class DeviceContext
    {
        /// <summary>
        /// Creates new instance of DeviceContext.
        /// </summary>
        public DeviceContext()
        {

        }

        #region Common methods

        /// <summary>
        /// Creates a widget from field.
        /// </summary>
        /// <param name="fieldDictionary">Widget representation.</param>
        /// <returns>Created widget dictionary.</returns>
        internal static PdfCosDictionary QuoteSymbol(PdfCosDictionary fieldDictionary)
        {
            // Decides whether the field dictionary can act as its own widget: only when it has no
            // Kids array, its value under the CloneMenu(510) key equals the CloneMenu(13321) value
            // and its CloneMenu(22924) entry reads as empty is it returned unchanged. Every other
            // case, including a field that already has Kids, falls through and builds a new widget
            // kid.
            string subtype = fieldDictionary.FreeForm(VectorContext.CloneMenu(510), "");
            string fieldType = fieldDictionary.FreeForm(VectorContext.CloneMenu(22924), "");
            PdfCosDictionaryContainer widget = null;            
            PdfCosArray kids = fieldDictionary[PdfNames.Kids] as PdfCosArray;
            if (kids == null)
            {
                if (subtype == VectorContext.CloneMenu(13321))
                {
                    if (fieldType == "")
                    {
                        widget = fieldDictionary as PdfCosDictionaryContainer;
                        return widget;
                    }
                }
            }
            // The fresh Kids array takes the place of any Kids entry the field already had, so
            // afterwards the new widget is the field's only kid.
            kids = new PdfCosArray();
            fieldDictionary[PdfNames.Kids] = kids;
            // The widget is typed Annot/Widget and points back to the field through Parent, so
            // code that walks Parent chains, such as BatchBuild, SortOutline and FindView, reaches
            // the field from the widget.
            widget = new PdfCosDictionaryContainer();
            widget[PdfNames.Type] = PdfNames.Annot;
            widget[PdfNames.Subtype] = PdfNames.Widget;
            widget[PdfNames.Parent] = fieldDictionary;
            kids.Add(widget);
            // Eleven entries are moved, not copied, from the field to the widget. The
            // CloneMenu(510) key read above is among them, so after this call the field no longer
            // carries that value. Keys the field lacks are skipped by CloneMenu, so the widget
            // only receives entries that were present.
            CloneMenu(VectorContext.CloneMenu(23494), fieldDictionary, widget);
            CloneMenu(VectorContext.CloneMenu(510), fieldDictionary, widget);
            CloneMenu(VectorContext.CloneMenu(23505), fieldDictionary, widget);
            CloneMenu(VectorContext.CloneMenu(23516), fieldDictionary, widget);
            CloneMenu(VectorContext.CloneMenu(13687), fieldDictionary, widget);           
            CloneMenu(VectorContext.CloneMenu(23523), fieldDictionary, widget);
            CloneMenu(VectorContext.CloneMenu(23530), fieldDictionary, widget);
            CloneMenu(VectorContext.CloneMenu(534), fieldDictionary, widget);
            CloneMenu(VectorContext.CloneMenu(23537), fieldDictionary, widget);
            CloneMenu(VectorContext.CloneMenu(23544), fieldDictionary, widget);
            CloneMenu(VectorContext.CloneMenu(986), fieldDictionary, widget);
            return widget;
        }

        /// <summary>
        /// Moves an entry from the field dictionary to the widget dictionary.
        /// </summary>
        /// <param name="name">Entry name.</param>
        /// <param name="fieldDictionary">Field dictionary.</param>
        /// <param name="widgetDictionary">Widget dictionary.</param>
        private static void CloneMenu(string name, PdfCosDictionary fieldDictionary, PdfCosDictionary widgetDictionary)
        {
            // A missing entry reads as null and leaves both dictionaries untouched. Otherwise the
            // field's slot is cleared to null and the same object is stored on the widget, so the
            // value moves rather than appearing in both places.
            PdfCosObject value = fieldDictionary[name];
            if (value != null)
            {
                fieldDictionary[name] = null;
                widgetDictionary[name] = value;
            }
        }

        /// <summary>
        /// Gets a string value from the field or, when missing, from its parents.
        /// </summary>
        /// <param name="fieldDictionary">Field dictionary.</param>
        /// <returns>Field ds string.</returns>
        internal static string BatchBuild(PdfCosDictionary fieldDictionary)
        {
            // Walks upward from the field until a non-empty value under the CloneMenu(23551) key
            // turns up, so the field's own value wins over any ancestor's. When neither the field
            // nor any reachable parent has the entry, the empty string is returned.
            PdfCosDictionary _parent = fieldDictionary[PdfNames.Parent] as PdfCosDictionary;
            string _ds = fieldDictionary.FreeForm(VectorContext.CloneMenu(23551), "");
            while (_ds == "" && _parent != null)
            {
                _ds = _parent.FreeForm(VectorContext.CloneMenu(23551), "");
                // Stops when a dictionary lists itself as its own Parent, which would otherwise
                // repeat the same node forever; the value read from that node has already been
                // taken.
                if (_parent == _parent[PdfNames.Parent])
                {
                    break;
                }
                // A Parent entry that is not a dictionary casts to null and ends the walk.
                _parent = _parent[PdfNames.Parent] as PdfCosDictionary;                
            }
            return _ds;
        }

        /// <summary>
        /// Finds the font dictionary used by a field.
        /// </summary>
        /// <param name="fieldDictionary">Field dictionary.</param>
        /// <param name="fontName">Font name to lookup.</param>
        /// <returns>Font dictionary.</returns>
        internal static PdfCosDictionary SortOutline(PdfCosDictionary fieldDictionary, string fontName)
        {
            // Resolution order: the font resource of the field's normal appearance (AP, N,
            // Resources, Font) first; then the DR font dictionaries up the Parent chain for each
            // candidate name in turn; last, a built-in Type1 dictionary for a few known names.
            // When none of these match, null is returned.
            PdfCosDictionary _font = null;
            PdfCosDictionary _ap = fieldDictionary[PdfNames.AP] as PdfCosDictionary;
            if (_ap != null)
            {
                PdfCosDictionary _n = _ap[PdfNames.N] as PdfCosDictionary;
                if (_n != null)
                {
                    PdfCosDictionary _res = _n[PdfNames.Resources] as PdfCosDictionary;
                    if (_res != null)
                    {
                        PdfCosDictionary _fonts = _res[PdfNames.Font] as PdfCosDictionary;
                        if (_fonts != null)
                        {
                            // A font found here ends the search at once: the loop below breaks on
                            // its first pass with _isParent still false, so nothing is copied into
                            // DR.
                            _font = _fonts[fontName] as PdfCosDictionary;
                        }
                    }
                }
            }

            // Candidate names are tried in this order: the requested name, then two fixed
            // fallbacks. Example: when fontName matches no DR anywhere in the chain, the whole
            // chain is searched again for CloneMenu(23558), then for CloneMenu(23569).
            string[] fontNames = new string[] { fontName, VectorContext.CloneMenu(23558),  VectorContext.CloneMenu(23569) };
            int index = 0;
            // Set once the DR walk leaves the field itself and never reset between candidate
            // names. So a font later found on the field's own DR under a fallback name is still
            // treated as inherited and copied below.
            bool _isParent = false;
            do
            {
                PdfCosDictionary _parent = fieldDictionary;
                if (_font == null)
                {
                    // Each candidate name gets a fresh visited set, which guards against Parent
                    // cycles: the walk stops when it would return to a dictionary it has already
                    // seen.
                    System.Collections.Generic.HashSet<PdfCosDictionary> _visited = new System.Collections.Generic.HashSet<PdfCosDictionary>();
                    while (_parent != null)
                    {
                        _visited.Add(_parent);
                        PdfCosDictionary _def = _parent[PdfNames.DR] as PdfCosDictionary;
                        if (_def != null)
                        {
                            PdfCosDictionary _fonts = _def[PdfNames.Font] as PdfCosDictionary;
                            if (_fonts != null)
                            {
                                // EditEditor is called with the candidate name and null, and its
                                // result replaces _font. A miss at one level leaves _font null,
                                // and the walk moves on to the parent.
                                _font = _fonts.EditEditor(fontNames[index], null);
                            }
                        }
                        if (_font != null)
                        {
                            break;
                        }
                        _parent = _parent[PdfNames.Parent] as PdfCosDictionary;
                        // Raised even when the Parent cast gives null and the walk is about to
                        // end, so any step past the field counts.
                        _isParent = true;
                        if (_visited.Contains(_parent))
                        {
                            break;
                        }
                    }
                }
                // Breaks out once any level produced a font. Otherwise the next candidate name is
                // tried, until all three are exhausted.
                if (_font != null)
                {
                    break;
                }
                index++;
            }
            while (index != fontNames.Length);

            // Fallbacks for names absent from every DR: four names, including both candidate
            // fallbacks, map to a Helvetica dictionary and two others map to Courier, all Type1
            // with WinAnsiEncoding. These new dictionaries are returned but stored nowhere, and
            // any other name yields null.
            if (_font == null)
            {
                if (fontName == VectorContext.CloneMenu(23590) || fontName == VectorContext.CloneMenu(23603) ||
                    fontName == VectorContext.CloneMenu(23558) || fontName == VectorContext.CloneMenu(23569))
                {
                    _font = new PdfCosDictionaryContainer();
                    _font[PdfNames.Type] = PdfNames.Font;
                    _font[PdfNames.Subtype] = PdfNames.Type1;
                    _font[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
                    _font[PdfNames.BaseFont] = PdfNames.Helvetica;
                }
                else if (fontName == VectorContext.CloneMenu(23620) || fontName == VectorContext.CloneMenu(23631))
                {
                    _font = new PdfCosDictionaryContainer();
                    _font[PdfNames.Type] = PdfNames.Font;
                    _font[PdfNames.Subtype] = PdfNames.Type1;
                    _font[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
                    _font[PdfNames.BaseFont] = PdfNames.Courier;
                }
            }
            else if (_isParent)
            {
                // A font inherited from an ancestor is stored on the field's own DR under the
                // requested name, even when it was found under a fallback name. DR and its Font
                // dictionary are created when missing. Later lookups for the same name then
                // succeed on the first step of the walk.
                PdfCosDictionary _def = fieldDictionary[PdfNames.DR] as PdfCosDictionary;
                if (_def == null)
                {
                    _def = new PdfCosDictionary();
                    fieldDictionary[PdfNames.DR] = _def;
                }
                PdfCosDictionary _fonts = _def[PdfNames.Font] as PdfCosDictionary;
                if (_fonts == null)
                {
                    _fonts = new PdfCosDictionary();
                    _def[PdfNames.Font] = _fonts;
                }
                _fonts[fontName] = _font;
            }
            return _font;
        }

        /// <summary>
        /// Creates a copy of a field with the entries inherited from its parents and its full name.
        /// </summary>
        /// <param name="fieldDictionary">Element from leaf of field hierarchy.</param>
        /// <param name="parentDictionary">Parent where the lookup stops.</param>
        /// <returns>Field copy or null when the field has no type.</returns>
        internal static PdfCosDictionary FindView(PdfCosDictionary fieldDictionary, PdfCosDictionary parentDictionary)
        {
            // A null field gives null before anything is allocated.
            if(fieldDictionary == null)
            {
                return null;
            }
            // The copy has its Parent cleared so it stands alone. A Parent entry is set again only
            // when some ancestor has no partial name.
            PdfCosDictionaryContainer _newfieldDictionary = new PdfCosDictionaryContainer(fieldDictionary);
            _newfieldDictionary[PdfNames.Parent] = null;
            // The full name starts as the field's own value under the CloneMenu(23259) key and
            // grows by prefixing each ancestor's partial name. The type value under
            // CloneMenu(22924) is taken from the nearest level that has one.
            string _fullName = fieldDictionary.FreeForm(VectorContext.CloneMenu(23259), "");
            string _ds = fieldDictionary.FreeForm(VectorContext.CloneMenu(22924), "");
            PdfCosDictionary _parent = fieldDictionary[PdfNames.Parent] as PdfCosDictionary;            
            System.Collections.Generic.HashSet<PdfCosDictionary> _visited = new System.Collections.Generic.HashSet<PdfCosDictionary>();
            // Walks from the nearest parent upward. The walk stops before parentDictionary, which
            // contributes nothing, or when a Parent cycle leads back to a dictionary already
            // visited.
            while (_parent != null)
            {
                _visited.Add(_parent);
                if (_parent == parentDictionary)
                {
                    break;
                }
                if (_ds == "")
                {
                    _ds = _parent.FreeForm(VectorContext.CloneMenu(22924), "");
                }
                string _partialName = _parent.FreeForm(VectorContext.CloneMenu(23259), "");
                if (_partialName == "")
                {
                    // A nameless ancestor gets a fresh GUID as its partial name, and the copy's
                    // Parent is set to that GUID as a string. With several nameless ancestors, the
                    // farthest one's GUID is the one left on the copy.
                    _partialName = System.Guid.NewGuid().ToString();
                    _newfieldDictionary[PdfNames.Parent] = new PdfCosString(_partialName);
                }
                // Example: a field named c under parents b then a gives c, then b+sep+c, then
                // a+sep+b+sep+c, where sep is the CloneMenu(23648) string. An empty field name
                // starts the chain with the first partial name alone.
                _fullName = _fullName != "" ? _partialName + VectorContext.CloneMenu(23648) + _fullName : _partialName;
                // Inherits every parent key the copy lacks, except the two keys skipped here.
                // Nearer ancestors are processed first, so for plain keys their values win over
                // farther ones.
                foreach (string key in _parent.Keys)
                {
                    if (key == VectorContext.CloneMenu(23651) || key ==  VectorContext.CloneMenu(23662))
                    {
                        continue;
                    }
                    if (_newfieldDictionary[key] == null)
                    {
                        // The parent's value passes through EditSolution before it is stored on
                        // the copy.
                        _newfieldDictionary[key] = _parent[key].EditSolution();
                    }
                    else if(key == VectorContext.CloneMenu(23523) ||  _parent[PdfNames.AA] != null)
                    {
                        PdfCosDictionary _aa = _newfieldDictionary[PdfNames.AA] as PdfCosDictionary;
                        if (_aa == null)
                        {
                            _aa = new PdfCosDictionary();
                        }
                        PdfCosDictionary _oldAA = _parent[PdfNames.AA] as PdfCosDictionary;
                        foreach (string actionKey in _oldAA.Keys)
                        {
                            _aa[actionKey] = _oldAA[actionKey].EditSolution();
                        }
                        // A newly created AA is attached only when it ended up with entries, so an
                        // empty AA dictionary is never added.
                        if(_aa.Count > 0)
                        {
                            _newfieldDictionary[PdfNames.AA] = _aa;
                        }
                    }                    
                }
                _parent = _parent[PdfNames.Parent] as PdfCosDictionary;
                // HashSet accepts null, so a null Parent simply fails this check and the loop ends
                // on its own condition.
                if (_visited.Contains(_parent))
                {
                    _parent = null;
                }
            }
            // When neither the field nor any walked ancestor supplies a type value, the whole copy
            // is discarded. Otherwise T is overwritten with the assembled full name.
            if (_ds != "")
            {
                _newfieldDictionary[PdfNames.T] = new PdfCosString(_fullName);
            }
            else
            {
                _newfieldDictionary = null;
            }
            return _newfieldDictionary;
        }

        /// <summary>
        /// Loads the fields from an array of field dictionaries.
        /// </summary>
        /// <param name="kidsDictionaryArray">Kids dictionary array.</param>
        /// <param name="availableFields">Available fields.</param>
        /// <param name="loadMark">Load marked content.</param>
        internal static void EnableNetwork(PdfCosArray kidsDictionaryArray, PdfFieldCollection availableFields, bool loadMark)
        {
            // Depth-first over the Kids tree: each dictionary either recurses into its kids or
            // becomes one field. Non-dictionary entries are skipped, and fields reach
            // availableFields in array order.
            for (int i = 0; i < kidsDictionaryArray.Length; i++)
            {
                PdfCosDictionary fieldDictionary = kidsDictionaryArray[i] as PdfCosDictionary;
                if (fieldDictionary != null)
                {
                    PdfCosArray kids = fieldDictionary[PdfNames.Kids] as PdfCosArray;
                    // Only the first kid decides whether to descend. Descent stops when that kid
                    // looks like a widget: its CloneMenu(510) value equals the CloneMenu(13321)
                    // value and its CloneMenu(23259) value is empty, the key LoadDomain reads the
                    // name from. The kids are then treated as this field's widgets and the
                    // dictionary itself is loaded. A first kid that is not a dictionary also stops
                    // descent.
                    bool _loadKids = kids != null && kids.Length > 0;
                    if (_loadKids)
                    {
                        PdfCosDictionary _kidfieldDictionary = kids[0] as PdfCosDictionary;
                        if (_kidfieldDictionary != null)
                        {
                            string _kidSubType = _kidfieldDictionary.FreeForm(VectorContext.CloneMenu(510), "");
                            string _kidFt = _kidfieldDictionary.FreeForm(VectorContext.CloneMenu(23259), "");
                            if (_kidSubType == VectorContext.CloneMenu(13321)  && _kidFt.Length == 0)
                            {
                                _loadKids = false;
                            }
                        }
                        else
                        {
                            _loadKids = false;
                        }
                    }
                    if (_loadKids)
                    {
                        EnableNetwork(kids, availableFields, loadMark);
                    }
                    else
                    {
                        // Leaf dictionaries are always loaded with isWidget false, and loadMark
                        // passes through unchanged at every level of the recursion.
                        PdfField _pdfField = LoadDomain(fieldDictionary, false, loadMark);
                        availableFields.LoadDomain(_pdfField);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the parent hierarchy of a field from its fully qualified name.
        /// </summary>
        /// <param name="fieldDictionary">Field dictionary.</param>
        /// <returns>Root field dictionary.</returns>
        internal static PdfCosDictionary TestAssembly(PdfCosDictionary fieldDictionary)
        {
            // Example: the name a.b.c leaves the field with T = c and builds new parents with T =
            // b and T = a, each holding its child as the single entry of Kids; the dictionary with
            // T = a is returned. A name without dots, or an empty one, gives one segment, so T is
            // rewritten to that segment and the field itself is returned.
            string[] _names = fieldDictionary.FreeForm(VectorContext.CloneMenu(23259), "").Split('.');
            PdfCosDictionary _newfieldDictionary = fieldDictionary;
            fieldDictionary[PdfNames.T] = new PdfCosString(_names[_names.Length - 1]);
            for (int i = _names.Length - 2; i >= 0; i--)
            {
                PdfCosDictionaryContainer cosDictionary = new PdfCosDictionaryContainer();
                cosDictionary[PdfNames.T] = new PdfCosString(_names[i]);
                // Any Parent the field already had is replaced by the new chain.
                _newfieldDictionary[PdfNames.Parent] = cosDictionary;
                PdfCosArray _kids = new PdfCosArray();
                _kids.Add(_newfieldDictionary);
                cosDictionary[PdfNames.Kids] = _kids;
                _newfieldDictionary = cosDictionary;
            }
            return _newfieldDictionary;
        }

        /// <summary>
        /// Load field.
        /// </summary>
        /// <param name="fieldDictionary">Field dictionary.</param>
        /// <param name="isWidget">If the field is widget.</param>
        /// <param name="loadMark">Load marked content.</param>
        internal static PdfField LoadDomain(PdfCosDictionary fieldDictionary, bool isWidget, bool loadMark)
        {
            // Name, type and flags come from the dictionary itself. The flags default to 0, which
            // RegisterQueue reads as no bits set.
            string fieldName = fieldDictionary.FreeForm(VectorContext.CloneMenu(23259), "");
            string ds = fieldDictionary.FreeForm(VectorContext.CloneMenu(22924), "");
            int ffdataset = fieldDictionary.TestDockingPane(VectorContext.CloneMenu(23677), 0);
            PdfFieldType _fieldType = RegisterQueue(ds, ffdataset);          
            // When the field's own entries map to Unknown and Parent is a dictionary, all three
            // values are re-read from the parent. That includes the name, which replaces the
            // field's own name even if it had one. Only one level is tried, and the constructed
            // field still wraps the original dictionary.
            if (_fieldType == PdfFieldType.Unknown)
            {
                if (fieldDictionary[PdfNames.Parent] != null)
                {
                    PdfCosDictionary _parentDict =  fieldDictionary[PdfNames.Parent] as PdfCosDictionary;
                    if (_parentDict != null)
                    {
                        fieldName = _parentDict.FreeForm(VectorContext.CloneMenu(23259), "");
                        ds = _parentDict.FreeForm(VectorContext.CloneMenu(22924), "");
                        ffdataset = _parentDict.TestDockingPane(VectorContext.CloneMenu(23677), 0);
                        _fieldType = RegisterQueue(ds, ffdataset);                        
                    }
                }
            }
            // Every occurrence of the CloneMenu(23684) string in the name is replaced with the
            // CloneMenu(23687) string. An empty result gets a random GUID, so every field ends up
            // with a non-empty name.
            fieldName = fieldName.Replace(VectorContext.CloneMenu(23684),VectorContext.CloneMenu(23687));
            if (fieldName == "")
            {
                Guid guid = Guid.NewGuid();
                fieldName = guid.ToString();
            }
            PdfField _pdfField = null;
            // Each case passes the original dictionary, isWidget and loadMark to the matching
            // field class; Unknown becomes a plain PdfField.
            switch (_fieldType)
            {
                case PdfFieldType.TextBox:
                    {
                        _pdfField = new PdfTextBoxField(fieldName, fieldDictionary, isWidget, loadMark);
                    }
                    break;
                case PdfFieldType.PushButton:
                    {
                        _pdfField = new PdfPushButtonField(fieldName, fieldDictionary, isWidget, loadMark);
                    }
                    break;
                case PdfFieldType.CheckBox:
                    {
                        _pdfField = new PdfCheckBoxField(fieldName, fieldDictionary, isWidget, loadMark);
                    }
                    break;
                case PdfFieldType.RadioButton:
                    {
                        _pdfField = new PdfRadioButtonField(fieldName, fieldDictionary, isWidget, loadMark);
                    }
                    break;
                case PdfFieldType.ComboBox:
                    {
                        _pdfField = new PdfComboBoxField(fieldName, fieldDictionary, isWidget, loadMark);
                    }
                    break;
                case PdfFieldType.ListBox:
                    {
                        _pdfField = new PdfListBoxField(fieldName, fieldDictionary, isWidget, loadMark);
                    }
                    break;
                case PdfFieldType.Signature:
                    {
                        _pdfField = new PdfSignatureField(fieldName, fieldDictionary, isWidget, loadMark);
                    }
                    break;
                case PdfFieldType.Unknown:
                    {
                        _pdfField = new PdfField(fieldName, fieldDictionary, isWidget, loadMark);
                    }
                    break;
            }
            return _pdfField;
        }

        /// <summary>
        /// Maps a type name and a flag word to a field kind with a series of plain ifs. For any one
        /// name the flag conditions are mutually exclusive, and a name matching none of the four
        /// compared values gives Unknown.
        /// </summary>
        private static PdfFieldType RegisterQueue(string fieldTypeName, int fieldFlags)
        {
            PdfFieldType _fieldType = PdfFieldType.Unknown;
            if (fieldTypeName == VectorContext.CloneMenu(23690))
            {
                _fieldType = PdfFieldType.TextBox;
            }
            // For the CloneMenu(23697) name, bit 16 is tested first and, when set, means
            // PushButton whatever bit 15 holds. Example: flags 98304 (bits 15 and 16) give
            // PushButton, 32768 (bit 15 only) gives RadioButton, and 0 gives CheckBox.
            if (fieldTypeName == VectorContext.CloneMenu(23697) && (fieldFlags & (1 << 16)) == (1 << 16))
            {
                _fieldType = PdfFieldType.PushButton;
            }
            if (fieldTypeName == VectorContext.CloneMenu(23697) && (fieldFlags & (1 << 16)) != (1 << 16) && (fieldFlags & (1 << 15)) != (1 << 15))
            {
                _fieldType = PdfFieldType.CheckBox;
            }
            if (fieldTypeName == VectorContext.CloneMenu(23697) && (fieldFlags & (1 << 16)) != (1 << 16) && (fieldFlags & (1 << 15)) == (1 << 15))
            {
                _fieldType = PdfFieldType.RadioButton;
            }
            // For the CloneMenu(23706) name, bit 17 (131072) set gives ComboBox and clear gives
            // ListBox.
            if (fieldTypeName == VectorContext.CloneMenu(23706) && (fieldFlags & (1 << 17)) == (1 << 17))
            {
                _fieldType = PdfFieldType.ComboBox;
            }
            if (fieldTypeName == VectorContext.CloneMenu(23706) && (fieldFlags & (1 << 17)) != (1 << 17))
            {
                _fieldType = PdfFieldType.ListBox;
            }
            if (fieldTypeName == VectorContext.CloneMenu(23713))
            {
                _fieldType = PdfFieldType.Signature;
            }
            return _fieldType;
        }

        /// <summary>
        /// Load field font.
        /// </summary>
        /// <param name="font">Initial font.</param>
        /// <param name="baseFontName">Base font name.</param>
        /// <param name="fontCache">Cache of already loaded fonts.</param>
        /// <returns>Font.</returns>
        internal static PdfFont ProcessBuilder(PdfFont font, string baseFontName, Dictionary<string, object> fontCache)
        {
            // A null or empty base font name leaves the font as passed in. Otherwise
            // SolutionAttribute.QuoteSymbol turns the name into an index, and only indexes 1 to 4
            // can change the result; any other index returns the original font.
            PdfFont _font = font;
            if (string.IsNullOrEmpty(baseFontName) == false)
            {
                int _baseFontIndex = SolutionAttribute.QuoteSymbol(baseFontName);
                PdfStandardFontFace _fontFace;
                switch (_baseFontIndex)
                {
                    case 1:
                        if (font is PdfStandardFont)
                        {
                            // Starts from the CloneMenu(23722) name, the same one the Helvetica
                            // face maps to, so a face other than the three listed keeps this
                            // default.
                            string _fontName = VectorContext.CloneMenu(23722);
                             _fontFace = (font as PdfStandardFont).FontFace;
                            switch (_fontFace)
                            {
                                case PdfStandardFontFace.Helvetica: _fontName = VectorContext.CloneMenu(23722); break;
                                case PdfStandardFontFace.Courier: _fontName = VectorContext.CloneMenu(23733); break;
                                case PdfStandardFontFace.TimesRoman: _fontName = VectorContext.CloneMenu(23756); break;
                            }
                            // Cache keys are the CloneMenu(23787) prefix plus the font name, a
                            // scheme shared with the TrueType branch below. A hit returns the
                            // stored instance as is, with the size it was given when first
                            // created.
                            if (fontCache.ContainsKey(VectorContext.CloneMenu(23787) + _fontName) == true)
                            {
                                _font = fontCache[VectorContext.CloneMenu(23787) + _fontName] as PdfTrueTypeFont;
                            }
                            else
                            {
                                // On a miss the font data is fetched by name. When that gives
                                // null, the original font is kept and nothing is cached, so the
                                // next call tries again.
                                Stream _fontStream = OtfParser.TestAssembly(_fontName, 0);
                                if (_fontStream != null)
                                {
                                    // The new font takes its size from the passed-in font and is
                                    // cached for later calls with the same name.
                                    _font = new PdfTrueTypeFont(_fontStream, 0, 10, true, true, null);
                                    _font.Size = font.Size;
                                    _fontStream = null;
                                    fontCache[VectorContext.CloneMenu(23787) + _fontName] = _font;
                                }
                            }
                        }
                        else if (font is PdfTrueTypeFont)
                        {
                            PdfTrueTypeFont _tempFont = font as PdfTrueTypeFont; 
                            // Only TrueType fonts with PrintToolbar set are replaced, by
                            // CloseBuilder's result cached under the prefix plus RebuildPartition;
                            // other TrueType fonts are returned unchanged.
                            if (_tempFont.PrintToolbar == true)
                            {                                
                                if (fontCache.ContainsKey(VectorContext.CloneMenu(23787) + _tempFont.RebuildPartition) == true)
                                {
                                    _font = fontCache[VectorContext.CloneMenu(23787) + _tempFont.RebuildPartition] as PdfTrueTypeFont;
                                }
                                else
                                {
                                    _font = _tempFont.CloseBuilder();
                                    fontCache[VectorContext.CloneMenu(23787) + _tempFont.RebuildPartition] = _font;
                                }
                            }
                        }                        
                        break;
                    case 3:
                        // A font whose DeployTreeNode is an OptionsAttribute is kept as is.
                        // Otherwise one PackageEditor, built with PaneScope.lineSet and the first
                        // caller's size, is shared through the cache under the CloneMenu(23798)
                        // key.
                        if (font.DeployTreeNode != null && font.DeployTreeNode is OptionsAttribute)
                        {
                            _font = font;
                        }
                        else
                        {
                            if (fontCache.ContainsKey(VectorContext.CloneMenu(23798)) == true)
                            {
                                _font = fontCache[VectorContext.CloneMenu(23798)] as PackageEditor;
                            }
                            else
                            {
                                _font = new PackageEditor(PaneScope.lineSet, font.Size);
                                fontCache[VectorContext.CloneMenu(23798)] = _font;
                            }
                        }
                        break;
                    case 4:
                        // Same pattern as index 3, with PaneScope.firstVersion and its own cache
                        // key, CloneMenu(23843).
                        if (font.DeployTreeNode != null && font.DeployTreeNode is OptionsAttribute)
                        {
                            _font = font;
                        }
                        else
                        {
                            if (fontCache.ContainsKey(VectorContext.CloneMenu(23843)) == true)
                            {
                                _font = fontCache[VectorContext.CloneMenu(23843)] as PackageEditor;
                            }
                            else
                            {
                                _font = new PackageEditor(PaneScope.firstVersion, font.Size);
                                fontCache[VectorContext.CloneMenu(23843)] = _font;
                            }
                        }
                        break;
                    case 2:
                        // Same pattern again, with PaneScope.queryInstance and the
                        // CloneMenu(23890) cache key.
                        if (font.DeployTreeNode != null && font.DeployTreeNode is OptionsAttribute)
                        {
                            _font = font;
                        }
                        else
                        {
                            if (fontCache.ContainsKey(VectorContext.CloneMenu(23890)) == true)
                            {
                                _font = fontCache[VectorContext.CloneMenu(23890)] as PackageEditor;
                            }
                            else
                            {
                                _font = new PackageEditor(PaneScope.queryInstance, font.Size);
                                fontCache[VectorContext.CloneMenu(23890)] = _font;
                            }
                        }

                        break;
                }
            }
            return _font;
        }

        /// <summary>
        /// Load annotation form reference.
        /// </summary>
        /// <param name="annotation">Initial annotation.</param>
        /// <param name="annotationDictionary">Annotation dictionary.</param>
        /// <param name="appearanceFlag">Flag passed on when the appearance has to be created.</param>
        /// <returns>Annotation form refenence.</returns>
        internal static PdfCosStream JoinReference(PdfAnnotation annotation, PdfCosDictionary annotationDictionary, bool appearanceFlag)
        {
            // When AP is missing and an annotation object is given,
            // annotation.FreeForm(appearanceFlag) is called and AP is read again, so an appearance
            // stored on the dictionary by that call is picked up. With no annotation and no AP,
            // the result is null.
            PdfCosStream _form = null;
            PdfCosDictionary _apDictionary = annotationDictionary[PdfNames.AP] as PdfCosDictionary;
            if (_apDictionary == null)
            {
                if (annotation != null)
                {
                    annotation.FreeForm(appearanceFlag);
                    _apDictionary = annotationDictionary[PdfNames.AP] as PdfCosDictionary;
                }
            }
            if (_apDictionary != null)
            {
                PdfCosDictionary _apStates = _apDictionary[PdfNames.N] as PdfCosDictionary;
                string _as = annotationDictionary.GetKeyValueAsString(PdfNames.AS, "");
                // With a non-empty AS, N is treated as a dictionary of states and the entry under
                // that state name is taken; with AS empty, N itself must be the stream. A state
                // name missing from N, or an entry that is not a stream, gives null.
                if (_as != "" && _apStates != null)
                {
                    _apStates = _apStates[_as] as PdfCosDictionary;
                }
                _form = _apStates as PdfCosStream;
            }
            if (_form != null)
            {
                // The stream found is marked with Subtype Form in place; both callers register it
                // under XObject.
                _form[PdfNames.Subtype] = PdfNames.Form;
            }
            return _form;
        }

        /// <summary>
        /// Load annotation.
        /// </summary>
        /// <param name="annotation">Annotation.</param>
        /// <param name="annotationDictionary">Annotation dictionary.</param>
        /// <param name="resourceStream">Resource stream.</param>
        /// <param name="skipEmptyFields">Skip empty text fields without background and border colors.</param>
        /// <param name="inlineContent">Inline content flag.</param>
        internal static void OpenAddin(PdfAnnotation annotation, PdfCosDictionary annotationDictionary, Stream resourceStream, bool skipEmptyFields, bool inlineContent)
        {
            // The skip check applies only when FT, read from the annotation or else from its
            // parent, equals the CloneMenu(23690) value, the same value RegisterQueue maps to
            // TextBox. The parent's V is consulted only when FT came from the parent.
            if (skipEmptyFields)
            {
                string _ft = "";
                bool _isParent = false;
                if (annotationDictionary[PdfNames.FT] != null)
                {
                    _ft = annotationDictionary.GetKeyValueAsString(PdfNames.FT, "");
                }
                else
                {
                    PdfCosDictionary _parent =  annotationDictionary[PdfNames.Parent] as PdfCosDictionary;
                    if (_parent != null)
                    {
                        _ft = _parent.GetKeyValueAsString(PdfNames.FT, "");
                        _isParent = true;
                    }
                }
                if (_ft == VectorContext.CloneMenu(23690))
                {
                    string _v = "";
                    if (annotationDictionary[PdfNames.V] != null)
                    {
                        _v = annotationDictionary.GetKeyValueAsString(PdfNames.V, "");
                        if (_v == "" && _isParent)
                        {
                            _v = (annotationDictionary[PdfNames.Parent] as PdfCosDictionary).GetKeyValueAsString(PdfNames.V, "");
                        }
                    }
                    else if (_isParent)
                    {
                        _v = (annotationDictionary[PdfNames.Parent] as PdfCosDictionary).GetKeyValueAsString(PdfNames.V, "");
                    }
                    // An empty text value is still drawn when MK has a BG or BC array. Without MK,
                    // or with neither array, the method returns and writes nothing.
                    if (_v == "")
                    {
                        PdfCosDictionary _mk =  annotationDictionary[PdfNames.MK] as PdfCosDictionary;
                        if (_mk == null)
                        {
                            return;
                        }
                        PdfCosArray _bg = _mk[PdfNames.BG] as PdfCosArray;
                        PdfCosArray _bc =  _mk[PdfNames.BC] as PdfCosArray;
                        if (_bg == null && _bc == null)
                        {
                            return;
                        }
                    }
                }
            }
            PdfCosArray _rect = annotationDictionary[PdfNames.Rect] as PdfCosArray;
            // A missing Rect, or one with other than four entries, draws nothing.
            if (_rect == null || _rect.Length != 4)
            {
                return;
            }
            double x1 =  _rect.GetElementAsNumber(0);
            double y1 = _rect.GetElementAsNumber(1);
            double x2 = _rect.GetElementAsNumber(2);
            double y2 = _rect.GetElementAsNumber(3);
            // Corners are normalised so reversed Rect entries still work. Example: Rect [100 200
            // 50 180] gives x 50, y 180, width 50 and height 20.
            double x = Math.Min(x1, x2);
            double y = Math.Min(y1, y2);
            double anWidth = Math.Abs(x2 - x1);
            double anHeight = Math.Abs(y2 - y1);
            // JoinReference receives true as the flag it passes on when AP is missing.
            PdfCosStream _form = JoinReference(annotation, annotationDictionary, true);
            // A zero-width or zero-height rectangle, or a missing appearance stream, skips drawing
            // entirely.
            if (_form != null && anWidth  > 0 && anHeight  > 0)
            {
                PdfCosDictionary _page = annotationDictionary[PdfNames.P] as PdfCosDictionary;
                if (_page == null)
                {
                    return;
                }
                // Without a page nothing is drawn. Resources are looked up on the page, then
                // inherited up its parent chain. If none are found, an empty dictionary is
                // attached to the page.
                PdfCosDictionary _resources =  _page[PdfNames.Resources] as PdfCosDictionary;
                if (_resources == null)
                {
                    PdfCosDictionary _parent =  _page;
                    PdfCosDictionary _tempRes = _parent[PdfNames.Resources] as PdfCosDictionary;
                    while (_tempRes == null)
                    {
                        _parent = _parent[PdfNames.Parent] as PdfCosDictionary;
                        if (_parent == null)
                        {
                            break;
                        }                        
                        _tempRes = _parent[PdfNames.Resources] as PdfCosDictionary;
                    }
                    if(_tempRes == null)
                    {
                        _resources = new PdfCosDictionary();
                        _page[PdfNames.Resources] = _resources;
                    }
                    else
                    {
                        _resources = _tempRes;
                    }
                }                
                // The XObject dictionary is created on the resources chosen above when absent.
                // Those resources may be an ancestor's shared dictionary rather than the page's
                // own.
                PdfCosDictionary _xobjects =  _resources[PdfNames.XObject] as PdfCosDictionary;
                if (_xobjects == null)
                {
                    _xobjects = new PdfCosDictionary();
                    _resources[PdfNames.XObject] = _xobjects;
                }

                double[] _matrixVector = null;
                PdfMatrix _matrix = new PdfMatrix();
                // A Matrix shorter than six numbers is padded with zeros and written back to the
                // form. Example: [2 0 0 2] becomes [2 0 0 2 0 0]. Entries past the sixth are
                // ignored, and without a Matrix the default PdfMatrix is used.
                PdfCosArray _formMatrix =  _form[PdfNames.Matrix] as PdfCosArray;
                if (_formMatrix != null)
                {
                    _matrixVector = _formMatrix.ExitVector();
                    if (_matrixVector.Length < 6)
                    {
                        double[] _tempMatrixVector;
                        _tempMatrixVector = new double[6];
                        Array.Copy(_matrixVector, _tempMatrixVector, _matrixVector.Length);
                        _matrixVector = _tempMatrixVector;
                        _form[PdfNames.Matrix] = new PdfCosArray(_matrixVector);
                    }
                    _matrix = new PdfMatrix(_matrixVector[0], _matrixVector[1], _matrixVector[2], _matrixVector[3], _matrixVector[4], _matrixVector[5]);
                }
                PdfCosArray _bBoxArray =  _form[PdfNames.BBox] as PdfCosArray;
                // A missing BBox is set to the unit square [0 0 1 1] on the form itself.
                if (_bBoxArray == null)
                {
                    _bBoxArray = new PdfCosArray(new double[] { 0, 0, 1, 1 });
                    _form[PdfNames.BBox] = _bBoxArray;
                }
                double[] _bBoxVector = _bBoxArray.ExitVector();
                // The BBox is mapped through the form matrix, so the scale below fits the
                // transformed box to the annotation rectangle.
                _bBoxVector = _matrix.TransformRectangle(_bBoxVector[0], _bBoxVector[1], _bBoxVector[2], _bBoxVector[3]);

                // The scale makes the transformed box fill the rectangle; a zero-width or
                // zero-height box gives scale 0 instead of dividing by zero. Example: box [0 0 100
                // 20] with the identity matrix and the Rect above gives xscale 0.5, yscale 1,
                // xOffset 50 and yOffset 180.
                double xscale = _bBoxVector[2] == _bBoxVector[0] ? 0 : anWidth / (_bBoxVector[2] - _bBoxVector[0]);
                double yscale = _bBoxVector[3] == _bBoxVector[1] ? 0 : anHeight / (_bBoxVector[3] - _bBoxVector[1]);
                double xOffset = x - _bBoxVector[0] * xscale;
                double yOffset = y - _bBoxVector[1] * yscale;

                // Operators are appended at the end of resourceStream whatever its current
                // position, so the stream must support seeking. The placement matrix written is
                // the scale and offset computed above, between the two CloneMenu strings.
                resourceStream.Seek(0, SeekOrigin.End);
                ViewInfo.CloneMenu(resourceStream, VectorContext.CloneMenu(23953));
                ViewInfo.BatchBuild(resourceStream, new double[] { xscale, 0, 0, yscale, xOffset, yOffset });
                ViewInfo.CloneMenu(resourceStream, VectorContext.CloneMenu(23958));
                // Picks the first unused XObject name: the CloneMenu(23967) prefix plus 1, 2 and
                // so on. Example: with prefix+1 and prefix+2 already taken, prefix+3 is used. The
                // form is then registered under that name so the reference written to the stream
                // resolves.
                int xobjinstance = 1;
                string _xobjInstCode = VectorContext.CloneMenu(23967) + xobjinstance.ToString();
                while (_xobjects[_xobjInstCode] != null)
                {
                    xobjinstance++;
                    _xobjInstCode = VectorContext.CloneMenu(23967) + xobjinstance;
                }
                ViewInfo.CloneMenu(resourceStream, (_xobjInstCode + VectorContext.CloneMenu(23974)));
                _xobjects[_xobjInstCode] = _form;
            }
        }

        /// <summary>
        /// Load annotation.
        /// </summary>
        /// <param name="annotation">Annotation.</param>
        /// <param name="annotationDictionary">Annotation dictionary.</param>
        /// <param name="resourceStream">Resource stream.</param>
        /// <param name="skipEmptyFields">Skip empty text fields without background and border colors.</param>
        /// <param name="inlineContent">Write the form content inline instead of referencing it.</param>
        internal static void EnableMethod(PdfAnnotation annotation, PdfCosDictionary annotationDictionary, Stream resourceStream, bool skipEmptyFields, bool inlineContent)
        {
            // Same skip rule as OpenAddin: text fields with no value and no MK BG or BC array are
            // not drawn.
            if (skipEmptyFields)
            {
                string _ft = "";
                bool _isParent = false;
                if (annotationDictionary[PdfNames.FT] != null)
                {
                    _ft = annotationDictionary.GetKeyValueAsString(PdfNames.FT, "");
                }
                else
                {
                    PdfCosDictionary _parent =  annotationDictionary[PdfNames.Parent] as PdfCosDictionary;
                    if (_parent != null)
                    {
                        _ft = _parent.GetKeyValueAsString(PdfNames.FT, "");
                        _isParent = true;
                    }
                }
                if (_ft == VectorContext.CloneMenu(23690))
                {
                    string _v = "";
                    if (annotationDictionary[PdfNames.V] != null)
                    {
                        _v = annotationDictionary.GetKeyValueAsString(PdfNames.V, "");
                        if (_v == "" && _isParent)
                        {
                            _v = (annotationDictionary[PdfNames.Parent] as PdfCosDictionary).GetKeyValueAsString(PdfNames.V, "");
                        }
                    }
                    else if (_isParent)
                    {
                        _v = (annotationDictionary[PdfNames.Parent] as PdfCosDictionary).GetKeyValueAsString(PdfNames.V, "");
                    }
                    if (_v == "")
                    {
                        PdfCosDictionary _mk =  annotationDictionary[PdfNames.MK] as PdfCosDictionary;
                        if (_mk == null)
                        {
                            return;
                        }
                        PdfCosArray _bg = _mk[PdfNames.BG] as PdfCosArray;
                        PdfCosArray _bc =  _mk[PdfNames.BC] as PdfCosArray;
                        if (_bg == null && _bc == null)
                        {
                            return;
                        }
                    }                                        
                }
            }
            PdfCosArray _rect =  annotationDictionary[PdfNames.Rect] as PdfCosArray;
            if (_rect == null || _rect.Length != 4)
            {
                return;
            }
            // Corners are normalised exactly as in OpenAddin.
            double x1 =  _rect.GetElementAsNumber(0);
            double y1 = _rect.GetElementAsNumber(1);
            double x2 = _rect.GetElementAsNumber(2);
            double y2 = _rect.GetElementAsNumber(3);
            double x = Math.Min(x1, x2);
            double y = Math.Min(y1, y2);
            double anWidth = Math.Abs(x2 - x1);
            double anHeight = Math.Abs(y2 - y1);
            // The flag passed on is the inverse of inlineContent, so an inline request passes
            // false if JoinReference has to call FreeForm.
            PdfCosStream _form = JoinReference(annotation, annotationDictionary, !inlineContent);
            if (_form != null && anWidth  > 0 && anHeight  > 0)
            {
                PdfCosDictionary _page = annotationDictionary[PdfNames.P] as PdfCosDictionary;
                if (_page == null)
                {
                    return;
                }
                // Resources are looked up on the page and then up its Parent chain, as in
                // OpenAddin; an empty dictionary is attached to the page when none is found.
                PdfCosDictionary _resources =  _page[PdfNames.Resources] as PdfCosDictionary;
                if (_resources == null)
                {
                    PdfCosDictionary _parent =  _page;
                    PdfCosDictionary _tempRes = _parent[PdfNames.Resources] as PdfCosDictionary;
                    while (_tempRes == null)
                    {
                        _parent = _parent[PdfNames.Parent] as PdfCosDictionary;
                        if (_parent == null)
                        {
                            break;
                        }
                        _tempRes = _parent[PdfNames.Resources] as PdfCosDictionary;
                    }
                    if (_tempRes == null)
                    {
                        _resources = new PdfCosDictionary();
                        _page[PdfNames.Resources] = _resources;
                    }
                    else
                    {
                        _resources = _tempRes;
                    }
                }
                PdfCosDictionary _xobjects =  _resources[PdfNames.XObject] as PdfCosDictionary;
                if (_xobjects == null)
                {
                    _xobjects = new PdfCosDictionary();
                    _resources[PdfNames.XObject] = _xobjects;
                }

                double[] _matrixVector = null;
                PdfMatrix _matrix = new PdfMatrix();
                // Matrix padding, the default BBox and the scale and offset follow OpenAddin step
                // for step.
                PdfCosArray _formMatrix =  _form[PdfNames.Matrix] as PdfCosArray;
                if (_formMatrix != null)
                {
                    _matrixVector = _formMatrix.ExitVector();
                    if (_matrixVector.Length < 6)
                    {
                        double[] _tempMatrixVector;
                        _tempMatrixVector = new double[6];
                        Array.Copy(_matrixVector, _tempMatrixVector, _matrixVector.Length);
                        _matrixVector = _tempMatrixVector;
                        _form[PdfNames.Matrix] = new PdfCosArray(_matrixVector);
                    }
                    _matrix = new PdfMatrix(_matrixVector[0], _matrixVector[1], _matrixVector[2], _matrixVector[3], _matrixVector[4], _matrixVector[5]);
                }
                PdfCosArray _bBoxArray =  _form[PdfNames.BBox] as PdfCosArray;
                if (_bBoxArray == null)
                {
                    _bBoxArray = new PdfCosArray(new double[] { 0, 0, 1, 1 });
                    _form[PdfNames.BBox] = _bBoxArray;
                }
                double[] _bBoxVector = _bBoxArray.ExitVector();
                _bBoxVector = _matrix.TransformRectangle(_bBoxVector[0], _bBoxVector[1], _bBoxVector[2], _bBoxVector[3]);

                double xscale = _bBoxVector[2] == _bBoxVector[0] ? 0 : anWidth / (_bBoxVector[2] - _bBoxVector[0]);
                double yscale = _bBoxVector[3] == _bBoxVector[1] ? 0 : anHeight / (_bBoxVector[3] - _bBoxVector[1]);
                double xOffset = x - _bBoxVector[0] * xscale;
                double yOffset = y - _bBoxVector[1] * yscale;

                // The placement matrix is appended at the end of the stream, as in OpenAddin.
                resourceStream.Seek(0, SeekOrigin.End);
                ViewInfo.CloneMenu(resourceStream, VectorContext.CloneMenu(23953));
                ViewInfo.BatchBuild(resourceStream, new double[] { xscale, 0, 0, yscale, xOffset, yOffset });
                ViewInfo.CloneMenu(resourceStream, VectorContext.CloneMenu(23958));
                // Inline drawing needs both inlineContent and an entry under
                // PdfCustomNames.rootHandler on the form. Otherwise the form is referenced as an
                // XObject, as in OpenAddin.
                if (inlineContent == true && _form[(PdfCosName)PdfCustomNames.rootHandler] != null)
                {
                    // The scale was fitted to the BBox after it had gone through the form matrix,
                    // so when PdfMatrix.LoadDomain is false that same matrix is written before the
                    // inline content, followed by the CloneMenu(23987) string.
                    if (_matrix.LoadDomain == false)
                    {
                        ViewInfo.BatchBuild(resourceStream, new double[] { _matrix.M11, _matrix.M12, _matrix.M21, _matrix.M22, _matrix.TX, _matrix.TY });
                        ViewInfo.CloneMenu(resourceStream, VectorContext.CloneMenu(23987));
                    }
                    // The decoded form content is copied into resourceStream, and the form's Font
                    // resources are merged into the page resources so the font names used by that
                    // content resolve there. Page fonts with the same names are overwritten.
                    _form.DecodedStream.WriteTo(resourceStream);
                    PdfCosDictionary _fonts = _resources[PdfNames.Font] as PdfCosDictionary;
                    if (_fonts == null)
                    {
                        _fonts = new PdfCosDictionary();
                        _resources[PdfNames.Font] = _fonts;
                    }
                    PdfCosDictionary _tempFonts =  ( _form[PdfNames.Resources] as PdfCosDictionary)[PdfNames.Font] as PdfCosDictionary;
                    foreach (string key in _tempFonts.Keys)
                    {
                        _fonts[key] = _tempFonts[key];
                    }
                }
                else
                {
                    // Reference path: the same free-name search as OpenAddin, with the
                    // CloneMenu(23996) suffix written after the name.
                    int xobjinstance = 1;
                    string _xobjInstCode = VectorContext.CloneMenu(23967) + xobjinstance.ToString();
                    while (_xobjects[_xobjInstCode] != null)
                    {
                        xobjinstance++;
                        _xobjInstCode = VectorContext.CloneMenu(23967) + xobjinstance;
                    }
                    ViewInfo.CloneMenu(resourceStream, (_xobjInstCode + VectorContext.CloneMenu(23996)));
                    _xobjects[_xobjInstCode] = _form;
                }
                // Runs on both paths, after the inline bytes or after the XObject reference.
                ViewInfo.CloneMenu(resourceStream, VectorContext.CloneMenu(24005));
            }            
        }
        #endregion Common methods
    }
}
