/*
 * One entry of the MenuInfo tree: a key, either a single text or a text array, and an optional
 * list of child entries.
 */
namespace MivaFen.Win
{
    internal class TeltanexStream
    {
        private string key;
        private string text;
        private string[] texts;
        private NodeStack children;

        internal TeltanexStream(string key, string text, string[] texts)
        {
            this.key = key;
            this.text = text;
            this.texts = texts;
        }

        internal string SearchQueue
        {
            get { return key; }
            set { key = value; }
        }

        internal string InsertOutline
        {
            get { return text; }
            set { text = value; }
        }

        internal string[] IncreaseStream
        {
            get { return texts; }
            set { texts = value; }
        }

        /// <summary>
        /// Non-null only on entries that MenuInfo read as parents; entries in the flattened list
        /// never have children.
        /// </summary>
        internal NodeStack ProcessResource
        {
            get { return children; }
            set { children = value; }
        }
    }
}
