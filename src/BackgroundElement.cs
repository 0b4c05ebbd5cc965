/*
 * The background of a board; CameraArea is the rectangle CameraSystem keeps the camera in.
 */
using UnityEngine;

public class BackgroundElement : MonoBehaviour
{
    public Rect CameraArea;
}
