/*
 * A base class whose virtual drawing operations do nothing, so a subclass overrides only what it
 * supports. Each matrix getter returns a new default PdfMatrix. ExitLine zeroes its third and
 * fourth arguments and leaves the first two as passed. The signatures take the native-handle
 * wrappers BuilderQueue, TeltanexTable, DockingPaneLayout and GroupDesigner. The paired byte[] and
 * IntPtr overloads take the same width, height, stride and alpha.
 */
using System;

namespace Mivoza.Graphics.Wpf.Aurora {
    internal class SymbolProvider {
        internal object valuesEnabled;

        internal SymbolProvider() {
        }

        /// <summary>
        /// The class does not implement IDisposable, so owners must call this directly.
        /// </summary>
        public virtual void Dispose() {
        }

        internal virtual void ExtractIcon(double x1, double y1, double x2, double y2, double x3, double y3) {
        }

        internal virtual void AddDatabase(double x1, double y1, double x2, double y2, double x3, double y3) {
        }

        internal virtual void ChangeGroup(double value1, double value2, double value3, double value4) {
        }

        internal virtual void CloneXmlFile(int value) {
        }

        internal virtual void HideActivity(int value) {
        }

        internal virtual void BatchBuildForm(int value) {
        }

        internal virtual void Build(double value1, double value2, double value3, double value4, double value5, double value6) {
        }

        /// <summary>
        /// Each call builds a new matrix, so a caller changing it affects no other caller.
        /// </summary>
        internal virtual MivaFen.Graphics.PdfMatrix ExitView() {
            return new MivaFen.Graphics.PdfMatrix();
        }

        internal virtual MivaFen.Graphics.PdfMatrix SelectGroup() {
            return new MivaFen.Graphics.PdfMatrix();
        }

        internal virtual void ToggleStore(TeltanexTable paint, BuilderQueue path) {
        }

        internal virtual void OrderTreeNode(BuilderHelper helper, BuilderQueue path, int value1, int value2) {
        }

        internal virtual void OpenAspect(DockingPaneLayout layout, double value) {
        }

        internal virtual void ListCondition(BuilderQueue path, TeltanexTable paint, byte value1, byte value2) {
        }

        internal virtual void ProcessPane(int x, int y, int width, int height) {
        }

        internal virtual void DetachDomain(GroupDesigner surface) {
        }

        /// <summary>
        /// The base version reports a zero size through value3 and value4. value1 and value2 come
        /// back unchanged.
        /// </summary>
        internal virtual void ExitLine(ref int value1, ref int value2, ref int value3, ref int value4) {
            value3 = 0;
            value4 = 0;
        }

        internal virtual void ExtractPath(GroupDesigner surface, int x, int y) {
        }

        internal virtual void SortBuilder(byte[] data, uint width, uint height, int stride, double alpha) {
        }

        internal virtual void SortBuilder(IntPtr data, uint width, uint height, int stride, double alpha) {
        }

        internal virtual void ShowLine(byte[] data, uint width, uint height, int stride, double alpha) {
        }

        internal virtual void ShowLine(IntPtr data, uint width, uint height, int stride, double alpha) {
        }

        internal virtual void ReplaceProcess(IntPtr data, uint width, uint height, int stride, double alpha) {
        }

        internal virtual void TestCommand(byte[] data, uint width, uint height, int stride, double alpha) {
        }

        internal virtual void TestCommand(IntPtr data, uint width, uint height, int stride, double alpha) {
        }

        /// <summary>
        /// The mask here comes with its own stride; the ShowComponent overloads take none.
        /// </summary>
        internal virtual void FreeMemory(byte[] data, uint width, uint height, int stride, byte[] mask, uint maskStride, double alpha) {
        }

        internal virtual void FreeMemory(IntPtr data, uint width, uint height, int stride, byte[] mask, uint maskStride, double alpha) {
        }

        internal virtual void ShowComponent(byte[] data, uint width, uint height, int stride, byte[] mask, double alpha) {
        }

        internal virtual void ShowComponent(IntPtr data, uint width, uint height, int stride, byte[] mask, double alpha) {
        }

        /// <summary>
        /// Takes two end points, two BitmapTable colors and an extend flag; the base version
        /// ignores them all.
        /// </summary>
        internal virtual void ListDevice(double x1, double y1, double x2, double y2, BitmapTable startColor, BitmapTable endColor, bool extend) {
        }

        internal virtual void ShowDomain(GroupDesigner surface, double alpha) {
        }
    }
}
