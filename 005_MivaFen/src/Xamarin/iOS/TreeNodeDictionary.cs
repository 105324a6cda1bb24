/*
 * Declares an internal contract made of twelve read-only integer properties and a set of
 * operations. Most operations take one or two integers and return an integer or nothing. A few
 * operations map a PathManager or an ActionQueue to a value of the same type.
 */
namespace MivaFen.Xamarin.iOS
{
    internal interface TreeNodeDictionary
    {
        int ProcessProject { get; }
        int RegisterResource { get; }
        int LoadFile { get; }
        int RemoveAssembly { get; }
        int ProcessContext { get; }
        int FormatCondition { get; }
        int ChangeTreeNode { get; }
        int SelectProject { get; }
        int DisableResource { get; }
        int RemoveBookmark { get; }
        int CopyPartition { get; }
        int ExitDrive { get; }

        int ShowComponent(int sessionCount);
        int DetachPartition(int sessionCount);
        int HideAssistant(int sessionCount, int activePath);
        int ExitNode(int sessionCount, int activePath);
        int DetachSymbol(int sessionCount);
        int RebuildPlugin(int sessionCount);
        int FreeServer(int sessionCount);
        void RegisterTemplate(int sessionCount, int activePath);
        void AllocateConfig();
        PathManager UncheckDirectory(PathManager sessionCount);
        int ProcessEditor(int sessionCount);
        int DisconnectBookmark(int sessionCount);
        /// <summary>
        /// TestMenu is overloaded: passing a PathManager returns a PathManager, while calling it
        /// with no argument returns an integer.
        /// </summary>
        PathManager TestMenu(PathManager sessionCount);
        int TestMenu();
        int AddDrive(int sessionCount);
        /// <summary>
        /// Both ActionQueue operations take a queue plus an integer and return a queue.
        /// </summary>
        ActionQueue CloseActivator(ActionQueue sessionCount, int activePath);
        ActionQueue CloneGroup(ActionQueue sessionCount, int activePath);
    }
}
