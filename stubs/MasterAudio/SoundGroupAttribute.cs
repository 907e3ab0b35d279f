// Stand-in for MasterAudio's [SoundGroup] inspector attribute (global namespace, as the game uses it).
using System;

[AttributeUsage(AttributeTargets.Field)]
public class SoundGroupAttribute : Attribute
{
}
