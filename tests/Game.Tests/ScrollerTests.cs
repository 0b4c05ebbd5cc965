using Xunit;

/// <summary>The paged scroller in the player's Sections scene: pages 288 pixels apart, the first in the middle.</summary>
public class ScrollerTests : GameTest
{
    [Fact]
    public void DragSnapsToAPageClampedAndOnlyAQuickTapSelects()
    {
        Run("click SectionMenu.Open", "wait 0.1");
        var pages = One<SectionMenu>().Sections[0].transform.parent;
        Run("mouse down 640 360", "mouse drag 400 360", "mouse up 400 360", "wait 0.5");
        Assert.Equal(-4, pages.localPosition.x, 0.01);
        Assert.Contains("Section selected: 1", Out("mouse down 640 360", "mouse up 640 360", "wait 0.5"));
        Assert.Equal(-4, pages.localPosition.x, 0.01);
        // a short drag falls back to its page; a drag past the first page stops there
        Run("mouse down 640 360", "mouse drag 620 360", "mouse up 620 360", "wait 0.5");
        Assert.Equal(-4, pages.localPosition.x, 0.01);
        Run("mouse down 400 360", "mouse drag 1200 360", "mouse up 1200 360", "wait 0.5");
        Assert.Equal(0, pages.localPosition.x, 0.01);
        Assert.DoesNotContain("Section selected", Out("mouse down 640 360", "wait 0.3", "mouse up 640 360", "wait 0.5"));
    }

    [Fact]
    public void AScrollerAwayFromTheOriginSnapsTheSameWay()
    {
        Run("click SectionMenu.Open", "wait 0.1");
        One<SectionMenu>().transform.position = new UnityEngine.Vector3(6, 0, 5);
        var pages = One<SectionMenu>().Sections[0].transform.parent;
        Run("mouse down 640 360", "mouse drag 400 360", "mouse up 400 360", "wait 0.5");
        Assert.Equal(-4, pages.localPosition.x, 0.01);
    }
}
