/*
 * Places two screen-space pointers each frame. One sits over the section whose name matches the
 * carried box's sectionNum. The other sits over the extraction point whenever the wave count is a
 * multiple of five or the tutorial extract flag is set. Sections and the extract point are found
 * by tag once in Start, so objects tagged later are not picked up. Update runs ShowMarker and
 * ShowExtract, and both send world positions through PointerStayOnScreen, which projects them with
 * the main camera and keeps them inside the screen edges.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class DeliverLocPointer : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so a later instance overwrites an earlier one.
    /// </summary>
    public static DeliverLocPointer instance;
    [Header("Extract pointer")]
    [SerializeField] private Image extractImage;
    [SerializeField] private TextMeshProUGUI extractText;
    GameObject extractPoint;

    [Header("Delivery pointer")]
    [SerializeField] private Image pointerImage;
    [SerializeField] private TextMeshProUGUI pointerText;
    private Transform pointerTargetPos;

    GameObject[] locations;
    GameObject box;

    private void Awake() {
        instance = this;
    }

    private void Start() {
        locations = GameObject.FindGameObjectsWithTag("Section"); // Getting the sections for the delivery point

        pointerImage.enabled = false;
        pointerText.enabled = false;

        extractPoint = GameObject.FindGameObjectWithTag("ExtractPoint");
        extractImage.enabled = false;
        extractText.enabled = false;
    }

    void Update()
    {
        ShowMarker();
        ShowExtract();
    }

    public void ShowMarker() {
        box = PickUp.currentBox;

        // Boxes whose name contains Prop are excluded, so carrying a prop hides the delivery
        // pointer.
        if(PickUp.pickedUp == true && !box.name.Contains("Prop")) { // Only shows if you have a box and is equal to activ box delivery location
            pointerImage.enabled = true;
            pointerText.enabled = true;

            // The loop does not break, so if several sections share the box's section name, the
            // last match in the array sets the position.
            for (int i = 0; i < locations.Length; i++)
            {
                if (locations[i].name == box.GetComponent<BoxProperties>().sectionNum)
                {
                    pointerImage.transform.position = PointerStayOnScreen(locations[i].transform.position);
                }
            }
        }
        else {
            pointerImage.enabled = false;
            pointerText.enabled = false;
        }

    }

    public void ShowExtract() {
        // waveCount starts at 1, so this shows on waves 5, 10, 15 and so on.
        if (EnemySpawner.waveCount % 5 == 0 || ExtractTrigger.tutorialExtract) {
            extractImage.enabled = true;
            extractText.enabled = true;
            extractImage.transform.position = PointerStayOnScreen(extractPoint.transform.position);
        }
        else {
            extractImage.enabled = false;
            extractText.enabled = false;
        }
    }

    
    /// <summary>
    /// Half of the delivery pointer's pixel size is the margin for both pointers, so the whole
    /// image stays visible. With a 64 by 64 rect on a 1920 by 1080 screen, x is held in 32..1888
    /// and y in 32..1048.
    /// </summary>
    private Vector2 PointerStayOnScreen(Vector3 pointerTargetPos) {
        var pointerWidth = pointerImage.GetPixelAdjustedRect().width * 0.5f; // Setting a value to individual parts of the pointer
        var rightBounds = Screen.width - pointerWidth;
        var leftBounds = pointerWidth;

        var pointerHeight = pointerImage.GetPixelAdjustedRect().height * 0.5f;
        var topBounds = Screen.height - pointerHeight;
        var lowerBounds = pointerHeight;

        Vector2 pointerOnScreenPosition = Camera.main.WorldToScreenPoint(pointerTargetPos); // Converting the pointerposition on world spece to the screen space

        // A negative dot product means the target lies behind this object's forward direction. A
        // point behind the camera projects flipped, so the pointer goes to the edge opposite its
        // projected side: x = 400 on a 1920-wide screen becomes 1888.
        if(Vector3.Dot(pointerTargetPos - transform.position, transform.forward) < 0) { // Checks for the specified object is behind us or not 
            if(pointerOnScreenPosition.x < Screen.width/2) {
                pointerOnScreenPosition.x = rightBounds; // Sets the pointer to one screenside
            }
            else {
                pointerOnScreenPosition.x = leftBounds; // Sets the other side - x
            }
        }

        pointerOnScreenPosition.x = Mathf.Clamp(pointerOnScreenPosition.x, leftBounds, rightBounds); // Forcing the pointer to go whitin this areas gave me(player) from the left and right
        pointerOnScreenPosition.y = Mathf.Clamp(pointerOnScreenPosition.y, lowerBounds, topBounds); // y axes 

        return pointerOnScreenPosition; // Position of the pointer image on the screen
    }
}
