/*
 * Turns the raw COS dictionaries of interactive form fields into typed PdfField objects, and draws
 * field appearances into page content. The form-tree helpers split a widget out of a merged field
 * dictionary, copy inherited entries and qualified names down from ancestor fields, rebuild a
 * parent chain from a dotted name, find fonts in AP and DR resources, and classify fields from
 * their type value and flag bits. On the drawing side, ExtractSelection gets the normal appearance
 * stream, asking the annotation to build one when none exists. DisposeStub and SortCommand then
 * scale that stream into the widget's Rect, write operators to an output stream and register the
 * stream as an XObject, or, in SortCommand, can inline it. Every method is static and the class
 * keeps no state of its own; most methods change the dictionaries they are given. CheckBookmark
 * shares substitute fonts only through the caller's cache dictionary.
 */
namespace MivaFen.Xamarin.Android
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using MivaFen.Annotations;
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Forms;
    using MivaFen.Graphics;
    using MivaFen.Graphics.Fonts;
    using MivaFen.Graphics.Fonts.Otf;

    /// <summary>
    /// Client Invoker.
    /// </summary>
	internal class ClientInvoker
	{
        /// <summary>
        /// Single-bit masks tested against the integer flags entry by OpenImage: 32768 is bit 15,
        /// 65536 is bit 16 and 131072 is bit 17. Each test uses (flags &amp; mask) == mask, so
        /// other bits set in the same flags value do not change the result.
        /// </summary>
        private const int RadioButtonFlag = 32768;
        private const int PushButtonFlag = 65536;
        private const int ComboBoxFlag = 131072;

        /// <summary>
        /// Initializes a new instance of the <see cref="ClientInvoker"/> class.
        /// </summary>
        public ClientInvoker()
        {
        }


        #region Acrobat interactive forms tools methods

        /// <summary>
        /// Extract Activator
        /// </summary>
        /// <param name="handlerID">field dictionary</param>
        /// <returns>form control</returns>
        internal static PdfCosDictionary ExtractActivator(PdfCosDictionary handlerID)
        {
            // Both values are read before any key is moved, because the widget branch below may
            // move entries off handlerID. The 439 entry is compared with 12772 and the 23240 entry
            // must be empty for the dictionary to serve as its own widget.
            string fieldType = handlerID.SearchSymbol(QueueTree.EditDockingPane(439), String.Empty);
            string value = handlerID.SearchSymbol(QueueTree.EditDockingPane(23240), String.Empty);

            PdfCosDictionaryContainer formControl = null;

            PdfCosArray kids = handlerID[PdfNames.Kids] as PdfCosArray;

            // The dictionary is used as its own widget only when three things hold: it has no Kids
            // array, its 439 entry equals the 12772 value, and it has no 23240 value. Any other
            // dictionary gets a separate child widget.
            if (kids == null && fieldType == QueueTree.EditDockingPane(12772) && value == String.Empty)
            {
                // The cast yields null when handlerID is a plain PdfCosDictionary rather than a
                // container, so in that case the method returns null.
                formControl = handlerID as PdfCosDictionaryContainer;
            }
            else
            {
                // A fresh Kids array is stored on the field, and the only thing put into it is the
                // new widget. Any Kids array the field had before is replaced.
                kids = new PdfCosArray();
                handlerID[PdfNames.Kids] = kids;
                formControl = new PdfCosDictionaryContainer();
                formControl[PdfNames.Type] = PdfNames.Annot;
                formControl[PdfNames.Subtype] = PdfNames.Widget;
                // The widget's Parent points back at the field, so later parent walks such as
                // ReplaceVector and ExitTreeNode reach the field's entries from the widget.
                formControl[PdfNames.Parent] = handlerID;
                kids.Add(formControl);

                // Each call moves one named entry from the field onto the widget, and entries the
                // field lacks are skipped. The order of the calls does not matter, because each
                // call touches a different key.
                EditDockingPane(QueueTree.EditDockingPane(23810), handlerID, formControl);
                EditDockingPane(QueueTree.EditDockingPane(439), handlerID, formControl);
                EditDockingPane(QueueTree.EditDockingPane(23821), handlerID, formControl);
                EditDockingPane(QueueTree.EditDockingPane(23832), handlerID, formControl);
                EditDockingPane(QueueTree.EditDockingPane(13138), handlerID, formControl);
                EditDockingPane(QueueTree.EditDockingPane(23839), handlerID, formControl);
                EditDockingPane(QueueTree.EditDockingPane(23846), handlerID, formControl);
                EditDockingPane(QueueTree.EditDockingPane(463), handlerID, formControl);
                EditDockingPane(QueueTree.EditDockingPane(23853), handlerID, formControl);
                EditDockingPane(QueueTree.EditDockingPane(23860), handlerID, formControl);
                EditDockingPane(QueueTree.EditDockingPane(820), handlerID, formControl);
            }
            return formControl;
        }


        /// <summary>
        /// Moves one entry, named by handlerID, from wrapperHandle to previousReason. When the
        /// source has no such entry, nothing is changed on either dictionary.
        /// </summary>
        private static void EditDockingPane(string handlerID, PdfCosDictionary wrapperHandle, PdfCosDictionary previousReason)
        {
            // The value is taken before the source key is cleared; reversing these two steps would
            // lose the object.
            PdfCosObject cosObject = wrapperHandle[handlerID];

            if (cosObject != null)
            {
                // Clearing the key on the source means the moved entry appears only on the target,
                // not on both dictionaries.
                wrapperHandle[handlerID] = null;
                previousReason[handlerID] = cosObject;
            }
        }


        /// <summary>
        /// Replace Vector
        /// </summary>
        /// <param name="handlerID">field dictionary</param>
        /// <returns>value</returns>
        internal static string ReplaceVector(PdfCosDictionary handlerID)
        {
            // Walks up the Parent chain until some level has a non-empty 23867 value and returns
            // that value, or an empty string when no level has one. For example, if the field and
            // its parent are empty but the grandparent holds a value, the loop runs twice and
            // returns the grandparent's value.
            PdfCosDictionary parent = handlerID[PdfNames.Parent] as PdfCosDictionary;

            string value = handlerID.SearchSymbol(QueueTree.EditDockingPane(23867), String.Empty);
            while(value == String.Empty && parent != null)
            {
                value = parent.SearchSymbol(QueueTree.EditDockingPane(23867), String.Empty);
                // This guard stops the loop only when a dictionary names itself as its own Parent.
                // Longer loops in the chain are not detected here.
                if((object)parent == (object)parent[PdfNames.Parent])
                {
                    break;
                }
                parent = parent[PdfNames.Parent] as PdfCosDictionary;
            }
            return value;
        }

        /// <summary>
        /// Resolves the font dictionary for the resource name wrapperHandle, in three stages. First
        /// it looks in the widget's own normal appearance resources. Next it searches DR
        /// dictionaries up the Parent chain, trying the requested name and then two fallback names.
        /// Last, it builds a Type1 default for a few known names. It returns null when no stage
        /// finds a font.
        /// </summary>
        internal static PdfCosDictionary ExitTreeNode(PdfCosDictionary handlerID, string wrapperHandle)
        {
            PdfCosDictionary font = null;

            // The appearance lookup is tried first. A font found here makes the do-loop below skip
            // its search and exit on its first pass, and levelsUp stays false.
            PdfCosDictionary AP = handlerID[PdfNames.AP] as PdfCosDictionary;
            if (AP != null)
            {
                PdfCosDictionary N = AP[PdfNames.N] as PdfCosDictionary;
                if(N != null)
                {
                    PdfCosDictionary Resources = N[PdfNames.Resources] as PdfCosDictionary;
                    if(Resources != null)
                    {
                        PdfCosDictionary Font = Resources[PdfNames.Font] as PdfCosDictionary;
                        if( Font != null)
                        {
                            font = Font[wrapperHandle] as PdfCosDictionary;
                        }
                    }
                }
            }

            // The search order is the requested name first and then two fixed fallbacks. The whole
            // Parent chain is searched for one name before the next name is tried.
            string[] fontNames = new string[3] { wrapperHandle, QueueTree.EditDockingPane(23874), QueueTree.EditDockingPane(23885) };

            int index = 0;

            // Set once the search leaves handlerID for an ancestor. When it is true, a font found
            // higher up is stored in handlerID's own DR/Font under the requested name, even if it
            // was found under a fallback name.
            bool levelsUp = false;

            do
            {
                PdfCosDictionary current = handlerID;
                if (font == null)
                {
                    // The set of visited dictionaries stops the upward walk when a Parent chain
                    // loops back to a dictionary already searched. A new set is made for each font
                    // name.
                    HashSet<PdfCosDictionary> processed = new HashSet<PdfCosDictionary>();

                    while (current != null)
                    {
                        processed.Add(current);
                        PdfCosDictionary DR = current[PdfNames.DR] as PdfCosDictionary;
                        if (DR != null)
                        {
                            PdfCosDictionary Font = DR[PdfNames.Font] as PdfCosDictionary;

                            if (Font != null)
                            {
                                // BuildTreeNode is called with null as its second argument, so a
                                // name with no entry in this Font dictionary leaves font null, and
                                // the walk moves on to the parent.
                                font = Font.BuildTreeNode(fontNames[index], null);
                            }
                        }

                        if (font != null)
                        {
                            break;
                        }
                        current = current[PdfNames.Parent] as PdfCosDictionary;
                        // levelsUp is set after the first move upward and is never reset. A later
                        // pass for a fallback name that finds the font on handlerID itself still
                        // leaves it true.
                        levelsUp = true;

                        if (processed.Contains(current))
                        {
                            break;
                        }
                    }
                }

                if (font != null)
                {
                    break;
                }
                index++;
            } while (index != fontNames.Length);

            // The defaults are built only for the listed names, and the fallback names are
            // included among them. They are not written into any DR dictionary, so each call that
            // reaches this point builds a new default dictionary. Any other unresolved name
            // returns null.
            if (font == null)
            {
                if (wrapperHandle == QueueTree.EditDockingPane(23906) || wrapperHandle == QueueTree.EditDockingPane(23919) || wrapperHandle == QueueTree.EditDockingPane(23874) || wrapperHandle == QueueTree.EditDockingPane(23885))
                {
                    font = new PdfCosDictionaryContainer();
                    font[PdfNames.Type] = PdfNames.Font;
                    font[PdfNames.Subtype] = PdfNames.Type1;
                    font[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
                    font[PdfNames.BaseFont] = PdfNames.Helvetica;
                }
                else if (wrapperHandle == QueueTree.EditDockingPane(23936) || wrapperHandle == QueueTree.EditDockingPane(23947))
                {
                    font = new PdfCosDictionaryContainer();
                    font[PdfNames.Type] = PdfNames.Font;
                    font[PdfNames.Subtype] = PdfNames.Type1;
                    font[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
                    font[PdfNames.BaseFont] = PdfNames.Courier;
                }

            }
            else if (levelsUp)
            {
                PdfCosDictionary DR = handlerID[PdfNames.DR] as PdfCosDictionary;
                if (DR == null)
                {
                    DR = new PdfCosDictionary();
                    handlerID[PdfNames.DR] = DR;
                }

                PdfCosDictionary Font = DR[PdfNames.Font] as PdfCosDictionary;

                if (Font == null)
                {
                    Font = new PdfCosDictionary();
                    DR[PdfNames.Font] = Font;
                }

                Font[wrapperHandle] = font;

            }
            return font;
        }


        /// <summary>
        /// Process Vector
        /// </summary>
        /// <param name="handlerID">field dictionary</param>
        /// <param name="wrapperHandle">parent field</param>
        /// <returns>copy of the field with inherited entries</returns>
        internal static PdfCosDictionary ProcessVector(PdfCosDictionary handlerID, PdfCosDictionary wrapperHandle)
        {
            if (handlerID == null)
            {
                return null;
            }

            // The clone is built from the field's own entries, and its Parent is cleared so that
            // it stands alone. Entries inherited from ancestors are then filled into the clone,
            // and the original dictionary is left unchanged.
            PdfCosDictionaryContainer clonedClient = new PdfCosDictionaryContainer(handlerID);

            clonedClient[PdfNames.Parent] = null;

            // hierarchyName starts as the field's own partial name, and each ancestor's name is
            // put in front of it. Example with field "c", parent "b" and grandparent "a": "c",
            // then "b"+sep+"c", then "a"+sep+"b"+sep+"c", where sep is the 23964 value.
            string hierarchyName = handlerID.SearchSymbol(QueueTree.EditDockingPane(23575), String.Empty);
            string forceRequest = handlerID.SearchSymbol(QueueTree.EditDockingPane(23240), String.Empty);

            PdfCosDictionary parent = handlerID[PdfNames.Parent] as PdfCosDictionary;

            HashSet<PdfCosDictionary> processed = new HashSet<PdfCosDictionary>();
            while (parent != null)
            {
                processed.Add(parent);
                // The walk stops on reaching wrapperHandle, so that ancestor and everything above
                // it add no name parts and no entries. Passing null walks to the top of the chain.
                if ((object)parent == (object)wrapperHandle)
                {
                    break;
                }

                // The 23240 value is inherited from the nearest ancestor that has one. If no level
                // up to the stop point has one, the method returns null.
                if (forceRequest == String.Empty)
                {
                    forceRequest = parent.SearchSymbol(QueueTree.EditDockingPane(23240), String.Empty);
                }


                string parentName = parent.SearchSymbol(QueueTree.EditDockingPane(23575), String.Empty);
                // An unnamed ancestor gets a random GUID name, so the qualified name still has a
                // part for that level. The clone's Parent is set to that GUID as a string; with
                // more than one unnamed ancestor, the one walked last wins.
                if (parentName == String.Empty)
                {
                    parentName = Guid.NewGuid().ToString();
                    clonedClient[PdfNames.Parent] = new PdfCosString(parentName);
                }
                hierarchyName = hierarchyName != String.Empty ? parentName + QueueTree.EditDockingPane(23964) + hierarchyName : parentName;

                string[] keys = parent.Keys;
                foreach(string key in keys)
                {
                    // The two excluded keys are never copied from an ancestor, whatever else is
                    // missing on the clone.
                    if (key != QueueTree.EditDockingPane(23967) && key != QueueTree.EditDockingPane(23978))
                    {
                        // Nearer levels take precedence: a key already on the clone, whether its
                        // own or taken from a closer ancestor, is not overwritten by a farther
                        // ancestor.
                        if (clonedClient[key] == null)
                        {
                            clonedClient[key] = parent[key].SearchStream();
                        }
                        else if(key == QueueTree.EditDockingPane(23839) || parent[PdfNames.AA] != null)
                        {
                            PdfCosDictionary AA = clonedClient[PdfNames.AA] as PdfCosDictionary;
                            if(AA == null)
                            {
                                AA = new PdfCosDictionary();
                            }

                            PdfCosDictionary AAParent = parent[PdfNames.AA] as PdfCosDictionary;

                            string[] parentkeys = AAParent.Keys;
                            foreach(string parentkey in parentkeys)
                            {
                                AA[parentkey] = AAParent[parentkey].SearchStream();
                            }

                            // A newly created AA dictionary is stored only if the merge put at
                            // least one entry into it.
                            if(AA.Count > 0)
                            {
                                clonedClient[PdfNames.AA] = AA;
                            }
                        }
                    }
                }

                parent = parent[PdfNames.Parent] as PdfCosDictionary;

                // Reaching an ancestor already visited ends the walk, so a looping Parent chain
                // cannot keep the loop running forever.
                if (processed.Contains(parent))
                {
                    parent = null;
                }

            }

            // The qualified name is written to T only when a 23240 value was found somewhere.
            // Otherwise the whole clone is discarded and null is returned.
            if (forceRequest != String.Empty)
            {
                clonedClient[PdfNames.T] = new PdfCosString(hierarchyName);
            }
            else
            {
                clonedClient = null;
            }
            return clonedClient;
        }

        /// <summary>
        /// Remove Vector
        /// </summary>
        /// <param name="handlerID">array of field dictionaries</param>
        /// <param name="wrapperHandle">pdf field collection</param>
        internal static void RemoveVector(PdfCosArray handlerID, PdfFieldCollection wrapperHandle, bool previousReason)
        {
            // Walks a field array depth-first. Each non-terminal field is expanded through its
            // Kids, and each terminal field is turned into a PdfField and handed to the
            // collection. previousReason is passed unchanged to every recursive call and to every
            // field built.
            for (int i = 0; i < handlerID.Length; i++)
            {
                PdfCosDictionary pdfCosFormFieldControlDict = handlerID[i] as PdfCosDictionary;

                if (pdfCosFormFieldControlDict != null)
                {
                    PdfCosArray kids = pdfCosFormFieldControlDict[PdfNames.Kids] as PdfCosArray;

                    // A non-empty Kids array is not enough to recurse into. Only the first kid is
                    // inspected to decide whether the Kids are child fields or merely widgets.
                    bool hasKids = kids != null && kids.Length > 0;

                    if (hasKids)
                    {
                        PdfCosDictionary pdfCosWidgetControl = kids[0] as PdfCosDictionary;
                        if (pdfCosWidgetControl != null)
                        {
                            string subtype = pdfCosWidgetControl.SearchSymbol(QueueTree.EditDockingPane(439), String.Empty);
                            string name = pdfCosWidgetControl.SearchSymbol(QueueTree.EditDockingPane(23575), String.Empty);
                            // A first kid whose 439 entry equals the 12772 value and that has no
                            // name of its own is taken as a widget. That makes the current
                            // dictionary the terminal field, so no recursion happens.
                            if (subtype == QueueTree.EditDockingPane(12772) && name.Length == 0)
                            {
                                hasKids = false;
                            }
                        }
                        else
                        {
                            // If the first kid is not a dictionary, the current entry is also
                            // treated as terminal.
                            hasKids = false;
                        }
                    }

                    if (hasKids)
                    {
                        RemoveVector(kids, wrapperHandle, previousReason);
                    }
                    else
                    {
                        // The false argument is passed as the second flag to the PdfField
                        // constructor chosen in SearchImage.
                        PdfField field = SearchImage(pdfCosFormFieldControlDict, false, previousReason);
                        wrapperHandle.SearchImage(field);
                    }
                }
            }
        }


        /// <summary>
        /// View Server
        /// </summary>
        /// <param name="handlerID">field dictionary</param>
        /// <returns>root of the field hierarchy</returns>
        internal static PdfCosDictionary ViewServer(PdfCosDictionary handlerID)
        {
            // An empty name splits into one empty part, so T is set to empty and the field itself
            // is returned. A name with no dot returns the field with T unchanged in value.
            string name = handlerID.SearchSymbol(QueueTree.EditDockingPane(23575), String.Empty);
            string[] aliases = name.Split('.');

            PdfCosDictionary clone = handlerID;
            // The field keeps only the last part as its partial name; each earlier part becomes a
            // new parent built below.
            handlerID[PdfNames.T] = new PdfCosString(aliases[aliases.Length - 1]);

            // Parents are built from the innermost outward. Example "a.b.c": T becomes "c", a
            // parent "b" gets Kids [field], then a parent "a" gets Kids [b], and the "a"
            // dictionary is returned as the root.
            for (int i = aliases.Length - 2; i >= 0; i--)
            {
                PdfCosDictionaryContainer parent = new PdfCosDictionaryContainer();
                parent[PdfNames.T] = new PdfCosString(aliases[i]);
                // Each new parent holds exactly one kid, and each child's Parent link points up to
                // its new parent, so walks in either direction pass through the same chain.
                clone[PdfNames.Parent] = parent;

                PdfCosArray kids = new PdfCosArray();
                kids.Add(clone);

                parent[PdfNames.Kids] = kids;
                clone = parent;
            }
            return clone;
        }

        /// <summary>
        /// Builds the typed PdfField for one terminal field dictionary. The name, the 23240 type
        /// value and the 23993 flags are read from the dictionary itself, or from its direct parent
        /// when the dictionary's own values cannot be classified. wrapperHandle and previousReason
        /// are passed unchanged to the constructor.
        /// </summary>
        internal static PdfField SearchImage(PdfCosDictionary handlerID, bool wrapperHandle, bool previousReason)
        {
            string name = handlerID.SearchSymbol(QueueTree.EditDockingPane(23575), String.Empty);
            string value = handlerID.SearchSymbol(QueueTree.EditDockingPane(23240), String.Empty);
            // A missing flags entry reads as 0, which has none of the mask bits set. A button-type
            // value with no flags therefore classifies as CheckBox.
            int flags = handlerID.OrderResource(QueueTree.EditDockingPane(23993), 0);

            PdfFieldType fieldName = OpenImage(value, flags);

            if (fieldName == PdfFieldType.Unknown)
            {
                // Only one level is retried. When the parent is used, all three values are taken
                // from the parent, including its name, even if the field had a name of its own.
                if (handlerID[PdfNames.Parent] != null)
                {
                    PdfCosDictionary parent = handlerID[PdfNames.Parent] as PdfCosDictionary;
                    if (parent != null)
                    {
                        name = parent.SearchSymbol(QueueTree.EditDockingPane(23575), String.Empty);
                        value = parent.SearchSymbol(QueueTree.EditDockingPane(23240), String.Empty);
                        flags = parent.OrderResource(QueueTree.EditDockingPane(23993), 0);

                        fieldName = OpenImage(value, flags);
                    }
                }
            }


            // Every occurrence of the 24000 substring in the name is replaced with the 24003 value
            // before the field object is built.
            name = name.Replace(QueueTree.EditDockingPane(24000), QueueTree.EditDockingPane(24003));

            // An empty name gets a random GUID, so every field built here has a non-empty name.
            if (name == String.Empty)
            {
                name = Guid.NewGuid().ToString();
            }

            PdfField field = null;

            switch (fieldName)
            {
                case PdfFieldType.TextBox:
                    {
                        field = new PdfTextBoxField(name, handlerID, wrapperHandle, previousReason);
                        break;
                    }
                case PdfFieldType.PushButton:
                    {
                        field = new PdfPushButtonField(name, handlerID, wrapperHandle, previousReason);
                        break;
                    }
                case PdfFieldType.CheckBox:
                    {
                        field = new PdfCheckBoxField(name, handlerID, wrapperHandle, previousReason);
                        break;
                    }
                case PdfFieldType.RadioButton:
                    {
                        field = new PdfRadioButtonField(name, handlerID, wrapperHandle, previousReason);
                        break;
                    }
                case PdfFieldType.ComboBox:
                    {
                        field = new PdfComboBoxField(name, handlerID, wrapperHandle, previousReason);
                        break;
                    }
                case PdfFieldType.ListBox:
                    {
                        field = new PdfListBoxField(name, handlerID, wrapperHandle, previousReason);
                        break;
                    }
                case PdfFieldType.Signature:
                    {
                        field = new PdfSignatureField(name, handlerID, wrapperHandle, previousReason);
                        break;
                    }
                // A field still unclassified after the parent retry becomes a base PdfField rather
                // than null. Each enum value listed has a case, so field is null only for an enum
                // value not listed.
                case PdfFieldType.Unknown:
                    {
                        field = new PdfField(name, handlerID, wrapperHandle, previousReason);
                        break;
                    }

            }
            return field;
        }

        /// <summary>
        /// The type value picks the family and the flag bits pick the variant. For the 24013 value,
        /// PushButtonFlag wins over RadioButtonFlag: flags 98304 (65536+32768) gives PushButton,
        /// 32768 gives RadioButton and 0 gives CheckBox. For the 24022 value, ComboBoxFlag set
        /// gives ComboBox and otherwise ListBox.
        /// </summary>
        private static PdfFieldType OpenImage(string handlerID, int wrapperHandle)
        {
            PdfFieldType type = PdfFieldType.Unknown;

            if (handlerID == QueueTree.EditDockingPane(24006))
            {
                type = PdfFieldType.TextBox;
            }            
            if (handlerID == QueueTree.EditDockingPane(24013) && (wrapperHandle & PushButtonFlag) == PushButtonFlag)
            {
                type = PdfFieldType.PushButton;
            }
            // The conditions for one type value cannot both hold, so at most one assignment runs
            // for it, even though each test is a separate if.
            if (handlerID == QueueTree.EditDockingPane(24013) && (wrapperHandle & PushButtonFlag) != PushButtonFlag && (wrapperHandle & RadioButtonFlag) != RadioButtonFlag)
            {
                type = PdfFieldType.CheckBox;
            }
            if (handlerID == QueueTree.EditDockingPane(24013) && (wrapperHandle & PushButtonFlag) != PushButtonFlag && (wrapperHandle & RadioButtonFlag) == RadioButtonFlag)
            {
                type = PdfFieldType.RadioButton;
            }
            if (handlerID == QueueTree.EditDockingPane(24022) && (wrapperHandle & ComboBoxFlag) == ComboBoxFlag)
            {
                type = PdfFieldType.ComboBox;
            }
            if (handlerID == QueueTree.EditDockingPane(24022) && (wrapperHandle & ComboBoxFlag) != ComboBoxFlag)
            {
                type = PdfFieldType.ListBox;
            }
            if (handlerID == QueueTree.EditDockingPane(24029))
            {
                type = PdfFieldType.Signature;
            }
            return type;
        }
        #endregion

        #region Client methods

        /// <summary>
        /// Returns a substitute for handlerID according to the kind number
        /// FormStack.ExtractActivator gives for wrapperHandle. Substitutes are cached in
        /// previousReason, so the same dictionary must be reused across calls to share them. A null
        /// or empty wrapperHandle, or an unlisted kind, returns the input font.
        /// </summary>
        internal static PdfFont CheckBookmark(PdfFont handlerID, string wrapperHandle, Dictionary<string, object> previousReason)
        {
            PdfFont font = handlerID;

            if (!String.IsNullOrEmpty(wrapperHandle))
            {
                int fontKind = FormStack.ExtractActivator(wrapperHandle);

                switch (fontKind)
                {
                    case 1:
                        {
                            PdfStandardFont standardFont = handlerID as PdfStandardFont;
                            if (standardFont != null)
                            {
                                // The table name defaults to the 24038 value, so a standard face
                                // other than Courier or TimesRoman uses the same table as
                                // Helvetica.
                                string fontTable = QueueTree.EditDockingPane(24038);
                                PdfStandardFontFace fontFace = standardFont.FontFace;
                                switch (fontFace)
                                {
                                    case PdfStandardFontFace.Helvetica:
                                        fontTable = QueueTree.EditDockingPane(24038);
                                        break;
                                    case PdfStandardFontFace.Courier:
                                        fontTable = QueueTree.EditDockingPane(24049);
                                        break;
                                    case PdfStandardFontFace.TimesRoman:
                                        fontTable = QueueTree.EditDockingPane(24072);
                                        break;
                                }

                                // The cache key is the 24103 prefix plus the table name. A cached
                                // entry is returned as it was first built, with the Size set at
                                // that time rather than handlerID's current size.
                                if (previousReason.ContainsKey(QueueTree.EditDockingPane(24103) + fontTable))
                                {
                                    font = previousReason[QueueTree.EditDockingPane(24103) + fontTable] as PdfTrueTypeFont;
                                    break;
                                }

                                // When no stream is available for the table, font still holds
                                // handlerID, so the original standard font is returned and nothing
                                // is cached.
                                Stream stream = OtfParser.ViewServer(fontTable, 0);

                                if (stream == null)
                                {
                                    break;
                                }

                                font = new PdfTrueTypeFont(stream, 0, 10, true, true);
                                // The new TrueType font takes the point size of the font it
                                // replaces.
                                font.Size = handlerID.Size;
                                stream = null;
                                previousReason[QueueTree.EditDockingPane(24103) + fontTable] = font;

                                break;
                            }
                            PdfTrueTypeFont trueTypeFont = handlerID as PdfTrueTypeFont;
                            // Only TrueType fonts with InsertStub set are replaced, and the cache
                            // key is the 24103 prefix plus ShowControl. Other TrueType fonts, and
                            // other font classes in kind 1, are returned as they are.
                            if (trueTypeFont != null && trueTypeFont.InsertStub)
                            {
                                if (previousReason.ContainsKey(QueueTree.EditDockingPane(24103) + trueTypeFont.ShowControl))
                                {
                                    font = previousReason[QueueTree.EditDockingPane(24103) + trueTypeFont.ShowControl] as PdfTrueTypeFont;
                                    break;
                                }

                                font = trueTypeFont.ResolveNode();
                                previousReason[QueueTree.EditDockingPane(24103) + trueTypeFont.ShowControl] = font;
                            }

                            break;
                        }
                    case 3:
                        {
                            // A font whose DeployActivator is a FunctionCollection is kept as it
                            // is. Otherwise one SelectionLayout per kind is cached under that
                            // kind's own key; kinds 2, 3 and 4 use different IconFactory data.
                            if (handlerID.DeployActivator != null && handlerID.DeployActivator is FunctionCollection)
                            {
                                font = handlerID;
                                break;
                            }

                            if (previousReason.ContainsKey(QueueTree.EditDockingPane(24114)))
                            {
                                font = previousReason[QueueTree.EditDockingPane(24114)] as SelectionLayout;
                                break;
                            }

                            // The SelectionLayout takes the size of the first font that triggers
                            // it, and later cache hits keep that size.
                            font = new SelectionLayout(IconFactory.wrapperInitialized, handlerID.Size);
                            previousReason[QueueTree.EditDockingPane(24114)] = font;

                            break;
                        }
                    case 4:
                        {
                            if (handlerID.DeployActivator != null && handlerID.DeployActivator is FunctionCollection)
                            {
                                font = handlerID;
                                break;
                            }

                            if (previousReason.ContainsKey(QueueTree.EditDockingPane(24159)))
                            {
                                font = previousReason[QueueTree.EditDockingPane(24159)] as SelectionLayout;
                                break;
                            }

                            font = new SelectionLayout(IconFactory.keywordsSet, handlerID.Size);
                            previousReason[QueueTree.EditDockingPane(24159)] = font;

                            break;
                        }
                    case 2:
                        {
                            if (handlerID.DeployActivator != null && handlerID.DeployActivator is FunctionCollection)
                            {
                                font = handlerID;
                                break;
                            }

                            if (previousReason.ContainsKey(QueueTree.EditDockingPane(24206)))
                            {
                                font = previousReason[QueueTree.EditDockingPane(24206)] as SelectionLayout;
                            }
                            else
                            {
                                font = new SelectionLayout(IconFactory.versionSet, handlerID.Size);
                                previousReason[QueueTree.EditDockingPane(24206)] = font;
                            }
                            break;
                        }
                }
            }

            return font;
        }

        /// <summary>
        /// Returns the normal appearance stream of the widget wrapperHandle, or null when there is
        /// none. Any stream it returns has Subtype set to Form, so callers can register or draw it
        /// as a form XObject.
        /// </summary>
        internal static PdfCosStream ExtractSelection(PdfAnnotation handlerID, PdfCosDictionary wrapperHandle, bool previousReason)
        {
            PdfCosStream selectionHandle = null; 

            PdfCosDictionary AP = wrapperHandle[PdfNames.AP] as PdfCosDictionary;

            // With no AP and an annotation given, the annotation is asked to build its appearance,
            // passing previousReason through. AP is then read again, since FindVector is expected
            // to store it on wrapperHandle.
            if (AP == null)
            {
                if (handlerID != null)
                {
                    handlerID.FindVector(previousReason);
                    AP = wrapperHandle[PdfNames.AP] as PdfCosDictionary;
                }
            }

            if (AP != null)
            {
                PdfCosDictionary N = AP[PdfNames.N] as PdfCosDictionary;

                // When an AS state is set, N is treated as a dictionary of states and the stream
                // for that state is chosen. With no AS, N itself must be the stream.
                string current = wrapperHandle.GetKeyValueAsString(PdfNames.AS, String.Empty);

                if (current != String.Empty && N != null)
                {
                    N = N[current] as PdfCosDictionary;
                }

                // If N, or the chosen state entry, is a plain dictionary rather than a stream,
                // this cast gives null and nothing is drawn.
                selectionHandle = N as PdfCosStream;
            }

            if (selectionHandle != null)
            {
                selectionHandle[PdfNames.Subtype] = PdfNames.Form;
            }

            return selectionHandle;
        }


        /// <summary>
        /// Draws one widget's appearance into the content stream previousReason: it writes a
        /// transform that maps the appearance box onto Rect and then references the appearance as a
        /// named XObject. With fontHeader set, text fields with no value and no background or
        /// border colour are skipped. pathCount is not read by this method.
        /// </summary>
        internal static void DisposeStub(PdfAnnotation handlerID, PdfCosDictionary wrapperHandle, Stream previousReason, bool fontHeader, bool pathCount)
        {
            if (fontHeader)
            {
                string FT = String.Empty;
                bool renderingCaret = false;

                // FT and V are read from the widget and, failing that, from its direct parent.
                // renderingCaret records that FT came from the parent, which allows V to fall back
                // to the parent too.
                if (wrapperHandle[PdfNames.FT] != null)
                {
                    FT = wrapperHandle.GetKeyValueAsString(PdfNames.FT, String.Empty);
                }
                else
                {
                    PdfCosDictionary parent = wrapperHandle[PdfNames.Parent] as PdfCosDictionary;
                    if (parent != null)
                    {
                        FT = parent.GetKeyValueAsString(PdfNames.FT, String.Empty);
                        renderingCaret = true;
                    }
                }

                // The 24006 value is the one OpenImage maps to TextBox. Only fields with that
                // value can be skipped by the empty-value check.
                if (FT == QueueTree.EditDockingPane(24006))
                {
                    string V = String.Empty;
                    if (wrapperHandle[PdfNames.V] != null)
                    {
                        V = wrapperHandle.GetKeyValueAsString(PdfNames.V, String.Empty);
                        if (V == String.Empty && renderingCaret)
                        {
                            PdfCosDictionary parent = wrapperHandle[PdfNames.Parent] as PdfCosDictionary;
                            V = parent.GetKeyValueAsString(PdfNames.V, String.Empty);
                        }
                    }
                    else if (renderingCaret)
                    {
                        PdfCosDictionary parent = wrapperHandle[PdfNames.Parent] as PdfCosDictionary;
                        V = parent.GetKeyValueAsString(PdfNames.V, String.Empty);
                    }

                    // A text field with no value is drawn only if MK holds a BG or BC array.
                    // Missing MK, or MK without both, returns before anything is written.
                    if (V == String.Empty)
                    {
                        PdfCosDictionary MK = wrapperHandle[PdfNames.MK] as PdfCosDictionary;
                        if (MK == null)
                        {
                            return;
                        }

                        PdfCosArray BG = MK[PdfNames.BG] as PdfCosArray;
                        PdfCosArray BC = MK[PdfNames.BC] as PdfCosArray;
                        if (BG == null && BC == null)
                        {
                            return;
                        }
                    }
                }
            }

            PdfCosArray Rect = wrapperHandle[PdfNames.Rect] as PdfCosArray;
            // Rect must have exactly four numbers; any other shape draws nothing.
            if (Rect == null || Rect.Length != 4)
            {
                return;
            }


            double llx = Rect.GetElementAsNumber(0);
            double lly = Rect.GetElementAsNumber(1);
            double urx = Rect.GetElementAsNumber(2);
            double ury = Rect.GetElementAsNumber(3);

            // The corners are normalized, so a Rect given in any corner order yields the same
            // origin and a non-negative size. Example [300,250,100,200] gives x=100, y=200,
            // width=200, height=50.
            double x = System.Math.Min(llx, urx);
            double y = System.Math.Min(lly, ury);

            double width = System.Math.Abs(urx - llx);
            double height = System.Math.Abs(ury - lly);


            // true is always passed here, so FindVector, if it is called, receives true.
            PdfCosStream selectionHandle = ExtractSelection(handlerID, wrapperHandle, true);

            // A zero width or height draws nothing, even when an appearance stream exists.
            if (selectionHandle != null && width > 0 && height > 0)
            {

                // Resources are looked up on the page named by P. If the page has none, its Parent
                // chain is searched. If none is found anywhere, an empty dictionary is created on
                // the page itself.
                PdfCosDictionary parent = wrapperHandle[PdfNames.P] as PdfCosDictionary;

                PdfCosDictionary Resources = parent[PdfNames.Resources] as PdfCosDictionary;
                if (Resources == null)
                {
                    PdfCosDictionary currentParent = parent;
                    PdfCosDictionary CurrentResources = currentParent[PdfNames.Resources] as PdfCosDictionary;

                    while (CurrentResources == null)
                    {
                        currentParent = currentParent[PdfNames.Parent] as PdfCosDictionary;
                        if (currentParent == null)
                        {
                            break;
                        }

                        CurrentResources = currentParent[PdfNames.Resources] as PdfCosDictionary;
                    }

                    if (CurrentResources == null)
                    {
                        Resources = new PdfCosDictionary();
                        parent[PdfNames.Resources] = Resources;
                    }
                    else
                    {
                        Resources = CurrentResources;
                    }
                }

                PdfCosDictionary XObject = Resources[PdfNames.XObject] as PdfCosDictionary;
                if (XObject == null)
                {
                    XObject = new PdfCosDictionary();
                    Resources[PdfNames.XObject] = XObject;
                }

                double[] matrix = null;

                PdfMatrix M = new PdfMatrix();

                PdfCosArray Matrix = selectionHandle[PdfNames.Matrix] as PdfCosArray;

                if (Matrix != null)
                {
                    // A Matrix with fewer than six numbers is padded with zeros and written back
                    // onto the stream. Example [1,0,0,1] becomes [1,0,0,1,0,0].
                    matrix = Matrix.DeleteMenu();
                    if (matrix.Length < 6)
                    {
                        double[] tmpMatrix = new double[6];
                        System.Array.Copy(matrix, tmpMatrix, matrix.Length);
                        matrix = tmpMatrix;
                        selectionHandle[PdfNames.Matrix] = new PdfCosArray(matrix);
                    }
                    M = new PdfMatrix(matrix[0], matrix[1], matrix[2], matrix[3], matrix[4], matrix[5]);
                }

                PdfCosArray BBox = selectionHandle[PdfNames.BBox] as PdfCosArray;

                // A missing BBox defaults to the unit square [0,0,1,1] and is stored on the
                // stream.
                if (BBox == null)
                {
                    BBox = new PdfCosArray(new double[] { 0, 0, 1, 1 });
                    selectionHandle[PdfNames.BBox] = BBox;
                }
                double[] bbox = BBox.DeleteMenu();
                // The box is transformed by the appearance's own Matrix first, so the scale maps
                // the box as it will actually be placed onto Rect.
                bbox = M.TransformRectangle(bbox[0], bbox[1], bbox[2], bbox[3]);

                // Example: Rect width 200 and height 50, with a transformed box of [0,0,100,25],
                // gives scaleX=2, scaleY=2. The translation then puts the box's lower-left corner
                // at (x, y). A box with zero width or height gives a scale of 0 on that axis
                // rather than a division by zero.
                double scaleX = (bbox[2] == bbox[0]) ? 0 : width / (bbox[2] - bbox[0]);
                double scaleY = (bbox[3] == bbox[1]) ? 0 : height / (bbox[3] - bbox[1]);

                double translateX = x - bbox[0] * scaleX;
                double translateY = y - bbox[1] * scaleY;

                // Seeking to the end means the operators are appended after any content already in
                // the stream, whatever its current position was.
                long ctmOrigin = previousReason.Seek(0, SeekOrigin.End);
                BuilderService.EditDockingPane(previousReason, QueueTree.EditDockingPane(24269));

                BuilderService.ReplaceVector(previousReason, new double[] { scaleX, 0, 0, scaleY, translateX, translateY });

                BuilderService.EditDockingPane(previousReason, QueueTree.EditDockingPane(24274));

                // Aliases are tried as the 24283 prefix plus 1, 2, 3 and so on until one is not
                // yet used in this XObject dictionary. Existing entries are never overwritten.
                int count = 1;
                string alias = QueueTree.EditDockingPane(24283) + count.ToString();
                while (XObject[alias] != null)
                {
                    count++;
                    alias = QueueTree.EditDockingPane(24283) + count.ToString();
                }

                BuilderService.EditDockingPane(previousReason, alias + QueueTree.EditDockingPane(24290));

                // The appearance is registered under the alias only after the reference to it has
                // been written.
                XObject[alias] = selectionHandle;
            }
        }

        /// <summary>
        /// Works like DisposeStub, with two differences. pathCount selects inline drawing for
        /// appearance streams that carry PdfCustomNames.activeOptions, and a closing 24321 operator
        /// is written after either branch. ExtractSelection receives !pathCount, so building a
        /// missing appearance gets false when inlining is requested.
        /// </summary>
        internal static void SortCommand(PdfAnnotation handlerID, PdfCosDictionary wrapperHandle, Stream previousReason, bool fontHeader, bool pathCount)
        {
            if (fontHeader)
            {
                string FT = String.Empty;
                bool renderingCaret = false;

                if (wrapperHandle[PdfNames.FT] != null)
                {
                    FT = wrapperHandle.GetKeyValueAsString(PdfNames.FT, String.Empty);
                }
                else
                {
                    PdfCosDictionary parent = wrapperHandle[PdfNames.Parent] as PdfCosDictionary;
                    if (parent != null)
                    {
                        FT = parent.GetKeyValueAsString(PdfNames.FT, String.Empty);
                        renderingCaret = true;
                    }
                }

                if (FT == QueueTree.EditDockingPane(24006))
                {
                    string V = String.Empty;
                    if (wrapperHandle[PdfNames.V] != null)
                    {
                        V = wrapperHandle.GetKeyValueAsString(PdfNames.V, String.Empty);
                        if (V == String.Empty && renderingCaret)
                        {
                            PdfCosDictionary parent = wrapperHandle[PdfNames.Parent] as PdfCosDictionary;
                            V = parent.GetKeyValueAsString(PdfNames.V, String.Empty);
                        }
                    }
                    else if (renderingCaret)
                    {
                        PdfCosDictionary parent = wrapperHandle[PdfNames.Parent] as PdfCosDictionary;
                        V = parent.GetKeyValueAsString(PdfNames.V, String.Empty);
                    }

                    if (V == String.Empty)
                    {
                        PdfCosDictionary MK = wrapperHandle[PdfNames.MK] as PdfCosDictionary;
                        if (MK == null)
                        {
                            return;
                        }

                        PdfCosArray BG = MK[PdfNames.BG] as PdfCosArray;
                        PdfCosArray BC = MK[PdfNames.BC] as PdfCosArray;
                        if (BG == null && BC == null)
                        {
                            return;
                        }
                    }
                }
            }

            // The same checks and the same mapping of the appearance box onto Rect as in
            // DisposeStub: exactly four Rect numbers, positive width and height, and Resources
            // found on P or one of its ancestors, or else created on P.
            PdfCosArray Rect = wrapperHandle[PdfNames.Rect] as PdfCosArray;
            if (Rect == null || Rect.Length != 4)
            {
                return;
            }

            double llx = Rect.GetElementAsNumber(0);
            double lly = Rect.GetElementAsNumber(1);
            double urx = Rect.GetElementAsNumber(2);
            double ury = Rect.GetElementAsNumber(3);

            double x = System.Math.Min(llx, urx);
            double y = System.Math.Min(lly, ury);

            double width = System.Math.Abs(urx - llx);
            double height = System.Math.Abs(ury - lly);


            PdfCosStream selectionHandle = ExtractSelection(handlerID, wrapperHandle, !pathCount);

            if (selectionHandle != null && width > 0 && height > 0)
            {
                PdfCosDictionary parent = wrapperHandle[PdfNames.P] as PdfCosDictionary;

                PdfCosDictionary Resources = parent[PdfNames.Resources] as PdfCosDictionary;
                if (Resources == null)
                {
                    PdfCosDictionary currentParent = parent;
                    PdfCosDictionary CurrentResources = currentParent[PdfNames.Resources] as PdfCosDictionary;

                    while (CurrentResources == null)
                    {
                        currentParent = currentParent[PdfNames.Parent] as PdfCosDictionary;
                        if (currentParent == null)
                        {
                            break;
                        }

                        CurrentResources = currentParent[PdfNames.Resources] as PdfCosDictionary;
                    }

                    if (CurrentResources == null)
                    {
                        Resources = new PdfCosDictionary();
                        parent[PdfNames.Resources] = Resources;
                    }
                    else
                    {
                        Resources = CurrentResources;
                    }
                }

                PdfCosDictionary XObject = Resources[PdfNames.XObject] as PdfCosDictionary;
                if (XObject == null)
                {
                    XObject = new PdfCosDictionary();
                    Resources[PdfNames.XObject] = XObject;
                }

                double[] matrix = null;

                PdfMatrix M = new PdfMatrix();

                PdfCosArray Matrix = selectionHandle[PdfNames.Matrix] as PdfCosArray;

                if (Matrix != null)
                {
                    matrix = Matrix.DeleteMenu();
                    if (matrix.Length < 6)
                    {
                        double[] tmpMatrix = new double[6];
                        System.Array.Copy(matrix, tmpMatrix, matrix.Length);
                        matrix = tmpMatrix;
                        selectionHandle[PdfNames.Matrix] = new PdfCosArray(matrix);
                    }
                    M = new PdfMatrix(matrix[0], matrix[1], matrix[2], matrix[3], matrix[4], matrix[5]);
                }

                PdfCosArray BBox = selectionHandle[PdfNames.BBox] as PdfCosArray;

                if (BBox == null)
                {
                    BBox = new PdfCosArray(new double[] { 0, 0, 1, 1 });
                    selectionHandle[PdfNames.BBox] = BBox;
                }
                double[] bbox = BBox.DeleteMenu();
                bbox = M.TransformRectangle(bbox[0], bbox[1], bbox[2], bbox[3]);
                double scaleX = (bbox[2] == bbox[0]) ? 0 : width / (bbox[2] - bbox[0]);
                double scaleY = (bbox[3] == bbox[1]) ? 0 : height / (bbox[3] - bbox[1]);

                double translateX = x - bbox[0] * scaleX;
                double translateY = y - bbox[1] * scaleY;

                long ctmOrigin = previousReason.Seek(0, SeekOrigin.End);
                BuilderService.EditDockingPane(previousReason, QueueTree.EditDockingPane(24269));

                BuilderService.ReplaceVector(previousReason, new double[] { scaleX, 0, 0, scaleY, translateX, translateY });

                BuilderService.EditDockingPane(previousReason, QueueTree.EditDockingPane(24274));

                // Inlining applies only when pathCount is set and the stream has the activeOptions
                // entry. Every other stream is referenced as an XObject, as in DisposeStub.
                if (pathCount && selectionHandle[PdfCustomNames.activeOptions] != null)
                {
                    // The appearance's own Matrix is written separately only when M.SearchImage is
                    // false. The default PdfMatrix built when there is no Matrix entry is what
                    // this flag is tested on in that case.
                    if (!M.SearchImage)
                    {
                        BuilderService.ReplaceVector(previousReason, new double[] { M.M11, M.M12, M.M21, M.M22, M.TX, M.TY });
                        BuilderService.EditDockingPane(previousReason, QueueTree.EditDockingPane(24303));
                    }

                    // The decoded appearance bytes are copied straight into the page content after
                    // the transform, so the page itself has to supply the resources those bytes
                    // use.
                    selectionHandle.DecodedStream.WriteTo(previousReason);

                    PdfCosDictionary ResourcesFont = Resources[PdfNames.Font] as PdfCosDictionary;
                    if (ResourcesFont == null)
                    {
                        ResourcesFont = new PdfCosDictionary();
                        Resources[PdfNames.Font] = ResourcesFont;
                    }

                    // Fonts from the appearance's resources are copied into the page's Font
                    // dictionary so that the inlined operators can find them. A page font with the
                    // same name is overwritten.
                    PdfCosDictionary selectionResources = selectionHandle[PdfNames.Resources] as PdfCosDictionary;
                    PdfCosDictionary selectionResourcesFont = selectionResources != null ? selectionResources[PdfNames.Font] as PdfCosDictionary : null;

                    string[] keys = selectionResourcesFont != null ? selectionResourcesFont.Keys : new string[0];
                    foreach (string key in keys)
                    {
                        ResourcesFont[key] = selectionResourcesFont[key];
                    }
                }
                else
                {
                    int count = 1;
                    string alias = QueueTree.EditDockingPane(24283) + count.ToString();
                    while (XObject[alias] != null)
                    {
                        count++;
                        alias = QueueTree.EditDockingPane(24283) + count.ToString();
                    }

                    // This branch writes the 24312 suffix after the alias, while DisposeStub
                    // writes 24290 there.
                    BuilderService.EditDockingPane(previousReason, alias + QueueTree.EditDockingPane(24312));

                    XObject[alias] = selectionHandle;
                }

                // This operator is written after both branches, so every drawn appearance ends the
                // same way.
                BuilderService.EditDockingPane(previousReason, QueueTree.EditDockingPane(24321));
            }
        }

        #endregion
    }
}
