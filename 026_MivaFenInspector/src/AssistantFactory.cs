/*
 * Sets up a text-showing object and turns strings into hex-encoded text operators. Each
 * constructor records the selector in m_stream and the scale in FreeStub. It then builds a nested
 * dictionary tree with ShowEditor, stores it in cancelEnabled, and calls DisableEditor.
 * DisableEditor reads a matrix, nine counts and a text value back out of that tree and keeps them
 * in a FormSerializer in lineLength. Changing HideDeployment repeats both steps. EditMenuItem,
 * UpdateEmulator and FormatMethod then combine FreeStub with the per-character widths from
 * UncheckControl.
 */
using System;
using System.Globalization;
using System.Text;

namespace MivaFen.Inspector
{
	internal class AssistantFactory : DomainConverter
	{
		/// <summary>
		/// Selector: divided by 16 it picks a row in the PaneAttribute tables, and the full value
		/// indexes PaneAttribute.logID.
		/// </summary>
		private FileResolver m_stream;

		internal AssistantFactory(SelectionDesigner func, double startIndex)
		{
			// The SelectionDesigner value is shifted down by 22050 to give the selector.
			// ShowEditor must run before DisableEditor, because DisableEditor reads the structure
			// ShowEditor builds.
			m_stream = (FileResolver)((int)func - 22050);
			FreeStub = startIndex;
			cancelEnabled = ShowEditor();
			DisableEditor();
		}

		internal AssistantFactory(FileResolver nt, double startIndex)
		{
			m_stream = nt;
			FreeStub = startIndex;
			cancelEnabled = ShowEditor();
			DisableEditor();
		}

		/// <summary>
		/// Uses buf as given instead of building a tree with ShowEditor; m_stream and FreeStub are
		/// not set here.
		/// </summary>
		internal AssistantFactory(FormSet buf)
		{
			cancelEnabled = buf;
			DisableEditor();
		}

		internal FileResolver HideDeployment
		{
			get
			{
				return m_stream;
			}
			set
			{
				// Rebuilds only when the value changes, so assigning the same selector keeps the
				// existing tree and FormSerializer.
				if (value != m_stream)
				{
					m_stream = value;
					cancelEnabled = ShowEditor();
					DisableEditor();
				}
			}
		}

		public override double GenerateEmulator(char chr)
		{
			return UncheckControl(chr);
		}

		/// <summary>
		/// Two width classes: characters at or above U+0370 get 706 and all others get 322, in
		/// units that EditMenuItem and DetachWindow scale by FreeStub / 10.
		/// </summary>
		internal double UncheckControl(char pi)
		{
			if (pi >= 'Ͱ')
			{
				return 706;
			}
			return 322;
		}

		/// <summary>
		/// Builds three nested dictionaries with type = selector / 16, e.g. selector 37 gives row 2
		/// while logID uses 37 itself. The row lineEnabled[type] needs at least 11 entries and
		/// firstContainer[type] at least 4. packageLoader3 holds packageLoader2 inside a
		/// one-element WindowInfo under rootOutput, and packageLoader2 holds packageLoader under
		/// previousPropStore.
		/// </summary>
		private PackageLoader ShowEditor()
		{
			int streamIndex = (int)m_stream;
			int type = streamIndex / 16;
			FormSet formSet = new FormSet();
			formSet[TextFileConverter.nameHeader] = new IconInvoker(PaneAttribute.firstContainer[type][0]);
			PackageLoader packageLoader = new PackageLoader();
			packageLoader[TextFileConverter.messageCollection] = TextFileConverter.previousPropStore;
			packageLoader[TextFileConverter.fontCache] = new ImageLayout(PaneAttribute.logID[streamIndex]);
			packageLoader[TextFileConverter.addressSet] = new StoreStack((double)PaneAttribute.windowList[type]);
			packageLoader[TextFileConverter.generatorInstance] = new ActionType(PaneAttribute.idCache[type]);
			packageLoader[TextFileConverter.lockID] = new StoreStack(PaneAttribute.lineEnabled[type][0]);
			packageLoader[TextFileConverter.parentKeywords] = new StoreStack(PaneAttribute.lineEnabled[type][1]);
			packageLoader[TextFileConverter.categoryPosition] = new StoreStack(PaneAttribute.lineEnabled[type][2]);
			packageLoader[TextFileConverter.outputID] = new StoreStack(PaneAttribute.lineEnabled[type][3]);
			packageLoader[TextFileConverter.namesCount] = new StoreStack(PaneAttribute.lineEnabled[type][4]);
			packageLoader[TextFileConverter.currentLog] = new StoreStack(PaneAttribute.lineEnabled[type][5]);
			packageLoader[TextFileConverter.lastNames] = new StoreStack(PaneAttribute.lineEnabled[type][6]);
			packageLoader[TextFileConverter.logInitialized] = new StoreStack(PaneAttribute.lineEnabled[type][7]);
			packageLoader[TextFileConverter.firstFilter] = new StoreStack(PaneAttribute.lineEnabled[type][8]);
			packageLoader[TextFileConverter.userDataToken] = new StoreStack(PaneAttribute.lineEnabled[type][9]);
			packageLoader[TextFileConverter.idEnabled] = new StoreStack(PaneAttribute.lineEnabled[type][10]);
			packageLoader[TextFileConverter.urlCollection] = formSet;
			FormSet formSet2 = new FormSet();
			formSet2[TextFileConverter.rootSyncObject] = new IconInvoker(PaneAttribute.firstContainer[type][1]);
			formSet2[TextFileConverter.handlerCount] = new IconInvoker(PaneAttribute.firstContainer[type][2]);
			formSet2[TextFileConverter.generatorMap] = new ActionType(PaneAttribute.firstContainer[type][3]);
			PackageLoader packageLoader2 = new PackageLoader();
			packageLoader2[TextFileConverter.messageCollection] = TextFileConverter.categoryInstance;
			packageLoader2[TextFileConverter.timerHeader] = TextFileConverter.optionsID;
			packageLoader2[TextFileConverter.rootQuery] = new ImageLayout(PaneAttribute.logID[streamIndex]);
			packageLoader2[TextFileConverter.uriEnabled] = formSet2;
			packageLoader2[TextFileConverter.previousPropStore] = packageLoader;
			packageLoader2[TextFileConverter.keywordsHandle] = new ActionType(PaneAttribute.valuesID[type]);
			packageLoader2[TextFileConverter.optionsCount] = new StoreStack(0.0);
			PackageLoader packageLoader3 = new PackageLoader();
			packageLoader3[TextFileConverter.messageCollection] = TextFileConverter.categoryInstance;
			packageLoader3[TextFileConverter.timerHeader] = TextFileConverter.containerInstance;
			packageLoader3[TextFileConverter.generatorToken] = new ImageLayout(PaneAttribute.nodeInstance[type]);
			packageLoader3[TextFileConverter.rootQuery] = new ImageLayout(PaneAttribute.logID[streamIndex]);
			WindowInfo windowInfo = new WindowInfo();
			windowInfo.ConnectDirectory(packageLoader2);
			packageLoader3[TextFileConverter.rootOutput] = windowInfo;
			return packageLoader3;
		}

		private void DisableEditor()
		{
			// Follows rootOutput, element 0 and previousPropStore, the nesting ShowEditor
			// produces; a null at any of these levels raises a NullReferenceException.
			WindowInfo windowInfo = QuoteRegistry[TextFileConverter.rootOutput] as WindowInfo;
			FormSet formSet = windowInfo[0] as FormSet;
			FormSet formSet2 = formSet[TextFileConverter.previousPropStore] as FormSet;
			// Substring(8) throws if EditStub returns fewer than 8 characters.
			string text = FileScope.ClearFile(formSet2.EditStub("Factor", "1").Substring(8));
			// The matrix comes from an array entry if one is present. Otherwise it comes from an
			// ActionType whose text holds exactly six '/'-separated numbers. A part that fails to
			// parse becomes 0, because TryParse sets its out value to 0 on failure.
			WindowInfo windowInfo2 = formSet2[TextFileConverter.generatorInstance] as WindowInfo;
			if (windowInfo2 == null)
			{
				ActionType actionType = formSet2[TextFileConverter.generatorInstance] as ActionType;
				if (actionType != null)
				{
					string reduceImage = actionType.ReduceImage;
					char[] separator = new char[1]
					{
						'/'
					};
					string[] array = reduceImage.Split(separator, StringSplitOptions.RemoveEmptyEntries);
					// For example, "/1/0/0/1/0/0" splits, with empties removed, into six parts and
					// gives [1 0 0 1 0 0]; five or seven parts leave windowInfo2 null.
					if (array.Length == 6)
					{
						windowInfo2 = new WindowInfo();
						double num = 0.0;
						for (int i = 0; i < array.Length; i++)
						{
							double.TryParse(array[i], NumberStyles.Integer, CultureInfo.InvariantCulture, out num);
							windowInfo2.ConnectDirectory(new StoreStack(num));
						}
					}
				}
			}
			if (windowInfo2 == null)
			{
				// Falls back to the matrix [1 0 0 1 0 0].
				double[] matrix = new double[6];
				matrix[0] = 1.0;
				matrix[3] = 1.0;
				windowInfo2 = new WindowInfo(matrix);
			}
			// Each of the nine counts is 0 when its key is absent; all nine go with text and the
			// matrix values into the FormSerializer.
			double num2 = formSet2.ToggleVector("ExtGState", 0.0);
			double num3 = formSet2.ToggleVector("ColorSpace", 0.0);
			double num4 = formSet2.ToggleVector("Pattern", 0.0);
			double num5 = formSet2.ToggleVector("Shading", 0.0);
			double num6 = formSet2.ToggleVector("XObject", 0.0);
			double num7 = formSet2.ToggleVector("Font", 0.0);
			double num8 = formSet2.ToggleVector("Properties", 0.0);
			double num9 = formSet2.ToggleVector("MC", 0.0);
			double num10 = formSet2.ToggleVector("Usage", 0.0);
			lineLength = new FormSerializer(text, num2, num3, num4, num5, num6, num7, num8, num9, num10, windowInfo2.ExtractImage());
		}

		internal override double DetachWindow
		{
			get
			{
				// For example, FreeStub 12 and lineEnabled[type][3] of 700 give 12 * 700 / 10 =
				// 840.
				int type = (int)m_stream / 16;
				return FreeStub * PaneAttribute.lineEnabled[type][3] / 10.0;
			}
		}

		internal override double UncheckServer
		{
			get
			{
				return FreeStub;
			}
		}

		internal override bool PrintReference
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Returns the index where the next piece of scr starts. Each character adds
		/// GenerateEmulator(c) * FreeStub / 10 to a running sum. The scan stops when the next
		/// character would push the sum past width, or at a '"' or '\n'.
		/// </summary>
		protected internal override int EditMenuItem(string scr, double width, RegistryFactory measure)
		{
			int num = scr.Length;
			int num2 = 0;
			int num3 = 0;
			int num4 = 0;
			int num5 = 0;
			double num6 = 0.0;
			int num7 = 0;
			char[] anyOf = new char[3]
			{
				'a',
				'z',
				'9'
			};
			while (num2 < num)
			{
				// num3 holds the index being examined, num4 the last space seen, and num5 the
				// position of a '"' or newline that ended the scan.
				num3 = num2;
				if (scr[num2] == ' ')
				{
					num4 = num2;
				}
				if (scr[num2] == '"' || scr[num2] == '\n')
				{
					num5 = num2;
					break;
				}
				// For example, FreeStub 10 and width 1000 on "abcd" add 322 per character, giving
				// 322, 644 and 966. Adding 'd' would make 1288, which exceeds 1000, so the loop
				// stops at index 3 and 3 is returned.
				double num8 = GenerateEmulator(scr[num2]) * FreeStub / 10.0;
				if (!(num6 + num8 > width))
				{
					num6 += num8;
					num2 += 1;
					continue;
				}
				break;
			}
			// A stop at a quote or newline returns the index just past it, so that character is
			// consumed. Because num5 starts at 0, a first character wider than width also returns
			// 1.
			if (num5 == num2)
			{
				num7 = num5 + 1;
			}
			else if (num3 == num2 || num2 == num)
			{
				num7 = num2;
			}
			else if (num3 == 0)
			{
				if (num4 == 0)
				{
					int num9 = scr.IndexOfAny(anyOf, num4);
					if (num9 == -1)
					{
						num7 = scr.Length;
					}
					else
					{
						num7 = num9 + 1;
					}
				}
				else
				{
					num7 = num4 + 1;
				}
			}
			else
			{
				num7 = num3 + 1;
			}
			return num7;
		}

		/// <summary>
		/// Writes each UTF-16 code unit as four hex digits, high byte first, inside &lt;...&gt;
		/// followed by the Tj text operator; e.g. "Aλ" becomes "&lt;004103bb&gt; Tj". The bytes
		/// come from passing that string to VectorEventArgs.GenerateEmulator.ReduceReference.
		/// </summary>
		internal override byte[] UpdateEmulator(string s, bool type)
		{
			StringBuilder stringBuilder = new StringBuilder("<");
			for (int i = 0; i < s.Length; i++)
			{
				int num = s[i];
				StringBuilder stringBuilder2 = stringBuilder;
				CultureInfo invariantCulture = CultureInfo.InvariantCulture;
				string format = "{0:x2}{1:x2}";
				object[] obj = new object[2]
				{
					num >> 8 & 0xFF,
					num & 0xFF
				};
				stringBuilder2.AppendFormat(invariantCulture, format, obj);
			}
			stringBuilder.Append("> Tj");
			byte[] result = VectorEventArgs.GenerateEmulator.ReduceReference(stringBuilder.ToString());
			return result;
		}

		internal override byte[] FormatMethod(string s, double width, bool type)
		{
			byte[] result = null;
			int num = 0;
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == ' ')
				{
					num++;
				}
			}
			string text = "";
			// Spreads the gap between width and ShowMenu(s) over the spaces in scaled units. For
			// example, width 100, ShowMenu 80, 4 spaces and FreeStub 10 give 10 * 20 / 4 / 10 = 5,
			// written as " 5.00 Tw". With no spaces no Tw operator is written, which also avoids
			// dividing by zero.
			if (num > 0)
			{
				double num2 = 10.0 * (width - ShowMenu(s)) / (double)num / FreeStub;
				CultureInfo invariantCulture = CultureInfo.InvariantCulture;
				string format = " {0:f2} Tw";
				object[] obj = new object[1]
				{
					num2
				};
				text = string.Format(invariantCulture, format, obj);
			}
			StringBuilder stringBuilder = new StringBuilder("<");
			for (int j = 0; j < s.Length; j++)
			{
				if (s[j] == ' ')
				{
					// The hex string is closed, the word-spacing operator is written, and a new hex
					// string is opened before each space.
					stringBuilder.Append("> Tj" + text + " <");
				}
				// The space itself is still encoded, as the first code unit of the newly opened
				// hex string.
				int num3 = s[j];
				StringBuilder stringBuilder2 = stringBuilder;
				CultureInfo invariantCulture2 = CultureInfo.InvariantCulture;
				string format2 = "{0:x2}{1:x2}";
				object[] obj2 = new object[2]
				{
					num3 >> 8 & 0xFF,
					num3 & 0xFF
				};
				stringBuilder2.AppendFormat(invariantCulture2, format2, obj2);
			}
			stringBuilder.Append("> Tj");
			result = VectorEventArgs.GenerateEmulator.ReduceReference(stringBuilder.ToString());
			return result;
		}
	}
}
