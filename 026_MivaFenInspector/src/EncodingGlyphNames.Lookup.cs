namespace MivaFen.Inspector
{
    partial class EncodingGlyphNames
    {
        internal static string[] GetGlyphNames(string encodingName)
        {
            // The result is always a new array, so a caller can change it without touching the
            // shared static tables. If no selector matches, it is returned with every slot null.
            string[] names = new string[PaneManagerContextEditor.SaveLine(82486)];
            string[] table = null;
            string encoding = encodingName;
            // Selectors are compared with string ==, which compares by value and is
            // case-sensitive. The first match wins, so the order of these checks matters only if
            // two keys are equal.
            if (encoding == IconConverterContextEditor.NavigateXmlFile(41090))
            {
                table = EncodingGlyphNames.lineAvailable;
            }
            else if (encoding == IconConverterContextEditor.NavigateXmlFile(41125))
            {
                table = activeMessage;
            }
            else if (encoding == IconConverterContextEditor.NavigateXmlFile(41160))
            {
                table = lastPropStore;
            }
            else if (encoding == IconConverterContextEditor.NavigateXmlFile(32636))
            {
                table = childVariable;
            }
            else if (encoding == IconConverterContextEditor.NavigateXmlFile(32669))
            {
                table = messageCollection;
            }
            else if (encoding == IconConverterContextEditor.NavigateXmlFile(41197))
            {
                table = activeManager;
            }
            // The copy runs only when a table was chosen, which keeps an unknown selector from
            // dereferencing null.
            if (table != null)
                for (int i = PaneManagerContextEditor.SaveLine(82490); i < PaneManagerContextEditor.SaveLine(82498); i += PaneManagerContextEditor.SaveLine(82494))
                {
                    names[i] = table[i];
                }
            return names;
        }
    }
}
