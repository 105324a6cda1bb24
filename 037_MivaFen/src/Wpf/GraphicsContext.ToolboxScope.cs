/*
 * Reads one record of two ushorts, exposed read-only as EnableOptions and ReduceTemplate.
 * XmlFileInfo reads an array of these back to back, so each call must consume exactly the two
 * values.
 */
namespace MivaFen.Wpf
{
    using System.IO;
    using MivaFen.Graphics.Fonts.Otf;

    internal class ToolboxScope : OtfTable
    {
        private ushort filterDisposed;
        private ushort activeLine;

        internal ToolboxScope()
        {
        }

        /// <summary>
        /// There are no setters, so these values can only come from ViewDrive.
        /// </summary>
        internal ushort EnableOptions
        {
            get
            {
                return this.filterDisposed;
            }
        }

        internal ushort ReduceTemplate
        {
            get
            {
                return this.activeLine;
            }
        }

        internal static ToolboxScope ViewDrive(Stream handlerHeader, uint timerID)
        {
            ToolboxScope scope = new ToolboxScope();

            if (timerID > 0)
            {
                scope.IsValid = (handlerHeader.Position + timerID) <= handlerHeader.Length;
            }

            scope.filterDisposed = OtfTable.IncreaseCommand(handlerHeader, ref scope.isValid);
            scope.activeLine = OtfTable.IncreaseCommand(handlerHeader, ref scope.isValid);

            return scope;
        }
    }
}
