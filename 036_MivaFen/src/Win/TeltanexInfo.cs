/*
 * Barcode element whose width ignores the ratio and derives from its data length.
 */
namespace MivaFen.Win
{
    /// <summary>
    /// 宽度按数据长度计算的条码元素
    /// </summary>
    internal class TeltanexInfo : ViewAttribute
    {
        internal TeltanexInfo()
        {
        }

        internal TeltanexInfo(char identifier, int value, byte[] data)
            : base(identifier, value, data)
        {
        }
        /// <summary>
        /// 宽度为 2 * 数据长度 - 1
        /// </summary>
        internal override double CheckPath(double ratio)
        {
            double result = 0;
            //Here we differ a bit
            if (activeLock != null)
            {
                // For example, 3 data bytes give 2*3-1 = 5, and null data gives 0.
                result = 2 * activeLock.Length - 1;
            }

            return result;
        }
    }
}
