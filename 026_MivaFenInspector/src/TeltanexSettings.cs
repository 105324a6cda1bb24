/*
 * Wraps one AddinHelper dictionary as a settings object whose name, visibility state and three
 * usage states are read from and written to entries of that dictionary. The three usage properties
 * share one pattern. A nested dictionary under SelectionLoader.variableInstance holds one
 * sub-dictionary per usage, and its state string maps ON to managerInitialized and OFF to
 * activeMessage. A missing dictionary or an unrecognized string yields the enum's lineAvailable
 * value. Only ToggleDatabase is kept in a field rather than in the dictionary.
 */
using System;

namespace MivaFen.Inspector;

public class TeltanexSettings : GroupAttribute
{
	private bool toggled;

	public string ReplaceComponent
	{
		get
		{
			return lineAvailable.CleanPackage(ResourceStrings.PdfOptionalContentGroup_Name_Key, null);
		}
		set
		{
			// An empty name is rejected like a null one; a valid name is stored wrapped in a new
			// BuilderResolver.
			if (string.IsNullOrEmpty(value))
			{
				throw new ArgumentNullException(ResourceStrings.ArgumentNull_OptionalContentGroupName);
			}
			lineAvailable[SelectionLoader.variableList] = new BuilderResolver(value);
		}
	}

	public AspectScope AttachDrive
	{
		get
		{
			AspectScope result = AspectScope.activeMessage;
			// The state string is compared with the ON and OFF resource strings, and any other
			// string gives activeMessage.
			string state = lineAvailable.CleanPackage(ViewTree.lineAvailable, "");
			if (state == ResourceStrings.PdfOptionalContentVisibilityState_ON)
			{
				result = AspectScope.lineAvailable;
			}
			else if (state == ResourceStrings.PdfOptionalContentVisibilityState_OFF)
			{
				result = AspectScope.managerInitialized;
			}
			return result;
		}
		set
		{
			// Values other than the three listed leave the stored state unchanged.
			switch (value)
			{
			case AspectScope.lineAvailable:
				lineAvailable[ViewTree.lineAvailable] = SelectionLoader.parentLock;
				break;
			case AspectScope.managerInitialized:
				lineAvailable[ViewTree.lineAvailable] = SelectionLoader.idDisposed;
				break;
			case AspectScope.activeMessage:
				lineAvailable[ViewTree.lineAvailable] = SelectionLoader.activeNode;
				break;
			}
		}
	}

	public bool ToggleDatabase
	{
		get
		{
			return toggled;
		}
		set
		{
			toggled = value;
		}
	}

	public ConnectionList EditConfig
	{
		get
		{
			// With no variableInstance dictionary, or no sub-dictionary under optionsHandle, the
			// result stays lineAvailable.
			ConnectionList result = ConnectionList.lineAvailable;
			if (lineAvailable[SelectionLoader.variableInstance] is AddinHelper usage)
			{
				AddinHelper export = usage[SelectionLoader.optionsHandle] as AddinHelper;
				if (export != null)
				{
					string state = export.CleanPackage(ResourceStrings.PdfOptionalContentGroup_ExportState, "");
					if (state == ResourceStrings.PdfOptionalContentVisibilityState_ON)
					{
						result = ConnectionList.managerInitialized;
					}
					else if (state == ResourceStrings.PdfOptionalContentVisibilityState_OFF)
					{
						result = ConnectionList.activeMessage;
					}
				}
			}
			return result;
		}
		set
		{
			// Assigning the current value does nothing. So usage is never null when lineAvailable
			// is assigned here, because a current value other than lineAvailable can only come
			// from an existing usage dictionary.
			if (value != EditConfig)
			{
				AddinHelper usage = lineAvailable[SelectionLoader.variableInstance] as AddinHelper;
				// The usage dictionary is created on demand, and only for managerInitialized or
				// activeMessage.
				if (usage == null && (value == ConnectionList.managerInitialized || value == ConnectionList.activeMessage))
				{
					usage = new AddinHelper();
					lineAvailable[SelectionLoader.variableInstance] = usage;
				}
				if (value == ConnectionList.lineAvailable)
				{
					// lineAvailable removes the export entry by storing null instead of writing a
					// state.
					usage[SelectionLoader.optionsHandle] = null;
					return;
				}
				AddinHelper export = usage[SelectionLoader.optionsHandle] as AddinHelper;
				if (export == null)
				{
					export = new AddinHelper();
					usage[SelectionLoader.optionsHandle] = export;
				}
				// managerInitialized is stored as SelectionLoader.parentLock, the same value
				// AttachDrive writes for AspectScope.lineAvailable; activeMessage is stored as
				// SelectionLoader.idDisposed.
				export[SelectionLoader.optionsHeader] = ((value == ConnectionList.managerInitialized) ? SelectionLoader.parentLock : SelectionLoader.idDisposed);
			}
		}
	}

	public ImageType RemoveProcess
	{
		get
		{
			ImageType result = ImageType.lineAvailable;
			if (lineAvailable[SelectionLoader.variableInstance] is AddinHelper usage)
			{
				AddinHelper print = usage[SelectionLoader.cancelCollection] as AddinHelper;
				if (print != null)
				{
					string state = print.CleanPackage(ResourceStrings.PdfOptionalContentGroup_PrintState, "");
					if (state == ResourceStrings.PdfOptionalContentVisibilityState_ON)
					{
						result = ImageType.managerInitialized;
					}
					else if (state == ResourceStrings.PdfOptionalContentVisibilityState_OFF)
					{
						result = ImageType.activeMessage;
					}
				}
			}
			return result;
		}
		set
		{
			// Same pattern as EditConfig, applied to the sub-dictionary under
			// SelectionLoader.cancelCollection with its state under cancelHeader.
			if (value != RemoveProcess)
			{
				AddinHelper usage = lineAvailable[SelectionLoader.variableInstance] as AddinHelper;
				if (usage == null && (value == ImageType.managerInitialized || value == ImageType.activeMessage))
				{
					usage = new AddinHelper();
					lineAvailable[SelectionLoader.variableInstance] = usage;
				}
				if (value == ImageType.lineAvailable)
				{
					usage[SelectionLoader.cancelCollection] = null;
					return;
				}
				AddinHelper print = usage[SelectionLoader.cancelCollection] as AddinHelper;
				if (print == null)
				{
					print = new AddinHelper();
					usage[SelectionLoader.cancelCollection] = print;
				}
				print[SelectionLoader.cancelHeader] = ((value == ImageType.managerInitialized) ? SelectionLoader.parentLock : SelectionLoader.idDisposed);
			}
		}
	}

	public LineEventArgs DisposeMethod
	{
		get
		{
			LineEventArgs result = LineEventArgs.lineAvailable;
			if (lineAvailable[SelectionLoader.variableInstance] is AddinHelper usage)
			{
				AddinHelper view = usage[SelectionLoader.versionSet] as AddinHelper;
				if (view != null)
				{
					string state = view.CleanPackage(ResourceStrings.PdfOptionalContentGroup_ViewState, "");
					if (state == ResourceStrings.PdfOptionalContentVisibilityState_ON)
					{
						result = LineEventArgs.managerInitialized;
					}
					else if (state == ResourceStrings.PdfOptionalContentVisibilityState_OFF)
					{
						result = LineEventArgs.activeMessage;
					}
				}
			}
			return result;
		}
		set
		{
			// Same pattern again for the sub-dictionary under SelectionLoader.versionSet, with its
			// state under variablePosition.
			if (value != DisposeMethod)
			{
				AddinHelper usage = lineAvailable[SelectionLoader.variableInstance] as AddinHelper;
				if (usage == null && (value == LineEventArgs.managerInitialized || value == LineEventArgs.activeMessage))
				{
					usage = new AddinHelper();
					lineAvailable[SelectionLoader.variableInstance] = usage;
				}
				if (value == LineEventArgs.lineAvailable)
				{
					usage[SelectionLoader.versionSet] = null;
					return;
				}
				AddinHelper view = usage[SelectionLoader.versionSet] as AddinHelper;
				if (view == null)
				{
					view = new AddinHelper();
					usage[SelectionLoader.versionSet] = view;
				}
				view[SelectionLoader.variablePosition] = ((value == LineEventArgs.managerInitialized) ? SelectionLoader.parentLock : SelectionLoader.idDisposed);
			}
		}
	}

	public TeltanexSettings()
	{
		// A new instance starts with categoryHandle set, the AspectScope.lineAvailable visibility
		// state and ToggleDatabase false, all written into the AspectStack created by the base
		// constructor.
		lineAvailable[SelectionLoader.categoryHandle] = SelectionLoader.handlerAvailable;
		AttachDrive = AspectScope.lineAvailable;
		toggled = false;
	}

	internal TeltanexSettings(AddinHelper lineAvailable)
	{
		// Replaces the base constructor's new AspectStack with the given dictionary and leaves
		// that dictionary's entries as they are.
		this.lineAvailable = lineAvailable;
	}
}
