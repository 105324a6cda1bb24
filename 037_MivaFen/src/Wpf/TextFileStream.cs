/*
 * Base encoder whose PrintForm returns null and whose ShowStub reports Int32.MaxValue. Subclasses
 * such as WindowProvider override both to produce encoded bytes and their length.
 */
using System;
using System.Security.Cryptography;

namespace MivaFen.Wpf
{
    /// <summary>
    /// textFileStream类
    /// </summary>
    internal class TextFileStream
    {
        /// <summary>
        /// TextFileStream构造函数
        /// </summary>
        public TextFileStream()
        {

        }

        /// <summary>
        /// 编码
        /// </summary>
        internal virtual byte[] PrintForm(byte[] generator)
        {
            return null;
        }

        /// <summary>
        /// 编码结果长度,PrintForm结果长度估计
        /// </summary>
        internal virtual int ShowStub(byte[] generator)
        {
            return Int32.MaxValue;
        }
    }
}
