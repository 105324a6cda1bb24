using System;
using System.Text;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Represents PDF document deployment info.
    /// </summary>
    public partial class DeploymentInfo
    {
        private EmulatorProvider m_Documents;
        private StreamService m_Active;
        private TextFileLoader m_Bookmarks;
        /// <summary>
        /// -1 means bookmark lengths are not calculated. EditConfig and DisposeMethod throw while
        /// this is below zero.
        /// </summary>
        private double m_BookmarkLength;
        /// <summary>
        /// Set only on the set that ReduceDialog returns, which now holds the bookmarks moved out
        /// of this one.
        /// </summary>
        private bool m_IsUserOwns;

        /// <summary>
        /// Creates new instance of the DeploymentInfo class.
        /// </summary>
        public DeploymentInfo()
        {
            m_Documents = new EmulatorProvider();
            m_BookmarkLength = -1;
        }

        /// <summary>
        /// Creates new instance of the DeploymentInfo class.
        /// </summary>
        /// <param name="fileName">Document file name.</param>
        public DeploymentInfo(string fileName)
            : this(fileName, null)
        {
        }

        /// <summary>
        /// Creates new instance of the DeploymentInfo class.
        /// </summary>
        /// <param name="fileName">Document file name.</param>
        /// <param name="password">Document password.</param>
        public DeploymentInfo(string fileName, ResourceSite password)
            : this()
        {
            if (fileName == null)
            {
                throw new ArgumentNullException("fileName");
            }

            m_Documents.Add(new AssemblyContext(fileName));

            // The password goes only onto the first entry of the document just added, and that
            // entry is cast to ServerDictionary.
            if (password != null)
                (m_Documents[0].ReplaceTextFile[0] as ServerDictionary).BuildBitmap = password;
        }

        /// <summary>
        /// Makes a copy of the specified DeploymentInfo object.
        /// </summary>
        /// <param name="other">Source object.</param>
        public DeploymentInfo(DeploymentInfo other)
        {
            // Only the documents are copied. Bookmarks, the active document and the owner flag
            // start empty, so lengths must be calculated again.
            m_Documents = new EmulatorProvider();

            for (int i = 0; i < other.m_Documents.Count; i++)
            {
                m_Documents.Add(new AssemblyContext(other.m_Documents[i]));
            }

            m_BookmarkLength = -1;
        }

        /// <summary>
        /// Gets document collection.
        /// </summary>
        public EmulatorProvider AttachDrive
        {
            get { return m_Documents; }
        }

        /// <summary>
        /// Gets or sets active document.
        /// </summary>
        public StreamService ToggleDatabase
        {
            get { return m_Active; }
            set { m_Active = value; }
        }

        /// <summary>
        /// Gets document bookmark lenfth.
        /// </summary>
        public double EditConfig
        {
            get
            {
                // throw if not calculated
                if (m_BookmarkLength < 0)
                {
                    throw new InvalidOperationException("Bookmark lenfths are not calculated.");
                }

                // calculate full doc lenfth
                double docLen = 0;
                // An empty bookmark list gives 0. Example: a closed bookmark with ReplaceTextFile
                // 10, indent 2 and name 5 gives 17. An open one gives the shared bookmark length,
                // say 12, so the result is 17.
                for (int i = 0; i < m_Bookmarks.Count; i++)
                {
                    double indentLen = m_Bookmarks[i].ProcessMenu.AddAssembly;
                    double nameLen = m_Bookmarks[i].ProcessMenu.CopyMethod;

                    if (m_Bookmarks[i].ProcessMenu.HidePartition == QueueEditor.lastPropStore)
                    {
                        // largest leaf defines full doc leanth
                        docLen = Math.Max(m_BookmarkLength, docLen);
                    }
                    else
                    {
                        docLen = Math.Max(m_Bookmarks[i].ReplaceTextFile + indentLen + nameLen, docLen);
                    }
                }

                return docLen;
            }
        }

        /// <summary>
        /// Gets array of bookmark lengths.
        /// </summary>
        public double[] DisposeMethod
        {
            get
            {
                // if not calculated
                if (m_BookmarkLength < 0)
                {
                    throw new InvalidOperationException("Bookmark lengths are not calculated.");
                }

                // One slot per document, and a document with no bookmarks keeps 0. Bookmarks must
                // be grouped by document in document order, as DetachStore builds them, or
                // docIndex runs past the array.
                double[] bookmarkLengths = new double[m_Documents.Count];

                // current document index
                int docIndex = -1;

                for (int i = 0; i < m_Bookmarks.Count; i++)
                {
                    // document changed
                    if (m_Bookmarks[i].DetachStore || i == 0)
                    {
                        docIndex++;

                        // calculate text len
                        bookmarkLengths[docIndex] += m_Bookmarks[i].ProcessMenu.ProcessMenu;
                    }

                    // The first bookmark of a document always adds JoinEmulator. Later ones add by
                    // layout, and a layout not listed adds nothing. Example: a first bookmark with
                    // ProcessMenu 3 and JoinEmulator 4 gives 7. A following activeMessage one with
                    // JoinEmulator 2 and PublishReference 5 adds 10, giving 17.
                    if (m_Bookmarks[i].DetachStore || i == 0)
                    {
                        bookmarkLengths[docIndex] += m_Bookmarks[i].JoinEmulator;
                    }
                    else
                    {
                        switch (m_Bookmarks[i].ProcessMenu.DetachStore)
                        {
                            case SymbolLayout.lineAvailable:
                                bookmarkLengths[docIndex] += m_Bookmarks[i].JoinEmulator;
                                break;
                            case SymbolLayout.managerInitialized:
                                bookmarkLengths[docIndex] += m_Bookmarks[i].ProcessMenu.PublishReference;
                                break;
                            case SymbolLayout.activeMessage:
                                bookmarkLengths[docIndex] += m_Bookmarks[i].JoinEmulator * m_Bookmarks[i].ProcessMenu.PublishReference;
                                break;
                        }
                    }

                    if (m_Bookmarks[i].PublishReference)
                    {
                        bookmarkLengths[docIndex] += m_Bookmarks[i].ProcessMenu.SelectMenuItem;
                    }
                }

                return bookmarkLengths;
            }
        }

        internal TextFileLoader ExitAssistant
        {
            get { return m_Bookmarks; }
        }

        internal double EditSymbol
        {
            get { return m_BookmarkLength; }
        }

        internal bool AttachNetwork
        {
            get { return m_IsUserOwns; }
        }

        /// <summary>
        /// Removes bookmarks started from the bookmark lenfth minLen from the end of the array and returns them in a DeploymentInfo object.
        /// </summary>
        /// <param name="len">Minimum lenfth of a bookmark.</param>
        /// <param name="maxLen">Maximum lenfth of a bookmark.</param>
        /// <returns>The removed part of the DeploymentInfo.</returns>
        public DeploymentInfo ReduceDialog(double len, double maxLen)
        {
            return ReduceDialog(len, maxLen, true);
        }

        /// <summary>
        /// Removes bookmarks started from the bookmark lenfth minLen from the end of the array and returns them in a DeploymentInfo object.
        /// </summary>
        /// <param name="len">Minimum lenfth of a bookmark.</param>
        /// <param name="maxLen">Maximum lenfth of a bookmark.</param>
        /// <param name="keepParentLink">Define if need to keep link to parent in removed bookmarks.</param>
        /// <returns>The removed part of the DeploymentInfo.</returns>
        public DeploymentInfo ReduceDialog(double len, double maxLen, bool keepParentLink)
        {
            // This may re-sort for len. A len of -1 keeps the current length, or uses 0 if none
            // was calculated.
            m_Bookmarks = DetachStore(len); // set bookmark length to the sorter bookmark

            // return null if no bookmarks
            if (m_Bookmarks.Count == 0)
            {
                return null;
            }
            else
            {
                TextFileLoader unsortedList = new TextFileLoader();

                // calc end index
                int endIndex = PublishReference(maxLen);

                // move bookmarks
                for (int i = 0; i < endIndex; i++)
                {
                    // Takes the first endIndex bookmarks from the front of the list. They leave
                    // this object and belong only to the result, so endIndex must not exceed
                    // Count.
                    unsortedList.Add(m_Bookmarks[0]);
                    m_Bookmarks.RemoveAt(0);
                }

                if (keepParentLink)
                {
                    // reset index 
                    HidePartition();
                }

                // The result has no documents. Its length is set to len directly, so it counts as
                // calculated without sorting.
                DeploymentInfo result = new DeploymentInfo();

                // replace bookmark list
                result.ReplaceTextFile(unsortedList, len);
                result.m_IsUserOwns = true;

                return result;
            }
        }

        /// <summary>
        /// Sets bookmark lenfth. Sorts bookmarks by length.
        /// </summary>
        /// <param name="len">Bookmark lenfth.</param>
        public void JoinEmulator(double len)
        {
            // exit if length is the same
            if (m_BookmarkLength == len)
            {
                // An equal length leaves the current sort untouched.
                return;
            }

            // sort list
            m_Bookmarks = DetachStore(len);
        }

        /// <summary>
        /// Resets bookmark lengths.
        /// </summary>
        public void CopyLine()
        {
            m_BookmarkLength = -1;

            if (m_Bookmarks != null)
            {
                // The list is cleared in place, so any list handed out earlier by ExitAssistant or
                // DetachStore is emptied too.
                m_Bookmarks.Clear();
            }
        }

        internal void ReplaceTextFile(TextFileLoader bookmarks, double bookmarkLength)
        {
            // The list is stored by reference, not copied, so later changes here show in the
            // caller's list.
            m_Bookmarks = bookmarks;
            m_BookmarkLength = bookmarkLength;
        }

        /// <summary>
        /// Sorts bookmarks by repetitions length.
        /// </summary>
        /// <param name="len">Length of a repetition.</param>
        /// <returns>Sorted bookmarks.</returns>
        internal TextFileLoader DetachStore(double len)
        {
            // check if len eq to -1
            if (len == -1)
            {
                // return with partial sorting
                if (m_BookmarkLength > 0)
                {
                    len = m_BookmarkLength;
                }
                // return with zero len
                else
                {
                    len = 0;
                }
            }

            // The same length returns the existing list without asking the documents again.
            if (m_BookmarkLength == len)
            {
                return m_Bookmarks;
            }

            m_BookmarkLength = len;

            // A new list is made rather than clearing the old one, so lists returned earlier keep
            // their contents. Each document then appends its bookmarks in document order, which
            // DisposeMethod relies on.
            m_Bookmarks = new TextFileLoader();

            for (int d = 0; d < m_Documents.Count; d++)
            {
                m_Documents[d].ShowConnection(len, m_Bookmarks);
            }

            return m_Bookmarks;
        }

        /// <summary>
        /// Finds the repetition start index.
        /// </summary>
        internal int PublishReference(double minLen)
        {
            double dummy = 0;
            // The value from the out overload is not needed here.
            int startIndex = PublishReference(minLen, out dummy);

            return startIndex;
        }

        /// <summary>
        /// Counts the bookmarks from the start that fit into minLen, laid out as DisposeMethod adds
        /// them up (spacing before a document's first bookmark, then its length or the spacing of
        /// its layout). usedLen is the length they take, without the spacing after the last one,
        /// which need not fit. The first bookmark that does not fit ends the count.
        /// </summary>
        internal int PublishReference(double minLen, out double usedLen)
        {
            int count = 0;
            double currentLen = 0;
            usedLen = 0;

            for (int i = 0; i < m_Bookmarks.Count; i++)
            {
                OutlineList bookmark = m_Bookmarks[i];
                double localLen = 0;

                if (bookmark.DetachStore)
                {
                    localLen += bookmark.ProcessMenu.ProcessMenu;
                }

                if (i == 0 || bookmark.DetachStore)
                {
                    localLen += bookmark.JoinEmulator;
                }
                else
                {
                    switch (bookmark.ProcessMenu.DetachStore)
                    {
                        case SymbolLayout.lineAvailable:
                            localLen += bookmark.JoinEmulator;
                            break;
                        case SymbolLayout.managerInitialized:
                            localLen += bookmark.ProcessMenu.PublishReference;
                            break;
                        case SymbolLayout.activeMessage:
                            localLen += bookmark.JoinEmulator * bookmark.ProcessMenu.PublishReference;
                            break;
                    }
                }

                if (currentLen + localLen > minLen)
                {
                    break;
                }

                usedLen = currentLen + localLen;
                count++;

                if (bookmark.PublishReference)
                {
                    localLen += bookmark.ProcessMenu.SelectMenuItem;
                }

                currentLen += localLen;
            }

            return count;
        }

        /// <summary>
        /// Lists the bookmarks.
        /// </summary>
        /// <returns>A list of bookmarks.</returns>
        public override string ToString()
        {
            StringBuilder s = new StringBuilder();

            // Documents are joined with commas, and an empty collection gives an empty string.
            for (int fileIndex = 0; fileIndex < m_Documents.Count; fileIndex++)
            {
                if (fileIndex > 0)
                {
                    s.Append(", ");
                }

                s.Append(m_Documents[fileIndex].ToString());
            }

            return s.ToString();
        }
    }
}
