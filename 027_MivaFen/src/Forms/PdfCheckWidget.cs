/*
 * Models a PDF check box or radio button widget on top of its COS dictionary. The internal
 * constructor reads the export value from the first normal-appearance state name that differs from
 * the unchecked name returned by CloneDirectory(132740). When an Opt array exists on the widget or
 * its parent, a numeric name is resolved through it and the index is recorded in optIndex.
 * CheckedStateAppearanceDictionaryValue builds the checked state name from either the export value
 * or that index, and Checked, the appearance setters and the ExportValue setter all depend on it.
 * Appearance properties cache streams in fields and mirror them into the AP dictionary through
 * SaveAppearance. LoadAppearances fills that cache from AP, and UpdateAppearance redraws both
 * normal appearances from the rectangle, rotation, check style and text colour.
 */
using System;
using System.Globalization;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Mono;

namespace MivaFen.Forms
{
    /// <summary>
    /// Represents PDF checkbox and radiobutton widget.
    /// </summary>
    /// <remarks>
    /// The widget keeps separate appearances for the checked and the unchecked state
    /// for the normal (N), rollover (R) and down (D) appearance keys.
    /// </remarks>
    public class PdfCheckWidget : PdfFieldWidget
    {
        /// <summary>
        /// Contains export value.
        /// </summary>
        protected string exportValue;

        /// <summary>
        /// PDF annotation dictionary caption normal appearance state off object.
        /// </summary>
        private PdfAnnotationAppearance uncheckedStateNormalAppearance = null;

        /// <summary>
        /// PDF annotation dictionary caption rollover appearance state off object.
        /// </summary>
        private PdfAnnotationAppearance uncheckedStateRolloverAppearance = null;

        /// <summary>
        /// PDF annotation dictionary caption down appearance state off object.
        /// </summary>
        private PdfAnnotationAppearance uncheckedStateDownAppearance = null;

        /// <summary>
        /// PDF annotation dictionary caption rollover appearance state on object.
        /// </summary>
        private PdfAnnotationAppearance checkedStateRolloverAppearance = null;

        /// <summary>
        /// PDF annotation dictionary caption down appearance state on object.
        /// </summary>
        private PdfAnnotationAppearance checkedStateDownAppearance = null;
        /// <summary>
        /// Index in Opt array.
        /// </summary>
        private int optIndex = -1;

        /// <summary>
        /// Opt array.
        /// </summary>
        private PdfCosArray optArray = null;
        /// <summary>
        /// Initializes a new PDF checkbox and radiobutton widget.
        /// </summary>
        public PdfCheckWidget()
        {
            // Starts from the string returned by CloneDirectory(134812). No Opt index is set, so
            // optIndex stays -1 and state names are built from the export value text itself.
            exportValue = ClientSettings.CloneDirectory(134812);
        }

        #region ctors

        /// <summary>
        /// Reads an existing widget. The export value comes from the normal appearance state names,
        /// and a numeric name is resolved through an Opt array. Without an AP or N dictionary, or
        /// when N holds only the unchecked state name, the default from CloneDirectory(134812) is
        /// kept and optIndex stays -1.
        /// </summary>
        internal PdfCheckWidget(PdfCosDictionary dictionary, bool firstWidget)
            : base(dictionary, firstWidget)
        {
            exportValue = ClientSettings.CloneDirectory(134812);
            PdfCosDictionary ap = this.Dictionary[PdfNames.AP] as PdfCosDictionary;
            if (ap != null)
            {
                PdfCosDictionary n = ap[PdfNames.N] as PdfCosDictionary;
                if (n != null)
                {
                    // Only the first key that differs from the unchecked state name is used,
                    // because every path inside the if ends in break. Further checked-state names
                    // are ignored here.
                    foreach (string key in n.Keys)
                    {
                        if (key != ClientSettings.CloneDirectory(132740))
                        {
                            // Drops the first character of the state name to get the export value.
                            // Example: a key whose text after that first character is "2" yields
                            // the export value "2".
                            exportValue = key.Substring(1);
                            // The widget's own Opt entry takes precedence, and the parent
                            // dictionary is consulted only when the widget has none.
                            optArray = this.Dictionary[PdfNames.Opt] as PdfCosArray;
                            if (optArray == null)
                            {
                                PdfCosDictionary parent = this.Dictionary[PdfNames.Parent] as PdfCosDictionary;
                                if (parent != null)
                                {
                                    optArray = parent[PdfNames.Opt] as PdfCosArray;
                                }
                            }
                            if (optArray != null)
                            {
                                int index = -1;
                                // A name that does not parse as an integer leaves exportValue as
                                // the stripped key and optIndex at -1, so state names keep using
                                // the text value.
                                if (!Int32.TryParse(exportValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out index))
                                {
                                    break;
                                }
                                // Example: the name "2" with a three-element Opt array sets
                                // exportValue to Opt element 2 and optIndex to 2. When the parsed
                                // index is not below Length, the numeric text stays the export
                                // value and optIndex stays -1.
                                if (index < optArray.Length)
                                {
                                    exportValue = optArray.GetElementAsString(index);
                                    optIndex = index;
                                }
                            }
                            break;
                        }
                    }
                }
            }
        }
        #endregion

        #region private

        /// <summary>
        /// Gets the appearance state name used for the checked state.
        /// </summary>
        internal string CheckedStateAppearanceDictionaryValue
        {
            // Joins the prefix from CloneDirectory(131) with the export value, or with the Opt
            // index when the widget is backed by Opt. Example: with optIndex 2 the result is the
            // prefix followed by "2", even after ExportValue is changed, because that setter then
            // rewrites only the Opt element.
            get
            {
                string ex = "";
                if (optIndex == -1)
                {
                    ex = ClientSettings.CloneDirectory(131) + ExportValue;
                }
                else
                {
                    ex = ClientSettings.CloneDirectory(131) + optIndex.ToString();
                }
                return ex;
            }
        }



        /// <summary>
        /// The getter returns WriteSingle on the widget dictionary for the key from
        /// CloneDirectory(24357), with the unchecked state name as the second argument.
        /// </summary>
        internal string AppearanceState
        {
            get
            {
                return this.Dictionary.WriteSingle(ClientSettings.CloneDirectory(24357), ClientSettings.CloneDirectory(132740));
            }
            set
            {
                // Writes only on change, so assigning the current state leaves both AS and V
                // untouched.
                if (value != this.AppearanceState)
                {
                    this.Dictionary[PdfNames.AS] = new PdfCosName(value);
                    // V is copied only when WriteSingle gives a non-empty result for the key from
                    // CloneDirectory(26552). A widget dictionary that has no such entry therefore
                    // does not gain one.
                    if (this.Dictionary.WriteSingle(ClientSettings.CloneDirectory(26552), "") != "")
                    {
                        this.Dictionary[PdfNames.V] = new PdfCosName(value);
                    }
                }
            }
        }
        #endregion

        #region public
        /// <summary>
        /// Gets and sets a check style of a PDF checkbox and radiobutton widget.
        /// </summary>
        public PdfCheckStyle CheckStyle
        {
            // Maps the MK caption read through WriteSingle to a style. A missing MK dictionary or
            // an unlisted caption gives Unknown. Three different caption strings all map to Cross.
            get
            {
                PdfCheckStyle style = PdfCheckStyle.Unknown;
                PdfCosDictionary mk = this.Dictionary[PdfNames.MK] as PdfCosDictionary;
                if (mk != null)
                {
                    string caption = mk.WriteSingle(ClientSettings.CloneDirectory(17131), "");
                    if (caption == ClientSettings.CloneDirectory(132749))
                    {
                        style = PdfCheckStyle.Check;
                    }
                    else if (caption == ClientSettings.CloneDirectory(88836))
                    {
                        style = PdfCheckStyle.Circle;
                    }
                    else if (caption == ClientSettings.CloneDirectory(132752) || caption == ClientSettings.CloneDirectory(132755) || caption == ClientSettings.CloneDirectory(132758))
                    {
                        style = PdfCheckStyle.Cross;
                    }
                    else if (caption == ClientSettings.CloneDirectory(127670))
                    {
                        style = PdfCheckStyle.Diamond;
                    }
                    else if (caption == ClientSettings.CloneDirectory(88844))
                    {
                        style = PdfCheckStyle.Square;
                    }
                    else if (caption == ClientSettings.CloneDirectory(80723))
                    {
                        style = PdfCheckStyle.Star;
                    }
                }
                return style;
            }
            set
            {
                // Any style other than Unknown stores exactly one caption string in MK, creating
                // MK when it is absent.
                if (value != PdfCheckStyle.Unknown)
                {
                    PdfCosDictionary mk = this.Dictionary[PdfNames.MK] as PdfCosDictionary;
                    if (mk == null)
                    {
                        mk = new PdfCosDictionary();
                        this.Dictionary[PdfNames.MK] = mk;
                    }
                    // The default equals the Check caption, so an enum value not matched below
                    // writes the Check caption.
                    string type = ClientSettings.CloneDirectory(132749);
                    if (value == PdfCheckStyle.Check)
                    {
                        type = ClientSettings.CloneDirectory(132749);
                    }
                    else if (value == PdfCheckStyle.Circle)
                    {
                        type = ClientSettings.CloneDirectory(88836);
                    }
                    else if (value == PdfCheckStyle.Cross)
                    {
                        type = ClientSettings.CloneDirectory(132752);
                    }
                    else if (value == PdfCheckStyle.Diamond)
                    {
                        type = ClientSettings.CloneDirectory(127670);
                    }
                    else if (value == PdfCheckStyle.Square)
                    {
                        type = ClientSettings.CloneDirectory(88844);
                    }
                    else if (value == PdfCheckStyle.Star)
                    {
                        type = ClientSettings.CloneDirectory(80723);
                    }
                    mk[PdfNames.CA] = new PdfCosString(type);
                }
                else
                {
                    // Unknown removes the CA entry. It also removes MK itself when CA was its only
                    // entry.
                    PdfCosDictionary mk = this.Dictionary[PdfNames.MK] as PdfCosDictionary;
                    if (mk != null)
                    {
                        mk[PdfNames.CA] = null;
                        if (mk.Count == 0)
                        {
                            this.Dictionary[PdfNames.MK] = null;
                        }
                    }
                }
                // The appearance is regenerated after every assignment, even when the style did
                // not change.
                UpdateAppearance(true);
            }
        }

        /// <summary>
        /// Gets and sets an export value of the widget.
        /// </summary>
        /// <value>
        /// A value which will be assigned to the parent field value of PDF checkbox when widget is in the checked state.
        /// </value>
        /// <exception cref="System.ArgumentException">The current export value is null or empty.</exception>
        public string ExportValue
        {
            get
            {
                return this.exportValue;
            }
            set
            {
                // The guard tests the stored export value before it is replaced; the incoming
                // value is not examined here.
                if (exportValue == null || exportValue.Length == 0)
                {
                    throw new ArgumentException(ClientSettings.CloneDirectory(132761));
                }
                if (optIndex == -1)
                {
                    // The old state name must be computed before exportValue is overwritten,
                    // because the entries stored under it are moved below.
                    string o = ClientSettings.CloneDirectory(131) + exportValue;
                    exportValue = value;
                    PdfCosDictionary ap = this.Dictionary[PdfNames.AP] as PdfCosDictionary;
                    if (ap != null)
                    {
                        PdfCosDictionary n = ap[PdfNames.N] as PdfCosDictionary;
                        if (n != null)
                        {
                            // For each of N, D and R, the object stored under the old state name
                            // is moved to the new one, so checked-state streams follow the rename.
                            // Example: renaming "A" to "B" moves the entry at prefix+"A" to
                            // prefix+"B".
                            PdfCosObject v = n[o];
                            n.RemoveItem(o);
                            n[ClientSettings.CloneDirectory(131) + exportValue] = v;
                        }
                        PdfCosDictionary d = ap[PdfNames.D] as PdfCosDictionary;
                        if (d != null)
                        {
                            PdfCosObject v = d[o];
                            d.RemoveItem(o);
                            d[ClientSettings.CloneDirectory(131) + exportValue] = v;
                        }
                        PdfCosDictionary r = ap[PdfNames.R] as PdfCosDictionary;
                        if (r != null)
                        {
                            PdfCosObject v = r[o];
                            r.RemoveItem(o);
                            r[ClientSettings.CloneDirectory(131) + exportValue] = v;
                        }
                    }
                }
                else
                {
                    // For an Opt-backed widget the state names use the index, so only the Opt
                    // element is rewritten and the AP keys stay as they are.
                    exportValue = value;
                    optArray[optIndex] = new PdfCosString(value);
                }
            }
        }

        /// <summary>
        /// Gets and sets whether the widget is checked.
        /// </summary>
        public bool Checked
        {
            get
            {
                // Compares against the same name that CheckedStateAppearanceDictionaryValue
                // builds, choosing the export value or the Opt index in the same way.
                if (optIndex == -1)
                {
                    return AppearanceState == ClientSettings.CloneDirectory(131) + ExportValue;
                }
                else
                {
                    return AppearanceState == ClientSettings.CloneDirectory(131) + optIndex.ToString();
                }
            }
            set
            {
                // The value is stored on the field dictionary. When WriteSingle for the key from
                // CloneDirectory(24086) is empty, the Parent dictionary is used instead.
                PdfCosDictionary fieldDictionary = this.Field.FieldDictionary;
                if (fieldDictionary.WriteSingle(ClientSettings.CloneDirectory(24086), "") == "")
                {
                    fieldDictionary = fieldDictionary[PdfNames.Parent] as PdfCosDictionary;
                }
                if (value)
                {
                    // V is reset first and then overwritten by each widget that shares this export
                    // value. It therefore ends as the state name of the last matching widget in
                    // the list.
                    fieldDictionary[PdfNames.V] = PdfNames.Off;
                    // Every widget of the field with the same export value is switched on and
                    // every other widget is set to the unchecked name. Widgets sharing one value
                    // toggle together, and a single choice stays on among the others.
                    for (int index = 0; index < this.Field.Widgets.Count; ++index)
                    {
                        PdfCheckWidget widget = this.Field.Widgets[index] as PdfCheckWidget;
                        if (widget.ExportValue == ExportValue)
                        {
                            // The checked state name is passed through
                            // ComponentTable.DisconnectFile before it is assigned. V then copies
                            // the widget's resulting AppearanceState.
                            widget.AppearanceState = ComponentTable.DisconnectFile(widget.CheckedStateAppearanceDictionaryValue);
                            fieldDictionary[PdfNames.V] = new PdfCosName(widget.AppearanceState);
                        }
                        else
                        {
                            widget.AppearanceState = ClientSettings.CloneDirectory(132740);
                        }
                    }
                }
                else
                {
                    // Only widgets sharing this export value are touched when unchecking; widgets
                    // with other export values keep their state.
                    for (int index = 0; index < this.Field.Widgets.Count; ++index)
                    {
                        PdfCheckWidget widget = this.Field.Widgets[index] as PdfCheckWidget;
                        if (widget.ExportValue == ExportValue)
                        {
                            // V is cleared only when it equals the widget's state, read before the
                            // next line changes that state. Unchecking therefore does not clear a
                            // value set by a widget with another export value.
                            if (fieldDictionary.WriteSingle(ClientSettings.CloneDirectory(26552), "") == widget.AppearanceState)
                            {
                                fieldDictionary[PdfNames.V] = PdfNames.Off;
                            }
                            widget.AppearanceState = ClientSettings.CloneDirectory(132740);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Gets and sets the normal appearance.
        /// </summary>
        /// <value>
        /// Appearance with /N key and the checked state.
        /// </value>
        public PdfAnnotationAppearance CheckedStateNormalAppearance
        {
            // Backed by the inherited appearance field, which LoadAppearances and UpdateAppearance
            // also fill.
            get
            {
                return this.appearance;
            }
            set
            {
                // Saves only when the reference changes. The state key is computed at assignment
                // time from the current export value or Opt index, so a later rename relies on the
                // ExportValue setter to move the entry.
                if (this.appearance != value)
                {
                    this.appearance = value;
                    SaveAppearance(ClientSettings.CloneDirectory(16393), this.CheckedStateAppearanceDictionaryValue, this.appearance);
                }
            }
        }

        /// <summary>
        /// Gets and sets the normal appearance.
        /// </summary>
        /// <value>
        /// Appearance with /N key and /Off state.
        /// </value>
        public PdfAnnotationAppearance UncheckedStateNormalAppearance
        {
            get
            {
                return this.uncheckedStateNormalAppearance;
            }
            set
            {
                if (this.uncheckedStateNormalAppearance != value)
                {
                    this.uncheckedStateNormalAppearance = value;
                    // Unchecked appearances are always stored under the fixed unchecked state
                    // name, independent of the export value.
                    SaveAppearance(ClientSettings.CloneDirectory(16393), ClientSettings.CloneDirectory(132740), this.uncheckedStateNormalAppearance);
                }
            }
        }

        /// <summary>
        /// Gets and sets the rollover appearance.
        /// </summary>
        /// <value>
        /// Appearance with /R key and the checked state.
        /// </value>
        public PdfAnnotationAppearance CheckedStateRolloverAppearance
        {
            get
            {
                return this.checkedStateRolloverAppearance;
            }
            set
            {
                if (this.checkedStateRolloverAppearance != value)
                {
                    this.checkedStateRolloverAppearance = value;
                    // The rollover and down setters follow the same pattern with their own AP
                    // keys, each keeping a checked and an unchecked entry.
                    SaveAppearance(ClientSettings.CloneDirectory(13133), this.CheckedStateAppearanceDictionaryValue, this.checkedStateRolloverAppearance);
                }
            }
        }

        /// <summary>
        /// Gets and sets the rollover appearance.
        /// </summary>
        /// <value>
        /// Appearance with /R key and /Off state.
        /// </value>
        public PdfAnnotationAppearance UncheckedStateRolloverAppearance
        {
            get
            {
                return this.uncheckedStateRolloverAppearance;
            }
            set
            {
                if (this.uncheckedStateRolloverAppearance != value)
                {
                    this.uncheckedStateRolloverAppearance = value;
                    SaveAppearance(ClientSettings.CloneDirectory(13133), ClientSettings.CloneDirectory(132740), this.uncheckedStateRolloverAppearance);
                }
            }
        }

        /// <summary>
        /// Gets or sets the down appearance.
        /// </summary>
        /// <value>
        /// Appearance with /D key and the checked state.
        /// </value>
        public PdfAnnotationAppearance CheckedStateDownAppearance
        {
            get
            {
                return this.checkedStateDownAppearance;
            }
            set
            {
                if (this.checkedStateDownAppearance != value)
                {
                    this.checkedStateDownAppearance = value;
                    SaveAppearance(ClientSettings.CloneDirectory(24081), this.CheckedStateAppearanceDictionaryValue, this.checkedStateDownAppearance);
                }
            }
        }

        /// <summary>
        /// Gets or sets the down appearance.
        /// </summary>
        /// <value>
        /// Appearance with /D key and /Off state.
        /// </value>
        public PdfAnnotationAppearance UncheckedStateDownAppearance
        {
            get
            {
                return this.uncheckedStateDownAppearance;
            }
            set
            {
                if (this.uncheckedStateDownAppearance != value)
                {
                    this.uncheckedStateDownAppearance = value;
                    SaveAppearance(ClientSettings.CloneDirectory(24081), ClientSettings.CloneDirectory(132740), this.uncheckedStateDownAppearance);
                }
            }
        }
        #endregion

        #region internal

        /// <summary>
        /// Mirrors one cached appearance into AP[key][state]. A non-null appearance creates AP and
        /// the sub-dictionary on demand and stores its ContentStreamContainer. A null appearance
        /// removes the state entry and drops the sub-dictionary once it is empty, while AP itself
        /// remains.
        /// </summary>
        private void SaveAppearance(string key, string state, PdfAnnotationAppearance appearance)
        {
            if (appearance != null)
            {
                PdfCosDictionary ap = this.Dictionary[PdfNames.AP] as PdfCosDictionary;
                if (ap == null)
                {
                    ap = new PdfCosDictionary();
                    this.Dictionary[PdfNames.AP] = ap;
                }
                PdfCosDictionary values = ap[key] as PdfCosDictionary;
                if (values == null)
                {
                    values = new PdfCosDictionary();
                    ap[key] = values;
                }
                values[state] = appearance.ContentStreamContainer;
            }
            else
            {
                PdfCosDictionary ap = this.Dictionary[PdfNames.AP] as PdfCosDictionary;
                if (ap != null)
                {
                    PdfCosDictionary values = ap[key] as PdfCosDictionary;
                    if (values != null)
                    {
                        values.RemoveItem(state);
                        if (values.Count == 0)
                        {
                            ap.RemoveItem(key);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills the cache from AP for the N, R and D dictionaries. An entry under the unchecked
        /// name goes to the unchecked field, and any other key goes to the checked field, so with
        /// several such keys the last one enumerated wins. Entries that are not streams are
        /// skipped, leaving the field as it was.
        /// </summary>
        internal override void LoadAppearances()
        {
            PdfCosDictionary ap = this.Dictionary[PdfNames.AP] as PdfCosDictionary;
            if (ap != null)
            {
                PdfCosDictionary n = ap[PdfNames.N] as PdfCosDictionary;
                if (n != null)
                {
                    foreach (string key in n.Keys)
                    {
                        if (key == ClientSettings.CloneDirectory(132740))
                        {
                            PdfCosStream stream = n[key] as PdfCosStream;
                            if (stream != null)
                            {
                                this.uncheckedStateNormalAppearance = new PdfAnnotationAppearance(stream);
                                this.uncheckedStateNormalAppearance.ContentStreamContainer.ProcessingMode = false;
                            }
                        }
                        else
                        {
                            PdfCosStream stream = n[key] as PdfCosStream;
                            if (stream != null)
                            {
                                this.appearance = new PdfAnnotationAppearance(stream);
                                this.appearance.ContentStreamContainer.ProcessingMode = false;
                            }
                        }
                    }
                }
                PdfCosDictionary r = ap[PdfNames.R] as PdfCosDictionary;
                if (r != null)
                {
                    foreach (string key in r.Keys)
                    {
                        if (key == ClientSettings.CloneDirectory(132740))
                        {
                            PdfCosStream stream = r[key] as PdfCosStream;
                            if (stream != null)
                            {
                                this.uncheckedStateRolloverAppearance = new PdfAnnotationAppearance(stream);
                                this.uncheckedStateRolloverAppearance.ContentStreamContainer.ProcessingMode = false;
                            }
                        }
                        else
                        {
                            PdfCosStream stream = r[key] as PdfCosStream;
                            if (stream != null)
                            {
                                this.checkedStateRolloverAppearance = new PdfAnnotationAppearance(stream);
                                this.checkedStateRolloverAppearance.ContentStreamContainer.ProcessingMode = false;
                            }
                        }
                    }
                }
                PdfCosDictionary d = ap[PdfNames.D] as PdfCosDictionary;
                if (d != null)
                {
                    foreach (string key in d.Keys)
                    {
                        if (key == ClientSettings.CloneDirectory(132740))
                        {
                            PdfCosStream stream = d[key] as PdfCosStream;
                            if (stream != null)
                            {
                                this.uncheckedStateDownAppearance = new PdfAnnotationAppearance(stream);
                                this.uncheckedStateDownAppearance.ContentStreamContainer.ProcessingMode = false;
                            }
                        }
                        else
                        {
                            PdfCosStream stream = d[key] as PdfCosStream;
                            if (stream != null)
                            {
                                this.checkedStateDownAppearance = new PdfAnnotationAppearance(stream);
                                this.checkedStateDownAppearance.ContentStreamContainer.ProcessingMode = false;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Redraws only the two normal appearances, leaving rollover and down appearances as they
        /// are. Returns immediately when Rectangle.DeployDatabase is true.
        /// </summary>
        internal override void UpdateAppearance(bool forceUpdate)
        {
            if (this.Rectangle.DeployDatabase)
            {
                return;
            }
            PdfStandardRectangle rect = this.Rectangle;
            int rotation = this.Rotation;
            double w = rect.Width;
            double h = rect.Height;
            // Quarter turns swap width and height so that the drawing fits the rotated box.
            // Example: a 100 by 20 rectangle at rotation 90 gives a 20 by 100 appearance, while 0
            // and 180 keep 100 by 20.
            switch (rotation)
            {
                case 90:
                case 270:
                case -90:
                case -270:
                    double t = w;
                    w = h;
                    h = t;
                    break;
                default:
                    break;
            }
            // Assigning through the property runs SaveAppearance, so the new stream is stored in
            // AP under the current checked state name before anything is drawn into it.
            CheckedStateNormalAppearance = new PdfAnnotationAppearance(w, h);
            CheckedStateNormalAppearance.Graphics.DeployDatabase();
            // One matrix array from ClearReference is placed on both appearance streams, so the
            // checked and unchecked appearances share the same object.
            PdfCosArray matrix = ClearReference();
            this.appearance.ContentStreamContainer[PdfNames.Matrix] = matrix;
            // Passing true draws the check mark. The unchecked call below passes false and gets
            // only what ViewDomain draws.
            DrawAppearance(this.appearance, ClientSettings.CloneDirectory(16393), true);

            UncheckedStateNormalAppearance = new PdfAnnotationAppearance(w, h);
            UncheckedStateNormalAppearance.Graphics.DeployDatabase();
            this.uncheckedStateNormalAppearance.ContentStreamContainer[PdfNames.Matrix] = matrix;
            DrawAppearance(this.uncheckedStateNormalAppearance, ClientSettings.CloneDirectory(16393), false);

            // Set only after both normal appearances are drawn, which happens when the early
            // return did not apply.
            hasStandardAppearance = true;
        }

        /// <summary>
        /// ViewDomain draws first, and FindDeployment then returns the margins used to place the
        /// mark. Its flag is true only for the key from CloneDirectory(24081), the key the
        /// down-appearance setters use, so UpdateAppearance's calls pass false. CompressAndClose
        /// runs last, after any mark.
        /// </summary>
        private void DrawAppearance(PdfAnnotationAppearance appearance, string key, bool checkedObjects)
        {
            ViewDomain(appearance);
            double[] result = FindDeployment(appearance, key == ClientSettings.CloneDirectory(24081));
            if (checkedObjects)
            {
                DrawCheckMark(appearance, result);
            }
            appearance.Graphics.CompressAndClose();
        }

        private void DrawCheckMark(PdfAnnotationAppearance appearance, double[] margins)
        {
            // Index 0 is the left margin, 1 the bottom, 2 the right and 3 the top, each inset by a
            // further 2. Example: a 20 by 20 appearance with margins of 1 gives corners (3, 3) and
            // (17, 17), a 14 by 14 box.
            PdfStandardRectangle rect = new PdfStandardRectangle(margins[0] + 2, margins[1] + 2, appearance.Width - margins[2] - 2, appearance.Height - margins[3] - 2);
            PdfColor fontColor = this.TextColor;
            // With no text colour nothing is drawn, whatever the style. The colour is written
            // through two separate VectorLoader sequences that share the index returned by
            // DisableDevice.
            if (fontColor != null)
            {
                int index = fontColor.DisableDevice(this.doubleBuffer, 0);
                VectorLoader.ReduceResource(appearance.Graphics.SelectTreeNode.InternalStream, fontColor.ColorSpace.HasResources);
                VectorLoader.CloseDockingPane(appearance.Graphics.SelectTreeNode.InternalStream, fontColor.ColorSpace, this.doubleBuffer, 0, index);
                VectorLoader.AttachConfig(appearance.Graphics.SelectTreeNode.InternalStream, fontColor.ColorSpace.HasResources);
                VectorLoader.Enable(appearance.Graphics.SelectTreeNode.InternalStream, fontColor.ColorSpace, this.doubleBuffer, 0, index);
                // Unknown and any other unlisted style reach the default case and add no shape
                // after the colour.
                switch (this.CheckStyle)
                {
                    default:
                        break;
                    case PdfCheckStyle.Check:
                        VectorLoader.TestAction(appearance.Graphics.SelectTreeNode.InternalStream, 1, 0, 0, 1, rect.LLX, rect.URY);
                        // The six-number sets shift to the top-left corner, scale, apply a fixed
                        // offset and flip vertically before the glyph string is written. Example:
                        // a 14 by 14 box gives scale factors of about 1.18 and 1.23.
                        VectorLoader.TestAction(appearance.Graphics.SelectTreeNode.InternalStream, rect.Width / 11.83, 0, 0, rect.Height / 11.426, 0, 0);
                        VectorLoader.TestAction(appearance.Graphics.SelectTreeNode.InternalStream, 1, 0, 0, 1, -1.3007813, 1.4000387);
                        VectorLoader.TestAction(appearance.Graphics.SelectTreeNode.InternalStream, 1, 0, 0, -1, 0, 0);
                        string g1 = ClientSettings.CloneDirectory(132893);
                        BookmarkInvoker.CloneDirectory(appearance.Graphics.SelectTreeNode.InternalStream, g1);
                        break;
                    case PdfCheckStyle.Circle:
                        // Circle and Square both pass the box origin and size followed by 0, then
                        // call EnableAssembly.
                        VectorLoader.DisconnectToolbar(appearance.Graphics.SelectTreeNode.InternalStream, rect.LLX, rect.LLY, rect.Width, rect.Height, 0);
                        VectorLoader.EnableAssembly(appearance.Graphics.SelectTreeNode.InternalStream);
                        break;
                    case PdfCheckStyle.Cross:
                        VectorLoader.FindPlugin(appearance.Graphics.SelectTreeNode.InternalStream, 1);
                        // Cross draws the two diagonals, from lower-left to upper-right and from
                        // upper-left to lower-right, after FindPlugin is called with 1.
                        VectorLoader.FreeServer(appearance.Graphics.SelectTreeNode.InternalStream, rect.LLX, rect.LLY, rect.URX, rect.URY);
                        VectorLoader.FreeServer(appearance.Graphics.SelectTreeNode.InternalStream, rect.LLX, rect.URY, rect.URX, rect.LLY);
                        VectorLoader.AllocateMethod(appearance.Graphics.SelectTreeNode.InternalStream);
                        break;
                    case PdfCheckStyle.Diamond:
                        // Diamond visits the midpoints of the left, top, right and bottom edges in
                        // that order, then calls EnableAssembly.
                        VectorLoader.ConnectIcon(appearance.Graphics.SelectTreeNode.InternalStream, rect.LLX, rect.LLY + rect.Height / 2);
                        VectorLoader.OpenMenuItem(appearance.Graphics.SelectTreeNode.InternalStream, rect.LLX + rect.Width / 2, rect.URY);
                        VectorLoader.OpenMenuItem(appearance.Graphics.SelectTreeNode.InternalStream, rect.URX, rect.LLY + rect.Height / 2);
                        VectorLoader.OpenMenuItem(appearance.Graphics.SelectTreeNode.InternalStream, rect.LLX + rect.Width / 2, rect.LLY);
                        VectorLoader.EnableAssembly(appearance.Graphics.SelectTreeNode.InternalStream);
                        break;
                    case PdfCheckStyle.Square:
                        VectorLoader.CopyTreeNode(appearance.Graphics.SelectTreeNode.InternalStream, rect.LLX, rect.LLY, rect.Width, rect.Height, 0);
                        VectorLoader.EnableAssembly(appearance.Graphics.SelectTreeNode.InternalStream);
                        break;
                    case PdfCheckStyle.Star:
                        VectorLoader.TestAction(appearance.Graphics.SelectTreeNode.InternalStream, 1, 0, 0, 1, rect.LLX, rect.URY);
                        // Star uses the same four-step set as Check, with its own scale divisors
                        // and offset. Example: a 14 by 14 box gives factors of about 1.18 and
                        // 1.24.
                        VectorLoader.TestAction(appearance.Graphics.SelectTreeNode.InternalStream, rect.Width / 11.9, 0, 0, rect.Height / 11.324, 0, 0);
                        VectorLoader.TestAction(appearance.Graphics.SelectTreeNode.InternalStream, 1, 0, 0, 1, -1.7688802, 3.052578);
                        VectorLoader.TestAction(appearance.Graphics.SelectTreeNode.InternalStream, 1, 0, 0, -1, 0, 0);
                        string g2 = ClientSettings.CloneDirectory(134341);
                        BookmarkInvoker.CloneDirectory(appearance.Graphics.SelectTreeNode.InternalStream, g2);
                        break;
                }
            }
        }
        internal override string WriteAssociation(PdfFont font, string fontSizeSource, PdfColor fontColor)
        {
            // The base result is extended only when no font is given: the string from
            // CloneDirectory(134773) is then placed in front of it.
            string result = base.WriteAssociation(font, fontSizeSource, fontColor);
            if(font == null)
            {
                result = ClientSettings.CloneDirectory(134773) + result;
            }
            return result;
        }
        #endregion
    }
}
