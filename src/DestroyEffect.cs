using UnityEngine;

public class DestroyEffect : MonoBehaviour
{

    // Update is called once per frame
    void Update()
    {
        // Z, X or C removes this effect.
        if (Input.GetKeyDown(KeyCode.Z) || Input.GetKeyDown(KeyCode.X) || Input.GetKeyDown(KeyCode.C))
        {
            Destroy(this.transform.gameObject);
        }
    }
}
