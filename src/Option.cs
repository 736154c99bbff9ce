/*
 * Runs the options panel. Each button handler only changes a shared static setting on TableMgr and
 * gives instant feedback (a sound, a vibration, a sprite tint). LateUpdate then redraws every
 * label, highlight and sign-in button from those settings on every frame. Because of this, a
 * handler never refreshes the UI itself, and a language change shows on the next frame. Back
 * writes the settings through TableMgr.SaveForPrefs. Sign-in and sign-out go through Social and
 * PlayGamesPlatform, and the result is kept in the PlayerPrefs key "authenticated".
 */
using UnityEngine;

using GooglePlayGames;
using UnityEngine.SocialPlatforms;

public class Option : MonoBehaviour 
{
	#region UILabel
	public UILabel	OPTIONLab;
	
	public UILabel	LanguageNameLab;
	public UISprite LanguageSpr;
	public UILabel	LanguageLab;
	
	public UILabel	VivrationNameLab;
	public UISprite VivrationSpr;
	public UILabel	VivrationLab;
	
	public UILabel	VirtualPADNameLab;
	public UISprite	VirtualPADSpr;
	public UILabel	VirtualPADLab;
	
	public UILabel	BGMNameLab;
	public UISprite BGMSpr;
	public UILabel	BGMLab;
	
	public UILabel	SoundEffectNameLab;
	public UISprite SoundEffectSpr;
	public UILabel	SoundEffectLab;
	
	public UILabel	GraphicsSetUpNameLab;
	
	public UISprite GraphicsSetUpBestSpr;
	public UILabel	GraphicsSetUpBestLab;
	
	public UISprite GraphicsSetUpNorSpr;
	public UILabel	GraphicsSetUpNorLab;
	
	public UISprite GraphicsSetUpLowSpr;
	public UILabel	GraphicsSetUpLowLab;

	public UISprite GraphicsSetUpAutoSpr;
	public UILabel	GraphicsSetUpAutoLab;

	public UILabel Version;
	#endregion UILabel

	public GameObject Sensitive;

	public GameObject signInOut;
	public GameObject signIn;
	public GameObject signOut;

	#region Value

	/// <summary>
	/// Literal texts for the three on/off settings. They are not read from the text table, so they
	/// stay the same whatever language is chosen.
	/// </summary>
	string		on = "On";
	string 		off = "Off";
	
	#endregion Value
	
	
	/// <summary>
	/// Highlight tint. LateUpdate sets it as the UIButton defaultColor of each active choice, and
	/// the graphics handlers also paint it straight onto the pressed sprite.
	/// </summary>
	public Color foucsColor = new Color32(214, 255, 135, 255);
    void Awake()
    {
    }

	//BACK
	public void Back()
	{
		// Only stores the current TableMgr values. Nothing here hides or closes the panel.
		TableMgr.SaveForPrefs();
	}
	
	//言語
	public void Language()
	{
		// Steps one language forward and wraps past the last one back to Korean.
		TableMgr.language += 1;
		if(TableMgr.language > TableMgr.Language.Vietnamese)
			TableMgr.language = TableMgr.Language.Korean;
	}
	
	//振動
	public void Vivration()
	{
		// Any nonzero value becomes 0 and 0 becomes 1, so after one press the setting is 0 or 1. A
		// single vibration plays only when the setting turns on.
		TableMgr.vivration = TableMgr.vivration != 0 ? 0 : 1;
		
		if(TableMgr.vivration == 1)
			TagMgr.SoundMgr.Vibrate();
	}
	
	//BGMトグルボタン（ON/OFF)
	public void BGM()
	{
		// Turning BGM on starts the lobby track again. Turning it off stops it.
		TableMgr.bgm = TableMgr.bgm != 0 ? 0 : 1;
		
		if(TableMgr.bgm == 1)
			TagMgr.SoundMgr.PlaySoundBGMLoby();
		else
			TagMgr.SoundMgr.StopSoundBGMLoby();
	}
	
	//効果音トグルボタン（ON/OFF)
	public void SoundEffect()
	{
		// When off, NGUITools.soundVolume is 0, which silences NGUI sounds. When on, the volume
		// goes back to 1 and effect 24 plays as a sample.
		TableMgr.soundEffect = TableMgr.soundEffect != 0 ? 0 : 1;
		
		if(TableMgr.soundEffect == 1)
		{
			NGUITools.soundVolume = 1.0f;
			TagMgr.SoundMgr.PlaySoundEff(24);
		}
		else
			NGUITools.soundVolume = 0.0f;
	}
	
	//画質設定
	public void GraphicsSetUpBest()
	{
		// Values 0 to 3 stand for best, normal, low and auto. LateUpdate uses the same four values
		// to choose which button keeps the highlight.
		TableMgr.graphicsSetUp = 0;
		GraphicsSetUpBestSpr.color = foucsColor;
	}
	public void GraphicsSetUpNor()
	{
		TableMgr.graphicsSetUp = 1;
		GraphicsSetUpNorSpr.color = foucsColor;
	}
	public void GraphicsSetUpLow()
	{
		TableMgr.graphicsSetUp = 2;
		GraphicsSetUpLowSpr.color = foucsColor;
	}
	public void GraphicsSetUpAuto()
	{
		TableMgr.graphicsSetUp = 3;
		GraphicsSetUpAutoSpr.color = foucsColor;
	}
	
	//バーチャルパット
	public void VirtualPAD()
	{
		// Hides this panel before showing the VirtualPADSetting singleton, so only one of the two
		// panels is visible.
		gameObject.SetActive(false);
		VirtualPADSetting.Instance.Visible(true);
	}
	
	//サインイン／サインアウト
	public void SingInOut()
	{
		if(Debug.isDebugBuild)
		{
			Debug.Log("SingInOut()");
		}
		
		// CheckConnect must run before isConnect is read, so that the flag reflects the current
		// state.
		AssemblyCSharp.Constant.Instance.CheckConnect();
		
		if(AssemblyCSharp.Constant.Instance.isConnect)
		{
			// Acts as a toggle: a signed-out user is signed in, and a signed-in user is signed
			// out.
			if(!Social.localUser.authenticated)
			{
				// SignIn
				Social.localUser.Authenticate((bool success) => {
					// Authenticate reports back later through this callback. The flag is written
					// only on success, so a failed attempt leaves PlayerPrefs as it was.
					if (success)
					{
						PlayerPrefs.SetInt("authenticated", 1);
						PlayerPrefs.Save();
					}
				});
			}
			else
			{
				// SignOut
				PlayGamesPlatform.Instance.SignOut();
				
				// Sign-out clears the stored flag straight away; it does not wait for a callback.
				PlayerPrefs.SetInt("authenticated", 0);
				PlayerPrefs.Save();
			}
		}
		else
		{
			// Without a connection, popup IDX_023 is shown and the sign-in state is left
			// unchanged.
			TagMgr.MainUIMgr.CreatePopup((int)Popup.IDX.IDX_023);
		}
	}
	
	
	/// <summary>
	/// Re-reads every text on every frame, so the labels follow TableMgr.language right after
	/// Language() steps it.
	/// </summary>
	public void LateUpdate()
	{
		//string
		
		OPTIONLab.text		= TableMgr.Text_UIGetText(60);
		LanguageNameLab.text	= TableMgr.Text_UIGetText(61);
		VivrationNameLab.text	= TableMgr.Text_UIGetText(62);
		BGMNameLab.text		= TableMgr.Text_UIGetText(63);
		SoundEffectNameLab.text	= TableMgr.Text_UIGetText(64);
		GraphicsSetUpNameLab.text	= TableMgr.Text_UIGetText(66);
		VirtualPADNameLab.text		= TableMgr.Text_UIGetText(173);
		
		LanguageLab.text		= TableMgr.Text_UIGetText(67);
		
		GraphicsSetUpAutoLab.text	= TableMgr.Text_UIGetText(72);
		GraphicsSetUpBestLab.text	= TableMgr.Text_UIGetText(68);
		GraphicsSetUpNorLab.text	= TableMgr.Text_UIGetText(69);
		GraphicsSetUpLowLab.text	= TableMgr.Text_UIGetText(70);
		
		// The label treats any nonzero value as on, while the highlights below check for exactly
		// 1.
		VivrationLab.text		= TableMgr.vivration != 0 ? on : off;
		BGMLab.text 			= TableMgr.bgm != 0 ? on : off;
		SoundEffectLab.text		= TableMgr.soundEffect != 0 ? on : off;
		// The label text is chosen by offset: virtualPAD 0 reads UI text 167, and 1 reads 168.
		VirtualPADLab.text		= TableMgr.Text_UIGetText(167+TableMgr.virtualPAD);
		
		// Highlighting works by replacing the button's defaultColor. ResetDefaultColor puts the
		// original color back when the setting is off.
		if(TableMgr.vivration == 1)
			VivrationSpr.gameObject.GetComponent<UIButton>().defaultColor = foucsColor;
		else
			VivrationSpr.gameObject.GetComponent<UIButton>().ResetDefaultColor();


		if(TableMgr.bgm == 1)
			BGMSpr.gameObject.GetComponent<UIButton>().defaultColor = foucsColor;
		else
			BGMSpr.gameObject.GetComponent<UIButton>().ResetDefaultColor();
		
		if(TableMgr.soundEffect == 1)
			SoundEffectSpr.gameObject.GetComponent<UIButton>().defaultColor = foucsColor;
		else
			SoundEffectSpr.gameObject.GetComponent<UIButton>().ResetDefaultColor();
		
		//画質設定
		if(TableMgr.graphicsSetUp == 0)
		{
			// Exactly one of the four graphics buttons keeps the tint. A value outside 0 to 3
			// matches no branch, so the colors stay as they were.
			GraphicsSetUpBestSpr.GetComponent<UIButton>().defaultColor = foucsColor;
			
			GraphicsSetUpNorSpr.GetComponent<UIButton>().ResetDefaultColor();
			GraphicsSetUpLowSpr.GetComponent<UIButton>().ResetDefaultColor();
			GraphicsSetUpAutoSpr.GetComponent<UIButton>().ResetDefaultColor();
		}
		else if(TableMgr.graphicsSetUp == 1)
		{
			GraphicsSetUpBestSpr.GetComponent<UIButton>().ResetDefaultColor();
			GraphicsSetUpNorSpr.GetComponent<UIButton>().defaultColor = foucsColor;
			
			GraphicsSetUpLowSpr.GetComponent<UIButton>().ResetDefaultColor();
			GraphicsSetUpAutoSpr.GetComponent<UIButton>().ResetDefaultColor();
		}
		else if(TableMgr.graphicsSetUp == 2)
		{
			GraphicsSetUpBestSpr.GetComponent<UIButton>().ResetDefaultColor();
			GraphicsSetUpNorSpr.GetComponent<UIButton>().ResetDefaultColor();
			GraphicsSetUpLowSpr.GetComponent<UIButton>().defaultColor = foucsColor;
			GraphicsSetUpAutoSpr.GetComponent<UIButton>().ResetDefaultColor();
		}
		else if(TableMgr.graphicsSetUp == 3)
		{
			GraphicsSetUpBestSpr.GetComponent<UIButton>().ResetDefaultColor();
			GraphicsSetUpNorSpr.GetComponent<UIButton>().ResetDefaultColor();
			GraphicsSetUpLowSpr.GetComponent<UIButton>().ResetDefaultColor();
			
			GraphicsSetUpAutoSpr.GetComponent<UIButton>().defaultColor = foucsColor;
		}

		// Shows the build version from Application.version.
		Version.text = "ver " + Application.version;


		// Swaps the sign-in and sign-out buttons on every frame, so they follow the asynchronous
		// result of Authenticate once it arrives.
		if(!Social.localUser.authenticated)
		{
			signIn.SetActive(true);
			signOut.SetActive(false);
		}
		else
		{
			signIn.SetActive(false);
			signOut.SetActive(true);
		}
	}
}
