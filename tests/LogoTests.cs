/*
 * Checks that the logo scene requests MenuScene2 after two seconds of play, and not yet at 1.9 s.
 */
using UnityEngine;
using Xunit;

public class LogoTests
{
    [Fact]
    public void AsksForTheMenuAfterTwoSecondsNotBefore()
    {
        Play.Start("logo");
        Play.Until(1.9f);
        Assert.Null(Application.RequestedLevel);
        Play.Until(2.1f);
        Assert.Equal("MenuScene2", Application.RequestedLevel);
    }
}
