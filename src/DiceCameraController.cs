/*
 * Sizes and places a floor and four wall colliders to match the orthographic camera's visible
 * area, so a rolled die stays inside the view; it runs from the component's context menu.
 */
using UnityEngine;

public class DiceCameraController : MonoBehaviour {


    public Camera MyCamera;
    public Transform FloorT;
    public Transform NorthT;
    public Transform SouthT;
    public Transform WestT;
    public Transform EastT;

    public float HeightColiders;

    [ContextMenu("SetColliders")]
    public void SetCol() {
        // size is half the view height and Xsize half its width; with orthographicSize 5 and
        // aspect 1.6, the floor becomes 16 by 10.
        float size = MyCamera.orthographicSize;
        float Xsize = MyCamera.orthographicSize * MyCamera.aspect;
        FloorT.localScale = new Vector3(Xsize * 2, 5, size * 2);

        // North and south span the view width plus the west wall's depth at each end, so the
        // corners close. Each wall sits just outside the view, offset by half its depth of 20.
        NorthT.localScale = new Vector3(Xsize * 2 + WestT.localScale.z * 2, HeightColiders, 20);
        NorthT.localPosition = new Vector3(0, HeightColiders / 2, size + NorthT.localScale.z / 2);

        SouthT.localScale = new Vector3(Xsize * 2 + WestT.localScale.z * 2, HeightColiders, 20);
        SouthT.localPosition = new Vector3(0, HeightColiders / 2, -size - SouthT.localScale.z / 2);

        WestT.localScale = new Vector3(size * 2 + NorthT.localScale.z * 2, HeightColiders, 20);
        WestT.localPosition = new Vector3(Xsize + WestT.localScale.z / 2, HeightColiders / 2, 0);


        EastT.localScale = new Vector3(size * 2 + NorthT.localScale.z * 2, HeightColiders, 20);
        EastT.localPosition = new Vector3(-Xsize - EastT.localScale.z / 2, HeightColiders / 2, 0);
    }
}
