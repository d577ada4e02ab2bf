/*
 * Drives the built scenes frame by frame through Play and Host. It checks zombie spawn timing, the
 * cap on living zombies, freezing and level clear, the placement of a zombie and its teleport
 * effect, shooting, and death effects. Assertions read engine state directly, such as
 * Engine.Objects, Time.time, clone names and printed output, so renaming objects in Scenes breaks
 * them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

public class GameTests
{
    /// <summary>Runs frames until the given second and gives the times at which teleport effects appeared.</summary>
    static List<float> SpawnTimes(float until)
    {
        // Effects already present are seeded into seen, so only new clones count; each is timed at
        // Time.time before the frame it appeared in. The loop ends only if Host.Run advances
        // Time.time.
        HashSet<GameObject> seen = new HashSet<GameObject>(Engine.Objects.Where(o => o.name == "guaichuansong(Clone)"));
        List<float> times = new List<float>();
        while (Time.time < until)
        {
            float now = Time.time;
            Host.Run("");
            foreach (GameObject o in Engine.Objects.Where(o => o.name == "guaichuansong(Clone)"))
                if (seen.Add(o)) times.Add(now);
        }
        return times;
    }

    /// <summary>
    /// The Where predicate relies on Object's implicit bool, so objects without an AIController,
    /// which give null, are dropped.
    /// </summary>
    static GameObject[] Zombies() => Engine.Objects.Where(o => o.GetComponent(typeof(AIController))).ToArray();

    [Theory]
    [InlineData("game", 3, 3f)]
    [InlineData("game", 7, 2.8f)]
    [InlineData("game", 12, 2.6f)]
    [InlineData("game", 0, 2.4f)]
    [InlineData("game2", 5, 1.5f)]
    [InlineData("game2", 10, 1.2f)]
    [InlineData("game2", 15, 0.9f)]
    [InlineData("game2", 16, 0.6f)]
    public void SpawnsAtTheIntervalOfTheLevelAndPlayerCountAfterSixSeconds(string scene, int level, float interval)
    {
        Play.Start(scene, "level=" + level);
        // Runs until three spawns fit: the first near 6 s and the third near 6 + 2 × interval,
        // plus 0.2 s of slack.
        List<float> times = SpawnTimes(6.2f + 2 * interval);
        Assert.InRange(times[0], 6f, 6.1f);
        // Spawns fall on frame boundaries, 0.05 s at the engine's default frame time, so the 0.06
        // margin allows one frame of error. At level 3 in game, the gap must lie within 2.94 to
        // 3.06.
        Assert.InRange(times[2] - times[1], interval - 0.06f, interval + 0.06f);
    }

    [Theory]
    [InlineData("game")]
    [InlineData("game2")]
    public void StopsAtTheCapOfThePlayerCountUntilAZombieIsRemoved(string scene)
    {
        Play.Start(scene, "level=1");
        Host.Run("");
        DataSettings settings = Host.Find<DataSettings>("DataSettings");
        // Only the limit matching the scene's player count is set to 2, the other to 20. This
        // shows that game obeys maxEnemyNumber and game2 obeys maxEnemyNumberInTwo.
        settings.maxEnemyNumber = scene == "game" ? 2 : 20;
        settings.maxEnemyNumberInTwo = scene == "game2" ? 2 : 20;
        Assert.Equal(2, SpawnTimes(20).Count);
        Host.Find<GameLogic>("GameLogic").RemoveEnemy();
        // Zombies count once their teleport is over, so one more may come in that time.
        Assert.NotEmpty(SpawnTimes(Time.time + 1.5f));
        Assert.Empty(SpawnTimes(40));
    }

    [Fact]
    public void FreezingAndLevelClearStopSpawning()
    {
        Play.Start("game", "level=1");
        Host.Run("freeze");
        Assert.Empty(SpawnTimes(10));
        Host.Run("unfreeze");
        Assert.Single(SpawnTimes(12));
        Host.Run("clear");
        Assert.Empty(SpawnTimes(20));
    }

    [Fact]
    public void AZombieAppearsBesideThePlayerBehindTheTeleportEffect()
    {
        Play.Start("game2", "level=1");
        Host.Run("");
        ZombieEffectDataSettings effects = Host.Find<ZombieEffectDataSettings>("ZombieEffectDataSettings");
        effects.GuaiChuanSongEffectPos_L = new Vector3(0, 1, 0);
        effects.GuaiChuanSongEffectScale_Kind1 = Vector3.one * 1;
        effects.GuaiChuanSongEffectScale_Kind2 = Vector3.one * 2;
        effects.GuaiChuanSongEffectScale_Kind3 = Vector3.one * 3;
        effects.GuaiChuanSongEffectScale_Kind4 = Vector3.one * 4;
        effects.GuaiChuanSongEffectScale_Kind5 = Vector3.one * 5;
        effects.GuaiBirthtime = 0.5f;
        effects.GuaiChuanSongEffectDestroyTime = 0.7f;
        Play.Until(6.05f);
        Play.Output();

        GameObject zombie = Zombies().Single();
        int id = ((AIController)zombie.GetComponent(typeof(AIController))).id;
        Vector3 at = zombie.transform.position;
        // The zombie's x must be 2 left of one player, or 2 to 7 to its right, measured from
        // Player at 0 and Player2 at 3.
        Assert.Contains(new[] { 0f, 3f }.Select(x => at.x - x), o => o == -2 || (o >= 2 && o <= 7));
        Assert.Equal((-1.2f, 0.25f), (at.y, at.z));
        Assert.False(zombie.active);
        Transform effect = GameObject.Find("guaichuansong(Clone)").transform;
        Assert.Equal(at + new Vector3(0, 1, 0), effect.position);
        // The child scale cycles through kinds 1 to 5 by id: id 12 gives (12 - 1) % 5 + 1 = 2, so
        // scale 2.
        Assert.Equal((id - 1) % 5 + 1, effect.GetChild(0).localScale.x);

        // With GuaiBirthtime 0.5 from a spawn just after 6 s, the zombie is still inactive at 6.5
        // and active by 6.6. The effect, with a destroy time of 0.7, is gone by 6.8.
        Play.Until(6.5f);
        Assert.False(zombie.active);
        Play.Until(6.6f);
        Assert.True(zombie.active);
        Assert.Contains(zombie.name + " ResetStatus", Play.Output());
        Play.Until(6.8f);
        Assert.Null(GameObject.Find("guaichuansong(Clone)"));
    }

    [Fact]
    public void ShootingShowsTheFlashPlaysTheReloadAndEjectsAShell()
    {
        Play.Start("game");
        Host.Run("");
        Play.Output();
        Host.Run("shoot");
        Transform flash = GameObject.Find("Player/laifuqianMuzzleFlash(Clone)").transform;
        Assert.Equal(GameObject.Find("Player/Gun/gunPos").transform.position, flash.position);
        Assert.Equal(-1, flash.localScale.x);
        Assert.Contains("play reload on Gun", Play.Output());
        GameObject shell = GameObject.Find("shell(Clone)");
        Assert.True(shell.rigidbody.velocity.x > 0);
        Play.Until(0.6f);
        Assert.True(flash.gameObject);
        Play.Until(0.75f);
        Assert.False(flash.gameObject);
        Play.Until(2.2f);
        Assert.False(shell.active);

        GameObject.Find("Player").transform.localScale = new Vector3(-1, 1, 1);
        Host.Run("slow 0.5 shoot");
        Assert.Contains("play reloadSlow on Gun", Play.Output());
        // The earlier shell was deactivated by 2.2 s, so GamePool hands the same object back
        // rather than cloning.
        Assert.Same(shell, GameObject.Find("shell(Clone)"));
        Assert.True(shell.rigidbody.velocity.x < 0);
    }

    [Fact]
    public void BurstsFollowTheZombieByIdAndBlastsPickTheirKindAndLifetime()
    {
        Play.Start("game");
        Host.Run("");
        GamePool pool = Host.Find<GamePool>("Pool");
        ZombieEffectDataSettings effects = Host.Find<ZombieEffectDataSettings>("ZombieEffectDataSettings");
        effects.GuaiSiWanBaoZha01DestroyTime = 0.5f;
        effects.GuaiSiWanBaoZha02DestroyTime = 1f;
        effects.GuaiBaoZha01DestroyTime = 1.5f;
        Transform three = pool.InitializeZombie3(new Vector3(1, 0, 0)).transform, twelve = pool.InitializeZombie12(new Vector3(2, 0, 0)).transform;
        Transform nine = pool.InitializeZombie9(new Vector3(3, 0, 0)).transform;
        Vector3 left = new Vector3(0, 1, 0), right = new Vector3(0, 2, 0), scale = Vector3.one * 3;
        effects.StartCoroutine(effects.ShowSiWanBaoZhaEffect(0.2f, three, 3, left, right, scale));
        effects.StartCoroutine(effects.ShowSiWanBaoZhaEffect(0.2f, twelve, 12, left, right, scale));
        effects.StartCoroutine(effects.ShowBaoZhaEffect(0.2f, three, 3, left, right, scale));
        effects.StartCoroutine(effects.ShowBaoZhaEffect(0.2f, nine, 9, left, right, scale));
        Play.Until(0.15f);
        Assert.Equal(0, three.childCount);
        Play.Until(0.3f);
        // ShowSiWanBaoZhaEffect attaches the burst named by id, guai03baozha or guai12baozha.
        // ShowBaoZhaEffect picks a blast by id: 01 for 3 and 02 for 9. Children stay in the order
        // the coroutines were started.
        Assert.Equal(new[] { "guai03baozha(Clone)", "guaisiwangbaozha01(Clone)" }, new[] { three.GetChild(0).name, three.GetChild(1).name });
        Assert.Equal("guai12baozha(Clone)", twelve.GetChild(0).name);
        Assert.Equal("guaisiwangbaozha02(Clone)", nine.GetChild(0).name);
        Assert.Equal(new Vector3(2, 1, 0), twelve.GetChild(0).position);
        Assert.Equal(3, twelve.GetChild(0).GetChild(0).localScale.x);

        three.position += new Vector3(5, 0, 0);
        Assert.Equal(new Vector3(6, 1, 0), three.GetChild(0).position);
        // Lifetimes count from 0.2 s. Blast 01 lasts 0.5 s and goes by 0.7, blast 02 lasts 1 s and
        // goes by 1.2, and the burst lasts 1.5 s and goes by 1.7. Hence the checks at 0.8, 1.3 and
        // 1.8.
        Play.Until(0.8f);
        Assert.Equal(new[] { "guai03baozha(Clone)" }, new[] { three.GetChild(0).name });
        Assert.Equal(1, nine.childCount);
        Play.Until(1.3f);
        Assert.Equal(0, nine.childCount);
        Play.Until(1.8f);
        Assert.Equal(0, three.childCount);
    }
}
