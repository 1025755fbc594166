/*
 * View model for the report window. It offers three exchanges and remembers a member ID for each,
 * stored in settings as a serialized dictionary together with the last chosen exchange. Generating
 * checks the ID, sets the report generator's properties, saves both settings, runs one report
 * chosen by the flags and closes the window.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using MilaBex;

namespace SyvaDex;

/// <summary>
///     View model for UI window
/// </summary>
public sealed partial class EdisRepoVModel : BaseWinViewModel
{
	private EdisRepoWin _edisRepoWin;
	/// <summary>
	/// Report flags: the first true one in the order para1, para2, ucc, UCCSum picks the report.
	/// With none set, GenTpin(true) runs.
	/// </summary>
	public bool para1;
	public bool para2;
	public bool ucc;
	public bool UCCSum;
	public string m_selStockExch;
	private RelayCommand _cmdGenerateRepo;
	private List<string> _srcStockExch;
	private string _strDefMemId = string.Empty;


	#region Construtor

	public EdisRepoVModel(EdisRepoWin edisRepoWin)
	{
		_edisRepoWin = edisRepoWin;
		cmdGenerateRepo = new RelayCommand(_btnGenerateRepo_Click);
		SetdicMemberIdList(new Dictionary<string, string>());
		srcStockExch = new List<string>();
		// Must run before selStockExch is assigned, because that setter looks up the dictionary by
		// exchange.
		LoadPrevMemIDList();
		srcStockExch.Add(TextHelper.StrNse);
		srcStockExch.Add(TextHelper.StrBse);
		srcStockExch.Add(TextHelper.StrNseFut);
		 // Restores the last exchange used; an empty setting falls back to NSE.
		 selStockExch = NorenStores.settingsStore.GetValue(UFTConstants.m_SelectedESRExch, string.Empty);
		if (string.IsNullOrEmpty(selStockExch)) selStockExch = TextHelper.StrNse;
	}

	#endregion
	
	#region Commands

	public RelayCommand cmdGenerateRepo
	{
		get => _cmdGenerateRepo;
		set
		{
			if (Equals(_cmdGenerateRepo, value)) return;
			_cmdGenerateRepo = value;
			OnPropertyChanged();
		}
	}


	#endregion
	
	/// <summary>
	/// Maps each exchange string to its member ID. After LoadPrevMemIDList it has entries for NSE,
	/// BSE and NSE futures.
	/// </summary>
	private Dictionary<string, string> _dicMemberIDList;

	private Dictionary<string, string> GetdicMemberIdList() => _dicMemberIDList;

	private void SetdicMemberIdList(Dictionary<string, string> dicMemberIDList)
	{
		if (Equals(_dicMemberIDList, dicMemberIDList)) return;
		_dicMemberIDList = dicMemberIDList;
		OnPropertyChanged();
	}

    public string selStockExch
    {
        get => m_selStockExch;
        set
        {
            if (string.Equals(m_selStockExch, value, StringComparison.Ordinal)) return;
            m_selStockExch = value;
            OnPropertyChanged();
            // Switching exchange loads that exchange's saved member ID into the input.
            if (!string.IsNullOrEmpty(m_selStockExch))
                strDefMemId = GetdicMemberIdList()[m_selStockExch];
        }
    }

    public List<string> srcStockExch
	{
		get => _srcStockExch;
		set
		{
			if (Equals(_srcStockExch, value)) return;
			_srcStockExch = value;
			OnPropertyChanged();
		}
	}

	/// <summary>
	/// Clears all report flags and reloads the member ID for the current exchange.
	/// </summary>
	internal void SetCheckBoxes()
	{
		para1 = false;
		para2 = false;
		ucc = false;
		UCCSum = false;
		if (!string.IsNullOrEmpty(selStockExch)) strDefMemId = GetdicMemberIdList()[selStockExch];
	}
	

	private void LoadPrevMemIDList()
	{
		var result = NorenStores.settingsStore.GetValue(UFTConstants.m_EsrDefMemIDs, string.Empty);
		Dictionary<string, string> dc = new();
		// A failed or null deserialization leaves an empty dictionary. Missing exchanges are then
		// added with empty IDs; for example, saved text holding only the NSE entry gains BSE and
		// NSE-futures entries.
		if (!string.IsNullOrEmpty(result)) UFT_Helper.TryDeserailizeString(result, ref dc);
		if (dc == null) dc = new Dictionary<string, string>();

		if (!dc.ContainsKey    (TextHelper.StrNse))  dc.Add(TextHelper.StrNse, string.Empty);
		if (!dc.ContainsKey    (TextHelper.StrBse))  dc.Add(TextHelper.StrBse, string.Empty);
		if (!dc.ContainsKey(TextHelper.StrNseFut)) dc.Add(TextHelper.StrNseFut, string.Empty);
			SetdicMemberIdList(dc);
	}

	private void GenerateRepo()
	{
		// A blank or whitespace ID stops here with a failure notice, before anything is saved.
		if (string.IsNullOrWhiteSpace(strDefMemId))
		{
			NotifyManager.NotifyFailedLog(TextHelper.EnterMemberId, false);
			return;
		}

		UFT_Stores.eDisReportGen.InstExchPropName = strDefMemId;

		// Any exchange other than StrNse or StrNseFut is treated as BSE.
		if (selStockExch == TextHelper.StrNse)
			UFT_Stores.eDisReportGen.EdisEsr = TextHelper.NseCmAndNseEq;
		else if (selStockExch == TextHelper.StrNseFut)
			UFT_Stores.eDisReportGen.EdisEsr = TextHelper.NseCdFut;
		else
			UFT_Stores.eDisReportGen.EdisEsr = TextHelper.BseBseEq;

		// The entered ID is stored under the current exchange before serializing, so the next
		// window opens with it filled in.
		GetdicMemberIdList()[selStockExch] = strDefMemId;

		string memIdLst = string.Empty;
		UFT_Helper.TrySerializeString(GetdicMemberIdList(), ref memIdLst);
		NorenStores.settingsStore.SetValue(UFTConstants.m_EsrDefMemIDs, memIdLst, string.Empty);
		NorenStores.settingsStore.SetValue(UFTConstants.m_SelectedESRExch, selStockExch, string.Empty);
		if (para1) UFT_Stores.eDisReportGen.GenTpin();
		else if (para2) UFT_Stores.eDisReportGen.GenSofp();
		else if (ucc) UFT_Stores.eDisReportGen.GenUCCList();
		else if (UCCSum) UFT_Stores.eDisReportGen.GenUCCSum();
		else if (!para1 && !para2 && !ucc && !UCCSum) UFT_Stores.eDisReportGen.GenTpin(true);

		_edisRepoWin.Close();
	}

	private void _btnGenerateRepo_Click()
	{
		GenerateRepo();
	}


	public string strDefMemId
	{
		get => _strDefMemId;
		set
		{
			if (string.Equals(_strDefMemId, value, StringComparison.Ordinal)) return;
			_strDefMemId = value;
			OnPropertyChanged();
		}
	}
}
