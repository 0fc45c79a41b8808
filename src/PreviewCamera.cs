using UnityEngine;

/// <summary>
/// Marks the camera that shows a level's preview.
/// </summary>
public class PreviewCamera : MonoBehaviour
{
}
