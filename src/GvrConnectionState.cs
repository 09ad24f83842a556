using UnityEngine;
using System;
using Gvr.Internal;

/// <summary>
/// Enum codifying Daydream Controller connection states.
/// </summary>
public enum GvrConnectionState
{
    /// <summary>
    /// Disconnected is the first member, so it is the default value of this enum.
    /// </summary>
    Disconnected,
    Scanning,
    Connecting,
    Connected,
    Error
}
