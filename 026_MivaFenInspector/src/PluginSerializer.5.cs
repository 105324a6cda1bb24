/*
 * Supplies a set of ready-made PluginSerializer presets as static read-only properties, each of
 * which builds a brand-new PluginSerializer around a freshly built NodeSerializer on every read.
 * Every preset sets the same two NodeSerializer members. OpenVector is always a new ImageAttribute
 * constructed with true, whose ReduceStub array is either the single value 1 or the pair 1 and
 * 5.5. DeployDomain is the part that varies: most presets read it from a static member of
 * CalendarInitializer, while the last four get it by calling VectorTypePageScope.PrintDrive with
 * an integer argument at read time. No state is kept in this part of the class, so presets can be
 * read in any order and as often as needed.
 */
using System.Dynamic;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Xml.Xsl;
using DevExpress.XtraEditors;

namespace MivaFen.Inspector
{
    public partial class PluginSerializer : TextFileLoader
    {
        /// <summary>
        /// Each read allocates a new serializer, so two reads never return the same instance, and a
        /// caller that needs one shared object must keep the result itself. ReduceStub is the
        /// two-value form {1, 5.5}, and DeployDomain comes from CalendarInitializer.CopyAssembly.
        /// That source is unrelated to the CopyAssembly preset further down, which reads
        /// HandleConnection instead.
        /// </summary>
        public static PluginSerializer RegisterTreeNode
        {
            get
            {
                // The NodeSerializer is filled by an object initializer and passed straight to the
                // PluginSerializer constructor, so both assignments are done before the
                // constructor receives it.
                return new PluginSerializer(new NodeSerializer()
                {
                    OpenVector = new ImageAttribute(true) { ReduceStub = new double[] { 1, 5.5 } },
                    DeployDomain = CalendarInitializer.CopyAssembly
                });
            }
        }

        /// <summary>
        /// Uses the single-value ReduceStub {1}. DeployDomain comes from
        /// CalendarInitializer.NavigateProcess, which is a different member from this class's own
        /// NavigateProcess preset near the end; that preset calls PrintDrive instead.
        /// </summary>
        public static PluginSerializer ProcessOptions
        {
            get
            {
                return new PluginSerializer(new NodeSerializer()
                {
                    OpenVector = new ImageAttribute(true) { ReduceStub = new double[] { 1 } },
                    DeployDomain = CalendarInitializer.NavigateProcess
                });
            }
        }

        /// <summary>
        /// Has the same two-value ReduceStub as RegisterTreeNode, so only the DeployDomain source,
        /// CalendarInitializer.ProgramContext, tells these two presets apart.
        /// </summary>
        public static PluginSerializer RemoveActivity
        {
            get
            {
                // The double array literal is allocated anew on each read, so the presets never
                // share one ReduceStub array through this code.
                return new PluginSerializer(new NodeSerializer()
                {
                    OpenVector = new ImageAttribute(true) { ReduceStub = new double[] { 1, 5.5 } },
                    DeployDomain = CalendarInitializer.ProgramContext
                });
            }
        }

        /// <summary>
        /// A two-value preset whose DeployDomain is CalendarInitializer.FormatStream.
        /// </summary>
        public static PluginSerializer DisconnectComponent
        {
            get
            {
                return new PluginSerializer(new NodeSerializer()
                {
                    OpenVector = new ImageAttribute(true) { ReduceStub = new double[] { 1, 5.5 } },
                    DeployDomain = CalendarInitializer.FormatStream
                });
            }
        }

        /// <summary>
        /// A single-value preset reading CalendarInitializer.ReduceAspect.
        /// </summary>
        public static PluginSerializer ListDialog
        {
            get
            {
                return new PluginSerializer(new NodeSerializer()
                {
                    OpenVector = new ImageAttribute(true) { ReduceStub = new double[] { 1 } },
                    DeployDomain = CalendarInitializer.ReduceAspect
                });
            }
        }

        /// <summary>
        /// One of only four presets whose name matches the CalendarInitializer member it reads,
        /// here SortBitmap. The others are SplitProject, FormatAssembly and ProcessAssistant. Every
        /// other preset points at a differently named source, so the property name is no guide to
        /// its DeployDomain.
        /// </summary>
        public static PluginSerializer SortBitmap
        {
            get
            {
                return new PluginSerializer(new NodeSerializer()
                {
                    OpenVector = new ImageAttribute(true) { ReduceStub = new double[] { 1 } },
                    DeployDomain = CalendarInitializer.SortBitmap
                });
            }
        }

        /// <summary>
        /// Reads CalendarInitializer.SortEditor, not a member named AddEditor, and uses the
        /// two-value ReduceStub.
        /// </summary>
        public static PluginSerializer AddEditor
        {
            get
            {
                return new PluginSerializer(new NodeSerializer()
                {
                    OpenVector = new ImageAttribute(true) { ReduceStub = new double[] { 1, 5.5 } },
                    DeployDomain = CalendarInitializer.SortEditor
                });
            }
        }

        /// <summary>
        /// A single-value preset taking DeployDomain from CalendarInitializer.RemoveBuffer.
        /// </summary>
        public static PluginSerializer GenerateIcon
        {
            get
            {
                return new PluginSerializer(new NodeSerializer()
                {
                    OpenVector = new ImageAttribute(true) { ReduceStub = new double[] { 1 } },
                    DeployDomain = CalendarInitializer.RemoveBuffer
                });
            }
        }

        /// <summary>
        /// Reads CalendarInitializer.FindPath. This must not be confused with the FindPath preset
        /// at the end of this class, whose DeployDomain comes from PrintDrive(58035) instead.
        /// </summary>
        public static PluginSerializer SelectResource
        {
            get
            {
                return new PluginSerializer(new NodeSerializer()
                {
                    OpenVector = new ImageAttribute(true) { ReduceStub = new double[] { 1 } },
                    DeployDomain = CalendarInitializer.FindPath
                });
            }
        }

        /// <summary>
        /// A single-value preset reading CalendarInitializer.OpenResponse.
        /// </summary>
        public static PluginSerializer SaveQueue
        {
            get
            {
                return new PluginSerializer(new NodeSerializer()
                {
                    OpenVector = new ImageAttribute(true) { ReduceStub = new double[] { 1 } },
                    DeployDomain = CalendarInitializer.OpenResponse
                });
            }
        }

        /// <summary>
        /// A two-value preset reading CalendarInitializer.FindReference.
        /// </summary>
        public static PluginSerializer SaveFunction
        {
            get
            {
                return new PluginSerializer(new NodeSerializer()
                {
                    OpenVector = new ImageAttribute(true) { ReduceStub = new double[] { 1, 5.5 } },
                    DeployDomain = CalendarInitializer.FindReference
                });
            }
        }

        /// <summary>
        /// Reads CalendarInitializer.BuildAction. The BuildAction preset below takes PrintTable
        /// instead, so the two names do not refer to the same configuration.
        /// </summary>
        public static PluginSerializer OrderGroup
        {
            get
            {
                return new PluginSerializer(new NodeSerializer()
                {
                    OpenVector = new ImageAttribute(true) { ReduceStub = new double[] { 1, 5.5 } },
                    DeployDomain = CalendarInitializer.BuildAction
                });
            }
        }

        /// <summary>
        /// The name matches its source, CalendarInitializer.SplitProject, and it uses the two-value
        /// ReduceStub.
        /// </summary>
        public static PluginSerializer SplitProject
        {
            get
            {
                return new PluginSerializer(new NodeSerializer()
                {
                    OpenVector = new ImageAttribute(true) { ReduceStub = new double[] { 1, 5.5 } },
                    DeployDomain = CalendarInitializer.SplitProject
                });
            }
        }

        /// <summary>
        /// Reads CalendarInitializer.PartClient with a single-value ReduceStub. SplitConnection,
        /// further down, reads SplitResponse instead, so the shared "Split" prefix does not mean a
        /// shared source.
        /// </summary>
        public static PluginSerializer SplitClient
        {
            get
            {
                return new PluginSerializer(new NodeSerializer()
                {
                    OpenVector = new ImageAttribute(true) { ReduceStub = new double[] { 1 } },
                    DeployDomain = CalendarInitializer.PartClient
                });
            }
        }

        /// <summary>
        /// A two-value preset taking DeployDomain from CalendarInitializer.ProgressCounter.
        /// </summary>
        public static PluginSerializer DetachMethod
        {
            get
            {
                return new PluginSerializer(new NodeSerializer()
                {
                    OpenVector = new ImageAttribute(true) { ReduceStub = new double[] { 1, 5.5 } },
                    DeployDomain = CalendarInitializer.ProgressCounter
                });
            }
        }

        /// <summary>
        /// A two-value preset reading CalendarInitializer.RevokeServer.
        /// </summary>
        public static PluginSerializer DeleteDatabase
        {
            get
            {
                return new PluginSerializer(new NodeSerializer()
                {
                    OpenVector = new ImageAttribute(true) { ReduceStub = new double[] { 1, 5.5 } },
                    DeployDomain = CalendarInitializer.RevokeServer
                });
            }
        }

        /// <summary>
        /// Reads CalendarInitializer.CopyReference. FormatPartition, next, has the same two-value
        /// ReduceStub but reads DetachReference, so swapping these two changes only DeployDomain.
        /// </summary>
        public static PluginSerializer DeployReference
        {
            get
            {
                return new PluginSerializer(new NodeSerializer()
                {
                    OpenVector = new ImageAttribute(true) { ReduceStub = new double[] { 1, 5.5 } },
                    DeployDomain = CalendarInitializer.CopyReference
                });
            }
        }

        /// <summary>
        /// A two-value preset reading CalendarInitializer.DetachReference.
        /// </summary>
        public static PluginSerializer FormatPartition
        {
            get
            {
                return new PluginSerializer(new NodeSerializer()
                {
                    OpenVector = new ImageAttribute(true) { ReduceStub = new double[] { 1, 5.5 } },
                    DeployDomain = CalendarInitializer.DetachReference
                });
            }
        }

        /// <summary>
        /// The name matches its source, CalendarInitializer.FormatAssembly, and it uses the
        /// single-value ReduceStub.
        /// </summary>
        public static PluginSerializer FormatAssembly
        {
            get
            {
                return new PluginSerializer(new NodeSerializer()
                {
                    OpenVector = new ImageAttribute(true) { ReduceStub = new double[] { 1 } },
                    DeployDomain = CalendarInitializer.FormatAssembly
                });
            }
        }

        /// <summary>
        /// A single-value preset reading CalendarInitializer.ConnectDrive.
        /// </summary>
        public static PluginSerializer ResolveServer
        {
            get
            {
                return new PluginSerializer(new NodeSerializer()
                {
                    OpenVector = new ImageAttribute(true) { ReduceStub = new double[] { 1 } },
                    DeployDomain = CalendarInitializer.ConnectDrive
                });
            }
        }

        /// <summary>
        /// Reads CalendarInitializer.DecreaseServer even though the preset is named IncreaseServer.
        /// The assignment here, not the name, decides which source is used.
        /// </summary>
        public static PluginSerializer IncreaseServer
        {
            get
            {
                return new PluginSerializer(new NodeSerializer()
                {
                    OpenVector = new ImageAttribute(true) { ReduceStub = new double[] { 1 } },
                    DeployDomain = CalendarInitializer.DecreaseServer
                });
            }
        }

        /// <summary>
        /// The name matches its source, CalendarInitializer.ProcessAssistant, and it uses the
        /// two-value ReduceStub.
        /// </summary>
        public static PluginSerializer ProcessAssistant
        {
            get
            {
                return new PluginSerializer(new NodeSerializer()
                {
                    OpenVector = new ImageAttribute(true) { ReduceStub = new double[] { 1, 5.5 } },
                    DeployDomain = CalendarInitializer.ProcessAssistant
                });
            }
        }

        /// <summary>
        /// A two-value preset reading CalendarInitializer.UploadMessage.
        /// </summary>
        public static PluginSerializer ChangeProcess
        {
            get
            {
                return new PluginSerializer(new NodeSerializer()
                {
                    OpenVector = new ImageAttribute(true) { ReduceStub = new double[] { 1, 5.5 } },
                    DeployDomain = CalendarInitializer.UploadMessage
                });
            }
        }

        /// <summary>
        /// Starts a run of four consecutive single-value presets: InsertAspect, DisposeForm,
        /// SplitConnection and FormatMenuItem. This one reads CalendarInitializer.CreateResponse.
        /// </summary>
        public static PluginSerializer InsertAspect
        {
            get
            {
                return new PluginSerializer(new NodeSerializer()
                {
                    OpenVector = new ImageAttribute(true) { ReduceStub = new double[] { 1 } },
                    DeployDomain = CalendarInitializer.CreateResponse
                });
            }
        }

        /// <summary>
        /// A single-value preset reading CalendarInitializer.OrderResponse.
        /// </summary>
        public static PluginSerializer DisposeForm
        {
            get
            {
                return new PluginSerializer(new NodeSerializer()
                {
                    OpenVector = new ImageAttribute(true) { ReduceStub = new double[] { 1 } },
                    DeployDomain = CalendarInitializer.OrderResponse
                });
            }
        }

        /// <summary>
        /// A single-value preset reading CalendarInitializer.SplitResponse.
        /// </summary>
        public static PluginSerializer SplitConnection
        {
            get
            {
                return new PluginSerializer(new NodeSerializer()
                {
                    OpenVector = new ImageAttribute(true) { ReduceStub = new double[] { 1 } },
                    DeployDomain = CalendarInitializer.SplitResponse
                });
            }
        }

        /// <summary>
        /// A single-value preset reading CalendarInitializer.FormatFile.
        /// </summary>
        public static PluginSerializer FormatMenuItem
        {
            get
            {
                return new PluginSerializer(new NodeSerializer()
                {
                    OpenVector = new ImageAttribute(true) { ReduceStub = new double[] { 1 } },
                    DeployDomain = CalendarInitializer.FormatFile
                });
            }
        }

        /// <summary>
        /// A two-value preset reading CalendarInitializer.HideComponent.
        /// </summary>
        public static PluginSerializer OpenMenuItem
        {
            get
            {
                return new PluginSerializer(new NodeSerializer()
                {
                    OpenVector = new ImageAttribute(true) { ReduceStub = new double[] { 1, 5.5 } },
                    DeployDomain = CalendarInitializer.HideComponent
                });
            }
        }

        /// <summary>
        /// A single-value preset reading CalendarInitializer.PrintStream.
        /// </summary>
        public static PluginSerializer OrderAspect
        {
            get
            {
                return new PluginSerializer(new NodeSerializer()
                {
                    OpenVector = new ImageAttribute(true) { ReduceStub = new double[] { 1 } },
                    DeployDomain = CalendarInitializer.PrintStream
                });
            }
        }

        /// <summary>
        /// A two-value preset reading CalendarInitializer.CreateIcon.
        /// </summary>
        public static PluginSerializer ProcessDatabase
        {
            get
            {
                return new PluginSerializer(new NodeSerializer()
                {
                    OpenVector = new ImageAttribute(true) { ReduceStub = new double[] { 1, 5.5 } },
                    DeployDomain = CalendarInitializer.CreateIcon
                });
            }
        }

        /// <summary>
        /// A single-value preset reading CalendarInitializer.CopyAddin. JoinMemory, next, is also
        /// single-value but reads PushRegion.
        /// </summary>
        public static PluginSerializer CleanPage
        {
            get
            {
                return new PluginSerializer(new NodeSerializer()
                {
                    OpenVector = new ImageAttribute(true) { ReduceStub = new double[] { 1 } },
                    DeployDomain = CalendarInitializer.CopyAddin
                });
            }
        }

        /// <summary>
        /// A single-value preset reading CalendarInitializer.PushRegion.
        /// </summary>
        public static PluginSerializer JoinMemory
        {
            get
            {
                return new PluginSerializer(new NodeSerializer()
                {
                    OpenVector = new ImageAttribute(true) { ReduceStub = new double[] { 1 } },
                    DeployDomain = CalendarInitializer.PushRegion
                });
            }
        }

        /// <summary>
        /// Starts a run of ten consecutive two-value presets, from DeployContext through SortAddin,
        /// that differ only in their CalendarInitializer source. This one reads ConfirmContext.
        /// </summary>
        public static PluginSerializer DeployContext
        {
            get
            {
                return new PluginSerializer(new NodeSerializer()
                {
                    OpenVector = new ImageAttribute(true) { ReduceStub = new double[] { 1, 5.5 } },
                    DeployDomain = CalendarInitializer.ConfirmContext
                });
            }
        }

        /// <summary>
        /// A two-value preset reading CalendarInitializer.RaiseMessage.
        /// </summary>
        public static PluginSerializer PublishCommand
        {
            get
            {
                return new PluginSerializer(new NodeSerializer()
                {
                    OpenVector = new ImageAttribute(true) { ReduceStub = new double[] { 1, 5.5 } },
                    DeployDomain = CalendarInitializer.RaiseMessage
                });
            }
        }

        /// <summary>
        /// A two-value preset reading CalendarInitializer.RevokeAction.
        /// </summary>
        public static PluginSerializer DisableForm
        {
            get
            {
                return new PluginSerializer(new NodeSerializer()
                {
                    OpenVector = new ImageAttribute(true) { ReduceStub = new double[] { 1, 5.5 } },
                    DeployDomain = CalendarInitializer.RevokeAction
                });
            }
        }

        /// <summary>
        /// A two-value preset reading CalendarInitializer.DetachRegion.
        /// </summary>
        public static PluginSerializer SortMemory
        {
            get
            {
                return new PluginSerializer(new NodeSerializer()
                {
                    OpenVector = new ImageAttribute(true) { ReduceStub = new double[] { 1, 5.5 } },
                    DeployDomain = CalendarInitializer.DetachRegion
                });
            }
        }

        /// <summary>
        /// A two-value preset reading CalendarInitializer.MergeMenu.
        /// </summary>
        public static PluginSerializer FormatContext
        {
            get
            {
                return new PluginSerializer(new NodeSerializer()
                {
                    OpenVector = new ImageAttribute(true) { ReduceStub = new double[] { 1, 5.5 } },
                    DeployDomain = CalendarInitializer.MergeMenu
                });
            }
        }

        /// <summary>
        /// A two-value preset reading CalendarInitializer.FormatMenu.
        /// </summary>
        public static PluginSerializer SaveNode
        {
            get
            {
                return new PluginSerializer(new NodeSerializer()
                {
                    OpenVector = new ImageAttribute(true) { ReduceStub = new double[] { 1, 5.5 } },
                    DeployDomain = CalendarInitializer.FormatMenu
                });
            }
        }

        /// <summary>
        /// A two-value preset reading CalendarInitializer.SortPage.
        /// </summary>
        public static PluginSerializer CheckConfig
        {
            get
            {
                return new PluginSerializer(new NodeSerializer()
                {
                    OpenVector = new ImageAttribute(true) { ReduceStub = new double[] { 1, 5.5 } },
                    DeployDomain = CalendarInitializer.SortPage
                });
            }
        }

        /// <summary>
        /// Reads CalendarInitializer.HandleConnection, not CalendarInitializer.CopyAssembly; that
        /// member feeds RegisterTreeNode instead.
        /// </summary>
        public static PluginSerializer CopyAssembly
        {
            get
            {
                return new PluginSerializer(new NodeSerializer()
                {
                    OpenVector = new ImageAttribute(true) { ReduceStub = new double[] { 1, 5.5 } },
                    DeployDomain = CalendarInitializer.HandleConnection
                });
            }
        }

        /// <summary>
        /// Reads CalendarInitializer.PrintTable, not CalendarInitializer.BuildAction; that member
        /// feeds OrderGroup instead.
        /// </summary>
        public static PluginSerializer BuildAction
        {
            get
            {
                return new PluginSerializer(new NodeSerializer()
                {
                    OpenVector = new ImageAttribute(true) { ReduceStub = new double[] { 1, 5.5 } },
                    DeployDomain = CalendarInitializer.PrintTable
                });
            }
        }

        /// <summary>
        /// The last CalendarInitializer-based preset, reading LoadSystem with the two-value
        /// ReduceStub.
        /// </summary>
        public static PluginSerializer SortAddin
        {
            get
            {
                return new PluginSerializer(new NodeSerializer()
                {
                    OpenVector = new ImageAttribute(true) { ReduceStub = new double[] { 1, 5.5 } },
                    DeployDomain = CalendarInitializer.LoadSystem
                });
            }
        }

        /// <summary>
        /// The first of four presets whose DeployDomain is computed rather than read.
        /// VectorTypePageScope.PrintDrive is called inside the getter, so it runs again on every
        /// read of this property, and nothing here stores its result.
        /// </summary>
        public static PluginSerializer NavigateProcess
        {
            get
            {
                // The integer argument is passed to PrintDrive as it stands. Each of the four
                // PrintDrive presets passes a different literal, and that literal alone separates
                // this one from OrderDrive and RebuildEmulator, which share its single-value
                // ReduceStub.
                return new PluginSerializer(new NodeSerializer()
                {
                    OpenVector = new ImageAttribute(true) { ReduceStub = new double[] { 1 } },
                    DeployDomain = VectorTypePageScope.PrintDrive(57441)
                });
            }
        }

        /// <summary>
        /// A single-value preset calling PrintDrive(57657) on each read.
        /// </summary>
        public static PluginSerializer OrderDrive
        {
            get
            {
                return new PluginSerializer(new NodeSerializer()
                {
                    OpenVector = new ImageAttribute(true) { ReduceStub = new double[] { 1 } },
                    DeployDomain = VectorTypePageScope.PrintDrive(57657)
                });
            }
        }

        /// <summary>
        /// A single-value preset calling PrintDrive(57873) on each read.
        /// </summary>
        public static PluginSerializer RebuildEmulator
        {
            get
            {
                return new PluginSerializer(new NodeSerializer()
                {
                    OpenVector = new ImageAttribute(true) { ReduceStub = new double[] { 1 } },
                    DeployDomain = VectorTypePageScope.PrintDrive(57873)
                });
            }
        }

        /// <summary>
        /// The only PrintDrive-based preset with the two-value ReduceStub {1, 5.5}. Its argument is
        /// 58035, and it is unrelated to CalendarInitializer.FindPath, which SelectResource reads.
        /// </summary>
        public static PluginSerializer FindPath
        {
            get
            {
                return new PluginSerializer(new NodeSerializer()
                {
                    OpenVector = new ImageAttribute(true) { ReduceStub = new double[] { 1, 5.5 } },
                    DeployDomain = VectorTypePageScope.PrintDrive(58035)
                });
            }
        }
    }
}
