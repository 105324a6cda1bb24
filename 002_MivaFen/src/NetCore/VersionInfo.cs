/*
 * Holds version strings as constants; the class has no behavior.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
namespace MivaFen.NetCore {
    class VersionInfo {
        internal const string ShortVersion = "10.0.1";
        internal const string FullVersion = "10.0.1.5";
        const string BaseVersion = "10.0.1";
        public VersionInfo() {}
    }
}
