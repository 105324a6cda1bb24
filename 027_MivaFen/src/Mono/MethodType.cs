/*
 * Adapts a PaneOptions table to the LineTree matching routines by wrapping its backtrack, input
 * and lookahead coverage arrays in EditorScope matchers.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
	internal class MethodType : LineTree
	{
		private PaneOptions subtable;

		internal MethodType(PaneOptions subtable) : base()
		{
			this.subtable = subtable;
		}

		public override bool GenerateRegistry(ReferenceProvider context)
		{
			EditorScope input = new EditorScope(subtable.DeployDevice);
			MemoryType matchers = new MemoryType(new EditorScope(subtable.ViewDeployment), null, input, null, new EditorScope(subtable.CopyDrive), null);

			// The first input glyph is taken as already matched, so matching starts at input index
			// 1 with one fewer input entry remaining.
			if (NavigateAspect(context, subtable.DeployDevice.Length - 1, input.OpenToolbar, 1, subtable.ViewDeployment.Length, subtable.CopyDrive.Length, subtable.ListPlugin, matchers))
			{
				return true;
			}
			return false;
		}

		public override bool ClearSymbol(RegistryStream context)
		{
			// Fails early unless the current glyph is in the first input coverage, which is what
			// makes starting at input index 1 below valid.
			if (!subtable.TestIcon(context.JoinContext.BatchBuildActivity().AttachMethod))
			{
				return false;
			}
			EditorScope input = new EditorScope(subtable.DeployDevice);
			EditorScope backtrack = new EditorScope(subtable.ViewDeployment);
			EditorScope lookahead = new EditorScope(subtable.CopyDrive);
			MemoryType matchers = new MemoryType(backtrack, null, input, null, lookahead, null);
			return CloseDisk(context, subtable.DeployDevice.Length - 1, input.OpenToolbar, 1, backtrack.OpenToolbar, subtable.ViewDeployment.Length, lookahead.OpenToolbar, subtable.CopyDrive.Length, subtable.ListPlugin, matchers);
		}

		/// <summary>
		/// These three supply the input, lookahead and backtrack matchers respectively to the base
		/// class.
		/// </summary>
		protected override StoreResolver.TemplateType Uncheck()
		{
			return new EditorScope(subtable.DeployDevice);
		}

		protected override StoreResolver.TemplateType CopyActivity()
		{
			return new EditorScope(subtable.CopyDrive);
		}

		protected override StoreResolver.TemplateType UpdateCommand()
		{
			return new EditorScope(subtable.ViewDeployment);
		}
	}
}
