/*
 * Holds one entry of the tag map kept by OptionsAttributeAddinService: a reference of the same
 * type that keys that map, a second reference and two integers, all with plain get and set access
 * and no checks.
 */
namespace MivaFen.Win
{
    internal class AddinCollectionAddinService
    {
        private AddinAttributeAddinService uriHeader;
        private MenuItemSiteAddinService keywordsCollection;
        private int versionToken;
        private int dataHeader;
        internal AddinCollectionAddinService()
        {
        }
        internal AddinAttributeAddinService AddAddin
        {
            get
            {
                return this.uriHeader;
            }
            set
            {
                this.uriHeader = value;
            }
        }
        internal MenuItemSiteAddinService ConnectPane
        {
            get
            {
                return this.keywordsCollection;
            }
            set
            {
                this.keywordsCollection = value;
            }
        }
        /// <summary>
        /// OptionsAttributeAddinService reads this number as the entry's value, as the image width
        /// or height, as a value cast to an enum, or as the predictor integer.
        /// </summary>
        internal int FormatConfig
        {
            get
            {
                return this.versionToken;
            }
            set
            {
                this.versionToken = value;
            }
        }
        internal int EditNetwork
        {
            get
            {
                return this.dataHeader;
            }
            set
            {
                this.dataHeader = value;
            }
        }
    }
}
