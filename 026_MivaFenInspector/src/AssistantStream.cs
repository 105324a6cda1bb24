/*
 * Base type holding a name string, a ViewSet and a DialogManager, with virtual hooks that default
 * to doing nothing or returning a constant or null. The static factory IncreaseDatabase picks the
 * concrete type. When AssistantDictionary.EnablePage accepts the name and view set, a
 * DomainDesigner produces a list of AssistantDictionary items, which are wrapped in a
 * ConditionQueue with the DialogManager. Otherwise a SolutionEditor is built from the name and
 * view set alone.
 */
using System;
using System.IO;
namespace MivaFen.Inspector
{
    internal class AssistantStream
    {
        protected DialogManager firstContainer;
        protected string activeAddress;
        protected ViewSet userDataDisposed;
        /// <summary>
        /// The string parameter firstContainer goes into the field activeAddress, and the ViewSet
        /// into userDataDisposed. The DialogManager starts from a constant, not an argument;
        /// FormatPackage can replace it later.
        /// </summary>
        protected AssistantStream(string firstContainer, ViewSet activeAddress)
        {
            this.activeAddress = firstContainer;
            userDataDisposed = activeAddress;
            this.firstContainer = (DialogManager)PaneScopeAspectDesigner.HideSolution(1400013);
        }
        internal DialogManager FormatPackage
        {
            get => firstContainer;
            set => firstContainer = value;
        }
        internal string CleanEditor => activeAddress;
        internal ViewSet UncheckEmulator => userDataDisposed;
        /// <summary>
        /// Empty by default; a derived type supplies the behaviour.
        /// </summary>
        internal virtual void Publish(char[] firstContainer)
        {
        }
        internal virtual void ReduceAspect(char[] firstContainer)
        {
        }
        internal virtual void SplitBookmark(AssistantDictionary firstContainer)
        {
        }
        internal virtual double Join()
        {
            return PaneScopeAspectDesigner.ReduceAspect(1400001);
        }
        /// <summary>
        /// Returns null unless overridden, so callers can receive null.
        /// </summary>
        internal virtual FunctionSite ToggleResource(ReferenceSet firstContainer)
        {
            return null;
        }
        internal virtual bool ReplaceConnection(Stream firstContainer, byte[] activeAddress, byte[] userDataDisposed, double currentNode)
        {
            return PaneScopeAspectDesigner.HideSolution(1400009) != 0;
        }
        internal virtual void DetachControl(Stream firstContainer, byte[] activeAddress, byte[] userDataDisposed, string currentNode, ConfigEventArgs addressSet, double queryHeader, double addressMap, double timer)
        {
        }
        /// <summary>
        /// A null ViewSet is rejected before EnablePage runs; the string is not checked here. The
        /// DialogManager reaches only the ConditionQueue branch.
        /// </summary>
        internal static AssistantStream IncreaseDatabase(string firstContainer, ViewSet activeAddress, DialogManager userDataDisposed)
        {
            if (activeAddress is null)
            {
                throw new System.ArgumentNullException(ImageOptionsAspectDesigner.BuildDomain(101582));
            }
            if (AssistantDictionary.EnablePage(firstContainer, activeAddress))
            {
                DomainDesigner designer = new DomainDesigner(firstContainer, activeAddress, userDataDisposed);
                System.Collections.Generic.List<AssistantDictionary> items = designer.Join();
                return new ConditionQueue(items, userDataDisposed);
            }
            else
            {
                return new SolutionEditor(firstContainer, activeAddress);
            }
        }
    }
}
