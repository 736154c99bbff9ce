using UnityEngine;

public class LoadingBar : MonoBehaviour
{
	public Texture iOS;
	
	float m_fAngle = 0;
	
	void Awake()
	{

	}
	
	/// <summary>
	/// The bar turns 30 degrees a second, paused game or not.
	/// </summary>
	void LateUpdate()
	{
        m_fAngle = 30f * Time.unscaledDeltaTime;
        transform.Rotate(0, 0, m_fAngle);
	}
}
