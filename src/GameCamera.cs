/*
 * Moves the scene's camera in LateUpdate toward the transform returned by
 * CameraBehaviour.GetDesiredCameraTransform, after other updates have moved the actors. It also
 * exposes the main camera so states can change lens settings. OnHighest is subscribed to
 * GameManager's OnHighestAction and slows time while shaking the view. The remaining methods start
 * or stop the shake and trigger device vibration. Instance is set in Awake, and
 * GameManager.Instance must already exist at that point.
 */
using UnityEngine;
using System.Collections;

public class GameCamera : MonoBehaviour
{
    public static GameCamera Instance;
    public CameraBehaviour CameraBehaviour;

    [System.NonSerialized]
    public Transform CameraTransform;
    [System.NonSerialized]
    public Camera MainCamera;
    [System.NonSerialized]
    public Vector3 nowPoint;

    private Transform desiredTransform;
    private float preTimeScale;

    private Vector3 shakePos;

    private void Awake()
    {
        Instance = this;
        MainCamera = Camera.main;
        CameraTransform = transform;

        GameManager.Instance.OnHighestAction += this.OnHighest;
    }

    private void UpdateCamera()
    {
        desiredTransform = this.CameraBehaviour.GetDesiredCameraTransform();
        // Unity's null check: when there is no transform or it has been destroyed, the camera
        // stays where it is for that frame.
        if (desiredTransform)
        {
            // A one-frame snap. The flag is cleared here, so only a single frame skips the
            // blending.
            if(this.CameraBehaviour.isForceChange){
                this.CameraBehaviour.isForceChange = false;
                CameraTransform.position = desiredTransform.position;
                CameraTransform.rotation = desiredTransform.rotation;
            }
            else if (this.CameraBehaviour.isSp)
            {
                // Lerp clamps t to 1. At 60 fps, 5 × deltaTime is about 0.083, so each frame
                // covers about 8% of the remaining gap. The branches below use 10 and 100, and
                // with 100 the factor reaches 1 (an instant snap) once deltaTime is 0.01 or more.
                CameraTransform.position = Vector3.Lerp(CameraTransform.position, desiredTransform.position, 5.0f * Time.deltaTime);
                CameraTransform.rotation = Quaternion.Lerp(CameraTransform.rotation, desiredTransform.rotation, 5.0f * Time.deltaTime);
            }
            else if (this.CameraBehaviour.isSlowChange)
            {
                CameraTransform.position = Vector3.Lerp(CameraTransform.position, desiredTransform.position, 10 * Time.deltaTime);
                CameraTransform.rotation = Quaternion.Lerp(CameraTransform.rotation, desiredTransform.rotation, 10 * Time.deltaTime);
            }
            else
            {
                // shakePos is added only in this branch, so shaking has no effect during a forced,
                // sp or slow change.
                CameraTransform.position = Vector3.Lerp(CameraTransform.position, desiredTransform.position, 100 * Time.deltaTime) + shakePos;
                CameraTransform.rotation = Quaternion.Lerp(CameraTransform.rotation, desiredTransform.rotation, 100 * Time.deltaTime);
            }
        }
    }

    public void RecoverTime()
    {
        Time.timeScale = preTimeScale;
    }

    public void OnHighest(Actor actor)
    {
        // Hit-stop. The current scale is saved and restored by the Invoke below. Invoke waits in
        // scaled time, so at a scale of 0.2 the 0.1 second delay lasts about 0.5 real seconds.
        // A hit-stop that comes before that recovery keeps the scale saved by the first.
        if (Time.timeScale != 0.2f)
        {
            preTimeScale = Time.timeScale;
        }
        Time.timeScale = 0.2f;
        StartShakeDunk();
        Invoke("RecoverTime", 0.1f);
    }

    public void StopShake()
    {
        // Stopping the coroutine skips Shake's own reset at its end, so the offset is cleared
        // here.
        StopAllCoroutines();
        shakePos = Vector3.zero;
    }

    public void StartShake(bool isBig)
    {
        StopAllCoroutines();
        shakePos = Vector3.zero;
        // Vibration is skipped in the Windows editor and when the local setting is off. This
        // method only stops any running shake; it does not start a visual one.
        if (Application.platform != RuntimePlatform.WindowsEditor && LocalDataManager.isVibrating())
        {
            if (isBig)
            {
                Platform.VibrateBig();
            }
            else
            {
                Platform.VibrateSmall();
            }

        }
    }

    public void StartShakeDunk()
    {
        StopAllCoroutines();
        StartCoroutine(Shake());
        if (Application.platform != RuntimePlatform.WindowsEditor && LocalDataManager.isVibrating())
        {
            Platform.VibrateBig();
        }
    }

    private IEnumerator Shake()
    {
        // Lasts 0.1 s of scaled time. During the 0.2 hit-stop, that is about 0.5 real seconds.
        float time = 0.1f;
        while (time > 0)
        {
            time -= Time.deltaTime;
            shakePos.x = Random.Range(-1f, 1f);
            // Picks a new random offset every frame, with vertical jitter five times wider than
            // horizontal.
            shakePos.y = Random.Range(-5f, 5f);
            shakePos.z = Random.Range(-1f, 1f);
            yield return null;
        }
        shakePos = Vector3.zero;
    }

    private void LateUpdate()
    {
        UpdateCamera();
    }
}
