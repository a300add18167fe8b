/*
 * Contract for platform code that starts a channel-notification activity and returns a Boolean.
 */
using System;

namespace LANNETRA.Interfaces
{
    public interface INativePages
    {
        Boolean StartActivityChannelNotification();
    }
}
