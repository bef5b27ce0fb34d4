using UnityEngine;

/// <summary>
/// Marker image effect that CharacterShadowTest adds to the shadow camera when blur is on; nothing
/// is drawn here, so it does no work.
/// </summary>
public class ShadowBlur : MonoBehaviour
{
}
