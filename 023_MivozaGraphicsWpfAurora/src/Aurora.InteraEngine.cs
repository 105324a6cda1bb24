/*
 * Defines the operation surface as virtual methods whose base bodies do nothing, so a caller
 * holding an AddinFactory can invoke any operation without checking the concrete type.
 * EditorService overrides each one to forward to SolutionProvider with its own handle. Several
 * operations come in pairs that differ only in taking a byte[] or an IntPtr as the first buffer
 * argument. Each overload is overridden separately and routes to a different SolutionProvider
 * entry.
 */
using System;

namespace Mivoza.Graphics.Wpf.Aurora
{
    internal class AddinFactory
    {
        #region Fields
        internal object _state;
        #endregion


        #region Constructors
        internal AddinFactory()
        {
        }

        /// <summary>
        /// This is public and virtual so that calling Dispose through an AddinFactory reference
        /// reaches EditorService's override and frees its handle. The base class has nothing to
        /// release.
        /// </summary>
        public virtual void Dispose()
        {
        }
        #endregion


        #region Methods
        internal virtual void AddOutline(double s0, double row0, double col0, double s1, double row1, double col1)
        {
        }

        internal virtual void CheckTeltanex(double x, double y, double character, double loadyPosition, double loadxPosition, double lowerCase)
        {
        }

        internal virtual void DeleteClient(double width, double right, double left, double top)
        {
        }

        internal virtual void SortOutline(int branchDepth)
        {
        }

        internal virtual void PrintDevice(int i)
        {
        }

        internal virtual void UnregisterToolbar(int n)
        {
        }

        internal virtual void UncheckDeployment(double loadyPosition, double loadxPosition, double lowerCase, double usernameToken, double backupCache, double root)
        {
        }

        /// <summary>
        /// The base versions of both matrix getters return a default-constructed PdfMatrix.
        /// EditorService instead fills one from SolutionProvider, starting from identity values.
        /// </summary>
        internal virtual MivaFen.Graphics.PdfMatrix PublishFunction()
        {
            return new MivaFen.Graphics.PdfMatrix();
        }

        internal virtual MivaFen.Graphics.PdfMatrix DetachVector()
        {
            return new MivaFen.Graphics.PdfMatrix();
        }

        internal virtual void DisableAddin(DiskEventArgs parsedInfoFactory, DatabaseStream vertices)
        {
        }

        internal virtual void FormatDialog(ActionToken token, DatabaseStream source, int startIndex, int count)
        {
        }

        internal virtual void DetachProcess(EmulatorStream str, double highlightMatches)
        {
        }

        internal virtual void FindPlugin(DatabaseStream writeableImage, DiskEventArgs indices, byte rule, byte row)
        {
        }

        /// <summary>
        /// Ignored here. EditorService treats the last two arguments as extents and adds them to
        /// xMin and yMin.
        /// </summary>
        internal virtual void ExitDrive(int xMin, int yMin, int xMax, int yMax)
        {
        }

        internal virtual void ProcessForm(NetworkToken activeImageTransform)
        {
        }

        /// <summary>
        /// Reports an empty area: w and h become 0, while xMin and yMin keep whatever the caller
        /// passed in.
        /// </summary>
        internal virtual void ShowBitmap(ref int xMin, ref int yMin, ref int w, ref int h)
        {
            w = 0;
            h = 0;
        }

        internal virtual void AddIcon(NetworkToken t, int xMin, int yMin)
        {
        }

        /// <summary>
        /// The byte[] and IntPtr overloads of this method and the buffer methods that follow are
        /// separate virtual slots. A subclass has to override both overloads to handle both buffer
        /// kinds.
        /// </summary>
        internal virtual void SearchRegistry(byte[] count, uint xPos, uint yPos, Int32 width, double UNDEFINED)
        {
        }

        internal virtual void SearchRegistry(IntPtr count, uint xPos, uint yPos, Int32 width, double UNDEFINED)
        {
        }

        internal virtual void SaveRegistry(byte[] count, uint xPos, uint yPos, Int32 width, double UNDEFINED)
        {
        }

        internal virtual void SaveRegistry(IntPtr count, uint xPos, uint yPos, Int32 width, double UNDEFINED)
        {
        }

        internal virtual void ExtractCondition(IntPtr unPacker, uint xPos, uint yPos, Int32 width, double UNDEFINED)
        {
        }

        internal virtual void JoinDevice(byte[] count, uint xPos, uint yPos, Int32 width, double UNDEFINED)
        {
        }

        internal virtual void JoinDevice(IntPtr count, uint xPos, uint yPos, Int32 width, double UNDEFINED)
        {
        }

        internal virtual void PublishCommand(byte[] indices, uint count, uint xPos, Int32 yPos, byte[] xdir, uint ydir, double UNDEFINED)
        {
        }

        internal virtual void PublishCommand(IntPtr indices, uint count, uint xPos, Int32 yPos, byte[] xdir, uint ydir, double UNDEFINED)
        {
        }

        internal virtual void CloseBitmap(byte[] xData, uint yData, uint xPos, Int32 yPos, byte[] xdir, double ydir)
        {
        }

        internal virtual void CloseBitmap(IntPtr xData, uint yData, uint xPos, Int32 yPos, byte[] xdir, double ydir)
        {
        }

        /// <summary>
        /// The base ignores the colors. EditorService packs label and direction through
        /// ActivatorConverter.ListVector and passes xc as 1 or 0.
        /// </summary>
        internal virtual void SplitCondition(double x, double y, double width, double height, ActivatorConverter label, ActivatorConverter direction, bool xc)
        {
        }

        internal virtual void ResolveLine(NetworkToken passwordToken, double rowMax)
        {
        }
        #endregion
    }
}
