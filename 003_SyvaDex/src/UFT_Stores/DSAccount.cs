namespace SyvaDex.UFT_Stores;

/// <summary>
/// 會計科目
/// </summary>
public sealed class DSAccount {
    /// <summary>
    /// ID 初始數
    /// </summary>
    public static long IdSeed = 1000;

    /// <summary>
    /// 科目代碼
    /// </summary>
    public string AcctID {
        get => _acctId;
        set => _acctId = value;
    }

    /// <summary>
    /// 父科目ID
    /// </summary>
    public long ParentID {
        get => _parentId;
        set => _parentId = value;
    }

    /// <summary>
    /// 科目ID
    /// </summary>
    public long ID {
        get => _id;
        set => _id = value;
    }

    /// <summary>
    /// 建構式
    /// </summary>
    /// <param name="acctId">科目代碼</param>
    /// <param name="parentId">父科目ID</param>
    /// <param name="id"><see cref="ID"/></param>
    public DSAccount(string acctId, long parentId, long id = 0) {
        AcctID   = acctId;
        ParentID = parentId;
        // An id of 0 takes the current IdSeed and then advances it, so automatic IDs run 1000,
        // 1001 and so on. A non-zero id is kept as given and leaves IdSeed unchanged.
        ID       = id == 0 ? IdSeed++ : id;
    }

    private string _acctId;
    private long   _parentId;
    private long   _id;
}
