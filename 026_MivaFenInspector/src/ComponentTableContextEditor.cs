/*
 * Resolves types and static methods by reflection and compiles expression-tree delegates that call
 * them, exposing the results through this ComponentCollectionContextEditor subclass. Constructing
 * an instance first checks that a type is reachable, then builds a per-instance factory
 * (createTarget) and a shared static factory (rootUri). ExitAssistant turns a name into an object
 * through createTarget and wraps it in a PageTokenContextEditor, whose AttachNetwork calls that
 * object's instance methods through delegates built once on first use. ReduceDialog and
 * JoinEmulator hand out cached wrappers whose DelegateCache methods forward to rootUri.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;

namespace MivaFen.Inspector
{
	internal class ComponentTableContextEditor : ComponentCollectionContextEditor
	{
		#region Static

		static ComponentTableContextEditor()
		{
			aql = PaneManagerContextEditor.SaveLine(2964384) != 0;
		}

		public static bool aql { get; set; }

		/// <summary>
		/// With aql set, the answer depends on activeMessage finding its type in the loaded
		/// assemblies at each call; with aql cleared, no lookup happens and the SaveLine(2964288)
		/// value is returned.
		/// </summary>
		internal static bool lineAvailable()
		{
			if (aql)
			{
				return activeMessage() != null;
			}
			return PaneManagerContextEditor.SaveLine(2964288) != 0;
		}

		#endregion

		#region Constructors

		/// <summary>
		/// The availability check must come first, because lastPropStore dereferences the type from
		/// activeMessage. Each construction also reassigns the static rootUri, so every forwarding
		/// call uses the delegate built by the latest instance.
		/// </summary>
		public ComponentTableContextEditor()
		{
			if (!lineAvailable())
			{
				throw new SymbolFactoryContextEditor(IconConverterContextEditor.NavigateXmlFile(789607));
			}

			createTarget = lastPropStore();
			rootUri = managerInitialized();
		}

		#endregion

		#region Base methods

		/// <summary>
		/// Each call runs createTarget on the name and wraps the resulting object. The bound
		/// AttachNetwork method, not the wrapper, is what ImageResolverContextEditor receives.
		/// </summary>
		public override ImageResolverContextEditor ExitAssistant(string lineAvailable)
		{
			return new ImageResolverContextEditor(new PageTokenContextEditor(createTarget(lineAvailable)).AttachNetwork);
		}

		#endregion

		#region Virtual methods

		/// <summary>
		/// The wrapper is built on the first call and stored in DelegateCache.managerInitialized,
		/// and later calls from any instance return it. RebuildAddin reads rootUri when invoked,
		/// not when the wrapper was made.
		/// </summary>
		protected override DriveTypeContextEditor ReduceDialog()
		{
			return DelegateCache.managerInitialized
			       ?? (DelegateCache.managerInitialized =
			           new DriveTypeContextEditor(DelegateCache.lineAvailable.RebuildAddin));
		}

		/// <summary>
		/// Same first-use caching as ReduceDialog, stored in DelegateCache.activeMessage and
		/// reaching rootUri through ReplaceComponent.
		/// </summary>
		protected override DiskSetContextEditor JoinEmulator()
		{
			return DelegateCache.activeMessage
			       ?? (DelegateCache.activeMessage =
			           new DiskSetContextEditor(DelegateCache.lineAvailable.ReplaceComponent));
		}

		#endregion

		#region Private methods

		private readonly Func<string, object> createTarget;
		private static Func<string, object, bool, IDisposable> rootUri;

		/// <summary>
		/// Finds a public static (string, object, bool) method; Expression.Call with a null
		/// instance targets a static method. The compiled lambda is stored on a holder, and the
		/// holder's forwarding method is returned. Expression.Lambda throws unless the method's
		/// return type is assignable to IDisposable.
		/// </summary>
		private static Func<string, object, bool, IDisposable> managerInitialized()
		{
			var actionLoaderContextEditor = new ActionLoaderContextEditor();

			Type   type       = ComponentCollectionContextEditor.managerInitialized(IconConverterContextEditor.NavigateXmlFile(789373), new[] { IconConverterContextEditor.NavigateXmlFile(789426), IconConverterContextEditor.NavigateXmlFile(789441) });
			var    methodInfo = type.NavigateXmlFile(IconConverterContextEditor.NavigateXmlFile(789476), typeof(string), typeof(object), typeof(bool));

			ParameterExpression textValuePr = Expression.Parameter(typeof(string), IconConverterContextEditor.NavigateXmlFile(49862));
			ParameterExpression imageTempPr = Expression.Parameter(typeof(object), IconConverterContextEditor.NavigateXmlFile(14715));
			ParameterExpression versionPr   = Expression.Parameter(typeof(bool), IconConverterContextEditor.NavigateXmlFile(789501));
			var expressionAvailable = Expression.Call(null, methodInfo, textValuePr, imageTempPr, versionPr);

			actionLoaderContextEditor.target =
				Expression.Lambda<Func<string, object, bool, IDisposable>>(expressionAvailable, textValuePr, imageTempPr, versionPr).Compile();

			return actionLoaderContextEditor.lineAvailable;
		}

		private static Type activeMessage()
		{
			return ComponentCollectionContextEditor.lineAvailable(IconConverterContextEditor.NavigateXmlFile(789538), IconConverterContextEditor.NavigateXmlFile(789426));
		}

		/// <summary>
		/// Compiles a call to a static (string, object, bool) method returning object.
		/// WindowLayoutContextEditor fixes the first string and the bool, so a caller's string
		/// becomes the object argument: createTarget("X") runs method(fixedString, "X", fixedBool).
		/// </summary>
		private static Func<string, object> lastPropStore()
		{
			var windowLayoutContextEditor = new WindowLayoutContextEditor();

			Type   textValue1         = activeMessage();
			var    methodInfo  = textValue1.NavigateXmlFile(IconConverterContextEditor.NavigateXmlFile(789561), typeof(string), typeof(object), typeof(bool));

			ParameterExpression textValuePr = Expression.Parameter(typeof(string), IconConverterContextEditor.NavigateXmlFile(789582));
			ParameterExpression imageTempPr = Expression.Parameter(typeof(object), IconConverterContextEditor.NavigateXmlFile(14715));
			ParameterExpression versionPr   = Expression.Parameter(typeof(bool), IconConverterContextEditor.NavigateXmlFile(789501));
			var expressionAvailable = Expression.Call(null, methodInfo, textValuePr, imageTempPr, versionPr);

			windowLayoutContextEditor.target =
				Expression.Lambda<Func<string, object, bool, object>>(expressionAvailable, textValuePr, imageTempPr, versionPr).Compile();

			return windowLayoutContextEditor.lineAvailable;
		}

		#endregion Private methods

		#region Internal methods

		/// <summary>
		/// Wraps one target object and reaches its instance methods through static compiled
		/// delegates shared by every wrapper. These delegates take object arguments and cast
		/// inside.
		/// </summary>
		internal class PageTokenContextEditor
		{
			#region Static

			#region Fields

			private static object                   levelFallback;
			private static object                   levelOne;
			private static object                   levelTwo;
			private static object                   levelThree;
			private static object                   childVariable;
			private static object                   messageCollection;
			private static Func<object, object, bool>                 activeManager;
			private static Action<object, object, string, object[]>      addressAvailable;
			private static Action<object, object, Exception, string, object[]> lockMap;
			/// <summary>
			/// Exception caught during initialization, attached as the inner exception when
			/// AttachNetwork refuses to run.
			/// </summary>
			private static Exception                                  currentName;

			#endregion

			#region Initialization

			/// <summary>
			/// Runs at most once, through the Lazy in rootUri, parsing six enum members and
			/// compiling three delegates. Any exception is caught and stored. Fields set before a
			/// failure keep their values, but AttachNetwork never uses them because it checks the
			/// Lazy result first.
			/// </summary>
			private static bool lineAvailable()
			{
				try
				{
					Type hResultType = ComponentCollectionContextEditor.lineAvailable(IconConverterContextEditor.NavigateXmlFile(797870), IconConverterContextEditor.NavigateXmlFile(789426));
					if (hResultType == null)
					{
						throw new SymbolFactoryContextEditor(IconConverterContextEditor.NavigateXmlFile(797927));
					}

					levelFallback     = Enum.Parse(hResultType, IconConverterContextEditor.NavigateXmlFile(689572), PaneManagerContextEditor.SaveLine(2979214) != 0);

					levelOne          = Enum.Parse(hResultType, IconConverterContextEditor.NavigateXmlFile(789770), PaneManagerContextEditor.SaveLine(2979218) != 0);
					levelTwo          = Enum.Parse(hResultType, IconConverterContextEditor.NavigateXmlFile(797558), PaneManagerContextEditor.SaveLine(2979222) != 0);
					levelThree        = Enum.Parse(hResultType, IconConverterContextEditor.NavigateXmlFile(789732), PaneManagerContextEditor.SaveLine(2979226) != 0);
					childVariable     = Enum.Parse(hResultType, IconConverterContextEditor.NavigateXmlFile(789717), PaneManagerContextEditor.SaveLine(2979230) != 0);
					messageCollection = Enum.Parse(hResultType, IconConverterContextEditor.NavigateXmlFile(789755), PaneManagerContextEditor.SaveLine(2979234) != 0);

					Type exceptionType = ComponentCollectionContextEditor.lineAvailable(IconConverterContextEditor.NavigateXmlFile(798024), IconConverterContextEditor.NavigateXmlFile(789426));
					if (exceptionType == null)
						throw new SymbolFactoryContextEditor(IconConverterContextEditor.NavigateXmlFile(798055));

					Type   commandType   = exceptionType;
					var    exceptionMethodInfo   = commandType.NavigateXmlFile(IconConverterContextEditor.NavigateXmlFile(798126), hResultType);

					// Parameters are typed object and cast with Expression.Convert, so a value of
					// the wrong runtime type raises InvalidCastException when the delegate runs,
					// not when it compiles.
					ParameterExpression     temp      = Expression.Parameter(typeof(object));
					UnaryExpression         exception = Expression.Convert(temp, exceptionType);
					ParameterExpression     hResult   = Expression.Parameter(typeof(object));
					UnaryExpression         command   = Expression.Convert(hResult, hResultType);
					UnaryExpression         _exception    = exception;
					MethodInfo              _methodInfo   = exceptionMethodInfo;
					Expression[]            _arguments     = { command };
					MethodCallExpression requestResource = Expression.Call(_exception, _methodInfo, _arguments);

					activeManager = Expression.Lambda<Func<object, object, bool>>(
						requestResource, temp, hResult).Compile();

					Type   asyncException = exceptionType;
					// Two overloads share one name and differ only by parameters: this one takes
					// (level, string, object[]), and the next lookup inserts an Exception after
					// the level.
					var    methodInfo     = asyncException.NavigateXmlFile(IconConverterContextEditor.NavigateXmlFile(788885), hResultType, typeof(string), typeof(object[]));

					ParameterExpression valueName = Expression.Parameter(typeof(string));
					ParameterExpression obj       = Expression.Parameter(typeof(object[]));
					var  managerC   = Expression.Call(exception, methodInfo, command, valueName, obj);

					addressAvailable = Expression.Lambda<Action<object, object, string, object[]>>(managerC,    temp, hResult, valueName, obj).Compile();

					Type   type2 = exceptionType;
					var    ex    = type2.NavigateXmlFile(IconConverterContextEditor.NavigateXmlFile(788885), hResultType, typeof(Exception), typeof(string), typeof(object[]));

					ParameterExpression err  = Expression.Parameter(typeof(Exception));
					var  expr1 = Expression.Call(exception, ex, command, err, valueName, obj);

					lockMap = Expression.Lambda<Action<object, object, Exception, string, object[]>>(expr1,    temp, hResult, err, valueName, obj).Compile();
				}
				catch (Exception exn)
				{
					currentName            = exn;
					return PaneManagerContextEditor.SaveLine(2979366) != 0;
				}

				return PaneManagerContextEditor.SaveLine(2979370) != 0;
			}
			#endregion Initialization

			#endregion Static

			#region Fields

			private readonly object                          categoryEnabled;
			/// <summary>
			/// Static, so one initialization serves every wrapper, running at the first
			/// AttachNetwork call.
			/// </summary>
			private static readonly Lazy<bool>               rootUri = new Lazy<bool>(lineAvailable);

			#endregion

			#region Constructors

			internal PageTokenContextEditor(object lineAvailable)
			{
				categoryEnabled = lineAvailable;
			}

			#endregion

			#region  Base methods

			/// <summary>
			/// Throws SymbolFactoryContextEditor, carrying the stored exception, when the Lazy
			/// value is false. Without a message factory, the call only asks whether the target
			/// accepts the mapped level. Otherwise the factory is invoked only after that check
			/// passes, so rejected levels never build text. A non-null exception selects the
			/// overload that carries it.
			/// </summary>
			public bool AttachNetwork(TeltanexTableContextEditor lineAvailable, Func<string> managerInitialized, Exception activeMessage, params object[] lastPropStore)
			{
				if (!rootUri.Value)
					throw new SymbolFactoryContextEditor(IconConverterContextEditor.NavigateXmlFile(796903), currentName);

				var exception = PageTokenContextEditor.lastPropStore(lineAvailable);

				if (managerInitialized == null)
					return activeManager(categoryEnabled, exception);

				if (!activeManager(categoryEnabled, exception))
				{
					return PaneManagerContextEditor.SaveLine(2979374) != 0;
				}

				if (activeMessage != null)
					this.activeMessage(exception, managerInitialized, activeMessage, lastPropStore);
				else
					this.managerInitialized(exception, managerInitialized, lastPropStore);

				return PaneManagerContextEditor.SaveLine(2979378) != 0;
			}

			#endregion Base methods

			#region Private methods

			private void managerInitialized(object lineAvailable, Func<string> managerInitialized, object[] activeMessage)
			{
				addressAvailable(categoryEnabled, lineAvailable, managerInitialized(), activeMessage);
			}

			private void activeMessage(object lineAvailable, Func<string> managerInitialized, Exception activeMessage, object[] lastPropStore)
			{
				lockMap(categoryEnabled, lineAvailable, activeMessage, managerInitialized(), lastPropStore);
			}

			/// <summary>
			/// The pairs do not follow the field names: lastPropStore maps to messageCollection and
			/// childVariable to levelOne. Any unlisted value yields levelFallback.
			/// </summary>
			private static object lastPropStore(TeltanexTableContextEditor lineAvailable)
			{
				switch (lineAvailable)
				{
					case TeltanexTableContextEditor.messageCollection: return levelTwo;
					case TeltanexTableContextEditor.childVariable: return levelOne;
					case TeltanexTableContextEditor.lastPropStore: return messageCollection;
					case TeltanexTableContextEditor.activeMessage: return levelThree;
					case TeltanexTableContextEditor.lineAvailable: return childVariable;
				}
				return levelFallback;
			}
			#endregion Private methods
		}
		#endregion Internal methods

		#region Inner Classes

		[Serializable]
		private sealed class DelegateCache
		{
			public static readonly DelegateCache lineAvailable = new DelegateCache();
			public static DriveTypeContextEditor managerInitialized;
			public static DiskSetContextEditor activeMessage;

			public DelegateCache()
			{
			}

			/// <summary>
			/// Fixes the first string and the bool and passes the caller's string as the object
			/// argument. rootUri is set only in the outer constructor, so an instance must exist
			/// first.
			/// </summary>
			internal IDisposable RebuildAddin(string lineAvailable)
			{
				return rootUri(IconConverterContextEditor.NavigateXmlFile(788245), lineAvailable, PaneManagerContextEditor.SaveLine(2979382) != 0);
			}

			internal IDisposable ReplaceComponent(string lineAvailable, object managerInitialized, bool activeMessage)
			{
				return ComponentTableContextEditor.rootUri(lineAvailable, managerInitialized, activeMessage);
			}
		}

		private sealed class ActionLoaderContextEditor
		{
			public Func<string, object, bool, IDisposable> target;

			internal IDisposable lineAvailable(string lineAvailable, object managerInitialized, bool activeMessage)
			{
				return target(lineAvailable, managerInitialized, activeMessage);
			}
		}

		/// <summary>
		/// Narrows the three-argument compiled call to one string, supplying a fixed string and
		/// bool each time.
		/// </summary>
		private sealed class WindowLayoutContextEditor
		{
			public Func<string, object, bool, object> target;

			internal object lineAvailable(string lineAvailable)
			{
				return target(IconConverterContextEditor.NavigateXmlFile(798145), lineAvailable, PaneManagerContextEditor.SaveLine(2979386) != 0);
			}
		}

		#endregion Inner Classes
	}
}
