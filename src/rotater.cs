/*
 * Spins its object 20 degrees about the world Y axis every frame.
 */
using UnityEngine;
using UnityEngine.UI;
public class rotater : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        transform.Rotate (0, 20, 0, Space.World);
    }
}
