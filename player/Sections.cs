/*
 * The paged scroller (SectionScroller, SectionObj) is a control that no scene of the game holds; the
 * player hosts it in a scene of its own, "Sections" (click SectionMenu.Open), with three pages side by
 * side under a camera, so that a drag snaps to a page and a tap selects one.
 */
using UnityEngine;
using static Build;

public class SectionMenu : SectionScroller
{
    public SectionObj[] Sections;

    public override void Start()
    {
        base.Start();
        Init(Sections);
    }

    public override void OnSectionSelect(int id)
    {
        Debug.Log("Section selected: " + id);
    }

    public static void Open()
    {
        Host.LoadScene("Sections");
    }

    /// <summary>
    /// The scene: pages 4 units apart (288 pixels), the first at the middle of the screen.
    /// </summary>
    public static void Build()
    {
        Root<InputManager>();
        var menu = Root<SectionMenu>();
        menu.SpaceDistance = 4;
        menu.MaxMoveToSelect = 0.2f;
        menu.MinMoveToScroll = 0.5f;
        menu.ScrollSpeed = 40;
        menu.transform.position = new Vector3(0, 0, 5);
        Add<BoxCollider>(menu.gameObject).size = new Vector3(20, 10, 1);
        menu.Sections = new SectionObj[3];
        for (int i = 0; i < 3; i++)
        {
            menu.Sections[i] = Add<SectionObj>(Child(menu, "Section" + (i + 1)));
            Add<BoxCollider>(menu.Sections[i].gameObject).size = new Vector3(3, 3, 1);
        }
        InputManager.InputCamerasArr = new[] { Add<Camera>(Child(menu, "Camera")) };
        InputManager.InputCamerasArr[0].transform.position = Vector3.zero;
    }
}
