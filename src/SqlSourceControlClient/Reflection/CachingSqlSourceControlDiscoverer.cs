/*
 * Wraps another discoverer and keeps the first non-null result it returns, so later calls get that
 * same object without discovering again.
 */
using ZalriLio.SqlSourceControl.Client.SmartAssemblySafeguarding;

namespace ZalriLio.SqlSourceControl.Client.Reflection
{
    [DoNotCapture]
    [DoNotCaptureVariables]
    internal class CachingSqlSourceControlDiscoverer : ISqlSourceControlDiscoverer
    {
        private readonly ISqlSourceControlDiscoverer _sqlSourceControlDiscovererImplementation;
        private GetClientResult _cachedResult;
        private readonly object _syncRoot = new object();

        public CachingSqlSourceControlDiscoverer(ISqlSourceControlDiscoverer sqlSourceControlDiscovererImplementation)
        {
            _sqlSourceControlDiscovererImplementation = sqlSourceControlDiscovererImplementation;
        }

        public GetClientResult Discover(IResultHandler handler)
        {
            lock (_syncRoot)
            {
                // The lock makes concurrent first callers wait instead of each running discovery.
                // If the inner call throws, nothing is stored and the next call tries again. Once
                // a result is cached, the handler passed on later calls is not used.
                _cachedResult = _cachedResult ?? _sqlSourceControlDiscovererImplementation.Discover(handler);
                return _cachedResult;
            }
        }
    }
}
