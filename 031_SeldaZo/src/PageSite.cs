/*
 * Keeps a reusable singly linked list of DomainAttribute nodes behind a fixed head, with versionNs
 * as a write cursor.
 */
namespace SeldaZo
{
    internal class PageSite
    {
        private DomainAttribute instanceEnabled;
        private DomainAttribute versionNs;

        #region ' Конструкторы '

        internal PageSite()
        {
            this.ViewIcon();
        }
        #endregion

        #region ' Методы '

        /// <summary>
        /// Reuses the node after the cursor if one exists, otherwise allocates and links it, then
        /// advances the cursor onto it.
        /// </summary>
        internal DomainAttribute EnableControl(double x, double y, int created)
        {
            DomainAttribute PixelRectNew = this.versionNs.rootValues;
            if (PixelRectNew == null)
            {
                PixelRectNew = new DomainAttribute(x, y, created);
                this.versionNs.rootValues = PixelRectNew;
            }
            else
            {
                PixelRectNew.firstOffset = x;
                PixelRectNew.secondOffset = y;
                PixelRectNew.createdValues = created;
            }
            this.versionNs = this.versionNs.rootValues;
            return PixelRectNew;
        }

        /// <summary>
        /// Rewinds the cursor, so later EnableControl calls overwrite existing nodes; after three
        /// nodes and two rewritten calls, the third keeps its old values.
        /// </summary>
        internal void ConnectStub()
        {
            this.versionNs = this.instanceEnabled;
        }

        /// <summary>
        /// Discards the whole list by starting a new head at (0,0,0).
        /// </summary>
        internal void ViewIcon()
        {
            this.instanceEnabled = this.versionNs = new DomainAttribute(0, 0, 0);
        }
        #endregion
    }

    internal class DomainAttribute : AssistantInvoker
    {
        #region ' Поля '

        internal int createdValues;
        /// <summary>
        /// Link to the next node; null at the end of the list.
        /// </summary>
        internal DomainAttribute rootValues;
        #endregion

        #region ' Методы '

        internal DomainAttribute(double x, double y, int created)
            : base(x, y)
        {
            this.createdValues = created;
        }
        #endregion
    }
}
