/*
 * Keeps the last NorenBluApiMain built, for code that holds no reference to it.
 */
using System.Runtime.CompilerServices;
using CozyMQSpace.Core.Utils;
using MilaBex;
using OmsProtos;


namespace NorenBluApi;

internal static class BluApiHolder
{
    public static NorenBluApiMain Current;
}
