/*
 * Tests table loading: LoadGameTable fills the stage, ninja, start, finish and block tables and
 * runs its callback once before returning, unknown stages give null, and a moving cell's range and
 * speed drive a block's swing.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class TableTests
{
    [Fact]
    public void LoadGameTableReadsTheShippedTablesAndFinishesOnce()
    {
        Engine.Clear();
        TableManager table = new TableManager();
        int finished = 0;

        table.LoadGameTable(() => finished++);

        Assert.Equal(1, finished);
        Assert.Equal(new[] { 1, 2 }, table.StageList.Keys.OrderBy(k => k));
        Assert.Equal(2, table.MaxStageNo);
        Assert.Equal(new[] { 3, 3, 0, 0, 0, 0, 0, 0, 0, 0 }, table.GetStageInfo(2).DiffcultyList);
        Assert.Equal(5, table.NinjaList[1].BonusScore);
        Assert.Equal("Sound/Weapon", table.NinjaList[2].Sound);
        Assert.Equal(1, table.GetStartBlockInfo.Idx);
        Assert.True(table.GetStartBlockInfo.blockInfo[5].isEmpty);
        Assert.Equal("BlockNormal", table.GetStartBlockInfo.blockInfo[0].blockIndex);
        Assert.All(table.GetFinishBlockInfo.blockInfo, b => Assert.Equal("BlockFinish", b.blockIndex));
        Assert.Equal(new[] { 1, 2 }, table.BlockList.Keys.OrderBy(k => k));
        Assert.Equal(3, table.BlockList[1].Count);
    }
}

public class TableRuleTests
{
    [Fact]
    public void AnUnknownStageHasNoInfoAndAMovingCellSwingsItsBlock()
    {
        TableManager table = new TableManager();
        table.LoadGameTable(() => { });

        // Stage 3 lies beyond the two loaded stages, so both lookups return null instead of
        // throwing.
        Assert.Null(table.GetStageInfo(3));
        Assert.Null(table.GetTestStageBlockList(3));
        Assert.Equal(6, table.GetStageBlockList(table.GetStageInfo(2)).Count);
        // The cell at index 0 of the second test-stage ring is one that moves.
        StageBlockInfo cell = table.GetTestStageBlockList(2)[1].blockInfo[0];
        Assert.Equal(new[] { 0, 60, 30 }, new[] { cell.moveMin, cell.moveMax, cell.speed });
        Assert.True(cell.move);

        Engine.Clear();
        CylinderInfo block = new GameObject("Block").AddComponent<CylinderInfo>();
        block.SetMoveInfo(cell.moveMin, cell.moveMax, cell.speed);
        for (int i = 0; i < 150; i++)
            Engine.Frame(1f / 60f);
        Assert.Equal(45f, Helpers.Yaw(block.transform.rotation), 0);
    }
}
