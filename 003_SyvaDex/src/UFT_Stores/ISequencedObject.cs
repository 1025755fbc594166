using MilaBex;
using SyreVex;
using System;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;

namespace SyvaDex.UFT_Stores
{
    /// <summary>
    /// Implementers expose a settable 32-bit sequence number.
    /// </summary>
    public interface ISequencedObject
    {
        Int32 SequenceNumber { get; set; }
    }
}
