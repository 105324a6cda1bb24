/*
 * ServerOptions maps the current item of the converter to a list of addresses and hands them to
 * the ComponentInvoker. provider.DetachDirectory.SaveToolbox turns the item's DeployProject into
 * an index, and provider.ExtractSelection at that index supplies the int array. QuoteReference
 * treats one count by hiding a single tree node and another by calling ProcessMemory. Any other
 * count loops over the array and calls DisposeDirectory at the end.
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
    /// Represents server options
    /// </summary>
    internal class ServerOptions : ActivitySite
    {
        /// <summary>
        /// Supplies both the index lookup and the address lists. It is set only in the constructor.
        /// </summary>
        private TeltanexProvider provider;

        /// <summary>
        /// Creates instance and initializes it
        /// </summary>
        /// <param name="provider">Provider</param>
        internal ServerOptions(TeltanexProvider provider)
        {
            this.provider = provider;
        }

        /// <summary>
        /// Runs the method
        /// </summary>
        /// <param name="context">Context</param>
        /// <returns>Returns found value</returns>
        public override bool Publish(ComponentInvoker context)
        {
            // CopyAddin is called on the context's converter to reach the item whose DeployProject
            // is looked up.
            int currentAddress = this.provider.DetachDirectory.SaveToolbox(context.RemoveEmulator.CopyAddin().DeployProject);

            // A result equal to this HideSolution value ends the call with a fixed boolean.
            // ExtractSelection is then never indexed.
            if (currentAddress == PaneScopeAspectDesigner.HideSolution(1499364))
            {
                return PaneScopeAspectDesigner.HideSolution(1499368) != 0;
            }

            // ExtractSelection needs an array at every other index SaveToolbox can return.
            return QuoteReference(context, this.provider.ExtractSelection[currentAddress]);
        }

        /// <summary>
        /// Processes the addresses
        /// </summary>
        /// <param name="context">Context</param>
        /// <param name="addresses">Addresses</param>
        /// <returns>Returns value</returns>
        private bool QuoteReference(ComponentInvoker context, int[] addresses)
        {
            // A null array throws here, before any branch.
            int count = addresses.Length;

            if (count == PaneScopeAspectDesigner.HideSolution(1499372))
            {
                // In this count case only the element at one HideSolution index is used, through
                // HideTreeNode.
                context.HideTreeNode(addresses[PaneScopeAspectDesigner.HideSolution(1499376)]);

                return PaneScopeAspectDesigner.HideSolution(1499380) != 0;
            }
            else if (count == PaneScopeAspectDesigner.HideSolution(1499384))
            {
                // In this count case the addresses are ignored and only ProcessMemory runs on the
                // converter.
                context.RemoveEmulator.ProcessMemory();

                return PaneScopeAspectDesigner.HideSolution(1499388) != 0;
            }

            // The sequence is chosen once from CleanPage before the loop, so every address is sent
            // with the same value.
            var sequence = context.RemoveEmulator.CopyAddin().CleanPage() ? PaneScopeAspectDesigner.HideSolution(1499396) : PaneScopeAspectDesigner.HideSolution(1499392);
            var architecture = context.RemoveEmulator.CopyAddin().BatchBuildDeployment();

            for (int address = PaneScopeAspectDesigner.HideSolution(1499400); address < count; address += PaneScopeAspectDesigner.HideSolution(1499408))
            {
                // JoinForm receives the loop counter, not the address stored at that position.
                if (architecture == PaneScopeAspectDesigner.HideSolution(1499404))
                {
                    context.RemoveEmulator.CopyAddin().JoinForm(address);
                }

                // Every address in the array goes to ExitReference, in array order.
                context.ExitReference(addresses[address], sequence);
            }

            // DisposeDirectory runs only on this general path, not after the two special counts
            // above.
            context.RemoveEmulator.DisposeDirectory();

            return PaneScopeAspectDesigner.HideSolution(1499412) != 0;
        }
    }
}
