using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
	/// <summary>
	/// Contextual feature table.
	/// </summary>
	internal class ControlSerializer : DeviceScope
	{
		/// <summary>
		/// Set of contextual feature tables.
		/// </summary>
		OptionsQueue[] rootNode;
		internal ControlSerializer()
		{

		}
		/// <summary>
		/// Set of contextual feature tables.
		/// </summary>
		internal OptionsQueue[] SortControl { get { return rootNode; } }
		/// <summary>
		/// Gets in memory representation of the table.
		/// </summary>
		/// <param name="codeEnabled">Instance of a Stream that points the position to the table's beginning and supports reading and seeking.</param>
		/// <param name="checkExtension">Length used only for validation; zero skips the validation, otherwise the length in bytes of the entire table.</param>
		/// <param name="pdfStream">Parsing state.</param>
		/// <returns>Returns in memory representation of the table.</returns>
		internal static ControlSerializer PublishMenuItem(Stream codeEnabled, int checkExtension, PluginInvoker pdfStream)
		{
			long widgetBehavior = codeEnabled.Position;
			ControlSerializer screenFactor = new ControlSerializer();
			// Zero skips the length check, and IsValid is left unchanged.
			if (checkExtension > 0)
				screenFactor.IsValid = widgetBehavior + checkExtension <= codeEnabled.Length;
			DeviceScope.ReplaceFile(screenFactor, codeEnabled);
			ushort uuidImage = 0;
			screenFactor.rootNode = new OptionsQueue[screenFactor.logCount.Length];
			for (int customIcon = 0; customIcon < screenFactor.logCount.Length; ++customIcon)
			{
				long boardSprite = codeEnabled.Seek(widgetBehavior + screenFactor.logCount[customIcon], SeekOrigin.Begin);
				switch (screenFactor.nodeEnabled)
				{
					case 1:
						screenFactor.rootNode[customIcon] = ViewDictionary.PublishMenuItem(codeEnabled);
						break;
					case 2:
						screenFactor.rootNode[customIcon] = ConditionProvider.PublishMenuItem(codeEnabled);
						break;
					case 3:
						screenFactor.rootNode[customIcon] = MenuItemContext.PublishMenuItem(codeEnabled);
						break;
					case 4:
						screenFactor.rootNode[customIcon] = DirectoryOptions.PublishMenuItem(codeEnabled);
						break;
					case 5:
						screenFactor.rootNode[customIcon] = EditorContext.PublishMenuItem(codeEnabled);
						break;
					case 6:
						screenFactor.rootNode[customIcon] = OptionsDictionary.PublishMenuItem(codeEnabled);
						break;
					case 7:
						// Types 7 and 8 are parsed here without the lookup list, which the type 6
						// branch of TemplateScope supplies.
						screenFactor.rootNode[customIcon] = DomainManager.PublishMenuItem(codeEnabled, null);
						break;
					case 8:
						screenFactor.rootNode[customIcon] = DeploymentType.PublishMenuItem(codeEnabled, null);
						break;
					case 9:
						screenFactor.rootNode[customIcon] = ComponentService.PublishMenuItem(codeEnabled, pdfStream, out uuidImage);
						break;
				}
				// An unknown type code leaves this entry null, so the assignment throws.
				screenFactor.rootNode[customIcon].DisablePage = (screenFactor.nodeEnabled == 9) ? uuidImage : screenFactor.nodeEnabled;
			}
			return screenFactor;
		}
		internal override bool GenerateRegistry()
		{
			// This table never reports the reverse-chaining case that TemplateScope checks.
			return false;
		}

		/// <summary>
		/// Checks whether glyph is after end of the glyph class progression chain definition.
		/// </summary>
		/// <param name="lockNode">Glyph index to examine.</param>
		/// <returns>True if the specified glyph index is after the end of the chain, false otherwise.</returns>
		internal override bool DisconnectEmulator(int lockNode)
		{
			bool environmentCheck = false;
			for (int uuidUrl = 0; uuidUrl < rootNode.Length; ++uuidUrl)
			{
				environmentCheck = rootNode[uuidUrl].DisconnectEmulator(lockNode);
				if (environmentCheck)
					break;
			}
			return environmentCheck;
		}
		public override string ToString()
		{
			return SolutionQueue.TestLine(0x2007D);
		}
	}
}
