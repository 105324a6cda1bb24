/*
 * Provides one shared instance through ViewXmlFile, whose byte table maps every index to itself.
 */
namespace MivaFen.Wpf
{
    internal class XmlFileSite : DialogContext
    {
        internal XmlFileSite()
        {
            currentNames = FunctionContext.SearchEditor(609133);

            // Each slot i holds (byte)i, so any index past 255 wraps back to 0.
            for (int i = 0; i < valuesDisposed.Length; i++)
                valuesDisposed[i] = (byte)i;

            name = FunctionContext.SearchEditor(72811);
        }

        static XmlFileSite instance = new XmlFileSite();
        internal static XmlFileSite ViewXmlFile { get { return instance; } }
    }
}
