/*
 * Executes each EventDelegate in calleventFunc, in array order, whenever Call is invoked.
 */
using UnityEngine;

public class EventSender : MonoBehaviour
{
    public EventDelegate[] calleventFunc;

    public void Call()
    {
        for (int i = 0; i < calleventFunc.Length; ++i)
        {
            calleventFunc[i].Execute();
        }
    }
}
