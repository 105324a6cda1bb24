/*
 * Represents an embedded file by wrapping one PdfCosStream that all properties read and write
 * directly. Setting the content encodes the bytes with Filter.FormatBookmark, declares
 * FlateDecode, records the byte count and stamps the modification date. The subtype is stored as a
 * name, and the two dates are stored as strings in a Params dictionary that is created on first
 * write. Date getters return DateTime.MinValue when Params or the entry is missing or empty.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;

namespace MivaFen.Win
{
    /// <summary>
    /// Representation of PDF embedded file stream.
    /// </summary>
    internal class RegistryEditor
    {
        /// <summary>
        /// Shared by every property, so changes are visible to anyone holding the stream from
        /// DeployAspect.
        /// </summary>
        private PdfCosStream versionAvailable;

        #region Constructors.

        /// <summary>
        /// Initializes new instance of the <see cref="RegistryEditor"/> class.
        /// </summary>
        internal RegistryEditor()
        {
            versionAvailable = new PdfCosStream();
        }

        /// <summary>
        /// Wraps the given stream as is; a null argument fails only when a property dereferences
        /// it.
        /// </summary>
        internal RegistryEditor(PdfCosStream versionAvailable)
        {
            this.versionAvailable = versionAvailable;
        }
        
        #endregion
        #region Properties.

        /// <summary>
        /// Gets wrapped PDF stream object.
        /// </summary>
        internal PdfCosStream DeployAspect
        {
            get { return versionAvailable; }
        }

        /// <summary>
        /// Gets or sets stream content.
        /// </summary>
        internal byte[] SplitDockingPane
        {
            get
            {
                // If DecodedStream is not a PdfBlockStream, the cast yields null and ToArray
                // throws NullReferenceException.
                return (versionAvailable.DecodedStream as PdfBlockStream).ToArray();
            }

            set
            {
                if (value == null)
                {
                    // Null is rejected before anything is written, so the existing content and
                    // dictionary entries stay unchanged.
                    throw new ArgumentNullException(PluginQueue.DeployAspect(1037), PluginQueue.DeployAspect(1054));
                }

                // DL and Size both take the length before encoding, so a 1000-byte array records
                // 1000 whatever the encoded size.
                versionAvailable.InternalStream = Filter.FormatBookmark(new System.IO.MemoryStream(value));
                versionAvailable[PdfNames.Filter] = PdfNames.FlateDecode;
                versionAvailable[PdfNames.DL] = new PdfCosNumber(value.Length);

                // Params is reused when present and replaced when it is missing or not a
                // dictionary.
                PdfCosDictionary versionConflicts = versionAvailable[PdfNames.Params] as PdfCosDictionary;
                if (versionConflicts == null)
                {
                    versionConflicts = new PdfCosDictionary();
                    versionAvailable[PdfNames.Params] = versionConflicts;
                }

                versionConflicts[PdfNames.Size] = new PdfCosNumber(value.Length);
                // The content setter stamps the current time, so assign a custom modification date
                // after the content or it is overwritten.
                GenerateTreeNode = DateTime.Now;
            }
        }

        /// <summary>
        /// Gets or sets MIME Media Type. 
        /// </summary>
        internal string IncreaseXmlFile
        {
            get
            {
                // Reads with an empty default and drops the first character before converting
                // through MenuResolver.OrderStub; a missing entry comes back as the empty string.
                string applicationDatabase = versionAvailable.EditAspect(PluginQueue.DeployAspect(1103), "");
                if (applicationDatabase.Length > 0)
                {
                    applicationDatabase = MenuResolver.OrderStub(applicationDatabase.Substring(1));
                }

                return applicationDatabase;
            }
            set
            {
                // Stores the converted value with a fixed prefix under Subtype, replacing any
                // earlier subtype.
                string checkSum = MenuResolver.GenerateTreeNode(value);

                versionAvailable[PdfNames.Subtype] = new PdfCosName(PluginQueue.DeployAspect(525) + checkSum);
            }
        }

        /// <summary>
        /// Gets or sets creation date and time.
        /// </summary>
        internal DateTime NavigateSelection
        {
            get
            {
                // MinValue means no date and is returned when Params or its entry is missing or
                // empty.
                DateTime serverMessage = DateTime.MinValue;
                PdfCosDictionary versionConflicts = versionAvailable[PdfNames.Params] as PdfCosDictionary;
                if (versionConflicts != null)
                {
                    string organizationServer = versionConflicts.EditAspect(PluginQueue.DeployAspect(914), "");
                    if (organizationServer != "")
                    {
                        serverMessage = ConfigInvoker.DeployAction(organizationServer);
                    }
                }

                return serverMessage;
            }
            set
            {
                PdfCosDictionary versionConflicts = versionAvailable[PdfNames.Params] as PdfCosDictionary;
                if (versionConflicts == null)
                {
                    versionConflicts = new PdfCosDictionary();
                    versionAvailable[PdfNames.Params] = versionConflicts;
                }

                // Params is created on demand, as in the content setter, and the formatted date
                // replaces any earlier CreationDate.
                versionConflicts[PdfNames.CreationDate] = new PdfCosString(ConfigInvoker.SaveNode(value));
            }
        }

        /// <summary>
        /// Gets or sets last modification date and time.
        /// </summary>
        public DateTime GenerateTreeNode
        {
            get
            {
                // Same lookup as the creation date but under another key; it stays MinValue until
                // a date or the content is set.
                DateTime serverMessage = DateTime.MinValue;
                PdfCosDictionary versionConflicts = versionAvailable[PdfNames.Params] as PdfCosDictionary;
                if (versionConflicts != null)
                {
                    string organizationServer = versionConflicts.EditAspect(PluginQueue.DeployAspect(941), "");
                    if (organizationServer != "")
                    {
                        serverMessage = ConfigInvoker.DeployAction(organizationServer);
                    }
                }

                return serverMessage;
                
            }
            set
            {
                PdfCosDictionary versionConflicts = versionAvailable[PdfNames.Params] as PdfCosDictionary;
                if (versionConflicts == null)
                {
                    versionConflicts = new PdfCosDictionary();
                    versionAvailable[PdfNames.Params] = versionConflicts;
                }

                versionConflicts[PdfNames.ModDate] = new PdfCosString(ConfigInvoker.SaveNode(value));
            }
        }
        #endregion
    }
}
