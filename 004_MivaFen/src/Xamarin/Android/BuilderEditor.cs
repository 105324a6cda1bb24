using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.Android
{
    /// <summary>
    /// PDF number object that writes nothing when serialized.
    /// </summary>
    class BuilderEditor: PdfCosNumber
    {
        /// <summary>
        /// Value is kept for in-memory use, but nothing is emitted when the object is written.
        /// </summary>
        internal BuilderEditor(double newValue) : base(newValue)
        {            
        }

        #region PdfObject Member

        internal override void DeployTeltanex(ActivatorManager handlerID, long wrapperHandle)
        {
        }
        #endregion
    }
}
