namespace MivaFen.Xamarin.Android
{
    /// <summary>
    /// Defines icon attribute protocol.
    /// </summary>
    internal interface IconAttribute
    {
        /// <summary>
        /// Gets show component.
        /// </summary>
        int ShowComponent
        {
            // Every member of this contract is an int property or method. Implementers must supply
            // all of them, including both DeployPackage overloads.
            get;
        }

        /// <summary>
        /// Gets join.
        /// </summary>
        int Join
        {
            get;
        }

        /// <summary>
        /// Gets build deployment.
        /// </summary>
        int BuildDeployment
        {
            get;
        }

        /// <summary>
        /// Gets show assembly.
        /// </summary>
        int ShowAssembly
        {
            get;
        }

        /// <summary>
        /// Gets join symbol.
        /// </summary>
        int JoinSymbol
        {
            get;
        }

        /// <summary>
        ///  Gets view teltanex.
        /// </summary>
        int ViewTeltanex
        {
            get;
        }

        /// <summary>
        /// Gets update deployment.
        /// </summary>
        int UpdateDeployment
        {
            get;
        }

        /// <summary>
        /// Gets deploy function.
        /// </summary>
        int DeployFunction
        {
            get;
        }

        /// <summary>
        /// Gets insert symbol.
        /// </summary>
        int InsertSymbol
        {
            get;
        }

        /// <summary>
        /// Gets free store.
        /// </summary>
        int FreeStore
        {
            get;
        }

        /// <summary>
        /// Gets unregister config.
        /// </summary>
        int UnregisterConfig
        {
            get;
        }

        /// <summary>
        /// Gets open reference.
        /// </summary>
        int OpenReference
        {
            // This is the last of twelve read-only int properties; none of them declares a setter.
            get;
        }

        /// <summary>
        /// Connects node.
        /// </summary>
        int ConnectNode(int handlerID);

        /// <summary>
        /// Inserts menu.
        /// </summary>
        int InsertMenu(int handlerID);

        /// <summary>
        /// Cleans device.
        /// </summary>
        int CleanDevice(int handlerID, int wrapperHandle);

        /// <summary>
        /// Reduces activator.
        /// </summary>
        int ReduceActivator(int handlerID, int wrapperHandle);

        /// <summary>
        /// Detaches connection.
        /// </summary>
        int DetachConnection(int handlerID);

        /// <summary>
        /// Sorts addin.
        /// </summary>
        int SortAddin(int handlerID);

        /// <summary>
        /// Publishes tree node.
        /// </summary>
        int PublishTreeNode(int handlerID);

        /// <summary>
        /// Searches toolbar.
        /// </summary>
        void SearchToolbar(int handlerID, int wrapperHandle);

        /// <summary>
        /// Edits menu item.
        /// </summary>
        void EditMenuItem();

        /// <summary>
        /// Allocates function.
        /// </summary>
        DomainInfo AllocateFunction(DomainInfo handlerID);

        /// <summary>
        /// Detaches config.
        /// </summary>
        int DetachConfig(int handlerID);

        /// <summary>
        /// Opens deployment.
        /// </summary>
        int OpenDeployment(int handlerID);

        /// <summary>
        /// Deploys package.
        /// </summary>
        DomainInfo DeployPackage(DomainInfo handlerID);

        /// <summary>
        /// Deploys package.
        /// </summary>
        int DeployPackage();

        /// <summary>
        /// Unchecks docking pane.
        /// </summary>
        int UncheckDockingPane(int handlerID);

        /// <summary>
        /// Attaches memory.
        /// </summary>
        ResourceSet AttachMemory(ResourceSet handlerID, int wrapperHandle);

        /// <summary>
        /// Unregisters menu.
        /// </summary>
        ResourceSet UnregisterMenu(ResourceSet handlerID, int wrapperHandle);
    }
}
