using UnityEngine;

/// <summary>
/// Marks a wall dot, so the eraser finds it.
/// </summary>
public class barPoint : MonoBehaviour
{
}
