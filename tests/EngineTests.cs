/*
 * Checks two game-scene behaviours: the water's texture offset scrolling with time and going back
 * when disabled, and the review paper picking its text.
 */
using FlatKit;
using TMPro;
using UnityEngine;
using Xunit;

public class EngineTests
{
    [Fact]
    public void WaterScrollsWithTimeAndPutsItsOffsetBackWhenDisabled()
    {
        Play.Load(1);
        UvScroller water = Play.Find<UvScroller>();
        water.targetMaterial.mainTextureOffset = new Vector2(1.0f, 0.0f);
        water.speedY = 0.5f;
        Play.Run("wait 1");
        // speedX 0.1 and speedY 0.5 over one second move the offset from (1, 0) to (1.1, 0.5).
        Assert.Equal(1.1f, water.targetMaterial.mainTextureOffset.x, 3);
        Assert.Equal(0.5f, water.targetMaterial.mainTextureOffset.y, 3);
        water.enabled = false;
        Assert.Equal(1.0f, water.targetMaterial.mainTextureOffset.x);
        Assert.Equal(0.0f, water.targetMaterial.mainTextureOffset.y);
    }

    [Fact]
    public void ReviewShowsOneOfItsTextsWhenItStarts()
    {
        Play.Load(1);
        GameObject paper = Play.Named("ReviewPaper");
        paper.SetActive(true);
        Play.Run("wait 0");
        Assert.Contains(paper.GetComponent<ReviewDoer>().Texts, t => t == paper.transform.GetComponentInChildren<TextMeshProUGUI>().text);
    }
}
