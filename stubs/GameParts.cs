// Stand-ins for the parts of the game outside these sources: the zombie's AI, the two players'
// controllers, and player two's half of the weapon shop.
using UnityEngine;

public class AIController : MonoBehaviour
{
    /// <summary>The zombie's kind, 1 to 15.</summary>
    public int id;

    public void ResetStatus() { print(name + " ResetStatus"); }
}

public class PlayerController : MonoBehaviour
{
    public bool levelClear;
}

public class PlayerTwoController : MonoBehaviour
{
    public bool levelClear;
}

public class WeaponScenePlayer2 : MonoBehaviour
{
    public void LoadScene(bool isLoadScene) { }
    public void OpenPlayerWeapon(int weapon) { }
}
