/*
 * Describes the properties of one run: a direction value, a CommandManager kind, a name, and a
 * TemplateDesigner value worked out once from the kind in the constructor. QueueEditor.SortPane
 * builds one of these per run, with an empty name.
 */
using System.Runtime.CompilerServices;
using MivaFen.Graphics.Text;

namespace MivaFen.Mono
{
	internal class DomainEditor
	{
		/// <summary>
		/// Set once by the constructor and read only through FormatActivity.
		/// </summary>
		private CommandManager kind;

		internal PluginInfo generatorHandle;

		private TemplateDesigner tagKind;

		internal string optionsToken;

		internal CommandManager FormatActivity
		{
			get
			{
				return kind;
			}
		}

		internal TemplateDesigner SearchTemplate
		{
			get
			{
				return tagKind;
			}
		}

		internal DomainEditor(PluginInfo direction, CommandManager kind, string name)
		{
			generatorHandle = direction;
			this.kind = kind;
			// Maps each listed kind to its own TemplateDesigner value. Any kind without a case,
			// CommandManager.generatorHandle among them, gets userDataInitialized. Neither kind
			// nor tagKind has a setter, so a different kind needs a new object.
			switch (kind)
			{
			case CommandManager.filterList:
				tagKind = TemplateDesigner.namesList;
				break;
			case CommandManager.handlerSet:
				tagKind = TemplateDesigner.uriMap;
				break;
			case CommandManager.rootVersion:
				tagKind = TemplateDesigner.nextQuery;
				break;
			case CommandManager.uriMap:
				tagKind = TemplateDesigner.wrapperEnabled;
				break;
			case CommandManager.lineCollection:
				tagKind = TemplateDesigner.containerInstance;
				break;
			case CommandManager.syncObjectCount:
				tagKind = TemplateDesigner.lastLock;
				break;
			case CommandManager.pathID:
				tagKind = TemplateDesigner.cancelList;
				break;
			case CommandManager.nextFont:
				tagKind = TemplateDesigner.nodeToken;
				break;
			case CommandManager.handlerInstance:
				tagKind = TemplateDesigner.containerSet;
				break;
			case CommandManager.optionsToken:
				tagKind = TemplateDesigner.sessionToken;
				break;
			case CommandManager.syncObjectSet:
				tagKind = TemplateDesigner.logList;
				break;
			case CommandManager.lastVariable:
				tagKind = TemplateDesigner.fontLength;
				break;
			case CommandManager.nextQuery:
				tagKind = TemplateDesigner.uri;
				break;
			case CommandManager.dataInitialized:
				tagKind = TemplateDesigner.versionHandle;
				break;
			case CommandManager.rootLog:
				tagKind = TemplateDesigner.sessionMap;
				break;
			case CommandManager.lastFont:
				tagKind = TemplateDesigner.syncObjectToken;
				break;
			default:
				tagKind = TemplateDesigner.userDataInitialized;
				break;
			}
			optionsToken = name;
		}
	}
}
