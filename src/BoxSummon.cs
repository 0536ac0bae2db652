/*
 * Each frame, checks whether the summon key went down that frame and, if so, spawns one unrotated
 * box at this object's position.
 */
using UnityEngine;

public class BoxSummon : MonoBehaviour
{
    public Transform player;
    public GameObject box;
    public KeyCode summonKey = KeyCode.T;
    private void Start()
    {

    }

    private void Update()
    {
        Summon();
    }

    void Summon()
    {
        if (Input.GetKeyDown(summonKey))
        {
            Instantiate(box, transform.position, Quaternion.identity);
        }
    }
}
