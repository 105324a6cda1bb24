/*
 * Exposes a set of predefined PluginSerializer instances as static properties, each built on
 * demand from values returned by AssemblyTypePageScope and VectorTypePageScope lookups. Every
 * getter takes the same path. It creates an ImageAttribute with a looked-up flag and builds a
 * Double array whose length is looked up. It fills that array either element by element through
 * OrderVector or in one DisposeView call, then attaches it as ReduceStub. Finally it wraps the
 * attribute, with a looked-up DeployDomain value, in a NodeSerializer that is passed to the
 * PluginSerializer constructor. Nothing is cached, so each read returns a new object that callers
 * may change without affecting later reads.
 */
using System.Windows.Forms;

namespace MivaFen.Inspector
{
    public partial class PluginSerializer : TextFileLoader
    {
        #region Public Properties

        /// <summary>
        /// Built on each access, so two reads of ProcessVector give two distinct PluginSerializer
        /// objects made from the same lookup keys.
        /// </summary>
        public static PluginSerializer ProcessVector
        {
            get
            {
                // The flag is true exactly when the looked-up integer is nonzero: a result of 0
                // gives false and any other value gives true.
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1324809) != 0);
                // The length comes from a lookup, and every element not written below keeps the
                // 0.0 default that new Double[] provides.
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1324813)];
                // Both the index and the value are looked up; an index at or beyond the looked-up
                // length throws IndexOutOfRangeException here, before any serializer is created.
                stub[AssemblyTypePageScope.ToggleSolution(1324817)] = AssemblyTypePageScope.OrderVector(1324821);
                stub[AssemblyTypePageScope.ToggleSolution(1324829)] = AssemblyTypePageScope.OrderVector(1324833);
                // The array is attached only after its elements are written, so the attribute
                // never holds it half-filled within this getter.
                attribute.ReduceStub = stub;
                NodeSerializer settings = new NodeSerializer();
                settings.DeployDomain = VectorTypePageScope.PrintDrive(83211);
                // DeployDomain and OpenVector are both set before the settings object reaches the
                // PluginSerializer constructor, which receives them through this single
                // NodeSerializer argument.
                settings.OpenVector = attribute;
                return new PluginSerializer(settings);
            }
        }

        /// <summary>
        /// Same construction as ProcessVector under its own lookup keys, again writing two array
        /// elements one at a time.
        /// </summary>
        public static PluginSerializer DeployRegistry
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1324841) != 0);
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1324845)];
                stub[AssemblyTypePageScope.ToggleSolution(1324849)] = AssemblyTypePageScope.OrderVector(1324853);
                stub[AssemblyTypePageScope.ToggleSolution(1324861)] = AssemblyTypePageScope.OrderVector(1324865);
                attribute.ReduceStub = stub;
                NodeSerializer settings = new NodeSerializer();
                settings.DeployDomain = VectorTypePageScope.PrintDrive(83238);
                settings.OpenVector = attribute;
                return new PluginSerializer(settings);
            }
        }

        /// <summary>
        /// Built like ProcessVector; only the keys for the flag, the array length, the two element
        /// writes and DeployDomain differ.
        /// </summary>
        public static PluginSerializer CloneGroup
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1324873) != 0);
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1324877)];
                stub[AssemblyTypePageScope.ToggleSolution(1324881)] = AssemblyTypePageScope.OrderVector(1324885);
                stub[AssemblyTypePageScope.ToggleSolution(1324893)] = AssemblyTypePageScope.OrderVector(1324897);
                attribute.ReduceStub = stub;
                NodeSerializer settings = new NodeSerializer();
                settings.DeployDomain = VectorTypePageScope.PrintDrive(83265);
                settings.OpenVector = attribute;
                return new PluginSerializer(settings);
            }
        }

        /// <summary>
        /// Two-element pattern again; because the indices are looked up, if both resolve to the
        /// same position the second write replaces the first.
        /// </summary>
        public static PluginSerializer UpdateImage
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1324905) != 0);
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1324909)];
                stub[AssemblyTypePageScope.ToggleSolution(1324913)] = AssemblyTypePageScope.OrderVector(1324917);
                stub[AssemblyTypePageScope.ToggleSolution(1324925)] = AssemblyTypePageScope.OrderVector(1324929);
                attribute.ReduceStub = stub;
                NodeSerializer settings = new NodeSerializer();
                settings.DeployDomain = VectorTypePageScope.PrintDrive(83292);
                settings.OpenVector = attribute;
                return new PluginSerializer(settings);
            }
        }

        /// <summary>
        /// Writes a single element of the looked-up array, so any further positions stay 0.0.
        /// </summary>
        public static PluginSerializer ResolveComponent
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1324937) != 0);
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1324941)];
                stub[AssemblyTypePageScope.ToggleSolution(1324945)] = AssemblyTypePageScope.OrderVector(1324949);
                attribute.ReduceStub = stub;
                NodeSerializer settings = new NodeSerializer();
                settings.DeployDomain = VectorTypePageScope.PrintDrive(83319);
                settings.OpenVector = attribute;
                return new PluginSerializer(settings);
            }
        }

        /// <summary>
        /// Two individually written elements, otherwise the same shape as ProcessVector.
        /// </summary>
        public static PluginSerializer CleanAspect
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1324957) != 0);
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1324961)];
                stub[AssemblyTypePageScope.ToggleSolution(1324965)] = AssemblyTypePageScope.OrderVector(1324969);
                stub[AssemblyTypePageScope.ToggleSolution(1324977)] = AssemblyTypePageScope.OrderVector(1324981);
                attribute.ReduceStub = stub;
                NodeSerializer settings = new NodeSerializer();
                settings.DeployDomain = VectorTypePageScope.PrintDrive(83346);
                settings.OpenVector = attribute;
                return new PluginSerializer(settings);
            }
        }

        /// <summary>
        /// Hands the array and a key to AssemblyTypePageScope.DisposeView instead of writing
        /// elements in the getter; whatever DisposeView leaves in the array is what ReduceStub
        /// holds.
        /// </summary>
        public static PluginSerializer DeployBitmap
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1324989) != 0);
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1324993)];
                // Arrays are reference types, so any writes DisposeView makes are already in stub
                // when it is assigned on the next line.
                AssemblyTypePageScope.DisposeView(stub, 1324997);
                attribute.ReduceStub = stub;
                NodeSerializer settings = new NodeSerializer();
                settings.DeployDomain = VectorTypePageScope.PrintDrive(83373);
                settings.OpenVector = attribute;
                return new PluginSerializer(settings);
            }
        }

        /// <summary>
        /// DisposeView-based pattern as in DeployBitmap, with its own keys for the flag, length,
        /// fill and DeployDomain.
        /// </summary>
        public static PluginSerializer EnablePage
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1325030) != 0);
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1325034)];
                AssemblyTypePageScope.DisposeView(stub, 1325038);
                attribute.ReduceStub = stub;
                NodeSerializer settings = new NodeSerializer();
                settings.DeployDomain = VectorTypePageScope.PrintDrive(83400);
                settings.OpenVector = attribute;
                return new PluginSerializer(settings);
            }
        }

        /// <summary>
        /// DisposeView fill again; the array is passed before it is attached to the attribute.
        /// </summary>
        public static PluginSerializer ClearPlugin
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1325071) != 0);
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1325075)];
                AssemblyTypePageScope.DisposeView(stub, 1325079);
                attribute.ReduceStub = stub;
                NodeSerializer settings = new NodeSerializer();
                settings.DeployDomain = VectorTypePageScope.PrintDrive(83427);
                settings.OpenVector = attribute;
                return new PluginSerializer(settings);
            }
        }

        /// <summary>
        /// Same DisposeView pattern; only the lookup keys differ from DeployBitmap.
        /// </summary>
        public static PluginSerializer DetachServer
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1325112) != 0);
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1325116)];
                AssemblyTypePageScope.DisposeView(stub, 1325120);
                attribute.ReduceStub = stub;
                NodeSerializer settings = new NodeSerializer();
                settings.DeployDomain = VectorTypePageScope.PrintDrive(83454);
                settings.OpenVector = attribute;
                return new PluginSerializer(settings);
            }
        }

        /// <summary>
        /// DisposeView fill with its own keys, followed by the usual NodeSerializer wrapping.
        /// </summary>
        public static PluginSerializer DeleteStore
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1325153) != 0);
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1325157)];
                AssemblyTypePageScope.DisposeView(stub, 1325161);
                attribute.ReduceStub = stub;
                NodeSerializer settings = new NodeSerializer();
                settings.DeployDomain = VectorTypePageScope.PrintDrive(83481);
                settings.OpenVector = attribute;
                return new PluginSerializer(settings);
            }
        }

        /// <summary>
        /// Same DisposeView-based construction; a new serializer on every read.
        /// </summary>
        public static PluginSerializer RemoveFile
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1325194) != 0);
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1325198)];
                AssemblyTypePageScope.DisposeView(stub, 1325202);
                attribute.ReduceStub = stub;
                NodeSerializer settings = new NodeSerializer();
                settings.DeployDomain = VectorTypePageScope.PrintDrive(83508);
                settings.OpenVector = attribute;
                return new PluginSerializer(settings);
            }
        }

        /// <summary>
        /// Single-element pattern, like ResolveComponent, so positions past the written one stay
        /// 0.0.
        /// </summary>
        public static PluginSerializer ToggleForm
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1325235) != 0);
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1325239)];
                stub[AssemblyTypePageScope.ToggleSolution(1325243)] = AssemblyTypePageScope.OrderVector(1325247);
                attribute.ReduceStub = stub;
                NodeSerializer settings = new NodeSerializer();
                settings.DeployDomain = VectorTypePageScope.PrintDrive(83535);
                settings.OpenVector = attribute;
                return new PluginSerializer(settings);
            }
        }

        /// <summary>
        /// Array filled through DisposeView rather than by individual element writes.
        /// </summary>
        public static PluginSerializer QuoteResource
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1325255) != 0);
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1325259)];
                AssemblyTypePageScope.DisposeView(stub, 1325263);
                attribute.ReduceStub = stub;
                NodeSerializer settings = new NodeSerializer();
                settings.DeployDomain = VectorTypePageScope.PrintDrive(83562);
                settings.OpenVector = attribute;
                return new PluginSerializer(settings);
            }
        }

        /// <summary>
        /// DisposeView pattern with its own keys.
        /// </summary>
        public static PluginSerializer JoinDialog
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1325296) != 0);
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1325300)];
                AssemblyTypePageScope.DisposeView(stub, 1325304);
                attribute.ReduceStub = stub;
                NodeSerializer settings = new NodeSerializer();
                settings.DeployDomain = VectorTypePageScope.PrintDrive(83591);
                settings.OpenVector = attribute;
                return new PluginSerializer(settings);
            }
        }

        /// <summary>
        /// DisposeView pattern; the construction steps run in the same order as in DeployBitmap.
        /// </summary>
        public static PluginSerializer CloneDialog
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1325337) != 0);
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1325341)];
                AssemblyTypePageScope.DisposeView(stub, 1325345);
                attribute.ReduceStub = stub;
                NodeSerializer settings = new NodeSerializer();
                settings.DeployDomain = VectorTypePageScope.PrintDrive(83620);
                settings.OpenVector = attribute;
                return new PluginSerializer(settings);
            }
        }

        /// <summary>
        /// DisposeView pattern with its own keys for every looked-up value.
        /// </summary>
        public static PluginSerializer PrintDirectory
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1325378) != 0);
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1325382)];
                AssemblyTypePageScope.DisposeView(stub, 1325386);
                attribute.ReduceStub = stub;
                NodeSerializer settings = new NodeSerializer();
                settings.DeployDomain = VectorTypePageScope.PrintDrive(83649);
                settings.OpenVector = attribute;
                return new PluginSerializer(settings);
            }
        }

        /// <summary>
        /// Writes two elements individually, like ProcessVector.
        /// </summary>
        public static PluginSerializer ResolveResource
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1325419) != 0);
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1325423)];
                stub[AssemblyTypePageScope.ToggleSolution(1325427)] = AssemblyTypePageScope.OrderVector(1325431);
                stub[AssemblyTypePageScope.ToggleSolution(1325439)] = AssemblyTypePageScope.OrderVector(1325443);
                attribute.ReduceStub = stub;
                NodeSerializer settings = new NodeSerializer();
                settings.DeployDomain = VectorTypePageScope.PrintDrive(83678);
                settings.OpenVector = attribute;
                return new PluginSerializer(settings);
            }
        }

        /// <summary>
        /// DisposeView pattern again.
        /// </summary>
        public static PluginSerializer EnableNetwork
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1325451) != 0);
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1325455)];
                AssemblyTypePageScope.DisposeView(stub, 1325459);
                attribute.ReduceStub = stub;
                NodeSerializer settings = new NodeSerializer();
                settings.DeployDomain = VectorTypePageScope.PrintDrive(83707);
                settings.OpenVector = attribute;
                return new PluginSerializer(settings);
            }
        }

        /// <summary>
        /// Last DisposeView-based default, built the same way as the others on each access.
        /// </summary>
        public static PluginSerializer ShowOutline
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1325492) != 0);
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1325496)];
                AssemblyTypePageScope.DisposeView(stub, 1325500);
                attribute.ReduceStub = stub;
                NodeSerializer settings = new NodeSerializer();
                settings.DeployDomain = VectorTypePageScope.PrintDrive(83736);
                settings.OpenVector = attribute;
                return new PluginSerializer(settings);
            }
        }

        #endregion Public Properties
    }
}
