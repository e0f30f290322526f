// Plays one round as a player would, in the engine stand-in: a landing, rings passed with a combo,
// a ring broken by a long fall, a fail block that loses the round, Continue, the finish ring that
// wins it, and the next round on the next stage. Prints what the game shows and plays.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

Scene scene = Scene.Load();
// Seeding the engine's random generator makes any random draws repeat on every run.
UnityEngine.Random.InitState(1);
// Counts the clips already printed, so each Show lists only the sounds played since the previous
// one.
int soundsShown = 0;
scene.Frame();
Show("Round 1 starts");

List<GameObject> rings = scene.Rings();
scene.Steer(rings[0], "ObstacleNormal");
scene.RunUntil(() => scene.contacts.Count == 1, "a landing on ring 0");
Show("Landing on a normal block of ring 0");
scene.RunUntil(() => scene.character.transform.position.y > -2f, "the bounce");

for (int i = 0; i < 3; i++)
{
    scene.Steer(rings[i], null);
    // A destroyed ring tests false, so this waits until ring i is removed; the lambda reads i
    // while this iteration still runs.
    scene.RunUntil(() => !rings[i], "ring " + i + " passed");
    Show("Ring " + i + " passed");
}

scene.Steer(rings[3], "ObstacleNormal");
scene.RunUntil(() => scene.contacts.Count == 2, "a landing on ring 3");
// One more frame lets the ring broken on landing be removed before it is counted.
scene.Frame();
Show("Ring 3 broken on landing after a fall of three rings");

scene.Steer(rings[4], "ObstacleNormal");
scene.RunUntil(() => scene.contacts.Count == 3, "a landing on ring 4");
Show("Landing on ring 4");
scene.Steer(rings[4], null);
scene.RunUntil(() => !rings[4], "ring 4 passed");
scene.Steer(rings[5], "ObstacleFail");
scene.RunUntil(() => !scene.game.IsPlaying, "the end of the round");
Show("Ring 4 passed, then a fail block on ring 5: the round is lost");

// Continue rebuilds the rings from the last landing, so the list is read again below.
scene.game.Continue();
scene.Frame();
Show("Continue");
rings = scene.Rings();
// Rings are ordered top first, so stopping one short leaves the lowest ring, the finish ring, to
// land on.
for (int i = 0; i < rings.Count - 1; i++)
{
    scene.Steer(rings[i], null);
    scene.RunUntil(() => !rings[i], "ring passed");
}
scene.RunUntil(() => !scene.game.IsPlaying, "the finish ring");
Show("Rings passed down to the finish ring: the round is won");

// Winning advanced the stage number, so this round plays the next stage.
scene.game.StartGame();
scene.Frame();
Show("Round 2 starts (the next button)");

void Show(string title)
{
    Console.WriteLine();
    Console.WriteLine("== " + title);
    Console.WriteLine("   stage " + scene.game.GetStageNo + ", colour " + StageManager.instance.GetCurrentColorIndex()
        + ", " + scene.Rings().Count + " rings, " + (scene.game.IsPlaying ? "playing" : "stopped")
        + ", ninja at y " + scene.character.transform.position.y.ToString("0.00"));
    // Each label's key loses its "Text" suffix, so addScoreText prints as addScore.
    Console.WriteLine("   UI: " + string.Join(", ", scene.texts.Select(t => t.Key.Replace("Text", "") + " '" + t.Value.text + "'")));
    Console.WriteLine("   score " + ScoreManager.instance.GetTotalScore + ", combo " + ScoreManager.instance.GetComboCount
        + ", best " + Singleton<UserDataManager>.instance.maxScore);
    List<AudioClip> played = scene.effectPlayer.played;
    // A null clip prints as "none".
    Console.WriteLine("   sounds: " + string.Join(", ", played.Skip(soundsShown).Select(c => c == null ? "none" : c.name))
        + (scene.bgPlayer.loop ? "; music " + scene.bgPlayer.clip.name + " looping" : ""));
    soundsShown = played.Count;
    Console.WriteLine("   ninja clip " + scene.ninja.GetComponent<Animation>().clip.name);
}
