/*
 * Fixed resource names kept as shared string constants.
 */
using UnityEngine;

public class ResourceName
{
    public static readonly string AUDIO_MANAGER = "AudioManager";
    public static readonly string NET_NORAML = "net_00";
    public static readonly string NET_BOSS = "net_01";
}
