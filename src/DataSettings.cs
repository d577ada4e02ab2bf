using UnityEngine;

/// <summary>
/// Settings that GameLogic, ZombieEffectDataSettings and WeaponScene read from the scene object
/// named "DataSettings". Stat values index the shop's five power and five speed textures.
/// </summary>
[System.Serializable]
public class DataSettings : MonoBehaviour
{
    public int maxEnemyNumber = 10;
    public int maxEnemyNumberInTwo = 16;

    /// <summary>
    /// One more than the last zombie kind: kinds run from 1 to GuaiKindCount - 1.
    /// </summary>
    public int GuaiKindCount = 16;

    public float EnemyPointY = -1.2f;

    public int selectWeapon0_Power = 0;
    public int selectWeapon0_Speed = 1;
    public int selectWeapon1_Power = 0;
    public int selectWeapon1_Speed = 2;
    public int selectWeapon2_Power = 1;
    public int selectWeapon2_Speed = 1;
    public int selectWeapon3_Power = 2;
    public int selectWeapon3_Speed = 0;
    public int selectWeapon4_Power = 3;
    public int selectWeapon4_Speed = 0;
    public int selectWeapon5_Power = 2;
    public int selectWeapon5_Speed = 3;
    public int selectWeapon6_Power = 2;
    public int selectWeapon6_Speed = 4;
    public int selectWeapon7_Power = 3;
    public int selectWeapon7_Speed = 4;
    public int selectWeapon8_Power = 4;
    public int selectWeapon8_Speed = 1;
    public int selectWeapon9_Power = 4;
    public int selectWeapon9_Speed = 0;
    public int selectWeapon10_Power = 3;
    public int selectWeapon10_Speed = 4;
}
