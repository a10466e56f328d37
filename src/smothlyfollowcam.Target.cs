using UnityEngine;

public partial class smothlyfollowcam
{
    // Where MoveObject and PreviousObject glide the camera to.
    private Vector3 targetPosition;
}
