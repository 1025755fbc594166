using System.IO;
using System.Text;

namespace SyvaDex.UFT_Stores;

/// <summary>
/// 匯出 CSV 工具
/// </summary>
public sealed class CsvExporter {
    /// <summary>
    /// 建構式
    /// </summary>
    /// <param name="fileSplitter">檔案分隔字元</param>
    public CsvExporter(string fileSplitter)
    {
        _splitter = fileSplitter;
    }

    /// <summary>
    /// 取得分隔字元
    /// </summary>
    /// <returns>分隔字元</returns>
    /// <remarks>傳回<see cref="_splitter"/>的第一個字元</remarks>
    public char GetSplitter()
    {
      // This throws if the splitter is empty.
      return _splitter[0];
    }

    // ++ Methods

    /// <summary>
    /// 自動把 <see cref="_splitter"/> 加入欄位值結尾
    /// </summary>
    /// <param name="value">欄位值</param>
    /// <param name="wrapperFormat">欄位值格式</param>
    public void Append(string value, string? wrapperFormat)
    {
        wrapperFormat ??= "{0}";
        string wValue = string.Format(wrapperFormat, value);
        bool quoted   = _splitter.Length > 0 && wValue.Contains(_splitter);
        string value2 = quoted ? wValue.Replace("\"", "\"\"") : wValue;
        value2 = quoted ? string.Format("\"{0}\"", value2) : value2;
        _builder.Append(value2);
        _builder.Append(_splitter);
    }

    /// <summary>
    /// 把最後欄位的分隔字元移除
    /// </summary>
    public void RemoveTailSplitter()
    {
        // This drops exactly one character, the splitter left by the last field Append, so it
        // assumes a one-character splitter. It throws on an empty buffer. The row then ends with a
        // newline.
        _builder.Remove(_builder.Length - 1, 1);
        _builder.AppendLine();
    }

    /// <summary>
    /// 換行動作
    /// </summary>
    public void AppendLine()
    {
        _builder.AppendLine();
    }

    /// <summary>
    /// 只附加字串(不附加分隔字元）
    /// </summary>
    /// <param name="text">字串</param>
    public void Append(string text)
    {
        if (string.IsNullOrEmpty(text)) {
            return;
        }

        _builder.Append(text);
    }

    /// <summary>
    /// 換行後附加字串(不附加分隔字元）
    /// </summary>
    /// <param name="text">要附加的內容</param>
    public void AppendLine(string text)
    {
        if (string.IsNullOrEmpty(text)) {
            return;
        }

        // The newline comes before the text. Null or empty text adds neither.
        _builder.AppendLine();
        _builder.Append(text);
    }

    /// <summary>
    /// 匯製成CSV檔案
    /// </summary>
    /// <param name="filename">檔案名稱</param>
    /// <returns>檔案名稱</returns>
    public string Export(string filename)
    {
        // Any existing file is overwritten. The buffer is cleared only after a successful write,
        // so a failed write keeps the rows.
        File.WriteAllText(filename, _builder.ToString());
        _builder.Clear();
        return filename;
    }

    private readonly StringBuilder _builder = new();
    private readonly string _splitter;
}
