/*
 * Reads and reshapes PDF form fields held as COS dictionaries, and draws widget appearances into
 * page content. FreeDialog and EnableMenu build or split field and widget nodes. NavigateMenuItem,
 * OrderMenuItem and QuoteSolution resolve inherited values, fonts and full names by walking Parent
 * links. ExtractDisk walks a Kids tree and hands each terminal dictionary to RebuildToolbar, which
 * picks a PdfField subclass through GetFieldType. RemoveStream swaps fonts through a caller-owned
 * cache table. AttachDatabase and ExtractMethod first get a form stream from SplitTextFile, then
 * append drawing operators to an output stream and register the form in the page's XObject
 * resources.
 */
namespace MivaFen.Xamarin.Android {
    
    
    /// <summary>
    /// Holds only static helpers, and the constructor sets nothing, so no state is shared between
    /// calls except the dictionaries and cache tables that callers pass in.
    /// </summary>
    internal class AssemblyProvider {
        
        public AssemblyProvider() {
        }
        
        /// <summary>
        /// Returns the widget annotation for a field. A dictionary with no Kids array, whose
        /// subtype matches and whose field type is empty, is already a widget, so it is returned as
        /// is. In every other case a fresh widget is added to the Kids array, which is created
        /// first when the field has none.
        /// </summary>
        internal static MivaFen.Core.Cos.PdfCosDictionary FreeDialog(MivaFen.Core.Cos.PdfCosDictionary fieldDictionary) {
            // Both reads fall back to the empty string when the key is absent, so a dictionary
            // that lacks the field-type key counts as having an empty one in the widget test
            // below.
            string subtype = fieldDictionary.NavigateControl(FunctionResolver.OpenNode(439), "");
            string fieldType = fieldDictionary.NavigateControl(FunctionResolver.OpenNode(23240), "");
            MivaFen.Core.Cos.PdfCosDictionaryContainer widget = null;
            // The as-cast gives null both when Kids is missing and when it holds a non-array
            // value; in the second case the value is later replaced by a new empty array.
            MivaFen.Core.Cos.PdfCosArray kids = fieldDictionary[MivaFen.Core.PdfNames.Kids] as MivaFen.Core.Cos.PdfCosArray;
            if ((kids == null)) {
                if (((subtype == FunctionResolver.OpenNode(12772)) 
                            && (fieldType == ""))) {
                    // The same object is returned, not a copy; the as-cast yields null when the
                    // dictionary is a plain PdfCosDictionary rather than a
                    // PdfCosDictionaryContainer, and that null is what the caller receives.
                    widget = (fieldDictionary as MivaFen.Core.Cos.PdfCosDictionaryContainer);
                    return widget;
                }
            }
            // A Kids array is created only when the field has none, so earlier children stay
            // reachable from the field.
            if ((kids == null)) {
                kids = new MivaFen.Core.Cos.PdfCosArray();
                fieldDictionary[MivaFen.Core.PdfNames.Kids] = kids;
            }
            // The new widget gets Type, Subtype and a Parent link back to the field, so walks that
            // climb Parent from a widget, as in NavigateMenuItem and QuoteSolution, reach the
            // field.
            widget = new MivaFen.Core.Cos.PdfCosDictionaryContainer();
            widget[MivaFen.Core.PdfNames.Type] = MivaFen.Core.PdfNames.Annot;
            widget[MivaFen.Core.PdfNames.Subtype] = MivaFen.Core.PdfNames.Widget;
            widget[MivaFen.Core.PdfNames.Parent] = fieldDictionary;
            kids.Add(widget);
            // Each listed key is moved rather than copied, so afterwards it lives only on the
            // widget; keys absent from the field are skipped. The key read into subtype above is
            // among those moved, so a later read of it on the field finds nothing.
            MoveEntry(FunctionResolver.OpenNode(23810), fieldDictionary, widget);
            MoveEntry(FunctionResolver.OpenNode(439), fieldDictionary, widget);
            MoveEntry(FunctionResolver.OpenNode(23821), fieldDictionary, widget);
            MoveEntry(FunctionResolver.OpenNode(23832), fieldDictionary, widget);
            MoveEntry(FunctionResolver.OpenNode(13138), fieldDictionary, widget);
            MoveEntry(FunctionResolver.OpenNode(23839), fieldDictionary, widget);
            MoveEntry(FunctionResolver.OpenNode(23846), fieldDictionary, widget);
            MoveEntry(FunctionResolver.OpenNode(463), fieldDictionary, widget);
            MoveEntry(FunctionResolver.OpenNode(23853), fieldDictionary, widget);
            MoveEntry(FunctionResolver.OpenNode(23860), fieldDictionary, widget);
            MoveEntry(FunctionResolver.OpenNode(820), fieldDictionary, widget);
            return widget;
        }
        
        /// <summary>
        /// The value is read before the source entry is cleared, so the target still receives it; a
        /// null read means absent and leaves both dictionaries unchanged.
        /// </summary>
        private static void MoveEntry(string key, MivaFen.Core.Cos.PdfCosDictionary source, MivaFen.Core.Cos.PdfCosDictionary target) {
            MivaFen.Core.Cos.PdfCosObject value = source[key];
            if ((value != null)) {
                source[key] = null;
                target[key] = value;
            }
        }
        
        /// <summary>
        /// Returns the first non-empty string stored under the OpenNode(23867) key, checking the
        /// field and then each ancestor through Parent, or the empty string when none has one.
        /// Example: the field has no value and its parent holds "x", so the loop reads "x" from the
        /// parent, steps to the grandparent and then exits because the value is no longer empty.
        /// </summary>
        internal static string NavigateMenuItem(MivaFen.Core.Cos.PdfCosDictionary fieldDictionary) {
            MivaFen.Core.Cos.PdfCosDictionary parent = fieldDictionary[MivaFen.Core.PdfNames.Parent] as MivaFen.Core.Cos.PdfCosDictionary;
            string value = fieldDictionary.NavigateControl(FunctionResolver.OpenNode(23867), "");
            for (
            ; ((value == "") 
                        && (parent != null)); 
            ) {
                // The parent is read before the self-reference test, so a dictionary whose Parent
                // points to itself is still consulted once before the loop stops.
                value = parent.NavigateControl(FunctionResolver.OpenNode(23867), "");
                MivaFen.Core.Cos.PdfCosObject parentValue = parent[MivaFen.Core.PdfNames.Parent];
                // A dictionary naming itself as Parent ends the climb; without this test the loop
                // would keep reading the same dictionary for as long as the value stays empty.
                if ((parentValue == parent)) {
                    break;
                }
                parent = parentValue as MivaFen.Core.Cos.PdfCosDictionary;
            }
            return value;
        }
        
        /// <summary>
        /// Looks for the font first in the widget's normal appearance resources, then in the
        /// default resources of the widget and its ancestors under three candidate names, and
        /// finally builds a standard Type1 font dictionary for a small set of names. It returns
        /// null when none of these applies.
        /// </summary>
        internal static MivaFen.Core.Cos.PdfCosDictionary OrderMenuItem(MivaFen.Core.Cos.PdfCosDictionary widget, string fontName) {
            MivaFen.Core.Cos.PdfCosDictionary font = null;
            // Each level of AP, then N, then Resources, then Font is checked for null, so a
            // missing or non-dictionary entry at any depth leaves font null and moves the search
            // on to the default resources.
            MivaFen.Core.Cos.PdfCosDictionary appearance = widget[MivaFen.Core.PdfNames.AP] as MivaFen.Core.Cos.PdfCosDictionary;
            if ((appearance != null)) {
                MivaFen.Core.Cos.PdfCosDictionary normalAppearance = appearance[MivaFen.Core.PdfNames.N] as MivaFen.Core.Cos.PdfCosDictionary;
                if ((normalAppearance != null)) {
                    MivaFen.Core.Cos.PdfCosDictionary resources = normalAppearance[MivaFen.Core.PdfNames.Resources] as MivaFen.Core.Cos.PdfCosDictionary;
                    if ((resources != null)) {
                        MivaFen.Core.Cos.PdfCosDictionary fonts = resources[MivaFen.Core.PdfNames.Font] as MivaFen.Core.Cos.PdfCosDictionary;
                        if ((fonts != null)) {
                            font = fonts[fontName] as MivaFen.Core.Cos.PdfCosDictionary;
                        }
                    }
                }
            }
            // The requested name is tried first, then two fixed alternatives, so a font under the
            // requested name on any ancestor wins over an alternative held on the widget itself.
            string[] fontNames = new string[] {
                    fontName,
                    FunctionResolver.OpenNode(23874),
                    FunctionResolver.OpenNode(23885)};
            // i indexes fontNames, and found becomes true once any dictionary in any walk has been
            // checked without a hit.
            int i = 0;
            bool found = false;
            // The body runs at least once, so a font already found in the appearance resources
            // exits here on the first pass without any Parent walk.
            do {
                MivaFen.Core.Cos.PdfCosDictionary currentObj = widget;
                if ((font == null)) {
                    // A fresh visited set is used for each candidate name; a Parent cycle stops
                    // that walk instead of repeating forever.
                    System.Collections.Generic.HashSet<MivaFen.Core.Cos.PdfCosDictionary> visited = new System.Collections.Generic.HashSet<MivaFen.Core.Cos.PdfCosDictionary>();
                    for (
                    ; (currentObj != null); 
                    ) {
                        if (!visited.Add(currentObj)) {
                            break;
                        }
                        MivaFen.Core.Cos.PdfCosDictionary dr = currentObj[MivaFen.Core.PdfNames.DR] as MivaFen.Core.Cos.PdfCosDictionary;
                        if ((dr != null)) {
                            MivaFen.Core.Cos.PdfCosDictionary drFonts = dr[MivaFen.Core.PdfNames.Font] as MivaFen.Core.Cos.PdfCosDictionary;
                            if ((drFonts != null)) {
                                // A null result lets the walk go on to the next Parent; a non-null
                                // result ends both loops.
                                font = drFonts.ChangePane(fontNames[i], null);
                            }
                        }
                        if ((font != null)) {
                            break;
                        }
                        // found is set only after the current dictionary missed. A font on the
                        // widget itself under the requested name therefore leaves it false, while
                        // one found on an ancestor, or under an alternative name after a first
                        // walk, leaves it true.
                        currentObj = currentObj[MivaFen.Core.PdfNames.Parent] as MivaFen.Core.Cos.PdfCosDictionary;
                        found = true;
                    }
                }
                if ((font != null)) {
                    break;
                }
                i = (i + 1);
            }
            while ((i != fontNames.Length));
            // The built dictionaries are returned without being stored in any resources, unlike
            // fonts found by the Parent walk.
            if ((font == null)) {
                string name = fontName;
                // These four names, which include both fallback candidates, map to Helvetica with
                // WinAnsiEncoding; the two names checked next map to Courier, and any other name
                // leaves font null.
                if (((name == FunctionResolver.OpenNode(23906)) 
                            || ((name == FunctionResolver.OpenNode(23919)) 
                            || ((name == FunctionResolver.OpenNode(23874)) 
                            || (name == FunctionResolver.OpenNode(23885)))))) {
                    font = new MivaFen.Core.Cos.PdfCosDictionaryContainer();
                    font[MivaFen.Core.PdfNames.Type] = MivaFen.Core.PdfNames.Font;
                    font[MivaFen.Core.PdfNames.Subtype] = MivaFen.Core.PdfNames.Type1;
                    font[MivaFen.Core.PdfNames.Encoding] = MivaFen.Core.PdfNames.WinAnsiEncoding;
                    font[MivaFen.Core.PdfNames.BaseFont] = MivaFen.Core.PdfNames.Helvetica;
                }
                else {
                    if (((name == FunctionResolver.OpenNode(23936)) 
                                || (name == FunctionResolver.OpenNode(23947)))) {
                        font = new MivaFen.Core.Cos.PdfCosDictionaryContainer();
                        font[MivaFen.Core.PdfNames.Type] = MivaFen.Core.PdfNames.Font;
                        font[MivaFen.Core.PdfNames.Subtype] = MivaFen.Core.PdfNames.Type1;
                        font[MivaFen.Core.PdfNames.Encoding] = MivaFen.Core.PdfNames.WinAnsiEncoding;
                        font[MivaFen.Core.PdfNames.BaseFont] = MivaFen.Core.PdfNames.Courier;
                    }
                }
            }
            else {
                // A font found by the walk is copied into the widget's own DR Font dictionary
                // under the requested name, creating DR and Font when absent, so a later lookup
                // finds it on the widget without climbing. Example: requested "F1" is missing
                // everywhere and the first alternative is on the parent; the result is stored on
                // the widget as "F1".
                if (found) {
                    MivaFen.Core.Cos.PdfCosDictionary defaultResources = widget[MivaFen.Core.PdfNames.DR] as MivaFen.Core.Cos.PdfCosDictionary;
                    if ((defaultResources == null)) {
                        defaultResources = new MivaFen.Core.Cos.PdfCosDictionary();
                        widget[MivaFen.Core.PdfNames.DR] = defaultResources;
                    }
                    MivaFen.Core.Cos.PdfCosDictionary resourceFonts = defaultResources[MivaFen.Core.PdfNames.Font] as MivaFen.Core.Cos.PdfCosDictionary;
                    if ((resourceFonts == null)) {
                        resourceFonts = new MivaFen.Core.Cos.PdfCosDictionary();
                        defaultResources[MivaFen.Core.PdfNames.Font] = resourceFonts;
                    }
                    resourceFonts[fontName] = font;
                }
            }
            return font;
        }
        
        /// <summary>
        /// Builds a standalone copy of the widget with inherited entries merged in and a full
        /// dotted name in T, climbing Parent until root or a repeated dictionary. It returns null
        /// for a null widget, and also when no level below root holds a non-empty value under the
        /// OpenNode(23240) key.
        /// </summary>
        internal static MivaFen.Core.Cos.PdfCosDictionary QuoteSolution(MivaFen.Core.Cos.PdfCosDictionary widget, MivaFen.Core.Cos.PdfCosDictionary root) {
            if ((widget == null)) {
                return null;
            }
            MivaFen.Core.Cos.PdfCosDictionaryContainer projection = new MivaFen.Core.Cos.PdfCosDictionaryContainer(widget);
            // The copy's Parent is cleared so it no longer points into the tree; it may be set
            // again below to a string when an unnamed ancestor is met.
            projection[MivaFen.Core.PdfNames.Parent] = null;
            string name = widget.NavigateControl(FunctionResolver.OpenNode(23575), "");
            string label = widget.NavigateControl(FunctionResolver.OpenNode(23240), "");
            MivaFen.Core.Cos.PdfCosDictionary currentCheck = widget[MivaFen.Core.PdfNames.Parent] as MivaFen.Core.Cos.PdfCosDictionary;
            System.Collections.Generic.HashSet<MivaFen.Core.Cos.PdfCosDictionary> visited = new System.Collections.Generic.HashSet<MivaFen.Core.Cos.PdfCosDictionary>();
            for (
            ; (currentCheck != null); 
            ) {
                visited.Add(currentCheck);
                // root ends the climb before anything is read from it, so root's name and entries
                // never enter the result.
                if ((currentCheck == root)) {
                    break;
                }
                if ((label == "")) {
                    label = currentCheck.NavigateControl(FunctionResolver.OpenNode(23240), "");
                }
                // Example: the widget holds "c", its parent "b" and the grandparent "a", whose
                // Parent is root. The name grows from "c" to "b"+sep+"c" and then
                // "a"+sep+"b"+sep+"c", where sep is the OpenNode(23964) string.
                string name2 = currentCheck.NavigateControl(FunctionResolver.OpenNode(23575), "");
                if ((name2 == "")) {
                    // An unnamed ancestor gets a fresh GUID in the full name, and the copy's
                    // Parent becomes a string holding that GUID; with several unnamed ancestors,
                    // the one highest in the walk decides the final Parent string.
                    name2 = System.Guid.NewGuid().ToString();
                    projection[MivaFen.Core.PdfNames.Parent] = new MivaFen.Core.Cos.PdfCosString(name2);
                }
                name = ((name != "") 
                            ? (name2 + (FunctionResolver.OpenNode(23964) + name))
                            : name2);
                string[] pKeys = currentCheck.Keys;
                for (int keyIndex = 0; (keyIndex 
                            < pKeys.Length); keyIndex = (keyIndex + 1)) {
                    string k = pKeys[keyIndex];
                    // The two keys excluded here are never copied from ancestors.
                    if (((k != FunctionResolver.OpenNode(23967)) 
                                && (k != FunctionResolver.OpenNode(23978)))) {
                        // Levels are visited nearest first, so the closest ancestor's value fills
                        // a missing entry and farther ones cannot replace it; values are added
                        // through SortProject rather than assigned as they are.
                        if ((projection[k] == null)) {
                            projection[k] = currentCheck[k].SortProject();
                        }
                        else {
                            // An entry already present is not replaced, but when the key is the
                            // OpenNode(23839) one or the ancestor has AA, the ancestor's AA
                            // entries are written into the copy's AA. Each write overwrites an
                            // entry of the same name, so a farther ancestor's action replaces a
                            // nearer one's.
                            if (((k == FunctionResolver.OpenNode(23839)) 
                                        || (currentCheck[MivaFen.Core.PdfNames.AA] != null))) {
                                MivaFen.Core.Cos.PdfCosDictionary aaDict = projection[MivaFen.Core.PdfNames.AA] as MivaFen.Core.Cos.PdfCosDictionary;
                                if ((aaDict == null)) {
                                    aaDict = new MivaFen.Core.Cos.PdfCosDictionary();
                                }
                                MivaFen.Core.Cos.PdfCosDictionary aaObj = currentCheck[MivaFen.Core.PdfNames.AA] as MivaFen.Core.Cos.PdfCosDictionary;
                                string[] aaKeys = aaObj.Keys;
                                for (int j = 0; (j 
                                            < aaKeys.Length); j = (j + 1)) {
                                    string ak = aaKeys[j];
                                    aaDict[ak] = aaObj[ak].SortProject();
                                }
                                // A newly made AA dictionary is attached only if it received
                                // entries, so an empty AA is never added to the copy.
                                if ((aaDict.Count > 0)) {
                                    projection[MivaFen.Core.PdfNames.AA] = aaDict;
                                }
                            }
                        }
                    }
                }
                currentCheck = currentCheck[MivaFen.Core.PdfNames.Parent] as MivaFen.Core.Cos.PdfCosDictionary;
                // Stepping onto an already visited dictionary ends the walk; a null Parent also
                // ends it through the loop test.
                if (visited.Contains(currentCheck)) {
                    currentCheck = null;
                }
            }
            // The label only gates the result: it is gathered up the chain but never written into
            // the copy.
            if ((label != "")) {
                projection[MivaFen.Core.PdfNames.T] = new MivaFen.Core.Cos.PdfCosString(name);
            }
            else {
                projection = null;
            }
            return projection;
        }
        
        /// <summary>
        /// Recursively walks an array of field dictionaries and adds one PdfField to cache for each
        /// terminal node; entries that are not dictionaries are skipped. flag is passed unchanged
        /// to RebuildToolbar as its second flag, and the first flag is always false.
        /// </summary>
        internal static void ExtractDisk(MivaFen.Core.Cos.PdfCosArray source, MivaFen.Forms.PdfFieldCollection cache, bool flag) {
            int i = 0;
            for (
            ; (i 
                        < source.Length); 
            ) {
                MivaFen.Core.Cos.PdfCosDictionary kidsObj = source[i] as MivaFen.Core.Cos.PdfCosDictionary;
                if ((kidsObj != null)) {
                    MivaFen.Core.Cos.PdfCosArray kids = kidsObj[MivaFen.Core.PdfNames.Kids] as MivaFen.Core.Cos.PdfCosArray;
                    // Only the first kid decides whether the children are fields or widgets.
                    // Example: Kids [w1, w2], where w1 has the OpenNode(12772) subtype and no
                    // name, produces one PdfField for the parent itself; if w1 has a name, the
                    // walk recurses into [w1, w2].
                    bool hasChildFields = ((kids != null) 
                                && (kids.Length != 0));
                    if (hasChildFields) {
                        MivaFen.Core.Cos.PdfCosDictionary childWidget = kids[0] as MivaFen.Core.Cos.PdfCosDictionary;
                        if ((childWidget != null)) {
                            string childSub = childWidget.NavigateControl(FunctionResolver.OpenNode(439), "");
                            string childPartialName = childWidget.NavigateControl(FunctionResolver.OpenNode(23575), "");
                            if ((childSub == FunctionResolver.OpenNode(12772))) {
                                if ((childPartialName.Length 
                                            == 0)) {
                                    hasChildFields = false;
                                }
                            }
                        }
                        else {
                            // A first kid that is not a dictionary also marks the node as
                            // terminal, so the node itself becomes the field.
                            hasChildFields = false;
                        }
                    }
                    if (hasChildFields) {
                        ExtractDisk(kids, cache, flag);
                    }
                    else {
                        MivaFen.Forms.PdfField field = RebuildToolbar(kidsObj, false, flag);
                        cache.RebuildToolbar(field);
                    }
                }
                i = (i + 1);
            }
        }
        
        /// <summary>
        /// Splits the name held under the OpenNode(23575) key at '.' and builds a chain of new
        /// parent nodes above the dictionary, returning the topmost. Example: "a.b.c" sets T "c" on
        /// the dictionary, links it under a new node with T "b", links that under a new node with T
        /// "a", and returns the "a" node.
        /// </summary>
        internal static MivaFen.Core.Cos.PdfCosDictionary EnableMenu(MivaFen.Core.Cos.PdfCosDictionary fieldDictionary) {
            string nameVal = fieldDictionary.NavigateControl(FunctionResolver.OpenNode(23575), "");
            string[] nameParts = nameVal.Split(new char[] {
                        '.'});
            MivaFen.Core.Cos.PdfCosDictionary currentWidgetSourceObject = fieldDictionary;
            // The dictionary's T is always rewritten to the last segment; a name without dots
            // makes the loop run zero times, and the dictionary itself is returned with T equal to
            // the whole name.
            fieldDictionary[MivaFen.Core.PdfNames.T] = new MivaFen.Core.Cos.PdfCosString(nameParts[(nameParts.Length - 1)]);
            for (int i = (nameParts.Length - 2); (i 
                        >= 0); i = (i - 1)) {
                MivaFen.Core.Cos.PdfCosDictionaryContainer intermediate = new MivaFen.Core.Cos.PdfCosDictionaryContainer();
                intermediate[MivaFen.Core.PdfNames.T] = new MivaFen.Core.Cos.PdfCosString(nameParts[i]);
                // Each step overwrites the child's Parent and gives the new node a one-element
                // Kids array. The topmost node gets no Parent, so the caller must attach it.
                currentWidgetSourceObject[MivaFen.Core.PdfNames.Parent] = intermediate;
                MivaFen.Core.Cos.PdfCosArray kids = new MivaFen.Core.Cos.PdfCosArray();
                kids.Add(currentWidgetSourceObject);
                intermediate[MivaFen.Core.PdfNames.Kids] = kids;
                currentWidgetSourceObject = intermediate;
            }
            return currentWidgetSourceObject;
        }
        
        /// <summary>
        /// Reads name, type and the flags integer (default 0) from the dictionary to choose the
        /// PdfField subclass. The dictionary passed in, not its parent, is what the new field
        /// wraps.
        /// </summary>
        internal static MivaFen.Forms.PdfField RebuildToolbar(MivaFen.Core.Cos.PdfCosDictionary fieldDictionary, bool firstFlag, bool secondFlag) {
            string name = fieldDictionary.NavigateControl(FunctionResolver.OpenNode(23575), "");
            string type = fieldDictionary.NavigateControl(FunctionResolver.OpenNode(23240), "");
            int flags = fieldDictionary.PublishPartition(FunctionResolver.OpenNode(23993), 0);
            MivaFen.Forms.PdfFieldType fieldType = GetFieldType(type, flags);
            // When the type is unknown, name, type and flags are all taken from the direct parent,
            // one level only. The parent's name then replaces the dictionary's own name even if it
            // is empty.
            if ((fieldType == MivaFen.Forms.PdfFieldType.Unknown)) {
                if ((fieldDictionary[MivaFen.Core.PdfNames.Parent] != null)) {
                    MivaFen.Core.Cos.PdfCosDictionary parent = fieldDictionary[MivaFen.Core.PdfNames.Parent] as MivaFen.Core.Cos.PdfCosDictionary;
                    if ((parent != null)) {
                        name = parent.NavigateControl(FunctionResolver.OpenNode(23575), "");
                        type = parent.NavigateControl(FunctionResolver.OpenNode(23240), "");
                        flags = parent.PublishPartition(FunctionResolver.OpenNode(23993), 0);
                        fieldType = GetFieldType(type, flags);
                    }
                }
            }
            // The OpenNode(24000) string is replaced with OpenNode(24003) throughout the name, and
            // only then is emptiness tested, so a name that becomes empty after replacement also
            // gets a GUID.
            name = name.Replace(FunctionResolver.OpenNode(24000), FunctionResolver.OpenNode(24003));
            if ((name == "")) {
                name = System.Guid.NewGuid().ToString();
            }
            MivaFen.Forms.PdfField result = null;
            // Every PdfFieldType value that GetFieldType can return has a case here, so result is
            // non-null on return.
            switch (fieldType) {
                case MivaFen.Forms.PdfFieldType.TextBox:
                    result = new MivaFen.Forms.PdfTextBoxField(name, fieldDictionary, firstFlag, secondFlag);
                    break;
                case MivaFen.Forms.PdfFieldType.PushButton:
                    result = new MivaFen.Forms.PdfPushButtonField(name, fieldDictionary, firstFlag, secondFlag);
                    break;
                case MivaFen.Forms.PdfFieldType.CheckBox:
                    result = new MivaFen.Forms.PdfCheckBoxField(name, fieldDictionary, firstFlag, secondFlag);
                    break;
                case MivaFen.Forms.PdfFieldType.RadioButton:
                    result = new MivaFen.Forms.PdfRadioButtonField(name, fieldDictionary, firstFlag, secondFlag);
                    break;
                case MivaFen.Forms.PdfFieldType.ComboBox:
                    result = new MivaFen.Forms.PdfComboBoxField(name, fieldDictionary, firstFlag, secondFlag);
                    break;
                case MivaFen.Forms.PdfFieldType.ListBox:
                    result = new MivaFen.Forms.PdfListBoxField(name, fieldDictionary, firstFlag, secondFlag);
                    break;
                case MivaFen.Forms.PdfFieldType.Signature:
                    result = new MivaFen.Forms.PdfSignatureField(name, fieldDictionary, firstFlag, secondFlag);
                    break;
                case MivaFen.Forms.PdfFieldType.Unknown:
                    result = new MivaFen.Forms.PdfField(name, fieldDictionary, firstFlag, secondFlag);
                    break;
            }
            return result;
        }
        
        /// <summary>
        /// Maps the type string and flag bits to a PdfFieldType: 65536 is 1&lt;&lt;16, 32768 is
        /// 1&lt;&lt;15 and 131072 is 1&lt;&lt;17. The tests are mutually exclusive, so at most one
        /// assignment happens, and an unmatched type stays Unknown.
        /// </summary>
        private static MivaFen.Forms.PdfFieldType GetFieldType(string type, int flags) {
            MivaFen.Forms.PdfFieldType result = MivaFen.Forms.PdfFieldType.Unknown;
            if ((type == FunctionResolver.OpenNode(24006))) {
                result = MivaFen.Forms.PdfFieldType.TextBox;
            }
            if ((type == FunctionResolver.OpenNode(24013))) {
                // For the OpenNode(24013) type: flags 98304 (65536+32768) give PushButton because
                // the push bit is tested first, flags 32768 give RadioButton, and flags 0 give
                // CheckBox.
                if (((flags & 65536) == 65536)) {
                    result = MivaFen.Forms.PdfFieldType.PushButton;
                }
            }
            if ((type == FunctionResolver.OpenNode(24013))) {
                if (((flags & 65536) != 65536)) {
                    if (((flags & 32768) != 32768)) {
                        result = MivaFen.Forms.PdfFieldType.CheckBox;
                    }
                }
            }
            if ((type == FunctionResolver.OpenNode(24013))) {
                if (((flags & 65536) != 65536)) {
                    if (((flags & 32768) == 32768)) {
                        result = MivaFen.Forms.PdfFieldType.RadioButton;
                    }
                }
            }
            if ((type == FunctionResolver.OpenNode(24022))) {
                // For the OpenNode(24022) type, the 131072 bit chooses ComboBox, and its absence
                // chooses ListBox.
                if (((flags & 131072) == 131072)) {
                    result = MivaFen.Forms.PdfFieldType.ComboBox;
                }
            }
            if ((type == FunctionResolver.OpenNode(24022))) {
                if (((flags & 131072) != 131072)) {
                    result = MivaFen.Forms.PdfFieldType.ListBox;
                }
            }
            if ((type == FunctionResolver.OpenNode(24029))) {
                result = MivaFen.Forms.PdfFieldType.Signature;
            }
            return result;
        }
        
        /// <summary>
        /// Returns a substitute font chosen by the category RegistryService.FreeDialog gives for
        /// fontPath, storing substitutes in fontTable so later calls with the same key get the same
        /// object. A null or empty path, or a category other than 1 to 4, returns pdfFont
        /// unchanged.
        /// </summary>
        internal static MivaFen.Graphics.PdfFont RemoveStream(MivaFen.Graphics.PdfFont pdfFont, string fontPath, System.Collections.Generic.Dictionary<string, object> fontTable) {
            MivaFen.Graphics.PdfFont result = pdfFont;
            if (!string.IsNullOrEmpty(fontPath)) {
                int pathType = RegistryService.FreeDialog(fontPath);
                switch (pathType) {
                    case 1:
                        // Category 1 and a standard font: the face picks a resource path, and
                        // faces other than the three listed keep the first path. The loaded
                        // TrueType font is cached under the OpenNode(24103) prefix plus that path.
                        MivaFen.Graphics.PdfStandardFont standardFont = pdfFont as MivaFen.Graphics.PdfStandardFont;
                        if ((standardFont != null)) {
                            string stdPath = FunctionResolver.OpenNode(24038);
                            switch (standardFont.FontFace) {
                                case MivaFen.Graphics.PdfStandardFontFace.Helvetica:
                                    stdPath = FunctionResolver.OpenNode(24038);
                                    break;
                                case MivaFen.Graphics.PdfStandardFontFace.Courier:
                                    stdPath = FunctionResolver.OpenNode(24049);
                                    break;
                                case MivaFen.Graphics.PdfStandardFontFace.TimesRoman:
                                    stdPath = FunctionResolver.OpenNode(24072);
                                    break;
                            }
                            if (fontTable.ContainsKey((FunctionResolver.OpenNode(24103) + stdPath))) {
                                result = (fontTable[(FunctionResolver.OpenNode(24103) + stdPath)] as MivaFen.Graphics.PdfTrueTypeFont);
                                break;
                            }
                            System.IO.Stream stream = MivaFen.Graphics.Fonts.Otf.OtfParser.EnableMenu(stdPath, 0);
                            // If the parser returns no stream, result stays pdfFont and nothing is
                            // cached, so the next call tries to load again.
                            if ((stream != null)) {
                                MivaFen.Graphics.PdfTrueTypeFont ttf = new MivaFen.Graphics.PdfTrueTypeFont(stream, 0, 10, true, true, null);
                                // Only the first font built for a given path is sized from the
                                // caller's font. Later calls return the cached object as it is,
                                // whatever their own size.
                                ttf.Size = pdfFont.Size;
                                stream = null;
                                fontTable[(FunctionResolver.OpenNode(24103) + stdPath)] = ttf;
                                result = ttf;
                            }
                            break;
                        }
                        // Category 1 and a TrueType font whose PrintCommand is true:
                        // UpdateMethod's result is cached under the prefix plus ReplacePath. Any
                        // other font type, or PrintCommand false, keeps pdfFont.
                        MivaFen.Graphics.PdfTrueTypeFont trueTypeFont = pdfFont as MivaFen.Graphics.PdfTrueTypeFont;
                        if (((trueTypeFont == null) 
                                    || !trueTypeFont.PrintCommand)) {
                            break;
                        }
                        if (fontTable.ContainsKey((FunctionResolver.OpenNode(24103) + trueTypeFont.ReplacePath))) {
                            result = (fontTable[(FunctionResolver.OpenNode(24103) + trueTypeFont.ReplacePath)] as MivaFen.Graphics.PdfTrueTypeFont);
                            break;
                        }
                        MivaFen.Graphics.PdfTrueTypeFont otherFont = trueTypeFont.UpdateMethod();
                        fontTable[(FunctionResolver.OpenNode(24103) + trueTypeFont.ReplacePath)] = otherFont;
                        result = otherFont;
                        break;
                    // Categories 2, 3 and 4 keep pdfFont when its ReduceAction is a StubStack.
                    // Otherwise each returns one shared DeviceInfo under its own cache key, built
                    // from a different TemplateProvider field and sized by the first font that
                    // needed it.
                    case 3:
                        if (((pdfFont.ReduceAction != null) 
                                    && (pdfFont.ReduceAction is StubStack))) {
                            result = pdfFont;
                            break;
                        }
                        DeviceInfo firstSubstitute = null;
                        if (fontTable.ContainsKey(FunctionResolver.OpenNode(24114))) {
                            firstSubstitute = (fontTable[FunctionResolver.OpenNode(24114)] as DeviceInfo);
                        }
                        else {
                            firstSubstitute = new DeviceInfo(TemplateProvider.cancelLength, pdfFont.Size);
                            fontTable[FunctionResolver.OpenNode(24114)] = firstSubstitute;
                        }
                        result = firstSubstitute;
                        break;
                    case 4:
                        if (((pdfFont.ReduceAction == null) 
                                    || !(pdfFont.ReduceAction is StubStack))) {
                            DeviceInfo secondSubstitute = null;
                            if (fontTable.ContainsKey(FunctionResolver.OpenNode(24159))) {
                                secondSubstitute = (fontTable[FunctionResolver.OpenNode(24159)] as DeviceInfo);
                            }
                            else {
                                secondSubstitute = new DeviceInfo(TemplateProvider.pathEnabled, pdfFont.Size);
                                fontTable[FunctionResolver.OpenNode(24159)] = secondSubstitute;
                            }
                            result = secondSubstitute;
                        }
                        break;
                    case 2:
                        if (((pdfFont.ReduceAction != null) 
                                    && (pdfFont.ReduceAction is StubStack))) {
                            result = pdfFont;
                        }
                        else {
                            DeviceInfo thirdSubstitute = null;
                            if (fontTable.ContainsKey(FunctionResolver.OpenNode(24206))) {
                                thirdSubstitute = (fontTable[FunctionResolver.OpenNode(24206)] as DeviceInfo);
                            }
                            else {
                                thirdSubstitute = new DeviceInfo(TemplateProvider.nextManager, pdfFont.Size);
                                fontTable[FunctionResolver.OpenNode(24206)] = thirdSubstitute;
                            }
                            result = thirdSubstitute;
                        }
                        break;
                }
            }
            return result;
        }
        
        /// <summary>
        /// Returns the widget's normal appearance as a form stream, or null. If AP is missing and
        /// an annotation is given, annotation.PublishPartition(flag) is called and AP is read
        /// again, so that call must write AP onto this same widget for a result to appear.
        /// </summary>
        internal static MivaFen.Core.Cos.PdfCosStream SplitTextFile(MivaFen.Annotations.PdfAnnotation annotation, MivaFen.Core.Cos.PdfCosDictionary widget, bool flag) {
            MivaFen.Core.Cos.PdfCosStream formStream = null;
            MivaFen.Core.Cos.PdfCosDictionary apDict = widget[MivaFen.Core.PdfNames.AP] as MivaFen.Core.Cos.PdfCosDictionary;
            if (((apDict == null) 
                        && (annotation != null))) {
                annotation.PublishPartition(flag);
                apDict = widget[MivaFen.Core.PdfNames.AP] as MivaFen.Core.Cos.PdfCosDictionary;
            }
            if ((apDict != null)) {
                MivaFen.Core.Cos.PdfCosDictionary normal = apDict[MivaFen.Core.PdfNames.N] as MivaFen.Core.Cos.PdfCosDictionary;
                string appearanceState = widget.GetKeyValueAsString(MivaFen.Core.PdfNames.AS, "");
                // With a non-empty AS, the entry of N named by AS is taken. Example: N holds two
                // state streams and AS names one, so that stream is used. An AS that names nothing
                // in N gives null.
                if (((appearanceState != "") 
                            && (normal != null))) {
                    normal = normal[appearanceState] as MivaFen.Core.Cos.PdfCosDictionary;
                }
                // The result must be a PdfCosStream; an N that is still a dictionary of states,
                // because AS was empty, yields null.
                formStream = (normal as MivaFen.Core.Cos.PdfCosStream);
            }
            if ((formStream != null)) {
                // The Subtype is set on the stream in place, so the widget's own appearance is
                // changed.
                formStream[MivaFen.Core.PdfNames.Subtype] = MivaFen.Core.PdfNames.Form;
            }
            return formStream;
        }
        
        /// <summary>
        /// Appends operators to output that draw the widget's appearance form scaled into its Rect,
        /// and registers the form in the page's XObject resources. When checkEmptyText is set, a
        /// text-type field with no value is drawn only if its MK has a BG or BC array.
        /// </summary>
        internal static void AttachDatabase(MivaFen.Annotations.PdfAnnotation annotation, MivaFen.Core.Cos.PdfCosDictionary widget, System.IO.Stream output, bool checkEmptyText, bool embedContent) {
            if (checkEmptyText) {
                string fieldType = "";
                bool si = false;
                // The field type comes from the widget, or from its direct parent when the widget
                // has no FT; si records that the parent supplied it, which allows the value
                // lookups below to fall back to the parent.
                if ((widget[MivaFen.Core.PdfNames.FT] != null)) {
                    fieldType = widget.GetKeyValueAsString(MivaFen.Core.PdfNames.FT, "");
                }
                else {
                    MivaFen.Core.Cos.PdfCosDictionary parentWidget = widget[MivaFen.Core.PdfNames.Parent] as MivaFen.Core.Cos.PdfCosDictionary;
                    if ((parentWidget != null)) {
                        fieldType = parentWidget.GetKeyValueAsString(MivaFen.Core.PdfNames.FT, "");
                        si = true;
                    }
                }
                // OpenNode(24006) is the same type string that GetFieldType maps to TextBox.
                if ((fieldType == FunctionResolver.OpenNode(24006))) {
                    string fieldValue = "";
                    if ((widget[MivaFen.Core.PdfNames.V] != null)) {
                        fieldValue = widget.GetKeyValueAsString(MivaFen.Core.PdfNames.V, "");
                        if (((fieldValue == "") 
                                    && si)) {
                            MivaFen.Core.Cos.PdfCosDictionary parentForValue = widget[MivaFen.Core.PdfNames.Parent] as MivaFen.Core.Cos.PdfCosDictionary;
                            fieldValue = parentForValue.GetKeyValueAsString(MivaFen.Core.PdfNames.V, "");
                        }
                    }
                    else {
                        if (si) {
                            MivaFen.Core.Cos.PdfCosDictionary parentForValue = widget[MivaFen.Core.PdfNames.Parent] as MivaFen.Core.Cos.PdfCosDictionary;
                            fieldValue = parentForValue.GetKeyValueAsString(MivaFen.Core.PdfNames.V, "");
                        }
                    }
                    if ((fieldValue == "")) {
                        MivaFen.Core.Cos.PdfCosDictionary appearanceCharacteristics = widget[MivaFen.Core.PdfNames.MK] as MivaFen.Core.Cos.PdfCosDictionary;
                        if ((appearanceCharacteristics == null)) {
                            return;
                        }
                        MivaFen.Core.Cos.PdfCosArray backgroundColor = appearanceCharacteristics[MivaFen.Core.PdfNames.BG] as MivaFen.Core.Cos.PdfCosArray;
                        MivaFen.Core.Cos.PdfCosArray borderColor = appearanceCharacteristics[MivaFen.Core.PdfNames.BC] as MivaFen.Core.Cos.PdfCosArray;
                        // MK with neither a background nor a border colour array means nothing
                        // visible to draw for an empty field, so the method returns without
                        // writing.
                        if (((backgroundColor == null) 
                                    && (borderColor == null))) {
                            return;
                        }
                    }
                }
            }
            // A missing Rect, or one with a count other than four, writes nothing.
            MivaFen.Core.Cos.PdfCosArray rectValue = widget[MivaFen.Core.PdfNames.Rect] as MivaFen.Core.Cos.PdfCosArray;
            if ((rectValue == null)) {
                return;
            }
            if ((rectValue.Length != 4)) {
                return;
            }
            double numberVal1 = rectValue.GetElementAsNumber(0);
            double numberVal2 = rectValue.GetElementAsNumber(1);
            double numberVal3 = rectValue.GetElementAsNumber(2);
            double numberVal4 = rectValue.GetElementAsNumber(3);
            // Rect corners may come in any order. Example: [200 700 100 650] gives left 100,
            // bottom 650, width 100 and height 50.
            double elementLeft = System.Math.Min(numberVal1, numberVal3);
            double elementTop = System.Math.Min(numberVal2, numberVal4);
            double widgetW = System.Math.Abs((numberVal3 - numberVal1));
            double widgetH = System.Math.Abs((numberVal4 - numberVal2));
            // The appearance is requested with flag true, and drawing goes ahead only with a
            // stream and a positive width and height; a widget without a page in P is also
            // skipped.
            MivaFen.Core.Cos.PdfCosStream formStream = SplitTextFile(annotation, widget, true);
            if ((((formStream != null) 
                        && (widgetW > 0)) 
                        && (widgetH > 0))) {
                MivaFen.Core.Cos.PdfCosDictionary pageDict = widget[MivaFen.Core.PdfNames.P] as MivaFen.Core.Cos.PdfCosDictionary;
                if ((pageDict == null)) {
                    return;
                }
                // If the page has no Resources, the ones inherited from an ancestor page-tree node
                // are used and changed in place. Only when no ancestor has any are new resources
                // created on the page. Nothing is drawn when P is missing.
                MivaFen.Core.Cos.PdfCosDictionary pageResources = pageDict[MivaFen.Core.PdfNames.Resources] as MivaFen.Core.Cos.PdfCosDictionary;
                if ((pageResources == null)) {
                    MivaFen.Core.Cos.PdfCosDictionary currentPageObj = pageDict;
                    MivaFen.Core.Cos.PdfCosDictionary pageParent = currentPageObj[MivaFen.Core.PdfNames.Resources] as MivaFen.Core.Cos.PdfCosDictionary;
                    for (
                    ; (pageParent == null); 
                    ) {
                        currentPageObj = currentPageObj[MivaFen.Core.PdfNames.Parent] as MivaFen.Core.Cos.PdfCosDictionary;
                        if ((currentPageObj == null)) {
                            break;
                        }
                        pageParent = currentPageObj[MivaFen.Core.PdfNames.Resources] as MivaFen.Core.Cos.PdfCosDictionary;
                    }
                    if ((pageParent == null)) {
                        pageResources = new MivaFen.Core.Cos.PdfCosDictionary();
                        pageDict[MivaFen.Core.PdfNames.Resources] = pageResources;
                    }
                    else {
                        pageResources = pageParent;
                    }
                }
                // An XObject dictionary is created when the resources lack one, so the form can be
                // registered below.
                MivaFen.Core.Cos.PdfCosDictionary resXObject = pageResources[MivaFen.Core.PdfNames.XObject] as MivaFen.Core.Cos.PdfCosDictionary;
                if ((resXObject == null)) {
                    resXObject = new MivaFen.Core.Cos.PdfCosDictionary();
                    pageResources[MivaFen.Core.PdfNames.XObject] = resXObject;
                }
                double[] formMatrix = null;
                MivaFen.Graphics.PdfMatrix ctm = new MivaFen.Graphics.PdfMatrix();
                MivaFen.Core.Cos.PdfCosArray formMatrixObj = formStream[MivaFen.Core.PdfNames.Matrix] as MivaFen.Core.Cos.PdfCosArray;
                // A Matrix shorter than six numbers is padded with zeros and written back to the
                // stream, so the six-element PdfMatrix construction cannot read past the end.
                if ((formMatrixObj != null)) {
                    formMatrix = formMatrixObj.DeleteBuilder();
                    if ((formMatrix.Length < 6)) {
                        double[] m = new double[6];
                        System.Array.Copy(formMatrix, m, formMatrix.Length);
                        formMatrix = m;
                        formStream[MivaFen.Core.PdfNames.Matrix] = new MivaFen.Core.Cos.PdfCosArray(formMatrix);
                    }
                    ctm = new MivaFen.Graphics.PdfMatrix(formMatrix[0], formMatrix[1], formMatrix[2], formMatrix[3], formMatrix[4], formMatrix[5]);
                }
                MivaFen.Core.Cos.PdfCosArray bbox = formStream[MivaFen.Core.PdfNames.BBox] as MivaFen.Core.Cos.PdfCosArray;
                // A missing BBox defaults to [0 0 1 1] and is stored on the stream, so the scaling
                // below always has a box.
                if ((bbox == null)) {
                    bbox = new MivaFen.Core.Cos.PdfCosArray(new double[] {
                                    0,
                                    0,
                                    1,
                                    1});
                    formStream[MivaFen.Core.PdfNames.BBox] = bbox;
                }
                // The box is mapped through the form matrix before scaling. A zero width or height
                // after mapping gives a scale of 0 instead of a division by zero.
                double[] bboxParts = bbox.DeleteBuilder();
                bboxParts = ctm.TransformRectangle(bboxParts[0], bboxParts[1], bboxParts[2], bboxParts[3]);
                double scaleHorizontalRaw = ((bboxParts[2] 
                            == bboxParts[0]) 
                            ? (double)0
                            : (widgetW / (bboxParts[2] 
                                    - bboxParts[0])));
                double scaleVerticalRaw = ((bboxParts[3] 
                            == bboxParts[1]) 
                            ? (double)0
                            : (widgetH / (bboxParts[3] 
                                    - bboxParts[1])));
                // The offsets place the mapped box's lower-left corner on the Rect's lower-left.
                // Example: mapped box [10 5 60 25] and Rect left 100, bottom 650, width 100,
                // height 40 give scales 2 and 2, and offsets 80 and 640.
                double offsetX = (elementLeft 
                            - (bboxParts[0] * scaleHorizontalRaw));
                double offsetY = (elementTop 
                            - (bboxParts[1] * scaleVerticalRaw));
                // The seek moves to the end, so everything written here is appended after existing
                // content; output must support seeking.
                long endPos = output.Seek(0, System.IO.SeekOrigin.End);
                // The written sequence is a fixed prefix, the six matrix numbers, a second fixed
                // string, then the resource name followed by a closing string.
                ActionDictionary.OpenNode(output, FunctionResolver.OpenNode(24269));
                double[] transformMatrix = new double[] {
                        scaleHorizontalRaw,
                        0,
                        0,
                        scaleVerticalRaw,
                        offsetX,
                        offsetY};
                ActionDictionary.NavigateMenuItem(output, transformMatrix);
                ActionDictionary.OpenNode(output, FunctionResolver.OpenNode(24274));
                // The resource name is the OpenNode(24283) prefix plus the first free number from
                // 1. Example: prefix+"1" and prefix+"2" are taken, so prefix+"3" is used. The name
                // is written before the form is stored under it.
                int suffix = 1;
                string initialKey = (FunctionResolver.OpenNode(24283) + suffix);
                string xobjKey = initialKey;
                for (
                ; (resXObject[xobjKey] != null); 
                ) {
                    suffix = (suffix + 1);
                    string newKey = (FunctionResolver.OpenNode(24283) + suffix);
                    xobjKey = newKey;
                }
                ActionDictionary.OpenNode(output, (xobjKey + FunctionResolver.OpenNode(24290)));
                resXObject[xobjKey] = formStream;
            }
        }
        
        /// <summary>
        /// Works like AttachDatabase up to the placement matrix. It then either inlines the form's
        /// content into output or references it as an XObject, and always writes a closing string
        /// after drawing. The appearance is requested with the opposite of embedContent.
        /// </summary>
        internal static void ExtractMethod(MivaFen.Annotations.PdfAnnotation annotation, MivaFen.Core.Cos.PdfCosDictionary widget, System.IO.Stream output, bool checkEmptyText, bool embedContent) {
            if (checkEmptyText) {
                string fieldType = "";
                bool fromParent = false;
                if ((widget[MivaFen.Core.PdfNames.FT] != null)) {
                    fieldType = widget.GetKeyValueAsString(MivaFen.Core.PdfNames.FT, "");
                }
                else {
                    MivaFen.Core.Cos.PdfCosDictionary parentWidget = widget[MivaFen.Core.PdfNames.Parent] as MivaFen.Core.Cos.PdfCosDictionary;
                    if ((parentWidget != null)) {
                        fieldType = parentWidget.GetKeyValueAsString(MivaFen.Core.PdfNames.FT, "");
                        fromParent = true;
                    }
                }
                // Same empty-text test as AttachDatabase, with fromParent marking that the field
                // type came from the direct parent.
                if ((fieldType == FunctionResolver.OpenNode(24006))) {
                    string fieldValue = "";
                    if ((widget[MivaFen.Core.PdfNames.V] != null)) {
                        fieldValue = widget.GetKeyValueAsString(MivaFen.Core.PdfNames.V, "");
                        if (((fieldValue == "") 
                                    && fromParent)) {
                            MivaFen.Core.Cos.PdfCosDictionary parentForValue = widget[MivaFen.Core.PdfNames.Parent] as MivaFen.Core.Cos.PdfCosDictionary;
                            fieldValue = parentForValue.GetKeyValueAsString(MivaFen.Core.PdfNames.V, "");
                        }
                    }
                    else {
                        if (fromParent) {
                            MivaFen.Core.Cos.PdfCosDictionary parentForValue = widget[MivaFen.Core.PdfNames.Parent] as MivaFen.Core.Cos.PdfCosDictionary;
                            fieldValue = parentForValue.GetKeyValueAsString(MivaFen.Core.PdfNames.V, "");
                        }
                    }
                    if ((fieldValue == "")) {
                        MivaFen.Core.Cos.PdfCosDictionary appearanceCharacteristics = widget[MivaFen.Core.PdfNames.MK] as MivaFen.Core.Cos.PdfCosDictionary;
                        if ((appearanceCharacteristics == null)) {
                            return;
                        }
                        MivaFen.Core.Cos.PdfCosArray backgroundColor = appearanceCharacteristics[MivaFen.Core.PdfNames.BG] as MivaFen.Core.Cos.PdfCosArray;
                        MivaFen.Core.Cos.PdfCosArray borderColor = appearanceCharacteristics[MivaFen.Core.PdfNames.BC] as MivaFen.Core.Cos.PdfCosArray;
                        if (((backgroundColor == null) 
                                    && (borderColor == null))) {
                            return;
                        }
                    }
                }
            }
            MivaFen.Core.Cos.PdfCosArray rectArray = widget[MivaFen.Core.PdfNames.Rect] as MivaFen.Core.Cos.PdfCosArray;
            if ((rectArray == null)) {
                return;
            }
            if ((rectArray.Length != 4)) {
                return;
            }
            double rectArr1 = rectArray.GetElementAsNumber(0);
            double rectArr2 = rectArray.GetElementAsNumber(1);
            double rectArr3 = rectArray.GetElementAsNumber(2);
            double rectArr4 = rectArray.GetElementAsNumber(3);
            double left = System.Math.Min(rectArr1, rectArr3);
            double bottom = System.Math.Min(rectArr2, rectArr4);
            double width = System.Math.Abs((rectArr3 - rectArr1));
            double height = System.Math.Abs((rectArr4 - rectArr2));
            MivaFen.Core.Cos.PdfCosStream formStream = SplitTextFile(annotation, widget, !embedContent);
            if ((((formStream != null) 
                        && (width > 0)) 
                        && (height > 0))) {
                MivaFen.Core.Cos.PdfCosDictionary pageDict = widget[MivaFen.Core.PdfNames.P] as MivaFen.Core.Cos.PdfCosDictionary;
                if ((pageDict == null)) {
                    return;
                }
                // Resources are taken from the page, else from the nearest ancestor that has them,
                // which is then changed in place. New resources are put on the page only when no
                // ancestor has any.
                MivaFen.Core.Cos.PdfCosDictionary pageResources = pageDict[MivaFen.Core.PdfNames.Resources] as MivaFen.Core.Cos.PdfCosDictionary;
                if ((pageResources == null)) {
                    MivaFen.Core.Cos.PdfCosDictionary currentParentSearch = pageDict;
                    MivaFen.Core.Cos.PdfCosDictionary parentResPage = currentParentSearch[MivaFen.Core.PdfNames.Resources] as MivaFen.Core.Cos.PdfCosDictionary;
                    for (
                    ; (parentResPage == null); 
                    ) {
                        currentParentSearch = currentParentSearch[MivaFen.Core.PdfNames.Parent] as MivaFen.Core.Cos.PdfCosDictionary;
                        if ((currentParentSearch == null)) {
                            break;
                        }
                        parentResPage = currentParentSearch[MivaFen.Core.PdfNames.Resources] as MivaFen.Core.Cos.PdfCosDictionary;
                    }
                    if ((parentResPage == null)) {
                        pageResources = new MivaFen.Core.Cos.PdfCosDictionary();
                        pageDict[MivaFen.Core.PdfNames.Resources] = pageResources;
                    }
                    else {
                        pageResources = parentResPage;
                    }
                }
                MivaFen.Core.Cos.PdfCosDictionary resXObject = pageResources[MivaFen.Core.PdfNames.XObject] as MivaFen.Core.Cos.PdfCosDictionary;
                if ((resXObject == null)) {
                    resXObject = new MivaFen.Core.Cos.PdfCosDictionary();
                    pageResources[MivaFen.Core.PdfNames.XObject] = resXObject;
                }
                // Matrix padding, the default BBox and the box-to-Rect scaling follow the same
                // steps and worked numbers as in AttachDatabase.
                double[] formMatrix = null;
                MivaFen.Graphics.PdfMatrix ctm = new MivaFen.Graphics.PdfMatrix();
                MivaFen.Core.Cos.PdfCosArray formMatrixObj = formStream[MivaFen.Core.PdfNames.Matrix] as MivaFen.Core.Cos.PdfCosArray;
                if ((formMatrixObj != null)) {
                    formMatrix = formMatrixObj.DeleteBuilder();
                    if ((formMatrix.Length < 6)) {
                        double[] paddedMatrix = new double[6];
                        System.Array.Copy(formMatrix, paddedMatrix, formMatrix.Length);
                        formMatrix = paddedMatrix;
                        formStream[MivaFen.Core.PdfNames.Matrix] = new MivaFen.Core.Cos.PdfCosArray(formMatrix);
                    }
                    ctm = new MivaFen.Graphics.PdfMatrix(formMatrix[0], formMatrix[1], formMatrix[2], formMatrix[3], formMatrix[4], formMatrix[5]);
                }
                MivaFen.Core.Cos.PdfCosArray bbox = formStream[MivaFen.Core.PdfNames.BBox] as MivaFen.Core.Cos.PdfCosArray;
                if ((bbox == null)) {
                    bbox = new MivaFen.Core.Cos.PdfCosArray(new double[] {
                                    0,
                                    0,
                                    1,
                                    1});
                    formStream[MivaFen.Core.PdfNames.BBox] = bbox;
                }
                double[] bboxParts = bbox.DeleteBuilder();
                bboxParts = ctm.TransformRectangle(bboxParts[0], bboxParts[1], bboxParts[2], bboxParts[3]);
                double scaleX = ((bboxParts[2] 
                            == bboxParts[0]) 
                            ? (double)0
                            : (width / (bboxParts[2] 
                                    - bboxParts[0])));
                double scaleY = ((bboxParts[3] 
                            == bboxParts[1]) 
                            ? (double)0
                            : (height / (bboxParts[3] 
                                    - bboxParts[1])));
                double offsetX = (left 
                            - (bboxParts[0] * scaleX));
                double offsetY = (bottom 
                            - (bboxParts[1] * scaleY));
                long endPos = output.Seek(0, System.IO.SeekOrigin.End);
                ActionDictionary.OpenNode(output, FunctionResolver.OpenNode(24269));
                double[] transformMatrix = new double[] {
                        scaleX,
                        0,
                        0,
                        scaleY,
                        offsetX,
                        offsetY};
                ActionDictionary.NavigateMenuItem(output, transformMatrix);
                ActionDictionary.OpenNode(output, FunctionResolver.OpenNode(24274));
                // Inlining happens only when embedContent is set and the stream carries the
                // optionsMap custom name; otherwise the XObject path is taken, using the
                // OpenNode(24312) suffix rather than the one AttachDatabase writes.
                if (embedContent) {
                    if ((formStream[(MivaFen.Core.Cos.PdfCosName)MivaFen.Core.PdfCustomNames.optionsMap] != null)) {
                        // When RebuildToolbar on the form matrix is false, that matrix is written
                        // first with the OpenNode(24303) string, so the inlined content is drawn
                        // through both the placement matrix and the form's own matrix.
                        if (!ctm.RebuildToolbar) {
                            ActionDictionary.NavigateMenuItem(output, new double[] {
                                            ctm.M11,
                                            ctm.M12,
                                            ctm.M21,
                                            ctm.M22,
                                            ctm.TX,
                                            ctm.TY});
                            ActionDictionary.OpenNode(output, FunctionResolver.OpenNode(24303));
                        }
                        // The form's decoded content bytes are written straight into output, so
                        // any resource names it uses must resolve in the page's resources; the
                        // font copying below provides that for fonts.
                        formStream.DecodedStream.WriteTo(output);
                        MivaFen.Core.Cos.PdfCosDictionary pageFonts = pageResources[MivaFen.Core.PdfNames.Font] as MivaFen.Core.Cos.PdfCosDictionary;
                        if ((pageFonts == null)) {
                            pageFonts = new MivaFen.Core.Cos.PdfCosDictionary();
                            pageResources[MivaFen.Core.PdfNames.Font] = pageFonts;
                        }
                        MivaFen.Core.Cos.PdfCosDictionary formResources = formStream[MivaFen.Core.PdfNames.Resources] as MivaFen.Core.Cos.PdfCosDictionary;
                        // Each of the form's font entries is copied by reference into the page's
                        // Font dictionary under the same key, replacing any page font already
                        // stored under that key.
                        MivaFen.Core.Cos.PdfCosDictionary formFonts = formResources[MivaFen.Core.PdfNames.Font] as MivaFen.Core.Cos.PdfCosDictionary;
                        string[] fontKeys = formFonts.Keys;
                        for (int i = 0; (i 
                                    < fontKeys.Length); i = (i + 1)) {
                            pageFonts[fontKeys[i]] = formFonts[fontKeys[i]];
                        }
                    }
                    else {
                        int suffix = 1;
                        string initialKey = (FunctionResolver.OpenNode(24283) + suffix);
                        string xobjKey = initialKey;
                        for (
                        ; (resXObject[xobjKey] != null); 
                        ) {
                            suffix = (suffix + 1);
                            string newKey = (FunctionResolver.OpenNode(24283) + suffix);
                            xobjKey = newKey;
                        }
                        ActionDictionary.OpenNode(output, (xobjKey + FunctionResolver.OpenNode(24312)));
                        resXObject[xobjKey] = formStream;
                    }
                }
                else {
                    int suffix = 1;
                    string initialKey = (FunctionResolver.OpenNode(24283) + suffix);
                    string xobjKey = initialKey;
                    for (
                    ; (resXObject[xobjKey] != null); 
                    ) {
                        suffix = (suffix + 1);
                        string newKey = (FunctionResolver.OpenNode(24283) + suffix);
                        xobjKey = newKey;
                    }
                    ActionDictionary.OpenNode(output, (xobjKey + FunctionResolver.OpenNode(24312)));
                    resXObject[xobjKey] = formStream;
                }
                // This closing string is written once on every path that reached the drawing step,
                // after either the inlined content or the XObject reference.
                ActionDictionary.OpenNode(output, FunctionResolver.OpenNode(24321));
            }
        }
    }
}
