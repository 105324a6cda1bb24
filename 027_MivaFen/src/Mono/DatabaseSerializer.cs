/*
 * Single-byte table in which byte n is character n of its string, and which also sets an encoding
 * name. AttachConfig holds one shared instance, while the name-based factories create their own.
 */
namespace MivaFen.Mono
{

    /// <summary>
    /// Default single-byte encoding, and the fallback of HideTeltanex and AllocateMethod.
    /// </summary>
    internal class DatabaseSerializer : TeltanexTable
    {
        private static DatabaseSerializer lastCaption = new DatabaseSerializer();

        internal static DatabaseSerializer AttachConfig
        {
            get { return lastCaption; }
        }

        internal DatabaseSerializer()
        {
            rootTimer = ClientSettings.CloneDirectory(620848);

            for (int i = 0; i < variableCollection.Length; i++) { variableCollection[i] = (byte)i; }

            name = ClientSettings.CloneDirectory(70290);
        }
    }
}
