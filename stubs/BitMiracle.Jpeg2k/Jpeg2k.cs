// Stand-in for the JPEG 2000 codec library (BitMiracle.Jpeg2k) that part 002 decodes JPX images with
// (002_MivaFen/src/NetCore/AddinConverter.cs). The codec's copy in 002_MivaFen/src/BitMiracle/Jpeg2k
// holds only its public facade and licence manager; its decoder core and its licence-key validation
// are in no file, so that folder is left out of the build. This stand-in has only the members
// AddinConverter calls. No licence can be validated here, so SetLicense refuses every key, and no
// image can be opened: JPX data stays undecoded (AddinConverter's callers catch the exception).
using System;
using System.Collections.ObjectModel;
using System.IO;

namespace BitMiracle.Jpeg2k
{
    internal static class NotShipped
    {
        internal static NotSupportedException Codec()
        {
            return new NotSupportedException("The JPEG 2000 codec is not shipped.");
        }
    }

    public static class LicenseManager
    {
        public static void SetLicense(string licenseKey, string owner)
        {
            throw new NotSupportedException("The JPEG 2000 codec and its licence validation are not shipped; no licence key can be accepted.");
        }
    }

    public enum J2kColorSpace
    {
        Srgb = 1,
        Gray = 2,
        Cmyk = 5
    }

    public class J2kOpenOptions
    {
        public bool IgnoreColorInformation { get; set; }
    }

    public class J2kDecodingOptions
    {
        public bool UpsampleComponents { get; set; }
    }

    public class J2kImageComponentInfo
    {
    }

    public class J2kPixels
    {
        public int Count
        {
            get { throw NotShipped.Codec(); }
        }

        public int this[int index]
        {
            get { throw NotShipped.Codec(); }
        }
    }

    public class J2kImageComponent
    {
        public J2kPixels GetPixels()
        {
            throw NotShipped.Codec();
        }
    }

    public class J2kImageData
    {
        public ReadOnlyCollection<J2kImageComponent> Components
        {
            get { throw NotShipped.Codec(); }
        }
    }

    public class J2kImage : IDisposable
    {
        public J2kImage(Stream stream)
            : this(stream, new J2kOpenOptions())
        {
        }

        public J2kImage(Stream stream, J2kOpenOptions options)
        {
            throw NotShipped.Codec();
        }

        public int Width
        {
            get { throw NotShipped.Codec(); }
        }

        public int Height
        {
            get { throw NotShipped.Codec(); }
        }

        public J2kColorSpace ColorSpace
        {
            get { throw NotShipped.Codec(); }
        }

        public ReadOnlyCollection<J2kImageComponentInfo> ComponentsInfo
        {
            get { throw NotShipped.Codec(); }
        }

        public J2kImageData Decode(J2kDecodingOptions options)
        {
            throw NotShipped.Codec();
        }

        public void Dispose()
        {
        }
    }
}
