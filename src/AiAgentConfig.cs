/*
 * Editor-creatable asset holding an agent's time and distance limits.
 */
using UnityEngine;

[CreateAssetMenu]
public class AiAgentConfig : ScriptableObject
{
    public float maxTime = 1.0f;
    public float maxDistance = 0.5f;
    public float maxSightDistance = 5;
}
