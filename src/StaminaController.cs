/*
 * The player's sprint fuel: starts full, Sprinting drains it over time, and while the player is
 * not sprinting Update refills it up to the maximum.
 */
using UnityEngine;

public class StaminaController : MonoBehaviour
{
    [Header("Stamina values")]
    [SerializeField] float maxFuel = 100f;
    [SerializeField] float drainRate = 20f;
    [SerializeField] float refillRate = 10f;

    [Header("Stamina state")]
    public float playerFuel;
    public bool sprinting;

    void Awake()
    {
        playerFuel = maxFuel;
    }

    void Update()
    {
        if (!sprinting)
        {
            playerFuel = Mathf.Clamp(playerFuel + refillRate * Time.deltaTime, 0f, maxFuel);
        }
    }

    public void Sprinting()
    {
        playerFuel = Mathf.Clamp(playerFuel - drainRate * Time.deltaTime, 0f, maxFuel);
    }
}
