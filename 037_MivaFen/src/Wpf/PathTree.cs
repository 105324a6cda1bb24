/*
 * Extends StreamConverter with four lists that the constructor creates empty, plus a settable
 * flag. Getters hand out the stored lists themselves, so callers fill them in place. The
 * rectangle, redaction type, colour and boolean lists are kept separately, and nothing here keeps
 * their lengths or indexes in step.
 */
using System.Collections.Generic;
using MivaFen;
using MivaFen.Graphics;

namespace MivaFen.Wpf
{
    class PathTree : StreamConverter
    {
        List<PdfStandardRectangle> generator;

        List<Redaction.PdfContentRedactType> currentManager;

        List<PdfColor> parentAddress;

        List<bool> syncObjectLength;


        bool childName;

        internal PathTree(MivaFen.Core.Cos.PdfCosDictionary generator)
            : base(generator)
        {
            this.generator = new List<PdfStandardRectangle>();
            // ReduceControl is not declared here, so it is inherited. It receives a new empty
            // encoding collection after the base constructor has run with the given dictionary.
            ReduceControl = new Core.Encodings.PdfEncodingCollection();
            currentManager = new List<MivaFen.Redaction.PdfContentRedactType>();
            syncObjectLength = new List<bool>();
            parentAddress = new List<PdfColor>();
        }

        /// <summary>
        /// There is no setter, so the list instance stays fixed for the object's lifetime, though
        /// its contents can change.
        /// </summary>
        internal List<PdfStandardRectangle> ConnectVector
        {
            get { return generator; }
        }


        internal List<Redaction.PdfContentRedactType> ResolveProject
        {
            get { return currentManager; }
        }



        internal List<PdfColor> CleanServer
        {
            get { return parentAddress; }
        }



        internal List<bool> HideSolution
        {
            get { return syncObjectLength; }
        }



        internal bool OpenStream
        {
            get { return childName; }
            set { childName = value; }
        }

    }
}
