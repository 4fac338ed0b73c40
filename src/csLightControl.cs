/*
 * Once its own running time passes Delay seconds, dims the light by Down per second and clamps it
 * at zero. The timer is never reset, so the fade starts only once.
 */
using UnityEngine;

public class csLightControl : MonoBehaviour
{
    public Light _lihgt; 

    private float _time; 

    public float Delay = 0.5f; 

    public float Down = 1f; 

    void Update() 
    {
        
        _time += Time.deltaTime;
        
        if (_time > Delay) 
        {
            if (_lihgt.intensity > 0)
            {
                _lihgt.intensity -= Time.deltaTime * Down; 
            }

            if (_lihgt.intensity <= 0)
            {
                _lihgt.intensity = 0;
            }

        } 
    }
}
