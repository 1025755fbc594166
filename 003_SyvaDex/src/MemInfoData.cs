/*
 * Holds a designation and a name as two settable strings, with the constructor taking the
 * designation first and the name second.
 */
namespace SyvaDex
{
    public sealed class MemInfoData
    {
        public MemInfoData(string strDesig, string strName)
        {
            this.strName = strName;
            this.strDesig = strDesig;
        }

        string desigValue;
        public string strDesig
        {
            get { return desigValue; }
            set { desigValue = value; }
        }

        string nameValue;
        public string strName
        {
            get { return nameValue; }
            set { nameValue = value; }
        }

    }
}
