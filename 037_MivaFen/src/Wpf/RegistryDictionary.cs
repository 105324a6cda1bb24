/*
 * Builds and reads PDF interactive-form dictionaries through static helpers that share only what
 * callers pass in. ConnectPath recurses through Kids arrays and hands each terminal node to
 * CheckBuilder, whose class choice comes from CloseConnection's test of a type string and flag
 * bits. LoadDisk, GenerateIcon and AttachEmulator climb Parent links to resolve inherited entries,
 * names and fonts, using visited sets or a self-link check against cyclic chains. ConnectTemplate
 * and SelectActivator reshape field trees, and SelectAssistant swaps fonts through a cache the
 * caller owns. ShowDockingPane and GenerateMenuItem append operators to a content stream that
 * place a widget's appearance, found by ReplaceFile, inside its Rect.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Forms;
using System.IO;
using System.Collections.Generic;
using MivaFen.Annotations;
using MivaFen.Graphics;
using System;
using MivaFen.Graphics.Fonts.Otf;


namespace MivaFen.Wpf
{
    /// <summary>
    /// Has no fields, and every member except the empty constructor is static, so calls share no
    /// state beyond the dictionaries, streams and cache the caller passes in.
    /// </summary>
    internal class RegistryDictionary
    {
        public RegistryDictionary()
        {
        }

        /// <summary>
        /// Returns the dictionary that should act as the widget for this field. A field with no
        /// Kids array, whose value under the key from MemoryInfo.BatchBuildMethod(510) equals the
        /// string from MemoryInfo.BatchBuildMethod(13321) and whose 23240-key value is empty or
        /// absent, already serves as both field and widget and comes back unchanged. Every other
        /// field gets a new widget child and hands a fixed set of its entries to it.
        /// </summary>
        internal static PdfCosDictionary ConnectTemplate(PdfCosDictionary handlerHeader)
        {
            // Generate proper hierarchy:
            // Form-Field must be terminal, that is, not have any children
            // Form-Field should have a Widget-Annotation that refers to it as a parent
            PdfCosDictionaryContainer terminalField = null;
            // Both reads default to "", so an absent key and an empty string take the same path in
            // the test below.
            String str = handlerHeader.DetachIcon(MemoryInfo.BatchBuildMethod(510), "");
            String field = handlerHeader.DetachIcon(MemoryInfo.BatchBuildMethod(23240), "");

            PdfCosArray kids = handlerHeader[PdfNames.Kids] as PdfCosArray;
            if(kids == null && str == MemoryInfo.BatchBuildMethod(13321) && field == "")
            {
                // The as-cast yields null when the dictionary is not a PdfCosDictionaryContainer,
                // so this early path can return null.
                terminalField = handlerHeader as PdfCosDictionaryContainer;
                return terminalField;
            }

            // Any Kids array already on the field is replaced by this new one, which holds only
            // the widget, so earlier children are no longer reachable from this node.
            kids = new PdfCosArray();
            handlerHeader[PdfNames.Kids] = kids;

            // The widget gets Type Annot, Subtype Widget and a Parent link back to the field, so
            // the field's inherited entries stay reachable from it.
            terminalField = new PdfCosDictionaryContainer();
            terminalField[PdfNames.Type] = PdfNames.Annot;
            terminalField[PdfNames.Subtype] = PdfNames.Widget;
            terminalField[PdfNames.Parent] = handlerHeader;

            kids.Add(terminalField);

            // Move appearance properties of the Form-Field to child
            RegistryDictionary.BatchBuildMethod(MemoryInfo.BatchBuildMethod(23810), handlerHeader, terminalField);
            // Each call moves one entry from the field to the widget, eleven keys in all. They
            // include the 510-key entry tested above, so afterwards the field no longer carries
            // that value itself. A key the field lacks stays absent on both dictionaries.
            RegistryDictionary.BatchBuildMethod(MemoryInfo.BatchBuildMethod(510), handlerHeader, terminalField);
            RegistryDictionary.BatchBuildMethod(MemoryInfo.BatchBuildMethod(23821), handlerHeader, terminalField);
            RegistryDictionary.BatchBuildMethod(MemoryInfo.BatchBuildMethod(23832), handlerHeader, terminalField);
            RegistryDictionary.BatchBuildMethod(MemoryInfo.BatchBuildMethod(13687), handlerHeader, terminalField);
            RegistryDictionary.BatchBuildMethod(MemoryInfo.BatchBuildMethod(23839), handlerHeader, terminalField);
            RegistryDictionary.BatchBuildMethod(MemoryInfo.BatchBuildMethod(23846), handlerHeader, terminalField);
            RegistryDictionary.BatchBuildMethod(MemoryInfo.BatchBuildMethod(534), handlerHeader, terminalField);
            RegistryDictionary.BatchBuildMethod(MemoryInfo.BatchBuildMethod(23853), handlerHeader, terminalField);
            RegistryDictionary.BatchBuildMethod(MemoryInfo.BatchBuildMethod(23860), handlerHeader, terminalField);
            RegistryDictionary.BatchBuildMethod(MemoryInfo.BatchBuildMethod(986), handlerHeader, terminalField);

            // The caller receives the new widget, not the field it was split from.
            return terminalField;
        }

        /// <summary>
        /// Moves one entry. If the source timerID holds a value under key handlerHeader, that key
        /// is cleared on the source by assigning null, and the same object is stored in uriMap,
        /// overwriting any value uriMap already had there. An absent key changes neither
        /// dictionary.
        /// </summary>
        private static void BatchBuildMethod(string handlerHeader, PdfCosDictionary timerID, PdfCosDictionary uriMap)
        {
            PdfCosObject namespaceHandle = (PdfCosObject)timerID[handlerHeader];
            if (namespaceHandle != null)
            {
                timerID[handlerHeader] = (PdfCosObject)null;
                uriMap[handlerHeader] = namespaceHandle;
            }
        }

        /// <summary>
        /// Returns the string under the key from MemoryInfo.BatchBuildMethod(23867), taken from the
        /// dictionary itself or, when that is empty, from the nearest ancestor with a non-empty
        /// value. It returns "" when no dictionary on the chain has one. Example: a child with ""
        /// under a parent with "" under a grandparent with "x" gives "x" after two turns of the
        /// loop.
        /// </summary>
        internal static string GenerateIcon(PdfCosDictionary handlerHeader)
        {
            PdfCosDictionary parent = handlerHeader[PdfNames.Parent] as PdfCosDictionary;

            // loop through the parent fields until a value is found
            String value = handlerHeader.DetachIcon(MemoryInfo.BatchBuildMethod(23867), "");
            // The loop also ends when a Parent entry is absent or is not a dictionary, because the
            // as-cast below then gives null.
            while(value == "" && parent != null)
            {
                value = parent.DetachIcon(MemoryInfo.BatchBuildMethod(23867), "");

                // stop when the parent node refers to itself
                // this may happen in broken pdf files when parent node of root points to root
                if(parent == parent[PdfNames.Parent])
                {
                    break;
                }

                parent = parent[PdfNames.Parent] as PdfCosDictionary;
            }

            return value;
        }

        /// <summary>
        /// Resolves the font dictionary for the font resource name timerID. It tries, in order, the
        /// Font resources of the normal appearance, then the DR Font dictionaries of the field and
        /// its ancestors for each of three names, and finally a built-in Type1 dictionary for a few
        /// fixed names. It returns null when all of these fail, and a font found through an
        /// ancestor is also stored into the field's own DR.
        /// </summary>
        internal static PdfCosDictionary AttachEmulator(PdfCosDictionary handlerHeader, string timerID)
        {
            PdfCosDictionary fontDictionary = null;

            // look up the font in the resources of the normal appearance
            PdfCosDictionary appearance = handlerHeader[PdfNames.AP] as PdfCosDictionary;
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
                            fontDictionary = fonts[timerID] as PdfCosDictionary;
                        }
                    }
                }
            }

            // The requested name is tried first, then the names from
            // MemoryInfo.BatchBuildMethod(23874) and (23885) as fallbacks. Each name is tried over
            // the whole Parent chain before the next one.
            String[] fontLookup = new String[] { timerID, MemoryInfo.BatchBuildMethod(23874), MemoryInfo.BatchBuildMethod(23885) };
            int i = 0;
            bool fontDictionaryInheritedFromParent = false;
            // The do-while runs at least once and at most three times, once per entry of
            // fontLookup. A font already found in the appearance resources skips the inner search
            // and leaves at the first check below.
            do
            {
                // Each pass restarts the climb from the field itself.
                PdfCosDictionary field = handlerHeader;

                // check DR-property of the form and all parents (as it is inheritable)
                if (fontDictionary == null)
                {
                    // A fresh visited set for each pass lets the chain be walked again for the
                    // next name, while still stopping when a Parent link leads back to a
                    // dictionary already seen.
                    HashSet<PdfCosDictionary> checkedFields = new HashSet<PdfCosDictionary>();
                    while (field != null)
                    {
                        bool added = checkedFields.Add(field);

                        PdfCosDictionary dr = field[PdfNames.DR] as PdfCosDictionary;
                        if (dr != null)
                        {
                            PdfCosDictionary fonts = dr[PdfNames.Font] as PdfCosDictionary;
                            if (fonts != null)
                            {
                                // The candidate comes from RemoveServer for the current lookup
                                // name, with null passed as its second argument. A null result
                                // keeps the climb going.
                                fontDictionary = fonts.RemoveServer(fontLookup[i], null);
                            }
                        }

                        if (fontDictionary != null)
                        {
                            break;
                        }

                        // A Parent that is absent or not a dictionary gives null, which ends the
                        // while loop through its condition.
                        field = field[PdfNames.Parent] as PdfCosDictionary;
                        // The flag is set on every step up and is never reset between passes. So a
                        // font found on the field itself in the second or third pass is still
                        // treated as inherited and copied down below.
                        fontDictionaryInheritedFromParent = true;
                        // HashSet.Contains accepts null and returns false, so reaching the top of
                        // the chain ends the loop through the while condition rather than here.
                        if (checkedFields.Contains(field))
                        {
                            // Fix for circular linked-list exceptions
                            break;
                        }
                    }
                }

                if (fontDictionary != null)
                {
                    break;
                }
                // The name index advances only after a full walk of the chain found nothing for
                // the previous name.
                i++;
            } while (i != fontLookup.Length);

            // The fixed names are checked only when every lookup failed. Four of them yield a new
            // Helvetica Type1 dictionary with WinAnsiEncoding and two yield Courier; these
            // defaults are not written into any resource dictionary. Any other name returns null.
            if (fontDictionary == null)
            {
                if ((timerID == MemoryInfo.BatchBuildMethod(23906)) ||
                    (timerID == MemoryInfo.BatchBuildMethod(23919)) ||
                    (timerID == MemoryInfo.BatchBuildMethod(23874)) ||
                    (timerID == MemoryInfo.BatchBuildMethod(23885)))
                {
                    fontDictionary = new PdfCosDictionaryContainer();
                    fontDictionary[PdfNames.Type] = PdfNames.Font;
                    fontDictionary[PdfNames.Subtype] = PdfNames.Type1;
                    fontDictionary[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
                    fontDictionary[PdfNames.BaseFont] = PdfNames.Helvetica;
                }
                else if ((timerID == MemoryInfo.BatchBuildMethod(23936)) || (timerID == MemoryInfo.BatchBuildMethod(23947)))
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
                // Copying an inherited font into the field's own DR Font dictionary lets the next
                // lookup for this name find it on the field without climbing. The entry is keyed
                // by timerID even when the font was matched under one of the fallback names.
                if (fontDictionaryInheritedFromParent)
                {
                    // init default resources for field
                    PdfCosDictionary defaultResources = handlerHeader[PdfNames.DR] as PdfCosDictionary;
                    // DR and Font dictionaries the field lacks are created so the copy has
                    // somewhere to go. Existing ones are reused, and only the timerID entry is
                    // overwritten.
                    if (defaultResources == null)
                    {
                        defaultResources = new PdfCosDictionary();
                        handlerHeader[PdfNames.DR] = defaultResources;
                    }

                    PdfCosDictionary defaultFonts = defaultResources[PdfNames.Font] as PdfCosDictionary;
                    if (defaultFonts == null)
                    {
                        defaultFonts = new PdfCosDictionary();
                        defaultResources[PdfNames.Font] = defaultFonts;
                    }

                    defaultFonts[timerID] = (PdfCosObject)fontDictionary;
                }
            }

            return fontDictionary;
        }

        /// <summary>
        /// Creates a flat copy of the field that holds the entries inherited from its parents and its full name.
        /// </summary>
        internal static PdfCosDictionary LoadDisk(PdfCosDictionary handlerHeader, PdfCosDictionary timerID)
        {
            // A null field gives null at once. The result is also null when neither the field nor
            // any ancestor visited before timerID has a non-empty value under the 23240 key.
            // timerID itself, when it appears on the chain, is neither merged nor used for the
            // name.
            if (handlerHeader == null)
            {
                return null;
            }

            // create a flat clone
            PdfCosDictionaryContainer flatField = new PdfCosDictionaryContainer(handlerHeader);

            // detach the clone from the parent chain
            flatField[PdfNames.Parent] = null;

            // full name built from the /T entries
            string originalDescription = handlerHeader.DetachIcon(MemoryInfo.BatchBuildMethod(23575), "");
            // The 23240-key value comes from the field first and is filled from the nearest
            // ancestor that has one only while it is still empty.
            string str = handlerHeader.DetachIcon(MemoryInfo.BatchBuildMethod(23240), "");
            PdfCosDictionary parent = handlerHeader[PdfNames.Parent] as PdfCosDictionary;

            // add all properties of parent hierarchy
            // stop at the given node
            HashSet<PdfCosDictionary> checkedFields = new HashSet<PdfCosDictionary>();
            while (parent != null)
            {
                bool added = checkedFields.Add(parent);

                if (parent == timerID)
                {
                    // this should only be reached in broken documents
                    break;
                }

                // inherit the /FT-entry
                if (str == "")
                {
                    str = parent.DetachIcon(MemoryInfo.BatchBuildMethod(23240), "");
                }

                // weave /T-entries together
                string fieldNamePart = parent.DetachIcon(MemoryInfo.BatchBuildMethod(23575), "");

                // A nameless ancestor contributes a freshly generated GUID string, so such a chain
                // yields a different full name on each call. The GUID is also written as a string
                // into the clone's Parent entry, which was cleared above.
                if (fieldNamePart == "")
                {
                    // invent a unique name part, i.e. a GUID
                    fieldNamePart = Guid.NewGuid().ToString();
                    flatField[PdfNames.Parent] = new PdfCosString(fieldNamePart);
                }

                // Ancestor name parts are prepended. Example: field part "c" under parents "b"
                // then "a" gives "c", then "b"+sep+"c", then "a"+sep+"b"+sep+"c", where sep is the
                // string from MemoryInfo.BatchBuildMethod(23964). A field with an empty part
                // starts from just the parent part "b".
                originalDescription = originalDescription != "" ? fieldNamePart + MemoryInfo.BatchBuildMethod(23964) + originalDescription : fieldNamePart;

                // merge parent into child
                foreach (string key in parent.Keys)
                {
                    // Entries under the keys from MemoryInfo.BatchBuildMethod(23967) and (23978)
                    // are never copied from ancestors.
                    if (key == MemoryInfo.BatchBuildMethod(23967))
                    {
                        continue;
                    }
                    else if (key == MemoryInfo.BatchBuildMethod(23978))
                    {
                        continue;
                    }

                    // An ancestor entry is copied only when the clone has no value for that key
                    // yet, so the field's own entries win and nearer ancestors win over farther
                    // ones. The ancestor's value passes through ChangeServer before it is stored.
                    if (flatField[key] == null)
                    {
                        flatField[key] = parent[key].ChangeServer();
                    }
                    else if ((key == MemoryInfo.BatchBuildMethod(23839)) || (parent[PdfNames.AA] != null))
                    {
                        // add action handlers
                        PdfCosDictionary AA = flatField[PdfNames.AA] as PdfCosDictionary;
                        if (AA == null)
                        {
                            AA = new PdfCosDictionary();
                        }
                        PdfCosDictionary parentAA = parent[PdfNames.AA] as PdfCosDictionary;
                        foreach (string AAkey in parentAA.Keys)
                        {
                            AA[AAkey] = parentAA[AAkey].ChangeServer();
                        }
                        if (AA.Count > 0)
                        { 
                            flatField[PdfNames.AA] = AA;
                        }
                    }
                }

                // The climb moves to this ancestor's Parent, and an absent or non-dictionary
                // Parent gives null and ends the loop.
                parent = parent[PdfNames.Parent] as PdfCosDictionary;

                if (checkedFields.Contains(parent))
                {
                    // Fix for circular linked-list exceptions
                    // this should only be reached in broken documents
                    parent = null;
                }
            }

            // Only a clone with a resolved 23240-key value is returned, with its T entry set to
            // the full name built above. Otherwise the whole result becomes null.
            if(str != "")
            {
                flatField[PdfNames.T] = new PdfCosString(originalDescription);
            }
            else
            {
                flatField = null;
            }
            return flatField;
        }

        /// <summary>
        /// Walks an array of field dictionaries depth-first and adds a PdfField to timerID for each
        /// element treated as terminal. Elements that are not dictionaries are skipped. A
        /// dictionary with a non-empty Kids array whose first kid passes the check below is
        /// descended into; any other dictionary is converted by CheckBuilder with false as its
        /// second argument and uriMap passed through.
        /// </summary>
        internal static void ConnectPath(PdfCosArray handlerHeader, PdfFieldCollection timerID, bool uriMap)
        {
            for (int i = 0; i < handlerHeader.Length; i++)
            {
                PdfCosDictionary step = handlerHeader[i] as PdfCosDictionary;
                if (step != null)
                {
                    PdfCosArray _Kids = step[PdfNames.Kids] as PdfCosArray;
                    // A Kids entry that is absent, not an array or empty makes the element
                    // terminal straight away.
                    bool isAFormField = _Kids != null && _Kids.Length != 0;

                    // check if the 'field' is a fake node (used to combine checkboxes, radio boxex and signature boxes)
                    // if so, then it is not a form field
                    if (isAFormField)
                    {
                        // Only the first kid is examined, and the other kids do not affect the
                        // decision.
                        PdfCosDictionary kid = _Kids[0] as PdfCosDictionary;
                        if (kid != null)
                        {
                            string str = kid.DetachIcon(MemoryInfo.BatchBuildMethod(510), "");
                            string fieldName = kid.DetachIcon(MemoryInfo.BatchBuildMethod(23575), "");
                            // A first kid whose 510-key value equals the 13321 string and whose
                            // 23575-key value is empty means the element itself is the field. The
                            // element then becomes the PdfField instead of its kids.
                            if ((str == MemoryInfo.BatchBuildMethod(13321)) && (fieldName.Length == 0))
                            {
                                // all forms have to have at least one kid with /T with a value
                                // this kid is not a form
                                isAFormField = false;
                            }
                        }
                        else
                        {
                            // kids needs to be a dictionary but it is not
                            isAFormField = false;
                        }
                    }

                    if (isAFormField)
                    {
                        // The same collection and uriMap are passed down, so every terminal field
                        // ends up in one flat collection, in depth-first array order.
                        ConnectPath(_Kids, timerID, uriMap);
                    }
                    else
                    {
                        PdfField form = RegistryDictionary.CheckBuilder(step, false, uriMap);
                        timerID.CheckBuilder(form);
                    }
                }
            }
        }

        /// <summary>
        /// Turns a dictionary with a dotted name into the leaf of a new chain of parent
        /// dictionaries, one for each earlier segment, and returns the topmost node. Example: the
        /// name "a.b.c" renames the dictionary to "c", creates "b" with Kids [dictionary] and "a"
        /// with Kids [b], and returns "a".
        /// </summary>
        internal static PdfCosDictionary SelectActivator(PdfCosDictionary handlerHeader)
        {
            // Create the parent field tree
            String[] fieldNames = handlerHeader.DetachIcon(MemoryInfo.BatchBuildMethod(23575), "").Split(new char[] { '.' });
            // A name without a dot, including an empty one, splits into a single segment, so only
            // T is rewritten and the dictionary itself is returned.
            PdfCosDictionary child1 = handlerHeader;

            // apply the name for the merged node
            handlerHeader[PdfNames.T] = new PdfCosString(fieldNames[fieldNames.Length - 1]);

            // Walking the segments from right to left lets each new node adopt the node built in
            // the previous turn. The dictionary's old Parent entry is overwritten in the first
            // turn.
            for (int j = fieldNames.Length - 2; j >= 0; j--)
            {
                PdfCosDictionaryContainer parentField = new PdfCosDictionaryContainer();
                parentField[PdfNames.T] = new PdfCosString(fieldNames[j]);

                child1[PdfNames.Parent] = parentField;

                var kidsArray = new PdfCosArray();
                kidsArray.Add(child1);
                parentField[PdfNames.Kids] = kidsArray;

                child1 = parentField;
            }

            return child1;
        }

        /// <summary>
        /// Creates the PdfField subclass that matches a field dictionary. The name, the 23240-key
        /// type string and the 23993-key flags are read from the dictionary. When CloseConnection
        /// maps them to Unknown, all three are reread from a dictionary Parent, one level only, and
        /// the parent's name replaces the child's even when it is empty. timerID and uriMap go
        /// unchanged to the constructor.
        /// </summary>
        internal static PdfField CheckBuilder(PdfCosDictionary handlerHeader, bool timerID, bool uriMap)
        {
            String name = handlerHeader.DetachIcon(MemoryInfo.BatchBuildMethod(23575), "");

            // if the field name is empty we will generate a random name
            String field = handlerHeader.DetachIcon(MemoryInfo.BatchBuildMethod(23240), "");
            // AddQueue is called with 0 as its fallback, and its result is the integer flags word
            // that CloseConnection tests.
            int flags = handlerHeader.AddQueue(MemoryInfo.BatchBuildMethod(23993), 0);
            PdfFieldType fieldType = RegistryDictionary.CloseConnection(field, flags);
            if (fieldType == PdfFieldType.Unknown)
            {
                if (handlerHeader[PdfNames.Parent] != null)
                {
                    PdfCosDictionary parent = handlerHeader[PdfNames.Parent] as PdfCosDictionary;
                    if (parent != null)
                    {
                        name = parent.DetachIcon(MemoryInfo.BatchBuildMethod(23575), "");
                        field = parent.DetachIcon(MemoryInfo.BatchBuildMethod(23240), "");
                        flags = parent.AddQueue(MemoryInfo.BatchBuildMethod(23993), 0);
                        fieldType = RegistryDictionary.CloseConnection(field, flags);
                    }
                }
            }
            // The replacement runs before the empty test, so a name left empty after the parent
            // lookup still gets a GUID below.
            name = name.Replace(MemoryInfo.BatchBuildMethod(24000), MemoryInfo.BatchBuildMethod(24003)); // . is reserved for hierarchy
            // A name that is empty after both lookups gets a new GUID string, so nameless fields
            // do not share a name.
            if (name == "")
            {
                // generate a random name
                Guid guid = Guid.NewGuid();
                name = guid.ToString();
            }
            PdfField form = null;
            // CloseConnection returns only the eight values handled here, so form is never left
            // null.
            switch (fieldType)
            {
                case PdfFieldType.TextBox:
                    form = new PdfTextBoxField(name, handlerHeader, timerID, uriMap);
                    break;
                case PdfFieldType.PushButton:
                    form = new PdfPushButtonField(name, handlerHeader, timerID, uriMap);
                    break;
                case PdfFieldType.CheckBox:
                    form = new PdfCheckBoxField(name, handlerHeader, timerID, uriMap);
                    break;
                case PdfFieldType.RadioButton:
                    form = new PdfRadioButtonField(name, handlerHeader, timerID, uriMap);
                    break;
                case PdfFieldType.ComboBox:
                    form = new PdfComboBoxField(name, handlerHeader, timerID, uriMap);
                    break;
                case PdfFieldType.ListBox:
                    form = new PdfListBoxField(name, handlerHeader, timerID, uriMap);
                    break;
                case PdfFieldType.Signature:
                    form = new PdfSignatureField(name, handlerHeader, timerID, uriMap);
                    break;
                case PdfFieldType.Unknown:
                    form = new PdfField(name, handlerHeader, timerID, uriMap);
                    break;
            }
            return form;
        }

        /// <summary>
        /// Maps a type string and a flags word to a PdfFieldType. The tests run in sequence, each
        /// match overwriting field; the three 24013 tests exclude each other by flag bits, as do
        /// the two 24022 tests. For the 24013 string, flags 65536 or 98304 (65536+32768) give
        /// PushButton, 32768 gives RadioButton, and 0 or 16384 give CheckBox. For the 24022 string,
        /// 131072 gives ComboBox and 0 gives ListBox. A string matching no test gives Unknown
        /// whatever the flags.
        /// </summary>
        private static PdfFieldType CloseConnection(string handlerHeader, int timerID)
        {
            var field = PdfFieldType.Unknown;
            if (handlerHeader == MemoryInfo.BatchBuildMethod(24006))
                field = PdfFieldType.TextBox;
            if (handlerHeader == MemoryInfo.BatchBuildMethod(24013) && (timerID & 65536) == 65536)
                field = PdfFieldType.PushButton;
            if (handlerHeader == MemoryInfo.BatchBuildMethod(24013) && (timerID & 65536) != 65536 && (timerID & 32768) != 32768)
                field = PdfFieldType.CheckBox;
            if (handlerHeader == MemoryInfo.BatchBuildMethod(24013) && (timerID & 65536) != 65536 && (timerID & 32768) == 32768)
                field = PdfFieldType.RadioButton;
            if (handlerHeader == MemoryInfo.BatchBuildMethod(24022) && (timerID & 131072) == 131072)
                field = PdfFieldType.ComboBox;
            if (handlerHeader == MemoryInfo.BatchBuildMethod(24022) && (timerID & 131072) != 131072)
                field = PdfFieldType.ListBox;
            if (handlerHeader == MemoryInfo.BatchBuildMethod(24029))
                field = PdfFieldType.Signature;
            return field;
        }

        /// <summary>
        /// Returns the font to use in place of handlerHeader for a kind that
        /// TeltanexProvider.ConnectTemplate derives from timerID. A null or empty timerID, kind 0,
        /// or any kind other than 1 to 4 returns the input. Kind 1 swaps standard fonts for a
        /// loaded TrueType file and copied TrueType fonts for ViewTeltanex's result. Kinds 2 to 4
        /// return a shared ConfigResolver unless SelectFunction is an EditorCollection. uriMap is a
        /// cache the caller keeps across calls.
        /// </summary>
        internal static PdfFont SelectAssistant(PdfFont handlerHeader, string timerID, Dictionary<string, Object> uriMap)
        {
            PdfFont handler = handlerHeader;
            if (!string.IsNullOrEmpty(timerID))
            {
                int fontKind = TeltanexProvider.ConnectTemplate(timerID);
                switch (fontKind)
                {
                    case 0:
                        break;

                    case 1:
                        #region Handle standard fonts

                        PdfStandardFont standardFont = handlerHeader as PdfStandardFont;
                        if (standardFont != null)
                        {
                            // embed standard font as TrueType font
                            String embeddedFontFileName = MemoryInfo.BatchBuildMethod(24038);
                            PdfStandardFontFace face = standardFont.FontFace;
                            switch (face)
                            {
                                case PdfStandardFontFace.Helvetica:
                                    embeddedFontFileName = MemoryInfo.BatchBuildMethod(24038);
                                    break;
                                case PdfStandardFontFace.Courier:
                                    embeddedFontFileName = MemoryInfo.BatchBuildMethod(24049);
                                    break;
                                case PdfStandardFontFace.TimesRoman:
                                    embeddedFontFileName = MemoryInfo.BatchBuildMethod(24072);
                                    break;
                            }

                            // The cache key is the 24103 prefix plus the file name, so one loaded
                            // font per file is shared by every later call with the same uriMap. A
                            // cache hit returns the stored font without copying the current Size
                            // onto it.
                            if (uriMap.ContainsKey(MemoryInfo.BatchBuildMethod(24103) + embeddedFontFileName))
                            {
                                // do font cache
                                handler = uriMap[MemoryInfo.BatchBuildMethod(24103) + embeddedFontFileName] as PdfTrueTypeFont;
                            }
                            else
                            {
                                // When OtfParser gives no stream, handler stays the original
                                // standard font and nothing is cached, so the load is tried again
                                // on the next call.
                                Stream stream = OtfParser.SelectActivator(embeddedFontFileName, 0);
                                if (stream != null)
                                {
                                    handler = new PdfTrueTypeFont(stream, 0, 10d, true, true, null);
                                    // Only a newly loaded font takes its Size from the font it
                                    // replaces.
                                    handler.Size = handlerHeader.Size;
                                    stream = null;

                                    // cache font
                                    uriMap[MemoryInfo.BatchBuildMethod(24103) + embeddedFontFileName] = handler;
                                }
                            }
                        }

                        #endregion

                        #region Handle fonts copied from the source document
                        // This region runs after the standard-font region in the same case. A
                        // TrueType font is replaced only when its CopyDevice is true; otherwise
                        // handler keeps whatever the previous region set.
                        PdfTrueTypeFont trueTypeFont = handlerHeader as PdfTrueTypeFont;
                        if (trueTypeFont != null && trueTypeFont.CopyDevice)
                        {
                            if (uriMap.ContainsKey(MemoryInfo.BatchBuildMethod(24103) + trueTypeFont.SelectStore))
                            {
                                // do font cache
                                handler = uriMap[MemoryInfo.BatchBuildMethod(24103) + trueTypeFont.SelectStore] as PdfTrueTypeFont;
                            }
                            else
                            {
                                // On a cache miss the replacement is made by ViewTeltanex and
                                // stored under the 24103 prefix plus SelectStore, so fonts with
                                // the same SelectStore share one replacement.
                                handler = trueTypeFont.ViewTeltanex();
                                uriMap[MemoryInfo.BatchBuildMethod(24103) + trueTypeFont.SelectStore] = handler;
                            }
                        }

                        #endregion
                        break;
                    case 3:
                        // A break inside this if leaves the whole switch, so a font whose
                        // SelectFunction is an EditorCollection comes back unchanged and no
                        // ConfigResolver is created or cached.
                        if (handlerHeader.SelectFunction != null)
                        {
                            // no need to embed font as we are already embedding the font, if it was for example a resource reference
                            if (handlerHeader.SelectFunction is EditorCollection)
                            {
                                handler = handlerHeader;
                                break;
                            }
                        }

                        
                        // Each kind caches one ConfigResolver under its own key. It is built with
                        // the Size of the first font that missed the cache, and later hits reuse
                        // it as stored.
                        if (uriMap.ContainsKey(MemoryInfo.BatchBuildMethod(24114)))
                        {
                            handler = uriMap[MemoryInfo.BatchBuildMethod(24114)] as ConfigResolver;
                        }
                        else
                        {
                            handler = new ConfigResolver(ProjectDictionary.childCategory, handlerHeader.Size);
                            uriMap[MemoryInfo.BatchBuildMethod(24114)] = handler;
                        }

                        break;
                    // Kind 4 follows the kind 3 pattern with its own cache key and
                    // ProjectDictionary.currentLine.
                    case 4:
                        if (handlerHeader.SelectFunction != null)
                        {
                            // no need to embed font as we are already embedding the font, if it was for example a resource reference
                            if (handlerHeader.SelectFunction is EditorCollection)
                            {
                                handler = handlerHeader;
                                break;
                            }
                        }

                        if (uriMap.ContainsKey(MemoryInfo.BatchBuildMethod(24159)))
                        {
                            handler = uriMap[MemoryInfo.BatchBuildMethod(24159)] as ConfigResolver;
                        }
                        else
                        {
                            handler = new ConfigResolver(ProjectDictionary.currentLine, handlerHeader.Size);
                            uriMap[MemoryInfo.BatchBuildMethod(24159)] = handler;
                        }

                        break;
                    // Kind 2 follows the same pattern with its own cache key and
                    // ProjectDictionary.urlList.
                    case 2:
                        if (handlerHeader.SelectFunction != null)
                        {
                            // no need to embed font as we are already embedding the font, if it was for example a resource reference
                            if (handlerHeader.SelectFunction is EditorCollection)
                            {
                                handler = handlerHeader;
                                break;
                            }
                        }

                        if (uriMap.ContainsKey(MemoryInfo.BatchBuildMethod(24206)))
                        {
                            handler = uriMap[MemoryInfo.BatchBuildMethod(24206)] as ConfigResolver;
                        }
                        else
                        {
                            handler = new ConfigResolver(ProjectDictionary.urlList, handlerHeader.Size);
                            uriMap[MemoryInfo.BatchBuildMethod(24206)] = handler;
                        }

                        break;
                }
            }

            return handler;
        }

        /// <summary>
        /// Returns the normal-state appearance stream of the widget dictionary timerID, or null.
        /// Appearances are generated only when AP is absent and an annotation is given: its
        /// ShowNode is called with uriMap and AP is read again. When AS is non-empty, N is treated
        /// as a dictionary of states and the entry for that state is taken. The chosen value must
        /// be a PdfCosStream, or the result is null.
        /// </summary>
        internal static PdfCosStream ReplaceFile(PdfAnnotation handlerHeader, PdfCosDictionary timerID, bool uriMap)
        {
            PdfCosStream icon = null;

            // the fields AP-property is refering to a stream-dictionary like an XObject that draws the field
            PdfCosDictionary AP = timerID[PdfNames.AP] as PdfCosDictionary;

            if (AP == null)
            {
                // create/update appearances
                if (handlerHeader != null)
                {
                    handlerHeader.ShowNode(uriMap);
                    AP = timerID[PdfNames.AP] as PdfCosDictionary;
                }
            }

            if (AP != null)
            {
                PdfCosDictionary N = AP[PdfNames.N] as PdfCosDictionary;

                // select the appearance for the current state
                String AS = timerID.GetKeyValueAsString(PdfNames.AS, "");
                if (AS != "" && N != null)
                {
                    N = N[AS] as PdfCosDictionary;
                }

                icon = N as PdfCosStream;
            }

            if (icon != null)
            {
                // The returned stream is changed in place: its Subtype becomes Form so the callers
                // below can register it as an XObject.
                icon[PdfNames.Subtype] = PdfNames.Form;
            }
            return icon;
        }

        /// <summary>
        /// Appends operators to uriMap that paint a widget's normal appearance, scaled into its
        /// Rect, and registers the appearance stream under a free name in the page's XObject
        /// resources. With reasonHeader set, a widget of the 24006 type with no value and no MK
        /// background or border array is skipped without output. ReplaceFile is always asked to
        /// generate missing appearances here.
        /// </summary>
        internal static void ShowDockingPane(PdfAnnotation handlerHeader, PdfCosDictionary timerID, Stream uriMap, bool reasonHeader, bool messageToken)
        {
            if (reasonHeader)
            {
                string fieldType = "";

                // check if widget is not part of a widget holding the /FT
                // applies to fields who share (have) the same name
                bool fromParent = false;

                // The type string comes from the widget, or from its dictionary Parent when the
                // widget has no FT entry. Only in the latter case may the value also come from the
                // parent.
                if (timerID[PdfNames.FT] != null)
                {
                    fieldType = timerID.GetKeyValueAsString(PdfNames.FT, "");
                }
                else
                {
                    PdfCosDictionary parent = timerID[PdfNames.Parent] as PdfCosDictionary;
                    if (parent != null)
                    {
                        fieldType = parent.GetKeyValueAsString(PdfNames.FT, "");
                        fromParent = true;
                    }
                }

                if (fieldType == MemoryInfo.BatchBuildMethod(24006))
                {
                    // if the field has a value then we should generate an appearance
                    // otherwise we check if there is some color (background - border) to draw

                    string value = "";
                    // The parent's V is read when the widget's own V is absent, or present but
                    // empty, and only when the type came from the parent.
                    if (timerID[PdfNames.V] != null)
                    {
                        value = timerID.GetKeyValueAsString(PdfNames.V, "");
                        if (value == "" && fromParent)
                        {
                            // get value from parent
                            value = (timerID[PdfNames.Parent] as PdfCosDictionary).GetKeyValueAsString(PdfNames.V, "");
                        }
                    }
                    else if (fromParent)
                    {
                        // get value from parent
                        value = (timerID[PdfNames.Parent] as PdfCosDictionary).GetKeyValueAsString(PdfNames.V, "");
                    }

                    if (value == "")
                    {
                        // nothing to draw (do not have any value or default decoration to draw)
                        PdfCosDictionary mk = timerID[PdfNames.MK] as PdfCosDictionary;
                        if (mk == null)
                        {
                            return;
                        }

                        // Either a BG or a BC array is enough for an empty field to be drawn.
                        PdfCosArray background = mk[PdfNames.BG] as PdfCosArray;
                        PdfCosArray border = mk[PdfNames.BC] as PdfCosArray;

                        if (background == null && border == null)
                        {
                            return;
                        }
                    }
                }
            }

            PdfCosArray Rect = timerID[PdfNames.Rect] as PdfCosArray;
            // A missing Rect, or one without exactly four elements, stops here before anything is
            // written.
            if (Rect == null || Rect.Length != 4)
            {
                return;
            }
            double x1 = Rect.GetElementAsNumber(0);
            double y1 = Rect.GetElementAsNumber(1);
            double x2 = Rect.GetElementAsNumber(2);
            double y2 = Rect.GetElementAsNumber(3);
            // The corners are normalized so that reversed Rects work. Example: Rect [200, 100, 50,
            // 20] gives left 50, bottom 20, width 150 and height 80.
            double left = Math.Min(x1, x2);
            double bottom = Math.Min(y1, y2);
            double width = Math.Abs(x2 - x1);
            double height = Math.Abs(y2 - y1);

            PdfCosStream icon = RegistryDictionary.ReplaceFile(handlerHeader, timerID, true);
            PdfCosDictionary page = timerID[PdfNames.P] as PdfCosDictionary;

            // Nothing is written unless an appearance stream exists, both sizes are positive and
            // the widget has a page dictionary under P.
            if (icon != null && width > 0 && height > 0 && page != null)
            {
                // content stream
                PdfCosDictionary resources = page[PdfNames.Resources] as PdfCosDictionary;
                // When the page has no Resources, the page tree is climbed through Parent links
                // and the nearest ancestor's Resources dictionary is used directly. The XObject
                // added below then lands in a dictionary shared with every page that inherits it.
                // A new dictionary is put on the page only when no ancestor has one.
                if (resources == null)
                {
                    // use page as default
                    PdfCosDictionary inheritedNode = page;
                    PdfCosDictionary inheritedResources = inheritedNode[PdfNames.Resources] as PdfCosDictionary;
                    while (inheritedResources == null)
                    {
                        inheritedNode = inheritedNode[PdfNames.Parent] as PdfCosDictionary;
                        if (inheritedNode == null)
                        {
                            break;
                        }
                        inheritedResources = inheritedNode[PdfNames.Resources] as PdfCosDictionary;
                    }

                    // no resources found create our own
                    if (inheritedResources == null)
                    {
                        resources = new PdfCosDictionary();
                        page[PdfNames.Resources] = resources;
                    }
                    else
                    {
                        resources = inheritedResources;
                    }
                }

                PdfCosDictionary xobj = resources[PdfNames.XObject] as PdfCosDictionary;
                // The chosen resources get an XObject dictionary if they lack one.
                if (xobj == null)
                {
                    xobj = new PdfCosDictionary();
                    resources[PdfNames.XObject] = xobj;
                }

                // calculate matrix transformations to fit in /Rect
                double[] icon_matrix = null;
                PdfMatrix matrix = new PdfMatrix();
                PdfCosArray matrixArray = icon[PdfNames.Matrix] as PdfCosArray;
                if (matrixArray != null)
                {
                    icon_matrix = matrixArray.CloneView();
                    // A Matrix shorter than six numbers is padded with zeros and written back, so
                    // the constructor below can read all six; for example [2, 0, 0, 2] becomes [2,
                    // 0, 0, 2, 0, 0]. Without a Matrix entry the default PdfMatrix is used.
                    if (icon_matrix.Length < 6)
                    {
                        double[] d = new double[6];
                        Array.Copy(icon_matrix, d, icon_matrix.Length);
                        icon_matrix = d;
                        icon[PdfNames.Matrix] = new PdfCosArray(icon_matrix);
                    }

                    // read matrix as specified in PDF-spec
                    matrix = new PdfMatrix(icon_matrix[0], icon_matrix[1], icon_matrix[2], icon_matrix[3], icon_matrix[4], icon_matrix[5]);
                }

                // BBox is always in untransformed coordinates
                PdfCosArray bboxArray = icon[PdfNames.BBox] as PdfCosArray;
                // A stream without a BBox gets the unit box [0, 0, 1, 1], which is also written
                // into the stream.
                if (bboxArray == null)
                {
                    // use a unit box by default
                    bboxArray = new PdfCosArray(new double[] { 0, 0, 1, 1 });
                    icon[PdfNames.BBox] = bboxArray;
                }
                double[] bbox = bboxArray.CloneView();
                // The BBox is mapped through the stream's own matrix, so the scale below fits the
                // box as it appears after that matrix.
                bbox = matrix.TransformRectangle(bbox[0], bbox[1], bbox[2], bbox[3]);

                // clipping will be applied to the Matrix so we must multiple with /Matrix (the clipping will be in xForm space - not user space)
                // do not transform the width and height of the /Rect to the xform space
                double scaleX = bbox[2] == bbox[0] ? 0 : width / (bbox[2] - bbox[0]);
                double scaleY = bbox[3] == bbox[1] ? 0 : height / (bbox[3] - bbox[1]);

                // move the lower-left corner of the BBox to the /Rect position
                double offsetX = left - bbox[0] * scaleX;
                double offsetY = bottom - bbox[1] * scaleY;

                // Output is appended at the end of uriMap, whatever its current position.
                long position = uriMap.Seek(0, SeekOrigin.End);
                PackageInvoker.BatchBuildMethod(uriMap, MemoryInfo.BatchBuildMethod(24269));
                // The six numbers written between the two fixed strings are the fit matrix [scaleX
                // 0 0 scaleY offsetX offsetY] computed above.
                PackageInvoker.GenerateIcon(uriMap, new double[] { scaleX, 0, 0, scaleY, offsetX, offsetY });
                PackageInvoker.BatchBuildMethod(uriMap, MemoryInfo.BatchBuildMethod(24274));

                // The XObject name is the 24283 prefix plus the first index, counting from 1, not
                // already used in the XObject dictionary. For example, with indexes 1 and 2 taken,
                // 3 is chosen.
                int index = 1;
                string xobjName = MemoryInfo.BatchBuildMethod(24283) + index.ToString();
                while (xobj[xobjName] != null)
                {
                    index++;
                    xobjName = MemoryInfo.BatchBuildMethod(24283) + index.ToString();
                }
                PackageInvoker.BatchBuildMethod(uriMap, xobjName + MemoryInfo.BatchBuildMethod(24290));

                // The stream is registered under the same name that was just written, so the
                // operator text and the resource entry agree.
                xobj[xobjName] = icon;
            }

        }

        /// <summary>
        /// Works like ShowDockingPane with two differences. ReplaceFile receives !messageToken, so
        /// the flag passed when generating missing appearances is inverted. And when messageToken
        /// is set and the appearance has a PdfCustomNames.outputInstance entry, its content is
        /// copied inline into uriMap instead of being referenced as an XObject.
        /// </summary>
        internal static void GenerateMenuItem(PdfAnnotation handlerHeader, PdfCosDictionary timerID, Stream uriMap, bool reasonHeader, bool messageToken)
        {
            if (reasonHeader)
            {
                string fieldType = "";

                // check if widget is not part of a widget holding the /FT
                // applies to fields who share (have) the same name
                bool fromParent = false;

                if (timerID[PdfNames.FT] != null)
                {
                    fieldType = timerID.GetKeyValueAsString(PdfNames.FT, "");
                }
                else
                {
                    PdfCosDictionary parent = timerID[PdfNames.Parent] as PdfCosDictionary;
                    if (parent != null)
                    {
                        fieldType = parent.GetKeyValueAsString(PdfNames.FT, "");
                        fromParent = true;
                    }
                }

                // The skip rule for empty widgets of the 24006 type matches ShowDockingPane's.
                if (fieldType == MemoryInfo.BatchBuildMethod(24006))
                {
                    // if the field has a value then we should generate an appearance
                    // otherwise we check if there is some color (background - border) to draw

                    string value = "";
                    if (timerID[PdfNames.V] != null)
                    {
                        value = timerID.GetKeyValueAsString(PdfNames.V, "");
                        if (value == "" && fromParent)
                        {
                            // get value from parent
                            value = (timerID[PdfNames.Parent] as PdfCosDictionary).GetKeyValueAsString(PdfNames.V, "");
                        }
                    }
                    else if (fromParent)
                    {
                        // get value from parent
                        value = (timerID[PdfNames.Parent] as PdfCosDictionary).GetKeyValueAsString(PdfNames.V, "");
                    }

                    if (value == "")
                    {
                        // nothing to draw (do not have any value or default decoration to draw)
                        PdfCosDictionary mk = timerID[PdfNames.MK] as PdfCosDictionary;
                        if (mk == null)
                        {
                            return;
                        }

                        PdfCosArray background = mk[PdfNames.BG] as PdfCosArray;
                        PdfCosArray border = mk[PdfNames.BC] as PdfCosArray;

                        if (background == null && border == null)
                        {
                            return;
                        }
                    }
                }
            }

            PdfCosArray Rect = timerID[PdfNames.Rect] as PdfCosArray;
            if (Rect == null || Rect.Length != 4)
            {
                return;
            }
            // Rect normalization is the same as in ShowDockingPane; Rect [200, 100, 50, 20] again
            // gives left 50, bottom 20, width 150 and height 80.
            double x1 = Rect.GetElementAsNumber(0);
            double y1 = Rect.GetElementAsNumber(1);
            double x2 = Rect.GetElementAsNumber(2);
            double y2 = Rect.GetElementAsNumber(3);
            double left = Math.Min(x1, x2);
            double bottom = Math.Min(y1, y2);
            double width = Math.Abs(x2 - x1);
            double height = Math.Abs(y2 - y1);

            PdfCosStream icon = null;
            // Inverting messageToken here means the inline path below works with whatever
            // appearance ShowNode produces when called with false.
            icon = RegistryDictionary.ReplaceFile(handlerHeader, timerID, !messageToken);
            PdfCosDictionary page = timerID[PdfNames.P] as PdfCosDictionary;

            if (icon != null && width > 0 && height > 0 && page != null)
            {
                // content stream
                PdfCosDictionary resources = page[PdfNames.Resources] as PdfCosDictionary;
                // Resources come from the page, then from the nearest ancestor, or are created on
                // the page, as in ShowDockingPane.
                if (resources == null)
                {
                    // use page as default
                    PdfCosDictionary inheritedNode = page;
                    PdfCosDictionary inheritedResources = inheritedNode[PdfNames.Resources] as PdfCosDictionary;
                    while (inheritedResources == null)
                    {
                        inheritedNode = inheritedNode[PdfNames.Parent] as PdfCosDictionary;
                        if (inheritedNode == null)
                        {
                            break;
                        }
                        inheritedResources = inheritedNode[PdfNames.Resources] as PdfCosDictionary;
                    }

                    // no resources found create our own
                    if (inheritedResources == null)
                    {
                        resources = new PdfCosDictionary();
                        page[PdfNames.Resources] = resources;
                    }
                    else
                    {
                        resources = inheritedResources;
                    }
                }

                PdfCosDictionary xobj = resources[PdfNames.XObject] as PdfCosDictionary;
                if (xobj == null)
                {
                    xobj = new PdfCosDictionary();
                    resources[PdfNames.XObject] = xobj;
                }

                // calculate matrix transformations to fit in /Rect
                double[] icon_matrix = null;
                PdfMatrix matrix = new PdfMatrix();
                PdfCosArray matrixArray = icon[PdfNames.Matrix] as PdfCosArray;
                if (matrixArray != null)
                {
                    icon_matrix = matrixArray.CloneView();
                    // Short matrices are padded with zeros and written back, as in
                    // ShowDockingPane.
                    if (icon_matrix.Length < 6)
                    {
                        double[] d = new double[6];
                        Array.Copy(icon_matrix, d, icon_matrix.Length);
                        icon_matrix = d;
                        icon[PdfNames.Matrix] = new PdfCosArray(icon_matrix);
                    }

                    // read matrix as specified in PDF-spec
                    matrix = new PdfMatrix(icon_matrix[0], icon_matrix[1], icon_matrix[2], icon_matrix[3], icon_matrix[4], icon_matrix[5]);
                }

                // BBox is always in untransformed coordinates
                PdfCosArray bboxArray = icon[PdfNames.BBox] as PdfCosArray;
                if (bboxArray == null)
                {
                    // use a unit box by default
                    bboxArray = new PdfCosArray(new double[] { 0, 0, 1, 1 });
                    icon[PdfNames.BBox] = bboxArray;
                }
                double[] bbox = bboxArray.CloneView();
                bbox = matrix.TransformRectangle(bbox[0], bbox[1], bbox[2], bbox[3]);

                // clipping will be applied to the Matrix so we must multiple with /Matrix (the clipping will be in xForm space - not user space)
                // do not transform the width and height of the /Rect to the xform space
                double scaleX = bbox[2] == bbox[0] ? 0 : width / (bbox[2] - bbox[0]);
                double scaleY = bbox[3] == bbox[1] ? 0 : height / (bbox[3] - bbox[1]);

                // move the lower-left corner of the BBox to the /Rect position
                double offsetX = left - bbox[0] * scaleX;
                double offsetY = bottom - bbox[1] * scaleY;

                long position = uriMap.Seek(0, SeekOrigin.End);
                PackageInvoker.BatchBuildMethod(uriMap, MemoryInfo.BatchBuildMethod(24269));
                PackageInvoker.GenerateIcon(uriMap, new double[] { scaleX, 0, 0, scaleY, offsetX, offsetY });
                PackageInvoker.BatchBuildMethod(uriMap, MemoryInfo.BatchBuildMethod(24274));
                // The inline path writes the appearance's own matrix, its decoded content and its
                // fonts straight into the output. Every other case falls back to an XObject
                // reference.
                if (messageToken && icon[PdfCustomNames.outputInstance] != null)
                {
                    // add matrix => merge with clipping matrix above
                    if (!matrix.CheckBuilder)
                    {
                        // The stream's matrix is written, followed by the 24303 string, only when
                        // matrix.CheckBuilder is false, and it comes after the fit matrix written
                        // above.
                        PackageInvoker.GenerateIcon(uriMap, new double[] { matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.TX, matrix.TY });
                        PackageInvoker.BatchBuildMethod(uriMap, MemoryInfo.BatchBuildMethod(24303));
                    }

                    // copy content
                    icon.DecodedStream.WriteTo(uriMap);

                    // copy fonts => will most likely be used
                    PdfCosDictionary resfonts = resources[PdfNames.Font] as PdfCosDictionary;
                    // The appearance's fonts are merged into the page resources so that font names
                    // used in the copied content resolve there. A Font dictionary is created first
                    // when the resources lack one.
                    if (resfonts == null)
                    {
                        resfonts = new PdfCosDictionary();
                        resources[PdfNames.Font] = resfonts;
                    }

                    // The font entries come from the Font dictionary inside the appearance
                    // stream's own Resources.
                    PdfCosDictionary formFonts = ((icon[PdfNames.Resources] as PdfCosDictionary)[PdfNames.Font]) as PdfCosDictionary;
                    foreach (string key in formFonts.Keys)
                    {
                        // overwrite existing fonts
                        resfonts[key] = formFonts[key];
                    }
                }
                else
                {
                    // Same free-name search as in ShowDockingPane, but the name is followed by the
                    // 24312 string.
                    int index = 1;
                    string xobjName = MemoryInfo.BatchBuildMethod(24283) + index.ToString();
                    while (xobj[xobjName] != null)
                    {
                        index++;
                        xobjName = MemoryInfo.BatchBuildMethod(24283) + index.ToString();
                    }
                    PackageInvoker.BatchBuildMethod(uriMap, xobjName + MemoryInfo.BatchBuildMethod(24312));

                    xobj[xobjName] = icon;
                }

                // The 24321 string is written after either path, so both paths end with the same
                // text.
                PackageInvoker.BatchBuildMethod(uriMap, MemoryInfo.BatchBuildMethod(24321));
            }
        }
    }
}
