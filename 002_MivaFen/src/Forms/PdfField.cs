/*
 * Base form field that keeps its state in a PDF field dictionary and exposes it as properties:
 * flag bits in /Ff, names in /T, /TU and /TM, values in /V and /DV, and JavaScript actions in /AA.
 * Assigning FieldDictionary rebuilds the dotted qualified name by walking /Parent links and
 * reloads the actions. For that reason, subclasses assign it before calling LoadWidgets, which
 * creates typed widgets from either the dictionary itself or its /Kids, depending on Type.
 * Renaming takes the field out of its form, rewrites /T, resets RootDictionary from
 * FormFieldHelper.ExpandDottedName and adds the field back. Subclasses override the value
 * accessors, CreateAppearance and the FDF and XFDF import hooks.
 */
using System;
using System.Collections.Generic;
using MivaFen.Actions;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Forms;
using MivaFen.Graphics;
using MivaFen.NetCore;

namespace MivaFen.Forms
{
    /// <summary>
    /// Base class for acroform fields.
    /// </summary>
    public class PdfField
    {
        /// <summary>
        /// fieldDictionary holds this field's own entries. rootDictionary holds what
        /// ExpandDottedName returned when the field was registered or renamed.
        /// </summary>
        private PdfCosDictionary fieldDictionary;
        private PdfCosDictionary rootDictionary;

        /// <summary>
        /// Only stored and exposed through UpdateInProgress; nothing in this class reads it.
        /// </summary>
        protected bool updateInProgress;

        private PdfForm form;
        private PdfFieldWidgetCollection widgets;
        private PdfFieldType fieldType;

        /// <summary>
        /// Holds the qualified name. The FieldDictionary and Name setters overwrite it, and
        /// subclasses may assign it directly.
        /// </summary>
        protected string name;
        protected object value;
        protected object defaultValue;

        /// <summary>
        /// Wrappers cached from /AA by LoadActions, and kept in step with /AA by the action
        /// property setters.
        /// </summary>
        private PdfJavaScriptAction keyPressAction;
        private PdfJavaScriptAction formatAction;
        private PdfJavaScriptAction validateAction;
        private PdfJavaScriptAction calculateAction;

        /// <summary>
        /// Starts with an empty container dictionary and type Unknown. Subclasses must set Type
        /// before widgets are loaded, because CreateWidget chooses the widget class from it.
        /// </summary>
        internal PdfField(string name)
        {
            this.name = name;
            widgets = new PdfFieldWidgetCollection(this);
            fieldType = PdfFieldType.Unknown;

            this.fieldDictionary = new PdfCosDictionaryContainer();
        }

        #region Internal/protected properties

        internal PdfCosDictionary FieldDictionary
        {
            get
            {
                return fieldDictionary;
            }
            set
            {
                // The qualified name is built leaf first, with each ancestor's /T put in front
                // with a dot. For example, a kid /T zip under a parent /T address gives
                // address.zip.
                fieldDictionary = value;

                string fieldName = "";
                var tempDict = fieldDictionary;

                bool first = true;
                var visited = new HashSet<PdfCosDictionary>();

                // The visited set stops the walk on a /Parent cycle. An ancestor with an empty /T
                // also ends it, so that ancestor and everything above it are left out. The leaf's
                // own empty /T does not stop the walk, so an unnamed leaf under a parent named a
                // yields a.
                while (visited.Add(tempDict))
                {
                    string name = tempDict.GetKeyValueAsString("/T", "");
                    if (name == "" && !first)
                        break;

                    if (fieldName != "")
                        fieldName = name + "." + fieldName;
                    else
                        fieldName = name;

                    var parent = tempDict[PdfNames.Parent] as PdfCosDictionary;

                    first = false;

                    if (parent == null)
                        break;

                    if (object.ReferenceEquals(parent, tempDict))
                        break;

                    tempDict = parent;
                }

                this.name = fieldName;
                // LoadActions only fills the actions it finds in /AA. Wrappers cached from an
                // earlier dictionary are not reset.
                LoadActions();
            }
        }

        /// <summary>
        /// Only stored here. The registering constructors and the Name setter assign it from
        /// ExpandDottedName.
        /// </summary>
        internal PdfCosDictionary RootDictionary
        {
            get
            {
                return rootDictionary;
            }
            set
            {
                rootDictionary = value;
            }
        }

        /// <summary>
        /// Returns the chain from the topmost non-root ancestor down to this field. It climbs
        /// /Parent and inserts each parent at the front. It stops at a missing or repeated parent,
        /// and before any dictionary that has a /Fields array. For example, C under B under A,
        /// where A has /Fields, gives [B, C].
        /// </summary>
        internal List<PdfCosDictionary> Hierarchy
        {
            get
            {
                var fieldPath = new List<PdfCosDictionary>();
                fieldPath.Add(fieldDictionary);

                var dict = fieldDictionary;

                while (true)
                {
                    var parent = dict[PdfNames.Parent] as PdfCosDictionary;
                    if (parent == null || fieldPath.Contains(parent))
                        break;

                    dict = parent;

                    if (dict[PdfNames.Fields] is PdfCosArray)
                        break;

                    fieldPath.Insert(0, dict);
                }

                return fieldPath;
            }
        }

        /// <summary>
        /// A missing /Ff reads as 0. Every flag property does a read-modify-write through this
        /// pair, and the setter always stores a new number.
        /// </summary>
        internal int FieldFlags
        {
            get
            {
                return fieldDictionary.GetKeyValueAsInteger("/Ff", 0);
            }
            set
            {
                fieldDictionary[PdfNames.Ff] = new PdfCosNumber(value);
            }
        }

        internal bool UpdateInProgress
        {
            get
            {
                return updateInProgress;
            }
            set
            {
                updateInProgress = value;
            }
        }
        #endregion

        #region Public properties

        /// <summary>
        /// Gets the underlying cos dictionary.
        /// </summary>
        public PdfCosDictionary CosDictionary
        {
            get
            {
                return fieldDictionary;
            }
        }

        /// <summary>
        /// Gets the acroform the field belongs to.
        /// </summary>
        public PdfForm Form
        {
            // Set internally when the field joins a form. The Name setter uses it to remove the
            // field and add it back.
            get
            {
                return form;
            }
            internal set
            {
                form = value;
            }
        }

        /// <summary>
        /// Gets fiield widget collection.
        /// </summary>
        public PdfFieldWidgetCollection Widgets
        {
            // Created once in the constructor and bound to this field; LoadWidgets appends to it.
            get
            {
                return widgets;
            }
        }

        /// <summary>
        /// Gets type of the field.
        /// </summary>
        public PdfFieldType Type
        {
            get
            {
                return fieldType;
            }
            internal set
            {
                fieldType = value;
            }
        }

        /// <summary>
        /// Only stored here; nothing in this class reads it.
        /// </summary>
        private MivaFen.Graphics.Text.PdfTextDirection textDirection;

        /// <summary>
        /// Gets or sets text direction for the field.
        /// </summary>
        public MivaFen.Graphics.Text.PdfTextDirection TextDirection
        {
            get
            {
                return textDirection;
            }
            set
            {
                textDirection = value;
            }
        }

        /// <summary>
        /// Gets or sets fully qualified name of the field.
        /// </summary>
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                // if field exists need to remove it and insert with a new name
                ValidateName(value);

                // Validation has already run, so an invalid name throws before the form is
                // changed.
                if (Form != null)
                {
                    // The lookup uses the new name. Only when the form already holds a field under
                    // that name is this field detached from the form's list and from each page's
                    // field list.
                    if (Form.Fields[value] != null)
                    {
                        Form.Fields.DetachField(this);

                        for (int i = 0; i < Form.Document.Pages.Count; i++)
                        {
                            Form.Document.Pages[i].Fields.DetachField(this);
                        }
                    }

                    Form.RemoveField(this);
                }

                // The full dotted value goes into /T. RootDictionary then takes the result of
                // ExpandDottedName on the updated dictionary before the field is re-added.
                FieldDictionary[PdfNames.T] = new PdfCosString(value);
                rootDictionary = FormFieldHelper.ExpandDottedName(fieldDictionary);

                if (Form != null)
                {
                    Form.AddField(this, value);
                }

                // name is assigned last, so during AddField the field still reports its old Name.
                name = value;
            }
        }

        /// <summary>
        /// Gets or sets current value of the field.
        /// </summary>
        public object Value
        {
            get
            {
                return GetFieldValue();
            }
            set
            {
                SetFieldValue(value);
            }
        }

        /// <summary>
        /// Gets or sets default value of the field.
        /// </summary>
        public object DefaultValue
        {
            get
            {
                return GetFieldDefaultValue();
            }
            set
            {
                SetFieldDefaultValue(value);
            }
        }

        /// <summary>
        /// Gets or sets an alternate field name to be used in place of the actual fie‐ld name wherever the field
        /// shall be identified in the user interface.
        /// </summary>
        public virtual string AlternateName
        {
            get
            {
                // The null default makes a missing /TU read as null, and the setter compares
                // against that value to skip writes that change nothing.
                return fieldDictionary.GetKeyValueAsString("/TU", null as string);
            }
            set
            {
                // Equal values are not rewritten, and a null value is stored as a null /TU entry.
                if (value != AlternateName)
                {
                    if (value != null)
                    {
                        fieldDictionary[PdfNames.TU] = new PdfCosString(value);
                    }
                    else
                    {
                        fieldDictionary[PdfNames.TU] = null;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets an alternate field name to be used when exporting field data.
        /// </summary>
        public string MappingName
        {
            get
            {
                return fieldDictionary.GetKeyValueAsString("/TM", null as string);
            }
            set
            {
                // Same rule as AlternateName, applied to /TM.
                if (value != MappingName)
                {
                    if (value != null)
                    {
                        fieldDictionary[PdfNames.TM] = new PdfCosString(value);
                    }
                    else
                    {
                        fieldDictionary[PdfNames.TM] = null;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets value indicating whether the user can modify the field's value.
        /// </summary>
        public bool ReadOnly
        {
            get
            {
                // Bit 1 (value 1) of /Ff; Required below uses bit 2 (value 2).
                return (FieldFlags & 0x00000001) == 0x00000001;
            }
            set
            {
                int flags = FieldFlags;
                if (value)
                    flags = flags | 0x00000001;
                else
                    flags = flags & ~0x00000001;
                FieldFlags = flags;
            }
        }

        /// <summary>
        /// Gets or sets value indicating whether the field's value must be included for ex‐porting.
        /// </summary>
        public bool Required
        {
            get
            {
                return (FieldFlags & 0x00000002) == 0x00000002;
            }
            set
            {
                int flags = FieldFlags;
                if (value)
                    flags = flags | 0x00000002;
                else
                    flags = flags & ~0x00000002;
                FieldFlags = flags;
            }
        }

        /// <summary>
        /// Gets or sets value indicating whether the field's value must be included for ex‐porting.
        /// </summary>
        public bool Export
        {
            get
            {
                // Export is the inverse of bit 3 (value 4), so a missing /Ff reads as exportable.
                return (FieldFlags & 0x00000004) != 0x00000004;
            }
            set
            {
                int flags = FieldFlags;
                if (value)
                    flags = flags & ~0x00000004;
                else
                    flags = flags | 0x00000004;
                FieldFlags = flags;
            }
        }

        /// <summary>
        /// Gets or sets JavaScript keystroke action for the field.
        /// </summary>
        public PdfJavaScriptAction KeyPressAction
        {
            get
            {
                return keyPressAction;
            }
            set
            {
                keyPressAction = value;
                // Each action setter caches the wrapper and writes its CosAction to /AA under /K,
                // /F, /V or /C.
                SetAdditionalAction("/K", keyPressAction);
            }
        }

        /// <summary>
        /// Gets or sets JavaScript format action for the field.
        /// </summary>
        public PdfJavaScriptAction FormatAction
        {
            get
            {
                return formatAction;
            }
            set
            {
                formatAction = value;
                SetAdditionalAction("/F", formatAction);
            }
        }

        /// <summary>
        /// Gets or sets JavaScript validate action for the field.
        /// </summary>
        public PdfJavaScriptAction ValidateAction
        {
            get
            {
                return validateAction;
            }
            set
            {
                validateAction = value;
                SetAdditionalAction("/V", validateAction);
            }
        }

        /// <summary>
        /// Gets or sets JavaScript calculate action for the field.
        /// </summary>
        public PdfJavaScriptAction CalculateAction
        {
            get
            {
                return calculateAction;
            }
            set
            {
                calculateAction = value;
                SetAdditionalAction("/C", calculateAction);
            }
        }

        #endregion

        #region Value and default value set/get methods

        protected virtual object GetFieldValue()
        {
            // The base value is /V read as a string, or "" when /V is missing. Subclasses may
            // override this.
            return fieldDictionary.GetKeyValueAsString("/V", "");
        }

        protected virtual void SetFieldValue(object value)
        {
            // The comparison is a reference check on object, so an equal string from another
            // instance still triggers a write. Null is stored as an empty string.
            if (value != this.Value)
            {
                var selectedItem = value != null ? value.ToString() : "";

                fieldDictionary[PdfNames.V] = new PdfCosString(selectedItem);
            }
        }

        protected virtual object GetFieldDefaultValue()
        {
            return fieldDictionary.GetKeyValueAsString("/DV", "");
        }

        protected virtual void SetFieldDefaultValue(object value)
        {
            // Same rule as SetFieldValue, applied to /DV.
            if (value != this.DefaultValue)
            {
                var selectedItem = value != null ? value.ToString() : "";

                fieldDictionary[PdfNames.DV] = new PdfCosString(selectedItem);
            }
        }

        #endregion

        #region Create appearance method

        /// <summary>
        /// Empty here; field types that draw their own widgets override it.
        /// </summary>
        protected internal virtual void CreateAppearance()
        {

        }

        #endregion

        #region Internal methods

        /// <summary>
        /// Applies only when the field dictionary is also its widget. If
        /// FormFieldHelper.SplitFieldAndWidget returns a separate widget dictionary, that
        /// dictionary becomes the first widget's annotation and takes its slot in the page's
        /// /Annots array.
        /// </summary>
        internal void SeparateWidget()
        {
            if (fieldDictionary.GetKeyValueAsString("/Subtype", "") == "/Widget")
            {
                int index = -1;
                // The index is looked up before CosAnnotation is replaced. A value of -1, meaning
                // no page or the widget not listed, leaves /Annots alone.
                if (widgets[0].Page != null)
                {
                    if (widgets[0].Page.Annotations != null)
                    {
                        index = widgets[0].Page.Annotations.IndexOf(widgets[0]);
                    }
                }

                PdfCosDictionary addWidget = FormFieldHelper.SplitFieldAndWidget(this.fieldDictionary);
                if (addWidget != null)
                {
                    widgets[0].CosAnnotation = addWidget;

                    if (index != -1)
                    {
                        PdfCosArray annots = widgets[0].Page.ContentStreamContainer[PdfNames.Annots] as PdfCosArray;
                        annots[index] = addWidget;
                    }
                }
            }
        }

        /// <summary>
        /// Null or empty throws ArgumentNullException. A blank dot-separated part throws
        /// ArgumentException: a.b passes, while a..b, .a and a. .b fail.
        /// </summary>
        internal void ValidateName(string name)
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentNullException("name", "Name cannot be null or empty.");

            var parts = name.Split('.');

            foreach (var part in parts)
            {
                if (part.Trim() == "")
                    throw new ArgumentException("Invalid field name \"" + name + "\". Empty string is not allowed between dots (.)", "name");
            }
        }

        internal void LoadWidgets()
        {
            PdfFieldWidget fieldWidget;
            // A dictionary with /Subtype /Widget is its own single widget, and its /Kids are not
            // read. Otherwise each dictionary entry in /Kids becomes a widget and other entries
            // are skipped. Widgets are appended to the existing collection, not replacing it.
            if (fieldDictionary.GetKeyValueAsString("/Subtype", "") == "/Widget")
            {
                fieldWidget = CreateWidget(fieldDictionary);
                widgets.Add(fieldWidget);
            }
            else
            {
                var kids = fieldDictionary[PdfNames.Kids] as PdfCosArray;
                if (kids != null)
                {
                    for (int i = 0; i < kids.Length; i++)
                    {
                        var kid = kids[i] as PdfCosDictionary;
                        if (kid != null)
                        {
                            fieldWidget = CreateWidget(kid);
                            widgets.Add(fieldWidget);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Maps Type to the widget class; a type outside these cases returns null.
        /// </summary>
        private PdfFieldWidget CreateWidget(PdfCosDictionary widgetDictionary)
        {
            PdfFieldWidget fieldWidget = null;

            switch (fieldType)
            {
                case PdfFieldType.TextBox:
                    fieldWidget = new PdfTextBoxWidget(widgetDictionary);
                    break;
                case PdfFieldType.PushButton:
                    fieldWidget = new PdfPushButtonWidget(widgetDictionary);
                    break;
                case PdfFieldType.CheckBox:
                    fieldWidget = new PdfCheckBoxWidget(widgetDictionary);
                    break;
                case PdfFieldType.RadioButton:
                    fieldWidget = new PdfRadioButtonWidget(widgetDictionary);
                    break;
                case PdfFieldType.ComboBox:
                    fieldWidget = new PdfComboBoxWidget(widgetDictionary);
                    break;
                case PdfFieldType.ListBox:
                    fieldWidget = new PdfListBoxWidget(widgetDictionary);
                    break;
                case PdfFieldType.Signature:
                    fieldWidget = new PdfSignatureWidget(widgetDictionary);
                    break;
                case PdfFieldType.Unknown:
                    fieldWidget = new PdfFieldWidget(widgetDictionary);
                    break;
            }

            return fieldWidget;
        }

        private void LoadActions()
        {
            // Each of /C, /F, /V and /K in /AA is wrapped only when it is a dictionary; other
            // values are ignored.
            var aa = this.FieldDictionary[PdfNames.AA] as PdfCosDictionary;
            if (aa != null)
            {
                var c = aa[PdfNames.C] as PdfCosDictionary;
                if (c != null)
                {
                    this.calculateAction = new PdfJavaScriptAction(c);
                }

                var f = aa[PdfNames.F] as PdfCosDictionary;
                if (f != null)
                {
                    this.formatAction = new PdfJavaScriptAction(f);
                }

                var v = aa[PdfNames.V] as PdfCosDictionary;
                if (v != null)
                {
                    this.validateAction = new PdfJavaScriptAction(v);
                }

                var k = aa[PdfNames.K] as PdfCosDictionary;
                if (k != null)
                {
                    this.keyPressAction = new PdfJavaScriptAction(k);
                }
            }
        }

        /// <summary>
        /// Creates /AA on first use. On removal the key is set to null, and /AA itself is set to
        /// null once its last key is gone, so no empty /AA is left behind.
        /// </summary>
        private void SetAdditionalAction(string key, PdfAction action)
        {
            if (action != null)
            {
                var aa = this.FieldDictionary[PdfNames.AA] as PdfCosDictionary;
                if (aa == null)
                {
                    aa = new PdfCosDictionary();
                    this.FieldDictionary[PdfNames.AA] = aa;
                }

                aa[key] = action.CosAction;
            }
            else
            {
                var aa = this.FieldDictionary[PdfNames.AA] as PdfCosDictionary;
                if (aa != null)
                {
                    aa[key] = null;

                    if (aa.Count == 0)
                    {
                        this.FieldDictionary[PdfNames.AA] = null;
                    }
                }
            }
        }

        /// <summary>
        /// FieldFlags, SetFieldFlags and ClearFieldFlags use long.MaxValue for absent. A reset mask
        /// excludes the other two. Set is applied before clear, so a bit in both ends cleared. For
        /// example, SetFieldFlags 3 with ClearFieldFlags 2 gives ReadOnly true and Required false.
        /// </summary>
        internal virtual void ApplyFieldFlags(MivaFen.NetCore.FdfField context)
        {
            if (context.FieldFlags != long.MaxValue) // reset
            {
                // In reset mode the mask is applied as is; bit 3 is NoExport, so a set bit 3
                // makes Export false.
                this.ReadOnly = (context.FieldFlags & 0x00000001L) == 0x00000001L;
                this.Required = (context.FieldFlags & 0x00000002L) == 0x00000002L;
                this.Export = (context.FieldFlags & 0x00000004L) != 0x00000004L;
            }
            else
            {
                if (context.SetFieldFlags != long.MaxValue) // or
                {
                    if ((context.SetFieldFlags & 0x00000001L) == 0x00000001L) this.ReadOnly = true;
                    if ((context.SetFieldFlags & 0x00000002L) == 0x00000002L) this.Required = true;
                    if ((context.SetFieldFlags & 0x00000004L) == 0x00000004L) this.Export = false;
                }

                if (context.ClearFieldFlags != long.MaxValue) // and inverted
                {
                    if ((context.ClearFieldFlags & 0x00000001L) == 0x00000001L) this.ReadOnly = false;
                    if ((context.ClearFieldFlags & 0x00000002L) == 0x00000002L) this.Required = false;
                    if ((context.ClearFieldFlags & 0x00000004L) == 0x00000004L) this.Export = true;
                }
            }
        }

        /// <summary>
        /// XFDF import assigns through Value, so a subclass's SetFieldValue decides how the value
        /// is stored.
        /// </summary>
        internal virtual void ApplyImportedValue(MivaFen.NetCore.XfdfField data)
        {
            this.Value = data.Value;
        }

        /// <summary>
        /// Only the first entry is used, and an empty array throws IndexOutOfRangeException.
        /// </summary>
        internal virtual void ApplyImportedValues(string[] values)
        {
            this.Value = values[0];
        }

        #endregion
    }
}
