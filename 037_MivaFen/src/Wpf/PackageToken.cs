/*
 * Growable byte buffer: a backing array plus a logical size that counts the valid bytes from index
 * 0. Appends go through RemoveStream, which calls SearchGroup to enlarge the array by copying when
 * the array is absent or full. Reads and writes by index touch the array directly. The array-copy
 * overload of FindVector replaces the contents wholesale.
 */
using System;

namespace MivaFen.Wpf
{
    /// <summary>
    /// ByteVector类
    /// </summary>
    internal sealed class PackageToken
    {
        /// <summary>
        /// 默认初始化容量
        /// </summary>
        private const int generator = 32;

        //内部byte[]
        private byte[] currentManager;

        /// <summary>
        /// 字节向量当前大小,0 <= parentAddress <= currentManager.Length
        /// </summary>
        private int parentAddress;

        /// <summary>
        /// PackageToken构造函数
        /// </summary>
        internal PackageToken()
        {
            // The array stays null until the first append or SearchGroup call allocates it.
            currentManager = null;
            parentAddress = 0;
        }

        /// <summary>
        /// PackageToken构造函数
        /// </summary>
        /// <param name="generator">指定向量初始容量</param>
        internal PackageToken(int generator)
        {
            // Size equals capacity here, so the zero-filled bytes count as content, and the first
            // append grows the array, e.g. from 100 to 200.
            currentManager = new byte[generator];
            parentAddress = generator;
        }

        /// <summary>
        /// PackageToken构造函数
        /// </summary>
        internal PackageToken(byte[] generator)
        {
            // The caller's array is kept as the storage, not copied, so writes through either
            // reference are seen by both.
            currentManager = generator;
            parentAddress = currentManager.Length;
        }

        /// <summary>
        /// 取指定索引值
        /// </summary>
        /// <param name="generator">索引</param>
        /// <returns>索引对应数值</returns>
        internal int SortImage(int generator)
        {
            // The index is checked only against the array length, not the logical size, so bytes
            // past the size can be read.
            return currentManager[generator] & 0xff;
        }

        /// <summary>
        /// 设置制定索引位置的值
        /// </summary>
        /// <param name="generator">索引</param>
        /// <param name="currentManager">值</param>
        internal void FindVector(int generator, int currentManager)
        {
            // Only the low 8 bits are stored, e.g. 300 becomes 44. Like SortImage, this ignores
            // the logical size.
            this.currentManager[generator] = (byte)currentManager;
        }

        /// <summary>
        /// 返回向量的有效长度
        /// </summary>
        /// <returns>返回向量的有效长度</returns>
        internal int OpenAssistant()
        {
            return parentAddress;
        }

        /// <summary>
        /// 判断向量是否为空
        /// </summary>
        /// <returns>向量为空时返回true</returns>
        internal bool RegisterSymbol()
        {
            return parentAddress == 0;
        }

        /// <summary>
        /// 在末尾添加一个字节,如果空间不足则重新分配空间(2*向量长度)
        /// </summary>
        /// <param name="generator">新增加的字节</param>
        internal void RemoveStream(int generator)
        {
            // Size 0 also takes the grow path because the array may still be null; SearchGroup
            // keeps an existing array that is already large enough.
            if (parentAddress == 0 || parentAddress >= currentManager.Length)
            {
                // Capacity doubles with a floor of 32: size 0 gives 32, and a full buffer of size
                // 64 grows to 128.
                int newSize = Math.Max(PackageToken.generator, parentAddress << 1);
                SearchGroup(newSize);
            }
            currentManager[parentAddress] = (byte)generator;
            parentAddress++;
        }

        /// <summary>
        /// 按需扩大内存空间,保留原有数据
        /// </summary>
        /// <param name="generator">新空间大小</param>
        internal void SearchGroup(int generator)
        {
            // This only grows the array: a request no larger than the current array leaves it
            // untouched, and the logical size is never changed here.
            if (currentManager == null || currentManager.Length < generator)
            {
                byte[] newBytes = new byte[generator];
                if (currentManager != null)
                {
                    Array.Copy(currentManager, 0, newBytes, 0, currentManager.Length);
                }

                currentManager = newBytes;
            }
        }

        /// <summary>
        /// 初始化向量,覆盖原始数据
        /// </summary>
        /// <param name="generator">用于初始化的字节数组</param>
        /// <param name="currentManager">源数组初始化位置</param>
        /// <param name="parentAddress">源数组初始化长度</param>
        internal void FindVector(byte[] generator, int currentManager, int parentAddress)
        {
            // Allocates exactly the requested length and copies from the given offset, discarding
            // previous content. The source must hold offset+length bytes or the indexing throws.
            this.currentManager = new byte[parentAddress];
            this.parentAddress = parentAddress;
            for (int i = 0; i < parentAddress; i++)
            {
                this.currentManager[i] = generator[currentManager + i];
            }
        }
    }
}
