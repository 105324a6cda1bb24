/*
 * Reads a list of entries, each a value from ExitBitmap paired with a ushort offset from the table
 * start. For each entry it seeks to that offset and reads an ActivityOptions. Each value is cast
 * to VectorQueue and stored together with its ActivityOptions in an EmulatorInvoker, so the array
 * keeps the list's order. EmulatorInvoker is the pair holder, and its ToString shows the
 * VectorQueue value.
 */
using System;
using System.IO;
using System.Security;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
    internal class XmlFileTable : OtfTable
    {
        #region Private fields              
        
        private EmulatorInvoker[] keywordsToken;
        
        #endregion

        #region Constructors

        internal XmlFileTable(){}

        #endregion

        #region Internal properties

        internal EmulatorInvoker[] ChangeXmlFile
        {
            get { return keywordsToken; }
            set { keywordsToken = value; }
        }

        #endregion

        #region Internal static methods

        /// <summary>
        /// A positive parentFilter is taken as the table's byte length. The object is valid only if
        /// start + length fits in the stream. A value of 0 or less skips this check.
        /// </summary>
        [CLSCompliant(false)]
        internal static XmlFileTable ClearSymbol(Stream activeOptions, int parentFilter,
            PdfTrueTypeFontFeatures messageCount)
        {
            long fileIndicesBeginPos = activeOptions.Position;
            XmlFileTable fileIndices = new XmlFileTable();

            if (parentFilter > 0)
            {
                fileIndices.IsValid = (fileIndicesBeginPos + parentFilter <= activeOptions.Length);
            }

            // A count of zero gives empty arrays, and nothing further is read.
            int fileIndicesCount = OtfTable.ShowControl(activeOptions, ref fileIndices.isValid);
            int[] optionsCount = new int[fileIndicesCount];
            int[] filePosList = new int[fileIndicesCount];

            // All value/offset pairs are read in one pass before any seek, because seeking to a
            // record would move the stream off the list.
            for (int i = 0; i < fileIndicesCount; ++i)
            {
                optionsCount[i] = (int)OtfTable.ExitBitmap(activeOptions, ref fileIndices.isValid);
                filePosList[i] = OtfTable.ShowControl(activeOptions, ref fileIndices.isValid);
            }

            fileIndices.keywordsToken = new EmulatorInvoker[fileIndicesCount];
            for (int i = 0; i < fileIndicesCount; ++i)
            {
                // Offsets are added to the table start, so records can lie in any order after the
                // list.
                long filePos = activeOptions.Seek(fileIndicesBeginPos + filePosList[i], SeekOrigin.Begin);
                fileIndices.keywordsToken[i] = new EmulatorInvoker();
                fileIndices.keywordsToken[i].ShowProject = (VectorQueue)optionsCount[i];
                // The second argument 0 is passed for every record read.
                fileIndices.keywordsToken[i].PublishPath = ActivityOptions.ClearSymbol(activeOptions, 0);
            }

            return fileIndices;
        }

        #endregion
    }

    /// <summary>
    /// Holds one list entry: the VectorQueue value and the ActivityOptions read from that entry's
    /// offset.
    /// </summary>
    internal class EmulatorInvoker : OtfTable
    {
        #region Private fields              
        
        private VectorQueue parentPropStore;
        private ActivityOptions parentUserData;

        #endregion

        #region Constructors

        internal EmulatorInvoker() { }

        #endregion

        #region Internal properties
        
        internal VectorQueue ShowProject
        {
            get { return parentPropStore; }
            set { parentPropStore = value; }
        }

        internal ActivityOptions PublishPath
        {	
            get { return parentUserData; }
            set { parentUserData = value; }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Shows the stored VectorQueue value; the ActivityOptions plays no part in the text.
        /// </summary>
        public override string ToString()
        {
            return parentPropStore.ToString();
        }

        #endregion
    }
}
