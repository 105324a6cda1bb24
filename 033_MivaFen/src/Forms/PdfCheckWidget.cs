/*
 * Models a PDF check box widget whose on and off states are appearance-stream entries keyed by a
 * state name. The loading constructor works out the export value from the existing /AP /N entries,
 * and RebuildDeployment loads the matching appearance objects. A widget either has a free export
 * value, in which case the state name is "/" plus that value, or it points at an /Opt entry, in
 * which case the state name is "/" plus the option index. Checked reads /AS against that state
 * name; setting it walks every widget of the owning field and writes /AS and the field's /V.
 * CleanContext regenerates the normal appearances from the check style, the text color and the
 * rotated bounds.
 */
namespace MivaFen.Forms
{
    using MivaFen.Annotations;
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Graphics;
    using MivaFen.Uwp;
    using System;
    using System.Globalization;

    /// <summary>
    /// Represents the check widget and provides functions to manage a check widget for a Pdf document.
    /// </summary>
    public class PdfCheckWidget : PdfFieldWidget
    {
        /// <summary>
        /// Is -1 when the export value is used directly as the state name. Otherwise it is an index
        /// into options, the index is the state name, and the export value is the option text at
        /// that index.
        /// </summary>
        private int optionIndex;
        /// <summary>
        /// The /Opt array, taken from the widget dictionary or else from its parent. It is only
        /// kept when the first "on" state name parses as an index inside it.
        /// </summary>
        private PdfCosArray options;
        /// <summary>
        /// Holds the exportValue.
        /// </summary>
        protected string exportValue;
        /// <summary>
        /// Backing fields for the unchecked normal appearance and the rollover and down
        /// appearances. The checked normal appearance is held in the inherited appearance field
        /// instead.
        /// </summary>
        private PdfAnnotationAppearance uncheckedNormalAppearance;
        private PdfAnnotationAppearance checkedRolloverAppearance;
        private PdfAnnotationAppearance uncheckedRolloverAppearance;
        private PdfAnnotationAppearance checkedDownAppearance;
        private PdfAnnotationAppearance uncheckedDownAppearance;

        /// <summary>
        /// Initializes a new instance of the PdfCheckWidget class. Internal use only. 
        /// </summary>
        public PdfCheckWidget()
        {
            this.exportValue = "Yes";
            this.optionIndex = -1;
        }

        internal PdfCheckWidget(PdfCosDictionary dictionary, bool loaded)
            : base(dictionary, loaded)
        {
            // These defaults stay in effect when /AP /N is missing or only has an /Off entry.
            this.exportValue = "Yes";
            this.optionIndex = -1;
            PdfCosDictionary d = this.UpdateQueue[PdfNames.AP] as PdfCosDictionary;
            if (d != null)
            {
                PdfCosDictionary d2 = d[PdfNames.N] as PdfCosDictionary;
                if (d2 != null)
                {
                    // Only the first key other than /Off is used, because every path inside the
                    // branch ends the loop with break or return.
                    foreach (string str in d2.Keys)
                    {
                        if (str != "/Off")
                        {
                            // Drops the leading slash of the name. For example, "/Yes" gives
                            // "Yes". This value stays as the export value whenever a later check
                            // breaks out.
                            this.exportValue = str.Substring(1);
                            // A field-level /Opt on the parent is the fallback when the widget has
                            // none of its own.
                            this.options = this.UpdateQueue[PdfNames.Opt] as PdfCosArray;
                            if (this.options == null)
                            {
                                PdfCosDictionary d3 = this.UpdateQueue[PdfNames.Parent] as PdfCosDictionary;
                                if (d3 != null)
                                {
                                    this.options = d3[PdfNames.Opt] as PdfCosArray;
                                }
                            }
                            if (this.options == null)
                            {
                                break;
                            }
                            // An integer state name is read as an /Opt index. For example, with
                            // key "/1" and /Opt ["A","B"], the index is 1, so exportValue becomes
                            // "B" and optionIndex becomes 1. With key "/2" the index is past the
                            // end, so the loop breaks and exportValue stays "2".
                            int result = -1;
                            if (!int.TryParse(this.exportValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
                            {
                                break;
                            }
                            if (result >= this.options.Length)
                            {
                                break;
                            }
                            this.exportValue = this.options.GetElementAsString(result);
                            this.optionIndex = result;
                            return;
                        }
                    }
                }
            }
            return;
        }

        /// <summary>
        /// Builds the state name used as the /AS value and as the appearance dictionary key for the
        /// "on" state. With optionIndex -1 and export value "Yes" it yields "/Yes". With
        /// optionIndex 1 it yields "/1", whatever the option text is.
        /// </summary>
        internal string BuildToolbar
        {
            get
            {
                string str = "";
                if (this.optionIndex == -1)
                {
                    str = "/" + this.ExportValue;
                }
                else
                {
                    str = "/" + this.optionIndex.ToString();
                }
                return str;
            }
        }

        /// <summary>
        /// Reads the widget's /AS entry, falling back to "/Off" when it is absent.
        /// </summary>
        internal string FreeCondition
        {
            get { return this.UpdateQueue.JoinForm("/AS", "/Off"); }
            set
            {
                // Writing the current value does nothing. Otherwise /AS is replaced, and /V is
                // also updated, but only when the widget dictionary already carries a non-empty /V
                // of its own.
                if (value != this.FreeCondition)
                {
                    this.UpdateQueue[PdfNames.AS] = new PdfCosName(value);
                    if (this.UpdateQueue.JoinForm("/V", "") != "")
                    {
                        this.UpdateQueue[PdfNames.V] = new PdfCosName(value);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the check style.
        /// </summary>
        /// <value>
        /// The check style.
        /// </value>
        public PdfCheckStyle CheckStyle
        {
            // Maps the /MK /CA caption string to a style. A missing /MK, a missing /CA or an
            // unlisted string all yield Unknown. Three strings map to Cross, so the mapping is
            // many-to-one. Reading "6" and then writing Cross back stores "8".
            get
            {
                PdfCheckStyle check = PdfCheckStyle.Unknown;
                PdfCosDictionary d = this.UpdateQueue[PdfNames.MK] as PdfCosDictionary;
                if (d == null)
                {
                    return check;
                }
                string str = d.JoinForm("/CA", "");
                if (str == "4")
                {
                    return PdfCheckStyle.Check;
                }
                if (str == "l")
                {
                    return PdfCheckStyle.Circle;
                }
                if ((str == "8") || (str == "6") || (str == "7"))
                {
                    return PdfCheckStyle.Cross;
                }
                if (str == "u")
                {
                    return PdfCheckStyle.Diamond;
                }
                if (str == "n")
                {
                    return PdfCheckStyle.Square;
                }
                if (str == "H")
                {
                    return PdfCheckStyle.Star;
                }
                return check;
            }
            set
            {
                // Any known style writes a one-character /CA into /MK, creating /MK if needed.
                // Unknown removes /CA, and also removes /MK when nothing else is left in it.
                if (value != PdfCheckStyle.Unknown)
                {
                    PdfCosDictionary d = this.UpdateQueue[PdfNames.MK] as PdfCosDictionary;
                    if (d == null)
                    {
                        d = new PdfCosDictionary();
                        this.UpdateQueue[PdfNames.MK] = d;
                    }
                    string data = "4";
                    if (value == PdfCheckStyle.Check)
                    {
                        data = "4";
                    }
                    else if (value == PdfCheckStyle.Circle)
                    {
                        data = "l";
                    }
                    else if (value == PdfCheckStyle.Cross)
                    {
                        data = "8";
                    }
                    else if (value == PdfCheckStyle.Diamond)
                    {
                        data = "u";
                    }
                    else if (value == PdfCheckStyle.Square)
                    {
                        data = "n";
                    }
                    else if (value == PdfCheckStyle.Star)
                    {
                        data = "H";
                    }
                    d[PdfNames.CA] = new PdfCosString(data);
                }
                else
                {
                    PdfCosDictionary d2 = this.UpdateQueue[PdfNames.MK] as PdfCosDictionary;
                    if (d2 != null)
                    {
                        d2[PdfNames.CA] = null;
                        if (d2.Count == 0)
                        {
                            this.UpdateQueue[PdfNames.MK] = null;
                        }
                    }
                }
                // Both branches end by regenerating the appearance, so the drawn mark follows the
                // new style straight away.
                this.CleanContext(true);
            }
        }

        /// <summary>
        /// Gets or sets the export value.
        /// </summary>
        /// <value>
        /// The export value.
        /// </value>
        public string ExportValue
        {
            get { return this.exportValue; }
            set
            {
                // An empty value would give the bare state name "/".
                if ((value == null) || (value.Length == 0))
                {
                    throw new ArgumentException("ExportValue cannot be null or an empty string for a check widget.");
                }
                // For a free export value, the state name changes with the value. Each of /N, /D
                // and /R therefore has its stream read under the old name, SaveConfig called with
                // the old name, and the same stream stored under the new name. The old name has to
                // be captured before exportValue is overwritten.
                if (this.optionIndex == -1)
                {
                    string str = "/" + this.exportValue;
                    this.exportValue = value;
                    PdfCosDictionary d = this.UpdateQueue[PdfNames.AP] as PdfCosDictionary;
                    if (d != null)
                    {
                        PdfCosDictionary dictionary2 = d[PdfNames.N] as PdfCosDictionary;
                        if (dictionary2 != null)
                        {
                            PdfCosObject obj2 = dictionary2[str];
                            dictionary2.SaveConfig(str);
                            dictionary2["/" + this.exportValue] = obj2;
                        }
                        PdfCosDictionary dictionary3 = d[PdfNames.D] as PdfCosDictionary;
                        if (dictionary3 != null)
                        {
                            PdfCosObject obj3 = dictionary3[str];
                            dictionary3.SaveConfig(str);
                            dictionary3["/" + this.exportValue] = obj3;
                        }
                        PdfCosDictionary dictionary4 = d[PdfNames.R] as PdfCosDictionary;
                        if (dictionary4 != null)
                        {
                            PdfCosObject obj4 = dictionary4[str];
                            dictionary4.SaveConfig(str);
                            dictionary4["/" + this.exportValue] = obj4;
                        }
                    }
                }
                else
                {
                    // For an option-backed widget, the state name is the index and does not
                    // change. Only the text in the /Opt array at that index is replaced.
                    this.exportValue = value;
                    this.options[this.optionIndex] = new PdfCosString(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this check widget is checked.
        /// </summary>
        /// <value>
        /// <c>true</c> if checked; otherwise, <c>false</c>. <c>true</c> if the check is checked;<c>false</c> otherwise.
        /// </value>
        public bool Checked
        {
            get
            {
                // Checked means /AS equals this widget's state name. With no /AS, the comparison
                // is against "/Off", which never matches a non-empty state name.
                if (this.optionIndex == -1)
                {
                    return (this.FreeCondition == ("/" + this.ExportValue));
                }
                return (this.FreeCondition == ("/" + this.optionIndex.ToString()));
            }
            set
            {
                // /V is written on the dictionary that carries the field name (/T). When the
                // widget's own dictionary has no /T, its /Parent is used instead.
                PdfCosDictionary dictionary = this.Field.SortImage;
                if (dictionary.JoinForm("/T", "") == "")
                {
                    dictionary = dictionary[PdfNames.Parent] as PdfCosDictionary;
                }
                // Checking first resets /V to Off. Then every widget of the field whose export
                // value equals this one is switched on, and /V takes its state name. All other
                // widgets are set to "/Off", so sibling widgets with the same export value turn on
                // together.
                if (value)
                {
                    dictionary[PdfNames.V] = PdfNames.Off;
                    int num = 0;
                    while (num < this.Field.Widgets.Count)
                    {
                        PdfCheckWidget widget = this.Field.Widgets[num] as PdfCheckWidget;
                        if (widget.ExportValue == this.ExportValue)
                        {
                            // Because FreeCondition's getter reads /AS back, /V receives the state
                            // name exactly as it was stored just above.
                            widget.FreeCondition = TeltanexQueue.RebuildActivity(widget.BuildToolbar);
                            dictionary[PdfNames.V] = new PdfCosName(widget.FreeCondition);
                        }
                        else
                        {
                            widget.FreeCondition = "/Off";
                        }
                        num++;
                    }
                }
                else
                {
                    // Unchecking only touches widgets that share this export value. /V is cleared
                    // only when it still names that widget's state, so a different sibling's on
                    // state in /V is kept.
                    int num2 = 0;
                    while (num2 < this.Field.Widgets.Count)
                    {
                        PdfCheckWidget widget2 = this.Field.Widgets[num2] as PdfCheckWidget;
                        if (widget2.ExportValue == this.ExportValue)
                        {
                            if (dictionary.JoinForm("/V", "") == widget2.FreeCondition)
                            {
                                dictionary[PdfNames.V] = PdfNames.Off;
                            }
                            widget2.FreeCondition = "/Off";
                        }
                        num2++;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the checked state normal appearance.
        /// </summary>
        /// <value>
        /// The checked state normal appearance.
        /// </value>
        public PdfAnnotationAppearance CheckedStateNormalAppearance
        {
            // Returns the inherited appearance field, which holds the checked normal appearance.
            get { return this.appearance; }
            set
            {
                // Assigning the same reference again does nothing. A new value is stored in /AP /N
                // under the current state name, and null removes that entry.
                if (this.appearance != value)
                {
                    this.appearance = value;
                    // The state name is taken at assignment time, so a later change of the export
                    // value relies on the ExportValue setter to rename the key.
                    this.SetAppearanceStream("/N", this.BuildToolbar, this.appearance);
                }
            }
        }

        /// <summary>
        /// Gets or sets the unchecked state normal appearance.
        /// </summary>
        /// <value>
        /// The unchecked state normal appearance.
        /// </value>
        public PdfAnnotationAppearance UncheckedStateNormalAppearance
        {
            get { return this.uncheckedNormalAppearance; }
            set
            {
                if (this.uncheckedNormalAppearance != value)
                {
                    this.uncheckedNormalAppearance = value;
                    // The unchecked appearances always use the fixed key "/Off", whatever the
                    // export value is.
                    this.SetAppearanceStream("/N", "/Off", this.uncheckedNormalAppearance);
                }
            }
        }

        /// <summary>
        /// Gets or sets the checked state rollover appearance.
        /// </summary>
        /// <value>
        /// The checked state rollover appearance.
        /// </value>
        public PdfAnnotationAppearance CheckedStateRolloverAppearance
        {
            get { return this.checkedRolloverAppearance; }
            set
            {
                if (this.checkedRolloverAppearance != value)
                {
                    this.checkedRolloverAppearance = value;
                    this.SetAppearanceStream("/R", this.BuildToolbar, this.checkedRolloverAppearance);
                }
            }
        }

        /// <summary>
        /// Gets or sets the unchecked state rollover appearance.
        /// </summary>
        /// <value>
        /// The unchecked state rollover appearance.
        /// </value>
        public PdfAnnotationAppearance UncheckedStateRolloverAppearance
        {
            get { return this.uncheckedRolloverAppearance; }
            set
            {
                if (this.uncheckedRolloverAppearance != value)
                {
                    this.uncheckedRolloverAppearance = value;
                    this.SetAppearanceStream("/R", "/Off", this.uncheckedRolloverAppearance);
                }
            }
        }

        /// <summary>
        /// Gets or sets the checked state down appearance.
        /// </summary>
        /// <value>
        /// The checked state down appearance.
        /// </value>
        public PdfAnnotationAppearance CheckedStateDownAppearance
        {
            get { return this.checkedDownAppearance; }
            set
            {
                if (this.checkedDownAppearance != value)
                {
                    this.checkedDownAppearance = value;
                    this.SetAppearanceStream("/D", this.BuildToolbar, this.checkedDownAppearance);
                }
            }
        }

        /// <summary>
        /// Gets or sets the unchecked state down appearance.
        /// </summary>
        /// <value>
        /// The unchecked state down appearance.
        /// </value>
        public PdfAnnotationAppearance UncheckedStateDownAppearance
        {
            get { return this.uncheckedDownAppearance; }
            set
            {
                if (this.uncheckedDownAppearance != value)
                {
                    this.uncheckedDownAppearance = value;
                    this.SetAppearanceStream("/D", "/Off", this.uncheckedDownAppearance);
                }
            }
        }

        /// <summary>
        /// With a non-null appearance, this creates /AP and the sub-dictionary for appearanceKey as
        /// needed and stores the appearance's stream under stateName. With null, SaveConfig is
        /// called with stateName, and when the sub-dictionary is left with no entries,
        /// appearanceKey itself is passed to SaveConfig on /AP.
        /// </summary>
        private void SetAppearanceStream(string appearanceKey, string stateName, PdfAnnotationAppearance stateAppearance)
        {
            if (stateAppearance != null)
            {
                PdfCosDictionary d = this.UpdateQueue[PdfNames.AP] as PdfCosDictionary;
                if (d == null)
                {
                    d = new PdfCosDictionary();
                    this.UpdateQueue[PdfNames.AP] = d;
                }
                PdfCosDictionary d2 = d[appearanceKey] as PdfCosDictionary;
                if (d2 == null)
                {
                    d2 = new PdfCosDictionary();
                    d[appearanceKey] = d2;
                }
                d2[stateName] = stateAppearance.ContentStreamContainer;
            }
            else
            {
                PdfCosDictionary d3 = this.UpdateQueue[PdfNames.AP] as PdfCosDictionary;
                if (d3 != null)
                {
                    PdfCosDictionary d4 = d3[appearanceKey] as PdfCosDictionary;
                    if (d4 != null)
                    {
                        d4.SaveConfig(stateName);
                        if (d4.Count == 0)
                        {
                            d3.SaveConfig(appearanceKey);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Wraps existing /AP streams in appearance objects. In each of /N, /R and /D, the /Off
        /// entry becomes the unchecked appearance and any other key becomes the checked one. If
        /// several non-Off keys exist, the last one enumerated wins. Entries that are not streams
        /// are skipped, and IncreaseAssistant is set to false on each loaded container.
        /// </summary>
        internal override void RebuildDeployment()
        {
            PdfCosDictionary d = this.UpdateQueue[PdfNames.AP] as PdfCosDictionary;
            if (d != null)
            {
                PdfCosDictionary d2 = d[PdfNames.N] as PdfCosDictionary;
                if (d2 != null)
                {
                    foreach (string str in d2.Keys)
                    {
                        if (str == "/Off")
                        {
                            PdfCosStream stream = d2[str] as PdfCosStream;
                            if (stream != null)
                            {
                                this.uncheckedNormalAppearance = new PdfAnnotationAppearance(stream);
                                this.uncheckedNormalAppearance.ContentStreamContainer.IncreaseAssistant = false;
                            }
                        }
                        else
                        {
                            PdfCosStream stream2 = d2[str] as PdfCosStream;
                            if (stream2 != null)
                            {
                                this.appearance = new PdfAnnotationAppearance(stream2);
                                this.appearance.ContentStreamContainer.IncreaseAssistant = false;
                            }
                        }
                    }
                }
                PdfCosDictionary d3 = d[PdfNames.R] as PdfCosDictionary;
                if (d3 != null)
                {
                    foreach (string str2 in d3.Keys)
                    {
                        if (str2 == "/Off")
                        {
                            PdfCosStream stream3 = d3[str2] as PdfCosStream;
                            if (stream3 != null)
                            {
                                this.uncheckedRolloverAppearance = new PdfAnnotationAppearance(stream3);
                                this.uncheckedRolloverAppearance.ContentStreamContainer.IncreaseAssistant = false;
                            }
                        }
                        else
                        {
                            PdfCosStream stream4 = d3[str2] as PdfCosStream;
                            if (stream4 != null)
                            {
                                this.checkedRolloverAppearance = new PdfAnnotationAppearance(stream4);
                                this.checkedRolloverAppearance.ContentStreamContainer.IncreaseAssistant = false;
                            }
                        }
                    }
                }
                PdfCosDictionary d4 = d[PdfNames.D] as PdfCosDictionary;
                if (d4 != null)
                {
                    foreach (string str3 in d4.Keys)
                    {
                        if (str3 == "/Off")
                        {
                            PdfCosStream stream5 = d4[str3] as PdfCosStream;
                            if (stream5 != null)
                            {
                                this.uncheckedDownAppearance = new PdfAnnotationAppearance(stream5);
                                this.uncheckedDownAppearance.ContentStreamContainer.IncreaseAssistant = false;
                            }
                        }
                        else
                        {
                            PdfCosStream stream6 = d4[str3] as PdfCosStream;
                            if (stream6 != null)
                            {
                                this.checkedDownAppearance = new PdfAnnotationAppearance(stream6);
                                this.checkedDownAppearance.ContentStreamContainer.IncreaseAssistant = false;
                            }
                        }
                    }
                }
            }
        }

        internal override void CleanContext(bool regenerate)
        {
            // When the ToggleView flag of the widget rectangle is set, nothing is regenerated and
            // the existing appearances stay.
            if (this.AllocateView.ToggleView)
            {
                return;
            }
            PdfStandardRectangle rectangle = this.AllocateView;
            int rotation = this.Rotation;
            double width = rectangle.Width;
            double height = rectangle.Height;
            // For quarter-turn rotations the box is drawn with width and height swapped. For
            // example, a 20 by 10 widget rotated 90 gets 10 by 20 appearance streams.
            if ((((rotation == 90) || (rotation == 270)) || ((rotation == -90) || (rotation == -270))))
            {
                double num3 = width;
                width = height;
                height = num3;
            }
            // The property setter stores the new stream in /AP /N under the checked state name
            // before it is drawn into. The matrix from ExitAssistant is then set on that stream.
            this.CheckedStateNormalAppearance = new PdfAnnotationAppearance(width, height);
            this.CheckedStateNormalAppearance.Graphics.CloseConnection();
            PdfCosArray array = this.ExitAssistant();
            this.appearance.ContentStreamContainer[PdfNames.Matrix] = array;
            this.DrawAppearance(this.appearance, "/N", true);
            // The unchecked normal appearance shares the same matrix array and is drawn without a
            // mark. Rollover and down appearances are not regenerated here.
            this.UncheckedStateNormalAppearance = new PdfAnnotationAppearance(width, height);
            this.UncheckedStateNormalAppearance.Graphics.CloseConnection();
            this.uncheckedNormalAppearance.ContentStreamContainer[PdfNames.Matrix] = array;
            this.DrawAppearance(this.uncheckedNormalAppearance, "/N", false);
            this.hasStandardAppearance = true;
        }

        /// <summary>
        /// Runs ProcessDirectory on the target, then gets four margins from SaveConfig, passing
        /// true only for the "/D" key. It optionally draws the mark inside those margins and
        /// finally calls CompressAndClose on the graphics. The mark must be drawn before that
        /// closing call.
        /// </summary>
        private void DrawAppearance(PdfAnnotationAppearance target, string appearanceKey, bool drawMark)
        {
            this.ProcessDirectory(target);
            double[] dArray = this.SaveConfig(target, appearanceKey == "/D");
            if (drawMark)
            {
                this.DrawCheckMark(target, dArray);
            }
            target.Graphics.CompressAndClose();
        }

        private void DrawCheckMark(PdfAnnotationAppearance target, double[] margins)
        {
            // The mark area is the target box inset by the margins plus 2 on each side, given as
            // left, bottom, right and top. For example, a 20 by 20 target with all margins 1 gives
            // the rectangle (3, 3, 17, 17).
            PdfStandardRectangle rectangle = new PdfStandardRectangle(margins[0] + 2.0, margins[1] + 2.0, (target.Width - margins[2]) - 2.0, (target.Height - margins[3]) - 2.0);
            PdfColor textColor = this.TextColor;
            // Without a text color, no mark is drawn at all. With one, its components are written
            // into doubleBuffer, and num is passed on as the component count for the color calls.
            if (textColor != null)
            {
                int num = textColor.UncheckAssembly(this.doubleBuffer, 0x0);
                SolutionCollection.PublishReference(target.Graphics.Allocate.InternalStream, textColor.ColorSpace.ShowPlugin);
                SolutionCollection.ClearPlugin(target.Graphics.Allocate.InternalStream, textColor.ColorSpace, this.doubleBuffer, 0x0, num);
                SolutionCollection.DisconnectBookmark(target.Graphics.Allocate.InternalStream, textColor.ColorSpace.ShowPlugin);
                SolutionCollection.CloneProcess(target.Graphics.Allocate.InternalStream, textColor.ColorSpace, this.doubleBuffer, 0x0, num);
                // Unknown style sets the color but falls through the switch, so no mark is drawn.
                switch (this.CheckStyle)
                {
                    case PdfCheckStyle.Check:
                        {
                            // The four six-number calls follow the a b c d e f layout of a PDF
                            // matrix: a move to (LLX, URY), a scale taken from the rectangle size,
                            // a fixed shift and a y flip. Together they fit the fixed path that
                            // follows into the rectangle.
                            SolutionCollection.ShowPlugin(target.Graphics.Allocate.InternalStream, 1.0, 0.0, 0.0, 1.0, rectangle.LLX, rectangle.URY);
                            SolutionCollection.ShowPlugin(target.Graphics.Allocate.InternalStream, rectangle.Width / 11.83, 0.0, 0.0, rectangle.Height / 11.426, 0.0, 0.0);
                            SolutionCollection.ShowPlugin(target.Graphics.Allocate.InternalStream, 1.0, 0.0, 0.0, 1.0, -1.3007813, 1.4000387);
                            SolutionCollection.ShowPlugin(target.Graphics.Allocate.InternalStream, 1.0, 0.0, 0.0, -1.0, 0.0, 0.0);
                            string data = "12.867188 1.4000387 m 13.130859 1.85707 l 11.414063 3.0699606 9.8232422 4.6051168 8.3583984 6.4625387 c 6.8935547 8.3199606 5.8359375 10.139297 5.1855469 11.920547 c 4.7988281 12.175429 l 4.4648438 12.392226 4.1777344 12.609023 3.9375 12.82582 c 3.8964844 12.614882 3.7822266 12.275039 3.5947266 11.806289 c 3.3925781 11.305312 l 2.953125 10.221328 2.5825195 9.4640036 2.2807617 9.0333395 c 1.9790039 8.6026754 1.6523438 8.3697653 1.3007813 8.334609 c 1.7753906 7.9010153 2.1884766 7.6842184 2.5400391 7.6842184 c 3.0263672 7.6842184 3.5595703 8.3375387 4.1396484 9.6441793 c 4.4560547 10.347304 l 5.4931641 8.4898825 6.7456055 6.778945 8.2133789 5.2144918 c 9.6811523 3.6500387 11.232422 2.3785543 12.867188 1.4000387 c f ";
                            ControlFactory.UnregisterClient(target.Graphics.Allocate.InternalStream, data);
                            return;
                        }
                    case PdfCheckStyle.Circle:
                        {
                            SolutionCollection.IncreaseAssistant(target.Graphics.Allocate.InternalStream, rectangle.LLX, rectangle.LLY, rectangle.Width, rectangle.Height, 0.0);
                            SolutionCollection.InsertCommand(target.Graphics.Allocate.InternalStream);
                            return;
                        }
                    case PdfCheckStyle.Cross:
                        {
                            SolutionCollection.UnregisterStub(target.Graphics.Allocate.InternalStream, 1.0);
                            // The two calls join opposite corners: lower-left to upper-right, then
                            // upper-left to lower-right.
                            SolutionCollection.EditView(target.Graphics.Allocate.InternalStream, rectangle.LLX, rectangle.LLY, rectangle.URX, rectangle.URY);
                            SolutionCollection.EditView(target.Graphics.Allocate.InternalStream, rectangle.LLX, rectangle.URY, rectangle.URX, rectangle.LLY);
                            SolutionCollection.SortWindow(target.Graphics.Allocate.InternalStream);
                            return;
                        }
                    case PdfCheckStyle.Diamond:
                        {
                            // The four points are the midpoints of the left, top, right and bottom
                            // edges. For the rectangle (3, 3, 17, 17) they are (3,10), (10,17),
                            // (17,10) and (10,3).
                            SolutionCollection.ConnectDrive(target.Graphics.Allocate.InternalStream, rectangle.LLX, rectangle.LLY + (rectangle.Height / 2.0));
                            SolutionCollection.BatchBuildDatabase(target.Graphics.Allocate.InternalStream, rectangle.LLX + (rectangle.Width / 2.0), rectangle.URY);
                            SolutionCollection.BatchBuildDatabase(target.Graphics.Allocate.InternalStream, rectangle.URX, rectangle.LLY + (rectangle.Height / 2.0));
                            SolutionCollection.BatchBuildDatabase(target.Graphics.Allocate.InternalStream, rectangle.LLX + (rectangle.Width / 2.0), rectangle.LLY);
                            SolutionCollection.InsertCommand(target.Graphics.Allocate.InternalStream);
                            return;
                        }
                    case PdfCheckStyle.Square:
                        {
                            SolutionCollection.CheckEditor(target.Graphics.Allocate.InternalStream, rectangle.LLX, rectangle.LLY, rectangle.Width, rectangle.Height, 0.0);
                            SolutionCollection.InsertCommand(target.Graphics.Allocate.InternalStream);
                            return;
                        }
                    case PdfCheckStyle.Star:
                        {
                            // Same matrix sequence as the Check case, with the scale and shift set
                            // for the star path below.
                            SolutionCollection.ShowPlugin(target.Graphics.Allocate.InternalStream, 1.0, 0.0, 0.0, 1.0, rectangle.LLX, rectangle.URY);
                            SolutionCollection.ShowPlugin(target.Graphics.Allocate.InternalStream, rectangle.Width / 11.9, 0.0, 0.0, rectangle.Height / 11.324, 0.0, 0.0);
                            SolutionCollection.ShowPlugin(target.Graphics.Allocate.InternalStream, 1.0, 0.0, 0.0, 1.0, -1.7688802, 3.052578);
                            SolutionCollection.ShowPlugin(target.Graphics.Allocate.InternalStream, 1.0, 0.0, 0.0, -1.0, 0.0, 0.0);
                            string data2 = "7.71875 3.052578 m 9.1236982 7.3774481 l 13.66862 7.3774481 l 9.9954424 10.051928 l 11.400391 14.376797 l 7.71875 11.702318 l 4.0371094 14.376797 l 5.4420571 10.051928 l 1.7688802 7.3774481 l 6.3138022 7.3774481 l f";
                            ControlFactory.UnregisterClient(target.Graphics.Allocate.InternalStream, data2);
                            return;
                        }
                }
            }
        }

        /// <summary>
        /// Falls back to a ZapfDingbats font entry when no font is given. In a PDF
        /// default-appearance string, a font size of 0 means the size is chosen automatically.
        /// </summary>
        internal override string HideIcon(PdfFont font, string value, PdfColor color)
        {
            string str = base.HideIcon(font, value, color);
            if (font == null)
            {
                str = "/ZapfDingbats 0 Tf " + str;
            }
            return str;
        }
    }
}
