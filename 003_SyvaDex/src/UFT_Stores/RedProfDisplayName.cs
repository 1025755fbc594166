using System;
using System.ComponentModel;

namespace SyvaDex.UFT_Stores
{
    /// <summary>The caption of a risk profile parameter in the property grid (RedProfileData).</summary>
    [AttributeUsage(AttributeTargets.Property)]
    internal sealed class RedProfDisplayName : DisplayNameAttribute
    {
        public RedProfDisplayName(string displayName) : base(displayName)
        {
        }
    }

    /// <summary>The hint (description) of a risk profile parameter in the property grid.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    internal sealed class RedProfDisplayHint : DescriptionAttribute
    {
        public RedProfDisplayHint(string hint) : base(hint)
        {
        }
    }
}
