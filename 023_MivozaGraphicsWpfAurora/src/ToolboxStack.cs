/*
 * Base class with a do-nothing virtual for every operation that MethodCollection forwards to
 * native code, so callers can hold a ToolboxStack whether or not a native handle stands behind it.
 * Most members are empty. Only the two PdfMatrix getters and HideWindow produce values:
 * parameterless matrices and a zero size.
 */
using System;
using MivaFen.Graphics;

namespace Mivoza.Graphics.Wpf.Aurora
{
    internal class ToolboxStack
    {
        internal object generator;

        internal ToolboxStack()
        {
        }

        /// <summary>
        /// Public and virtual so that MethodCollection can override it to free its handle; this
        /// base class has nothing to release.
        /// </summary>
        public virtual void Dispose()
        {
        }

        internal virtual void SortImage(double value1, double value2, double value3, double value4, double value5, double value6)
        {
        }

        internal virtual void FindVector(double value1, double value2, double value3, double value4, double value5, double value6)
        {
        }

        internal virtual void OpenAssistant(double value1, double value2, double value3, double value4)
        {
        }

        internal virtual void RegisterSymbol(int value)
        {
        }

        internal virtual void RemoveStream(int value)
        {
        }

        internal virtual void SearchGroup(int value)
        {
        }

        internal virtual void HideCommand(double value1, double value2, double value3, double value4, double value5, double value6)
        {
        }

        internal virtual PdfMatrix SplitAddin()
        {
            // Returns a parameterless-constructed PdfMatrix, whereas MethodCollection starts its
            // reads from 1, 0, 0, 1, 0, 0.
            return new PdfMatrix();
        }

        internal virtual PdfMatrix ShowIcon()
        {
            return new PdfMatrix();
        }

        /// <summary>
        /// Takes the pen and matrix wrappers rather than raw handles, and leaves extracting the
        /// handles to the override.
        /// </summary>
        internal virtual void ConnectVector(GroupLayout pen, ActivatorType matrix)
        {
        }

        internal virtual void ResolveProject(AssemblyDesigner brush, ActivatorType matrix, int x, int y)
        {
        }

        internal virtual void CleanServer(SolutionFactory pattern, double value)
        {
        }

        internal virtual void HideSolution(ActivatorType matrix, GroupLayout pen, byte firstOption, byte secondOption)
        {
        }

        internal virtual void OpenStream(int x, int y, int width, int height)
        {
        }

        /// <summary>
        /// The base accepts null; MethodCollection maps a null bitmap to a zero handle.
        /// </summary>
        internal virtual void ConnectFile(EmulatorType bitmap)
        {
        }

        internal virtual void HideWindow(ref int x, ref int y, ref int width, ref int height)
        {
            // Only width and height are reset to 0; x and y keep whatever the caller passed.
            width = 0;
            height = 0;
        }

        internal virtual void NavigateBuilder(EmulatorType bitmap, int x, int y)
        {
        }

        /// <summary>
        /// The byte[] and IntPtr forms are separate virtuals, so a subclass must override each form
        /// it supports.
        /// </summary>
        internal virtual void ReduceControl(byte[] data, uint width, uint height, int stride, double value)
        {
            
        }

        internal virtual void ReduceControl(IntPtr data, uint width, uint height, int stride, double value)
        {
            
        }

        internal virtual void ClosePage(byte[] data, uint width, uint height, int stride, double value)
        {
        }

        internal virtual void ClosePage(IntPtr data, uint width, uint height, int stride, double value)
        {
        }

        internal virtual void SelectOutline(IntPtr data, uint width, uint height, int stride, double value)
        {
        }

        internal virtual void RebuildActivity(byte[] data, uint width, uint height, int stride, double value)
        {
        }

        internal virtual void RebuildActivity(IntPtr data, uint width, uint height, int stride, double value)
        {
        }

        /// <summary>
        /// extraLength travels separately from extraData, so overrides receive whatever count the
        /// caller gives.
        /// </summary>
        internal virtual void SelectImage(byte[] data, uint width, uint height, int stride, byte[] extraData, uint extraLength, double value)
        {
        }

        internal virtual void SelectImage(IntPtr data, uint width, uint height, int stride, byte[] extraData, uint extraLength, double value)
        {
        }

        internal virtual void SelectVector(byte[] data, uint width, uint height, int stride, byte[] extraData, double value)
        {
        }
        internal virtual void SelectVector(IntPtr data, uint width, uint height, int stride, byte[] extraData, double value)
        {
        }

        /// <summary>
        /// Colors arrive as DiskList objects; MethodCollection packs them with DiskList.ShowStub
        /// before the native call.
        /// </summary>
        internal virtual void ClearPane(double value1, double value2, double value3, double value4, DiskList firstColor, DiskList secondColor, bool flag)
        {
        }

        /// <summary>
        /// Does nothing here; MethodCollection passes the bitmap's handle and the value to
        /// NavigateTreeNode.
        /// </summary>
        internal virtual void EditSolution(EmulatorType bitmap, double value)
        {
        }
    }
}
