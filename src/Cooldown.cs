/*
 * Tracks a cooldown by storing when it ends and comparing against Time.time.
 */
using UnityEngine;

[System.Serializable]
public class Cooldown
{
    [SerializeField] float cooldown;
    private float nextExecuteTime;
    public bool coolingDown => Time.time < nextExecuteTime;
    public void StartCooldown() => nextExecuteTime = Time.time + cooldown;
}
