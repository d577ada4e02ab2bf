// Stand-in for the gamepad SDK: the device whose state the host sets each frame, for players 0
// and 1.
using System.Collections.Generic;
using UnityEngine;

public class BXjoystickKey
{
    public enum BX_KEY { KEY_A, KEY_B, KEY_Y, KEY_START, KEY_BACK, KEY_POV_UP, KEY_POV_DOWN, KEY_POV_LEFT, KEY_POV_RIGHT }
}

public class BXPlayer
{
    public readonly int id;
    internal HashSet<BXjoystickKey.BX_KEY> held = new HashSet<BXjoystickKey.BX_KEY>(), down = new HashSet<BXjoystickKey.BX_KEY>(), up = new HashSet<BXjoystickKey.BX_KEY>();
    internal Vector2 leftStick, rightStick, lastUiStick;
    internal bool uiUp, uiDown, uiLeft, uiRight;

    public BXPlayer(int id) { this.id = id; }
}

public class BXJoystickManage
{
    public static readonly BXJoystickManage Instance = new BXJoystickManage();
    public readonly Dictionary<int, BXPlayer> Players = new Dictionary<int, BXPlayer>();

    public void Init(int playerNum)
    {
        for (int i = 0; i < playerNum; i++)
            Player(i);
    }

    BXPlayer Player(int id) => Players.TryGetValue(id, out BXPlayer p) ? p : Players[id] = new BXPlayer(id);

    /// <summary>Host: what a player holds in this frame, and where its sticks are.</summary>
    public void SetFrame(int playerId, IEnumerable<BXjoystickKey.BX_KEY> keys, Vector2 leftStick, Vector2 rightStick)
    {
        BXPlayer p = Player(playerId);
        HashSet<BXjoystickKey.BX_KEY> held = new HashSet<BXjoystickKey.BX_KEY>(keys);
        p.down = new HashSet<BXjoystickKey.BX_KEY>(held);
        p.down.ExceptWith(p.held);
        p.up = new HashSet<BXjoystickKey.BX_KEY>(p.held);
        p.up.ExceptWith(held);
        p.held = held;
        p.leftStick = leftStick;
        p.rightStick = rightStick;
    }

    public bool GetButtonDown(BXjoystickKey.BX_KEY key, int playerId) => getPlayerById(playerId)?.down.Contains(key) ?? false;
    public bool GetButtonUp(BXjoystickKey.BX_KEY key, int playerId) => getPlayerById(playerId)?.up.Contains(key) ?? false;
    public bool GetButton(BXjoystickKey.BX_KEY key, int playerId) => getPlayerById(playerId)?.held.Contains(key) ?? false;
    public Vector2 GetLeftStickAxis(int playerId) => getPlayerById(playerId)?.leftStick ?? Vector2.zero;
    public Vector2 GetRightStickAxis(int playerId) => getPlayerById(playerId)?.rightStick ?? Vector2.zero;
    public BXPlayer getPlayerById(int playerId) => Players.TryGetValue(playerId, out BXPlayer p) ? p : null;

    public bool GetLeftAxisUiUp(int playerId) => getPlayerById(playerId)?.uiUp ?? false;
    public bool GetLeftAxisUiDown(int playerId) => getPlayerById(playerId)?.uiDown ?? false;
    public bool GetLeftAxisUiLeft(int playerId) => getPlayerById(playerId)?.uiLeft ?? false;
    public bool GetLeftAxisUiRight(int playerId) => getPlayerById(playerId)?.uiRight ?? false;

    /// <summary>A menu direction is set when the left stick has passed half way that way since the call before; y below 0 is up.</summary>
    public void updateUIAxis()
    {
        foreach (BXPlayer p in Players.Values)
        {
            Vector2 now = p.leftStick, before = p.lastUiStick;
            p.uiLeft = now.x < -0.5f && before.x >= -0.5f;
            p.uiRight = now.x > 0.5f && before.x <= 0.5f;
            p.uiUp = now.y < -0.5f && before.y >= -0.5f;
            p.uiDown = now.y > 0.5f && before.y <= 0.5f;
            p.lastUiStick = now;
        }
    }

    /// <summary>Clears the up state of the buttons that were let go.</summary>
    public void releaseKeyUp()
    {
        foreach (BXPlayer p in Players.Values)
            p.up.Clear();
    }
}
