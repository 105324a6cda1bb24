/*
 * Wraps an inner object and forwards every call to it. Each override passes the last int argument
 * through activeAddress.CleanPartition before handing the call to valuesInstance, which is
 * inherited from FunctionStack. All other arguments, and the inner object's return value, pass
 * through unchanged. ExtractAssistant builds the wrapper around an existing PageService.
 */
namespace MivaFen.Mono
{
    using System.Diagnostics.CodeAnalysis;
    using System.Security;
    internal class NetworkDesigner : FunctionStack
    {

        /// <summary>
        /// Passes both arguments to the base unchanged and adds no state of its own.
        /// </summary>
        protected internal NetworkDesigner(PageService fontMap, DriveInvoker logToken)
            : base(fontMap, logToken)
        {
        }

        /// <summary>
        /// Factory typed as PageService, so callers get the wrapper without naming this class.
        /// </summary>
        internal static PageService ExtractAssistant(PageService fontMap, DriveInvoker logToken)
        {
            return new NetworkDesigner(fontMap, logToken);
        }
        /// <summary>
        /// Only the int is mapped; the DeploymentStack goes to the inner object as it was given.
        /// </summary>
        internal override DeploymentStack HideActivity(DeploymentStack fontMap, int logToken)
        {
            return this.valuesInstance.HideActivity(fontMap, this.activeAddress.CleanPartition(logToken));
        }
        internal override DeploymentStack QuoteMethod(DeploymentStack fontMap, int logToken)
        {
            return this.valuesInstance.QuoteMethod(fontMap, this.activeAddress.CleanPartition(logToken));
        }
        /// <summary>
        /// This and each one-argument override down to ExtractXmlFile map their single int, then
        /// return the inner object's result unchanged.
        /// </summary>
        internal override int UncheckAssembly(int fontMap)
        {
            return this.valuesInstance.UncheckAssembly(this.activeAddress.CleanPartition(fontMap));
        }
        internal override int SearchDockingPane(int fontMap)
        {
            return this.valuesInstance.SearchDockingPane(this.activeAddress.CleanPartition(fontMap));
        }
        internal override int SplitForm(int fontMap)
        {
            return this.valuesInstance.SplitForm(this.activeAddress.CleanPartition(fontMap));
        }
        internal override int DisconnectPane(int fontMap)
        {
            return this.valuesInstance.DisconnectPane(this.activeAddress.CleanPartition(fontMap));
        }
        internal override int SelectTeltanex(int fontMap)
        {
            return this.valuesInstance.SelectTeltanex(this.activeAddress.CleanPartition(fontMap));
        }
        internal override int RegisterDisk(int fontMap)
        {
            return this.valuesInstance.RegisterDisk(this.activeAddress.CleanPartition(fontMap));
        }
        internal override int OrderMenuItem(int fontMap)
        {
            return this.valuesInstance.OrderMenuItem(this.activeAddress.CleanPartition(fontMap));
        }
        internal override int ExtractXmlFile(int fontMap)
        {
            return this.valuesInstance.ExtractXmlFile(this.activeAddress.CleanPartition(fontMap));
        }
        /// <summary>
        /// The first int is passed through untouched; only logToken goes through CleanPartition, as
        /// in ReduceCommand.
        /// </summary>
        internal override int AttachActivator(int fontMap, int logToken)
        {
            return this.valuesInstance.AttachActivator(fontMap, this.activeAddress.CleanPartition(logToken));
        }
        internal override int ReduceCommand(int fontMap, int logToken)
        {
            return this.valuesInstance.ReduceCommand(fontMap, this.activeAddress.CleanPartition(logToken));
        }
    }
}
