// Stand-in: some files of this part read strings through string tables that are not shipped with
// it: the hidden tables read by number (ConfigStub.GetParam, EmulatorDesigner.DisconnectOutline)
// and the localized field-name table (Strings). Their readers are missing too; each member throws
// instead of returning text.
using System;

namespace MivaFen.View.Wpf
{
    internal static class ConfigStub
    {
        internal static string GetParam(int id)
        {
            throw new NotSupportedException("The string table " + id + " reads from is not shipped with this part.");
        }
    }

    internal static class EmulatorDesigner
    {
        internal static string DisconnectOutline(int id)
        {
            throw new NotSupportedException("The string table " + id + " reads from is not shipped with this part.");
        }
    }
}

namespace MivaFen.View
{
    internal static class Strings
    {
        internal static string SubjectTextFieldName
        {
            get { throw new NotSupportedException("The localized string table is not shipped with this part."); }
        }

        internal static string ContentsTextFieldName
        {
            get { throw new NotSupportedException("The localized string table is not shipped with this part."); }
        }
    }
}
