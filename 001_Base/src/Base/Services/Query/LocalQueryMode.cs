/*
 * Local query by record count or by date range; Undefined is -1, so ByRecordCount is 0.
 */
namespace Base.Services.Query
{
    enum LocalQueryMode { Undefined=-1, ByRecordCount, ByDateRange }
}
