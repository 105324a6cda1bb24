/*
 * Single-byte table with its own character string and an identity byte table, so byte n decodes to
 * position n; AttachConfig exposes one shared instance.
 */
namespace MivaFen.Mono
{
    internal class ResourceDictionary : TeltanexTable
    {
        private static ResourceDictionary lastCaption = new ResourceDictionary();

        internal static ResourceDictionary AttachConfig
        {
            get { return lastCaption; }
        }

        internal ResourceDictionary()
        {
            rootTimer = ClientSettings.CloneDirectory(620334);

            for (int i = 0; i < variableCollection.Length; i++) { variableCollection[i] = (byte)i; }
        }
    }
}
