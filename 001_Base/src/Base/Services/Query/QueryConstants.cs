/*
 * Query content kinds, and whether a service runs locally or remotely.
 */
namespace Base.Services.Query
{
    enum QueryContentType { Undefined = 0, HistoricSeries, FormulaSeries }

    enum ServiceLocation { LocalService, RemoteService }
}
