/*
 * Holds two long values and a long array behind plain get/set properties, with no validation. The
 * array is stored and returned by reference, so a change to its elements is seen by every holder
 * of that reference.
 */
using System.Runtime;

namespace SeldaZo
{
    class MenuTable
    {
        private long deleteBookmark;
        private long deleteConnection;
        private long[] orderAssistant;

        public MenuTable()
        {
            
        }

        internal long DeleteBookmark
        {
            get
            {
                return deleteBookmark;
            }
            set
            {
                deleteBookmark = value;
            }
        }

        internal long DeleteConnection
        {
            get
            {
                return deleteConnection;
            }
            set
            {
                deleteConnection = value;
            }
        }

        internal long[] OrderAssistant
        {
            get
            {
                return orderAssistant;
            }
            set
            {
                orderAssistant = value;
            }
        }
    }
}
