/*
 * Stores a name string at construction and returns it from ToString, so each instance prints as
 * that name.
 */
namespace MivaFen.Xamarin.Android
{
    internal class ActivityDictionary : ServerLoader
    {
        protected string currentHandler;

        internal ActivityDictionary(string name)
        {
            currentHandler = name;
        }

        public override string ToString()
        {
            return currentHandler;
        }
    }
}
