using UnityEngine;

/// <summary>
/// The difficulty chosen with the mission (0 normal, 1 hard, 2 extreme).
/// </summary>
public class DifficultyBtn : MonoBehaviour
{
    public static int DifficultyLevel;
}
