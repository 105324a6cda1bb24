/*
 * Concrete LineInfo whose constructor and static DeleteQueue factory only pass a DiskResolver to
 * the base constructor.
 */
namespace MivaFen.Uwp
{
    internal class EmulatorAttribute:LineInfo
    {
        protected internal EmulatorAttribute(DiskResolver keywordsToken):base(keywordsToken)
        {
            
        }
        internal static EmulatorAttribute DeleteQueue(DiskResolver keywordsToken)
        {
            return new EmulatorAttribute(keywordsToken);
        }

    }
}
