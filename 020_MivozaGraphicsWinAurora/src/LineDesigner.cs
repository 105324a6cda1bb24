/*
 * LineDesigner is the BitmapLayout that does real work. Its constructor gets a native handle from
 * WindowSettings.RegisterMemory using a TreeNodeContext's handle. Each override passes that handle
 * first to one WindowSettings call, along with its arguments or handles taken from FileLoader,
 * GroupHelper, SolutionResolver, DatabaseSerializer and TreeNodeContext objects. A few methods
 * reshape data on the way: two read six values into a PdfMatrix, CheckActivity turns right and
 * bottom into width and height, UpdateMenuItem does the reverse, and FindMenuItem packs
 * DirectoryQueue values into uints. Dispose or the finalizer releases the handle once through
 * PrintDialog.
 */
using System;
using System.Security;
using MivaFen.Graphics;

namespace Mivoza.Graphics.Win.Aurora
{
    [SuppressUnmanagedCodeSecurity]
    internal class LineDesigner : BitmapLayout, IDisposable
    {
        /// <summary>
        /// Native handle. Many methods have a parameter also named keywordsList, so inside them
        /// this.keywordsList is the handle and bare keywordsList is the argument.
        /// </summary>
        internal IntPtr keywordsList;
        /// <summary>
        /// Release flag for the handle above.
        /// </summary>
        private bool lineList;

        /// <summary>
        /// dataSet must be non-null. Only its handle is used, and no reference to the context is
        /// kept.
        /// </summary>
        internal LineDesigner(TreeNodeContext dataSet)
        {
            keywordsList = WindowSettings.RegisterMemory(dataSet.keywordsList);

            if (keywordsList == IntPtr.Zero)
            {
                throw new OutOfMemoryException(ViewInvoker.NavigateActivity(125));
            }
        }

        /// <summary>
        /// The bool is not read; the flag is set even when the handle was zero.
        /// </summary>
        protected virtual void CloneResource(bool dataSet)
        {
            if (!lineList)
            {
                if (keywordsList != IntPtr.Zero)
                {
                    WindowSettings.PrintDialog(keywordsList);
                }

                lineList = true;
            }
        }

        ~LineDesigner()
        {
            CloneResource(false);
        }

        /// <summary>
        /// This overrides BitmapLayout's virtual Dispose, so disposing through a base reference
        /// also frees the handle.
        /// </summary>
        public override void Dispose()
        {
            CloneResource(true);
            GC.SuppressFinalize(this);
        }

        internal override void ReduceNetwork(double dataSet, double keywordsList, double lineList, double valuesHandle, double previousQuery, double managerCache)
        {
            WindowSettings.DisposeTextFile(this.keywordsList, dataSet, keywordsList, lineList, valuesHandle, previousQuery, managerCache);
        }

        internal override void DisconnectComponent(double dataSet, double keywordsList, double lineList, double valuesHandle, double previousQuery, double managerCache)
        {
            WindowSettings.EnableComponent(this.keywordsList, dataSet, keywordsList, lineList, valuesHandle, previousQuery, managerCache);
        }

        internal override void AllocateRegistry(double dataSet, double keywordsList, double lineList, double valuesHandle)
        {
            WindowSettings.FreeWindow(this.keywordsList, dataSet, keywordsList, lineList, valuesHandle);
        }

        internal override void LoadRegistry(int dataSet)
        {
            // This is the only method here that checks a native result: any non-zero status
            // becomes an InvalidOperationException.
            if (WindowSettings.RegisterImage(keywordsList, dataSet) != 0)
            {
                throw new InvalidOperationException(ViewInvoker.NavigateActivity(64));
            }
        }

        internal override void AddOutline(int dataSet)
        {
            WindowSettings.ConnectToolbox(keywordsList, dataSet);
        }

        internal override void ReduceMemory(int dataSet)
        {
            WindowSettings.QuoteToolbox(keywordsList, dataSet);
        }

        internal override void JoinBuilder(double dataSet, double keywordsList, double lineList, double valuesHandle, double previousQuery, double managerCache)
        {
            WindowSettings.OpenOptions(this.keywordsList, dataSet, keywordsList, lineList, valuesHandle, previousQuery, managerCache);
        }

        internal override PdfMatrix ExtractMemory()
        {
            // The locals start as an identity transform, so any value the native call does not
            // write stays at identity.
            double scaleX = 1;
            double skewY = 0;
            double skewX = 0;
            double scaleY = 1;
            double offsetX = 0;
            double offsetY = 0;

            WindowSettings.ConnectQueue(keywordsList, ref scaleX, ref skewY, ref skewX, ref scaleY, ref offsetX, ref offsetY);

            return new PdfMatrix(scaleX, skewY, skewX, scaleY, offsetX, offsetY);
        }

        internal override PdfMatrix TestControl()
        {
            // Same identity start as ExtractMemory, filled by a different native call.
            double scaleX = 1;
            double skewY = 0;
            double skewX = 0;
            double scaleY = 1;
            double offsetX = 0;
            double offsetY = 0;

            WindowSettings.CloneSolution(keywordsList, ref scaleX, ref skewY, ref skewX, ref scaleY, ref offsetX, ref offsetY);

            return new PdfMatrix(scaleX, skewY, skewX, scaleY, offsetX, offsetY);
        }

        internal override void Build(FileLoader dataSet, GroupHelper keywordsList)
        {
            // Both arguments must be non-null because their handles are read without checks.
            WindowSettings.CloseEditor(this.keywordsList, dataSet.dataSet, keywordsList.dataSet);
        }

        internal override void TestBitmap(SolutionResolver dataSet, GroupHelper keywordsList, int lineList, int valuesHandle)
        {
            // dataSet and keywordsList must be non-null; lineList and valuesHandle pass through
            // unchanged.
            WindowSettings.InsertMemory(this.keywordsList, dataSet.dataSet, keywordsList.dataSet, lineList, valuesHandle);
        }

        internal override void ExitDevice(DatabaseSerializer dataSet, double keywordsList)
        {
            WindowSettings.RegisterDrive(this.keywordsList, dataSet.dataSet, keywordsList);
        }

        internal override void BuildTreeNode(GroupHelper dataSet, FileLoader keywordsList, byte lineList, byte valuesHandle)
        {
            // The FileLoader may be null and is then sent as a zero handle; the GroupHelper must
            // not be null.
            IntPtr fileHandle = keywordsList != null ? keywordsList.dataSet : IntPtr.Zero;

            WindowSettings.ClearActivity(this.keywordsList, dataSet.dataSet, fileHandle, lineList, valuesHandle);
        }

        internal override void UpdateMenuItem(int dataSet, int keywordsList, int lineList, int valuesHandle)
        {
            // Turns width and height into right and bottom: x 10, y 20, width 30, height 40
            // reaches the native call as 10, 20, 40, 60.
            WindowSettings.BuildBookmark(this.keywordsList, dataSet, keywordsList, dataSet + lineList, keywordsList + valuesHandle);
        }

        internal override void OrderComponent(TreeNodeContext dataSet)
        {
            // A null context is sent as a zero handle instead of throwing.
            if (dataSet != null)
            {
                WindowSettings.RebuildBitmap(keywordsList, dataSet.keywordsList);
            }
            else
            {
                WindowSettings.RebuildBitmap(keywordsList, IntPtr.Zero);
            }
        }

        internal override void CheckActivity(ref int dataSet, ref int keywordsList, ref int lineList, ref int valuesHandle)
        {
            // The native call fills left and top through the first two refs and right and bottom
            // into these locals. Width and height are then derived, e.g. left 5 and right 25 give
            // 20. The incoming values of the last two refs are ignored. This is the inverse of
            // UpdateMenuItem.
            int right = 0;
            int bottom = 0;

            WindowSettings.SortAssistant(this.keywordsList, ref dataSet, ref keywordsList, ref right, ref bottom);

            lineList = right - dataSet;
            valuesHandle = bottom - keywordsList;
        }

        internal override void EditComponent(TreeNodeContext dataSet, int keywordsList, int lineList)
        {
            // dataSet must be non-null; its handle is read directly.
            WindowSettings.LoadSelection(this.keywordsList, dataSet.keywordsList, keywordsList, lineList);
        }

        /// <summary>
        /// Each byte[] and IntPtr overload pair here and below goes to a different WindowSettings
        /// entry point, with the same argument order.
        /// </summary>
        internal override void RegisterPage(byte[] dataSet, uint keywordsList, uint lineList, int valuesHandle, double previousQuery)
        {
            WindowSettings.QuoteTextFile(this.keywordsList, dataSet, keywordsList, lineList, valuesHandle, previousQuery);
        }

        internal override void RegisterPage(IntPtr dataSet, uint keywordsList, uint lineList, int valuesHandle, double previousQuery)
        {
            WindowSettings.QuoteServer(this.keywordsList, dataSet, keywordsList, lineList, valuesHandle, previousQuery);
        }

        internal override void DeleteOptions(byte[] dataSet, uint keywordsList, uint lineList, int valuesHandle, double previousQuery)
        {
            WindowSettings.DisableClient(this.keywordsList, dataSet, keywordsList, lineList, valuesHandle, previousQuery);
        }

        internal override void DeleteOptions(IntPtr dataSet, uint keywordsList, uint lineList, int valuesHandle, double previousQuery)
        {
            WindowSettings.DeleteRegistry(this.keywordsList, dataSet, keywordsList, lineList, valuesHandle, previousQuery);
        }

        internal override void SplitContext(IntPtr dataSet, uint keywordsList, uint lineList, int valuesHandle, double previousQuery)
        {
            WindowSettings.BatchBuildControl(this.keywordsList, dataSet, keywordsList, lineList, valuesHandle, previousQuery);
        }

        internal override void CloneXmlFile(byte[] dataSet, uint keywordsList, uint lineList, int valuesHandle, double previousQuery)
        {
            WindowSettings.DetachTeltanex(this.keywordsList, dataSet, keywordsList, lineList, valuesHandle, previousQuery);
        }

        internal override void CloneXmlFile(IntPtr dataSet, uint keywordsList, uint lineList, int valuesHandle, double previousQuery)
        {
            WindowSettings.ReplacePane(this.keywordsList, dataSet, keywordsList, lineList, valuesHandle, previousQuery);
        }

        internal override void FormatConnection(byte[] dataSet, uint keywordsList, uint lineList, int valuesHandle, byte[] previousQuery, uint managerCache, double outputDisposed)
        {
            WindowSettings.DisableFile(this.keywordsList, dataSet, keywordsList, lineList, valuesHandle, previousQuery, managerCache, outputDisposed);
        }

        internal override void FormatConnection(IntPtr dataSet, uint keywordsList, uint lineList, int valuesHandle, byte[] previousQuery, uint managerCache, double outputDisposed)
        {
            WindowSettings.DeleteBitmap(this.keywordsList, dataSet, keywordsList, lineList, valuesHandle, previousQuery, managerCache, outputDisposed);
        }

        internal override void DeleteConfig(byte[] dataSet, uint keywordsList, uint lineList, int valuesHandle, byte[] previousQuery, double managerCache)
        {
            WindowSettings.ViewGroup(this.keywordsList, dataSet, keywordsList, lineList, valuesHandle, previousQuery, managerCache);
        }

        internal override void DeleteConfig(IntPtr dataSet, uint keywordsList, uint lineList, int valuesHandle, byte[] previousQuery, double managerCache)
        {
            WindowSettings.PrintCondition(this.keywordsList, dataSet, keywordsList, lineList, valuesHandle, previousQuery, managerCache);
        }

        internal override void FindMenuItem(double dataSet, double keywordsList, double lineList, double valuesHandle, DirectoryQueue previousQuery, DirectoryQueue managerCache, bool outputDisposed)
        {
            // Both DirectoryQueue arguments must be non-null; each is packed by NavigateActivity,
            // and the bool is sent as 1 or 0.
            WindowSettings.RebuildBuilder(this.keywordsList, dataSet, keywordsList, lineList, valuesHandle, previousQuery.NavigateActivity(), managerCache.NavigateActivity(), outputDisposed ? 1 : 0);
        }

        internal override void GenerateMemory(TreeNodeContext dataSet, double keywordsList)
        {
            // dataSet must be non-null because its handle is read without a check.
            WindowSettings.CheckControl(this.keywordsList, dataSet.keywordsList, keywordsList);
        }
    }
}
