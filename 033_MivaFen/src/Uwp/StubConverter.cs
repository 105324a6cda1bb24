/*
 * Reuses the two-byte big-endian encoding unchanged, adding its own shared horizontal and vertical
 * instances, each returned by its property on every call.
 */
namespace MivaFen.Uwp
{
    internal class StubConverter : ImageLayout
    {
        internal StubConverter( bool vertical ) : base( vertical )
        {
        }

        private static StubConverter s_horizontal = new StubConverter( false );
        private static StubConverter s_vertical = new StubConverter( true );

        internal static StubConverter DisconnectBookmark
        {
            get { return s_horizontal; }
        }
        internal static StubConverter PublishReference
        {
            get { return s_vertical; }
        }
    }
}
