/*
 * Holds a loaded IconToken together with flags and arrays, and hands out copies of a stored array
 * of doubles. HidePartition is the factory: it loads the token from a stream and tolerates a
 * failed load. ActivatorResolver.ChangeDomain depends on that by checking RemoveProcess for null.
 */
using System;
using System.IO;
using System.Runtime.Versioning;

namespace MivaFen.Inspector
{
    internal class ContextService
    {
#pragma warning disable

        internal IconToken RemoveProcess
        {
            get;
            set;
        }

        internal bool DisposeMethod
        {
            get;
            set;
        }

        internal bool ExitAssistant
        {
            get;
            set;
        }

        internal bool EditSymbol
        {
            get;
            set;
        }

        internal Double[] AttachNetwork
        {
            get;
            set;
        }

        internal bool ReduceDialog
        {
            get;
            set;
        }

        internal PartitionAttribute[] JoinEmulator
        {
            get;
            set;
        }

        internal Int32[] CopyLine
        {
            get;
            set;
        }

        internal Double[] ReplaceTextFile(int lineAvailable, ActionEventArgs managerInitialized, Double[] activeMessage)
        {
            // AttachNetwork must be set before this call. It is cloned so DisableAssistant can
            // change the returned values without altering the stored array. The incoming array
            // argument is replaced, not filled.
            activeMessage = (Double[])AttachNetwork.Clone();
            managerInitialized.DisableAssistant(activeMessage);

            return activeMessage;
        }

        internal static ContextService HidePartition(Stream lineAvailable, string managerInitialized, string activeMessage, int lastPropStore, bool childVariable, bool messageCollection, bool activeManager)
        {
            ContextService addressAvailable = new ContextService();

            try
            {
                // If ReplaceStore throws, the exception is discarded and RemoveProcess stays null,
                // so the factory still returns an object.
                addressAvailable.RemoveProcess = IconToken.ReplaceStore(lineAvailable, managerInitialized, activeMessage, lastPropStore, messageCollection, activeManager);
            }
            catch
            {

            }

            addressAvailable.ReduceDialog = childVariable;

            return addressAvailable;
        }
    }
}
