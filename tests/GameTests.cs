/*
 * Plays the example's scene one frame at a time through Program.Load and Engine.Frame, pressing
 * named keys. Each test checks what a player would see: positions, enabled cameras, lights and
 * lamps, CenterText, and the static CatcherScript.pushCount, CatcherScript.moveFlag and
 * GetCamera.GetPrizeCount. Helpers look objects up by name on every use, because each load
 * replaces all of them. With no physics, the tests lay prizes under the claw or in the chute by
 * hand and count frames at 60 a second to reach each stage. Tests run one at a time because the
 * engine's lists and these counters are static.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the scene that the example builds, a frame at a time, with the keys that a player presses.
public class GameTests {
    static GameObject Find(string name) { return GameObject.Find(name); }
    static Transform Claw { get { return Find("Catcher").transform; } }
    static Transform Arm { get { return Claw.FindChild("Arm"); } }
    static Text CenterText { get { return Find("CenterText").GetComponent<Text>(); } }
    static bool On<T>(string name) where T : Behaviour { return Find(name).GetComponent<T>().enabled; }
    static Transform[] Prizes() { return Find("Prize").transform.Cast<Transform>().ToArray(); }
    /// <summary>
    /// For example, "Prefab7(Clone)" gives 7, the index of the prefab the clone came from.
    /// </summary>
    static int Index(Transform prize) { return int.Parse(prize.gameObject.name.Replace("Prefab", "").Replace("(Clone)", "")); }
    /// <summary>
    /// Keys are down for that frame only, because the engine clears them when the frame ends.
    /// </summary>
    static void Press(params string[] keys) { Engine.Frame(keys); }
    static void Frames(int count) { for (int i = 0; i < count; i++) Engine.Frame(); }

    // Loads the scene with the normal prize set (key 2) or the Xmas set (key 1), and makes its prizes.
    static void Load(string set = "2") {
        Program.Load();
        Press(set);
        Press();
    }

    // Steers the claw to x = 0.005 * frames, z = 0.005 and drops it; a prize given is laid there at height y.
    static void Drop(int frames, GameObject prize = null, float y = 1) {
        Press("Fire1");
        Frames(frames);
        Press("Fire1");
        Press("Fire1");
        // The prize is laid after the first frame of the z move, at the claw's final x and z, so
        // the fourth press drops the claw onto it. Drop(300) puts it at (1.5, 1, 0.005).
        if (prize) prize.transform.position = new Vector3(Claw.position.x, y, Claw.position.z);
        Press("Fire1");
    }

    // Ends the attract with the claw left at its start.
    static void EndAttract() {
        Press("Fire1");
        Press("Fire1");
    }

    // Hands the prizes to the chute a frame apart, as the engine's physics would drop them there.
    static void IntoChute(params GameObject[] prizes) {
        foreach (GameObject prize in prizes) {
            // At the chute's centre, a prize of radius 0.2 lies inside the chute's trigger of
            // radius 1, so this Press sends OnTriggerEnter. One frame per prize lets each enter on
            // its own frame.
            prize.transform.position = Find("Pocket").transform.position;
            Press();
        }
    }

    [Fact]
    public void StartMakesTheNormalSet() {
        Load();
        Transform[] prizes = Prizes();
        Assert.Equal(12, prizes.Length);
        // The normal set is Prefab5 to Prefab11 in order, then five more drawn from 5 to 11,
        // twelve in all.
        Assert.Equal(Enumerable.Range(5, 7), prizes.Take(7).Select(Index));
        Assert.All(prizes.Skip(7), p => Assert.InRange(Index(p), 5, 11));
        Assert.True(CenterText.enabled);
        Assert.Equal("UFOキャッチャー", CenterText.text);
    }

    [Fact]
    public void KeysSwitchTheSetReloadAndQuit() {
        Load("1");
        Transform[] prizes = Prizes();
        // The Xmas set is Prefab0 to Prefab7 in order, then ten drawn from 0 to 4, eighteen in
        // all.
        Assert.Equal(18, prizes.Length);
        Assert.Equal(Enumerable.Range(0, 8), prizes.Take(8).Select(Index));
        Assert.All(prizes.Skip(8), p => Assert.InRange(Index(p), 0, 4));
        Press("2");
        Press();
        Assert.Equal(12, Prizes().Length);
        GameObject spawner = Find("Prize");
        Press("r");
        Press();
        // "r" reloads the scene: the old spawner is destroyed and a new one holds a fresh set of
        // twelve.
        Assert.False(spawner);
        Assert.Equal(12, Prizes().Length);
        Press("escape");
        Assert.False(Application.isPlaying);
    }

    [Fact]
    public void FirstFire1EndsTheAttract() {
        Load();
        Transform camera = Find("Main Camera").transform;
        Frames(30);
        Assert.NotEqual(0, camera.position.x);
        // The camera keeps its start distance of 5 from the vertical axis, since (0, 2, -5) gives
        // 0² + 5² = 25, while it circles away from x = 0.
        Assert.Equal(25, camera.position.x * camera.position.x + camera.position.z * camera.position.z, 3);
        Press("Fire1");
        Press();
        Assert.Equal(new Vector3(0, 2, -5), camera.position);
        Assert.Null(camera.GetComponent<CameraRotate>());
        Assert.Null(Find("PocketGuard"));
        Assert.Null(Find("PocketGuard1"));
        Assert.Null(Find("CreditPanel"));
        Assert.False(CenterText.enabled);
        Assert.Equal(1, CatcherScript.pushCount);
    }

    [Fact]
    public void PushesSteerTheClawWithLampsAndBars() {
        Load();
        Assert.True(On<MeshRenderer>("Lamp1"));
        Assert.False(On<MeshRenderer>("Lamp3"));
        Press("Fire1");
        Frames(60);
        // One push moves x by 0.005 a frame, so 60 frames give 0.3.
        Assert.Equal(0.3, Claw.position.x, 3);
        Assert.True(Find("Lamp1").transform.localScale.y > 0.2f);
        Assert.Equal(Claw.position.x, Find("catcherDepthBar").transform.position.x);
        Press("Fire1");
        Frames(30);
        Assert.Equal(0.3, Claw.position.x, 3);
        Assert.False(On<MeshRenderer>("Lamp1"));
        Assert.True(On<MeshRenderer>("Lamp3"));
        Press("Fire1");
        Frames(60);
        // 0.305 is 61 steps of 0.005, so the pressing frame moves z as well.
        Assert.Equal(0.305, Claw.position.z, 3);
        Assert.Equal(Claw.position.z, Find("catcherSideBar").transform.position.z);
        Press("Fire1");
        Assert.True(CatcherScript.moveFlag);
        Assert.False(On<MeshRenderer>("Lamp1"));
        Assert.False(On<MeshRenderer>("Lamp3"));
    }

    [Fact]
    public void ClawStopsByItselfAtTheEdges() {
        Load();
        Press("Fire1");
        Frames(400);
        // Left alone, x halts at 1.95 before the 400 frames run out (390 steps reach it), and the
        // halt raises pushCount to 2.
        Assert.Equal(1.95, Claw.position.x, 2);
        Assert.Equal(2, CatcherScript.pushCount);
        Press("Fire1");
        Frames(410);
        Assert.Equal(2, Claw.position.z, 2);
        Assert.True(CatcherScript.moveFlag);
    }

    [Fact]
    public void DropClosesTheArmAndCarriesTheTouchedPrize() {
        Load();
        GameObject prize = Find("Prefab6(Clone)");
        Drop(300, prize);
        Frames(270);
        Assert.Equal(1.1, Claw.position.y, 3);
        Frames(181);
        Assert.Equal(-38, Arm.eulerAngles.z, 3);
        Frames(299);
        Assert.Equal(Claw, prize.transform.parent);
        Frames(421);
        Assert.Equal(new Vector3(0, 2.7f, 0), Claw.position);
        Assert.Equal(-10, Arm.eulerAngles.z, 3);
        Assert.False(CatcherScript.moveFlag);
        Assert.Equal(1, GetCamera.GetPrizeCount);
    }

    [Fact]
    public void HoldSkipsAPrizeAlreadyWonAndOneAtTheFloor() {
        Load();
        GameObject won = Find("Prefab6(Clone)"), low = Find("Prefab8(Clone)");
        Drop(300, won);
        Frames(1171);
        Press("Fire1");
        Assert.False(won);
        Drop(300);
        Frames(1171);
        Assert.Single(Claw.Cast<Transform>());
        Drop(300, low, 0.45f);
        Frames(1171);
        // A prize laid at y 0.45 stays under the spawner and is not counted.
        Assert.Equal(Find("Prize").transform, low.transform.parent);
        Assert.Equal(1, GetCamera.GetPrizeCount);
    }

    [Fact]
    public void PrizeInTheChuteIsShownThenRemoved() {
        Load();
        GameObject prize = Find("Prefab6(Clone)");
        EndAttract();
        IntoChute(prize);
        Assert.True(On<Camera>("getCamera"));
        Assert.False(On<Camera>("Main Camera"));
        Assert.Equal(1, GetCamera.GetPrizeCount);
        Frames(92);
        Assert.True(On<Camera>("RotateCamera"));
        Assert.True(On<Light>("RotateSpotlight"));
        Assert.Equal(4.7, prize.transform.position.y, 3);
        Assert.True(prize.transform.eulerAngles.y < 0);
        Frames(180);
        Assert.False(prize);
        Assert.True(On<Camera>("Main Camera"));
        Assert.False(On<Camera>("RotateCamera"));
        Press("Fire1");
        Assert.Equal(2, CatcherScript.pushCount);
        Press("Fire1");
        Assert.Equal(3, CatcherScript.pushCount);
    }

    [Fact]
    public void ChocoCapsuleOpensItsHalves() {
        Load();
        GameObject choco = Find("Prefab5(Clone)");
        EndAttract();
        IntoChute(choco);
        Frames(152);
        Assert.Equal("チョコレート\nゲット！", CenterText.text);
        Assert.True(CenterText.enabled);
        Assert.True(choco.transform.FindChild("TopHerfSphere").localPosition.y > 0.5f);
        Assert.True(choco.transform.FindChild("ButtomHerfSphere").localPosition.y < -0.5f);
    }

    [Fact]
    public void TwoPrizesInAtOnceAreShownLastInFirstOut() {
        Load();
        GameObject first = Find("Prefab6(Clone)"), last = Find("Prefab8(Clone)");
        EndAttract();
        IntoChute(first, last);
        Frames(91);
        Assert.NotNull(last.GetComponent<RotateObject>());
        Assert.Null(first.GetComponent<RotateObject>());
        Frames(181);
        Assert.False(last);
        Frames(92);
        Assert.NotNull(first.GetComponent<RotateObject>());
        Frames(181);
        Assert.False(first);
        Assert.True(On<Camera>("Main Camera"));
        Assert.Equal(2, GetCamera.GetPrizeCount);
        GameObject[] four = Prizes().Take(4).Select(p => p.gameObject).ToArray();
        IntoChute(four);
        // Each show fits in 275 frames, as in the tenth-prize test, so four in a row need 4 × 275.
        Frames(4 * 275);
        Assert.All(four, p => Assert.False(p));
        Assert.Equal(6, GetCamera.GetPrizeCount);
    }

    [Fact]
    public void TenthPrizeCompletesAndLocksTheClaw() {
        Load("1");
        EndAttract();
        foreach (Transform prize in Prizes().Take(10)) {
            IntoChute(prize.gameObject);
            Frames(275);
        }
        Assert.Equal("コンプリート\nおめでとう", CenterText.text);
        GameObject[] row = Engine.objects.Where(g => g.GetComponent<RotateObject>()).ToArray();
        // Each prefab, 0 to 11, appears once in the row of turning copies at y 4.7, in the
        // engine's object order.
        Assert.Equal(Enumerable.Range(0, 12).Select(i => "Prefab" + i + "(Clone)"), row.Select(g => g.name));
        Assert.All(row, g => Assert.Equal(4.7, g.transform.position.y, 3));
        Vector3 claw = Claw.position;
        Press("Fire1");
        Frames(60);
        // Fire1 and 60 frames leave the claw where it was.
        Assert.Equal(claw, Claw.position);
        Press("r");
        Press("Fire1");
        // The reload happens at the end of the "r" frame. This Fire1 is therefore the new scene's
        // first push, and the prize count starts over.
        Assert.Equal(0, GetCamera.GetPrizeCount);
        Assert.Equal(1, CatcherScript.pushCount);
    }

    [Fact]
    public void AttentionCameraTurnsToTheChuteAndMovesOnKeys() {
        Load();
        Frames(120);
        Transform camera = Find("getCamera").transform, chute = Find("Pocket").transform;
        float distance = Vector3.Distance(camera.position, chute.position);
        Vector3 to = (chute.position - camera.position) * (1 / distance), angles = camera.eulerAngles * (float)(Math.PI / 180);
        // Angles x and y give a forward vector of (cos x sin y, -sin x, cos x cos y). Matching it
        // to the unit vector toward the chute shows the camera faces the chute.
        Assert.Equal(to.x, Math.Cos(angles.x) * Math.Sin(angles.y), 3);
        Assert.Equal(to.y, -Math.Sin(angles.x), 3);
        Assert.Equal(to.z, Math.Cos(angles.x) * Math.Cos(angles.y), 3);
        Press("x");
        // The one frame with "x" cuts the distance by the fraction 0.5/60, the moveSpeed set in
        // Build times deltaTime.
        Assert.Equal(distance * (1 - 0.5 / 60), Vector3.Distance(camera.position, chute.position), 4);
        GameObject plain = new GameObject("NoCamera");
        plain.AddComponent<CameraAttention>();
        Press();
        // A CameraAttention on an object without a Camera is gone after one frame.
        Assert.Null(plain.GetComponent<CameraAttention>());
    }
}
