/*
 * Defines combinable bit flags: each named member from userDataSet through uriHeader sets a single
 * bit.
 */
using System;

namespace MivaFen.Mono
{
    [Flags]
    internal enum DomainQueue
    {
        generatorToken = 0,
        userDataSet = 1,
        activeKeywords = 2,
        reasonList = 4,
        categoryPosition = 8,
        reasonCache = 16,
        uriHeader = 32,
        /// <summary>
        /// 0x3F is 63, which equals 1+2+4+8+16+32, so idID sets all six single-bit members.
        /// </summary>
        idID = 0x3F
    }
}
