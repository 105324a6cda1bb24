/*
 * A thread-safe pool of CommandList nodes kept in a concurrent queue. TestPartition takes a free
 * node or creates one, resets its reference count to the pool's count and sets its command. A node
 * returns to the pool through FreeTeltanex once its last holder releases it.
 */
using System.Collections.Concurrent;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;

namespace MivaFen.Render.Mono
{
	internal class DialogDesigner
	{
		private int referenceCount;
		private ConcurrentQueue<CommandList> freeNodes;
		internal DialogDesigner(int referenceCount)
		{
			this.freeNodes = new ConcurrentQueue<CommandList>();
			this.referenceCount = referenceCount;
			// The pool starts with one ready node that already has a matrix and a stroke context.
			CommandList commandList = new CommandList(PdfRenderCommand.None, this, referenceCount);
			commandList.CTM = new PdfMatrix();
			commandList.StrokeCtx = new StrokeContext();
			this.freeNodes.Enqueue(commandList);
		}
		internal CommandList TestPartition(PdfRenderCommand command)
		{
			CommandList commandList;
			if (!this.freeNodes.TryDequeue(out commandList))
			{
				// A new node gets a fresh matrix but no stroke context unless the check below adds
				// one.
				commandList = new CommandList(command, this, this.referenceCount);
				commandList.CTM = new PdfMatrix();
			}
			else
			{
				// A reused node keeps whatever matrix and stroke context it had, and only its
				// count is reset.
				commandList.TestPartition = this.referenceCount;
			}
			commandList.Command = command;
			// Only the three stroking commands need a stroke context, and an existing one is
			// reused.
			if (command == PdfRenderCommand.StrokePath || command == PdfRenderCommand.FillAndStrokePath || command == PdfRenderCommand.ClipStrokePath)
			{
				if (commandList.StrokeCtx == null)
				{
					commandList.StrokeCtx = new StrokeContext();
				}
			}
			return commandList;
		}
		internal void FreeTeltanex(CommandList node)
		{
			this.freeNodes.Enqueue(node);
		}
	}
}
