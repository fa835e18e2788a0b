/*
 * Records the last overlapping object that is neither tagged checker nor on the Gear layer; piece
 * scripts read it to fall, spawn and chain clears.
 */
using UnityEngine;

public class detectorScript : MonoBehaviour
{
    public GameObject currentlyTouching;
    void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag != "checker" && collision.gameObject.layer != LayerMask.NameToLayer("Gear"))
        {
            currentlyTouching = collision.gameObject;
        }
    }
    void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.tag != "checker" && collision.gameObject.layer != LayerMask.NameToLayer("Gear"))
        {
            currentlyTouching = collision.gameObject;
        }
    }
    /// <summary>
    /// Any qualifying exit clears the field even if another object still overlaps; OnTriggerStay2D
    /// sets it again.
    /// </summary>
    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag != "checker" && collision.gameObject.layer != LayerMask.NameToLayer("Gear"))
        {
            currentlyTouching = null;
        }
    }

    public void triggerDeath()
    {
        currentlyTouching.GetComponent<GlassBehavior>().destroySurroundingPieces();
    }
}
