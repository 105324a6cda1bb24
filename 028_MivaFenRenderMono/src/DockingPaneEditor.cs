/*
 * Hands out TemplateSet objects from a singly linked chain linked through parentCancel, growing it
 * on demand. idHeader is a fixed head node and windowCount is the node most recently handed out.
 * ListResource rewinds to the head so later DisablePage calls overwrite existing nodes instead of
 * allocating. CopyQueue starts a fresh chain.
 */
namespace MivaFen.Render.Mono
{
    internal class DockingPaneEditor
    {
        #region 成员变量

        private TemplateSet idHeader;
        private TemplateSet windowCount;

        #endregion

        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        internal DockingPaneEditor()
        {
            CopyQueue();
        }

        #endregion

        internal TemplateSet DisablePage(int idHeader, int windowCount, int sessionCache, int rootGenerator)
        {
            // Reuses the node after the cursor when there is one, clearing its valuesList and
            // urlCount, or else allocates and links a new one; the head node itself is never
            // returned.
            TemplateSet templateMark2 = this.windowCount.parentCancel;
            if (templateMark2 == null)
            {
                templateMark2 = new TemplateSet(idHeader, windowCount, sessionCache, rootGenerator);
                this.windowCount.parentCancel = templateMark2;
            }
            else
            {
                templateMark2.idHeader = idHeader;
                templateMark2.windowCount = windowCount;
                templateMark2.sessionCache = sessionCache;
                templateMark2.rootGenerator = rootGenerator;
                templateMark2.valuesList = null;
                templateMark2.urlCount = null;
            }

            this.windowCount = this.windowCount.parentCancel;

            return templateMark2;
        }

        internal void ListResource()
        {
            windowCount = idHeader;
        }

        internal void CopyQueue()
        {
            idHeader = windowCount = new TemplateSet(0x00007fff, 0x00007fff, 0, 0);
        }
    }
}
