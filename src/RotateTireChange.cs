/*
 * Spins its object 10 degrees about its local Y axis every frame.
 */
using UnityEngine;
using UnityEngine.UI;
public class RotateTireChange : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        transform.Rotate(0, 10, 0);
    }
}
