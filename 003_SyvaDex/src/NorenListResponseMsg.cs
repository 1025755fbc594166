/*
 * Holds a typed list reply beside the standard status fields and turns that list into a DataView,
 * with one column per public field of T and one row per item.
 */
using System.Collections.Generic;
using System.Data;

namespace SyvaDex
{
    public class NorenListResponseMsg<T> : StandardResponse
    {
        public List<T> ValueList {  get; set; }

        public NorenListResponseMsg()
        {
            ValueList = new List<T>();
        }
        /// <summary>
        /// Takes only Stat and EMsg from a single-message reply and sets the list to null, so only
        /// the status is carried.
        /// </summary>
        public void CopyStd(NorenResponseMsg Rregret)
        {
        	Stat = Rregret.Stat;
        	EMsg = Rregret.EMsg;
            ValueList = null;
        }
        public System.Data.DataView GetDataView()
        {
            DataTable rt = new DataTable(typeof(T).Name);

            System.Reflection.FieldInfo[] fi = typeof(T).GetFields();

            foreach (System.Reflection.FieldInfo info in fi)
            {
                rt.Columns.Add(info.Name);
            }

            foreach (T item in ValueList)
            {
                object[] values = new object[fi.Length];
                for (int i = 0; i < fi.Length; i++)
                {
                    values[i] = fi[i].GetValue(item);
                }

                rt.Rows.Add(values);
            }
            
            return rt.DefaultView;

        }
    }
}
