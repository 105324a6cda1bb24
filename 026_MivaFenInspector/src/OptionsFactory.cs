/*
 * Wraps a WindowStream whose UnregisterIcon entries describe it, with BuildAspect mapping a stored
 * type string to a ServerProvider value. The public constructor writes the activeUri entry and
 * sets the type to PageAttribute. The internal constructor wraps an existing DriveSerializer and
 * writes no entries. The getter reads the key from PrintDrive(27349), while the setter writes
 * under DiskScope.valuesHeader.
 */
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Inspector
{
    public class OptionsFactory : WindowStream
    {
        public OptionsFactory()
            : base()
        {
            base.UnregisterIcon[DiskScope.activeUri] = DiskScope.managerCache;
            BuildAspect = ServerProvider.PageAttribute;
        }

        internal OptionsFactory(DriveSerializer rootUri)
            : base(rootUri)
        {
        }

        public ServerProvider BuildAspect
        {
            get
            {
                // PageAttribute is returned when the entry is missing, which reads as the
                // empty-string default, and for any text not listed below. The comparisons match
                // exact text only, so "font" does not map to PageSerializer.
                ServerProvider viewType = ServerProvider.PageAttribute;
                string typeName = base.UnregisterIcon.OrderDisk(VectorTypePageScope.PrintDrive(27349), "");
                if (typeName == "XObject")
                {
                    viewType = ServerProvider.GroupStream;
                }
                else if (typeName == "PDF")
                {
                    viewType = ServerProvider.UnregisterStub;
                }
                else if (typeName == "DocumentOutline")
                {
                    viewType = ServerProvider.SplitOption;
                }
                else if (typeName == "FontNotFoundError")
                {
                    viewType = ServerProvider.SearchElement;
                }
                else if (typeName == "Font")
                {
                    viewType = ServerProvider.PageSerializer;
                }

                return viewType;
            }
            set
            {
                // The stored value is the result of DiskScope.SortImage on a fixed prefix joined
                // to value.ToString().
                base.UnregisterIcon[DiskScope.valuesHeader] = DiskScope.SortImage("DODOtmATG6/" + value.ToString());
            }
        }
    }
}
