/*
 * Static facade over the shared BXJoystickManage instance: every method forwards its arguments
 * unchanged and returns the manager's result, so this class keeps no state of its own and callers
 * never need a reference to the manager.
 */
using UnityEngine;

public class BXJoystick {
    /// <summary>
    /// Ids to pass as playerId to the methods below: 0 for the first player, 1 for the second.
    /// </summary>
    public const int PLAYER_1 = 0;
    public const int PLAYER_2 = 1;

	public static void initSdk(int playerNum){
		BXJoystickManage.Instance.Init (playerNum);
	}

	/// <summary>
	/// The if/return pair returns exactly the manager's left-stick UI result, as do the three
	/// direction methods after it.
	/// </summary>
	public static bool isUIKeyUp(int playerId){
		if (BXJoystickManage.Instance.GetLeftAxisUiUp (playerId)) {
			return true;
		}
		return false;
	}

	public static bool isUIKeyDown(int playerId){
		if (BXJoystickManage.Instance.GetLeftAxisUiDown (playerId)) {
			return true;
		}
		return false;
	}

	public static bool isUIKeyRight(int playerId){
		if (BXJoystickManage.Instance.GetLeftAxisUiRight (playerId)) {
			return true;
		}
		return false;
	}

	public static bool isUIKeyLeft(int playerId){
		if (BXJoystickManage.Instance.GetLeftAxisUiLeft (playerId)) {
			return true;
		}
		return false;
	}

    public static bool GetButtonDown(BXjoystickKey.BX_KEY key,int playerId){
		return BXJoystickManage.Instance.GetButtonDown (key, playerId);
	}

	public static bool GetButtonUp(BXjoystickKey.BX_KEY key,int playerId){
		return BXJoystickManage.Instance.GetButtonUp (key, playerId);
	}

	public static bool GetButton(BXjoystickKey.BX_KEY key,int playerId){
		return BXJoystickManage.Instance.GetButton (key, playerId);
	}

	public static Vector2 GetLeftStickAxis(int playerId) {		
		return BXJoystickManage.Instance.GetLeftStickAxis(playerId);
	}		

	public static Vector2 GetRightStickAxis(int playerId) {		
		return BXJoystickManage.Instance.GetRightStickAxis(playerId);
	}

	public static BXPlayer getPlayerById(int playerId){
		return BXJoystickManage.Instance.getPlayerById (playerId);
	}

	/// <summary>
	/// Takes no player id, so it acts for whichever players the manager holds; the same holds for
	/// releaseKeyUp.
	/// </summary>
	public static void updateUIAxis(){
		BXJoystickManage.Instance.updateUIAxis ();
	}

	public static void releaseKeyUp(){
		BXJoystickManage.Instance.releaseKeyUp ();
	}
}
