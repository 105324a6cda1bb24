using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Actions;
using MivaFen.Core.Annotations;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Core.Interactive;
using MivaFen.Descriptors;
using MivaFen.Forms;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Navigation;
using MivaFen.Tagging;
#if WINDOWS
using System.Drawing.Imaging;
#endif
namespace MivaFen.Win {
    internal class EditorStack : DirectoryCollection {

        private List<PdfStandardRectangle> rectangles;

        private List<MivaFen.Redaction.PdfContentRedactType> redactTypes;

        private List<PdfColor> colors;

        private List<bool> flags;

        private bool flag;

        internal EditorStack(PdfCosDictionary dictionary) : base(dictionary) {
            this.rectangles = new List<PdfStandardRectangle>();
            ListClient = new PdfEncodingCollection();
            redactTypes = new List<MivaFen.Redaction.PdfContentRedactType>();
            flags = new List<bool>();
            colors = new List<PdfColor>();
        }

        internal List<PdfStandardRectangle> ShowStore => rectangles;

        internal List<MivaFen.Redaction.PdfContentRedactType> DisconnectView => redactTypes;

        internal List<PdfColor> DisconnectClient => colors;

        internal List<bool> ExtractConfig => flags;

        internal bool NavigateMemory {
            get {
                return flag;
            }
            set {
                flag = value;
            }
        }
    }
}
