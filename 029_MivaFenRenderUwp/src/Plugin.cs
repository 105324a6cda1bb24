/*
 * Holds a string, a FileOptions object and a blend mode defaulting to Normal; the second
 * constructor builds its FileOptions from another instance's and copies its blend mode.
 */
namespace MivaFen.Render.Uwp
{
    internal class Plugin
    {
        internal string logCollection;

        internal FileOptions childUrl;

        internal MivaFen.Graphics.PdfBlendMode keywordsEnabled;


        internal Plugin()
        {
            childUrl = new FileOptions();
            keywordsEnabled = MivaFen.Graphics.PdfBlendMode.Normal;
        }

        internal Plugin(Plugin logCollection)
        {
            childUrl = new FileOptions(logCollection.childUrl);
            keywordsEnabled = logCollection.keywordsEnabled;
        }
    }
}
