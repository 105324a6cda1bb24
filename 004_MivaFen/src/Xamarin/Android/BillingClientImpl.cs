/*
 * Parses a table from a stream into an array of SkuInfo records. It reads a 16-bit count, then one
 * header entry per record holding a 32-bit value and a 16-bit offset. Each record is then read by
 * seeking to the table start plus its offset.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System.IO;
using Java.Util;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
    internal class BillingClientImpl : OtfTable
    {
        private SkuInfo[] m_SubscriptionDetail;

        internal BillingClientImpl()
        {
        }

        internal SkuInfo[] SubscriptionDetail
        {
            get
            {
                return m_SubscriptionDetail;
            }
            set
            {
                m_SubscriptionDetail = value;
            }
        }

        /// <summary>
        /// The stream's current position is taken as the table start.
        /// </summary>
        internal static BillingClientImpl ReadSubscriptionDetail(Stream stream, int length, PdfTrueTypeFontFeatures features)
        {
            long pos = stream.Position;
            BillingClientImpl billingClientImpl = new BillingClientImpl();

            // The bounds check runs only for a positive length; for example, with start 100 and
            // length 50 the table is valid only if the stream holds at least 150 bytes.
            if (length > 0)
            {
                billingClientImpl.IsValid = (pos + length <= stream.Length);
            }

            int skusCount = ReadUshort(stream, ref billingClientImpl.isValid);
            uint[] skuCreateTime = new uint[skusCount];
            int[] skuOffsets = new int[skusCount];

            // The whole header is read before any seeking, because the seeks below move the stream
            // away from it.
            for (int i = 0; i < skusCount; i++)
            {
                skuCreateTime[i] = ReadUint(stream, ref billingClientImpl.isValid);
                skuOffsets[i] = ReadUshort(stream, ref billingClientImpl.isValid);
            }

            billingClientImpl.m_SubscriptionDetail = new SkuInfo[skusCount];

            for (int i = 0; i < skusCount; i++)
            {
                // Offsets count from the table start saved before the count; offset 8 from start
                // 100 seeks to byte 108.
                stream.Seek(pos + skuOffsets[i], SeekOrigin.Begin);
                billingClientImpl.m_SubscriptionDetail[i] = new SkuInfo();
                // The 32-bit header value becomes Labels through an int cast.
                billingClientImpl.m_SubscriptionDetail[i].Labels = (BillingClient.BillingResponseCode)(int)skuCreateTime[i];
                billingClientImpl.m_SubscriptionDetail[i].Parameters = BillingFlowParams.ReadPricingData(stream, 0);
            }

            return billingClientImpl;
        }
    }
}
