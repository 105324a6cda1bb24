/*
 * Loads an OpenType or TrueType font from a stream and serves its data to the base font type. A
 * signature check can screen a stream first. The loader then parses the font and returns raw CFF
 * data when that table exists, or otherwise fills the base class's metric fields from the head,
 * hhea, maxp, OS/2 and post tables. The other members answer encoding, advance-width, glyph-name
 * and glyph-outline queries from the loaded font, so the loader must run before them, because the
 * stored font is null until it does.
 */
using MivaFen.Rendering.Core;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Services;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Core.Encodings;
using System;
 
namespace MivaFen.Render.Xamarin.iOS
{
    internal class NetworkFactory : TreeNodeType
    {
        /// <summary>
        /// Font set by ExitClient and read by every query below.
        /// </summary>
        private OtfFont nextTimer;
        internal NetworkFactory()
        {
            nameHandle = BitmapAttribute.keywordsAvailable;
        }
        internal OtfFont RebuildDockingPane {
            get {
                return nextTimer;
            }
        }
        internal override OtfEncodingRecordTable[] ChangePane {
            get {
                // Returns null when the font has no cmap table; throws if no font has been loaded,
                // since nextTimer is dereferenced.
                if( nextTimer.CmapTable == null ) {
                    return null;
                }
                return nextTimer.CmapTable.EncodingRecords;
            }
        }
        internal static bool ConnectPlugin( Stream keywordsAvailable )
        {
            // Reads one unsigned value from the stream and accepts it only if it equals one of six
            // fixed signature values.
            long a=PdfNumberReader.ReadUInt( keywordsAvailable, new byte[ 8 ] );
            if( a == 0x00010000 || a == 0x74746366 || a == 0x74727565 || a == 0x4F54544F || a == 0x74797031 || a == 0x00020000 )
            {
                return true;
            }
            return false;
        }
        internal byte[] ExitClient( Stream keywordsAvailable, int lastUserData )
        {
            // Tags of the tables the parser is asked to load, including the one fetched below as
            // the CFF table.
            int[] a={ 0x636D6170, 0x68656164, 0x68686561, 0x686D7478, 0x6D617870, 0x4F532F32, 0x6C6F6361, 0x706F7374, 0x686D7478, 0x676C7966, 0x43464620 };
            OtfStreamParser b=new OtfStreamParser( keywordsAvailable, lastUserData, a );
            nextTimer=b.LoadFont();
            // A font with this table returns its raw bytes and skips metric setup, so none of the
            // metric fields are filled here for it.
            OtfCffTable c=nextTimer.GetFontTable( 0x43464620 ) as OtfCffTable;
            if( c != null )
            {
                return c.TableData;
            }
            // Metrics are derived only when head, hhea and maxp all loaded; in every non-CFF case
            // null is returned.
            if( nextTimer.HeadTable != null && nextTimer.HheaTable != null && nextTimer.MaxpTable != null )
            {
                AllocateDirectory();
            }
            return null;
        }
        private void AllocateDirectory()
        {
            ToggleEditor=nextTimer.MaxpTable.NumGlyphs;
            OtfHeadTable a=nextTimer.HeadTable;
            rootData=new BoundingBox( ( int )a.XMin, ( int )a.YMin, ( int )a.XMax, ( int )a.YMax );
            timerInstance=a.UnitsPerEm;
            OtfHheaTable b=nextTimer.HheaTable;
            valuesLength=b.Ascender;
            wrapperCollection=b.Descender;
            // Line height from hhea: ascender 800, descender -200 and gap 90 give 1090.
            NavigateActivity=( short )( valuesLength - wrapperCollection + b.LineGap );
            OtfOS2Table c=nextTimer.Os2Table;
            // Falls back to OS/2 only when hhea gives zero for both ascender and descender. Typo
            // values are used when either is nonzero, otherwise the Windows values, whose descent
            // is negated so it lies below the baseline like the hhea descender.
            if( valuesLength == 0 && wrapperCollection == 0 && c != null )
            {
                if( c.STypoAscender != 0 || c.STypoDescender != 0 )
                {
                    valuesLength=c.STypoAscender;
                    wrapperCollection=c.STypoDescender;
                    queryInstance=( short )( valuesLength - wrapperCollection + c.STypoLineGap );
                }
                else
                {
                    valuesLength=( short )c.UsWinAscent;
                    wrapperCollection=( short )( -c.UsWinDescent );
                    queryInstance=( short )( valuesLength - wrapperCollection );
                }
            }
            lastCancel=( short )b.AdvanceWidthMax;
            // queryInstance is assigned only in the OS/2 fallback above, so otherwise reason takes
            // whatever value that field already held.
            reason=queryInstance;
            OtfPostTable d=nextTimer.PostTable;
            if( d != null )
            {
                // Offset by half the thickness: position -100 and thickness 50 give -125.
                userDataCache=( short )( d.UnderlinePosition - d.UnderlineThickness / 2 );
                fontCollection=d.UnderlineThickness;
            }
            // Runs only after every metric field above has been set.
            TestAssistant();
        }
        protected override GlyphDefinition PrintBitmap( int keywordsAvailable, double lastUserData, ExtensibleGraphicPath namesCount )
        {
            Solution a=new Solution( this );
            // When the bit of value 4 in DisposeTextFile is clear, a request for glyph 0 without
            // LoadDevice is passed on as -1 instead.
            if( ( UnregisterVector.DisposeTextFile & 4) != 4)
            {
                if( keywordsAvailable == 0 && !UnregisterVector.LoadDevice )
                {
                    keywordsAvailable=-1;
                }
            }
            return a.ReduceDialog( keywordsAvailable, UnregisterVector.LoadDevice, lastUserData, namesCount );
        }
        internal override int RegisterConnection( int keywordsAvailable )
        {
            int a=-1;
            OtfHmtxTable b=nextTimer.HmtxTable;
            // Returns -1 when there is no hmtx table or the glyph index falls outside its width
            // array.
            if( b != null )
            {
                if( keywordsAvailable >= 0 )
                {
                    if( keywordsAvailable < b.Widths.Length )
                    {
                        a=b.Widths[keywordsAvailable];
                    }
                }
            }
            return a;
        }
        internal override int JoinFile( string keywordsAvailable )
        {
            int a=0;
            if( nextTimer.PostTable != null )
            {
                // Tries the post table names first, then maps the glyph-list code through
                // ReduceProcess; the result is 0 if both fail or there is no post table.
                a=Array.IndexOf( nextTimer.PostTable.GlyphNames, keywordsAvailable );
                if( a == -1 )
                {
                    a=0;
                    int b=PdfAdobeGlyphList.LookupGlyphCode( keywordsAvailable );
                    if( b != 0 )
                    {
                        // The cast keeps the result within 0 to 65535.
                        a=( ushort )ReduceProcess( b );
                    }
                }
            }
            return a;
        }
    }
}
