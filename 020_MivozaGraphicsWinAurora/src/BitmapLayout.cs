/*
 * BitmapLayout is a base class whose virtual members all do nothing or return defaults.
 * LineDesigner overrides them so that each one forwards its own native handle and the call's
 * arguments to WindowSettings. Callers can hold a BitmapLayout reference and reach LineDesigner's
 * behaviour through virtual dispatch. The two matrix getters return a PdfMatrix built with its
 * parameterless constructor. CheckActivity is the only void member here that touches its
 * arguments: it zeros its last two ref parameters.
 */
using System;
using MivaFen.Graphics;

namespace Mivoza.Graphics.Win.Aurora
{
    internal class BitmapLayout
    {
        internal Object dataSet;

        internal BitmapLayout()
        {
        }

        /// <summary>
        /// Disposing a plain BitmapLayout releases nothing; LineDesigner overrides this to free its
        /// native handle, so a Dispose call through a BitmapLayout reference still reaches that
        /// release.
        /// </summary>
        public virtual void Dispose()
        {
        }

        internal virtual void ReduceNetwork(double dataSet, double keywordsList, double lineList, double valuesHandle, double previousQuery, double managerCache)
        {
        }

        internal virtual void DisconnectComponent(double dataSet, double keywordsList, double lineList, double valuesHandle, double previousQuery, double managerCache)
        {
        }

        internal virtual void AllocateRegistry(double dataSet, double keywordsList, double lineList, double valuesHandle)
        {
        }

        internal virtual void LoadRegistry(int dataSet)
        {
        }

        internal virtual void AddOutline(int dataSet)
        {
        }

        internal virtual void ReduceMemory(int dataSet)
        {
        }

        internal virtual void JoinBuilder(double dataSet, double keywordsList, double lineList, double valuesHandle, double previousQuery, double managerCache)
        {
        }

        /// <summary>
        /// The default is whatever PdfMatrix's parameterless constructor yields; LineDesigner
        /// instead fills the six components from a native query.
        /// </summary>
        internal virtual PdfMatrix ExtractMemory()
        {
            return new PdfMatrix();
        }

        /// <summary>
        /// Same default as ExtractMemory; the LineDesigner override reads a different native matrix
        /// into the result.
        /// </summary>
        internal virtual PdfMatrix TestControl()
        {
            return new PdfMatrix();
        }

        internal virtual void Build(FileLoader dataSet, GroupHelper keywordsList)
        {
        }

        internal virtual void TestBitmap(SolutionResolver dataSet, GroupHelper keywordsList, int lineList, int valuesHandle)
        {
        }

        internal virtual void ExitDevice(DatabaseSerializer dataSet, double keywordsList)
        {
        }

        internal virtual void BuildTreeNode(GroupHelper dataSet, FileLoader keywordsList, byte lineList, byte valuesHandle)
        {
        }

        internal virtual void UpdateMenuItem(int dataSet, int keywordsList, int lineList, int valuesHandle)
        {
        }

        internal virtual void OrderComponent(TreeNodeContext dataSet)
        {
        }

        /// <summary>
        /// The base leaves the first two ref values unchanged and sets the last two to zero. In
        /// LineDesigner the same four slots come back as left, top, width and height.
        /// </summary>
        internal virtual void CheckActivity(ref int dataSet, ref int keywordsList, ref int lineList, ref int valuesHandle)
        {
            lineList = 0;
            valuesHandle = 0;
        }

        internal virtual void EditComponent(TreeNodeContext dataSet, int keywordsList, int lineList)
        {
        }

        /// <summary>
        /// Several operations come in byte[] and IntPtr overloads with otherwise identical
        /// parameters; the base ignores both forms.
        /// </summary>
        internal virtual void RegisterPage(byte[] dataSet, uint keywordsList, uint lineList, int valuesHandle, double previousQuery)
        {
        }

        internal virtual void RegisterPage(IntPtr dataSet, uint keywordsList, uint lineList, int valuesHandle, double previousQuery)
        {
        }

        internal virtual void DeleteOptions(byte[] dataSet, uint keywordsList, uint lineList, int valuesHandle, double previousQuery)
        {
        }

        internal virtual void DeleteOptions(IntPtr dataSet, uint keywordsList, uint lineList, int valuesHandle, double previousQuery)
        {
        }

        internal virtual void SplitContext(IntPtr dataSet, uint keywordsList, uint lineList, int valuesHandle, double previousQuery)
        {
        }

        internal virtual void CloneXmlFile(byte[] dataSet, uint keywordsList, uint lineList, int valuesHandle, double previousQuery)
        {
        }

        internal virtual void CloneXmlFile(IntPtr dataSet, uint keywordsList, uint lineList, int valuesHandle, double previousQuery)
        {
        }

        /// <summary>
        /// Like the overloads above, both forms do nothing here and are meant to be overridden.
        /// </summary>
        internal virtual void FormatConnection(byte[] dataSet, uint keywordsList, uint lineList, int valuesHandle, byte[] previousQuery, uint managerCache, double outputDisposed)
        {
        }

        internal virtual void FormatConnection(IntPtr dataSet, uint keywordsList, uint lineList, int valuesHandle, byte[] previousQuery, uint managerCache, double outputDisposed)
        {
        }

        internal virtual void DeleteConfig(byte[] dataSet, uint keywordsList, uint lineList, int valuesHandle, byte[] previousQuery, double managerCache)
        {
        }

        internal virtual void DeleteConfig(IntPtr dataSet, uint keywordsList, uint lineList, int valuesHandle, byte[] previousQuery, double managerCache)
        {
        }

        /// <summary>
        /// In the override, each DirectoryQueue is packed into a uint and the bool becomes 1 or 0
        /// before the native call.
        /// </summary>
        internal virtual void FindMenuItem(double dataSet, double keywordsList, double lineList, double valuesHandle, DirectoryQueue previousQuery, DirectoryQueue managerCache, bool outputDisposed)
        {
        }

        internal virtual void GenerateMemory(TreeNodeContext dataSet, double keywordsList)
        {
        }
    }
}
