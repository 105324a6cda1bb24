/*
 * Wraps a FormSet of entries together with a FormToken identifier, exposing the identifier's text
 * and an optional DeviceStack that is kept in step with one entry of the set. The public
 * constructor starts from a new PackageLoader and a time-based identifier. The internal
 * constructor adopts an existing set and builds the DeviceStack from the WindowInfo stored under
 * sessionInitialized, if there is one. Assigning ToggleNetwork writes the new stack's
 * CopyDeployment value back into that same entry.
 */
using System;

namespace MivaFen.Inspector
{
    public class AddinSite : DeviceStack
    {
        FormSet nodeInstance;
        FormToken valuesID;
        DeviceStack windowList;

        public AddinSite()
        {
            CopyDeployment = null;
            // The identifier starts as the decimal digits of the current DateTime tick count,
            // wrapped in an IconInvoker.
            valuesID = new IconInvoker(DateTime.Now.Ticks.ToString());
            nodeInstance = new PackageLoader();
            firstContainer = ResourceInvoker.Primary;
        }

        internal AddinSite(FormSet logID)
        {
            this.CopyDeployment = null;
            nodeInstance = logID;
            WindowInfo colors = logID[TextFileConverter.sessionInitialized] as WindowInfo;

            // At least two entries are required. A missing entry, one that is not a WindowInfo, or
            // an array with zero or one entry leaves windowList null. Element 1 decides the
            // wrapper: a StoreStack there gives a ClientHelper, and anything else gives a
            // VectorInvoker.
            if (colors != null && colors.FormatEditor > 1)
            {
                if (colors[1] is StoreStack)
                {
                    this.windowList = new ClientHelper(colors);
                }
                else
                {
                    this.windowList = new VectorInvoker(colors);
                }
            }
            firstContainer = ResourceInvoker.Default;
        }

        internal FormSet RegisterResource
        {
            get { return nodeInstance; }
        }

        internal FormToken UnregisterComponent
        {
            get { return valuesID; }
            set { valuesID = value; }
        }

        public string DisconnectConnection
        {
            get
            {
                string color = "";
                // Reads through whichever concrete token type matches the kind. Any kind other
                // than these two returns "".
                switch (valuesID.ClosePartition)
                {
                    case FormResolver.IndexedSubset: { color = (valuesID as IconInvoker).ReduceImage; break; }
                    case FormResolver.SeparationColorSpace: { color = (valuesID as ImageLayout).ReduceImage; break; }
                }
                return color;
            }
            set
            {
                // An empty string is rejected too, with the same ArgumentNullException as null. An
                // identifier of any other kind silently ignores the value.
                if (string.IsNullOrEmpty(value))
                    throw new ArgumentNullException("value");

                switch (valuesID.ClosePartition)
                {
                    case FormResolver.IndexedSubset: { (valuesID as IconInvoker).ReduceImage = value; return; }
                    case FormResolver.SeparationColorSpace: { (valuesID as ImageLayout).ReduceImage = value; return; }
                }
            }
        }

        public DeviceStack ToggleNetwork
        {
            get { return windowList; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("colorSpaceManager");

                windowList = value;
                // Mirrors the stack's value into the shared set, so RegisterResource reflects the
                // assignment.
                nodeInstance[TextFileConverter.sessionInitialized] = windowList.CopyDeployment;
            }
        }
    }
}
