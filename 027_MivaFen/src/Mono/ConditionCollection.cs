/*
 * Single-byte table with its own character string and an identity byte table, so byte n decodes to
 * position n; AttachConfig exposes one shared instance.
 */
namespace MivaFen.Mono
{
    internal class ConditionCollection : TeltanexTable
    {
        private static ConditionCollection lastCaption = new ConditionCollection();

        internal static ConditionCollection AttachConfig
        {
            get { return lastCaption; }
        }

        internal ConditionCollection()
        {
            rootTimer = ClientSettings.CloneDirectory(619820);

            for (int i = 0; i < variableCollection.Length; i++) { variableCollection[i] = (byte)i; }
        }
    }
}
