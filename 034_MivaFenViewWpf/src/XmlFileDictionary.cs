/*
 * Holds version strings as constants, one of them in four-part form.
 */
namespace MivaFen.View.Wpf;

internal class XmlFileDictionary
{
    private const string version = "15.3.2";

    internal const string optionsCollection = "15.3.2.0";

    internal const string currentMessage = "15.3.2";
}
