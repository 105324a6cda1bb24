/*
 * Maps integer codes to strings and to a small integer kind per code, filled from another encoding
 * at construction or code by code through OpenIcon and ReplaceTextFile. FormatAssembly and
 * ClearAssistant test the kind, while ReduceAssistant returns the stored string as characters,
 * swapping single ligature characters for strings from EmulatorEventArgs.EditComponent. When built
 * from an ImageService, every later ReplaceTextFile stores kind 2 instead of the passed value. The
 * byte and character conversion overrides return -1, null or 0.
 */
namespace MivaFen.Mono
{
	internal class FileQueue : ToolboxInvoker
	{
		private System.Collections.Generic.Dictionary<int, int> lastVariable;
		private System.Collections.Generic.Dictionary<int, string> rootVersion;

		/// <summary>
		/// -1 means ReplaceTextFile stores the caller's kind; any other value replaces it.
		/// </summary>
		private int lineCollection = -1;

		internal FileQueue()
		{
			rootVersion = new System.Collections.Generic.Dictionary<int, string>();
			lastVariable = new System.Collections.Generic.Dictionary<int, int>();
		}

		internal FileQueue(MivaFen.Core.Encodings.PdfEncoding activeUserData) : this ()
		{
			// A BuilderSite source is copied for codes 0 through 255, each marked kind 1, and the
			// ImageService check is skipped.
			BuilderSite convertDevice = activeUserData as BuilderSite;
			if (convertDevice != null)
			{
				char[] automationPoint = null;
				for (int optionProperty = 0; optionProperty < 256; optionProperty++)
				{
					automationPoint = convertDevice.ReduceAssistant(optionProperty);
					rootVersion[optionProperty] = new string(automationPoint);
					lastVariable[optionProperty] = 1;
				}
				return;
			}
			if (activeUserData is ImageService)
			{
				lineCollection = 2;
			}
		}

		internal bool DisableStream
		{
			// True while no code has a string, e.g. after the parameterless constructor or when
			// built from an ImageService.
			get { return rootVersion.Count == 0; }
		}

		internal bool FormatAssembly(int activeUserData)
		{
			bool resolveManager = false;
            // A code with no kind entry is false even if it has a string; kind 1 is true without a
            // string, and any other kind needs one.
            if (lastVariable.ContainsKey(activeUserData))
			{
				if (lastVariable[activeUserData] == 1)
				{
					resolveManager = true;
				}
				else
				{
					resolveManager = rootVersion.ContainsKey(activeUserData);
				}
			}
			return resolveManager;
		}

		internal bool ClearAssistant(int activeUserData)
		{
			bool resolveManager = false;
            // True only for kind 2; a missing code is false.
            if (lastVariable.ContainsKey(activeUserData))
			{
				if (lastVariable[activeUserData] == 2)
				{
					resolveManager = true;
				}
			}
			return resolveManager;
		}

		internal void ReplaceTextFile(int activeUserData, int generatorHandle)
		{
			if (lineCollection == -1)
			{
				lastVariable[activeUserData] = generatorHandle;
			}
			else
			{
				lastVariable[activeUserData] = lineCollection;
			}
		}

		internal override void OpenIcon(int activeUserData, string generatorHandle)
		{
			rootVersion[activeUserData] = generatorHandle;
		}

		internal override int ToggleAspect(char activeUserData)
		{
			return -1;
		}

		internal override char[] ReduceAssistant(int activeUserData)
		{
			// An unmapped code yields an empty array.
			string resolveManager = "";
            if (rootVersion.ContainsKey(activeUserData))
			{
				resolveManager = rootVersion[activeUserData];
			}
			// Code 0 is blanked when its string equals the EditComponent(127024) value.
			if (activeUserData == 0)
			{
				if (resolveManager == EmulatorEventArgs.EditComponent(127024))
				{
					resolveManager = "";
				}
			}
			if (resolveManager != null)
			{
                // Only one-character strings are examined; longer strings and other single
                // characters pass through unchanged.
                switch (resolveManager.Length)
				{
					case 1:
					{
						switch (resolveManager[0])
						{
							case 'ﬀ':
								resolveManager = EmulatorEventArgs.EditComponent(499289);
								break;
							case 'ﬁ':
								resolveManager = EmulatorEventArgs.EditComponent(129310);
								break;
							case 'ﬂ':
								resolveManager = EmulatorEventArgs.EditComponent(129315);
								break;
							case 'ﬃ':
								resolveManager = EmulatorEventArgs.EditComponent(499294);
								break;
							case 'ﬄ':
								resolveManager = EmulatorEventArgs.EditComponent(499301);
								break;
							case 'ﬅ':
								resolveManager = EmulatorEventArgs.EditComponent(619815);
								break;
							case 'ﬆ':
								resolveManager = EmulatorEventArgs.EditComponent(499308);
								break;
						}
						break;
					}
				}
			}
			return resolveManager.ToCharArray();
		}

		internal override byte[] DisconnectDomain(string activeUserData)
		{
			return null;
		}

		internal override int DisconnectDomain(string activeUserData, byte[] generatorHandle, int filterList)
		{
			return 0;
		}

		internal override string OpenXmlFile(byte[] activeUserData, int generatorHandle, int filterList)
		{
			return null;
		}

	}

}
