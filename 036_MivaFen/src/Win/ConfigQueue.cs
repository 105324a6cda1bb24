namespace MivaFen.Win
{
    /// <summary>
    /// Reed-Solomon 错误更正代码字生成
    /// </summary>
    internal class ConfigQueue
    {
        protected ConfigQueue()
        {
        }
        /// <summary>
        /// Field multiply using the caller's tables. size - 1 is the group order, for example 255
        /// when size is 256.
        /// </summary>
        private static int CleanFunction(int x, int y, int[] log, int[] exp, int size)
        {
            if (x == 0 || y == 0)
            {
                return 0;
            }
            return exp[(log[x] + log[y]) % (size - 1)];
        }

        /// <summary>
        /// 用 Reed-Solomon 错误更正的代码字生产方法，对整个数据计算错误码代码字。
        /// </summary>
        /// <param name="data"> 信息代码字 </param>
        /// <param name="degree"> 错误码代码字长度 </param>
        /// <param name="size"> 域的大小 </param>
        /// <param name="primitive"> 域的本原多项式 </param>
        public static byte[] GenerateActivity(byte[] data, int degree, int size, int primitive)
        {
            return GenerateActivity(data, data.Length, degree, size, primitive);
        } // generate 结尾

        /// <summary>
        /// 用 Reed-Solomon 错误更正的代码字方法，对数据的前 dataLength 个代码字计算错误码代码字。
        /// </summary>
        /// <param name="data"> 信息代码字 </param>
        /// <param name="dataLength"> 参与计算的代码字个数 </param>
        /// <param name="degree"> 错误码代码字长度 </param>
        /// <param name="size"> 域的大小 </param>
        /// <param name="primitive"> 域的本原多项式 </param>
        public static byte[] GenerateActivity(byte[] data, int dataLength, int degree, int size, int primitive)
        {
            int[] gflog = new int[size];
            int[] gfexp = new int[size];

            // The log of 0 is undefined. This entry is never read, because CleanFunction returns
            // early on zero.
            gflog[0] = 1 - size;
            gfexp[0] = 1;

            // 初始化动态查找表
            int i = 1;
            // The loop runs to size - 1, where gfexp wraps back to 1, so gflog[1] ends as size -
            // 1. Products stay correct because logs are taken modulo size - 1.
            for (; i < size; i++)
            {
                gfexp[i] = gfexp[i - 1] * 2;
                if (gfexp[i] >= size)
                {
                    gfexp[i] = gfexp[i] ^ primitive;
                }

                gflog[gfexp[i]] = i;
            }

            // The generator is the product of (x + alpha^i) for i = 1..degree, with index equal to
            // the power of x. For degree 2 with 0x11d this gives x^2 + 6x + 8.
            int[] GeneratorPolynomial = new int[degree + 1];
            GeneratorPolynomial[0] = 1;
            i = 1;
            for (; i <= degree; i++)
            {
                GeneratorPolynomial[i] = 0;
            }

            i = 1;
            int j;
            //  Compute the product polynomial
            for (; i <= degree; i++)
            {
                // 计算乘积 polynomial
                GeneratorPolynomial[i] = GeneratorPolynomial[i - 1];
                j = i - 1;
                for (; j >= 1; j--)
                {
                    GeneratorPolynomial[j] = GeneratorPolynomial[j - 1] ^ CleanFunction(GeneratorPolynomial[j], gfexp[i], gflog, gfexp, size);
                }

                GeneratorPolynomial[0] = CleanFunction(GeneratorPolynomial[0], gfexp[i], gflog, gfexp, size);
            }

            // 计算错误更正代码字
            byte[] errcode = new byte[degree + 1];
            // Polynomial division done as a shift register: each data codeword combines with
            // errcode[0], and the register shifts down one place.
            i = 0;
            // dataLength must not exceed data.Length.
            for (; i < dataLength; i++)
            {
                int dbyte = errcode[0] ^ data[i];
                j = 0;
                for (; j < degree; j++)
                {
                    errcode[j] = (byte)(errcode[j + 1] ^ CleanFunction(dbyte, GeneratorPolynomial[degree - j - 1], gflog, gfexp, size));
                }
            }
            // Only the first degree entries are written. errcode[degree] always stays zero.
            return errcode;
        } // generate 结尾

        /// <summary>
        /// 用 Reed-Solomon 错误更正的代码字方法，代码字以 short 表示。
        /// </summary>
        /// <param name="data"> 信息代码字 </param>
        /// <param name="dataLength"> 参与计算的代码字个数 </param>
        /// <param name="degree"> 错误码代码字长度 </param>
        /// <param name="size"> 域的大小 </param>
        /// <param name="primitive"> 域的本原多项式 </param>
        /// <returns> 错误码代码字 </returns>
        public static short[] GenerateActivity(short[] data, int dataLength, int degree, int size, int primitive)
        {
            int[] gflog = new int[size];
            int[] gfexp = new int[size];

            gflog[0] = 1 - size;
            gfexp[0] = 1;

            // 初始化动态查找表
            int i = 1;
            for (; i < size; i++)
            {
                gfexp[i] = gfexp[i - 1] * 2;
                if (gfexp[i] >= size)
                {
                    gfexp[i] = gfexp[i] ^ primitive;
                }

                gflog[gfexp[i]] = i;
            }

            int[] GeneratorPolynomial = new int[degree + 1];
            GeneratorPolynomial[0] = 1;
            i = 1;
            for (; i <= degree; i++)
            {
                GeneratorPolynomial[i] = 0;
            }

            //  Compute the product polynomial
            i = 1;
            int j;
            for (; i <= degree; i++)
            {
                //  计算乘积 polynomial
                GeneratorPolynomial[i] = GeneratorPolynomial[i - 1];
                j = i - 1;
                for (; j >= 1; j--)
                {
                    GeneratorPolynomial[j] = GeneratorPolynomial[j - 1] ^ CleanFunction(GeneratorPolynomial[j], gfexp[i], gflog, gfexp, size);
                }

                GeneratorPolynomial[0] = CleanFunction(GeneratorPolynomial[0], gfexp[i], gflog, gfexp, size);
            }

            //  计算错误更正代码字
            short[] errcode = new short[degree + 1];
            i = 0;
            for (; i < dataLength; i++)
            {
                int dbyte = errcode[0] ^ data[i];
                j = 0;
                for (; j < degree; j++)
                {
                    // The short result lets codewords exceed 255 in fields larger than 256.
                    errcode[j] = (short)(errcode[j + 1] ^ CleanFunction(dbyte, GeneratorPolynomial[degree - j - 1], gflog, gfexp, size));
                }
            }

            return errcode;
        } // generate 结尾
    }
}
