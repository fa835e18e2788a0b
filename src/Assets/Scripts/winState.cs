using UnityEngine;
using UnityEngine.SceneManagement;
public class winState : MonoBehaviour
{
    public GameObject[] GearMap;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Unity's == null is true for destroyed objects, so this wins once all three listed gears
        // are gone. GearMap needs at least 3 entries.
        if(GearMap[0]==null && GearMap[1] == null && GearMap[2] == null)
        {
            SceneManager.LoadScene("Win");
        }
    }
}
