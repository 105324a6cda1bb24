namespace MivaFen.Render.Uwp
{
    // STAND-IN: the predefined CJK CMaps below are named by GetPredefined, but their tables stand in
    // no copy of the part (the built ones are KSCpc-EUC-H, KSC-EUC-H and UniGB-UCS2-V in CMap.KscEuc.cs
    // and CMap.UniGbUcs2V.cs, ETen-B5-H/V and UniJIS-UCS2-V/HW-H in CMap.ETenB5.cs and CMap.UniJisUcs2.cs). Each gives null, so
    // GetPredefined reports the encoding as not supported, as it does for any unknown CMap name.
    internal partial class CMap
    {
        private static CMap CreateAdobeGb1Ucs2() => null;    // Adobe-GB1-UCS2
        private static CMap CreateUniCnsUtf16H() => null;    // UniCNS-UTF16-H
        private static CMap CreateUniJisUtf16H() => null;    // UniJIS-UTF16-H, UniJIS-UCS2-H
        private static CMap CreateAdobeJapan1Ucs2() => null; // Adobe-Japan1-UCS2
        private static CMap CreateAdobeKorea1Ucs2() => null; // Adobe-Korea1-UCS2
        private static CMap Create83pvRksjH() => null;       // 83pv-RKSJ-H
        private static CMap Create90msRksjH() => null;       // 90ms-RKSJ-H/V
        private static CMap CreateKscmsUhcH() => null;       // KSCms-UHC-H
        private static CMap CreateUniGbUcs2H() => null;      // UniGB-UCS2-H
        private static CMap CreateUniKsUcs2H() => null;      // UniKS-UCS2-H
        private static CMap Create90mspRksjH() => null;      // 90msp-RKSJ-H
        private static CMap CreateUniCnsUcs2H() => null;     // UniCNS-UCS2-H
        private static CMap CreateUniGbUtf16H() => null;     // UniGB-UTF16-H
        private static CMap CreateUniKsUtf16H() => null;     // UniKS-UTF16-H
        private static CMap CreateGbkEucH() => null;         // GBK-EUC-H, GBKp-EUC-H
        private static CMap CreateGbk2kH() => null;          // GBK2K-H/V
        private static CMap CreateAdobeCns1Ucs2() => null;   // Adobe-CNS1-UCS2
    }
}
