namespace MivaFen.Wpf
{
    /// <summary>
    /// X,Y坐标值类
    /// </summary>
    internal sealed class FormSet
    {
        /// <summary>
        /// Holds both vectors by reference; the getters return the same instances, so changes made
        /// through them show here.
        /// </summary>
        private PackageToken generator;
        private PackageToken currentManager;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="generator">x方向</param>
        /// <param name="currentManager">y方向</param>
        internal FormSet(PackageToken generator, PackageToken currentManager)
        {
            this.generator = generator;
            this.currentManager = currentManager;
        }

        /// <summary>
        /// x方向
        /// </summary>
        internal PackageToken ConnectPath()
        {
            return generator;
        }

        /// <summary>
        /// y方向
        /// </summary>
        internal PackageToken SortImage()
        {
            return currentManager;
        }
     }
}
