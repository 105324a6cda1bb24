/*
 * Owns one OptionsManager created at construction and records a partition token. SortBookmark
 * stores the token, calls the manager's TestPartition with the font, null and 0, and returns true.
 */
using MivaFen.Graphics.Fonts.Otf;

// ReSharper disable once CheckNamespace
namespace MivaFen.Wpf
{
    class SelectionFactory
    {
        PartitionToken partition;

        OptionsManager optionsManager;

        internal SelectionFactory()
        {
            optionsManager = new OptionsManager();
        }

        internal PartitionToken NavigateForm => partition;

        internal OptionsManager ConnectOptions => optionsManager;

        internal bool SortBookmark(OtfFont font, PartitionToken token)
        {
            this.partition = token;
            this.optionsManager.TestPartition(font, null, 0);
            return true;
        }
    }
}
