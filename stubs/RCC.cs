// Stand-in for the car-controller asset, which is not rebuilt: only what GamePlay calls.
using UnityEngine;

public static class RCC
{
    public static void SetMobileController(RCC_Settings.MobileController mobileController) => RCC_Settings.mobileController = mobileController;
}

public class RCC_Settings
{
    public enum MobileController { TouchScreen, Gyro, SteeringWheel }

    /// <summary>The steering input the player chose.</summary>
    public static MobileController mobileController;
}

public class RCC_Camera : MonoBehaviour { }
