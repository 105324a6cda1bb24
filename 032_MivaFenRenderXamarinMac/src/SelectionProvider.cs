using System;

namespace MivaFen.Render.Xamarin.Mac
{
    // base class for the pixel blending operations
    internal class SelectionProvider
    {
        // initialize an instance of the blending base class
        public SelectionProvider()
        {
        }

        // blend the source pixels into the destination buffer, weighted by the mask
        internal virtual void AddClient(Int32[] managerMap, Int32 logCache, Int32 optionsSet, Int32[] versionHeader, Int32 logPosition, Byte[] variableCollection, Int32 node)
        {
            throw new NotSupportedException();
        }

        // blend a constant color into the destination buffer, weighted by the mask
        internal virtual void AddClient(Int32[] managerMap, Int32 logCache, Int32 optionsSet, Int32 versionHeader, Byte[] logPosition, Int32 variableCollection)
        {
            throw new NotSupportedException();
        }

        // blend the source pixels into the destination buffer, weighted by the mask
        internal virtual void AddClient(Byte[] managerMap, Int32 logCache, Int32 optionsSet, Byte[] versionHeader, Int32 logPosition, Byte[] variableCollection, Int32 node)
        {
            throw new NotSupportedException();
        }

        // blend a constant color into the destination buffer, weighted by the mask
        internal virtual void AddClient(Byte[] managerMap, Int32 logCache, Int32 optionsSet, Int32 versionHeader, Byte[] logPosition, Int32 variableCollection)
        {
            throw new NotSupportedException();
        }

        // blend the gray and alpha source pixels into the gray destination buffer, weighted by the mask
        internal virtual void FindView(Byte[] managerMap, Int32 logCache, Int32 optionsSet, Byte[] versionHeader, Int32 logPosition, Byte[] variableCollection, Int32 node)
        {
            throw new NotSupportedException();
        }

        // blend a constant gray and alpha color into the gray destination buffer, weighted by the mask
        internal virtual void FindView(Byte[] managerMap, Int32 logCache, Int32 optionsSet, Int32 versionHeader, Byte[] logPosition, Int32 variableCollection)
        {
            throw new NotSupportedException();
        }

        // blend the gray and alpha source pixels into the gray and alpha destination buffer, weighted by the mask
        internal virtual void DeployCommand(Byte[] managerMap, Int32 logCache, Int32 optionsSet, Byte[] versionHeader, Int32 logPosition, Byte[] variableCollection, Int32 node)
        {
            throw new NotSupportedException();
        }

        // blend a constant gray and alpha color into the gray and alpha destination buffer, weighted by the mask
        internal virtual void DeployCommand(Byte[] managerMap, Int32 logCache, Int32 optionsSet, Int32 versionHeader, Byte[] logPosition, Int32 variableCollection)
        {
            throw new NotSupportedException();
        }

        // blend the RGBA source pixels into the RGB destination buffer, weighted by the mask
        internal virtual void PublishDatabase(Byte[] managerMap, Int32 logCache, Int32 optionsSet, Byte[] versionHeader, Int32 logPosition, Byte[] variableCollection, Int32 node)
        {
            throw new NotSupportedException();
        }

        // blend a constant color into the RGB destination buffer, weighted by the mask
        internal virtual void PublishDatabase(Byte[] managerMap, Int32 logCache, Int32 optionsSet, Int32 versionHeader, Byte[] logPosition, Int32 variableCollection)
        {
        }
    }
}
