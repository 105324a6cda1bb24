/*
 * Implements AddinFactory's operations on a single handle that SolutionProvider.CleanXmlFile
 * creates from a NetworkToken. Each override passes _unmanagedData first, followed by its
 * arguments. Any ActionToken, DatabaseStream, DiskEventArgs, EmulatorStream or NetworkToken
 * argument is unwrapped to its _data handle. The handle is released through
 * SolutionProvider.BatchBuildBookmark by Dispose or the finalizer. Wrapper objects passed into the
 * methods are only read, never disposed here.
 */
using System;
using System.Security;
using System.Security.Cryptography;

namespace Mivoza.Graphics.Wpf.Aurora
{
    [SuppressUnmanagedCodeSecurity]
    internal class EditorService : AddinFactory, IDisposable
    {

        #region Fields
        internal System.IntPtr _unmanagedData;
        private bool _disposed = false;
        #endregion


        #region Constructors
        internal EditorService(NetworkToken token)
        {
            this._unmanagedData = SolutionProvider.CleanXmlFile(token._data);

            // A zero handle is treated as an allocation failure, so a constructed instance always
            // starts with a non-zero handle. The token argument must be non-null, since its handle
            // is read.
            if (this._unmanagedData == System.IntPtr.Zero) throw new OutOfMemoryException(PageService.ListVector(125));
        }

        protected virtual void ExitDomain(bool disposing)
        {
            // The _disposed flag keeps the handle from being released more than once, whether
            // Dispose or the finalizer gets here first. The disposing flag does not change the
            // work.
            if (!_disposed)
            {
                if (this._unmanagedData != System.IntPtr.Zero)
                {
                    SolutionProvider.BatchBuildBookmark(this._unmanagedData);
                }
                _disposed = true;
            }
        }

        ~EditorService()
        {
            ExitDomain(false);
        }

        /// <summary>
        /// This overrides AddinFactory.Dispose, so disposing through a base-class reference also
        /// frees the handle. SuppressFinalize then stops the finalizer from running the release
        /// path again.
        /// </summary>
        public override void Dispose()
        {
            ExitDomain(true);
            GC.SuppressFinalize(this);
        }
        #endregion


        #region Methods
        internal override void AddOutline(double s0, double row0, double col0, double s1, double row1, double col1)
        {
            // Like most methods here, it passes its arguments straight through after the handle,
            // without validation.
            SolutionProvider.ChangeDomain(this._unmanagedData, s0, row0, col0, s1, row1, col1);
        }

        internal override void CheckTeltanex(double x, double y, double character, double loadyPosition, double loadxPosition, double lowerCase)
        {
            SolutionProvider.FormatProcess(this._unmanagedData, x, y, character, loadyPosition, loadxPosition, lowerCase);
        }

        internal override void DeleteClient(double width, double right, double left, double top)
        {
            SolutionProvider.DeployActivity(this._unmanagedData, width, right, left, top);
        }

        internal override void SortOutline(int branchDepth)
        {
            // This is the only method in this class that checks a result: any nonzero status from
            // UncheckBuilder becomes an InvalidOperationException.
            if (SolutionProvider.UncheckBuilder(this._unmanagedData, branchDepth) != 0)
                throw new InvalidOperationException(PageService.ListVector(64));
        }

        internal override void PrintDevice(int i)
        {
            SolutionProvider.ListTreeNode(this._unmanagedData, i);
        }

        internal override void UnregisterToolbar(int n)
        {
            SolutionProvider.GenerateAspect(this._unmanagedData, n);
        }

        internal override void UncheckDeployment(double loadyPosition, double loadxPosition, double lowerCase, double usernameToken, double backupCache, double root)
        {
            SolutionProvider.UpdateProcess(this._unmanagedData, loadyPosition, loadxPosition, lowerCase, usernameToken, backupCache, root);
        }

        internal override MivaFen.Graphics.PdfMatrix PublishFunction()
        {
            // The six values start as the identity matrix (1, 0, 0, 1, 0, 0). Any value that
            // RegisterReference leaves unwritten keeps its identity value in the returned
            // PdfMatrix.
            double a = 1, b = 0, c = 0, d = 1, e = 0, f = 0;
            SolutionProvider.RegisterReference(this._unmanagedData, ref a, ref b, ref c, ref d, ref e, ref f);

            return new MivaFen.Graphics.PdfMatrix(a, b, c, d, e, f);
        }

        internal override MivaFen.Graphics.PdfMatrix DetachVector()
        {
            double a = 1, b = 0, c = 0, d = 1, e = 0, f = 0;
            // Uses the same identity seeding as PublishFunction, but the values come from
            // ListPath.
            SolutionProvider.ListPath(this._unmanagedData, ref a, ref b, ref c, ref d, ref e, ref f);

            return new MivaFen.Graphics.PdfMatrix(a, b, c, d, e, f);
        }

        internal override void DisableAddin(DiskEventArgs parsedInfoFactory, DatabaseStream vertices)
        {
            // Both arguments are dereferenced, so neither may be null here, unlike the indices
            // argument of FindPlugin.
            SolutionProvider.NavigateWindow(this._unmanagedData, parsedInfoFactory._data, vertices._data);
        }

        internal override void FormatDialog(ActionToken token, DatabaseStream source, int startIndex, int count)
        {
            SolutionProvider.DeployMenu(this._unmanagedData, token._data, source._data, startIndex, count);
        }

        internal override void DetachProcess(EmulatorStream str, double highlightMatches)
        {
            SolutionProvider.UnregisterOutline(this._unmanagedData, str._data, highlightMatches);
        }

        internal override void FindPlugin(DatabaseStream writeableImage, DiskEventArgs indices, byte rule, byte row)
        {
            // The indices argument is optional, and null is sent as a zero pointer. The
            // writeableImage argument must be non-null.
            IntPtr indicesPtr = indices != null ? indices._data : System.IntPtr.Zero;

            SolutionProvider.CheckCommand(this._unmanagedData, writeableImage._data, indicesPtr, rule, row);
        }

        internal override void ExitDrive(int xMin, int yMin, int xMax, int yMax)
        {
            // The last two arguments are treated as extents and turned into corners. For example,
            // xMin 10, yMin 20, xMax 30 and yMax 40 send 10, 20, 40 and 60.
            SolutionProvider.CopyFile(this._unmanagedData, xMin, yMin, xMin + xMax, yMin + yMax);
        }

        internal override void ProcessForm(NetworkToken activeImageTransform)
        {
            // A null transform is sent as a zero pointer rather than throwing.
            if (activeImageTransform != null)
            {
                SolutionProvider.ClearGroup(this._unmanagedData, activeImageTransform._data);
            }
            else
            {
                SolutionProvider.ClearGroup(this._unmanagedData, System.IntPtr.Zero);
            }
        }

        internal override void ShowBitmap(ref int xMin, ref int yMin, ref int w, ref int h)
        {
            int xMax = 0, yMax = 0;
            // SolutionProvider returns corners, which are converted back into a size, the inverse
            // of ExitDrive. For example, corners (10, 20) and (40, 60) give w 30 and h 40. xMin
            // and yMin are written directly through the caller's refs.
            SolutionProvider.BatchBuildProcess(this._unmanagedData, ref xMin, ref yMin, ref xMax, ref yMax);

            w = xMax - xMin;
            h = yMax - yMin;
        }

        internal override void AddIcon(NetworkToken t, int xMin, int yMin)
        {
            // The t argument must be non-null, since its handle is read.
            SolutionProvider.PrintPane(this._unmanagedData, t._data, xMin, yMin);
        }

        /// <summary>
        /// Parameter names differ from the base declaration, but each override matches its base
        /// overload by type. The byte[] and IntPtr versions of each method go to different
        /// SolutionProvider functions.
        /// </summary>
        internal override void SearchRegistry(byte[] result, uint plane, uint row, Int32 col, double e)
        {
            SolutionProvider.CleanNetwork(this._unmanagedData, result, plane, row, col, e);
        }

        internal override void SearchRegistry(IntPtr result, uint plane, uint row, Int32 col, double e)
        {
            SolutionProvider.ResolvePlugin(this._unmanagedData, result, plane, row, col, e);
        }

        internal override void SaveRegistry(byte[] result, uint plane, uint row, Int32 col, double e)
        {
            SolutionProvider.ShowOptions(this._unmanagedData, result, plane, row, col, e);
        }

        internal override void SaveRegistry(IntPtr result, uint plane, uint row, Int32 col, double e)
        {
            SolutionProvider.ResolveStub(this._unmanagedData, result, plane, row, col, e);
        }

        internal override void ExtractCondition(IntPtr unPacker, uint plane, uint row, Int32 col, double e)
        {
            SolutionProvider.IncreaseNetwork(this._unmanagedData, unPacker, plane, row, col, e);
        }

        internal override void JoinDevice(byte[] result, uint plane, uint row, Int32 col, double e)
        {
            SolutionProvider.LoadControl(this._unmanagedData, result, plane, row, col, e);
        }

        internal override void JoinDevice(IntPtr result, uint plane, uint row, Int32 col, double e)
        {
            SolutionProvider.UnregisterResource(this._unmanagedData, result, plane, row, col, e);
        }

        internal override void PublishCommand(byte[] result, uint plane, uint row, Int32 col, byte[] cdata, uint cplane, double e)
        {
            SolutionProvider.UnregisterControl(this._unmanagedData, result, plane, row, col, cdata, cplane, e);
        }

        internal override void PublishCommand(IntPtr result, uint plane, uint row, Int32 col, byte[] cdata, uint cplane, double e)
        {
            SolutionProvider.HideForm(this._unmanagedData, result, plane, row, col, cdata, cplane, e);
        }

        internal override void CloseBitmap(byte[] result, uint plane, uint row, Int32 col, byte[] cdata, double cplane)
        {
            SolutionProvider.CloseRegistry(this._unmanagedData, result, plane, row, col, cdata, cplane);
        }

        internal override void CloseBitmap(IntPtr result, uint plane, uint row, Int32 col, byte[] cdata, double cplane)
        {
            SolutionProvider.CheckMethod(this._unmanagedData, result, plane, row, col, cdata, cplane);
        }

        internal override void SplitCondition(double x, double y, double width, double height, ActivatorConverter label, ActivatorConverter direction, bool xc)
        {
            // Each color is packed to 0xRRGGBBAA by ActivatorConverter.ListVector, and xc becomes
            // 1 or 0. Both colors must be non-null.
            SolutionProvider.SelectClient(this._unmanagedData, x, y, width, height, label.ListVector(), direction.ListVector(), xc ? 1 : 0);
        }

        internal override void ResolveLine(NetworkToken passwordToken, double rowMax)
        {
            // The passwordToken argument must be non-null; only its handle is passed.
            SolutionProvider.AddAddin(this._unmanagedData, passwordToken._data, rowMax);
        }
        #endregion
    }
}
