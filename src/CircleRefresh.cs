/*
 * Resets rotation to zero, then spins the object about local z at speed degrees per second.
 */
using UnityEngine;

public class CircleRefresh : MonoBehaviour
{
    public float speed=200;
    void Start()
    {
        this.transform.localEulerAngles = Vector3.zero;
    }

    private void Update()
    {
        this.transform.Rotate(speed * Vector3.forward * Time.deltaTime);
    }
}
