/*
 * Wraps an AddinHelper holding three independent boolean flags, each under its own SelectionLoader
 * key. Setters store a StubResolver; getters read through SaveMemory, passing a configured
 * fallback taken from PaneManagerContextEditor.SaveLine.
 */
namespace MivaFen.Inspector
{
    public class MenuItemLayout
    {
        private AddinHelper dictionary;


        /// <summary>
        /// Initializes a new instance of the MenuItemLayout class.
        /// </summary>
        public MenuItemLayout()
        {
            this.dictionary = new AddinHelper();
        }

        internal MenuItemLayout(AddinHelper dictionary)
        {
            this.dictionary = dictionary;
        }

        /// <summary>
        /// Returns the wrapped helper itself, not a copy, so a holder of it sees later flag
        /// changes.
        /// </summary>
        internal AddinHelper NavigateXmlFile
        {
            get
            {
                return this.dictionary;
            }
        }

        public bool SaveLine
        {
            get
            {
                return this.dictionary.SaveMemory(SelectionLoader.rootSyncObject, PaneManagerContextEditor.SaveLine(1074211) != 0);
            }
            set
            {
                this.dictionary[SelectionLoader.rootSyncObject] = new StubResolver(value);
            }
        }

        public bool RebuildAddin
        {
            get
            {
                return this.dictionary.SaveMemory(SelectionLoader.firstOptions, PaneManagerContextEditor.SaveLine(1074215) != 0);
            }
            set
            {
                this.dictionary[SelectionLoader.firstOptions] = new StubResolver(value);
            }
        }

        public bool ReplaceComponent
        {
            get
            {
                return this.dictionary.SaveMemory(SelectionLoader.nextMessage, PaneManagerContextEditor.SaveLine(1074219) != 0);
            }
            set
            {
                this.dictionary[SelectionLoader.nextMessage] = new StubResolver(value);
            }
        }
    }
}
