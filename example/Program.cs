// The host's part, which Unity plays in the game: it builds the scene that Unity would load, runs the
// frames, feeds the keys that a player presses from standard input and prints what a player would see.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public static class Program {
    /// <summary>
    /// The spawner whose prizes were last printed. A scene load builds a new object named "Prize",
    /// so a different reference here means a fresh scene whose prizes are still to be listed.
    /// </summary>
    private static GameObject listedSpawner;

    /// <summary>
    /// Each input line is either one key name, run as a single frame with that key down, or "wait"
    /// and a number of seconds, run as that many keyless frames at 60 a second. Reading stops at
    /// end of input or once Application.Quit has cleared isPlaying.
    /// </summary>
    public static void Main() {
        Load();
        string line;
        while (Application.isPlaying && (line = Console.ReadLine()) != null) {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            if (words[0] != "wait") {
                Step(words[0]);
                continue;
            }
            // Seconds become frames at 60 a second and are then rounded: "wait 1.5" gives 90
            // frames, and a wait of up to 1/120 second gives none.
            int frames = (int)Math.Round(double.Parse(words[1], CultureInfo.InvariantCulture) * 60);
            for (int i = 0; i < frames && Application.isPlaying; i++) {
                Step();
                // The frame count is global and also grows with keyed frames. Status lines
                // therefore land on whole seconds of game time, not on whole seconds since this
                // wait began.
                if (Time.frameCount % 60 == 0) Status();
            }
        }
    }

    // Registers the scene's builder as scene 0 and loads it.
    public static void Load() {
        // The load happens outside any frame, so the builder runs before this returns and the
        // first frame already finds the scene. Calling it again destroys every object and builds a
        // fresh copy.
        SceneManager.scenes[0] = Build;
        SceneManager.LoadScene(0);
    }

    // Lays out the scene with the names and wiring that src/ looks up.
    static void Build() {
        GameObject chute = Make("Pocket", 0, 1.2f, 0);
        GameObject spawner = Make("Prize", 1.2f, 0, 1.2f);
        GameObject mainCamera = Make("Main Camera", 0, 2, -5);
        mainCamera.AddComponent<Camera>();
        mainCamera.AddComponent<CameraRotate>().focusObj = spawner;
        GameObject getCamera = Make("getCamera", 0, 2.5f, -2);
        getCamera.AddComponent<Camera>().enabled = false;
        CameraAttention attention = getCamera.AddComponent<CameraAttention>();
        attention.lookAtPos = attention.destination = chute;
        attention.moveSpeed = attention.rotateSpeed = 0.5f;
        Make("RotateCamera", 0, 5, -10).AddComponent<Camera>().enabled = false;
        Make("RotateSpotlight", 0, 6, -9).AddComponent<Light>().enabled = false;
        Make("CenterText", 0, 0, 0).AddComponent<Text>();
        Make("CreditPanel", 0, 0, 0);
        Make("PocketGuard", 0, 0, 0);
        Make("PocketGuard1", 0, 0, 0);

        StartScript start = spawner.AddComponent<StartScript>();
        start.PrefabGameObject = new GameObject[12];
        for (int i = 0; i < 12; i++) {
            GameObject prefab = Make("Prefab" + i, 0, 0, 0);
            prefab.AddComponent<Rigidbody>();
            prefab.AddComponent<Collider>().radius = 0.2f;
            // Prefabs 5, 7, 9 and 11 become "Choco" and get two child halves. Every other index,
            // such as 6, is tagged "Prize".
            if (i >= 5 && i % 2 == 1) {
                prefab.tag = "Choco";
                Make("TopHerfSphere", 0, 0, 0).transform.parent = prefab.transform;
                Make("ButtomHerfSphere", 0, 0, 0).transform.parent = prefab.transform;
            } else {
                prefab.tag = "Prize";
            }
            // The template is inactive, so it is neither updated, found by name nor touched in
            // contacts. Instantiate in this engine activates each copy.
            prefab.SetActive(false);
            start.PrefabGameObject[i] = prefab;
        }

        GameObject claw = Make("Catcher", 0, 2.7f, 0);
        CatcherScript catcher = claw.AddComponent<CatcherScript>();
        catcher.DepthAudioClip = new AudioClip("Depth");
        catcher.DownAudioClip = new AudioClip("Down");
        catcher.UpAudioClip = new AudioClip("Up");
        claw.AddComponent<AudioSource>();
        GameObject arm = Make("Arm", 0, 2.4f, 0);
        arm.transform.parent = claw.transform;
        arm.transform.eulerAngles = new Vector3(0, 0, -10);
        arm.AddComponent<MovingArm>();
        arm.AddComponent<ChildColliderTrigger>();
        arm.AddComponent<Collider>().radius = 0.2f;

        Make("catcherDepthBar", 0, 3.2f, -1).AddComponent<DepthBar>().CatcherGameObject = claw;
        Make("catcherSideBar", -1, 3.2f, 0).AddComponent<DepthBar>().CatcherGameObject = claw;
        foreach (int countNum in new[] { 1, 3 }) {
            GameObject lamp = Make("Lamp" + countNum, countNum, 0, -2);
            lamp.AddComponent<PingPongScale>().countNum = countNum;
            lamp.AddComponent<MeshRenderer>();
            lamp.transform.localScale = new Vector3(0.02f, 0.2f, 0.2f);
        }

        GetCamera getPrize = chute.AddComponent<GetCamera>();
        getPrize.DropAudioClip = new AudioClip("Drop");
        getPrize.MedetaiAudioClip = new AudioClip("Medetai");
        chute.AddComponent<AudioSource>();
        // The chute's trigger sphere has radius 1 and is centred on it. A prize of radius 0.2 at
        // the chute's position overlaps at distance 0 < 1.2, and both objects get OnTriggerEnter
        // once.
        Collider mouth = chute.AddComponent<Collider>();
        mouth.isTrigger = true;
        mouth.radius = 1;
    }

    static GameObject Make(string name, float x, float y, float z) {
        GameObject g = new GameObject(name);
        g.transform.position = new Vector3(x, y, z);
        return g;
    }

    // Runs one frame with these keys down, then lists the prizes of a newly loaded scene once they are made.
    static void Step(params string[] keys) {
        Engine.Frame(keys);
        GameObject spawner = GameObject.Find("Prize");
        // The spawner has no children until its prizes are made. A fresh scene is therefore listed
        // only from that frame on, and only once per spawner object.
        if (spawner == listedSpawner || !spawner.transform.Cast<Transform>().Any()) return;
        listedSpawner = spawner;
        foreach (Transform prize in spawner.transform) Console.WriteLine($"prize {prize.gameObject.name} {prize.tag} {prize.position}");
    }

    static void Status() {
        Camera camera = null;
        foreach (string name in new[] { "Main Camera", "getCamera", "RotateCamera" }) {
            Camera c = GameObject.Find(name).GetComponent<Camera>();
            // Later names override earlier ones: if RotateCamera and Main Camera are both enabled,
            // the line names RotateCamera.
            if (c.enabled) camera = c;
        }
        Transform claw = GameObject.Find("Catcher").transform;
        Text text = GameObject.Find("CenterText").GetComponent<Text>();
        // Time is shown in whole seconds. The camera part reads "none" when none of the three is
        // enabled, and the text part appears only while CenterText is enabled, with its line
        // breaks turned into spaces.
        Console.WriteLine(FormattableString.Invariant(
            $"{Time.time:F0}s camera {(camera ? camera.gameObject.name + " " + camera.transform.position : "none")} claw {claw.position} arm {claw.FindChild("Arm").eulerAngles.z:F1}{(text.enabled ? " text \"" + text.text.Replace('\n', ' ') + "\"" : "")} got {GetCamera.GetPrizeCount}"));
    }
}
