/*
 * Holds a DialogDictionary and three strings given at construction, each readable and replaceable
 * through a property.
 */
using System.Security.Cryptography;
using MivaFen.Graphics.Text;

namespace MivaFen.Win
{
	internal class DeploymentService
	{
		DialogDictionary activeMessage;
		string nextReason;
		string activeLock;
		string caption;
		/// <summary>
		/// nextReason backs RemoveFunction, activeLock backs FindFunction and caption backs
		/// ExtractOutline; values are stored as given, without checks.
		/// </summary>
		internal DeploymentService(DialogDictionary activeMessage, string nextReason, string activeLock, string caption)
		{
			this.activeMessage = activeMessage;
			this.nextReason = nextReason;
			this.activeLock = activeLock;
			this.caption = caption;
		}
		internal DialogDictionary GeneratePane
		{
			get { return activeMessage; }
			set { activeMessage = value; }
		}
		internal string RemoveFunction
		{
			get { return nextReason; }
			set { nextReason = value; }
		}
		internal string FindFunction
		{
			get { return activeLock; }
			set { activeLock = value; }
		}
		internal string ExtractOutline
		{
			get { return caption; }
			set { caption = value; }
		}
	}
}
