using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The engine's part: builds a scene, runs one frame a line with the keys that the line holds,
    /// and prints what the player would see and hear.
    /// </summary>
    public static class Host
    {
        /// <summary>The gamepad buttons held in this frame by players 0 and 1, and player 0's left stick.</summary>
        static readonly List<BXjoystickKey.BX_KEY>[] padKeys = { new List<BXjoystickKey.BX_KEY>(), new List<BXjoystickKey.BX_KEY>() };
        static readonly HashSet<int> padsSet = new HashSet<int>();
        static Vector2 stick;

        /// <summary>Resets the engine, puts the settings into PlayerPrefs and builds the scene.</summary>
        public static bool Load(string scene, IEnumerable<string> settings)
        {
            if (!Scenes.Names.Contains(scene)) return false;
            Engine.Reset();
            BXJoystickManage.Instance.Players.Clear();
            foreach (string[] pair in settings.Select(s => s.Split('=', 2)))
            {
                if (int.TryParse(pair[1], out int number)) PlayerPrefs.SetInt(pair[0], number);
                else PlayerPrefs.SetString(pair[0], pair[1]);
            }
            Scenes.Build(scene);
            return true;
        }

        /// <summary>
        /// One line: "wait S" runs S seconds of frames, "show [PATH]" prints objects, any other
        /// line is one frame: "tap PATH", or words that are keys, pad input or the game callers'
        /// stand-ins. False once a level is asked for.
        /// </summary>
        public static bool Run(string line)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            string rest = line.Trim().Length > 0 ? line.Trim().Substring(words[0].Length).Trim() : "";
            if (words.Length > 0 && words[0] == "wait")
            {
                for (int i = 0; i < Math.Round(float.Parse(rest, CultureInfo.InvariantCulture) / Engine.FrameTime); i++)
                    if (!Frame()) return false;
                return true;
            }
            if (words.Length > 0 && words[0] == "show")
            {
                Show(rest);
                return true;
            }
            if (words.Length > 0 && words[0] == "tap")
                Tap(rest);
            else
                for (int i = 0; i < words.Length; i++)
                {
                    try
                    {
                        if (!Caller(words[i], i + 1 < words.Length ? words[i + 1] : null)) Input.Held.Add(words[i]);
                        else if (words[i] == "slow") i++;
                    }
                    catch (Exception e)
                    {
                        Engine.Print(e.GetType().Name + ": " + e.Message);
                    }
                }
            return Frame();
        }

        /// <summary>The component of type T on the object at path.</summary>
        public static T Find<T>(string path) where T : Component => (T)GameObject.Find(path).GetComponent(typeof(T));

        /// <summary>The game's words, standing in for the callers outside these sources.</summary>
        static bool Caller(string word, string next)
        {
            if (word.StartsWith("pad") && word.Length > 5 && word[4] == ':')
            {
                padsSet.Add(word[3] - '0');
                padKeys[word[3] - '0'].Add(Enum.Parse<BXjoystickKey.BX_KEY>(word.Substring(5)));
                return true;
            }
            if (word.StartsWith("stick0:"))
            {
                float[] xy = word.Substring(7).Split(',').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
                padsSet.Add(0);
                stick = new Vector2(xy[0], xy[1]);
                return true;
            }
            switch (word)
            {
                case "shoot":
                    ShotGunScript gun = Find<ShotGunScript>("Player/Gun");
                    gun.ShowMuzzleFlash(gun.transform);
                    return true;
                case "freeze":
                    Find<GameLogic>("GameLogic").EnableChronosphere();
                    return true;
                case "unfreeze":
                    Find<GameLogic>("GameLogic").DisableChronosphere();
                    return true;
                case "remove":
                    Find<GameLogic>("GameLogic").RemoveEnemy();
                    return true;
                case "clear":
                    Find<PlayerController>("Player").levelClear = true;
                    return true;
                case "slow":
                    Time.timeScale = float.Parse(next, CultureInfo.InvariantCulture);
                    return true;
                case "burst":
                case "blast":
                    AIController zombie = (AIController)Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent(typeof(AIController))).First(c => c != null);
                    ZombieEffectDataSettings effects = Find<ZombieEffectDataSettings>("ZombieEffectDataSettings");
                    Vector3 left = new Vector3(-0.2f, 0.5f, 0), right = new Vector3(0.2f, 0.5f, 0), scale = new Vector3(0.5f, 0.5f, 0.5f);
                    effects.StartCoroutine(word == "burst"
                        ? effects.ShowSiWanBaoZhaEffect(0.1f, zombie.transform, zombie.id, left, right, scale)
                        : effects.ShowBaoZhaEffect(0.1f, zombie.transform, zombie.id, left, right, scale));
                    return true;
            }
            return false;
        }

        /// <summary>A tap on the control of the object at path, through the scene's UIManager.</summary>
        static void Tap(string path)
        {
            UIControl control = (UIControl)GameObject.Find(path)?.GetComponent(typeof(UIControl));
            UIManager manager = (UIManager)Engine.Objects.Select(o => o.GetComponent(typeof(UIManager))).FirstOrDefault(c => c != null);
            if (control && manager) manager.Tap(control);
            else Engine.Print("nothing to tap at " + path);
        }

        static bool Frame()
        {
            for (int id = 0; id < 2; id++)
                if (padsSet.Contains(id) || BXJoystickManage.Instance.Players.ContainsKey(id))
                    BXJoystickManage.Instance.SetFrame(id, padKeys[id], id == 0 ? stick : Vector2.zero, Vector2.zero);
            Engine.Step();
            Input.Held.Clear();
            padKeys[0].Clear();
            padKeys[1].Clear();
            padsSet.Clear();
            stick = Vector2.zero;
            if (Application.RequestedLevel == null) return true;
            Engine.Print("LoadLevel " + Application.RequestedLevel);
            return false;
        }

        /// <summary>The active objects under path, or all: path, position and what each shows.</summary>
        public static void Show(string path)
        {
            foreach (GameObject o in Engine.Objects.Where(o => o.activeInHierarchy && (Engine.PathOf(o) + "/").StartsWith(path.Length > 0 ? path + "/" : "")))
            {
                string shown = "";
                if (o.GetComponent(typeof(Renderer)) is Renderer r) shown += r.enabled ? " renderer on" : " renderer off";
                if (o.GetComponent(typeof(PackedSprite)) is PackedSprite s) shown += " anim " + (s.anim ?? "static");
                if (o.GetComponent(typeof(UIControl)) is UIControl c && c.text != null) shown += " text " + c.text;
                Engine.Print(Engine.PathOf(o) + " " + o.transform.position + shown);
            }
        }

        public static void PrintPrefs()
        {
            foreach (KeyValuePair<string, object> pref in PlayerPrefs.All)
                Engine.Print(pref.Key + "=" + pref.Value);
        }
    }
}
