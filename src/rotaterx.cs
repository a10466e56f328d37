/*
 * Spins its object 20 degrees about its local Y axis every frame.
 */
using UnityEngine;
using UnityEngine.UI;
public class rotaterx : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        transform.Rotate(0, 20, 0);
    }
}
