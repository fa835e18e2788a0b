/*
 * Builds the board on start from placeholder pieces parented here, and rotates every glass and
 * gear piece on request. Start moves a cursor (currentX, currentY) row by row. It places rows of 3
 * to 5, then fourteen rows alternating 6 and 7, then rows shrinking from 6 to 1, for 124
 * placeholders in all, each row 4.6 units lower than the last.
 */
using UnityEngine;

public class GlassController : MonoBehaviour
{
    public GameObject uncertainPiece;
    /// <summary>
    /// Row piece count; the three loops share it, so each loop starts from the value the previous
    /// one left.
    /// </summary>
    int length= 3;
    int rowsNeeded = 14;
    float leftShift = 15f;
    float downShift = 4.6f;
    float newRow = 7.5f;
    float currentX = -14.5f;
    float currentY = 47.8f;
    GameObject[] Gears;
    public Transform origin;
    int rowCounter;
    Transform[] children;

    // Start is called before the first frame update
    void Start()
    {
        
        
       while(length <= 5)
        {
            for(int i=0; i < length; i++)
            {
                Instantiate(uncertainPiece, new Vector2(currentX, currentY), Quaternion.identity).GetComponent<CreatePiece>().controller = this.gameObject;
                currentX += leftShift;

            }
            // Returns the cursor to the row start, then 7.5 further left. For example, from -14.5
            // a row of 3 ends at 30.5, and this gives -22.
            currentX -= leftShift * length + newRow;
            length++;
            currentY -= downShift;
        }

        while(rowCounter < rowsNeeded)
        {
            for (int i = 0; i < length; i++)
            {
                Instantiate(uncertainPiece, new Vector2(currentX, currentY), Quaternion.identity).GetComponent<CreatePiece>().controller = this.gameObject;
                currentX += leftShift;

            }
            // Even rows widen the next row and shift its start left, while odd rows narrow it and
            // shift it right, so rows alternate between 6 and 7.
            if (rowCounter %2==0) {
                currentX -= leftShift * length + newRow;
                length++;
            }
            if(rowCounter%2>0)
            {
                length--;
                // length was just decreased, so length+1 is the width of the row just placed.
                currentX -= leftShift * (length+1) - newRow;
            }
                
           
            
           
            currentY -= downShift;
            rowCounter++;
        }
        while (length >= 1 )
        {
            for (int i = 0; i < length; i++)
            {
                Instantiate(uncertainPiece, new Vector2(currentX, currentY), Quaternion.identity).GetComponent<CreatePiece>().controller = this.gameObject;
                currentX += leftShift;

            }
            currentX -= leftShift * length -  newRow;
            length--;
            currentY -= downShift;
        }
        
       
    }

    // Update is called once per frame
    void Update()
    {
       
     
    }

    public void rotateEverything()
    {

        // The list includes this object itself. Pieces move but stay in the hierarchy, so its
        // length holds during the loop.
        for (int i = 0; i < gameObject.GetComponentsInChildren<Transform>().Length; i++)
        {
            
            if (gameObject.GetComponentsInChildren<Transform>()[i].gameObject.GetComponent<GlassBehavior>() != null
                       || gameObject.GetComponentsInChildren<Transform>()[i].gameObject.GetComponent<GearController>() != null)
            {
                if (gameObject.GetComponentsInChildren<Transform>()[i].gameObject.GetComponent<GlassBehavior>() != null) {
                    // -5 delays this piece's next fall or spawn by ten frames.
                    gameObject.GetComponentsInChildren<Transform>()[i].gameObject.GetComponent<GlassBehavior>().cooldown = -5;
                    gameObject.GetComponentsInChildren<Transform>()[i].gameObject.GetComponent<GlassBehavior>().rotateShift(origin);
                    
                }
                if(gameObject.GetComponentsInChildren<Transform>()[i].gameObject.GetComponent<GearController>() != null) {
                    gameObject.GetComponentsInChildren<Transform>()[i].gameObject.GetComponent<GearController>().cooldown = -5;
                    gameObject.GetComponentsInChildren<Transform>()[i].gameObject.GetComponent<GearController>().rotateShift(origin);
                }
            }
        }
    }


}
