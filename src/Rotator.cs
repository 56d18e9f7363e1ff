/*
 * Turns the object about Z by -Speed degrees per second, so a positive Speed spins it clockwise.
 */
using UnityEngine;

public class Rotator : MonoBehaviour 
{
    public float Speed;

    private void Update()
    {
        transform.Rotate(Vector3.forward, -Speed * Time.deltaTime);
    }
}
