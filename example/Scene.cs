// The engine's part, not the game's: lays out the scene the engine would load, runs frames, and
// delivers what a player and the physics would: a mouse drag, the contact of the falling ninja with
// the block under it, and the end of the jump clip.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;

public class Scene
{
    // Where the ninja's feet meet a block, above the ring's centre.
    const float ContactHeight = 0.25f;
    const float JumpClipLength = 0.25f;
    // The drag a player makes, in pixels, to turn the tower one degree: GameManager's rotateSpeed.
    const float PixelsPerDegree = 2f;

    public GameManager game;
    public Character character;
    public RopeCreator tower;
    public GameObject pillar;
    public InputManagerBase input;
    public AudioSource bgPlayer;
    public AudioSource effectPlayer;
    public AnimationClip jumpClip;
    public readonly Dictionary<string, Text> texts = new Dictionary<string, Text>();
    /// <summary>
    /// The tag of each block the ninja met, in order.
    /// </summary>
    public readonly List<string> contacts = new List<string>();
    float jumpEndAt = -1f;

    public static Scene Load(int ninjaID = 1)
    {
        Engine.Clear();
        SystemInfo.deviceType = DeviceType.Desktop;
        MobileAds.failLoads = false;
        Scene scene = new Scene();

        Add<StageManager>("StageManager").colorList = new[]
        {
            Palette(new Color(0.9f, 0.5f, 0.2f), new Color(0.3f, 0.3f, 0.6f)),
            Palette(new Color(0.2f, 0.7f, 0.4f), new Color(0.5f, 0.3f, 0.2f)),
            Palette(new Color(0.3f, 0.6f, 0.9f), new Color(0.6f, 0.6f, 0.6f)),
        };
        scene.tower = Add<RopeCreator>("Tower");
        scene.pillar = new GameObject("Pillar");
        scene.pillar.AddComponent<Renderer>();
        Set(scene.tower, "Pillar", scene.pillar);
        Set(Add<CylinderList>("CylinderList"), "blockList", new[] { Block("BlockNormal", "ObstacleNormal", false), Block("BlockFail", "ObstacleFail", true), Block("BlockFinish", "ObstacleFinish", true) });

        AnimationClip[] clips = { new AnimationClip(), new AnimationClip(), new AnimationClip() };
        scene.jumpClip = clips[1];
        Set(Add<NinjaList>("NinjaList"), "ninjaList", new[] { Ninja(1, clips), Ninja(2, clips) });
        Set(Add<EffectManager>("EffectManager"), "effectList", new[] { Effect("LandingEffect"), Effect("DieEffect"), Effect("ComboEffect") });

        SoundManager sound = Add<SoundManager>("SoundManager");
        scene.bgPlayer = sound.gameObject.AddComponent<AudioSource>();
        scene.effectPlayer = sound.gameObject.AddComponent<AudioSource>();
        Set(sound, "BGSound", new AudioClip { name = "bgm" });
        Set(sound, "BGPlayer", scene.bgPlayer);
        Set(sound, "EffectPlayer", scene.effectPlayer);
        Set(sound, "soundList", Enum.GetValues<SoundManager.EffectSoundType>().Select(t => new SoundManager.SoundInfo { type = t, clip = new AudioClip { name = t.ToString() } }).ToArray());

        UIManager ui = Add<UIManager>("UIManager");
        foreach (string field in new[] { "addScoreText", "totalScoreText", "highScoreText", "stageProgressText", "comboCountText" })
        {
            Text text = new GameObject(field).AddComponent<Text>();
            text.transform.parent = ui.transform;
            Set(ui, field, text);
            scene.texts[field] = text;
        }
        Add<ScoreManager>("ScoreManager");
        scene.input = Add<InputManagerBase>("InputManager");
        Add<GooglePlayGame>("GooglePlayGame");
        Add<GoogleAdmob>("GoogleAdmob");

        scene.character = Add<Character>("Character");
        scene.character.ninjaID = ninjaID;
        scene.character.transform.position = new Vector3(0f, 0f, -1.5f);
        scene.game = Add<GameManager>("GameManager");
        Set(scene.game, "inputManager", scene.input);
        Set(scene.game, "rotateSpeed", 1f / PixelsPerDegree);
        return scene;
    }

    static T Add<T>(string name) where T : Component
    {
        return new GameObject(name).AddComponent<T>();
    }

    /// <summary>
    /// Sets a field as the engine does when it loads the scene file.
    /// </summary>
    public static void Set(object target, string field, object value)
    {
        FieldInfo info = null;
        for (Type type = target.GetType(); info == null; type = type.BaseType)
            info = type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        info.SetValue(target, value);
    }

    static StageManager.StageColorInfo Palette(Color normal, Color pillar)
    {
        return new StageManager.StageColorInfo
        {
            topColor = normal,
            bottomColor = pillar,
            pillarColor = pillar,
            blockNormalColor = normal,
            blockDieColor = new Color(0.8f, 0.1f, 0.1f),
            finishColor = new Color(1f, 0.85f, 0.2f),
        };
    }

    /// <summary>
    /// Fail and finish blocks are trigger volumes: only the ninja's trigger meets them.
    /// </summary>
    static GameObject Block(string name, string tag, bool trigger)
    {
        GameObject block = Engine.Prefab(name);
        block.tag = tag;
        block.AddComponent<CylinderInfo>();
        block.AddComponent<Collider>().isTrigger = trigger;
        for (int i = 0; i < 2; i++)
            new GameObject("Mesh").AddComponent<Renderer>().transform.parent = block.transform;
        return block;
    }

    static GameObject Ninja(int id, AnimationClip[] clips)
    {
        GameObject ninja = Engine.Prefab("Ninja" + id);
        ninja.AddComponent<Ninja>().ninjaID = id;
        Animation animation = ninja.AddComponent<Animation>();
        animation.AddClip(clips[0], "ready");
        animation.AddClip(clips[1], "jump");
        animation.AddClip(clips[2], "win");
        return ninja;
    }

    static GameObject Effect(string name)
    {
        GameObject effect = Engine.Prefab(name);
        effect.AddComponent<Effect>();
        return effect;
    }

    public GameObject ninja
    {
        get { return character.transform.GetChild(0).gameObject; }
    }

    /// <summary>
    /// The rings standing, top first.
    /// </summary>
    public List<GameObject> Rings()
    {
        return Enumerable.Range(0, tower.transform.childCount).Select(i => tower.transform.GetChild(i).gameObject)
            .Where(o => o && o.GetComponent<CylinderInfo>()).OrderByDescending(o => o.transform.position.y).ToList();
    }

    /// <summary>
    /// One frame, then the physics: when the ninja's feet pass a ring's contact height, the block
    /// under it meets the ninja's trigger, and a solid block also meets the character's body.
    /// </summary>
    public void Frame()
    {
        float before = character.transform.position.y;
        Engine.Frame();
        float after = character.transform.position.y;
        foreach (GameObject ring in Rings())
        {
            float contact = ring.transform.position.y + ContactHeight;
            GameObject block = before > contact && after <= contact ? BlockUnder(ring) : null;
            if (block != null)
                Contact(block);
        }
        if (jumpEndAt > 0f && Time.time >= jumpEndAt)
        {
            jumpEndAt = -1f;
            ninja.SendMessage("JumpEnd");
        }
    }

    /// <summary>
    /// The block meets the ninja's trigger and, when it is solid, the character's body.
    /// </summary>
    public void Contact(GameObject block)
    {
        contacts.Add(block.tag);
        ninja.SendMessage("OnTriggerEnter", block.GetComponent<Collider>());
        if (block.GetComponent<Collider>().isTrigger == false)
            character.gameObject.SendMessage("OnCollisionEnter", new Collision(block));
        if (ninja.GetComponent<Animation>().clip == jumpClip)
            jumpEndAt = Time.time + JumpClipLength;
    }

    public void RunUntil(Func<bool> done, string what)
    {
        for (int i = 0; !done(); i++)
        {
            if (i == 600)
                throw new InvalidOperationException("ten seconds passed and " + what + " did not happen");
            Frame();
        }
    }

    /// <summary>
    /// A block's slot starts at the yaw its rotation gives the block's up axis and spans 30
    /// degrees; the character stands at a yaw of its own about the tower's axis.
    /// </summary>
    public GameObject BlockUnder(GameObject ring)
    {
        float at = Yaw(character.transform.position - ring.transform.position);
        for (int i = 0; i < ring.transform.childCount; i++)
        {
            GameObject block = ring.transform.GetChild(i).gameObject;
            if (Angle(at - SlotYaw(block.transform.rotation)) < 30f)
                return block;
        }
        return null;
    }

    /// <summary>
    /// The player drags the mouse so the first slot of ring with a block of that tag, or the first
    /// gap when tag is null, comes under the character.
    /// </summary>
    public void Steer(GameObject ring, string tag)
    {
        float slot0 = SlotYaw(ring.transform.rotation * Quaternion.Euler(-90f, 0f, 0f));
        for (int i = 0; i < 12; i++)
        {
            GameObject block = null;
            for (int k = 0; k < ring.transform.childCount; k++)
            {
                GameObject child = ring.transform.GetChild(k).gameObject;
                if (Math.Abs(Turn(SlotYaw(child.transform.rotation) - slot0 - 30f * i)) < 1f)
                    block = child;
            }
            if (block == null ? tag == null : block.tag == tag)
            {
                float turn = Turn(Yaw(character.transform.position - ring.transform.position) - slot0 - 30f * i - 15f);
                Drag(-turn * PixelsPerDegree);
                return;
            }
        }
        throw new InvalidOperationException(ring.name + " has no slot for " + (tag ?? "a gap"));
    }

    public void Drag(float pixels)
    {
        Input.mousePosition = new Vector3(540f, 960f, 0f);
        Input.SetMouseButton(0, true);
        Frame();
        Input.mousePosition = new Vector3(540f + pixels, 960f, 0f);
        Frame();
        Input.SetMouseButton(0, false);
        Frame();
    }

    static float Yaw(Vector3 direction)
    {
        return Angle(MathF.Atan2(direction.x, direction.z) * 180f / MathF.PI);
    }

    /// <summary>
    /// A block's slot starts at the yaw of the block's up axis.
    /// </summary>
    static float SlotYaw(Quaternion rotation)
    {
        return Yaw(rotation * new Vector3(0f, 1f, 0f));
    }

    static float Angle(float degrees)
    {
        return ((degrees % 360f) + 360f) % 360f;
    }

    /// <summary>
    /// The same angle between -180 and 180 degrees.
    /// </summary>
    static float Turn(float degrees)
    {
        return Angle(degrees + 180f) - 180f;
    }
}
