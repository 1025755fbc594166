/*
 * Declares two internal version strings as constants; nothing here runs.
 */
using System;

internal class ProcessedByFody
{
    internal const string FodyVersion = "4.2.1.0";
    internal const string PropertyChanged = "2.6.1.0";
}
