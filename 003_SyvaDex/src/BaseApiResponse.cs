/*
 * Base for API response handlers: subclasses override FetchReposonse to consume an HTTP reply, and
 * DeserializeJson turns a JSON body into a NorenResponseMsg.
 */
using System;
using System.Buffers;
using System.Collections.Concurrent;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text.Json.Serialization;
using System.Windows;
using System.Windows.Threading;
using DevExpress.Xpf.Docking;
using SyreVex;
using NorenRTD;
using DevExpress.Data;
using MilaBex;
using ProtoBuf;
using SyvaDex;
using System.Text.Json;
namespace SyvaDex
{
	public class BaseApiResponse
	{
		public BaseApiResponse()
		{
		}

		public virtual void FetchReposonse(HttpResponseMessage response, string text)
		{
		}


		/// <summary>
		/// Any parse exception is written to the console and returns null, so callers must check
		/// the result for null.
		/// </summary>
		public NorenResponseMsg DeserializeJson(string body)
		{
			NorenResponseMsg data = new NorenResponseMsg();

			try
			{
				data = System.Text.Json.JsonSerializer.Deserialize<NorenResponseMsg>(body);

			}
			catch(Exception ex)
			{
				Console.WriteLine("Api got error. err=" + ex.ToString());
				return null;
			}

			return data;
		}
	}
}
