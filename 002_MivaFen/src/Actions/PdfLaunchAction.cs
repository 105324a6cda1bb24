/*
 * Exposes a Launch action's file, command-line parameters and new-window flag over the action
 * dictionary. FileName reads the /Win dictionary first and falls back to /F, which may be a file
 * specification dictionary or a plain string. The FileName setter writes the same path to both
 * places, so later reads find it in /Win. Parameters live only in /Win, and setting it creates
 * /Win when missing.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Actions
{
    public class PdfLaunchAction : PdfAction
        {
        #region Constructors

        public PdfLaunchAction()
            : base()
            {
            CosAction[PdfNames.S] = PdfNames.Launch;
            }


        internal PdfLaunchAction(PdfCosDictionary cosAction)
            : base(cosAction)
            {
            }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets filename of PdfLaunchAction.
        /// </summary>
        public string FileName
            {
            get
                {
                string path = "";

                // A missing /Win, or one whose /F is empty, leaves path empty so the general /F
                // entry is consulted next.
                PdfCosDictionary dic = (CosAction[PdfNames.Win] as PdfCosDictionary);
                if (dic != null)
                    {
                    path = dic.GetKeyValueAsString("/F", "");
                    }
                if (path == "")
                    {
                    // /F is read first as a dictionary holding its own /F and, when it is not a
                    // dictionary, as a direct string.
                    dic = (CosAction[PdfNames.F] as PdfCosDictionary);
                    if (dic != null)
                        {
                        path = dic.GetKeyValueAsString("/F", "");
                        }
                    else
                        path = CosAction.GetKeyValueAsString("/F", "");
                    }
                return path;
                }
            set
                {
                // When /F is a plain string the cast gives null, so it is replaced by a new
                // /Filespec dictionary holding the path.
                PdfCosDictionary dic = (CosAction[PdfNames.F] as PdfCosDictionary);
                if (dic == null)
                    {
                    dic = new PdfCosDictionary();
                    dic[PdfNames.Type] = PdfNames.Filespec;
                    CosAction[PdfNames.F] = dic;
                    }
                dic[PdfNames.F] = new PdfCosString(value);

                // The path is also copied into /Win, because the getter checks /Win before /F.
                dic = (CosAction[PdfNames.Win] as PdfCosDictionary);
                if (dic == null)
                    {
                    dic = new PdfCosDictionary();
                    CosAction[PdfNames.Win] = dic;
                    }

                dic[PdfNames.F] = new PdfCosString(value);
                }
            }

        /// <summary>
        /// Gets or sets command line parameters for executing file.
        /// </summary>
        public string Parameters
            {
            get
                {
                string p = "";

                // Returns an empty string when /Win or its /P is absent.
                PdfCosDictionary dic = (CosAction[PdfNames.Win] as PdfCosDictionary);
                if (dic != null)
                    {
                    p = dic.GetKeyValueAsString("/P", "");
                    }
                return p;
                }
            set
                {
                PdfCosDictionary dic = (CosAction[PdfNames.Win] as PdfCosDictionary);
                if (dic == null)
                    {
                    dic = new PdfCosDictionary();
                    CosAction[PdfNames.Win] = dic;
                    }

                dic[PdfNames.P] = new PdfCosString(value);
                }
            }

        /// <summary>
        /// Gets or sets value indicating whether to open the destination document in a new window.
        /// </summary>
        public bool NewWindow
            {
            get
                {
                // A missing /NewWindow reads as false.
                return CosAction.GetKeyValueAsBool("/NewWindow", false);
                }
            set
                {
                CosAction[PdfNames.NewWindow] = new PdfCosBoolean(value);
                }
            }

        #endregion
        }
    }
