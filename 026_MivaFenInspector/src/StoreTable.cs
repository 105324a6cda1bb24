/*
 * Declares StoreTable, an ActionQueue whose three constructors only forward a fixed pair of codes
 * to the base constructor, optionally with a bool or dictionary argument.
 */
namespace MivaFen.Inspector
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class StoreTable : ActionQueue
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public StoreTable()
            : base(0x0, -0x2A)
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public StoreTable(bool lineAvailable)
            : base(0x2, 0x48, lineAvailable)
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public StoreTable(System.Collections.Generic.Dictionary<object, object> lineAvailable)
            : base(0xE, 0x50, lineAvailable)
        {
        }


        /// <summary>
        /// Does nothing: both arguments are ignored and no state changes, so a ReduceDialog call on
        /// this type has no effect.
        /// </summary>
        internal override void ReduceDialog(DialogOptions lineAvailable, ResourceList managerInitialized)
        {
        }
    }
}
