/*
 * Wraps another Deployment and passes its size properties and GenerateDockingPane calls straight
 * through. FormatBitmap also changes the wrapped object's int buffer in place. The explicit
 * interface members call the internal virtual ones, so a subclass override takes effect whether
 * callers hold a Deployment or a VectorFactory. BuildTemplate goes through FormatBitmap, so both
 * get the same pass. AttachOptions decides whether a PathInvoker is supplied; without one the pass
 * is skipped and results come back exactly as the wrapped object made them.
 */
namespace MivaFen.Xamarin.Mac
{
    internal class VectorFactory : Selection, Deployment, OutlineScope
    {
        internal const char messageCount = 'R';
        /// <summary>
        /// Supplies the shift amount for FormatBitmap; when it is null, FormatBitmap returns the
        /// wrapped result untouched.
        /// </summary>
        private readonly PathInvoker managerInstance;
        private readonly Deployment syncObjectMap;

        internal VectorFactory( Deployment activeOptions, PathInvoker parentFilter )
            : base( activeOptions )
        {
            // The same Deployment goes to the base constructor and is also kept here, because
            // every forwarding member reads it.
            syncObjectMap = activeOptions;
            managerInstance = parentFilter;
        }

        int Deployment.QuoteToolbox
        {
            get { return QuoteToolbox; }
        }

        int Deployment.TestNetwork
        {
            get { return TestNetwork; }
        }

        ActivatorDictionary Deployment.GenerateDockingPane( int activeOptions, int parentFilter )
        {
            return GenerateDockingPane( activeOptions, parentFilter );
        }

        NodeHelper Deployment.BuildTemplate( int activeOptions, int parentFilter, int messageCount, ActivatorDictionary cancelID, NodeHelper versionPosition )
        {
            return BuildTemplate( activeOptions, parentFilter, messageCount, cancelID, versionPosition );
        }

        NodeHelper Deployment.FormatBitmap( int activeOptions, int parentFilter, int messageCount, ActivatorDictionary cancelID, NodeHelper versionPosition )
        {
            return FormatBitmap( activeOptions, parentFilter, messageCount, cancelID, versionPosition );
        }

        internal virtual int QuoteToolbox
        {
            get { return syncObjectMap.QuoteToolbox; }
        }

        internal virtual int TestNetwork
        {
            get { return syncObjectMap.TestNetwork; }
        }

        internal override ActivatorDictionary GenerateDockingPane( int activeOptions, int parentFilter )
        {
            return syncObjectMap.GenerateDockingPane( activeOptions, parentFilter );
        }

        /// <summary>
        /// Goes to the wrapped object's FormatBitmap, not its BuildTemplate, so template results
        /// get the same pixel pass.
        /// </summary>
        internal virtual NodeHelper BuildTemplate( int activeOptions, int parentFilter, int messageCount, ActivatorDictionary cancelID, NodeHelper versionPosition )
        {
            return FormatBitmap( activeOptions, parentFilter, messageCount, cancelID, versionPosition );
        }

        internal virtual NodeHelper FormatBitmap( int activeOptions, int parentFilter, int messageCount, ActivatorDictionary cancelID, NodeHelper versionPosition )
        {
            versionPosition = syncObjectMap.FormatBitmap( activeOptions, parentFilter, messageCount, cancelID, versionPosition );

            int n;
            int m;
            int shift;
            int p0;

            bool hasError = false;

            // The invoker must return a non-null result for SaveOutline before the buffer is
            // touched; otherwise, or if the wrapped call returned null, the result comes back as
            // is.
            if( managerInstance == null || managerInstance.DisconnectClient( SaveOutline, activeOptions ) == null )
            {
                hasError = true;
            }

            if( hasError || versionPosition == null )
            {
                return versionPosition;
            }

            // The buffer has row stride lastFilter and starts at offset namesInstance; the image
            // is pathSet pixels wide and versionPosition rows high.
            int[] exceptionPane = (int[])versionPosition.ClearBookmark;

            int width = versionPosition.pathSet;
            int height = versionPosition.versionPosition;

            int shiftMask = (int)managerInstance.DisconnectClient( SaveOutline, activeOptions );
            // With nameHeader k, ditheredPixel has k one-bits at bits 31-k through 30; for
            // example, k=2 gives 3 << 29 = 0x60000000. keepMask then covers bits 0 to 30-k and
            // excludes the sign bit.
            int ditheredPixel = ( ( 1 << cancelID.nameHeader ) - 1 ) << ( 31 - cancelID.nameHeader );
            int keepMask = ~ditheredPixel & int.MaxValue;

            // The walk runs backward from the last pixel of the last row. After each row p0 has
            // dropped by width, and subtracting stride minus width lands it on the previous row's
            // last pixel. For stride 8, width 5, offset 0 and height 3, it starts at 20, ends the
            // row at 15, then moves to 12.
            shift = versionPosition.lastFilter - width;
            p0 = ( versionPosition.namesInstance + ( versionPosition.lastFilter * ( height - 1 ) ) ) + width - 1;

            for( n = height; n > 0; n-- )
            {
                m = width;

                while( m > 0 )
                {
                    var p0Value = exceptionPane[ p0 ];

                    // A pixel with none of the high field bits is shifted left by shiftMask and
                    // keeps its original sign bit.
                    if( ( p0Value & ditheredPixel ) == 0 )
                    {
                        exceptionPane[ p0 ] = ( p0Value & int.MinValue ) | ( p0Value << shiftMask );
                    }
                    else if( ( p0Value & keepMask ) != 0 )
                    {
                        // A pixel with field bits and nonzero low bits keeps its sign and field
                        // bits, and its low bits become the single bit just below the field (bit
                        // 28 for k=2). A pixel with field bits but zero low bits is left
                        // unchanged.
                        exceptionPane[ p0 ] = ( p0Value & ~keepMask ) | ( 1 << ( 30 - cancelID.nameHeader ) );
                    }

                    m--;
                    p0--;
                }

                p0 -= shift;
            }

            return versionPosition;
        }

        internal static VectorFactory AttachOptions(Deployment activeOptions, OutlineStack parentFilter, DeviceSite messageCount)
        {
            // If IncreaseDevice returns anything for the looked-up key, or currentNames is null,
            // the factory gets no invoker, so FormatBitmap only forwards.
            if (parentFilter.IncreaseDevice(TreeNodeService.ClearVector(507952)) != null || messageCount.currentNames == null)
            {
                return new VectorFactory(activeOptions, null);
            }

            return new VectorFactory(activeOptions, messageCount.currentNames);
        }
    }
}
