/*
 * Wraps one SQLite connection, either in memory or on a file, and runs SQL text against it.
 * OpenConnection must be called first, because ExecuteCommand and ExecuteReader return false or
 * null while no connection exists. CloseConnection, also reached through Dispose, disposes the
 * recorded commands and then the connection.
 */
using System;
using System.Collections.Generic;
using MilaBex;
using System.Data.SQLite;

namespace SyvaDex
{
    public class SqlLiteDb : IDisposable
    {
        protected SQLiteConnection sqlite_conn;
        protected List<SQLiteCommand> sqlite_cmds;

        public SqlLiteDb()
        {
            sqlite_cmds = new List<SQLiteCommand>();
            sqlite_conn = null;
        }

        public void Dispose()
        {
            CloseConnection();
        }

        /// <summary>
        /// Only records the command so that CloseConnection disposes it later; no connection is
        /// opened here.
        /// </summary>
        public void CreateConnection(SQLiteCommand sqlCmd)
        {
            sqlite_cmds.Add(sqlCmd);
        }

        public void CloseConnection()
        {
            // With no open connection this returns at once, so Dispose can run repeatedly or
            // before OpenConnection.
            if (sqlite_conn == null) return;

            foreach (var sqlCmd in sqlite_cmds)
            {
                sqlCmd?.Dispose();
            }

            sqlite_conn.Close();
            sqlite_conn.Dispose();
            sqlite_conn = null;
        }

        /// <summary>
        /// An empty or whitespace path gives an in-memory database, and any other path becomes the
        /// data source. The method returns true or lets the exception from Open propagate.
        /// </summary>
        public bool OpenConnection(string filePath = "")
        {
            string dbReference = string.Empty;
            dbReference = "Data Source = :memory:" + ";Version=3;";

            if (!string.IsNullOrWhiteSpace(filePath))
            {
                dbReference = @"Data Source =" + filePath + ";Version=3;";
            }

            sqlite_conn = new SQLiteConnection(dbReference);
            sqlite_conn.Open();
            return true;
        }

        protected bool ExecuteNonQuery(string cmdAsString)
        {
            if (string.IsNullOrEmpty(cmdAsString)) return false;
            return ExecuteCommand(cmdAsString);
        }

        public bool ExecuteCommand(string cmdAsString)
        {
            // Any exception from the command is swallowed and reported only as false.
            if (string.IsNullOrEmpty(cmdAsString) || sqlite_conn == null) return false;
            try
            {
                using (var sqlCmd = new SQLiteCommand(cmdAsString, sqlite_conn))
                {
                    sqlCmd.ExecuteNonQuery();
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        public SQLiteDataReader ExecuteReader(string cmdAsString)
        {
            if (string.IsNullOrEmpty(cmdAsString) || sqlite_conn == null) return null;

            try
            {
                using (var sqlCmd = new SQLiteCommand(cmdAsString, sqlite_conn))
                {
                    return sqlCmd.ExecuteReader();
                }
            }
            catch (Exception)
            {
                // A failed query is logged and turned into null, so callers must check the result.
                UFT_Helper.ShowLogMessage("Error reading MarketWatches", "", NorenConstants.LogMsgType.Error);
                return null;
            }
        }
    }
}
