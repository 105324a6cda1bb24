/*
 * Groups a fixed set of StreamService-based components that share the same two size arguments and
 * produces copies of the group. The constructor builds every component up front. FreeAddin then
 * clones the holder shallowly and replaces a chosen subset of components with each component's own
 * RemoveCommand result. Fields outside that subset stay shared between the original and the copy.
 */
using System;
using NSObject = Foundation.NSObject;
using UIKit;
using CoreGraphics;

namespace MivaFen.Xamarin.iOS
{
    internal class MenuItemSerializer
    {
        internal PaneEditor nodeInitialized;

        internal DirectoryStack nextData;

        internal PaneToken childId;

        internal StreamService sessionLength;

        internal StreamService containerSet;

        internal StreamService syncObjectSet;

        internal StubOptions userDataHeader;

        internal StreamService valuesEnabled;

        internal PaneToken parentCancel;

        internal StreamService parentAddress;

        internal PaneToken filterAvailable;

        internal StreamService parentSession;

        internal ToolboxInfo valuesList;

        internal DeviceContext childNames;

        internal FormQueue logID;

        internal BitmapStream rootNames;

        internal StreamService lineHandle;

        internal EmulatorEditor userDataInstance;

        /// <summary>
        /// Both arguments go unchanged to every component. The first ten components get a third
        /// argument of 2 and the last seven get 1. rootNames is not created here, so it stays null
        /// unless assigned later.
        /// </summary>
        internal MenuItemSerializer(int nodeInitialized, int nextData)
        {
            this.logID = new FormQueue(nodeInitialized, nextData, 2);
            this.childNames = new DeviceContext(nodeInitialized, nextData, 2);
            this.userDataHeader = new StubOptions(nodeInitialized, nextData, 2);
            this.userDataInstance = new EmulatorEditor(nodeInitialized, nextData, 2);
            this.childId = new PaneToken(nodeInitialized, nextData, 2);
            this.nextData = new DirectoryStack(nodeInitialized, nextData, 2);
            this.sessionLength = new StreamService(nodeInitialized, nextData, 2);
            this.syncObjectSet = new StreamService(nodeInitialized, nextData, 2);
            this.nodeInitialized = new PaneEditor(nodeInitialized, nextData, 2);
            // valuesList receives the childId instance built just above, so the two refer to the
            // same PaneToken; childId must therefore be created first.
            this.valuesList = new ToolboxInfo(nodeInitialized, nextData, 2, this.childId);
            this.parentCancel = new PaneToken(nodeInitialized, nextData, 1);
            this.filterAvailable = new PaneToken(nodeInitialized, nextData, 1);
            this.parentAddress = new StreamService(nodeInitialized, nextData, 1);
            this.lineHandle = new StreamService(nodeInitialized, nextData, 1);
            this.containerSet = new StreamService(nodeInitialized, nextData, 1);
            this.parentSession = new StreamService(nodeInitialized, nextData, 1);
            this.valuesEnabled = new StreamService(nodeInitialized, nextData, 1);
            // Runs after parentSession is constructed, so the call acts on the finished instance.
            this.parentSession.DisposeServer(false);
        }
        /// <summary>
        /// Returns a new holder rather than this one. The shallow clone copies every field
        /// reference, then logID, childNames, userDataHeader, userDataInstance, childId, nextData
        /// and, if set, rootNames are swapped for the values returned by their RemoveCommand. Each
        /// result is cast back to the field's type.
        /// </summary>
        internal virtual MenuItemSerializer FreeAddin
        {
            get
            {
                MenuItemSerializer v;
                try
                {
                    v = (MenuItemSerializer)this.ConnectDeployment();
                }
                catch (Exception e)
                {
                    // Any failure while cloning is replaced by a plain Exception whose message
                    // comes from SelectionResolver; the caught exception is not attached.
                    throw new Exception(SelectionResolver.NavigateProcess(510756));
                }
                v.logID = (FormQueue)this.logID.RemoveCommand;
                v.childNames = (DeviceContext)this.childNames.RemoveCommand;
                v.userDataHeader = (StubOptions)this.userDataHeader.RemoveCommand;
                v.userDataInstance = (EmulatorEditor)this.userDataInstance.RemoveCommand;
                v.childId = (PaneToken)this.childId.RemoveCommand;
                v.nextData = (DirectoryStack)this.nextData.RemoveCommand;
                // rootNames may be null because the constructor never sets it; a null value is
                // left as-is in the copy.
                if (this.rootNames != null)
                {
                    v.rootNames = (BitmapStream)this.rootNames.RemoveCommand;
                }
                return v;
            }
        }

        /// <summary>
        /// MemberwiseClone makes a shallow copy, so reference fields in the result point to the
        /// same objects as in this instance.
        /// </summary>
        internal virtual object ConnectDeployment()
        {
            return this.MemberwiseClone();
        }
    }
}
