/*
 * Converts image data to four output bytes per pixel and returns it in a WindowType.
 * DisableAssistant converts a ControlAttribute's ExtractTemplate values in place, or rebuilds any
 * other source through AddAssembly. After either branch it converts a SolutionList held under
 * addressPosition in the childOptions AddinHelper, using CopyMethod. AddAssembly and CopyMethod
 * share activeMessage as scratch space, one after the other.
 */
namespace MivaFen.Inspector
{
	using System.Collections.Generic;

	/// <summary>
	/// Обработчик встроенных изображений.
	/// </summary>
	public class SolutionService : WindowResolver
	{
		private List<SolutionOptions> lineAvailable;

		private List<SolutionOptions> managerInitialized;

		/// <summary>
		/// Выходной массив.
		/// </summary>
		private double[] activeMessage;

		private Dictionary<TextFileStack, Dictionary<DriveLoader, SolutionOptions>> lastPropStore;

		/// <summary>
		/// Set in the constructor from whether SaveLine(20985) is non-zero.
		/// </summary>
		private bool childVariable;

		/// <summary>
		/// Инициализирует класс.
		/// </summary>
		public SolutionService()
		{
			// добавляем конвертеры
			this.lineAvailable = new List<SolutionOptions>();
			this.lineAvailable.Add(new DialogDictionary());

			this.managerInitialized = new List<SolutionOptions>();
			this.managerInitialized.Add(new DialogDictionary());

			this.lastPropStore = new Dictionary<TextFileStack, Dictionary<DriveLoader, SolutionOptions>>();

			// AddAssembly and CopyMethod have the source's CopyMethod write into this buffer and
			// then read fixed indices from it.
			this.activeMessage = new double[PaneManagerContextEditor.SaveLine(20981)];
			this.childVariable = PaneManagerContextEditor.SaveLine(20985) != 0;
		}

		protected override void JoinEmulator()
		{
			AddinHelper PanelValuesImageEncoderords = FreeView.ClearResource[SelectionLoader.previousKeywords] as AddinHelper;
		}

		/// <summary>
		/// Конвертирует изображение.
		/// </summary>
		private WindowType DisableAssistant(WindowType lineAvailable, SolutionOptions managerInitialized, bool activeMessage)
		{
			// The as cast yields null for a missing entry or a different type, which skips the
			// SolutionList step below.
			AddinHelper UpdateNavigationPanelors = lineAvailable[SelectionLoader.childOptions] as AddinHelper;

			if ((int)managerInitialized.ResolveNetwork == PaneManagerContextEditor.SaveLine(20465))
			{
				ControlAttribute SuccessAssemblyWinder = managerInitialized as ControlAttribute;
				// For the first kind, the result is whether SaveLine(20481) is non-zero. Otherwise
				// it is whether the kind-equals-20473 test, as 0 or 1, equals SaveLine(20477).
				if (((int)SuccessAssemblyWinder.IncreaseDockingPane.DisableAssistant == PaneManagerContextEditor.SaveLine(20469) ? PaneManagerContextEditor.SaveLine(20481) : (((int)SuccessAssemblyWinder.IncreaseDockingPane.DisableAssistant == PaneManagerContextEditor.SaveLine(20473) ? 1 : 0) == PaneManagerContextEditor.SaveLine(20477) ? 1 : 0)) != 0)
				{
					SuccessAssemblyWinder.OrderComponent();
					double[] graster = SuccessAssemblyWinder.ExtractTemplate;
					// Integer division drops incomplete trailing groups of values.
					int error_DiffuseColor = graster.Length / PaneManagerContextEditor.SaveLine(20485);
					double[] YDistancealue = new double[PaneManagerContextEditor.SaveLine(20489)];
					byte[] StringBldering = new byte[error_DiffuseColor * PaneManagerContextEditor.SaveLine(20493)];

					for (int AddAssemblythern = PaneManagerContextEditor.SaveLine(20497); AddAssemblythern < error_DiffuseColor; AddAssemblythern += PaneManagerContextEditor.SaveLine(20645))
					{
						// Three values of the group go in. Four values come out into
						// YDistancealue, and each becomes one output byte below.
						BitmapEditor.NavigateXmlFile(graster[PaneManagerContextEditor.SaveLine(20501) * AddAssemblythern], graster[PaneManagerContextEditor.SaveLine(20505) * AddAssemblythern + PaneManagerContextEditor.SaveLine(20509)], graster[PaneManagerContextEditor.SaveLine(20513) * AddAssemblythern + PaneManagerContextEditor.SaveLine(20517)], out YDistancealue[PaneManagerContextEditor.SaveLine(20521)], out YDistancealue[PaneManagerContextEditor.SaveLine(20525)], out YDistancealue[PaneManagerContextEditor.SaveLine(20529)], out YDistancealue[PaneManagerContextEditor.SaveLine(20533)]);
						// Each value is scaled and offset before the cast to byte, which drops the
						// fraction.
						StringBldering[PaneManagerContextEditor.SaveLine(20537) * AddAssemblythern] = (byte)(YDistancealue[PaneManagerContextEditor.SaveLine(20541)] * PaneManagerContextEditor.AttachDrive(20545) + PaneManagerContextEditor.AttachDrive(20553));
						StringBldering[PaneManagerContextEditor.SaveLine(20561) * AddAssemblythern + PaneManagerContextEditor.SaveLine(20565)] = (byte)(YDistancealue[PaneManagerContextEditor.SaveLine(20569)] * PaneManagerContextEditor.AttachDrive(20573) + PaneManagerContextEditor.AttachDrive(20581));
						StringBldering[PaneManagerContextEditor.SaveLine(20589) * AddAssemblythern + PaneManagerContextEditor.SaveLine(20593)] = (byte)(YDistancealue[PaneManagerContextEditor.SaveLine(20597)] * PaneManagerContextEditor.AttachDrive(20601) + PaneManagerContextEditor.AttachDrive(20609));
						StringBldering[PaneManagerContextEditor.SaveLine(20617) * AddAssemblythern + PaneManagerContextEditor.SaveLine(20621)] = (byte)(YDistancealue[PaneManagerContextEditor.SaveLine(20625)] * PaneManagerContextEditor.AttachDrive(20629) + PaneManagerContextEditor.AttachDrive(20637));
					}

					// The ControlAttribute is changed in place: a StubSite replaces
					// IncreaseDockingPane, and the new bytes go into NavigateAssembly.
					SuccessAssemblyWinder.IncreaseDockingPane = new StubSite();
					SuccessAssemblyWinder.NavigateAssembly = StringBldering;
				}
			}
			else
			{
				StubDictionary LoadMessage = AddinLoader.OrderPartition(lineAvailable);
				lineAvailable = AddAssembly(LoadMessage, activeMessage);
				// Only this branch replaces lineAvailable, so only here must the childOptions
				// entry be copied onto the new object.
				lineAvailable[SelectionLoader.childOptions] = UpdateNavigationPanelors;
			}

			if (UpdateNavigationPanelors != null)
			{
				SolutionList OptionsInfos = UpdateNavigationPanelors[SelectionLoader.addressPosition] as SolutionList;
				if (OptionsInfos != null)
				{
					// Writes into the AddinHelper object itself, so the change is visible through
					// lineAvailable's childOptions entry.
					UpdateNavigationPanelors[SelectionLoader.addressPosition] = this.CopyMethod(OptionsInfos, managerInitialized);
				}
			}

			return lineAvailable;
		}

		/// <summary>
		/// Конвертирует изображение.
		/// </summary>
		private WindowType AddAssembly(StubDictionary lineAvailable, bool managerInitialized)
		{
			// Aliases addressAvailable: each pixel is read into it and its four output bytes are
			// written over it before the next Read.
			byte[] CopyMethodyte = this.addressAvailable;
			DirectoryContext AddAssemblyeamProvider = new DirectoryContext();
			int CopyMethodyte2 = lineAvailable.ResolveNetwork.SelectMenuItem;
			if (lineAvailable.DetachRegistry == PaneManagerContextEditor.SaveLine(20649))
			{
				double[] CopyMethodyte3 = new double[CopyMethodyte2];
				double[] XDistancealue = new double[PaneManagerContextEditor.SaveLine(20653)];
				// A short read, including a partial final pixel, ends the loop.
				while (lineAvailable.DetachVector.Read(this.addressAvailable, PaneManagerContextEditor.SaveLine(20869), CopyMethodyte2) == CopyMethodyte2)
				{
					for (int CopyMethododth = PaneManagerContextEditor.SaveLine(20657); CopyMethododth < CopyMethodyte2; CopyMethododth += PaneManagerContextEditor.SaveLine(20669))
					{
						CopyMethodyte3[CopyMethododth] = CopyMethodyte[CopyMethododth] / PaneManagerContextEditor.AttachDrive(20661);
					}

					lineAvailable.ResolveNetwork.CopyMethod(CopyMethodyte3, PaneManagerContextEditor.SaveLine(20673), this.activeMessage, PaneManagerContextEditor.SaveLine(20677));
					// Three cases fill XDistancealue. NavigateXmlFile can fill it from three
					// activeMessage entries. The leading activeMessage entries can be copied,
					// which needs activeMessage to be at least as long as XDistancealue. Or three
					// entries get a constant and one gets a constant minus an activeMessage entry.
					// If no case matches, the values from the previous pixel remain, and the first
					// pixel sees zeros.
					if ((int)lineAvailable.ResolveNetwork.DisableAssistant == PaneManagerContextEditor.SaveLine(20681))
					{
						BitmapEditor.NavigateXmlFile(this.activeMessage[PaneManagerContextEditor.SaveLine(20685)], this.activeMessage[PaneManagerContextEditor.SaveLine(20689)], this.activeMessage[PaneManagerContextEditor.SaveLine(20693)], out XDistancealue[PaneManagerContextEditor.SaveLine(20697)], out XDistancealue[PaneManagerContextEditor.SaveLine(20701)], out XDistancealue[PaneManagerContextEditor.SaveLine(20705)], out XDistancealue[PaneManagerContextEditor.SaveLine(20709)]);
					}
					else if ((int)lineAvailable.ResolveNetwork.DisableAssistant == PaneManagerContextEditor.SaveLine(20713))
					{
						int PaneManagerContextEditoron = PaneManagerContextEditor.SaveLine(20717);
						for (; PaneManagerContextEditoron < XDistancealue.Length; PaneManagerContextEditoron += PaneManagerContextEditor.SaveLine(20721))
						{
							XDistancealue[PaneManagerContextEditoron] = this.activeMessage[PaneManagerContextEditoron];
						}
					}
					else if ((int)lineAvailable.ResolveNetwork.DisableAssistant == PaneManagerContextEditor.SaveLine(20725))
					{
						XDistancealue[PaneManagerContextEditor.SaveLine(20729)] = XDistancealue[PaneManagerContextEditor.SaveLine(20733)] = XDistancealue[PaneManagerContextEditor.SaveLine(20737)] = PaneManagerContextEditor.AttachDrive(20741);
						XDistancealue[PaneManagerContextEditor.SaveLine(20749)] = PaneManagerContextEditor.AttachDrive(20753) - this.activeMessage[PaneManagerContextEditor.SaveLine(20761)];
					}

					// Each value is scaled and offset into the shared buffer, then the slice is
					// written to the output.
					CopyMethodyte[PaneManagerContextEditor.SaveLine(20765)] = (byte)(XDistancealue[PaneManagerContextEditor.SaveLine(20769)] * PaneManagerContextEditor.AttachDrive(20773) + PaneManagerContextEditor.AttachDrive(20781));
					CopyMethodyte[PaneManagerContextEditor.SaveLine(20789)] = (byte)(XDistancealue[PaneManagerContextEditor.SaveLine(20793)] * PaneManagerContextEditor.AttachDrive(20797) + PaneManagerContextEditor.AttachDrive(20805));
					CopyMethodyte[PaneManagerContextEditor.SaveLine(20813)] = (byte)(XDistancealue[PaneManagerContextEditor.SaveLine(20817)] * PaneManagerContextEditor.AttachDrive(20821) + PaneManagerContextEditor.AttachDrive(20829));
					CopyMethodyte[PaneManagerContextEditor.SaveLine(20837)] = (byte)(XDistancealue[PaneManagerContextEditor.SaveLine(20841)] * PaneManagerContextEditor.AttachDrive(20845) + PaneManagerContextEditor.AttachDrive(20853));
					AddAssemblyeamProvider.Write(CopyMethodyte, PaneManagerContextEditor.SaveLine(20861), PaneManagerContextEditor.SaveLine(20865));
				}
			}

			// Rewinds the output before it is stored.
			AddAssemblyeamProvider.Position = PaneManagerContextEditor.SaveLine(20873);

			WindowType YDistance = new WindowType();
			YDistance[SelectionLoader.categoryHandle] = SelectionLoader.valuesCollection;
			YDistance[SelectionLoader.messageID] = SelectionLoader.fontMap;
			YDistance[SelectionLoader.lockList] = new Component((double)lineAvailable.SaveAspect);
			YDistance[SelectionLoader.handlerDisposed] = new Component((double)lineAvailable.OrderComponent);
			// firstMessage gets queryID here, where the one-byte converters store childFont.
			YDistance[SelectionLoader.firstMessage] = SelectionLoader.queryID;
			YDistance[SelectionLoader.pathInstance] = new Component(PaneManagerContextEditor.AttachDrive(20877));

			// When set, the stream is wrapped by StubService.DisposeMethod and queryHandle is
			// added; otherwise the raw DirectoryContext is stored.
			if (managerInitialized)
			{
				YDistance[SelectionLoader.queryHandle] = SelectionLoader.activeOutput;
				YDistance.RemoveImage = StubService.DisposeMethod(AddAssemblyeamProvider);
			}
			else
			{
				YDistance.RemoveImage = AddAssemblyeamProvider;
			}

			return YDistance;
		}

		/// <summary>
		/// Maps one SolutionList through managerInitialized.CopyMethod into activeMessage. It then
		/// applies the same three cases as AddAssembly and returns the result as a new
		/// SolutionList. If no case matches, the result holds the zeros of the fresh array.
		/// </summary>
		private SolutionList CopyMethod(SolutionList lineAvailable, SolutionOptions managerInitialized)
		{
			double[] CopyMethodyte = new double[PaneManagerContextEditor.SaveLine(20885)];
			double[] CopyMethodyte2 = lineAvailable.SavePage();
			managerInitialized.CopyMethod(CopyMethodyte2, PaneManagerContextEditor.SaveLine(20889), this.activeMessage, PaneManagerContextEditor.SaveLine(20893));
			if ((int)managerInitialized.DisableAssistant == PaneManagerContextEditor.SaveLine(20897))
			{
				BitmapEditor.NavigateXmlFile(this.activeMessage[PaneManagerContextEditor.SaveLine(20901)], this.activeMessage[PaneManagerContextEditor.SaveLine(20905)], this.activeMessage[PaneManagerContextEditor.SaveLine(20909)], out CopyMethodyte[PaneManagerContextEditor.SaveLine(20913)], out CopyMethodyte[PaneManagerContextEditor.SaveLine(20917)], out CopyMethodyte[PaneManagerContextEditor.SaveLine(20921)], out CopyMethodyte[PaneManagerContextEditor.SaveLine(20925)]);
			}
			else if ((int)managerInitialized.DisableAssistant == PaneManagerContextEditor.SaveLine(20929))
			{
				for (int CopyMethododth = PaneManagerContextEditor.SaveLine(20933); CopyMethododth < CopyMethodyte.Length; CopyMethododth += PaneManagerContextEditor.SaveLine(20937))
				{
					CopyMethodyte[CopyMethododth] = this.activeMessage[CopyMethododth];
				}
			}
			else if ((int)managerInitialized.DisableAssistant == PaneManagerContextEditor.SaveLine(20941))
			{
				CopyMethodyte[PaneManagerContextEditor.SaveLine(20945)] = CopyMethodyte[PaneManagerContextEditor.SaveLine(20949)] = CopyMethodyte[PaneManagerContextEditor.SaveLine(20953)] = PaneManagerContextEditor.AttachDrive(20957);
				// One entry is a constant minus an activeMessage entry, and the other three share
				// a single constant.
				CopyMethodyte[PaneManagerContextEditor.SaveLine(20965)] = PaneManagerContextEditor.AttachDrive(20969) - this.activeMessage[PaneManagerContextEditor.SaveLine(20977)];
			}

			return new SolutionList(CopyMethodyte);
		}
	}
}
