/*
 * Spins the loading bar at a fixed rate and holds a shared static STATE value; nothing here reads
 * state.
 */
using UnityEngine;

public class WaitPopup : MonoBehaviour
{
    public int idx;

    public Transform loadingBar;
    private float m_fAngle;
    public UILabel text;

    public static STATE state = STATE.None;

    public Texture iOS;

    public UITexture texture;

    public enum STATE : int
    {
        None = -1,
        Gold = 0,
        MMoney = 1,
        Airplane = 2,
        Profile = 3,
        GoogleCloudUpload = 4,
        GoogleCloudDownload,
        MyRank,
        AllRank,
        NationRank,
        NationMyRank,
        CampChoice,
        Exit,
        AddFreeGold,
        CustomMissionStart,
        OK,
        GoogleLeaderboard,
        GoogleAchievement,
        GoogleUpdate,
        Share,
        InGame,
        DateOut,
        DogFight,
        DogFightWait,
        /// <summary>
        /// Members after GoogleCloudUpload count on from 4, so GoogleCloudDownload is 5 and Cnt is
        /// 23, the number of members from Gold onward.
        /// </summary>
        Cnt,

    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void LateUpdate()
    {
        // The bar turns 120 degrees a second, paused game or not.
        m_fAngle = 120f * Time.unscaledDeltaTime;

        // Rotation is about the local z axis; at 60 fps each frame adds about 2 degrees.
        loadingBar.Rotate(0, 0, m_fAngle);
    }
}
