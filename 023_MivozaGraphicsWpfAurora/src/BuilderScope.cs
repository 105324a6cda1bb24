using System;
using MivaFen.Graphics;

namespace Mivoza.Graphics.Wpf.Aurora
{
    /// <summary>
    /// Base scope whose drawing members all do nothing. A caller can use the same members whether
    /// or not a native target exists.
    /// </summary>
    internal class BuilderScope
    {
        internal object tag;

        internal BuilderScope()
        {
            ;
        }

        /// <summary>
        /// Nothing to release here. DiskAttribute overrides this to free its native handle.
        /// </summary>
        public virtual void Dispose()
        {
        }

        internal virtual void CloseIcon(double xOffsetX, double xOffsetY, double yOffsetX, double yOffsetY, double xOffset, double yOffset)
        {
        }

        internal virtual void JoinMemory(double xScaleX, double xScaleY, double yScaleX, double yScaleY, double xShearX, double yShearY)
        {
        }

        internal virtual void CopyAssistant(double xScaleX, double xScaleY, double yScaleX, double yScaleY)
        {
        }

        internal virtual void GenerateTeltanex(int strokeColorR)
        {
        }

        internal virtual void ChangeVector(int strokeColorG)
        {
        }

        internal virtual void ReduceBuilder(int strokeColorB)
        {
        }

        internal virtual void InsertXmlFile(double fillColorR, double fillColorG, double fillColorB, double fillColorSum, double strokeColorSum, double opacity)
        {
        }

        /// <summary>
        /// Returns a default-constructed matrix because there is no native state to query.
        /// </summary>
        internal virtual PdfMatrix ResolveClient()
        {
            return new PdfMatrix();
        }

        internal virtual PdfMatrix ListPartition()
        {
            return new PdfMatrix();
        }

        internal virtual void GenerateActivator(ConditionDictionary rgbColorSpaceConversionMatrix, WindowSettings matrix)
        {

        }

        internal virtual void DisconnectBookmark(NodeQueue surface, WindowSettings conversionMatrix, int width, int height)
        {

        }

        internal virtual void LoadXmlFile(OptionsInfo bitmap, double blurRadius)
        {

        }

        internal virtual void CloseActivity(WindowSettings surface, ConditionDictionary shadowColor, byte offsetX, byte offsetY)
        {

        }

        internal virtual void IncreaseProcess(int targetX, int targetY, int targetWidth, int targetHeight)
        {

        }

        internal virtual void SelectConnection(NodeLoader brush)
        {
        }

        /// <summary>
        /// Reports an empty area: width and height become zero, and x and y are left as passed in.
        /// </summary>
        internal virtual void DeleteFile(ref int offsetX, ref int offsetY, ref int offsetWidth, ref int offsetHeight)
        {
            offsetWidth = 0;
            offsetHeight = 0;
        }

        internal virtual void InsertConfig(NodeLoader brush, int width, int height)
        {
        }

        /// <summary>
        /// Pixel overloads come in pairs, taking either a managed array or a native pointer. Both
        /// forms do nothing in this base.
        /// </summary>
        internal virtual void ProcessTemplate(Byte[] brush, uint width, uint height, int stride, double dpi)
        {
        }

        internal virtual void ProcessTemplate(IntPtr brush, uint width, uint height, int stride, double dpi)
        {
        }

        internal virtual void ListPane(Byte[] brush, uint width, uint height, int stride, double dpi)
        {
        }

        internal virtual void ListPane(IntPtr brush, uint width, uint height, int stride, double dpi)
        {
        }

        internal virtual void BatchBuildStore(IntPtr brush, uint width, uint height, int stride, double dpi)
        {
        }

        internal virtual void QuoteBookmark(Byte[] brush, uint width, uint height, int stride, double dpi)
        {
        }

        internal virtual void QuoteBookmark(IntPtr brush, uint width, uint height, int stride, double dpi)
        {
        }

        internal virtual void FindTextFile(Byte[] brush, uint width, uint height, int stride, Byte[] bmask, uint maskWidth, double dpi)
        {
        }

        internal virtual void FindTextFile(IntPtr brush, uint width, uint height, int stride, Byte[] bmask, uint maskWidth, double dpi)
        {
        }

        internal virtual void EnableMenuItem(Byte[] brush, uint width, uint height, int stride, Byte[] bmask, double dpi)
        {
        }

        internal virtual void EnableMenuItem(IntPtr brush, uint width, uint height, int stride, Byte[] bmask, double dpi)
        {
        }

        internal virtual void ToggleAction(double xScaleX, double xScaleY, double yScaleX, double yScaleY, Node center, Node radius, bool spreadMethod)
        {
        }

        internal virtual void TogglePartition(NodeLoader gradientMap, double contrast)
        {
        }
    }
}
