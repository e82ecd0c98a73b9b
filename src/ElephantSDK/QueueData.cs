/*
 * Serializable holder for a queue of ElephantRequest items kept in a list.
 */
using System;
using System.Collections.Generic;

namespace ElephantSDK
{
    [System.Serializable]
    public class QueueData
    {
        public List<ElephantRequest> queue;
    }
}
