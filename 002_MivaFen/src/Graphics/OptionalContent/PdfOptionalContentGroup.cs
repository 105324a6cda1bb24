/*
 * Wraps one optional content group dictionary. Name and the three Usage states (View/ViewState,
 * Print/PrintState, Export/ExportState) are read from and written to that dictionary on each
 * access. DefaultState and Locked live only in fields of this object, and nothing here writes them
 * to the dictionary. The internal constructor wraps an existing dictionary; the public one builds
 * a new dictionary and a generated unique name. The three state properties share one pattern: the
 * getter maps /ON and /OFF to the explicit states and anything else to the conditional default,
 * and the setter writes only when the value differs from what the getter reports.
 */
namespace MivaFen.Graphics.OptionalContent
{
    using System;
    using MivaFen.Core;
    using MivaFen.Core.Cos;

    /// <summary>
    /// Represents an optional content group.
    /// </summary>
    public class PdfOptionalContentGroup
    {
        /// <summary>
        /// Backing dictionary; PdfOptionalContentGroupList finds a group by comparing this object
        /// with entries of the OCGs, ON, OFF and Locked arrays.
        /// </summary>
        private PdfCosDictionary cosOCG;
        /// <summary>
        /// Set only by the public constructor or the UniqueName setter, so it stays null for a
        /// group wrapped from a parsed dictionary.
        /// </summary>
        private string cosOCGNameString;
        /// <summary>
        /// Parsed groups start as None here; PdfOptionalContentProperties later sets On or Off from
        /// the configuration's ON and OFF arrays.
        /// </summary>
        private PdfOptionalContentGroupDefaultState defaultState;
        private bool locked = false;

        /// <summary>
        /// Takes the dictionary as is, with no validation; Name and the state getters read it only
        /// when they are called.
        /// </summary>
        internal PdfOptionalContentGroup(PdfCosDictionary cosOCG)
        {
            this.cosOCG = cosOCG;
            this.defaultState = PdfOptionalContentGroupDefaultState.None;
        }

        /// <summary>
        /// Initializes a new instance of the PdfOptionalContentGroup class.
        /// </summary>
        public PdfOptionalContentGroup()
        {
            // create a unique OCG name
            cosOCGNameString = "/OCG_" + Guid.NewGuid().ToString("N");

            // Created as a PdfCosDictionaryContainer, which is the type the display tree parsers
            // test for when matching Order entries to groups.
            this.cosOCG = new PdfCosDictionaryContainer();
            this.cosOCG[PdfNames.Type] = PdfNames.OCG;
            // A new group starts On, whereas a parsed one starts as None.
            this.defaultState = PdfOptionalContentGroupDefaultState.On;
            this.locked = false;
        }

        // OCG Object
        internal PdfCosDictionary CosOCG
        {
            get
            {
                return this.cosOCG;
            }

            set
            {
                this.cosOCG = value;
            }
        }

        // OCG Unique ID
        internal string UniqueName
        {
            get
            {
                return this.cosOCGNameString;
            }

            set
            {
                this.cosOCGNameString = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the optional content group.
        /// </summary>
        /// <value>The optional content group name.</value>
        /// <exception cref="System.ArgumentNullException">The optional content group name cannot be null or empty.</exception>
        public string Name
        {
            get
            {
                // Returns null when the dictionary has no /Name entry, because null is passed as
                // the fallback.
                return this.cosOCG.GetKeyValueAsString("/Name", null);
            }

            set
            {
                // An empty string is rejected as well, and it also raises ArgumentNullException.
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException("Name");
                }

                // Replaces any earlier Name with a string object.
                this.cosOCG[PdfNames.Name] = new PdfCosString(value);
            }
        }

        /// <summary>
        /// Gets or sets the default visibility state of the optional content group when the document is opened.
        /// </summary>
        /// <value>The default optional content group visibility state.</value>
        public PdfOptionalContentGroupDefaultState DefaultState
        {
            get
            {
                return this.defaultState;
            }

            set
            {
                this.defaultState = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the optional content group state is locked in the user interface.
        /// </summary>
        public bool Locked
        {
            get
            {
                return this.locked;
            }

            set
            {
                this.locked = value;
            }
        }

        /// <summary>
        /// Gets or sets the recommended visibility state of the optional content group for the document viewers.
        /// </summary>
        /// <value>The recommended visibility state of the optional content group for the document viewers.</value>
        public PdfOptionalContentGroupVisibilityState VisibilityState
        {
            get
            {
                // Stays VisibleWhenOn when Usage, View or ViewState is missing or holds any value
                // other than /ON or /OFF; for example, ViewState /OFF yields NeverVisible.
                PdfOptionalContentGroupVisibilityState visibilityState = PdfOptionalContentGroupVisibilityState.VisibleWhenOn;
                PdfCosDictionary cosOCGUsage = this.cosOCG[PdfNames.Usage] as PdfCosDictionary;
                if (cosOCGUsage != null)
                {
                    PdfCosDictionary cosOCGUsageView = cosOCGUsage[PdfNames.View] as PdfCosDictionary;
                    if (cosOCGUsageView != null)
                    {
                        // A missing ViewState gives the empty fallback, which matches neither
                        // branch and leaves the default.
                        string cosState = cosOCGUsageView.GetKeyValueAsString("/ViewState", "");
                        if (cosState == "/ON")
                        {
                            visibilityState = PdfOptionalContentGroupVisibilityState.AlwaysVisible;
                        }
                        else if (cosState == "/OFF")
                        {
                            visibilityState = PdfOptionalContentGroupVisibilityState.NeverVisible;
                        }
                    }
                }

                return visibilityState;
            }

            set
            {
                // Because the setter compares with the getter first, assigning the value already
                // reported writes nothing; assigning VisibleWhenOn to a group without Usage
                // returns here, before the null Usage below could be used.
                if (value != this.VisibilityState)
                {
                    PdfCosDictionary cosOCGUsage = this.cosOCG[PdfNames.Usage] as PdfCosDictionary;
                    if (cosOCGUsage == null)
                    {
                        // Usage is created only for an explicit state; VisibleWhenOn needs no
                        // entry.
                        if (value == PdfOptionalContentGroupVisibilityState.AlwaysVisible || value == PdfOptionalContentGroupVisibilityState.NeverVisible)
                        {
                            cosOCGUsage = new PdfCosDictionary();
                            this.cosOCG[PdfNames.Usage] = cosOCGUsage;
                        }
                    }

                    if (value == PdfOptionalContentGroupVisibilityState.VisibleWhenOn)
                    {
                        // Reaching this line means the getter reported AlwaysVisible or
                        // NeverVisible, so Usage was found above and is not null; clearing View
                        // returns the group to the default.
                        cosOCGUsage[PdfNames.View] = null;
                        return;
                    }

                    // An existing View dictionary is reused, so any other keys in it are kept.
                    PdfCosDictionary cosOCGUsageView = cosOCGUsage[PdfNames.View] as PdfCosDictionary;
                    if (cosOCGUsageView == null)
                    {
                        cosOCGUsageView = new PdfCosDictionary();
                        cosOCGUsage[PdfNames.View] = cosOCGUsageView;
                    }

                    // AlwaysVisible is written as /ON and NeverVisible as /OFF, the inverse of the
                    // getter's mapping.
                    cosOCGUsageView[PdfNames.ViewState] = value == PdfOptionalContentGroupVisibilityState.AlwaysVisible ? PdfNames.ON : PdfNames.OFF;
                }
            }
        }

        /// <summary>
        /// Gets or sets the recommended print state of the optional content group for the document viewers.
        /// </summary>
        /// <value>The recommended print state of the optional content group for the document viewers.</value>
        public PdfOptionalContentGroupPrintState PrintState
        {
            get
            {
                // Same rule as VisibilityState, using Usage/Print/PrintState and defaulting to
                // PrintWhenVisible.
                PdfOptionalContentGroupPrintState printState = PdfOptionalContentGroupPrintState.PrintWhenVisible;
                PdfCosDictionary cosOCGUsage = this.cosOCG[PdfNames.Usage] as PdfCosDictionary;
                if (cosOCGUsage != null)
                {
                    PdfCosDictionary cosOCGUsagePrint = cosOCGUsage[PdfNames.Print] as PdfCosDictionary;
                    if (cosOCGUsagePrint != null)
                    {
                        string cosState = cosOCGUsagePrint.GetKeyValueAsString("/PrintState", "");
                        if (cosState == "/ON")
                        {
                            printState = PdfOptionalContentGroupPrintState.AlwaysPrint;
                        }
                        else if (cosState == "/OFF")
                        {
                            printState = PdfOptionalContentGroupPrintState.NeverPrint;
                        }
                    }
                }

                return printState;
            }

            set
            {
                // Setting the state already reported is a no-op, which keeps PrintWhenVisible from
                // reaching the null Usage below.
                if (value != this.PrintState)
                {
                    PdfCosDictionary cosOCGUsage = this.cosOCG[PdfNames.Usage] as PdfCosDictionary;
                    if (cosOCGUsage == null)
                    {
                        if (value == PdfOptionalContentGroupPrintState.AlwaysPrint || value == PdfOptionalContentGroupPrintState.NeverPrint)
                        {
                            cosOCGUsage = new PdfCosDictionary();
                            this.cosOCG[PdfNames.Usage] = cosOCGUsage;
                        }
                    }

                    // Only reachable when the current state is explicit, so Usage exists; the
                    // Print entry is cleared to return to PrintWhenVisible.
                    if (value == PdfOptionalContentGroupPrintState.PrintWhenVisible)
                    {
                        cosOCGUsage[PdfNames.Print] = null;
                        return;
                    }

                    PdfCosDictionary cosOCGUsageView = cosOCGUsage[PdfNames.Print] as PdfCosDictionary;
                    if (cosOCGUsageView == null)
                    {
                        cosOCGUsageView = new PdfCosDictionary();
                        cosOCGUsage[PdfNames.Print] = cosOCGUsageView;
                    }

                    // AlwaysPrint becomes /ON and NeverPrint /OFF, matching what the getter reads
                    // back.
                    cosOCGUsageView[PdfNames.PrintState] = value == PdfOptionalContentGroupPrintState.AlwaysPrint ? PdfNames.ON : PdfNames.OFF;
                }
            }
        }

        /// <summary>
        /// Gets or sets the recommended export state of the optional content group for the document viewers.
        /// </summary>
        /// <value>The recommended export state of the optional content group for the document viewers.</value>
        public PdfOptionalContentGroupExportState ExportState
        {
            get
            {
                // Same rule again, using Usage/Export/ExportState and defaulting to
                // ExportWhenVisible.
                PdfOptionalContentGroupExportState exportState = PdfOptionalContentGroupExportState.ExportWhenVisible;
                PdfCosDictionary cosOCGUsage = this.cosOCG[PdfNames.Usage] as PdfCosDictionary;
                if (cosOCGUsage != null)
                {
                    PdfCosDictionary cosOCGUsageView = cosOCGUsage[PdfNames.Export] as PdfCosDictionary;
                    if (cosOCGUsageView != null)
                    {
                        string cosState = cosOCGUsageView.GetKeyValueAsString("/ExportState", "");
                        if (cosState == "/ON")
                        {
                            exportState = PdfOptionalContentGroupExportState.AlwaysExport;
                        }
                        else if (cosState == "/OFF")
                        {
                            exportState = PdfOptionalContentGroupExportState.NeverExport;
                        }
                    }
                }

                return exportState;
            }

            set
            {
                // Setting the state already reported is a no-op, which keeps ExportWhenVisible
                // from reaching the null Usage below.
                if (value != this.ExportState)
                {
                    PdfCosDictionary cosOCGUsage = this.cosOCG[PdfNames.Usage] as PdfCosDictionary;
                    if (cosOCGUsage == null)
                    {
                        if (value == PdfOptionalContentGroupExportState.AlwaysExport || value == PdfOptionalContentGroupExportState.NeverExport)
                        {
                            cosOCGUsage = new PdfCosDictionary();
                            this.cosOCG[PdfNames.Usage] = cosOCGUsage;
                        }
                    }

                    // Only reachable when the current state is explicit, so Usage exists; the
                    // Export entry is cleared to return to ExportWhenVisible.
                    if (value == PdfOptionalContentGroupExportState.ExportWhenVisible)
                    {
                        cosOCGUsage[PdfNames.Export] = null;
                        return;
                    }

                    PdfCosDictionary cosOCGUsageView = cosOCGUsage[PdfNames.Export] as PdfCosDictionary;
                    if (cosOCGUsageView == null)
                    {
                        cosOCGUsageView = new PdfCosDictionary();
                        cosOCGUsage[PdfNames.Export] = cosOCGUsageView;
                    }

                    // AlwaysExport becomes /ON and NeverExport /OFF, mirroring the getter.
                    cosOCGUsageView[PdfNames.ExportState] = value == PdfOptionalContentGroupExportState.AlwaysExport ? PdfNames.ON : PdfNames.OFF;
                }
            }
        }
    }
}
