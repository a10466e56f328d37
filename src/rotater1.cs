/*
 * Spins its object 20 degrees about the world X axis every frame.
 */
using UnityEngine;
using UnityEngine.UI;
public class rotater1 : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        transform.Rotate(20, 0, 0, Space.World);
    }
}
