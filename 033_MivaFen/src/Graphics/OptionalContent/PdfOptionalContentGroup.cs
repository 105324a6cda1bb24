/*
 * Wraps an optional content group dictionary and exposes its entries as typed properties. These
 * properties read and write the dictionary directly, so every change lands in the cos object that
 * EnableClient returns. The view, print and export states share one pattern. The getter walks
 * Usage and then a sub-dictionary, mapping /ON and /OFF to the explicit states. The setter creates
 * missing dictionaries only when an explicit state is set, and it removes the sub-dictionary when
 * the default state is chosen. Locked lives only in this object.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics.OptionalContent
{
    /// <summary>
    /// Represents the optional content group (OCG).
    /// </summary>
    public class PdfOptionalContentGroup : PdfOptionalContentBase
    {
        /// <summary>
        /// Kept in memory only: no property of this class writes it into the dictionary, and the
        /// wrapping constructor leaves it at false.
        /// </summary>
        private bool locked;

        /// <summary>
        /// Initializes a new instance of the PdfOptionalContentGroup class.
        /// </summary>
        public PdfOptionalContentGroup()
        {
            //Create and initialize default dictionary with Optional content group type.
            cosOc[PdfNames.Type] = PdfNames.OCG;
            // Uses the property setter, so a new dictionary starts with an ON entry under
            // PdfCustomNames.ViewState.
            DefaultState = PdfOptionalContentGroupDefaultState.On;

            locked = false;
        }

        internal PdfOptionalContentGroup(PdfCosDictionary cosOcg)
        {
            // Replaces the empty dictionary that the base constructor created with the passed one,
            // so later edits go straight into that dictionary.
            cosOc = cosOcg;
        }

        /// <summary>
        /// Gets or sets name of Optional content group.
        /// </summary>
        public string Name
        {
            get
            {
                return cosOc.JoinForm("/Name", null);
            }
            set
            {
                // Both null and empty names are rejected with ArgumentNullException. Any other
                // value is stored as a string under /Name.
                if (string.IsNullOrEmpty(value))
                {
                    throw new System.ArgumentNullException("Name");
                }

                cosOc[PdfNames.Name] = new PdfCosString(value);
            }
        }

        /// <summary>
        /// Gets or sets default state of Optional content group. 
        /// </summary>
        public PdfOptionalContentGroupDefaultState DefaultState
        {
            get
            {
                PdfOptionalContentGroupDefaultState defaultState = PdfOptionalContentGroupDefaultState.None;

                // Any value other than /ON or /OFF, including an absent entry, maps to None.
                switch (cosOc.GetKeyValueAsString(PdfCustomNames.ViewState, ""))
                {
                    case "/ON":
                        defaultState = PdfOptionalContentGroupDefaultState.On;
                        break;

                    case "/OFF":
                        defaultState = PdfOptionalContentGroupDefaultState.Off;
                        break;
                }

                return defaultState;
            }
            set
            {
                // Each of the three members shown writes a name object. A value outside them
                // leaves the entry unchanged.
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
        /// Gets or sets boolean value indicating locked state for group item.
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
        /// Gets or sets visibility state for group item.
        /// </summary>
        public PdfOptionalContentGroupVisibilityState VisibilityState
        {
            get
            {
                // The starting value, VisibleWhenOn, is returned whenever Usage, its View
                // dictionary or a recognised ViewState is missing.
                PdfOptionalContentGroupVisibilityState groupVisibilityState = PdfOptionalContentGroupVisibilityState.VisibleWhenOn;

                PdfCosDictionary cosUsage = cosOc[PdfNames.Usage] as PdfCosDictionary;

                if (cosUsage != null)
                {
                    PdfCosDictionary cosView = cosUsage[PdfNames.View] as PdfCosDictionary;

                    if (cosView != null)
                    {
                        // Example: a Usage dictionary whose View holds ViewState /OFF yields
                        // NeverVisible.
                        string viewState = cosView.JoinForm("/ViewState", "");

                        if (viewState == "/ON")
                        {
                            groupVisibilityState = PdfOptionalContentGroupVisibilityState.AlwaysVisible;
                        }
                        else if (viewState == "/OFF")
                        {
                            groupVisibilityState = PdfOptionalContentGroupVisibilityState.NeverVisible;
                        }
                    }
                }

                return groupVisibilityState;
            }
            set
            {
                // Setting the state the getter already reports does nothing, so no empty
                // dictionaries are created. Example: on a fresh group with no Usage, setting
                // NeverVisible creates Usage and View and writes OFF under ViewState; reading it
                // back gives NeverVisible.
                if (value != VisibilityState)
                {
                    // get usage dictionary
                    PdfCosDictionary cosUsage = cosOc[PdfNames.Usage] as PdfCosDictionary;

                    // With no Usage the getter reports VisibleWhenOn, so only the two explicit
                    // states reach this branch, and Usage is created for them.
                    if (cosUsage == null)
                    {
                        //required to create dictionary
                        if (value == PdfOptionalContentGroupVisibilityState.AlwaysVisible || value == PdfOptionalContentGroupVisibilityState.NeverVisible)
                        {
                            cosUsage = new PdfCosDictionary();
                            cosOc[PdfNames.Usage] = cosUsage;
                        }
                    }

                    if (value == PdfOptionalContentGroupVisibilityState.VisibleWhenOn)
                    {
                        // Storing null under View restores the default, and the getter then falls
                        // back to VisibleWhenOn. Other Usage entries stay.
                        cosUsage[PdfNames.View] = null;
                    }
                    else
                    {
                        PdfCosDictionary cosView = cosUsage[PdfNames.View] as PdfCosDictionary;

                        if (cosView == null)
                        {
                            cosView = new PdfCosDictionary();
                            cosUsage[PdfNames.View] = cosView;
                        }

                        // AlwaysVisible is stored as ON and NeverVisible as OFF, matching the
                        // names the getter looks for.
                        cosView[PdfNames.ViewState] = (value == PdfOptionalContentGroupVisibilityState.AlwaysVisible ? PdfNames.ON : PdfNames.OFF);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets print state for group item.
        /// </summary>
        public PdfOptionalContentGroupPrintState PrintState
        {
            get
            {
                // Same structure as VisibilityState, read from Usage, then Print, then PrintState,
                // with PrintWhenVisible as the default.
                PdfOptionalContentGroupPrintState groupPrintState = PdfOptionalContentGroupPrintState.PrintWhenVisible;

                PdfCosDictionary cosUsage = cosOc[PdfNames.Usage] as PdfCosDictionary;

                if (cosUsage != null)
                {
                    PdfCosDictionary cosPrint = cosUsage[PdfNames.Print] as PdfCosDictionary;

                    if (cosPrint != null)
                    {
                        string printState = cosPrint.JoinForm("/PrintState", "");

                        if (printState == "/ON")
                        {
                            groupPrintState = PdfOptionalContentGroupPrintState.AlwaysPrint;
                        }
                        else if (printState == "/OFF")
                        {
                            groupPrintState = PdfOptionalContentGroupPrintState.NeverPrint;
                        }
                    }
                }

                return groupPrintState;
            }
            set
            {
                // Does nothing when the value is unchanged. Usage is created only for AlwaysPrint
                // or NeverPrint; PrintWhenVisible only gets past the comparison when Usage already
                // exists, because without Usage the getter already reports it.
                if (value != PrintState)
                {
                    // get usage dictionary
                    PdfCosDictionary cosUsage = cosOc[PdfNames.Usage] as PdfCosDictionary;

                    if (cosUsage == null)
                    {
                        //required to create dictionary
                        if (value == PdfOptionalContentGroupPrintState.AlwaysPrint || value == PdfOptionalContentGroupPrintState.NeverPrint)
                        {
                            cosUsage = new PdfCosDictionary();
                            cosOc[PdfNames.Usage] = cosUsage;
                        }
                    }

                    if (value == PdfOptionalContentGroupPrintState.PrintWhenVisible)
                    {
                        // Removes the Print sub-dictionary so the getter falls back to
                        // PrintWhenVisible, leaving View and Export untouched.
                        cosUsage[PdfNames.Print] = null;
                    }
                    else
                    {
                        PdfCosDictionary cosPrint = cosUsage[PdfNames.Print] as PdfCosDictionary;

                        if (cosPrint == null)
                        {
                            cosPrint = new PdfCosDictionary();
                            cosUsage[PdfNames.Print] = cosPrint;
                        }

                        // AlwaysPrint is written as ON and NeverPrint as OFF.
                        cosPrint[PdfNames.PrintState] = (value == PdfOptionalContentGroupPrintState.AlwaysPrint ? PdfNames.ON : PdfNames.OFF);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets export state for group item.
        /// </summary>
        public PdfOptionalContentGroupExportState ExportState
        {
            get
            {
                // Mirrors the other two states, read from Usage, then Export, then ExportState,
                // with ExportWhenVisible as the default.
                PdfOptionalContentGroupExportState groupExportState = PdfOptionalContentGroupExportState.ExportWhenVisible;

                PdfCosDictionary cosUsage = cosOc[PdfNames.Usage] as PdfCosDictionary;

                if (cosUsage != null)
                {
                    PdfCosDictionary cosExport = cosUsage[PdfNames.Export] as PdfCosDictionary;

                    if (cosExport != null)
                    {
                        string exportState = cosExport.JoinForm("/ExportState", "");

                        if (exportState == "/ON")
                        {
                            groupExportState = PdfOptionalContentGroupExportState.AlwaysExport;
                        }
                        else if (exportState == "/OFF")
                        {
                            groupExportState = PdfOptionalContentGroupExportState.NeverExport;
                        }
                    }
                }

                return groupExportState;
            }
            set
            {
                // Example: if Export already holds ON, which reads as AlwaysExport, setting
                // NeverExport reuses both dictionaries and only overwrites ExportState with OFF.
                if (value != ExportState)
                {
                    // get usage dictionary
                    PdfCosDictionary cosUsage = cosOc[PdfNames.Usage] as PdfCosDictionary;

                    if (cosUsage == null)
                    {
                        //required to create dictionary
                        if (value == PdfOptionalContentGroupExportState.AlwaysExport || value == PdfOptionalContentGroupExportState.NeverExport)
                        {
                            cosUsage = new PdfCosDictionary();
                            cosOc[PdfNames.Usage] = cosUsage;
                        }
                    }

                    if (value == PdfOptionalContentGroupExportState.ExportWhenVisible)
                    {
                        // Clearing Export restores ExportWhenVisible without touching View or
                        // Print.
                        cosUsage[PdfNames.Export] = null;
                    }
                    else
                    {
                        PdfCosDictionary cosExport = cosUsage[PdfNames.Export] as PdfCosDictionary;

                        if (cosExport == null)
                        {
                            cosExport = new PdfCosDictionary();
                            cosUsage[PdfNames.Export] = cosExport;
                        }

                        cosExport[PdfNames.ExportState] = (value == PdfOptionalContentGroupExportState.AlwaysExport ? PdfNames.ON : PdfNames.OFF);
                    }
                }
            }
        }
    }
}
