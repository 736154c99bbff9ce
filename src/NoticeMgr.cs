/*
 * Shows a run of notices fetched as JSON from _Url, each with an image and a link. GetNoticeList
 * fills parallel lists in which index i belongs to notice i. Image and Banner then download each
 * picture, from the temporary cache when a file for it exists and otherwise from its URL, and
 * cache new downloads as PNG. Show steps through the notices from the first unless the "Notice"
 * pref holds today's date. Click_Close advances, and moving past the last notice calls Hide, which
 * stores today's date when the check mark is on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;

public class NoticeMgr : MonoBehaviour
{
    private static NoticeMgr _Instance;

    public GameObject[] _Visible;
    public UILabel[] _Label;
    public UITexture _Texture;
    public GameObject _Check;

    public string _Url;

    /// <summary>
    /// Index of the notice on screen, used for every parallel list.
    /// </summary>
    private int _NoticeNum = 0;

    private List<string> _NameList = new List<string>();

    private List<string> _ImageUrlList = new List<string>();
    private List<string> _BannerUrlList = new List<string>();
    private List<string> _LinkUrlList = new List<string>();

    private List<Texture> _ImageList = new List<Texture>();
    private List<Texture> _BannerList = new List<Texture>();

    public static NoticeMgr Instance
    {
        get
        {
            return _Instance;
        }
    }

    void Awake()
    {
        _Instance = GetComponent<NoticeMgr>();

        // Keeps the grandparent object, and with it this UI, across scene loads; the component
        // must sit at least two levels below its root.
        DontDestroyOnLoad(transform.parent.parent);
    }

    public void Show(bool _Reset = false)
    {
        if (_Reset == true)
            PlayerPrefs.DeleteKey("Notice");

        switch (TableMgr.language)
        {
            case TableMgr.Language.Korean:
                _Label[0].text = "오늘 하루 그만 보기";
                _Label[1].text = "링크 열기";
                _Label[2].text = "확인";
                break;
            default:
                _Label[0].text = "No More Today";
                _Label[1].text = "Play";
                _Label[2].text = "OK";
                break;
        }

        // Skipped when the stored date equals today's, as written by Hide.
        if (PlayerPrefs.GetString("Notice") != GetDate())
        {
            // Each showing starts again from the first notice.
            _NoticeNum = 0;
            for (int i = 0; i < _Visible.Length; i++)
            {
                _Visible[i].SetActive(true);
            }

            SetTexture();
        }
    }

    public void Hide()
    {
        // The date is saved only while the check mark is on; Click_Check toggles it.
        if (_Check.activeSelf == true)
            PlayerPrefs.SetString("Notice", GetDate());

        for (int i = 0; i < _Visible.Length; i++)
        {
            _Visible[i].SetActive(false);
        }
    }

    public void Click_Check()
    {
        _Check.SetActive(!_Check.activeSelf);
    }

    public void Click_Link()
    {
        // Uses the link of the notice currently shown.
        if (_LinkUrlList[_NoticeNum] != null)
        {
            Application.OpenURL(_LinkUrlList[_NoticeNum]);
        }
    }

    public void Click_Close()
    {
        _NoticeNum++;

        SetTexture();
    }

    private void SetTexture()
    {
        // Compares against names; _ImageList holds a null for a failed download, and is shorter
        // while the downloads go on, so a notice not loaded yet shows no image until it arrives.
        if (_NoticeNum > _NameList.Count - 1)
        {
            Hide();
        }
        else
        {
            _Texture.mainTexture = _NoticeNum < _ImageList.Count ? _ImageList[_NoticeNum] as Texture2D : null;
        }
    }

    public string GetDate()
    {
        // Month and day, two digits each: March 5 gives "0305".
        return string.Format("{0:D2}{1:D2}", System.DateTime.Now.Month, System.DateTime.Now.Day);
    }

    public void GetNoticeList()
    {
        _NameList.Clear();
        _ImageUrlList.Clear();
        _BannerUrlList.Clear();
        _LinkUrlList.Clear();

        // Started by name so that an earlier fetch is stopped by name before it can append.
        StopCoroutine("NoticeList");
        StartCoroutine("NoticeList");
    }

    private IEnumerator NoticeList()
    {
        // Waits with no time limit. On an error the lists stay empty, so Show hides at once.
        WWW www = new WWW(_Url);

        do
        {
            yield return null;
        }
        while(www.isDone == false);

        if (www.error == null)
        {
            NoticeListReceive(www.text);
        }

        www.Dispose();
    }

    private void NoticeListReceive(string _Receive)
    {
        JSONNode _Json = JSON.Parse(_Receive);

        // Each element of the "Notice" array appends its Name, ImageUrl, BannerUrl and LinkUrl at
        // the same index, keeping the lists aligned.
        for (int i = 0; i < _Json["Notice"].Count; i++)
        {
            _NameList.Add(_Json["Notice"][i]["Name"]);

            _ImageUrlList.Add(_Json["Notice"][i]["ImageUrl"]);
            _BannerUrlList.Add(_Json["Notice"][i]["BannerUrl"]);
            _LinkUrlList.Add(_Json["Notice"][i]["LinkUrl"]);
        }

        GetImage();
    }

    /// <summary>
    /// _Num must be a notice index from 0 to the list count minus one.
    /// </summary>
    public string GetUrl(int _Num)
    {
        return _LinkUrlList[_Num];
    }

    // 해당 경로에서 파일을 받아옵니다.(Android경로: "/storage/emulated/0/Android/data/패키지명/cache/" iOS경로: "Application/App ID/Library/Caches")

    #region Texture

    private void GetImage()
    {
        _ImageList.Clear();
        _BannerList.Clear();

        // Images and banners load in parallel, each list filling in notice order, a null for a
        // failure.
        StopCoroutine("Image");
        StartCoroutine("Image");

        StopCoroutine("Banner");
        StartCoroutine("Banner");
    }

    /// <summary>
    /// Loads one notice at a time in list order, so _ImageList.Count also tells how many have
    /// finished. The cache file is the notice name plus "Image".
    /// </summary>
    private IEnumerator Image()
    {
        for (int i = 0; i < _NameList.Count; i++)
        {
            bool _Cache = false;

            WWW www;

            // Takes the cached copy only when the name resolves inside the cache folder and a file
            // is there.
            if (GetCachePath(string.Format("{0}{1}", _NameList[i], "Image")) != null &&
                System.IO.File.Exists(Application.temporaryCachePath + "/" + string.Format("{0}{1}", _NameList[i], "Image")) == true)
            {
                _Cache = true;

                www = new WWW("file:///" + Application.temporaryCachePath + "/" + string.Format("{0}{1}", _NameList[i], "Image"));
            }
            else
            {
                www = new WWW(_ImageUrlList[i]);
            }

            do
            {
                yield return null;
            }
            while (www.isDone == false);

            StopCoroutine("ImageTimeOut");

            if (www.error == null)
            {
                // www.texture makes a new texture at each read, so it is read once.
                Texture2D _Image = www.texture;
                if (_Cache == false)
                {
                    ImageCaching(string.Format("{0}{1}", _NameList[i], "Image"), _Image);
                }

                _ImageList.Add(_Image);
            }
            else
            {
                _ImageList.Add(null);
            }

            // Redraws at once when the notice just loaded is the one on screen.
            if (i == _NoticeNum)
            {
                SetTexture();
            }

            www.Dispose();

            yield return null;
        }
    }

    /// <summary>
    /// Same steps as Image but with the suffix "Banner", filling _BannerList for GetBanner; it
    /// never redraws the panel.
    /// </summary>
    private IEnumerator Banner()
    {
        for (int i = 0; i < _NameList.Count; i++)
        {
            bool _Cache = false;

            WWW www;

            if (GetCachePath(string.Format("{0}{1}", _NameList[i], "Banner")) != null &&
                System.IO.File.Exists(Application.temporaryCachePath + "/" + string.Format("{0}{1}", _NameList[i], "Banner")) == true)
            {
                _Cache = true;

                www = new WWW("file:///" + Application.temporaryCachePath + "/" + string.Format("{0}{1}", _NameList[i], "Banner"));
            }
            else
            {
                www = new WWW(_BannerUrlList[i]);
            }

            do
            {
                yield return null;
            }
            while (www.isDone == false);

            StopCoroutine("ImageTimeOut");

            if (www.error == null)
            {
                Texture2D _Banner = www.texture;
                if (_Cache == false)
                {
                    ImageCaching(string.Format("{0}{1}", _NameList[i], "Banner"), _Banner);
                }

                _BannerList.Add(_Banner);
            }
            else
            {
                _BannerList.Add(null);
            }

            www.Dispose();

            yield return null;
        }
    }

    /// <summary>
    /// Resolves _ID under Application.temporaryCachePath and returns the full path. It returns null
    /// when the path lands outside that folder or on the folder itself, or when resolving throws;
    /// for example "../x" resolves above the folder and gives null.
    /// </summary>
    private string GetCachePath(string _ID)
    {
        try
        {
            string _Base = System.IO.Path.GetFullPath(Application.temporaryCachePath).TrimEnd('/', '\\') + System.IO.Path.DirectorySeparatorChar;
            string _Full = System.IO.Path.GetFullPath(System.IO.Path.Combine(_Base, _ID));

            if (_Full.Length <= _Base.Length || _Full.StartsWith(_Base, System.StringComparison.Ordinal) == false)
                return null;

            return _Full;
        }
        catch (System.Exception)
        {
            return null;
        }
    }

    private void ImageCaching(string _ID, Texture2D _Texture)
    {
        if (GetCachePath(_ID) == null)
            return;

        // Copies the pixels into a new RGB24 texture, which has no alpha, encodes that copy, and
        // then destroys it.
        Texture2D _ImageTexture2D = new Texture2D(_Texture.width, _Texture.height, TextureFormat.RGB24, false);
        _ImageTexture2D.SetPixels(0, 0, _Texture.width, _Texture.height, _Texture.GetPixels());
        _ImageTexture2D.Apply();

        byte[] _Bytes = _ImageTexture2D.EncodeToPNG();
        Destroy(_ImageTexture2D);

        string _Path = Application.temporaryCachePath + "/";

        if (System.IO.Directory.Exists(_Path) == false)
        {
            System.IO.Directory.CreateDirectory(_Path);
        }

        System.IO.File.WriteAllBytes(_Path + _ID, _Bytes);
    }

    #endregion

    /// <summary>
    /// Counts banners loaded so far, which is fewer than the notices while Banner is still running.
    /// </summary>
    public int GetBannerCnt()
    {
        return _BannerList.Count;
    }

    public Texture GetBanner(int _Num)
    {
        return _BannerList[_Num];
    }
}
