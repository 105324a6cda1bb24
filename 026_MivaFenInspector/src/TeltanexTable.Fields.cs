/*
 * Declares seven internal static string arrays that every use of TeltanexTable shares; none has an
 * initializer, so each stays null until something assigns it.
 */
namespace MivaFen.Inspector
{
    using System.Windows.Forms;
    using DevExpress.Utils;
    using DevExpress.XtraBars;
    using DevExpress.XtraEditors;

    internal partial class TeltanexTable
    {
        internal static string[] firstContainer;
        internal static string[] activeAddress;
        internal static string[] userDataDisposed;
        internal static string[] currentNode;
        internal static string[] addressSet;
        internal static string[] queryHeader;
        internal static string[] addressMap;
    }
}
