/*
 * Wraps one optional content group dictionary, held in the inherited cosOc, and exposes its
 * entries as typed properties. Apart from the lock flag, these properties read and write that
 * dictionary directly, so the object keeps no other state of its own. The public constructor marks
 * a fresh dictionary as a group and sets its default state to On. The internal constructor adopts
 * a dictionary parsed from a document and leaves its entries untouched. VisibilityState,
 * PrintState and ExportState share one pattern. The getter walks from Usage to a subdictionary for
 * that purpose and then to a state name, and falls back to the "when visible" value if any step is
 * missing. The setter builds or prunes that chain, so the default is stored as an absent
 * subdictionary.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics.OptionalContent
{
    /// <summary>
    /// Class representing optional content group and its properties.
    /// </summary>
    public class PdfOptionalContentGroup: PdfOptionalContentBase
    {
        /// <summary>
        /// Kept only in memory: Locked neither reads nor writes cosOc, and a group built by the
        /// internal constructor starts at the field default of false.
        /// </summary>
        private bool _isLocked;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfOptionalContentGroup"/> class.
        /// </summary>
        public PdfOptionalContentGroup()
        {
            // Writes the Type entry so the new dictionary is marked as an optional content group.
            cosOc[PdfNames.Type] = PdfNames.OCG;
            // Goes through the DefaultState setter, which stores the ON name under the view-state
            // key in cosOc.
            DefaultState = PdfOptionalContentGroupDefaultState.On;
            _isLocked = false;
        }

        /// <summary>
        /// Replaces the empty dictionary that the base constructor created, and adds no Type or
        /// state entries. The getters then report what the adopted dictionary holds, or their
        /// fallback values.
        /// </summary>
        internal PdfOptionalContentGroup(PdfCosDictionary cosOCPropertiesDictionary)
        {
            cosOc = cosOCPropertiesDictionary;
        }

        /// <summary>
        /// Gets or sets the name associated with the optional content group.
        /// </summary>
        /// <value>The name of the optional content group.</value>
        /// <exception cref="System.ArgumentNullException">'value' cannot be null or empty.</exception>
        public string Name
        {
            get
            {
                // Returns null when the dictionary has no Name entry, because null is passed as
                // the fallback.
                return cosOc.GetKeyValueAsString(PdfNames.Name, null);
            }
            set
            {
                // Empty strings are rejected as well as null, so this setter never stores an empty
                // name.
                if (string.IsNullOrEmpty(value))
                    throw new ArgumentNullException("'value' cannot be null or empty.");
                // Stored as a string object, replacing any earlier value.
                cosOc[PdfNames.Name] = new PdfCosString(value);
            }
        }

        /// <summary>
        /// Gets or sets the default state of optional content group.
        /// </summary>
        /// <value>The state of the default.</value>
        public PdfOptionalContentGroupDefaultState DefaultState
        {
            get
            {
                // None is the result for a missing key and for any name other than the two matched
                // below.
                PdfOptionalContentGroupDefaultState state = PdfOptionalContentGroupDefaultState.None;
                string cosValue = cosOc.GetKeyValueAsString(PdfCustomNames.ViewState, String.Empty);
                switch (cosValue)
                {
                    case PdfCustomNames.On:
                        state = PdfOptionalContentGroupDefaultState.On;
                        break;
                    case PdfCustomNames.Off:
                        state = PdfOptionalContentGroupDefaultState.Off;
                        break;
                }
                return state;
            }
            set
            {
                // Each state maps to one name. None stores the None name rather than removing the
                // entry, so the key stays present.
                switch (value)
                {
                    case PdfOptionalContentGroupDefaultState.On:
                        cosOc[PdfCustomNames.ViewState] = PdfNames.ON;
                        break;
                    case PdfOptionalContentGroupDefaultState.Off:
                        cosOc[PdfCustomNames.ViewState] = PdfNames.OFF;
                        break;
                    case PdfOptionalContentGroupDefaultState.None:
                        cosOc[PdfCustomNames.ViewState] = PdfNames.None;
                        break;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether optional content group is locked.
        /// </summary>
        /// <value>
        ///   <c>true</c> if locked; otherwise, <c>false</c>.
        /// </value>
        public bool Locked
        {
            get
            {
                return _isLocked;
            }
            set
            {
                _isLocked = value;
            }
        }

        /// <summary>
        /// Gets or sets the state of the visible of optional content group.
        /// </summary>
        /// <value>The state of the visible.</value>
        public PdfOptionalContentGroupVisibilityState VisibilityState
        {
            get
            {
                // VisibleWhenOn is returned when Usage is missing, when its View subdictionary is
                // missing, or when the state name is neither On nor Off.
                PdfOptionalContentGroupVisibilityState state = PdfOptionalContentGroupVisibilityState.VisibleWhenOn;
                PdfCosDictionary cosUsageDictionary = cosOc[PdfNames.Usage] as PdfCosDictionary;
                if (cosUsageDictionary != null)
                {
                    PdfCosDictionary cosViewDictionary = cosUsageDictionary[PdfNames.View] as PdfCosDictionary;
                    if (cosViewDictionary != null)
                    {
                        string cosViewState = cosViewDictionary.GetKeyValueAsString(PdfCustomNames.ViewState, String.Empty);
                        if (cosViewState == PdfCustomNames.On)
                        {
                            state = PdfOptionalContentGroupVisibilityState.AlwaysVisible;
                        }
                        else if (cosViewState == PdfCustomNames.Off)
                        {
                            state = PdfOptionalContentGroupVisibilityState.NeverVisible;
                        }
                    }
                }
                
                return state;
            }
            set
            {
                // Comparing with the current getter result skips the write when nothing changes.
                // Setting the value a group already has therefore never creates an empty Usage
                // dictionary.
                if (value != VisibilityState)
                {
                    PdfCosDictionary cosUsageDictionary = cosOc[PdfNames.Usage] as PdfCosDictionary;
                    if (cosUsageDictionary == null)
                    {
                        // Usage is created only for the two explicit states. Asking for
                        // VisibleWhenOn when Usage is absent already matches the fallback, so the
                        // setter returns without touching cosOc.
                        if (value == PdfOptionalContentGroupVisibilityState.AlwaysVisible || value == PdfOptionalContentGroupVisibilityState.NeverVisible)
                        {
                            cosUsageDictionary = new PdfCosDictionary();
                            cosOc[PdfNames.Usage] = cosUsageDictionary;
                        }
                        else
                        {
                            return;
                        }
                    }

                    // The default is stored by clearing the View entry rather than by writing a
                    // name. The Usage dictionary stays in place even if this leaves it empty.
                    if (value == PdfOptionalContentGroupVisibilityState.VisibleWhenOn)
                    {
                        cosUsageDictionary[PdfNames.View] = null;
                        return;
                    }

                    // An existing View subdictionary is reused so any other entries in it survive.
                    // A new one is attached to Usage only when none is present.
                    PdfCosDictionary cosViewDictionary = cosUsageDictionary[PdfNames.View] as PdfCosDictionary;
                    if (cosViewDictionary == null)
                    {
                        cosViewDictionary = new PdfCosDictionary();
                        cosUsageDictionary[PdfNames.View] = cosViewDictionary;
                    }

                    // Only AlwaysVisible and NeverVisible reach this line, so ON is written for
                    // the first and OFF for the second.
                    cosViewDictionary[PdfNames.ViewState] = value == PdfOptionalContentGroupVisibilityState.AlwaysVisible ? PdfNames.ON : PdfNames.OFF;
                }
            }
        }

        /// <summary>
        /// Gets or sets the state of the print of an optional content group.
        /// </summary>
        /// <value>The state of the print.</value>
        public PdfOptionalContentGroupPrintState PrintState
        {
            get
            {
                // Same fallback rule as VisibilityState, applied to the Print subdictionary: the
                // result is PrintWhenVisible unless an On or Off state name is found there.
                PdfOptionalContentGroupPrintState state = PdfOptionalContentGroupPrintState.PrintWhenVisible;
                PdfCosDictionary cosUsageDictionary = cosOc[PdfNames.Usage] as PdfCosDictionary;
                if (cosUsageDictionary != null)
                {
                    PdfCosDictionary cosPrintDictionary = cosUsageDictionary[PdfNames.Print] as PdfCosDictionary;
                    if (cosPrintDictionary != null)
                    {
                        string cosPrintState = cosPrintDictionary.GetKeyValueAsString(PdfCustomNames.PrintState, String.Empty);
                        if (cosPrintState == PdfCustomNames.On)
                        {
                            state = PdfOptionalContentGroupPrintState.AlwaysPrint;
                        }
                        else if (cosPrintState == PdfCustomNames.Off)
                        {
                            state = PdfOptionalContentGroupPrintState.NeverPrint;
                        }
                    }
                }
                return state;
            }
            set
            {
                // Mirrors the VisibilityState setter. An unchanged value is a no-op, Usage is
                // created only for AlwaysPrint or NeverPrint, and PrintWhenVisible is stored by
                // clearing the Print entry.
                if (value != PrintState)
                {
                    PdfCosDictionary cosUsageDictionary = cosOc[PdfNames.Usage] as PdfCosDictionary;
                    if (cosUsageDictionary == null)
                    {
                        if (value == PdfOptionalContentGroupPrintState.AlwaysPrint || value == PdfOptionalContentGroupPrintState.NeverPrint)
                        {
                            cosUsageDictionary = new PdfCosDictionary();
                            cosOc[PdfNames.Usage] = cosUsageDictionary;
                        }
                        else
                        {
                            return;
                        }
                    }

                    if (value == PdfOptionalContentGroupPrintState.PrintWhenVisible)
                    {
                        cosUsageDictionary[PdfNames.Print] = null;
                        return;
                    }

                    // An existing Print subdictionary is kept so its other entries are preserved.
                    PdfCosDictionary cosPrintDictionary = cosUsageDictionary[PdfNames.Print] as PdfCosDictionary;
                    if (cosPrintDictionary == null)
                    {
                        cosPrintDictionary = new PdfCosDictionary();
                        cosUsageDictionary[PdfNames.Print] = cosPrintDictionary;
                    }

                    // ON is written for AlwaysPrint and OFF for NeverPrint; the default never
                    // reaches this line.
                    cosPrintDictionary[PdfNames.PrintState] = value == PdfOptionalContentGroupPrintState.AlwaysPrint ? PdfNames.ON : PdfNames.OFF;
                }
            }
        }

        /// <summary>
        /// Gets or sets the state of the export of an optional content group.
        /// </summary>
        /// <value>The state of the export.</value>
        public PdfOptionalContentGroupExportState ExportState
        {
            get
            {
                // Same layout as the other usage states: ExportWhenVisible unless the Export
                // subdictionary under Usage carries an On or Off state name.
                PdfOptionalContentGroupExportState state = PdfOptionalContentGroupExportState.ExportWhenVisible;
                PdfCosDictionary cosUsageDictionary = cosOc[PdfNames.Usage] as PdfCosDictionary;
                if (cosUsageDictionary != null)
                {
                    PdfCosDictionary cosExportDictionary = cosUsageDictionary[PdfNames.Export] as PdfCosDictionary;
                    if (cosExportDictionary != null)
                    {
                        string cosExportState = cosExportDictionary.GetKeyValueAsString(PdfCustomNames.ExportState, String.Empty);
                        if (cosExportState == PdfCustomNames.On)
                        {
                            state = PdfOptionalContentGroupExportState.AlwaysExport;
                        }
                        else if (cosExportState == PdfCustomNames.Off)
                        {
                            state = PdfOptionalContentGroupExportState.NeverExport;
                        }
                    }
                }
                return state;
            }
            set
            {
                // Follows the same steps as the visibility and print setters, here applied to the
                // Export subdictionary.
                if (value != ExportState)
                {
                    PdfCosDictionary cosUsageDictionary = cosOc[PdfNames.Usage] as PdfCosDictionary;
                    if (cosUsageDictionary == null)
                    {
                        if (value == PdfOptionalContentGroupExportState.AlwaysExport || value == PdfOptionalContentGroupExportState.NeverExport)
                        {
                            cosUsageDictionary = new PdfCosDictionary();
                            cosOc[PdfNames.Usage] = cosUsageDictionary;
                        }
                        else
                        {
                            return;
                        }
                    }

                    if (value == PdfOptionalContentGroupExportState.ExportWhenVisible)
                    {
                        // Clearing Export restores the ExportWhenVisible fallback and leaves the
                        // Usage dictionary in place.
                        cosUsageDictionary[PdfNames.Export] = null;
                        return;
                    }

                    PdfCosDictionary cosExportDictionary = cosUsageDictionary[PdfNames.Export] as PdfCosDictionary;
                    if (cosExportDictionary == null)
                    {
                        cosExportDictionary = new PdfCosDictionary();
                        cosUsageDictionary[PdfNames.Export] = cosExportDictionary;
                    }

                    // ON is written for AlwaysExport and OFF for NeverExport.
                    cosExportDictionary[PdfNames.ExportState] = value == PdfOptionalContentGroupExportState.AlwaysExport ? PdfNames.ON : PdfNames.OFF;
                }
            }
        }
    }
}
