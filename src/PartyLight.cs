/*
 * Rocks the object's local rotation in two independent sine waves around the X and Y axes.
 */
using UnityEngine;

public class PartyLight : MonoBehaviour {

    public float xSpeed;
    public float ySpeed;
    private float progressX;
    private float progressY;
    public float amountX;
    public float amountY;
    void Update()
    {
        progressX += Time.deltaTime * xSpeed;
        // Progress wraps within 0..1, so xSpeed 0.5 gives one full swing of ±amountX degrees every
        // 2 seconds.
        progressX = Mathf.Repeat(progressX, 1);
        progressY += Time.deltaTime * ySpeed;
        progressY = Mathf.Repeat(progressY, 1);
        Quaternion rot = Quaternion.Euler(Mathf.Sin(2*Mathf.PI*progressX)*amountX, Mathf.Sin(2*Mathf.PI*progressY)*amountY, 0);
        transform.localRotation = rot;
    }
}
