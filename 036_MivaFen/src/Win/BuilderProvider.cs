/*
 * Plain holder for three integers, set together by the three-argument constructor or left at zero
 * by the default one.
 */
namespace MivaFen.Win
{
    internal class BuilderProvider
    {
    internal int nextReason;
    internal int activeMessage;
    internal int activeLock;


    internal BuilderProvider()
        {
        }


    internal BuilderProvider(int activeMessage, int nextReason, int activeLock)
        {
        this.activeMessage = activeMessage;
        this.nextReason =nextReason ;
        this.activeLock =activeLock ;
        }
    }
}
