/*
 * Gives each box a random section label, a mass of 15 and a colour that matches its section,
 * reapplied on every physics step. Delivery zones compare this label with their own GameObject
 * name.
 */
using UnityEngine;

public class BoxProperties : MonoBehaviour
{
    Renderer box;
    public string sectionNum;

    [SerializeField]
    int boxMass;

    [SerializeField]
    Rigidbody boxRb;
    
    public Color boxColor;

    // Start is called before the first frame update
    void Start()
    {
        box = GetComponent<Renderer>();

        // Random.Range with ints excludes the maximum, so the label is Section 1 to Section 4,
        // which matches the four cases in ColorPicker.
        sectionNum = "Section " + Random.Range(1, 5).ToString();
        boxMass = 15;
        boxRb.mass = boxMass;
        boxColor = Color.white;
        // This white lasts only until the first FixedUpdate replaces it with the section colour.
        box.material.color = boxColor;  
    }

    void FixedUpdate()
    {
        ColorPicker();
    }
    void ColorPicker()
    {
        if(sectionNum == "Section 1")
        {
            box.material.color = Color.blue;
        }
        else if(sectionNum == "Section 2")
        {
            box.material.color = Color.red;
        }
        else if(sectionNum == "Section 3")
        {
            box.material.color = Color.green;
        }
        else if(sectionNum == "Section 4")
        {
            box.material.color = Color.yellow;
        }
    }
}
