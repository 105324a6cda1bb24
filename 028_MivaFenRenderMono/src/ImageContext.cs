/*
 * Pools ProcessScope objects in a chain linked through their rootGenerator field. idHeader is a
 * fixed head node and windowCount is the node most recently handed out. DisablePage reuses or
 * appends the next node and overwrites its three values. ListResource rewinds so later calls reuse
 * the chain, and CopyQueue replaces it with a new head.
 */
namespace MivaFen.Render.Mono
{
    internal class ImageContext
    {
        #region 成员变量

        private ProcessScope idHeader;
        private ProcessScope windowCount;

        #endregion

        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        internal ImageContext()
        {
            CopyQueue();
        }

        #endregion

        internal ProcessScope DisablePage(double idHeader, double windowCount, int sessionCache)
        {
            ProcessScope posleNamed = this.windowCount.rootGenerator;
            if (posleNamed == null)
            {
                posleNamed = new ProcessScope(idHeader, windowCount, sessionCache);
                this.windowCount.rootGenerator = posleNamed;
            }
            else
            {
                posleNamed.idHeader = idHeader;
                posleNamed.windowCount = windowCount;
                posleNamed.sessionCache = sessionCache;
            }

            this.windowCount = this.windowCount.rootGenerator;

            return posleNamed;
        }

        internal void ListResource()
        {
            windowCount = idHeader;
        }

        internal void CopyQueue()
        {
            idHeader = windowCount = new ProcessScope(0, 0, 0);
        }
    }
}
