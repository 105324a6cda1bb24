/*
 * Holds one font's metrics as plain settable values, pre-filled with defaults, plus a width table
 * keyed by character code. DiskSet fills it from a font file. Flags is the only computed member,
 * derived on each read from Monospaced, Subfamily, ItalicAngle, FontName and CharacterSet.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Mono
{
    internal class ToolbarStack
    {
        /// <summary>
        /// Strings start empty, not null, which Flags relies on, since it calls IndexOf and
        /// EndsWith on FontName. MissingWidth, Weight, FirstChar and LastChar are not set here and
        /// start at 0.
        /// </summary>
        internal ToolbarStack()
        {
            this.m_FontName = "";
            this.m_FamilyName = "";
            this.m_FullName = "";
            this.m_CharacterSet = "";
            this.m_ItalicAngle = 0;
            this.m_Monospaced = false;
            this.m_License = "";
            this.m_FontBBox = new double[] { -50, -200, 1000, 900 };
            this.m_UnderlinePosition = -100;
            this.m_UnderlineThickness = 50;
            this.m_Subfamily = "";
            this.m_CapHeight = 700;
            this.m_XHeight = 480;
            this.m_Ascender = 800;
            this.m_Descender = -200;
            this.m_StemH = 0;
            this.m_StemV = 80;

            // The width table is created once and has no setter, so callers add entries to this
            // instance. Keys are not checked against FirstChar..LastChar.
            this.m_DefWidths = new Dictionary<int, double>();
        }
        internal string FontName
        {
            get { return m_FontName; }
            set { m_FontName = value; }
        }
        internal string FamilyName
        {
            get { return m_FamilyName; }
            set { m_FamilyName = value; }
        }
        internal string FullName
        {
            get { return m_FullName; }
            set { m_FullName = value; }
        }
        internal string CharacterSet
        {
            get { return m_CharacterSet; }
            set { m_CharacterSet = value; }
        }
        internal double ItalicAngle
        {
            get { return m_ItalicAngle; }
            set { m_ItalicAngle = value; }
        }
        internal bool Monospaced
        {
            get { return m_Monospaced; }
            set { m_Monospaced = value; }
        }
        internal string License
        {
            get { return m_License; }
            set { m_License = value; }
        }
        internal double[] FontBBox
        {
            get { return m_FontBBox; }
            set { m_FontBBox = value; }
        }
        internal double UnderlinePosition
        {
            get { return m_UnderlinePosition; }
            set { m_UnderlinePosition = value; }
        }
        internal double UnderlineThickness
        {
            get { return m_UnderlineThickness; }
            set { m_UnderlineThickness = value; }
        }
        internal string Subfamily
        {
            get { return m_Subfamily; }
            set { m_Subfamily = value; }
        }
        internal double CapHeight
        {
            get { return m_CapHeight; }
            set { m_CapHeight = value; }
        }
        internal double XHeight
        {
            get { return m_XHeight; }
            set { m_XHeight = value; }
        }
        internal double Ascender
        {
            get { return m_Ascender; }
            set { m_Ascender = value; }
        }
        internal double Descender
        {
            get { return m_Descender; }
            set { m_Descender = value; }
        }
        internal double StemH
        {
            get { return m_StemH; }
            set { m_StemH = value; }
        }
        internal double StemV
        {
            get { return m_StemV; }
            set { m_StemV = value; }
        }
        internal Dictionary<int, double> DefWidths
        {
            get { return m_DefWidths; }
        }
        /// <summary>
        /// Exactly one of 32 or 4 is set, chosen by an exact, case-sensitive Subfamily match, so
        /// "Italic" gives 4. Example: monospaced, Subfamily "italic", ItalicAngle -12, FontName
        /// "A+B" gives 1 | 32 | 0x40 | 0x20000 = 0x20061.
        /// </summary>
        internal int Flags
        {
            get
            {
                int flags = 0;
                if (this.Monospaced)
                    flags |= 1;
                if (this.Subfamily == "italic" ||
                    this.Subfamily == "oblique")
                    flags |= 32;
                else
                    flags |= 4;
                // Only a strictly negative angle sets 0x40; an angle of 12.0 or 0 does not.
                if (this.ItalicAngle < 0)
                    flags |= 0x00000040;
                if (this.FontName.IndexOf("+") >= 0 ||
                    this.FontName.EndsWith("MT"))
                    flags |= 0x00020000;
                // CharacterSet must equal "Symbol" exactly, and this bit is set independently of
                // the 4 or 32 choice above.
                if (this.CharacterSet == "Symbol")
                    flags |= 0x00040000;
                return flags;
            }
        }
        /// <summary>
        /// Width for codes with no entry in DefWidths; DiskSet sets it from code 32 when that code
        /// is in range.
        /// </summary>
        internal double MissingWidth
        {
            get { return m_MissingWidth; }
            set { m_MissingWidth = value; }
        }
        internal double Weight
        {
            get { return m_Weight; }
            set { m_Weight = value; }
        }
        internal int FirstChar
        {
            get { return m_FirstChar; }
            set { m_FirstChar = value; }
        }
        internal int LastChar
        {
            get { return m_LastChar; }
            set { m_LastChar = value; }
        }
        /// <summary>
        /// Backing fields; each property reads and writes its field directly, with no validation.
        /// </summary>
        private string m_FontName;
        private string m_FamilyName;
        private string m_FullName;
        private string m_CharacterSet;
        private double m_ItalicAngle;
        private bool m_Monospaced;
        private string m_License;
        private double[] m_FontBBox;
        private double m_UnderlinePosition;
        private double m_UnderlineThickness;
        private string m_Subfamily;
        private double m_CapHeight;
        private double m_XHeight;
        private double m_Ascender;
        private double m_Descender;
        private double m_StemH;
        private double m_StemV;
        private Dictionary<int, double> m_DefWidths;
        private double m_MissingWidth;
        private double m_Weight;
        private int m_FirstChar;
        private int m_LastChar;
    }
}
