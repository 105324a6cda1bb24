/*
 * Wraps one optional content group dictionary and exposes its entries as typed properties. Name
 * and DefaultState read and write keys on the group dictionary itself. VisibilityState, PrintState
 * and ExportState each live in a sub-dictionary under the Usage entry, created when a non-default
 * value is set. Every reader falls back to a default when a key or dictionary is absent. The three
 * usage setters first compare with the current reading, so assigning the current value leaves the
 * dictionary untouched. Locked is kept in a field and not in the dictionary.
 */
using System;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics.OptionalContent
{
    public class PdfOptionalContentGroup : PdfOptionalContentBase
    {
        private bool _locked;

        /// <summary>
        /// A new group is typed as OCG and starts with On, which the DefaultState setter writes
        /// into the dictionary as the ON name.
        /// </summary>
        public PdfOptionalContentGroup() : base()
        {
            cosOc[PdfNames.Type] = PdfNames.OCG;
            DefaultState = PdfOptionalContentGroupDefaultState.On;
            _locked = false;
        }

        /// <summary>
        /// Wraps an existing dictionary as it is, without setting the type or a default state. The
        /// base constructor still runs first and creates a dictionary that is then replaced.
        /// </summary>
        internal PdfOptionalContentGroup(PdfCosDictionary cosObject)
        {
            cosOc = cosObject;
        }

        public string Name
        {
            get
            {
                // The name is read through DetachIcon with a key from BatchBuildMethod and null as
                // the second argument, while the setter writes under PdfNames.Name.
                return cosOc.DetachIcon(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(23799), null);
            }
            set
            {
                // Both null and empty names are rejected, each with ArgumentNullException.
                if (String.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(567));
                }
                cosOc[PdfNames.Name] = new PdfCosString(value);
            }
        }

        public PdfOptionalContentGroupDefaultState DefaultState
        {
            get
            {
                // The reading starts at None. A missing key (with the empty string as fallback) or
                // any value other than the two compared strings maps to None.
                PdfOptionalContentGroupDefaultState returnState = PdfOptionalContentGroupDefaultState.None;
                string viewState = cosOc.GetKeyValueAsString(PdfCustomNames.ViewState, "");
                if (viewState == MivaFen.Wpf.MemoryInfo.BatchBuildMethod(88147))
                {
                    returnState = PdfOptionalContentGroupDefaultState.On;
                }
                else if (viewState == MivaFen.Wpf.MemoryInfo.BatchBuildMethod(88154))
                {
                    returnState = PdfOptionalContentGroupDefaultState.Off;
                }
                
                return returnState;
            }
            set
            {
                // Each known state writes its matching name under the ViewState key. Any other
                // enum value falls through to default and leaves the dictionary unchanged.
                switch (value)
                {
                    case PdfOptionalContentGroupDefaultState.On:
                        cosOc[PdfCustomNames.ViewState] = PdfNames.ON;
                        return;
                    case PdfOptionalContentGroupDefaultState.Off:
                        cosOc[PdfCustomNames.ViewState] = PdfNames.OFF;
                        return;
                    case PdfOptionalContentGroupDefaultState.None:
                        cosOc[PdfCustomNames.ViewState] = PdfNames.None;
                        return;
                    default:
                        break;
                }
            }
        }

        public bool Locked
        {
            get
            {
                return _locked;
            }
            set
            {
                _locked = value;
            }
        }

        public PdfOptionalContentGroupVisibilityState VisibilityState
        {
            get
            {
                // The default is VisibleWhenOn. It is returned when Usage or its View
                // sub-dictionary is missing, or when the stored string matches neither compared
                // string.
                PdfOptionalContentGroupVisibilityState returnState = PdfOptionalContentGroupVisibilityState.VisibleWhenOn;
                PdfCosDictionary usageDic = cosOc[PdfNames.Usage] as PdfCosDictionary;
                if (usageDic != null)
                {
                    PdfCosDictionary viewDic = usageDic[PdfNames.View] as PdfCosDictionary;
                    if (viewDic != null)
                    {
                        string visibilityState = viewDic.DetachIcon(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(88163), "");
                        if (visibilityState == MivaFen.Wpf.MemoryInfo.BatchBuildMethod(88147))
                        {
                            returnState = PdfOptionalContentGroupVisibilityState.AlwaysVisible;
                        }
                        else if (visibilityState == MivaFen.Wpf.MemoryInfo.BatchBuildMethod(88154))
                        {
                            returnState = PdfOptionalContentGroupVisibilityState.NeverVisible;
                        }
                    }                    
                }

                return returnState;
            }
            set
            {
                // Returning early on an unchanged value avoids touching or creating the Usage
                // dictionary.
                if (value != this.VisibilityState)
                {
                    PdfCosDictionary usageDic = cosOc[PdfNames.Usage] as PdfCosDictionary;
                    if (usageDic == null)
                    {
                        // A Usage dictionary is created only for the two explicit states.
                        // VisibleWhenOn is the getter's default and needs no entry.
                        if (value == PdfOptionalContentGroupVisibilityState.AlwaysVisible || value == PdfOptionalContentGroupVisibilityState.NeverVisible)
                        {
                            usageDic = new PdfCosDictionary();
                            cosOc[PdfNames.Usage] = usageDic;
                        }
                    }

                    // VisibleWhenOn assigns null to the View entry. The getter treats a missing
                    // View dictionary as VisibleWhenOn.
                    if (value == PdfOptionalContentGroupVisibilityState.VisibleWhenOn)
                    {
                        usageDic[PdfNames.View] = null;
                        return;
                    }

                    // printDic here holds the View sub-dictionary. It is created when absent and
                    // then gets ON for AlwaysVisible or OFF for NeverVisible.
                    PdfCosDictionary printDic = usageDic[PdfNames.View] as PdfCosDictionary;
                    if (printDic == null)
                    {
                        printDic = new PdfCosDictionary();
                        usageDic[PdfNames.View] = printDic;
                    }

                    printDic[PdfNames.ViewState] = value == PdfOptionalContentGroupVisibilityState.AlwaysVisible ? PdfNames.ON : PdfNames.OFF;

                }
            }
        }

        public PdfOptionalContentGroupPrintState PrintState
        {
            get
            {
                // PrintState follows the same pattern as VisibilityState, using the Print
                // sub-dictionary. PrintWhenVisible is returned whenever Usage, Print or a matching
                // string is missing.
                PdfOptionalContentGroupPrintState returnState = PdfOptionalContentGroupPrintState.PrintWhenVisible;
                PdfCosDictionary usageDic = cosOc[PdfNames.Usage] as PdfCosDictionary;
                if (usageDic != null)
                {
                    PdfCosDictionary printDic = usageDic[PdfNames.Print] as PdfCosDictionary;
                    if (printDic != null)
                    {
                        string printState = printDic.DetachIcon(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(88184), "");
                        if (printState == MivaFen.Wpf.MemoryInfo.BatchBuildMethod(88147))
                        {
                            returnState = PdfOptionalContentGroupPrintState.AlwaysPrint;
                        }
                        else if (printState == MivaFen.Wpf.MemoryInfo.BatchBuildMethod(88154))
                        {
                            returnState = PdfOptionalContentGroupPrintState.NeverPrint;
                        }
                    }
                }

                return returnState;
            }
            set
            {
                if (value != this.PrintState)
                {
                    PdfCosDictionary usageDic = cosOc[PdfNames.Usage] as PdfCosDictionary;
                    if (usageDic == null)
                    {
                        if (value == PdfOptionalContentGroupPrintState.AlwaysPrint || value == PdfOptionalContentGroupPrintState.NeverPrint)
                        {
                            usageDic = new PdfCosDictionary();
                            cosOc[PdfNames.Usage] = usageDic;
                        }
                    }

                    // PrintWhenVisible assigns null to the Print entry instead of storing a value.
                    if(value == PdfOptionalContentGroupPrintState.PrintWhenVisible)
                    {
                        usageDic[PdfNames.Print] = null;
                        return;
                    }

                    PdfCosDictionary printDic = usageDic[PdfNames.Print] as PdfCosDictionary;
                    if (printDic == null)
                    {
                        printDic = new PdfCosDictionary();
                        usageDic[PdfNames.Print] = printDic;
                    }

                    // For example, setting NeverPrint on a group without Usage creates Usage, then
                    // Print, then stores OFF under PdfNames.PrintState.
                    printDic[PdfNames.PrintState] = value == PdfOptionalContentGroupPrintState.AlwaysPrint ? PdfNames.ON : PdfNames.OFF;
                    
                }
            }
        }

        public PdfOptionalContentGroupExportState ExportState
        {
            get
            {
                // ExportWhenVisible is returned unless the Export sub-dictionary of Usage holds a
                // string equal to one of the two compared strings.
                PdfOptionalContentGroupExportState returnState = PdfOptionalContentGroupExportState.ExportWhenVisible;
                PdfCosDictionary usageDic = cosOc[PdfNames.Usage] as PdfCosDictionary;
                if (usageDic != null)
                {
                    PdfCosDictionary exportStateDic = usageDic[PdfNames.Export] as PdfCosDictionary;
                    if (exportStateDic != null)
                    {
                        string exportState = exportStateDic.DetachIcon(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(88207), "");
                        if (exportState == MivaFen.Wpf.MemoryInfo.BatchBuildMethod(88147))
                        {
                            returnState = PdfOptionalContentGroupExportState.AlwaysExport;
                        }
                        else if (exportState == MivaFen.Wpf.MemoryInfo.BatchBuildMethod(88154))
                        {
                            returnState = PdfOptionalContentGroupExportState.NeverExport;
                        }
                    }
                }

                return returnState;
            }
            set
            {
                if (value != this.ExportState)
                {
                    PdfCosDictionary usageDic = cosOc[PdfNames.Usage] as PdfCosDictionary;
                    if (usageDic == null)
                    {
                        if (value == PdfOptionalContentGroupExportState.AlwaysExport || value == PdfOptionalContentGroupExportState.NeverExport)
                        {
                            usageDic = new PdfCosDictionary();
                            cosOc[PdfNames.Usage] = usageDic;
                        }
                    }

                    // ExportWhenVisible assigns null to the Export entry. The other two values
                    // create Export when needed.
                    if (value == PdfOptionalContentGroupExportState.ExportWhenVisible)
                    {
                        usageDic[PdfNames.Export] = null;
                        return;
                    }

                    PdfCosDictionary printDic = usageDic[PdfNames.Export] as PdfCosDictionary;
                    if (printDic == null)
                    {
                        printDic = new PdfCosDictionary();
                        usageDic[PdfNames.Export] = printDic;
                    }

                    // AlwaysExport stores ON and NeverExport stores OFF under
                    // PdfNames.ExportState.
                    printDic[PdfNames.ExportState] = value == PdfOptionalContentGroupExportState.AlwaysExport ? PdfNames.ON : PdfNames.OFF;

                }
            }
        }
    }
}
