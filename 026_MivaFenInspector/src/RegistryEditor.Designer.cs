namespace MivaFen.Inspector
{
    public partial class RegistryEditor : ProcessResolver
    {
        public static RegistryEditor CloneBookmark
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1308395) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1308399)];
                PaneManagerContextEditor.ToggleDatabase(values, 1308403);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(63550),
                    QuoteComponent = collection,
                });
            }
        }
        public static RegistryEditor BuildSolution
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1308436) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1308440)];
                values[PaneManagerContextEditor.SaveLine(1308444)] = PaneManagerContextEditor.AttachDrive(1308448);
                values[PaneManagerContextEditor.SaveLine(1308456)] = PaneManagerContextEditor.AttachDrive(1308460);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(63577),
                    QuoteComponent = collection,
                });
            }
        }
        public static RegistryEditor SearchGroup
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1308468) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1308472)];
                values[PaneManagerContextEditor.SaveLine(1308476)] = PaneManagerContextEditor.AttachDrive(1308480);
                values[PaneManagerContextEditor.SaveLine(1308488)] = PaneManagerContextEditor.AttachDrive(1308492);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(63604),
                    QuoteComponent = collection,
                });
            }
        }
        public static RegistryEditor ToggleBuilder
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1308500) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1308504)];
                values[PaneManagerContextEditor.SaveLine(1308508)] = PaneManagerContextEditor.AttachDrive(1308512);
                values[PaneManagerContextEditor.SaveLine(1308520)] = PaneManagerContextEditor.AttachDrive(1308524);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(63631),
                    QuoteComponent = collection,
                });
            }
        }
        public static RegistryEditor DetachActivator
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1308532) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1308536)];
                values[PaneManagerContextEditor.SaveLine(1308540)] = PaneManagerContextEditor.AttachDrive(1308544);
                values[PaneManagerContextEditor.SaveLine(1308552)] = PaneManagerContextEditor.AttachDrive(1308556);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(63658),
                    QuoteComponent = collection,
                });
            }
        }
        public static RegistryEditor SelectTextFile
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1308564) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1308568)];
                PaneManagerContextEditor.ToggleDatabase(values, 1308572);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(63685),
                    QuoteComponent = collection,
                });
            }
        }
        public static RegistryEditor ExitBitmap
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1308605) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1308609)];
                PaneManagerContextEditor.ToggleDatabase(values, 1308613);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(63712),
                    QuoteComponent = collection,
                });
            }
        }
        public static RegistryEditor LoadPartition
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1308646) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1308650)];
                PaneManagerContextEditor.ToggleDatabase(values, 1308654);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(63739),
                    QuoteComponent = collection,
                });
            }
        }
        public static RegistryEditor AllocateAspect
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1308687) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1308691)];
                values[PaneManagerContextEditor.SaveLine(1308695)] = PaneManagerContextEditor.AttachDrive(1308699);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(63766),
                    QuoteComponent = collection,
                });
            }
        }
        public static RegistryEditor EditDevice
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1308707) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1308711)];
                values[PaneManagerContextEditor.SaveLine(1308715)] = PaneManagerContextEditor.AttachDrive(1308719);
                values[PaneManagerContextEditor.SaveLine(1308727)] = PaneManagerContextEditor.AttachDrive(1308731);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(63793),
                    QuoteComponent = collection,
                });
            }
        }
        public static RegistryEditor ShowBitmap
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1308739) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1308743)];
                values[PaneManagerContextEditor.SaveLine(1308747)] = PaneManagerContextEditor.AttachDrive(1308751);
                values[PaneManagerContextEditor.SaveLine(1308759)] = PaneManagerContextEditor.AttachDrive(1308763);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(63820),
                    QuoteComponent = collection,
                });
            }
        }
        public static RegistryEditor NavigateNetwork
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1308771) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1308775)];
                PaneManagerContextEditor.ToggleDatabase(values, 1308779);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(63847),
                    QuoteComponent = collection,
                });
            }
        }
        public static RegistryEditor CloneDialog
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1308812) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1308816)];
                PaneManagerContextEditor.ToggleDatabase(values, 1308820);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(63874),
                    QuoteComponent = collection,
                });
            }
        }
        public static RegistryEditor DisableServer
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1308853) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1308857)];
                PaneManagerContextEditor.ToggleDatabase(values, 1308861);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(63901),
                    QuoteComponent = collection,
                });
            }
        }
        public static RegistryEditor BuildMemory
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1308894) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1308898)];
                values[PaneManagerContextEditor.SaveLine(1308902)] = PaneManagerContextEditor.AttachDrive(1308906);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(63928),
                    QuoteComponent = collection,
                });
            }
        }
        public static RegistryEditor EnablePage
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1308914) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1308918)];
                values[PaneManagerContextEditor.SaveLine(1308922)] = PaneManagerContextEditor.AttachDrive(1308926);
                values[PaneManagerContextEditor.SaveLine(1308934)] = PaneManagerContextEditor.AttachDrive(1308938);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(63955),
                    QuoteComponent = collection,
                });
            }
        }
        public static RegistryEditor ConnectLine
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1308946) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1308950)];
                values[PaneManagerContextEditor.SaveLine(1308954)] = PaneManagerContextEditor.AttachDrive(1308958);
                values[PaneManagerContextEditor.SaveLine(1308966)] = PaneManagerContextEditor.AttachDrive(1308970);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(63982),
                    QuoteComponent = collection,
                });
            }
        }
        public static RegistryEditor FindRegistry
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1308978) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1308982)];
                values[PaneManagerContextEditor.SaveLine(1308986)] = PaneManagerContextEditor.AttachDrive(1308990);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(64009),
                    QuoteComponent = collection,
                });
            }
        }
        public static RegistryEditor PrintSelection
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1308998) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1309002)];
                PaneManagerContextEditor.ToggleDatabase(values, 1309006);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(64036),
                    QuoteComponent = collection,
                });
            }
        }
        public static RegistryEditor CleanFile
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1309039) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1309043)];
                PaneManagerContextEditor.ToggleDatabase(values, 1309047);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(64063),
                    QuoteComponent = collection,
                });
            }
        }
        public static RegistryEditor QuoteToolbar
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1309080) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1309084)];
                PaneManagerContextEditor.ToggleDatabase(values, 1309088);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(64090),
                    QuoteComponent = collection,
                });
            }
        }
        public static RegistryEditor ClearEmulator
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1309121) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1309125)];
                values[PaneManagerContextEditor.SaveLine(1309129)] = PaneManagerContextEditor.AttachDrive(1309133);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(64117),
                    QuoteComponent = collection,
                });
            }
        }
        public static RegistryEditor LoadMenuItem
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1309141) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1309145)];
                values[PaneManagerContextEditor.SaveLine(1309149)] = PaneManagerContextEditor.AttachDrive(1309153);
                values[PaneManagerContextEditor.SaveLine(1309161)] = PaneManagerContextEditor.AttachDrive(1309165);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(64144),
                    QuoteComponent = collection,
                });
            }
        }
        public static RegistryEditor HidePlugin
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1309173) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1309177)];
                values[PaneManagerContextEditor.SaveLine(1309181)] = PaneManagerContextEditor.AttachDrive(1309185);
                values[PaneManagerContextEditor.SaveLine(1309193)] = PaneManagerContextEditor.AttachDrive(1309197);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(64171),
                    QuoteComponent = collection,
                });
            }
        }
        public static RegistryEditor CheckMemory
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1309205) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1309209)];
                values[PaneManagerContextEditor.SaveLine(1309213)] = PaneManagerContextEditor.AttachDrive(1309217);
                values[PaneManagerContextEditor.SaveLine(1309225)] = PaneManagerContextEditor.AttachDrive(1309229);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(64198),
                    QuoteComponent = collection,
                });
            }
        }
        public static RegistryEditor UpdateTemplate
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1309237) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1309241)];
                PaneManagerContextEditor.ToggleDatabase(values, 1309245);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(64225),
                    QuoteComponent = collection,
                });
            }
        }
        public static RegistryEditor RebuildAssembly
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1309278) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1309282)];
                PaneManagerContextEditor.ToggleDatabase(values, 1309286);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(64252),
                    QuoteComponent = collection,
                });
            }
        }
        public static RegistryEditor DisposeBitmap
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1309319) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1309323)];
                values[PaneManagerContextEditor.SaveLine(1309327)] = PaneManagerContextEditor.AttachDrive(1309331);
                values[PaneManagerContextEditor.SaveLine(1309339)] = PaneManagerContextEditor.AttachDrive(1309343);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(64279),
                    QuoteComponent = collection,
                });
            }
        }
        public static RegistryEditor PrintNode
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1309351) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1309355)];
                values[PaneManagerContextEditor.SaveLine(1309359)] = PaneManagerContextEditor.AttachDrive(1309363);
                values[PaneManagerContextEditor.SaveLine(1309371)] = PaneManagerContextEditor.AttachDrive(1309375);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(64306),
                    QuoteComponent = collection,
                });
            }
        }
        public static RegistryEditor FreeDockingPane
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1309383) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1309387)];
                values[PaneManagerContextEditor.SaveLine(1309391)] = PaneManagerContextEditor.AttachDrive(1309395);
                values[PaneManagerContextEditor.SaveLine(1309403)] = PaneManagerContextEditor.AttachDrive(1309407);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(64333),
                    QuoteComponent = collection,
                });
            }
        }
        public static RegistryEditor AddNode
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1309415) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1309419)];
                values[PaneManagerContextEditor.SaveLine(1309423)] = PaneManagerContextEditor.AttachDrive(1309427);
                values[PaneManagerContextEditor.SaveLine(1309435)] = PaneManagerContextEditor.AttachDrive(1309439);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(64360),
                    QuoteComponent = collection,
                });
            }
        }
        public static RegistryEditor DeleteTemplate
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1309447) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1309451)];
                values[PaneManagerContextEditor.SaveLine(1309455)] = PaneManagerContextEditor.AttachDrive(1309459);
                values[PaneManagerContextEditor.SaveLine(1309467)] = PaneManagerContextEditor.AttachDrive(1309471);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(64387),
                    QuoteComponent = collection,
                });
            }
        }
        public static RegistryEditor DeployDialog
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1309479) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1309483)];
                PaneManagerContextEditor.ToggleDatabase(values, 1309487);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(64414),
                    QuoteComponent = collection,
                });
            }
        }
        public static RegistryEditor ViewOptions
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1309520) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1309524)];
                PaneManagerContextEditor.ToggleDatabase(values, 1309528);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(64441),
                    QuoteComponent = collection,
                });
            }
        }
        public static RegistryEditor CloseProcess
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1309561) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1309565)];
                values[PaneManagerContextEditor.SaveLine(1309569)] = PaneManagerContextEditor.AttachDrive(1309573);
                values[PaneManagerContextEditor.SaveLine(1309581)] = PaneManagerContextEditor.AttachDrive(1309585);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(64468),
                    QuoteComponent = collection,
                });
            }
        }
        public static RegistryEditor SortAction
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1309593) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1309597)];
                values[PaneManagerContextEditor.SaveLine(1309601)] = PaneManagerContextEditor.AttachDrive(1309605);
                values[PaneManagerContextEditor.SaveLine(1309613)] = PaneManagerContextEditor.AttachDrive(1309617);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(64497),
                    QuoteComponent = collection,
                });
            }
        }
        public static RegistryEditor ChangeNode
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1309625) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1309629)];
                values[PaneManagerContextEditor.SaveLine(1309633)] = PaneManagerContextEditor.AttachDrive(1309637);
                values[PaneManagerContextEditor.SaveLine(1309645)] = PaneManagerContextEditor.AttachDrive(1309649);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(64526),
                    QuoteComponent = collection,
                });
            }
        }
        public static RegistryEditor DeleteComponent
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1309657) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1309661)];
                values[PaneManagerContextEditor.SaveLine(1309665)] = PaneManagerContextEditor.AttachDrive(1309669);
                values[PaneManagerContextEditor.SaveLine(1309677)] = PaneManagerContextEditor.AttachDrive(1309681);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(64555),
                    QuoteComponent = collection,
                });
            }
        }
        public static RegistryEditor ConnectActivity
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1309689) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1309693)];
                values[PaneManagerContextEditor.SaveLine(1309697)] = PaneManagerContextEditor.AttachDrive(1309701);
                values[PaneManagerContextEditor.SaveLine(1309709)] = PaneManagerContextEditor.AttachDrive(1309713);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(64584),
                    QuoteComponent = collection,
                });
            }
        }
        public static RegistryEditor EnableOutline
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1309721) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1309725)];
                PaneManagerContextEditor.ToggleDatabase(values, 1309729);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(64613),
                    QuoteComponent = collection,
                });
            }
        }
        public static RegistryEditor AttachPackage
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1309762) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1309766)];
                PaneManagerContextEditor.ToggleDatabase(values, 1309770);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(64642),
                    QuoteComponent = collection,
                });
            }
        }
        public static RegistryEditor ViewPage
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1309803) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1309807)];
                values[PaneManagerContextEditor.SaveLine(1309811)] = PaneManagerContextEditor.AttachDrive(1309815);
                values[PaneManagerContextEditor.SaveLine(1309823)] = PaneManagerContextEditor.AttachDrive(1309827);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(64671),
                    QuoteComponent = collection,
                });
            }
        }
        public static RegistryEditor ExtractEditor
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1309835) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1309839)];
                values[PaneManagerContextEditor.SaveLine(1309843)] = PaneManagerContextEditor.AttachDrive(1309847);
                values[PaneManagerContextEditor.SaveLine(1309855)] = PaneManagerContextEditor.AttachDrive(1309859);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(64698),
                    QuoteComponent = collection,
                });
            }
        }
        public static RegistryEditor CloneIcon
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1309867) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1309871)];
                values[PaneManagerContextEditor.SaveLine(1309875)] = PaneManagerContextEditor.AttachDrive(1309879);
                values[PaneManagerContextEditor.SaveLine(1309887)] = PaneManagerContextEditor.AttachDrive(1309891);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(64725),
                    QuoteComponent = collection,
                });
            }
        }
        public static RegistryEditor JoinNode
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1309899) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1309903)];
                values[PaneManagerContextEditor.SaveLine(1309907)] = PaneManagerContextEditor.AttachDrive(1309911);
                values[PaneManagerContextEditor.SaveLine(1309919)] = PaneManagerContextEditor.AttachDrive(1309923);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(64752),
                    QuoteComponent = collection,
                });
            }
        }
        public static RegistryEditor RebuildBookmark
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1309931) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1309935)];
                values[PaneManagerContextEditor.SaveLine(1309939)] = PaneManagerContextEditor.AttachDrive(1309943);
                values[PaneManagerContextEditor.SaveLine(1309951)] = PaneManagerContextEditor.AttachDrive(1309955);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(64779),
                    QuoteComponent = collection,
                });
            }
        }
        public static RegistryEditor ExtractActivity
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1309963) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1309967)];
                PaneManagerContextEditor.ToggleDatabase(values, 1309971);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(64806),
                    QuoteComponent = collection,
                });
            }
        }
    }
}
