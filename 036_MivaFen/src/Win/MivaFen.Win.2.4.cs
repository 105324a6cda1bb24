/*
 * Arithmetic over a 256-element field whose elements are ints 0..255. Addition is XOR, and
 * multiplication goes through exponent and logarithm tables built once in the private constructor.
 * Only the two static instances exist, each built from a different reduction polynomial. Each
 * instance owns its own shared zero and one polynomials.
 */
using System;
namespace MivaFen.Win
{
    /// <summary>
    /// 伽罗瓦域 GF(256) 运算
    /// </summary>
    internal sealed class SolutionHelper
    {
        private SolutionHelper(int primitive)
        {
            //  初始化指数表和对数表

            expTable = new int[256];
            logTable = new int[256];
            // The tables are built by repeated doubling, XORing with primitive whenever the value
            // reaches 256. For example, with 0x11d, 128*2 = 256 becomes 256^0x11d = 29, so
            // expTable[8] is 29.
            int rloop = 1;
            for (int i = 0; i < 256; i++)
            {
                expTable[i] = rloop;
                rloop = rloop << 1;
                if (rloop >= 256)
                {
                    rloop = rloop ^ primitive;
                }
            }

            // logTable[0] is left at 0 and is not a real logarithm, which is why ExitStub and
            // ViewFunction reject zero.
            for (int i = 0; i < 255; i++)
            {
                logTable[expTable[i]] = i;
            }

            zero = new DriveSettings(this, new int[] { 0 });
            one = new DriveSettings(this, new int[] { 1 });
        }

        private int[] expTable; // exp[256] 指数表
        private int[] logTable; // log[256] 对数表
        private DriveSettings zero; // 常数 0
        private DriveSettings one; // 常数 1
        internal static readonly SolutionHelper activeMessage = new SolutionHelper(0x11d);
        internal static readonly SolutionHelper nextReason = new SolutionHelper(0x12d);
        /// <summary>
        /// 返回带有 0 的数组。 结果是固定的，改变结果将会影响下次调用
        /// </summary>
        internal DriveSettings FindFunction()
        {
            return zero;
        }

        /// <summary>
        /// 返回带有 1 的数组。 结果是固定的，改变结果将会影响下次调用
        /// </summary>
        internal DriveSettings ExtractOutline()
        {
            return one;
        }

        internal DriveSettings ConnectToolbox(int degree, int coefficient)
        {
            if (degree < 0) throw new System.ArgumentException();
            // A zero coefficient returns the shared zero instance whatever the degree; otherwise
            // coefficient goes in slot 0 of a degree+1 array and the other slots stay zero.
            if (coefficient == 0) return zero;
            int[] coefficients = new int[degree + 1];
            coefficients[0] = coefficient;
            return new DriveSettings(this, coefficients);
        }

        /// <summary>
        /// Addition and subtraction are both XOR; for example, 5 and 3 give 6.
        /// </summary>
        internal static int DisconnectControl(int left, int right)
        {
            return (((left) ^ (right)));
        }

        /// <summary>
        /// 返回 2 的 exponent 次幂
        /// </summary>
        internal int TestProcess(int exponent)
        {
            // exponent must be in 0..255, otherwise indexing throws IndexOutOfRangeException.
            return expTable[exponent];
        }

        /// <summary>
        /// 返回 value 的对数
        /// </summary>
        internal int ExitStub(int value)
        {
            if (value == 0) throw new System.ArgumentException();
            return logTable[value];
        }

        /// <summary>
        /// 返回 'a' 的乘法逆元
        /// </summary>
        internal int ViewFunction(int value)
        {
            if (value == 0) throw new System.ArithmeticException();
            return expTable[255 - logTable[value]];
        } // 结尾反向函数

        /// <summary>
        /// 返回 a 与 b 的乘积
        /// </summary>
        internal int ProcessTeltanex(int left, int right)
        {
            if (left == 0 || right == 0)
            {
                return 0;
            }
            else if (left == 1)
            {
                return right;
            }
            else if (right == 1)
            {
                return left;
            }
            else
            {
                // Logarithms are added mod 255; for example, 2*2 gives log 1+1 = 2 and expTable[2]
                // = 4.
                return expTable[(logTable[left] + logTable[right]) % 255];
            }
        }
    } // 结束 galois 类别
}
