using UnityEngine;

/// <summary>
/// The tutorial's guide panel: while it is shown the game waits for it.
/// </summary>
public class Tutorial : MonoBehaviour
{
    public bool isTutorialActive()
    {
        return MainUIMgr.isTutorial && gameObject.activeInHierarchy;
    }
}
