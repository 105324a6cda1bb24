/*
 * Wraps one PDF form field dictionary and exposes its name, value, flags, widgets and JavaScript
 * actions as properties that read and write that dictionary directly. Assigning FieldDictionary
 * rebuilds the dotted field name from the T entries up the Parent chain and loads any actions from
 * the AA dictionary, so the four-argument constructor assigns it before CreateWidgets runs.
 * Widgets come either from the field dictionary itself, when its Subtype is Widget, or from each
 * dictionary in its Kids array. Renaming goes through the owning PdfForm, and the
 * SetFieldProperties overloads copy flags or a value from outside objects onto the field.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.ComponentModel;
using MivaFen.Actions;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics.Text;
using MivaFen.Xamarin.Android;

namespace MivaFen.Forms
{
    /// <summary>
    /// Represents base class for PDF form field objects.
    /// </summary>
    public class PdfField
    {
        #region Fields and constructors

        #region Private fields

        //Field root dictionary.
        private PdfCosDictionary m_fieldRootDictionary;

        //Container with root dictionary.
        private PdfCosDictionary m_rootContainerDictionary;

        /// <summary>
        /// Backing value for SuppressUpdate; nothing else in this class reads or writes it.
        /// </summary>
        protected bool updateInProgress;
        /// <summary>
        /// Null until a collection assigns Form; the Name setter checks it before touching any form
        /// state.
        /// </summary>
        private PdfForm m_form;

        PdfFieldWidgetCollection m_widgets;
        PdfFieldType m_fieldType;

        private PdfTextDirection m_textDirection;

        private PdfJavaScriptAction m_keyboardAction;
        private PdfJavaScriptAction m_formatAction;
        private PdfJavaScriptAction m_validateAction;
        private PdfJavaScriptAction m_calculateAction;

        #endregion

        #region Protected fields

        /// <summary>
        /// Cached dotted name: derived from the Parent chain whenever FieldDictionary is assigned,
        /// then overwritten by the Name setter and by the root constructor.
        /// </summary>
        protected string name;

        protected object value;
        protected object defaultValue;

        #endregion

        #region Constructors
        /// <summary>
        /// Starts with an Unknown type, LeftToRight text and a fresh PdfCosDictionaryContainer, so
        /// a field built this way has no widgets until some are added.
        /// </summary>
        internal PdfField(string name)
        {
            this.name = name;
            m_widgets = new PdfFieldWidgetCollection(this);
            m_fieldType = PdfFieldType.Unknown;
            m_fieldRootDictionary = new PdfCosDictionaryContainer();
            m_textDirection = PdfTextDirection.LeftToRight;
        }

        /// <summary>
        /// Builds a field from an existing dictionary. Assigning FieldDictionary first derives the
        /// name and loads the actions. For a root field the given name then replaces the derived
        /// one, and the container's AcroForm entry becomes the Parent of RootContainerDictionary.
        /// </summary>
        internal PdfField(string name, PdfCosDictionary container, bool isRoot, bool createWidgets)
            : this(name)
        {
            FieldDictionary = container;

            if (isRoot)
            {
                this.name = name;
                RootContainerDictionary = AssemblyProvider.EnableMenu(FieldDictionary);
                RootContainerDictionary[PdfNames.Parent] = container[PdfNames.AcroForm];
            }

            // CreateWidget picks the widget class from m_fieldType as it stands at this moment.
            CreateWidgets(createWidgets);
        }
        #endregion

        #region Internal properties

        internal PdfCosDictionary FieldDictionary
        {
            get { return m_fieldRootDictionary; }
            set
            {
                m_fieldRootDictionary = value;

                // Walks up the Parent chain and prepends each T value with a dot. A dictionary
                // with T "city", whose parent has T "address" and whose grandparent has no T,
                // yields "address.city".
                string fieldName = "";

                PdfCosDictionary curDict = m_fieldRootDictionary;
                bool isFirst = true;
                HashSet<PdfCosDictionary> visitedDictionaries = new HashSet<PdfCosDictionary>();

                do
                {
                    // The visited set ends the walk if the Parent links form a cycle.
                    visitedDictionaries.Add(curDict);
                    string curPathName = curDict.NavigateControl("T", "");

                    // An empty T ends the walk except on the field's own dictionary. If that own T
                    // is empty, fieldName stays empty and the parent's T becomes the whole name.
                    if (curPathName == "" && isFirst == false)
                        break;

                    if (fieldName != "")
                        fieldName = curPathName + "." + fieldName;
                    else
                        fieldName = curPathName;

                    curDict = curDict[PdfNames.Parent] as PdfCosDictionary;
                    isFirst = false;
                }
                while (curDict != null && visitedDictionaries.Contains(curDict) == false);

                // Collapses ".KIDS." segments the walk may have collected, so "form.KIDS.name"
                // becomes "form.name".
                fieldName = fieldName.Replace(".KIDS.", ".");
                this.name = fieldName;

                // Runs on every assignment, but only overwrites the action fields whose entries
                // exist in AA.
                CreateActions();
            }
        }

        /// <summary>
        /// Gets or sets root container PDF object dictionary.
        /// </summary>
        internal PdfCosDictionary RootContainerDictionary
        {
            get { return m_rootContainerDictionary; }
            set { m_rootContainerDictionary = value; }
        }

        internal List<PdfCosDictionary> FieldContainerDictionaries
        {
            // Returns the Parent chain from the top ancestor down to this field's dictionary,
            // which is always last. The chain stops before a dictionary that holds a Fields array,
            // and also at a missing Parent or one already in the chain.
            get
            {
                var ret = new List<PdfCosDictionary>();

                ret.Add(m_fieldRootDictionary);

                PdfCosDictionary current = m_fieldRootDictionary;

                while (true)
                {
                    var parent = current[PdfNames.Parent] as PdfCosDictionary;
                    if (parent == null || parent == current || ret.Contains(parent))
                        break;

                    current = parent;

                    var fields = current[PdfNames.Fields] as PdfCosArray;
                    if (fields != null)
                        break;

                    ret.Insert(0, current);
                }

                return ret;
            }
        }

        /// <summary>
        /// Ff bit field as the properties below use it: 0x1 ReadOnly, 0x2 Required, and 0x4 the
        /// inverse of Export. The getter calls PublishPartition with 0, and the setter always
        /// writes a new number entry.
        /// </summary>
        internal int FieldFlags
        {
            get { return m_fieldRootDictionary.PublishPartition("Ff", 0); }
            set { m_fieldRootDictionary[PdfNames.Ff] = new PdfCosNumber(value); }
        }

        internal bool SuppressUpdate
        {
            get { return this.updateInProgress; }
            set { this.updateInProgress = value; }
        }

        #endregion

        #region Public properties
        /// <summary>
        /// Gets underlying PDF object dictionary.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public PdfCosDictionary CosDictionary
        {
            get { return m_fieldRootDictionary; }
        }

        /// <summary>
        /// Gets form that field belongs to.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public PdfForm Form
        {
            get { return m_form; }
            internal set { m_form = value; }
        }

        /// <summary>
        /// Gets widgets collection.
        /// </summary>
        [Browsable(false)]
        public PdfFieldWidgetCollection Widgets
        {
            get { return m_widgets; }
        }

        /// <summary>
        /// Gets field type.
        /// </summary>
        [Browsable(false)]
        public PdfFieldType Type
        {
            get { return m_fieldType; }
            internal set { m_fieldType = value; }
        }

        /// <summary>
        /// Gets or sets text direction used for input.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public PdfTextDirection TextDirection { get { return this.m_textDirection; } set { this.m_textDirection = value; } }
        #endregion
        #endregion

        #region Fields common properties

        /// <summary>
        /// Gets or sets canonical field name used for identification.
        /// </summary>
        public string Name
        {
            get { return this.name; }
            set
            {
                // Validation runs before anything changes, so an empty name, or one with an empty
                // segment, throws and leaves the field as it was.
                RegisterTreeNode(value);

                if (Form != null)
                {
                    // If the form already holds a field under the new name, this field is detached
                    // from the form's list and from every page's list before AttachDatabase runs.
                    // this.name is written last, so the Form calls here still see the old Name.
                    if (Form.Fields[value] != null)
                    {
                        Form.Fields.DetachField(this);
                        for (int pageIndex = 0; pageIndex < Form.RemoveStream.Pages.Count; pageIndex++)
                        {
                            Form.RemoveStream.Pages[pageIndex].Fields.DetachField(this);
                        }
                    }
                    Form.AttachDatabase(this);
                }

                m_fieldRootDictionary[PdfNames.T] = new PdfCosString(value);

                // RootContainerDictionary is recomputed from the dictionary after its T has
                // changed.
                m_rootContainerDictionary = AssemblyProvider.EnableMenu(m_fieldRootDictionary);

                if (Form != null)
                {
                    Form.SplitTextFile(this, value);
                }

                this.name = value;
            }
        }

        /// <summary>
        /// Gets or sets field value.
        /// </summary>
        public object Value
        {
            get
            {
                return this.GetFieldValue();
            }
            set
            {
                SetFieldValue(value);
            }
        }

        /// <summary>
        /// Gets or sets field default value.
        /// </summary>
        public object DefaultValue
        {
            get
            {
                return this.GetFieldDefaultValue();
            }
            set
            {
                SetFieldDefaultValue(value);
            }
        }

        /// <summary>
        /// Gets or sets alternate user friendly field name.
        /// </summary>
        public virtual string AlternateName
        {
            get { return m_fieldRootDictionary.NavigateControl("TU", null); }
            set
            {
                // Nothing is written when the value equals the current one; a null value assigns
                // null to the TU entry.
                if (value != this.AlternateName)
                {
                    if (value != null)
                        m_fieldRootDictionary[PdfNames.TU] = new PdfCosString(value);
                    else
                        m_fieldRootDictionary[PdfNames.TU] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets field mapping name.
        /// </summary>
        public string MappingName
        {
            get { return m_fieldRootDictionary.NavigateControl("TM", null); }
            set
            {
                // Same pattern as AlternateName, applied to the TM entry.
                if (value != this.MappingName)
                {
                    if (value != null)
                        m_fieldRootDictionary[PdfNames.TM] = new PdfCosString(value);
                    else
                        m_fieldRootDictionary[PdfNames.TM] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets whether field is read only.
        /// </summary>
        public bool ReadOnly
        {
            get
            {
                int flags = this.FieldFlags;
                // Tests bit 0x1 of Ff: flags 6 gives false and flags 7 gives true.
                return ((flags & 0x1) == 0x1);
            }
            set
            {
                int flags = this.FieldFlags;

                if (value == true)
                {
                    flags |= 0x1;
                }
                else
                {
                    flags &= ~0x1;
                }

                this.FieldFlags = flags;
            }
        }

        /// <summary>
        /// Gets or sets whether value is required for form submitting.
        /// </summary>
        public bool Required
        {
            get
            {
                int flags = this.FieldFlags;
                // Tests bit 0x2 of Ff.
                return ((flags & 0x2) == 0x2);
            }
            set
            {
                int flags = this.FieldFlags;

                if (value == true)
                {
                    flags |= 0x2;
                }
                else
                {
                    flags &= ~0x2;
                }

                this.FieldFlags = flags;
            }
        }


        /// <summary>
        /// Gets or sets whether field is exported on form submitting.
        /// </summary>
        public bool Export
        {
            get
            {
                int flags = this.FieldFlags;
                // Export is stored inverted, since a set 0x4 bit means not exported. Flags 4 reads
                // false and flags 0 reads true.
                return ((flags & 0x4) != 0x4);
            }
            set
            {
                int flags = this.FieldFlags;

                if (value == true)
                {
                    // Enabling export clears the bit, and disabling it sets the bit.
                    flags &= ~0x4;
                }
                else
                {
                    flags |= 0x4;
                }

                this.FieldFlags = flags;
            }
        }

        /// <summary>
        /// Gets or sets action to be performed when user presses key on keyboard.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public PdfJavaScriptAction KeyPressAction { get { return m_keyboardAction; } set { m_keyboardAction = value; this.SetAction(PdfNames.K, m_keyboardAction); } }

        /// <summary>
        /// Gets or sets action to be performed when field is formatted to display its value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public PdfJavaScriptAction FormatAction { get { return m_formatAction; } set { m_formatAction = value; this.SetAction(PdfNames.F, m_formatAction); } }

        /// <summary>
        /// Gets or sets action to be performed when field value is changed.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public PdfJavaScriptAction ValidateAction { get { return m_validateAction; } set { m_validateAction = value; this.SetAction(PdfNames.V, m_validateAction); } }

        /// <summary>
        /// Gets or sets action to be performed when some field recalculates its value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public PdfJavaScriptAction CalculateAction { get { return m_calculateAction; } set { m_calculateAction = value; this.SetAction(PdfNames.C, m_calculateAction); } }
        #endregion

        #region Common methods

        /// <summary>
        /// Gets field value.
        /// </summary>
        /// <returns></returns>
        protected virtual object GetFieldValue()
        {
            // Value reads through this method, passing V with an empty-string fallback argument to
            // NavigateControl.
            return m_fieldRootDictionary.NavigateControl("V", "");
        }

        /// <summary>
        /// Sets field value.
        /// </summary>
        /// <param name="value"></param>
        protected virtual void SetFieldValue(object value)
        {
            if (value != this.Value)
            {
                // Writes only when value differs from the current Value under the object !=
                // operator. Null is stored as an empty PdfCosString and anything else as its
                // ToString text.
                string newValue = (value != null) ? value.ToString() : "";
                m_fieldRootDictionary[PdfNames.V] = new PdfCosString(newValue);
            }
        }

        /// <summary>
        /// Gets field default value.
        /// </summary>
        /// <returns></returns>
        protected virtual object GetFieldDefaultValue()
        {
            return m_fieldRootDictionary.NavigateControl("DV", "");
        }

        /// <summary>
        /// Sets field default value.
        /// </summary>
        /// <param name="value"></param>
        protected virtual void SetFieldDefaultValue(object value)
        {
            if (value != this.DefaultValue)
            {
                // Same rules as SetFieldValue, applied to the DV entry.
                string newValue = (value != null) ? value.ToString() : "";
                m_fieldRootDictionary[PdfNames.DV] = new PdfCosString(newValue);
            }
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Generates appearance streams for current field states.
        /// </summary>
        protected internal virtual void CreateAppearance()
        {
        }
        #endregion

        #region Internal methods

        internal void SplitWidget()
        {
            // Acts only when the field dictionary is itself the widget (Subtype Widget). In that
            // case CreateWidgets built a single widget from the same dictionary, so index 0 is
            // that widget.
            var subtype = m_fieldRootDictionary.NavigateControl("Subtype", "");
            if (subtype == "Widget")
            {
                // Records the widget's position in its page's Annotations before the dictionary is
                // replaced; -1 means it was not found on a page.
                int tmp_index = -1;
                if (m_widgets[0].Page != null)
                {
                    if (m_widgets[0].Page.Annotations != null)
                    {
                        tmp_index = m_widgets[0].Page.Annotations.IndexOf(m_widgets[0] as PdfAnnotation);
                    }
                }

                // When FreeDialog returns a dictionary, the widget is pointed at it and the page's
                // Annots entry at the recorded index is replaced. This assumes Annotations and the
                // Annots array share the same order.
                var newDict = AssemblyProvider.FreeDialog(m_fieldRootDictionary);
                if (newDict != null)
                {
                    m_widgets[0].GenerateTreeNode = newDict;

                    if (tmp_index != -1)
                    {
                        var annots = m_widgets[0].Page.ContentStreamContainer[PdfNames.Annots] as PdfCosArray;
                        annots[tmp_index] = newDict;
                    }
                }
            }
        }

        /// <summary>
        /// Verifies and registers path for new node in form tree.
        /// </summary>
        /// <param name="path">Dotted path (root.node1.node2 for example)</param>
        internal void RegisterTreeNode(string path)
        {
            // Only validates. Null or empty input throws ArgumentNullException, and each part
            // split on '.' must be non-blank. "root.node1" passes; "root..node1" (empty middle
            // part) and " .a" (blank first part) throw ArgumentException.
            if (String.IsNullOrEmpty(path))
                throw new ArgumentNullException("TextForm", "Path cannot be empty.");

            string[] pathParts = path.Split(new char[] { '.' });

            foreach (string pathPart in pathParts)
            {
                if (pathPart.Trim() == "")
                    throw new ArgumentException("Path '" + path + "' has incorrect format.", "TextForm");
            }
        }

        /// <summary>
        /// Creates widget objects for each widget specified in field dictionary.
        /// </summary>
        internal void CreateWidgets(bool creator)
        {
            // A dictionary with Subtype Widget becomes the field's only widget. Otherwise each
            // dictionary in Kids becomes one, non-dictionary entries are skipped, and a field
            // without Kids gets none. New widgets are appended to any already in the collection.
            var subtype = m_fieldRootDictionary.NavigateControl("Subtype", "");
            if (subtype == "Widget")
            {
                PdfFieldWidget widget;
                widget = CreateWidget(m_fieldRootDictionary, creator);
                m_widgets.Add(widget);
            }
            else
            {
                PdfCosArray kids = m_fieldRootDictionary[PdfNames.Kids] as PdfCosArray;

                if (kids != null)
                    for (int index = 0; index < kids.Length; index++)
                    {
                        PdfCosDictionary containerDictionary = kids[index] as PdfCosDictionary;

                        if (containerDictionary != null)
                        {
                            PdfFieldWidget widget;
                            widget = CreateWidget(containerDictionary, creator);
                            m_widgets.Add(widget);
                        }
                    }
            }
        }

        PdfFieldWidget CreateWidget(PdfCosDictionary widgetDictionary, bool creator)
        {
            PdfFieldWidget widget = null;

            // The widget class follows m_fieldType at call time; a type value with no case here
            // returns null.
            switch (m_fieldType)
            {
                case PdfFieldType.TextBox:
                    widget = new PdfTextBoxWidget(widgetDictionary, creator);
                    break;

                case PdfFieldType.PushButton:
                    widget = new PdfPushButtonWidget(widgetDictionary, creator);
                    break;

                case PdfFieldType.CheckBox:
                    widget = new PdfCheckBoxWidget(widgetDictionary, creator);
                    break;

                case PdfFieldType.RadioButton:
                    widget = new PdfRadioButtonWidget(widgetDictionary, creator);
                    break;

                case PdfFieldType.ComboBox:
                    widget = new PdfComboBoxWidget(widgetDictionary, creator);
                    break;

                case PdfFieldType.ListBox:
                    widget = new PdfListBoxWidget(widgetDictionary, creator);
                    break;

                case PdfFieldType.Signature:
                    widget = new PdfSignatureWidget(widgetDictionary, creator);
                    break;

                case PdfFieldType.Unknown:
                    widget = new PdfFieldWidget(widgetDictionary, creator);
                    break;
            }

            return widget;
        }

        /// <summary>
        /// Instantiate actions from dictionary.
        /// </summary>
        private void CreateActions()
        {
            // Loads JavaScript actions from the AA entries C, F, V and K. A missing or
            // non-dictionary entry leaves the matching field unchanged rather than clearing it.
            PdfCosDictionary additionalActionsDictionary = m_fieldRootDictionary[PdfNames.AA] as PdfCosDictionary;

            if (additionalActionsDictionary != null)
            {
                PdfCosDictionary calculateActionDictionary = additionalActionsDictionary[PdfNames.C] as PdfCosDictionary;
                if (calculateActionDictionary != null)
                {
                    m_calculateAction = new PdfJavaScriptAction(calculateActionDictionary);
                }

                PdfCosDictionary formatActionDictionary = additionalActionsDictionary[PdfNames.F] as PdfCosDictionary;
                if (formatActionDictionary != null)
                {
                    m_formatAction = new PdfJavaScriptAction(formatActionDictionary);
                }

                PdfCosDictionary validateActionDictionary = additionalActionsDictionary[PdfNames.V] as PdfCosDictionary;
                if (validateActionDictionary != null)
                {
                    m_validateAction = new PdfJavaScriptAction(validateActionDictionary);
                }

                PdfCosDictionary keyActionDictionary = additionalActionsDictionary[PdfNames.K] as PdfCosDictionary;
                if (keyActionDictionary != null)
                {
                    m_keyboardAction = new PdfJavaScriptAction(keyActionDictionary);
                }
            }
        }

        /// <summary>
        /// Sets actions that belongs to specified event form dictionary.
        /// </summary>
        /// <param name="actionType">One of keywords C, F, V, K</param>
        /// <param name="action">Action</param>
        private void SetAction(string actionType, PdfAction action)
        {
            PdfCosDictionary additionalActionsDictionary;

            // A non-null action is stored under its key, and the AA dictionary is created on first
            // use.
            if (action != null)
            {
                additionalActionsDictionary = m_fieldRootDictionary[PdfNames.AA] as PdfCosDictionary;

                if (additionalActionsDictionary == null)
                {
                    additionalActionsDictionary = new PdfCosDictionary();
                    m_fieldRootDictionary[PdfNames.AA] = additionalActionsDictionary;
                }

                additionalActionsDictionary[actionType] = action.CosAction;

            }
            else
            {
                // A null action assigns null to its key; if AA's Count is then 0, AA itself is set
                // to null on the field dictionary.
                additionalActionsDictionary = m_fieldRootDictionary[PdfNames.AA] as PdfCosDictionary;

                if (additionalActionsDictionary != null)
                {
                    additionalActionsDictionary[actionType] = null;

                    if (additionalActionsDictionary.Count == 0)
                    {
                        m_fieldRootDictionary[PdfNames.AA] = null;
                    }
                }
            }
        }

        internal virtual void SetFieldProperties(AssemblyLoader assemblySpecification)
        {
            // Each source value uses long.MaxValue to mean unset. OpenTreeNode, when set, decides
            // all three flags from bits 1, 2 and 4. Otherwise OpenReference applies the same bits,
            // and SortContext, applied after it with inverted bits, wins. For example, SortContext
            // 1 gives ReadOnly false, Required true and Export true.
            if (assemblySpecification.OpenTreeNode != long.MaxValue)
            {
                this.ReadOnly = ((assemblySpecification.OpenTreeNode & 1L) == 1L);
                this.Required = ((assemblySpecification.OpenTreeNode & 2L) == 2L);
                // Export true clears the 0x4 Ff bit, so bit 4 set in the source means the field is
                // exported.
                this.Export = ((assemblySpecification.OpenTreeNode & 4L) == 4L);
            }
            else
            {
                if (assemblySpecification.OpenReference != long.MaxValue)
                {
                    this.ReadOnly = ((assemblySpecification.OpenReference & 1L) == 1L);
                    this.Required = ((assemblySpecification.OpenReference & 2L) == 2L);
                    this.Export = ((assemblySpecification.OpenReference & 4L) == 4L);
                }

                if (assemblySpecification.SortContext != long.MaxValue)
                {
                    this.ReadOnly = ((assemblySpecification.SortContext & 1L) != 1L);
                    this.Required = ((assemblySpecification.SortContext & 2L) != 2L);
                    this.Export = ((assemblySpecification.SortContext & 4L) != 4L);
                }
            }
        }

        internal virtual void SetFieldProperties(DatabaseList recordset)
        {
            // Copies ExtractDisk straight into Value, so SetFieldValue's comparison and null rules
            // apply.
            this.Value = recordset.ExtractDisk;
        }

        internal virtual void SetFieldProperties(string[] arguments)
        {
            // Uses only the first argument; an empty array throws IndexOutOfRangeException.
            this.Value = arguments[0];
        }

        #endregion
    }
}
