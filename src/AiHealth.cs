/*
 * Tracks an enemy's health; when damage brings it to zero or below, it awards a random score and
 * credit amount, raises the kill count and destroys the enemy.
 */
using UnityEngine;

public class AiHealth : MonoBehaviour
{
    [SerializeField] AiAgent agent;
    [SerializeField] EnemySpawner eSpawner;
    public float maxHealth;
    public float currentHealth;
    public Rigidbody enemy;

    void Start()
    {
        currentHealth = maxHealth;
        enemy = GetComponent<Rigidbody>();
    }

    public void TakeDamage(float amount)
    {
        currentHealth -= amount;
        if(currentHealth <= 0f && currentHealth + amount > 0f) // only the blow that brings it to zero
        {
            Die(agent);
        }
        // Destroy takes effect at the end of the frame, so this log still runs after a killing
        // blow.
        Debug.Log(string.Format("{0}", currentHealth));
    }

    void Die(AiAgent agent) //Functions als je dood gaat
    {
        // With int arguments Random.Range excludes the upper bound, so each award is between 100
        // and 349.
        ScoreManager.ScoreInstance.AddPoint(Random.Range(100,350));
        ScoreManager.ScoreInstance.AddCred(Random.Range(100, 350));
        PlayerLogic.killCount += 1;
        Destroy(gameObject);
    }

    void Update()
    {
        
    }
}
