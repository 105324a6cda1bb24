/*
 * Interface declaring six read-only integer properties and methods that map one, two or three
 * integers to an integer. It also has two void methods and members that return ActivatorCollection
 * or Toolbox values.
 */
namespace MivaFen.Mono
{
    internal interface FunctionService
    {
        int DisconnectSolution { get; }

        int OrderControl { get; }

        int SearchServer { get; }

        int DisconnectDrive { get; }

        int AttachFile { get; }

        int BuildEditor { get; }

        int DisconnectTreeNode(int activeUserData);

        int FreeMenuItem(int activeUserData);

        int HideStream(int activeUserData);

        int OrderCommand(int activeUserData);

        int DisconnectStore(int activeUserData);

        int UpdateMenu(int activeUserData);

        /// <summary>
        /// SelectLine and LoadFile are the only members taking three integers.
        /// </summary>
        int SelectLine(int activeUserData, int generatorHandle, int filterList);

        int LoadFile(int activeUserData, int generatorHandle, int filterList);

        int IncreaseReference(int activeUserData, int generatorHandle);

        int OrderPartition(int activeUserData, int generatorHandle);

        /// <summary>
        /// Unlike the other two-integer members it returns nothing, so its effect shows only
        /// through the implementer's state.
        /// </summary>
        void NavigateSolution(int activeUserData, int generatorHandle);

        /// <summary>
        /// The only member taking no arguments and returning nothing.
        /// </summary>
        void ToggleEmulator();

        ActivatorCollection ProcessDockingPane(ActivatorCollection activeUserData);

        int PrintToolbox(int activeUserData, int generatorHandle);

        int EditGroup(int activeUserData, int generatorHandle);

        int AttachDialog(int activeUserData);

        int EditControl(int activeUserData);

        /// <summary>
        /// DeployFile is overloaded: this form maps an ActivatorCollection, the next takes no
        /// arguments and returns an int, and an implementer must supply both.
        /// </summary>
        ActivatorCollection DeployFile(ActivatorCollection activeUserData);

        int DeployFile();

        /// <summary>
        /// The one member that turns two integers into a Toolbox.
        /// </summary>
        Toolbox TestPane(int activeUserData, int generatorHandle);
    }
}
