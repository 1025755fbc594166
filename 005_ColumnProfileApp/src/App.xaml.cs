/*
 * Exposes one static StreamWriter field, null until other code assigns it.
 */
using System.IO;

public static class LogFileWriter
{
    public static StreamWriter Writer;
}
