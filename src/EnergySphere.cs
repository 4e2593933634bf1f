/*
 * Object that, after Launch, rises at ySpeed units per second while swaying sideways around its
 * starting x, and returns itself to the pool once it is above y = 8.
 */
using UnityEngine;

public class EnergySphere : MonoBehaviour
{
    bool bMove = false;
    float theta = 0;
    float yShifting = 0;
    float oriPosX = 0;
    public float xRange = 0.5f;
    public float ySpeed = 10;
    public float xSpeed = 5;
    void Start()
    {
    
    }

    public void Launch()
    {
        oriPosX = transform.position.x;
        theta = 0;
        yShifting = transform.position.y;
        bMove = true;
    }
    // Update is called once per frame
    void Update()
    {
        if (bMove)
        {
            float tempDeltaTime = Time.deltaTime;
            theta += tempDeltaTime;
            Debug.Log(xRange * Mathf.Sin(theta) * Mathf.Deg2Rad);
            yShifting += tempDeltaTime * ySpeed;
            // The sine takes theta*xSpeed in degrees: with xSpeed 5 and xRange 0.5, after 1 s the
            // offset is 0.5*sin(5°), about 0.044.
            transform.position = new Vector3(oriPosX + xRange *Mathf.Sin(theta * Mathf.Deg2Rad * xSpeed),yShifting, 0);
        }

        if (transform.position.y > 8)
        {
            Recycle();
        }
    }


    void Recycle()
    {
        bMove = false;

        BulletManager.Instance.RecycleBullet(transform);
    }
}
