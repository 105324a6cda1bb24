/*
 * Groups dotted-decimal object identifier strings as compile-time constants, each under its own
 * name. The class holds no state and no logic, so callers only read these values. Because they are
 * const, each use is copied into the calling code when it is compiled.
 */
namespace MivaFen.Wpf;
    /// <summary>
    /// An instance carries nothing; every member is reached through the type name.
    /// </summary>
    internal class ClientEventArgs {
        public ClientEventArgs() {}
        internal const string uriInitialized = "1.2.840.113549.1.7.1";
        internal const string generatorDisposed = "1.2.840.113549.1.7.2";
        internal const string childVersion = "1.2.840.113549.1.7.3";
        internal const string previousCaption = "1.3.14.3.2.26";
        internal const string activeSession = "2.16.840.1.101.3.4.2.1";
        internal const string variableID = "2.16.840.1.101.3.4.2.2";
        internal const string addressToken = "2.16.840.1.101.3.4.2.3";
        internal const string fontPosition = "1.3.36.3.2.1";
        internal const string categoryHandle = "2.16.840.1.101.3.4.1.2";
        internal const string sessionInitialized = "1.2.840.113549.1.9.3";
        internal const string currentNames = "1.2.840.113549.1.9.4";
        internal const string lastColor = "1.2.840.113549.1.9.16.2.47";
        internal const string idCollection = "1.2.840.113549.1.9.16.2.14";
        internal const string userDataID = "1.2.840.113549.1.9.16.2.15";
        internal const string wrapperCollection = "1.3.6.1.5.5.7.1.1";
        internal const string log = "2.5.29.31";
        internal const string nodeCount = "1.2.840.113583.1.1.8";
        internal const string reasonCount = "2.5.29.35";
        internal const string nameAvailable = "2.5.29.14";
    }
