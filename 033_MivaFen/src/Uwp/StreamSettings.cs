/*
 * Bundles a token, an attribute, a font and an integer with two pluggable strategy objects, and
 * forwards two lookups to them, passing itself as context. TextFileConverter and ToolboxDictionary
 * are base strategies whose default answer is false with zeroed outputs. Each has one subclass
 * that delegates to an AssemblyStream instance and another that delegates to static SolutionStream
 * methods. DisableToolbox uses the first strategy and yields two outputs, while JoinTextFile uses
 * the second, taking one extra input and yielding one output.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp;

internal class StreamSettings
{
	/// <summary>
	/// Base for the two-output lookup. Used as-is, it reports no result and sets both outputs to
	/// zero.
	/// </summary>
	internal class TextFileConverter
	{
		internal virtual bool DisconnectActivity(StreamSettings nameMap, int currentHandler, out int containerInstance, out int pathMap)
		{
			containerInstance = 0;
			pathMap = 0;
			return false;
		}
	}

	internal class SolutionInvoker : TextFileConverter
	{
		private AssemblyStream nameMap;

		internal SolutionInvoker(AssemblyStream nameMap)
		{
			this.nameMap = nameMap;
		}

		/// <summary>
		/// Routes the lookup to the AssemblyStream held since construction, passing the caller's
		/// settings through unchanged.
		/// </summary>
		internal override bool DisconnectActivity(StreamSettings nameMap, int currentHandler, out int containerInstance, out int pathMap)
		{
			return this.nameMap.HideDatabase(nameMap, currentHandler, out containerInstance, out pathMap);
		}
	}

	internal class AspectAttribute : TextFileConverter
	{
		internal AspectAttribute()
		{
		}

		/// <summary>
		/// Stateless variant that forwards to a static SolutionStream method instead of an
		/// instance.
		/// </summary>
		internal override bool DisconnectActivity(StreamSettings nameMap, int currentHandler, out int containerInstance, out int pathMap)
		{
			return SolutionStream.CopyStream(nameMap, currentHandler, out containerInstance, out pathMap);
		}
	}

	/// <summary>
	/// Base for the lookup that takes an extra integer input. By default it returns false with the
	/// output set to zero.
	/// </summary>
	internal class ToolboxDictionary
	{
		internal virtual bool DisconnectActivity(StreamSettings nameMap, int currentHandler, int containerInstance, out int pathMap)
		{
			pathMap = 0;
			return false;
		}
	}

	internal class PackageList : ToolboxDictionary
	{
		private AssemblyStream nameMap;

		internal PackageList(AssemblyStream nameMap)
		{
			this.nameMap = nameMap;
		}

		internal override bool DisconnectActivity(StreamSettings nameMap, int currentHandler, int containerInstance, out int pathMap)
		{
			return this.nameMap.DisableLine(nameMap, currentHandler, containerInstance, out pathMap);
		}
	}

	internal class ActionCollection : ToolboxDictionary
	{
		internal ActionCollection()
		{
		}

		internal override bool DisconnectActivity(StreamSettings nameMap, int currentHandler, int containerInstance, out int pathMap)
		{
			return SolutionStream.DisconnectGroup(nameMap, currentHandler, containerInstance, out pathMap);
		}
	}

	private AddinToken nameMap;

	private ToolbarAttribute currentHandler;

	private OtfFont containerInstance;

	private int pathMap;

	private TextFileConverter handlerList;

	private ToolboxDictionary timerList;

	internal AddinToken RebuildResource => nameMap;

	internal ToolbarAttribute ReplaceAspect => currentHandler;

	internal OtfFont LoadRegistry => containerInstance;

	internal int EditContext => pathMap;

	internal StreamSettings(AddinToken nameMap, ToolbarAttribute currentHandler, OtfFont containerInstance, int pathMap, TextFileConverter handlerList, ToolboxDictionary timerList)
	{
		this.nameMap = nameMap;
		this.currentHandler = currentHandler;
		this.containerInstance = containerInstance;
		this.pathMap = pathMap;
		this.handlerList = handlerList;
		this.timerList = timerList;
	}

	/// <summary>
	/// Forwards to whichever converter was passed to the constructor. A null converter there throws
	/// NullReferenceException here.
	/// </summary>
	internal bool DisableToolbox(int nameMap, out int currentHandler, out int containerInstance)
	{
		return handlerList.DisconnectActivity(this, nameMap, out currentHandler, out containerInstance);
	}

	internal bool JoinTextFile(int nameMap, int currentHandler, out int containerInstance)
	{
		return timerList.DisconnectActivity(this, nameMap, currentHandler, out containerInstance);
	}
}
