/*
 * The private constructor limits the type to the two static instances, which hold no data and
 * differ only by reference.
 */
namespace MivaFen.Wpf
{
    internal sealed class ReferenceDictionary
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        private ReferenceDictionary()
        {

        }

        internal static readonly ReferenceDictionary generator = new ReferenceDictionary();

        internal static readonly ReferenceDictionary currentManager = new ReferenceDictionary();
    }
}
