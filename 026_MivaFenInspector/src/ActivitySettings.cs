/*
 * Gives typed access to an AddinHelper dictionary whose SelectionLoader.uriCache entry holds a
 * WindowType, and wraps that entry in a TextFileSite. The RebuildAddin setter writes the wrapped
 * WindowType back, or clears the entry, so the cached wrapper and the dictionary stay in step.
 */
namespace MivaFen.Inspector
{
    internal class ActivitySettings
    {
        private AddinHelper dictionary;
        private TextFileSite _access;

        internal ActivitySettings()
        {
            this.dictionary = new AddinHelper();
        }

        internal ActivitySettings(AddinHelper dictionary)
        {
            this.dictionary = dictionary;
            // A missing entry, or one of another type, yields null here and leaves _access unset.
            WindowType xmlFile = this.dictionary[SelectionLoader.uriCache] as WindowType;
            if (xmlFile != null)
            {
                this._access = new TextFileSite(xmlFile);
            }
        }

        internal AddinHelper SaveLine
        {
            get
            {
                return dictionary;
            }
        }

        internal TextFileSite RebuildAddin
        {
            get
            {
                return _access;
            }
            set
            {
                this._access = value;
                if (this._access != null)
                {
                    this.dictionary[SelectionLoader.uriCache] = this._access.NavigateXmlFile;
                }
                else
                {
                    this.dictionary[SelectionLoader.uriCache] = null;
                }
            }
        }
    }
}
