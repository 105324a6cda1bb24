/*
 * Configures a text-shaping pass. The constructor sets option flags, SelectEditor and
 * ExtractTemplate register entries on settings.UncheckConnection in a fixed order, and ToggleLine
 * builds a value array indexed in step with messageDisposed. TestComponent splits five listed code
 * points into pairs headed by 6081 and defers every other code point to ReferenceAttribute.
 * UnregisterToolbox refuses to compose when its first code point passes a DialogAttribute check.
 * SearchDeployment writes a category byte on each buffer glyph.
 */
namespace MivaFen.Win
{
	using Graphics.Fonts.Otf;

	internal class VectorInvoker : FileService
	{
		internal VectorInvoker()
		{
			this.outputID = true;
			this.containerSet = true;
			this.activeVariable = true;
			this.currentQuery = false;
			this.colorMap = false;
			this.pathInitialized = true;
			this.filterCollection = true;
			this.fontList = true;
			this.reasonLength = false;
			this.nameInstance = FileScope.lineHeader;
			this.nextUri = FunctionEventArgs.namesList;
		}

		internal override object ToggleLine(ContextEventArgs context)
		{
			BuilderScope plan = new BuilderScope();
			// Slot i of the plan matches entry i of messageDisposed.
			for (int i = 0; i < plan.DeleteControl.Length; i++)
			{
				// Entries carrying the nextUri flag get 0; the others take the value that
				// context.AttachEditor returns for the entry's tag.
				if ((VectorInvoker.messageDisposed[i].JoinIcon & ConditionCollection.nextUri) == 0)
				{
					plan.DeleteControl[i] = context.AttachEditor.EnableWindow((ContextType)(int)VectorInvoker.messageDisposed[i].SelectConnection);
				}
				else
				{
					plan.DeleteControl[i] = 0;
				}
			}
			return plan;
		}

		internal override void SelectEditor(TemplateSettings settings)
		{
			settings.UncheckConnection.AddDomain(new ToolboxEditor());
			settings.UncheckConnection.AddDomain(new ConfigSerializer());
			settings.UncheckConnection.InsertStream(BitmapSite.ViewForm(108u, 111u, 99u, 108u), ConditionCollection.filterCollection, 1u);
			settings.UncheckConnection.InsertStream(BitmapSite.ViewForm(99u, 99u, 109u, 112u), ConditionCollection.filterCollection, 1u);
			// Entries 0 to 4 come before the null AddDomain call and entries 5 to 8 after it, so
			// the two groups sit on either side of that separator.
			for (int i = 0; i < 5; i++)
			{
				settings.UncheckConnection.ViewSelection(VectorInvoker.messageDisposed[i].SelectConnection, VectorInvoker.messageDisposed[i].JoinIcon, 1u);
			}
			settings.UncheckConnection.AddDomain(null);
			for (int i = 5; i < 9; i++)
			{
				settings.UncheckConnection.ViewSelection(VectorInvoker.messageDisposed[i].SelectConnection, VectorInvoker.messageDisposed[i].JoinIcon, 1u);
			}
		}

		internal override void ExtractTemplate(TemplateSettings settings)
		{
			// One tag is inserted with the namesList flag and another is passed to SaveNode.
			settings.UncheckConnection.InsertStream(BitmapSite.ViewForm(99u, 108u, 105u, 103u), ConditionCollection.namesList, 1u);
			settings.UncheckConnection.SaveNode(BitmapSite.ViewForm(108u, 105u, 103u, 97u));
		}

		internal override bool TestComponent(DriveList data, int codepoint, out int first, out int second)
		{
			// Each listed case keeps the input as second and puts 6081 first; for example, 6079
			// gives the pair 6081 and 6079.
			switch (codepoint)
			{
				case 6078:
					{
						first = 6081;
						second = 6078;
						return true;
					}
				case 6079:
					{
						first = 6081;
						second = 6079;
						return true;
					}
				case 6080:
					{
						first = 6081;
						second = 6080;
						return true;
					}
				case 6084:
					{
						first = 6081;
						second = 6084;
						return true;
					}
				case 6085:
					{
						first = 6081;
						second = 6085;
						return true;
					}
				default:
					return ReferenceAttribute.SaveNode(data, codepoint, out first, out second);
			}
		}

		internal override bool UnregisterToolbox(DriveList data, int first, int second, out int composed)
		{
			// When the check holds, composed is 0 and no composition happens.
			if (DialogAttribute.ViewMemory(ReferenceAttribute.CloseTextFile(first)))
			{
				composed = 0;
				return false;
			}
			return ReferenceAttribute.AddDomain(data, first, second, out composed);
		}

		internal override void SearchDeployment(ContextEventArgs context, MethodSerializer buffer, OtfFont font)
		{
			// Only the first UncheckResource entries of JoinForm are visited.
			int count = buffer.UncheckResource;
			VectorInfo[] glyphs = buffer.JoinForm;
			for (int i = 0; i < count; i++)
			{
				this.AssignCategory(glyphs[i]);
			}
		}

		private void AssignCategory(VectorInfo glyph)
		{
			int category = ProjectSite.LoadClient(glyph.ViewSelection);
			// Only the low 8 bits are kept, so 0x105 stores 5.
			glyph.LoadPath = (byte)(category & 255);
		}

		internal const int cancelID = 0;

		internal const int queryHeader = 1;

		internal const int containerHeader = 2;

		internal const int nextQuery = 3;

		internal const int reason = 4;

		internal const int parentPath = 5;

		internal const int queryMap = 6;

		internal const int nextCancel = 7;

		internal const int categoryInitialized = 8;

		internal const int nextVersion = 9;

		/// <summary>
		/// Shares the value 5 with parentPath.
		/// </summary>
		internal const int windowPosition = 5;

		/// <summary>
		/// The order matters. The first five entries carry lineHeader, outputID and
		/// filterCollection, and the last four carry activeVariable, which matches the index ranges
		/// used in SelectEditor.
		/// </summary>
		internal static StreamEditor[] messageDisposed = new StreamEditor[]
		{
			new StreamEditor(BitmapSite.ViewForm(112u, 114u, 101u, 102u), ConditionCollection.lineHeader | ConditionCollection.outputID | ConditionCollection.filterCollection),
			new StreamEditor(BitmapSite.ViewForm(98u, 108u, 119u, 102u), ConditionCollection.lineHeader | ConditionCollection.outputID | ConditionCollection.filterCollection),
			new StreamEditor(BitmapSite.ViewForm(97u, 98u, 118u, 102u), ConditionCollection.lineHeader | ConditionCollection.outputID | ConditionCollection.filterCollection),
			new StreamEditor(BitmapSite.ViewForm(112u, 115u, 116u, 102u), ConditionCollection.lineHeader | ConditionCollection.outputID | ConditionCollection.filterCollection),
			new StreamEditor(BitmapSite.ViewForm(99u, 102u, 97u, 114u), ConditionCollection.lineHeader | ConditionCollection.outputID | ConditionCollection.filterCollection),
			new StreamEditor(BitmapSite.ViewForm(112u, 114u, 101u, 115u), ConditionCollection.activeVariable),
			new StreamEditor(BitmapSite.ViewForm(97u, 98u, 118u, 115u), ConditionCollection.activeVariable),
			new StreamEditor(BitmapSite.ViewForm(98u, 108u, 119u, 115u), ConditionCollection.activeVariable),
			new StreamEditor(BitmapSite.ViewForm(112u, 115u, 116u, 115u), ConditionCollection.activeVariable)
		};
	}
}
