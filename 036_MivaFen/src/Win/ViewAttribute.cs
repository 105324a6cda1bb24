/*
 * Barcode element holding an identifier character, an integer value and a byte array, with a
 * virtual width computation that subclasses override.
 */
namespace MivaFen.Win
{
    /// <summary>
    /// 条码中的一个元素，可计算它所占用的宽度
    /// </summary>
    internal class ViewAttribute
    {
        protected char activeMessage; // 标识字符
        protected int nextReason; // 数值

        protected byte[] activeLock; //  数据 (not ASCII 字符) 

        internal ViewAttribute()
        {
        }

        internal ViewAttribute(char identifier, int value, byte[] data)
        {
            this.activeMessage = identifier;
            this.nextReason = value;
            this.activeLock = data;
        }
        /// <summary>
        /// 标识字符
        /// </summary>
        internal char GeneratePane
        { get { return activeMessage; } set { activeMessage = value; } }

        /// <summary>
        /// 数值
        /// </summary>
        internal int RemoveFunction
        { get { return nextReason; } set { nextReason = value; } }

        /// <summary>
        /// 数据 (not ASCII 字符) 
        /// </summary>
        internal byte[] FindFunction
        { get { return activeLock; } set { activeLock = value; } }

        internal virtual double CheckPath(double ratio)
        {
            double result = 0;

            double modulwidth = 1;

            // Null data gives width 0.
            if (activeLock != null)
            {
                // With ratio 1, each byte adds its own value; otherwise bytes above 1 add ratio
                // and the rest add 1. For example, data {1,2,1,3} gives 7 with ratio 1, and
                // 1+2.5+1+2.5 = 7 with ratio 2.5.
                if (ratio == 1)
                {
                    for (int i = 0; i < activeLock.Length; i++)
                    {
                        result += activeLock[i];
                    }
                }
                else
                {
                    for (int i = 0; i < activeLock.Length; i++)
                    {
                        if (activeLock[i] > 1)
                        {
                            result += ratio * modulwidth;
                        }
                        else
                        {
                            result += modulwidth;
                        }
                    }
                }
            }

            return result;
        }
    }
}
