namespace MivaFen.Inspector
{
    public partial class DeploymentInfo
    {
        /// <summary>
        /// After the first lines were split off, drops the paragraphs placed completely. If the
        /// first remaining line is in the middle of a paragraph, that paragraph is replaced by one
        /// built from its remaining lines (the core library's formatted content repairs its
        /// paragraphs the same way after a split).
        /// </summary>
        private void HidePartition()
        {
            if (m_Bookmarks.Count == 0)
            {
                m_Documents.Clear();
                return;
            }

            // Paragraphs are removed from the front until the owner of the first remaining line is
            // reached.
            while (m_Documents.Count > 0)
            {
                if (m_Documents[0] == m_Bookmarks[0].ProcessMenu)
                {
                    break;
                }
                m_Documents.RemoveAt(0);
            }

            // A remaining line that opens a paragraph means the cut fell between paragraphs.
            if (m_Bookmarks[0].HidePartition)
            {
                return;
            }

            AssemblyContext newStart = new AssemblyContext();
            AssemblyContext oldStart = m_Bookmarks[0].ProcessMenu;

            int j = 0;
            while (j < m_Bookmarks.Count)
            {
                if (m_Bookmarks[j].ProcessMenu != oldStart)
                {
                    break;
                }

                m_Bookmarks[j].ProcessMenu = newStart;
                for (int k = 0; k < m_Bookmarks[j].ReduceDialog.Count; k++)
                {
                    newStart.ReplaceTextFile.Add(m_Bookmarks[j].ReduceDialog[k]);

                    ServerDictionary tb = m_Bookmarks[j].ReduceDialog[k] as ServerDictionary;
                    if (tb != null)
                    {
                        // A space keeps blocks from separate lines apart when the paragraph is
                        // split into words again; a line break in the source is kept.
                        if (!tb.DetachVector.EndsWith(" ")) { tb.DetachVector += " "; }
                        if (k == m_Bookmarks[j].ReduceDialog.Count - 1)
                        {
                            if (m_Bookmarks[j].PublishReference) { tb.DetachVector += "\r\n"; }
                        }
                    }
                }

                j++;
            }

            // The continuation has no first line indent, bullet or spacing before; those belong to
            // its start, which is already placed. It is indented by the bullet's width instead.
            newStart.DisableAssistant = 0;
            newStart.SaveAspect = null;
            newStart.ProcessMenu = 0;
            newStart.PublishReference = oldStart.PublishReference;
            newStart.DetachStore = oldStart.DetachStore;
            newStart.SelectMenuItem = oldStart.SelectMenuItem;
            newStart.AddAssembly = oldStart.AddAssembly;
            newStart.CopyMethod = oldStart.CopyMethod;
            newStart.HidePartition = oldStart.HidePartition;
            newStart.OrderComponent = oldStart.OrderComponent;
            if (oldStart.SaveAspect != null) { newStart.AddAssembly += oldStart.SaveAspect.DetachStore; }

            if (m_Documents.Count > 0) { m_Documents.RemoveAt(0); }
            m_Documents.Insert(0, newStart);
        }
    }
}
