using UnityEngine;

/// <summary>
/// A slot of the lobby's fighter carousel: which fighter row it holds.
/// </summary>
public class AirtPlanePivot : MonoBehaviour
{
    public int index;
}
