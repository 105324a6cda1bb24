/*
 * Wraps a PDF dictionary through the ConnectionSet base and adds two independent boolean flags,
 * EnableXmlFile and EditToolbar, each a plain read/write property that stays false until set.
 */
using System.IO.Compression;
using Windows.Storage.Streams;
using MivaFen.Content;
using MivaFen.Content.Analyzers;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Security;

namespace MivaFen.Uwp
{
    internal class EditorAttribute : ConnectionSet
    {
        /// <summary>
        /// Backing field for EnableXmlFile; false until its setter runs.
        /// </summary>
        bool addressInitialized;
        /// <summary>
        /// Backing field for EditToolbar; stored and returned with no checks.
        /// </summary>
        bool categoryCollection;

        /// <summary>
        /// Constructor.
        /// </summary>
        internal EditorAttribute(PdfCosDictionary versionID)
            : base(versionID)
        {

        }

        internal bool EnableXmlFile
        {
            get
            {
                return addressInitialized;
            }
            set
            {

                addressInitialized = value;
            }
        }

        internal bool EditToolbar
        {
            get
            {
                return categoryCollection;
            }
            set
            {

                categoryCollection = value;
            }
        }

    }
}
