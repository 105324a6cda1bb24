/*
 * Public-field struct; copying it shares the Text byte array rather than duplicating it.
 */
namespace MivaFen.Inspector
{
    internal struct BuilderProviderAspectDesigner
    {
        public PartitionLayoutAspectDesigner Style;
        public int FontSize;
        public byte[] Text;
    }
}
