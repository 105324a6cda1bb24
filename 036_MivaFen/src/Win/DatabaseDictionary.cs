/*
 * Base type for a piece of text bound to a PdfFont. It holds the string, the font, a text
 * direction and a DiskList kind. The virtual trim, measure, layout, render and split members do
 * nothing or return defaults unless a subclass overrides them. EditDatabase is the factory that
 * chooses the subclass from the font.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Content;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Win
{
    internal class DatabaseDictionary
    {
        protected DiskList propStoreHeader;
        protected PdfTextDirection handlerHandle;
        protected string wrapperMap;
        protected PdfFont rootUrl;

        protected DatabaseDictionary(string value, PdfFont font)
        {
            wrapperMap = value;
            rootUrl = font;
            handlerHandle = PdfTextDirection.LeftToRight;
        }

        internal DiskList AllocatePartition
        {
            get { return propStoreHeader; }
            set { propStoreHeader = value; }
        }

        /// <summary>
        /// True for the DiskList.lastFont and lastPath kinds, which EmulatorInvoker.FindTemplate
        /// gives to single-space and newline tokens respectively.
        /// </summary>
        internal bool OrderEditor
        {
            get { return propStoreHeader == DiskList.lastFont || propStoreHeader == DiskList.lastPath; }
        }

        internal PdfTextDirection IncreaseSelection
        {
            get { return handlerHandle; }
            set { handlerHandle = value; }
        }

        internal string ConnectMemory
        {
            get { return wrapperMap; }
        }

        internal PdfFont ChangePlugin
        {
            get { return rootUrl; }
        }

        internal virtual void SelectDisk(char[] trimCharacters)
        {
        }

        internal virtual void FindComponent(char[] trimCharacters)
        {
        }

        internal virtual double ReduceGroup(bool applyKerning)
        {
            return 0;
        }

        internal virtual PdfTextLineCollection BatchBuildDatabase(PdfStringLayoutOptions layoutOptions)
        {
            return null;
        }

        internal virtual bool OpenRegistry(Stream stream, byte[] backgroundColor, byte[] pathBorderColor, double renderWidth)
        {
            return false;
        }

        internal virtual List<DatabaseDictionary> FindTemplate()
        {
            return null;
        }

        /// <summary>
        /// The font is checked first because DisposeSymbol dereferences it. When font.PrintToolbar
        /// is true, an OptionsTree receives the direction; otherwise an EmulatorInvoker keeps the
        /// base constructor's left-to-right direction.
        /// </summary>
        internal static DatabaseDictionary EditDatabase(string value, PdfFont font, PdfTextDirection direction)
        {
            if (font == null)
                throw new ArgumentNullException("font");

            if (DisposeSymbol(value, font))
                return new OptionsTree(value, font, direction);

            return new EmulatorInvoker(value, font);
        }

        internal static bool DisposeSymbol(string value, PdfFont font)
        {
            return font.PrintToolbar;
        }

        public override string ToString()
        {
            return ConnectMemory;
        }
    }
}
