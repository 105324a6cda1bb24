/*
 * Holds two long values and a long array as plain read-write properties, with no validation or
 * derived state.
 */
namespace MivaFen.Render.Win
{
    internal class MenuItemSet
    {
        private long orderDockingPane;
        private long selectSolution;
        /// <summary>
        /// The setter stores the caller's array reference as given, so later changes to that array
        /// through either side are visible to both.
        /// </summary>
        private long[] disconnectMemory;
        public MenuItemSet()
        {
        }

        internal long OrderDockingPane
        {
            get
            {
                return orderDockingPane;
            }

            set
            {
                orderDockingPane = value;
            }
        }

        internal long SelectSolution
        {
            get
            {
                return selectSolution;
            }

            set
            {
                selectSolution = value;
            }
        }

        internal long[] DisconnectMemory
        {
            get
            {
                return disconnectMemory;
            }

            set
            {
                disconnectMemory = value;
            }
        }
    }
}
