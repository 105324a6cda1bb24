/*
 * Picks an installed system font for a font name from a document, loads its data and answers the
 * AspectOptions queries from its tables. RegisterProcess(string) normalizes the name, maps it
 * through an alias table built once in the static constructor, and opens the WPF GlyphTypeface
 * stream. RegisterProcess(Stream, int) then parses the tables into parentPath and, for fonts
 * without a 'CFF ' table, fills the metric fields through LoadComponent. Width, glyph-name and
 * encoding lookups read parentPath afterwards, so they throw until a font has loaded.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using System.IO;
using System.Windows;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics;
using MivaFen.Services;

namespace SeldaZo
{
    class StubResolver : AspectOptions
    {
        private MivaFen.Graphics.Fonts.Otf.OtfFont parentPath;

        internal StubResolver()
        {
            nameAvailable = ConfigList.uriInitialized;
        }

        /// <summary>
        /// Keys are lowercase family names without spaces, and values are the names FontFamily
        /// accepts. It is filled once per process and only read afterwards.
        /// </summary>
        private static Dictionary<string, string> timerID;

        internal MivaFen.Graphics.Fonts.Otf.OtfFont BuildToolbox
        {
            get { return parentPath; }
        }
   
        static StubResolver()
        {
            //precalculate aliases of the fonts
            timerID = new Dictionary<string, string>();
            foreach (FontFamily a in Fonts.SystemFontFamilies)
            {
                string b = a.Source.Replace(" ", "").ToLower();
                timerID[b] = a.Source;
            }
            // Fixed aliases override installed names with the same key. verdana maps to a fallback
            // only when no installed family produced that key.
            timerID["mshelveticastd"] = "Arial";
            timerID["mslcdnumeric"] = "LCD Digital";
            timerID["lcdv2"] = "LCD Digital";
            timerID["microsoftuighraphicsrg"] = "Microsoft Sans Serif";
            if (!timerID.ContainsKey("verdana"))
            {
                timerID["verdana"] = "DejaVu Sans";
            }
        }

        /// <summary>
        /// Reads a 32-bit value at the current position, advancing the stream, and accepts exactly
        /// six values: the five listed plus 0x00020000.
        /// </summary>
        internal static bool ConnectGroup(Stream uriInitialized)
        {
            long a = PdfNumberReader.ReadUInt(uriInitialized, new byte[8]);
            if (a != 0x00010000 && a != 0x74797031 && a != 0x4F54544F && a != 0x74746366 && a != 0x74727565)
            {
                return (a == 0x00020000);                
            }
            return true;
        }       

        #region Metodos para manejar archivos True Type y Open Type

        internal byte[] RegisterProcess(Stream uriInitialized, int generatorDisposed)
        {
            int[] a = 
            {
                0x636D6170, //cmap
                0x68656164, //head
                0x68686561, //hhea
                0x686D7478, //hmtx
                0x6D617870, //maxp
                0x4F532F32, //OS/2
                0x6C6F6361, //loca
                0x706F7374, //post
                0x686D7478, //hmtx
                0x676C7966, //glyf
                0x43464620, //CFF
            };
            OtfStreamParser b = new OtfStreamParser(uriInitialized, generatorDisposed, a);
            parentPath = b.LoadFont();
            // When a 'CFF ' table exists, its bytes are returned and LoadComponent never runs, so
            // the metric fields stay unset. Otherwise metrics load only if head, hhea and maxp are
            // all present, and null is returned.
            OtfCffTable c = parentPath.GetFontTable(0x43464620) as OtfCffTable; //'CFF '
            if (c != null)
            {              
                return c.TableData;
            }
            if (parentPath.HeadTable != null)
            {
                if (parentPath.HheaTable != null)
                {
                    if (parentPath.MaxpTable != null)
                    {
                        LoadComponent();
                    }
                }
            }
            return null;
        }

        private void LoadComponent()
        {
            RemoveForm = parentPath.MaxpTable.NumGlyphs;
            OtfHeadTable a = parentPath.HeadTable;
            firstVersion = new BoundingBox(a.XMin, a.YMin, a.XMax, a.YMax);
            childLog = a.UnitsPerEm;
            OtfHheaTable b = parentPath.HheaTable;
            lastId = b.Ascender;
            nextLock = b.Descender;
            CheckPath = (short)(lastId - nextLock + b.LineGap);
            OtfOS2Table c = parentPath.Os2Table;
            // The while runs at most once and acts as a block that can be left early. OS/2 values
            // replace the hhea ones only when ascender and descender are both zero and an OS/2
            // table exists.
            while (lastId == 0)
            {
                if (nextLock != 0)
                {
                    break;
                }
                if (c == null)
                {
                    break;
                }
                if (c.STypoAscender != 0 || c.STypoDescender != 0)
                {
                    lastId = c.STypoAscender;
                    nextLock = c.STypoDescender;
                    lastReason = (short)(lastId - nextLock + c.STypoLineGap);
                }
                else
                {
                    // Typo values are zero too, so win metrics are used with the descent negated:
                    // usWinAscent 1800 and usWinDescent 400 give 1800, -400 and a line height of
                    // 2200.
                    lastId = (short)c.UsWinAscent;
                    nextLock = (short)-c.UsWinDescent;
                    lastReason = (short)(lastId - nextLock);
                }
                break;
            }
            wrapperHeader = (short)b.AdvanceWidthMax;
            // lastReason is assigned only in the OS/2 fallback; otherwise lastLock gets whatever
            // lastReason already held.
            lastLock = lastReason;
            OtfPostTable d = parentPath.PostTable;
            if (d != null)
            {
                // Position minus half the thickness, halved with integer division: position -100
                // and thickness 51 give -125.
                lineDisposed = (short)(d.UnderlinePosition - d.UnderlineThickness / 2);
                nextUrl = d.UnderlineThickness;
            }
            SelectOutline();
        }

        #endregion

        #region Implementacion de los metodos de la interface para Otf fonts
       
        internal override OtfEncodingRecordTable[] ExtractStore
        {
            get 
            {
                if (parentPath.CmapTable == null)
                {
                    return null;
                }
                return parentPath.CmapTable.EncodingRecords;
            }
        }        

        protected override GlyphDefinition RegisterStream(int uriInitialized, double generatorDisposed, ExtensibleGraphicPath childVersion)
        {
            ClientSettings a = new ClientSettings(this);
            // Glyph 0 becomes -1 unless bit 4 of ClearMenu.GenerateBuilder is set or
            // ClearMenu.OpenEditor is true.
            if ((ClearMenu.GenerateBuilder & 4) != 4)
            {
                if (uriInitialized == 0)
                {
                    if (!ClearMenu.OpenEditor)
                    {
                        uriInitialized = -1;
                    }
                }
            }
            return a.UnregisterPane(uriInitialized, ClearMenu.OpenEditor, generatorDisposed, childVersion);
        }

        internal override int PrintPane(int uriInitialized)
        {
            int a = -1;
            OtfHmtxTable b = parentPath.HmtxTable;
            if (b != null)
            {
                // Gives -1 when the font has no hmtx table or the index lies outside the widths
                // array.
                if (uriInitialized >= 0)
                {
                    if ((uint)uriInitialized < b.Widths.Length)
                    {
                        a = b.Widths[uriInitialized];
                    }
                }
            }            
            return a;
        }

        internal override int RegisterMethod(string uriInitialized)
        {
            int a = 0;
            if (parentPath.PostTable != null)
            {
                // An exact match in the post table's glyph names wins. Otherwise the name's Adobe
                // glyph list code is mapped through ExtractPartition. The result is 0 with no post
                // table, or when neither lookup finds the name.
                a = Array.IndexOf<string>(parentPath.PostTable.GlyphNames, uriInitialized);
                if (a == -1)
                {
                    a = 0;
                    int b = MivaFen.Core.Encodings.PdfAdobeGlyphList.LookupGlyphCode(uriInitialized);
                    if (b != 0)
                    {
                        a = (ushort)ExtractPartition(b);
                    }
                }
            }
            return a;
        }

        //Generate Font Face
        internal void RegisterProcess(string uriInitialized)
        {
            //extract GlyphTypeFace
            if (uriInitialized.StartsWith("/"))
            {
                uriInitialized = uriInitialized.Substring(1);
            }
            // Lookup keys a, b and c come from the full lowercase name before any prefix, style or
            // suffix is stripped; g is taken after stripping.
            string a = uriInitialized.ToLower();
            string b = a.Replace(" black", "");
            string c = a.Replace(" ", "");
            uriInitialized = uriInitialized.Replace('-', ',');
            // Bold and italic are detected anywhere in the name, before the part after the first
            // comma or hyphen is cut off.
            bool d = (uriInitialized.IndexOf("Bold") != -1);
            bool e = ((uriInitialized.IndexOf("Italic") != -1) || (uriInitialized.IndexOf("Oblique") != -1));
            int f = uriInitialized.IndexOf(',');
            if (f != -1)
            {
                uriInitialized = uriInitialized.Substring(0, f);
            }
            // Everything up to the first '+' is dropped. '/ABCDEF+Arial-BoldMT' becomes
            // 'ABCDEF+Arial,BoldMT', is cut to 'ABCDEF+Arial', then to 'Arial'; g is 'arial' and
            // the face is bold.
            f = uriInitialized.IndexOf('+');
            if (f != -1)
            {
                uriInitialized = uriInitialized.Substring(f + 1);
            }
            // Checking "PS" both before and after "MT" means a name ending in "MTPS" or "PSMT"
            // loses both suffixes.
            if (uriInitialized.EndsWith("PS"))
            {
                uriInitialized = uriInitialized.Remove(uriInitialized.Length - 2, 2);
            }
            if (uriInitialized.EndsWith("MT"))
            {
                uriInitialized = uriInitialized.Remove(uriInitialized.Length - 2, 2);
            }
            if (uriInitialized.EndsWith("PS"))
            {
                uriInitialized = uriInitialized.Remove(uriInitialized.Length - 2, 2);
            }
            if (uriInitialized.EndsWith("Italic"))
            {
                uriInitialized = uriInitialized.Remove(uriInitialized.Length - 6, 6).Trim();
            }
            if (uriInitialized.EndsWith("Bold"))
            {
                uriInitialized = uriInitialized.Remove(uriInitialized.Length - 4, 4).Trim();
            }
            string g = uriInitialized.Replace(" ", "").ToLower();
            // Keys are tried from the least to the most stripped form. An empty name gives
            // Verdana, and a name matching no key gives Microsoft Sans Serif.
            if (uriInitialized == "")
            {
                uriInitialized = "Verdana";
            }
            else if (timerID.ContainsKey(a))
            {
                uriInitialized = timerID[a];
            }
            else if (timerID.ContainsKey(b))
            {
                uriInitialized = timerID[b];
            }
            else if (timerID.ContainsKey(c))
            {
                uriInitialized = timerID[c];
            }
            else if (timerID.ContainsKey(g))
            {
                uriInitialized = timerID[g];
            }
            else if (timerID.ContainsKey(uriInitialized.ToLower()))
            {
                uriInitialized = timerID[uriInitialized.ToLower()];
            }
            else
            {
                uriInitialized = "Microsoft Sans Serif";
            }
            FontFamily bp = new FontFamily(uriInitialized);
            FontStyle h = e ? FontStyles.Italic : FontStyles.Normal;
            FontWeight i = d ? FontWeights.Bold : FontWeights.Normal;
            Typeface cc = new Typeface(bp, h, i, FontStretches.Medium);
            GlyphTypeface j;
            // The stream is closed right after parsing, and the returned CFF bytes are discarded.
            // An unavailable style falls back to Microsoft Sans Serif with the same style. If that
            // fails too, no font loads and parentPath keeps its previous value.
            if (cc.TryGetGlyphTypeface(out j))
            {
                Stream k = j.GetFontStream();
                byte[] bx = RegisterProcess(k, 0);
                k.Close();
                k = null;
            }
            else
            {
                Typeface cb = new Typeface(new FontFamily("Microsoft Sans Serif"), h, i, FontStretches.Medium);
                if (cb.TryGetGlyphTypeface(out j))
                {
                    Stream l = j.GetFontStream();
                    byte[] ca = RegisterProcess(l, 0);
                    l.Close();
                }
            }                        
        }
        #endregion

    }
}
