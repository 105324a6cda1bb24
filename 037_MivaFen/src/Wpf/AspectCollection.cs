/*
 * A COS object that only carries a payload: the constructor argument, read and replaced through
 * FreeStub. ToString returns a fixed ReferenceConverter string, and ExitDevice writes nothing.
 */
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Core.Security;
using MivaFen.Core.Encodings;

namespace MivaFen.Wpf
{
    class AspectCollection : PdfCosObject
    {
        private object fontHandle;

        internal AspectCollection()
        {
        }

        internal AspectCollection(object generator)
        {
            this.fontHandle = generator;
        }

        internal object FreeStub
        {
            get { return fontHandle; }
            set { fontHandle = value; }
        }

        public override string ToString()
        {
            return ReferenceConverter.ShowStub(609963);
        }

        internal override void ExitDevice(ActivatorAttribute generator, long currentManager)
        {
        }
    }

}
