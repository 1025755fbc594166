/*
 * Declares shared XML-related state: a serializable value-and-default pair, a record that keeps
 * strings and XmlNode references privately, and a static class holding node lists, profile names,
 * dictionaries and three XmlDocument slots. Because ColumnProfiles is static, every caller in the
 * process shares one copy of this state.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;

using ColumnProfileApp;

namespace ColumnProfileApp
{
    [Serializable()]
    public sealed class SettingsItem
    {
        public string Value { get; set; }
        public string DefValue { get; set; }
        /// <summary>
        /// The parameters shadow the property names, so the this. qualifier below is required;
        /// without it each assignment would copy a parameter onto itself and leave both properties
        /// unchanged.
        /// </summary>
        public void SetValues(string Value, string DefValue)
        {
            this.Value = Value;
            this.DefValue = DefValue;
        }
    }
}

public sealed class ProfileRecord
{
    private string? IDModule;
    private string? Shifr;
    private string? NameAlpabet;
    private string? Alpabet;
    private XmlNode? NodeRecordID;
    private XmlNode? NodeShifr;
    private XmlNode? NodeNameAlpabet;
    private XmlNode? NodeAlpabet;
    private XmlNode? NodeModule;
    private int ShiftFrom;
}

public static class ColumnProfiles
{
    #region Таков путь.

    /// <summary>
    /// Список столбцов.
    /// </summary>
    static XmlNodeList prs;
    /// <summary>
    /// Список модулей.
    /// </summary>
    static XmlNodeList xnlMODULE;
    /// <summary>
    /// Список записей.
    /// </summary>
    static XmlNodeList xnlRECORD;
    /// <summary>
    /// Список значений.
    /// </summary>
    static XmlNodeList xnlID;
    /// <summary>
    /// Собственно список из столбцов выбранного ID.
    /// </summary>
    static XmlNodeList prslist;
    /// <summary>
    /// These names start as String.Empty rather than null, so comparisons and Length checks work
    /// before any profile is chosen.
    /// </summary>
    public static string DefaultProfile = String.Empty;
    public static string ActiveProfile = String.Empty;
    public static string LastProfile = String.Empty;
    /// <summary>
    /// Список строка-идентификатор.
    /// </summary>
    public static List<string> ColumnNames = new List<string>();
    /// <summary>
    /// Both dictionaries use the default case-sensitive string comparer; Add with an existing key
    /// throws ArgumentException, while indexer assignment overwrites the entry.
    /// </summary>
    public static Dictionary<string, XmlNode> NodeIndex = new Dictionary<string, XmlNode>();
    public static Dictionary<string, XmlNode> NodeLookup = new Dictionary<string, XmlNode>();
    /// <summary>
    /// Словарь настроечных значений.
    /// </summary>
    public static Dictionary<string, SettingsItem> SettingsByKey = new Dictionary<string, SettingsItem>();

    /// <summary>
    /// Список доступных признаков.
    /// </summary>
    private static ObservableCollection<string> listATTR = new ObservableCollection<string>();

    static Dictionary<string, string> ListValue = new Dictionary<string, string>();
    static Dictionary<string, string> listMODULE = new Dictionary<string, string>();

    /// <summary>
    /// All three documents start null, so any member access before assignment throws
    /// NullReferenceException.
    /// </summary>
    public static XmlDocument ProfileDocument = null;
    public static XmlDocument SourceDocument = null;
    public static XmlDocument BackupDocument = null;

    static Dictionary<string, string> listPairs = new Dictionary<string, string>();
    #endregion
}
