/*
 * Holds the update description read from the server JSON: the offered version, an optional direct
 * download URL, a mandatory flag, and a file name used to build the URL when none is given.
 */
namespace SyvaDex;

public sealed class UpdateDetails
{
    string _version;
    string _downloadUrl;
    bool _isMandatory;
    string _fileName;

    public string Version
    {
        get { return _version; }
        set { _version = value; }
    }
    public string DownloadUrl
    {
        get { return _downloadUrl; }
        set { _downloadUrl = value; }
    }
    public bool IsMandatory
    {
        get { return _isMandatory; }
        set { _isMandatory = value; }
    }

    public string FileName
    {
        get
        {
            return _fileName;
        }
        set { _fileName = value; }
    }
}
