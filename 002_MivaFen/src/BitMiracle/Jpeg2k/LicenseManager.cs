/*
 * Holds the license-checking vocabulary: message text, a key-validator contract, field-size
 * constants for a key layout, and a byte-backed license type. The validator queries all take the
 * raw key string and read single facts from it, such as the edition, product id, major version and
 * maintenance end date. The layout constants are only declared here, with no unit attached.
 */
using System;

namespace BitMiracle.Jpeg2k
{
    static class LicenseError
    {
        public const string InvalidLicenseKey = "Please provide a valid license key.\nVisit https://vendor.example/jpeg2000/ for more info.";
        /// <summary>
        /// This is a composite format string, so it needs two arguments for {0} and {1}.
        /// </summary>
        public const string MaintenanceExpired = "This build of Jpeg2000.Net library requires maintenance through {0}.\nYour license includes maintenance through {1}.\nPlease update your license at https://vendor.example/jpeg2000/";
        public const string TrialKeyExpired = "Your temporary license key is expired.\nPlease replace it with permanent license key.\nСontact support@vendor.example if you have any questions.";
    }

    /// <summary>
    /// IsKeyValidFor adds a product string to the key, while every other query works from the key
    /// alone.
    /// </summary>
    interface IKeyValidator
    {
        bool IsKeyValid(string key);
        bool IsTrialKey(string key);
        bool IsKeyValidFor(string key, string product);
        byte GetFormatVersion(string key);
        ushort GetProductId(string key);
        DateTime GetMaintenanceEndDate(string key);
        byte GetMajorVersion(string key);
        byte GetEdition(string key);
    }

    static class KeyLayout
    {
        public const int FormatVersionSize = 2;
        public const int ProductIdSize = 7;
        public const int EditionSize = 7;
        public const int MaintenanceDaysSize = 16;
        public const int LicenseTypeSize = 5;
        public const int MajorVersionSize = 4;
        public const int MinorVersionSize = 7;
        public const int CustomerIdSize = 16;
        public const int HashSize = 32;
        public const int ChecksumSize = 8;
        public const int SerialSize = 16;
        public const int ReservedSize = 2;
        /// <summary>
        /// TotalSize is declared on its own and is not computed from the field sizes above.
        /// </summary>
        public const int TotalSize = 64;
    }

    /// <summary>
    /// Backed by byte, with values starting at 1, so 0 has no name.
    /// </summary>
    enum LicenseType : byte
    {
        Permanent = 1,
        Temporary = 2
    }
}
