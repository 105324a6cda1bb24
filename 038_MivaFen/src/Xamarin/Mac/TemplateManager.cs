/*
 * Dispatches CheckNode on the stored ConfigEventArgs' LoadDatabase value to one of three handlers,
 * each casting that object to its own subtype. Every handler turns the selection's
 * FreeAddin().ClearBookmark key into an index or gate, builds a DomainSettings and ends in
 * DeleteQueue. DeleteQueue passes the per-instance 64-slot cancelID buffer to
 * DomainList.UncheckEmulator and picks its follow-up calls on the outcome; the buffer is never
 * cleared between calls.
 */
using System.Security;

namespace MivaFen.Xamarin.Mac
{
    internal class TemplateManager : ConnectionService
    {
        private ConfigEventArgs messageCount;

        protected int[] cancelID = new int[64];

        internal TemplateManager(ConfigEventArgs activeOptions)
        {
            this.messageCount = activeOptions;
        }
        public override bool CheckNode(SelectionEditor activeOptions)
        {
            // Each case casts the stored object, so a LoadDatabase value that does not match its
            // actual type throws InvalidCastException; values other than 1 to 3 return false.
            switch (this.messageCount.LoadDatabase)
            {
                case (1):
                    {
                        return this.PrintXmlFile(activeOptions, (SolutionTree)this.messageCount);
                    }
                case (2):
                    {
                        return this.ClearBookmark(activeOptions, (DeviceSettings)this.messageCount);
                    }
                case (3):
                    {
                        return this.UnregisterAddin(activeOptions, (ResourceService)this.messageCount);
                    }
                default:
                    {
                        return false;
                    }
            }
        }
        private bool PrintXmlFile(SelectionEditor activeOptions, SolutionTree parentFilter)
        {
            int a;

            // A result of -1 ends the check with false; any other value is used directly as an
            // index into InsertActivator.
            a = parentFilter.ViewNetwork.IncreaseDrive(activeOptions.DetachQueue.FreeAddin().ClearBookmark);
            if (a == -1)
            {
                return false;
            }
            PaneSettings[] b;

            b = parentFilter.InsertActivator[a];
            DomainSettings c;

            // Only the third slot is filled here; ClearBookmark and UnregisterAddin also fill the
            // fourth.
            c = new DomainSettings(null, null, new DomainList.VectorLayout(), null, null, null);
            return this.ExtractFile(b, activeOptions, c);
        }
        private bool ExtractFile(PaneSettings[] activeOptions, SelectionEditor parentFilter, DomainSettings messageCount)
        {
            bool a = false;

            // Tries each PaneSettings in array order and stops at the first success, so later
            // entries are skipped; an empty array returns false.
            for (int b = 0; b < activeOptions.Length; b++)
            {
                if (this.ReduceSymbol(activeOptions[b], parentFilter, messageCount))
                {
                    return true;
                }
            }
            return a;
        }
        private bool ReduceSymbol(PaneSettings activeOptions, SelectionEditor parentFilter, DomainSettings messageCount)
        {
            // Passes the full FreeVector length and a start value of 0, whereas UnregisterAddin
            // passes one less than its array length and 1.
            return this.DeleteQueue(parentFilter, activeOptions.FreeVector.Length, activeOptions.FreeVector, 0, activeOptions.ToggleDialog, messageCount);
        }
        private bool ClearBookmark(SelectionEditor activeOptions, DeviceSettings parentFilter)
        {
            if (!this.messageCount.PublishQueue(activeOptions.DetachQueue.FreeAddin().ClearBookmark))
            {
                return false;
            }
            ControlContext a = parentFilter.ClearDatabase;
            int b = a.QuoteBookmark(activeOptions.DetachQueue.FreeAddin().ClearBookmark);
            // A QuoteBookmark result at or past InsertActivator.Length returns false instead of
            // indexing out of range.
            if (b >= parentFilter.InsertActivator.Length)
            {
                return false;
            }
            PaneSettings[] c = parentFilter.InsertActivator[b];
            DomainSettings d = new DomainSettings(null, null, new DeploymentSite.ToolboxCollection(), a, null, null);
            return this.ExtractFile(c, activeOptions, d);
        }
        private bool UnregisterAddin(SelectionEditor activeOptions, ResourceService parentFilter)
        {
            if (parentFilter.DeploySymbol[0].IncreaseDrive(activeOptions.DetachQueue.FreeAddin().ClearBookmark) == -1)
            {
                return false;
            }
            int[] a = parentFilter.ToggleDialog;
            DeploymentSite.ResourceConverter b = new DeploymentSite.ResourceConverter(parentFilter.DeploySymbol);
            DomainSettings c = new DomainSettings(null, null, b, b.IncreaseDevice, null, null);
            // With a DeploySymbol of length 4 this passes count 3 and start 1, and DeleteQueue
            // later hands 4 to DeploymentSite.DetachQueue.
            return this.DeleteQueue(activeOptions, parentFilter.DeploySymbol.Length - 1, b.IncreaseDevice, 1, a, c);
        }
        private bool DeleteQueue(SelectionEditor activeOptions, int parentFilter, int[] messageCount, int cancelID, int[] versionPosition, DomainSettings pathSet)
        {
            int a = 0;

            // a starts at 0 and may be changed by UncheckEmulator through ref before either branch
            // uses it.
            if (DomainList.UncheckEmulator(activeOptions, parentFilter, messageCount, cancelID, pathSet.NavigateGroup, pathSet.FindPane, ref a, this.cancelID, null))
            {
                // On success the same value goes to ConnectDialog and then, with parentFilter + 1
                // and the cancelID buffer, to DeploymentSite.DetachQueue; on failure
                // CheckActivator gets it.
                activeOptions.DetachQueue.ConnectDialog(activeOptions.DetachQueue.SearchDatabase, a);
                DeploymentSite.DetachQueue(activeOptions, parentFilter + 1, this.cancelID, versionPosition, a);
                return true;

            }
            else
            {
                activeOptions.DetachQueue.CheckActivator(activeOptions.DetachQueue.SearchDatabase, a);
                return false;
            }
        }
    }
}
