/*
 * An ImageAttribute that builds a QueueDictionary view for an index into the ServerSet's
 * RegisterDirectory table, casting the entry to DirectoryQueue.
 */
namespace MivaFen.Mono;

sealed class DialogResolver : ImageAttribute
{
	private readonly ServerSet activeUserData;

	internal DialogResolver(ServerSet activeUserData)
	{
		optionsToken = 1;
		this.activeUserData = activeUserData;
		filterList = true;
	}

	internal override ViewInvoker FormatActivity(int activeUserData)
	{
		return new QueueDictionary((DirectoryQueue)(object)this.activeUserData.SaveToolbox.RegisterDirectory[activeUserData]);
	}
}
