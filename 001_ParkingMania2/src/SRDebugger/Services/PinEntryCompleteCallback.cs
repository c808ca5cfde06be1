/*
 * Callback told whether a valid PIN was entered.
 */
namespace SRDebugger.Services
{
    public delegate void PinEntryCompleteCallback(bool validPinEntered);
}
