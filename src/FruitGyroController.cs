/*
 * Rotates this object to follow the device gyroscope. Start enables Input.gyro, and AttachGyro
 * captures the current pose once: the gyro's horizontal heading becomes calibration, the object's
 * yaw becomes cameraBase, and both feed referanceRotation. Each Update then eases the rotation
 * toward cameraBase times the converted product of referanceRotation and the live attitude, so the
 * starting pose reads as the neutral view. StartGyro re-enables the component and repeats this
 * capture.
 */
using UnityEngine;

public class FruitGyroController : MonoBehaviour
{
    #region fields

    /// <summary>
    /// Slerp fraction per frame: each Update closes 20% of the remaining angle, so a 10° gap
    /// becomes 8° then 6.4°, smoothing sensor jitter at the cost of lag.
    /// </summary>
    private const float lowPassFilterFactor = 0.2f;  

    private bool gyroEnabled = true;

    private readonly Quaternion baseIdentity = Quaternion.Euler(90, 0, 0);
    private readonly Quaternion landscapeRight = Quaternion.Euler(0, 0, 90);
    private readonly Quaternion landscapeLeft = Quaternion.Euler(0, 0, -90);
    private readonly Quaternion upsideDown = Quaternion.Euler(0, 0, 180);
    private Quaternion cameraBase = Quaternion.identity;
    private Quaternion calibration = Quaternion.identity;
    private Quaternion baseOrientation = Quaternion.Euler(90, 0, 0);
    private Quaternion baseOrientationRotationFix = Quaternion.identity;

    private Quaternion referanceRotation = Quaternion.identity;

    public GameObject myIcon;

    private bool debug = true;

    public static FruitGyroController gyroController;

    #endregion

    protected void Awake()
    {
        gyroController = this;
    }

    protected void Start()
    {
        Input.gyro.enabled = true;
        AttachGyro();
    }

    /// <summary>
    /// Turn the controller on, then attach and calibrate the gyro, as Start does.
    /// </summary>
    public void StartGyro()
    {
        enabled = true;
        Start();
    }

    protected void Update()
    {
        // DetachGyro clears this flag, and only AttachGyro sets it again.
        if (!gyroEnabled)
            return;
        transform.rotation = Quaternion.Slerp(transform.rotation, cameraBase * (ConvertRotation(referanceRotation * Input.gyro.attitude) * GetRotFix()), lowPassFilterFactor); 
    }

    private void AttachGyro()
    {
        gyroEnabled = true;
        // Order matters: RecalculateReferenceRotation reads baseOrientation and calibration, so
        // both must be updated before it.
        ResetBaseOrientation();
        UpdateCalibration(true);
        UpdateCameraBaseRotation(true);
        RecalculateReferenceRotation();
    }

    private void DetachGyro()
    {
        gyroEnabled = false;
    }

    /// <summary>
    /// Update the gyro calibration.
    /// </summary>
    private void UpdateCalibration(bool onlyHorizontal)
    {
        if (onlyHorizontal)
        {
            var fw = (Input.gyro.attitude) * (-Vector3.forward);
            // Projects the gyro's backward vector onto the XY plane; if it points straight along z
            // the result is zero and calibration falls back to identity.
            fw.z = 0;
            if (fw == Vector3.zero)
            {
                calibration = Quaternion.identity;
            }
            else
            {
                calibration = (Quaternion.FromToRotation(baseOrientationRotationFix * Vector3.up, fw));
            }
        }
        else
        {
            calibration = Input.gyro.attitude;
        }
    }

    private void UpdateCameraBaseRotation(bool onlyHorizontal)
    {
        if (onlyHorizontal)
        {
            var fw = transform.forward;
            // Keeps only the object's horizontal heading, so cameraBase holds yaw alone; facing
            // straight up or down yields identity.
            fw.y = 0;
            if (fw == Vector3.zero)
            {
                cameraBase = Quaternion.identity;
            }
            else
            {
                cameraBase = Quaternion.FromToRotation(Vector3.forward, fw);
            }
        }
        else
        {
            cameraBase = transform.rotation;
        }
    }

    private static Quaternion ConvertRotation(Quaternion q)
    {
        // Negating z and w gives the same rotation as negating x and y, mirroring the gyro's
        // right-handed attitude into Unity's left-handed space.
        return new Quaternion(q.x, q.y, -q.z, -q.w); 
    }

    private Quaternion GetRotFix()
    {
        // Always identity, so baseOrientation stays Euler(90, 0, 0).
        return Quaternion.identity;
    }

    private void ResetBaseOrientation()
    {
        baseOrientationRotationFix = GetRotFix();
        baseOrientation = baseOrientationRotationFix * baseIdentity;
    }

    private void RecalculateReferenceRotation()
    {
        referanceRotation = Quaternion.Inverse(baseOrientation) * Quaternion.Inverse(calibration);
    }
}
