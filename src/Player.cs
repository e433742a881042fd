/*
 * Spins the player around a fixed center each frame once GameManager has started play, at
 * rotateSpeed degrees per second about the z axis; GameManager and Enemy change that speed and
 * flip its sign to reverse direction.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    public float rotateSpeed = 80f;

    [SerializeField]
    private Transform rotateAroundTrans;

    public static Player PInstance { get; private set; }
    
    private void Awake()
    {
        PInstance = this;
    }

    private void Update()
    {
        PressStart();
    }

    // Rotate player around the center transform once the game has started
    private void PressStart()
    {
        if (GameManager.GMInstance.isStart)
        {
            transform.RotateAround(rotateAroundTrans.position, Vector3.forward, rotateSpeed * Time.deltaTime);
        }
    }
}
