// Stand-in for Fusillade: the priority a request is queued with, and the handler that queues it.
using System.Net.Http;

namespace Fusillade
{
    public enum Priority
    {
        Background,
        UserInitiated,
        Speculative
    }

    /// <summary>
    /// Passes each request on to the inner handler; a single user here needs no queue.
    /// </summary>
    public class RateLimitedHttpMessageHandler : DelegatingHandler
    {
        public RateLimitedHttpMessageHandler(HttpMessageHandler handler, Priority basePriority)
            : base(handler)
        {
            BasePriority = basePriority;
        }

        public Priority BasePriority { get; }
    }
}
