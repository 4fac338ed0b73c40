/*
 * A one-shot trigger: it stores the instance ID of the first collider it meets as TouchedFruitID,
 * then destroys itself.
 */
using UnityEngine;

public class TouchCollider : MonoBehaviour {
    void Start()
    {
        Debug.Log("Touch Collider Created at " + transform.position.ToString());
    }

    void OnTriggerEnter2D (Collider2D other) {
        FirstLevelController.isTouchColliderCreated = false;
        FirstLevelController.TouchedFruitID = other.gameObject.GetInstanceID();
        Destroy(gameObject);  
    }
}
