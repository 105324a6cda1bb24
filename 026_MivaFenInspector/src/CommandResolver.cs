/*
 * Names three values, 0, 1 and 2, numbered implicitly in declaration order.
 */
namespace MivaFen.Inspector {
    enum CommandResolver {
        logID,
        firstContainer,
        nodeInstance,
    }
}
