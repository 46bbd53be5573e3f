using UnityEngine;
using Xunit;

/// <summary>
/// The player started as a phone (its --phone, Scenes.Phone): what the code keeps for phones, the
/// episode select's tablet-only pop-up and the comic's pinch-zoom.
/// </summary>
public class PhoneTest : PlayerTest
{
    private static Transform Page()
    {
        return PageSequenceController.GetCurrentPage().transform;
    }

    [Fact]
    public void TabletOnlyPopUpComesOnceAndAComicPageIsPinchedToZoomAfterItsCoachMark()
    {
        Scenes.Phone();
        StartNamed("Bob");
        Assert.Equal("This game is made for tablets: on a phone, the tool bricks cannot be used.", Shown("PopupTabletOnly/messageLabel"));
        Do("tap ContinueButton");
        Assert.False(IsShowing("PopupTabletOnly"));
        // The profile's locked game has no play button; the episode select, made again after the
        // profile, brings the pop-up no more.
        Do("tap profileButton", "wait 1");
        Assert.False(IsShowing("playGameButton"));
        Do("tap closeButton", "wait 1");
        Assert.Equal("Read episode 1", Shown("footer/comicTextLabel"));
        Assert.False(IsShowing("PopupTabletOnly"));

        // Page 1's swipe group ends: the pinch's coach mark, closed by a touch.
        Do("tap comicButton", "wait 8", "touch 500 400", "wait 5", "tap tapButton", "wait 4");
        Assert.Equal("Pinch with two fingers to zoom in, then drag the page to look around.", Shown("InstructionsPinchToZoom/instructionsLabel"));
        Do("touch 300 300", "wait 2");
        Assert.False(IsShowing("InstructionsPinchToZoom"));

        // Spread, the page zooms up to 1.5 and pans; pinched, it goes back.
        Do("fingers 1 scale 2 468,320 668,320");
        Assert.Equal(1.5f, Page().localScale.x, 3);
        Do("drag \"Comic Page 1\" 100 50");
        Assert.Equal(100f, Page().localPosition.x, 3);
        Assert.Equal(50f, Page().localPosition.y, 3);
        Do("fingers 1 scale 0.5 368,320 768,320");
        Assert.Equal(1f, Page().localScale.x, 3);
        Assert.Equal(0f, Page().localPosition.x, 3);
        Assert.Empty(commands.Errors);
    }
}
