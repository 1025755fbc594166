/*
 * Holds one shared NewsApiMain reference, null until some code assigns it.
 */
using CozyMQFramework;
using SyreVex;

namespace NewsApi
{
    static class NorenNewsStore
    {
        public static NewsApiMain m_NorenNewsApiMain = null;
    }
}
