/*
 * Declares a contract of members only: parameterless methods returning byte, short, int, long or
 * double, void methods taking one value of those types, two read-only integer properties, and a
 * few other shapes.
 */
namespace MivaFen.Mono
{
    internal interface PluginHelper
    {
        byte SortBuilder();

        int CopyPlugin
        {
            get;
        }

        int UpdateTextFile
        {
            get;
        }

        byte EnableBookmark();

        short ToggleView();

        int SaveSelection();

        int UpdateProcess();

        long EditQueue();

        long SelectAddin();

        double CopyBuilder();

        double SearchCommand();

        /// <summary>
        /// The only member here that both takes an argument and returns a value.
        /// </summary>
        int ClearEditor(int parentUserData);

        void CopyDirectory(int parentUserData);

        void CloneImage(int parentUserData);

        void UncheckQueue(int parentUserData);

        void FreeConfig(long parentUserData);

        void DetachBuilder(double parentUserData);

        void DisposeImage(double parentUserData);

        void SearchFunction();

        void SplitComponent();

        int RegisterProcess();

        void ConnectReference(int parentUserData);

        byte BuildTextFile();

        /// <summary>
        /// The only member taking an array, passed together with two integers.
        /// </summary>
        void FindStore(byte[] parentUserData, int urlEnabled, int categoryHeader);

        void ProcessRegistry(byte parentUserData);
    }
}
