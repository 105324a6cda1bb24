/*
 * Base type for laid-out text bound to a string and a PdfFont, with a direction that defaults to
 * left-to-right. Its virtual members do nothing or return 0, null or false until a subclass
 * overrides them. InsertStream picks the subclass using the same font test as NetworkEventArgs.
 * When that test holds, a ReferenceScope is built, and the result of its Allocate is wrapped in a
 * TeltanexEventArgs together with the direction. Otherwise a ViewResolver is made from the text
 * and font alone.
 */
using System;
using System.IO;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Win
{

    internal class OutlineOptions
    {
        protected PdfTextDirection namesList;
        protected string nextUri;
        protected PdfFont nameInstance;

        protected OutlineOptions(string namesList, PdfFont nextUri)
        {
            this.nextUri = namesList;
            nameInstance = nextUri;
            this.namesList = PdfTextDirection.LeftToRight;
        }

        internal PdfTextDirection CheckSelection
        {
            get
            {
                return namesList;
            }
            set
            {
                namesList = value;
            }
        }

        internal string EnableWindow
        {
            get
            {
                return nextUri;
            }
        }

        internal PdfFont ViewSelection
        {
            get
            {
                return nameInstance;
            }
        }

        internal virtual void FormatGroup(char[] namesList)
        {
        }

        internal virtual void ViewForm(char[] namesList)
        {
        }

        internal virtual void SearchContext(NetworkEventArgs namesList)
        {
        }

        /// <summary>
        /// Convenience overload that passes a null array and true. It returns whatever the
        /// two-argument override computes, which is 0 in this base class.
        /// </summary>
        internal double Allocate()
        {
            return Allocate((double[])null, true);
        }

        internal virtual double Allocate(double[] namesList, bool nextUri)
        {
            return 0;
        }

        internal virtual PdfTextLineCollection EnableEmulator(PdfStringLayoutOptions namesList)
        {
            return null;
        }

        internal virtual PdfTextLine CloseTextFile()
        {
            return null;
        }

        internal virtual bool UncheckConnection(Stream namesList, byte[] nextUri, byte[] nameInstance, double lineHeader)
        {
            return false;
        }

        internal virtual void DeployDirectory(Stream namesList, byte[] nextUri, byte[] nameInstance, string lineHeader, PdfTextRenderingMode outputID, double containerSet, double[] activeVariable, double currentQuery, double colorMap)
        {
        }

        /// <summary>
        /// A null font throws ArgumentNullException before the font test runs; a null string is not
        /// checked here.
        /// </summary>
        internal static OutlineOptions InsertStream(string namesList, PdfFont nextUri, PdfTextDirection nameInstance)
        {
            if (nextUri == null)
            {
                throw new ArgumentNullException(DeploymentList.DeleteControl(81450));
            }

            if (NetworkEventArgs.EnableDevice(namesList, nextUri))
            {
                return new TeltanexEventArgs(new ReferenceScope(namesList, nextUri, nameInstance).Allocate(), nameInstance);
            }

            return new ViewResolver(namesList, nextUri);
        }
    }
}
