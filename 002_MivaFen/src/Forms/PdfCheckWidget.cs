using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.NetCore;
using System;
using System.Globalization;


namespace MivaFen.Forms
{
    /// <summary>
    /// Represents a check widget.
    /// </summary>
    public class PdfCheckWidget : PdfFieldWidget
    {
        /// <summary>
        /// A value of -1 means name mode, where the on state is the encoded export value. Any other
        /// value is the position in optionsList, and the on state is that number. Only the internal
        /// constructor sets it to something other than -1.
        /// </summary>
        private int optionIndex;

        /// <summary>
        /// The /Opt array from the widget, or else from its /Parent. In index mode the ExportValue
        /// setter writes the new text into this array at optionIndex.
        /// </summary>
        private PdfCosArray optionsList;

        ///<summary>
        ///Represents an export value of the check box button.
        ///</summary>
        protected string exportValue;

        /// <summary>
        /// Cached streams for the remaining state and key pairs. The checked normal stream lives in
        /// the inherited appearance field instead. The matching property setters fill these fields,
        /// and so does GetExistingAppearance.
        /// </summary>
        private PdfAnnotationAppearance uncheckedNormalAppearance, checkedRolloverAppearance, uncheckedRolloverAppearance, checkedDownAppearance, uncheckedDownAppearance;

        /// <summary>
        /// Initializes a new instance of <see cref="PdfCheckWidget"/> class.
        /// </summary>
        public PdfCheckWidget()
        {
            // With these defaults the widget is in name mode, so OnStateName gives "/Yes" until
            // the export value changes.
            this.exportValue = "Yes";
            this.optionIndex = -1;
        }

        internal PdfCheckWidget(MivaFen.Core.Cos.PdfCosDictionary dictionary)
            : base(dictionary)
        {
            // These defaults remain when the widget has no /AP, no /N, or only an /Off key.
            this.exportValue = "Yes";
            this.optionIndex = -1;

            var appearanceDictionary = this.CosAnnotation[MivaFen.Core.PdfNames.AP] as PdfCosDictionary;

            if (appearanceDictionary != null)
            {
                var normalAppearanceDictionary = appearanceDictionary[MivaFen.Core.PdfNames.N] as PdfCosDictionary;

                if (normalAppearanceDictionary != null)
                {
                    // Only the first non-/Off key is examined, because every path inside the
                    // branch leaves the loop by break or return. For example, keys /Off and /1
                    // with /Opt [(A) (B)] give the text "1", then index 1, then export value "B"
                    // and optionIndex 1.
                    foreach (string key in normalAppearanceDictionary.Keys)
                    {
                        if (key != "/Off")
                        {
                            // Dictionary keys keep their leading slash, so it is stripped before
                            // the name is decoded into the export value.
                            this.exportValue = PdfSyntaxHelper.DecodeName(key.Substring(1));

                            // The widget's own /Opt takes precedence, and the parent's /Opt is
                            // only a fallback.
                            this.optionsList = this.CosAnnotation[MivaFen.Core.PdfNames.Opt] as PdfCosArray;

                            if (this.optionsList == null)
                            {
                                var parentDictionary = this.CosAnnotation[MivaFen.Core.PdfNames.Parent] as PdfCosDictionary;

                                if (parentDictionary != null)
                                    this.optionsList = parentDictionary[MivaFen.Core.PdfNames.Opt] as PdfCosArray;
                            }
                            // Without an options array, the decoded state name stays as the export
                            // value and the widget remains in name mode.
                            if (this.optionsList == null)
                                break;

                            int index = -1;

                            // A non-numeric state name such as "Yes" stays the export value, even
                            // when an options array exists.
                            if (!int.TryParse(this.exportValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out index))
                                break;

                            // An index at or past the end of the array also leaves the widget in
                            // name mode with the raw name as its export value.
                            if (index >= this.optionsList.Length)
                                break;

                            this.exportValue = this.optionsList.GetElementAsString(index);
                            // From here on, the state name is the index rather than the export
                            // value. This affects OnStateName, Checked and the ExportValue setter.
                            this.optionIndex = index;

                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The name this widget shows when it is on. In name mode it is the encoded export value,
        /// so "Yes" gives "/Yes". In index mode it is the number, so index 2 gives "/2".
        /// </summary>
        internal string OnStateName
        {
            get
            {
                string st = "";
                if (this.optionIndex == -1)
                    st = "/" + PdfSyntaxHelper.EncodeName(this.ExportValue);
                else
                    st = "/" + this.optionIndex.ToString();

                return st;
            }
        }

        internal string AppearanceState
        {
            get
            {
                // A widget with no /AS reads as "/Off", that is, unchecked.
                return this.CosAnnotation.GetKeyValueAsString("/AS", "/Off");
            }

            set
            {
                // Nothing is written when the state is unchanged. The widget's own /V is mirrored
                // only when it already holds a non-empty value, so a widget without /V does not
                // gain one.
                if (value != this.AppearanceState)
                {
                    this.CosAnnotation[MivaFen.Core.PdfNames.AS] = new MivaFen.Core.Cos.PdfCosName(value);

                    if (this.CosAnnotation.GetKeyValueAsString("/V", "") != "")
                        this.CosAnnotation[MivaFen.Core.PdfNames.V] = new MivaFen.Core.Cos.PdfCosName(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the style of the check widget. 
        /// </summary>
        public PdfCheckStyle CheckStyle
        {
            get
            {
                // The result is Unknown when /MK is missing, when it has no /CA, or when /CA holds
                // a caption not matched below.
                PdfCheckStyle style = PdfCheckStyle.Unknown;

                var markupDictionary = this.CosAnnotation[MivaFen.Core.PdfNames.MK] as PdfCosDictionary;

                if (markupDictionary != null)
                {
                    string onStateCaption = markupDictionary.GetKeyValueAsString("/CA", "");

                    // Three captions read back as Cross, but the setter writes only "8". Reading
                    // the style and writing it back therefore normalizes those captions to "8".
                    if (onStateCaption == "4")    //--- check
                        style = PdfCheckStyle.Check;

                    else if (onStateCaption == "l")    //--- circle
                        style = PdfCheckStyle.Circle;

                    else if (onStateCaption == "8" || onStateCaption == "6" || onStateCaption == "7")    //--- cross
                        style = PdfCheckStyle.Cross;

                    else if (onStateCaption == "u")    //--- diamond
                        style = PdfCheckStyle.Diamond;

                    else if (onStateCaption == "n")    //--- square
                        style = PdfCheckStyle.Square;

                    else if (onStateCaption == "H")    //--- star
                        style = PdfCheckStyle.Star;

                }

                return style;
            }
            set
            {
                // Unknown removes the caption. Any other style writes a caption, creating /MK
                // first when it is missing.
                if (value != PdfCheckStyle.Unknown)
                {
                    var markupDictionary = this.CosAnnotation[MivaFen.Core.PdfNames.MK] as PdfCosDictionary;
                    if (markupDictionary == null)
                    {
                        markupDictionary = new PdfCosDictionary();
                        this.CosAnnotation[MivaFen.Core.PdfNames.MK] = markupDictionary;
                    }

                    // This default only matters for a style value not matched by the chain below,
                    // which then gets the Check caption.
                    string value1 = "4";

                    if (value == PdfCheckStyle.Check)
                        value1 = "4";
                    else if (value == PdfCheckStyle.Circle)
                        value1 = "l";
                    else if (value == PdfCheckStyle.Cross)
                        value1 = "8";
                    else if (value == PdfCheckStyle.Diamond)
                        value1 = "u";
                    else if (value == PdfCheckStyle.Square)
                        value1 = "n";
                    else if (value == PdfCheckStyle.Star)
                        value1 = "H";

                    markupDictionary[MivaFen.Core.PdfNames.CA] = new PdfCosString(value1);
                }
                else
                {
                    var markupDictionary = this.CosAnnotation[MivaFen.Core.PdfNames.MK] as PdfCosDictionary;

                    if (markupDictionary != null)
                    {
                        markupDictionary[MivaFen.Core.PdfNames.CA] = null;

                        // /MK itself is dropped once removing the caption leaves it with no
                        // entries.
                        if (markupDictionary.Count == 0)
                            this.CosAnnotation[MivaFen.Core.PdfNames.MK] = null;
                    }
                }

                // Both branches end by regenerating the streams, so the mark drawn follows the new
                // style. For an empty rectangle, GenerateAppearance returns without drawing.
                this.GenerateAppearance();
            }
        }

        /// <summary>
        /// Gets or sets an export value of the check widget. 
        /// The default value is "Yes".
        /// </summary>
        public string ExportValue
        {
            get
            {
                return this.exportValue;
            }
            set
            {
                // This check runs on the incoming export value.
                if (value == null || value.Length == 0)
                    throw new ArgumentException("ExportValue cannot be null or an empty string for a check widget.");

                // In name mode the state name is derived from the export value, so the /AS state
                // and the /N stream key must be renamed along with it.
                if (this.optionIndex == -1)
                {
                    // The old key is computed before exportValue changes, because afterwards it
                    // can no longer be rebuilt.
                    string oldStateName = "/" + PdfSyntaxHelper.EncodeName(this.exportValue);
                    // Checked is read before the assignment, because afterwards it would compare
                    // /AS against the new value.
                    bool wasChecked = this.Checked;
                    this.exportValue = value;
                    // A checked widget stays checked under its new state name.
                    if (wasChecked)
                        this.Checked = true;
                    var appearanceDictionary = this.CosAnnotation[MivaFen.Core.PdfNames.AP] as PdfCosDictionary;

                    if (appearanceDictionary != null)
                    {
                        var normalAppearanceDictionary = appearanceDictionary[MivaFen.Core.PdfNames.N] as PdfCosDictionary;

                        if (normalAppearanceDictionary != null)
                        {
                            // Moves the existing /N stream to the new key, for example from "/Yes"
                            // to "/On" when "Yes" becomes "On". Only /N is renamed here; /R and /D
                            // keep their streams under the old key.
                            var stateAppearance = normalAppearanceDictionary[oldStateName];

                            normalAppearanceDictionary.RemoveKey(oldStateName);
                            normalAppearanceDictionary["/" + PdfSyntaxHelper.EncodeName(this.exportValue)] = stateAppearance;

                            return;
                        }
                    }
                }
                else
                {
                    // In index mode the state name stays the number, so only the text in /Opt
                    // changes. For example, with optionIndex 1, /Opt[1] becomes the new value and
                    // /AS stays "/1".
                    this.exportValue = value;
                    this.optionsList[this.optionIndex] = new MivaFen.Core.Cos.PdfCosString(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets a boolean value indicating whether the widget is checked or not.
        /// </summary>
        public bool Checked
        {
            get
            {
                // In name mode the widget is on when /AS equals a slash plus the export value. In
                // index mode it is on when /AS equals a slash plus the index, for example "/1".
                if (this.optionIndex == -1)
                    return this.AppearanceState == "/" + this.ExportValue;

                return this.AppearanceState == "/" + this.optionIndex.ToString();
            }
            set
            {
                // When the widget's field dictionary has no /T, the value is written on its
                // /Parent instead.
                var fieldDictionary = this.Field.FieldDictionary;

                if (fieldDictionary.GetKeyValueAsString("/T", "") == "")
                    fieldDictionary = fieldDictionary[MivaFen.Core.PdfNames.Parent] as PdfCosDictionary;

                if (value)
                {
                    // /V is reset before the loop, and each matching widget then overwrites it, so
                    // the last matching widget's state is the one kept.
                    fieldDictionary[MivaFen.Core.PdfNames.V] = MivaFen.Core.PdfNames.Off;

                    // Every widget of the field that shares this export value is switched on under
                    // its own OnStateName, and all others are switched off. For example, with
                    // widgets exporting A, A and B, checking an A widget turns both A widgets on,
                    // turns B off and sets /V to "/A".
                    for (int i = 0; i < this.Field.Widgets.Count; i++)
                    {
                        var checkWidget = this.Field.Widgets[i] as PdfCheckWidget;

                        if (checkWidget.ExportValue == this.ExportValue)
                        {
                            // The AppearanceState setter also copies the new state into the
                            // widget's own /V when that entry is already present.
                            checkWidget.AppearanceState = PdfSyntaxHelper.DecodeName(checkWidget.OnStateName);
                            fieldDictionary[MivaFen.Core.PdfNames.V] = new MivaFen.Core.Cos.PdfCosName(checkWidget.AppearanceState);
                        }
                        else
                            checkWidget.AppearanceState = "/Off";
                    }
                }
                else
                {
                    // Unchecking touches only the widgets that share this export value, and leaves
                    // the others as they are.
                    for (int i = 0; i < this.Field.Widgets.Count; i++)
                    {
                        var checkWidget = this.Field.Widgets[i] as PdfCheckWidget;

                        if (checkWidget.ExportValue == this.ExportValue)
                        {
                            // /V is reset only when it currently names this widget's state, so a
                            // value held by another option survives the uncheck.
                            if (fieldDictionary.GetKeyValueAsString("/V", "") == checkWidget.AppearanceState)
                                fieldDictionary[MivaFen.Core.PdfNames.V] = MivaFen.Core.PdfNames.Off;

                            checkWidget.AppearanceState = "/Off";
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets custom appearance for the checked state normal appearance.
        /// </summary>
        public PdfAnnotationAppearance CheckedStateNormalAppearance
        {
            get
            {
                // The checked normal stream is kept in the inherited appearance field, which is
                // the same field GenerateAppearance and GetExistingAppearance fill.
                return this.appearance;
            }
            set
            {
                // Assigning the instance already held does nothing. Assigning null removes the
                // stream stored under /N at the on state.
                if (this.appearance != value)
                {
                    this.appearance = value;

                    // The checked state is keyed by OnStateName, so it follows the export value or
                    // option index that is current when the setter runs.
                    this.SetStateAppearance("/N", this.OnStateName, this.appearance);
                }
            }
        }
        /// <summary>
        /// Gets or sets custom appearance for the unchecked state normal appearance.
        /// </summary>
        public PdfAnnotationAppearance UncheckedStateNormalAppearance
        {
            get
            {
                return this.uncheckedNormalAppearance;
            }
            set
            {
                // Same pattern as the checked setter: the stream is stored or removed under /N at
                // the fixed /Off key.
                if (this.uncheckedNormalAppearance != value)
                {
                    this.uncheckedNormalAppearance = value;
                    this.SetStateAppearance("/N", "/Off", this.uncheckedNormalAppearance);
                }
            }
        }
        /// <summary>
        /// Gets or sets custom appearance for the checked state rollover appearance.
        /// </summary>
        public PdfAnnotationAppearance CheckedStateRolloverAppearance
        {
            get
            {
                return this.checkedRolloverAppearance;
            }
            set
            {
                if (this.checkedRolloverAppearance != value)
                {
                    this.checkedRolloverAppearance = value;
                    // Rollover streams go under /R, keyed by the on state name current when the
                    // setter runs.
                    this.SetStateAppearance("/R", this.OnStateName, this.checkedRolloverAppearance);
                }
            }
        }
        /// <summary>
        /// Gets or sets custom appearance for the unchecked state rollover appearance.
        /// </summary>
        public PdfAnnotationAppearance UncheckedStateRolloverAppearance
        {
            get
            {
                return this.uncheckedRolloverAppearance;
            }
            set
            {
                if (this.uncheckedRolloverAppearance != value)
                {
                    this.uncheckedRolloverAppearance = value;
                    // Stores or removes the unchecked rollover stream under /R at /Off.
                    SetStateAppearance("/R", "/Off", this.uncheckedRolloverAppearance);
                }
            }
        }
        /// <summary>
        /// Gets or sets custom appearance for the checked state down appearance.
        /// </summary>
        public PdfAnnotationAppearance CheckedStateDownAppearance
        {
            get
            {
                return this.checkedDownAppearance;
            }
            set
            {
                if (this.checkedDownAppearance != value)
                {
                    this.checkedDownAppearance = value;
                    // Down streams go under /D, keyed by the current on state name.
                    this.SetStateAppearance("/D", this.OnStateName, this.checkedDownAppearance);
                }
            }
        }
        /// <summary>
        /// Gets or sets custom appearance for the unchecked state down appearance.
        /// </summary>
        public PdfAnnotationAppearance UncheckedStateDownAppearance
        {
            get
            {
                return this.uncheckedDownAppearance;
            }
            set
            {
                if (this.uncheckedDownAppearance != value)
                {
                    this.uncheckedDownAppearance = value;
                    // Stores or removes the unchecked down stream under /D at /Off.
                    this.SetStateAppearance("/D", "/Off", this.uncheckedDownAppearance);
                }
            }
        }

        /// <summary>
        /// Re-encodes the name after its first character, which callers always pass as a slash.
        /// With a stream, it stores the stream under /AP, then appearanceKey, then the state name,
        /// creating /AP and the subdictionary when they are missing. With null, it removes that key
        /// and drops the subdictionary once it is empty. For example, ("/R", "/Off", null) removes
        /// /Off from /R and removes /R itself if nothing is left.
        /// </summary>
        private void SetStateAppearance(string appearanceKey, string stateName, PdfAnnotationAppearance stateAppearance)
        {
            stateName = stateName.Substring(1);

            stateName = PdfSyntaxHelper.EncodeName(stateName);

            stateName = "/" + stateName;

            if (stateAppearance != null)
            {
                var appearanceDictionary = this.CosAnnotation[MivaFen.Core.PdfNames.AP] as PdfCosDictionary;

                if (appearanceDictionary == null)
                {
                    appearanceDictionary = new PdfCosDictionary();
                    this.CosAnnotation[MivaFen.Core.PdfNames.AP] = appearanceDictionary;
                }

                var normalAppearanceDictionary = appearanceDictionary[appearanceKey] as PdfCosDictionary;

                if (normalAppearanceDictionary == null)
                {
                    normalAppearanceDictionary = new PdfCosDictionary();
                    appearanceDictionary[appearanceKey] = normalAppearanceDictionary;
                }

                // Stores the appearance's content stream object itself, so later drawing into that
                // appearance changes what the dictionary holds.
                normalAppearanceDictionary[stateName] = stateAppearance.ContentStreamContainer;
            }
            else
            {
                var appearanceDictionary = this.CosAnnotation[MivaFen.Core.PdfNames.AP] as PdfCosDictionary;

                if (appearanceDictionary != null)
                {
                    var normalAppearanceDictionary = appearanceDictionary[appearanceKey] as PdfCosDictionary;

                    if (normalAppearanceDictionary != null)
                    {
                        normalAppearanceDictionary.RemoveKey(stateName);

                        if (normalAppearanceDictionary.Count == 0)
                            appearanceDictionary.RemoveKey(appearanceKey);
                    }
                }
            }
        }

        /// <summary>
        /// Reads the streams already in /AP back into the cached fields, one pass each over /N, /R
        /// and /D. Entries that are not streams are skipped. Any key other than /Off counts as the
        /// checked state, and if several exist, the last one enumerated wins. Without /AP, the
        /// fields keep their current values.
        /// </summary>
        internal override void GetExistingAppearance()
        {
            var appearanceDictionary = this.CosAnnotation[MivaFen.Core.PdfNames.AP] as PdfCosDictionary;

            if (appearanceDictionary != null)
            {
                var normalAppearanceDictionary = appearanceDictionary[MivaFen.Core.PdfNames.N] as PdfCosDictionary;

                if (normalAppearanceDictionary != null)
                {
                    foreach (string key in normalAppearanceDictionary.Keys)
                    {
                        if (key == "/Off")
                        {
                            var uncheckedAppearanceStream = normalAppearanceDictionary[key] as PdfCosStream;

                            if (uncheckedAppearanceStream != null)
                            {
                                this.uncheckedNormalAppearance = new PdfAnnotationAppearance(uncheckedAppearanceStream);
                                // MayContainReferences is cleared on every stream loaded from the file, in
                                // the same way for each state.
                                this.uncheckedNormalAppearance.ContentStreamContainer.MayContainReferences = false;
                            }
                        }
                        else
                        {
                            var checkedAppearanceStream = normalAppearanceDictionary[key] as PdfCosStream;

                            if (checkedAppearanceStream != null)
                            {
                                this.appearance = new PdfAnnotationAppearance(checkedAppearanceStream);
                                this.appearance.ContentStreamContainer.MayContainReferences = false;
                            }
                        }
                    }
                }

                // Rollover entries follow the same /Off versus other-key split as /N.
                var rolloverAppearanceDictionary = appearanceDictionary[MivaFen.Core.PdfNames.R] as PdfCosDictionary;

                if (rolloverAppearanceDictionary != null)
                {
                    foreach (string key in rolloverAppearanceDictionary.Keys)
                    {
                        if (key == "/Off")
                        {
                            var uncheckedAppearanceStream = rolloverAppearanceDictionary[key] as PdfCosStream;

                            if (uncheckedAppearanceStream != null)
                            {
                                this.uncheckedRolloverAppearance = new PdfAnnotationAppearance(uncheckedAppearanceStream);
                                this.uncheckedRolloverAppearance.ContentStreamContainer.MayContainReferences = false;
                            }
                        }
                        else
                        {
                            var checkedAppearanceStream = rolloverAppearanceDictionary[key] as PdfCosStream;

                            if (checkedAppearanceStream != null)
                            {
                                this.checkedRolloverAppearance = new PdfAnnotationAppearance(checkedAppearanceStream);
                                this.checkedRolloverAppearance.ContentStreamContainer.MayContainReferences = false;
                            }
                        }
                    }
                }

                // Down entries follow the same split.
                var downAppearanceDictionary = appearanceDictionary[MivaFen.Core.PdfNames.D] as PdfCosDictionary;

                if (downAppearanceDictionary != null)
                {
                    foreach (string key in downAppearanceDictionary.Keys)
                    {
                        if (key == "/Off")
                        {
                            var uncheckedAppearanceStream = downAppearanceDictionary[key] as PdfCosStream;

                            if (uncheckedAppearanceStream != null)
                            {
                                this.uncheckedDownAppearance = new PdfAnnotationAppearance(uncheckedAppearanceStream);
                                this.uncheckedDownAppearance.ContentStreamContainer.MayContainReferences = false;
                            }
                        }
                        else
                        {
                            var checkedAppearanceStream = downAppearanceDictionary[key] as PdfCosStream;

                            if (checkedAppearanceStream != null)
                            {
                                this.checkedDownAppearance = new PdfAnnotationAppearance(checkedAppearanceStream);
                                this.checkedDownAppearance.ContentStreamContainer.MayContainReferences = false;
                            }
                        }
                    }
                }
            }
        }

        internal override void GenerateAppearance()
        {
            // With an empty rectangle, no streams are built and any existing ones stay untouched.
            if (this.StandardRectangle.IsEmpty)
                return;

            var rect = this.StandardRectangle;

            int rotation = this.Rotation;

            double width = rect.Width;
            double height = rect.Height;

            // For quarter-turn rotations the stream is built in rotated space, so width and height
            // swap. For example, a 20 x 10 rectangle at 90 degrees gives a 10 x 20 appearance. The
            // matrix from GetRotationMatrix maps the stream back onto the rectangle.
            if (rotation == 90 || rotation == 270 || rotation == -90 || rotation == -270)
            {
                double temp = width;
                width = height;
                height = temp;
            }

            // Going through the property stores the new stream under /N at the current
            // OnStateName, so optionIndex and the export value must be settled before this runs.
            this.CheckedStateNormalAppearance = new PdfAnnotationAppearance(width, height);
            this.CheckedStateNormalAppearance.Graphics.ClearContent();

            // The same matrix array object is assigned to both streams.
            var matrixArray = this.GetRotationMatrix();

            this.appearance.ContentStreamContainer[MivaFen.Core.PdfNames.Matrix] = matrixArray;
            // Passing "/N" means AddBorder is called with its down flag false.
            this.DrawStateAppearance(this.appearance, "/N", true);

            // The unchecked stream gets only background and border, and no mark.
            this.UncheckedStateNormalAppearance = new PdfAnnotationAppearance(width, height);
            this.UncheckedStateNormalAppearance.Graphics.ClearContent();

            this.uncheckedNormalAppearance.ContentStreamContainer[MivaFen.Core.PdfNames.Matrix] = matrixArray;
            this.DrawStateAppearance(this.uncheckedNormalAppearance, "/N", false);
        }

        /// <summary>
        /// The steps run in a fixed order: background first, then border, then mark, so each is
        /// painted over the previous one. CompressAndClose comes last, so no further drawing into
        /// target is expected. The margins AddBorder returns inset the mark away from the border.
        /// Only the key "/D" sets AddBorder's flag.
        /// </summary>
        private void DrawStateAppearance(PdfAnnotationAppearance target, string appearanceKey, bool drawMark)
        {
            this.CreateBackgroundAppearance(target);

            double[] margin = this.AddBorder(target, appearanceKey == "/D");

            if (drawMark)
                this.DrawCheckMark(target, margin);

            target.Graphics.CompressAndClose();
        }

        private void DrawCheckMark(PdfAnnotationAppearance target, double[] margins)
        {
            // The mark box is the border margins plus 2 more units on each side: left and bottom
            // from margins[0] and margins[1], right and top from margins[2] and margins[3]. For
            // example, a 20 x 20 stream with all margins 1 gives a box from 3,3 to 17,17.
            var rect = new PdfStandardRectangle(margins[0] + 2, margins[1] + 2, target.Width - margins[2] - 2, target.Height - margins[3] - 2);

            var va = this.TextColor;

            // Without a text colour, no mark is drawn, so the checked stream shows only background
            // and border.
            if (va != null)
            {
                // GetComponents fills doubleBuffer and returns the component count. The same
                // values set both the fill colour and the stroke colour.
                int index = va.GetComponents(this.doubleBuffer, 0);

                var stream = target.Graphics.ContentStream.InternalStream;

                ContentOperatorWriter.SetFillColorSpace(stream, va.ColorSpace.Name);
                ContentOperatorWriter.SetFillColor(stream, va.ColorSpace, this.doubleBuffer, 0, index);
                ContentOperatorWriter.SetStrokeColorSpace(stream, va.ColorSpace.Name);
                ContentOperatorWriter.SetStrokeColor(stream, va.ColorSpace, this.doubleBuffer, 0, index);

                // An Unknown style matches no case, so only the colour operators are written.
                var style = this.CheckStyle;

                switch (style)
                {
                    case PdfCheckStyle.Check:
                        // The check path is placed in four steps. First it translates to the box's
                        // upper-left corner. Next it scales x by rect.Width/11.83 and y by
                        // rect.Height/11.426. Then it shifts the path by fixed offsets. Finally it
                        // flips the y axis, so the path's coordinates map into the box.
                        ContentOperatorWriter.ConcatMatrix(stream, 1, 0, 0, 1, rect.LLX, rect.URY);
                        ContentOperatorWriter.ConcatMatrix(stream, rect.Width / 11.83, 0, 0, rect.Height / 11.426, 0, 0);
                        ContentOperatorWriter.ConcatMatrix(stream, 1, 0, 0, 1, -1.3007813, 1.4000387);
                        ContentOperatorWriter.ConcatMatrix(stream, 1, 0, 0, -1, 0, 0);

                        // Raw path operators are written directly into the stream, and the
                        // trailing f fills the closed outline with the fill colour.
                        string checkPath = "12.867188 1.4000387 m " +
                                  "13.130859 1.85707 l " +
                                  "11.414063 3.0699606 9.8232422 4.6051168 8.3583984 6.4625387 c " +
                                  "6.8935547 8.3199606 5.8359375 10.139297 5.1855469 11.920547 c " +
                                  "4.7988281 12.175429 l " +
                                  "4.4648438 12.392226 4.1777344 12.609023 3.9375 12.82582 c " +
                                  "3.8964844 12.614882 3.7822266 12.275039 3.5947266 11.806289 c " +
                                  "3.3925781 11.305312 l " +
                                  "2.953125 10.221328 2.5825195 9.4640036 2.2807617 9.0333395 c " +
                                  "1.9790039 8.6026754 1.6523438 8.3697653 1.3007813 8.334609 c " +
                                  "1.7753906 7.9010153 2.1884766 7.6842184 2.5400391 7.6842184 c " +
                                  "3.0263672 7.6842184 3.5595703 8.3375387 4.1396484 9.6441793 c " +
                                  "4.4560547 10.347304 l 5.4931641 8.4898825 6.7456055 6.778945 8.2133789 5.2144918 c " +
                                  "9.6811523 3.6500387 11.232422 2.3785543 12.867188 1.4000387 c f ";

                        ContentStreamWriter.WriteText(stream, checkPath);
                        break;

                    case PdfCheckStyle.Circle:
                        // Circle fills an ellipse spanning the whole mark box.
                        ContentOperatorWriter.Ellipse(stream, rect.LLX, rect.LLY, rect.Width, rect.Height, 0);
                        ContentOperatorWriter.Fill(stream);
                        break;

                    case PdfCheckStyle.Cross:
                        // Cross strokes both diagonals of the box at line width 1, using the
                        // stroke colour.
                        ContentOperatorWriter.SetLineWidth(stream, 1);

                        ContentOperatorWriter.MoveToLineTo(stream, rect.LLX, rect.LLY, rect.URX, rect.URY);
                        ContentOperatorWriter.MoveToLineTo(stream, rect.LLX, rect.URY, rect.URX, rect.LLY);

                        ContentOperatorWriter.Stroke(stream);
                        break;

                    case PdfCheckStyle.Diamond:
                        // Diamond fills the shape whose corners sit at the midpoints of the box's
                        // four edges.
                        ContentOperatorWriter.MoveTo(stream, rect.LLX, rect.LLY + rect.Height / 2);
                        ContentOperatorWriter.LineTo(stream, rect.LLX + rect.Width / 2, rect.URY);
                        ContentOperatorWriter.LineTo(stream, rect.URX, rect.LLY + rect.Height / 2);
                        ContentOperatorWriter.LineTo(stream, rect.LLX + rect.Width / 2, rect.LLY);
                        ContentOperatorWriter.Fill(stream);
                        break;

                    case PdfCheckStyle.Square:
                        // Square fills the entire mark box.
                        ContentOperatorWriter.Rectangle(stream, rect.LLX, rect.LLY, rect.Width, rect.Height, 0);
                        ContentOperatorWriter.Fill(stream);
                        break;

                    case PdfCheckStyle.Star:
                        // Star uses the same four-step placement as Check, with its own scale
                        // factors and offsets, then fills a ten-point outline.
                        ContentOperatorWriter.ConcatMatrix(stream, 1, 0, 0, 1, rect.LLX, rect.URY);
                        ContentOperatorWriter.ConcatMatrix(stream, rect.Width / 11.9, 0, 0, rect.Height / 11.324, 0, 0);
                        ContentOperatorWriter.ConcatMatrix(stream, 1, 0, 0, 1, -1.7688802, 3.052578);
                        ContentOperatorWriter.ConcatMatrix(stream, 1, 0, 0, -1, 0, 0);

                        string starPath = "7.71875 3.052578 m 9.1236982 7.3774481 l 13.66862 7.3774481 l 9.9954424 10.051928 l 11.400391 14.376797 l " +
                              "7.71875 11.702318 l 4.0371094 14.376797 l 5.4420571 10.051928 l 1.7688802 7.3774481 l 6.3138022 7.3774481 l f";

                        ContentStreamWriter.WriteText(stream, starPath);
                        break;
                }
            }
        }

        /// <summary>
        /// When no font is given, the default appearance string is prefixed with a ZapfDingbats
        /// font operator at size 0, so the string still names a font.
        /// </summary>
        internal override string CreateDAContent(PdfFont font, PdfColor color)
        {
            string defaultAppearance = base.CreateDAContent(font, color);

            if (font == null)
                defaultAppearance = "/ZapfDingbats 0 Tf " + defaultAppearance;

            return defaultAppearance;
        }
    }
}
