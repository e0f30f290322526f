/*
 * Checks that loading a round for ninja 2 builds the stage tower: seven rings, a pillar scaled and
 * coloured from the current stage colours, blocks coloured by tag, and a finish ring of twelve
 * finish blocks.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RoundTests
{
    static Color32 ColorOf(GameObject block)
    {
        // Colours go through Color32 so each channel is compared as a byte, not as a float.
        return block.transform.GetChild(0).GetComponent<Renderer>().material.color;
    }

    [Fact]
    public void ARoundBuildsTheStageTowerWithTheChosenNinja()
    {
        Scene scene = Scene.Load(2);
        scene.Frame();

        StageManager.StageColorInfo colors = StageManager.instance.GetCurrentColorInfo();
        List<GameObject> rings = scene.Rings();
        // Stage 1: the start ring, five rings of difficulty 1 and the finish ring, 3 apart.
        Assert.Equal(7, rings.Count);
        Assert.Equal(210f, scene.pillar.transform.localScale.z);
        Assert.Equal((Color32)colors.pillarColor, (Color32)scene.pillar.GetComponent<Renderer>().material.color);
        // Every block of the first six rings is coloured by its tag: fail blocks take the die
        // colour and all others the normal colour.
        foreach (GameObject block in rings.Take(6).SelectMany(r => Enumerable.Range(0, r.transform.childCount).Select(i => r.transform.GetChild(i).gameObject)))
            Assert.Equal((Color32)(block.tag == "ObstacleFail" ? colors.blockDieColor : colors.blockNormalColor), ColorOf(block));
        GameObject finish = rings[6];
        Assert.Equal(12, finish.transform.childCount);
        Assert.All(Enumerable.Range(0, 12).Select(i => finish.transform.GetChild(i).gameObject), b =>
        {
            Assert.Equal("ObstacleFinish", b.tag);
            Assert.Equal((Color32)colors.finishColor, ColorOf(b));
        });
        Assert.Equal(2, scene.ninja.GetComponent<Ninja>().ninjaID);
        Assert.True(scene.game.IsPlaying);
    }
}
