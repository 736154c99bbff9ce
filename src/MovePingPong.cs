/*
 * Moves the object back and forth along X between minX and maxX, picking a new random speed at
 * each bounce. Start first corrects the inspector values, then clamps the start position. Update
 * uses unscaled time, so the motion goes on while timeScale is 0.
 */
using UnityEngine;

/// <summary>
/// 오브젝트 이동
/// </summary>
public class MovePingPong : MonoBehaviour
{
    /// <summary>
    /// 최소 좌표 X값
    /// </summary>
    public float minX;

    /// <summary>
    /// 최대 좌표 X값
    /// </summary>
    public float maxX;

    /// <summary>
    /// 최소 이동속도
    /// </summary>
    public float minSpeed;

    /// <summary>
    /// 최대 이동속도
    /// </summary>
    public float maxSpeed;


    private bool isError = false;
    private float speed = 1.0f;
    private int direction = 1;

    private void Start()
    {
        // Forces maxSpeed to at least 1 before the min/max swap below.
        if (maxSpeed < 1.0f)
        {
            Debug.LogWarning(
                string.Format("object({0}) - maxSpeed is very low.", gameObject.name));

            maxSpeed = 1.0f;
        }

        if (minSpeed > maxSpeed)
        {
            Debug.LogWarning(
                string.Format("object({0}) - minSpeed is bigger than maxSpeed.", gameObject.name));

            float temp = minSpeed;
            minSpeed = maxSpeed;
            maxSpeed = temp;
        }

        // Equal bounds are checked before the swap and stop all movement, because Update does
        // nothing while isError is set.
        if (minX == maxX)
        {
            Debug.LogError(
                string.Format("object({0}) - min is Equals max.", gameObject.name));

            isError = true;
        }

        if(minX > maxX)
        {
            Debug.LogWarning(
                string.Format("object({0}) - min is bigger than max.", gameObject.name));

            float temp = minX;
            minX = maxX;
            maxX = temp;            
        }

        // A start position outside the range is snapped to the nearer bound and faces inward. A
        // position inside the range keeps moving toward maxX.
        if (minX > transform.position.x)
        {
            transform.position = 
                new Vector3(minX, transform.position.y, transform.position.z);

            direction = 1;            
        }
        else if(maxX < transform.position.x)
        {
            transform.position = 
                new Vector3(maxX, transform.position.y, transform.position.z);

            direction = -1;
        }

        SetSpeed();
    }

    private void Update()
    {
        if (isError == false)
        {
            Vector3 pos = transform.position;            

            pos = new Vector3(
                transform.position.x + Time.unscaledDeltaTime * direction * speed, 
                transform.position.y, transform.position.z);

            // An overshoot is clamped to the bound and reverses direction. For example, with min
            // 0, max 5, x at 4.9, speed 3 and a 0.05 frame, x would reach 5.05, so it is set to 5
            // and the direction becomes -1.
            if (pos.x > maxX)
            {
                pos = new Vector3(
                    maxX, transform.position.y, transform.position.z);

                direction = -1;
                SetSpeed();
            }
            else if (pos.x < minX)
            {
                pos = new Vector3(
                    minX, transform.position.y, transform.position.z);

                direction = 1;
                SetSpeed();
            }

            transform.position = pos;            
        }
    }

    private void SetSpeed()
    {
        // Picks a float between minSpeed and maxSpeed for each new leg.
        speed = Random.Range(minSpeed, maxSpeed);
    }
}
