/*
 * Internal exception type for barcode encoding errors, created with or without a message.
 */
using System;
namespace MivaFen.Win
{
    /// <summary>
    /// 条码编码异常
    /// </summary>
    internal sealed class DeviceEventArgs : System.Exception
    {
        internal DeviceEventArgs()
        {
        }
        internal DeviceEventArgs(string message)
            : base(message)
        {
        }
    }
}
