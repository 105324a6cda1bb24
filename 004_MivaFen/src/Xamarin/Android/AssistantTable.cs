/*
 * Stores two integers behind plain get/set properties with no checks or side effects;
 * OrderMenuItem reads and writes the sizePosition field, not a field named for menus.
 */
namespace MivaFen.Xamarin.Android
{
    internal class AssistantTable
    {
        private int menuPosition;
        private int sizePosition;
        public AssistantTable()
        {

        }
        // For each sourceCommand, transition and navigation
        internal int NavigateMenuItem
        {
            get
            {
                return menuPosition;
            }
            set
            {
                menuPosition = value;
            }
        }
        // For each component - mechanism 
        internal int OrderMenuItem
        {
            get
            {
                return sizePosition;
            }
            set
            {
                sizePosition = value;
            }
        }

    }
}
