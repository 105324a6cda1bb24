/*
 * Declares an interface with two methods, each taking one argument and returning a Boolean.
 */
using System;

namespace MivaFen.Wpf
{
    internal interface MenuHelper
    {
        Boolean FindVector(RegistryQueue generator);

        Boolean OpenAssistant(AssistantToken generator);
    }
}
