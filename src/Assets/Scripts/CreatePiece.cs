/*
 * Replaces itself on start with a random piece at its position, parented under controller.
 */
using UnityEngine;

public class CreatePiece : MonoBehaviour
{
    public GameObject[] pieces;
    public GameObject controller;
    // Start is called before the first frame update
    void Start()
    {
        gameObject.transform.SetParent(controller.transform);
        // Integer Random.Range excludes the max, so only pieces[0] to pieces[3] are picked.
        GameObject newPiece = Instantiate(pieces[Random.Range(0, 4)],gameObject.transform.position,Quaternion.identity);
        newPiece.transform.SetParent(controller.transform);
        Destroy(gameObject);
       
    }
    void Update() {
       
    }
}
