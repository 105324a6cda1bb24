/*
 * Holds eleven integer constants valued 0 to 9; outputList and nodePosition both equal 7, so they
 * cannot be told apart by value.
 */
namespace MivaFen.Mono{
internal class OutlineScope{
internal const int syncObjectHandle=0;
internal const int firstNode=1;
internal const int nodeInstance=2;
internal const int handlerID=3;
internal const int nodeID=4;
internal const int lastCaption=5;
internal const int optionsLength=6;
internal const int outputList=7;
internal const int nodePosition=7;
internal const int nodeAvailable=8;
internal const int colorCount=9;
public OutlineScope(){
}
}}
