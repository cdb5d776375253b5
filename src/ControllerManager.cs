 /*
  * Declares a component with no fields or methods; attaching it changes nothing.
  */
 using UnityEngine;
 using Rewired;

 public class ControllerManager : MonoBehaviour
 {
 }
