/*
 * Moves a gear piece down a grid. Once cooldown reaches 5, it either falls one 9.2-unit step or
 * spawns a placeholder above itself, depending on two detectors and an upward glass raycast. A
 * same-tag Gear-layer trigger removes both gears, and a different-tag one loads the Lose scene.
 * Any glass it stays in contact with is destroyed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GearController : MonoBehaviour
{
    public GameObject[] ColliderDetectors;
    bool hasRun;
    public GameObject uncertain;
    /// <summary>
    /// Update counts this up to 5 and acts there; each action resets it to 0, and a value of -5
    /// gives ten idle frames.
    /// </summary>
    public int cooldown;
    public LayerMask glass;
    public LayerMask gear;
    public bool canSpawn;
    public Vector2 origin = new Vector2( 0f, 0f );
    // Start is called before the first frame update
    void Start()
    {
      
        
    }

    // Update is called once per frame
    void Update()
    {
      // Converts to false when no glass lies within 300 units along up from detector 1, which
      // spawning requires.
      RaycastHit2D spawnDetect = Physics2D.Raycast(ColliderDetectors[1].transform.position, transform.up,300f, glass);
        if (cooldown < 5)
        {
            cooldown++;
        }
        if (cooldown >= 5)
        {
            // Falling wins: spawning is tried only when detector 0 touches something whose layer
            // differs from gear.
            if (ColliderDetectors[0].GetComponent<detectorScript>().currentlyTouching == null ||
            (ColliderDetectors[0].GetComponent<detectorScript>().currentlyTouching.layer == gear)) {
                MoveDown();
            }

            else if (!spawnDetect && ColliderDetectors[1].GetComponent<detectorScript>().currentlyTouching == null)
            {
                createNewUncertain();
            }
                

        }
        
    }
    void MoveDown()
    {
        cooldown = 0;
        gameObject.transform.Translate(transform.up * -9.2f, Space.World);
    }

    void createNewUncertain()
    {
        cooldown = 0;
        
        GameObject Spawnedpiece = Instantiate(uncertain, gameObject.transform.position + transform.up * 9.2f, Quaternion.identity);
        // This is set before the new object's Start runs, so CreatePiece parents its replacement
        // under this hierarchy's root.
        Spawnedpiece.GetComponent<CreatePiece>().controller = gameObject.transform.root.gameObject;
        Spawnedpiece.transform.rotation = gameObject.transform.rotation;

    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == gameObject.tag && other.gameObject.layer == LayerMask.NameToLayer("Gear"))
        {
            Destroy(other.gameObject);
            Destroy(gameObject);
        }
        else if (other.gameObject.tag != gameObject.tag && other.gameObject.layer == LayerMask.NameToLayer("Gear"))
        {
            SceneManager.LoadScene("Lose");
        }
    }

    
    public void rotateShift(Transform rotatePoint)
    {
        // Turns the piece 60 degrees counterclockwise about the world origin, at its distance from
        // rotatePoint. For example, with rotatePoint (0,0) and position (10,0), angle 0 becomes 60
        // and the new position is about (5, 8.66).
        float radius = Vector2.Distance(rotatePoint.position, gameObject.transform.localPosition);
        float valueX = gameObject.transform.localPosition.x - rotatePoint.position.x;
        float valueY = gameObject.transform.localPosition.y - rotatePoint.position.y;
        Vector3 lookDirection = Vector3.Normalize(new Vector3(valueX, valueY, 0f));
        float rotateFromCenter = Mathf.Atan2(lookDirection.y, lookDirection.x) * Mathf.Rad2Deg + 60;
        valueX = Mathf.Cos(rotateFromCenter * Mathf.Deg2Rad);
        valueY = Mathf.Sin(rotateFromCenter * Mathf.Deg2Rad);
        gameObject.transform.position = new Vector2(valueX* radius,valueY*radius);



    }

    private void OnCollisionStay2D(Collision2D collision)
    {
        // Shifts 1 by the layer index to test membership in the glass mask.
        if (((1 << collision.gameObject.layer) & glass) != 0)
        {
           Destroy(collision.gameObject);
        }
    }
}
