using UnityEngine;

public class LoadingBar : MonoBehaviour
{
	public Texture iOS;
	
	float m_fElapsedTimer = 0;
	
	void Awake()
	{

	}
	
	/// <summary>
	/// The step grows by 0.5 degrees every frame, so the spin keeps speeding up.
	/// </summary>
	void LateUpdate()
	{
        m_fElapsedTimer += 0.5f;
        transform.Rotate(0, 0, m_fElapsedTimer);
	}
}
