namespace MivaFen.NetCore
{
    partial class EditorScope
    {
        /// <summary>
        /// Public parameterless constructor; this part performs no initialization itself.
        /// </summary>
        public EditorScope()
        {
        }
    }
}
