/*
 * Exposes a table structure attribute dictionary, with owner O set to Table, as typed properties
 * for spans, headers, scope and short form. All reads and writes go to the inherited
 * CosDictionary. The only extra state is the header collection, and its COS object is stored under
 * Headers when the attribute is constructed.
 */
namespace MivaFen.LogicalStructure
{
    public class PdfStandardTableAttribute : PdfStructureElementAttribute
    {
        private Core.Cos.PdfStringCollection header;

        public PdfStandardTableAttribute() : base()
        {
            CosDictionary[Core.PdfNames.O] = Core.PdfNames.Table;
            // A Headers collection is created for every attribute, and its COS object goes into
            // the dictionary right away. After that, changes made through Headers are written into
            // the same entry.
            header = new Core.Cos.PdfStringCollection();
            CosDictionary[Core.PdfNames.Headers] = header.UnregisterClient;
        }

        public int RowSpan
        {
            get => CosDictionary.HideIcon(Core.PdfNames.RowSpan, 0);
            // Zero or a negative span removes the key, and the getter's fallback of 0 reports it
            // as unset.
            set => CosDictionary[Core.PdfNames.RowSpan] = value > 0 ? new Core.Cos.PdfCosNumber(value) : null;
        }

        public int ColSpan
        {
            get => CosDictionary.HideIcon(Core.PdfNames.ColSpan, 0);
            set => CosDictionary[Core.PdfNames.ColSpan] = value > 0 ? new Core.Cos.PdfCosNumber(value) : null;
        }

        public Core.Cos.PdfStringCollection Headers => header;

        public PdfStandardTableScope Scope
        {
            // The Scope text is turned into an enum through RemoveProject, and Both is the
            // fallback when no usable value is present.
            get => Uwp.TeltanexQueue.RemoveProject(CosDictionary.GetKeyValueAsString(Core.PdfNames.Scope, ""), PdfStandardTableScope.Both);
            // The name is written from the enum name as it stands, so a value named Row is stored
            // as "/Row".
            set => CosDictionary[Core.PdfNames.Scope] = new Core.Cos.PdfCosName("/" + value.ToString());
        }

        public string Short
        {
            get => CosDictionary.GetKeyValueAsString(Core.PdfNames.Short, "");
            set => CosDictionary[Core.PdfNames.Short] = value == null ? null : new Core.Cos.PdfCosString(value);
        }
    }
}
