/*
 * Converts image data to one output byte per pixel and returns it wrapped in a WindowType.
 * DisposeGroup handles two cases. A ControlAttribute has its FreeActivator bytes reduced in place.
 * Any other source is parsed by AddinLoader.OrderPartition and rebuilt by SaveAspect. SaveAspect
 * reads the source stream row by row and turns each pixel into one byte written to a
 * DirectoryContext. It does this either by a direct weighted sum or through the source's
 * CopyMethod and the shared activeMessage buffer. The childOptions entry is taken before
 * conversion and written back afterwards, so the result keeps it.
 */
namespace MivaFen.Inspector
{
	using System.Collections.Generic;

	/// <summary>
	/// Обработчик встроенных изображений.
	/// </summary>
	public class ActivityDictionary : WindowResolver
	{
		/// <summary>
		/// Starts with a single DialogDictionary entry, set in the constructor.
		/// </summary>
		private List<SolutionOptions> lineAvailable;

		/// <summary>
		/// Also starts with a single DialogDictionary entry.
		/// </summary>
		private List<SolutionOptions> managerInitialized;

		/// <summary>
		/// Выходной массив.
		/// </summary>
		private double[] activeMessage;

		/// <summary>
		/// Created empty in the constructor.
		/// </summary>
		private Dictionary<TextFileStack, Dictionary<DriveLoader, SolutionOptions>> lastPropStore;

		/// <summary>
		/// Инициализирует класс.
		/// </summary>
		public ActivityDictionary()
		{
			// добавляем конвертеры
			this.lineAvailable = new List<SolutionOptions>();
			// The same setup as lineAvailable, but held in a separate list.
			this.lineAvailable.Add(new DialogDictionary());

			this.managerInitialized = new List<SolutionOptions>();
			this.managerInitialized.Add(new DialogDictionary());

			this.lastPropStore = new Dictionary<TextFileStack, Dictionary<DriveLoader, SolutionOptions>>();

			// SaveAspect makes the source's CopyMethod write into this buffer and then reads fixed
			// indices from it, so its length must cover every index read there.
			this.activeMessage = new double[PaneManagerContextEditor.SaveLine(22209)];
		}

		protected override void JoinEmulator()
		{
			AddinHelper PanelValuesImageEncoderords = FreeView.ClearResource[SelectionLoader.previousKeywords] as AddinHelper;
		}

		/// <summary>
		/// Calls AttachDrive on the argument only when the computed flag is set. A null
		/// ProcessMenu, or one whose ResolveNetwork equals the excluded value, falls to the
		/// SaveLine(21885) test instead. The &amp;&amp; short-circuits, so the null check guards
		/// the dereference.
		/// </summary>
		protected override void CopyLine(AspectCollection lineAvailable)
		{
			bool attach;
			if (lineAvailable.ProcessMenu != null && (int)lineAvailable.ProcessMenu.ResolveNetwork != PaneManagerContextEditor.SaveLine(21873))
			{
				attach = ((int)lineAvailable.ProcessMenu.ResolveNetwork == PaneManagerContextEditor.SaveLine(21877) ? 1 : 0) == PaneManagerContextEditor.SaveLine(21881);
			}
			else
			{
				attach = PaneManagerContextEditor.SaveLine(21885) != 0;
			}

			if (attach)
			{
				lineAvailable.AttachDrive();
			}
		}

		/// <summary>
		/// Конвертирует изображение.
		/// </summary>
		private WindowType DisposeGroup(WindowType lineAvailable, SolutionOptions managerInitialized, bool activeMessage)
		{
			// Saved before the else branch replaces lineAvailable with a new WindowType, then
			// restored at the end so the returned object still carries it.
			OptionsConverter error_KeyData = lineAvailable[SelectionLoader.childOptions];

			if ((int)managerInitialized.ResolveNetwork == PaneManagerContextEditor.SaveLine(21889))
			{
				// Relies on every SolutionOptions with this ResolveNetwork value being a
				// ControlAttribute.
				ControlAttribute SuccessAssemblyWinder = managerInitialized as ControlAttribute;
				if (((int)SuccessAssemblyWinder.IncreaseDockingPane.DisableAssistant == PaneManagerContextEditor.SaveLine(21893) ? 1 : 0) == PaneManagerContextEditor.SaveLine(21897))
				{
					// OrderComponent runs before FreeActivator is read, so the bytes used below
					// are those present after that call.
					SuccessAssemblyWinder.OrderComponent();
					byte[] StringBldering = SuccessAssemblyWinder.FreeActivator;
					// Integer division: trailing bytes that do not fill a whole group are dropped
					// from the output.
					int error_DiffuseColor = StringBldering.Length / PaneManagerContextEditor.SaveLine(21901);
					byte[] Line_Value = new byte[error_DiffuseColor];

					for (int AddAssemblyern = PaneManagerContextEditor.SaveLine(21905); AddAssemblyern < error_DiffuseColor; AddAssemblyern += PaneManagerContextEditor.SaveLine(21961))
					{
						// Each output byte is a weighted sum of three source bytes plus a
						// constant. The bytes are located by factor times index plus offset.
						// Casting the double to byte drops the fraction.
						Line_Value[AddAssemblyern] = (byte)(PaneManagerContextEditor.AttachDrive(21909) * StringBldering[PaneManagerContextEditor.SaveLine(21917) * AddAssemblyern] + PaneManagerContextEditor.AttachDrive(21921) * StringBldering[PaneManagerContextEditor.SaveLine(21929) * AddAssemblyern + PaneManagerContextEditor.SaveLine(21933)] + PaneManagerContextEditor.AttachDrive(21937) * StringBldering[PaneManagerContextEditor.SaveLine(21945) * AddAssemblyern + PaneManagerContextEditor.SaveLine(21949)] + PaneManagerContextEditor.AttachDrive(21953));
					}

					// The ControlAttribute is changed in place, so the caller sees the new data
					// through the object it passed in.
					SuccessAssemblyWinder.IncreaseDockingPane = new DialogDictionary();
					SuccessAssemblyWinder.NavigateAssembly = Line_Value;
				}
			}
			else
			{
				StubDictionary LoadMessage = AddinLoader.OrderPartition(lineAvailable);
				// The bool argument is passed on as SaveAspect's choice of whether to wrap the
				// output stream.
				lineAvailable = this.SaveAspect(LoadMessage, activeMessage);
			}

			lineAvailable[SelectionLoader.childOptions] = error_KeyData;

			return lineAvailable;
		}

		/// <summary>
		/// Конвертирует изображение.
		/// </summary>
		private WindowType SaveAspect(StubDictionary lineAvailable, bool managerInitialized)
		{
			// Collects the output bytes. It stays empty when DetachRegistry does not match below,
			// yet a header is still returned.
			DirectoryContext AddAssemblyeamProvider = new DirectoryContext();
			int CopyMethodyte = lineAvailable.ResolveNetwork.SelectMenuItem;//Количество выводимых каналов
			int CopyMethodyte2 = lineAvailable.SaveAspect;//Обрабатываемый размер строки(по х)
			int CopyMethodyte3 = lineAvailable.OrderComponent;//Обрабатываемый размер стобца(по у)

			// Chooses the direct weighted-sum path over the per-pixel CopyMethod path used in the
			// else branch.
			bool CopyMethodyte4 = (int)lineAvailable.ResolveNetwork.ResolveNetwork == PaneManagerContextEditor.SaveLine(21965);
			if (lineAvailable.DetachRegistry == PaneManagerContextEditor.SaveLine(21969))
			{
				double[] CopyMethodyte5 = new double[CopyMethodyte];
				double XDistancealue = PaneManagerContextEditor.AttachDrive(21973);
				double YDistancealue = PaneManagerContextEditor.AttachDrive(21981);
				double INDistancealue = PaneManagerContextEditor.AttachDrive(21989);
				double CMDistancealue = PaneManagerContextEditor.AttachDrive(21997);
				// One row buffer: width times channel count.
				byte[] SDistancealue = new byte[lineAvailable.SaveAspect * CopyMethodyte];

				for (int CopyMethododth = PaneManagerContextEditor.SaveLine(22005); CopyMethododth < CopyMethodyte3; CopyMethododth += PaneManagerContextEditor.SaveLine(22193))
				{
					// Reads repeat until the row is full; a short final row is padded with zeros.
					int StringBldering = 0;
					int readCount;
					while (StringBldering < SDistancealue.Length && (readCount = lineAvailable.DetachVector.Read(SDistancealue, PaneManagerContextEditor.SaveLine(22009) + StringBldering, SDistancealue.Length - StringBldering)) > 0)
					{
						StringBldering += readCount;
					}

					if (StringBldering < SDistancealue.Length)
					{
						System.Array.Clear(SDistancealue, StringBldering, SDistancealue.Length - StringBldering);
					}

					for (int AddAssemblyern = PaneManagerContextEditor.SaveLine(22013); AddAssemblyern < CopyMethodyte2; AddAssemblyern += PaneManagerContextEditor.SaveLine(22189))
					{
						if (CopyMethodyte4)
						{
							// This path indexes the row with fixed factors rather than the channel
							// count, so the row layout must match those factors.
							CMDistancealue = PaneManagerContextEditor.AttachDrive(22017) * SDistancealue[AddAssemblyern * PaneManagerContextEditor.SaveLine(22025)] + PaneManagerContextEditor.AttachDrive(22029) * SDistancealue[AddAssemblyern * PaneManagerContextEditor.SaveLine(22037) + PaneManagerContextEditor.SaveLine(22041)] + PaneManagerContextEditor.AttachDrive(22045) * SDistancealue[AddAssemblyern * PaneManagerContextEditor.SaveLine(22053) + PaneManagerContextEditor.SaveLine(22057)];
							AddAssemblyeamProvider.WriteByte((byte)(CMDistancealue + PaneManagerContextEditor.AttachDrive(22061)));
						}
						else
						{
							for (int CopyMethododd = PaneManagerContextEditor.SaveLine(22069); CopyMethododd < CopyMethodyte; CopyMethododd += PaneManagerContextEditor.SaveLine(22081))
							{
								// Each channel byte is scaled into a double before the source's
								// CopyMethod maps it into activeMessage.
								CopyMethodyte5[CopyMethododd] = SDistancealue[AddAssemblyern * CopyMethodyte + CopyMethododd] / PaneManagerContextEditor.AttachDrive(22073);
							}

							lineAvailable.ResolveNetwork.CopyMethod(CopyMethodyte5, PaneManagerContextEditor.SaveLine(22085), this.activeMessage, PaneManagerContextEditor.SaveLine(22089));
							// DisableAssistant selects how activeMessage becomes one value: a
							// weighted sum of three entries, three values from
							// BitmapEditor.OrderPartition then weighted, or a single entry. If no
							// case matches, CMDistancealue keeps the previous pixel's value, or
							// its initial AttachDrive value for the first pixel.
							if ((int)lineAvailable.ResolveNetwork.DisableAssistant == PaneManagerContextEditor.SaveLine(22093))
							{
								CMDistancealue = PaneManagerContextEditor.AttachDrive(22097) * this.activeMessage[PaneManagerContextEditor.SaveLine(22105)] + PaneManagerContextEditor.AttachDrive(22109) * this.activeMessage[PaneManagerContextEditor.SaveLine(22117)] + PaneManagerContextEditor.AttachDrive(22121) * this.activeMessage[PaneManagerContextEditor.SaveLine(22129)];
							}
							else if ((int)lineAvailable.ResolveNetwork.DisableAssistant == PaneManagerContextEditor.SaveLine(22133))
							{
								BitmapEditor.OrderPartition(this.activeMessage, PaneManagerContextEditor.SaveLine(22137), ref XDistancealue, ref YDistancealue, ref INDistancealue);
								CMDistancealue = PaneManagerContextEditor.AttachDrive(22141) * XDistancealue + PaneManagerContextEditor.AttachDrive(22149) * YDistancealue + PaneManagerContextEditor.AttachDrive(22157) * INDistancealue;
							}
							else if ((int)lineAvailable.ResolveNetwork.DisableAssistant == PaneManagerContextEditor.SaveLine(22165))
							{
								CMDistancealue = this.activeMessage[PaneManagerContextEditor.SaveLine(22169)];
							}

							// The value is scaled and offset before the cast to byte.
							AddAssemblyeamProvider.WriteByte((byte)(CMDistancealue * PaneManagerContextEditor.AttachDrive(22173) + PaneManagerContextEditor.AttachDrive(22181)));
						}
					}
				}
			}

			// Rewinds so the consumer reads the output from the set position.
			AddAssemblyeamProvider.Position = PaneManagerContextEditor.SaveLine(22197);

			WindowType YDistance = new WindowType();
			YDistance[SelectionLoader.categoryHandle] = SelectionLoader.valuesCollection;
			YDistance[SelectionLoader.messageID] = SelectionLoader.fontMap;
			// Width and height come from the source's SaveAspect and OrderComponent.
			YDistance[SelectionLoader.lockList] = new Component((double)lineAvailable.SaveAspect);
			YDistance[SelectionLoader.handlerDisposed] = new Component((double)lineAvailable.OrderComponent);
			YDistance[SelectionLoader.firstMessage] = SelectionLoader.childFont;
			YDistance[SelectionLoader.pathInstance] = new Component(PaneManagerContextEditor.AttachDrive(22201));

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
	}
}
