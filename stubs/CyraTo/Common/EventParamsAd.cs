// Stand-in for the native ad SDK's event args (CyraTo.Common.EventParamsAd); no members are called.
using System;

namespace CyraTo.Common
{
    public class EventParamsAd : EventArgs
    {
    }
}
