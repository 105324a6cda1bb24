/*
 * Delegate type for callbacks that take a ServerList and return an int.
 */
namespace MivaFen.Xamarin.iOS
{
    delegate int ContextQueue(ServerList context);
}
