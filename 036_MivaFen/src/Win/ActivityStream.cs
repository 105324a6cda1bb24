/*
 * A subclass of TextFileSettings that passes its three constructor arguments straight to the base.
 */
namespace MivaFen.Win {
    internal class ActivityStream : TextFileSettings {
        internal ActivityStream(int first, int second, byte third)
            : base(first, second, third) {
        }
    }
}
