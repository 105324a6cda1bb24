/*
 * A FormDesigner that sets the inherited pathInitialized to 1 and wrapperCollection to true, and
 * answers DisconnectBitmap(index) by wrapping that element of the DeviceCollection's
 * UpdateEmulator in a new Partition.
 */
namespace MivaFen.Uwp
{
    internal class DialogStack : FormDesigner
    {
        private DeviceCollection collection;

        internal DialogStack(DeviceCollection collection)
        {
            pathInitialized = 1;
            this.collection = collection;
            wrapperCollection = true;
        }

        #region Methods

        internal override PluginDictionary DisconnectBitmap(int index)
        {
            return new Partition((ProcessSettings)this.collection.OpenControl.UpdateEmulator[index]);
        }

        #endregion
    } // class DialogStack
} // namespace MivaFen.Uwp
