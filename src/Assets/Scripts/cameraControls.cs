using UnityEngine;

public class cameraControls : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }
    public void RotateThis()
    {
        
            // Adding 300 degrees about world Z equals a -60 degree turn.
            this.gameObject.transform.Rotate(new Vector3(0, 0, 300), Space.World);
    }
}
