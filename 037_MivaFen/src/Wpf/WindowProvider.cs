/*
 * Encodes a byte array as a marker byte, a one- or two-byte length, then the data, and scrambles
 * every byte after the marker with a position-dependent key. ShowStub predicts the exact length
 * that PrintForm produces.
 */
using System;
using System.IO.Compression;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Core.Filters;
using MivaFen.Imaging.Bmp;
using MivaFen.Graphics;

namespace MivaFen.Wpf
{
    /// <summary>
    /// Base256编码类
    /// </summary>
    internal class WindowProvider : TextFileStream
    {

        /// <summary>
        /// 构造函数
        /// </summary>
        internal WindowProvider()
            : base()
        {

        }

        /// <summary>
        /// 按位置加上伪随机值
        /// </summary>
        private byte ConnectPath(int data, int position)
        {
            // The key is 149·(position+1) mod 255, plus 1, so it lies in 1–255. Position 1 gives
            // 298 mod 255 = 43, so the key is 44 and data 10 becomes 54; sums above 255 wrap by
            // subtracting 256.
            byte key = (byte)(149 * (position + 1) % 255 + 1);//生成伪随机值
            int sum = data + key;

            if (sum <= 255) return (byte)sum;
            else return (byte)(sum - 256);
        }

        /// <summary>
        /// 写入长度后编码
        /// </summary>
        internal override byte[] PrintForm(byte[] generator)
        {
            if (generator == null) return null;

            int length = 1;
            if (generator.Length > 249) length++;

            byte[] value = new byte[1 + (length) + generator.Length];

            value[0] = 231;
            // Lengths up to 249 fit one byte. A longer length such as 600 is written as
            // 600/250+249 = 251, then 600%250 = 100.
            if (generator.Length <= 249) value[1] = (byte)generator.Length;
            else
            {
                value[1] = (byte)(generator.Length / 250 + 249);
                value[2] = (byte)(generator.Length % 250);
            }           
            Array.Copy(generator, 0, value, 1 + length, generator.Length);
            // Starting at index 1 leaves the marker byte 231 unscrambled.
            for (int i = 1; i < value.Length; i++)
            {
                value[i] = ConnectPath(value[i], i);
            }
            return value;
        }

        /// <summary>
        /// 编码数据长度
        /// </summary>
        internal override int ShowStub(byte[] generator)
        {
            if (generator == null) return base.ShowStub(generator);

            int length = 1;
            if (generator.Length > 249) length++;

            return 1 + length + generator.Length;
        }
    }
}
