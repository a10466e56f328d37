using UnityEngine;

public class TimeController : MonoBehaviour
{
    // Set by ParkingLot once the car is parked.
    public static bool parktest;
}
