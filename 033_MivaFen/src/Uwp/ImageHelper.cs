/*
 * Parses a list table whose header holds an optional default coverage offset and an array of
 * offsets to TemplateOptions entries. Each offset is taken relative to the list start. The stream
 * is left wherever the last entry parse stopped.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Uwp {
    internal class ImageHelper : OtfTable {
        NetworkFactory defaultLangSys;
        TemplateOptions[] scripts;
        internal ImageHelper() {
        }
        internal NetworkFactory DefaultLangSys {
            get {
                return defaultLangSys;
            }
            set {
                defaultLangSys = value;
            }
        }
        internal TemplateOptions[] Scripts {
            get {
                return scripts;
            }
            set {
                scripts = value;
            }
        }
        internal static ImageHelper Parse(System.IO.Stream parent) {
            long beginPosition = parent.Position;
            ImageHelper scriptList = new ImageHelper();
            ushort defaultLangSysOffset = ReadUInt16(parent, ref scriptList.isValid);
            ushort scriptCount = ReadUInt16(parent, ref scriptList.isValid);
            ushort[] scriptOffsets = new ushort[scriptCount];
            ReadUIn16Array(parent, scriptOffsets, ref scriptList.isValid);
            // A zero offset means there is no default entry, so DefaultLangSys stays null.
            if (defaultLangSysOffset > 0) {
                parent.Seek(beginPosition + defaultLangSysOffset, SeekOrigin.Begin);
                scriptList.defaultLangSys = NetworkFactory.Parse(parent);
            }
            scriptList.scripts = new TemplateOptions[scriptCount];
            for (int i = 0; i < scriptCount; i++) {
                // Every script offset is followed, so Scripts always holds scriptCount entries in
                // offset order.
                parent.Seek(beginPosition + scriptOffsets[i], SeekOrigin.Begin);
                scriptList.scripts[i] = TemplateOptions.Parse(parent);
            }
            return scriptList;
        }
    }
}
