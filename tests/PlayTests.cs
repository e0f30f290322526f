/*
 * Tests of play: rings breaking above the player, scoring and combos, landing on normal, fail and
 * finish blocks, continuing after a loss, stage colour choice and sounds. Each starts from a scene
 * run one frame, drives it by placing the character, sending contacts and stepping frames, and
 * checks rings, on-screen texts, the last effect clip and whether the game is still playing. A
 * destroyed ring tests as false, so Assert.False on a ring means it was broken.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Helpers;

public class PlayTests
{
    [Fact]
    public void RingsAboveThePlayerBreakOneAFrameAndScore()
    {
        Scene scene = Started();
        List<GameObject> rings = scene.Rings();
        // Placed below the first rings, the character breaks one ring per frame: ring 0 after this
        // frame, ring 2 after two more.
        scene.character.transform.position = new Vector3(0f, -10.5f, -1.5f);

        scene.Frame();
        Assert.False(rings[0]);
        Assert.True(rings[1]);
        Assert.Equal("blockdestroy", LastSound(scene));
        Assert.Equal("15%", scene.texts["stageProgressText"].text);
        Assert.Equal("+15", scene.texts["addScoreText"].text);
        // A single break brings no combo effect; by the third break the combo text reads 3 and the
        // effect sits under the ninja.
        Assert.Equal(0, scene.ninja.transform.childCount);

        Frames(scene, 2);
        Assert.False(rings[2]);
        Assert.Equal("3 Combo", scene.texts["comboCountText"].text);
        Assert.Equal("ComboEffect(Clone)", scene.ninja.transform.GetChild(0).gameObject.name);
    }

    [Fact]
    public void ScoreGrowsWithTheComboAndTheBestIsReportedOncePassed()
    {
        Scene scene = Started();
        UserDataManager user = Singleton<UserDataManager>.instance;
        // A best of 20 and no records mean the first add of 15 is not a new best; signing in first
        // lets scores reach the leaderboard.
        user.maxScore = 20;
        user.userRecords.Clear();
        bool? signedIn = null;
        GooglePlayGame.instance.InitializeGPGS(r => signedIn = r);
        scene.RunUntil(() => signedIn == true, "sign-in");
        ScoreManager score = ScoreManager.instance;

        score.ScoreAdd();
        Assert.Equal("+15", scene.texts["addScoreText"].text);
        Assert.Null(scene.texts["highScoreText"].text);
        Assert.False(user.userRecords.ContainsKey(DataDefine.UserRecordType.ComboCount));
        score.ScoreAdd();
        score.ScoreAdd();

        // Each add grows with the combo, 15, 30, 45, so totals run 15, 45, 90; only 45 and 90 beat
        // the best of 20, which is why the leaderboard holds just those two.
        Assert.Equal("+45", scene.texts["addScoreText"].text);
        Assert.Equal("90", scene.texts["totalScoreText"].text);
        Assert.Equal("NEW 90", scene.texts["highScoreText"].text);
        Assert.Equal(new long[] { 45, 90 }, GooglePlayGames.PlayGamesPlatform.Instance.scores["LEADERBOARD_ID"]);
        Assert.Equal(90, user.userRecords[DataDefine.UserRecordType.GameScore]);
        Assert.Equal(3, user.userRecords[DataDefine.UserRecordType.ComboCount]);

        score.ScoreReset();
        Assert.Equal("0", scene.texts["totalScoreText"].text);
        Assert.Equal(3, score.GetComboCount);
    }

    [Fact]
    public void LandingOnANormalBlockBouncesWithEffectSoundAndJump()
    {
        Scene scene = Started();
        scene.Steer(scene.Rings()[0], "ObstacleNormal");
        scene.RunUntil(() => scene.contacts.Count == 1, "the landing");

        Assert.Equal("ObstacleNormal", scene.contacts[0]);
        Assert.Equal("landing", LastSound(scene));
        // A landing on a normal block plays the landing sound, switches the ninja to the jump clip
        // and leaves a landing effect under the tower; the next frame moves the character up.
        Assert.Same(scene.jumpClip, scene.ninja.GetComponent<Animation>().clip);
        Assert.Contains(Enumerable.Range(0, scene.tower.transform.childCount), i => scene.tower.transform.GetChild(i).gameObject.name == "LandingEffect(Clone)");
        float y = scene.character.transform.position.y;
        scene.Frame();
        Assert.True(scene.character.transform.position.y > y);
        Assert.True(scene.game.IsPlaying);

        // The jump clip's end stops the rise.
        scene.ninja.SendMessage("JumpEnd");
        y = scene.character.transform.position.y;
        scene.Frame();
        Assert.True(scene.character.transform.position.y < y);
    }

    [Fact]
    public void LandingAfterALongFallBreaksTheRingAndOnAFailBlockLoses()
    {
        Scene scene = Started();
        List<GameObject> rings = scene.Rings();

        // The collision is sent from the start position, so the fall to ring 3 is long; the normal
        // block then breaks its whole ring after one frame, with the break sound and the jump
        // clip.
        scene.character.gameObject.SendMessage("OnCollisionEnter", new Collision(BlockOf(rings[3], "ObstacleNormal")));
        scene.Frame();
        Assert.False(rings[3]);
        Assert.Equal("blockdestroy", LastSound(scene));
        Assert.Same(scene.jumpClip, scene.ninja.GetComponent<Animation>().clip);
        Assert.True(scene.game.IsPlaying);

        scene.character.gameObject.SendMessage("OnCollisionEnter", new Collision(BlockOf(rings[4], "ObstacleFail")));
        // The fail block ends the round at once, with no frame in between, and its ring is left
        // standing.
        Assert.True(rings[4]);
        Assert.False(scene.game.IsPlaying);
        Assert.Equal("gamefail", LastSound(scene));
        Transform pool = EffectManager.instance.transform;
        // The die effect returns under the effect manager's object only after some frames, so the
        // loop waits for that.
        scene.RunUntil(() => pool.childCount == 1, "the die effect's return");
        Assert.Equal("DieEffect(Clone)", pool.GetChild(0).gameObject.name);
    }

    [Fact]
    public void TheFinishRingWinsAndTheNextRoundPlaysTheNextStage()
    {
        Scene scene = Started();
        scene.Contact(scene.Rings().Last().transform.GetChild(0).gameObject);

        Assert.False(scene.game.IsPlaying);
        Assert.Equal("win", scene.ninja.GetComponent<Animation>().clip.name);
        Assert.Equal("gamesuccess", LastSound(scene));
        scene.game.StartGame();
        scene.Frame();
        // Starting again after the win builds 8 rings instead of the first stage's 7, and the
        // second finish leaves the stage number at 2.
        Assert.Equal(8, scene.Rings().Count);
        scene.Contact(scene.Rings().Last().transform.GetChild(0).gameObject);
        Assert.Equal(2, scene.game.GetStageNo);
    }

    [Fact]
    public void AFailBlockBelowEndsTheRoundUnlessAComboBreaksThrough()
    {
        Scene scene = Started();
        List<GameObject> rings = scene.Rings();
        scene.character.transform.position = new Vector3(0f, -7f, -1.5f);

        // With the character at y -7, a fail block on ring 1 does not end the round, one on ring 3
        // is broken and the character rises, and only ring 4's fail block ends it.
        scene.Contact(BlockOf(rings[1], "ObstacleFail"));
        Assert.True(scene.game.IsPlaying);

        scene.Contact(BlockOf(rings[3], "ObstacleFail"));
        float y = scene.character.transform.position.y;
        scene.Frame();
        Assert.False(rings[3]);
        Assert.True(scene.character.transform.position.y > y);
        Assert.True(scene.game.IsPlaying);

        scene.Contact(BlockOf(rings[4], "ObstacleFail"));
        Assert.True(rings[4]);
        Assert.False(scene.game.IsPlaying);
    }

    [Fact]
    public void ContinueRebuildsTheRingsFromTheLastLandingWithTheCharacterOnTop()
    {
        Scene scene = Started();
        List<GameObject> rings = scene.Rings();
        scene.Contact(BlockOf(rings[1], "ObstacleNormal"));
        scene.character.transform.position = new Vector3(0f, -8.5f, -1.5f);
        Frames(scene, 2);
        scene.Contact(BlockOf(rings[2], "ObstacleFail"));
        Assert.False(scene.game.IsPlaying);

        // Continue rebuilds 7 rings whose first three have block indexes 0, 1, 2 at y -3, -6, -9,
        // and sets the character at y -1.5, above them.
        scene.game.Continue();

        List<GameObject> after = scene.Rings();
        Assert.Equal(7, after.Count);
        Assert.Equal(new[] { 0, 1, 2 }, after.Take(3).Select(r => r.GetComponent<CylinderInfo>().GetBlockIdx));
        Assert.Equal(new[] { -3f, -6f, -9f }, after.Take(3).Select(r => r.transform.position.y));
        Assert.Equal(-1.5f, scene.character.transform.position.y);
        Assert.True(scene.game.IsPlaying);
    }

    [Fact]
    public void StageColoursAvoidThePreviousOneOrTakeTheGivenIndex()
    {
        Scene.Load();
        StageManager stage = StageManager.instance;
        HashSet<int> picked = new HashSet<int>();
        for (int i = 0; i < 30; i++)
        {
            // Thirty picks with previous index 1 and no fixed index only ever yield 0 or 2, so the
            // previous colour is skipped.
            stage.SetCurrentColorInfo(-1, 1);
            picked.Add(stage.GetCurrentColorIndex());
        }
        Assert.Equal(new[] { 0, 2 }, picked.OrderBy(i => i));

        stage.SetCurrentColorInfo(1, 1);
        Assert.Same(stage.colorList[1], stage.GetCurrentColorInfo());

        // With one colour left and a previous index of 0 there is nothing else to pick, and the
        // call throws.
        stage.colorList = stage.colorList.Take(1).ToArray();
        Assert.Throws<ArgumentOutOfRangeException>(() => stage.SetCurrentColorInfo(-1, 0));
    }

    [Fact]
    public void SoundsPlayTheMusicEffectsAndTheNinjasWeaponSound()
    {
        Scene scene = Started();
        Assert.True(scene.bgPlayer.loop);
        Assert.Equal("bgm", scene.bgPlayer.played.Last().name);

        SoundManager.instance.PlayerSND(SoundManager.EffectSoundType.combo);
        Assert.Equal("combo", LastSound(scene));
        SoundManager.instance.PlayerWeaponSND();
        Assert.Equal("Weapon", LastSound(scene));
        // A weapon sound path that loads nothing leaves a null clip as the last one played.
        SoundManager.instance.SetWeaponSound("Sound/Missing");
        SoundManager.instance.PlayerWeaponSND();
        Assert.Null(LastSound(scene));
    }
}
