/*
 * Holds seven numeric values behind plain get and set properties that do no checking.
 */
using System;

namespace MivaFen.Wpf
{
    internal class ResourceTable
    {
        private Int32 logPosition;
        private Int32 managerInitialized;
        private Int32 pathHeader;
        private Int32 firstWindow;
        private Int32 lockMap;
        private Int16 generatorDisposed;
        private byte nextPath;

        internal Int32 PublishComponent
        {
            get { return logPosition; }
            set { logPosition = value; }
        }

        internal Int32 BatchBuildPage
        {
            get { return managerInitialized; }
            set { managerInitialized = value; }
        }

        internal Int32 SelectControl
        {
            get { return pathHeader; }
            set { pathHeader = value; }
        }

        internal Int32 PrintDisk
        {
            get { return firstWindow; }
            set { firstWindow = value; }
        }

        internal Int32 DeployOutline
        {
            get { return lockMap; }
            set { lockMap = value; }
        }

        internal Int16 TestAssembly
        {
            get { return generatorDisposed; }
            set { generatorDisposed = value; }
        }

        internal byte RegisterMemory
        {
            get { return nextPath; }
            set { nextPath = value; }
        }

        /// <summary>
        /// Zeroes every field except logPosition, so PublishComponent keeps its value across a
        /// reset.
        /// </summary>
        internal void ListCondition()
        {
            managerInitialized = 0;
            pathHeader = 0;
            firstWindow = 0;
            lockMap = 0;
            generatorDisposed = 0;
            nextPath = 0;
        }

        public override string ToString()
        {
            // The format string comes from FunctionContext.SearchEditor(81881). It receives
            // PrintDisk, DeployOutline, BatchBuildPage and SelectControl in that order, not the
            // order the properties are declared. PublishComponent, TestAssembly and RegisterMemory
            // are left out.
            return String.Format(FunctionContext.SearchEditor(81881), firstWindow, lockMap, managerInitialized, pathHeader);
        }
    }
}
