/*
 * Builds each scene's objects in code: Build picks a builder by scene name, and every GameObject
 * made goes straight into the running scene. Objects meant only as templates are taken back out
 * through Engine.Prefab or Resources.Add, so they run only once cloned; these are the zombie and
 * shell prefabs, list items, icons and effects. BuildGame hands the gun, pool and settings their
 * transforms and prefabs. BuildShop wires WeaponScene's fields, reading weapons and notices in
 * parallel by index.
 */
using System.Linq;
using UnityEngine;

namespace Example
{
    /// <summary>Each scene's objects, built in code as a scene file would hold them.</summary>
    public static class Scenes
    {
        /// <summary>
        /// Build handles exactly these four names; any other name falls through the switch and
        /// builds nothing.
        /// </summary>
        public static readonly string[] Names = { "logo", "shop", "game", "game2" };

        /// <summary>The shop's weapons by index, as EquipWeapon names them, and their notices.</summary>
        static readonly string[] weapons = { "gelaote", "usp", "shamozhiying", "diyuzuolun", "laifuqiang", "tujibuqiang", "m4a1", "penhuoqi", "liudanqiang", "huojiantong", "m249" };
        /// <summary>
        /// Index-aligned with weapons, eleven entries each; Holder adds children in argument order,
        /// so notice i is child i of WeaponNotice.
        /// </summary>
        static readonly string[] notices = { "pistol", "M92F", "DE", "Magnam", "M870", "AK47", "M16a1", "FlameThrower", "M79", "M72", "M249" };

        public static void Build(string scene)
        {
            switch (scene)
            {
                case "logo":
                    new GameObject("Logo").AddComponent<LogoManage>();
                    break;
                case "shop":
                    BuildShop();
                    break;
                case "game":
                case "game2":
                    BuildGame(scene == "game2");
                    break;
            }
        }

        /// <summary>
        /// Position is set before the parent, and assigning a parent keeps the world position, so x
        /// and y are world coordinates even for a child: gunPos sits at (0.8, -0.4) in the world,
        /// not relative to Gun.
        /// </summary>
        static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0)
        {
            GameObject o = new GameObject(name);
            o.transform.position = new Vector3(x, y, 0);
            o.transform.parent = parent;
            return o;
        }

        static AudioSource Sound(GameObject o, string clip)
        {
            AudioSource source = o.AddComponent<AudioSource>();
            // The clip holds only a name; AudioSource here just prints "play <name> on <object>",
            // which is how sounds show up in the output.
            source.clip = new AudioClip { name = clip };
            return source;
        }

        /// <summary>An object with one child a name, each child with a MeshRenderer.</summary>
        static Transform Holder(string name, params string[] children)
        {
            Transform holder = Obj(name).transform;
            foreach (string child in children)
                Obj(child, holder).AddComponent<MeshRenderer>();
            return holder;
        }

        /// <summary>A blank prefab with one child, under Resources.</summary>
        static void Effect(string path)
        {
            // The prefab takes the last path segment as its name, so
            // "Npc/data/effect/guaichuansong" gives "guaichuansong" and its clones are named
            // "guaichuansong(Clone)", the name the tests search for.
            GameObject effect = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
            Obj("child", effect.transform);
            // Resources.Add also takes the object and its child out of the scene, so the blank
            // prefab never runs or turns up in GameObject.Find.
            Resources.Add(path, effect);
        }

        static void BuildGame(bool twoPlayers)
        {
            // Player stands at (0, -1); Player2, added only for game2, stands at (3, -1), and the
            // teleport test measures zombie offsets from exactly these two x values.
            GameObject player = Obj("Player", null, 0, -1);
            player.AddComponent<PlayerController>();
            GameObject gun = Obj("Gun", player.transform, 0.3f, -0.5f);
            ShotGunScript shotgun = gun.AddComponent<ShotGunScript>();
            gun.AddComponent<AudioSource>();
            shotgun.gunPos = Obj("gunPos", gun.transform, 0.8f, -0.4f).transform;
            shotgun.bulletPos = Obj("bulletPos", gun.transform, 0.4f, -0.45f).transform;
            shotgun.reloadAudio = new AudioClip { name = "reload" };
            shotgun.reloadAudioSlow = new AudioClip { name = "reloadSlow" };
            if (twoPlayers) Obj("Player2", null, 3, -1).AddComponent<PlayerTwoController>();

            GamePool pool = Obj("Pool").AddComponent<GamePool>();
            // Kind k goes to index k - 1, the layout GamePool reads; each AIController id equals
            // its kind.
            for (int kind = 1; kind <= 15; kind++)
            {
                GameObject zombie = new GameObject("zombie" + kind);
                zombie.AddComponent<AIController>().id = kind;
                // Engine.Prefab removes the zombie from the scene right after creation, so its
                // AIController gets no Awake, Start or Update until GamePool clones it.
                pool.zombiePrefabs[kind - 1] = Engine.Prefab(zombie);
            }
            GameObject shell = new GameObject("shell");
            // The Rigidbody is what GamePool zeroes on reuse and what Engine.Step uses to move a
            // shell each frame.
            shell.AddComponent<Rigidbody>();
            pool.shotgunBulletPrefab = Engine.Prefab(shell);

            Obj("ZombieEffectDataSettings").AddComponent<ZombieEffectDataSettings>();
            Obj("DataSettings").AddComponent<DataSettings>();
            Obj("GameLogic").AddComponent<GameLogic>();

            Effect("Npc/data/effect/guaichuansong");
            for (int id = 1; id <= 15; id++)
                Effect("Npc/data/effect/guaibaozha/guai" + id.ToString("00") + "baozha");
            Effect("Npc/data/effect/guaisiwangbaozha01");
            Effect("Npc/data/effect/guaisiwangbaozha02");
            Effect("Gun/MuzzleFlash/laifuqianMuzzleFlash");
        }

        static PrefabListItem ListItem(string name, string text, string method)
        {
            GameObject item = new GameObject(name);
            UIListItem control = item.AddComponent<UIListItem>();
            control.text = text;
            control.methodToInvoke = method;
            return new PrefabListItem { item = Engine.Prefab(item) };
        }

        static void BuildShop()
        {
            Obj("Main Camera");
            Sound(Obj("BuySound"), "buy");
            Obj("DataSettings").AddComponent<DataSettings>();
            Obj("Color Mask");
            GameObject list = Obj("Scroll List", null, -0.5f, 0.5f);
            UIScrollList scrollList = list.AddComponent<UIScrollList>();
            Obj("Mover", list.transform, -0.5f, 0.5f);
            Obj("NewbieGuide", list.transform);
            GameObject flash = Obj("player1FlashButton", null, 0, -0.5f);
            flash.AddComponent<PackedSprite>();
            GameObject cursor = Obj("SetWeaponActive");
            cursor.AddComponent<PackedSprite>();
            for (int i = 0; i < weapons.Length; i++)
            {
                GameObject icon = new GameObject(weapons[i]);
                icon.AddComponent<UIStateToggleBtn>();
                Resources.Add("Icons2/" + weapons[i], icon);
            }

            GameObject music = Obj("Music");
            Sound(music, "music");
            UIManager manager = Obj("UIManager").AddComponent<UIManager>();
            // A disabled behaviour still gets Awake from Engine.Step, but its Start and Update are
            // skipped until it is enabled.
            manager.enabled = false;
            WeaponScene shop = Obj("WeaponScene").AddComponent<WeaponScene>();
            shop.music = music.AddComponent<Music>();
            shop.equipAudio = Sound(Obj("EquipSound"), "equip");
            shop.manager = manager;
            shop.scrollList = scrollList;
            GameObject power = Obj("PowerBar"), speed = Obj("SpeedBar");
            shop.statAnimation = power.AddComponent<Animation>();
            shop.statMesh = power.AddComponent<SkinnedMeshRenderer>();
            shop.statAnimation2 = speed.AddComponent<Animation>();
            shop.statMesh2 = speed.AddComponent<SkinnedMeshRenderer>();
            shop.powerTextures = Enumerable.Range(0, 5).Select(i => new Texture2D { name = "power" + i }).ToArray();
            shop.speedTextures = Enumerable.Range(0, 5).Select(i => new Texture2D { name = "speed" + i }).ToArray();
            shop.playerGameMesh = Obj("PlayButton", null, 0.25f, -0.7f).AddComponent<MeshRenderer>();
            shop.button1 = Obj("button1", null, 0.1f, -0.5f).transform;
            shop.button2 = Obj("button2", null, 0.2f, -0.5f).transform;
            shop.button3 = Obj("button3", null, 0.3f, -0.5f).transform;
            shop.button4 = Obj("button4", null, 0.4f, -0.5f).transform;
            shop.digit1 = Obj("digit1").AddComponent<PackedSprite>();
            shop.digit2 = Obj("digit2").AddComponent<PackedSprite>();
            shop.digit3 = Obj("digit3").AddComponent<PackedSprite>();
            shop.digit4 = Obj("digit4").AddComponent<PackedSprite>();
            shop.digit5 = Obj("digit5").AddComponent<PackedSprite>();
            shop.weaponNoticeTransform = Holder("WeaponNotice", notices);
            shop.IsBuyTips = Holder("IsBuyTips", "buybutton01", "buynormal", "buyactive", "quxiaobutton01", "quxiaonormal", "quxiaoactive");
            shop.NotenoughTips = Holder("NotenoughTips", "notenough");
            shop.MaxTips = Holder("MaxTips", "slotsfull");
            shop.FlashButtonMesh = flash.AddComponent<MeshRenderer>();
            shop.lockedItem = ListItem("locked", "locked", null);
            shop.normalItems = weapons.Select(w => ListItem(w, "for sale", null)).ToArray();
            // Both item arrays follow weapons by index; owned item i names the method "Select" +
            // i, so m4a1 at index 6 gives "Select6", while for-sale and locked items name none.
            shop.purchasedItems = weapons.Select((w, i) => ListItem(w, "owned", "Select" + i)).ToArray();
        }
    }
}
