/*
 * Builds the whole level in code, the way a scene load would: Make creates each root object
 * inactive, Add and Set attach components and fill their serialized fields by name through
 * Inspector.Set, and Done activates the root so its children wake with their fields already in
 * place. The constructor registers the scene list, loads Level1, fills Resources and the inactive
 * Prefabs holder, then builds the game manager, player, camera rig, HUD and playable area.
 * Populate then adds the walls, enemies, wave spawner, puzzle and chests. Several builders pass
 * objects made under Prefabs as templates, and projectile users refer to ObjectPooler entries by
 * index.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// What Unity's scene and asset files would hold, built in code: one builder a kind of object
/// (tag, components, inspector values), and a level made of them. As a scene load does, each
/// object is built inactive with its children, set up, then activated; prefabs stay under an
/// inactive holder and never run.
/// </summary>
public class Level
{
    /// <summary>
    /// Holder for template objects; it is set inactive right after creation, so anything parented
    /// under it never becomes active in the hierarchy, even after Done.
    /// </summary>
    public readonly Transform prefabs;
    public readonly GameObject player, thala, eberwolf, gameManager, cameraRig, hud;
    public readonly TextMeshProUGUI waveText;
    public readonly Item potion;

    public Level()
    {
        // The build list is cleared before it is filled, so scene names resolve against exactly
        // these seven entries before Level1 is loaded.
        SceneManager.scenesInBuild.Clear();
        SceneManager.scenesInBuild.AddRange(new[] { "Menu", "Level1", "Level2", "Level3", "Lose", "Win", "Credits" });
        SceneManager.LoadScene("Level1");

        prefabs = new GameObject("Prefabs").transform;
        prefabs.gameObject.SetActive(false);
        // MoneyFeedback gets a TextMeshPro child and is then registered under
        // Prefabs/MoneyFeedback, so code that loads that path gets this object.
        GameObject feedback = Make("MoneyFeedback", prefabs);
        Add<TextMeshPro>(Make("Text", feedback.transform));
        Resources.Add("Prefabs/MoneyFeedback", feedback);
        Resources.Add("Prefabs/potion_message", Make("potion_message", prefabs));
        // Registers one portrait sprite per character under Sprites/<name>_portrait, e.g.
        // Sprites/Thala_portrait.
        foreach (string character in new[] { "Thala", "Zuri", "Eberwolf" })
            Resources.Add("Sprites/" + character + "_portrait", new Sprite { name = character + "_portrait" });
        // The potion restores 30 health when used; it is the only entry of ItemList.items below.
        potion = Set(ScriptableObject.CreateInstance<Item>(), "itemImage", new Sprite { name = "potion" }, "healthAmount", 30);

        // The manager is created before the player, so its Start runs first.
        gameManager = Make("GameManager");
        GameObject flash = Make("FlashScreen", gameManager.transform), redFlash = Make("RedFlashScreen", gameManager.transform);
        // Both flash objects start off; DoFlashScreen and DoRedFlashScreen turn them off and on
        // again to replay them.
        flash.SetActive(false);
        redFlash.SetActive(false);
        GameManagerScript manager = Add<GameManagerScript>(gameManager, "flashScreenEffect", flash, "redFlashScreenEffect", redFlash);
        Add<ItemList>(gameManager, "items", new List<Item> { potion }, "cont_pot", 1);
        // Pool order fixes the indices other builders use: 0 Thala_Projectile, 1
        // Eberwolf_Projectile, 2 Boss_Projectile, 3 Boss_Ring, 4 Mage_Projectile. Reordering
        // changes which projectile an attack, a mage or the boss fires.
        Add<ObjectPooler>(gameManager, "pools", new List<ObjectPooler.Pool>
        {
            Pool(Bullet("Thala_Projectile", 5, true, 8f)),
            Pool(Bullet("Eberwolf_Projectile", 8, true, 6f)),
            Pool(Bullet("Boss_Projectile", 15, false, 4f)),
            Pool(Bullet("Boss_Ring", 30, false, 4f)),
            Pool(Bullet("Mage_Projectile", 10, false, 4f)),
        });

        player = Make("Player");
        // Characters are children of the inactive Player root, so they need no Done of their own
        // and become active when the player is activated at the end of the constructor.
        thala = Character<ThalaBehaviour>("Thala", player.transform, 3f);
        eberwolf = Character<EberwolfBehaviour>("Eberwolf", player.transform, 2.5f);
        // Eberwolf stays self-inactive, so only Thala becomes active when the Player root is
        // activated.
        eberwolf.SetActive(false);
        GameObject itemSfx = Make("ItemSFX", player.transform);
        itemSfx.SetActive(false);
        var set = ScriptableObject.CreateInstance<CharacterSet>();
        // Level 1 attacks: the basic one costs 10 mana, uses pool 0, deals 5 damage at rate 0.3;
        // the special one costs 30, uses pool 1, deals 12 at rate 1. The next line adds level 2.
        set.setLevels.Add(new CharacterSet.SetLevel { basicAttack = Attack(10, 0, 5, 0.3f), specialAttack = Attack(30, 1, 12, 1f) });
        set.setLevels.Add(new CharacterSet.SetLevel { basicAttack = Attack(8, 0, 8, 0.2f), specialAttack = Attack(25, 1, 15, 1f) });
        // Two item slots, both empty at start; the AudioSources come from the inline Add calls,
        // one on the inactive ItemSFX child.
        Add<Player>(player, "currentSet", set, "itemSlots", new List<Item> { null, null },
            "itemSFX", Add<AudioSource>(itemSfx), "pickUpKey", Add<AudioSource>(Make("PickUpKey", player.transform)));
        Add<PlayerController>(player);

        // Set only after the Player component exists, since the field holds that reference; the
        // manager is still inactive at this point.
        Set(manager, "activePlayerReference", player.GetComponent<Player>());
        Done(gameManager);

        cameraRig = Make("Camera Rig");
        // Follows Thala's Aim child, the holder of the orb built in Character.
        Add<CameraFollow>(cameraRig, "target", thala.transform.Find("Aim").gameObject);
        // Tagged MainCamera so Camera.main, which PlayerController uses to turn the mouse into a
        // world point, finds it.
        Add<Camera>(Make("Main Camera", cameraRig.transform, 0, 0, "MainCamera"));
        Done(cameraRig);

        hud = Make("HUD");
        Add<Canvas>(hud);
        GameObject portrait = Make("Portrait", hud.transform);
        Add<Image>(portrait);
        foreach (string bar in new[] { "HealthBar", "ManaBar", "Frame" })
            Add<Image>(Make(bar, portrait.transform));
        foreach (string text in new[] { "Level", "Money", "Treasure" })
            Add<TextMeshProUGUI>(Make(text, portrait.transform));
        GameObject keys = Make("Keys", hud.transform);
        foreach (string key in new[] { "Silver", "Gold", "LightBlue", "Violet" })
            Add<Image>(Make(key + "Key", keys.transform));
        GameObject hints = Make("Hints", hud.transform), pause = Make("PauseMenu", hud.transform);
        Add<TextMeshProUGUI>(Make("HintText", hints.transform));
        // Hints and the pause menu start hidden; GameManagerScript's Escape toggle reaches the
        // pause menu through UIManager.ShowPauseMenu.
        hints.SetActive(false);
        pause.SetActive(false);
        GameObject slots = Make("ItemSlotsPanel", hud.transform);
        Image left = Add<Image>(Make("LeftSlot", slots.transform)), right = Add<Image>(Make("RightSlot", slots.transform));
        GameObject wave = Make("CurrentWave", hud.transform);
        waveText = Add<TextMeshProUGUI>(wave);
        Add<Animator>(wave);
        // UIManager receives its panels as transforms, set as name/value pairs while the HUD is
        // still inactive.
        Add<UIManager>(hud, "pauseMenu", pause.transform, "keysPanel", keys.transform, "hintsPanel", hints.transform,
            "portraitPanel", portrait.transform, "leftSlot", left.transform, "rightSlot", right.transform, "currentWaveText", waveText);
        Done(hud);
        // Activated after the game manager and the HUD, so Thala and the other player children
        // become active only now.
        Done(player);
        // A 40 by 40 trigger centred on the origin, reaching 20 units each way; the walls in
        // Populate sit 18 units from the centre.
        Done(Collider(Make("PlayableArea", null, 0, 0, "PlayableArea"), true, 40));
    }

    public PlayerBehaviour Thala => thala.GetComponent<PlayerBehaviour>();
    public Player Holdings => player.GetComponent<Player>();

    /// <summary>
    /// Runs the engine loop with a fixed 0.02 s per step; Steps(50) advances one second.
    /// </summary>
    public static void Steps(int _count)
    {
        for (int i = 0; i < _count; i++)
            EngineLoop.Step(0.02f);
    }

    /// <summary>
    /// Every other kind of object of the level, at its place.
    /// </summary>
    public void Populate()
    {
        // Four solid walls of side 2, each 18 units from the origin on one axis, inside the
        // 40-wide playable area.
        foreach (Vector2 at in new[] { new Vector2(18, 0), new Vector2(-18, 0), new Vector2(0, 18), new Vector2(0, -18) })
            Done(Collider(Make("Wall", null, at.x, at.y, "Collision"), false, 2));
        // Templates only: made under the inactive Prefabs holder, so this knight and mage never
        // act themselves; the waves refer to them.
        GameObject knight = Knight(prefabs, 0, 0), mage = Mage(prefabs, 0, 0);
        // Three spawn points and two waves: knight, knight, mage, then knight, knight, knight,
        // mage.
        Spawner(new[] { new Vector2(9, 7), new Vector2(-9, 7), new Vector2(-9, -7) },
            new List<GameObject> { knight, knight, mage }, new List<GameObject> { knight, knight, knight, mage });
        // Foe leaves the necromancer inactive; its state is set to Idle before SetActive activates
        // it.
        Set(Necromancer(null, -12, -12), "state", Enemy.EnemyState.Idle).gameObject.SetActive(true);
        Chef(-5, 5);
        // Boss level 0, the first boss, idle at (12, -12).
        Set(Boss(null, 12, -12, 0), "state", Enemy.EnemyState.Idle).gameObject.SetActive(true);
        Destructible(3, 2);
        Barricade(-3, 2);
        Puzzle(0, -5);
        ChestTimer(30f);
        Done(Make("ShadowLayers"));
        GameObject devKeys = Make("DevKeys");
        // newOrbDistance is 1.5 and the teleport target sits at (5, 5), activated inline before
        // being passed.
        Add<DoThingsWhenIpressButton>(devKeys, "newOrbDistance", 1.5f, "teleportF2", Done(Make("TeleportPoint", null, 5, 5)).transform);
        Done(devKeys);
    }

    #region Builders
    /// <summary>
    /// Root objects (no parent) are made inactive; children stay self-active, so they become active
    /// when their root does. _x and _y are offsets from the parent's position, or from the origin
    /// for a root.
    /// </summary>
    public static GameObject Make(string _name, Transform _parent = null, float _x = 0, float _y = 0, string _tag = "Untagged")
    {
        var made = new GameObject(_name) { tag = _tag };
        if (_parent == null)
            made.SetActive(false);
        made.transform.SetParent(_parent);
        // Example: a child made at (0.6, 0) under a character at (2, 3) lands at (2.6, 3).
        made.transform.position = (_parent == null ? Vector3.zero : _parent.position) + new Vector3(_x, _y, 0);
        return made;
    }

    /// <summary>
    /// Sets the object self-active and returns it so calls can be nested; under an inactive parent
    /// it still stays inactive in the hierarchy.
    /// </summary>
    public static GameObject Done(GameObject _made)
    {
        _made.SetActive(true);
        return _made;
    }

    public static T Add<T>(GameObject _on, params object[] _fields) where T : Component
    {
        // Fields are set right after AddComponent, while the object is normally still inactive, so
        // the values are in place before the component runs.
        return Set(_on.AddComponent<T>(), _fields);
    }

    /// <summary>
    /// Inspector values, given as name, value, name, value...
    /// </summary>
    public static T Set<T>(T _target, params object[] _fields) where T : Object
    {
        // Reads pairs: _fields[0] is a name, _fields[1] its value, and so on. Each name must be a
        // string, and the list must hold whole pairs because _fields[i + 1] is read for every
        // name.
        for (int i = 0; i < _fields.Length; i += 2)
            Inspector.Set(_target, (string)_fields[i], _fields[i + 1]);
        return _target;
    }

    static GameObject Collider(GameObject _on, bool _trigger, float _size)
    {
        // A square box of side _size; _trigger chooses between a trigger and a solid collider.
        Add<BoxCollider2D>(_on, "isTrigger", _trigger, "size", new Vector2(_size, _size));
        return _on;
    }

    public static GeneralStats Stats(int _health, float _speed, float _sight, int _money)
    {
        // maxMana is always 100; the other four values come from the arguments in order.
        return Set(ScriptableObject.CreateInstance<GeneralStats>(), "maxHealth", _health, "maxMana", 100, "speed", _speed, "detectionRadius", _sight, "moneyDrop", _money);
    }

    static AudioClip Clip(string _name)
    {
        return new AudioClip { name = _name };
    }

    static CharacterSet.Attack Attack(int _mana, int _pool, int _damage, float _rate)
    {
        return new CharacterSet.Attack { manaConsumption = _mana, prefabPoolIndex = _pool, damage = _damage, rateOfFire = _rate };
    }

    static ObjectPooler.Pool Pool(GameObject _prefab)
    {
        // Each pool starts with five copies.
        return new ObjectPooler.Pool { prefab = _prefab, amount = 5 };
    }

    GameObject Bullet(string _name, int _damage, bool _fromPlayer, float _speed)
    {
        // Player shots are tagged projectile, all others EnemyProjectile.
        GameObject bullet = Make(_name, prefabs, 0, 0, _fromPlayer ? "projectile" : "EnemyProjectile");
        Add<SimpleBullet>(bullet, "damage", _damage, "comesFromPlayer", _fromPlayer, "bulletSpeed", _speed);
        Add<Rigidbody2D>(bullet);
        // Done only makes the template self-active; under Prefabs it stays inactive in the
        // hierarchy.
        return Done(Collider(bullet, true, 0.3f));
    }

    /// <summary>
    /// A player character: body, sprite, shade, the aim orb and an inactive melee hitbox that an
    /// animation turns on.
    /// </summary>
    public static GameObject Character<T>(string _name, Transform _parent, float _speed) where T : PlayerBehaviour
    {
        GameObject character = Make(_name, _parent, 0, 0, "Player");
        // The behaviour is added bare and filled at the end, once the AudioSource and clips it
        // references exist.
        T behaviour = character.AddComponent<T>();
        Add<Rigidbody2D>(character);
        Add<CapsuleCollider2D>(character);
        GameObject sprite = Make("Character Sprite", character.transform);
        Add<SpriteRenderer>(sprite);
        Add<Animator>(sprite);
        Add<SpriteRenderer>(Make("player-shade_0", character.transform));
        // Aim holds the Orb as its first child; PlayerController finds Aim by name and takes
        // GetChild(0) as the orb, so both the name and the child order matter.
        GameObject orb = Make("Orb", Make("Aim", character.transform).transform);
        Add<SpriteRenderer>(orb, "sprite", new Sprite());
        Add<Animator>(orb, "runtimeAnimatorController", new RuntimeAnimatorController());
        Add<Light>(Make("light", orb.transform));
        Add<SpriteRenderer>(Make("shadow", orb.transform), "sprite", new Sprite());
        // Offset 0.6 to the right of the character.
        GameObject melee = Make("Melee", character.transform, 0.6f, 0);
        Add<Melee>(melee);
        Collider(melee, true, 1f).SetActive(false);
        // Health 100, the given speed, no sight and no money drop. The acceleration curve runs
        // from 0.5 at time 0 to 1 at time 1, the same range as PlayerController's
        // accelerationTimer.
        Set(behaviour, "stats", Stats(100, _speed, 0, 0), "acceleration", new AnimationCurve(new Keyframe(0, 0.5f), new Keyframe(1, 1)),
            "orbAttackClip", _name + "_OrbAttack", "meleeAnimationClip", _name + "_Melee", "sfxSource", Add<AudioSource>(character),
            "basicSound", Clip("shot"), "takeDamageAudio", Clip("hurt"), "deathAudio", Clip("death"), "meleAudio", Clip("melee"));
        return character;
    }

    /// <summary>
    /// An actor with its stats and a sprite child; enemies get their body, capsule, agent and audio
    /// from RequireComponent. Left inactive for the caller to finish.
    /// </summary>
    public static T Foe<T>(string _name, Transform _parent, float _x, float _y, string _tag, GeneralStats _stats, params object[] _fields) where T : Actor
    {
        // Built as a root when _parent is null, so it starts inactive.
        GameObject foe = Make(_name, _parent, _x, _y, _tag);
        T actor = Add<T>(foe, _fields);
        // stats is assigned after the name/value fields, so a stats entry passed in _fields would
        // be overwritten.
        actor.stats = _stats;
        GameObject sprite = Make("Sprite", foe.transform);
        Add<SpriteRenderer>(sprite);
        Add<Animator>(sprite);
        return actor;
    }

    public static GameObject Knight(Transform _parent, float _x, float _y)
    {
        // Health 30, speed 1.5, sight 6, drops 10 money.
        return Done(Foe<KnightBehaviour>("Knight", _parent, _x, _y, "Enemy", Stats(30, 1.5f, 6, 10)).gameObject);
    }

    public static GameObject Mage(Transform _parent, float _x, float _y)
    {
        // projectileType 4 is the Mage_Projectile pool.
        return Done(Foe<MageBehaviour>("Mage", _parent, _x, _y, "Enemy", Stats(20, 1f, 7, 15), "projectileType", 4, "attackMageClip", Clip("mage")).gameObject);
    }

    public static GameObject Lancer(Transform _parent, float _x, float _y)
    {
        return Done(Foe<NecroLancerBehaviour>("Lancer", _parent, _x, _y, "Enemy", Stats(15, 1.8f, 6, 5)).gameObject);
    }

    /// <summary>
    /// Left inactive for the caller's settings.
    /// </summary>
    public NecromancerBehaviour Necromancer(Transform _parent, float _x, float _y)
    {
        // Fires pool 4 and summons copies of a Lancer template kept under Prefabs, with
        // maxSummonned set to 4.
        return Foe<NecromancerBehaviour>("Necromancer", _parent, _x, _y, "Enemy", Stats(60, 0.8f, 7, 40), "projectileType", 4,
            "summoned", Lancer(prefabs, 0, 0), "maxSummonned", 4, "attackMageClip", Clip("mage"), "invokeClip", Clip("invoke"));
    }

    public static NPC_Chef Chef(float _x, float _y)
    {
        // Starts idle and, unlike Necromancer and Boss, is activated here.
        NPC_Chef chef = Foe<NPC_Chef>("Chef", null, _x, _y, "Untagged", Stats(10, 2f, 1, 0), "state", Enemy.EnemyState.Idle);
        Done(chef.gameObject);
        return chef;
    }

    /// <summary>
    /// "BossLevel1"; _level 0 is the first boss, 1 the second. Left inactive for the caller's
    /// settings.
    /// </summary>
    public BossEnemy Boss(Transform _parent, float _x, float _y, int _level)
    {
        // A second Player root holding an Eberwolf character, kept under Prefabs and passed to the
        // boss as characterInstanciated.
        GameObject unlocked = Make("Eberwolf", prefabs);
        Add<Player>(unlocked);
        Add<PlayerController>(unlocked);
        Character<EberwolfBehaviour>("Eberwolf", unlocked.transform, 2.5f);
        // Boss attacks use pools 2 and 3, Boss_Projectile and Boss_Ring; the EnemyBoss tag is what
        // Program's status counts besides Enemy.
        BossEnemy boss = Foe<BossEnemy>("BossLevel1", _parent, _x, _y, "EnemyBoss", Stats(60, 1.2f, 6, 100), "bossLevel", _level,
            "attack1PoolIndex", 2, "attack2PoolIndex", 3, "characterInstanciated", Done(unlocked), "treasure", Done(Make("Treasure", prefabs)),
            "dieSound", Clip("boss_die"), "bossMelee", Clip("boss_attack"));
        // TreasurePos is a child of the boss, one unit below it.
        boss.treasure_pos = Make("TreasurePos", boss.transform, 0, -1).transform;
        return boss;
    }

    public static GameObject Althanos()
    {
        // Placed at (0, 6) and activated at once.
        GameObject althanos = Make("Althanos", null, 0, 6);
        Add<Animator>(althanos);
        Add<AlthanosController>(althanos);
        return Done(althanos);
    }

    public static Destructible Destructible(float _x, float _y)
    {
        // Health 20, with minDamageToTake 3 and immunityTime 0.5.
        Destructible crate = Foe<Destructible>("Crate", null, _x, _y, "DestructibleObj", Stats(20, 0, 0, 0), "deathAnim", "crate_break", "minDamageToTake", 3, "immunityTime", 0.5f);
        Done(crate.gameObject);
        return crate;
    }

    /// <summary>
    /// A solid box that breaks and a larger trigger where the player can repair it.
    /// </summary>
    public static DestructibleBarricade Barricade(float _x, float _y)
    {
        DestructibleBarricade barricade = Foe<DestructibleBarricade>("Barricade", null, _x, _y, "DestructibleObj", Stats(30, 0, 0, 0), "repairCost", 50,
            "repairedClip", "barricade_repair", "deathAnim", "barricade_break", "destroyBarricade", Clip("break"), "repairBarricade", Clip("repair"));
        Add<AudioSource>(barricade.gameObject);
        // The trigger of side 3 is added last, then the barricade is activated.
        Done(Collider(barricade.gameObject, true, 3));
        return barricade;
    }

    /// <summary>
    /// Three switches to hit in order, with a trap of two pieces and a key as the reward.
    /// </summary>
    public ActivatorCheck Puzzle(float _x, float _y)
    {
        // The trap sits two units below the puzzle; its pieces are at x offsets -1 and +1 (i * 2 -
        // 1).
        GameObject trap = Make("Trap", null, _x, _y - 2);
        for (int i = 0; i < 2; i++)
        {
            GameObject piece = Make("TrapPiece", trap.transform, i * 2 - 1, 0);
            Add<Animator>(piece);
            Add<Trampiso>(piece);
        }
        GameObject puzzle = Make("Puzzle", null, _x, _y);
        ActivatorCheck check = Add<ActivatorCheck>(puzzle, "rewardSpawnOffset", new Vector3(0, 1, 0), "newPuzzle", true,
            "healthPotion", Done(Make("HealthPotion", prefabs)), "offset", new Vector3(1, 0, 0));
        Add<KeyContainer>(puzzle, "keyReward", Done(Make("SilverKey", prefabs)));
        for (int i = 0; i < 3; i++)
        {
            // Switches 0, 1 and 2 sit at x offsets -2, 0 and 2, each given its place in the order
            // through interruptorOrder.
            GameObject button = Make("Switch" + i, puzzle.transform, i * 2 - 2, 0);
            Add<Animator>(button);
            // Done(trap) activates the trap on the first pass; later passes only return it.
            Add<OrderInterruptor>(button, "interruptorOrder", i, "justABooleanForPuzzle", true, "trap", Done(trap), "targetActivatorCheck", check);
        }
        Done(puzzle);
        return check;
    }

    public WaveSpawner Spawner(Vector2[] _points, params List<GameObject>[] _waves)
    {
        GameObject spawner = Make("WaveSpawner");
        var points = new List<Transform>();
        // Each spawn point is a child of the spawner, offset from the spawner's position.
        foreach (Vector2 at in _points)
            points.Add(Make("SpawnPoint", spawner.transform, at.x, at.y).transform);
        var waves = new List<WaveSpawner.Wave>();
        foreach (List<GameObject> enemies in _waves)
            waves.Add(new WaveSpawner.Wave { enemies = enemies });
        WaveSpawner waveSpawner = Add<WaveSpawner>(spawner, "spawnPoints", points, "waves", waves);
        Done(spawner);
        return waveSpawner;
    }

    /// <summary>
    /// timer_appear with four gold chests, each with its treasure timer, inactive until rolled.
    /// </summary>
    public static timer_appear ChestTimer(float _timeToSpawn)
    {
        var chests = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            // Chests go to the four corners: i = 0 at (6, 6), 1 at (6, -6), 2 at (-6, 6), 3 at
            // (-6, -6). They are left inactive here.
            DestructibleGoldChest chest = Foe<DestructibleGoldChest>("GoldChest" + (i + 1), null, i < 2 ? 6 : -6, i % 2 == 0 ? 6 : -6, "DestructibleObj", Stats(10, 0, 0, 0), "minDamageToTake", 1);
            GameObject canvas = Make("TreasureTimerCanvas", chest.transform);
            // TreasureTimer sits on the chest itself and gets the child canvas.
            Add<TreasureTimer>(chest.gameObject, "treasureTimerCanvas", Add<Canvas>(canvas));
            chests[i] = chest.gameObject;
        }
        GameObject timer = Make("timer_appear");
        // Chests are passed by slot in the order built; the flags are set by name as they stand.
        timer_appear appear = Add<timer_appear>(timer, "timeToSpawn", _timeToSpawn, "chest1", chests[0], "chest2", chests[1], "chest3", chests[2], "chest4", chests[3],
            "a1_", true, "c1_", true, "a5_", true, "c5_", true);
        Done(timer);
        return appear;
    }

    public static Damage_FireMasterBullet FireBullet(float _x, float _y)
    {
        GameObject fire = Make("FireBullet", null, _x, _y);
        // damage_en is 1, inside a trigger box of side 2.
        Damage_FireMasterBullet damage = Add<Damage_FireMasterBullet>(fire, "damage_en", 1);
        Done(Collider(fire, true, 2));
        return damage;
    }

    /// <summary>
    /// A beam that grows along its up axis.
    /// </summary>
    public static SpecialLazer Beam(float _x, float _y, bool _fromPlayer, bool _instantDamage)
    {
        GameObject beam = Make("Beam", null, _x, _y);
        Add<Rigidbody2D>(beam);
        // Width 0.5 and zero height at start.
        Add<CapsuleCollider2D>(beam, "isTrigger", true, "size", new Vector2(0.5f, 0));
        Add<LineRenderer>(beam);
        SpecialLazer lazer = Add<SpecialLazer>(beam, "comesFromPlayer", _fromPlayer, "instantDmgOnTouch", _instantDamage);
        Done(beam);
        return lazer;
    }
    #endregion
}
