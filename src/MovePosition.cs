/*
 * Unity component holding a link to another MovePosition, letting instances form a chain.
 */
using UnityEngine;

public class MovePosition : MonoBehaviour {


   public MovePosition next;

}
