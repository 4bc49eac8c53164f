using UnityEngine;

/// <summary>
/// The project's sound asset: Clips in the order of their indexes.
/// </summary>
public class GameSoundParameters : SoundParameters
{
    public AudioClip[] Clips;

    public override AudioClip[] GetSources()
    {
        return Clips;
    }
}
