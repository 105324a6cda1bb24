/*
 * Owns a native handle created from integer coordinates or from another context. It stores the
 * width and height derived from those coordinates in lineList and valuesHandle, and a private code
 * of 4 or 1 that records which creation path was taken. Other classes read the keywordsList handle
 * to build DatabaseSerializer and LineDesigner objects or to pass it to WindowSettings. The handle
 * is released once through OpenActivity on Dispose or finalization.
 */
using System;
using System.Security;

namespace Mivoza.Graphics.Win.Aurora
{
    [SuppressUnmanagedCodeSecurity]
    internal class TreeNodeContext : IDisposable
    {
        /// <summary>
        /// 4 when the handle came from the flagged path, 1 otherwise; the third constructor copies
        /// it from its source.
        /// </summary>
        private int dataSet;
        internal IntPtr keywordsList;
        internal int lineList;
        internal int valuesHandle;
        private bool previousQuery;

        /// <summary>
        /// Passes true, so this overload always takes the UncheckSymbol path and stores 4.
        /// </summary>
        internal TreeNodeContext(int dataSet, int keywordsList, int lineList, int valuesHandle)
            : this(dataSet, keywordsList, lineList, valuesHandle, true)
        {
        }

        internal TreeNodeContext(int dataSet, int keywordsList, int lineList, int valuesHandle, bool previousQuery)
        {
            // The four ints act as left, top, right, bottom: (10, 20, 110, 70) stores width 100
            // and height 50, while the native call still receives the original four values.
            this.lineList = lineList - dataSet;
            this.valuesHandle = valuesHandle - keywordsList;

            if (previousQuery)
            {
                this.dataSet = 4;

                this.keywordsList = WindowSettings.UncheckSymbol(dataSet, keywordsList, lineList, valuesHandle);
            }
            else
            {
                this.dataSet = 1;

                this.keywordsList = WindowSettings.DisconnectSelection(dataSet, keywordsList, lineList, valuesHandle);
            }

            if (this.keywordsList == IntPtr.Zero)
            {
                throw new OutOfMemoryException(ViewInvoker.NavigateActivity(381));
            }
        }

        /// <summary>
        /// Here the first int is left: (handle, 0, 0, 640, 480) stores 640 and 480. The false path
        /// drops the IntPtr and passes only the four ints.
        /// </summary>
        internal TreeNodeContext(IntPtr dataSet, int keywordsList, int lineList, int valuesHandle, int previousQuery, bool managerCache)
        {
            this.lineList = valuesHandle - keywordsList;
            this.valuesHandle = previousQuery - lineList;

            if (managerCache)
            {
                this.dataSet = 4;

                this.keywordsList = WindowSettings.UncheckControl(dataSet, keywordsList, lineList, valuesHandle, previousQuery);
            }
            else
            {
                this.dataSet = 1;

                this.keywordsList = WindowSettings.DisconnectSelection(keywordsList, lineList, valuesHandle, previousQuery);
            }

            if (this.keywordsList == IntPtr.Zero)
            {
                throw new OutOfMemoryException(ViewInvoker.NavigateActivity(381));
            }
        }

        /// <summary>
        /// Takes the code from the source context and derives a new handle from the source's
        /// handle; the source must be non-null and keeps its own handle.
        /// </summary>
        internal TreeNodeContext(TreeNodeContext dataSet, int keywordsList, int lineList, int valuesHandle, int previousQuery)
        {
            this.dataSet = dataSet.dataSet;
            this.lineList = valuesHandle - keywordsList;
            this.valuesHandle = previousQuery - lineList;

            this.keywordsList = WindowSettings.QuoteSymbol(dataSet.keywordsList, keywordsList, lineList, valuesHandle, previousQuery);

            if (this.keywordsList == IntPtr.Zero)
            {
                throw new OutOfMemoryException(ViewInvoker.NavigateActivity(381));
            }
        }

        /// <summary>
        /// The bool is not read; the flag guards against a second OpenActivity call.
        /// </summary>
        protected virtual void AllocateRegistry(bool dataSet)
        {
            if (!previousQuery)
            {
                if (keywordsList != IntPtr.Zero)
                {
                    WindowSettings.OpenActivity(keywordsList);
                }

                previousQuery = true;
            }
        }

        ~TreeNodeContext()
        {
            AllocateRegistry(false);
        }

        public void Dispose()
        {
            AllocateRegistry(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Both overloads call BatchBuildImage; this one supplies the stored width and height, so
        /// LoadRegistry(5, 6) on a 100x50 context passes 5, 6, 100, 50.
        /// </summary>
        internal void LoadRegistry(int dataSet, int keywordsList)
        {
            WindowSettings.BatchBuildImage(this.keywordsList, dataSet, keywordsList, lineList, valuesHandle);
        }

        internal void AddOutline(int dataSet, int keywordsList, int lineList, int valuesHandle)
        {
            WindowSettings.BatchBuildImage(this.keywordsList, dataSet, keywordsList, lineList, valuesHandle);
        }

        /// <summary>
        /// The array is passed without a separate length, unlike GroupHelper.AddOutline.
        /// </summary>
        internal void ReduceMemory(Byte[] dataSet)
        {
            WindowSettings.HidePage(keywordsList, dataSet);
        }

        internal void JoinBuilder(Byte[] dataSet)
        {
            WindowSettings.ExitActivity(keywordsList, dataSet);
        }
    }
}
