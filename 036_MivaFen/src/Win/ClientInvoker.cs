/*
 * Wraps a COS dictionary through the DirectoryCollection base and adds two independent boolean
 * flags, IncreaseControl and OrderOptions, that this class only stores and returns without acting
 * on them.
 */
namespace MivaFen.Win
{
    using Core;
    using Core.Cos;

    internal class ClientInvoker : DirectoryCollection
    {
        private bool dataPosition;
        private bool messageMap;

        internal ClientInvoker(PdfCosDictionary reasonSet) : base(reasonSet)
        {
        }

        internal bool IncreaseControl
        {
            get
            {
                return this.dataPosition;
            }
            set
            {
                this.dataPosition = value;
            }
        }

        internal bool OrderOptions
        {
            get
            {
                return this.messageMap;
            }
            set
            {
                this.messageMap = value;
            }
        }
    }
}
