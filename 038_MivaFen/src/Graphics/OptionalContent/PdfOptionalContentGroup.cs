/*
 * Wraps one optional content group dictionary and reads and writes its name, default state and
 * usage hints directly in that dictionary. Each usage property walks from Usage to a
 * sub-dictionary and then to its state entry. It maps ON and OFF to the two explicit enum values
 * and anything else to the default value. Setting the default value clears the sub-dictionary
 * entry, while setting an explicit value creates Usage and the sub-dictionary when they are
 * missing. Locked lives only in a field and is not written to the dictionary.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics.OptionalContent
{
    /// <summary>
    /// Represents OptionalContentGroup. It is a Dictionary that represent a
    /// collection of graphics that can be made visible or invisible dynamically
    /// by users of a conforming reader.
    /// </summary>
    public class PdfOptionalContentGroup : PdfOptionalContentBase
    {
        /// <summary>
        /// Kept in memory only. Nothing in this class reads it from cosOc or writes it there, so
        /// wrappers built from an existing dictionary start as false.
        /// </summary>
        private bool locked;

        /// <summary>
        /// Initializes new instance of the class.
        /// </summary>
        public PdfOptionalContentGroup()
        {
            // A new group gets Type OCG and the default state On, written into its fresh
            // dictionary.
            this.cosOc[PdfNames.Type] = PdfNames.OCG;
            this.DefaultState = PdfOptionalContentGroupDefaultState.On;
            this.locked = false;
        }

        internal PdfOptionalContentGroup(PdfCosDictionary cosOC)
        {
            // Wraps an existing dictionary and writes nothing to it, so the getters report
            // whatever the dictionary already holds.
            this.cosOc = cosOC;
        }

        /// <summary>
        /// Gets or sets the name of the Optional Content Group.
        /// </summary>
        public string Name
        {
            get
            {
                return this.cosOc.AddDomain("Name", null);
            }
            set
            {
                // Null and empty both throw ArgumentNullException; any other value is stored as a
                // string object under Name.
                if (String.IsNullOrEmpty(value))
                    throw new ArgumentNullException("Name");
                this.cosOc[PdfNames.Name] = new PdfCosString(value);
            }
        }

        /// <summary>
        /// Gets or sets the default state of visibility of the OptionalContentGroup.
        /// </summary>
        public PdfOptionalContentGroupDefaultState DefaultState
        {
            get
            {
                PdfOptionalContentGroupDefaultState returnValue = PdfOptionalContentGroupDefaultState.None;
                // Reads the entry under PdfCustomNames.ViewState. Only ON and OFF are recognised;
                // a missing entry or any other name reads back as None.
                switch (this.cosOc.GetKeyValueAsString(PdfCustomNames.ViewState, ""))
                {
                    case "ON":
                        returnValue = PdfOptionalContentGroupDefaultState.On;
                        break;
                    case "OFF":
                        returnValue = PdfOptionalContentGroupDefaultState.Off;
                        break;
                }
                return returnValue;
            }
            set
            {
                // None is also written as a name rather than removing the entry. Out-of-range
                // values return without writing.
                switch (value)
                {
                    case PdfOptionalContentGroupDefaultState.On:
                        this.cosOc[PdfCustomNames.ViewState] = PdfNames.ON;
                        break;
                    case PdfOptionalContentGroupDefaultState.Off:
                        this.cosOc[PdfCustomNames.ViewState] = PdfNames.OFF;
                        break;
                    case PdfOptionalContentGroupDefaultState.None:
                        this.cosOc[PdfCustomNames.ViewState] = PdfNames.None;
                        break;
                    default:
                        return;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the OptionalContentGroup is marked as locked.
        /// </summary>
        public bool Locked
        {
            get
            {
                return locked;
            }
            set
            {
                locked = value;
            }
        }

        /// <summary>
        /// Gets or sets the Usage.View.ViewState visibility parameter of the OptionalContentGroup.
        /// This parameter contains hints about theusage of content, specifying the  
        /// intended state (ON or OFF) of the group  when the document is opened in 
        /// a viewer application.
        /// </summary>
        public PdfOptionalContentGroupVisibilityState VisibilityState
        {
            get
            {
                // The default applies when Usage, View or ViewState is absent, or when ViewState
                // holds neither ON nor OFF.
                PdfOptionalContentGroupVisibilityState returnValue = PdfOptionalContentGroupVisibilityState.VisibleWhenOn;
                PdfCosDictionary usage = this.cosOc[PdfNames.Usage] as PdfCosDictionary;
                if (usage != null)
                {
                    PdfCosDictionary view = usage[PdfNames.View] as PdfCosDictionary;
                    if (view != null)
                    {

                        string viewState = view.AddDomain("ViewState", "");
                        if (viewState == "ON")
                        {
                            returnValue = PdfOptionalContentGroupVisibilityState.AlwaysVisible;
                        }
                        else if (viewState == "OFF")
                        {
                            returnValue = PdfOptionalContentGroupVisibilityState.NeverVisible;
                        }
                    }
                }
                return returnValue;
            }
            set
            {
                // Comparing against the getter first turns any set that would not change the value
                // read back into a no-op. It also means usage is non-null in the VisibleWhenOn
                // branch: without Usage the getter already returns VisibleWhenOn, so that case
                // never gets this far.
                if (value != this.VisibilityState)
                {
                    PdfCosDictionary usage = this.cosOc[PdfNames.Usage] as PdfCosDictionary;
                    if (usage == null)
                    {
                        // Usage is created only for an explicit state, so setting the default
                        // never adds a Usage entry.
                        if (value == PdfOptionalContentGroupVisibilityState.AlwaysVisible ||
                            value == PdfOptionalContentGroupVisibilityState.NeverVisible)
                        {
                            usage = new PdfCosDictionary();
                            this.cosOc[PdfNames.Usage] = usage;
                        }
                    }
                    if (value == PdfOptionalContentGroupVisibilityState.VisibleWhenOn)
                    {
                        // Assigns null to View, so the getter reads VisibleWhenOn again. Usage
                        // itself is kept.
                        usage[PdfNames.View] = null;
                        return;
                    }
                    else
                    {
                        // An existing View is reused, so its other entries survive and only
                        // ViewState is overwritten; for example, AlwaysVisible writes ON and
                        // NeverVisible writes OFF.
                        PdfCosDictionary view = usage[PdfNames.View] as PdfCosDictionary;
                        if (view == null)
                        {
                            view = new PdfCosDictionary();
                            usage[PdfNames.View] = view;
                        }
                        view[PdfNames.ViewState] = (value == PdfOptionalContentGroupVisibilityState.AlwaysVisible) ? PdfNames.ON : PdfNames.OFF;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the Usage.Print.PrintState visibility parameter of the OptionalContentGroup.
        /// This parameter contains hints about the usage of content, specifying 
        /// the state (ON or OFF) of the group when printing the document.                
        /// </summary>
        public PdfOptionalContentGroupPrintState PrintState
        {
            get
            {
                // Same walk as VisibilityState, over Usage, Print and PrintState, with
                // PrintWhenVisible as the fallback.
                PdfOptionalContentGroupPrintState returnValue = PdfOptionalContentGroupPrintState.PrintWhenVisible;
                PdfCosDictionary usage = this.cosOc[PdfNames.Usage] as PdfCosDictionary;
                if (usage != null)
                {
                    PdfCosDictionary print = usage[PdfNames.Print] as PdfCosDictionary;
                    if (print != null)
                    {

                        string viewState = print.AddDomain("PrintState", "");
                        if (viewState == "ON")
                        {
                            returnValue = PdfOptionalContentGroupPrintState.AlwaysPrint;
                        }
                        else if (viewState == "OFF")
                        {
                            returnValue = PdfOptionalContentGroupPrintState.NeverPrint;
                        }
                    }
                }
                return returnValue;
            }
            set
            {
                // Same rules as the VisibilityState setter: no-op when unchanged, Usage created
                // only for AlwaysPrint or NeverPrint, and an existing Print dictionary reused.
                if (value != this.PrintState)
                {
                    PdfCosDictionary usage = this.cosOc[PdfNames.Usage] as PdfCosDictionary;
                    if (usage == null)
                    {
                        if (value == PdfOptionalContentGroupPrintState.AlwaysPrint ||
                            value == PdfOptionalContentGroupPrintState.NeverPrint)
                        {
                            usage = new PdfCosDictionary();
                            this.cosOc[PdfNames.Usage] = usage;
                        }
                    }
                    if (value == PdfOptionalContentGroupPrintState.PrintWhenVisible)
                    {
                        // Clearing Print makes the getter fall back to PrintWhenVisible.
                        usage[PdfNames.Print] = null;
                        return;
                    }
                    else
                    {
                        PdfCosDictionary print = usage[PdfNames.Print] as PdfCosDictionary;
                        if (print == null)
                        {
                            print = new PdfCosDictionary();
                            usage[PdfNames.Print] = print;
                        }
                        print[PdfNames.PrintState] = (value == PdfOptionalContentGroupPrintState.AlwaysPrint) ? PdfNames.ON : PdfNames.OFF;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the Usage.Export.ExportState visibility parameter of the OptionalContentGroup.
        /// This parameter contains hints about the usage of content, specifying 
        /// the state (ON or OFF) of the group when exporting the data.                
        /// </summary>
        public PdfOptionalContentGroupExportState ExportState
        {
            get
            {
                // Same walk over Usage, Export and ExportState, with ExportWhenVisible as the
                // fallback.
                PdfOptionalContentGroupExportState returnValue = PdfOptionalContentGroupExportState.ExportWhenVisible;
                PdfCosDictionary usage = this.cosOc[PdfNames.Usage] as PdfCosDictionary;
                if (usage != null)
                {
                    PdfCosDictionary export = usage[PdfNames.Export] as PdfCosDictionary;
                    if (export != null)
                    {

                        string viewState = export.AddDomain("ExportState", "");
                        if (viewState == "ON")
                        {
                            returnValue = PdfOptionalContentGroupExportState.AlwaysExport;
                        }
                        else if (viewState == "OFF")
                        {
                            returnValue = PdfOptionalContentGroupExportState.NeverExport;
                        }
                    }
                }
                return returnValue;
            }
            set
            {
                // Same rules as the other usage setters: no-op when unchanged, Usage created only
                // for AlwaysExport or NeverExport, and an existing Export dictionary reused.
                if (value != this.ExportState)
                {
                    PdfCosDictionary usage = this.cosOc[PdfNames.Usage] as PdfCosDictionary;
                    if (usage == null)
                    {
                        if (value == PdfOptionalContentGroupExportState.AlwaysExport ||
                            value == PdfOptionalContentGroupExportState.NeverExport)
                        {
                            usage = new PdfCosDictionary();
                            this.cosOc[PdfNames.Usage] = usage;
                        }
                    }
                    if (value == PdfOptionalContentGroupExportState.ExportWhenVisible)
                    {
                        // Clearing Export makes the getter fall back to ExportWhenVisible.
                        usage[PdfNames.Export] = null;
                        return;
                    }
                    else
                    {
                        PdfCosDictionary export = usage[PdfNames.Export] as PdfCosDictionary;
                        if (export == null)
                        {
                            export = new PdfCosDictionary();
                            usage[PdfNames.Export] = export;
                        }
                        export[PdfNames.ExportState] = (value == PdfOptionalContentGroupExportState.AlwaysExport) ? PdfNames.ON : PdfNames.OFF;
                    }
                }
            }
        }
    }
}
