/*
 * Base class for a piece of text to be laid out and written, holding its direction, text and font.
 * Its virtual members do nothing or return null, 0 or false unless a subclass overrides them.
 * HideSolution picks the subclass: an ImageCollection when ContextEventArgs.ReduceControl accepts
 * the text and font, and a MenuItem otherwise.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Wpf
{
    //ReSharper disable once InconsistentNaming
    internal class MenuStack
    {
        protected PdfTextDirection generator;

        protected string currentManager;

        protected PdfFont parentAddress;

        /// <summary>
        /// The direction starts as LeftToRight, and subclasses or the ConnectVector setter change
        /// it.
        /// </summary>
        protected MenuStack(string generator, PdfFont currentManager)
        {
            this.currentManager = generator;
            parentAddress = currentManager;
            this.generator = PdfTextDirection.LeftToRight;
        }

        internal PdfTextDirection ConnectVector
        {
            get
            {
                return generator;
            }

            set
            {
                generator = value;
            }
        }

        internal string ResolveProject
        {
            get
            {
                return currentManager;
            }
        }

        /// <summary>
        /// This is null for an ImageCollection, which passes no font to this constructor.
        /// </summary>
        internal PdfFont CleanServer
        {
            get
            {
                return parentAddress;
            }
        }

        internal virtual void FindVector(char[] generator)
        {
        }

        internal virtual void OpenAssistant(char[] generator)
        {
        }

        internal virtual void RegisterSymbol(ContextEventArgs generator)
        {
        }

        /// <summary>
        /// Shorthand for the virtual overload, called with no array and the flag set to true.
        /// </summary>
        internal double RemoveStream()
        {
            return RemoveStream(null, true);
        }

        internal virtual double RemoveStream(double[] generator, bool currentManager)
        {
            return 0.0;
        }

        internal virtual PdfTextLineCollection SearchGroup(PdfStringLayoutOptions generator)
        {
            return null;
        }

        internal virtual PdfTextLine HideCommand()
        {
            return null;
        }

        internal virtual bool SplitAddin(Stream generator, byte[] currentManager,
                                         byte[] parentAddress, double syncObjectLength)
        {
            return false;
        }

        internal virtual void ShowIcon(Stream generator, byte[] currentManager,
                                       byte[] parentAddress, string syncObjectLength,
                                       PdfTextRenderingMode childName, double keywordsHandle,
                                       double[] rootGenerator, double nodeInstance, double syncObjectList)
        {
        }

        /// <summary>
        /// A null font fails before any other check. The ImageCollection branch receives the
        /// direction and is built from the item list that RegistrySettings produces. The MenuItem
        /// branch receives only the text and font.
        /// </summary>
        internal static MenuStack HideSolution(string generator, PdfFont currentManager, PdfTextDirection parentAddress)
        {
            if (currentManager == null)
            {
                throw new ArgumentNullException(ReferenceConverter.ShowStub(81675));
            }

            if (ContextEventArgs.ReduceControl(generator, currentManager))
            {
                return new ImageCollection(new RegistrySettings(generator, currentManager, parentAddress).RemoveStream(),
                                           parentAddress);
            }

            return new MenuItem(generator, currentManager);
        }
    }
}
