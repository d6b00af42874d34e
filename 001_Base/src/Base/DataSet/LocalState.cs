/*
 * Readiness of local data: ready, not ready, or waiting for providers.
 */
namespace Base.DataSet
{
    enum LocalState { Ready, NotReady, WaitingProviders }
}
