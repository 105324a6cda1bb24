/*
 * Wraps one optional content group dictionary, held in the inherited cosOc field, and exposes its
 * entries as typed properties that read and write that dictionary directly. The group name and
 * default visibility live at the top level of the dictionary. The view, print and export states
 * share one Usage dictionary, each under its own sub-dictionary. Setters create Usage and a
 * sub-dictionary only when a non-default state is set, and clear the sub-entry when the default is
 * set back. Getters fall back to a default whenever an entry or dictionary is absent, so a bare
 * dictionary reads as the defaults.
 */
using System;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics.OptionalContent
{
    /// <summary>
    /// Represents a PDF optional content group (OCG).
    /// </summary>
    public class PdfOptionalContentGroup : PdfOptionalContentBase
    {
        /// <summary>
        /// Held only in this field and never written to cosOc, so it is not carried by the
        /// dictionary; groups built from an existing dictionary start with false.
        /// </summary>
        private bool isLocked;

        #region PdfOCG public properties

        /// <summary>
        /// Initializes an instance of the PdfOptionalContentGroup class.
        /// </summary>
        public PdfOptionalContentGroup()
        {
            // Marks the new dictionary as a group; the internal constructor does not set this and
            // relies on the dictionary it is given.
            cosOc[Core.PdfNames.Type] = Core.PdfNames.OCG;
            // Goes through the property setter, so a fresh group already carries an explicit ON
            // view state entry rather than relying on the getter's fallback.
            DefaultState = PdfOptionalContentGroupDefaultState.On;
            isLocked = false;
        }

        /// <summary>
        /// Adopts the given dictionary in place of the empty one the base constructor created, so
        /// later property changes edit that dictionary itself.
        /// </summary>
        internal PdfOptionalContentGroup(PdfCosDictionary cosDictionary)
        {
            cosOc = cosDictionary;
        }

        /// <summary>
        /// Gets or sets the name of the optional content group.
        /// This property is required.
        /// </summary>
        public string Name
        {
            get
            {
                return cosOc.ReplaceContext(Wp.SelectionResolver("PdfOptionalContentGroup_Name_Key_Name"), null);
            }
            set
            {
                // Empty strings are rejected as well as null, both with ArgumentNullException.
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException(Wp.SelectionResolver("PdfOptionalContentGroup_Name_Set_ParameterMustBeNotNullException"));
                }
                cosOc[Core.PdfNames.Name] = new PdfCosString(value);
            }
        }

        /// <summary>
        /// Gets or sets the optional content group default visibility state when the document is opened.
        /// </summary>
        public PdfOptionalContentGroupDefaultState DefaultState
        {
            get
            {
                // Any stored value matching neither the ON nor the OFF string, including a missing
                // entry read as "", gives None.
                var result = PdfOptionalContentGroupDefaultState.None;
                var viewState = cosOc.GetKeyValueAsString(Core.PdfCustomNames.ViewState, "");
                if (viewState == Wp.SelectionResolver("PdfOptionalContentGroup_DefaultState_ViewState_ON"))
                {
                    result = PdfOptionalContentGroupDefaultState.On;
                }
                else if (viewState == Wp.SelectionResolver("PdfOptionalContentGroup_DefaultState_ViewState_OFF"))
                {
                    result = PdfOptionalContentGroupDefaultState.Off;
                }
                return result;
            }
            set
            {
                // Enum values outside these three cases match no branch and leave the dictionary
                // unchanged.
                switch (value)
                {
                    case PdfOptionalContentGroupDefaultState.On:
                        {
                            cosOc[Core.PdfCustomNames.ViewState] = Core.PdfNames.ON;
                            break;
                        }
                    case PdfOptionalContentGroupDefaultState.Off:
                        {
                            cosOc[Core.PdfCustomNames.ViewState] = Core.PdfNames.OFF;
                            break;
                        }
                    // None is stored as its own name rather than by removing the entry.
                    case PdfOptionalContentGroupDefaultState.None:
                        {
                            cosOc[Core.PdfCustomNames.ViewState] = Core.PdfNames.None;
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating if the optional content group is locked.
        /// Locked groups cannot be changed in viewer application.
        /// </summary>
        public bool Locked
        {
            get { return isLocked; }
            set { isLocked = value; }
        }

        /// <summary>
        /// Gets or sets view state of the optional content group.
        /// Set to PdfOptionalContentGroupVisibilityState.VisibleWhenOn removes view state from the optional content group.
        /// </summary>
        public PdfOptionalContentGroupVisibilityState VisibilityState
        {
            get
            {
                // VisibleWhenOn is the result whenever Usage, its View dictionary or a matching
                // state string is missing.
                var result = PdfOptionalContentGroupVisibilityState.VisibleWhenOn;
                var cosUsageDictionary = cosOc[Core.PdfNames.Usage] as PdfCosDictionary;
                if (cosUsageDictionary != null)
                {
                    var cosViewDictionary = cosUsageDictionary[Core.PdfNames.View] as PdfCosDictionary;
                    if (cosViewDictionary != null)
                    {
                        var viewState = cosViewDictionary.ReplaceContext(Wp.SelectionResolver("PdfOptionalContentGroup_VisibilityState_Key_ViewState"), "");
                        if (viewState == Wp.SelectionResolver("PdfOptionalContentGroup_DefaultState_ViewState_ON"))
                        {
                            result = PdfOptionalContentGroupVisibilityState.AlwaysVisible;
                        }
                        else if (viewState == Wp.SelectionResolver("PdfOptionalContentGroup_DefaultState_ViewState_OFF"))
                        {
                            result = PdfOptionalContentGroupVisibilityState.NeverVisible;
                        }
                    }
                }
                return result;
            }
            set
            {
                // Setting the current value again does nothing, so no empty Usage or View
                // dictionary is created. This check also guarantees that when VisibleWhenOn is
                // set, the current state is one of the other two, which the getter can only report
                // when Usage exists; cosUsageDictionary is therefore not null in the VisibleWhenOn
                // branch.
                if (value != VisibilityState)
                {
                    var cosUsageDictionary = cosOc[Core.PdfNames.Usage] as PdfCosDictionary;
                    // Usage is created only for the two explicit states; for example, setting
                    // NeverVisible on a new group creates Usage, then View, then writes OFF under
                    // the view state key.
                    if (cosUsageDictionary == null && (value == PdfOptionalContentGroupVisibilityState.AlwaysVisible || value == PdfOptionalContentGroupVisibilityState.NeverVisible))
                    {
                        cosUsageDictionary = new PdfCosDictionary();
                        cosOc[Core.PdfNames.Usage] = cosUsageDictionary;
                    }
                    if (value == PdfOptionalContentGroupVisibilityState.VisibleWhenOn)
                    {
                        // Going back to the default clears the View entry but keeps the Usage
                        // dictionary, which may still hold print or export settings.
                        cosUsageDictionary[Core.PdfNames.View] = null;
                    }
                    else
                    {
                        var cosViewDictionary = cosUsageDictionary[Core.PdfNames.View] as PdfCosDictionary;
                        // An existing View dictionary is reused so any other entries it holds are
                        // kept.
                        if (cosViewDictionary == null)
                        {
                            cosViewDictionary = new PdfCosDictionary();
                            cosUsageDictionary[Core.PdfNames.View] = cosViewDictionary;
                        }
                        // Only two values reach this line: AlwaysVisible maps to ON and
                        // NeverVisible to OFF.
                        cosViewDictionary[Core.PdfNames.ViewState] = value == PdfOptionalContentGroupVisibilityState.AlwaysVisible ? Core.PdfNames.ON : Core.PdfNames.OFF;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets print state of the optional content group.
        /// Set to PdfOptionalContentGroupPrintState.PrintWhenVisible removes print state from the optional content group.
        /// </summary>
        public PdfOptionalContentGroupPrintState PrintState
        {
            get
            {
                // Same fallback rule as VisibilityState: a missing Usage, Print dictionary or
                // unmatched string gives PrintWhenVisible.
                var result = PdfOptionalContentGroupPrintState.PrintWhenVisible;
                var cosUsageDictionary = cosOc[Core.PdfNames.Usage] as PdfCosDictionary;
                if (cosUsageDictionary != null)
                {
                    var cosPrintDictionary = cosUsageDictionary[Core.PdfNames.Print] as PdfCosDictionary;
                    if (cosPrintDictionary != null)
                    {
                        var viewState = cosPrintDictionary.ReplaceContext(Wp.SelectionResolver("PdfOptionalContentGroup_PrintState_Key_PrintState"), "");
                        if (viewState == Wp.SelectionResolver("PdfOptionalContentGroup_DefaultState_ViewState_ON"))
                        {
                            result = PdfOptionalContentGroupPrintState.AlwaysPrint;
                        }
                        else if (viewState == Wp.SelectionResolver("PdfOptionalContentGroup_DefaultState_ViewState_OFF"))
                        {
                            result = PdfOptionalContentGroupPrintState.NeverPrint;
                        }
                    }
                }
                return result;
            }
            set
            {
                // As with VisibilityState, an unchanged value is a no-op, and a differing
                // PrintWhenVisible implies Usage already exists.
                if (value != PrintState)
                {
                    var cosUsageDictionary = cosOc[Core.PdfNames.Usage] as PdfCosDictionary;
                    // Usage is created lazily and shared with the view and export settings, so it
                    // is only made when none exists yet.
                    if (cosUsageDictionary == null && (value == PdfOptionalContentGroupPrintState.AlwaysPrint || value == PdfOptionalContentGroupPrintState.NeverPrint))
                    {
                        cosUsageDictionary = new PdfCosDictionary();
                        cosOc[Core.PdfNames.Usage] = cosUsageDictionary;
                    }
                    // Clears only the Print entry; Usage itself and its other sub-dictionaries
                    // stay.
                    if (value == PdfOptionalContentGroupPrintState.PrintWhenVisible)
                    {
                        cosUsageDictionary[Core.PdfNames.Print] = null;
                    }
                    else
                    {
                        var cosPrintDictionary = cosUsageDictionary[Core.PdfNames.Print] as PdfCosDictionary;
                        if (cosPrintDictionary == null)
                        {
                            cosPrintDictionary = new PdfCosDictionary();
                            cosUsageDictionary[Core.PdfNames.Print] = cosPrintDictionary;
                        }
                        // AlwaysPrint writes ON and NeverPrint writes OFF into the existing or
                        // newly created Print dictionary.
                        cosPrintDictionary[Core.PdfNames.PrintState] = value == PdfOptionalContentGroupPrintState.AlwaysPrint ? Core.PdfNames.ON : Core.PdfNames.OFF;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets export state of the optional content group.
        /// Set to PdfOptionalContentGroupExportState.ExportWhenVisible removes export state from the optional content group.
        /// </summary>
        public PdfOptionalContentGroupExportState ExportState
        {
            get
            {
                // Defaults to ExportWhenVisible when Usage, the Export dictionary or a matching
                // state string is absent.
                var result = PdfOptionalContentGroupExportState.ExportWhenVisible;
                var cosUsageDictionary = cosOc[Core.PdfNames.Usage] as PdfCosDictionary;
                if (cosUsageDictionary != null)
                {
                    var cosExportDictionary = cosUsageDictionary[Core.PdfNames.Export] as PdfCosDictionary;
                    if (cosExportDictionary != null)
                    {
                        // Unlike the view and print getters, the key here is a literal string
                        // rather than one looked up through Wp.SelectionResolver.
                        var viewState = cosExportDictionary.ReplaceContext("ExportState", "");
                        if (viewState == Wp.SelectionResolver("PdfOptionalContentGroup_DefaultState_ViewState_ON"))
                        {
                            result = PdfOptionalContentGroupExportState.AlwaysExport;
                        }
                        else if (viewState == Wp.SelectionResolver("PdfOptionalContentGroup_DefaultState_ViewState_OFF"))
                        {
                            result = PdfOptionalContentGroupExportState.NeverExport;
                        }
                    }
                }
                return result;
            }
            set
            {
                // The comparison with the current value both skips redundant writes and ensures
                // Usage exists when ExportWhenVisible is set.
                if (value != ExportState)
                {
                    var cosUsageDictionary = cosOc[Core.PdfNames.Usage] as PdfCosDictionary;
                    if (cosUsageDictionary == null && (value == PdfOptionalContentGroupExportState.AlwaysExport || value == PdfOptionalContentGroupExportState.NeverExport))
                    {
                        cosUsageDictionary = new PdfCosDictionary();
                        cosOc[Core.PdfNames.Usage] = cosUsageDictionary;
                    }
                    // Restoring the default clears the Export entry and keeps Usage for the other
                    // states.
                    if (value == PdfOptionalContentGroupExportState.ExportWhenVisible)
                    {
                        cosUsageDictionary[Core.PdfNames.Export] = null;
                    }
                    else
                    {
                        var cosExportDictionary = cosUsageDictionary[Core.PdfNames.Export] as PdfCosDictionary;
                        if (cosExportDictionary == null)
                        {
                            cosExportDictionary = new PdfCosDictionary();
                            cosUsageDictionary[Core.PdfNames.Export] = cosExportDictionary;
                        }
                        // AlwaysExport writes ON and NeverExport writes OFF; the Export dictionary
                        // was created just above if it was missing.
                        cosExportDictionary[Core.PdfNames.ExportState] = value == PdfOptionalContentGroupExportState.AlwaysExport ? Core.PdfNames.ON : Core.PdfNames.OFF;
                    }
                }
            }
        }

        #endregion
    }
}
