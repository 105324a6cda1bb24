/*
 * Creates one shared AddinInvoker, exposed through ShowDomain, whose byte table maps each position
 * i to byte i and whose character table comes from AssemblyDesigner.
 */
namespace MivaFen.Wpf
{
    internal class ActivityAttribute : AddinInvoker
    {
        internal ActivityAttribute()
        {
            urlLength = AssemblyDesigner.ViewDomain(608105);

            for (int i = 0; i < optionsHeader.Length; i++)
            {
                optionsHeader[i] = (byte)i;
            }
        }

        static ActivityAttribute parentFilter = new ActivityAttribute();

        internal static ActivityAttribute ShowDomain { get { return parentFilter; } }
    }
}
