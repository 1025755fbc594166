/*
 * Callback shapes for REST replies: one message, or a chart-data list, plus a success flag.
 */
using SyreVex;

namespace SolriLia
{
    public delegate void OnRestApiResponse(NorenResponseMsg Response, bool ok);
    public delegate void OnRestApiResponseList(NorenListResponseMsg<ChartDataItem> Response, bool ok);
}
