/*
 * A list reply whose ChartData property returns the base's list field itself, so changes to it
 * affect the response.
 */
using System.Collections.Generic;
namespace SolriLia
{
    public class ChartDataResponse : NorenListResponseMsg<ChartDataItem>
    {
        public List<ChartDataItem> ChartData
        {
            get { return list; }
        }
        public ChartDataResponse()
        {

        }
    }    
}
