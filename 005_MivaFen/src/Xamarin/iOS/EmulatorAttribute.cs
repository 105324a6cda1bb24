/*
 * EmulatorAttribute is a node in a singly linked list. DisconnectForm links to the next node and
 * ResolveServer points at an EmulatorStack. Both start null, so a fresh node ends a chain and
 * refers to no stack.
 */
namespace MivaFen.Xamarin.iOS
{
    internal class EmulatorAttribute
    {
        EmulatorAttribute next;
        EmulatorStack run;

        internal EmulatorAttribute()
        {
            next = null;
            run = null;
        }

        internal EmulatorAttribute DisconnectForm
        {
            get
            {
                return next;
            }
            set
            {
                next = value;
            }
        }

        internal EmulatorStack ResolveServer
        {
            get
            {
                return run;
            }
            set
            {
                run = value;
            }
        }
    }
}
