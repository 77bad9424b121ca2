using System;

namespace SeldaLio.RefitInternalGenerated
{
    /// <summary>Marks the generated API client so that the linker keeps it.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    sealed class PreserveAttribute : Attribute
    {
    }
}
