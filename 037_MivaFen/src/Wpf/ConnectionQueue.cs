/*
 * Wraps a ReferenceStream whose three StubEditor arrays FindTreeNode, AddIcon and AttachGroup
 * serve as the input, backtrack and lookahead sequences. Each array is wrapped in a FileInvoker,
 * so sequence position i is tested against StubEditor i. ShowCondition and ProcessSelection pass
 * these to the matching routines inherited from QueueToken. The three overrides at the end give
 * the base class fresh FileInvokers over the same arrays.
 */
namespace MivaFen.Wpf
{
	class ConnectionQueue : QueueToken
	{
		ReferenceStream subtable;

		internal ConnectionQueue(ReferenceStream subtable)
			: base()
		{
			this.subtable = subtable;
		}

		public override bool ShowCondition(NetworkTable context)
		{
			FileInvoker input = new FileInvoker(this.subtable.FindTreeNode);
			FileInvoker backtrack = new FileInvoker(this.subtable.AddIcon);
			FileInvoker lookahead = new FileInvoker(this.subtable.AttachGroup);

			TemplateCollection matchers = new TemplateCollection(backtrack, null, input, null, lookahead, null);

			// The input count is FindTreeNode.Length - 1 and matching starts at offset 1 of the
			// identity index array. This leaves FindTreeNode[0] out of the matching of following
			// glyphs.
			return UncheckGroup(context, this.subtable.FindTreeNode.Length - 1, input.CopyAddin, 1, this.subtable.AddIcon.Length, this.subtable.AttachGroup.Length, this.subtable.ExitCommand, matchers);
		}

		public override bool ProcessSelection(RegistryEventArgs context)
		{
			StreamContext glyph = context.CleanBuilder.ListStream();

			// The current glyph must pass the subtable's own CloneTextFile check before any
			// sequence is matched.
			if (!this.subtable.CloneTextFile(glyph.ListCondition))
			{
				return false;
			}

			FileInvoker input = new FileInvoker(this.subtable.FindTreeNode);
			FileInvoker backtrack = new FileInvoker(this.subtable.AddIcon);
			FileInvoker lookahead = new FileInvoker(this.subtable.AttachGroup);

			TemplateCollection matchers = new TemplateCollection(backtrack, null, input, null, lookahead, null);

			return CleanContext(context, this.subtable.FindTreeNode.Length - 1, input.CopyAddin, 1, backtrack.CopyAddin, this.subtable.AddIcon.Length, lookahead.CopyAddin, this.subtable.AttachGroup.Length, this.subtable.ExitCommand, matchers);
		}

		protected override DriveTree.ActionTable ProcessAssistant()
		{
			return new FileInvoker(this.subtable.FindTreeNode);
		}

		protected override DriveTree.ActionTable PublishComponent()
		{
			return new FileInvoker(this.subtable.AttachGroup);
		}

		protected override DriveTree.ActionTable BatchBuildPage()
		{
			return new FileInvoker(this.subtable.AddIcon);
		}
	}
}
