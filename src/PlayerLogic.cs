/*
 * Holds player health along with the static alive flag and kill count. Update reports a loss to
 * GameManager once health reaches zero outside the MainMenu scene, and the playerAlive guard makes
 * this happen only once. UpdateStats applies a raised max health.
 */
using Cinemachine;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayerLogic : MonoBehaviour
{
    public static int upgradedMaxPlayerHP;
    public int maxPlayerHp;
    public float curPlayerHp;
    public static bool playerAlive;
    public GameObject playerRb;
    public CharacterCon movement;
    public MouseLook look;
    public static int killCount;


    void Start()
    {
        ResKillCount();
        maxPlayerHp = 100;
        upgradedMaxPlayerHP = maxPlayerHp; 
        playerAlive = true;
        curPlayerHp = maxPlayerHp;
    }

    void Update()
    {
        if (curPlayerHp <= 0 && playerAlive)
        {
            if (SceneManager.GetActiveScene().name != "MainMenu")
            {
                GameObject.FindObjectOfType<GameManager>().Lose();
                playerAlive = false;
                StopAllCoroutines();
            }
        }
    }

    public void ResKillCount()
    {
        killCount = 0;
    }

    public void UpdateStats()
    {
        if (upgradedMaxPlayerHP > maxPlayerHp)
        {
            maxPlayerHp = upgradedMaxPlayerHP;         
            // Adds a quarter of the new max to current health without capping it. For example,
            // raising max from 100 to 120 adds 30, so 80 health becomes 110.
            curPlayerHp += (maxPlayerHp * 0.25f);
        }
    }
}
