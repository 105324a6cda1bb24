/*
 * Loads an XML document from a stream and keeps what XMLNavigator extracts from it: a config
 * version string, a collection of scripts and a list of annotation nodes. The static Open
 * overloads create the table, call Load and dispose the stream in a finally block whenever the
 * file name argument is not null. That includes the empty name passed by Open(Stream), so its
 * caller's stream is disposed as well. The stream constructor loads without disposing.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Core.Xml;

namespace MivaFen.Xamarin.Mac
{
    internal class PDFMergeTable
    {
        internal PDFMergeTable()
        {
            m_fileName = "";
        }

        internal PDFMergeTable(Stream stream)
        {
            m_fileName = "";
            Load(stream);
        }

        #region Methods.

        internal static PDFMergeTable Open(string fileName)
        {
            FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
            return Open(fileName, fs);
        }

        internal static PDFMergeTable Open(Stream stream)
        {
            return Open("", stream);
        }

        internal static PDFMergeTable Open(string fileName, Stream stream)
        {
            PDFMergeTable package = new PDFMergeTable();

            try
            {
                package.Load(stream);
            }
            catch
            {
                throw;
            }
            finally
            {
                if (fileName != null)
                {
                    stream.Dispose();
                }
            }

            return package;
        }

        public void Save()
        {
            Save(true);
        }

        /// <summary>
        /// Only marks the table as saved, and only when it is unsaved and has a file name; nothing
        /// is written, and force is not read.
        /// </summary>
        protected void Save(bool force)
        {
            if (!m_saved)
            {
                if (m_fileName != "")
                {
                    m_saved = true;
                }
            }
        }

        #endregion

        #region Internal methods.

        protected void Load(Stream stream)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(stream);
            XMLNavigator navigator = new XMLNavigator(xmlDoc);

            // CachePath must run before the three properties are read. Until then they are null,
            // and they stay null when the document lacks the matching nodes.
            navigator.CachePath();
            m_scripts = navigator.Scripts;
            m_annots = navigator.InDesigns;
            m_version = navigator.ConfigVersion;
        }

        #endregion

        #region Properties.

        internal string FileName
        {
            get
            {
                return m_fileName;
            }
            set
            {
                m_fileName = value;
            }
        }

        internal string ConfigVersion
        {
            get
            {
                return m_version;
            }
        }

        internal ScriptTableCollection Scripts
        {
            get
            {
                return m_scripts;
            }
        }

        internal List<XmlNode> InDesigns
        {
            get
            {
                return m_annots;
            }
        }

        #endregion

        string m_fileName;

        string m_version;

        ScriptTableCollection m_scripts;

        List<XmlNode> m_annots;

        bool m_saved = true;
    }
}
