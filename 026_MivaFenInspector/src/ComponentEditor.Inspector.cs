namespace MivaFen.Inspector
{
    public partial class ComponentEditor
    {
        /// <summary>
        /// Both constructors end with this call. The library's named destination (the class this
        /// one matches) sets nothing after the destination type, so there is nothing left to set.
        /// </summary>
        private void InitializeComponent()
        {
        }
    }
}
