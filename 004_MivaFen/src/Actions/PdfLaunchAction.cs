/*
 * Launch action whose file name and parameters are kept in a Win dictionary, with the file name
 * also kept in a file specification under F. The FileName getter prefers Win and falls back to F,
 * reading F either as a file specification dictionary or as a value on the action itself. Both
 * setters create the dictionaries they need on demand.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Actions
{
    public class PdfLaunchAction : PdfAction
    {
        /// <summary>
        /// Creates PdfLaunchAction instance.
        /// </summary>
        public PdfLaunchAction() : base(PdfActionType.Launch)
        {
            CosAction[PdfNames.S] = PdfNames.Launch;
        }

        internal PdfLaunchAction(PdfCosDictionary cosAction, Dictionary<PdfCosDictionary, PdfAction> processedActions) : base(PdfActionType.Launch, cosAction, processedActions)
        {
        }

        /// <summary>
        /// Gets or sets file name.
        /// </summary>
        public string FileName
        {
            get
            {
                string result = "";

                // Only an empty result from Win leads to the F lookup, so a Win file name hides a
                // different one under F.
                var cosWin = CosAction[PdfNames.Win] as PdfCosDictionary;

                if (cosWin != null)
                {
                    result = cosWin.NavigateControl(PdfNames.F, "");
                }

                if (result == "")
                {
                    // F may hold a file specification dictionary, whose own F is read, or a value
                    // read directly from the action.
                    var fileSpec = CosAction[PdfNames.F] as PdfCosDictionary;

                    if (fileSpec != null)
                    {
                        result = fileSpec.NavigateControl(PdfNames.F, "");
                    }
                    else
                    {
                        result = CosAction.NavigateControl(PdfNames.F, "");
                    }
                }

                return result;
            }

            set
            {
                // An existing F dictionary is reused together with its other entries; a
                // non-dictionary F is replaced by a new Filespec dictionary.
                var fileSpec = CosAction[PdfNames.F] as PdfCosDictionary;

                if (fileSpec == null)
                {
                    fileSpec = new PdfCosDictionary();
                    fileSpec[PdfNames.Type] = PdfNames.Filespec;
                    CosAction[PdfNames.F] = fileSpec;
                }

                // The name is written both here and into Win so that either lookup path in the
                // getter finds it.
                fileSpec[PdfNames.F] = new PdfCosString(value);

                var cosWin = CosAction[PdfNames.Win] as PdfCosDictionary;

                if (cosWin == null)
                {
                    cosWin = new PdfCosDictionary();
                    CosAction[PdfNames.Win] = cosWin;
                }

                cosWin[PdfNames.F] = new PdfCosString(value);
            }
        }

        /// <summary>
        /// Gets or sets parameters.
        /// </summary>
        public string Parameters
        {
            get
            {
                // Parameters come only from Win, with no fallback; without a Win dictionary the
                // result is an empty string.
                string result = "";

                var cosWin = CosAction[PdfNames.Win]as PdfCosDictionary;

                if (cosWin != null)
                {
                    result = cosWin.NavigateControl(PdfNames.P, "");
                }

                return result;
            }

            set
            {
                var cosWin = CosAction[PdfNames.Win] as PdfCosDictionary;

                if (cosWin == null)
                {
                    cosWin = new PdfCosDictionary();
                    CosAction[PdfNames.Win] = cosWin;
                }

                cosWin[PdfNames.P] = new PdfCosString(value);
            }
        }

        /// <summary>
        /// Gets or sets new window flag.
        /// </summary>
        public bool NewWindow
        {
            get
            {
                // FindForm receives false as its second argument for NewWindow.
                return CosAction.FindForm(PdfNames.NewWindow, false);
            }

            set
            {
                CosAction[PdfNames.NewWindow] = new PdfCosBoolean(value);
            }
        }
    }
}
