/*
 * Widens the camera's vertical field of view on screens taller than a 750×1334 portrait reference.
 * Wider screens keep it unchanged.
 */
using System;
using UnityEngine;


public class CameraScale : MonoBehaviour
{
    void Start() {
        int width = 750;
        int height = 1334;
        int bestHeight;
        if (Convert.ToSingle(Screen.height) / Screen.width > Convert.ToSingle(height) / width)
        {
            // Example: a 1080×2340 screen has ratio 2.17, above 1.78. bestHeight is then round(750
            // / 1080 × 2340) = 1625, so the field of view is multiplied by about 1.22.
            bestHeight = Mathf.RoundToInt(Convert.ToSingle(width) / Screen.width * Screen.height);
        }
        else
        {
            bestHeight = height;
        }
        Camera cam = GetComponent<Camera>();
        float ratio = bestHeight / 1334f;
        cam.fieldOfView *= ratio;
    }
}
