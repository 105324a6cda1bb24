namespace MivaFen.Inspector
{
    partial class XmlFileConverter
    {
        /// <summary>
        /// Whether the image is four-component (CMYK): its colour space is one of two names, or an
        /// ICC-based array whose profile stream has four components, as the Windows copy of this
        /// decoder tests. The names compared and the entry names are hidden-table strings in both
        /// copies, so it throws that the table is not shipped.
        /// </summary>
        private bool ToggleDatabase(AddinHelper plugin)
        {
            throw HiddenTable.NotShipped();
        }
    }
}
