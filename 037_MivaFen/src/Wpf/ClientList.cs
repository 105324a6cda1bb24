/*
 * Holds one named entry of the parsed XML settings: a name, either a single value or an array of
 * values, and an optional ConfigEditor of child entries. NetworkFactory fills either the children
 * or the values, not both, and later flattens the children into entries named by path.
 */
namespace MivaFen.Wpf
{
    #pragma warning disable
    internal class ClientList
    {
        private string name;
        private string value;
        private string[] values;
        private ConfigEditor children;

        internal ClientList(string name, string value, string[] values)
        {
            this.name = name;
            this.value = value;
            this.values = values;
        }

        internal string ProcessSelection
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        internal string ShowCondition
        {
            get
            {
                return this.value;
            }
            set
            {
                this.value = value;
            }
        }

        /// <summary>
        /// Set only when several value nodes exist; when there is just one, ShowCondition holds it
        /// instead.
        /// </summary>
        internal string[] ProcessAssistant
        {
            get
            {
                return values;
            }
            set
            {
                values = value;
            }
        }

        internal ConfigEditor PublishComponent
        {
            get
            {
                return children;
            }
            set
            {
                children = value;
            }
        }
    }
}
