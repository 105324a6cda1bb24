/*
 * Holds the process-wide current VectorAttribute, from which ToolboxFactory instances and
 * disposable scopes are made. A value stored through logID takes precedence. Otherwise a default
 * is chosen once, by walking ajg and creating the entry whose probe first returns true. windowList
 * turns the chosen attribute into a PartitionDictionary, or returns the shared OutlineResolver
 * when there is none. The scope methods fall back to a no-op LineType the same way.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace MivaFen.Inspector
{
    internal static class TextFileHelper
    {
		#region Delegates

        internal delegate bool TeltanexStack();
        
        internal delegate VectorAttribute ResourceEventArgs();

        #endregion

        #region Static Fields

        /// <summary>
        /// Deferred, so ajg is already filled when RegisterResource first runs, even though this
        /// field is assigned before ajg in the static constructor.
        /// </summary>
        private static readonly Lazy<VectorAttribute> defaultAttribute;
        private static VectorAttribute currentAttribute;

        private static Action<VectorAttribute> attributeChanged;

        private static bool enabled;

        /// <summary>
        /// Probe and factory pairs, tried in list order; the first probe returning true decides the
        /// default.
        /// </summary>
        internal static readonly List<Tuple<TeltanexStack, ResourceEventArgs>> ajg;

        #endregion

        #region Constructors

        static TextFileHelper()
        {
            defaultAttribute = new Lazy<VectorAttribute>(RegisterResource);
            ajg = new List<Tuple<TeltanexStack, ResourceEventArgs>>
            {
                new Tuple<TeltanexStack, ResourceEventArgs>(ActionAttribute.logID, () => new ActionAttribute()),
                new Tuple<TeltanexStack, ResourceEventArgs>(AspectFactory.logID, () => new AspectFactory()),
                new Tuple<TeltanexStack, ResourceEventArgs>(ToolbarSettings.logID, () => new ToolbarSettings()),
                new Tuple<TeltanexStack, ResourceEventArgs>(ConfigInfo.logID, () => new ConfigInfo())
            };
            // Starting value of the enabled flag, from a lookup compared with zero.
            aoy = ConfigSetDomainLoader.ReplaceFile(2729544) != (0);
        }

        #region Static Methods

        /// <summary>
        /// Fallback factory for when no attribute exists; its DetachDirectory ignores all arguments
        /// and returns a fixed looked-up result.
        /// </summary>
        internal class OutlineResolver : ToolboxFactory {
            internal static readonly OutlineResolver logID = new OutlineResolver();

            public bool DetachDirectory(EditorDictionary logID, Func<string> firstContainer, Exception nodeInstance, params object[] valuesID) => ConfigSetDomainLoader.ReplaceFile(2744118) != (0);
        }

        /// <summary>
        /// Stores the attribute, then notifies the callback set through as_. A null value makes the
        /// getters fall back to the default again.
        /// </summary>
        public static void logID(VectorAttribute logID)
        {
            currentAttribute = logID;
            ClearFile();
        }

        public static bool aoy {
            get => enabled;
            set => enabled = value;
        }

		#endregion

        #region Events

        /// <summary>
        /// Setter only: a new callback replaces the previous one and is invoked at once with the
        /// current attribute, which may be null.
        /// </summary>
        internal static Action<VectorAttribute> as_ {
            set {
                attributeChanged = value;
                ClearFile();
            }
        }

        #endregion

        #region Properties

        internal static VectorAttribute at_ {
            get => currentAttribute;
        }

        #endregion
        internal static ToolboxFactory firstContainer<logID>() => valuesID(typeof(logID), TextFileTokenDomainLoader.CloneDialog(706757));

        /// <summary>
        /// NoInlining keeps this method's own frame, so the looked-up stack depth counts from here.
        /// The declaring type of that frame's method supplies the name.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static ToolboxFactory nodeInstance() => valuesID(new StackFrame(ConfigSetDomainLoader.ReplaceFile(2729536), true).GetMethod().DeclaringType);

        /// <summary>
        /// A null type falls back to firstContainer, which defaults to the text System.Object.
        /// </summary>
        internal static ToolboxFactory valuesID(Type logID,string firstContainer = "System.Object") => windowList(logID?.ToString() ?? firstContainer);

        internal static ToolboxFactory windowList(string logID) {
            var attribute = at_ ?? DisableAction();
            // The () => aoy lambda reads the flag on every call, so later changes to aoy reach
            // dictionaries already handed out.
            if (attribute != null)
                return new PartitionDictionary(attribute.UnregisterComponent(logID), () => aoy);
            return OutlineResolver.logID;
        }

        internal static IDisposable CopyDeployment(string logID) {
            var attribute = at_ ?? DisableAction();
            return attribute != null ? attribute.DisconnectConnection(logID) : new LineType(() => { });
        }

        internal static IDisposable DetachDirectory(string logID, object firstContainer, bool nodeInstance=false) {
            var attribute = at_ ?? DisableAction();
            return attribute!=null?attribute.ToggleNetwork(logID,firstContainer,nodeInstance):new LineType(() => { });
        }

        private static void ClearFile() {
            attributeChanged?.Invoke(currentAttribute);
        }

        /// <summary>
        /// RegisterResource runs at most once; a null result is cached too, so the probes are not
        /// retried.
        /// </summary>
        internal static VectorAttribute DisableAction() => defaultAttribute.Value;

        /// <summary>
        /// A probe or factory exception is written to the console with the assembly name, and the
        /// method returns null, as it also does when no probe matches.
        /// </summary>
        internal static VectorAttribute RegisterResource() {
            try {
                foreach (var entry in ajg) {
                    if (entry.Item1()) return entry.Item2();
                }
            } catch (Exception e) {
                Console.WriteLine(TextFileTokenDomainLoader.CloneDialog(706784), typeof(TextFileHelper).Assembly.FullName, e);
            }
            return null;
        }

        #endregion
    }
}
