/*
 * Unity component with an empty OnGUI callback, so it draws nothing.
 */
using UnityEngine;

public class ARKitController : MonoBehaviour
{
    void OnGUI() {
    }
}
