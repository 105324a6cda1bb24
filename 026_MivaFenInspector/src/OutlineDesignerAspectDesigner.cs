/*
 * Finds types by name at run time and compiles expression-tree delegates to static methods on them
 * that take (string, object, bool). It exposes these delegates through the base class's overrides.
 * The constructor throws unless firstContainer() reports the types as available, then builds both
 * factories. FormatPackage asks the node factory for an object and wraps it in
 * ConditionTreeAspectDesigner. It returns a delegate bound to that wrapper's UncheckEmulator. The
 * nested class lazily resolves an enum type and three instance methods on a second type. It then
 * maps each TemplateEventArgsAspectDesigner value to one parsed enum value, checks it on the node,
 * and calls a setter.
 */
using System;
using System.Linq.Expressions;

namespace MivaFen.Inspector
{
    internal class OutlineDesignerAspectDesigner : GroupServiceAspectDesigner
    {
        static OutlineDesignerAspectDesigner()
        {
            // aqf decides how firstContainer() checks availability, and its starting value comes
            // from HideSolution.
            aqf = PaneScopeAspectDesigner.HideSolution(2962823) != 0;
        }

        public OutlineDesignerAspectDesigner()
        {
            // The factories below use the looked-up type without a null check, so this check must
            // come first.
            if (!firstContainer()) throw new ControlManagerAspectDesigner(ImageOptionsAspectDesigner.BuildDomain(788513));
            nodeValueFactory = CreateNodeValueFactory();
            // loadInfoFactory is static, so each new instance recompiles it and replaces the
            // delegate shared by every instance. The lambdas in IncreaseDatabase and DeployProject
            // read the field when they run.
            loadInfoFactory = CreateLoadInfoFactory();
        }

        private readonly Func<string, object> nodeValueFactory;

        private static Func<string, object, bool, IDisposable> loadInfoFactory;

        public override TeltanexLoaderAspectDesigner FormatPackage(string firstContainer)
        {
            // The string given here goes in as the target method's object argument. The method's
            // string argument is a fixed one chosen in CreateNodeValueFactory.
            object outlineItem = nodeValueFactory.Invoke(firstContainer);
            ConditionTreeAspectDesigner teltanexLoaderDesigner = new ConditionTreeAspectDesigner(outlineItem);
            // The constructor takes the UncheckEmulator method group, so
            // TeltanexLoaderAspectDesigner is a delegate type bound to this one wrapper and its
            // node.
            return new TeltanexLoaderAspectDesigner(teltanexLoaderDesigner.UncheckEmulator);
        }

        public static bool aqf
        {
            get { return enabled; }
            set { enabled = value; }
        }

        protected override GroupServiceAspectDesigner.EmulatorScopeAspectDesigner IncreaseDatabase()
        {
            // A fixed string goes in as the first argument, the given path as the object argument,
            // and the flag is fixed by HideSolution.
            return new GroupServiceAspectDesigner.EmulatorScopeAspectDesigner(path => loadInfoFactory(ImageOptionsAspectDesigner.BuildDomain(787151), path, PaneScopeAspectDesigner.HideSolution(2977821) != 0));
        }

        protected override GroupServiceAspectDesigner.ToolboxSerializerAspectDesigner DeployProject()
        {
            // Forwards all three arguments unchanged.
            return new GroupServiceAspectDesigner.ToolboxSerializerAspectDesigner((path, value, flag) => loadInfoFactory(path, value, flag));
        }

        internal static bool firstContainer()
        {
            // When aqf is false, the answer is a fixed HideSolution result and no type lookup is
            // attempted.
            if (aqf) return GetNodeValueLoadInfoType() != null;
            else return PaneScopeAspectDesigner.HideSolution(2962727) != 0;
        }

        private static bool enabled;

        private static Type GetNodeValueLoadInfoType()
        {
            return GroupServiceAspectDesigner.firstContainer(ImageOptionsAspectDesigner.BuildDomain(788444), ImageOptionsAspectDesigner.BuildDomain(788332));
        }

        private static Func<string, object> CreateNodeValueFactory()
        {
            // BuildDomain returns null when no public method has exactly these parameter types.
            // Expression.Call then throws, and it also throws if the method is not static.
            var method = GetNodeValueLoadInfoType().BuildDomain(ImageOptionsAspectDesigner.BuildDomain(788467), typeof(string), typeof(object), typeof(bool));
            var pathParam = Expression.Parameter(typeof(string), ImageOptionsAspectDesigner.BuildDomain(788488));
            var valueParam = Expression.Parameter(typeof(object), ImageOptionsAspectDesigner.BuildDomain(14715));
            var flagParam = Expression.Parameter(typeof(bool), ImageOptionsAspectDesigner.BuildDomain(788407));
            var compiled = Expression.Lambda<Func<string, object, bool, object>>(
                  Expression.Call(null, method, new Expression[] { pathParam, valueParam, flagParam }),
                  pathParam, valueParam, flagParam)
                .Compile();
            // Only the object argument varies per call. The string and the bool are fixed when the
            // delegate is built.
            return value => compiled(ImageOptionsAspectDesigner.BuildDomain(797051), value, PaneScopeAspectDesigner.HideSolution(2977825) != 0);
        }

        private static Func<string, object, bool, IDisposable> CreateLoadInfoFactory()
        {
            Type loadNodeValue = GroupServiceAspectDesigner.activeAddress(ImageOptionsAspectDesigner.BuildDomain(788279), new string[] { ImageOptionsAspectDesigner.BuildDomain(788332), ImageOptionsAspectDesigner.BuildDomain(788347) });

            var method = loadNodeValue.BuildDomain(ImageOptionsAspectDesigner.BuildDomain(788382), typeof(string), typeof(object), typeof(bool));
            var pathParam = Expression.Parameter(typeof(string), ImageOptionsAspectDesigner.BuildDomain(49552));
            var valueParam = Expression.Parameter(typeof(object), ImageOptionsAspectDesigner.BuildDomain(14715));
            var flagParam = Expression.Parameter(typeof(bool), ImageOptionsAspectDesigner.BuildDomain(788407));
            // Expression.Lambda throws ArgumentException unless the method's return type can be
            // assigned to IDisposable by reference.
            var compiled = Expression.Lambda<Func<string, object, bool, IDisposable>>(
                  Expression.Call(null, method, pathParam, valueParam, flagParam),
                  pathParam, valueParam, flagParam)
                .Compile();
            return (path, value, flag) => compiled(path, value, flag);
        }

        internal class ConditionTreeAspectDesigner
        {
            private readonly object node;

            internal ConditionTreeAspectDesigner(object firstContainer)
            {
                node = firstContainer;
            }

            /// <summary>
            /// The returned bool is the node's answer for the mapped kind. A setter runs only when
            /// activeAddress is given and that answer is true.
            /// </summary>
            public bool UncheckEmulator(TemplateEventArgsAspectDesigner firstContainer, Func<string> activeAddress, Exception userDataDisposed, params object[] currentNode)
            {
                // The first call runs Initialize through the Lazy. A failure is cached, so every
                // later call throws again with the stored exception.
                if (!initialized.Value)
                    throw new ControlManagerAspectDesigner(ImageOptionsAspectDesigner.BuildDomain(795809), initializationError);

                object updateneditemsCellValueEventArgs = MapLoadType(firstContainer);

                // With no message callback this only queries. For example, a null activeAddress
                // returns the check result and sets nothing.
                if (activeAddress == null)
                    return hasLoadType(node, updateneditemsCellValueEventArgs);
                else if (!hasLoadType(node, updateneditemsCellValueEventArgs))
                    return false;

                // A non-null exception selects the setter overload that also takes an Exception.
                if (userDataDisposed != null) SetValueWithError(updateneditemsCellValueEventArgs, activeAddress, userDataDisposed, currentNode);
                else SetValue(updateneditemsCellValueEventArgs, activeAddress, currentNode);

                return true;
            }

            private void SetValue(object loadType, Func<string> message, object[] args)
            {
                setNodeValue(node, loadType, message(), args);
            }

            private void SetValueWithError(object loadType, Func<string> message, Exception error, object[] args)
            {
                setNodeValueWithError(node, loadType, error, message(), args);
            }

            /// <summary>
            /// Lazy runs Initialize at most once, thread-safely, and shares the result across all
            /// wrappers.
            /// </summary>
            private static readonly Lazy<bool> initialized = new Lazy<bool>(Initialize);

            private static bool Initialize()
            {
                try
                {
                    Type enumType = GroupServiceAspectDesigner.firstContainer(ImageOptionsAspectDesigner.BuildDomain(796776), ImageOptionsAspectDesigner.BuildDomain(788332));
                    if (enumType == null) throw new ControlManagerAspectDesigner(ImageOptionsAspectDesigner.BuildDomain(796833));
                    // Parsing ignores case. An unknown name throws and is caught below, leaving
                    // initialization failed.
                    defaultLoadType = Enum.Parse(enumType, ImageOptionsAspectDesigner.BuildDomain(689287), true);
                    secondLoadType = Enum.Parse(enumType, ImageOptionsAspectDesigner.BuildDomain(788676), true);
                    thirdLoadType = Enum.Parse(enumType, ImageOptionsAspectDesigner.BuildDomain(796464), true);
                    fourthLoadType = Enum.Parse(enumType, ImageOptionsAspectDesigner.BuildDomain(788638), true);
                    fifthLoadType = Enum.Parse(enumType, ImageOptionsAspectDesigner.BuildDomain(788623), true);
                    sixthLoadType = Enum.Parse(enumType, ImageOptionsAspectDesigner.BuildDomain(788661), true);

                    Type treeListNodeType = GroupServiceAspectDesigner.firstContainer(ImageOptionsAspectDesigner.BuildDomain(796930), ImageOptionsAspectDesigner.BuildDomain(788332));
                    if (treeListNodeType == null)
                        throw new ControlManagerAspectDesigner(ImageOptionsAspectDesigner.BuildDomain(796961));

                    Type declareType = treeListNodeType;
                    string d = ImageOptionsAspectDesigner.BuildDomain(797032);
                    Type[] norderserviceDesigner1 = new Type[] { enumType };
                    var mi = declareType.BuildDomain(d, norderserviceDesigner1);
                    var nodeParameter = Expression.Parameter(typeof(object));
                    // The compiled delegates cast the node and the enum value from object at call
                    // time. Arguments of the wrong runtime type throw InvalidCastException there.
                    var treeListNodeConvert = Expression.Convert(nodeParameter, treeListNodeType);
                    var enumParameter = Expression.Parameter(typeof(object));
                    var enumExpr = Expression.Convert(enumParameter, enumType);
                    var body = Expression.Call(treeListNodeConvert, mi, enumExpr);
                    hasLoadType = Expression.Lambda<Func<object, object, bool>>(body, nodeParameter, enumParameter).Compile();

                    Type normalServiceDesigner = treeListNodeType;
                    // Both setter overloads share one method name. They are told apart only by the
                    // parameter type arrays passed to BuildDomain.
                    string s = ImageOptionsAspectDesigner.BuildDomain(787791);
                    Type[] norderserviceDesigner = new Type[] { enumType, typeof(string), typeof(object[]) };
                    var setVirtualTreeNode = normalServiceDesigner.BuildDomain(s, norderserviceDesigner);
                    var PathParam = Expression.Parameter(typeof(string));
                    var dataParam = Expression.Parameter(typeof(object[]));
                    var body2 = Expression.Call(treeListNodeConvert, setVirtualTreeNode, enumExpr, PathParam, dataParam);
                    setNodeValue = Expression.Lambda<Action<object, object, string, object[]>>(body2, nodeParameter, enumParameter, PathParam, dataParam).Compile();

                    Type normalServiceDesigner1 = treeListNodeType;
                    string s1 = ImageOptionsAspectDesigner.BuildDomain(787791);
                    Type[] nordersservice1 = new Type[] { enumType, typeof(Exception), typeof(string), typeof(object[]) };
                    var setVirtualTreeNode1 = normalServiceDesigner1.BuildDomain(s1, nordersservice1);
                    var Excepparam = Expression.Parameter(typeof(Exception));
                    var body3 = Expression.Call(treeListNodeConvert, setVirtualTreeNode1, enumExpr, Excepparam, PathParam, dataParam);
                    setNodeValueWithError = Expression.Lambda<Action<object, object, Exception, string, object[]>>(body3, nodeParameter, enumParameter, Excepparam, PathParam, dataParam).Compile();
                }
                catch (Exception ex)
                {
                    // Any failure is kept for UncheckEmulator to report. Fields assigned before
                    // the failure keep their values.
                    initializationError = ex;
                    return false;
                }
                return true;
            }

            /// <summary>
            /// Five named kinds each map to their own parsed value, and any other kind falls back
            /// to defaultLoadType.
            /// </summary>
            private static object MapLoadType(TemplateEventArgsAspectDesigner kind)
            {
                switch (kind)
                {
                    case TemplateEventArgsAspectDesigner.queryHeader:
                        return thirdLoadType;
                    case TemplateEventArgsAspectDesigner.addressSet:
                        return secondLoadType;
                    case TemplateEventArgsAspectDesigner.currentNode:
                        return sixthLoadType;
                    case TemplateEventArgsAspectDesigner.userDataDisposed:
                        return fourthLoadType;
                    case TemplateEventArgsAspectDesigner.firstContainer:
                        return fifthLoadType;
                    default:
                        return defaultLoadType;
                }
            }

            private static object defaultLoadType;
            private static object secondLoadType;
            private static object thirdLoadType;
            private static object fourthLoadType;
            private static object fifthLoadType;
            private static object sixthLoadType;
            private static Func<object, object, bool> hasLoadType;
            private static Action<object, object, string, object[]> setNodeValue;
            private static Action<object, object, Exception, string, object[]> setNodeValueWithError;
            /// <summary>
            /// Null unless Initialize failed.
            /// </summary>
            private static Exception initializationError;
        }
    }
}
