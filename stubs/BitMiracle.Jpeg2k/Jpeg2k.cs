// Stand-in for the core of the JPEG 2000 codec (namespace BitMiracle.Jpeg2k) whose own facade is built in part
// 002 (002_MivaFen/src/BitMiracle/Jpeg2k, compiled into the MivaFen assembly together with this file). Only the
// codec-core names that no file of the repository declares stand here, with only the members that folder calls:
// the decoder and encoder engine, the image importers and writers, the LibJpeg and LibTiff bases, the log
// provider and the licence state. The engine is not rebuilt: its members throw NotSupportedException. The
// licence-key validator is in no file either: this licence state refuses every key, so no J2kImage opens and
// JPX images stay undecoded.
using System;
using System.IO;

namespace BitMiracle.Jpeg2k
{
    internal static class NotShipped
    {
        internal static NotSupportedException Codec()
        {
            return new NotSupportedException("The JPEG 2000 codec core is not shipped.");
        }
    }

    // Licence state (read by J2kUtils.CheckLicense and LicenseManager).
    internal sealed class ld
    {
        internal bool ipr;
        internal string ips;
    }

    internal sealed class le
    {
        internal static readonly le ipt = new le();
        internal ld ipu = new ld { ipr = false, ips = LicenseError.InvalidLicenseKey };

        // SetLicense: no key validator is shipped, so every key is refused.
        internal void hlh(string licenseKey, string owner)
        {
            ipu = new ld { ipr = false, ips = LicenseError.InvalidLicenseKey };
        }

        // SetTrialLicense: refused as well.
        internal void hli(string licenseKey)
        {
            ipu = new ld { ipr = false, ips = LicenseError.InvalidLicenseKey };
        }

        internal void hlj()
        {
            ipu = new ld { ipr = false, ips = LicenseError.InvalidLicenseKey };
        }
    }

    // Log provider: none of the providers is shipped, so every logger logs nothing.
    internal static class jx
    {
        private sealed class NoProviderLogger : ILogger
        {
            public bool Log(LogLevel logLevel, Func<string> messageFunc, Exception exception = null, params object[] formatParameters)
            {
                return false;
            }
        }

        internal static ILogger gyi(string name)
        {
            return new NoProviderLogger();
        }
    }

    // Level checks and writes over ILogger.Log: a null message asks whether the level is enabled.
    internal static class jt
    {
        internal static bool gvp(ILogger logger) { return logger.Log(LogLevel.Info, null); }
        internal static bool gvr(ILogger logger) { return logger.Log(LogLevel.Warn, null); }
        internal static bool gvn(ILogger logger) { return logger.Log(LogLevel.Error, null); }
        internal static void gwn(ILogger logger, string format, params object[] args) { logger.Log(LogLevel.Info, () => format, null, args); }
        internal static void gwz(ILogger logger, string format, params object[] args) { logger.Log(LogLevel.Warn, () => format, null, args); }
        internal static void gwb(ILogger logger, string format, params object[] args) { logger.Log(LogLevel.Error, () => format, null, args); }
    }

    // Codec data: the image, its components, the codestream and tile information, the parameters.
    internal class Image
    {
        internal uint atf, atg, ath, ati, atj, atn;
        internal ColorSpace atk;
        internal aw[] atl;
        internal byte[] atm;
    }

    internal class aw
    {
        internal uint asr, ass, asx, asz;
        internal int[] atc;
    }

    internal class ap
    {
        internal uint aos, aot, aou, aov;
        internal bj aox;
    }

    internal class bj
    {
        internal uint bcz, bdb;
        internal ProgressionOrder bda;
    }

    internal class DecompressionParameters
    {
        internal uint ard, are, arq;
    }

    internal struct ProgressionChange
    {
        internal ProgressionOrder avc;
    }

    internal class CompressionParameters
    {
        internal char aqw;
        internal ProgressionOrder apr;
        internal string app;
        internal bool apg;
        internal int apx, apy, apz, apq, aqe, apu, apl, apm, apn, aph, api, apj, apk, aql, aqm;
        internal uint apt;
        internal int[] aqf = new int[33], aqg = new int[33];
        internal float[] apv = new float[100], apw = new float[100];
        internal ProgressionChange[] aps = new ProgressionChange[32];
    }

    // Public image component data over a codec component.
    internal class ko
    {
        private readonly aw component;

        internal ko(aw component)
        {
            this.component = component;
        }

        internal int ioj { get { throw NotShipped.Codec(); } }
        internal int iok { get { throw NotShipped.Codec(); } }
        internal int iol { get { throw NotShipped.Codec(); } }
        internal int iom { get { throw NotShipped.Codec(); } }
        internal int ion { get { return (int)component.asx; } set { component.asx = (uint)value; } }
        internal bool ioo { get { return component.asz > 0; } }
        internal int iop { get { return (int)component.asr; } }
        internal int ioq { get { return (int)component.ass; } }

        internal J2kPixels hdw()
        {
            return new J2kPixels(component);
        }
    }

    // The codec's stream contract (WrappedStream implements it) and its buffered stream.
    internal interface aj
    {
    }

    internal class CodecStream : IDisposable
    {
        internal CodecStream(aj stream, uint bufferSize, bool isInput)
        {
            throw NotShipped.Codec();
        }

        public void Dispose()
        {
        }
    }

    internal static class au
    {
        internal delegate void lt(string message, object clientData);
    }

    internal class EventManager
    {
    }

    // The codec engine.
    internal class am : IDisposable
    {
        internal static am amn(CodecFormat format) { throw NotShipped.Codec(); }
        internal static am ana(CodecFormat format) { throw NotShipped.Codec(); }
        internal bool amk(au.lt handler, object clientData) { throw NotShipped.Codec(); }
        internal bool aml(au.lt handler, object clientData) { throw NotShipped.Codec(); }
        internal bool amm(au.lt handler, object clientData) { throw NotShipped.Codec(); }
        internal bool amp(DecompressionParameters parameters) { throw NotShipped.Codec(); }
        internal bool amq(int threadCount) { throw NotShipped.Codec(); }
        internal bool amr(CodecStream stream, out Image image) { throw NotShipped.Codec(); }
        internal bool amt(Image image, int startX, int startY, int endX, int endY) { throw NotShipped.Codec(); }
        internal bool amu(CodecStream stream, Image image) { throw NotShipped.Codec(); }
        internal bool amv(CodecStream stream, Image image, uint tileIndex) { throw NotShipped.Codec(); }
        internal ap anh() { throw NotShipped.Codec(); }
        internal bool anb(CompressionParameters parameters, Image image) { throw NotShipped.Codec(); }
        internal bool anc(Image image, CodecStream stream) { throw NotShipped.Codec(); }
        internal bool anf(CodecStream stream) { throw NotShipped.Codec(); }
        internal bool ane(CodecStream stream) { throw NotShipped.Codec(); }

        public void Dispose()
        {
        }
    }

    // Image tools: upsampling, RGB conversion, precision clipping and scaling; colour conversions.
    internal static class kl
    {
        internal static Image hcn(Image image) { throw NotShipped.Codec(); }
        internal static Image hcm(Image image) { throw NotShipped.Codec(); }
        internal static void hco(aw component, uint precision) { throw NotShipped.Codec(); }
        internal static void hcp(aw component, uint precision) { throw NotShipped.Codec(); }
    }

    internal static class kk
    {
        internal static void hce(Image image) { throw NotShipped.Codec(); }
        internal static void hcf(Image image) { throw NotShipped.Codec(); }
        internal static void hcg(Image image) { throw NotShipped.Codec(); }
    }

    // Importers of other image formats (each: does the header match, read the image) and the writers.
    internal static class ln
    {
        internal static bool hmg(byte[] header) { throw NotShipped.Codec(); }
        internal static Image hmh(Stream input, J2kImportOptions options) { throw NotShipped.Codec(); }
    }

    internal static class lk
    {
        internal static bool hma(byte[] header) { throw NotShipped.Codec(); }
        internal static Image hmb(Stream input, J2kImportOptions options) { throw NotShipped.Codec(); }
    }

    internal static class kz
    {
        internal static bool hho(byte[] header) { throw NotShipped.Codec(); }
        internal static Image hhp(Stream input, J2kImportOptions options) { throw NotShipped.Codec(); }
    }

    internal static class lc
    {
        internal static bool hkj(byte[] header) { throw NotShipped.Codec(); }
        internal static Image hkk(Stream input, J2kImportOptions options) { throw NotShipped.Codec(); }
    }

    internal static class lo
    {
        internal static void hmv(J2kImageDataPrivate data, Stream output) { throw NotShipped.Codec(); }
    }

    internal class la
    {
        internal la(J2kImageDataPrivate data)
        {
            throw NotShipped.Codec();
        }

        internal void his(Stream output)
        {
            throw NotShipped.Codec();
        }
    }

    // A stream over the caller's stream that leaves it open when disposed.
    internal class kn : Stream
    {
        private readonly Stream stream;

        internal kn(Stream stream)
        {
            this.stream = stream;
        }

        public override bool CanRead { get { return stream.CanRead; } }
        public override bool CanSeek { get { return stream.CanSeek; } }
        public override bool CanWrite { get { return stream.CanWrite; } }
        public override long Length { get { return stream.Length; } }
        public override long Position { get { return stream.Position; } set { stream.Position = value; } }
        public override void Flush() { stream.Flush(); }
        public override int Read(byte[] buffer, int offset, int count) { return stream.Read(buffer, offset, count); }
        public override long Seek(long offset, SeekOrigin origin) { return stream.Seek(offset, origin); }
        public override void SetLength(long value) { stream.SetLength(value); }
        public override void Write(byte[] buffer, int offset, int count) { stream.Write(buffer, offset, count); }
    }

    // LibJpeg: the decompressor, its source-manager base and its message codes.
    internal enum hq
    {
        InputEmpty,
        PrematureEndOfFile
    }

    internal class hd
    {
        internal void ern(hq code) { throw NotShipped.Codec(); }
        internal void erq(hq code) { throw NotShipped.Codec(); }
    }

    internal abstract class hj
    {
        public virtual void eda()
        {
        }

        public abstract bool edb();

        protected void fke(byte[] buffer, int size)
        {
            throw NotShipped.Codec();
        }
    }

    // LibTiff: the TIFF object, its stream and error-handler bases, field information.
    internal class fl
    {
    }

    internal abstract class fq
    {
        public abstract int dsb(object clientData, byte[] buffer, int offset, int count);
        public abstract void dsc(object clientData, byte[] buffer, int offset, int count);
        public abstract long dsd(object clientData, long offset, SeekOrigin origin);
        public abstract void dse(object clientData);
        public abstract long dsf(object clientData);
    }

    internal abstract class fn
    {
        public abstract void dnd(fl tiff, string method, string format, params object[] args);
        public abstract void dnf(fl tiff, string method, string format, params object[] args);
    }

    internal class TiffFieldInfo
    {
    }

    // JP2 box contents.
    internal interface IXmpBox
    {
    }

    internal interface IJp2XmlBox
    {
    }
}
