/*
 * A list of RegistrySettings; the constructor ignores its LineConverter argument.
 */
using System.Collections.Generic;

namespace MivaFen.Wpf
{
    internal sealed class EditorDictionary : List<RegistrySettings>
    {
        internal EditorDictionary(LineConverter optionsFile)
        { }
    }
}
