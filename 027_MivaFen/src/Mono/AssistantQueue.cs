/*
 * A list of DeploymentTree items; the constructor ignores its owner argument.
 */
using MivaFen.Core.GeneralObjects;
using MivaFen.Graphics;
using MivaFen.Mono;

namespace MivaFen.Mono
{
	internal sealed class AssistantQueue : 
        System.Collections.Generic.List<DeploymentTree>
	{
		internal AssistantQueue(PageSite owner)
		{
		}
	}
}
