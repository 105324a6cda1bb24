/*
 * Wraps a PDF file-specification dictionary and keeps all state in that dictionary, so each setter
 * writes straight through to it. The constructor taking a dictionary adopts it and, when its EF
 * entry is a dictionary, wraps that entry in PackageOptions.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Mono
{
    internal class EmulatorManager
    {
        private PdfCosDictionary parentUserData;
        private PackageOptions urlEnabled;

        /// <summary>
        /// Chaining runs the other constructor first, so the field is set before the Type entry is
        /// written.
        /// </summary>
        internal EmulatorManager() :this(new PdfCosDictionaryContainer())
        {
            parentUserData[PdfNames.Type] = PdfNames.Filespec;
        }

        internal EmulatorManager(PdfCosDictionary parentUserData) 
        {
            this.parentUserData = parentUserData;
            // The as cast gives null when EF is missing or not a dictionary, which leaves
            // urlEnabled null.
            var emulationInfo = parentUserData[PdfNames.EF] as PdfCosDictionary;
            if (emulationInfo != null)
            {
                urlEnabled = new PackageOptions(emulationInfo);
            }
        }
        internal PdfCosDictionary SplitEmulator { get { return parentUserData; } }

        internal string RegisterAspect
        {
            get
            {
                string fileName = parentUserData.SearchOutline(SymbolSerializer.PrintGroup(456), null);
                if (fileName == null)
                {
                    // The first lookup defaults to null, which signals the fallback; this lookup
                    // defaults to empty, so the getter does not return null.
                    fileName = parentUserData.SearchOutline(SymbolSerializer.PrintGroup(463), "");
                }
                return fileName;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException(SymbolSerializer.PrintGroup(468));
                }
                // The same string goes to both F and UF, so the two entries stay equal.
                parentUserData[PdfNames.F] = new PdfCosString(value);
                parentUserData[PdfNames.UF] = new PdfCosString(value);
            }
        }

        internal string CheckToolbox
        {
            get { return parentUserData.SearchOutline(SymbolSerializer.PrintGroup(485), ""); }
            set
            {
                if (value != null)
                {
                    parentUserData[PdfNames.Desc] = new PdfCosString(value);
                }
                else
                {
                    parentUserData[PdfNames.Desc] = null;
                }
            }
        }

        internal PackageOptions UncheckAssistant
        {
            get { return urlEnabled; }
            set
            {
                urlEnabled = value;
                // The EF entry is kept in step with the cached wrapper, and null is stored when
                // the wrapper is cleared.
                if (urlEnabled != null)
                {
                    parentUserData[PdfNames.EF] = urlEnabled.SplitEmulator;
                }
                else
                {
                    parentUserData[PdfNames.EF] = null;                    
                }
            }
        }
    }
}
