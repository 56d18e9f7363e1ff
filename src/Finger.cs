/*
 * Holds the state of one touch or mouse finger: its positions and deltas, tap count, phase,
 * gesture type, and the last picked object and camera. It has no behavior and only carries these
 * values.
 */
using UnityEngine;

public class Finger 
{
    public int fingerIndex; // Finger (Mouse) index.
    public int touchCount; // Number of touch.
    public Vector2 startPosition; // Finger start position. 
    public Vector2 complexStartPosition; // the position relative to the center of the canvas. (EasyTouch2 syntax) 
    public Vector2 position; // Finger last position. 
    public Vector2 deltaPosition; // Amount of change on the position since last update.
    public Vector2 oldPosition; // Old finger position.
    public int tapCount; // Number of tap. 
    public float deltaTime; // Time since initial Touch.
    public TouchPhase phase; // Phase of the finger (Up, Down, Stationary, Moved).
    public EasyTouch.GestureType gesture; // Gesture type of the finger.
    public GameObject pickedObject; // Last picked GameObject.
    public Camera pickedCamera; // Last camera that selected something.
    public bool isGuiCamera; //Last picked object a gui camera
}
