/*
 * Keeps a bounded stack of DeploymentResolver records; CloseView and CheckPath only build records,
 * and the caller decides whether to push them.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Win
{
	internal class LineScope
	{
		Stack<DeploymentResolver> activeMessage;
		internal LineScope()
		{
			this.activeMessage = new Stack<DeploymentResolver>();
		}
		internal int HideConnection
		{
			get { return this.activeMessage.Count; }
		}
		internal DeploymentResolver CloseView(int activeMessage, StoreTable nextReason)
		{
			DeploymentResolver activeLock = new DeploymentResolver();
			activeLock.CheckPath = activeMessage;
			activeLock.GeneratePane = nextReason;
			activeLock.RemoveFunction = false;
			return activeLock;
		}
		internal DeploymentResolver CheckPath(int activeMessage, StoreTable nextReason, bool activeLock)
		{
			DeploymentResolver caption = new DeploymentResolver();
			caption.CheckPath = activeMessage;
			caption.GeneratePane = nextReason;
			caption.RemoveFunction = activeLock;
			return caption;
		}
		internal void GeneratePane(PaneSet activeMessage, DeploymentResolver nextReason)
		{
			// Pushes only while fewer than ChangeAddin plus 2 records are held; with ChangeAddin 3
			// the stack stops at 5 and later records are dropped silently.
			if (this.activeMessage.Count < activeMessage.ChangeAddin + 2)
			{
				this.activeMessage.Push(nextReason);
			}
		}
		/// <summary>
		/// Pops the top record, or returns null on an empty stack instead of throwing.
		/// </summary>
		internal DeploymentResolver RemoveFunction()
		{
			DeploymentResolver activeMessage = null;
			if (this.activeMessage.Count > 0)
			{
				activeMessage = this.activeMessage.Pop();
			}
			return activeMessage;
		}
		/// <summary>
		/// Like RemoveFunction but leaves the record in place.
		/// </summary>
		internal DeploymentResolver FindFunction()
		{
			DeploymentResolver activeMessage = null;
			if (this.activeMessage.Count > 0)
			{
				activeMessage = this.activeMessage.Peek();
			}
			return activeMessage;
		}
	}
}
