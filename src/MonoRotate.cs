/*
 * Spins the object about its local X axis by speed × 15 degrees per second, every frame.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class MonoRotate : MonoBehaviour
{
    /// <summary>
    /// 光环旋转速度
    /// </summary>
    public float speed;
    /// <summary>
    /// update
    /// </summary>
    void Update()
    {
        this.transform.Rotate(speed * Time.deltaTime * 15, 0, 0);
    }
}
