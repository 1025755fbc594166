/// <summary>
/// Each key is produced by StringDecoder.aw from a number; the text is only known at run time.
/// </summary>
internal static class AppKeys
{
    public static string StringKeyOne = StringDecoder.aw(1602505759);
    public static string StringKeyTwo = StringDecoder.aw(1602505779);
    public static string StringKeyThree = StringDecoder.aw(1602506709);
    public static string StringKeyFour = StringDecoder.aw(1602506627);
}
