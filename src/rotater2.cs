/*
 * Spins its object 1 degree about the world Y axis every frame.
 */
using UnityEngine;
using UnityEngine.UI;
public class rotater2 : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        transform.Rotate(0, 1, 0, Space.World);
    }
}
