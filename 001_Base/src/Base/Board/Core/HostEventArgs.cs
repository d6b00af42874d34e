/*
 * Pairs a HostEventType with an arbitrary argument object. The constructor stores both through
 * private set-only properties.
 */
namespace Base.Board.Core
{
    class HostEventArgs
    {
        private HostEventType _eventType;
        private object _arguments;

        HostEventType EventType { set { _eventType = value; } }

        object Arguments
        {
            set { _arguments = value; }
        }

        public HostEventArgs(HostEventType eventType, object args)
        {
            EventType = eventType;
            Arguments = args;
        }
    }
}
