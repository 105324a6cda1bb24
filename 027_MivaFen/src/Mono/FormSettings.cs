/*
 * A PdfCosName whose output writes the raw name string directly, skipping the
 * ComponentTable.ListPage step of the base class.
 */
using MivaFen.Core.Cos;

namespace MivaFen.Mono
{
    //INTERNAL CLASS BB5A5A27-2A2B-418B-8D06-2668C555DCF0
    internal class FormSettings : PdfCosName
    {
        public FormSettings(string syncObjectHandle)
            : base(syncObjectHandle)
        { }

        //METHOD adade9cf-6ff4-4db5-b501-e2af060f58f2
        internal override void OpenMenuItem(FunctionContext syncObjectHandle, long firstNode)
        {
            BookmarkInvoker.CloneDirectory(syncObjectHandle.SelectTreeNode, value);
        }
    }
}
