/*
 * Reads a form-data stream into plain field records and annotations, and defines two form types
 * that keep their state mirrored in the underlying PDF object dictionaries. A DialogFactory is
 * built only through FindComponent, which parses the stream with QueueList, flattens the Fields
 * tree into StoreScope records, and collects annotations and an info string. The stream passed in
 * is disposed only when a non-empty file name was given. PdfCalculatedFieldCollection keeps the
 * form's CO array in step with its own list, and PdfCheckBoxField reads and writes its value
 * through its check box widgets and imports values from StoreScope records.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Collections.ObjectModel;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Forms;

namespace MivaFen.Win
{
    /// <summary>
    /// One imported leaf field: its full name, either a single value or an array of values, and six
    /// flag numbers read from the field dictionary.
    /// </summary>
    internal class StoreScope
    {
        internal StoreScope()
        {
        }

        internal string ReduceGroup
        {
            get { return fieldName; }
            set { fieldName = value; }
        }
        internal string BatchBuildDatabase
        {
            get { return fieldValue; }
            set { fieldValue = value; }
        }
        internal string[] OpenRegistry
        {
            get { return fieldValues; }
            set { fieldValues = value; }
        }
        internal long DisconnectFile
        {
            get { return fieldFlags; }
            set { fieldFlags = value; }
        }
        internal long AllocatePartition
        {
            get { return setFieldFlags; }
            set { setFieldFlags = value; }
        }
        internal long OrderEditor
        {
            get { return clearFieldFlags; }
            set { clearFieldFlags = value; }
        }
        internal long IncreaseSelection
        {
            get { return annotationFlags; }
            set { annotationFlags = value; }
        }
        internal long ConnectMemory
        {
            get { return setAnnotationFlags; }
            set { setAnnotationFlags = value; }
        }
        internal long ChangePlugin
        {
            get { return clearAnnotationFlags; }
            set { clearAnnotationFlags = value; }
        }
        internal PdfCosArray EditDatabase
        {
            get { return optionsArray; }
            set { optionsArray = value; }
        }

        private string fieldName = null;
        private string fieldValue = null;
        private string[] fieldValues = null;
        /// <summary>
        /// long.MaxValue is also the fallback OpenRegistry passes when reading each flag, so a
        /// record whose dictionary lacks a flag keeps this value.
        /// </summary>
        private long fieldFlags = long.MaxValue;
        private long setFieldFlags = long.MaxValue;
        private long clearFieldFlags = long.MaxValue;
        private long annotationFlags = long.MaxValue;
        private long setAnnotationFlags = long.MaxValue;
        private long clearAnnotationFlags = long.MaxValue;
        private PdfCosArray optionsArray = null;

    }


    internal class DirectorySet : List<StoreScope>
    {
        internal DirectorySet()
            : base()
        {

        }
    }


    /// <summary>
    /// Holds what one parse of a form-data stream produced: the source file name, the flattened
    /// leaf fields, the annotations and the info text.
    /// </summary>
    internal class DialogFactory
    {
        private string fileName;
        private DirectorySet fields;
        private List<MivaFen.Annotations.PdfAnnotation> annotations;
        private string infoText;

        /// <summary>
        /// Protected, so instances are created only through the static FindComponent overloads,
        /// which fill the object by parsing.
        /// </summary>
        protected DialogFactory()
            : base()
        {
            fileName = "";
            fields = new DirectorySet();
            annotations = new List<MivaFen.Annotations.PdfAnnotation>();
        }

        internal string SelectSolution
        {
            get { return fileName; }
            set { fileName = value; }
        }
        internal DirectorySet DisconnectMemory
        {
            get { return fields; }
        }
        internal List<MivaFen.Annotations.PdfAnnotation> GenerateToolbar
        {
            get { return annotations; }
        }
        internal string FindTemplate
        {
            get { return infoText; }
        }

        /// <summary>
        /// Opens the file read-only while letting other readers share it; because the name passed
        /// on is non-empty, the stream is disposed once parsing finishes.
        /// </summary>
        public static DialogFactory SelectDisk(string fileName)
        {
            FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
            return FindComponent(fileName, fileStream);
        }

        /// <summary>
        /// An empty file name makes the parse leave the stream open, so the caller keeps ownership
        /// of it and must dispose it.
        /// </summary>
        internal static DialogFactory FindComponent(Stream stream)
        {
            return FindComponent("", stream);
        }
       
        /// <summary>
        /// The name is stored before parsing because BatchBuildDatabase checks it to decide whether
        /// to dispose the stream; parse exceptions reach the caller unchanged.
        /// </summary>
        internal static DialogFactory FindComponent(string fileName, Stream stream)
        {
            DialogFactory factory = new DialogFactory();
            factory.SelectSolution = fileName;
            try
            {
                factory.BatchBuildDatabase(stream);
            }
            catch
            {
                throw;
            }
            finally
            {
                if (fileName != null)
                {
                    factory.ReduceGroup();
                }
            }
            return factory;
        }
      
        internal void ReduceGroup()
        {

        }

        /// <summary>
        /// Parsing starts at the stream's current position rather than at zero, so data embedded
        /// after other content can be read, and the parser calls run in this sequence before the
        /// root dictionary is read.
        /// </summary>
        private void BatchBuildDatabase(Stream stream)
        {
            long startPosition = stream.Position;
            QueueList parser = new QueueList(stream);
            bool headerFound = parser.ShowSelection(startPosition);
            parser.SortControl();
            parser.ToggleStream();
            parser.RebuildResource();
            // Without a dictionary under this key, the field list and annotation list stay empty
            // and infoText stays null.
            PdfCosDictionary fdfDictionary = parser.PrintAddin[PdfNames.FDF] as PdfCosDictionary;
            if (fdfDictionary != null)
            {
                PdfCosArray fieldsArray = fdfDictionary[PdfNames.Fields] as PdfCosArray;
                if (fieldsArray != null)
                {
                    OpenRegistry(fieldsArray, "", fields);
                }
                PdfCosArray annotationsArray = fdfDictionary[PdfNames.Annots] as PdfCosArray;
                if (annotationsArray != null)
                {
                    // Entries that are not dictionaries are skipped, so the annotation list can be
                    // shorter than the array.
                    for (int i = 0; i < annotationsArray.Length; i++)
                    {
                        PdfCosDictionary annotationDictionary = annotationsArray[i] as PdfCosDictionary;
                        if (annotationDictionary != null)
                        {
                            MivaFen.Annotations.PdfAnnotation annotation = MivaFen.Annotations.PdfAnnotation.FreeOptions(annotationDictionary);
                            annotations.Add(annotation);
                        }
                    }
                }
                // Falls back to an empty string when the key is absent, so infoText is null only
                // when no dictionary was found.
                infoText = fdfDictionary.ClearEditor(ActivatorEditor.ConnectActivity(648), "");
            }
            // Ownership rule: a stream opened from a named file is disposed here, while one
            // supplied with an empty name is left to its caller.
            if (this.fileName != "")
            {
                stream.Dispose();
            }
        }

        /// <summary>
        /// Walks the field tree depth-first and adds only leaf fields to fieldList, each under its
        /// full name. For example, parent "a" with kid "b" yields "a", then the separator string,
        /// then "b"; top-level fields keep their own name because parentName is empty.
        /// </summary>
        internal void OpenRegistry(PdfCosArray fieldsArray, string parentName, DirectorySet fieldList)
        {
            for (int i = 0; i < fieldsArray.Length; i++)
            {
                PdfCosDictionary fieldDictionary = fieldsArray[i] as PdfCosDictionary;
                string name = fieldDictionary.ClearEditor(ActivatorEditor.ConnectActivity(23575), "");
                if (parentName != "")
                {
                    name = parentName + ActivatorEditor.ConnectActivity(25428) + name;
                }
                PdfCosArray kids = fieldDictionary[PdfNames.Kids] as PdfCosArray;
                // A node whose Kids array is empty counts as a leaf and gets its own record.
                if (kids != null && kids.Length > 0)
                {
                    OpenRegistry(kids, name, fieldList);
                }
                else
                {
                    StoreScope field = new StoreScope();
                    field.ReduceGroup = name;
                    // An array V fills the value array and leaves the single value null; otherwise
                    // the single value is set, defaulting to an empty string.
                    PdfCosArray values = fieldDictionary[PdfNames.V] as PdfCosArray;
                    if (values != null)
                    {
                        field.OpenRegistry = new string[values.Length];
                        for (int j = 0; j < values.Length; j++)
                        {
                            field.OpenRegistry[j] = values[j].ToString();
                        }
                    }
                    else
                    {
                        field.BatchBuildDatabase = fieldDictionary.GetKeyValueAsString(PdfNames.V, "");
                    }
                    // The field flags and their set/clear variants, then the annotation flags and
                    // their set/clear variants, each defaulting to long.MaxValue when absent.
                    field.DisconnectFile = fieldDictionary.DeleteToolbox(PdfNames.Ff, long.MaxValue);
                    field.AllocatePartition = fieldDictionary.DeleteToolbox(PdfNames.SetFf, long.MaxValue);
                    field.OrderEditor = fieldDictionary.DeleteToolbox(PdfNames.ClrFf, long.MaxValue);
                    field.IncreaseSelection = fieldDictionary.DeleteToolbox(PdfNames.F, long.MaxValue);
                    field.ConnectMemory = fieldDictionary.DeleteToolbox(PdfNames.SetF, long.MaxValue);
                    field.ChangePlugin = fieldDictionary.DeleteToolbox(PdfNames.ClrF, long.MaxValue);
                    fieldList.Add(field);
                }
            }
        }
    }
}

namespace MivaFen.Forms
{
    /// <summary>
    /// Represents collection of form fields that are used to calculate new CO fields values.
    /// </summary>
    public class PdfCalculatedFieldCollection : Collection<PdfField>
    {
        /// <summary>
        /// The form whose dictionary holds the CO array that this list mirrors entry for entry.
        /// </summary>
        private PdfForm form;

        /// <summary>
        /// Creates an empty CO array up front, so that later edits find one to update.
        /// </summary>
        internal PdfCalculatedFieldCollection(PdfForm form)
        {
            this.form = form;
            if (form != null)
            {
                PdfCosArray calculationOrder = form.CosDictionary[PdfNames.CO] as PdfCosArray;
                if (calculationOrder == null)
                {
                    calculationOrder = new PdfCosArray();
                    form.CosDictionary[PdfNames.CO] = calculationOrder;
                }
            }
        }

        /// <summary>
        /// A field already in the list is ignored, so it appears once; otherwise it is inserted at
        /// the same index in both the list and the CO array, which stores the field's dictionary.
        /// </summary>
        protected override void InsertItem(int index, PdfField newItem)
        {
            int existingIndex = IndexOf(newItem);
            if (existingIndex == -1)
            {
                PdfCosArray calculationOrder = form.CosDictionary[PdfNames.CO] as PdfCosArray;
                if (calculationOrder == null)
                {
                    calculationOrder = new PdfCosArray();
                    form.CosDictionary[PdfNames.CO] = calculationOrder;
                }
                base.InsertItem(index, newItem);
                calculationOrder.Insert(index, newItem.IncreaseSelection);
            }
        }

        /// <summary>
        /// Replaces the entry at index in both places, keeping list position i and CO position i
        /// for the same field.
        /// </summary>
        protected override void SetItem(int index, PdfField newItem)
        {
            base.SetItem(index, newItem);
            PdfCosArray calculationOrder = form.CosDictionary[PdfNames.CO] as PdfCosArray;
            if (calculationOrder == null)
            {
                calculationOrder = new PdfCosArray();
                form.CosDictionary[PdfNames.CO] = calculationOrder;
            }
            calculationOrder[index] = newItem.IncreaseSelection;
        }

        /// <summary>
        /// Removes the same index from the CO array so that both stay aligned.
        /// </summary>
        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            PdfCosArray calculationOrder = form.CosDictionary[PdfNames.CO] as PdfCosArray;
            calculationOrder.RemoveAt(index);
        }

        /// <summary>
        /// Drops the CO entry from the form dictionary entirely; a later insert recreates an empty
        /// array before adding.
        /// </summary>
        protected override void ClearItems()
        {
            form.CosDictionary[PdfNames.CO] = null;
            base.ClearItems();
        }
    }

    public class PdfCheckBoxField : PdfField
    {
        /// <summary>
        /// Creates new instance of check box field.
        /// </summary>
        public PdfCheckBoxField(string name)
            : base(name)
        {
            FindSolution(name);

            // The field and its single widget share one dictionary here, so field keys (FT, V, T)
            // and widget keys (Type, Subtype, Rect, AS, AP) go into the same object.
            Type = PdfFieldType.CheckBox;

            IncreaseSelection[PdfNames.FT] = PdfNames.Btn;
            IncreaseSelection[PdfNames.Type] = PdfNames.Annot;
            IncreaseSelection[PdfNames.Subtype] = PdfNames.Widget;
            IncreaseSelection[PdfNames.H] = PdfNames.I;
            IncreaseSelection[PdfNames.AS] = PdfNames.Off;
            IncreaseSelection[PdfNames.V] = PdfNames.Off;
            IncreaseSelection[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 });
            // Annotation flag 4 is the PDF print flag, so the widget is printed; the rectangle is
            // a 1 by 1 placeholder.
            IncreaseSelection[PdfNames.F] = new PdfCosNumber(4);
            IncreaseSelection[PdfNames.T] = new PdfCosString(name);
            PdfCosDictionary borderStyle = new PdfCosDictionary();
            borderStyle[PdfNames.S] = PdfNames.S;
            borderStyle[PdfNames.W] = new PdfCosNumber(1);
            IncreaseSelection[PdfNames.BS] = borderStyle;

            // The normal appearance lists a Yes state with a null stream, so Yes is the on-state
            // name before real appearances are assigned below.
            PdfCosDictionary normalAppearance = new PdfCosDictionary();
            normalAppearance[PdfNames.Yes] = PdfCosNull.OrderStream;
            PdfCosDictionary appearance = new PdfCosDictionary();
            appearance[PdfNames.N] = normalAppearance;
            IncreaseSelection[PdfNames.AP] = appearance;

            ConnectMemory = MivaFen.Win.StubDictionary.GenerateToolbar(IncreaseSelection);

            // After this call the code relies on a first widget existing, which it styles with
            // 10-point Helvetica in black and 1 by 1 appearances matching the placeholder
            // rectangle.
            RemoveAssistant(true);
            Widgets[0].Font = new MivaFen.Graphics.PdfStandardFont(MivaFen.Graphics.PdfStandardFontFace.Helvetica, 10);
            Widgets[0].TextColor = new MivaFen.Graphics.PdfRgbColor(0, 0, 0);
            ((PdfCheckBoxWidget)Widgets[0]).CheckedStateNormalAppearance = new MivaFen.Annotations.PdfAnnotationAppearance(1, 1);
            ((PdfCheckBoxWidget)Widgets[0]).UncheckedStateNormalAppearance = new MivaFen.Annotations.PdfAnnotationAppearance(1, 1);
        }

        /// <summary>
        /// Wraps an existing dictionary loaded from a document; the name and the derived value are
        /// set only when assignName is true, and widgetOption is passed on to widget creation.
        /// </summary>
        internal PdfCheckBoxField(string fieldName, PdfCosDictionary fieldDictionary, bool assignName, bool widgetOption)
            : base(fieldName)
        {
            Type = PdfFieldType.CheckBox;
            IncreaseSelection = fieldDictionary;
            if (assignName)
            {
                name = fieldName;
                ConnectMemory = MivaFen.Win.StubDictionary.GenerateToolbar(IncreaseSelection);
            }

            RemoveAssistant(widgetOption);
        }

        #region Properties

        /// <summary>
        /// Reading is true when any widget is checked; writing sets every widget to the same state.
        /// </summary>
        public bool Checked
        {
            get
            {
                bool isChecked = false;
                for (int i = 0; i < Widgets.Count; i++)
                {
                    PdfCheckBoxWidget widget = Widgets[i] as PdfCheckBoxWidget;
                    isChecked = isChecked || widget.Checked;
                }
                return isChecked;
            }
            set
            {
                for (int i = 0; i < Widgets.Count; i++)
                {
                    (Widgets[i] as PdfCheckBoxWidget).Checked = value;
                }
            }
        }

        #endregion Properties

        #region Methods


        /// <summary>
        /// The value is the export value of the first checked widget in widget order, or an empty
        /// string when none is checked.
        /// </summary>
        protected override object GetFieldValue()
        {
            for (int i = 0; i < Widgets.Count; i++)
            {
                PdfCheckBoxWidget widget = Widgets[i] as PdfCheckBoxWidget;
                if (widget.Checked)
                {
                    return widget.ExportValue;
                }
            }
            return "";
        }

        /// <summary>
        /// Null clears every widget and a bool sets or clears all of them. Any other value is
        /// matched by its string form: all widgets are cleared, then the first whose export value
        /// equals it is checked; for export values "A" and "Yes" and input "Yes", only the second
        /// is checked, and an unmatched value leaves all unchecked.
        /// </summary>
        protected override void SetFieldValue(object value)
        {
            if (value == null)
            {
                Checked = false;
                return;
            }

            if (value.GetType() == typeof(System.Boolean))
            {
                Checked = ((bool)value);
                return;
            }

            string exportValue = value.ToString();

            Checked = false;
            for (int i = 0; i < Widgets.Count; i++)
            {
                PdfCheckBoxWidget widget = Widgets[i] as PdfCheckBoxWidget;
                if (widget.ExportValue == exportValue)
                {
                    widget.Checked = true;
                    break;
                }
            }
        }

        /// <summary>
        /// Stores the default under DV as a PDF name, with null becoming an empty name; nothing is
        /// written when value is the same object as the current Value.
        /// </summary>
        protected override void SetFieldDefaultValue(object value)
        {
            if (value != Value)
            {
                string defaultValue = value != null ? value.ToString() : "";
                IncreaseSelection[PdfNames.DV] = new PdfCosName(defaultValue);
            }
        }

        /// <summary>
        /// ReadOnly is lifted around the assignment so the imported value can be applied, then
        /// restored before the base import runs. One leading character is dropped when the value
        /// starts with the string ConnectActivity(525) returns, and an empty value leaves the state
        /// unchanged.
        /// </summary>
        internal override void DisconnectFile(MivaFen.Win.StoreScope importedField)
        {
            bool readOnly = ReadOnly;
            ReadOnly = false;
            if (importedField.BatchBuildDatabase.Length > 0)
            {
                int startIndex = importedField.BatchBuildDatabase.StartsWith(MivaFen.Win.ActivatorEditor.ConnectActivity(525))? 1 : 0;
                Value = importedField.BatchBuildDatabase.Substring(startIndex);
            }
            ReadOnly = readOnly;
            base.DisconnectFile(importedField);
        }

        /// <summary>
        /// Same ReadOnly handling as the StoreScope import, but the value is taken as given with no
        /// prefix stripping.
        /// </summary>
        internal override void AllocatePartition(MivaFen.Win.ContextDesigner importedField)
        {
            bool readOnly = ReadOnly;
            ReadOnly = false;
            Value = importedField.DisconnectMemory;
            ReadOnly = readOnly;
        }

        #endregion Methods
    }


    /// <summary>
    /// Check box variant of the check widget, used by PdfCheckBoxField, whose getters and setters
    /// cast each widget to this type.
    /// </summary>
    public class PdfCheckBoxWidget : PdfCheckWidget
    {
        #region Constructors and Destructor

        /// <summary>
        /// Creates instance of check box widget.
        /// </summary>
        public PdfCheckBoxWidget()
        { }

        /// <summary>
        /// Builds the widget over an existing dictionary; loadAppearance is passed to the base
        /// constructor.
        /// </summary>
        internal PdfCheckBoxWidget(PdfCosDictionary widgetDictionary, bool loadAppearance)
            : base(widgetDictionary, loadAppearance)
        { }

        #endregion Constructors and Destructor
    }
}
