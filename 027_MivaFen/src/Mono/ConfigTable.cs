/*
 * Stores the name passed to the constructor and returns it from ToString.
 */
namespace MivaFen.Mono
{
    internal partial class ConfigTable : SelectionDictionary
    {
        protected string generatorHandle;
        internal ConfigTable(string name)
        {
            generatorHandle = name;
        }
        public override string ToString()
        {
            return generatorHandle;
        }
    }
}
