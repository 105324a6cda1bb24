/*
 * ControlEventArgs adapts a ProcessSet to the PluginDesigner base. Both ReduceAspect and Publish
 * wrap the set's PublishQueue, AllocatePartition and CloneBitmap in new VectorSet objects and
 * bundle them into a MenuInfo. They then pass array lengths and OrderPackage values to the base
 * methods CopyConfig or RemoveEmulator. The three protected overrides build fresh VectorSets over
 * the same arrays whenever the base asks for them.
 */
using System.Windows.Forms;
using DevExpress.XtraBars;
using MivaFen.Inspector.Properties;
using DevExpress.XtraBars.Docking2010.Views;
using DevExpress.XtraBars.Docking2010;
using System.Security;
using ActiproSoftware.SyntaxEditor;
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Core;
using System.Security.Cryptography;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraSplashScreen;


namespace MivaFen.Inspector
{
    /// <summary>
    /// Represents control event args
    /// </summary>
    internal class ControlEventArgs : PluginDesigner
    {
        /// <summary>
        /// Supplies every array and the JoinVector used by all the methods below. It is set only in
        /// the constructor.
        /// </summary>
        private ProcessSet queryQueue;

        /// <summary>
        /// Creates instance and initializes it
        /// </summary>
        /// <param name="queryQueue">Query queue</param>
        internal ControlEventArgs(ProcessSet queryQueue)
        {
            this.queryQueue = queryQueue;
        }

        /// <summary>
        /// Extends method
        /// </summary>
        /// <param name="context">Context</param>
        /// <returns>Returns the found value</returns>
        public override bool ReduceAspect(RegistryInvoker context)
        {
            //initialize parameters
            VectorSet query = new VectorSet(this.queryQueue.PublishQueue);
            // Fresh VectorSet objects are made on every call rather than kept in fields.
            VectorSet activeAddress = new VectorSet(this.queryQueue.AllocatePartition);
            VectorSet privateData = new VectorSet(this.queryQueue.CloneBitmap);
            // MenuInfo takes AllocatePartition first, PublishQueue second and CloneBitmap third.
            // This differs from the order of the SplitBookmark, Join and ToggleResource overrides
            // below.
            MenuInfo parameters1 = new MenuInfo(activeAddress, null, query, null, privateData, null);

            //process queue
            return CopyConfig(context,
                this.queryQueue.PublishQueue.Length - PaneScopeAspectDesigner.HideSolution(1499760),
                query.OrderPackage,
                PaneScopeAspectDesigner.HideSolution(1499764),
                this.queryQueue.AllocatePartition.Length,
                this.queryQueue.CloneBitmap.Length,
                this.queryQueue.JoinVector,
                parameters1);
        }

        /// <summary>
        /// Runs the method
        /// </summary>
        /// <param name="context">Context</param>
        /// <returns>Returns the found result</returns>
        public override bool Publish(ComponentInvoker context)
        {
            //if there is no access to queue element
            if ((this.queryQueue.GenerateNode(context.RemoveEmulator.CopyAddin().DeployProject) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1499768))
            {
                // When GenerateNode's answer for the current item's DeployProject matches a
                // HideSolution value, the method returns a fixed result and never builds the sets.
                return PaneScopeAspectDesigner.HideSolution(1499772) != 0;
            }

            //initialize parameters
            VectorSet query = new VectorSet(this.queryQueue.PublishQueue);
            // Unlike ReduceAspect, Publish also passes the OrderPackage of the AllocatePartition
            // and CloneBitmap sets to the base method, along with every array length.
            VectorSet activeAddress = new VectorSet(this.queryQueue.AllocatePartition);
            VectorSet privateData = new VectorSet(this.queryQueue.CloneBitmap);
            MenuInfo parameters1 = new MenuInfo(activeAddress, null, query, null, privateData, null);

            //process queue
            return RemoveEmulator(context,
                this.queryQueue.PublishQueue.Length - PaneScopeAspectDesigner.HideSolution(1499776),
                query.OrderPackage,
                PaneScopeAspectDesigner.HideSolution(1499780),
                activeAddress.OrderPackage,
                this.queryQueue.AllocatePartition.Length,
                privateData.OrderPackage,
                this.queryQueue.CloneBitmap.Length,
                this.queryQueue.JoinVector,
                parameters1);
        }

        /// <summary>
        /// Creates state set1
        /// </summary>
        /// <returns>Returns state set1</returns>
        protected override CommandService.EditorDictionary SplitBookmark()
        {
            // Each of the three overrides returns a new VectorSet over one array of the
            // ProcessSet.
            return new VectorSet(this.queryQueue.PublishQueue);
        }

        /// <summary>
        /// Creates state set2
        /// </summary>
        /// <returns>Returns state set2</returns>
        protected override CommandService.EditorDictionary Join()
        {
            return new VectorSet(this.queryQueue.CloneBitmap);
        }

        /// <summary>
        /// Creates state set3
        /// </summary>
        /// <returns>Returns state set3</returns>
        protected override CommandService.EditorDictionary ToggleResource()
        {
            return new VectorSet(this.queryQueue.AllocatePartition);
        }
    }
}
