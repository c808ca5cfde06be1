/*
 * Keypad result callback that receives the entered digits list and whether the user cancelled.
 */
using System.Collections.Generic;

namespace SRDebugger.UI.Controls
{
    public delegate void PinEntryControlCallback(IList<int> result, bool didCancel);
}
