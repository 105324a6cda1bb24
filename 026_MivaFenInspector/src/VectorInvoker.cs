/*
 * Declares six int enums, two of them marked Flags. VectorListContextEditor uses bit values,
 * ViewDictionary groups its codes into bands, and ViewStreamContextEditor mixes zero, powers of
 * two and int.MaxValue.
 */
using System;

namespace MivaFen.Inspector
{
    public enum VectorInvoker : int
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2,
        lastPropStore = 3,
    }

    [Flags]
    internal enum VectorListContextEditor : int
    {
        lineAvailable = 1,
        managerInitialized = 2,
        activeMessage = 4,
        lastPropStore = 8,
        childVariable = 16,
        messageCollection = 32,
        /// <summary>
        /// The bit values skip 64, so activeManager is 128 and no member uses bit 64.
        /// </summary>
        activeManager = 128,
        addressAvailable = 256,
    }

    public enum ViewDictionary : int
    {
        lineAvailable = -1,
        managerInitialized = 0,
        activeMessage = 1,
        lastPropStore = 2,
        /// <summary>
        /// The values jump from 2 to 101 and from 103 to 201, so the members fall into the bands -1
        /// to 2, 101 to 103 and 201 to 202.
        /// </summary>
        childVariable = 101,
        messageCollection = 102,
        activeManager = 103,
        addressAvailable = 201,
        lockMap = 202,
    }

    [Flags]
    internal enum ViewFactoryContextEditor : int
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2,
    }

    public enum ViewStream : int
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2,
        lastPropStore = 3,
        childVariable = 4,
        messageCollection = 5,
    }

    internal enum ViewStreamContextEditor : int
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2,
        lastPropStore = 4,
        childVariable = 8,
        messageCollection = 16,
        /// <summary>
        /// 2147483647 is int.MaxValue, which has all 31 value bits set, so its bits include those
        /// of every other member.
        /// </summary>
        activeManager = 2147483647,
    }
}
