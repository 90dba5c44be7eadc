/*
 * Runs a clickable ring. A click animates a 30° clockwise turn and shifts the value array
 * cyclically right by one. board.canClick blocks further clicks until the animation ends, and then
 * board.OnCircleClick is called.
 */
using UnityEngine;
using System.Collections;

public class ShiftPathOfCircle : MonoBehaviour
{
    public int[] value;
    public CircleBoard board;
    private Vector3 currentRotation, targetRotation;
    public float rotationStep = 1f;

    void rotateObject()
    {
        currentRotation = gameObject.transform.eulerAngles;
        // The target is measured from the angle as read when the click starts. Only z changes.
        targetRotation.z = currentRotation.z - 30;
        StartCoroutine(objectRotationAnimation());
    }

    /// <summary>
    /// Each pass turns by rotationStep, waits about a frame and starts a new pass until the
    /// truncated z reaches the target. It then snaps to the target exactly. With rotationStep 1,
    /// this takes 30 passes.
    /// </summary>
    IEnumerator objectRotationAnimation()
    {
        currentRotation.z += -rotationStep;
        gameObject.transform.eulerAngles = currentRotation;
        yield return new WaitForSeconds(0.001f);

        if ((int)currentRotation.z > (int)targetRotation.z)
        {
            StartCoroutine(objectRotationAnimation());
        }
        else
        {
            gameObject.transform.eulerAngles = targetRotation;
            board.canClick = true;
            board.OnCircleClick();
        }
    }

    public void OnMouseDown()
    {
        if (board.canClick == true)
        {
            board.canClick = false;
            rotateObject();
            CircularShiftRight();
        }
    }

    public void CircularShiftRight()
    {
        // Moves the last element to the front. For example, [a,b,c,d] becomes [d,a,b,c].
        int last = value[value.Length - 1];

        for (int i = value.Length - 1; i > 0; i--)
        {
            value[i] = value[i - 1];
        }
        value[0] = last;
    }
}
