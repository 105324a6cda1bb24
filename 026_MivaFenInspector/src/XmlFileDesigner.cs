namespace MivaFen.Inspector
{
    /// <summary>
    /// Pairs a code with a TeltanexInvoker; both are fixed once it is constructed.
    /// </summary>
    class XmlFileDesigner
    {
        private uint code;
        private TeltanexInvoker invoker;

        internal XmlFileDesigner(uint code, TeltanexInvoker invoker)
        {
            this.code = code;
            this.invoker = invoker;
        }

        internal uint SaveLine => code;

        internal TeltanexInvoker RebuildAddin => invoker;
    }
}
