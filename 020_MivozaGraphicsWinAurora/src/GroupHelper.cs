/*
 * Owns a native handle that WindowSettings.SearchPackage creates from two ints; zero throws
 * OutOfMemoryException. The handle is freed once, through WindowSettings.OrderAction, on Dispose
 * or finalization. Each other method passes the handle first to one WindowSettings call.
 * LineDesigner reads the dataSet field in Build, TestBitmap and BuildTreeNode.
 */
using System;
using System.Security;

namespace Mivoza.Graphics.Win.Aurora
{
    [SuppressUnmanagedCodeSecurity]
    internal class GroupHelper : IDisposable
    {
        internal IntPtr dataSet;
        /// <summary>
        /// Release flag that keeps OrderAction from running twice.
        /// </summary>
        private bool keywordsList;

        internal GroupHelper(int dataSet, int keywordsList)
        {
            this.dataSet = WindowSettings.SearchPackage(dataSet, keywordsList);

            if (this.dataSet == IntPtr.Zero)
            {
                throw new OutOfMemoryException(ViewInvoker.NavigateActivity(194));
            }
        }

        /// <summary>
        /// The bool is not read, so disposal and finalization share one path.
        /// </summary>
        protected virtual void AttachFile(bool dataSet)
        {
            if (!keywordsList)
            {
                if (this.dataSet != IntPtr.Zero)
                {
                    WindowSettings.OrderAction(this.dataSet);
                }

                keywordsList = true;
            }
        }

        ~GroupHelper()
        {
            AttachFile(false);
        }

        public void Dispose()
        {
            AttachFile(true);
            GC.SuppressFinalize(this);
        }

        internal void ReduceNetwork(double dataSet, double keywordsList)
        {
            WindowSettings.SearchPage(this.dataSet, dataSet, keywordsList);
        }

        internal void DisconnectComponent(double dataSet, double keywordsList)
        {
            WindowSettings.CloneGroup(this.dataSet, dataSet, keywordsList);
        }

        internal void AllocateRegistry(double dataSet, double keywordsList, double lineList, double valuesHandle, double previousQuery, double managerCache)
        {
            WindowSettings.SelectToolbar(this.dataSet, dataSet, keywordsList, lineList, valuesHandle, previousQuery, managerCache);
        }

        /// <summary>
        /// Only the handle is passed; no other state is involved.
        /// </summary>
        internal void LoadRegistry()
        {
            WindowSettings.DetachProcess(dataSet);
        }

        /// <summary>
        /// Both lengths are read from the arrays themselves, so neither array may be null.
        /// </summary>
        internal void AddOutline(Byte[] dataSet, double[] keywordsList)
        {
            WindowSettings.UpdateWindow(this.dataSet, dataSet, dataSet.Length, keywordsList, keywordsList.Length);
        }
    }
}
