/*
 * Response containers for the JSON API. NorenResponseMsg carries stat and emsg.
 * NorenListResponseMsg adds a typed list, which the list response handler fills, and exposes that
 * list as a DataView.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Reflection;
using System.Data;

namespace SolriLia
{
    public class NorenListResponseMsg<T> : StandardResponse
    {
        public List<T> list;
        public NorenListResponseMsg()
        {
            this.list = new List<T>();
        }

        [JsonIgnore]
        public DataView dataView
        {
            get
            {
                DataTable dataTable = new DataTable(typeof(T).Name);
                FieldInfo[] Fields = typeof(T).GetFields();
                foreach (FieldInfo info in Fields)
                    dataTable.Columns.Add(info.Name);
                foreach (T t in this.list)
                {
                    var values = new object[Fields.Length];
                    for (int i = 0; i < Fields.Length; i++)
                        values[i] = Fields[i].GetValue(t);
                    dataTable.Rows.Add(values);
                }
                return dataTable.DefaultView;
            }
        }
        public void Copy(NorenResponseMsg baseObject)
        {
            this.stat = baseObject.stat;
            this.emsg = baseObject.emsg;
            // list becomes null, so code that reads a status-only response must check it before
            // iterating.
            this.list = null;
        }
    }

    public class NorenResponseMsg
    {
        public string stat;
        public string emsg;

        public NorenResponseMsg() { }

        public virtual string toJson()
        {
            string jsonString = string.Empty;
            // Returns null instead of throwing when serialization fails. Null fields are omitted.
            try
            {
                jsonString = JsonSerializer.Serialize(this, new JsonSerializerOptions() { IgnoreNullValues = true });
            } catch (Exception ex)
            {
                Console.WriteLine("OnMessageNotify() : " + ex.ToString());
                return null;
            }
            return jsonString;
        }

    }
}
